/*
 * Collects FeedbackModule instances and turns them into an XML tree. The tree is a "modules" root,
 * then one "module" per module holding "moduleIdentifier", "moduleName" and an "entries" list.
 * Each entry's text is its value formatted by ValueType, and its attributes are the key plus the
 * numeric operation and value-type enum values. Null modules are skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using SBO.Feedback.Model;
using SBO.Logging;
using ValueType = SBO.Feedback.Model.ValueType;

namespace SBO.Feedback.Control
{
    public class ModuleController
    {
        /// <summary>
        /// Modules are serialized in the order they were added; the same module may be added more
        /// than once.
        /// </summary>
        private readonly List<FeedbackModule> _moduleData;

        public ModuleController() 
        {
            _moduleData = new List<FeedbackModule>();
        }
        

        public void AddModule(FeedbackModule moduleData)
        {
            _moduleData.Add(moduleData);

        }


        internal XElement GetAsXElement() 
        {
            var xml = new XElement("modules");

            foreach (FeedbackModule feedbackModule in _moduleData)
            {
                if (feedbackModule != null)
                {
                    XElement entries = new XElement("entries");
                    // Entries appear in the dictionary's enumeration order, not sorted by key.
                    foreach (KeyValuePair<String, ModuleEntry> feedbackModuleEntry in feedbackModule.EntryCollection)
                    {
                        entries.Add(new XElement("entry", TransformValue(feedbackModuleEntry.Value.Value, feedbackModuleEntry.Value.ValueType),
                                                 new XAttribute("key", TransformIligalData(feedbackModuleEntry.Key)),
                                                 new XAttribute("operation", Convert.ToInt32(feedbackModuleEntry.Value.Operation)),
                                                 new XAttribute("valueType", Convert.ToInt32(feedbackModuleEntry.Value.ValueType))
                                        ));
                    }
                    xml.Add(new XElement("module", new XElement("moduleIdentifier", TransformIligalData(feedbackModule.ModuleIdentifier)),
                                        new XElement("moduleName", TransformIligalData(feedbackModule.ModuleName)), entries));
                }

            }

            return xml;
        }

        /// <summary>
        /// Turns &lt;, &gt;, ', " and &amp; into entity references in three stages. Each character
        /// first becomes a "$AND$" placeholder form, then raw &amp; is replaced, and finally
        /// "$AND$" becomes "&amp;". The placeholder keeps the &amp; of earlier replacements from
        /// being escaped again. Example: "a&lt;b&amp;c" becomes "a$AND$lt;b&amp;c", then
        /// "a$AND$lt;b$AND$amp;c", then "a&amp;lt;b&amp;amp;c". A null input throws.
        /// </summary>
        private static string TransformIligalData(string checkString)
        {
            return checkString.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;").Replace("'", "$AND$apos;").Replace("\"", "$AND$quot;").Replace("&", "$AND$amp;").Replace("$AND$","&");
        }


    
        /// <summary>
        /// The cast for each case must match the boxed value exactly; an Integer entry holding a
        /// long or short throws InvalidCastException. A ValueType with no case here gives an empty
        /// string.
        /// </summary>
        private static string TransformValue(Object value, ValueType valueType)
        {
            switch (valueType)
            {
                case ValueType.String:
                    {
                        return value.ToString();
                    }
                case ValueType.Integer:
                    {
                        return ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                case ValueType.Boolean:
                    {
                        // Booleans are written as the single letters N and Y.
                        if(!(bool)value)
                        {
                            return "N";
                        }
                        else
                        {
                            return "Y";
                        }

                    }
                case ValueType.Double:
                    {
                        // The invariant culture keeps a dot as the decimal mark: 1234.5 is written
                        // "1234.5" whatever the machine culture.
                        return ((double)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                case ValueType.DateTime:
                    {
                        // Dates use a fixed year-month-day layout with a 24-hour time and no time
                        // zone, independent of culture.
                        return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    }
            }
            return String.Empty;
        }

 

        
    }
}
