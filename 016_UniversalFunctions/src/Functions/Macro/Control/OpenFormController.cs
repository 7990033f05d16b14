/*
 * Opens a business-object form or a user-table form from a macro argument shaped as
 * "objectType|entry". Either part may contain SQL or dynamic keywords, which are resolved against
 * the current form and source row through UniversalFunctionController and DynamicItemData. An
 * object type starting with "@" activates the menu of a user table or default form. A numeric type
 * opens a system object, and any other type must be a Code in OUDO to open as a user-defined
 * object. A failure to open is reported on the status bar only when the active form did not
 * change.
 */
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;

// ReSharper disable once CheckNamespace
namespace UniversalFunctions.Functions.Macro.Control
{
    public static class OpenFormController
    {
        /// <summary>
        /// Throws when the trimmed argument does not split into exactly two parts, or when a
        /// non-numeric object type is not a registered UDO.
        /// </summary>
        public static void OpenForm(IFunctionActivationArguments activationArguments, string arguments)
        {
            string[] argumentParts = arguments.Trim().Split('|');
            if (argumentParts.Length != 2)
            {
                throw new System.Exception("OpenForm needs 2 arguments objectType and primary key");
            }
            string objectType = argumentParts[0];
            string entry = argumentParts[1];

            if (!string.IsNullOrEmpty(objectType))
            {
                // The object type is resolved only when it looks dynamic, while the entry further
                // down is always resolved.
                if (objectType.Contains("$") || objectType.ToUpperInvariant().StartsWith("SQL:"))
                {
                    objectType = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm,
                        activationArguments.CommonEvent.SourceRow, objectType, activationArguments);
                    objectType = DynamicItemData.ReplaceDynamicKeywordsWithData(
                        activationArguments.CommonEvent.SourceRow, activationArguments.CurrentForm,
                        objectType, DynamicItemDataOutputStyle.sbo_string, activationArguments.CommonEvent.FormDataObjectKey);
                }
                if (objectType.StartsWith("@")) // If it is a user table
                {
                    // Replace removes every "@", so "@MYTAB" looks up MYTAB; the entry part plays
                    // no role on this path because the method returns right after activating the
                    // menu.
                    string menuId = B1MenuItem.GetMenuUidFromUserdefinedTable(objectType.Replace("@", string.Empty));
                    if (menuId == null)
                    {
                        menuId = B1MenuItem.GetMenuUidFromDefaultForm(objectType.Replace("@", string.Empty));
                        if (menuId == null)
                        {
                            throw new System.Exception("Could not find a user-table or default form with id: " + objectType);
                        }
                    }
                    Connection.SboApplication.ActivateMenuItem(menuId);
                    return;
                }
            }

            entry = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.SourceRow, entry,
                activationArguments);
            entry = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.SourceRow, activationArguments.CurrentForm,
                entry, DynamicItemDataOutputStyle.sbo_string, activationArguments.CommonEvent.FormDataObjectKey);
            int testInt;

            // Captured before opening so that a form which opened anyway, even when OpenForm
            // returns null, counts as a changed active form and suppresses the error message.
            string activeFormUniqueID = B1Form.ActiveForm.UniqueID;

            // A numeric type such as "17" opens a system object; an empty type fails this parse
            // and falls through to the UDO check.
            if (int.TryParse(objectType, out testInt))
            {
                var newForm = Connection.SboApplication.OpenForm(objectType, entry);
                if (newForm == null && activeFormUniqueID == B1Form.ActiveForm.UniqueID)
                {
                    Notification.StatusbarError(string.Format("Could not find objectType {0} with entry {1} ", objectType, entry));
                }
            }
            else
            {
                if (IsObjectTypeAUdo(objectType))
                {
                    if (Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_UserDefinedObject, objectType, entry) == null)
                    {
                        if (activeFormUniqueID == B1Form.ActiveForm.UniqueID)
                        {
                            Notification.StatusbarError(string.Format("Could not find objectType {0} with entry {1} ", objectType, entry));
                        }
                    }
                }
                else
                {
                    throw new System.Exception(string.Format("ObjectType: '{0}' is not valid ", objectType));
                }
            }
        }

        /// <summary>
        /// Counts the OUDO rows whose Code equals the type, passing the type as a query parameter;
        /// any count above zero means it is a UDO.
        /// </summary>
        private static bool IsObjectTypeAUdo(string objectType)
        {
            IDataLayerCommand dlc = new DataLayerCommand("SELECT COUNT(*) FROM OUDO WHERE Code = @ObjectType");
            dlc.AddParameter("@ObjectType", objectType);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(dlc) > 0;
        }
    }
}
