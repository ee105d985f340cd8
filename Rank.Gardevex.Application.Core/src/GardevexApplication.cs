/*
 * Sets up the application at startup by building a Unity container and using it to create every
 * service, proxy, page and view model. Initialize runs in a fixed order. It sets up logging, then
 * registers singletons, including platform-supplied implementations, API proxies and a SQLite
 * cache store. It then registers page and view-model types found by reflection and loads the
 * embedded App.Config. Finally it starts geolocation and cache retention, clears one cached casino
 * list once, builds the startup navigation page and subscribes to session timeouts. A single
 * shared instance is created by the static constructor and exposed through Current, and Initialize
 * must run before Container or StartupPage are used.
 */
using MetroLog;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using Rank.API.Client.Proxies;
using Rank.API.Client.Security;
using Rank.API.Contracts.Services;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Caching.Retention;
using Rank.Gardevex.Application.Core.Caching.Store;
using Rank.Gardevex.Application.Core.Exceptions;
using Rank.Gardevex.Application.Core.Pages;
using Rank.Gardevex.Application.Core.Pages.MainMenu;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Themes;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core
{
    public class GardevexApplication
    {
        public GardevexApplication()
        {
        }

        public INotificationService NotificationService { get; set; }
      
        public ISessionService SessionService { get; set; }

        public void Initialize(IPlatformSpecificProvider platformSpecificProvider)
        {
			// Initialize sets this flag before any work, and nothing in this class clears it.
			ActivityInProgress = true;

			try
			{
	            PlatformSpecificProvider = platformSpecificProvider;
	            // Logging is set up before the container exists, so registration failures reported
	            // through HandleError can already be logged.
	            InitializeLogging(platformSpecificProvider.LoggingInitiator);
	            // Each call replaces the container, so instances resolved from an earlier call are
	            // not shared with the new one.
	            Container = new UnityContainer();

	            Assembly coreAssembly = typeof(ViewModelBase).GetTypeInfo().Assembly;
	            Assembly apiAssembly = typeof(IProxy).GetTypeInfo().Assembly;

				Container.RegisterInstance<IPlatformSpecificProvider>(platformSpecificProvider, new ContainerControlledLifetimeManager());
	            // These registrations map contracts to implementation types chosen by the platform
	            // provider, each held as one instance per container.
	            Container.RegisterType(typeof(IAnalyticsProvider), platformSpecificProvider.AnalyticsProvider, new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(IGeolocatorProvider), platformSpecificProvider.GeolocatorProvider, new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof (IGeolocatorService), typeof (GeolocatorService), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(IDirectionsService), platformSpecificProvider.DirectionsService, new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(IConnectivityProvider), platformSpecificProvider.ConnectivityProvider, new ContainerControlledLifetimeManager());            
	           	Container.RegisterType(typeof(IConnectivityService), typeof(ConnectivityService), new ContainerControlledLifetimeManager());
	            // One provider serves both types, so a sign-in reaches the proxies and the session.
	            Container.RegisterType(typeof(ActiveFederationProvider), new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(FederationProviderBase), typeof(ActiveFederationProvider));
	            Container.RegisterType(typeof(IActiveFederationProvider), typeof(ActiveFederationProvider));
	            Container.RegisterType(typeof(IMainThreadRunner), typeof(MainThreadRunner), new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(ISessionService), typeof(SessionService), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof (ITheme), typeof (DefaultTheme), new ContainerControlledLifetimeManager());

				string dbPath = Path.Combine(platformSpecificProvider.FileSystemRootPath, "cache.db");
				// IMainThreadRunner is resolved here, so its registration above must come before
				// this line. With a root of "/data/app", the store file is "/data/app/cache.db".
				var cachingStore = new SQLiteStore(Container.Resolve<IMainThreadRunner>(), dbPath);

				Container.RegisterInstance(typeof(ICachingStore), cachingStore, new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof (IRetentionService), typeof(RetentionService), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(ICacheService), typeof(CacheService), new ContainerControlledLifetimeManager());

				Container.RegisterType(typeof(INotificationService), platformSpecificProvider.NotificationService, new ContainerControlledLifetimeManager());

	            Container.RegisterType(typeof(ICustomerService), typeof(CustomerProxy), new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(IAccountService), typeof(AccountProxy), new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(ICasinoService), typeof(CasinoProxy), new ContainerControlledLifetimeManager());
	            Container.RegisterType(typeof(IInfoService), typeof(InfoProxy), new ContainerControlledLifetimeManager());
	            
				Container.RegisterType(typeof(IPokerScheduleService), typeof(PokerScheduleProxy), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(IUpdateVersionService), typeof(UpdateVersionProxy), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(IBusinessService), typeof(BusinessService), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(IPackageExperienceService), typeof(PackageExperienceProxy), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(IOAuthProxy), typeof(OAuthProxy), new ContainerControlledLifetimeManager());
				Container.RegisterType(typeof(IPromotionService), typeof(PromotionService), new ContainerControlledLifetimeManager());				

				// when we register the analytics service we need a tracking Id and a time interval to dispatch in
				var analyticsProvider = Container.Resolve<IAnalyticsProvider>(new ParameterOverride("trackingId", "UA-00000000-0"), new ParameterOverride("dispatchPeriod", 300));
				Container.RegisterInstance(typeof(IAnalyticsService), new AnalyticsService(analyticsProvider), new ContainerControlledLifetimeManager());

	            Container.RegisterType(typeof(IPubSub), typeof(Services.PubSub), new ContainerControlledLifetimeManager());
                Container.RegisterType(typeof(INavigationManager), typeof(NavigationManager), new ContainerControlledLifetimeManager());

                TypeInfo tabbedPageBase = typeof(TabbedPageBase).GetTypeInfo();
                TypeInfo tabbedPageBaseiOS = typeof(TabbedPageBaseiOS).GetTypeInfo();
                TypeInfo pageBase = typeof(PageBase).GetTypeInfo();
                TypeInfo viewModelBase = typeof(ViewModelBase).GetTypeInfo();

                // Every type in the core assembly that is assignable to one of the four bases is
                // registered under its own type with Unity's default per-resolve lifetime. This is
                // what lets pages and view models be resolved later with their dependencies
                // injected. The base types themselves also match, because IsAssignableFrom is true
                // for the same type.
                foreach (TypeInfo type in coreAssembly.DefinedTypes)
                    if (tabbedPageBase.IsAssignableFrom(type) || tabbedPageBaseiOS.IsAssignableFrom(type) || pageBase.IsAssignableFrom(type) || viewModelBase.IsAssignableFrom(type))
                        Container.RegisterType(type.AsType());

                Stream configStream = ResourceLoader.GetEmbeddedResourceStream(coreAssembly, "App.Config");
                var serializer = new XmlSerializer(typeof(Rank.Gardevex.Application.Core.Services.Configuration));
                // The deserialized configuration is kept on the platform provider, and the result
                // of its Initialize call is registered as the application-wide
                // IApplicationConfiguration.
                PlatformSpecificProvider.DefaultConfiguration = (Configuration)serializer.Deserialize(configStream);

                Container.RegisterInstance(typeof(IApplicationConfiguration), PlatformSpecificProvider.DefaultConfiguration.Initialize(), new ContainerControlledLifetimeManager());

                NotificationService = Container.Resolve<INotificationService>();

                var geoLocator = Container.Resolve<IGeolocatorService>();
                geoLocator.StartListening();

                var retentionService = Container.Resolve<IRetentionService>();

                // The result is passed to WithErrorHandling instead of being awaited, so startup
                // continues without waiting on retention setup.
                retentionService.Initialize().WithErrorHandling();


                // ClearCache is async void and is not awaited, so the removal may still be running
                // when Initialize returns.
                ClearCache("Casino[]-CasinoList");

                // The startup page is built only on the first successful call. A later Initialize
                // keeps the original page and the main menu resolved from the earlier container.
                if (!_isInitialised)
                {
					MainMenuPage mainMenu = Container.Resolve<MainMenuPage>();
					NavigationPage.SetHasNavigationBar(mainMenu, false);
	                StartupPage = new GardevexNavigationPage(mainMenu);
                    _isInitialised = true;
                }

                // Session time out notification
                SessionService = Container.Resolve<ISessionService>();
                // A handler is added to the session service resolved from the current container
                // each time Initialize runs.
                SessionService.SessionTimeout += (sender, args) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
						// The dialog runs on the main thread. When it returns false, pages are
						// closed one by one until the current page is a MainMenuPage.
						var prompt = await NavigationManager.Current.ShowMessageBox("Session timeout", "Due to inactivity your session has been timed out. Please log in again.", "OK", "Cancel");

						if (!prompt)
						{
							while (!(NavigationManager.CurrentPage is MainMenuPage))
							{
								await NavigationManager.Current.Close(null);
							}
						}
                    });
                };

			}
			catch (Exception ex)
			{
				// The exception is reported, then rethrown with its original stack trace so the
				// caller still sees startup fail.
				ex.HandleError();
				throw;
			}
        }

        /// <summary>
        /// Removes the entry for key from the store only while the "String-CasinoListInitialised"
        /// flag is missing or empty, then sets the flag to "True". This makes the removal happen
        /// once for as long as the flag stays cached. Any exception is swallowed because nothing
        /// awaits this method.
        /// </summary>
        private async void ClearCache(string key)
        {
            try
            {
                var cache = Container.Resolve<ICacheService>();
                var caching = Container.Resolve<ICachingStore>();

                string value = await cache.Get(
                    "String-CasinoListInitialised",
                    x => string.Empty,
                    RelativeCachePolicy.Default
                );

                if (string.IsNullOrEmpty(value))
                {
                    // The flag is written in a continuation, so it is set even if Remove faults,
                    // and its own Set is not awaited.
                    await caching.Remove(key).ContinueWith(r =>
                    {
                        cache.Set("String-CasinoListInitialised", true.ToString(), RelativeCachePolicy.Default);
                    });
                }
            }
            catch
            {
            }
        }

		/// <summary>
		/// Guards the one-time creation of StartupPage in Initialize.
		/// </summary>
		private bool _isInitialised = false;

        public bool ActivityInProgress { get; set; }
        public bool NavigationInProgress { get; set; }

        /// <summary>
        /// The platform action runs first so it can install its own logging configuration. A
        /// default enabled configuration is applied only when none exists afterwards.
        /// </summary>
        private static void InitializeLogging(Action initiatorAction)
        {
            if (initiatorAction != null)
                initiatorAction();

            if (LogManagerFactory.DefaultConfiguration == null)
                LogManagerFactory.DefaultConfiguration = new LoggingConfiguration() { IsEnabled = true };
        }

        /// <summary>
        /// Static, so one token is shared by all code that reads GardevexApplication.OAuthToken.
        /// </summary>
        public static Rank.API.Extended.Contracts.AuthToken OAuthToken { get; set; }

        public static GardevexApplication Current { get; private set; }
        public IPlatformSpecificProvider PlatformSpecificProvider { get; private set; }
        public UnityContainer Container { get; private set; }
        
        public INavigationPage StartupPage { get; set; }

        /// <summary>
        /// Creates the single shared instance on first use of the type. The instance constructor
        /// does no setup, so Initialize must still be called on Current.
        /// </summary>
        static GardevexApplication()
        {
            Current = new GardevexApplication();
        }

        private const string LoggingAction = "Log";
    }
}
