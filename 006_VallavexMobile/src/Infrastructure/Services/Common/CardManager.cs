/*
 * Forwards card requests to the injected IRestService and returns its tasks unchanged, so results
 * and failure handling come entirely from that service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Vallavex.Mobile.Models;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    public class CardManager
    {
        IRestService restService;
        public CardManager(IRestService service)
        {
            restService = service;
        }
        public Task<List<Card>> GetCardsAsync()
        {
            return restService.GetCards();
        }
        public Task<Card> GetCard(byte edition, byte id, bool isChampion)
        {
            return restService.GetCard(edition, id, isChampion);
        }
    }
}
