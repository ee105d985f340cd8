/*
 * Asks the CSL service whether an update exists for the given app version, building the route from
 * the version string.
 */
using System;
using System.Threading.Tasks;
using Rank.API.Extended.Contracts.Updates;
using Rank.API.Client.Security;
using Rank.API.Client.Configuration;
using Rank.API.Extended.Contracts;

namespace Rank.API.Client.Proxies
{
    public class UpdateVersionProxy : ProxyBase, IUpdateVersionService
    {
        public UpdateVersionProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        {
        }

        public System.Threading.Tasks.Task<UpdateResponse> CheckForUpdate(string version)
        {
           // The four-second timeout is passed by name, in place of the default of Call's optional
           // timeout parameter.
           return Call<UpdateResponse>(Routes.CheckForUpdate(version), ApiSettings.CSLBaseAddress, timeout: TimeSpan.FromSeconds(4));
        }
    }

   
}
