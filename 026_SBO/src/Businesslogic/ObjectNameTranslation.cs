using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace SBO.Businesslogic
{
    /// <summary>
    /// The object (screen) names of one UI language, keyed by upper-cased form type. The names come
    /// from the constants of SBO.ID.FormType, written as words ("SalesOrder" -> "Sales Order"); no
    /// translated names are held, so every language gets these English names. Where several
    /// constants share a form type, the first one declared gives the name.
    /// </summary>
    public class ObjectNameTranslation
    {
        public ObjectNameTranslation(int langCode)
        {
            LangCode = langCode;
            FormTypes = new Dictionary<string, string>();
            AddConstants(typeof(ID.FormType));
        }

        public int LangCode { get; private set; }

        public Dictionary<string, string> FormTypes { get; private set; }

        private void AddConstants(System.Type type)
        {
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(string)))
            {
                var formType = ((string)field.GetValue(null)).ToUpperInvariant();
                if (!FormTypes.ContainsKey(formType))
                {
                    FormTypes.Add(formType, Regex.Replace(field.Name, "(?<=[a-z0-9])(?=[A-Z])", " "));
                }
            }

            foreach (var nested in type.GetNestedTypes(BindingFlags.Public))
            {
                AddConstants(nested);
            }
        }
    }
}
