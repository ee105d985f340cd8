using Android.Content;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Android.Services
{
    /// <summary>
    /// Directions open as a Google Maps link, which the Google Maps app takes, or the browser where it is
    /// not installed.
    /// </summary>
    public class DirectionsService : IDirectionsService
    {
        public string[] AvailableMaps
        {
            get { return new[] { MapApplication.GoogleMaps }; }
        }

        public void GetDirections(MapDirectionOptions options)
        {
            var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(options.BuildGoogleUri()));
            // Started from the application context, outside any activity, so it needs a task of its own.
            intent.SetFlags(ActivityFlags.NewTask);
            global::Android.App.Application.Context.StartActivity(intent);
        }
    }
}
