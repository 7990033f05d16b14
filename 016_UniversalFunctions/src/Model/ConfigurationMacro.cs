/*
 * Holds a macro function's macro text and a debug flag. The empty instance has empty text with
 * debug off, and Clone copies both.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationMacro
    {
        public ConfigurationMacro(string macro, bool debug)
        {
            this.Macro = macro;
            this.Debug = debug;
        }

        public string Macro { get; set; }

        public bool Debug { get; set; }

        public static ConfigurationMacro CreateEmptyInstance()
        {
            string macro = string.Empty;

            return new ConfigurationMacro(macro, false);
        }

        public ConfigurationMacro Clone()
        {
            return new ConfigurationMacro(Macro, Debug);
        }
    }
}
