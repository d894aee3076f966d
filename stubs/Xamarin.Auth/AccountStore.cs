// Stand-in for the Xamarin.Auth package (not served): the account store the app calls. Accounts
// are kept per service in a JSON file beside the application, as the platform store keeps them in
// the app's own storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Xamarin.Auth
{
    /// <summary>
    /// Keeps accounts per service as plain JSON in one file beside the program, read and rewritten
    /// whole under a single lock; the real Xamarin.Auth stores keep accounts in the platform's
    /// secure storage (Android KeyStore, iOS Keychain) instead.
    /// </summary>
    public class Account
    {
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }

    public class AccountStore
    {
        private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "Xamarin.Auth.accounts.json");
        private static readonly object FileLock = new object();

        public static AccountStore Create()
        {
            return new AccountStore();
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (FileLock)
                return Read().TryGetValue(serviceId, out var accounts) ? accounts : new List<Account>();
        }

        public void Save(Account account, string serviceId)
        {
            lock (FileLock)
            {
                var store = Read();
                if (!store.TryGetValue(serviceId, out var accounts))
                    store[serviceId] = accounts = new List<Account>();
                accounts.RemoveAll(a => a.Username == account.Username);
                accounts.Add(account);
                Write(store);
            }
        }

        public void Delete(Account account, string serviceId)
        {
            lock (FileLock)
            {
                var store = Read();
                if (store.TryGetValue(serviceId, out var accounts) && accounts.RemoveAll(a => a.Username == account.Username) > 0)
                    Write(store);
            }
        }

        private static Dictionary<string, List<Account>> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, List<Account>>>(File.ReadAllText(FilePath))
                : new Dictionary<string, List<Account>>();
        }

        private static void Write(Dictionary<string, List<Account>> store)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }
    }
}
