using Vallavex.Mobile.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    public interface IRestService
    {
        /// <summary>
        /// We can set the token manually if we need to refresh the session.
        /// </summary>
        string Token { get; set; }

        Task<List<Card>> GetCards();
        /// <summary>
        /// edition and id are bytes, so each is limited to 0 through 255.
        /// </summary>
        Task<Card> GetCard(byte edition, byte id, bool isChampion);
        Task<User> GetUser();
        /// <summary>
        /// Both attempts report the outcome as a bool, so callers choose the failure text.
        /// </summary>
        Task<bool> TryToAuthentify(string userName, string password);
        Task<bool> TryToSignup(string username, string password, string email);
    }
}
