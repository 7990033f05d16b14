/*
 * Keeps the user data sources behind numeric-field choose-from-list UDF lines in step with their
 * proxy edit texts. After five specific menu actions and after a successful data load, each active
 * line of that kind refreshes its user data source from its proxy; for sales and purchase
 * documents the stored DocEntry is turned into a document number. After a successful add or
 * delete, those user data sources are emptied instead. The configuration is looked up by form type
 * and current user on every call.
 */
using System;
using System.Linq;
using ItemPlacementTool.Control;
using ItemPlacementTool.Function.Interface;
using ItemPlacementTool.Model;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace ItemPlacementTool.Function
{
    public class PlacedItemsEventMenuAndFormData : IFunctionEventMenu, IFunctionFormDataEvent
    {
        private static readonly Lazy<PlacedItemsEventMenuAndFormData> Lazy =
            new Lazy<PlacedItemsEventMenuAndFormData>(() => new PlacedItemsEventMenuAndFormData());

        public static PlacedItemsEventMenuAndFormData Instance
        {
            get { return Lazy.Value; }
        }

        private PlacedItemsEventMenuAndFormData()
        {
        }

        /// <summary>
        /// Runs only after the action, once the menu has already changed the form, and only for the
        /// five listed menu IDs; this path takes the form type from the form itself rather than
        /// from the event.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Controlleren of gevraagd wordt om toe te voegen of bij te werken
            if (!pVal.BeforeAction)
            {
                var menuId = pVal.MenuUID;
                if (menuId == "1282" || menuId == "1281" || menuId == "1284" || menuId == "1286" || menuId == "5907")
                {
                    this.CheckForUserDataSourceValue(eventForm.TypeEx, eventForm);
                }
            }
        }


        /// <summary>
        /// A data event is handled only when it succeeded. A load refreshes the user data sources
        /// from the proxies, while an add and a delete both clear them through the flag.
        /// </summary>
        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Controleren of het form belade wordt (Nodig voor het bijwerken en weergeven)
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                this.CheckForUserDataSourceValue(pVal.FormTypeEx, eventForm);
            }
            // Controleren of het formulier toegevoegd wordt (Nodig voor het toevoegen proxy veld)
            else if (pVal.IsDataAdd() && pVal.ActionSuccess)
            {
                this.CheckForUserDataSourceValue(pVal.FormTypeEx, eventForm, true);
            }
            else if (pVal.IsDataDelete() && pVal.ActionSuccess)
            {
                this.CheckForUserDataSourceValue(pVal.FormTypeEx, eventForm, true);
            }
        }

        /// <summary>
        /// isDataAddOrDataDelete chooses clearing over copying. Only active UDF lines in the
        /// numeric-field mode are touched, and their user data source and proxy edit text are
        /// looked up on the form by UIDs derived from the line's ItemUid.
        /// </summary>
        private void CheckForUserDataSourceValue(string formType, B1Form eventForm,
                                                 bool isDataAddOrDataDelete = false)
        {
            //Controleer voor het formtype of deze in een configuratie gebruikt wordt
            var iptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType,
                                                                                                            UserInformation.CurrentUser.Username);

            // Als de configuratie gevonden werd en deze heeft een UDF invullen
            if (iptConfiguration != null)
            {
                if (iptConfiguration.UdfLines.Count > 0)
                {
                    var udfLineHandleController = new UdfLineHandleController();
                    foreach (var udfLine in iptConfiguration.UdfLines.Where(x => x.Active))
                    {
                        if (udfLineHandleController.HandleUdfLineChooseFromListAs(udfLine) ==
                            ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                        {
                            var userDataSourceUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                                  SecondaryItemUidType.UserDataSource);
                            var proxyUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                         SecondaryItemUidType.Proxy);

                            var userDatasource = eventForm.UserDatasources[userDataSourceUid];
                            if (isDataAddOrDataDelete)
                            {
                                userDatasource.ValueAsString = string.Empty;
                            }
                            else
                            {
                                //Controleren op verkoop documenten
                                if (ObjectType.IsSalesOrPurchaseDocument(udfLine.ChooseFromListObjectType))
                                {
                                    //Verkooporder is een speciaal documententype, deze heeft ook nog wel eens andere waarden maar laten we eerst kijken naar het DocEntry
                                    var valueFromEditText = eventForm.EditTexts[proxyUid].ValueAsString;
                                    // A blank proxy clears the user data source instead of asking
                                    // for a document number.
                                    if (!string.IsNullOrWhiteSpace(valueFromEditText))
                                    {
                                        var editText = eventForm.EditTexts[udfLine.ItemUid];
                                        // The document type comes from the choose-from-list
                                        // attached to the UDF item, not from the line. Its
                                        // ObjectType string must parse as an integer, otherwise
                                        // Convert.ToInt32 throws FormatException.
                                        string objectTypeKey =
                                            eventForm.ChooseFromLists[editText.ChooseFromListUid].ObjectType;
                                        // The choose-from-list handler stored the chosen
                                        // document's DocEntry in the proxy; here that DocEntry and
                                        // the document type are turned into the document number,
                                        // which is stored as an integer.
                                        userDatasource.ValueAsInteger = SBO.DI.B1BusinessObjects.Documents.GetDocNumberFromDocEntry(
                                            (BoObjectTypes)Convert.ToInt32(objectTypeKey), valueFromEditText);
                                    }
                                    else
                                    {
                                        userDatasource.ValueAsString = string.Empty;
                                    }
                                }
                                else
                                {
                                    // For other object types the proxy text is copied over
                                    // unchanged.
                                    userDatasource.ValueAsString = eventForm.EditTexts[proxyUid].ValueAsString;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
