/*
 * Fetches the experience packages for all clubs as one raw JSON object and picks out one club's
 * list from it. GetAllPackagesForAllClubs only issues the request. GetPackagesForAllClubs takes
 * such an object as input and works on it without any request. This file also declares the
 * parameter class for tournament flight entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Rank.API.Extended.Contracts;


namespace Rank.API.Client.Proxies
{
    public class PackageExperienceProxy : ProxyBase, IPackageExperienceService
    {
        public readonly string EXPERIENCE_PACKAGE_KEY_NAME = "ExperiencePacksClubLink";

        public PackageExperienceProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        {
        }

        public Task<JObject> GetAllPackagesForAllClubs()
        {
            return Call<JObject>(Routes.GetAllPackagesForAllClubs(), ApiSettings.PackageExperienceAddress);
        }

        public List<Packages> GetPackagesForAllClubs(JObject packagesObject, int clubNumber)
        {
            var packages = new List<Extended.Contracts.Packages>();

            var allKeys = packagesObject.Properties().Select(p => p.Name).ToList();

            if (allKeys.Count == 0)
                return packages;

            // Looks up the club's entry by path under the packs key; club 12, for example, gives
            // the path ExperiencePacksClubLink.12.
            var packagesArray = packagesObject.SelectToken(string.Format("{0}.{1}", EXPERIENCE_PACKAGE_KEY_NAME, clubNumber));

            // An empty object, a missing club or an entry with no values all yield an empty list,
            // never null.
            if (packagesArray == null)
                return packages;

            if (!packagesArray.HasValues)
                return packages;

            foreach (var p in packagesArray.Children())
            {
                // Each child is turned back into JSON text and deserialized on its own into a
                // Packages object.
                var package = JsonConvert.DeserializeObject<Extended.Contracts.Packages>(p.ToString());
                packages.Add(package);
            }
            return packages;

        }
    }
}

namespace Rank.API.Client
{
    /// <summary>
    /// Works like TournamentEntryParameters with a stage id added, and the base Parameters defaults
    /// still apply.
    /// </summary>
    public class TournamentFlightEntryParameters : Parameters
    {
        #region Contructors
        public TournamentFlightEntryParameters(string siteIdParam, string tournamentIdParam, string stageIdParam)
        {
            siteId = siteIdParam;
            tournamentId = tournamentIdParam;
            stageId = stageIdParam;
        }
        #endregion

        #region Properties
        public string siteId { get; set; }
        public string tournamentId { get; set; }
        public string stageId { get; set; }
        #endregion
    }
}
