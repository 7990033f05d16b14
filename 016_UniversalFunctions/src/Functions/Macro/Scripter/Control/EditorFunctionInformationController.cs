/*
 * Maps script function names to help text read from EditorFunctionInformation.xml in the add-on
 * resource folder. The first lookup loads and caches the whole file, and later lookups only read
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using static SBO.QuariFen.Addon;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public static class EditorFunctionInformationController
    {
        private static Dictionary<string, string> _functionAndText;

        public static string GetTextFromFunctionName(string function)
        {
            if (_functionAndText == null)
                _functionAndText = GetTextAndFunctionFromXml();

            // Keys are lower-cased when loaded, so "SQL" only matches if the caller lower-cases it
            // first; unknown names give an empty string.
            if (_functionAndText.ContainsKey(function))
                return _functionAndText[function];

            return string.Empty;

        }

        private static Dictionary<string, string> GetTextAndFunctionFromXml()
        {
            var retVal = new Dictionary<string, string>();
            var uiFile = AddonData.GetAddonResourceFolder() + "\\EditorFunctionInformation.xml";

            var xmldoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmldoc.XmlResolver = null;
            xmldoc.Load(uiFile);

            foreach (XmlNode node in xmldoc.GetElementsByTagName("information"))
            {

                string functions = string.Empty;
                string text = string.Empty;
                foreach (XmlNode item in node.ChildNodes)
                {
                    switch (item.Name)
                    {
                        case "functions":
                            functions = item.InnerText.ToLowerInvariant();
                            break;
                        case "text":
                            text = item.InnerText;
                            break;
                    }
                }

                // A value like "sql#len" gives two keys sharing one text. A name repeated across
                // entries makes Add throw, and the cache then stays unset.
                foreach (var function in functions.Split(new[]{'#'}, StringSplitOptions.RemoveEmptyEntries))
                {
                    retVal.Add(function, text);
                }
            }


            return retVal;
        }
    }
}
