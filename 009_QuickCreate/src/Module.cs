/*
 * Connects the Quick Create add-on to the host client's events, menus, permissions, metadata and
 * usage reporting. Key-down events arrive from the forms that SetupEventFilter registers and are
 * routed by EventItem. When a code or name field is still empty and character code 35 is pressed,
 * OpenQuickCreateBusinessPartner and ShouldReact open the business partner dialog. Item-level
 * checks open the item dialog. In browser access the desktop menu is skipped, and a right-click
 * menu entry handled by EventRightClick and EventMenu opens the business partner form instead.
 * SetupTables, SetupFields and SetupData prepare the stored configuration that EventItem and
 * SetupEventFilter read through ConfigurationController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuickCreate.Control;
using QuickCreate.LRF;
using QuickCreate.Model;
using QuickCreate.View;
using QuickCreate.View.Nnm;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace QuickCreate
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Usage counters that ReportFeedback sends with Operation.Add. This class only reads them
        /// and never changes them.
        /// </summary>
        internal static int FeedbackUseOfBusinessPartner;
        internal static int FeedbackUseOfItem;


        /// <summary>
        /// Passes the add-on data to the adapter and points its help at a shared help file instead
        /// of the default one.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }


        /// <summary>
        /// Builds a permission tree with a single root, BOY_B1UP_QC, which has no form of its own.
        /// Its three children are linked to the configuration form BOY_23_QCC, the business partner
        /// form BOY_23_01 and the item form BOY_23_02.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            var children = new List<PermissionEntry>();
            children.Add(new PermissionEntry("BOY_B1UP_QC", Translation.QuickCreate, string.Empty, true,
                new PermissionEntry("BOY_B1UP_QC_CONFIG", SBO.QuariFen.LRF.SboTranslation.Configuration, "BOY_23_QCC", true),
                new PermissionEntry("BOY_B1UP_QC_BP", Translation.QuickCreateBusinessPartner, "BOY_23_01", true),
                new PermissionEntry("BOY_B1UP_QC_ITM", Translation.QuickCreateItem, "BOY_23_02", true)));
            // The tree has no parent entry here; the children array holds only the one root built
            // above.
            return new PermissionTree(null, children.ToArray());
        }


        /// <summary>
        /// Reports configuration and usage figures under module id BOY_23. The customization counts
        /// use Operation.Replace, so they overwrite the earlier value. The usage counters use
        /// Operation.Add.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            var module = new FeedbackModule("BOY_23", "Quick Create");

            // Counts fields only when the controller already has them cached, so feedback never
            // forces a load. Entries with Position 999 are left out of the count. For example, 12
            // cached fields with 3 at 999 report 9.
            if (BusinessPartnerFieldsController.IsCached)
            {
                module.AddEntry(new ModuleEntry("Business Partner Customizations", BusinessPartnerFieldsController.GetBpFields().Count(c => c.Position != 999), Operation.Replace));
            }

            if (ItemFieldsController.IsCached)
            {
                module.AddEntry(new ModuleEntry("Item Customizations", ItemFieldsController.GetFields().Count(c => c.Position != 999), Operation.Replace));
            }

            // Both usage entries are always added, even when the counters are still zero.
            module.AddEntry(new ModuleEntry("Use Of Business Partner", FeedbackUseOfBusinessPartner, Operation.Add));
            module.AddEntry(new ModuleEntry("Use Of Item", FeedbackUseOfItem, Operation.Add));

            return module;
        }


        /// <summary>
        /// Decides whether a key press on a code or name field should open a Quick Create dialog.
        /// For forms 134 and 150 it first checks the displayed edit text values. On the code field
        /// both code and name must be empty; on the name field only the name must be empty. For any
        /// form it then checks the bound data source values instead. The press counts only if the
        /// event came from one of the two fields and both data source values are empty.
        /// </summary>
        private static bool ShouldReact(B1ItemEvent pVal, B1Form eventForm, string codeItemUid, string nameItemUid)
        {
            // A false result here does not end the check; the data source test below still runs
            // for these two forms.
            if (pVal.FormTypeEx == "134" || pVal.FormTypeEx == "150")
            {
                if (pVal.ItemUID == codeItemUid && string.IsNullOrEmpty(eventForm.EditTexts[codeItemUid].ValueAsString) && string.IsNullOrEmpty(eventForm.EditTexts[nameItemUid].ValueAsString))
                    return true;

                if (pVal.ItemUID == nameItemUid && string.IsNullOrEmpty(eventForm.EditTexts[nameItemUid].ValueAsString))
                    return true;
            }

            // When both UIDs are the same, as with "9" for form 651, the test reads the same field
            // twice. For example, form 60110 with code "14" empty and name "79" holding a value
            // gives false.
            if (pVal.ItemUID == codeItemUid || pVal.ItemUID == nameItemUid)
            {
                if (string.IsNullOrEmpty(eventForm.EditTexts[codeItemUid].GetDataSourceValueAsString()))
                    return string.IsNullOrEmpty(eventForm.EditTexts[nameItemUid].GetDataSourceValueAsString());
            }
            return false;
        }


        /// <summary>
        /// Handles the context menu entry that EventRightClick adds. Only the after-action pass
        /// reacts. It removes the temporary entry first and then opens the business partner dialog
        /// for the form that was right-clicked. The launch option is worked out from that form.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_23_ACTBP":
                    if (!pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_23_ACTBP");
                        QuickCreateBusinessPartnerForm.OpenForm(eventForm.UniqueID, new QuickCreateBusinessPartnerLaunchOptionController().GetBusinessPartnerLaunchOption(eventForm));
                    }
                    break;
            }
        }


        /// <summary>
        /// Main key routing. The configuration is read again on every item event, and nothing
        /// happens without a configuration or a form. The business partner and item sections are
        /// checked one after the other, so one event can reach both. Each form type maps to its own
        /// pair of code and name edit-text UIDs. These UIDs must match the item filters that
        /// SetupEventFilter registers for that form.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            var config = ConfigurationController.GetConfiguration();

            if (config == null || eventForm == null)
                return;

            if (config.QuickCreate != null)
            {
                if (config.QuickCreate.Use)
                {

                    var controller = new QuickCreateBusinessPartnerLaunchOptionController();

                    // The launch option is worked out for every item event while business partner
                    // Quick Create is on, before the form type or key is checked.
                    var bpLaunchOption = controller.GetBusinessPartnerLaunchOption(eventForm);

                    // Forms 170 and 426 share the same field pair "5"/"32". Every sales and
                    // purchase document type not listed here uses "4"/"54", the subType items that
                    // SetupEventFilter registers.
                    switch (pVal.FormTypeEx)
                    {
                        case "134":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "5", "7", bpLaunchOption);
                            break;
                        case "651":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "9", "9", bpLaunchOption);
                            break;
                        case "60110":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "14", "79", bpLaunchOption);
                            break;
                        case "60150":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "48", "49", bpLaunchOption);
                            break;
                        case "60126":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "2", "4", bpLaunchOption);
                            break;
                        case "320":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "9", "11", bpLaunchOption);
                            break;
                        case "170":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "5", "32", bpLaunchOption);
                            break;
                        case "426":
                            OpenQuickCreateBusinessPartner(pVal, eventForm, "5", "32", bpLaunchOption);
                            break;
                        default:
                            if (pVal.IsFormTypeSalesDocument)
                            {
                                OpenQuickCreateBusinessPartner(pVal, eventForm, "4", "54", bpLaunchOption);
                            }
                            else if (pVal.IsFormTypePurchaseDocument)
                            {
                                OpenQuickCreateBusinessPartner(pVal, eventForm, "4", "54", bpLaunchOption);
                            }
                            break;
                    }
                }
            }
            if (config.QuickCreateItem != null)
            {
                if (config.QuickCreateItem.Use)
                {
                    // The item dialog has two entry points. On form 150 it opens from the code and
                    // name fields, with the same add-mode, key and empty-field rules as the
                    // business partner path. On documents it opens from the lines matrix.
                    switch (pVal.FormTypeEx)
                    {
                        case "150":
                            if (IsEndPressedInAddMode(pVal))
                            {
                                if (ShouldReact(pVal, eventForm, "5", "7"))
                                {
                                    OpenQuickCreateItem(eventForm);
                                }
                            }
                            break;
                        default:
                            if (pVal.IsFormTypePurchaseDocument || pVal.IsFormTypeSalesDocument)
                            {
                                // The matrix path also accepts OK and update mode, not only add
                                // mode. Existing documents can therefore open the item dialog from
                                // a blank row.
                                if (pVal.IsFormModeAdd || pVal.IsFormModeOK || pVal.IsFormModeUpdate)
                                {
                                    try
                                    {
                                        // Reacts only before the action, to a key-down with
                                        // character code 35 in matrix "38", column "1". Those IDs
                                        // match the itemTypes filter registered for document
                                        // forms.
                                        if (pVal.BeforeAction && pVal.ItemUID == "38" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.ColUID == "1" && pVal.CharPressed == 35)
                                        {
                                            OpenQuickQreateItemFromDocumentsMatrix(pVal, eventForm);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A failure is shown briefly on the status bar with only
                                        // the message, while the log gets the full exception text.
                                        Notification.StatusbarError(string.Format("Error loading Quick Create Item ({0})", e.Message), BoMessageTime.bmt_Medium);
                                        Log.WriteDefaultLogEntry(string.Format("Error in quick create: {0}", e));
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only in browser access, where SetupMenuItems adds no menu, this offers the business
        /// partner dialog through the context menu. On supported forms in add mode, the entry
        /// BOY_23_ACTBP is added before the right-click is handled and removed afterwards.
        /// EventMenu then opens the form when that entry is chosen.
        /// </summary>
        public override void EventRightClick(SBO.UI.Events.B1RightClickEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (SBO.QuariFen.Addon.IsBrowserAccess())
            {
                bool isSupportedForm;
                // The listed form types match the business partner cases in EventItem. Any other
                // type is accepted only if it is a sales or purchase document.
                switch (eventForm.TypeEx)
                {
                    case "134":
                    case "651":
                    case "60110":
                    case "60150":
                    case "60126":
                    case "320":
                    case "170":
                    case "426":
                        isSupportedForm = true;
                        break;
                    default:
                        isSupportedForm = SBO.ID.FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx);
                        break;
                }

                if (isSupportedForm)
                {
                    if (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (pVal.BeforeAction)
                        {
                            SBO.UI.B1MenuItem.TopmenuSections.Goto.AddMenuItem("BOY_23_ACTBP", LRF.Translation.QuickCreateBp, SBO.ID.Icon.Add);
                        }
                        else
                        {
                            SBO.UI.B1MenuItem.RemoveMenuItem("BOY_23_ACTBP");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the item dialog from a document line only when the pressed row has no value yet in
        /// column "1". A row with an item already filled in is left alone.
        /// </summary>
        private static void OpenQuickQreateItemFromDocumentsMatrix(B1ItemEvent pVal, B1Form eventForm)
        {
            var originalMatrix = eventForm.Matrixes["38"];
            // Loads the pressed row into the matrix data source first; without this, the column
            // value read next would not come from the row in pRow.
            originalMatrix.GetLineData(pVal.Row);
            if (originalMatrix.Columns["1"].GetDataSourceValueAsString() == string.Empty)
            {
                QuickCreateItemForm.OpenForm(eventForm.UniqueID);
            }
        }

        /// <summary>
        /// Shared business partner path for every form case in EventItem. Only a before-action
        /// press of character code 35 in add mode, with empty fields as judged by ShouldReact,
        /// opens the dialog. A failure is reported and logged and is not thrown back to the event
        /// loop.
        /// </summary>
        private static void OpenQuickCreateBusinessPartner(B1ItemEvent pVal, B1Form eventForm, string bpCodeEditTextUid, string bpNameEditTextUid, QuickCreateBusinessPartnerLaunchOption launchOption)
        {
            if (IsEndPressedInAddMode(pVal))
            {
                if (ShouldReact(pVal, eventForm, bpCodeEditTextUid, bpNameEditTextUid))
                {
                    try
                    {
                        QuickCreateBusinessPartnerForm.OpenForm(eventForm.UniqueID, launchOption);
                    }
                    catch (Exception e)
                    {
                        Notification.StatusbarError(string.Format("Error loading Quick Create BP ({0})", e.Message), BoMessageTime.bmt_Medium);
                        Log.WriteDefaultLogEntry(string.Format("Error in quick create: {0}", e));
                    }
                }
            }
        }

        /// <summary>
        /// Opens the item dialog for the given form. Failures are caught here and reported, so
        /// EventItem goes on normally.
        /// </summary>
        private static void OpenQuickCreateItem(B1Form eventForm)
        {
            try
            {
                QuickCreateItemForm.OpenForm(eventForm.UniqueID);
            }
            catch (Exception e)
            {
                Notification.StatusbarError(string.Format("Error loading Quick Create Item ({0})", e.Message), BoMessageTime.bmt_Medium);
                Log.WriteDefaultLogEntry(string.Format("Error in quick create: {0}", e));
            }
        }

        /// <summary>
        /// Adds the Quick Create desktop menu with four entries under the add-on header. In browser
        /// access this is skipped, and EventRightClick's context menu entry is the way in instead.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            if (SBO.QuariFen.Addon.IsBrowserAccess())
                return;

            var mnuQuickCreate = AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_23_QCMH", Translation.QuickCreate);

            mnuQuickCreate.AddMenuItem("BOY_23_QCCONF", Translation.QuickCreateConfiguration);
            mnuQuickCreate.AddMenuItem("BOY_23_DC", Translation.QuickCreateDataCleaner);
            mnuQuickCreate.AddMenuItem("BOY_23_SBPUIDF", Translation.QuickCreateMatchBpWithUid);
            mnuQuickCreate.AddMenuItem("BOY_23_B1BPIMP", Translation.QuickCreateBPImport);

        }

        /// <summary>
        /// Prepares stored data after the adapter's own setup, in this order: default business
        /// partner fields, configuration, then default providers.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            BusinessPartnerFieldsController.CreateDefaultData();
            // The returned configuration is not kept; only the effect of the call itself matters
            // here.
            ConfigurationController.GetConfiguration();
            ProviderController.CreateDefaultData();
        }

        /// <summary>
        /// Decides which forms and items send which event types to this module. The key-down
        /// entries are added only when the matching Use flag is on, so they must stay in step with
        /// the form and UID cases in EventItem. All other event types are always registered for the
        /// module's own forms and for the document forms that need right-click.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Both QuickCreate and QuickCreateItem are read without a null check, so a
            // configuration with both sections must exist by this point.
            Configuration config = ConfigurationController.GetConfiguration();

            if (config.QuickCreate.Use)
            {
                // The code/name item pair "4"/"54" shared by every sales and purchase document
                // form in the business partner filter.
                var subType = new[] { 
                       new B1EventFilterItem("4"),
                       new B1EventFilterItem("54")
                       };

                // Form 651 registers only item "9" because EventItem uses "9" for both its code
                // and name field.
                EventFilter.Add(B1EventTypes.et_KEY_DOWN, new[] { 
                    new B1EventFilterForm("134", new[]
                          {
                           new B1EventFilterItem("5"),
                           new B1EventFilterItem("7")
                          }),
                    new B1EventFilterForm("651", new[] 
                                    {
                                        new B1EventFilterItem("9")
                                    }),
                new B1EventFilterForm("60110", new[]
                                {
                                        new B1EventFilterItem("14"),
                                        new B1EventFilterItem("79")
                                    }),
                new B1EventFilterForm("60126", new[] { 
                                        new B1EventFilterItem("2"), 
                                        new B1EventFilterItem("4") }),
                new B1EventFilterForm("60150", new[] 
                                    {
                                        new B1EventFilterItem("48"),
                                        new B1EventFilterItem("49"),
                                    }),    
                new B1EventFilterForm("320", new[]{
                                        new B1EventFilterItem("9"),
                                        new B1EventFilterItem("11")
                                    }),
                new B1EventFilterForm("60091", subType),
                new B1EventFilterForm("65300", subType),
                new B1EventFilterForm("65308", subType),
                new B1EventFilterForm("140", subType),
                        new B1EventFilterForm("139", subType),
                new B1EventFilterForm("180", subType),
                        new B1EventFilterForm("179", subType),
                        new B1EventFilterForm("149", subType),
                        new B1EventFilterForm("133", subType),
                        new B1EventFilterForm("60090", subType),
                new B1EventFilterForm("60092", subType),
                new B1EventFilterForm("65309", subType),
                        new B1EventFilterForm("65301", subType),
                new B1EventFilterForm("141", subType),
                        new B1EventFilterForm("540000988", subType),
                        new B1EventFilterForm("142", subType),
                        new B1EventFilterForm("181", subType),
                        new B1EventFilterForm("182", subType),
                          new B1EventFilterForm("143", subType),
                          new B1EventFilterForm("170", new[] 
                                    {
                                        new B1EventFilterItem("5"),
                                        new B1EventFilterItem("32"),
                                    }),
                          new B1EventFilterForm("426", new[] 
                                    {
                                        new B1EventFilterItem("5"),
                                        new B1EventFilterItem("32"),
                                    }),
                          new B1EventFilterForm("BOY_23_CZF", new B1EventFilterItem[]{}),
                          new B1EventFilterForm("BOY_23_NSRF", new B1EventFilterItem[]{})
                });
            }

            // Item key-down filtering reaches form 150 through items "5"/"7" and the document
            // forms only through matrix "38". It covers the same document list as the business
            // partner filter.
            if (config.QuickCreateItem.Use)
            {

                B1EventFilterItem[] itemTypes = { 
                                               new B1EventFilterItem("38"),
                                               };

                EventFilter.Add(B1EventTypes.et_KEY_DOWN, new[] { 
                        new B1EventFilterForm("150", new[]{
                                        new B1EventFilterItem("5"),
                                        new B1EventFilterItem("7")
                                    }),
                        new B1EventFilterForm("60091",itemTypes),
                new B1EventFilterForm("65300",itemTypes),
                new B1EventFilterForm("65308",itemTypes),
                new B1EventFilterForm("140",itemTypes),
                new B1EventFilterForm("139",itemTypes),
                new B1EventFilterForm("180",itemTypes),
                new B1EventFilterForm("179",itemTypes),
                new B1EventFilterForm("149",itemTypes),
                new B1EventFilterForm("133",itemTypes),
                new B1EventFilterForm("60090",itemTypes),
                new B1EventFilterForm("60092",itemTypes),
                new B1EventFilterForm("65309",itemTypes),
                new B1EventFilterForm("65301",itemTypes),
                new B1EventFilterForm("141",itemTypes),
                new B1EventFilterForm("540000988",itemTypes),
                new B1EventFilterForm("142",itemTypes),
                new B1EventFilterForm("181",itemTypes),
                new B1EventFilterForm("182", itemTypes),
                new B1EventFilterForm("143", itemTypes)
                });
            }

            // Combo-select is registered here and again further down for other forms. The second
            // call adds BOY_23_02 and the campaign form.
            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new[]{
                    new B1EventFilterForm("BOY_23_01", new B1EventFilterItem[] {}),
                    new B1EventFilterForm("BOY_23_DWF", new B1EventFilterItem[] {}),
                    new B1EventFilterForm("BOY_23_SBPUIDFF", new B1EventFilterItem[] {}),
                    });

            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[] { 
                    new B1EventFilterForm("BOY_23_01", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_02", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_QCC", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_BPCF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_QCPCF_NN", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_SRF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_QCPCF_BROENNOEY", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_DWF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_SBPUIDFF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_QTG", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_CZF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_NSRF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_NFLF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm(NnmCampaignForm.FormType, new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_NNMCF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_CHCFORM", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_GRAYDON", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_CLICK, new[] { 
                    new B1EventFilterForm("BOY_23_QCC", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_BPCF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_SRF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_NSRF", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_VALIDATE, new[] { 
                    new B1EventFilterForm("BOY_23_02", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_01", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_DWF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_QTG", new B1EventFilterItem[]{}),
                    new B1EventFilterForm(NnmCampaignForm.FormType, new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_QCC", new B1EventFilterItem[]{})
                });

            // Right-click reaches the module's own forms and every form type EventRightClick can
            // accept, so the Quick Create context menu entry can be shown there.
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new[] { 
                    new B1EventFilterForm("BOY_23_02", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_01", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("134", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("651", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("60110", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("60150", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("60126", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("320", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("170", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("426", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("60091", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("65300", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("65308", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("140", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("139", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("180", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("179", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("149", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("133", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("60090", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("60092", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("65309", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("65301", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("141", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("540000988", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("142", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("181", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("182", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("143", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new[] { 
                    new B1EventFilterForm("BOY_23_02", new B1EventFilterItem[]{}),
                    new B1EventFilterForm(NnmCampaignForm.FormType, new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new[] { 
                    new B1EventFilterForm("BOY_23_SRF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_QTG", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_CZF", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_FORM_UNLOAD, new[] { 
                    new B1EventFilterForm("BOY_23_DWF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_SBPUIDFF", new B1EventFilterItem[]{})
                });

            // Form-load events are routed only from form 134.
            EventFilter.Add(B1EventTypes.et_FORM_LOAD, new[] { 
                    new B1EventFilterForm("134", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_FORM_RESIZE, new[] { 
                    new B1EventFilterForm("BOY_23_SBPUIDFF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_SRF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_CZF", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_23_NSRF", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, new[] { 
                    new B1EventFilterForm("BOY_23_01", new B1EventFilterItem[]{})
                });

            // Returns the adapter's EventFilter instance that the Add calls above filled in.
            return EventFilter;
        }


        /// <summary>
        /// Creates the six user-defined tables for the module. Each call updates metadataChanges
        /// through the shared ref flag, so callers can tell whether anything was created.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            SBO.DI.Metadata.UserDefinedTables.Add("BOY_23_QCCFG", "Quick Create configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_23_QCCBF", "Quick Create Cust. Bp Fields", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_23_QCCIF", "Quick Create Cust. Item Fields", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_23_QCXH", "Quick Create XML hash", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_23_QCP", "Quick Create Providers", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_23_QCPI", "Quick Create Provider Id", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Adds the columns for the tables from SetupTables, plus two on OCRD, and needs those
        /// tables to exist already. Flag columns are one character long with "Y" or "N" defaults.
        /// For example, business partner and item Quick Create both start as "Y", and duplicate tax
        /// id checking starts as "N".
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCFG", "BOY_UCCBP", "Use QC BP", 1, "Y", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCFG", "BOY_BP_UBTANDST", "Use QC BP - Both BT and ST", 1, "N", true, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCFG", "BOY_UCCITM", "Use QC Item", 1, "Y", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCFG", "BOY_BP_CFTID", "Check FedTaxId Duplicates", 1, "N", false, ref metadataChanges);
            // The number of fields per column is numeric with width 3 and default "18". It is the
            // value the help button text explains.
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_23_QCCFG", "BOY_BP_NOFPC", Translation.NumberOfFieldsPerColumn, 3, "18", true, ref metadataChanges);
            // The business partner and item field tables share one layout: item UID, position and
            // UDF name. ReportFeedback counts their positions.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCBF", "BOY_ITEMUID", "Item Uid", 10, string.Empty, false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_23_QCCBF", "BOY_POSITION", "Position", 3, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCBF", "BOY_UDF", "Udf", 254, string.Empty, false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCIF", "BOY_ITEMUID", "Item Uid", 10, string.Empty, false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_23_QCCIF", "BOY_POSITION", "Position", 3, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCCIF", "BOY_UDF", "Udf", 254, string.Empty, false, ref metadataChanges);
            // Each row in the XML hash table holds a language, a database name, a hash and a form
            // type. The form type defaults to the business partner form BOY_23_01.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCXH", "BOY_XMLLI", "Language", 50, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCXH", "BOY_DBNAME", "Database Name", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCXH", "BOY_XMLHASH", "Xml Hash", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCXH", "BOY_FORMTYPE", "Form Type", 254, "BOY_23_01", true, ref metadataChanges);
            // Provider settings. The active, default and search columns are Y/N flags that start
            // as "N".
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_ISACTIVE", "Provider Active", 1, "N", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_ISDEFAULT", "Is default", 1, "N", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_SEARCHPRIVATE", "Search Private", 1, "N", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_SEARCHBUSINESS", "Search Company", 1, "N", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_NNACCESSKEY", "NN Access key", 254, string.Empty, false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_KRAKUSERNAME", "Username", 254, string.Empty, false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_KRAKPASSWORD", "Password", 254, string.Empty, false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCP", "BOY_COMPSTATSEARCH", "Company Status Search Enabled", 1, "N", false, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_23_QCP", "BOY_TRANSID", "Company House TransactionId", 11, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCPI", "BOY_PROVIDER", "Provider Code", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCPI", "BOY_BPPROVIDERUID", "Bp Provider Uid", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCPI", "BOY_LASTUPDATED", "Last Updated", 100, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_23_QCPI", "BOY_BPCODE", "BP Code", 15, ref metadataChanges);
            // Two business partner columns: a free-text company status and a Y/N field limited to
            // the listed valid values.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("OCRD", "BOY_23_QCCS", "Quick Create Company Status", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("OCRD", "BOY_23_ADPRTCD", "Quick Create Ad Protected", 1, new SBO.DI.Metadata.UserDefinedFieldsValidValues { { "Y", "Yes" }, { "N", "No" } }, ref metadataChanges);
        }


        /// <summary>
        /// The shared trigger test: the event comes before the action, the form is in add mode and
        /// the character pressed has code 35. It does not check the event type itself.
        /// </summary>
        private static bool IsEndPressedInAddMode(B1ItemEvent pVal)
        {
            return pVal.BeforeAction && pVal.IsFormModeAdd && pVal.CharPressed == 35;
        }

        /// <summary>
        /// Toggles a Y/N checkbox column across every grid row at once. It works on the data
        /// table's data-only XML instead of looping over rows. If any row holds Y, every Y becomes
        /// N; otherwise every N becomes Y. For example, rows Y, N, N turn into N, N, N, and N, N, N
        /// turns into Y, Y, Y. An empty table is loaded back unchanged.
        /// </summary>
        public static void HandleSelectAll(SBO.UI.B1Form eventForm, B1Grid grid, string colUid)
        {
            // Freezing stops the grid redrawing while the whole data table is replaced.
            eventForm.Freeze();

            var dataTable = grid.DataTable;
            var xml = dataTable.SerializeAsXml(BoDataTableXmlSelect.dxs_DataOnly);
            // The match depends on the serializer writing the ColumnUid element directly before
            // the Value element, with no whitespace between them.
            var newValueYString = string.Format("<ColumnUid>{0}</ColumnUid><Value>Y</Value>", colUid);
            var newValueNString = string.Format("<ColumnUid>{0}</ColumnUid><Value>N</Value>", colUid);

            if (xml.Contains(newValueYString))
            {
                Notification.StatusbarWarning(Translation.DeselectingData);
                xml = xml.Replace(newValueYString, newValueNString);
            }
            else
            {
                Notification.StatusbarWarning(Translation.SelectingData);
                xml = xml.Replace(newValueNString, newValueYString);
            }

            // Reloads the edited XML into the same data table before the form is unfrozen and the
            // status message cleared.
            dataTable.LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, xml);
            eventForm.UnFreeze();
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Supplies one help button for the configuration form BOY_23_QCC. Its item BOY_E1 explains
        /// the fields-per-column setting.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            var helpButtonList = new List<HelpButtonEntry>();

            // The text is built line by line with AppendLine, so each line of the help message
            // keeps its own line break.
            StringBuilder helpMessage = new StringBuilder();
            helpMessage.AppendLine("This fields value determines how many fields there is shown in each column on the business partner quick ");
            helpMessage.AppendLine("create window. There can be a maximum of 3 columns and there will always be minimum 2 fields in the first ");
            helpMessage.AppendLine("column. There is a minimum of 5 fields per column including the 2 permanent ones.");
            helpMessage.AppendLine();
            helpMessage.AppendLine("Example:");
            helpMessage.AppendLine("If you set the number of fields per column to 10 and chooses 10 fields to place on the quick create window, ");
            helpMessage.AppendLine("the first 8 fields will be placed in the first column and the last to in the second column.  ");

            HelpButtonEntry qcConfig = new HelpButtonEntry("BOY_23_QCC");
            qcConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_E1", Translation.NumberOfFieldsPerColumn, helpMessage.ToString()));

            helpButtonList.Add(qcConfig);

            return helpButtonList;
        }
    }
}
