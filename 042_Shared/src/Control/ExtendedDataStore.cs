/*
 * Stores strings of up to 2,560,000 characters under a key of at most 100 characters in the
 * BOY_SBO_EXTDATA user table. Each value is split across the ten columns U_BOY_PART_0 to
 * U_BOY_PART_9 of 256,000 characters each. The key is held in U_BOY_KEY and mapped to the row's
 * Code by a parameterised SQL lookup that each public method uses. AddOrUpdateData adds a row when
 * none matches and otherwise rewrites the parts. GetData joins the parts back together and
 * RemoveData deletes the row.
 */
using System;
using System.Text;
using SBO.DataAccess;
using SBO.DI;
using Shared;

namespace Shared.Control
{
    public class ExtendedDataStore
    {
        public const int ExtendedDataStorageParts = 10;
        private const int Partsize = 256000;

        /// <summary>
        /// Validation runs before any database access: an empty key, a key over 100 characters or
        /// data over 2,560,000 characters throws. A blank code from the lookup counts as no row, so
        /// the first call for a key adds a row and later calls update it.
        /// </summary>
        public void AddOrUpdateData(string key, string data)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Key not provided");
            }
            if (key.Length > 100)
            {
                throw new ArgumentOutOfRangeException("key", "Key too long (Max 100 chars) ");
            }

            CheckDataSize(data);

            var code = GetCodeFromKey(key);
            if (string.IsNullOrWhiteSpace(code))
            {
                Add(key, data);
                return;
            }

            Update(data, code);
        }

        /// <summary>
        /// A key with no row is ignored; a failed remove throws with the last error.
        /// </summary>
        public void RemoveData(string key)
        {
            var code = GetCodeFromKey(key);
            if (!string.IsNullOrEmpty(code))
            {
                var t = new B1UserTable("BOY_SBO_EXTDATA");
                if (t.GetByKey(code))
                {
                    if (!t.Remove())
                    {
                        throw new Exception("Could not remove extended data: " + GetLastError.ErrorNumberAndDescription);
                    }
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Parts are appended in order until the first empty one, so an unknown key or stored empty
        /// data yields an empty string.
        /// </summary>
        public string GetData(string key)
        {
            var sb = new StringBuilder();
            var t = new B1UserTable("BOY_SBO_EXTDATA");

            var code = GetCodeFromKey(key);
            if (!string.IsNullOrEmpty(code))
            {
                t.GetByKey(code);
                for (var i = 0; i < ExtendedDataStorageParts; i++)
                {
                    var value = t["U_BOY_PART_" + i].ValueAsString;
                    if (string.IsNullOrEmpty(value))
                    {
                        break;
                    }
                    sb.Append(value);
                }
            }
            return sb.ToString();
        }

        private static string GetCodeFromKey(string key)
        {
            // The key is passed as a parameter; only the fixed table and column names are
            // formatted into the SQL text.
            var sqlQuery = new DataLayerCommand(string.Format("SELECT Code FROM [@{0}] WHERE U_{1} = @Key", "BOY_SBO_EXTDATA", "BOY_KEY"));
            sqlQuery.AddParameter("@Key", key);
            return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlQuery);
        }

        private void Update(string data, string code)
        {
            var t = new B1UserTable("BOY_SBO_EXTDATA");
            // If the row has disappeared between the lookup and this read, nothing is written and
            // no error is raised.
            if (t.GetByKey(code))
            {
                FillDataParts(data, t);
                if (!t.Update())
                {
                    throw new Exception("Could not update extended data: " + GetLastError.ErrorNumberAndDescription);
                }
                GC.Collect();
            }
        }

        private void Add(string key, string data)
        {
            CheckDataSize(data);

            var t = new B1UserTable("BOY_SBO_EXTDATA");
            FillDataParts(data, t);
            t["U_BOY_KEY"].ValueAsString = key;
            if (!t.AddWithGuidAsCode(true))
            {
                throw new Exception("Could not store extended data: " + GetLastError.ErrorNumberAndDescription);
            }
            GC.Collect();
        }

        private void CheckDataSize(string data)
        {
            if (data.Length > ExtendedDataStorageParts * Partsize)
            {
                throw new Exception(string.Format("Data to big to be stored (Max: {0} - Was {1})", (ExtendedDataStorageParts * Partsize), data.Length));
            }
        }

        /// <summary>
        /// Fills parts from index 0. For example, 600,000 characters put 256,000 in parts 0 and 1
        /// and 88,000 in part 2, and parts 3 to 9 are cleared. Exactly 256,000 characters fit in
        /// part 0 alone, since the loop needs more than a full part. Clearing the tail matters on
        /// update: otherwise a shorter value would keep old trailing parts, and GetData would
        /// append them.
        /// </summary>
        private void FillDataParts(string data, B1UserTable ut)
        {
            var i = 0;
            while (data.Length > Partsize)
            {
                var part = data.Substring(0, Partsize);
                data = data.Remove(0, Partsize);
                ut["U_BOY_PART_" + i].ValueAsString = part;
                i++;
            }
            if (data.Length > 0)
            {
                ut["U_BOY_PART_" + i].ValueAsString = data;
                i++;
            }
            while (i < ExtendedDataStorageParts)
            {
                ut["U_BOY_PART_" + i].ValueAsString = string.Empty;
                i++;
            }
        }
    }
}
