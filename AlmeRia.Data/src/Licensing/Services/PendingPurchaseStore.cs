/*
 * Keeps the purchase ids still awaiting a license as a JSON array in pending_purchases.json under
 * the user data directory, so polling can resume after a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using AlmeRia.Data.Infrastructure.Configuration;

namespace AlmeRia.Data.Licensing.Services
{
    public static class PendingPurchaseStore
    {
        private static readonly string _filePath = Path.Combine(
                AppPaths.UserDataDir,
                "pending_purchases.json");

        /// <summary>
        /// One lock for every member. Monitor locks are re-entrant, so Add and Remove can call Load
        /// while already holding it.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// A missing file or a JSON null gives an empty sequence; malformed JSON throws.
        /// </summary>
        public static IEnumerable<string> Load()
        {
            lock (_lock)
            {
                if (!File.Exists(_filePath)) return Enumerable.Empty<string>();
                var json = File.ReadAllText(_filePath);
                var list = JsonConvert.DeserializeObject<List<string>>(json);
                return list ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Ignores an id already present; the file is rewritten only when a new id is added.
        /// </summary>
        public static void Add(string purchaseId)
        {
            lock (_lock)
            {
                var list = Load().ToList();
                if (!list.Contains(purchaseId))
                {
                    Save(list.Append(purchaseId));
                }
            }
        }

        /// <summary>
        /// Removes only the first match and leaves the file untouched when the id is absent.
        /// </summary>
        public static void Remove(string purchaseId)
        {
            lock (_lock)
            {
                var list = Load().ToList();
                if (list.Remove(purchaseId))
                {
                    Save(list);
                }
            }
        }

        /// <summary>
        /// Creates the folder on first write and replaces the whole file each time.
        /// </summary>
        private static void Save(IEnumerable<string> ids)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(ids));
        }
    }
}
