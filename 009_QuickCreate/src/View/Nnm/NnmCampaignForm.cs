/*
 * Lets the user import a batch of grouped NNM company rows as SAP Business One business partners,
 * each with its contact persons. OpenForm builds or reuses the dialog, stores the groups in the
 * static _grouping field and fills the card type combo. Choosing a card type reloads the group and
 * numbering series combos with supplier or customer values. Pressing Select checks that card type,
 * group and series are filled, runs ImportSelection over the stored groups and passes the
 * collected result entries to NnmImportResultForm. Because _grouping is static, each call to
 * OpenForm replaces the groups that the next Select will import.
 */
using System.Dynamic;
using System.Linq;
using QuickCreate.Control;
using QuickCreate.Model.Nnm;
using QuickCreate.Properties;

namespace QuickCreate.View.Nnm
{
    #region using directives

    using System;
    using System.Collections.Generic;

    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.Businesslogic;
    using static SBO.Businesslogic.ValidValuesHelper;
    using SBO.DI;
    using static SBO.DI.B1BusinessObjects;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using QuickCreate.Model;
    using BoEventTypes = SAPbouiCOM.BoEventTypes;
    using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
    using BoCardTypes = SAPbobsCOM.BoCardTypes;
    using ContactEmployees = SAPbobsCOM.ContactEmployees;
    using IBusinessPartners = SAPbobsCOM.IBusinessPartners;

    #endregion

    public class NnmCampaignForm : ModuleFormAdapter
    {
        /// <summary>
        /// EventItem filters incoming events on this value, and DesignForm also uses it to save and
        /// look up the form's XML design.
        /// </summary>
        public static string FormType = "BOY_23_NCF";

        private const string ApplicationName = "NNM Campaign Importer";
        /// <summary>
        /// Serves both as the width of the combo boxes and the notes area and as the maximum length
        /// that ImportSelection truncates CardName to.
        /// </summary>
        private const int Width = 100;
        /// <summary>
        /// Set by OpenForm and read by the Select handler, so OpenForm must run before Select is
        /// pressed.
        /// </summary>
        private static IEnumerable<IGrouping<int, NnmCompanyBasicFullObject>> _grouping;

        #region Constructors and Destructors

        /// <summary>
        /// Sets DefinedFormType to the same type string that EventItem compares against.
        /// </summary>
        public NnmCampaignForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        #endregion

