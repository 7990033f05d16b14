/*
 * Keeps a process-wide table of named script variables ("stores") in a static dictionary keyed by
 * the upper-cased name, so lookups through these methods ignore case. LoadPredefined seeds ten
 * empty entries. Add and Update create or replace entries holding literal text, and GetValue
 * evaluates an entry's expression to text. NodeRoot reads the table through GetDefinitions when it
 * resolves variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public class DataStore
    {
        /// <summary>
        /// Shared by every caller in the process; the methods below always store keys upper-cased.
        /// </summary>
        private static readonly Dictionary<string, RootDefinition> Stores = new Dictionary<string, RootDefinition>();
        public static void LoadPredefined()
        {
            // Seeds only when the table is empty, so repeated calls do nothing; if any store was
            // added before the first call, none of the ten are created.
            if (Stores.Count == 0)
            {
                Stores.Add("STORE1", new RootDefinition("STORE1", new LiteralExpression(null, string.Empty),true));
                Stores.Add("STORE2", new RootDefinition("STORE2", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE3", new RootDefinition("STORE3", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE4", new RootDefinition("STORE4", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE5", new RootDefinition("STORE5", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE6", new RootDefinition("STORE6", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE7", new RootDefinition("STORE7", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE8", new RootDefinition("STORE8", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE9", new RootDefinition("STORE9", new LiteralExpression(null, string.Empty), true));
                Stores.Add("STORE10", new RootDefinition("STORE10", new LiteralExpression(null, string.Empty), true));
            }
        }

        public static bool Contains(string store)
        {
            return Stores.ContainsKey(store.ToUpperInvariant());
        }

        public static void Add(string store,RootDefinition value)
        {
            // A null name throws at ToUpperInvariant. A name that differs only in case, such as
            // "store1" after "STORE1", counts as a duplicate.
            if(Stores.ContainsKey(store.ToUpperInvariant()))
                throw new Exception("Store already exist in dictionary");
            Stores.Add(store.ToUpperInvariant(), value);
        }

        public static void Add(string store, string value)
        {
            Add(store, new RootDefinition(store.ToUpperInvariant(), new LiteralExpression(null, value),true));
        }

        public static void Update(string store,string value)
        {
            if(!Contains(store.ToUpperInvariant()))
                throw new Exception(string.Format("The store does not contain {0}",store));
            // Replaces the whole definition rather than its expression, so the old RootDefinition
            // object is no longer held in the table.
            Stores[store.ToUpperInvariant()] = new RootDefinition(store.ToUpperInvariant(), new LiteralExpression(null, value),true);
        }

        public static string GetValue(string store)
        {
            if (!Contains(store.ToUpperInvariant()))
                throw new Exception(string.Format("The store does not contain {0}", store));
            return Stores[store.ToUpperInvariant()].Expression.GetValue().ToString();
        }

        /// <summary>
        /// Builds a new list on each access, so adding to or removing from it leaves the table
        /// unchanged, though the definitions in it are the same objects.
        /// </summary>
        public static List<RootDefinition> GetDefinitions { get { return (from store in Stores select store.Value).ToList(); } }



    }
}
