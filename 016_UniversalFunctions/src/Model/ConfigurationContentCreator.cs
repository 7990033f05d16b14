/*
 * Holds a content creator setting, which is a list of item lines and a render mode. The empty
 * default has no lines and RenderMode.Xml, and Clone makes a deep copy.
 */
using SAPbouiCOM;
using System.Collections.Generic;
using SBO;
using System.Linq;
using UniversalFunctions.Functions.ContentCreator.Model;

namespace UniversalFunctions.Model
{
    public class ConfigurationContentCreator
    {
        public ConfigurationContentCreator(List<ConfigurationContentCreatorLine> lines, RenderMode renderMode)
        {
            this.Lines = lines;
            this.RenderMode = renderMode;
        }



        /// <summary>
        /// The setter is private, but the list itself can still be changed.
        /// </summary>
        public List<ConfigurationContentCreatorLine> Lines { get; private set; }

        public RenderMode RenderMode { get; set; }

        public static ConfigurationContentCreator CreateEmptyInstance()
        {
            return new ConfigurationContentCreator(new List<ConfigurationContentCreatorLine>(), RenderMode.Xml);
        }

        public ConfigurationContentCreator Clone()
        {
            // Clones each line, so editing the copy's lines leaves the original's lines untouched.
            return new ConfigurationContentCreator(Lines.Select(line => line.Clone()).ToList(), RenderMode);
        }
    }
}
