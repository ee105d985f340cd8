/*
 * Holds the cache lifetimes for named data sources as a dictionary from policy key to arrays of
 * retention items, each item pairing an absolute or relative expiration with the data source keys
 * it governs. A caller looks up an item by data source key with GetByDataSourceKey, which searches
 * the loaded policy first and then the built-in Default set. ToCachePolicy then turns the matched
 * item into a cache policy object. Default is rebuilt on each read, so nothing built there is
 * shared between callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rank.Gardevex.Application.Core.Caching.Policies;

namespace Rank.Gardevex.Application.Core.Caching.Retention
{
    /// <summary>
    /// One retention rule: the expiration settings shared by every data source listed in
    /// DataSourceKeys, for example CasinoDetails and CasinoMedia under one item.
    /// </summary>
    public class RetentionPolicyItem
    {
        /// <summary>
        /// The public parameterless constructor and settable properties let the item be built with
        /// object initializers, as Default does.
        /// </summary>
        public RetentionPolicyItem()
        {
        }

        /// <summary>
        /// In the built-in defaults exactly one of RelativeExpiration and AbsoluteExpiration is set
        /// per item; the other stays null.
        /// </summary>
        public TimeSpan? RelativeExpiration { get; set; }
        /// <summary>
        /// Only MembershipNumberExpired uses this in the defaults, with a moment computed when
        /// Default is read.
        /// </summary>
        public DateTime? AbsoluteExpiration { get; set; }
        /// <summary>
        /// Matched with Contains by GetByDataSourceKey, so order inside the array does not matter,
        /// but the same key listed in two items makes the winner depend on enumeration order.
        /// </summary>
        public RetentionDataSourceKey[] DataSourceKeys { get; set; }

        /// <summary>
        /// Builds a new CombinedCachePolicy on every call from both expirations, whichever of them
        /// are null; how the two combine is decided by CombinedCachePolicy.
        /// </summary>
        public CachePolicyBase ToCachePolicy()
        {
            return new CombinedCachePolicy(AbsoluteExpiration, RelativeExpiration);
        } 
    }

    /// <summary>
    /// The policy key only groups items; lookups go by data source key, so the dictionary key
    /// matters for replacing whole groups rather than for matching.
    /// </summary>
    public class RetentionPolicy : Dictionary<RetentionPolicyKey, RetentionPolicyItem[]>
    {
        /// <summary>
        /// A parameterless constructor is needed for the collection initializer in Default.
        /// </summary>
        public RetentionPolicy()
        {
        }

        /// <summary>
        /// GetByDataSourceKey does not read Version; it only labels which policy set is loaded.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Looks up the first item, across all policy keys, whose DataSourceKeys contains the given
        /// key; dictionary enumeration order decides which wins if a key appears in more than one
        /// item.
        /// </summary>
        public RetentionPolicyItem GetByDataSourceKey(RetentionDataSourceKey retentionDataSourceKey)
        {
            // A downloaded item with a null DataSourceKeys array makes this throw, since Contains
            // is called on every item until a match is found.
            var item =
                this.SelectMany(p => p.Value).FirstOrDefault(i => i.DataSourceKeys.Contains(retentionDataSourceKey));

            // Falls back to the built-in defaults for keys the loaded policy does not list. If
            // Default also lacks the key, null is returned.
            return item ?? Default.SelectMany(p => p.Value).FirstOrDefault(i => i.DataSourceKeys.Contains(retentionDataSourceKey));
        }

        /// <summary>
        /// Builds a new dictionary on every access, so callers may mutate the result freely; it
        /// also means time-relative values below are computed at the moment of access.
        /// </summary>
        public static RetentionPolicy Default
        {
            // The collection initializer calls Add for each entry, so listing a policy key twice
            // here throws an ArgumentException when Default is read, not when the code is
            // compiled.
            get
            {
                // Each policy key maps to items whose DataSourceKeys must be distinct across the
                // whole policy for GetByDataSourceKey to be predictable.
                var policy = new RetentionPolicy
                {
                    {
                        RetentionPolicyKey.CasinoListPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Casino list entries live ten days after the relative window
                                // starts, the same as casino details.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromDays(10),
                                DataSourceKeys = new[] { RetentionDataSourceKey.CasinoList }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.ExperiencePackagePolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Package experiences are kept for one day.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromDays(1),
                                DataSourceKeys = new[] { RetentionDataSourceKey.PackageExperience }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.TournamentPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Five hours, the same lifetime as flight entries, tournament
                                // entries and tournament details, each under its own policy key.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromHours(5),
                                DataSourceKeys = new[] 
                                { 
                                    RetentionDataSourceKey.Tournaments,
                                }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.FlightEntrantPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // A separate item from TournamentPolicy, so changing the
                                // tournament lifetime leaves flight entries at five hours.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromHours(5),
                                DataSourceKeys = new[] { RetentionDataSourceKey.FlightEntry, }
                            }
                        }
                    },
                    
                    {
                        RetentionPolicyKey.TournamentEntryPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Tournament entries also get five hours but can be tuned apart
                                // from the tournament list.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromHours(5),
                                DataSourceKeys = new[] { RetentionDataSourceKey.TournamentEntry }
                            }
                        }
                    },
                    
                    {
                        RetentionPolicyKey.TournamentAllSitesPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // The site list for tournaments is kept a full day, longer than
                                // the five-hour tournament data.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromDays(1),
                                DataSourceKeys = new[] { RetentionDataSourceKey.TournamentSites, }
                            }
                        }
                    },
                    
                    {
                        RetentionPolicyKey.OAuthTokenPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // 360 seconds is six minutes of token reuse.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromSeconds(360),
                                DataSourceKeys = new[] { RetentionDataSourceKey.OAuthToken }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.MembershipNumberPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // At 365 days this is the longest lifetime in the defaults.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromDays(365),
                                DataSourceKeys = new[] { RetentionDataSourceKey.MembershipNumber }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.MembershipNumberExpiredPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // An absolute expiry one day before now means anything stored
                                // under this key is already expired when the policy is built, so a
                                // fetch is always attempted first.
                                AbsoluteExpiration = DateTime.Now.AddDays(-1),
                                RelativeExpiration = null,
                                DataSourceKeys = new[] { RetentionDataSourceKey.MembershipNumberExpired }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.PlaypointBalancePolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Two minutes, the shortest lifetime in the defaults, so balances
                                // are fetched again more often than any other source.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromMinutes(2),
                                DataSourceKeys = new[] { RetentionDataSourceKey.PlaypointBalance }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.CashGamesPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Cash games are held five minutes, between the balance and the
                                // OAuth token lifetimes.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromMinutes(5),
                                DataSourceKeys = new[] { RetentionDataSourceKey.CashGames }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.TournamentDetailsPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Tournament details share the five-hour lifetime of the other
                                // tournament items.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromHours(5),
                                DataSourceKeys = new[] { RetentionDataSourceKey.TournamentDetails }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.CasinoDetailsPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Casino details and media share one ten-day lifetime.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromDays(10),
                                DataSourceKeys = new[] 
                                { 
                                    RetentionDataSourceKey.CasinoDetails,
                                    RetentionDataSourceKey.CasinoMedia,
                                }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.EventsPolicy, new[]
                        {
                            new RetentionPolicyItem 
                            { 
                                // One item covers three event sources, so all event data expires
                                // on the same one-day rule.
                                AbsoluteExpiration = null, 
                                RelativeExpiration = TimeSpan.FromDays(1), 
                                DataSourceKeys = new[] 
                                { 
                                    RetentionDataSourceKey.EventCategories,
                                    RetentionDataSourceKey.CategoryEvents,
                                    RetentionDataSourceKey.CasinoEvents
                                }
                            }
                        }
                    },
                    {
                        RetentionPolicyKey.InfoPolicy, new[]
                        {
                            new RetentionPolicyItem
                            {
                                // Help, play points and legal info share a five-day lifetime under
                                // a single item.
                                AbsoluteExpiration = null,
                                RelativeExpiration = TimeSpan.FromDays(5),
                                DataSourceKeys = new[] 
                                { 
                                    RetentionDataSourceKey.HelpInfo,
                                    RetentionDataSourceKey.PlayPointsInfo,
                                    RetentionDataSourceKey.LegalInfo
                                }
                            }
                        }
                    },
                };
                // Marks the built-in set, as distinct from a downloaded policy, which carries its
                // own Version from JSON.
                policy.Version = "0.0";
                // A lookup that misses the loaded policy reads Default again, rebuilding all
                // fifteen policy entries for that one search.
                return policy;
            }
        }
    }
}
