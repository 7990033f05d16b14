/*
 * Runs menu commands from macro arguments and keeps the macro's form tracking in step with
 * whatever form the menu leaves active. ActivateCommand resolves SQL values and dynamic keywords,
 * maps an '@' argument to a menu uid through a user-table or default-form lookup, and activates
 * it. It then shifts the tracked forms when the active form has changed. ActivateRightClickCommand
 * either right-clicks an item or activates a menu uid, registering a temporary menu entry when
 * direct activation fails.
 */
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ActivateController
    {
        public static void ActivateCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            var activationArgument = arguments.Trim();
            if (!string.IsNullOrEmpty(activationArgument))
            {
                // Only arguments holding a '$' or starting with "SQL:" (in any case) are resolved:
                // SQL values first, then dynamic keywords, both against the event's SourceRow.
                if (activationArgument.Contains("$") || activationArgument.ToUpperInvariant().StartsWith("SQL:"))
                {
                    activationArgument = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.SourceRow, activationArgument, activationArguments);
                    activationArgument = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.SourceRow, activationArguments.CurrentForm, activationArgument, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);
                }

                if (activationArgument.StartsWith("@"))
                {
                    // Replace strips every '@', not only the leading one. The user-table lookup is
                    // tried before the default-form lookup, and the command fails only when both
                    // return null.
                    var menu = B1MenuItem.GetMenuUidFromUserdefinedTable(activationArgument.Replace("@", string.Empty));
                    if (menu == null)
                    {
                        menu = B1MenuItem.GetMenuUidFromDefaultForm(activationArgument.Replace("@", string.Empty));
                        if (menu == null)
                            throw new System.Exception("Could not find a user-table or default form with id: " + activationArgument);
                    }
                    B1MenuItem.ActivateMenuItem(menu);
                }
                else
                {
                    B1MenuItem.ActivateMenuItem(activationArgument);
                }
            }

            // Form tracking also runs when the argument was empty, so an empty ACTIVATE still
            // picks up the active form.
            var form = B1Form.ActiveForm;
            if (form.TypeEx == "-9875") //Print Layout form
            {
                form.Close();
                form = B1Form.ActiveForm;
            }

            // If the same form is still active, nothing changes. Otherwise the old PreviousForm
            // goes onto FormStack (only if set), CurrentForm becomes PreviousForm, and the active
            // form becomes CurrentForm.
            if (form.UniqueID != activationArguments.CurrentForm.UniqueID)
            {
                if (activationArguments.PreviousForm != null)
                    activationArguments.FormStack.Push(activationArguments.PreviousForm);

                activationArguments.PreviousForm = activationArguments.CurrentForm;
                activationArguments.CurrentForm = form;
            }
        }

        public static void ActivateRightClickCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            var menuItemToActivate = arguments.Trim();
            // An empty argument right-clicks the form's active item, falling back to the first
            // entry of the Items collection when no item is active.
            if (string.IsNullOrEmpty(menuItemToActivate))
            {
                var uid = activationsArguments.CurrentForm.ActiveItem;
                if (string.IsNullOrEmpty(uid))
                    uid = activationsArguments.CurrentForm.Items[0].UniqueID;
                activationsArguments.CurrentForm.Items[uid].InnerItem.Click(SAPbouiCOM.BoCellClickType.ct_RightClick);
            }
            else
            {
                try
                {
                    B1MenuItem.GetMenuItem(menuItemToActivate).Activate();
                }
                catch
                {
                    // A temporary entry with the same uid is added under the View top menu and
                    // activated. dummyAdded makes the finally block remove only an entry this code
                    // actually added.
                    var dummyAdded = false;
                    try
                    {
                        B1MenuItem.TopmenuSections.View.AddMenuItem(menuItemToActivate, "B1UP: ActivateRightClickDummyMenuItem");
                        dummyAdded = true;
                        B1MenuItem.GetMenuItem(menuItemToActivate).Activate();
                    }
                    catch (System.Exception ex)
                    {
                        // Failures on this path go to the status bar and are not rethrown, so the
                        // macro continues.
                        Notification.StatusbarError("Error activating right-click menuitem (Please note that not all add-on right-clicks are not supported as it depend on implementation and context): " + ex.Message);
                    }
                    finally
                    {
                        if (dummyAdded)
                            B1MenuItem.RemoveMenuItem(menuItemToActivate);
                    }
                }
            }
        }
    }
}
