/*
 * Lets the user view and change the module's settings on one form. Choosing the configuration menu
 * runs OpenForm, which loads the form from saved XML or builds it, fills the combo boxes' valid
 * values, copies the current Configuration into user data sources and puts the form in OK mode.
 * Picking an item in any of the three choose-from-lists writes its code into the matching data
 * source and moves the form to update mode. Pressing "1" in update mode reads every data source
 * back into a new Configuration and saves it through ConfigurationController. Each label, item and
 * data source uid is derived from the setting's number, so the three sets stay in step.
 */
using System.Collections.Generic;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using Translation = B1TimeTask.LRF.Translation;

namespace B1TimeTask.View
{
    /// <summary>
    /// The module's settings (the single "SETUP" record of @BOY_38_CONFIG): the values are read
    /// from ConfigurationController into user data sources and written back through it when OK is
    /// pressed in update mode.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to filter item events to this form and as the key under which the designed
        /// form is saved to and loaded from XML.
        /// </summary>
        public const string FormType = "BOY_38_CONFIG";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Each setting's item; its user data source has the same number plus 30 (BOY_31 -> BOY_61).
        /// </summary>
        private struct Item
        {
            /// <summary>
            /// Each setting's label is its number minus 30 (BOY_31 -&gt; BOY_1, BOY_51 -&gt;
            /// BOY_21). The three check boxes (32, 33, 52) get no label, so BOY_2, BOY_3 and BOY_22
            /// are never created.
            /// </summary>
            public const string BillingTarget = "BOY_31";
            public const string CreateAsDraft = "BOY_32";
            public const string AutomaticApproval = "BOY_33";
            public const string BillingFormat = "BOY_34";
            public const string ConnectionType = "BOY_35";
            public const string TaskType = "BOY_36";
            public const string TaskStatusHourlyRate = "BOY_37";
            public const string TaskStatusFixedPrice = "BOY_38";
            public const string TaskStatusNotBillable = "BOY_39";
            public const string TimeItem = "BOY_40";
            public const string TransportUnitRegistration = "BOY_41";
            public const string TransportUnitItem = "BOY_42";
            public const string TransportTimeRegistration = "BOY_43";
            public const string TransportTimeItem = "BOY_44";
            public const string Project = "BOY_45";
            public const string ProfitCentre1 = "BOY_46";
            public const string ProfitCentre2 = "BOY_47";
            public const string ProfitCentre3 = "BOY_48";
            public const string ProfitCentre4 = "BOY_49";
            public const string ProfitCentre5 = "BOY_50";
            public const string Managers = "BOY_51";
            public const string OwnerCanSeeAllRegistrations = "BOY_52";
        }

        /// <summary>
        /// Uids of the item pickers; DesignForm binds each to the edit text of the same name,
        /// returning ItemCode.
        /// </summary>
        private struct ChooseFromList
        {
            public const string TimeItem = "BOY_91";
            public const string TransportUnitItem = "BOY_92";
            public const string TransportTimeItem = "BOY_93";
        }

