/*
 * Keyed piece of body data for a file export, tagged with a data type. CreateEmptyInstance gives
 * an empty key and empty data typed Sql, and Clone copies the three values into a new line.
 */
using System;

namespace UniversalFunctions.Model
{
    public class ConfigurationFileExporterBodyLines
    {
        public string Key { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// Not checked against Data; the constructor stores whatever pair it is given.
        /// </summary>
        public ConfigurationFileExporterDataTypes LineDataType { get; set; }
        
        public ConfigurationFileExporterBodyLines(string key, string data, ConfigurationFileExporterDataTypes dataDataTypes)
        {
            Key = key;
            Data = data;
            LineDataType = dataDataTypes;
        }

        public ConfigurationFileExporterBodyLines Clone()
        {
            return new ConfigurationFileExporterBodyLines(Key, Data, LineDataType);
        }

        public static ConfigurationFileExporterBodyLines CreateEmptyInstance()
        {
            return new ConfigurationFileExporterBodyLines(String.Empty, String.Empty, ConfigurationFileExporterDataTypes.Sql);
        }
    }
}
