// Stands in for the Donky modules the app initialises at start (core analytics, common messaging,
// push logic, Xamarin.Forms with its simple push alerts, rich logic), Donky's Xamarin.Forms
// application base, its asset helper and its task extension. Each module registers itself, and the services it provides, with DonkyCore.
using System.Diagnostics;
using System.Threading.Tasks;

namespace Donky.Core.Analytics
{
    public static class DonkyCoreAnalytics
    {
        internal static readonly ModuleDefinition Module = new ModuleDefinition(nameof(DonkyCoreAnalytics), "1.0");

        public static void Initialise()
        {
            DonkyCore.Instance.RegisterModule(Module);
        }
    }
}

namespace Donky.Messaging.Common
{
    using Donky.Core;

    public static class DonkyCommonMessaging
    {
        internal static readonly ModuleDefinition Module = new ModuleDefinition(nameof(DonkyCommonMessaging), "1.0");

        public static void Initialise()
        {
            DonkyCore.Instance.RegisterModule(Module);
        }
    }
}

namespace Donky.Core.Xamarin.Forms
{
    public static class DonkyXamarinForms
    {
        internal static readonly ModuleDefinition Module = new ModuleDefinition(nameof(DonkyXamarinForms), "1.0");

        public static void Initialise()
        {
            DonkyCore.Instance.RegisterModule(Module);
            DonkyCore.Instance.RegisterService<IAppState>(DonkyCore.Instance.AppState);
            // Simple push alerts asked for while the app is open are shown on its page.
            DonkyCore.Instance.SubscribeToLocalEvent<global::Donky.Messaging.Push.UI.XamarinForms.DisplaySimplePushAlertEvent>(global::Donky.Messaging.Push.UI.XamarinForms.DonkyPushUIXamarinForms.ShowAlert);
        }
    }

    /// <summary>
    /// The app's Xamarin.Forms application: it is open from its creation until it sleeps, and again
    /// once it resumes.
    /// </summary>
    public class DonkyApplication : global::Xamarin.Forms.Application
    {
        public DonkyApplication()
        {
            DonkyCore.Instance.AppState.IsOpen = true;
        }

        protected override void OnSleep()
        {
            DonkyCore.Instance.AppState.IsOpen = false;
        }

        protected override void OnResume()
        {
            DonkyCore.Instance.AppState.IsOpen = true;
        }
    }
}

namespace Donky.Core.Assets
{
    public interface IAssetHelper
    {
        string CreateUriForAsset(string assetId);
    }

    /// <summary>
    /// There is no asset store here: whoever hands in a message names its avatar by its address,
    /// so an asset's id is its URI.
    /// </summary>
    internal sealed class AssetHelper : IAssetHelper
    {
        public string CreateUriForAsset(string assetId)
        {
            return assetId;
        }
    }
}

namespace Donky.Core.Framework.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run on without waiting for it; a failure is written to the log.
        /// </summary>
        public static void ExecuteInBackground(this Task task)
        {
            task.ContinueWith(t => Debug.WriteLine("Donky: background task failed: " + t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
