/*
 * Asynchronous lookups for casinos, their details, media links, promotions and events, each result
 * wrapped in a Response.
 */
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Transfer;
using System.Threading.Tasks;

namespace Rank.API.Contracts.Services
{
    public interface ICasinoService
    {
        Task<Response<Casino[]>> GetCasinos();

        Task<Response<CasinoDetails>> GetCasinoDetails(int casinoId);

        Task<Response<MediaLink[]>> GetMediaLinks(int casinoNumber);

        Task<Response<Promotion[]>> GetPromotions(ContentTypes contentType);

        /// <summary>
        /// Takes no ContentTypes argument, unlike the overload above.
        /// </summary>
        Task<Response<Promotion[]>> GetPromotions();

        /// <summary>
        /// The flag tells the lookup whether categories with no events are also returned.
        /// </summary>
        Task<Response<EventCategory[]>> GetEventCategories(bool returnEmptyCategories);

        Task<Response<Event[]>> GetCasinoEvents(int casinoNumber);

        Task<Response<Event[]>> GetEventsByCategory(int categoryId);
    }
}
