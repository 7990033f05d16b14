/*
 * Caches, for each user-defined field in the CUFD table, the system object and user-defined object
 * it is linked to. The dictionary is loaded on the first GetRelation call or by RefreshCache, and
 * it is keyed by table and alias id combined case-insensitively. Fields without any link are not
 * loaded, so GetRelation returns null for them.
 */
using System.Collections.Generic;
using ItemPlacementTool.Model;
using SBO.DataAccess;
using SBO.Enviroment;

namespace ItemPlacementTool.Control
{
    public static class UdfRelationController
    {
        private static Dictionary<string, UdfRelation> _cache = null;

        public static UdfRelation GetRelation(string tableId, string aliasId)
        {
            if (_cache == null)
            {
                _cache = GetFromDatabase();
            }

            var key = GetKey(tableId, aliasId);
            if (_cache.ContainsKey(key))
            {
                return _cache[key];
            }

            return null;
        }

        public static void RefreshCache()
        {
            _cache = GetFromDatabase();
        }


        private static Dictionary<string, UdfRelation> GetFromDatabase()
        {
            var newDic = new Dictionary<string, UdfRelation>();

            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            string query;
            // Versions without RelSO support use a fallback query that selects an empty string in
            // its place. That query only loads fields that have a RelUDO link.
            if (SboVersion.IsUdfLinkedToSystemObjectSupported())
            {
                query = @"SELECT TableID, AliasID, RelSO, RelUDO FROM CUFD WHERE ISNULL(RelSO,'') <> '' OR ISNULL(RelUDO,'') <> ''";
            }
            else
            {
                query = @"SELECT TableID, AliasID, '' AS RelSO, RelUDO FROM CUFD WHERE ISNULL(RelUDO,'') <> ''";
            }
            // The using block disposes the record set once all rows are copied into the
            // dictionary.
            using (var result = dataLayer.GetRecords(query))
            {
                foreach (var row in result.Rows)
                {
                    var tableId = row.GetValueAsString("TableID");
                    var aliasId = row.GetValueAsString("AliasID");
                    var relSo = row.GetValueAsString("RelSO");
                    var relUdo = row.GetValueAsString("RelUDO");

                    var key = GetKey(tableId, aliasId);
                    // Add throws if two rows produce the same key, for instance ids that differ
                    // only in letter case.
                    newDic.Add(key, new UdfRelation(tableId, aliasId, relSo, relUdo));
                }
            }

            return newDic;
        }

        private static string GetKey(string tableId, string aliasId)
        {
            // Upper-casing with the invariant culture makes lookups case-insensitive: ("@abc",
            // "Field1") gives "@ABC_BOY_SEPARATOR_FIELD1". The long separator makes it unlikely
            // that two different id pairs join into the same string.
            return tableId.ToUpperInvariant() + "_BOY_SEPARATOR_" + aliasId.ToUpperInvariant();
        }
    }
}
