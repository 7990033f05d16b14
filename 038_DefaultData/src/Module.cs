/*
 * Fills new business partner and item records with configured default values through the add-on
 * host. Form type 134 is filled by BusinessPartnerController and form type 150 by ItemController:
 * once after the form loads in add mode, again before item 1 is pressed in add mode, and again
 * after menu 1282. The defaults come from ConfigController.GetConfiguration(). They are kept in
 * the user table BOY_DEFAULT_CONFIG that SetupTables and SetupFields create, and are edited in
 * View.ConfigurationForm, opened from the module menu or a right-click entry. SetupData hooks the
 * quick-create forms so their user datasources get the same values, and ReportFeedback counts how
 * many settings differ from their baselines.
 */
using System;
using DefaultData.Control;
using DefaultData.LRF;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using BusinessPartnerController = DefaultData.Control.BusinessPartnerController;

namespace DefaultData
{
    /// <summary>
    /// Host callbacks arrive through the ModuleAdapter overrides below. The event and setup
    /// overrides call their base implementation first. SetupEventFilter instead adds to the
    /// inherited EventFilter and returns it.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Guard flag that is true only while an Apply(eventForm, true) call runs from the Add
        /// press or from menu 1282. The combo-select branch for item 40 checks it. Any combo event
        /// raised during that apply therefore does not start a second, non-add apply on the same
        /// form.
        /// </summary>
        private bool _applyDuringAdd;

        public Module(AddonData addonData)
            : base(addonData)
        {
            // Replaces the help file name the base class would otherwise use for this module.
            base.OverwrittenHelpFileName = "B1UP.chm";
        }

        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule module = new FeedbackModule("BOY_DEFAULT", "Default Data");

            // Entries are added only when ConfigController.IsCached is true. Otherwise the module
            // is returned with its id and title but no entries, and neither count is computed.
            if (ConfigController.IsCached)
            {
                module.AddEntry(new ModuleEntry("Business Partner Changes", GetBusinessPartnerChanges()));
                module.AddEntry(new ModuleEntry("Item Changes", GetItemChanges()));
            }