        /// <summary>
        /// Reads the digits after the four-character "BOY_" prefix, so "BOY_40" gives 40 + 30 =
        /// "BOY_70". A uid without a number after that prefix makes int.Parse throw.
        /// </summary>
        private static string Uds(string itemUid)
        {
            return "BOY_" + (int.Parse(itemUid.Substring(4)) + 30);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Reacts before the platform handles the menu, and builds and fills the form again on
            // every click.
            if (pVal.MenuUID == MenuItems.Configuration && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Item events from any other form type are ignored.
            if (pVal.FormTypeEx == FormType)
            {
                // Only one branch handles a given event; the three pickers share ChooseItem and
                // differ only in which data source gets the code.
                if (pVal.IsChooseFromList(Item.TimeItem, ChooseFromList.TimeItem))
                {
                    ChooseItem(pVal, eventForm, Item.TimeItem);
                }
                else if (pVal.IsChooseFromList(Item.TransportUnitItem, ChooseFromList.TransportUnitItem))
                {
                    ChooseItem(pVal, eventForm, Item.TransportUnitItem);
                }
                else if (pVal.IsChooseFromList(Item.TransportTimeItem, ChooseFromList.TransportTimeItem))
                {
                    ChooseItem(pVal, eventForm, Item.TransportTimeItem);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                {
                    // The form returns to OK mode only after the save, and the event is stopped so
                    // the platform does not go on with its own handling of the press.
                    UpdateConfiguration(eventForm);
                    eventForm.SwitchToOK();
                    pVal.BubbleEvent = false;
                }
            }
        }

        private static void ChooseItem(B1ItemEvent pVal, B1Form eventForm, string itemUid)
        {
            // Takes the ItemCode of the first selected row and writes it to the data source, which
            // the edit text shows through its binding.
            eventForm.UserDatasources[Uds(itemUid)].ValueAsString = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            // Only OK mode is changed to update mode, so that the next press of "1" is caught and
            // saved; a form already in update mode is left alone.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        private static void UpdateConfiguration(B1Form eventForm)
        {
            // Read again here only for Code and Name, which the form does not show and which must
            // be carried over unchanged.
            var current = ConfigurationController.GetConfiguration();
            // Small readers keyed by item uid rather than data source uid; number feeds the enum
            // casts below and flag the three check boxes.
            System.Func<string, string> value = uid => eventForm.UserDatasources[Uds(uid)].ValueAsString;
            System.Func<string, int> number = uid => eventForm.UserDatasources[Uds(uid)].ValueAsInteger;
            System.Func<string, bool> flag = uid => eventForm.UserDatasources[Uds(uid)].ValueAsBoolean;

            // All arguments are positional, so their order must match the Configuration
            // constructor exactly. The enum casts take back the integer strings that OpenForm
            // stored as combo values.
            ConfigurationController.UpdateConfiguration(new Configuration(
                current.Code,
                current.Name,
                value(Item.BillingTarget),
                flag(Item.CreateAsDraft),
                flag(Item.AutomaticApproval),
                (TransportRegistration)number(Item.TransportUnitRegistration),
                value(Item.TransportUnitItem),
                (TransportTimeRegistration)number(Item.TransportTimeRegistration),
                value(Item.TransportTimeItem),
                (BillingFormatType)number(Item.BillingFormat),
                value(Item.ConnectionType),
                value(Item.TaskStatusHourlyRate),
                value(Item.TaskStatusFixedPrice),
                value(Item.TaskStatusNotBillable),
                value(Item.ProfitCentre1),
                value(Item.ProfitCentre2),
                value(Item.ProfitCentre3),
                value(Item.ProfitCentre4),
                value(Item.ProfitCentre5),
                value(Item.Project),
                value(Item.TimeItem),
                value(Item.TaskType),
                value(Item.Managers),
                flag(Item.OwnerCanSeeAllRegistrations)));
        }

        private static void OpenForm()
        {
            // Either the saved XML design or a freshly built one; both are filled the same way
            // below.
            B1Form form = DesignForm();
            try
            {
                // UnFreeze sits in finally so the form is thawed even if a controller call throws
                // while the form is being filled.
                form.Freeze();

                // The keys match DocumentTargetObjectType.Delivery and Invoice, the two targets
                // offered here.
                var billingTargets = new Dictionary<string, string> { { "15", SboTranslation.Delivery }, { "13", SboTranslation.Invoice } };
                var billingFormats = InvoiceFormatTypeController.GetInvoiceFormatTypesAsValidValues();
                // Puts an Undefined entry with an empty description at the front, so a
                // configuration without a billing format still has a matching combo value.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(((int)BillingFormatType.Undefined).ToString(), string.Empty), ref billingFormats);
                var connectionTypes = ConnectedObjectController.GetConnectedObjectsAsValidValues();
                // An empty connection type is offered first in the same way.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref connectionTypes);
                var validValues = new Dictionary<string, Dictionary<string, string>>
                    {
                        { Item.BillingTarget, billingTargets },
                        { Item.BillingFormat, billingFormats },
                        { Item.ConnectionType, connectionTypes },
                        { Item.TaskType, TaskTypeController.GetTaskTypesAsValidValues() },
                        { Item.TaskStatusHourlyRate, TaskStatusController.GetTaskStatusesAsValidValues() },
                        { Item.TaskStatusFixedPrice, TaskStatusController.GetTaskStatusesAsValidValues() },
                        { Item.TaskStatusNotBillable, TaskStatusController.GetTaskStatusesAsValidValues() },
                        { Item.TransportUnitRegistration, TransportRegistrationController.GetTransportRegistrationOptionsAsValidValues() },
                        { Item.TransportTimeRegistration, TransportTimeRegistrationController.GetTransportTimeRegistrationOptionsAsValidValues() },
                    };
                // Each key here must be a uid that DesignForm created as a combo box, or the
                // ComboBoxes lookup has nothing to return.
                foreach (var entry in validValues)
                {
                    var comboBox = form.ComboBoxes[entry.Key];
                    // Shows both the stored value and its description in the drop-down.
                    comboBox.ExpandType = BoExpandType.et_ValueDescription;
                    comboBox.SetValidValues(entry.Value);
                }

                Configuration configuration = ConfigurationController.GetConfiguration();
                // Everything is converted to the string a data source holds: booleans as "Y"/"N"
                // for the one-character check box sources, enums as their integer so they match
                // the combo valid values.
                var values = new Dictionary<string, string>
                    {
                        { Item.BillingTarget, configuration.DefaultBillingTargetType },
                        { Item.CreateAsDraft, configuration.DefaultBillingCreateAsDraft ? "Y" : "N" },
                        { Item.AutomaticApproval, configuration.AutomaticalApproval ? "Y" : "N" },
                        { Item.BillingFormat, ((int)configuration.DefaultBillingFormat).ToString() },
                        { Item.ConnectionType, configuration.DefaultConnectionType },
                        { Item.TaskType, configuration.DefaultTaskType },
                        { Item.TaskStatusHourlyRate, configuration.DefaultTaskStatusForHourlyRate },
                        { Item.TaskStatusFixedPrice, configuration.DefaultTaskStatusFixedPrice },
                        { Item.TaskStatusNotBillable, configuration.DefaultTaskStatusNotBillable },
                        { Item.TimeItem, configuration.DefaultTimeItem },
                        { Item.TransportUnitRegistration, ((int)configuration.DefaultTransportUnitReg).ToString() },
                        { Item.TransportUnitItem, configuration.DefaultTransportUnitRegItem },
                        { Item.TransportTimeRegistration, ((int)configuration.DefaultTransportTimeReg).ToString() },
                        { Item.TransportTimeItem, configuration.DefaultTransportTimeRegItem },
                        { Item.Project, configuration.DefaultProject },
                        { Item.ProfitCentre1, configuration.DefaultProfitCenter1 },
                        { Item.ProfitCentre2, configuration.DefaultProfitCenter2 },
                        { Item.ProfitCentre3, configuration.DefaultProfitCenter3 },
                        { Item.ProfitCentre4, configuration.DefaultProfitCenter4 },
                        { Item.ProfitCentre5, configuration.DefaultProfitCenter5 },
                        { Item.Managers, configuration.Managers },
                        { Item.OwnerCanSeeAllRegistrations, configuration.OwnerCanSeeAllRegistrationsForTask ? "Y" : "N" },
                    };
                foreach (var entry in values)
                {
                    // Null settings are written as empty strings.
                    form.UserDatasources[Uds(entry.Key)].ValueAsString = entry.Value ?? string.Empty;
                }

                // Set after the data sources are filled, so a just-opened form counts as unchanged
                // and pressing "1" saves nothing until the form reaches update mode.
                form.Mode = BoFormMode.fm_OK_MODE;
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // When a saved design exists, none of the building code below runs, so the form keeps
            // the layout it was saved with.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.Configuration, FormType, BoFormBorderStyle.fbs_Fixed, 420, 560, true);

                // All three pickers look up items.
                form.ChooseFromLists.Add(ChooseFromList.TimeItem, ((int)BoLinkedObject.lf_Items).ToString());
                form.ChooseFromLists.Add(ChooseFromList.TransportUnitItem, ((int)BoLinkedObject.lf_Items).ToString());
                form.ChooseFromLists.Add(ChooseFromList.TransportTimeItem, ((int)BoLinkedObject.lf_Items).ToString());

                // With multi-dimension cost accounting each profit centre label shows its
                // dimension's description; otherwise they read "Profit center", "Profit center 2"
                // and so on.
                bool multiDimension = CostAccountingHelper.IsMultiDimensionCostAccountingEnabled();
                // Label and item of each setting in the order they are shown; null labels mark the
                // check boxes, which carry their caption themselves.
                var settings = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(Item.BillingTarget, Translation.Target),
                        new KeyValuePair<string, string>(Item.BillingFormat, Translation.BillingFormat),
                        new KeyValuePair<string, string>(Item.ConnectionType, Translation.ConnectionType),
                        new KeyValuePair<string, string>(Item.TaskType, Translation.TaskType),
                        new KeyValuePair<string, string>(Item.TaskStatusHourlyRate, Translation.TaskStatus + " - " + Translation.HourlyRate),
                        new KeyValuePair<string, string>(Item.TaskStatusFixedPrice, Translation.TaskStatus + " - " + Translation.FixedPrice),
                        new KeyValuePair<string, string>(Item.TaskStatusNotBillable, Translation.TaskStatus + " - " + Translation.NotBillable),
                        new KeyValuePair<string, string>(Item.TimeItem, SboTranslation.Item),
                        new KeyValuePair<string, string>(Item.TransportUnitRegistration, Translation.TransportUnitRegistration),
                        new KeyValuePair<string, string>(Item.TransportUnitItem, Translation.TransportUnitItem),
                        new KeyValuePair<string, string>(Item.TransportTimeRegistration, Translation.TransportTimeRegistration),
                        new KeyValuePair<string, string>(Item.TransportTimeItem, Translation.TransportTimeItem),
                        new KeyValuePair<string, string>(Item.Project, SboTranslation.Project),
                        new KeyValuePair<string, string>(Item.ProfitCentre1, multiDimension ? CostAccountingHelper.Dimension1().Description : SboTranslation.ProfitCenter),
                        new KeyValuePair<string, string>(Item.ProfitCentre2, multiDimension ? CostAccountingHelper.Dimension2().Description : SboTranslation.ProfitCenter + " 2"),
                        new KeyValuePair<string, string>(Item.ProfitCentre3, multiDimension ? CostAccountingHelper.Dimension3().Description : SboTranslation.ProfitCenter + " 3"),
                        new KeyValuePair<string, string>(Item.ProfitCentre4, multiDimension ? CostAccountingHelper.Dimension4().Description : SboTranslation.ProfitCenter + " 4"),
                        new KeyValuePair<string, string>(Item.ProfitCentre5, multiDimension ? CostAccountingHelper.Dimension5().Description : SboTranslation.ProfitCenter + " 5"),
                        new KeyValuePair<string, string>(Item.Managers, Translation.TimeTaskManagers),
                    };
                // The settings listed here become combo boxes and the rest become edit texts. This
                // list and the valid value keys in OpenForm have to name the same items.
                var comboBoxes = new List<string>
                    {
                        Item.BillingTarget, Item.BillingFormat, Item.ConnectionType, Item.TaskType, Item.TaskStatusHourlyRate,
                        Item.TaskStatusFixedPrice, Item.TaskStatusNotBillable, Item.TransportUnitRegistration, Item.TransportTimeRegistration
                    };

                var placed = new List<string>();
                foreach (var setting in settings)
                {
                    // For example, setting BOY_45 (Project) gets label BOY_15 and data source
                    // BOY_75.
                    string label = "BOY_" + (int.Parse(setting.Key.Substring(4)) - 30);
                    // Every data source is text of up to 254 characters, even those holding
                    // integer codes.
                    form.UserDatasources.Add(Uds(setting.Key), BoDataType.dt_LONG_TEXT, 254);
                    form.StaticTexts.Add(label, setting.Value, 150);
                    if (comboBoxes.Contains(setting.Key))
                    {
                        form.ComboBoxes.Add(setting.Key, true, Uds(setting.Key), 200);
                    }
                    else
                    {
                        form.EditTexts.Add(setting.Key, setting.Value, Uds(setting.Key), 200);
                    }

                    // The uids go to PlaceItems in pairs, each label followed by its field, in the
                    // order of settings.
                    placed.Add(label);
                    placed.Add(setting.Key);
                }

                // Bound after the loop because the edit texts only exist once it has run.
                form.EditTexts[Item.TimeItem].SetChooseFromList(ChooseFromList.TimeItem, "ItemCode");
                form.EditTexts[Item.TransportUnitItem].SetChooseFromList(ChooseFromList.TransportUnitItem, "ItemCode");
                form.EditTexts[Item.TransportTimeItem].SetChooseFromList(ChooseFromList.TransportTimeItem, "ItemCode");

                // BOY_1 is the label of BillingTarget, the first setting, and is the one item
                // given a fixed position.
                form.StaticTexts["BOY_1"].Move(5, 5);
                form.PlaceItems(2, true, placed.ToArray());

                // BOY_21 is the Managers label, so the first check box goes below it and each
                // further check box below the one before.
                string previous = "BOY_21";
                foreach (var checkBox in new[]
                    {
                        new KeyValuePair<string, string>(Item.CreateAsDraft, SboTranslation.Draft),
                        new KeyValuePair<string, string>(Item.AutomaticApproval, Translation.AutomaticApproval),
                        new KeyValuePair<string, string>(Item.OwnerCanSeeAllRegistrations, Translation.OwnerCanSeeAllRegistrationsForTask),
                    })
                {
                    // One character is enough because these sources only hold "Y" or "N".
                    form.UserDatasources.Add(Uds(checkBox.Key), BoDataType.dt_SHORT_TEXT, 1);
                    form.CheckBoxes.Add(checkBox.Key, checkBox.Value, Uds(checkBox.Key), 350).PlaceBelow(previous);
                    previous = checkBox.Key;
                }

                form.AddSupportForHebrewLanguage();
                // Saved so later openings take the GetFromXml path instead of building the form
                // again.
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Set after the base call so this form's help opens the "Configuration" topic.
            e.TopicId = "Configuration";
        }
    }
}
