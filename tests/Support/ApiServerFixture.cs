using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Rank.API.Client.Configuration;
using RankApi;
using Xunit;

namespace Rank.Gardevex.Tests.Support
{
    /// <summary>
    /// Starts the API stand-in (stubs/RankApi) on a free loopback port with its data file and points every
    /// ApiSettings address at it. Shared by the tests of the "Api server" collection, which run one at a time.
    /// </summary>
    public class ApiServerFixture : IDisposable
    {
        // The customer seeded in stubs/RankApi/data.json.
        public const string UserName = "jane.member";
        public const string Password = "Gardevex2026";
        public const string CardNumber = "6335001234567890";

        private readonly WebApplication _server;

        public ApiServerFixture() : this(RankApiServer.DefaultDataPath)
        {
        }

        protected ApiServerFixture(string dataPath)
        {
            _server = RankApiServer.Start(0, dataPath);
            BaseUrl = _server.Urls.First().TrimEnd('/') + "/";
            ApiSettings.BaseAddress = BaseUrl + "api/";
            ApiSettings.PokerBaseAddress = BaseUrl + "poker/";
            ApiSettings.BaseOAuthTokenUrl = BaseUrl + "oauth/";
            ApiSettings.BaseResAddress = BaseUrl + "res/";
            ApiSettings.CSLBaseAddress = BaseUrl + "csl/";
            ApiSettings.PackageExperienceAddress = BaseUrl + "packages.json";
            ApiSettings.AcsNamespace = BaseUrl + "acs/";
            ApiSettings.ActiveFederationAddress = BaseUrl + "sts/trust";
            ApiSettings.Realm = ApiSettings.BaseAddress;
            ApiSettings.Scope = ApiSettings.BaseAddress;
            ApiSettings.WrapAssertionName = "gardevex-app";
            ApiSettings.WrapAssertionPassword = "wrap-secret";
            ApiSettings.TokenExpirationMargin = 60;
            ApiSettings.Timeout = TimeSpan.FromSeconds(30);
        }

        /// <summary>The server's root, e.g. http://127.0.0.1:PORT/.</summary>
        public string BaseUrl { get; }

        public string RetentionPolicyUri => BaseUrl + "retention/policy";

        public void Dispose()
        {
            _server.DisposeAsync().AsTask().Wait();
        }
    }

    [CollectionDefinition(Name)]
    public class ApiServerCollection : ICollectionFixture<ApiServerFixture>
    {
        public const string Name = "Api server";
    }
}
