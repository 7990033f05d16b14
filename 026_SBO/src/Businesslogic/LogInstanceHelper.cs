/*
 * Shows a logged instance of a user-defined object in a form as a read-only history view.
 * GetNeededReplacementsForUdo reads OUDO and UDO1 to find which of the object's tables have log
 * tables. It returns source and target table names with an "@" prefix.
 * LoadLogInstanceDataAndDisableForm takes those pairs and queries each target datasource on the
 * form by instance number and key. It then enables items by UID prefix or type, reloads matrices,
 * disables two menus, marks the title and reports whether any rows were found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.Businesslogic
{
    public static class LogInstanceHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<LogInstanceTableReplace> GetNeededReplacementsForUdo(string udoCode)
        {
            var logInstanaceTableReplaces = new List<LogInstanceTableReplace>();

            var sqlHeaderTable = new System.Text.StringBuilder();
            // The first part returns the header table when logging is on and a log table is named;
            // the second returns child tables with a non-empty log name. UNION ALL keeps every row
            // of both.
            sqlHeaderTable.Append(" SELECT TableName AS Source, LogTable AS Target FROM OUDO WHERE CanLog = N'Y' AND Code = @udoCode AND ISNULL(LogTable,'') <> ''");
            sqlHeaderTable.Append(" UNION ALL");
            sqlHeaderTable.Append(" SELECT TableName AS Source, LogName AS Target FROM UDO1 WHERE Code = @udoCode AND ISNULL(LogName,'') <> ''");

            var headerTablelogCommand = new DataLayerCommand(sqlHeaderTable.ToString());
            headerTablelogCommand.AddParameter("@udoCode", udoCode);

            using (IDataLayerReader dataReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(headerTablelogCommand))
            {
                foreach (IDataLayerReaderRow row in dataReader.Rows)
                {
                    // The prefix matches the names used for the form's datasources, which the
                    // second method looks up by Target.
                    string source = "@" + row.GetValueAsString("Source");
                    string target = "@" + row.GetValueAsString("Target");

                    logInstanaceTableReplaces.Add(new LogInstanceTableReplace(source, target));
                }
            }

            return logInstanaceTableReplaces;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool LoadLogInstanceDataAndDisableForm(B1Form eventForm, string udoCode, string key, int instance, List<LogInstanceTableReplace> logInstanaceTableReplaces)
        {
            eventForm.SwitchToHistory();

            var conditionPairs = new ConditionPairs();
            conditionPairs.Add("LogInst", instance.ToString(CultureInfo.InvariantCulture));

            // When GetUdoType returns null, no key condition is added and the query filters on the
            // log instance alone.
            var udoType = SBO.DI.Metadata.UserDefinedObjects.GetUdoType(udoCode);
            if (udoType != null)
            {
                switch (udoType.Value)
                {
                    case SAPbobsCOM.BoUDOObjType.boud_MasterData:
                        conditionPairs.Add("Code", key);
                        break;
                    case SAPbobsCOM.BoUDOObjType.boud_Document:
                        conditionPairs.Add("DocEntry", key);
                        break;
                    default:
                        // Any other object type throws before any datasource is queried.
                        throw new ArgumentOutOfRangeException();
                }
            }

            int size = 0;

            foreach (var logInstanaceTableReplace in logInstanaceTableReplaces)
            {
                var ds = eventForm.DBDatasources[logInstanaceTableReplace.Target];
                // The same conditions apply to every target table, so each needs the chosen key
                // column and LogInst.
                ds.Query(new B1Conditions(conditionPairs, true));

                // Rows are summed over all tables, e.g. one header row plus three line rows gives
                // 4.
                size += ds.Size;
            }

            // Enable History fields
            for (int i = 0; i < eventForm.Items.Count; i++)
            {
                var item = eventForm.Items[i];
                var uid = item.UniqueID;

                if (uid.StartsWith("BOY_HE") || uid.StartsWith("BOY_99") || item.Type == BoFormItemTypes.it_LINKED_BUTTON)
                {
                    item.Enabled = true;
                }

                if (item.Type == BoFormItemTypes.it_MATRIX)
                {
                    var matrix = new B1Matrix(item.InnerItem, item.InnerForm);
                    // Matrices are reloaded so they show the rows just queried into their
                    // datasources.
                    matrix.LoadFromDataSource();
                }
            }

            // Disable editmode menus
            eventForm.EnableMenu("1281", false);
            eventForm.EnableMenu("1282", false);

            eventForm.Title += " - " + SboTranslation.HistoryInstance + " #" + instance;

            // With no rows, the form is still switched to history and retitled, but an error is
            // shown and false returned.
            if (size == 0)
                Notification.StatusbarError(SboTranslation.UdoNoDataErrorMessage);

            return size != 0;
        }
    }
}