            return module;
        }

        public override PermissionTree SetupUserPermissionTree()
        {
            // Builds one root permission, BOY_B1UP_DD, with a single child, BOY_B1UP_DD_CONFIG.
            // The child's third argument is the same id as the configuration menu entry that
            // EventMenu handles.
            return new PermissionTree(null, new PermissionEntry("BOY_B1UP_DD", Translation.DefaultData, string.Empty, true,
                                                                new PermissionEntry("BOY_B1UP_DD_CONFIG", SboTranslation.Configuration, "BOY_DEFAULT_CONFIG")));
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Dispatch by form type. A case is reached only for events that the filter in
            // SetupEventFilter lets through, so a new case here needs a matching filter entry.
            switch (pVal.FormTypeEx)
            {
                case "134":

                    // After a form of type 134 has finished loading in add mode, the defaults are
                    // applied with false as the second argument. The Add press below passes true
                    // instead.
                    if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction &&
                        pVal.IsFormModeAdd)
                    {
                        BusinessPartnerController.Apply(eventForm, false);
                    }

                    // Before item 1 is pressed in add mode, the defaults are applied once more,
                    // this time with true. The flag is raised around the call so the item 40
                    // branch below stays idle while this apply runs.
                    if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_ADD_MODE, EventState.BeforeEvent))
                    {
                        _applyDuringAdd = true;
                        BusinessPartnerController.Apply(eventForm, true);
                        _applyDuringAdd = false;
                    }

                    // Re-applies the defaults when combo 40 is changed in add mode. This happens
                    // only when the business partner defaults are activated in the configuration,
                    // no add-time apply is in progress, and ItemChanged reports a change.
                    if (_applyDuringAdd == false && ConfigController.GetConfiguration().BusinessPartner.BpActivated && pVal.IsComboSelect("40", SAPbouiCOM.BoFormMode.fm_ADD_MODE) &&
                        pVal.ItemChanged)
                    {
                        BusinessPartnerController.Apply(eventForm, false);
                    }

                    break;

                case "150":

                    // Form type 150 gets ItemController.Apply after it loads in add mode and again
                    // before item 1 is pressed in add mode. Unlike form 134, there is no guard
                    // flag and no combo handling.
                    if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction &&
                        pVal.IsFormModeAdd)
                    {
                        ItemController.Apply(eventForm);
                    }

                    if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_ADD_MODE, EventState.BeforeEvent))
                    {
                        ItemController.Apply(eventForm);
                    }

                    break;

                case "0":

                    // Form type 0 is handled only while it is loading. It is passed to
                    // ItemController.HandlePopupEvent.
                    if (pVal.IsFormLoading())
                    {
                        try
                        {
                            ItemController.HandlePopupEvent(eventForm);
                        }
                        catch (Exception exception)
                        {
                            // The same translated template is filled twice. The log gets the whole
                            // exception, including its stack trace, while the status bar gets only
                            // the message. The exception is reported here and does not propagate
                            // out of EventItem.
                            string message = Translation.ErrorPressingPopup;
                            Log.WriteDefaultLogEntry(string.Format(message, exception));
                            Notification.StatusbarError(string.Format(message, exception.Message));
                        }
                    }

                    break;
            }
        }
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // Menu 1282 is handled only after the action. The defaults for the matching form
                // type are applied, then eventForm.Update() runs on that form.
                case "1282":

                    if (pVal.BeforeAction == false && eventForm.TypeEx == "150")
                    {
                        ItemController.Apply(eventForm);
                        eventForm.Update();
                    }

                    if (pVal.BeforeAction == false && eventForm.TypeEx == "134")
                    {
                        // Business partner forms use the same flag pattern as the Add press, so
                        // combo events on item 40 raised during this apply do not trigger another
                        // apply.
                        _applyDuringAdd = true;
                        BusinessPartnerController.Apply(eventForm, true);
                        _applyDuringAdd = false;
                        eventForm.Update();
                    }

                    break;

                case "BOY_DEFAULT_CONFIG":

                    // The configuration menus open View.ConfigurationForm only after the action.
                    // The general and item entries pass 1, and the business partner entry passes
                    // 2.
                    if (pVal.BeforeAction)
                    {
                        return;
                    }

                    new View.ConfigurationForm(1);

                    break;

                case "BOY_DEFAULT_CONFIG_ITM":

                    if (pVal.BeforeAction == false)
                    {
                        new View.ConfigurationForm(1);
                    }

                    break;

                case "BOY_DEFAULT_CONFIG_BP":

                    if (pVal.BeforeAction)
                    {
                        return;
                    }

                    new View.ConfigurationForm(2);

                    break;
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // The right-click entries are offered only when
            // IsCurrentUserB1UPSuperUserAndIsNotBrowserMode returns true. Other users still get
            // the base handling above.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() == false)
            {
                return;
            }

            switch (eventForm.TypeEx)
            {
                case "150":
                {
                    // The entry is added in the before-action phase and removed in the
                    // after-action phase, so it exists only around a right click on this form
                    // type. Its id is handled in EventMenu.
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_DEFAULT_CONFIG_ITM", Translation.DefaultDataConfiguration, AddonData.GetAddonResourceFolder() + @"\default_data.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_DEFAULT_CONFIG_ITM");
                    }

                    break;
                }

                case "134":
                {
                    // Same add-then-remove pattern for form type 134, using the business partner
                    // entry id that EventMenu maps to page 2.
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_DEFAULT_CONFIG_BP", Translation.DefaultDataConfiguration, AddonData.GetAddonResourceFolder() + @"\default_data.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_DEFAULT_CONFIG_BP");
                    }

                    break;
                }
            }
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Creates the table that holds every default. It is not bound to a business object,
            // and all fields in SetupFields are added to it.
            UserDefinedTables.Add("BOY_DEFAULT_CONFIG", "Default Data Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FIX", "Item Fixed Asset", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_INV", "Item Inventory Item", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_SAL", "Item Sales Item", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PUR", "Item Purchase Item", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_ART", "Item Type", 1, "I", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PHA", "Item Phantom Item", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_ISM", "Item Issue Method", 1, "B", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_MAN", "Item Manufacturer", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_SHP", "Item Shipping Type", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_VEN", "Item Default Vendor", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PU", "Item Purchase Unit", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PPU", "Item Packing Purchase Unit", 8, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_PPQ", "Item Packing Purchase Quantity", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_CUST", "Item Customs Group", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_GROUP", "Item Group", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_IGAP", "Item Group Auto", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PTAX", "Item Purchase Tax", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_SU", "Item Sales Unit", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PSU", "Item Packing Sales Unit", 8, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_PSQ", "Item Packing Sales Quantity", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_STAX", "Item Sales Tax", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_WHU", "Item Inventory Unit", 20, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_REQ", "Item Required Stock", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_MIN", "Item Minimum Stock", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_MAX", "Item Maximum Stock", ref metadataChanges);
            // "N".PadLeft(64, 'N') yields a string of 64 N characters, filling the 64-character
            // field completely.
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_IPROP", "Item Properties", 64, "N".PadLeft(64, 'N'), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_IPTAXT", "Item Properties", 1, "Y", true, ref metadataChanges);

            // The business partner fields start here. BOY_FPT defaults to C, the same baseline
            // that GetBusinessPartnerChanges uses for the type, and the group and price list
            // fields default to 0.
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPT", "BP Type", 1, "C", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPGC", "BP Customer Group", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPSC", "BP Supplier Group", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPV", "BP Currency", 3, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPFA", "BP Shipment type", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPPR", "BP Project", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPOM", "BP Territory", 201, ref metadataChanges);
            UserDefinedFields.AddPercentage("BOY_DEFAULT_CONFIG", "BOY_FPRG", "BP Interes on Arraes", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPPL", "BP Customer Pricelist", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPPLS", "BP Supplier Pricelist", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddPercentage("BOY_DEFAULT_CONFIG", "BOY_FPSR", "BP Discount", ref metadataChanges);
            UserDefinedFields.AddSum("BOY_DEFAULT_CONFIG", "BOY_FPKM", "BP Credit Limit", ref metadataChanges);
            UserDefinedFields.AddSum("BOY_DEFAULT_CONFIG", "BOY_FPFM", "BP Commitment Level", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPHE", "BP Holiday", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPBL", "BP Bank Country", 3, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPBB", "BP Bank Name", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPBK", "BP Bank Account", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMT", "BP Tax Type Customer", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMG", "BP Tax Group Customer", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMTL", "BP Tax Type Supplier", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMGL", "BP Tax Group Supplier", 8, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_BPLANG", "BP Language", 10, "-1", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_BPACT", "BP Activated", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_BPPROP", "BP Properties", 64, "N".PadLeft(64, 'N'), true, ref metadataChanges);
        }

        public override void SetupData()
        {
            base.SetupData();

            // Unsubscribing before subscribing keeps exactly one handler attached even if
            // SetupData runs more than once. The handlers are static methods, so the removal
            // matches the earlier subscription.
            QuickCreate.View.QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent -= ModuleFormBusinessPartnerLoadedEvent;
            QuickCreate.View.QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent += ModuleFormBusinessPartnerLoadedEvent;

            QuickCreate.View.QuickCreateItemForm.FormItemLoadedEvent -= ModuleFormItemLoadedEvent;
            QuickCreate.View.QuickCreateItemForm.FormItemLoadedEvent += ModuleFormItemLoadedEvent;
        }

        /// <summary>
        /// Fills the quick-create business partner form from the configuration. The group depends
        /// on the card type: cCustomer and cLid take GroupCustomer, and cSupplier takes
        /// GroupSupplier. Any other value throws ArgumentOutOfRangeException before the form is
        /// touched.
        /// </summary>
        static void ModuleFormBusinessPartnerLoadedEvent(B1Form loadedForm, SAPbobsCOM.BoCardTypes defaultCardType)
        {
            DefaultData.Model.ConfigBusinessPartner config = ConfigController.GetConfiguration().BusinessPartner;

            int groupCode;

            switch (defaultCardType)
            {
                case SAPbobsCOM.BoCardTypes.cCustomer:
                case SAPbobsCOM.BoCardTypes.cLid:
                    groupCode = config.GroupCustomer;
                    break;
                case SAPbobsCOM.BoCardTypes.cSupplier:
                    groupCode = config.GroupSupplier;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("defaultCardType");
            }

            SBO.UI.FormItemCollections.UserDatasourceCollection userDatasourceCollection = loadedForm.UserDatasources;

            // A group of 0 leaves the form's group datasource as loaded. For example, cSupplier
            // with GroupSupplier 105 writes 105, while a GroupSupplier of 0 writes nothing.
            if (groupCode != 0)
            {
                userDatasourceCollection["BOY_23_11U"].ValueAsInteger = groupCode;
            }

            // From here every value is written unconditionally, so empty strings and zeros from
            // the configuration replace whatever the form loaded with. BOY_23_60 is set to Y on
            // every call.
            userDatasourceCollection["BOY_23_60"].ValueAsString = "Y";
            userDatasourceCollection["BOY_23_64U"].ValueAsString = config.Currency;
            userDatasourceCollection["BOY_23_70U"].ValueAsInteger = config.ShipmentType;
            userDatasourceCollection["BOY_23_71U"].ValueAsString = config.Project;
            userDatasourceCollection["BOY_23_47"].ValueAsString = config.TaxTypeCustomer;
            userDatasourceCollection["BOY_23_48"].ValueAsString = config.TaxGroupCustomer;
            userDatasourceCollection["BOY_23_49"].ValueAsString = config.TaxTypeSupplier;
            userDatasourceCollection["BOY_23_50"].ValueAsString = config.TaxGroupSupplier;
            userDatasourceCollection["BOY_23_51U"].ValueAsInteger = config.PricelistCustomer;
            userDatasourceCollection["BOY_23_52"].ValueAsInteger = config.PricelistSupplier;
            userDatasourceCollection["BOY_23_53"].ValueAsDecimal = config.InterestOnArrears;
            userDatasourceCollection["BOY_23_54U"].ValueAsDecimal = config.Discount;
            userDatasourceCollection["BOY_23_55U"].ValueAsDecimal = config.CreditLimit;
            userDatasourceCollection["BOY_23_56"].ValueAsDecimal = config.CommitmentLevel;
            userDatasourceCollection["BOY_23_57"].ValueAsString = config.BankCountry;
            userDatasourceCollection["BOY_23_58"].ValueAsString = config.BankName;
            userDatasourceCollection["BOY_23_59"].ValueAsString = config.BankAccount;
            userDatasourceCollection["BOY_23_U2"].ValueAsString = config.BpProperties;
        }

        /// <summary>
        /// Fills the quick-create item form. Boolean settings become Y or N, the other settings are
        /// copied as stored, and BOY_23_51 is set to Y on every load.
        /// </summary>
        static void ModuleFormItemLoadedEvent(B1Form loadedForm)
        {
            DefaultData.Model.ConfigItem config = ConfigController.GetConfiguration().Item;

            loadedForm.UserDatasources["BOY_23_06"].ValueAsString = config.InventoryItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_07"].ValueAsString = config.SalesItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_08"].ValueAsString = config.PurchaseItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_51"].ValueAsString = "Y";
            loadedForm.UserDatasources["BOY_23_30"].ValueAsString = config.Type;
            loadedForm.UserDatasources["BOY_23_31"].ValueAsInteger = config.ShipmentType;
            loadedForm.UserDatasources["BOY_23_32"].ValueAsInteger = config.Manufacturer;
            loadedForm.UserDatasources["BOY_23_33"].ValueAsString = config.DefaultVendor;
            loadedForm.UserDatasources["BOY_23_34"].ValueAsString = config.IssueMethod;
            loadedForm.UserDatasources["BOY_23_35"].ValueAsString = config.PurchaseUnit;
            loadedForm.UserDatasources["BOY_23_36"].ValueAsString = config.PackagePurchaseUnit;
            loadedForm.UserDatasources["BOY_23_37"].ValueAsDecimal = config.PackagePurchaseQuantity;
            loadedForm.UserDatasources["BOY_23_38"].ValueAsString = config.SalesUnit;
            loadedForm.UserDatasources["BOY_23_39"].ValueAsString = config.PackageSalesUnit;
            loadedForm.UserDatasources["BOY_23_40"].ValueAsDecimal = config.PackageSalesQuantity;
            loadedForm.UserDatasources["BOY_23_41"].ValueAsString = config.WarehouseUnit;
            loadedForm.UserDatasources["BOY_23_42"].ValueAsDecimal = config.RequiredStock;
            loadedForm.UserDatasources["BOY_23_43"].ValueAsDecimal = config.MinimumStock;
            loadedForm.UserDatasources["BOY_23_44"].ValueAsDecimal = config.MaximumStock;
            loadedForm.UserDatasources["BOY_23_45"].ValueAsString = config.PurchaseTax;
            loadedForm.UserDatasources["BOY_23_46"].ValueAsString = config.SalesTax;
            loadedForm.UserDatasources["BOY_23_47"].ValueAsInteger = config.CustomsGroup;
            loadedForm.UserDatasources["BOY_23_48"].ValueAsString = config.FixedAssetItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_49"].ValueAsString = config.PhantomItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_U1"].ValueAsString = config.ItemProperties;

            // Maps the purchase tax type code to an integer: Y gives 0, N gives 1 and U gives 2.
            // Any other code, including null, matches no case and leaves BOY_23_U32 as the form
            // loaded it.
            switch (config.ItemPurchaseTaxType)
            {
                case "Y":
                    loadedForm.UserDatasources["BOY_23_U32"].ValueAsInteger = 0;
                    break;

                case "U":
                    loadedForm.UserDatasources["BOY_23_U32"].ValueAsInteger = 2;
                    break;
                case "N":
                    loadedForm.UserDatasources["BOY_23_U32"].ValueAsInteger = 1;
                    break;
            }
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The module menu entry is not created under browser access, in line with the
            // browser-mode check for the right-click entries.
            if (Addon.IsBrowserAccess() == false)
            {
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_DEFAULT_CONFIG", Translation.DefaultDataConfiguration);
            }
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // The filter lists these events: menu clicks without restriction, item 1 presses on
            // forms 134 and 150, right clicks on both forms, form loads on 134, 0 and 150, and
            // combo selects only on item 40 of form 134.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);

            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("134", new B1EventFilterItem("1")),
                                new B1EventFilterForm("150", new B1EventFilterItem("1")));

            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new B1EventFilterForm("134"),
                            new B1EventFilterForm("150"));

            EventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("134"),
                            new B1EventFilterForm("0")
                            ,new B1EventFilterForm("150"));

            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new B1EventFilterForm("134", new B1EventFilterItem("40")));

            return EventFilter;
        }

        /// <summary>
        /// Counts item settings that differ from their baseline, adding one per differing setting.
        /// Example: InventoryItem false, Manufacturer 5 and MinimumStock 2.5, with everything else
        /// at baseline, gives 3. Group, group auto, properties and purchase tax type are not part
        /// of the count.
        /// </summary>
        static int GetItemChanges()
        {
            DefaultData.Model.ConfigItem config = ConfigController.GetConfiguration().Item;
            int returnValue = 0;

            if (config.FixedAssetItem)
            {
                returnValue++;
            }

            if (config.InventoryItem == false)
            {
                returnValue++;
            }

            if (config.SalesItem == false)
            {
                returnValue++;
            }

            if (config.PurchaseItem == false)
            {
                returnValue++;
            }

            if (config.Type != "I")
            {
                returnValue++;
            }

            if (config.PhantomItem)
            {
                returnValue++;
            }

            if (config.IssueMethod != "B")
            {
                returnValue++;
            }

            if (config.Manufacturer != -1)
            {
                returnValue++;
            }

            if (config.ShipmentType != 0)
            {
                returnValue++;
            }

            // String settings count only when non-empty, so null and empty both mean unchanged.
            // Type and IssueMethod are compared with != instead, so a null there does count.
            if (string.IsNullOrEmpty(config.DefaultVendor) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.PurchaseUnit) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.PackagePurchaseUnit) == false)
            {
                returnValue++;
            }

            if (config.PackagePurchaseQuantity != 0m)
            {
                returnValue++;
            }

            if (config.CustomsGroup != -1)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.PurchaseTax) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.SalesUnit) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.PackageSalesUnit) == false)
            {
                returnValue++;
            }

            if (config.PackageSalesQuantity != 0m)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.SalesTax) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.WarehouseUnit) == false)
            {
                returnValue++;
            }

            if (config.RequiredStock != 0m)
            {
                returnValue++;
            }

            if (config.MinimumStock != 0m)
            {
                returnValue++;
            }

            if (config.MaximumStock != 0m)
            {
                returnValue++;
            }

            return returnValue;
        }

        /// <summary>
        /// Business partner settings are counted the same way: the type against C, groups, shipment
        /// type and price lists against 0, decimals against 0m, and strings when not null or empty.
        /// Example: Type S, Currency EUR and CreditLimit 1000 give 3.
        /// </summary>
        static int GetBusinessPartnerChanges()
        {
            DefaultData.Model.ConfigBusinessPartner config = ConfigController.GetConfiguration().BusinessPartner;
            int returnValue = 0;

            if (config.Type != "C")
            {
                returnValue++;
            }

            if (config.GroupCustomer != 0)
            {
                returnValue++;
            }

            if (config.GroupSupplier != 0)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.Currency) == false)
            {
                returnValue++;
            }

            if (config.ShipmentType != 0)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.Project) == false)
            {
                returnValue++;
            }

            // Territory and TerritoryDescription are counted separately, so a territory that also
            // has a description adds 2.
            if (string.IsNullOrEmpty(config.Territory) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.TerritoryDescription) == false)
            {
                returnValue++;
            }

            if (config.InterestOnArrears != 0m)
            {
                returnValue++;
            }

            if (config.PricelistCustomer != 0)
            {
                returnValue++;
            }

            if (config.PricelistSupplier != 0)
            {
                returnValue++;
            }

            if (config.Discount != 0m)
            {
                returnValue++;
            }

            if (config.CreditLimit != 0m)
            {
                returnValue++;
            }

            if (config.CommitmentLevel != 0m)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.Holidays) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.BankCountry) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.BankName) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.BankAccount) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.TaxTypeCustomer) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.TaxGroupCustomer) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.TaxTypeSupplier) == false)
            {
                returnValue++;
            }

            if (string.IsNullOrEmpty(config.TaxGroupSupplier) == false)
            {
                returnValue++;
            }

            return returnValue;
        }
    }
}
