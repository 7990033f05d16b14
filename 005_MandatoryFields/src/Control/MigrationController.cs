// Written for the build: the part's upgrade steps were missing. They follow the same steps of
// 004_ItemPlacementTool and 034_FunctionButtons (MigrationController).
using System;
using SBO.DataAccess;
using SBO.DI.Metadata;

namespace MandatoryFields.Control
{
    /// <summary>
    /// One-off upgrades of stored mandatory-field settings.
    /// </summary>
    public static class MigrationController
    {
        /// <summary>
        /// Older versions used the code as the form type: rows without a form type get their code.
        /// </summary>
        public static void ConvertOldSettingsToUserSpecific()
        {
            if (!UserDefinedTables.ExistTable(Tables.ManHeader.Uid)) return;
            DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1}=Code WHERE (U_{1}='' OR U_{1} IS NULL)",
                Tables.ManHeader.Uid, Tables.ManHeader.Fields.FormType));
            GC.Collect();
        }

        /// <summary>
        /// "Warning only" moved from the header to the lines: every line of a header marked
        /// warning-only becomes warning-only.
        /// </summary>
        public static void ConvertHeaderLevelWarningToLineLevelWarning()
        {
#pragma warning disable 618
            var headerWarningOnly = Tables.ManHeader.Fields.WarningOnly;
#pragma warning restore 618
            if (!UserDefinedFields.ExistField(Tables.ManHeader.Uid, headerWarningOnly)) return;
            DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1}='Y' WHERE Code IN (SELECT Code FROM [@{2}] WHERE U_{3}='Y')",
                Tables.ManLines.Uid, Tables.ManLines.Fields.WarningOnly, Tables.ManHeader.Uid, headerWarningOnly));
            GC.Collect();
        }
    }
}
