/*
 * Loads states from the OCST table into a static cache and answers lookups by country and state
 * code from it. The parameterless GetStates fills the cache on its first call, Refresh reloads it,
 * and every lookup filters that cached list case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class StateHelper
    {
        
        private static List<State> _cachedStates;

        public static List<State> GetStates(string country)
        {
            // Country must not be null, since ToUpperInvariant is called on it.
            return GetStates().Where(state => state.Country.ToUpperInvariant() == country.ToUpperInvariant()).ToList();
        }

        public static State GetState(string country, string stateCode)
        {
            // Null or empty arguments yield null; otherwise the first state with a matching code
            // in that country is returned, or null if there is none.
            if (string.IsNullOrEmpty(country) || string.IsNullOrEmpty(stateCode))
            {
                return null;
            }
            return GetStates(country).Where(state => state.Code.ToUpperInvariant() == stateCode.ToUpperInvariant()).FirstOrDefault();
        }

        public static List<State> GetStates()
        {
            return _cachedStates ?? (_cachedStates = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedStates = GetFromDatabase();
        }

        private static List<State> GetFromDatabase()
        {
            List<State> states = new List<State>();

            using (IDataLayerReader records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT Code, Name, Country FROM OCST"))
            {
                foreach (IDataLayerReaderRow row in records.Rows)
                {
                    // Code and Country are stored upper-cased; Name keeps its database casing.
                    State state = new State(row.GetValueAsString("Code").ToUpperInvariant(), row.GetValueAsString("Name"), row.GetValueAsString("Country").ToUpperInvariant());
                    states.Add(state);
                }
            }
            return states;
        }

    }
}
