/*
 * Holds the external launcher settings: program file, arguments, working directory and a window
 * style code. The empty instance has empty strings and style NOR.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationExternalLauncher
    {
        public ConfigurationExternalLauncher(string file, string arguments, string workDir, string style)
        {
            this.File = file;
            this.Arguments = arguments;
            this.WorkDir = workDir;
            this.Style = style;
        }

        public string File { get; set; }

        public string Arguments { get; set; }

        public string WorkDir { get; set; }

        /// <summary>
        /// ActivateFunction maps MAX, MIN and HID to window styles; any other code, NOR included,
        /// opens a normal window.
        /// </summary>
        public string Style { get; set; }

        public static ConfigurationExternalLauncher CreateEmptyInstance()
        {
            string file = string.Empty;
            string arguments = string.Empty;
            string workDir = string.Empty;


            return new ConfigurationExternalLauncher(file, arguments, workDir, "NOR");
        }

        public ConfigurationExternalLauncher Clone()
        {
            return new ConfigurationExternalLauncher(File, Arguments, WorkDir, Style);
        }
    }
}