        /// <summary>
        /// The form is frozen while the combo is filled so it does not redraw after each change,
        /// and the finally block unfreezes it even if loading throws.
        /// </summary>
        public static void OpenForm(IEnumerable<IGrouping<int, NnmCompanyBasicFullObject>> grouping)
        {
            B1Form eventForm = DesignForm();
            _grouping = grouping;
            try
            {
                eventForm.Freeze();
                LoadComboBoxes(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The nested structs below hold the item UIDs and user data source UIDs that DesignForm
        /// creates and that later code uses to look those items up.
        /// </summary>
        private struct Buttons
        {
            public const string Select = "BOY_B1";

        }

        private struct Comboboxes
        {
            public const string CardType = "BOY_CB1";
            public const string TaxSomething = "BOY_CB2";
            public const string GroupCode = "BOY_CB3";
            public const string Series = "BOY_CB4";

        }

        private struct EditTexts
        {
            public const string Notes = "BOY_E1";
        }

        private struct StaticTexts
        {
            /// <summary> The card type. </summary>
            public const string CardType = "BOY_S1";

            /// <summary> The group code. </summary>
            public const string GroupCode = "BOY_S2";

            /// <summary> The tax something. </summary>
            public const string TaxSomthing = "BOY_S3";

            /// <summary> The notes. </summary>
            public const string Notes = "BOY_S4";

            /// <summary> The series number. </summary>
            public const string Series = "BOY_S5";

        }

        /// <summary>
        /// Cardtype is bound to the card type combo, so FormIsFilled and RetrieveCardType read the
        /// selection from here and not from the combo.
        /// </summary>
        private struct UserDatasources
        {
            /// <summary> The notes. </summary>
            public const string Notes = "BOY_UD1";

            /// <summary> The cardtype. </summary>
            public const string Cardtype = "BOY_UD2";

            /// <summary> The series. </summary>
            public const string Series = "BOY_UD3";

            /// <summary> The tax something. </summary>
            public const string TaxSomething = "BOY_UD4";
        }

        private static B1Form DesignForm()
        {
            // The form is built in code only when GetFromXml returns null; SaveToXML at the end
            // stores the design, so later opens reuse it.
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form("Campaign Data", FormType, BoFormBorderStyle.fbs_Fixed, 220, 220);

                /* Userdatasources */
                eventForm.UserDatasources.Add(UserDatasources.Cardtype, BoDataType.dt_SHORT_TEXT, 1); 
                // The card type source holds one character, the letter code C, S or L. The series
                // source holds 15 characters and the notes source 254.
                eventForm.UserDatasources.Add(UserDatasources.Series, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(UserDatasources.Notes, BoDataType.dt_SHORT_TEXT, 254);

                /* Static texts */
                var staticTextBpType = eventForm.StaticTexts.Add(StaticTexts.CardType, "Bp type");
                var staticTextGroupCode = eventForm.StaticTexts.Add(StaticTexts.GroupCode, "Group Code");
                var staticTextNotes = eventForm.StaticTexts.Add(StaticTexts.Notes, "Notes");
                var staticTextSeriesNumber = eventForm.StaticTexts.Add(StaticTexts.Series, "Series number");

                /* Comboboxes */
                var comboBoxBpType = eventForm.ComboBoxes.Add(Comboboxes.CardType, true, UserDatasources.Cardtype);
                comboBoxBpType.Width = Width;
                // The group and series combos are not bound to a data source, so their selections
                // are read through ComboBoxes[...].Value.
                var bpGroupCodeCombobox = eventForm.ComboBoxes.Add(Comboboxes.GroupCode, true, Width);
                var bpSeriesNumberCombobox = eventForm.ComboBoxes.Add(Comboboxes.Series, true, Width);

                /* Editbox */
                var notesEditbox = eventForm.EditTexts.AddTextArea(EditTexts.Notes, "Notes", UserDatasources.Notes, Width, 75);

                /* Buttons */
                var buttonSelect = eventForm.Buttons.Add(Buttons.Select, "Select");

                /* Place items. First is set as relative, rest set auto */
                eventForm.PlaceItems(2, true, 2, 2, staticTextBpType, comboBoxBpType, staticTextSeriesNumber, bpSeriesNumberCombobox, staticTextGroupCode, bpGroupCodeCombobox, staticTextNotes, notesEditbox);
                eventForm.Buttons.AddCancel();
                // Item "2" is the Cancel button added on the previous line, so it must exist
                // before Select can be placed to its left.
                buttonSelect.PlaceLeftTo("2");
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Fills the card type combo with the BP types keyed by card type and selects the first
        /// entry. If there are no types, the combo is left without values.
        /// </summary>
        private static void LoadComboBoxes(B1Form form)
        {
            #region BP type form

            Dictionary<string, string> bpTypes = Common.GetBpTypes(BpTypeValidValueKeyOption.CardType);
            if (bpTypes.Count > 0)
            {
                form.ComboBoxes[Comboboxes.CardType].SetValidValues(bpTypes);
                form.ComboBoxes[Comboboxes.CardType].SelectByIndex(0);
            }
            #endregion
        }

        /// <summary>
        /// A card type of "S" loads supplier groups and supplier number series. Any other value, C
        /// or L, loads customer groups and series. Errors from loading are shown on the status bar
        /// and not rethrown.
        /// </summary>
        private void ReloadBpGroup(B1Form eventForm, string cardType)
        {
            var groupCodeCombobox = eventForm.ComboBoxes[Comboboxes.GroupCode];
            var bpSeriesCombobox = eventForm.ComboBoxes[Comboboxes.Series];

            if (cardType == "S")
            {
                groupCodeCombobox.ValidValues.Clear();
                try
                {
                    bpSeriesCombobox.ValidValues.Clear();
                    groupCodeCombobox.SetValidValues(Common.BpSupplierGroups, true);
                    bpSeriesCombobox.SetValidValues(AutoNumberController.BpValidValues(BusinessPartnerNumberSeriesType.Supplier));
                    // A default of 0 or less means no default series exists, and a warning is
                    // shown.
                    var defaultNumberingSeries = AutoNumberController.GetBpDefaultNumberingSeries(BusinessPartnerNumberSeriesType.Supplier);
                    if (defaultNumberingSeries > 0)
                    {
                        // Only a default series that is not manual is preselected. Otherwise the
                        // series combo stays empty, and FormIsFilled fails until the user chooses
                        // a series.
                        if (!AutoNumberController.GetSeries(defaultNumberingSeries).IsManual) { bpSeriesCombobox.SelectByValue(defaultNumberingSeries); }
                        else { Notification.StatusbarWarning("The default number series cannot be manual"); }
                    }
                    else { Notification.StatusbarWarning("No default number series. A number series must exists"); }
                }
                catch (Exception exc) { Notification.StatusbarError(exc.Message); }
            }
            else
            {
                try
                {
                    groupCodeCombobox.ValidValues.Clear();
                    bpSeriesCombobox.ValidValues.Clear();
                    groupCodeCombobox.SetValidValues(Common.BpCustomerGroups, true);
                    bpSeriesCombobox.SetValidValues(AutoNumberController.BpValidValues(BusinessPartnerNumberSeriesType.Customer));
                    var defaultNumberingSeries = AutoNumberController.GetBpDefaultNumberingSeries(BusinessPartnerNumberSeriesType.Customer);
                    if (defaultNumberingSeries > 0)
                    {
                        if (!AutoNumberController.GetSeries(defaultNumberingSeries).IsManual) { bpSeriesCombobox.SelectByValue(defaultNumberingSeries); }
                        else { Notification.StatusbarWarning("The default number series cannot be manual"); }
                    }
                    else { Notification.StatusbarWarning("No default number series. A number series must exists"); }
                }
                catch (Exception exc) { Notification.StatusbarError(exc.Message); }
            }
        }

        /// <summary>
        /// Requires a card type, a group code and a series. Notes may be empty.
        /// </summary>
        private bool FormIsFilled(B1Form eventForm)
        {
            if (!string.IsNullOrEmpty(eventForm.UserDatasources[UserDatasources.Cardtype].ValueAsString) && 
                !String.IsNullOrEmpty(eventForm.ComboBoxes[Comboboxes.GroupCode].Value) &
                !String.IsNullOrEmpty(eventForm.ComboBoxes[Comboboxes.Series].Value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each group is one company, keyed by its int id. For each group the method builds one
        /// business partner, adds it, and records the outcome in the returned collection. Contact
        /// results follow their partner's entry, and only when the partner was added.
        /// </summary>
        private ResultEntryCollection ImportSelection(IEnumerable<IGrouping<int, NnmCompanyBasicFullObject>> grouping, B1Form eventform)
        {
            // RetrieveCardType throws for anything other than C, S or L, before any partner is
            // created, and the exception is not caught here.
            BoCardTypes boCardtypes = RetrieveCardType(eventform);
            int groupCode = Convert.ToInt32(eventform.ComboBoxes[Comboboxes.GroupCode].Value);
            string notes = eventform.UserDatasources[UserDatasources.Notes].ValueAsString;
            int seriesNumber = Convert.ToInt32(eventform.ComboBoxes[Comboboxes.Series].Value);
            var resultListCollection = new ResultEntryCollection();

            foreach (var nnmCompanyBasicFullObjects in grouping)
            {
                #region Loop

                // The template object is fetched again for every group.
                IBusinessPartners businessPartner = BusinessPartners.TemplateObject;
                List<NnmResultEntry> contactResults = new List<NnmResultEntry>();
                // If the group's key is already recorded under provider "3", no partner is created
                // and a failure entry is added instead.
                if (!BpUidController.DoesRowExist("3", nnmCompanyBasicFullObjects.Key.ToString()))
                {
                    // Holds the contact names already added for this group, so a name repeated
                    // within the group is added only once.
                    List<string> existingContactNames = new List<string>();
                    foreach (NnmCompanyBasicFullObject nnmCompanyBasicFullObject in nnmCompanyBasicFullObjects)
                    {
                        // Rows without a contact name carry the company data. If a group has
                        // several such rows, each one overwrites the fields set by the one before.
                        if (String.IsNullOrEmpty(nnmCompanyBasicFullObject.ContactName))
                        {
                            businessPartner.Series = seriesNumber;
                            // The name is cut to Width, which is 100 characters.
                            businessPartner.CardName = StringHelper.TruncateString(nnmCompanyBasicFullObject.Name, Width);
                            businessPartner.Address = nnmCompanyBasicFullObject.Street;
                            businessPartner.ZipCode = nnmCompanyBasicFullObject.ZipCode.ToString();
                            businessPartner.EmailAddress = nnmCompanyBasicFullObject.Email;
                            businessPartner.Phone1 = nnmCompanyBasicFullObject.Tlf;
                            businessPartner.Fax = nnmCompanyBasicFullObject.Fax;
                            businessPartner.Website = nnmCompanyBasicFullObject.WebPage;
                            businessPartner.AliasName = nnmCompanyBasicFullObject.TdfName;
                            businessPartner.CardType = boCardtypes;
                            businessPartner.GroupCode = groupCode;
                            businessPartner.Notes = notes;
                        }
                        else
                        {
                            // A duplicate contact name is skipped without writing any result
                            // entry.
                            if (!existingContactNames.Contains(nnmCompanyBasicFullObject.ContactName))
                            {
                                try
                                {
                                    //add contact employee rows
                                    ContactEmployees contactEmployees = businessPartner.ContactEmployees;
                                    contactEmployees.Name = nnmCompanyBasicFullObject.ContactName;
                                    contactEmployees.FirstName = nnmCompanyBasicFullObject.FirstName;
                                    contactEmployees.LastName = nnmCompanyBasicFullObject.LastName;
                                    contactEmployees.Position = nnmCompanyBasicFullObject.Title;
                                    contactEmployees.Address = nnmCompanyBasicFullObject.Street;
                                    // The contact fields are set first and Add is called after
                                    // them, once per contact.
                                    contactEmployees.Add();
                                    contactResults.Add(new NnmResultEntry(true, $"Successfully added Contact {nnmCompanyBasicFullObject.ContactName}",
                                        String.Empty, String.Empty, nnmCompanyBasicFullObject.ContactName));
                                    existingContactNames.Add(nnmCompanyBasicFullObject.ContactName);
                                }
                                catch (Exception exception)
                                {
                                    // A failed contact is not added to existingContactNames, so a
                                    // later row with the same name tries again.
                                    contactResults.Add(new NnmResultEntry(false, exception.Message,
                                        String.Empty, String.Empty, nnmCompanyBasicFullObject.ContactName));
                                }
                            }
                        }
                    }
                    // A non-zero return means the DI API rejected the partner, and GetLastError
                    // supplies the message.
                    if (businessPartner.Add() != 0)
                    {
                        resultListCollection.Add(new NnmResultEntry(false,
                            "Fail: " + GetLastError.ErrorDescription, string.Empty,
                            businessPartner.CardName, String.Empty));
                        // The contact results collected for this partner are dropped and replaced
                        // by a single "Skipped all" entry.
                        resultListCollection.Add(new NnmResultEntry(false, $"Contacts for business partner {businessPartner.CardName} was skipped",
                            string.Empty, String.Empty, "Skipped all"));
                    }
                    else
                    {
                        // The key of the new partner is stored with the group's key under provider
                        // "3", so DoesRowExist reports this group as existing on any later import.
                        string bpKey = GetNewObjectKey.KeyAsString;
                        resultListCollection.Add(new NnmResultEntry(true,
                            string.Format("Successfully added Bp {0}", businessPartner.CardName), bpKey,
                            businessPartner.CardName, String.Empty));
                        resultListCollection.AddRange(contactResults);
                        BpUidController.SaveBpProviderData(bpKey, "3", nnmCompanyBasicFullObjects.Key.ToString(), null);
                    }
                    contactResults = new List<NnmResultEntry>();
                }

                else { resultListCollection.Add(new NnmResultEntry(false, string.Format("Fail: tdcId={0} Already exists in database",
                    nnmCompanyBasicFullObjects.Key), string.Empty, businessPartner.CardName, String.Empty)); }

                #endregion
            }
            return resultListCollection;
        }

        /// <summary>
        /// Maps the one-letter code in the Cardtype data source to the DI card type enum. Any other
        /// value, including empty, throws.
        /// </summary>
        private BoCardTypes RetrieveCardType(B1Form eventform)
        {
            var cardtype = eventform.UserDatasources[UserDatasources.Cardtype].ValueAsString;
            switch (cardtype)
            {
                case "C":
                    return BoCardTypes.cCustomer;
                case "S":
                    return BoCardTypes.cSupplier;
                case "L":
                    return BoCardTypes.cLid;
                default:
                    throw new Exception("Cardtype must be set");
            }
        }

        #region Event Handling

        /// <summary>
        /// The base handler runs first. Events from forms of other types are then ignored.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsComboSelect(Comboboxes.CardType))
            {
                // Changing the card type refills the group and series combos, which clears the
                // earlier group and series choices.
                ReloadBpGroup(eventForm, eventForm.ComboBoxes[Comboboxes.CardType].SelectedValue);
                return;
            }

            if (pVal.IsItemPressed(Buttons.Select))
            {
                if (FormIsFilled(eventForm))
                {
                    var result = ImportSelection(_grouping, eventForm);
                    NnmImportResultForm.OpenForm(result);
                }
                else
                {                    
                    // If any required field is empty, the press is cancelled through BubbleEvent
                    // and an error is shown.
                    pVal.BubbleEvent = false;
                    Notification.StatusbarError("Customer type, group and series numbering, must be filled");
                }
                    return;
            }
        }


        #endregion

        /// <summary>
        /// Runs the base help handling, then sets the topic id to "QuickCreate".
        /// </summary>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
    }
}
