/*
 * Drives the extra UDF items that an item placement configuration adds to a form, for the current
 * user. HandleItemEvent sends each event to at most one handler. A successful choose-from-list
 * writes the chosen value into the matching UDF item and, for EditText UDFs, into its proxy. A
 * before-action press on a linked-button item opens the referenced form, a validate clears the
 * proxy when its user data source is blank, and an after-action press on a custom tab changes the
 * pane level. Each handler looks the configuration up by form type and user name on every call and
 * does nothing when none is found.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ItemPlacementTool.Control;
using ItemPlacementTool.Function.Interface;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;

namespace ItemPlacementTool.Function
{
    /// <summary>
    /// The constructor is private, so the single shared instance is reached only through Instance.
    /// </summary>
    public class PlacedEventItemsEventItem : IFunctionEventItem
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the instance once, on the first read of
        /// Instance, even when several threads read it at the same time.
        /// </summary>
        private static readonly Lazy<PlacedEventItemsEventItem> Lazy =
            new Lazy<PlacedEventItemsEventItem>(() => new PlacedEventItemsEventItem());

        public static PlacedEventItemsEventItem Instance
        {
            get { return Lazy.Value; }
        }

        private PlacedEventItemsEventItem()
        {
        }

        /// <summary>
        /// The branches form one else-if chain, so an event reaches at most one check; the first
        /// two compare EventTypeEx and the last two compare EventType. An item press before the
        /// action goes to the linked-button check, while the same press after the action goes to
        /// the custom-tab check.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Checken of Choose from list geklikt wordt
            if (pVal.EventTypeEx == B1EventTypes.et_CHOOSE_FROM_LIST && pVal.ActionSuccess)
            {
                // SelectedObjects is null when nothing was chosen, and in find mode no values are
                // written.
                if (pVal.SelectedObjects != null && !pVal.IsFormModeFind)
                {
                    this.CheckFromChooseFromList(pVal, eventForm);
                }
            }
                // Klik op linked buttons
            else if (pVal.EventTypeEx == B1EventTypes.et_ITEM_PRESSED && pVal.BeforeAction)
            {
                this.CheckFromLinkedButton(pVal, eventForm);
            }
            else if (pVal.EventType == BoEventTypes.et_VALIDATE && pVal.BeforeAction && !pVal.InnerEvent)
            {
                this.CheckValidateUserDateSources(pVal, eventForm);
            }
            else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction)
            {
                this.CheckForCustomTabPressed(pVal, eventForm);
            }
        }

        /// <summary>
        /// Switches the form to the pane level of the custom tab whose ItemUid equals the pressed
        /// item; a press on any other item changes nothing.
        /// </summary>
        private void CheckForCustomTabPressed(B1ItemEvent pVal, B1Form eventForm)
        {
            //Controleer voor het formtype of deze in een configuratie gebruikt wordt
            var formType = pVal.FormTypeEx;
            var iptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType,
                                                                                                            UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd en deze heeft een UDF invullen
            if (iptConfiguration != null)
            {
                if (iptConfiguration.CustomTabs.Count > 0)
                {
                    // ToDictionary throws ArgumentException if two custom tabs share an ItemUid,
                    // so tab item UIDs must be unique within one configuration.
                    var customTabButtonDictionary = iptConfiguration.CustomTabs.ToDictionary(x => x.ItemUid,
                                                                                             y => y);
                    if (customTabButtonDictionary.ContainsKey(pVal.ItemUID))
                    {
                        eventForm.PaneLevel = customTabButtonDictionary[pVal.ItemUID].Panelevel;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before a non-inner validate on a UDF item. When the item's UDF line uses the
        /// numeric-field choose-from-list mode and its user data source holds only blank or
        /// whitespace text, the proxy edit text is emptied as well, so the proxy does not keep an
        /// old value once the user data source is blank.
        /// </summary>
        private void CheckValidateUserDateSources(B1ItemEvent pVal, B1Form eventForm)
        {
            //Controleer voor het formtype of deze in een configuratie gebruikt wordt
            var formType = pVal.FormTypeEx;
            var iptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType,
                                                                                                            UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd en deze heeft een UDF invullen
            if (iptConfiguration != null)
            {
                if (iptConfiguration.UdfLines.Count > 0)
                {
                    var udfLineHandleController = new UdfLineHandleController();
                    // Only the first UDF line with this ItemUid is considered; any later line with
                    // the same ItemUid is ignored.
                    var udfLine = iptConfiguration.UdfLines.FirstOrDefault(x => x.ItemUid == pVal.ItemUID);

                    if (udfLine != null)
                    {
                        if (udfLineHandleController.HandleUdfLineChooseFromListAs(udfLine) ==
                            ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                        {
                            // The user data source and the proxy edit text are secondary items
                            // whose UIDs are derived from the line's ItemUid, so both are looked
                            // up on the form by those derived UIDs.
                            var userDataSourceUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                                  SecondaryItemUidType.
                                                                                                      UserDataSource);
                            var userDatasource = eventForm.UserDatasources[userDataSourceUid];
                            var proxyUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                         SecondaryItemUidType.Proxy);
                            var editText = eventForm.EditTexts[proxyUid];
                            if (string.IsNullOrWhiteSpace(userDatasource.ValueAsString))
                            {
                                editText.ValueAsString = string.Empty;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the form linked to a UDF item when its derived linked-button item is pressed. The
        /// key is read from the proxy edit text or from the UDF item itself. It is then passed
        /// either to the object type held in LinkedButton or, when LinkedButton is "0", to a
        /// user-defined object form of the line's ObjectType. The loop does not stop at the first
        /// match, so every line whose linked-button UID equals the pressed item opens a form.
        /// </summary>
        private void CheckFromLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            //Controleer voor het formtype of deze in een configuratie gebruikt wordt
            var formType = eventForm.TypeEx;
            var iptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType,
                                                                                                            UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd en deze heeft een UDF invullen
            if (iptConfiguration != null)
            {
                if (iptConfiguration.UdfLines.Count > 0)
                {
                    var udfLineHandleController = new UdfLineHandleController();
                    foreach (var udfLine in iptConfiguration.UdfLines)
                    {
                        var linkedButtonUdfUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                               SecondaryItemUidType.LinkedButton);

                        if (pVal.ItemUID == linkedButtonUdfUid)
                        {
                            // An empty LinkedButton means the line has no link, so the press is
                            // ignored.
                            if (!string.IsNullOrEmpty(udfLine.LinkedButton))
                            {
                                var chooseFromListSetting = udfLineHandleController.HandleUdfLineChooseFromListAs(udfLine);
                                string itemUidToLookAt;
                                // In the numeric-field mode, an EditText line that has a
                                // choose-from-list object type keeps its key in the proxy edit
                                // text, so that item is read; every other line reads the UDF item
                                // directly.
                                if (chooseFromListSetting ==
                                    ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                                {
                                    itemUidToLookAt = (!string.IsNullOrEmpty(udfLine.ChooseFromListObjectType) && udfLine.TypeEx == UdfOrCustomLineType.EditText)
                                                               ? UdfItemUidController.GenerateSecondaryItemUid(
                                                                   udfLine.ItemUid,
                                                                   SecondaryItemUidType.Proxy)
                                                               : udfLine.ItemUid;
                                }
                                else
                                {
                                    itemUidToLookAt = udfLine.ItemUid;
                                }

                                // Any LinkedButton value other than "0" is passed to OpenForm as
                                // the type of the form to open.
                                if (udfLine.LinkedButton != "0")
                                {
                                    // Only EditText and Combobox lines open a form; any other line
                                    // type matches neither case, and nothing happens.
                                    switch (udfLine.TypeEx)
                                    {
                                        case UdfOrCustomLineType.EditText:
                                            var edit = eventForm.EditTexts[itemUidToLookAt];
                                            Connection.SboApplication.OpenForm(udfLine.LinkedButton,
                                                                               edit.ValueAsString);
                                            break;
                                        case UdfOrCustomLineType.Combobox:
                                            var combo = eventForm.ComboBoxes[itemUidToLookAt];
                                            Connection.SboApplication.OpenForm(udfLine.LinkedButton,
                                                                               combo.SelectedValue);
                                            break;
                                    }
                                }
                                else
                                {
                                    // With LinkedButton "0", the form is opened as a user-defined
                                    // object using the line's own ObjectType.
                                    var objectType = udfLine.ObjectType;
                                    switch (udfLine.TypeEx)
                                    {
                                        case UdfOrCustomLineType.EditText:
                                            var edit = eventForm.EditTexts[itemUidToLookAt];
                                            Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_UserDefinedObject,
                                                                               objectType,
                                                                               edit.ValueAsString);
                                            break;
                                        case UdfOrCustomLineType.Combobox:
                                            var combo = eventForm.ComboBoxes[itemUidToLookAt];
                                            Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_UserDefinedObject,
                                                                               objectType,
                                                                               combo.SelectedValue);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the value picked in a choose-from-list into every UDF line that has a
        /// choose-from-list object type and whose ItemUid is the event's item, then switches the
        /// form to update mode.
        /// </summary>
        private void CheckFromChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            //Controleer voor het formtype of deze in een configuratie gebruikt wordt
            var formType = eventForm.TypeEx;
            var iptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType,
                                                                                                            UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd en deze heeft een UDF invullen
            if (iptConfiguration != null)
            {
                if (iptConfiguration.UdfLines.Count > 0)
                {
                    // Loopen op alle UDF's om te kijken of deze gebruikt is
                    foreach (var udfLine in iptConfiguration.UdfLines)
                    {
                        if (!string.IsNullOrEmpty(udfLine.ChooseFromListObjectType))
                        {
                            if (pVal.ItemUID == udfLine.ItemUid)
                            {
                                string valueToSet;
                                // With object type "0", the first column of the first selected row
                                // is taken. Any other type reads the column named by
                                // FieldController.GetFieldToShow, also from row 0 only, so a
                                // multi-selection keeps just the first record.
                                if (udfLine.ChooseFromListObjectType == "0") // 0 is de key
                                {
                                    valueToSet = pVal.SelectedObjects.GetValueAsString(0, 0);
                                }
                                else
                                {
                                    var objectTypeController = new FieldController();
                                    valueToSet = pVal.SelectedObjects.GetValueAsString(objectTypeController.GetFieldToShow(udfLine.ChooseFromListObjectType), 0);
                                }
                                // Exceptions raised while writing the values or switching the mode
                                // are caught and dropped. They end the handling of this line only,
                                // and the loop continues with the next UDF line.
                                try
                                {
                                    // For EditText UDFs the visible item gets valueToSet directly,
                                    // while the proxy is filled on a separate task. That proxy
                                    // write may finish after this method, and after
                                    // SwitchToUpdate, has returned.
                                    if (udfLine.UdfDbType == SBO.Businesslogic.UdfType.EditText)
                                    {
                                        //Als het niet op een combobox identifiers geset mag worden omdat het om een nummeriek veld gaat, dan gaan we heel anders te werk
                                        var proxyEditTextUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid, SecondaryItemUidType.Proxy);

                                        // Als het om een verkoop of inkoop document gaat moet enkel het DocEntry gebruikt worden
                                        if (ObjectType.IsSalesOrPurchaseDocument(udfLine.ChooseFromListObjectType))
                                        {
                                            // For sales and purchase documents the proxy stores
                                            // the DocEntry of the chosen record instead of the
                                            // displayed value. On data load,
                                            // PlacedItemsEventMenuAndFormData turns that DocEntry
                                            // back into a document number for the user data
                                            // source.
                                            var docEntry = pVal.SelectedObjects.GetValueAsString("DocEntry", 0);
                                            Task.Factory.StartNew(() => eventForm.EditTexts[proxyEditTextUid].ValueAsString = docEntry);
                                            eventForm.EditTexts[udfLine.ItemUid].ValueAsString = valueToSet;
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() => eventForm.EditTexts[proxyEditTextUid].ValueAsString = valueToSet);
                                            eventForm.EditTexts[udfLine.ItemUid].ValueAsString = valueToSet;
                                        }
                                    }
                                    else
                                    {
                                        // For other UDF database types no proxy is written; only
                                        // the UDF item itself is set, and that write also runs on
                                        // a separate task.
                                        Task.Factory.StartNew(() => eventForm.EditTexts[udfLine.ItemUid].ValueAsString = valueToSet);
                                    }

                                    //De handle controller kan nog nest dat de status DataUpdate gewenst is. Deze wordt onder het beste blijven gebruiken, da chooce from list "meestal" in een update mode gaat
                                    eventForm.SwitchToUpdate();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
