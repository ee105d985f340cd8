/*
 * Starts the shared GardevexApplication.Current singleton with stub host services and checks what
 * that start sets up. The constructor makes sure Xamarin.Forms has platform services, then calls
 * Initialize with a PlatformSpecificProvider that names the stub types. Dispose writes back the
 * ApiSettings static values captured before the start, and clears the initialised flag and
 * StartupPage, so the next test's Initialize runs the whole start again. The lifecycle page and
 * view model record the calls that the page's appearing and disappearing make on its view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Donky.Messaging.Push.Logic;
using Donky.Messaging.Rich.Logic;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Tests.Support;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Rank.Gardevex.Tests.Core
{
    /// <summary>
    /// Starts the shared app as a host does, with small host services, and restores the settings
    /// the start changes. In the "Api server" collection, whose tests read ApiSettings.
    /// </summary>
    [Collection(ApiServerCollection.Name)]
    public class ApplicationTests : IDisposable
    {
        /// <summary>Runs main-thread work at once; installed only where no platform is yet.</summary>
        private class InlinePlatform : IPlatformServices
        {
            /// <summary>
            /// Because no invoke is ever needed, Forms treats every caller as the main thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => "Test";
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// Runs the action at once on the calling thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            /// <summary>
            /// Timers, tickers, streams, storage, links and quitting throw, so a test that reaches
            /// any of them fails at that point.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// Both hash methods return their input unchanged.
            /// </summary>
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        /// <summary>
        /// These stubs are handed to the app as types below, not as instances; this one accepts a
        /// tracking id and a dispatch period and ignores both.
        /// </summary>
        public class Analytics : IAnalyticsProvider
        {
            public Analytics(string trackingId, int dispatchPeriod) { }
            public void SetScreen(string screenName) { }
            public void Send(AnalyticsItem[] data) { }
        }

        /// <summary>
        /// Reports geolocation as unavailable and disabled, and gives a null position.
        /// </summary>
        public class Geolocator : IGeolocatorProvider
        {
            public double DesiredAccuracy { get; set; }
            public bool IsGeolocationAvailable => false;
            public bool IsGeolocationEnabled => false;
            public void StartListening(int minTime, double minDistance, bool includeHeading) { }
            public void StopListening() { }
            public Task<GeoLocatorInfo> GetPositionAsync(int timeout, CancellationToken cancelToken, bool includeHeading) => Task.FromResult<GeoLocatorInfo>(null);
        }

        public class Connectivity : IConnectivityProvider
        {
            /// <summary>
            /// Reports the device as offline.
            /// </summary>
            public bool IsConnected => false;
        }

        public class Directions : IDirectionsService
        {
            public string[] AvailableMaps => new string[0];
            public void GetDirections(MapDirectionOptions options) { }
        }

        public class Notifications : INotificationService
        {
            public void ShowLocalNotification(RichMessageReceivedEvent messageEvent) { }
            public void ShowLocalNotification(SimplePushMessageReceivedEvent messageEvent) { }
        }

        /// <summary>
        /// The attribute ties the page to LifecycleViewModel, and the test expects page.ViewModel
        /// to be of that type.
        /// </summary>
        [ViewModelType(typeof(LifecycleViewModel))]
        public class LifecyclePage : PageBase
        {
            /// <summary>
            /// The parameter name must stay "navigationParameter", because Unity's
            /// ParameterOverride in the test matches the constructor parameter by name.
            /// </summary>
            public LifecyclePage(string navigationParameter)
            {
                NavigationParameter = navigationParameter;
            }
        }

        public class LifecycleViewModel : ViewModelBase<string>
        {
            /// <summary>
            /// The fields record what the page did: the parameter seen at Initialize, and how many
            /// times the view model was attached and appeared.
            /// </summary>
            public string Initialized;
            public int Attached, Appeared;

            protected override string ReadyAnalyticsReport => null;

            /// <summary>
            /// Records the parameter before the base setup runs.
            /// </summary>
            public override Task Initialize()
            {
                Initialized = NavigationParameter;
                return base.Initialize();
            }

            public override void AttachedToView() => Attached++;

            public override void OnAppear() => Appeared++;
        }

        /// <summary>
        /// Reads every ApiSettings property as a static value (null target) when the test class is
        /// built, before the constructor's Initialize changes them; xUnit builds one instance per
        /// test.
        /// </summary>
        private readonly List<(PropertyInfo, object)> _savedSettings = typeof(ApiSettings).GetProperties().Select(p => (p, p.GetValue(null))).ToList();
        /// <summary>
        /// Current is one instance shared by all tests, which is why Dispose has to undo its start.
        /// </summary>
        private readonly GardevexApplication _app = GardevexApplication.Current;

        public ApplicationTests()
        {
            try
            {
                // The read is only a probe: when it throws InvalidOperationException,
                // InlinePlatform is installed, and a platform that is already set is kept.
                var platform = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                Device.PlatformServices = new InlinePlatform();
            }
            // Files go under the system temp directory, and each service is named by type.
            _app.Initialize(new PlatformSpecificProvider
            {
                FileSystemRootPath = Path.GetTempPath(),
                AnalyticsProvider = typeof(Analytics),
                GeolocatorProvider = typeof(Geolocator),
                ConnectivityProvider = typeof(Connectivity),
                DirectionsService = typeof(Directions),
                NotificationService = typeof(Notifications)
            });
        }

        public void Dispose()
        {
            // Restores every captured static property, including the base address and timeout that
            // Initialize set.
            foreach (var (property, value) in _savedSettings)
                property.SetValue(null, value);
            // A host's start builds its own start page.
            typeof(GardevexApplication).GetField("_isInitialised", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_app, false);
            // Clears the page that this start built.
            _app.StartupPage = null;
        }

        [Fact]
        public void InitializeRegistersOneFederationProviderForBothItsTypes()
        {
            // Resolving both types gives the same object, so the provider is registered once for
            // both.
            Assert.Same(_app.Container.Resolve<FederationProviderBase>(), _app.Container.Resolve<IActiveFederationProvider>());
            // Initialize points the client at the local test server with a 30-second timeout.
            Assert.Equal("http://127.0.0.1:5080/api/", ApiSettings.BaseAddress);
            Assert.Equal(TimeSpan.FromSeconds(30), ApiSettings.Timeout);
            Assert.NotNull(_app.StartupPage);
        }

        [Fact]
        public void PageSetsUpItsViewModelWithItsParameterOnFirstAppearance()
        {
            // The override supplies the page's constructor argument, which becomes the view
            // model's NavigationParameter.
            var page = _app.Container.Resolve<LifecyclePage>(new ParameterOverride("navigationParameter", "casino 21"));
            var viewModel = Assert.IsType<LifecycleViewModel>(page.ViewModel);

            // Appearing twice with a disappearance between them should initialise and attach the
            // view model once, and call OnAppear on each appearance.
            page.SendAppearing();
            page.SendDisappearing();
            page.SendAppearing();

            Assert.Equal("casino 21", viewModel.Initialized);
            Assert.Equal(1, viewModel.Attached);
            Assert.Equal(2, viewModel.Appeared);
        }
    }
}
