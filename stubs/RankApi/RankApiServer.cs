// Stands in for the club's remote API servers that the API client (001) calls: the club API (/api/), the poker
// API (/poker/), the OAuth token service (/oauth/), membership and play points (/res/), the update check (/csl/),
// the experience packages document (/packages.json), the cache retention policy (/retention/policy) and the
// sign-in pair (ACS WRAP and OAuth2 under /acs/, the WS-Trust token service at /sts/trust).
// Every reply comes from the JSON data file loaded at start; changes stay in memory while it runs.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace RankApi
{
	public static class RankApiServer
	{
		public static string DefaultDataPath => Path.Combine(AppContext.BaseDirectory, "data.json");

		/// <summary>Starts the server on 127.0.0.1:port (0 picks a free port, see Urls) with the data of the file.</summary>
		public static WebApplication Start(int port, string dataPath)
		{
			var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			var app = builder.Build();
			new RankApiRoutes(JsonNode.Parse(File.ReadAllText(dataPath)).AsObject()).Map(app);
			app.StartAsync().GetAwaiter().GetResult();
			return app;
		}
	}

	class RankApiRoutes
	{
		static readonly JsonSerializerOptions Options = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly string[] CasinoFields = { "Id", "Number", "Name", "Address", "Town", "Postcode", "Email", "Location", "RegionName", "Position", "ListImageUrl" };
		static readonly XNamespace Soap = "http://www.w3.org/2003/05/soap-envelope";
		static readonly XNamespace Trust = "http://docs.oasis-open.org/ws-sx/ws-trust/200512";
		static readonly XNamespace Saml = "urn:oasis:names:tc:SAML:2.0:assertion";

		readonly JsonObject _data;
		readonly ConcurrentDictionary<string, string> _appTokens = new();
		readonly ConcurrentDictionary<string, string> _assertions = new();
		readonly ConcurrentDictionary<string, string> _userTokens = new();
		readonly ConcurrentDictionary<string, string> _resTokens = new();

		public RankApiRoutes(JsonObject data)
		{
			_data = data;
		}

		public void Map(WebApplication app)
		{
			app.MapPost("/acs/WRAPv0.9", async (HttpRequest r) =>
			{
				var form = await r.ReadFormAsync();
				var client = _data["WrapClient"];
				if (form["wrap_name"] != (string)client["Name"] || form["wrap_password"] != (string)client["Password"])
					return Results.Unauthorized();
				// The token is a random hex string that stays valid until the server stops,
				// whatever expiry the reply gives; ACS WRAP issues a Simple Web Token that carries
				// claims and an HMAC signature and expires.
				return Results.Text("wrap_access_token=" + Uri.EscapeDataString(Issue(_appTokens, form["wrap_scope"])) + "&wrap_access_token_expires_in=3600");
			});

			app.MapPost("/sts/trust", async (HttpRequest r) =>
			{
				var request = XDocument.Parse(await new StreamReader(r.Body).ReadToEndAsync());
				string Field(string name) => request.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
				var customer = Customers().FirstOrDefault(c => (string)c["UserName"] == Field("Username") && (string)c["Password"] == Field("Password"));
				if (customer == null)
					return Results.Unauthorized();
				var id = "_" + Issue(_assertions, (string)customer["UserName"]);
				// The assertion carries no signature and no validity conditions, whereas a SAML
				// 2.0 assertion from a WS-Trust token service is signed by its issuer.
				var assertion = new XElement(Saml + "Assertion", new XAttribute("ID", id), new XAttribute("Version", "2.0"),
					new XAttribute("IssueInstant", DateTime.UtcNow.ToString("s") + "Z"),
					new XElement(Saml + "Issuer", "RankApi"),
					new XElement(Saml + "Subject", new XElement(Saml + "NameID", (string)customer["UserName"])));
				var reply = new XElement(Soap + "Envelope", new XElement(Soap + "Body",
					new XElement(Trust + "RequestSecurityTokenResponseCollection", new XElement(Trust + "RequestSecurityTokenResponse",
						new XElement(Trust + "RequestedSecurityToken", assertion)))));
				return Results.Text(reply.ToString(SaveOptions.DisableFormatting), "application/soap+xml; charset=utf-8");
			});

			app.MapPost("/acs/v2/OAuth2-13", async (HttpRequest r) =>
			{
				var form = await r.ReadFormAsync();
				if (form["grant_type"] != "urn:oasis:names:tc:SAML:2.0:assertion")
					return Results.BadRequest();
				var id = (string)XElement.Parse(form["assertion"].ToString()).Attribute("ID") ?? string.Empty;
				if (!_assertions.TryRemove(id.TrimStart('_'), out var userName))
					return Results.Unauthorized();
				return Json(new JsonObject { ["access_token"] = Issue(_userTokens, userName), ["token_type"] = "Bearer", ["expires_in"] = "3600" });
			});

			var content = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
				IsApp(context.HttpContext.Request) || Customer(context.HttpContext.Request) != null ? await next(context) : Results.Unauthorized());
			content.MapGet("/Casino", () => Api(new JsonArray(Items("Casinos").Select(c => (JsonNode)new JsonObject(
				CasinoFields.Where(f => c[f] != null).Select(f => KeyValuePair.Create(f, c[f].DeepClone())))).ToArray())));
			content.MapGet("/Casino/{id:int}", (int id) => Found(Items("Casinos").FirstOrDefault(c => Is(c, "Id", id))));
			content.MapGet("/Casino/{number:int}/MediaLink", (int number) => Found(_data["MediaLinks"]?[number.ToString()]));
			content.MapGet("/Casino/EventCategories", (bool returnEmptyCategories) => Api(List(Items("EventCategories")
				.Where(c => returnEmptyCategories || Items("Events").Any(e => Is(e, "Category", c["CategoryName"]))))));
			content.MapGet("/Casino/{number:int}/Events", (int number) => Api(List(Items("Events").Where(e => Is(e, "CasinoNumber", number)))));
			content.MapGet("/Casino/Events", (int categoryId) =>
			{
				var category = Items("EventCategories").FirstOrDefault(c => Is(c, "CategoryId", categoryId));
				return Api(List(Items("Events").Where(e => category != null && Is(e, "Category", category["CategoryName"]))));
			});
			content.MapGet("/Casino/Content/{name}", (string name) => Found(_data["Info"]?[name]));
			content.MapGet("/Content/Promotion", (string contentType) => Api(List(Items("Promotions")
				.Where(p => contentType == null || Is(p, "ContentType", contentType)))));

			var customer = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
			{
				var found = Customer(context.HttpContext.Request);
				if (found == null)
					return Results.Unauthorized();
				context.HttpContext.Items["Customer"] = found;
				return await next(context);
			});
			customer.MapGet("/Customer", (HttpContext h) => Api(Of(h)["Details"]));
			customer.MapDelete("/Customer/Session", (HttpRequest r) =>
			{
				_userTokens.TryRemove(Authorization(r).Value, out _);
				return Api(null);
			});
			customer.MapPut("/Customer/Password", async (HttpContext h) => Change(Of(h), "Password", (await JsonNode.ParseAsync(h.Request.Body))["Data"]));
			customer.MapPut("/Customer/Details", async (HttpContext h) => Change(Of(h)["Details"], "Person", (await JsonNode.ParseAsync(h.Request.Body))["Data"]));
			customer.MapPost("/Customer/Deposit", async (HttpContext h) =>
			{
				var amount = (decimal)(await JsonNode.ParseAsync(h.Request.Body))["Amount"];
				var account = Of(h)["Account"];
				lock (_data)
				{
					account["Balance"] = (decimal)account["Balance"] + amount;
					account["WithdrawableBalance"] = (decimal)account["WithdrawableBalance"] + amount;
				}
				return Api(null);
			});
			customer.MapGet("/Account", (HttpContext h) => Api(Of(h)["Account"]));
			customer.MapGet("/Account/PaymentMethod", (HttpContext h) => Api(Of(h)["PaymentMethods"]));

			var poker = app.MapGroup("/poker/Update");
			poker.MapPost("/GetSites", () => Poker("listOfSite", Items("PokerSites")));
			poker.MapPost("/GetTournamentsForSite", async (HttpRequest r) =>
				Poker("listOfTournament", Matching("Tournaments", await JsonNode.ParseAsync(r.Body), "siteId")));
			poker.MapPost("/GetTournamentForId", async (HttpRequest r) =>
				Poker("listOfTournament", Matching("Tournaments", await JsonNode.ParseAsync(r.Body), "siteId", "tournamentId")));
			poker.MapPost("/GetTournamentEntriesForTournament", async (HttpRequest r) =>
				Poker("listOfTournamentEntry", Matching("TournamentEntries", await JsonNode.ParseAsync(r.Body), "siteId", "tournamentId")));
			poker.MapPost("/GetTournamentEntriesForTournamentStage", async (HttpRequest r) =>
				Poker("listOfTournamentEntry", Matching("TournamentEntries", await JsonNode.ParseAsync(r.Body), "siteId", "tournamentId", "stageId")));
			poker.MapPost("/GetCashGamesForSite", async (HttpRequest r) =>
				Poker("listOfCashGame", Matching("CashGames", await JsonNode.ParseAsync(r.Body), "siteId")));

			app.MapPost("/oauth/connect/token", async (HttpRequest r) =>
			{
				var (scheme, value) = Authorization(r);
				var client = _data["OAuthClient"];
				var form = await r.ReadFormAsync();
				if (scheme != "Basic" || Encoding.UTF8.GetString(Convert.FromBase64String(value)) != client["ClientId"] + ":" + client["ClientSecret"]
					|| form["grant_type"] != "client_credentials")
					return Results.Unauthorized();
				// The token is accepted until the server stops, despite expires_in, and its scope
				// is kept but never checked; an OAuth2 server rejects a token once its lifetime
				// has passed.
				return Json(new JsonObject { ["access_token"] = Issue(_resTokens, form["scope"]), ["expires_in"] = 3600, ["token_type"] = "Bearer" });
			});

			var res = app.MapGroup("/res").AddEndpointFilter(async (context, next) =>
			{
				var (scheme, value) = Authorization(context.HttpContext.Request);
				return scheme == "Bearer" && _resTokens.ContainsKey(value) ? await next(context) : Results.Unauthorized();
			});
			res.MapGet("/customers/{card}/membershipNo", (string card, string dateOfBirth) =>
			{
				var born = DateTime.TryParse(dateOfBirth, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date.Date : (DateTime?)null;
				var found = Customers().FirstOrDefault(c => (string)c["CardNumber"] == card && ((DateTime)c["Details"]["Person"]["DateOfBirth"]).Date == born);
				return Json(new JsonObject { ["MembershipNo"] = found?["MembershipNo"]?.DeepClone() });
			});
			res.MapGet("/points", (string membershipNo) =>
			{
				var found = Customers().FirstOrDefault(c => Is(c, "MembershipNo", membershipNo));
				return found == null ? Results.NotFound() : Json(new JsonObject { ["pointsBalance"] = found["Account"]["PlayPoints"].DeepClone() });
			});

			app.MapGet("/packages.json", () => Json(_data["Packages"]));
			app.MapGet("/csl/update/{version}", (string version) => Json(new JsonObject(_data["Update"].AsObject()
				.Select(p => KeyValuePair.Create(p.Key, IsNewer(p.Value, version) ? p.Value.DeepClone() : null)))));
			app.MapGet("/retention/policy", () => Json(_data["RetentionPolicy"]));
		}

		static string Issue(ConcurrentDictionary<string, string> tokens, string owner)
		{
			var token = Guid.NewGuid().ToString("N");
			tokens[token] = owner ?? string.Empty;
			return token;
		}

		static (string Scheme, string Value) Authorization(HttpRequest r)
		{
			var parts = r.Headers.Authorization.ToString().Split(' ', 2, StringSplitOptions.TrimEntries);
			return parts.Length == 2 ? (parts[0], parts[1]) : (null, string.Empty);
		}

		bool IsApp(HttpRequest r)
		{
			var (scheme, value) = Authorization(r);
			return scheme == "WRAP" && _appTokens.ContainsKey(value);
		}

		JsonNode Customer(HttpRequest r)
		{
			var (scheme, value) = Authorization(r);
			return (scheme == "Bearer" || scheme == "OAuth") && _userTokens.TryGetValue(value, out var userName)
				? Customers().FirstOrDefault(c => (string)c["UserName"] == userName)
				: null;
		}

		static JsonNode Of(HttpContext h) => (JsonNode)h.Items["Customer"];

		IEnumerable<JsonNode> Customers() => Items("Customers");

		IEnumerable<JsonNode> Items(string name) => _data[name]?.AsArray() ?? new JsonArray();

		IEnumerable<JsonNode> Matching(string name, JsonNode query, params string[] keys) =>
			Items(name).Where(item => keys.All(k => Is(item, k, query[k])));

		static bool Is(JsonNode item, string key, object value) => item[key] != null && item[key].ToString() == value?.ToString();

		static bool IsNewer(JsonNode notice, string version)
		{
			if (notice == null)
				return false;
			var offered = (string)notice["Version"];
			return Version.TryParse(offered, out var newer) && Version.TryParse(version.Split(' ')[0], out var current) ? newer > current : offered != version;
		}

		static JsonArray List(IEnumerable<JsonNode> items) => new(items.Select(i => i.DeepClone()).ToArray());

		IResult Change(JsonNode owner, string key, JsonNode value)
		{
			lock (_data)
				owner[key] = value?.DeepClone();
			return Api(null);
		}

		IResult Poker(string listName, IEnumerable<JsonNode> items) =>
			Json(new JsonObject { ["success"] = true, ["data"] = new JsonObject { [listName] = List(items) } });

		IResult Found(JsonNode result) => result == null ? Results.NotFound() : Api(result);

		IResult Api(JsonNode result)
		{
			var response = new JsonObject { ["Token"] = null };
			if (result != null)
				response["Result"] = result.DeepClone();
			return Json(response);
		}

		IResult Json(JsonNode node)
		{
			lock (_data)
				return Results.Text(node?.ToJsonString(Options) ?? "null", "application/json");
		}
	}
}
