/*
 * Holds a widget's settings in memory as named values, each paired with the stored kind chosen by
 * the AddOrUpdate overload used. Reads convert with Convert.ChangeType, so a value saved as int
 * can be read back as decimal or string. GetAllData returns a new dictionary, so adding or
 * removing entries in it leaves these settings unchanged.
 */
using System;
using System.Collections.Generic;
using B1Dashboard.Model.Database;

namespace B1Dashboard.Model
{
    /// <summary>
    /// A widget's typed key/value settings. Each value keeps the stored type it is saved under.
    /// </summary>
    public class WidgetAdditionalData
    {
        private readonly Dictionary<string, WidgetAdditionalDataValue> _data = new Dictionary<string, WidgetAdditionalDataValue>();

        public void AddOrUpdate(string key, string value) { Set(key, value, DatabaseWidgetAdditionalDataType.String); }
        public void AddOrUpdate(string key, int value) { Set(key, value, DatabaseWidgetAdditionalDataType.Int); }
        public void AddOrUpdate(string key, bool value) { Set(key, value, DatabaseWidgetAdditionalDataType.Bool); }
        public void AddOrUpdate(string key, decimal value) { Set(key, value, DatabaseWidgetAdditionalDataType.Decimal); }
        public void AddOrUpdate(string key, DateTime value) { Set(key, value, DatabaseWidgetAdditionalDataType.DateTime); }

        private void Set(string key, object value, DatabaseWidgetAdditionalDataType type)
        {
            // Indexer assignment adds or overwrites, so a key can change kind: AddOrUpdate("n", 5)
            // and then AddOrUpdate("n", "x") leaves one String entry.
            _data[key] = new WidgetAdditionalDataValue(value, type);
        }

        /// <summary>The value under key; throws when the key is absent.</summary>
        public T Get<T>(string key)
        {
            // A missing key throws KeyNotFoundException. A value that cannot be converted to T
            // throws from Convert.ChangeType, for example the string "abc" read as int.
            return (T)Convert.ChangeType(_data[key].Value, typeof(T));
        }

        /// <summary>The value under key, or defaultValue when the key is absent.</summary>
        public T Get<T>(string key, T defaultValue)
        {
            WidgetAdditionalDataValue value;
            // A stored null also yields defaultValue, for example a string setting added as null.
            // Example: Get("width", 100) with no "width" entry returns 100.
            if (!_data.TryGetValue(key, out value) || value.Value == null)
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(value.Value, typeof(T));
        }

        public bool ContainsKey(string key)
        {
            return _data.ContainsKey(key);
        }

        public Dictionary<string, WidgetAdditionalDataValue> GetAllData()
        {
            return new Dictionary<string, WidgetAdditionalDataValue>(_data);
        }
    }

    public class WidgetAdditionalDataValue
    {
        public object Value { get; private set; }
        public DatabaseWidgetAdditionalDataType DataType { get; private set; }

        public WidgetAdditionalDataValue(object value, DatabaseWidgetAdditionalDataType dataType)
        {
            Value = value;
            DataType = dataType;
        }
    }
}
