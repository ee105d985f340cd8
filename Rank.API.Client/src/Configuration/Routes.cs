/*
 * Route pairs an HTTP verb with a composite-format resource string and its arguments, and Path
 * formats them each time it is read. Routes supplies ready routes for endpoints without arguments
 * as shared static instances, and factory methods that build a new Route for endpoints that take
 * values. The proxies pass these to ProxyBase, which appends Path to a base address.
 */
using Rank.API.Contracts.Data;

namespace Rank.API.Client.Configuration
{
    public class Route
    {
        /// <summary>
        /// The arguments are kept as given; they are formatted later in Path, not here.
        /// </summary>
        public Route(string verb, string resource, params object[] parameters)
        {
            Verb = verb;
            Resource = resource;
            Parameters = parameters;
        }

        public string Verb { get; private set; }
        public string Resource { get; private set; }
        /// <summary>
        /// string.Format runs on each read and uses each argument's ToString. For example,
        /// Casino(7) gives "Casino/7", and EventCategories(false) gives
        /// "Casino/EventCategories?returnEmptyCategories=False" with a capital F. A resource with
        /// no placeholders comes back unchanged.
        /// </summary>
        public string Path { get { return string.Format(Resource, Parameters); } }

        private object[] Parameters { get; set; }
    }

    public static class Routes
    {
        /// <summary>
        /// These instances are shared across all callers, which works because Route exposes only
        /// private setters; their argument array is empty, so Path equals Resource.
        /// </summary>
        public static readonly Route Customer = new Route("GET", "Customer");
        public static readonly Route CustomerLogout = new Route("DELETE", "Customer/Session");
        public static readonly Route ChangePassword = new Route("PUT", "Customer/Password");
        public static readonly Route Account = new Route("GET", "Account");
        public static readonly Route CustomerDeposit = new Route("POST", "Customer/Deposit");
        public static readonly Route PaymentMethod = new Route("GET", "Account/PaymentMethod");
        public static readonly Route Casinos = new Route("GET", "Casino");
        public static readonly Route Promotion = new Route("GET", "Content/Promotion");

        public static readonly Route ChangePersonalDetails = new Route("PUT", "Customer/Details");
        public static readonly Route GetTournamentsBySiteId = new Route("POST", "Update/GetTournamentsForSite");
        public static readonly Route GetTournamentEntries = new Route("POST", "Update/GetTournamentEntriesForTournament");
        public static readonly Route GetAllSites = new Route("POST", "Update/GetSites");
        public static readonly Route GetCashGamesBySiteId = new Route("POST", "Update/GetCashGamesForSite");
        public static readonly Route GetTournamentFlightEntries = new Route("POST", "Update/GetTournamentEntriesForTournamentStage");
        public static readonly Route GetTournamentForId = new Route("POST", "Update/GetTournamentForId");
        public static readonly Route GetOAuthToken = new Route("POST", "connect/token");
        public static readonly Route HelpInfo = new Route("GET", "Casino/Content/Help");
        public static readonly Route LegalInfo = new Route("GET", "Casino/Content/Legal");
        public static readonly Route PlaypointsInfo = new Route("GET", "Casino/Content/Playpoints");


        /// <summary>
        /// Builds a new Route with the same verb and resource as the GetTournamentsBySiteId field.
        /// </summary>
        public static Route TournamentBySiteID()
        {
            return new Route("POST", "Update/GetTournamentsForSite");
        }

        public static Route GetAllPackagesForAllClubs()
        {
            // With an empty resource, Path is empty and the request goes to the base address
            // itself.
            return new Route("GET", string.Empty);
        }

        public static Route GetMembershipNumber(string cardNo, string dateOfBirth)
        {
            // Card number and date of birth are inserted as they are, without URL escaping, so
            // callers must pass them already in URL-safe form.
            const string urlPattern = "customers/{0}/membershipNo?dateOfBirth={1}";
            return new Route("GET", urlPattern, cardNo, dateOfBirth);
        }

        public static Route GetPlaypointBalance(string membershipNumber)
        {
            // Because this path already contains "?", ProxyBase joins any further GET data with
            // "&" rather than a second "?".
            const string url = "points/?membershipNo={0}";
            return new Route("GET", url, membershipNumber);
        }

        public static Route Casino(int id)
        {
            const string urlPattern = "Casino/{0}";
            return new Route("GET", urlPattern, id);
        }

        public static Route MediaLink(int casinoNumber)
        {
            const string urlPattern = "Casino/{0}/MediaLink";
            return new Route("GET", urlPattern, casinoNumber);
        }

        public static Route PromotionFiltered(ContentTypes contentType)
        {
            // An enum argument formats as its member name, or as its number when no member has
            // that value.
            const string urlPattern = "Content/Promotion?contentType={0}";
            return new Route("GET", urlPattern, contentType);
        }

        public static Route EventCategories(bool returnEmptyCategories = false)
        {
            // The default false means empty categories are left out unless the caller asks for
            // them.
            const string urlPattern = "Casino/EventCategories?returnEmptyCategories={0}";
            return new Route("GET", urlPattern, returnEmptyCategories);
        }

        public static Route CasinoEvents(int casinoNumber)
        {
            const string urlPattern = "Casino/{0}/Events";
            return new Route("GET", urlPattern, casinoNumber);
        }

        public static Route Events(int categoryId)
        {
            const string urlPattern = "Casino/Events?categoryId={0}";
            return new Route("GET", urlPattern, categoryId);
        }

        public static Route CheckForUpdate(string version)
        {
            // The version string becomes a path segment, so it must not contain "/" or "?".
            const string urlPattern = "update/{0}";
            return new Route("GET", urlPattern, version);
        }
    }
}
