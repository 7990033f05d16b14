/*
 * Adds and removes the right-click menu entry for making a field or column mandatory on the fly.
 * On the before-action right-click it stores the clicked item, and the column for a matrix or
 * grid, in the public static fields and adds the menu item; on the after-action event it clears
 * them and removes the menu item. Forms in the listed set and form types starting with "-" never
 * get the entry, and it is offered only when the superuser check returns true.
 */
using SBO.UI;
using SBO.UI.Events;
using MandatoryFields.LRF;
using SBO.QuariFen;
using Shared.Control;
using MandatoryFields.Model;
using SBO.Enviroment;

namespace MandatoryFields.Control
{
    public static class RightClickOnTheFlyController
    {
        /// <summary>
        /// Hold the item and column of the current right-click between the before and after events,
        /// and are cleared again on the after event.
        /// </summary>
        public static string MakeMandatoryOntheFlyItemUid = string.Empty;
        public static string MakeMandatoryOntheFlyColUid = string.Empty;

        public static void ShowMakeMandatoryOnTheFlyOption(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData)
        {
            switch (eventForm.TypeEx)
            {
                case "169":   //Chart of accounts
                case "40005": //Connectivity Setup
                case "198":   //Account Balances
                case "820":   //Manual Budget
                case "60500": //Security
                case "60551": //Security groups
                case "60550": //Users
                case "BOY_63_01": //Fixed Fields
                case "BOY_63_02": //Position field
                case "0": //Browser
                    break;
                    
                default:

                    // Nothing is offered when the click was not on an item.
                    if (!eventForm.TypeEx.StartsWith("-") && pVal.ItemUid != string.Empty)
                    {
                        var parent = Shared.Control.RightClickController.GetRightClickMenuItemParent();
                        // The menu icon is loaded from the add-on's resource folder.
                        var imageUrl = string.Format("{0}\\make_mandatory.bmp", addonData.GetAddonResourceFolder());

                        // Item types other than those listed get no entry.
                        switch (eventForm.Items[pVal.ItemUid].Type)
                        {
                            case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                            case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                            case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                                // Edit, combo box and extended edit items get the field option,
                                // and only the item UID is stored.
                                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                                {
                                    if (pVal.BeforeAction)
                                    {
                                        MakeMandatoryOntheFlyItemUid = pVal.ItemUid;
                                        parent.AddMenuItem("BOY_MANDATORY_ADD", Translation.MakeThisFieldMandatory, imageUrl);
                                    }
                                    else
                                    {
                                        // After the menu event the stored UID is cleared and the
                                        // entry is removed again.
                                        MakeMandatoryOntheFlyItemUid = string.Empty;
                                        B1MenuItem.RemoveMenuItem("BOY_MANDATORY_ADD");
                                    }
                                }

                                break;
                            case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                            case SAPbouiCOM.BoFormItemTypes.it_GRID:
                                // Matrix and grid items need a clicked column, since the option
                                // here makes a column mandatory rather than the whole item.
                                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() && !string.IsNullOrEmpty(pVal.ColUid))
                                {
                                    if (pVal.BeforeAction)
                                    {
                                        MakeMandatoryOntheFlyItemUid = pVal.ItemUid;
                                        MakeMandatoryOntheFlyColUid = pVal.ColUid;
                                        parent.AddMenuItem("BOY_MANDATORY_ADD", Translation.MakeThisColumnMandatory, imageUrl);
                                    }
                                    else
                                    {
                                        MakeMandatoryOntheFlyItemUid = string.Empty;
                                        MakeMandatoryOntheFlyColUid = string.Empty;
                                        B1MenuItem.RemoveMenuItem("BOY_MANDATORY_ADD");
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
                     
        }
    }
}
