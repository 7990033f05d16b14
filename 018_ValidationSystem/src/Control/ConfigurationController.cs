/*
 * Loads validation configurations from two user tables, keeps them in a process-wide cache, and
 * filters them by form type. GetFromDatabase reads the header table first, building one
 * ValidationConfig per row with its trigger and its condition. It then reads result lines only for
 * configurations of the Advanced type and attaches them by DocEntry. GetConfigurations fills the
 * cache on first use; Refresh reloads it unconditionally. Form type matching accepts either an
 * exact value or a semicolon-separated list stored on the trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using Shared.Model;
using ValidationSystem.Model;

namespace ValidationSystem.Control
{
    public static class ConfigurationController
    {
        /// <summary>
        /// Shared by all callers. It is null until the first successful load, and it is replaced as
        /// a whole on each successful reload.
        /// </summary>
        private static ValidationConfigCollection _cachedConfig;

        /// <summary>
        /// Lazy load: if loading throws, the field stays null and the next call tries the database
        /// again.
        /// </summary>
        public static ValidationConfigCollection GetConfigurations()
        {
            if (_cachedConfig == null)
            {
                _cachedConfig = GetFromDatabase();
            }
            return _cachedConfig;
        }

        /// <summary>
        /// Returns a new collection each call, so callers may change it without affecting the
        /// cache. A configuration matches if its trigger FormType equals formType or lists it. For
        /// example, a trigger "139;140" matches the form type "140".
        /// </summary>
        public static ValidationConfigCollection GetConfigurationsByFormType(string formType)
        {
            var foundConfig = new ValidationConfigCollection();
            var allConfigs = GetConfigurations();

            foundConfig.AddRange(allConfigs.Where(validationConfig => validationConfig.Trigger.FormType == formType || GetSplitFormTypes(validationConfig.Trigger.FormType).Contains(formType)));
            return foundConfig;
        }

        /// <summary>
        /// Empty segments are dropped, so "139;;140;" yields ["139", "140"]. A single value without
        /// ';' yields a one-element list.
        /// </summary>
        public static List<string> GetSplitFormTypes(string formType)
        {
            return formType.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Collections returned earlier still refer to the previous instance; only later calls see
        /// the reloaded data. If the load throws, the old cache stays in place.
        /// </summary>
        public static void Refresh()
        {
            _cachedConfig = GetFromDatabase();
        }

        private static ValidationConfigCollection GetFromDatabase()
        {
            var configs = new ValidationConfigCollection();

            // Headers must be loaded first, because the line pass reads each config's
            // ConditionType and DocEntry to decide which lines to fetch and where to attach them.
            GetHeadersFromDatabase(configs);
            GetLinesFromDatabase(configs);

            return configs;
        }

        private static void GetLinesFromDatabase(IEnumerable<ValidationConfig> configs)
        {
            // A comma-separated list of advanced DocEntries, such as "3,7". It is empty when no
            // configuration is advanced, and the line query is then skipped entirely.
            var dicLinesToAdd = GetDocEntriesThatNeedLines(configs);
            if (string.IsNullOrEmpty(dicLinesToAdd)) // There are no configs with advanced conditions
            {
                return;
            }

            // Groups result lines by their header DocEntry, keeping the order in which the query
            // returns them. That order decides which line wins on duplicate results during the
            // advanced evaluation.
            var lines = new Dictionary<int, List<ValidationConfigLine>>();
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("DocEntry, ");
            sb.AppendFormat("U_{0}, ", "BOY_RES"); // Result
            sb.AppendFormat("U_{0} ", "BOY_UF");  // Universal function
            sb.AppendFormat("FROM [@{0}] ", "BOY_40_CONFIGLINES");
            // The IN list is built only from integer DocEntries produced by
            // GetDocEntriesThatNeedLines.
            sb.AppendFormat("WHERE DocEntry IN ({0}) ", dicLinesToAdd);
            sb.AppendFormat("AND (U_{0} IS NOT NULL OR U_{0} <> '') ", "BOY_RES");

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
            try
            {
                foreach (var row in records.Rows)
                {
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    var res = row.GetValueAsString(string.Format("U_{0}", "BOY_RES"));
                    var ufToUse = row.GetValueAsString(string.Format("U_{0}", "BOY_UF"));

                    var advancedConditionLine = new ValidationConfigLine(res, ufToUse);

                    // The first row for a DocEntry creates its list; later rows append to it.
                    if (lines.ContainsKey(docEntry) == false)
                    {
                        lines.Add(docEntry, new List<ValidationConfigLine>());
                    }

                    lines[docEntry].Add(advancedConditionLine);
                }
            }
            finally
            {
                // Records are closed in finally, so the result set is released even when reading a
                // row throws.
                records.Close();
            }

            // Advanced configurations with no line rows keep the empty list created while the
            // headers were loaded, so their evaluation always returns an empty function name.
            foreach (var config in configs.Where(config => lines.ContainsKey(config.DocEntry)))
            {
                config.SqlCondition.ConditionResults = lines[config.DocEntry];
            }
        }

        private static void GetHeadersFromDatabase(ValidationConfigCollection configs)
        {
            // Plain column names; every use prefixes them with "U_", and the table is queried as
            // [@name].
            var configTable = "BOY_40_CONFIG";
            var triggerFormTypeColumn = "BOY_FORM";
            var triggerItemUidColumn = "BOY_ITM";
            var triggerColumnUidColumn = "BOY_COL";
            var triggerRowNumberColumn = "BOY_ROW";
            var triggerMenuAbsoluteId = "BOY_MENU";
            var triggerFormModeColumn = "BOY_MODE";
            var triggerEventTypeColumn = "BOY_EVT";
            var triggerBeforeActionColumn = "BOY_BEA";
            var triggerActionSuccessColumn = "BOY_ACS";
            var triggerItemChangedColumn = "BOY_ITC";
            var triggerInnerEventColumn = "BOY_INE";
            var triggerBubbleEventColumn = "BOY_BBE";
            var triggerCharPressedColumn = "BOY_CHP";
            var triggerModifierKeyColumn = "BOY_MODI";

            var activeColumn = "BOY_AKT";
            var nameColumn = "BOY_NAME";
            var sortColumn = "BOY_SORT";

            var conditionTypeColumn = "BOY_TYPE";
            var usersColumn = "BOY_USR";
            var userSettingsColumn = "BOY_USRS";
            var commentsColumn = "BOY_COMM";
            var categoryColumn = "BOY_CATE";

            var simpleConditionItemUidColumn = "BOY_SITM";
            var simpleConditionColumnUidColumn = "BOY_SCOL";
            var simpleConditionComparerColumn = "BOY_SCOM";
            var simpleConditionValueColumn = "BOY_SVAL";
            var simpleConditionValueTypeColumn = "BOY_STYP";
            var simpleConditionUniversalFunctionColumn = "BOY_SUF";

            var advancedConditionSqlColumn = "BOY_ASQL";

            var noConditionUniversalFunctionColumn = "BOY_NUP";

            var preEventLoopColumn = "BOY_PREEVTLOOP";

            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("DocEntry, ");
            sb.AppendFormat("U_{0}, ", activeColumn);
            sb.AppendFormat("U_{0}, ", nameColumn);
            sb.AppendFormat("U_{0}, ", triggerFormTypeColumn);
            sb.AppendFormat("U_{0}, ", triggerEventTypeColumn);
            sb.AppendFormat("U_{0}, ", triggerBeforeActionColumn);
            sb.AppendFormat("U_{0}, ", triggerActionSuccessColumn);
            sb.AppendFormat("U_{0}, ", triggerItemChangedColumn);
            sb.AppendFormat("U_{0}, ", triggerInnerEventColumn);
            sb.AppendFormat("U_{0}, ", triggerBubbleEventColumn);

            sb.AppendFormat("U_{0}, ", triggerItemUidColumn);
            sb.AppendFormat("U_{0}, ", triggerColumnUidColumn);
            sb.AppendFormat("U_{0}, ", triggerRowNumberColumn);

            sb.AppendFormat("U_{0}, ", triggerFormModeColumn);
            sb.AppendFormat("U_{0}, ", triggerCharPressedColumn);
            sb.AppendFormat("U_{0}, ", triggerModifierKeyColumn);

            sb.AppendFormat("U_{0}, ", conditionTypeColumn);
            sb.AppendFormat("U_{0}, ", sortColumn);
            sb.AppendFormat("U_{0}, ", commentsColumn);

            sb.AppendFormat("U_{0}, ", noConditionUniversalFunctionColumn);

            sb.AppendFormat("U_{0}, ", simpleConditionItemUidColumn);
            sb.AppendFormat("U_{0}, ", simpleConditionColumnUidColumn);
            sb.AppendFormat("U_{0}, ", simpleConditionComparerColumn);
            sb.AppendFormat("U_{0}, ", simpleConditionValueColumn);
            sb.AppendFormat("U_{0}, ", simpleConditionValueTypeColumn);
            sb.AppendFormat("U_{0}, ", simpleConditionUniversalFunctionColumn);

            sb.AppendFormat("U_{0}, ", advancedConditionSqlColumn);

            sb.AppendFormat("U_{0}, ", usersColumn);
            sb.AppendFormat("U_{0}, ", triggerMenuAbsoluteId);
            sb.AppendFormat("U_{0}, ", categoryColumn);
            sb.AppendFormat("U_{0}, ", preEventLoopColumn);
            sb.AppendFormat("U_{0} ", userSettingsColumn);

            sb.AppendFormat("FROM [@{0}] ", configTable);
            // Sorting by the sort column makes the collection order, and so the evaluation order
            // of matching configurations, follow that column.
            sb.AppendFormat("ORDER BY U_{0} ", sortColumn);

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
            try
            {
                foreach (var row in records.Rows)
                {
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    var name = row.GetValueAsString(string.Format("U_{0}", nameColumn));
                    var sort = row.GetValueAsInteger(string.Format("U_{0}", sortColumn));
                    var users = row.GetValueAsString(string.Format("U_{0}", usersColumn));
                    // Integer columns are cast directly to enums; C# accepts numbers that no
                    // member defines, so unexpected values pass through unchecked here.
                    var userSetting = ((UserSetting)row.GetValueAsInteger(string.Format("U_{0}", userSettingsColumn)));
                    var comments = row.GetValueAsString(string.Format("U_{0}", commentsColumn));
                    var category = row.GetValueAsString(string.Format("U_{0}", categoryColumn));
                    // Only the exact value "Y" marks a configuration active; "y", "N" or empty
                    // count as inactive.
                    var isActive = row.GetValueAsString(string.Format("U_{0}", activeColumn)) == "Y";
                    var conditionType =
                        ((ValidationConditionType)(row.GetValueAsInteger(string.Format("U_{0}", conditionTypeColumn))));

                    var configTrigger = new ValidationConfigTrigger(
                        row.GetValueAsString(string.Format("U_{0}", triggerFormTypeColumn)),
                        row.GetValueAsString(string.Format("U_{0}", triggerItemUidColumn)),
                        row.GetValueAsString(string.Format("U_{0}", triggerColumnUidColumn)),
                        row.GetValueAsInteger(string.Format("U_{0}", triggerRowNumberColumn)),
                        row.GetValueAsString(string.Format("U_{0}", triggerMenuAbsoluteId)),
                        (ValidationFormMode)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerFormModeColumn)),
                        (SAPbouiCOM.BoEventTypes)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerEventTypeColumn)),
                        (Validation3State)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerBeforeActionColumn)),
                        (Validation3State)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerActionSuccessColumn)),
                        (Validation3State)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerItemChangedColumn)),
                        (Validation3State)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerInnerEventColumn)),
                        (Validation3State)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerBubbleEventColumn)),
                        row.GetValueAsInteger(string.Format("U_{0}", triggerCharPressedColumn)),
                        (SAPbouiCOM.BoModifiersEnum)
                        row.GetValueAsInteger(string.Format("U_{0}", triggerModifierKeyColumn)),
                        row.GetValueAsBoolean(string.Format("U_{0}", preEventLoopColumn)));

                    // The two condition kinds that do not apply keep these empty instances, so
                    // every ValidationConfig is built with all three condition objects.
                    ValidationConfigNoCondition noCondition = ValidationConfigNoCondition.CreateEmptyInstance();
                    ValidationConfigSimpleCondition simpleCondition = ValidationConfigSimpleCondition.GetEmptyInstance();
                    ValidationConfigSqlCondition sqlCondition = ValidationConfigSqlCondition.CreateEmptyInstance();

                    switch (conditionType)
                    {
                        case ValidationConditionType.Simple:
                            simpleCondition = new ValidationConfigSimpleCondition(
                                row.GetValueAsString(string.Format("U_{0}", simpleConditionItemUidColumn)),
                                row.GetValueAsString(string.Format("U_{0}", simpleConditionColumnUidColumn)),
                                (ValidationComparer)
                                row.GetValueAsInteger(string.Format("U_{0}", simpleConditionComparerColumn)),
                                row.GetValueAsString(string.Format("U_{0}", simpleConditionValueColumn)),
                                (DynamicItemDataFormatType)
                                row.GetValueAsInteger(string.Format("U_{0}", simpleConditionValueTypeColumn)),
                                row.GetValueAsString(string.Format("U_{0}", simpleConditionUniversalFunctionColumn)));
                            break;

                        case ValidationConditionType.Advanced:
                            // Starts with an empty line list; GetLinesFromDatabase replaces it
                            // when lines exist for this DocEntry.
                            sqlCondition = new ValidationConfigSqlCondition(
                                    row.GetValueAsString(string.Format("U_{0}", advancedConditionSqlColumn)),
                                    new List<ValidationConfigLine>());
                            break;

                        case ValidationConditionType.NoCondition:
                            noCondition = new ValidationConfigNoCondition(row.GetValueAsString(string.Format("U_{0}", noConditionUniversalFunctionColumn)));
                            break;

                        default:
                            // An unknown condition type aborts the whole load. The finally block
                            // still closes the records, and the cache keeps its previous value.
                            throw new ArgumentOutOfRangeException();
                    }

                    configs.Add(new ValidationConfig(docEntry, name, sort, users, userSetting, configTrigger, conditionType, noCondition, simpleCondition, sqlCondition, comments, isActive, category));
                }
            }
            finally
            {
                records.Close();
            }
        }

        private static string GetDocEntriesThatNeedLines(IEnumerable<ValidationConfig> configs)
        {
            // Concatenates the DocEntry of each Advanced configuration followed by a comma. For
            // example, DocEntries 3 and 7 give "3,7,", which is trimmed to "3,7" below.
            var dicLinesToAdd = configs.Where(configuration => configuration.ConditionType == ValidationConditionType.Advanced).Aggregate(string.Empty, (current, configuration) => current + string.Format("{0},", configuration.DocEntry));

            // Removes the trailing comma so the list is valid inside IN (...). With no advanced
            // configurations the string is empty and stays empty.
            if (dicLinesToAdd.EndsWith(","))
            {
                dicLinesToAdd = dicLinesToAdd.Remove(dicLinesToAdd.Length - 1);
            }
            return dicLinesToAdd;
        }
    }
}
