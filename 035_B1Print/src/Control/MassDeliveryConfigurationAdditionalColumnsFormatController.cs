/*
 * Parses the additional column format, semicolon-separated entries such as 12[CAP:Name], into
 * entries holding the field number and an optional caption; empty entries are dropped.
 */
namespace B1Print.Control
{
    using System;
    using System.Collections.Generic;

    using B1Print.Model;

    using Elderix.Utilities;

    public class MassDeliveryConfigurationAdditionalColumnsFormatController
    {
        public List<MassDeliveryConfigurationAdditionalFormatEntry> GetEntriesFromFormat(string rawFormat)
        {
            var additionalColumnsRaw = rawFormat.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            var additionalColumns = new List<MassDeliveryConfigurationAdditionalFormatEntry>();

            foreach (var additionalColumnRaw in additionalColumnsRaw)
            {
                var field = additionalColumnRaw.Substring(0, additionalColumnRaw.IndexOf("[", StringComparison.Ordinal));
                // The definition is the text between the first [ and the final character, e.g.
                // 12[CAP:Name] gives field 12 and definition CAP:Name. An entry without [ makes
                // Substring throw, and a non-numeric field makes Convert.ToInt32 throw.
                var definition = additionalColumnRaw.Substring(additionalColumnRaw.IndexOf("[", StringComparison.Ordinal) + 1, additionalColumnRaw.Length - field.Length - 2);

                var additionalColumn = new MassDeliveryConfigurationAdditionalFormatEntry(Convert.ToInt32(field), string.Empty);

                var options = definition.Split('|');
                foreach (var option in options)
                {
                    // The CAP: prefix is matched without regard to case, the caption keeps its
                    // case, and a later CAP option overwrites an earlier one.
                    if (option.ToUpperInvariant().StartsWith("CAP:"))
                    {
                        additionalColumn.Caption = option.Substring(4);
                    }
                }

                additionalColumns.Add(additionalColumn);
            }
            return additionalColumns;
        }
    }
}
