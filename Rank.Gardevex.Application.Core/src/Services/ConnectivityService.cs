/*
 * Exposes the injected provider's connectivity state to callers of IConnectivityService.
 */
using System.Net.Http;
using Unity;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    public class ConnectivityService : IConnectivityService
    {
        public ConnectivityService()
        {
        }

        [Unity.Dependency]
        public IConnectivityProvider ConnectivityProvider { get; set; }

        public bool IsConnected
        {
            // Reads the provider on every access, so nothing is stored here.
            get { return ConnectivityProvider.IsConnected; }
        }
    }
}
