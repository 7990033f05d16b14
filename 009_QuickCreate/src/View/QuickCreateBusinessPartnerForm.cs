/*
 * A quick-create dialog for business partners. It builds the form in code or loads it from a
 * cached XML file, fills its combo boxes and defaults on open, and reacts to item, menu and
 * right-click events. When Add is pressed it copies the form's user datasources into a new
 * SAPbobsCOM business partner, adds it, and writes the new code into the form that launched the
 * dialog. The user datasources keyed by the UserDatasources constants are the shared state between
 * handlers. UDF items are numbered by their place in the sorted list of configured business
 * partner fields, so layout, default filling, saving and search-result filling must walk that list
 * in the same order. A provider search runs on a thread-pool worker and fills the same datasources
 * when exactly one result comes back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using SAPbobsCOM;
using SAPbouiCOM;
using QuickCreate.Control;
using QuickCreate.LRF;
using QuickCreate.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Shared.Control;

namespace QuickCreate.View
{
    /// <summary>
    /// Adapter for the quick-create form type. The item and right-click handlers ignore events from
    /// other form types by comparing against FormType.
    /// </summary>
    public class QuickCreateBusinessPartnerForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id, also used as the key for the cached XML file in DesignForm and checked by
        /// SetValidValuesAndDefaultValueGroupCbx.
        /// </summary>
        public const string FormType = "BOY_23_01";
        /// <summary>
        /// Label width shared by the code and name labels, the hidden labels for standard fields
        /// and the UDF labels, so every label column has the same width.
        /// </summary>
        private const int StaticTextsWidth = 140;
        private const int EditTextsWith = 150;
        private const int ComboBoxWidth = 150;
        /// <summary>
        /// The Add button is created with AddOk; pressing it starts the duplicate tax id check and
        /// then HandleBpAdd.
        /// </summary>
        public struct Buttons
        {
            public const string Add = "BOY_23_31";
        }

        /// <summary>
        /// Combo box item UIDs. DesignForm binds each one to the user datasource of the same
        /// meaning, and EventItem reacts to selections in Type, AddressCountry, NumberSeriesType
        /// and Group.
        /// </summary>
        public struct ComboBoxes
        {
            public const string Type = "BOY_23_10";
            public const string Group = "BOY_23_11";
            public const string AddressCountry = "BOY_23_12";
            public const string PaymentTerms = "BOY_23_13";
            public const string AddressState = "BOY_23_62";
            public const string Currency = "BOY_23_64";
            public const string ShippingType = "BOY_23_70";
            public const string SalesEmployee = "BOY_23_72";
            public const string Language = "BOY_23_73";
            public const string PaymentPriceList = "BOY_23_78";
            public const string NumberSeriesType = "BOY_CB1";
            public const string VatStatus = "BOY_CB2";
            public const string VatGroup = "BOY_CB3";
        }

        /// <summary>
        /// Pressing the provider button combo starts a search, while selecting a different provider
        /// in it re-marks the searchable fields.
        /// </summary>
        private struct ButtonComboboxes
        {
            public const string Provider = "BOY_23_BC1";
        }

        /// <summary>
        /// Choose-from-list UIDs attached to the territory and project edit texts. EventItem reads
        /// the selected row back from them.
        /// </summary>
        private struct ChooseFromList
        {
            public const string Territory = "BOY_23_CL1";
            public const string Project = "BOY_23_CL2";
        }

        /// <summary>
        /// Edit text item UIDs. Configured business partner fields refer to these through ItemUid,
        /// and each field's label has the same UID with "L" appended.
        /// </summary>
        public struct EditTexts
        {
            public const string Code = "BOY_23_14";
            public const string Name = "BOY_23_15";
            public const string Address = "BOY_23_16";
            public const string AddressZipCode = "BOY_23_17";
            public const string AddressCity = "BOY_23_18";
            public const string FederalTaxId = "BOY_23_19";
            public const string Phone = "BOY_23_34";
            public const string Phone2 = "BOY_23_65";
            public const string Mobile = "BOY_23_66";
            public const string Fax = "BOY_23_67";
            public const string Email = "BOY_23_68";
            public const string Website = "BOY_23_69";
            public const string ContactId = "BOY_23_74";
            public const string ContactPhone = "BOY_23_75";
            public const string ContactEmail = "BOY_23_76";
            public const string AddressStreet = "BOY_23_77";
            public const string PaymentTotalDiscount = "BOY_23_79";
            public const string PaymentCreditLimit = "BOY_23_80";
            public const string ContactPhone2 = "BOY_23_85";
            public const string ContactFax = "BOY_23_86";
            public const string ContactMobil = "BOY_23_87";
            public const string ContactTitle = "BOY_23_88";
            public const string ContactPosition = "BOY_23_89";
            public const string AdditionalId = "BOY_23_E1";
            public const string AddressCounty = "BOY_23_E2";
            public const string Territory = "BOY_23_E3";
            public const string Project = "BOY_23_71";
        }

        
        /// <summary>
        /// ExpandWidth1 and ExpandWidth2 are empty labels used only as anchors for the second and
        /// third field columns. Code and Name are the fixed labels of the header rows.
        /// </summary>
        internal struct StaticText
        {
            public const string ExpandWidth1 = "BOY_23_81";
            public const string ExpandWidth2 = "BOY_23_82";
            public const string Code = "BOY_23_14L";
            public const string Name = "BOY_23_15L";
            public const string SearchInfo = "BOY_23_83";
        }

        /// <summary>
        /// User datasource UIDs. Several have no visible item, such as ParentFormUid, the tax,
        /// bank, interest and property values and UseAdditionalData. These are filled by code and
        /// read by SetVatDefaults and ApplyAdditionalData.
        /// </summary>
        public struct UserDatasources
        {
            public const String Type = "BOY_23_10U";
            public const string Group = "BOY_23_11U";
            public const string Country = "BOY_23_12U";
            public const string PaymentTerms = "BOY_23_13U";
            public const string State = "BOY_23_62U";
            public const string Currency = "BOY_23_64U";
            public const string ShippingType = "BOY_23_70U";
            public const string Project = "BOY_23_71U";
            public const string SalesEmployee = "BOY_23_72U";
            public const string Language = "BOY_23_73U";
            public const string PriceListCustomer = "BOY_23_51U";
            public const string NumberSeriesType = "BOY_23_91U";
            public const string VatStatus = "BOY_CB4";
            public const string VatGroup = "BOY_CB5";
            public const string Code = "BOY_23_14U";
            public const string Name = "BOY_23_15U";
            public const string Address = "BOY_23_16U";
            public const string ZipCode = "BOY_23_17U";
            public const string City = "BOY_23_18U";
            public const string FederalTaxId = "BOY_23_19U";
            public const string Phone = "BOY_23_34U";
            public const string Phone2 = "BOY_23_65U";
            public const string Mobile = "BOY_23_66U";
            public const string Fax = "BOY_23_67U";
            public const string Email = "BOY_23_68U";
            public const string Website = "BOY_23_69U";
            public const string AdditionalId = "BOY_23_U1";
            public const string AddressCounty = "BOY_23_U3";
            public const string ContactId = "BOY_23_74U";
            public const string ContactPhone1 = "BOY_23_75U";
            public const string ContactEmail = "BOY_23_76U";
            public const string AddressStreet = "BOY_23_77U";
            public const string TotalDiscount = "BOY_23_54U";
            public const string CreditLimit = "BOY_23_55U";
            public const string ContactPhone2 = "BOY_23_81U";
            public const string ContactFax = "BOY_23_82U";
            public const string ContactMobil = "BOY_23_83U";
            public const string ContactTitle = "BOY_23_88U";
            public const string ContactPosition = "BOY_23_89U";
            public const string TerritoryDescription = "BOY_23_U4";
            public const string TerritoryId = "BOY_23_U5";
            /// <summary>
            /// Holds the UID of the form that opened the dialog, so HandleBpAdd can hand the new
            /// code back to it.
            /// </summary>
            public const string ParentFormUid = "BOY_23_32";
            public const string TaxTypeCustomer = "BOY_23_47";
            public const string TaxGroupCustomer = "BOY_23_48";
            public const string TaxTypeSupplier = "BOY_23_49";
            public const string TaxGroupSupplier = "BOY_23_50";
            public const string PriceListSupplier = "BOY_23_52";
            public const string InterestOnArrears = "BOY_23_53";
            public const string CommitmentLimit = "BOY_23_56";
            public const string BankCountryCode = "BOY_23_57";
            public const string BankCode = "BOY_23_58";
            public const string BankAccount = "BOY_23_59";
            /// <summary>
            /// Only the value "Y" makes QuickAddBusinessPartner call ApplyAdditionalData.
            /// </summary>
            public const string UseAdditionalData = "BOY_23_60";
            public const string Properties = "BOY_23_U2";
            public const string Provider = "BOY_23_90U";
            public const string ProviderUid = "BOY_23_92U";
            public const string CompanyStatus = "BOY_23_93U";
        }

        /// <summary>
        /// Linked button UIDs. The territory button is created only when the territory field is
        /// configured to show.
        /// </summary>
        private struct LinkedButtons
        {
            public const string PaymentTerms = "BOY_23_30";
            public const string Territory = "BOY_23_LB1";
        }

        public delegate void QuickCreateBusinessPartnerHandler(B1Form quickCreateBusinessPartnerForm, SAPbobsCOM.BusinessPartners bp);

        /// <summary>
        /// Signature of the load notification: the freshly prepared form and the card type it
        /// opened with.
        /// </summary>
        public delegate void FormQuickCreateBusinessPartnerLoadedHandler(B1Form loadedForm, BoCardTypes defaultCardType);

        /// <summary>
        /// Raised by OpenForm after the other defaults are set but before SetVatDefaults. Values a
        /// subscriber writes into the customer or supplier tax datasources are therefore copied
        /// into the VAT fields.
        /// </summary>
        public static event FormQuickCreateBusinessPartnerLoadedHandler FormBusinessPartnerLoadedEvent;

        /// <summary>
        /// Binds the adapter to FormType so the base class routes events of this form here.
        /// </summary>
        public QuickCreateBusinessPartnerForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Dispatches item events after the base handler. The Type branch is a separate if, so the
        /// else-if chain below it is still evaluated for the same event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form f)
        {
            base.EventItem(pVal, f);
            if (pVal.FormTypeEx != FormType) return;
            // Fires on every Type selection, with no ItemChanged check. Each of the four steps
            // reads the newly stored Type value, so the number series, group list, payment terms
            // and VAT values all follow the chosen card type.
            if (pVal.IsComboSelect(ComboBoxes.Type))
            {
                HandleBusinessPartnerTypeComboboxSwitch(f);
                SetValidValuesAndDefaultValueGroupCbx(f);
                SetDefaultValuePaymentTerms(f);
                // The Type datasource holds the enum's integer value as set up in OpenForm, so the
                // cast gives back the card type.
                SetVatDefaults(f, (BoCardTypes) f.UserDatasources[UserDatasources.Type].ValueAsInteger);
            }
            // A new country invalidates the chosen state, so SetValidStates clears it and reloads
            // the state list.
            if (pVal.IsComboSelect(ComboBoxes.AddressCountry) && pVal.ItemChanged)
            {
                SetValidStates(f);
            }
            else if (pVal.IsItemPressed(Buttons.Add))
            {
                // The duplicate check runs only when the QuickCreate configuration turns it on;
                // otherwise the add goes ahead directly.
                var configuration = ConfigurationController.GetConfiguration();
                if (configuration.QuickCreate.CheckFederalTaxIdDuplicates)
                {
                    var taxId = f.UserDatasources[UserDatasources.FederalTaxId].ValueAsString;
                    var cardType = f.UserDatasources[UserDatasources.Type].ValueAsInteger;
                    // The lookup runs even for an empty tax id, but an empty id never triggers the
                    // prompt because of the second condition.
                    if (FederalTaxIdController.FederalTaxdIdInUse(taxId, cardType) && !string.IsNullOrEmpty(taxId))
                    {
                        // Only a true answer proceeds; otherwise nothing is added and the form
                        // keeps its input.
                        var continueAction = Notification.Prompt(Translation.FederalTaxIdIsAlreadyInUseDoYouWishToContinue, SboTranslation.Yes, SboTranslation.No, false);

                        if (continueAction)
                        {
                            HandleBpAdd(f);
                        }
                    }
                    else
                    {
                        HandleBpAdd(f);
                    }
                }
                else
                {
                    HandleBpAdd(f);
                }
            }
            else if (pVal.IsItemPressed(ButtonComboboxes.Provider) && f.UserDatasources[UserDatasources.Provider].ValueAsString != Translation.Provider)
            {
                if (SearchTermsAreValid(f))
                {
                    // ExecuteSearch only queues the work and returns at once; the results arrive
                    // later on a pool thread.
                    ExecuteSearch(f, GetSelectedProvider(f));
                }
            }
            else if (pVal.IsComboSelect(ButtonComboboxes.Provider) && pVal.ItemChanged)
            {
                UnmarkSearchableFields(f);
                MarkProviderSpecificSearchableFields(f);
            }
            else if (pVal.IsComboSelect(ComboBoxes.NumberSeriesType) && pVal.ItemChanged)
            {
                HandleNumberingOptionComboboxSwitch(f);
            }
            else if (pVal.IsComboSelect(ComboBoxes.Group))
            {
                HandleGroupComboBoxSelect(f);
            }
            else if(pVal.IsChooseFromList(EditTexts.Territory, ChooseFromList.Territory))
            {
                f.UserDatasources[UserDatasources.TerritoryDescription].ValueAsString = pVal.SelectedObjects.GetValueAsString("descript",pVal.Row);
                f.UserDatasources[UserDatasources.TerritoryId].ValueAsInteger = pVal.SelectedObjects.GetValueAsInteger("territryID", pVal.Row);
            }
            else if (pVal.IsItemPressed(LinkedButtons.Territory))
            {
                // Opens the linked object form for the stored territory id; with no territory
                // chosen that id is 0.
                SBO.UI.Connection.SboApplication.OpenForm("200", f.UserDatasources[UserDatasources.TerritoryId].ValueAsInteger);
            }
            else if (pVal.IsValidate(EditTexts.Territory))
            {
                // Clearing the territory text by hand resets the id to 0, so the add skips the
                // territory instead of sending a stale id.
                if (string.IsNullOrEmpty(f.EditTexts[EditTexts.Territory].ValueAsString))
                {
                    f.UserDatasources[UserDatasources.TerritoryId].ValueAsInteger = 0;
                }
            }
            else if(pVal.IsChooseFromList(EditTexts.Project, ChooseFromList.Project))
            {
                // Only the first selected row is used.
                var prjCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
                f.EditTexts[EditTexts.Project].SetDatasourceValue(prjCode);

                // If the form is in OK mode, it is switched to update mode after the project is
                // set.
                if (f.Mode == BoFormMode.fm_OK_MODE)
                {
                    f.SwitchToUpdate();
                }
            }
        }

        /// <summary>
        /// Reads the group code just selected and writes that group's price list into
        /// PriceListCustomer. That datasource is bound to the price list combo and is used by
        /// ApplyAdditionalData for customers and leads.
        /// </summary>
        private static void HandleGroupComboBoxSelect(B1Form f)
        {
            var groupCode = f.UserDatasources[UserDatasources.Group].ValueAsInteger;
            var bpGroup=BpGroupController.GetBpGroupByGroupCode(groupCode);
            f.UserDatasources[UserDatasources.PriceListCustomer].ValueAsInteger = bpGroup.PriceList;
        }

        /// <summary>
        /// Handles the two menu entries that EventRightClick adds. The configuration form opens
        /// only in the after-action event, while the clear entry runs without a BeforeAction check.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form f)
        {
            base.EventMenu(pVal, f);
            switch (pVal.MenuUID)
            {
                case "BOY_23_QUIC_QCCONFB":
                    if(!pVal.BeforeAction)
                        ConfigurationForm.OpenForm();
                    break;
                case "BOY_23_QCRCCF":
                    ClearFields(f);
                    break;
            }
        }

        /// <summary>
        /// Adds the configuration and clear entries to the right-click menu just before it opens
        /// and removes them afterwards, so they exist only while this form's context menu is
        /// showing. Users who are not additional super users, or who are in browser mode, never see
        /// them.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                if (eventForm.TypeEx == FormType)
                {
                    if (pVal.BeforeAction)
                    {
                        var configurationMenuItem = RightClickController.GetRightClickMenuItemParent();

                        configurationMenuItem.AddMenuItem("BOY_23_QUIC_QCCONFB", Translation.QuickCreateConfiguration, AddonData.GetAddonResourceFolder() + "\\quick_create.bmp");

                        configurationMenuItem.AddMenuItem("BOY_23_QCRCCF", "Clear Fields");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_23_QUIC_QCCONFB");
                        B1MenuItem.RemoveMenuItem("BOY_23_QCRCCF");
                    }
                }
            }
        }

        /// <summary>
        /// Opens a new quick-create form. The launch option restricts which card types are offered
        /// and which one is selected. Every preparation step runs while the form is frozen, and the
        /// order matters because later steps read datasources that earlier steps set.
        /// </summary>
        public static void OpenForm(string parentUid, QuickCreateBusinessPartnerLaunchOption launchOption)
        {
            var canAddCustomers = true;
            var canAddSuppliers = true;
            var canAddLeads = true;
            // Any other value, for example all types, leaves all three flags true. With
            // OnlySuppliers only the supplier entry is offered.
            switch (launchOption.AllowedBusinessPartnerTypes)
            {
                case AllowedBusinessPartnerTypes.OnlyCustomers:
                    canAddLeads = false;
                    canAddSuppliers = false;
                    break;
                case AllowedBusinessPartnerTypes.OnlySuppliers:
                    canAddLeads = false;
                    canAddCustomers = false;
                    break;
                case AllowedBusinessPartnerTypes.LeadsAndCustomers:
                    canAddSuppliers = false;
                    break;
            }

            // Counts each opening of the dialog.
            Module.FeedbackUseOfBusinessPartner++;

            // Returns either the form loaded from the cached XML or a freshly built one; both have
            // the same items and datasources.
            var f = DesignForm();

            try
            {
                // The finally block unfreezes the form even when a step below throws.
                f.Freeze();

                // Remembered so HandleBpAdd can look up the parent form before this form closes.
                f.UserDatasources[UserDatasources.ParentFormUid].ValueAsString = parentUid;

                var cb = f.ComboBoxes[ComboBoxes.Type];
                var validValues = new Dictionary<string, string>();

                // Keys are the enum's integer values as strings, the same strings that
                // HandleBusinessPartnerTypeComboboxSwitch switches on.
                if (canAddCustomers)
                    validValues.Add(Convert.ToInt32(BoCardTypes.cCustomer).ToString(), SboTranslation.Customer);
                if (canAddLeads)
                    validValues.Add(Convert.ToInt32(BoCardTypes.cLid).ToString(), SboTranslation.Lead);
                if (canAddSuppliers)
                    validValues.Add(Convert.ToInt32(BoCardTypes.cSupplier).ToString(), SboTranslation.Supplier);

                cb.SetValidValues(validValues);

                f.ComboBoxes[ComboBoxes.AddressCountry].SetValidValues(ValidValuesHelper.Common.Countries);

                f.ComboBoxes[ComboBoxes.Currency].SetValidValues(ValidValuesHelper.Common.Currencies);

                f.ComboBoxes[ComboBoxes.PaymentTerms].SetValidValues(ValidValuesHelper.Common.PaymentTerms);

                // Starts with an empty entry keyed "0", so "no shipping type" maps to 0, which
                // ApplyAdditionalData skips. The Where clause drops any source entry that also
                // uses key "0", because Dictionary.Add would throw on the duplicate.
                var shippingTypeValidValues = new Dictionary<string, string> {{"0", string.Empty}};

                foreach (var shippingType in ValidValuesHelper.Common.ShippingTypes.Where(shippingType => !shippingTypeValidValues.ContainsKey(shippingType.Key)))
                {
                    shippingTypeValidValues.Add(shippingType.Key, shippingType.Value);
                }

                f.ComboBoxes[ComboBoxes.ShippingType].SetValidValues(shippingTypeValidValues);

                f.ComboBoxes[ComboBoxes.SalesEmployee].SetValidValues(ValidValuesHelper.Common.SalesEmployees);

                f.ComboBoxes[ComboBoxes.Language].SetValidValues(ValidValuesHelper.Common.Languages);

                var pricelists = ValidValuesHelper.Common.Pricelists;

                // Puts an empty entry keyed "0" first; a price list of 0 means none, and
                // ApplyAdditionalData then leaves PriceListNum untouched.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", ""), ref pricelists);

                f.ComboBoxes[ComboBoxes.PaymentPriceList].SetValidValues(pricelists);

                // The invariant culture gives plain digits such as "1", matching the combo keys
                // built above.
                var defaultType = ((int) launchOption.DefaultType).ToString(CultureInfo.InvariantCulture);

                f.UserDatasources[UserDatasources.Type].ValueAsString = defaultType;


                // Must follow the Type assignment, because the group list depends on whether Type
                // is 1 (supplier).
                SetValidValuesAndDefaultValueGroupCbx(f);

                f.ComboBoxes[ComboBoxes.VatStatus].SetValidValues(ValidValuesHelper.Common.GetVatStatus(BpVatStatusKeyOption.OnlyShortName));

                // Both tax types start as "Y". SetVatDefaults copies the one matching the card
                // type into VatStatus, and ApplyAdditionalData maps "Y" to vLiable.
                f.UserDatasources[UserDatasources.TaxTypeCustomer].ValueAsString = "Y";
                f.UserDatasources[UserDatasources.TaxTypeSupplier].ValueAsString = "Y";

                // Language, sales employee and country start from the company's own settings.
                var companyInfo = B1CompanyInfo.GetCompanyInfo();

                f.UserDatasources[UserDatasources.Language].ValueAsInteger = companyInfo.DefaultLanguage;
                f.UserDatasources[UserDatasources.SalesEmployee].ValueAsInteger = companyInfo.DefaultSalesEmployee;
                f.UserDatasources[UserDatasources.Country].ValueAsString = companyInfo.Address.Country;

                // The series list depends on which card types are allowed, not on the default
                // type: customer series whenever customers or leads are allowed, supplier series
                // only for supplier-only launches.
                if(canAddCustomers || canAddLeads)
                    HandleSeriesSelectionComboboxOnLoadAndSwitch(f, BusinessPartnerNumberSeriesType.Customer);
                else
                    HandleSeriesSelectionComboboxOnLoadAndSwitch(f, BusinessPartnerNumberSeriesType.Supplier);

                // Fills the UDF combos and their defaults now that DesignForm has created the
                // BOY_U items.
                SetValidValuesForUdf(f);

                var amountOfActiveProviders = ProviderController.GetActiveProviders().Count;

                var providerCombobox = f.ButtonComboboxes[ButtonComboboxes.Provider];
                
                // The provider controls appear only when at least one provider is active. The
                // provider button then becomes the default button, and the searchable fields of
                // the preselected provider are marked.
                if (amountOfActiveProviders > 0)
                {
                    f.DefButton = ButtonComboboxes.Provider;

                    providerCombobox.Visible = true;

                    PopulateProviderButtonCombobox(f);

                    SetDefaultProvider(f);

                    MarkProviderSpecificSearchableFields(f);
                }
                else
                {
                    providerCombobox.Visible = false;
                }

                // Needs the Country value set above to load the matching states.
                SetValidStates(f);

                // Payment terms follow the launch option's default type rather than the Type
                // datasource, though both were set to the same value above.
                SetDefaultValuePaymentTerms(launchOption.DefaultType, f);

                NotifyBusinessPartnerFormLoaded(f, launchOption.DefaultType);
    
                SetVatDefaults(f, launchOption.DefaultType);

                // Run last, after all valid values are set.
                ShowDescriptionOnlyInComboBoxes(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Chooses the VAT group list and copies the stored tax type and tax group into the visible
        /// VAT fields. Customers and leads use the sales groups and the customer values; suppliers
        /// use the purchase groups and the supplier values. Any other card type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void SetVatDefaults(B1Form eventForm, BoCardTypes defaultType)
        {
            switch (defaultType)
            {
                case BoCardTypes.cCustomer:
                case BoCardTypes.cLid:
                    eventForm.ComboBoxes[ComboBoxes.VatGroup].SetValidValues(SBO.Businesslogic.ValidValuesHelper.Common.TaxGroupsSales, true);
                    eventForm.UserDatasources[UserDatasources.VatStatus].ValueAsString = eventForm.UserDatasources[UserDatasources.TaxTypeCustomer].ValueAsString;
                    eventForm.UserDatasources[UserDatasources.VatGroup].ValueAsString = eventForm.UserDatasources[UserDatasources.TaxGroupCustomer].ValueAsString;
                    break;
                case BoCardTypes.cSupplier:
                    eventForm.ComboBoxes[ComboBoxes.VatGroup].SetValidValues(SBO.Businesslogic.ValidValuesHelper.Common.TaxGroupsPurchase, true);
                    eventForm.UserDatasources[UserDatasources.VatStatus].ValueAsString = eventForm.UserDatasources[UserDatasources.TaxTypeSupplier].ValueAsString;
                    eventForm.UserDatasources[UserDatasources.VatGroup].ValueAsString = eventForm.UserDatasources[UserDatasources.TaxGroupSupplier].ValueAsString;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Builds the form and all its items, or loads it from the cached XML when
        /// CacheController.CheckXmlFile accepts the file. In the cached case none of the layout
        /// code below runs, so layout changes show only for forms built here. A freshly built form
        /// is saved back to the cache at the end.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = null;

            if (CacheController.CheckXmlFile(FormType))
            {
                f = B1Form.GetFromXml(FormType, CacheController.GetPath(FormType));
            }

            // Also reached when GetFromXml returned null despite a valid cache check, so the form
            // is rebuilt.
            if (f == null)
            {
                // A fixed 340 by 150 form; SetDefaultHeightAndWidth later grows it by the number
                // of configured fields.
                f = new B1Form(Translation.QuickCreate, FormType, BoFormBorderStyle.fbs_Fixed, 340, 150, string.Empty, false);

                // The declared lengths cap user input. For example, Code takes at most 15
                // characters and Country and State 3.
                f.UserDatasources.Add(UserDatasources.Code, BoDataType.dt_SHORT_TEXT, 15);
                f.UserDatasources.Add(UserDatasources.Type, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDatasources.Name, BoDataType.dt_SHORT_TEXT, 50);
                f.UserDatasources.Add(UserDatasources.Group, BoDataType.dt_SHORT_NUMBER);
                f.UserDatasources.Add(UserDatasources.Address, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.ZipCode, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.City, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.Country, BoDataType.dt_SHORT_TEXT, 3);
                f.UserDatasources.Add(UserDatasources.AddressCounty, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.State, BoDataType.dt_SHORT_TEXT, 3);
                f.UserDatasources.Add(UserDatasources.PaymentTerms, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.FederalTaxId, BoDataType.dt_SHORT_TEXT, 32);
                f.UserDatasources.Add(UserDatasources.Currency, BoDataType.dt_SHORT_TEXT, 3);
                f.UserDatasources.Add(UserDatasources.Phone, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.Phone2, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.Mobile, BoDataType.dt_SHORT_TEXT, 50);
                f.UserDatasources.Add(UserDatasources.Fax, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.Email, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.Website, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.AdditionalId, BoDataType.dt_SHORT_TEXT, 64);
                f.UserDatasources.Add(UserDatasources.ShippingType, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserDatasources.Project, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.SalesEmployee, BoDataType.dt_SHORT_NUMBER);
                f.UserDatasources.Add(UserDatasources.Language, BoDataType.dt_SHORT_NUMBER);
                f.UserDatasources.Add(UserDatasources.ContactId, BoDataType.dt_SHORT_TEXT, 50);
                f.UserDatasources.Add(UserDatasources.ContactPhone1, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.ContactPhone2, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.ContactMobil, BoDataType.dt_SHORT_TEXT, 50);
                f.UserDatasources.Add(UserDatasources.ContactFax, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDatasources.ContactEmail, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.ContactTitle, BoDataType.dt_SHORT_TEXT, 10);
                f.UserDatasources.Add(UserDatasources.ContactPosition, BoDataType.dt_SHORT_TEXT, 90);
                f.UserDatasources.Add(UserDatasources.AddressStreet, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.PriceListCustomer, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserDatasources.TotalDiscount, BoDataType.dt_PERCENT);
                f.UserDatasources.Add(UserDatasources.CreditLimit, BoDataType.dt_PRICE);
                f.UserDatasources.Add(UserDatasources.VatStatus, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDatasources.VatGroup, BoDataType.dt_SHORT_TEXT, 8);
                f.UserDatasources.Add(UserDatasources.TerritoryDescription, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserDatasources.TerritoryId, BoDataType.dt_LONG_NUMBER);
                f.DBDatasources.Add("@BOY_23_QCCBF");

                // Datasources from here on have no item bound in this method; code fills them and
                // the add reads them.
                f.UserDatasources.Add(UserDatasources.UseAdditionalData, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDatasources.TaxTypeCustomer, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDatasources.TaxGroupCustomer, BoDataType.dt_SHORT_TEXT, 8);
                f.UserDatasources.Add(UserDatasources.TaxTypeSupplier, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDatasources.TaxGroupSupplier, BoDataType.dt_SHORT_TEXT, 8);
                f.UserDatasources.Add(UserDatasources.PriceListSupplier, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserDatasources.InterestOnArrears, BoDataType.dt_PERCENT);
                f.UserDatasources.Add(UserDatasources.CommitmentLimit, BoDataType.dt_PRICE);
                f.UserDatasources.Add(UserDatasources.BankCountryCode, BoDataType.dt_SHORT_TEXT, 3);
                f.UserDatasources.Add(UserDatasources.BankCode, BoDataType.dt_SHORT_TEXT, 30);
                f.UserDatasources.Add(UserDatasources.BankAccount, BoDataType.dt_SHORT_TEXT, 50);
                f.UserDatasources.Add(UserDatasources.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.Properties, BoDataType.dt_SHORT_TEXT, 64);

                f.UserDatasources.Add(UserDatasources.NumberSeriesType, BoDataType.dt_LONG_NUMBER);

                f.UserDatasources.Add(UserDatasources.ProviderUid, BoDataType.dt_SHORT_TEXT, 100);
                f.UserDatasources.Add(UserDatasources.Provider, BoDataType.dt_SHORT_TEXT, 100);

                f.UserDatasources.Add(UserDatasources.CompanyStatus, BoDataType.dt_SHORT_TEXT, 254);


                var staticCode = f.StaticTexts.Add(StaticText.Code, SboTranslation.Code, StaticTextsWidth);
                var staticName = f.StaticTexts.Add(StaticText.Name, SboTranslation.Name, StaticTextsWidth);

                // Hidden until MarkProviderSpecificSearchableFields finds searchable fields for
                // the selected provider.
                var searchInfo = f.StaticTexts.Add(StaticText.SearchInfo, Translation.FieldsMarkedWithAsteriskAreSearchable, 180);
                searchInfo.ForeColorEx = System.Drawing.Color.Maroon;
                searchInfo.Visible = false;

                // The code field is only 80 wide, leaving room for the series combo on its left
                // and the type combo on its right.
                var codeEt = f.EditTexts.Add(EditTexts.Code, SboTranslation.Code, UserDatasources.Code, 80);
                var nameEt = f.EditTexts.Add(EditTexts.Name, SboTranslation.Name, UserDatasources.Name, EditTextsWith);
                var type = f.ComboBoxes.Add(ComboBoxes.Type, true, UserDatasources.Type, 69);

                // These fields get no label here. PlaceUnusedFieldsAndAddStatictexts creates their
                // labels with UID plus "L", and PlaceBpItems positions the configured ones.
                f.EditTexts.Add(EditTexts.Address, string.Empty, UserDatasources.Address, EditTextsWith);
                f.EditTexts.Add(EditTexts.AddressZipCode, string.Empty, UserDatasources.ZipCode, EditTextsWith);
                f.EditTexts.Add(EditTexts.AddressCity, string.Empty, UserDatasources.City, EditTextsWith);
                f.EditTexts.Add(EditTexts.FederalTaxId, string.Empty, UserDatasources.FederalTaxId, EditTextsWith);
                f.EditTexts.Add(EditTexts.Phone, string.Empty, UserDatasources.Phone, EditTextsWith);
                f.EditTexts.Add(EditTexts.Phone2, string.Empty, UserDatasources.Phone2, EditTextsWith);
                f.EditTexts.Add(EditTexts.Mobile, string.Empty, UserDatasources.Mobile, EditTextsWith);
                f.EditTexts.Add(EditTexts.Fax, string.Empty, UserDatasources.Fax, EditTextsWith);
                f.EditTexts.Add(EditTexts.Email, string.Empty, UserDatasources.Email, EditTextsWith);
                f.EditTexts.Add(EditTexts.Website, string.Empty, UserDatasources.Website, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactId, string.Empty, UserDatasources.ContactId, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactPhone, string.Empty, UserDatasources.ContactPhone1, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactEmail, string.Empty, UserDatasources.ContactEmail, EditTextsWith);
                f.EditTexts.Add(EditTexts.AddressStreet, string.Empty, UserDatasources.AddressStreet, EditTextsWith);
                f.EditTexts.Add(EditTexts.PaymentTotalDiscount, string.Empty, UserDatasources.TotalDiscount, EditTextsWith);
                f.EditTexts.Add(EditTexts.PaymentCreditLimit, string.Empty, UserDatasources.CreditLimit, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactPhone2, string.Empty, UserDatasources.ContactPhone2, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactFax, string.Empty, UserDatasources.ContactFax, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactMobil, string.Empty, UserDatasources.ContactMobil, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactTitle, string.Empty, UserDatasources.ContactTitle, EditTextsWith);
                f.EditTexts.Add(EditTexts.ContactPosition, string.Empty, UserDatasources.ContactPosition, EditTextsWith);
                f.EditTexts.Add(EditTexts.AdditionalId, string.Empty, UserDatasources.AdditionalId, EditTextsWith);
                f.EditTexts.Add(EditTexts.AddressCounty, string.Empty, UserDatasources.AddressCounty, EditTextsWith);

                

                // Bound to the description datasource. The alias "descript" matches the column
                // EventItem reads from the selection, together with "territryID" for the id.
                var territoryEditText = f.EditTexts.Add(EditTexts.Territory, string.Empty, UserDatasources.TerritoryDescription, EditTextsWith);
                f.ChooseFromLists.Add(ChooseFromList.Territory, "200");
                territoryEditText.SetChooseFromList(ChooseFromList.Territory, "descript");

                // The alias "PrjCode" matches the column EventItem reads back from the selection.
                var projectEditText=f.EditTexts.Add(EditTexts.Project, SboTranslation.Project, UserDatasources.Project, EditTextsWith);
                f.ChooseFromLists.Add(ChooseFromList.Project, "63");
                projectEditText.SetChooseFromList(ChooseFromList.Project, "PrjCode");


                f.ComboBoxes.Add(ComboBoxes.Group, true, UserDatasources.Group, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.AddressCountry, true, UserDatasources.Country, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.AddressState, true, UserDatasources.State, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.Currency, true, UserDatasources.Currency, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.ShippingType, true, UserDatasources.ShippingType, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.SalesEmployee, true, UserDatasources.SalesEmployee, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.Language, true, UserDatasources.Language, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.PaymentPriceList, true, UserDatasources.PriceListCustomer, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.VatStatus, true, UserDatasources.VatStatus, EditTextsWith);
                f.ComboBoxes.Add(ComboBoxes.VatGroup, true, UserDatasources.VatGroup, EditTextsWith);

                // Bound to NumberSeriesType; HandleNumberingOptionComboboxSwitch uses its value to
                // decide whether the code is generated.
                var numberSeriesCbx = f.ComboBoxes.Add(ComboBoxes.NumberSeriesType, true, UserDatasources.NumberSeriesType, 75);

                // Empty labels placed at x 325 and 650, slightly above the top edge, so the first
                // field placed below each one starts a new column near the top.
                var capitalizeWidth1 = f.StaticTexts.Add(StaticText.ExpandWidth1, string.Empty);
                var capitalizeWidth2 = f.StaticTexts.Add(StaticText.ExpandWidth2, string.Empty);

           
                var paymentTerms = f.ComboBoxes.Add(ComboBoxes.PaymentTerms, true, UserDatasources.PaymentTerms, EditTextsWith);

                // Links the payment terms combo to the payment terms object so the user can open
                // the chosen terms.
                var paymentterms = f.LinkedButtons.Add(LinkedButtons.PaymentTerms, paymentTerms.UniqueID, BoLinkedObject.lf_PaymentTerms);

                f.Buttons.AddOk(Buttons.Add, SboTranslation.Add);

                f.Buttons.AddCancel();


                // Header row: code label at 10,10, the code field to its right, the type combo
                // right of the code, and the series combo left of the code.
                staticCode.Move(10, 10);
                codeEt.PlaceRightTo(staticCode);
                type.PlaceRightTo(codeEt, 1);
                numberSeriesCbx.PlaceLeftTo(codeEt, 1);
               
                staticName.PlaceBelow(staticCode);
                nameEt.PlaceRightTo(staticName);

                capitalizeWidth1.Move(325,-5);
                capitalizeWidth2.Move(650, -5);

                // Must run before AddCustomizedFields. It creates the "L" labels that PlaceBpItems
                // looks up, and it parks every standard field off to the left with tab order 999;
                // only the configured ones are placed back.
                PlaceUnusedFieldsAndAddStatictexts(f);
                
                paymentTerms.LinkToLinkButton(paymentterms);

                // Tab order for the header row. Configured fields continue from 20 onwards in
                // AddCustomizedFields.
                f.SetTabOrder(new B1Item[] { numberSeriesCbx, codeEt, type, nameEt });
                staticName.LinkTo(nameEt);
                // The form supports only Add mode.
                f.SupportedModes = BoAutoFormMode.afm_Add;
                f.ActiveItem = EditTexts.Code;


                // Configured fields are stacked below the name label, in columns.
                AddCustomizedFields(f,staticName);

                // Runs after the fields are placed, so the buttons move down by the computed extra
                // height.
                SetDefaultHeightAndWidth(f);

                // Bottom-right provider button combo, hidden when the form is built. OpenForm
                // decides on every opening whether to show it, since the hidden state is also
                // saved in the XML.
                var fieldsAreSearchableCaption = f.ButtonComboboxes.AddBottomRight(ButtonComboboxes.Provider, true, UserDatasources.Provider, 124);
                fieldsAreSearchableCaption.Visible = false;

                searchInfo.PlaceAboveEx(fieldsAreSearchableCaption, 10);
                // Shifts the hint left by its width minus the combo width minus 10; with widths
                // 180 and 124 that is 46 pixels.
                searchInfo.Move(-(searchInfo.Width - fieldsAreSearchableCaption.Width - 10), 0);

                f.AddSupportForHebrewLanguage();
                // Saves the finished layout and records its hash, so later openings load it from
                // the file instead of rebuilding.
                f.SaveToXML(CacheController.GetPath(FormType));
                CacheController.UpdateDatabaseXmlHash(FormType);
            }

            return f;
        }

        /// <summary>
        /// The combos show only descriptions, not keys, so for example the type combo shows the
        /// translated card type name instead of its number.
        /// </summary>
        private static void ShowDescriptionOnlyInComboBoxes(B1Form f)
        {
            f.ComboBoxes[ComboBoxes.Currency].ExpandType = BoExpandType.et_DescriptionOnly;
            f.ComboBoxes[ComboBoxes.Group].ExpandType = BoExpandType.et_DescriptionOnly;
            f.ComboBoxes[ComboBoxes.Type].ExpandType = BoExpandType.et_DescriptionOnly;
            f.ComboBoxes[ComboBoxes.PaymentTerms].ExpandType = BoExpandType.et_DescriptionOnly;
        }

        /// <summary>
        /// Creates the label and input for one UDF through the XML generator. The UIDs come from
        /// the UDF counter: for udfNumber 2 they are "BOY_U2L", "BOY_U2" and "BOY_U2U". The counter
        /// must match SetValidValuesForUdf, QuickAddBusinessPartner and FillFieldsWithSearchResult,
        /// which rebuild the same names. Returns the label as the anchor for the next field.
        /// </summary>
        private static B1Item AddAndPlaceUdfItems(BusinessPartnerField businessPartnerField, B1Form f, B1Item placeBelow, int udfNumber, int tabOrder)
        {

            var staticItemUidForUdfName = String.Format("BOY_U{0}L", udfNumber);
            var itemUidForUdfName = String.Format("BOY_U{0}", udfNumber);
            var itemUidForUdfDatasource = String.Format("BOY_U{0}U", udfNumber);

            UdfHelper.Udf field;
            // The "A_" prefix marks an address UDF and "C_" a contact person UDF; the two prefix
            // characters are stripped before the lookup, so "A_X" looks up "X" among address UDFs.
            // Anything else is a header UDF.
            if (businessPartnerField.Udf.StartsWith("A_"))
            {
                field = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf.Substring(2), UdfSource.Addresses);
            }
            else if (businessPartnerField.Udf.StartsWith("C_"))
            {
                field = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf.Substring(2), UdfSource.ContactPersons);
            }
            else
            {
                field = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf, UdfSource.Header);
            }

            var xmlGuiGeneratorInstance = new XmlGuiGenerator();

            // The datasource type and size follow the UDF definition, and QuickAddBusinessPartner
            // later converts values by this datasource type.
            var datasourece = new XmlUserDatasource(itemUidForUdfDatasource, GetBoDataTypeFromUdfType(field.UdfType), field.SizeId);

            var udfStaticText = new XmlStaticText(staticItemUidForUdfName, businessPartnerField.Name);
            udfStaticText.Width = StaticTextsWidth;

            xmlGuiGeneratorInstance.AddUserDatasource(datasourece);
            xmlGuiGeneratorInstance.AddItem(udfStaticText);

            B1Item placedItem;
            var validValues = UdfHelper.GetValidValuesFromUdf(field.Table, field.Alias);
            // A UDF with valid values gets a combo, otherwise an edit text. SetValidValuesForUdf
            // makes the same choice when it fills values, because only the item is created here.
            if (validValues.Count > 0)
            {
                var xmlCb = new XmlComboBox(itemUidForUdfName);
                xmlCb.DisplayDesc = true;
                xmlCb.DataBindTable = string.Empty;
                xmlCb.DatabindAlias = itemUidForUdfDatasource;
                xmlCb.Width = EditTextsWith;
                xmlCb.TabOrder = tabOrder;
                xmlCb.LinkTo = staticItemUidForUdfName;

                xmlGuiGeneratorInstance.AddItem(xmlCb);
            }
            else
            {
                var xmlEt = new XmlEditText(itemUidForUdfName);
                xmlEt.Description = field.Description;
                xmlEt.DataBindTable = string.Empty;
                xmlEt.DatabindAlias = itemUidForUdfDatasource;
                xmlEt.Width = EditTextsWith;
                xmlEt.TabOrder = tabOrder;
                xmlEt.LinkTo = staticItemUidForUdfName;

                xmlGuiGeneratorInstance.AddItem(xmlEt);
            }
                // The items exist on the form only after Apply, so the lookups below must follow
                // it.
                xmlGuiGeneratorInstance.Apply(f.UniqueID);

                placedItem = f.Items[staticItemUidForUdfName];

                placedItem.PlaceBelow(placeBelow);

                f.Items[itemUidForUdfName].PlaceRightTo(placedItem);

            return placedItem;
        }

        /// <summary>
        /// Moves an already existing standard field and its hidden label below the anchor, links
        /// them and gives the field its tab order. Returns the label so the next field goes below
        /// it.
        /// </summary>
        private static B1StaticText PlaceBpItems(B1Form f,BusinessPartnerField businessPartnerField, B1Item placeBelow, int tabOrder)
        {

            var staticText = f.StaticTexts[businessPartnerField.ItemUid + "L"];

            staticText.PlaceBelow(placeBelow);

            var item = f.Items[businessPartnerField.ItemUid];

            item.PlaceRightTo(staticText);

            staticText.LinkTo(item);

            switch (item.Type)
            {
                case BoFormItemTypes.it_EDIT:
                    item.Description = businessPartnerField.Name;
                    // Tab order is set through the typed wrapper, so only edit texts and combos
                    // get the new order. Edit texts also get the configured name as their
                    // description.
                    var et = new B1EditText(item.InnerItem, item.InnerForm);
                    et.TabOrder = tabOrder;
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    var cb = new B1ComboBox(item.InnerItem, item.InnerForm);
                    cb.TabOrder = tabOrder;
                    break;
            }

            // The territory field also gets a linked button just left of it, which EventItem
            // handles by opening the stored territory.
            if (businessPartnerField.ItemUid == EditTexts.Territory)
            {
                var lb=f.LinkedButtons.Add(LinkedButtons.Territory,EditTexts.Territory,(BoLinkedObject)143);

                lb.PlaceLeftTo(EditTexts.Territory);
            }
            return staticText;
        }

        /// <summary>
        /// Lays out the configured fields in up to three columns of NumberOfFieldsPerColumn rows.
        /// The first column holds two fewer, because the code and name rows already occupy it. With
        /// 10 per column, fields 0 to 7 go under the name label, field 8 starts the second column
        /// under ExpandWidth1, and field 18 starts the third under ExpandWidth2. Fields at position
        /// 999 stay hidden.
        /// </summary>
        private static void AddCustomizedFields(B1Form f, B1StaticText staticName)
        {
            var configuration = ConfigurationController.GetConfiguration();
            var amountOnEachSide = configuration.QuickCreate.NumberOfFieldsPerColumn;
            var fieldsToAdd = BusinessPartnerFieldsController.GetBpFields();
            // The sort order of the field list decides both the screen order and the UDF
            // numbering.
            fieldsToAdd.Sort();
            B1Item placeAfterItem = staticName;

            var udfCounter = 0;
            var fieldCounter = 0;
            var bpTabOrder = 20;
            // Fields with neither an ItemUid nor a Udf are skipped without advancing any counter.
            foreach (var bp in fieldsToAdd.Where(bpField => bpField.Position != 999))
            {
                // The anchor jumps exactly when the counter hits a column start. After that, each
                // placed field becomes the next anchor.
                if (fieldCounter == amountOnEachSide - 2)
                {
                    placeAfterItem = f.StaticTexts[StaticText.ExpandWidth1];
                }
                else if (fieldCounter == amountOnEachSide * 2 - 2)
                {
                    placeAfterItem = f.StaticTexts[StaticText.ExpandWidth2];
                }

                if (!string.IsNullOrEmpty(bp.ItemUid))
                {
                    placeAfterItem = PlaceBpItems(f, bp, placeAfterItem, bpTabOrder);
                    fieldCounter++;
                    bpTabOrder++;
                }
                else if (!string.IsNullOrEmpty(bp.Udf))
                {
                    placeAfterItem = AddAndPlaceUdfItems(bp, f, placeAfterItem, udfCounter, bpTabOrder);
                    udfCounter++;
                    fieldCounter++;
                    bpTabOrder++;
                }
            }
        }

        /// <summary>
        /// Creates the "L" label for every standard field, including hidden ones, and parks each
        /// field with its label off to the left with tab order 999. AddCustomizedFields then brings
        /// back only the fields it places. ClearFields relies on Left staying at 0 or below to skip
        /// the parked ones.
        /// </summary>
        private static void PlaceUnusedFieldsAndAddStatictexts(B1Form f)
        {
            var fieldsToAdd = BusinessPartnerFieldsController.GetBpFields();

            fieldsToAdd.Sort();

            foreach (var bpField in fieldsToAdd.Where(x => !string.IsNullOrEmpty(x.ItemUid)))
            {
                var item = f.Items[bpField.ItemUid];

                switch (item.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        var et = new B1EditText(item.InnerItem, item.InnerForm);
                        et.TabOrder = 999;
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        var cb = new B1ComboBox(item.InnerItem, item.InnerForm);
                        cb.TabOrder = 999;
                        break;
                }

                item.Move(-200, 0);
                // This label UID is what PlaceBpItems and MarkProviderSpecificSearchableFields
                // look up.
                f.StaticTexts.Add(bpField.ItemUid + "L", bpField.Name, StaticTextsWidth).Move(-200, 0);
            }
        }

        /// <summary>
        /// With no subscriber the event is null and nothing happens.
        /// </summary>
        private static void NotifyBusinessPartnerFormLoaded(B1Form loadedForm, BoCardTypes defaultCardType)
        {
            if (FormBusinessPartnerLoadedEvent != null)
            {
                FormBusinessPartnerLoadedEvent(loadedForm, defaultCardType);
            }
        }

        /// <summary>
        /// Overload used after a type switch; it reads the current card type from the Type
        /// datasource.
        /// </summary>
        private static void SetDefaultValuePaymentTerms(B1Form quickCreateBusinessPartnerForm)
        {
            SetDefaultValuePaymentTerms((BoCardTypes)quickCreateBusinessPartnerForm.UserDatasources[UserDatasources.Type].ValueAsInteger, quickCreateBusinessPartnerForm);
        }

        /// <summary>
        /// Reads the company's admin defaults. Suppliers get the vendor payment terms; customers
        /// and leads get the customer payment terms. The number is stored as text and read back as
        /// an integer by QuickAddBusinessPartner.
        /// </summary>
        private static void SetDefaultValuePaymentTerms(BoCardTypes defaultCardType, B1Form f)
        {
            var adminInfo = SBO.DI.Connection.SboCompany.GetCompanyService().GetAdminInfo();
            var paymentTerms = defaultCardType == BoCardTypes.cSupplier ? adminInfo.DefaultVendorPaymentTerms.ToString() : adminInfo.DefaultCustomerPaymentTerms.ToString();

            f.UserDatasources[UserDatasources.PaymentTerms].ValueAsString = paymentTerms;
        }

        /// <summary>
        /// The selected state is cleared before the list is reloaded, so no state from the previous
        /// country survives. The new list comes from the country currently in the Country
        /// datasource.
        /// </summary>
        private static void SetValidStates(B1Form eventForm)
        {
            eventForm.UserDatasources[UserDatasources.State].ValueAsString = string.Empty;

            var statesComboBox = eventForm.ComboBoxes[ComboBoxes.AddressState];

            statesComboBox.Clear();

            statesComboBox.SetValidValues(ValidValuesHelper.Common.GetStatesAsValidValues(eventForm.UserDatasources[UserDatasources.Country].ValueAsString));
        }

        /// <summary>
        /// Fills the UDF items created by AddAndPlaceUdfItems. Its counter advances for each field
        /// not at position 999 that has a Udf, which must yield the same BOY_U{n} numbers. A combo
        /// gets its valid values and the UDF default; an edit text gets the default only when one
        /// exists.
        /// </summary>
        private static void SetValidValuesForUdf(B1Form f)
        {
            var fieldsToAdd = BusinessPartnerFieldsController.GetBpFields();
            fieldsToAdd.Sort();

            var udfCounter = 0;
            foreach (var businessPartnerField in fieldsToAdd)
            {
                if (businessPartnerField.Position != 999 && !String.IsNullOrEmpty(businessPartnerField.Udf))
                {
                    var comboboxUid = String.Format("BOY_U{0}", udfCounter);

                    UdfHelper.Udf field;
                    if (businessPartnerField.Udf.StartsWith("A_"))
                    {
                        field = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf.Substring(2), UdfSource.Addresses);
                    }
                    else if (businessPartnerField.Udf.StartsWith("C_"))
                    {
                        field = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf.Substring(2), UdfSource.ContactPersons);
                    }
                    else
                    {
                        field = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf, UdfSource.Header);
                    }

                    var validValues = UdfHelper.GetValidValuesFromUdf(field.Table, field.Alias);
                    if (validValues.Count > 0)
                    {
                        var bpUdfComboBox = f.ComboBoxes[comboboxUid];

                        bpUdfComboBox.SetValidValues(validValues);

                        bpUdfComboBox.SetDatasourceValue(field.DefaultValue);
                    }
                    else if(!String.IsNullOrEmpty(field.DefaultValue))
                    {
                        f.EditTexts[comboboxUid].SetDatasourceValue(field.DefaultValue);
                    }

                    udfCounter++;
                }
            }
        }

        /// <summary>
        /// Reloads the group list for the current card type and selects its first group. Type 1
        /// (supplier) uses supplier groups, and every other value uses customer groups. At least
        /// one group must exist, because the first valid value is read. Calling it for another form
        /// type throws ArgumentException.
        /// </summary>
        private static void SetValidValuesAndDefaultValueGroupCbx(B1Form quickCreateBusinessPartnerForm)
        {
            var typeEx = quickCreateBusinessPartnerForm.TypeEx;

            if (typeEx.Equals(FormType))
            {
                var controlGroup = quickCreateBusinessPartnerForm.ComboBoxes[ComboBoxes.Group];
                var dataSources = quickCreateBusinessPartnerForm.UserDatasources;

                if (dataSources[UserDatasources.Type].ValueAsInteger == 1)
                {
                    controlGroup.Clear();
                    controlGroup.SetValidValues(SBO.Businesslogic.ValidValuesHelper.Common.BpSupplierGroups);
                }
                else
                {
                    controlGroup.Clear();
                    controlGroup.SetValidValues(SBO.Businesslogic.ValidValuesHelper.Common.BpCustomerGroups);
                }

                dataSources[UserDatasources.Group].ValueAsInteger = Convert.ToInt32(controlGroup.ValidValues[0].Value);
            }
            else throw new ArgumentException("Form type '" + typeEx + "' not valid for this method.");
        }

        /// <summary>
        /// Grows the form by the configured fields: 15 pixels per row in the first column, up to
        /// NumberOfFieldsPerColumn minus 2 rows, and 325 pixels of width for each extra column.
        /// With 10 per column: 5 fields add 75 height and no width; 12 fields add 120 height and
        /// 325 width; 20 fields add 650 width. The count includes every field not at position 999.
        /// </summary>
        private static void SetDefaultHeightAndWidth(B1Form f)
        {
            var fieldsToAdd = BusinessPartnerFieldsController.GetBpFields().Where(bpField => bpField.Position != 999).ToList();
            var amountOnEachSide = ConfigurationController.GetConfiguration().QuickCreate.NumberOfFieldsPerColumn;

            var verticalSizeToAdd = 0;

            var horizontalSizeToAdd = 0;

            if (fieldsToAdd.Count <= amountOnEachSide - 2)
            {
                verticalSizeToAdd += fieldsToAdd.Sum(bpField => 15);
            }
            else
            {
                verticalSizeToAdd += (amountOnEachSide - 2)*15;
            }

            if (fieldsToAdd.Count > amountOnEachSide - 2)
            {
                horizontalSizeToAdd += 325; 
            }

            if (fieldsToAdd.Count > amountOnEachSide * 2 - 2)
            {
                horizontalSizeToAdd += 325;
            }

            // Both bottom buttons move down by the added height so they stay below the fields.
            f.Buttons[Buttons.Add].Move(0, verticalSizeToAdd);
            f.Buttons["2"].Move(0, verticalSizeToAdd);
            f.Width += horizontalSizeToAdd;
            f.Height += verticalSizeToAdd;
        }

        /// <summary>
        /// Maps a UDF type to the datasource type used for its form item. Time values are held as
        /// long numbers. Any other UDF type throws ArgumentOutOfRangeException.
        /// </summary>
        private static BoDataType GetBoDataTypeFromUdfType(UdfType udfType)
        {
            BoDataType type;
            switch (udfType)
            {
                case UdfType.Alphanumeric:
                case UdfType.Address:
                case UdfType.Phone:
                    type = BoDataType.dt_SHORT_TEXT;
                    break;
                case UdfType.FreeText:
                    type = BoDataType.dt_LONG_TEXT;
                    break;
                case UdfType.Numeric:
                    type = BoDataType.dt_SHORT_NUMBER;
                    break;
                case UdfType.Date:
                    type = BoDataType.dt_DATE;
                    break;
                case UdfType.Time:
                    type = BoDataType.dt_LONG_NUMBER;
                    break;
                case UdfType.Rate:
                    type = BoDataType.dt_RATE;
                    break;
                case UdfType.Quantity:
                    type = BoDataType.dt_QUANTITY;
                    break;
                case UdfType.Price:
                    type = BoDataType.dt_PRICE;
                    break;
                case UdfType.Amount:
                    type = BoDataType.dt_SUM;
                    break;
                case UdfType.Percent:
                    type = BoDataType.dt_PERCENT;
                    break;
                case UdfType.Measure:
                    type = BoDataType.dt_MEASURE;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("udfType");
            }
            return type;
        }

        /// <summary>
        /// Fills a business partner from the template with the form's datasources and returns the
        /// result code of Add, where 0 means success as HandleBpAdd checks. The code comes from the
        /// code field, either typed by hand or taken from the automatic series, along with the
        /// chosen series.
        /// </summary>
        private static int QuickAddBusinessPartner(B1Form eventForm)
        {
            var bp = SBO.DI.B1BusinessObjects.BusinessPartners.TemplateObject;

            bp.CardCode = eventForm.UserDatasources[UserDatasources.Code].ValueAsString;
            bp.Series = eventForm.UserDatasources[UserDatasources.NumberSeriesType].ValueAsInteger;

            var businessPartnerCardType = (BoCardTypes) eventForm.UserDatasources[UserDatasources.Type].ValueAsInteger;
            bp.CardType = businessPartnerCardType;

            var name = eventForm.UserDatasources[UserDatasources.Name].ValueAsString;
            bp.CardName = name;

            var groupNumber = eventForm.UserDatasources[UserDatasources.Group].ValueAsInteger;
            bp.GroupCode = groupNumber;

            // The effective discount is not on the form; it comes from the chosen group.
            var group = BpGroupController.GetBpGroupByGroupCode(groupNumber);
            bp.EffectiveDiscount = group.EffectiveDiscount;

            bp.Phone1 = eventForm.UserDatasources[UserDatasources.Phone].ValueAsString;
            bp.Phone2 = eventForm.UserDatasources[UserDatasources.Phone2].ValueAsString;
            bp.Cellular = eventForm.UserDatasources[UserDatasources.Mobile].ValueAsString;

            bp.SalesPersonCode = eventForm.UserDatasources[UserDatasources.SalesEmployee].ValueAsInteger;
            bp.LanguageCode = eventForm.UserDatasources[UserDatasources.Language].ValueAsInteger;
            bp.Fax = eventForm.UserDatasources[UserDatasources.Fax].ValueAsString;

            bp.EmailAddress = eventForm.UserDatasources[UserDatasources.Email].ValueAsString;
            bp.Website = eventForm.UserDatasources[UserDatasources.Website].ValueAsString;

            bp.AdditionalID = eventForm.UserDatasources[UserDatasources.AdditionalId].ValueAsString;

            // The contact fields go into the current contact line of the new partner.
            var contact = bp.ContactEmployees;
            contact.Name = eventForm.UserDatasources[UserDatasources.ContactId].ValueAsString;
            contact.Phone1 = eventForm.UserDatasources[UserDatasources.ContactPhone1].ValueAsString;
            contact.Phone2 = eventForm.UserDatasources[UserDatasources.ContactPhone2].ValueAsString;
            contact.MobilePhone = eventForm.UserDatasources[UserDatasources.ContactMobil].ValueAsString;
            contact.Fax = eventForm.UserDatasources[UserDatasources.ContactFax].ValueAsString;
            contact.E_Mail = eventForm.UserDatasources[UserDatasources.ContactEmail].ValueAsString;
            contact.Title = eventForm.UserDatasources[UserDatasources.ContactTitle].ValueAsString;
            contact.Position = eventForm.UserDatasources[UserDatasources.ContactPosition].ValueAsString;

            var territory = eventForm.UserDatasources[UserDatasources.TerritoryId].ValueAsInteger;

            // An id of 0 means no territory, so the property is left unset.
            if (territory != 0)
            {
                bp.Territory = territory;
            }

            var address = eventForm.UserDatasources[UserDatasources.Address].ValueAsString;
            var street = eventForm.UserDatasources[UserDatasources.AddressStreet].ValueAsString;

            // Chooses the address name and street. Address "HQ" with street "Main St 1" stays as
            // entered. Address "Main St 1" with an empty street moves the text to the street and
            // uses the partner name as the address name. An empty address uses the partner name as
            // the address name with the street as typed. Search results fill Address, not Street,
            // so they take the second path.
            if (!string.IsNullOrEmpty(address))
            {
                if (string.IsNullOrEmpty(street))
                {
                    street = address;
                    address = name;
                }
            }
            else
            {
                address = name;
            }

            // The current address line is filled as the bill-to address.
            var billTo = bp.Addresses;

            billTo.AddressName = address;

            billTo.Street = street;
            billTo.City = eventForm.UserDatasources[UserDatasources.City].ValueAsString;
            billTo.ZipCode = eventForm.UserDatasources[UserDatasources.ZipCode].ValueAsString;
            billTo.Country = eventForm.UserDatasources[UserDatasources.Country].ValueAsString;
            billTo.AddressType = BoAddressType.bo_BillTo;
            billTo.State = eventForm.UserDatasources[UserDatasources.State].ValueAsString;
            billTo.County = eventForm.UserDatasources[UserDatasources.AddressCounty].ValueAsString;

            var configuration = ConfigurationController.GetConfiguration();

            // The payment terms datasource holds the terms number as text, read here as an
            // integer.
            bp.PayTermsGrpCode = eventForm.UserDatasources[UserDatasources.PaymentTerms].ValueAsInteger;

            bp.FederalTaxID = eventForm.UserDatasources[UserDatasources.FederalTaxId].ValueAsString;

            //Adding UDFs:
            var udfsToAdd = BusinessPartnerFieldsController.GetBpFields();
            udfsToAdd.Sort();
            // The counter advances for every UDF field, even when its value is empty, so it stays
            // in step with the BOY_U{n}U numbering from AddCustomizedFields.
            var udfCounter = 0;
            var dataSourcesFromFisrtAddition = new Dictionary<string, B1UserDatasource>();
            foreach (var udf in udfsToAdd)
            {
                if (udf.Udf != string.Empty && udf.Position!=999)
                {
                    var udfDataSourceUid = string.Format("BOY_U{0}U", udfCounter);
                    udfCounter++;
                    var ds = eventForm.UserDatasources[udfDataSourceUid];
                    // Empty UDF values are skipped, and the template's value stays.
                    if (!string.IsNullOrEmpty(ds.ValueAsString))
                    {
                        SAPbobsCOM.Field udfField;
                        // Address UDFs go onto the bill-to line. When a ship-to line is also
                        // created, they are remembered so the same values can be copied onto it.
                        if (udf.Udf.StartsWith("A_"))
                        {
                            var address1 = udf.Udf.Substring(2);
                            udfField =
                                billTo.UserFields.Fields.Item("U_" + address1);


                            if (configuration.QuickCreate.CreateBothBillToAndShipToAddress)
                            {
                                dataSourcesFromFisrtAddition.Add(address1, ds);
                            }
                        }
                        else if (udf.Udf.StartsWith("C_"))
                        {
                            var contactPersonudf = udf.Udf.Substring(2);
                            udfField =
                                contact.UserFields.Fields.Item("U_" +
                                                               contactPersonudf);
                        }
                        else
                        {
                            udfField = bp.UserFields.Fields.Item("U_" + udf.Udf);
                        }

                        // The value is converted according to the datasource type chosen by
                        // GetBoDataTypeFromUdfType; text-like types fall through to a string.
                        switch (ds.DataType)
                        {
                            case BoDataType.dt_DATE:
                                udfField.Value = ds.ValueAsDateTime;
                                break;
                            case BoDataType.dt_SHORT_NUMBER:
                            case BoDataType.dt_LONG_NUMBER:
                                udfField.Value = ds.ValueAsInteger;
                                break;
                            case BoDataType.dt_SUM:
                            case BoDataType.dt_PRICE:
                            case BoDataType.dt_RATE:
                            case BoDataType.dt_MEASURE:
                            case BoDataType.dt_QUANTITY:
                            case BoDataType.dt_PERCENT:
                                udfField.Value = ds.ValueAsDouble;
                                break;
                            default:
                                udfField.Value = ds.ValueAsString.ToString(CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                }
            }

            // Add() commits the bill-to line and moves to a new one, which is then filled with the
            // same address data as the ship-to address, including the remembered address UDFs.
            // Without Add() the bill-to fields would be overwritten.
            if (configuration.QuickCreate.CreateBothBillToAndShipToAddress)
            {
                billTo.Add();

                billTo.AddressName = address;

                billTo.Street = street;
                billTo.City = eventForm.UserDatasources[UserDatasources.City].ValueAsString;
                billTo.ZipCode = eventForm.UserDatasources[UserDatasources.ZipCode].ValueAsString;
                billTo.Country = eventForm.UserDatasources[UserDatasources.Country].ValueAsString;
                billTo.AddressType = BoAddressType.bo_ShipTo;
                billTo.State = eventForm.UserDatasources[UserDatasources.State].ValueAsString;
                billTo.County = eventForm.UserDatasources[UserDatasources.AddressCounty].ValueAsString;

                foreach (var dataSource in dataSourcesFromFisrtAddition)
                {
                    var udfField = billTo.UserFields.Fields.Item("U_" + dataSource.Key);

                    switch (dataSource.Value.DataType)
                    {
                        case BoDataType.dt_DATE:
                            udfField.Value = dataSource.Value.ValueAsDateTime;
                            break;
                        case BoDataType.dt_SHORT_NUMBER:
                        case BoDataType.dt_LONG_NUMBER:
                            udfField.Value = dataSource.Value.ValueAsInteger;
                            break;
                        case BoDataType.dt_SUM:
                        case BoDataType.dt_PRICE:
                        case BoDataType.dt_RATE:
                        case BoDataType.dt_MEASURE:
                        case BoDataType.dt_QUANTITY:
                        case BoDataType.dt_PERCENT:
                            udfField.Value = dataSource.Value.ValueAsDouble;
                            break;
                        default:
                            udfField.Value = dataSource.Value.ValueAsString.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }

            // The extra commercial, tax, bank and property values are applied only when
            // UseAdditionalData is "Y".
            if (eventForm.UserDatasources[UserDatasources.UseAdditionalData].ValueAsString == "Y")
            {
                ApplyAdditionalData(bp, eventForm);
            }

            var companyStatus = eventForm.UserDatasources[UserDatasources.CompanyStatus].ValueAsString;

            // The company status found by a search is written to a header UDF only when one is
            // present.
            if (!string.IsNullOrEmpty(companyStatus))
            {
                bp.UserFields.Fields.Item("U_BOY_23_QCCS").Value = companyStatus;
            }

            return bp.Add();
        }

        /// <summary>
        /// Copies optional commercial data onto the partner. Each value is applied only when it is
        /// non-empty or non-zero, so a zero or empty field leaves the template's value in place.
        /// The interest on arrears datasource feeds IntrestRatePercent through the variable named
        /// totalDiscount, while the TotalDiscount datasource feeds DiscountPercent.
        /// </summary>
        private static void ApplyAdditionalData(IBusinessPartners bp, B1Form eventForm)
        {
            var currency = eventForm.UserDatasources[UserDatasources.Currency].ValueAsString;
            var shippingType = eventForm.UserDatasources[UserDatasources.ShippingType].ValueAsInteger;
            var project = eventForm.UserDatasources[UserDatasources.Project].ValueAsString;
            var totalDiscount = eventForm.UserDatasources[UserDatasources.InterestOnArrears].ValueAsDouble;
            var discount = eventForm.UserDatasources[UserDatasources.TotalDiscount].ValueAsDouble;
            var creditLimit = eventForm.UserDatasources[UserDatasources.CreditLimit].ValueAsDouble;
            var commitmentLimit = eventForm.UserDatasources[UserDatasources.CommitmentLimit].ValueAsDouble;
            var housebankCountry = eventForm.UserDatasources[UserDatasources.BankCountryCode].ValueAsString;
            var housebank = eventForm.UserDatasources[UserDatasources.BankCode].ValueAsString;
            var housebankAccount = eventForm.UserDatasources[UserDatasources.BankAccount].ValueAsString;
            var propertyString = eventForm.UserDatasources[UserDatasources.Properties].ValueAsString;
            var vatStatus = eventForm.UserDatasources[UserDatasources.VatStatus].ValueAsString;
            var vatGroup = eventForm.UserDatasources[UserDatasources.VatGroup].ValueAsString;

            int priceList;

            // Suppliers take the supplier price list. Customers and leads take the customer price
            // list, which a group selection overwrites with the group's list.
            var cardType = bp.CardType;
            if (cardType == BoCardTypes.cSupplier)
            {
                priceList = eventForm.UserDatasources[UserDatasources.PriceListSupplier].ValueAsInteger;
            }
            else
            {
                priceList = eventForm.UserDatasources[UserDatasources.PriceListCustomer].ValueAsInteger;
            }

            if (!string.IsNullOrEmpty(currency))
            {
                bp.Currency = currency;
            }

            if (shippingType != 0)
            {
                bp.ShippingType = shippingType;
            }

            if (!string.IsNullOrEmpty(project))
            {
                bp.ProjectCode = project;
            }

            if (totalDiscount != 0)
            {
                bp.IntrestRatePercent = totalDiscount;
            }

            if (discount != 0)
            {
                bp.DiscountPercent = discount;
            }

            if (creditLimit != 0)
            {
                bp.CreditLimit = creditLimit;
            }

            if (commitmentLimit != 0)
            {
                bp.MaxCommitment = commitmentLimit;
            }

            // The house bank is set only when country, bank and account are all filled; a partial
            // set is ignored.
            if (!string.IsNullOrEmpty(housebankCountry))
            {
                if (!string.IsNullOrEmpty(housebank))
                {
                    if (!string.IsNullOrEmpty(housebankAccount))
                    {
                        bp.HouseBankCountry = housebankCountry;
                        bp.HouseBank = housebank;
                        bp.HouseBankAccount = housebankAccount;
                    }
                }
            }

            if (!String.IsNullOrEmpty(vatStatus))
            {
                // Maps "Y" to liable, "N" to exempted and "E" to vEC. Any other value leaves
                // VatLiable unchanged.
                switch (vatStatus)
                {
                    case "Y":
                        bp.VatLiable = BoVatStatus.vLiable;
                        break;
                    case "N":
                        bp.VatLiable = BoVatStatus.vExempted;
                        break;
                    case "E":
                        bp.VatLiable = BoVatStatus.vEC;
                        break;
                }
            }

            if (!String.IsNullOrEmpty(vatGroup))
            {
                bp.VatGroup = vatGroup;
            }

            if (priceList != 0)
            {
                bp.PriceListNum = priceList;
            }
            
            // Each property parsed from the property string is set to yes or no.
            var defaultPropertyValues = PropertyStringConverter.GetDefaultPropertyValues(propertyString);

            foreach (var property in defaultPropertyValues)
            {
                bp.Properties[property.Key] = property.Value ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            }
        }

        /// <summary>
        /// Hands the new code back to the launching form. A null parent, for example when it was
        /// closed, does nothing, and form types not listed here are left alone. For "134" the form
        /// is put in find mode, the code is written to item "5", and button "1" runs the search,
        /// but only if find mode was actually reached. The other listed types are put in add mode
        /// and the code is written into their own field.
        /// </summary>
        private static void UpdateParentFormAfterQuickCreateBusinessPartnerAdd(B1Form parentForm, string addedBpCode)
        {
            if (parentForm != null)
            {
                var parentFormTypeEx = parentForm.TypeEx;

                if (parentFormTypeEx.Equals("134"))
                {
                    parentForm.Select();
                    parentForm.SwitchToFind();
                    if (parentForm.Mode == BoFormMode.fm_FIND_MODE)
                    {
                        parentForm.EditTexts["5"].Value = addedBpCode;
                        parentForm.Buttons["1"].Click();
                        parentForm.Select();
                    }
                }
                else if (SBO.ID.FormType.IsSalesOrPurchaseDocument(parentFormTypeEx))
                {
                    // Sales and purchase documents get the code in item "4", and focus then moves
                    // to item "54".
                    parentForm.SwitchToAdd();

                    parentForm.EditTexts["4"].Value = addedBpCode;

                    parentForm.Items["54"].Focus();

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("651"))
                {
                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["9"].Value = addedBpCode;

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("60110"))
                {
                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["14"].Value = addedBpCode;

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("60150"))
                {
                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["48"].Value = addedBpCode;

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("60126"))
                {
                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["2"].Value = addedBpCode;

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("320"))
                {
                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["9"].Value = addedBpCode;

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("170"))
                {
                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["5"].Value = addedBpCode;

                    parentForm.Select();
                }
                else if (parentFormTypeEx.Equals("426"))
                {

                    parentForm.SwitchToAdd();
                    parentForm.EditTexts["5"].Value =
                        addedBpCode;

                    parentForm.Select();
                }
            }
        }

        /// <summary>
        /// The choices are the active providers, shown by description only.
        /// </summary>
        private static void PopulateProviderButtonCombobox(B1Form f)
        {
            f.ButtonComboboxes[ButtonComboboxes.Provider].SetValidValues(ProviderController.GetActiveProviders());
            f.ButtonComboboxes[ButtonComboboxes.Provider].ExpandType = BoExpandType.et_DescriptionOnly;
        }

        /// <summary>
        /// Falls back to the Translation.Provider caption when no default provider exists;
        /// EventItem refuses to search while that caption is selected.
        /// </summary>
        private static void SetDefaultProvider(B1Form f)
        {
            var defaultProviderCode = ProviderController.GetDefaultProvider();
            if (!defaultProviderCode.Equals(string.Empty))
            {
                f.UserDatasources[UserDatasources.Provider].ValueAsString = defaultProviderCode;
            }
            else
            {
                f.UserDatasources[UserDatasources.Provider].ValueAsString = Translation.Provider;
            }
        }

        private static string GetSelectedProvider(B1Form f)
        {
            return f.UserDatasources[UserDatasources.Provider].ValueAsString;
        }

        /// <summary>
        /// Copies one search result into the form. Spaces are stripped from the phone numbers, so
        /// "+49 30 123" becomes "+4930123", and a null phone becomes empty. The street goes into
        /// Address, the provider's id into ProviderUid, and the company status into CompanyStatus.
        /// Freezing keeps the screen from redrawing after each field.
        /// </summary>
        public static void FillFieldsWithSearchResult(B1Form f, SearchResult result)
        {
            try
            {
                f.Freeze();
                f.UserDatasources[UserDatasources.Name].ValueAsString = result.BpName;
                f.UserDatasources[UserDatasources.Address].ValueAsString = result.Street;
                f.UserDatasources[UserDatasources.ZipCode].ValueAsString = result.ZipCode;
                f.UserDatasources[UserDatasources.City].ValueAsString = result.City;
                f.UserDatasources[UserDatasources.Phone].ValueAsString = result.Phone != null ? result.Phone.Replace(" ", string.Empty) : string.Empty;
                f.UserDatasources[UserDatasources.Mobile].ValueAsString = result.Mobile != null ? result.Mobile.Replace(" ", string.Empty) : string.Empty;
                f.UserDatasources[UserDatasources.Email].ValueAsString = result.Email;
                f.UserDatasources[UserDatasources.Country].ValueAsString = result.CountryCode;
                f.UserDatasources[UserDatasources.FederalTaxId].ValueAsString = result.FederalTaxId;
                f.UserDatasources[UserDatasources.ProviderUid].ValueAsString = result.ProviderUid;
                f.UserDatasources[UserDatasources.CompanyStatus].ValueAsString = result.CompanyStatus;

                var fieldsToAdd =
                    BusinessPartnerFieldsController.GetBpFields()
                                                   .Where(x => x.Position != 999 && x.Udf != string.Empty)
                                                   .ToList();
                fieldsToAdd.Sort();
                // The UDF item index here is the position in this sorted, filtered list.
                for (var i = 0; i < fieldsToAdd.Count; i++)
                {
                    // A UDF with this alias receives "Y" or "N" from the result's AdProtected
                    // flag.
                    if (fieldsToAdd[i].Udf == "BOY_23_ADPRTCD")
                    {
                        f.UserDatasources["BOY_U" + i + "U"].ValueAsString = result.AdProtected ? "Y" : "N";
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Runs the provider search on a thread-pool thread. The provider button is disabled for
        /// the duration and re-enabled in finally. The result form opens before the search, so the
        /// user sees it while waiting. One result fills this form directly, several fill the result
        /// form's grid, and none shows a message; any exception ends up in the status bar.
        /// </summary>
        private static void ExecuteSearch(B1Form eventForm, string providerCode)
        {
            ThreadPool.QueueUserWorkItem(c =>
                {
                    try
                    {
                        eventForm.Freeze();

                        eventForm.ButtonComboboxes[ButtonComboboxes.Provider].Enabled = false;

                        var searchObject = CreateSearchFromSearchableFields(eventForm, providerCode);

                        var searchResultForm = SearchResultForm.OpenForm(eventForm.UniqueID, providerCode);

                        var searchResult = Control.Common.SearchController.ExecuteSearch(searchObject);

                        var resultsFound = searchResult.Count;

                        if (resultsFound == 1)
                        {
                            searchResultForm.Close();
                            FillFieldsWithSearchResult(eventForm, searchResult.First());

                            // Only providers with company status search enabled get the extra
                            // status check; its result replaces the status copied from the search
                            // result.
                            if (ProviderController.CompanyStatusSearchIsEnabled(providerCode))
                            {
                                var checkCompanyStatusResult = CheckCompanyStatus(searchResult.First(), providerCode);
                                eventForm.UserDatasources[UserDatasources.CompanyStatus].ValueAsString = checkCompanyStatusResult;
                            }
                            Notification.StatusbarSuccess(Translation.SearchCompleteOneEntryFound);
                        }
                        else if (resultsFound > 1)
                        {
                            // Several results are shown only if the user has not closed the result
                            // form during the search.
                            if (B1Form.IsFormOpen(searchResultForm.UniqueID, true))
                            {
                                SearchResultForm.CreateAndFillSearchResultGrid(searchResultForm, searchResult, providerCode);
                                // Appends the count to the current title, for example "X" becomes
                                // "X - 3".
                                searchResultForm.Title = string.Format(searchResultForm.Title + " - {0}", searchResult.Count);
                                Notification.StatusbarSuccess(Translation.SearchCompleteXEntriesFound, searchResult.Count);
                            }
                        }
                        else
                        {
                            Notification.MessageBox(Translation.SearchFinishedWithNoResult);
                            searchResultForm.Close();
                            Notification.StatusbarClear();
                        }
                    }
                    catch (Exception ex)
                    {
                        Notification.StatusbarError(ex.Message);
                    }
                    finally
                    {
                        eventForm.ButtonComboboxes[ButtonComboboxes.Provider].Enabled = true;
                        eventForm.UnFreeze();
                    }
                });
        }

        /// <summary>
        /// Builds the search from a fresh set of empty search fields for the provider. Each field's
        /// value is its edit text's datasource value with trailing whitespace trimmed.
        /// </summary>
        private static Search CreateSearchFromSearchableFields(B1Form eventForm, string providerCode)
        {
            var searchFields = ConfigurationController.GetEmptySearchObjects(providerCode);

            foreach (var searchField in searchFields)
            {
                searchField.Value.Value = eventForm.EditTexts[searchField.Value.EditTextUid].GetDataSourceValueAsString().TrimEnd();
            }

            var search = Control.Common.SearchController.CreateSearchObjectFromSearchFields(searchFields);
            search.ProviderCode = providerCode;

            return search;
        }

        /// <summary>
        /// Both checks always run, so both error messages can appear. The search proceeds only if
        /// neither check fails.
        /// </summary>
        private static bool SearchTermsAreValid(B1Form f)
        {
            var searchTermsAreValid = true;

            if (!SearchableFieldsHaveValues(f))
            {
                Notification.StatusbarError(Translation.NoSearchTermsHaveBeenEntered);
                searchTermsAreValid = false;
            }

            // Provider "3" also needs more than the city alone.
            if (f.UserDatasources[UserDatasources.Provider].ValueAsString == "3")
            {
                if (!NmmSearchTermConditionsAreValid(f))
                {
                    Notification.StatusbarError("Please narrow your search by entering more search terms - e.g. street name.");
                    searchTermsAreValid = false;
                }
            }
            return searchTermsAreValid;
        }

        /// <summary>
        /// Returns true at the first searchable field of the selected provider whose datasource is
        /// not empty.
        /// </summary>
        private static bool SearchableFieldsHaveValues(B1Form f)
        {
            var searchFields = ConfigurationController.GetEmptySearchObjects(GetSelectedProvider(f));

            foreach(var searchField in searchFields)
            {
                var editText = f.EditTexts[searchField.Value.EditTextUid];
                if (editText.GetDataSourceValueAsString() != string.Empty)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fails only when the city is the sole filled searchable field. City alone gives false,
        /// city and street give true, and a zip code alone gives true.
        /// </summary>
        private static bool NmmSearchTermConditionsAreValid(B1Form f)
        {
            var searchTermsAreValid = true;
            var searchFields = ConfigurationController.GetEmptySearchObjects(GetSelectedProvider(f));
            var searchTerms = new List<string>();
            foreach (var searchField in searchFields)
            {
                if (f.EditTexts[searchField.Value.EditTextUid].GetDataSourceValueAsString() != string.Empty)
                {
                    searchTerms.Add(searchField.Value.EditTextUid);
                }
            }
            if (searchTerms.Count == 1 && searchTerms.FirstOrDefault() == EditTexts.AddressCity)
            {
                searchTermsAreValid = false;
            }
            return searchTermsAreValid;
        }

        /// <summary>
        /// Shows the search hint and appends " *" to the label of each searchable field of the
        /// selected provider, for example "Name" becomes "Name *". Each label is looked up by field
        /// UID plus "L", which exists for the code and name labels and for every label made by
        /// PlaceUnusedFieldsAndAddStatictexts.
        /// </summary>
        private static void MarkProviderSpecificSearchableFields(B1Form f)
        {
            try
            {
                f.Freeze();

                var emptySearchFields = ConfigurationController.GetEmptySearchObjects(GetSelectedProvider(f));

                if (emptySearchFields.Count > 0)
                {
                    f.StaticTexts[StaticText.SearchInfo].Visible = true;

                    foreach (var searchField in emptySearchFields)
                    {
                        var staticText = f.StaticTexts[searchField.Value.EditTextUid + "L"];
                        staticText.Caption = staticText.Caption + " *";
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Removes the " *" added by MarkProviderSpecificSearchableFields from every static text
        /// whose last space-separated token is "*", so "Name *" becomes "Name", and hides the hint.
        /// Cutting two characters assumes the marker is exactly a space and an asterisk.
        /// </summary>
        private static void UnmarkSearchableFields(B1Form f)
        {
            try
            {
                f.Freeze();

                var itemCount = f.StaticTexts.Count;

                for (var i = 0; i < itemCount; i++)
                {
                    B1Item staticText = ((ItemCollection)f.StaticTexts)[i];
                    if (staticText.Type == BoFormItemTypes.it_STATIC)
                    {
                        if (staticText.ItemValue.Split(' ').Last() == "*")
                        {
                            staticText.ItemValue = staticText.ItemValue.Substring(0, staticText.ItemValue.Length - 2);
                        }
                    }
                }

                f.StaticTexts[StaticText.SearchInfo].Visible = false;
            }
            finally
            {
                f.UnFreeze();
            }
        }
        /// <summary>
        /// Only a partner filled from a search result has a ProviderUid. For it, the code, name,
        /// provider, provider id and current time are stored, linking the new partner to the
        /// provider's record.
        /// </summary>
        private static void SaveBpProviderIdentifierData(B1Form f)
        {
            var idOfBpAddedInProcessList = f.UserDatasources[UserDatasources.ProviderUid].ValueAsString;
            if (!string.IsNullOrEmpty(idOfBpAddedInProcessList))
            {
                var saveData = new BpDataToCompare
                    {
                        BpCode = f.UserDatasources[UserDatasources.Code].ValueAsString,
                        BpName = f.UserDatasources[UserDatasources.Name].ValueAsString,
                        ProviderCode = GetSelectedProvider(f),
                        BpProviderUid = idOfBpAddedInProcessList,
                        NewLastUpdated = DateController.ConvertToQuickCreateDateTimeStandard(DateTime.Now)
                    };
                    BpUidController.SaveBpProviderData(saveData);
            }
        }

        /// <summary>
        /// Adds the partner and, on success, records the provider link, reports success, closes the
        /// form and updates the parent form. On failure it shows the last DI error and keeps the
        /// form open for corrections.
        /// </summary>
        private static void HandleBpAdd(B1Form f)
        {
            if (QuickAddBusinessPartner(f) == 0)
            {
                // The new key is read directly after the add, before any other call could replace
                // it.
                var addedBpCode = GetNewObjectKey.KeyAsString;

                SaveBpProviderIdentifierData(f);

                Notification.StatusbarSuccess(Translation.OperationCompletedSuccessfully);

                var parentFormUid = f.UserDatasources[UserDatasources.ParentFormUid].ValueAsString;

                // The parent is looked up before Close, because this form's datasources are no
                // longer available afterwards.
                var parentForm = B1Form.IsFormOpen(parentFormUid, false) ? B1Form.GetForm(parentFormUid) : null;

                f.Close();

                UpdateParentFormAfterQuickCreateBusinessPartnerAdd(parentForm, addedBpCode);
            }
            else
            {
                Notification.StatusbarError(GetLastError.ErrorDescription);
            }
        }

        /// <summary>
        /// Shows a status bar note while the provider checks the company's status. A false Key
        /// shows the status in a message box. The status text is returned either way and ends up in
        /// the CompanyStatus datasource.
        /// </summary>
        private static string CheckCompanyStatus(SearchResult result, string providerCode)
        {
            Notification.StatusbarWarning(Translation.CheckingCompanyStatus);

            var statusCheckResult = Control.Common.SearchController.CheckCompanyStatus(result, providerCode);

            if (!statusCheckResult.Key)
            {
                Notification.MessageBox(Translation.CurrentStatusOfCompanyIs + "\n" + statusCheckResult.Value);
            }

            Notification.StatusbarClear();

            return statusCheckResult.Value;
        }

        /// <summary>
        /// Empties every enabled edit text with a positive Left and Top. This skips the parked
        /// standard fields and a locked code from an automatic series, and leaves combo boxes
        /// untouched. Focus returns to the code field even if clearing throws.
        /// </summary>
        private static void ClearFields(B1Form f)
        {
            try
            {
                f.Freeze();

                for (var index = 0; index < f.Items.Count; index++)
                {
                    var b1Item = f.Items[index];
                    if (b1Item.Type == BoFormItemTypes.it_EDIT)
                    {
                        if (b1Item.Enabled)
                        {
                            if(b1Item.Left > 0 && b1Item.Top > 0) b1Item.ItemValue = string.Empty;
                        }
                    }
                }
            }
            finally
            {
                f.EditTexts[EditTexts.Code].Focus();
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Types "0" and "2" use the customer number series and "1" the supplier series; any other
        /// value changes nothing.
        /// </summary>
        private static void HandleBusinessPartnerTypeComboboxSwitch(B1Form eventForm)
        {
            switch (eventForm.UserDatasources[UserDatasources.Type].ValueAsString)
            {
                case "0":
                    HandleSeriesSelectionComboboxOnLoadAndSwitch(eventForm, BusinessPartnerNumberSeriesType.Customer);
                    break;
                case "2":
                    HandleSeriesSelectionComboboxOnLoadAndSwitch(eventForm, BusinessPartnerNumberSeriesType.Customer);
                    break;
                case "1":
                    HandleSeriesSelectionComboboxOnLoadAndSwitch(eventForm, BusinessPartnerNumberSeriesType.Supplier);
                    break;
            }
        }

        /// <summary>
        /// Reloads the series list for the card type, selects its default series, and then
        /// recomputes the code. That last step runs after the unfreeze because
        /// HandleNumberingOptionComboboxSwitch freezes and unfreezes on its own.
        /// </summary>
        private static void HandleSeriesSelectionComboboxOnLoadAndSwitch(B1Form f, BusinessPartnerNumberSeriesType bpType)
        {
            try
            {
                f.Freeze();

                f.ComboBoxes[ComboBoxes.NumberSeriesType].Clear();
                f.ComboBoxes[ComboBoxes.NumberSeriesType].SetValidValues(AutoNumberController.BpValidValues(bpType, true));
                f.ComboBoxes[ComboBoxes.NumberSeriesType].ExpandType = BoExpandType.et_DescriptionOnly;

                var defaultSeries = AutoNumberController.GetBpDefaultNumberingSeries(bpType);

                f.UserDatasources[UserDatasources.NumberSeriesType].ValueAsString = defaultSeries.ToString();
            }
            finally
            {
                f.UnFreeze();
            }
            HandleNumberingOptionComboboxSwitch(f);
        }

        /// <summary>
        /// An automatic series puts its next number into the code and locks the field. A manual
        /// series unlocks it and clears it, so switching from automatic to manual removes the
        /// generated number.
        /// </summary>
        private static void HandleNumberingOptionComboboxSwitch(B1Form f)
        {
            try
            {
                f.Freeze();

                var selectedSerie = AutoNumberController.GetSeries(f.UserDatasources[UserDatasources.NumberSeriesType].ValueAsInteger);

                if (!selectedSerie.IsManual)
                {
                    var nextAutoNumber = selectedSerie.NextAutoNumber;
                    f.UserDatasources[UserDatasources.Code].ValueAsString = nextAutoNumber;
                    f.EditTexts[EditTexts.Code].Enabled = false;
                }
                else
                {
                    f.EditTexts[EditTexts.Code].Enabled = true;
                    f.UserDatasources[UserDatasources.Code].ValueAsString = string.Empty;
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Points the help request to the daily-use topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreateDailyUse";
        }
    }
}
