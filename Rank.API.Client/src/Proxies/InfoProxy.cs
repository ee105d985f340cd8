/*
 * Fetches help, playpoints and legal content, each a parameterless GET against a fixed
 * Casino/Content route that is deserialized into Response<GeneralInfo>.
 */
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Services;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Client.Proxies
{
    public class InfoProxy : ProxyBase, IInfoService
    {
        public InfoProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        {
        }

        public Task<Response<GeneralInfo>> GetHelpInfo()
        {
            return Call<Response<GeneralInfo>>(Routes.HelpInfo);
        }

        public Task<Response<GeneralInfo>> GetPlaypointsInfo()
        {
            return Call<Response<GeneralInfo>>(Routes.PlaypointsInfo);
        }

        public Task<Response<GeneralInfo>> GetLegalInfo()
        {
            return Call<Response<GeneralInfo>>(Routes.LegalInfo);
        }
    }
}
