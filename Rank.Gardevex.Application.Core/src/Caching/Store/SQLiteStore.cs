using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rank.Gardevex.Application.Core.Services;
using SQLite;

namespace Rank.Gardevex.Application.Core.Caching.Store
{
    /// <summary>
    /// SQLite Store
    /// </summary>
    public class SQLiteStore : ICachingStore
    {
        /// <summary>
        /// Each operation hands its database work to this runner, so all access to the connection
        /// goes through the same thread.
        /// </summary>
        private readonly IMainThreadRunner _mainThreadRunner;
        private readonly SQLiteConnection _conn;

        /// <summary>
        /// initializes a new instance of the <see cref="SQLiteStore"/> class
        /// </summary>
        /// <param name="mainThreadRunner"></param>
        /// <param name="path"></param>
        public SQLiteStore(IMainThreadRunner mainThreadRunner, string path)
        {
            _mainThreadRunner = mainThreadRunner;
            // The second argument asks SQLite-net to store DateTime values as ticks; entries here
            // keep their own tick count in TimeStamp.
            _conn = new SQLiteConnection(path, true);
            // Creates the table only on first use, so existing entries survive a restart.
            if (!TableExists(nameof(StoreEntry), _conn))
            {
                _conn.CreateTable<StoreEntry>();
            }
        }

        /// <summary>
        /// helper method to determine if a table exists in the database identified by a connection
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            var query = "SELECT COUNT(*) AS TableCount FROM sqlite_master WHERE type = 'table' AND name = @tableName";

            // The table name is bound as a parameter rather than concatenated into the query.
            long count = connection.ExecuteScalar<long>(query, tableName);

            return Convert.ToInt32(count) != 0;
        }

        /// <summary>
        /// creates or overwrites a value within the store with the specified key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public Task Set<T>(string key, T value)
            where T : class
        {
            // Type names are written for objects so a derived type comes back as itself when read
            // with a base type T; the same settings must be used in Get.
            var serializedValue = JsonConvert.SerializeObject(value, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects, });

            var tcs = new TaskCompletionSource<bool>();

            // The returned task completes only when the runner has executed this work; an
            // exception inside it leaves the task never completing.
            _mainThreadRunner.Run(() =>
            {
                _conn.InsertOrReplace(new StoreEntry
                {
                    Key = key,
                    Value = serializedValue,
                    TimeStamp = DateTime.Now.Ticks,
                });

                tcs.SetResult(true);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Get the value stored at the specified key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<CacheItem<T>> Get<T>(string key)
            where T : class
        {
            var tcs = new TaskCompletionSource<StoreEntry>();

            _mainThreadRunner.Run(() =>
            {
                // Key is the primary key, so at most one entry can match.
                var entry = _conn.Table<StoreEntry>().FirstOrDefault(e => e.Key == key);

                tcs.SetResult(entry);
            });

            StoreEntry result = await tcs.Task;

            // A missing key yields null rather than an item, so callers must check before reading
            // a timestamp.
            if (result == null)
            {
                return null;
            }

            var typedValue = JsonConvert.DeserializeObject<T>(result.Value, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects, });

            return new CacheItem<T>(result.TimeStamp, typedValue);
        }

        /// <summary>
        /// Remove a value with the specified key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Task Remove(string key)
        {
            var tcs = new TaskCompletionSource<bool>();

            _mainThreadRunner.Run(() =>
            {
                // Delete by primary key; a key that is not stored deletes nothing and still
                // completes.
                _conn.Delete<StoreEntry>(key);

                tcs.SetResult(true);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Clear all values in the store
        /// </summary>
        /// <returns></returns>
        public Task Clear()
        {
            var tcs = new TaskCompletionSource<bool>();

            _mainThreadRunner.Run(() =>
            {
                _conn.DeleteAll<StoreEntry>();

                tcs.SetResult(true);
            });

            return tcs.Task;
        }

        private class StoreEntry
        {
            /// <summary>
            /// Key is unique, which is what lets InsertOrReplace in Set overwrite an existing
            /// value.
            /// </summary>
            [PrimaryKey]
            [Indexed]
            public string Key { get; set; }

            public string Value { get; set; }

            public long TimeStamp { get; set; }
        }

    }
}
