/*
 * Replaces a form instance that the add-on treats as dead, driven by an item event raised on it.
 * ReloadDeadFormInstance first looks for a DeadFormAction registered for the form type. Otherwise
 * it resolves the menu, object type and key for that type and hands them to
 * CloseDeadFormAndReload, which chooses between reopening the record with OpenForm and activating
 * the menu. Every reopen on that fallback path goes through CloseAndInvoke, which closes the old
 * form before acting, and unsupported form types only get a status-bar error.
 */
using System;
using System.Linq;
using SBO.QuariFen.Model;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;


namespace SBO.QuariFen
{
    internal static class DeadFormHelper
    {
        internal static void ReloadDeadFormInstance(B1ItemEvent pVal, B1Form eventForm)
        {
            string formType = pVal.FormTypeEx;
            DeadFormAction action = ModuleFormAdapterExFormController.DeadFormActions.FirstOrDefault(x => x.FormType == formType);

            // A registered action takes precedence; it runs before the form is closed, and a
            // failing Close is only written to the console.
            if (action?.ActionOnReload != null)
            {
                action.ActionOnReload(eventForm);
                try
                {
                    eventForm.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            else
            {
                string menuUid = Mainmenu.GetFromFormType(formType);
                string objectType = ObjectType.GetFromFormType(formType);
                string primaryKeyUid = FormItems.GetPrimaryKeyItemUidFromFormType(formType);

                // Reopening by record needs the menu, object type and primary key item all
                // resolved for the form type; the key value is read from that item's edit text.
                if (new[] { menuUid, objectType, primaryKeyUid }.All(x => !string.IsNullOrWhiteSpace(x)))
                {
                    CloseDeadFormAndReload(eventForm, objectType, menuUid, eventForm.EditTexts[primaryKeyUid].ValueAsString);
                    return;
                }

                // Sales and purchase documents use DocEntry from the data source of the form
                // type's table; if objectType is empty here, CloseDeadFormAndReload falls back to
                // the menu.
                if (pVal.IsFormTypeSalesDocument || pVal.IsFormTypePurchaseDocument)
                {
                    string tableName = SBO.ID.Table.GetFromFormType(formType);
                    int docEntry = eventForm.DBDatasources[tableName].GetValueAsInteger("DocEntry");
                    CloseDeadFormAndReload(eventForm, objectType, menuUid, docEntry.ToString());
                    return;    
                }

                // The last resort reopens the form type through its menu without selecting any
                // record.
                if (!string.IsNullOrWhiteSpace(menuUid))
                {
                    CloseDeadFormAndReload(eventForm, null, menuUid, null);
                    return;
                }

                ShowCouldNotRealodDeadFormMessage();                
            }

        }

        private static void ShowCouldNotRealodDeadFormMessage()
        {
            Notification.StatusbarError("This system form is not supported in the form instance reload system. Please implement in SBO.QuariFen.Addon.ReloadDeadFormInstance method");
        }


        private static void CloseDeadFormAndReload(B1Form eventForm, string objectType, string menuUid, string primaryKey)
        {

            // A missing key or object type leaves the menu as the only way to reopen the form.
            if (string.IsNullOrWhiteSpace(primaryKey) || string.IsNullOrWhiteSpace(objectType))
            {
                CloseAndInvoke(eventForm, () => B1MenuItem.ActivateMenuItem(menuUid));
                return;
            }

            SAPbouiCOM.BoFormMode formMode = eventForm.Mode;

            // Add and find mode reopen through the menu rather than by key, so the data on the old
            // form is not reloaded; without a menu UID, the error message is shown instead.
            if (formMode == SAPbouiCOM.BoFormMode.fm_ADD_MODE || formMode == SAPbouiCOM.BoFormMode.fm_FIND_MODE)
            {
                if (!string.IsNullOrWhiteSpace(menuUid))
                {
                    CloseAndInvoke(eventForm, () => B1MenuItem.ActivateMenuItem(menuUid));
                }
                else
                {
                    ShowCouldNotRealodDeadFormMessage();
                }

            }
            else
            {
                CloseAndInvoke(eventForm, () => Connection.SboApplication.OpenForm(objectType, primaryKey));
            }
        }

        /// <summary>
        /// Closes first, so the old instance is gone before the action opens its replacement; if
        /// Close throws, the action does not run.
        /// </summary>
        private static void CloseAndInvoke(B1Form eventForm, Action action)
        {
            eventForm.Close();
            action();
        }



    }
}
