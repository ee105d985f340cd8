using System.Threading.Tasks;
using Garlanix.API.Client.Configuration;
using Garlanix.API.Client.Security;
using Garlanix.API.Contracts.Data;
using Garlanix.API.Contracts.Services;
using Garlanix.API.Contracts.Transfer;

namespace Garlanix.API.Client.Proxies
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
