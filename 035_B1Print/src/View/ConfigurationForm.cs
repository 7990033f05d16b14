/*
 * Edits the single configuration record in the "@BOY_85_BASECONFIG" user table: logging switches,
 * default actions for account balance, mass delivery and dunning, a shared folder, and which
 * main-menu sections show the add-on's entries. A menu event whose UID equals FormType opens the
 * form. OpenForm gets the layout from DesignForm, which loads it from saved XML or builds it,
 * fills the combo boxes' valid values, then queries the data source. Pressing "1" in update mode
 * saves the record through BaseConfigurationController and then adds or removes menu entries to
 * match the saved flags. The "..." button writes a chosen folder into the bound field and puts the
 * form into update mode so the change can be saved.
 */
namespace B1Print.View
{
    using B1Print.Control;
    using B1Print.Model;
    using B1Print.IXVONIX;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using BoFormMode = SAPbouiCOM.BoFormMode;  

    /// <summary>
    /// Each override calls its base implementation first and then adds this form's own handling.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// One constant serves as the form type filtered in EventItem, the menu UID checked in
        /// EventMenu and the key passed to B1Form.GetFromXml.
        /// </summary>
        public const string FormType = "BOY_85_CONFIG";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            // Uses the same FormType constant that the event handlers compare against, so both
            // refer to one form type.
            DefinedFormType = FormType;
        }


        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // The adapter can receive events for other forms. Those are ignored after the base
            // handler has run.
            if (pVal.FormTypeEx != FormType) return;

            // In SAP Business One forms, "1" is the standard OK/Update button. Saving runs only
            // when it is pressed in update mode and after the event, so pressing it in OK or add
            // mode never reaches Update.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
            {
                Update(eventForm);
            }
            else if (pVal.IsItemPressed(Button.SharedFolder))
            {
                Browse(eventForm);
            }
        }


        /// <summary>
        /// A null or empty result, such as a cancelled dialog, leaves the record untouched. The
        /// folder goes into the data source field rather than the edit text, and the edit text
        /// shows it because both are bound to U_BOY_SHAREDIR.
        /// </summary>
        private void Browse(B1Form eventForm)
        {
            var folder = FolderBrowserDialog.ChooseFolder();
            if (string.IsNullOrEmpty(folder)) return;
            eventForm.DBDatasources["@BOY_85_BASECONFIG"].SetValue("U_BOY_SHAREDIR", folder);
            // The mode changes only from OK mode, so the Update button becomes active for the new
            // value. A form already in update or add mode keeps its mode.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }


        /// <summary>
        /// Reads the form's current record into a BaseConfiguration, stores it through the
        /// controller, then syncs six menu entries with its flags. Each flag either adds an entry
        /// at a fixed position in its section or removes the entry by UID. For example,
        /// ShowMassDeliveryUnderSales set to true adds "BOY_85_NO_CDP1" to Sales at position 14,
        /// and false removes it. The menus change only after UpdateBaseConfiguration returns, so an
        /// exception there leaves them as they were.
        /// </summary>
        private static void Update(B1Form eventForm)
        {
            var baseConfiguration = B1DBDatasource.ObjectGenerator<BaseConfiguration>.GetCurrentRecord(eventForm);
            BaseConfigurationController.UpdateBaseConfiguration(baseConfiguration);

            if (baseConfiguration.ShowAccountBalanceUnderBusinessPartners)
                B1MenuItem.MainMenuSections.BusinessPartners.AddMenuItem("BOY_85_ACCTBAL", Translation.AccountBalance, 2);
            else
                B1MenuItem.RemoveMenuItem("BOY_85_ACCTBAL");

            // The mass-delivery entries in five sections share one caption but need distinct UIDs,
            // because SAP Business One menu UIDs must be unique. The suffixes CDP to CDP4 keep
            // them apart.
            if (baseConfiguration.ShowMassdeliveryUnderSalesOpportunities)
                B1MenuItem.MainMenuSections.SalesOpportunities.AddMenuItem("BOY_85_NO_CDP", Translation.MassDelivery, 1);
            else
                B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP");

            if (baseConfiguration.ShowMassDeliveryUnderSales)
                B1MenuItem.MainMenuSections.Sales.AddMenuItem("BOY_85_NO_CDP1", Translation.MassDelivery, 14);
            else
                B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP1");

            if (baseConfiguration.ShowMassDeliveryUnderPurchase)
                B1MenuItem.MainMenuSections.Purchasing.AddMenuItem("BOY_85_NO_CDP2", Translation.MassDelivery, 14);
            else
                B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP2");

            if (baseConfiguration.ShowMassDeliveryUnderBanking)
                B1MenuItem.MainMenuSections.Banking.AddMenuItem("BOY_85_NO_CDP3", Translation.MassDelivery, 7);
            else
                B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP3");

            if (baseConfiguration.ShowMassDeliveryUnderService)
                B1MenuItem.MainMenuSections.Service.AddMenuItem("BOY_85_NO_CDP4", Translation.MassDelivery, 4);
            else
                B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP4");
        }


        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            var menuUid = pVal.MenuUID;
            
            // The form opens in the before-action phase of the menu event whose UID equals
            // FormType.
            if (menuUid == FormType && pVal.BeforeAction)
                OpenForm();
        }


        /// <summary>
        /// Runs on every open. GetBaseConfiguration runs before the layout is fetched or built. All
        /// combo setup and the query happen inside one Freeze scope, which ends when it is
        /// disposed.
        /// </summary>
        public void OpenForm()
        {
            BaseConfigurationController.GetBaseConfiguration();
            
            var form = DesignForm();
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();
                var cmbDefAba = form.ComboBoxes[ComboBox.DefaultAccountBalanceAction];
                // Description-only display makes each combo show the description of its valid
                // value instead of the stored code.
                cmbDefAba.ExpandType = BoExpandType.et_DescriptionOnly;
                var cmbDefMd = form.ComboBoxes[ComboBox.DefaultMassDeliveryAction];
                cmbDefMd.ExpandType = BoExpandType.et_DescriptionOnly;
                var cmbDunning = form.ComboBoxes[ComboBox.DefaultDunningAction];
                cmbDunning.ExpandType = BoExpandType.et_DescriptionOnly;
                var cmbdAbsm = form.ComboBoxes[ComboBox.DefaultAccountBalanceSortingMethod];
                cmbdAbsm.ExpandType = BoExpandType.et_DescriptionOnly;
                var cmbAbAgeBy = form.ComboBoxes[ComboBox.DefaultAccountBalanceAgeBy];
                cmbAbAgeBy.ExpandType = BoExpandType.et_DescriptionOnly;

                // Valid values are refilled on every open, whether DesignForm built the layout or
                // loaded it from XML. Only the dunning combo gets the extra do-nothing option.
                cmbDefAba.SetValidValues(ReportEventController.GetAsValidValues());
                cmbDefMd.SetValidValues(ReportEventController.GetAsValidValues());
                cmbDunning.SetValidValues(ReportEventController.GetAsValidValuesIncludingDoNothingOption());
                cmbAbAgeBy.SetValidValues(AgeByController.GetAsValidValues());
                cmbdAbsm.SetValidValues(AccountBalanceSortingMethodController.GetAsValidValues());
                // The record loads last, after every combo bound to it has its valid values.
                form.DBDatasources["@BOY_85_BASECONFIG"].Query();
            }
        }


        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form != null)
                return form;

            form = new B1Form(SboTranslation.Configuration, FormType, BoFormBorderStyle.fbs_Floating, 700, 230, true);
            // The data source is added before any item that binds to "@BOY_85_BASECONFIG".
            form.DBDatasources.Add("@BOY_85_BASECONFIG");
            
            var statDefaultAccountBalanceAction = form.StaticTexts.Add(StaticText.DefaultAccountBalanceAction, Translation.DefaultAccountBalanceAction, 160);
            var statDefaultMassDeliveryAction = form.StaticTexts.Add(StaticText.DefaultMassDeliveryAction, Translation.DefaultMassDeliveryAction, 160);
            var statDefaultDunningWizardAction = form.StaticTexts.Add(StaticText.DefaultDunningAction, Translation.DefaultDunningWizardAction, 160);
            var statDefaultSharedFolder = form.StaticTexts.Add(StaticText.SharedFolder, Translation.SharedFolder, 160);
            var statDefaultAccountBalanceSortingMethod = form.StaticTexts.Add(StaticText.DefaultAccountBalanceSortingMethod, Translation.AccountBalanceSortingMethod, 160);
            var statDefaultAccountBalanceAgeBy = form.StaticTexts.Add(StaticText.DefaultAccountBalanceAgeBy, Translation.AccountBalanceAgeBy, 160);

            var chkUseNewOutlookApi = form.CheckBoxes.Add(CheckBox.UseNewOutlookApi, Translation.UseExchange2013CompatiableOutlookSendMethod, "@BOY_85_BASECONFIG", "U_BOY_SEND_N_API", 300);
            var chkUseDeliveryLog = form.CheckBoxes.Add(CheckBox.UseDeliveryLog, Translation.UseDeliveryLog, "@BOY_85_BASECONFIG", "U_BOY_USE_DEL_LOG", 300);
            var chkUseErrorLog = form.CheckBoxes.Add(CheckBox.UseErrorLog, Translation.UseErrorLog, "@BOY_85_BASECONFIG", "U_BOY_USE_ERR_LOG", 300);
            var chkAbPreviewIsDefault = form.CheckBoxes.Add(CheckBox.AccountBalancePreviewIsDefault, Translation.AccountBalancePreviewIsDefault, "@BOY_85_BASECONFIG", "U_BOY_ABPD", 300);

            var cmbDefaultAccountBalanceAction = form.ComboBoxes.Add(ComboBox.DefaultAccountBalanceAction, true, "@BOY_85_BASECONFIG", "U_BOY_DEFABA", 150);
            var cmbDefaultMassDeliveryAction = form.ComboBoxes.Add(ComboBox.DefaultMassDeliveryAction, true, "@BOY_85_BASECONFIG", "U_BOY_DEFMD", 150);
            var cmbDunning = form.ComboBoxes.Add(ComboBox.DefaultDunningAction, true, "@BOY_85_BASECONFIG", "U_BOY_DUNNING", 150);
            var cmbAbSortingMethod = form.ComboBoxes.Add(ComboBox.DefaultAccountBalanceSortingMethod, true, "@BOY_85_BASECONFIG", "U_BOY_DABSM", 150);
            var cmbAbAgeBy = form.ComboBoxes.Add(ComboBox.DefaultAccountBalanceAgeBy, true, "@BOY_85_BASECONFIG", "U_BOY_ABABD", 150);

            var txtDefaultSharedFolder = form.EditTexts.Add(EditText.SharedFolder, Translation.SharedFolder, "@BOY_85_BASECONFIG", "U_BOY_SHAREDIR", 470);
            var chkShowAbBp = form.CheckBoxes.Add(CheckBox.ShowAccountBalanceUnderBusinessPartners, Translation.ShowAccountBalanceMenuitemUnderBusinessPartners, "@BOY_85_BASECONFIG", "U_BOY_SHOW_AB_BP", 300);
            var chkShowMdBanking = form.CheckBoxes.Add(CheckBox.ShowMassDeliveryUnderBanking, Translation.ShowMassDeliveryMenuitemUnderBanking, "@BOY_85_BASECONFIG", "U_BOY_SHOW_MD_BAN", 300);
            var chkShowMdPurchase = form.CheckBoxes.Add(CheckBox.ShowMassDeliveryUnderPurchase, Translation.ShowMassDeliveryMenuitemUnderPurchasing, "@BOY_85_BASECONFIG", "U_BOY_SHOW_MD_PUR", 300);
            var chkShowMdSales = form.CheckBoxes.Add(CheckBox.ShowMassDeliveryUnderSales, Translation.ShowMassDeliveryMenuitemUnderSales, "@BOY_85_BASECONFIG", "U_BOY_SHOW_MD_SAL", 300);
            var chkShowMdSalesOpp = form.CheckBoxes.Add(CheckBox.ShowMassdeliveryUnderSalesOpportunities, Translation.ShowMassDeliveryMenuitemUnderSalesOpportunities, "@BOY_85_BASECONFIG", "U_BOY_SHOW_MD_SO", 300);
            var chkShowMdService = form.CheckBoxes.Add(CheckBox.ShowMassDeliveryUnderService, Translation.ShowMassDeliveryMenuitemUnderService, "@BOY_85_BASECONFIG", "U_BOY_SHOW_MD_SER", 300);

            var btnDefaultSharedFolder = form.Buttons.Add(Button.SharedFolder, "...", 20, 15);


            // The left column starts at (5, 5), and each PlaceBelow stacks an item under the one
            // named. Reordering these calls reorders the rows.
            chkUseDeliveryLog.Move(5, 5);
            chkUseErrorLog.PlaceBelow(chkUseDeliveryLog);
            chkAbPreviewIsDefault.PlaceBelow(chkUseErrorLog);
            chkUseNewOutlookApi.PlaceBelow(chkAbPreviewIsDefault);

            statDefaultAccountBalanceAction.PlaceBelow(chkUseNewOutlookApi);
            statDefaultAccountBalanceSortingMethod.PlaceBelow(statDefaultAccountBalanceAction);
            statDefaultAccountBalanceAgeBy.PlaceBelow(statDefaultAccountBalanceSortingMethod);
            statDefaultMassDeliveryAction.PlaceBelow(statDefaultAccountBalanceAgeBy);
            statDefaultDunningWizardAction.PlaceBelow(statDefaultMassDeliveryAction);
            statDefaultSharedFolder.PlaceBelow(statDefaultDunningWizardAction);

            // Each combo and the shared-folder edit text goes to the right of its label so that
            // they share a row. The "..." button then goes to the right of the edit text.
            cmbDefaultAccountBalanceAction.PlaceRightTo(statDefaultAccountBalanceAction);
            cmbDefaultMassDeliveryAction.PlaceRightTo(statDefaultMassDeliveryAction);
            cmbDunning.PlaceRightTo(statDefaultDunningWizardAction);
            cmbAbAgeBy.PlaceRightTo(statDefaultAccountBalanceAgeBy);
            cmbAbSortingMethod.PlaceRightTo(statDefaultAccountBalanceSortingMethod);
            txtDefaultSharedFolder.PlaceRightTo(statDefaultSharedFolder);
            btnDefaultSharedFolder.PlaceRightTo(txtDefaultSharedFolder, 1);

            // The business-partner checkbox starts a second column beside the first checkbox,
            // offset by 30.
            chkShowAbBp.PlaceRightTo(chkUseDeliveryLog, 30);

            // The remaining menu checkboxes are passed after chkShowAbBp in this order, so their
            // order on the form follows this argument list.
            form.PlaceItems(1, false, chkShowAbBp, chkShowMdSalesOpp, chkShowMdSales, chkShowMdPurchase, chkShowMdBanking, chkShowMdService);
            // Tab order runs through the combos in their row order and ends at the shared-folder
            // field.
            form.SetTabOrder(cmbDefaultAccountBalanceAction, cmbAbSortingMethod, cmbAbAgeBy, cmbDefaultMassDeliveryAction, cmbDunning, txtDefaultSharedFolder);

            form.AddSupportForHebrewLanguage();
            // Saving the layout pairs with the GetFromXml lookup at the top of this method.
            form.SaveToXML();
            return form;
        }
        
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The topic is set after the base call, so it replaces any topic the base assigned.
            e.TopicId = "B1PrintConfiguration";
        }


        /// <summary>
        /// Item UIDs of this form, used both when building the layout and when looking items up in
        /// OpenForm and EventItem. They must be unique within the form. A layout loaded from XML
        /// keeps the UIDs it was saved with, so lookups by a changed constant would not find its
        /// items.
        /// </summary>
        private struct Button
        {
            public const string SharedFolder = "BOY_8";
        }

        private struct CheckBox
        {
            /// <summary>
            /// The checkbox constants follow no single naming pattern ("BOY_1" beside "BOY_CK1" to
            /// "BOY_CK9"). Only their uniqueness among the form's items matters here.
            /// </summary>
            public const string UseDeliveryLog = "BOY_1";
            public const string AccountBalancePreviewIsDefault = "BOY_CK1";
            public const string UseNewOutlookApi = "BOY_CK2";
            public const string ShowAccountBalanceUnderBusinessPartners = "BOY_CK3";
            public const string ShowMassdeliveryUnderSalesOpportunities = "BOY_CK4";
            public const string ShowMassDeliveryUnderSales = "BOY_CK5";
            public const string ShowMassDeliveryUnderPurchase = "BOY_CK6";
            public const string ShowMassDeliveryUnderBanking = "BOY_CK7";
            public const string ShowMassDeliveryUnderService = "BOY_CK8";
            public const string UseErrorLog = "BOY_CK9";
        }

        private struct ComboBox
        {
            /// <summary>
            /// Each combo is bound to its own field in DesignForm: BOY_2 to U_BOY_DEFABA, BOY_3 to
            /// U_BOY_DEFMD, BOY_9 to U_BOY_DUNNING, BOY_11 to U_BOY_DABSM and BOY_CB1 to
            /// U_BOY_ABABD.
            /// </summary>
            public const string DefaultAccountBalanceAction = "BOY_2";
            public const string DefaultMassDeliveryAction = "BOY_3";
            public const string DefaultDunningAction = "BOY_9";
            public const string DefaultAccountBalanceSortingMethod = "BOY_11";
            public const string DefaultAccountBalanceAgeBy = "BOY_CB1";
        }

        private struct EditText
        {
            /// <summary>
            /// The edit text is bound to U_BOY_SHAREDIR, the same field Browse writes into.
            /// </summary>
            public const string SharedFolder = "BOY_7";
        }

        private struct StaticText
        {
            /// <summary>
            /// Each label is placed to the left of the combo or edit text it names. None is bound
            /// to a data source field.
            /// </summary>
            public const string DefaultAccountBalanceAction = "BOY_4";
            public const string DefaultMassDeliveryAction = "BOY_5";
            public const string DefaultDunningAction = "BOY_10";
            public const string SharedFolder = "BOY_6";
            public const string DefaultAccountBalanceSortingMethod = "BOY_12";
            public const string DefaultAccountBalanceAgeBy = "BOY_S1";
        }
    }
}
