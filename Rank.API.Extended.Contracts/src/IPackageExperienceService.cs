/*
 * Fetches every club's packages as one raw JSON object, then picks out the Packages for a single
 * club number from that object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rank.API.Extended.Contracts
{
    public interface IPackageExperienceService
    {
        Task<JObject> GetAllPackagesForAllClubs();
        List<Packages> GetPackagesForAllClubs(JObject packagesObject, int clubNumber);
    }
}
