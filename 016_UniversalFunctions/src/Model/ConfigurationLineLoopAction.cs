/*
 * One action of a line loop: a result string, a break-loop flag, a universal function pair for the
 * first and later passes, and a final result value with its type. The factory and Clone build or
 * copy the two nested objects.
 */
using System;
using System.Xml.Serialization;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopAction
    {
        public ConfigurationLineLoopAction(string result, bool breakLoop, ConfigurationLineLoopActionUniversalFunction universalFunctions,
            ConfigurationLineLoopActionFinalResult finalResult)
        {
            Result = result;
            UniversalFunctions = universalFunctions;
            FinalResult = finalResult;
            BreakLoop = breakLoop;
        }

        
        public string Result { get; set; }
        public bool BreakLoop { get; set; }
        /// <summary>
        /// Only the constructor sets these two, so they are non-null whenever the caller passed
        /// non-null objects, as CreateEmptyInstance does.
        /// </summary>
        public ConfigurationLineLoopActionUniversalFunction UniversalFunctions { get; private set; }
        public ConfigurationLineLoopActionFinalResult FinalResult { get; private set; }

        
        public static ConfigurationLineLoopAction CreateEmptyInstance()
        {
            return new ConfigurationLineLoopAction(String.Empty, false, ConfigurationLineLoopActionUniversalFunction.CreateEmptyInstance(),
                    ConfigurationLineLoopActionFinalResult.CreateEmptyInstance());
        }

        
        public ConfigurationLineLoopAction Clone()
        {
            return new ConfigurationLineLoopAction(Result, BreakLoop, this.UniversalFunctions.Clone(), FinalResult.Clone());
        }
    }
}
