/*
 * Gives callers one facade over the account, customer, casino, info, poker schedule, OAuth and
 * package services, which Unity injects as properties after construction. Most read methods go
 * through RetentionService.GetData with a data source key, a factory that calls the remote
 * service, and a cache key string that splits entries by id. Several also pass a fallback that
 * reads JSON embedded in this assembly. The refresh and card lookup methods clear one cache entry
 * and then refill it under the same key string. GeneratePrecompiledCache serializes fresh service
 * data to JSON with type metadata, keyed by data source, which is the form the embedded reader
 * deserializes.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Services;
using Rank.Gardevex.Application.Core.Caching.Retention;
using Unity;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rank.API.Contracts.Transfer;
using System.IO;
using Rank.Gardevex.Application.Core.Caching;
using Newtonsoft.Json.Linq;

namespace Rank.Gardevex.Application.Core.Services
{
	public class BusinessService : IBusinessService
	{
        /// <summary>
        /// Assembly of the runtime type. It is captured once and used to find the embedded
        /// precompiled JSON resources.
        /// </summary>
        private readonly Assembly _assembly;

		public BusinessService()
		{
            _assembly = GetType().GetTypeInfo().Assembly;
        }

        /// <summary>
        /// Unity sets these [Dependency] properties only after the constructor has run, so they are
        /// still null inside the constructor.
        /// </summary>
        [Dependency]
        public IPokerScheduleService PokerScheduleService { get; set; }

        [Dependency]
        public IOAuthProxy OAuthService { get; set; }

        [Dependency]
        public IPackageExperienceService PackageExperienceService { get; set; }

		[Dependency]
		public ICasinoService CasinoService { get; set; }

		[Dependency]
		public IInfoService InfoService { get; set; }

		[Dependency]
		public ICustomerService CustomerService { get; set; }

        [Dependency]
        public IUpdateVersionService UpdateVersionService { get; set; }

        [Dependency]
		public IAccountService AccountService { get; set; }

		[Dependency]
		public IRetentionService RetentionService { get; set; }

		/// <summary>
		/// Deserializes the embedded JSON resource for the key. It is called synchronously on every
		/// use and nothing is kept in memory between calls.
		/// </summary>
		private T ReadFromPrecompiledCache<T>(RetentionDataSourceKey key, T errorValue)
		{
			try
			{
				// For CasinoList the resource name becomes the assembly name followed by
				// ".Caching.Precompiled.CasinoList.json", since an enum's ToString gives its
				// member name.
				var manifestResourceStream = _assembly.GetManifestResourceStream($"{_assembly.GetName().Name}.Caching.Precompiled.{key}.json");
				using (var reader = new StreamReader(manifestResourceStream))
				{
					// TypeNameHandling.Objects honours the $type metadata that
					// GeneratePrecompiledCache writes, so derived types come back as themselves.
					return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), new JsonSerializerSettings
					{
						TypeNameHandling = TypeNameHandling.Objects,
					});
				}
			}
			catch
			{
				// Any failure, such as a missing resource giving a null stream or malformed JSON,
				// returns the caller's default value instead of throwing.
				return errorValue;
			}
		}

		public async Task<PaymentMethod[]> GetPaymentMethods()
		{
			// This call is not cached. It awaits the wrapped call and returns the payload carried
			// in the response's Result.
			return (await AccountService.GetPaymentMethods().WithErrorHandling()).Result;
		}

		public async Task<Account> GetAccount()
		{
			return (await AccountService.GetAccount().WithErrorHandling()).Result;
		}

		public async Task<CustomerDetails> GetCustomerDetails()
		{
			return (await CustomerService.GetDetails().WithErrorHandling()).Result;
		}

		public async Task<Promotion[]> GetPromotions(ContentTypes contentTypes)
		{
			return (await CasinoService.GetPromotions(contentTypes).WithErrorHandling()).Result;
		}

		public Task<GeneralInfo> GetPlaypointsInfo()
		{
			var key = RetentionDataSourceKey.PlayPointsInfo;

			// The second lambda is the fallback passed to GetData. It reads the embedded copy and
			// yields an empty GeneralInfo if that copy cannot be read.
			var data = RetentionService.GetData(key, async () =>
			{
				var result = await InfoService.GetPlaypointsInfo().WithErrorHandling();

				return result.Result;
			}, () => ReadFromPrecompiledCache(key, new GeneralInfo()));

			return data.WithErrorHandling();
		}

		public Task<GeneralInfo> GetHelpInfo()
		{
			var key = RetentionDataSourceKey.HelpInfo;

			var data = RetentionService.GetData(key, async () =>
			{
				var response = await InfoService.GetHelpInfo().WithErrorHandling();

				return response.Result;
			}, () => ReadFromPrecompiledCache(key, new GeneralInfo()));

			return data.WithErrorHandling();
		}

		public Task<GeneralInfo> GetLegalInfo()
		{
			var key = RetentionDataSourceKey.LegalInfo;

			var data = RetentionService.GetData(key, async () =>
			{
				var response = await InfoService.GetLegalInfo().WithErrorHandling();

				return response.Result;
			}, () => ReadFromPrecompiledCache(key, new GeneralInfo()));

			return data.WithErrorHandling();
		}

		public Task<Casino[]> GetCasinos()
		{
			var key = RetentionDataSourceKey.CasinoList;

			var data = RetentionService.GetData(key, async () =>
			{
				var response = await CasinoService.GetCasinos().WithErrorHandling();

				return response.Result;
			}, () => ReadFromPrecompiledCache(key, new Casino[0]));

			return data.WithErrorHandling();
		}

		public Task<MediaLink[]> GetCasinoMedia(int casinoNumber)
		{
			var key = RetentionDataSourceKey.CasinoMedia;

			// Each casino gets its own entry, for example "CasinoMedia-7" for casino number 7.
			var data = RetentionService.GetData(key, async () =>
			{
				var result = await CasinoService.GetMediaLinks(casinoNumber).WithErrorHandling();

				var media = result.Result.Select(m =>
				{
					// Uri(Uri, string) resolves a relative Href against the media base URL, while
					// an absolute Href stays as it is. AbsoluteUri then writes the full address
					// back into the link.
					var mediaBaseUrl = new System.Uri(ApplicationSettings.MediaBaseUrl);

					var mediaResourceUri = new System.Uri(mediaBaseUrl, m.Href);

					m.Href = mediaResourceUri.AbsoluteUri;

					return m;
				});

				// The embedded media fallback is a dictionary keyed by casino number, and its
				// indexer throws when that number is not present.
				return media.ToArray();
			}, () => ReadFromPrecompiledCache(key, new Dictionary<int, MediaLink[]>())[casinoNumber], cacheKey: $"{key}-{casinoNumber}");

			return data.WithErrorHandling();
		}

		public Task<CasinoDetails> GetCasinoDetails(int casinoId)
		{
			var key = RetentionDataSourceKey.CasinoDetails;

			// No fallback is passed here, so there is no embedded copy for casino details.
			var data = RetentionService.GetData(key, async () =>
			{
				var result = await CasinoService.GetCasinoDetails(casinoId).WithErrorHandling();

				return result.Result;
			}, cacheKey: $"{key}-{casinoId}");

			return data.WithErrorHandling();
		}

		public Task<EventCategory[]> GetEventCategories()
		{
			var key = RetentionDataSourceKey.EventCategories;

            // The cache key is just the enum name, so every caller shares one entry.
            var data = RetentionService.GetData(key, async () =>
            {
                var response = await CasinoService.GetEventCategories(false).WithErrorHandling();

                return response.Result;
            }, cacheKey: key.ToString());

            return data.WithErrorHandling();
		}

		public Task<Event[]> GetEventsByCategory(int eventCategoryId)
		{
			var key = RetentionDataSourceKey.CategoryEvents;

			var data = RetentionService.GetData(key, async () =>
			{
				var result = await CasinoService.GetEventsByCategory(eventCategoryId).WithErrorHandling();

				return result.Result;
			}, cacheKey: $"{key}-{eventCategoryId}");

			return data.WithErrorHandling();
		}

		public Task<Event[]> GetCasinoEvents(int casinoNumber)
		{
			var key = RetentionDataSourceKey.CasinoEvents;

			var data = RetentionService.GetData(key, async () =>
			{
				var result = await CasinoService.GetCasinoEvents(casinoNumber).WithErrorHandling();

				return result.Result;
			}, cacheKey: $"{key}-{casinoNumber}");

			return data.WithErrorHandling();
		}

		public async Task<TournamentList> GetTournamentDetailsRefresh(int siteId, int tournamentId)
		{
			var key = RetentionDataSourceKey.TournamentDetails;

			// With the enum name, the cleared string "TournamentDetails-{id}" is the same string
			// as the cacheKey used below. The following GetData therefore misses the cache and
			// fetches again.
			var result = await RetentionService.ClearKey<TournamentList>($"TournamentDetails-{tournamentId}")
				.ContinueWith(task =>
				{
					// A default ContinueWith runs once ClearKey finishes, whether it succeeded or
					// faulted.
					var data = RetentionService.GetData(key, async () => {
						return await PokerScheduleService.GetTournamentForId(siteId, tournamentId).WithErrorHandling();
					}, cacheKey: string.Format("{0}-{1}", key.ToString(), tournamentId));

					return data.WithErrorHandling();
				});

			// The continuation returns a task, so this method awaits twice: once for ClearKey plus
			// the continuation, then once for the fetched data.
			return await result;
		}

		public Task<TournamentList> GetTournamentDetails(int siteId, int tournamentId)
		{
			var key = RetentionDataSourceKey.TournamentDetails;

			var data = RetentionService.GetData(key, async () =>
			{
				return await PokerScheduleService.GetTournamentForId(siteId, tournamentId).WithErrorHandling();
			}, cacheKey: $@"{key.ToString()}-{tournamentId}");

			return data.WithErrorHandling();
		}

		public Task<TournamentList> GetAllTournamentsBySiteId(int siteId)
		{
			var key = RetentionDataSourceKey.Tournaments;

			var data = RetentionService.GetData(key, async () =>
			{
				return await PokerScheduleService.GetAllTournamentsBySiteId(siteId).WithErrorHandling();
			}, cacheKey: $"{key}-{siteId}");

			return data.WithErrorHandling();
		}

		public Task<TournamentEntryList> GetFlightEntry(TournamentStage tournamentStage)
		{
			var key = RetentionDataSourceKey.FlightEntry;

			var data = RetentionService.GetData(key, async () =>
			{
				// tournamentStage must not be null; its fields are also read for the partition.
				// Partitioned by stage only, so two tournaments sharing a stageId would share one
				// cached entry.
				return await PokerScheduleService.GetTournamentFlightEntrants(tournamentStage.siteId, tournamentStage.tournamentId, tournamentStage.stageId).WithErrorHandling();
			}, cacheKey: $"{key}-{tournamentStage.stageId}");

			return data.WithErrorHandling();
		}

		public async Task<TournamentEntryList> RefreshTournamentEntryBySiteAndTournamentId(int siteId, Tournament tournament)
		{
			var key = RetentionDataSourceKey.TournamentEntry;

			// The cleared string matches the "TournamentEntry-{siteId}-{tournamentId}" cacheKey
			// built below. tournament must not be null.
			var result = await RetentionService.ClearKey<TournamentEntryList>($"TournamentEntry-{siteId}-{tournament.tournamentId}")
				.ContinueWith(task =>
				{
					var data = RetentionService.GetData(key, async () =>
					{
						return await PokerScheduleService.GetTournamentEntrants(siteId, tournament).WithErrorHandling();
					}, cacheKey: string.Format("{0}-{1}-{2}", key, siteId, tournament.tournamentId));

					return data.WithErrorHandling();
				});
			return await result;
		}

		public Task<TournamentEntryList> GetTournamentEntryBySiteAndTournamentId(int siteId, Tournament tournament)
		{
			var key = RetentionDataSourceKey.TournamentEntry;

			var data = RetentionService.GetData(key, async () =>
			{
				return await PokerScheduleService.GetTournamentEntrants(siteId, tournament).WithErrorHandling();
			}, cacheKey: $"{key}-{siteId}-{tournament.tournamentId}");

			return data.WithErrorHandling();
		}

		public Task<TournamentSiteList> GetAllSites()
		{
			var key = RetentionDataSourceKey.TournamentSites;

			var data = RetentionService.GetData(key, async () =>
			{
				return await PokerScheduleService.GetAllSites().WithErrorHandling();
			}, cacheKey: $"{key}-{"listOfTournSites"}");

			return data.WithErrorHandling();
		}

		public Task<AuthToken> GetOAuthToken()
		{
			var key = RetentionDataSourceKey.OAuthToken;

			var data = RetentionService.GetData(key, async () =>
			{
				return await OAuthService.GetToken().WithErrorHandling();
			}, cacheKey: $"{key}-{"OAuthToken"}");

			return data.WithErrorHandling();
		}

		public async Task<MembershipNumber> GetMembershipNumberFromCardNumber(AuthToken token, string cardNumber, string dateOfBirth)
		{
			var key = RetentionDataSourceKey.MembershipNumber;

			// Both this method and GetMembershipNumber use the single key
			// "MembershipNumber-MembershipNumber". A card lookup therefore replaces whatever
			// membership number was stored last.
			var result = await RetentionService.ClearKey<MembershipNumber>("MembershipNumber-MembershipNumber")
				.ContinueWith(task =>
				{
					var data = RetentionService.GetData(key, async () =>
					{
						return await OAuthService.GetMembershipNumber(token, cardNumber, dateOfBirth).WithErrorHandling();
					}, cacheKey: string.Format("{0}-{1}", key.ToString(), "MembershipNumber"));

					return data.WithErrorHandling();
				});
			return await result;
		}

		public Task<MembershipNumber> GetMembershipNumber()
		{
			var key = RetentionDataSourceKey.MembershipNumberExpired;

			// Reads the entry that GetMembershipNumberFromCardNumber stored under the shared key.
			// When the factory runs, it yields an empty MembershipNumber and makes no remote call.
			var data = RetentionService.GetData(key, async () =>
			{
				return new MembershipNumber();
			}, cacheKey: $"{"MembershipNumber"}-{"MembershipNumber"}");
			return data.WithErrorHandling();
		}

		public Task<PlaypointBalance> GetPlaypointBalance(AuthToken token, string membershipNumber)
		{
			var key = RetentionDataSourceKey.PlaypointBalance;

			var data = RetentionService.GetData(key, async () =>
			{
				return await OAuthService.GetPlaypointBalance(token, membershipNumber).WithErrorHandling();
			}, cacheKey: $"{key + membershipNumber}-{"playpointBalance"}");

			return data.WithErrorHandling();
		}

		public int GetPokerTournamentSiteIdByCasinoId(int clubId)
		{
			// The club mapping is read from the embedded resource on every call. If it cannot be
			// read, an empty ClubMapList is passed on.
			var idMap = ReadFromPrecompiledCache(RetentionDataSourceKey.PokerIDMapping, new ClubMapList());

			return PokerScheduleService.GetSiteIdFromCasinoClubId(clubId, idMap);
		}

        public bool IsPokerAvaliable(int clubId)
	    {
            var idMap = ReadFromPrecompiledCache(RetentionDataSourceKey.PokerIDMapping, new ClubMapList());

            return PokerScheduleService.IsPokerAvaliable(clubId, idMap);
	    }

		public string GetCasinoClubNameByCasinoId(int clubId)
		{
			var idMap = ReadFromPrecompiledCache(RetentionDataSourceKey.PokerIDMapping, new ClubMapList());

			return PokerScheduleService.GetClubNameFromCasinoClubId(clubId, idMap);
		}

		public Task<CashGameList> GetCashGameBySiteId(int siteId)
		{
			var key = RetentionDataSourceKey.CashGames;

			var data = RetentionService.GetData(key, async () =>
			{
				return await PokerScheduleService.GetAllCashGamesBySiteId(siteId).WithErrorHandling();
			}, cacheKey: $"{key}-{siteId}");

			return data.WithErrorHandling();
		}

		public Task<JObject> GetPackagesForAllClubs()
		{
			var key = RetentionDataSourceKey.PackageExperience;

			// This task is returned as GetData produces it, without the WithErrorHandling wrapping
			// used by the other cached reads.
			return RetentionService.GetData(key, async () =>
			{
                return await PackageExperienceService.GetAllPackagesForAllClubs();

			}, cacheKey: $"{key}");
		}

        public List<Rank.API.Extended.Contracts.Packages> GetPackageListFromObject(JObject obj, int clubNumber)
        {
            return PackageExperienceService.GetPackagesForAllClubs(obj, clubNumber);
        }

		public async Task<Dictionary<RetentionDataSourceKey, string>> GeneratePrecompiledCache()
		{
			var valuesToCache = new Dictionary<RetentionDataSourceKey, string>();

			// The casino list is fetched without WithErrorHandling. Its Result is enumerated below
			// and later serialized as the CasinoList entry.
			var castinoResponse = await CasinoService.GetCasinos();

			foreach (var casino in castinoResponse.Result)
			{
				var response = await CasinoService.GetCasinoDetails(casino.Id);

				var eventsResponse = await CasinoService.GetCasinoEvents(casino.Number);

				var mediaResponse = await CasinoService.GetMediaLinks(casino.Number);

				var mediaItems = mediaResponse.Result.Select(m =>
				{
					var mediaBaseUrl = new System.Uri(ApplicationSettings.MediaBaseUrl);

					var mediaResourceUri = new System.Uri(mediaBaseUrl, m.Href);

					m.Href = mediaResourceUri.AbsoluteUri;

					return m;
				});
			}
			
			// The three info responses are wrapped like the cached getters, and their payloads
			// become the PlayPointsInfo, HelpInfo and LegalInfo entries.
			var infoResponse = await InfoService.GetPlaypointsInfo().WithErrorHandling();

			var infoHelpResponse = await InfoService.GetHelpInfo().WithErrorHandling();

			var infoLegalResponse = await InfoService.GetLegalInfo().WithErrorHandling();

			// TypeNameHandling.All writes $type metadata, which ReadFromPrecompiledCache needs in
			// order to rebuild the same types.
			var serializerSettings = new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.All
			};

			string serializedJson;

			// The C# literal "\\r\\n" matches the escaped backslash-r backslash-n sequence inside
			// JSON string values. Each such sequence becomes a single space, so text line breaks
			// are flattened.
			serializedJson = JsonConvert.SerializeObject(castinoResponse.Result, serializerSettings).Replace("\\r\\n", " ");

			valuesToCache.Add(RetentionDataSourceKey.CasinoList, serializedJson);

			serializedJson = JsonConvert.SerializeObject(infoResponse.Result, serializerSettings).Replace("\\r\\n", " ");

			valuesToCache.Add(RetentionDataSourceKey.PlayPointsInfo, serializedJson);

			serializedJson = JsonConvert.SerializeObject(infoHelpResponse.Result, serializerSettings).Replace("\\r\\n", " ");

			valuesToCache.Add(RetentionDataSourceKey.HelpInfo, serializedJson);

			serializedJson = JsonConvert.SerializeObject(infoLegalResponse.Result, serializerSettings).Replace("\\r\\n", " ");

			valuesToCache.Add(RetentionDataSourceKey.LegalInfo, serializedJson);
	

			return valuesToCache;
		}
		
	}
}
