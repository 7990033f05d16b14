/*
 * Holds a dynamic code function's source text and its language, plus its references and using
 * imports, each as a single string. The empty instance uses CSharp with all strings empty. Clone
 * copies all four values into a new object.
 */
using UniversalFunctions.Functions.DynamicCode.Model;

namespace UniversalFunctions.Model
{
    public class ConfigurationDynamicCode
    {
        public ConfigurationDynamicCode(string code, ProgrammingLanguage language, string references, string usingImports)
        {
            this.Code = code;
            this.Language = language;
            this.References = references;
            this.UsingImports = usingImports;
        }

        public string Code { get; set; }

        public ProgrammingLanguage Language { get; set; }

        public string References { get; set; }

        public string UsingImports { get; set; }

        public static ConfigurationDynamicCode CreateEmptyInstance()
        {
            string code = string.Empty;
            string references = string.Empty;
            string usingImports = string.Empty;

            return new ConfigurationDynamicCode(code, ProgrammingLanguage.CSharp, references, usingImports);
        }

        public ConfigurationDynamicCode Clone()
        {
            return new ConfigurationDynamicCode(Code, Language, References, UsingImports);
        }
    }
}
