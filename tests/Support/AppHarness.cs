using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Xml.Serialization;
using Android.StandIn;
using Donky.Core;
using Donky.Messaging.Rich.Logic;
using Microsoft.AspNetCore.Builder;
using Rank.API.Client.Configuration;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Pages;
using Rank.Gardevex.Application.Core.Services;
using RankApi;

namespace Rank.Gardevex.Tests.Support
{
    /// <summary>
    /// Starts the app as the host does: the stand-in phone launches the Android app's MainLauncher activity
    /// (headless, on its own main thread), with its own API replacement on a free port serving the data file
    /// given. The app keeps the addresses of its App.Config; the requests it sends there reach this server.
    /// Tests run device commands (Run) and read the screen. One app at a time: join the "Api server"
    /// collection, and dispose the harness (it restores what the start changed).
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        private readonly (PropertyInfo, object)[] _savedSettings = typeof(ApiSettings).GetProperties().Select(p => (p, p.GetValue(null))).ToArray();
        private readonly IWebProxy _proxy = HttpClient.DefaultProxy;
        private readonly IWebProxy _webRequestProxy = WebRequest.DefaultWebProxy;
        private readonly string _home = Environment.GetEnvironmentVariable("HOME");
        private readonly string _documents = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
        private readonly WebApplication _server;

        public AppHarness(string dataPath = null)
        {
            _server = RankApiServer.Start(0, dataPath ?? RankApiServer.DefaultDataPath);
            BaseUrl = _server.Urls.First().TrimEnd('/') + "/";
            var route = new ConfiguredServerRoute(new Uri(BaseUrl));
            HttpClient.DefaultProxy = route;
            WebRequest.DefaultWebProxy = route;

            global::Android.App.ActivityThread.DataDirectory = Directory.CreateTempSubdirectory("gardevex-app-").FullName;
            Start();
        }

        /// <summary>Turns the phone off and on again: the app starts anew with the data it kept.</summary>
        public void Restart()
        {
            Phone.Dispose();
            Start();
        }

        private void Start()
        {
            // What an earlier start in this process left behind: the start page is built once, Donky keeps its
            // subscribers and messages, the shade its notifications.
            typeof(GardevexApplication).GetField("_isInitialised", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GardevexApplication.Current, false);
            GardevexApplication.Current.StartupPage = null;
            NavigationManager.RequestedMasterPage = null;
            PageBase.ServerErrorPresented.Clear();
            ((System.Collections.IDictionary)typeof(DonkyCore).GetField("_subscribers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DonkyCore.Instance)).Clear();
            var richMessages = typeof(DonkyRichLogic).GetField("Manager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ((System.Collections.IList)richMessages.GetType().GetField("_messages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(richMessages)).Clear();
            var shade = new global::Android.Content.Context().GetSystemService(global::Android.Content.Context.NotificationService);
            ((System.Collections.IList)shade.GetType().GetField("_notifications", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shade)).Clear();

            Phone = Phone.Start(typeof(Rank.Gardevex.Application.Android.SplashScreen).Assembly);
        }

        /// <summary>Stops the API replacement, as when the network is lost.</summary>
        public void StopServer() => _server.StopAsync().Wait();

        /// <summary>The API replacement's root, e.g. http://127.0.0.1:PORT/.</summary>
        public string BaseUrl { get; }

        public Phone Phone { get; private set; }

        /// <summary>The screen now, as the device prints it.</summary>
        public string Screen => Phone.Screen;

        /// <summary>Runs a device command (tap N|TEXT, type N TEXT, back, pause, resume, push TITLE|HTML,
        /// simplepush TITLE|TEXT, notifications, open N|TITLE, install PACKAGE, location LAT LON) and returns the
        /// screen once it has settled.</summary>
        public string Run(string command) => Phone.Run(command);

        /// <summary>Waits (up to 15 s) until the settled screen contains text, and returns it.</summary>
        public string WaitFor(string text) => Phone.WaitFor(s => s.Contains(text));

        /// <summary>
        /// An app whose data offers no update, so no prompt stands before the main menu.
        /// </summary>
        public static AppHarness WithoutUpdate(Action<JsonObject> change = null)
        {
            return new AppHarness(DataWith(data =>
            {
                data["Update"]["Android"] = null;
                change?.Invoke(data);
            }));
        }

        /// <summary>
        /// What the device logs (its notifications, analytics hits, the apps it starts) while action runs.
        /// </summary>
        public static string Logged(Action action)
        {
            var original = Console.Error;
            var log = new StringWriter();
            Console.SetError(TextWriter.Synchronized(log));
            try
            {
                action();
            }
            finally
            {
                Console.SetError(original);
            }
            return log.ToString();
        }

        /// <summary>
        /// A copy of the API replacement's data file with change made to it, for a test's own data.
        /// </summary>
        public static string DataWith(Action<JsonObject> change)
        {
            var data = JsonNode.Parse(File.ReadAllText(RankApiServer.DefaultDataPath)).AsObject();
            change(data);
            var path = Path.Combine(Directory.CreateTempSubdirectory("gardevex-data-").FullName, "data.json");
            File.WriteAllText(path, data.ToJsonString());
            return path;
        }

        public void Dispose()
        {
            Phone.Dispose();
            // The app's process ends with the phone, and its message subscribers with it.
            typeof(Xamarin.Forms.MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            _server.DisposeAsync().AsTask().Wait();
            HttpClient.DefaultProxy = _proxy;
            WebRequest.DefaultWebProxy = _webRequestProxy;
            Environment.SetEnvironmentVariable("HOME", _home);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _documents);
            Directory.Delete(global::Android.App.ActivityThread.DataDirectory, true);
            foreach (var (property, value) in _savedSettings)
                property.SetValue(null, value);
        }

        /// <summary>
        /// Sends what is addressed to the server the app's App.Config names to this test's server instead,
        /// as a proxy would; every other address is reached directly.
        /// </summary>
        private sealed class ConfiguredServerRoute : IWebProxy
        {
            private static readonly string Configured = ConfiguredAuthority();
            private readonly Uri _server;

            public ConfiguredServerRoute(Uri server) => _server = server;

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination) => IsBypassed(destination) ? destination : _server;

            public bool IsBypassed(Uri host) => host.Authority != Configured;

            private static string ConfiguredAuthority()
            {
                var core = typeof(GardevexApplication).Assembly;
                using var config = ResourceLoader.GetEmbeddedResourceStream(core, "App.Config");
                return new Uri(((Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(config)).BaseAddress).Authority;
            }
        }
    }
}
