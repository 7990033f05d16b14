/*
 * Pairs an SQL text with actions chosen by result string. Clone deep-copies the action list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopSqlCondition 
    {
        public ConfigurationLineLoopSqlCondition(string sql, List<ConfigurationLineLoopAction> lineActions)
        {
            Sql = sql;
            LineActions = lineActions;
        }


        public string Sql { get; set; }
        public List<ConfigurationLineLoopAction> LineActions { get; private set; }

        /// <summary>
        /// Scans in list order and returns the first case-insensitive match, so "yes" matches an
        /// action with Result "YES"; it returns null when none match or the list is empty.
        /// </summary>
        public ConfigurationLineLoopAction GetActionFromResult(string sqlResult)
        {
            for (int i = 0; i < this.LineActions.Count; i++)
            {
                // A null sqlResult, or a null Result on an action that gets checked, throws
                // NullReferenceException from ToUpperInvariant.
                if (LineActions[i].Result.ToUpperInvariant() == sqlResult.ToUpperInvariant())
                {
                    return LineActions[i];
                }
            }

            return null;
        }

        public static ConfigurationLineLoopSqlCondition CreateEmptyInstance()
        {
            return new ConfigurationLineLoopSqlCondition(String.Empty, new List<ConfigurationLineLoopAction>());
        }

        public ConfigurationLineLoopSqlCondition Clone()
        {
            return new ConfigurationLineLoopSqlCondition(Sql, LineActions.Select(line => line.Clone()).ToList());
        }
    }
}
