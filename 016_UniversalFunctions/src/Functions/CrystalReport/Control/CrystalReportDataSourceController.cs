/*
 * Builds the report data-source choices shown to the user. Each key is the integer value of a
 * CrystalReportDatabaseSource member, written as invariant-culture text, and each value is its
 * translated caption. Entries are added in the order they are offered, and one option depends on
 * the connection type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;
using SBO.QuariFen;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public class CrystalReportDataSourceController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            var values = new Dictionary<string, string>
                         {
                             { Convert.ToInt32(CrystalReportDatabaseSource.AsInReport).ToString(CultureInfo.InvariantCulture), Translation.DatasourceAsInReport },
                             { Convert.ToInt32(CrystalReportDatabaseSource.ThisDatabase).ToString(CultureInfo.InvariantCulture), Translation.SetThisDatabaseAsDatasourceForReport },
                         };

            // On a HANA connection the compatible-connection choice is left out, so the list has
            // three entries instead of four.
            if (!Addon.IsHanaConnection)
            {
                values.Add(Convert.ToInt32(CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection).ToString(CultureInfo.InvariantCulture), Translation.ThisDatabaseCompatibleConnection);
            }

            values.Add(Convert.ToInt32(CrystalReportDatabaseSource.CustomConnection).ToString(CultureInfo.InvariantCulture), Translation.CustomConnection);
            return values;
        }
    }
}
