/*
 * Writes the lists of skipped codes edited in the configuration back to the two user tables. New
 * rows are added, existing rows get their code rewritten, and rows are removed by key. Each method
 * opens a fresh B1UserTable for every list entry, on the table that TableName picks for the type.
 * The first failed call throws, and the entries already processed before it stay written. An empty
 * list does nothing, so the type is not even checked.
 */
using System;
using System.Collections.Generic;
using SBO.DI;
using Toolbox.Model;

namespace Toolbox.Control
{
    /// <summary>
    /// The codes the automatic numbering skips, one row each in @BOY_TOOLBOX_ACBC (business
    /// partners) or @BOY_TOOLBOX_ACIC (items), the code in U_BOY_IGNORE.
    /// </summary>
    internal static class IgnoreController
    {
        public static void AddIgnores(List<Ignore> ignores, AutoCodeConfigTypes type)
        {
            foreach (var ignore in ignores)
            {
                // The column name comes from the business-partner definition for both tables, so
                // the items table must carry a field of that same name.
                var table = new B1UserTable(TableName(type));
                table["U_" + Tables.AutoCodeBpConfiguration.Fields.Ignore].ValueAsString = ignore.IgnoreName;
                if (!table.AddWithAutoCode(true))
                {
                    throw new Exception("Could not add ignored code: " + GetLastError.ErrorNumberAndDescription);
                }
            }
        }

        public static void UpdateIgnore(List<Ignore> ignores, AutoCodeConfigTypes type)
        {
            foreach (var ignore in ignores)
            {
                var table = new B1UserTable(TableName(type));
                // An entry whose Code is not found is passed over silently; it is not added
                // instead.
                if (table.GetByKey(ignore.Code))
                {
                    table["U_" + Tables.AutoCodeBpConfiguration.Fields.Ignore].ValueAsString = ignore.IgnoreName;
                    if (!table.Update())
                    {
                        throw new Exception("Could not update ignored code: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
            }
        }

        public static void RemoveIgnore(List<string> codes, AutoCodeConfigTypes type)
        {
            foreach (var code in codes)
            {
                var table = new B1UserTable(TableName(type));
                // Because of the &&, Remove is tried only for a row that exists, so unknown codes
                // are skipped without error.
                if (table.GetByKey(code) && !table.Remove())
                {
                    throw new Exception("Could not remove ignored code: " + GetLastError.ErrorNumberAndDescription);
                }
            }
        }

        private static string TableName(AutoCodeConfigTypes type)
        {
            switch (type)
            {
                case AutoCodeConfigTypes.BusinessPartner:
                    return Tables.AutoCodeBpConfiguration.Uid;
                case AutoCodeConfigTypes.Items:
                    return Tables.AutoCodeImdConfiguration.Uid;
                // Any other enum value throws here, on the first entry of the list.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
