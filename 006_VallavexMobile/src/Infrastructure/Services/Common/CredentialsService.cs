/*
 * Keeps one user name and token in the platform account store under App.AppName, opening a fresh
 * AccountStore on every read, save and delete. Token and UserName read the first stored account,
 * so they return null when none exists.
 */
using System.Linq;

using Xamarin.Auth;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    public class CredentialsService : ICredentialsService
    {
        public string Token
        {
            get
            {
                var account = AccountStore.Create().FindAccountsForService(App.AppName).FirstOrDefault();
                return account?.Properties["Token"];
            }
        }

        public string UserName
        {
            get
            {
                var account = AccountStore.Create().FindAccountsForService(App.AppName).FirstOrDefault();
                return account?.Username;
            }
        }

        public void DeleteCredentials()
        {
            // Only the first account found for the service is deleted.
            var account = AccountStore.Create().FindAccountsForService(App.AppName).FirstOrDefault();
            if (account != null)
            {
                AccountStore.Create().Delete(account, App.AppName);
            }
        }

        public bool DoCredentialsExist()
        {
            return AccountStore.Create().FindAccountsForService(App.AppName).Any();
        }

        public void SaveCredentials(string userName, string token)
        {
            // A blank user name or token is ignored without error, and any stored account stays as
            // it was.
            if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(token)){
                var account = new Account
                {
                    Username = userName
                };
                account.Properties.Add("Token", token);

                AccountStore.Create().Save(account, App.AppName);
            }
        }
    }
}
