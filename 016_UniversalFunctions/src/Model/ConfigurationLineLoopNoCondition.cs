/*
 * Wraps the single action of a line loop's no-condition branch; the factory and Clone create or
 * deep-copy that action.
 */
using System.Xml.Serialization;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopNoCondition 
    {
        public ConfigurationLineLoopNoCondition(ConfigurationLineLoopAction lineLoopAction)
        {
            LineLoopAction = lineLoopAction;
        }

        /// <summary>
        /// Only the constructor sets it, so Clone throws NullReferenceException if null was passed
        /// in.
        /// </summary>
        public ConfigurationLineLoopAction LineLoopAction { get; private set; }

        public static ConfigurationLineLoopNoCondition CreateEmptyInstance()
        {
            return new ConfigurationLineLoopNoCondition(ConfigurationLineLoopAction.CreateEmptyInstance());
        }

        public ConfigurationLineLoopNoCondition Clone()
        {
            return new ConfigurationLineLoopNoCondition(this.LineLoopAction.Clone());
        }
    }
}
