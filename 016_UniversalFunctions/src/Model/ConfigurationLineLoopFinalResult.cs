/*
 * One final-result rule of a line loop: a condition, a compare value with its compare type and
 * value type, and the universal function name to execute. CreateEmptyInstance and Clone build or
 * copy these five values.
 */
using System;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopFinalResult
    {
        public ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition condition, string conditionCompareValue,
            ConfigurationLineLoopFinalResultCompareType conditionCompareType, ConfigurationLineLoopFinalResultCompareValueType conditionCompareValueType, 
            string universalFunctionToExecute)
        {
            Condition = condition;
            ConditionCompareValue = conditionCompareValue;
            ConditionCompareType = conditionCompareType;
            ConditionCompareValueType = conditionCompareValueType;
            UniversalFunctionToExecute = universalFunctionToExecute;
        }

        public ConfigurationLineLoopFinalResultCondition Condition { get; set; }
        public string UniversalFunctionToExecute { get; set; }
        /// <summary>
        /// Held as a string whatever ConditionCompareValueType says; nothing here parses it or
        /// checks it against that type.
        /// </summary>
        public string ConditionCompareValue { get; set; }
        public ConfigurationLineLoopFinalResultCompareType ConditionCompareType { get; set; }
        public ConfigurationLineLoopFinalResultCompareValueType ConditionCompareValueType { get; set; }

        /// <summary>
        /// Defaults are the DoNotExecute condition, an Equal comparison on a String value, an empty
        /// compare value and an empty function name.
        /// </summary>
        public static ConfigurationLineLoopFinalResult CreateEmptyInstance()
        {
            return new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition.DoNotExecute, String.Empty,
                ConfigurationLineLoopFinalResultCompareType.Equal, ConfigurationLineLoopFinalResultCompareValueType.String, String.Empty);
        }

        /// <summary>
        /// All five values are strings or enums, so this field-by-field copy is fully independent
        /// of the original.
        /// </summary>
        public ConfigurationLineLoopFinalResult Clone()
        {
            return new ConfigurationLineLoopFinalResult(Condition, ConditionCompareValue, ConditionCompareType, ConditionCompareValueType, UniversalFunctionToExecute);
        }
    }
}
