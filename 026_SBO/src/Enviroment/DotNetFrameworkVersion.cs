/*
 * Opens HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP and returns one of its subkey names as a
 * version string, or null when the NDP key is absent.
 */
using System.Linq;
using Microsoft.Win32;

namespace SBO.Enviroment
{
    public static class DotNetFrameworkVersion
    {
        public static string GetHighestInstalledVersion()
        {
            RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("NET Framework Setup").OpenSubKey("NDP");
            if (ndpKey != null)
            {
                string version1 = string.Empty;
                // Keeps only names greater than the empty string (all non-empty ones). Aggregate
                // then yields the last name in enumeration order, or an empty string when there
                // are none.
                var version = (from subKey in ndpKey.GetSubKeyNames() where subKey.CompareTo(version1) > 0 select subKey).Aggregate(version1, (current, subKey) => subKey);
                ndpKey.Close();
                return version;
            }
            else
            {
                return null;
            }
        }
    }
}
