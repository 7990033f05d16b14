/*
 * Groups the settings of a line loop: a line item UID, two skip flags, a direction, a condition
 * type, a no-condition action, an SQL condition with its result-matched actions, a list of final
 * results and a freeze flag. These nested objects form a tree that CreateEmptyInstance fills with
 * empty defaults and Clone copies node by node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoop 
    {
        public ConfigurationLineLoop(string lineItemUid, bool ignoreLastLine, bool ignoreTextLinesAndSubTotals, ConfigurationLineLoopDirection direction,
            ConfigurationLineLoopConditionType conditionType, ConfigurationLineLoopNoCondition noCondition, ConfigurationLineLoopSqlCondition sqlCondition,
            List<ConfigurationLineLoopFinalResult> finalResult, bool freezeDuringLineLoop)
        {
            LineItemUid = lineItemUid;
            IgnoreLastLine = ignoreLastLine;
            IgnoreTextLinesAndSubTotals = ignoreTextLinesAndSubTotals;
            Direction = direction;
            ConditionType = conditionType;
            NoCondition = noCondition;
            SqlCondition = sqlCondition;
            FinalResults = finalResult;
            FreezeDuringLineLoop = freezeDuringLineLoop;
        }


        public string LineItemUid { get; set; }

        public bool IgnoreLastLine { get; set; }
        public ConfigurationLineLoopConditionType ConditionType { get; set; }
        /// <summary>
        /// Both condition objects are kept whatever ConditionType says, so switching the type does
        /// not lose the other branch's settings.
        /// </summary>
        public ConfigurationLineLoopNoCondition NoCondition { get; private set; }
        public ConfigurationLineLoopSqlCondition SqlCondition { get; private set; }
        public List<ConfigurationLineLoopFinalResult> FinalResults { get; private set; }
        public bool FreezeDuringLineLoop { get; set; }
        public bool IgnoreTextLinesAndSubTotals { get; set; }
        
        public ConfigurationLineLoopDirection Direction { get; set; }


        /// <summary>
        /// Defaults are an empty line item UID, both ignore flags on, first-to-last direction, the
        /// NoCondition type, freeze on, empty nested condition objects and an empty final result
        /// list.
        /// </summary>
        public static ConfigurationLineLoop CreateEmptyInstance()
        {
            return new ConfigurationLineLoop(String.Empty, true, true, ConfigurationLineLoopDirection.FirstToLast,
                ConfigurationLineLoopConditionType.NoCondition, UniversalFunctions.Model.ConfigurationLineLoopNoCondition.CreateEmptyInstance(),
                ConfigurationLineLoopSqlCondition.CreateEmptyInstance(), new List<ConfigurationLineLoopFinalResult>(), true);
        }
        
        
        /// <summary>
        /// Deep copy through each nested Clone. Because
        /// ConfigurationLineLoopActionUniversalFunction.Clone goes through its constructor, every
        /// action in the copy starts with FirstPassMade false.
        /// </summary>
        public ConfigurationLineLoop Clone()
        {
            return new ConfigurationLineLoop(LineItemUid, IgnoreLastLine, IgnoreTextLinesAndSubTotals, Direction,
                ConditionType, NoCondition.Clone(), SqlCondition.Clone(), FinalResults.Select(line => line.Clone()).ToList(), FreezeDuringLineLoop);
        }
    }
}
