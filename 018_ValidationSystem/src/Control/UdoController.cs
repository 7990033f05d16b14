/*
 * Persists a ValidationConfig as a record of the configuration user-defined object, and deletes
 * such records by DocEntry. AddUdoObject copies the settings into the header's "U_"-prefixed
 * fields and appends one child line per SQL condition result. It shows a message box for each
 * referenced category or universal function that does not exist, then adds the document anyway.
 * RemoveUdo loads and removes each requested entry that exists.
 */
using System;
using System.Collections.Generic;
using SBO.DI;
using SBO.UI;
using ValidationSystem.Model;
using UniversalFunctions.Control;

namespace ValidationSystem.Control
{
    public static class UdoController
    {
        /// <summary>
        /// Enum and three-state settings are stored as their integer values through
        /// Convert.ToInt32; for example Validation3State.False is written as 2 and
        /// ValidationFormMode.OkAndUpdate as 7.
        /// </summary>
        public static void AddUdoObject(ValidationConfig validationConfig)
        {
            var udoDocument = new B1UserObjectDocument(Udo.Configuration);
            udoDocument["U_" + Tables.Configuration.Fields.ActionSuccess].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.ActionSuccess);
            // Active is written as a "Y"/"N" string, while PreventEventLoop further down uses
            // ValueAsBoolean; a reader of these fields must follow the same encodings.
            udoDocument["U_" + Tables.Configuration.Fields.Active].ValueAsString = validationConfig.Active ? "Y" : "N";
            udoDocument["U_" + Tables.Configuration.Fields.ConditionAdvancedSql].ValueAsString = validationConfig.SqlCondition.Sql;
            udoDocument["U_" + Tables.Configuration.Fields.BeforeAction].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.BeforeAction);
            // CharPressed 0 (any key) leaves the field unwritten instead of storing 0; RowIndex
            // below is handled the same way.
            if (validationConfig.Trigger.CharPressed != 0)
            {
                udoDocument["U_" + Tables.Configuration.Fields.CharPressed].ValueAsInteger = validationConfig.Trigger.CharPressed;
            }
            udoDocument["U_" + Tables.Configuration.Fields.CharPressedModifier].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.CharPressedModifiers);
            udoDocument["U_" + Tables.Configuration.Fields.ColumnUid].ValueAsString = validationConfig.Trigger.ColumnUid;
            udoDocument["U_" + Tables.Configuration.Fields.Comments].ValueAsString = validationConfig.Comments;
            udoDocument["U_" + Tables.Configuration.Fields.ConditionType].ValueAsInteger = Convert.ToInt32(validationConfig.ConditionType);
            udoDocument["U_" + Tables.Configuration.Fields.EventType].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.EventType);
            udoDocument["U_" + Tables.Configuration.Fields.FormMode].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.FormMode);
            udoDocument["U_" + Tables.Configuration.Fields.FormType].ValueAsString = validationConfig.Trigger.FormType;
            udoDocument["U_" + Tables.Configuration.Fields.InnerEvent].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.InnerEvent);
            udoDocument["U_" + Tables.Configuration.Fields.ItemChanged].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.ItemChanged);
            udoDocument["U_" + Tables.Configuration.Fields.BubbleEvent].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.BubbleEvent);
            udoDocument["U_" + Tables.Configuration.Fields.ItemUid].ValueAsString = validationConfig.Trigger.ItemUid;
            udoDocument["U_" + Tables.Configuration.Fields.MenuUid].ValueAsString = validationConfig.Trigger.MenuUid;
            udoDocument["U_" + Tables.Configuration.Fields.PreventEventLoop].ValueAsBoolean = validationConfig.Trigger.PreventEventLooping;
            udoDocument["U_" + Tables.Configuration.Fields.Name].ValueAsString = validationConfig.Name;
            udoDocument["U_" + Tables.Configuration.Fields.ConditionNonUniversalFunction].ValueAsString = validationConfig.NoCondition.UniversalFunction;
            if (validationConfig.Trigger.RowIndex != 0)
            {
                udoDocument["U_" + Tables.Configuration.Fields.RowIndex].ValueAsInteger = validationConfig.Trigger.RowIndex;
            }
            udoDocument["U_" + Tables.Configuration.Fields.ConditionSimpleColumnUid].ValueAsString = validationConfig.SimpleCondition.ColumnUid;
            udoDocument["U_" + Tables.Configuration.Fields.ConditionSimpleComparer].ValueAsInteger = Convert.ToInt32(validationConfig.SimpleCondition.ConditionComparer);
            udoDocument["U_" + Tables.Configuration.Fields.ConditionSimpleItemUid].ValueAsString = validationConfig.SimpleCondition.ItemUid;
            udoDocument["U_" + Tables.Configuration.Fields.ConditionSimpleValue].ValueAsString = validationConfig.SimpleCondition.Value;
            udoDocument["U_" + Tables.Configuration.Fields.ConditionSimpleValueType].ValueAsInteger = Convert.ToInt32(validationConfig.SimpleCondition.ValueType);
            udoDocument["U_" + Tables.Configuration.Fields.ConditionSimpleUniversalFunction].ValueAsString = validationConfig.SimpleCondition.UniversalFunction;
            udoDocument["U_" + Tables.Configuration.Fields.Sort].ValueAsInteger = validationConfig.Sort;
            // Unlike the other enums, UserSetting is stored as the string form of its integer, for
            // example "1", not through ValueAsInteger.
            udoDocument["U_" + Tables.Configuration.Fields.UserSettings].ValueAsString = Convert.ToInt32(validationConfig.UserSetting).ToString();
            udoDocument["U_" + Tables.Configuration.Fields.Users].ValueAsString = validationConfig.Users;
            udoDocument["U_" + Tables.Configuration.Fields.Category].ValueAsString = validationConfig.Category;
            //Does category exists?
            if (!string.IsNullOrEmpty(validationConfig.Category))
            {
                if (!Shared.Control.ConfigurationCategoriesController.DoesCategoryWithCodeExist(validationConfig.Category))
                {
                    Notification.MessageBox(string.Format(LRF.Translation.CategoryWithCodeDoesNotExistInThisDatabase, validationConfig.Category));
                }
            }

            //Does UF exists, ConditionNonUniversalFunction?
            if(!string.IsNullOrEmpty(validationConfig.NoCondition.UniversalFunction))
            {
                if (!UniversalFunctionController.ExistUniversalFunction(validationConfig.NoCondition.UniversalFunction))
                {
                    Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, validationConfig.NoCondition.UniversalFunction));
                }
            }
            //Does UF exists, ConditionSimpleUniversalFunction?
            if (!string.IsNullOrEmpty(validationConfig.SimpleCondition.UniversalFunction))
            {
                if (!UniversalFunctionController.ExistUniversalFunction(validationConfig.SimpleCondition.UniversalFunction))
                {
                    Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, validationConfig.SimpleCondition.UniversalFunction));
                }
            }

            //Lines
            var lines = udoDocument.Childs[Tables.ConfigurationLines.Uid];
            // Each SQL condition result becomes one child line holding the result value and the
            // name of its universal function.
            foreach (ValidationConfigLine validationConfigLine in validationConfig.SqlCondition.ConditionResults)
            {
                B1UserObjectLine newLine = lines.Lines.Add();
                newLine["U_" + Tables.ConfigurationLines.Fields.ConditionResult].ValueAsString = validationConfigLine.ConditionResult;
                newLine["U_" + Tables.ConfigurationLines.Fields.UniversalFunction].ValueAsString = validationConfigLine.UniversalFunction;

                //Does UF exists, ConditionResults?
                if (!string.IsNullOrEmpty(validationConfigLine.UniversalFunction))
                {
                    if (!UniversalFunctionController.ExistUniversalFunction(validationConfigLine.UniversalFunction))
                    {
                        Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, validationConfigLine.UniversalFunction));
                    }
                }
            }
            // With no condition results, one blank child line is still added, so the saved record
            // always has at least one line.
            if (validationConfig.SqlCondition.ConditionResults.Count == 0)
            {
                udoDocument.Childs[Tables.ConfigurationLines.Uid].Lines.Add();
            }

            // Add runs last, after all header fields and child lines are set.
            udoDocument.Add();
        }

        /// <summary>
        /// One document object is reused for every entry. Entries that do not exist are skipped
        /// silently, and an empty sequence does nothing. GetByKey must load a record before Remove
        /// deletes it.
        /// </summary>
        public static void RemoveUdo(IEnumerable<int> docEntriesToRemove)
        {
            var udoDocument = new B1UserObjectDocument(Udo.Configuration);
            foreach (int currentDocEntry in docEntriesToRemove)
            {
                if (udoDocument.ExistRecord(currentDocEntry))
                {
                    udoDocument.GetByKey(currentDocEntry);
                    udoDocument.Remove();
                }
            }
        }
    }
}
