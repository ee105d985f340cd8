/*
 * Reports whether the device is online by asking Android's connectivity service afresh on every
 * read, so nothing is cached.
 */
using Android.Content;
using Android.Net;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Android.Services
{
    /// <summary>
    /// Connected while the device has an active network that is connected.
    /// </summary>
    public class ConnectivityProvider : IConnectivityProvider
    {
        public bool IsConnected
        {
            get
            {
                var connectivityManager = (ConnectivityManager)global::Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
                var activeNetwork = connectivityManager.ActiveNetworkInfo;
                // With no active network the manager gives null, which counts as disconnected
                // rather than throwing.
                return activeNetwork != null && activeNetwork.IsConnected;
            }
        }
    }
}
