/*
 * Collects named values in one dictionary whose keys are upper-cased with the invariant culture,
 * so "name" and "NAME" collide. Scalars are wrapped in FileExporterValue, while a list of nested
 * collections is stored as is, allowing tree-shaped data. Adding an existing name throws.
 */
using System;
using System.Collections.Generic;
using UniversalFunctions.Model;

namespace UniversalFunctions.Public.FileExporter
{
    public class SourceDataCollection
    {
        /// <summary>
        /// Other code in the assembly reads this; each value is either a FileExporterValue or a
        /// List&lt;SourceDataCollection&gt;.
        /// </summary>
        internal readonly Dictionary<string, object> Objects = new Dictionary<string, object>();

        public void Add(string key, int value)
        {
            // A null key throws at ToUpperInvariant before anything is stored.
            CheckIfKeyExist(key.ToUpperInvariant());
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, double value)
        {
            CheckIfKeyExist(key.ToUpperInvariant());
            // Convert.ToDecimal throws OverflowException for NaN, infinity or values beyond
            // decimal's range.
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(Convert.ToDecimal(value)));
        }

        public void Add(string key, decimal value)
        {
            CheckIfKeyExist(key.ToUpperInvariant());
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, string value)
        {
            CheckIfKeyExist(key.ToUpperInvariant());
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, DateTime value)
        {
            CheckIfKeyExist(key.ToUpperInvariant());
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, List<SourceDataCollection> value)
        {
            CheckIfKeyExist(key.ToUpperInvariant());
            Objects.Add(key.ToUpperInvariant(), value);
        }

        private void CheckIfKeyExist(string key)
        {
            if (Objects.ContainsKey(key))
                throw new Exception(string.Format("Key already exist. Please use a different name for: {0}", key));
        }
    }
}
