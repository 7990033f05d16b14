/*
 * Holds two universal function names and a flag choosing between them, so a caller gets one name
 * before the first pass and the other afterwards.
 */
using System;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopActionUniversalFunction
    {

        public ConfigurationLineLoopActionUniversalFunction(string firstPassUniversalFunction, string linePassUniversalFunction)
        {
            FirstPassMade = false;
            FirstPassUniversalFunction = firstPassUniversalFunction;
            LinePassUniversalFunction = linePassUniversalFunction;
        }

        public string LinePassUniversalFunction { get; set; }
        public string FirstPassUniversalFunction { get; set; }
        public bool FirstPassMade { get; set; }

        /// <summary>
        /// With "A" and "B", returns "A" until FirstPassMade is set true, then "B" on each later
        /// call.
        /// </summary>
        public string GetNextUniversalFunctionToExecute()
        {
            return this.FirstPassMade == false ? FirstPassUniversalFunction : LinePassUniversalFunction;
        }
        
        public static ConfigurationLineLoopActionUniversalFunction CreateEmptyInstance()
        {
            return new ConfigurationLineLoopActionUniversalFunction(String.Empty, String.Empty);
        }

        /// <summary>
        /// Goes through the constructor, so the copy has FirstPassMade false even if the original's
        /// first pass was made.
        /// </summary>
        public ConfigurationLineLoopActionUniversalFunction Clone()
        {
            return new ConfigurationLineLoopActionUniversalFunction(FirstPassUniversalFunction, LinePassUniversalFunction);
        }
    }
}
