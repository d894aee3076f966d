/*
 * Contract for saving, checking and deleting a stored user name and token pair.
 */
namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    public interface ICredentialsService
    {
        string Token { get; }
        string UserName { get; }

        void DeleteCredentials();
        bool DoCredentialsExist();
        void SaveCredentials(string userName, string token);
    }
}
