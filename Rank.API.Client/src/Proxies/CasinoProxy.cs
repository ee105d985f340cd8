/*
 * Exposes read-only casino, promotion and event queries. Each method builds or picks a Route and
 * passes it through ProxyBase.Call with no request data, so every value travels in the path or
 * query string that Routes builds.
 */
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Services;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Client.Proxies
{
    public class CasinoProxy : ProxyBase, ICasinoService
    {
        public CasinoProxy(FederationProviderBase federationProvider) : base(federationProvider)
        {

        }

        public Task<Response<Casino[]>> GetCasinos()
        {
            return Call<Response<Casino[]>>(Routes.Casinos);
        }

        public Task<Response<CasinoDetails>> GetCasinoDetails(int id)
        {
            // The id becomes a path segment, giving "Casino/{id}".
            return Call<Response<CasinoDetails>>(Routes.Casino(id));
        }

        public Task<Response<MediaLink[]>> GetMediaLinks(int casinoNumber)
        {
            return Call<Response<MediaLink[]>>(Routes.MediaLink(casinoNumber));
        }

        public Task<Response<Promotion[]>> GetPromotions(ContentTypes contentType)
        {
            // The content type is sent as its enum member name in the query string; the overload
            // without arguments below uses the unfiltered route.
            return Call<Response<Promotion[]>>(Routes.PromotionFiltered(contentType));
        }

        public Task<Response<Promotion[]>> GetPromotions()
        {
            return Call<Response<Promotion[]>>(Routes.Promotion);
        }

        public Task<Response<EventCategory[]>> GetEventCategories(bool returnEmptyCategories)
        {
            // The flag reaches the server as "True" or "False", which is how bool.ToString formats
            // it.
            return Call<Response<EventCategory[]>>(Routes.EventCategories(returnEmptyCategories));
        }

        public Task<Response<Event[]>> GetCasinoEvents(int casinoNumber)
        {
            // Events for one casino are addressed by its number in the path, while
            // GetEventsByCategory passes a category id in the query string.
            return Call<Response<Event[]>>(Routes.CasinoEvents(casinoNumber));
        }

        public Task<Response<Event[]>> GetEventsByCategory(int categoryId)
        {
            return Call<Response<Event[]>>(Routes.Events(categoryId));
        }
    }
}
