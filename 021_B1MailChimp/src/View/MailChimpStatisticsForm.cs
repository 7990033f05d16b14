/*
 * Builds an SAP Business One form that shows MailChimp report data for one sent campaign, matched
 * against business partner contact emails. OpenForm first checks that an API key is configured,
 * then creates the form, formats the grid and fills the campaign and year combo boxes. The Refresh
 * button reads the chosen campaign from the campaign user data source and picks one of four fill
 * methods based on the filter check boxes; HandleFiltersCampaigns disables the other two boxes
 * while one is checked. Each fill method loads contacts and report data from controller
 * singletons, joins them by email into a CampaignStatics list, writes that list into the data
 * table behind the grid and reformats the grid, all inside a form freeze.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Control;
using B1MailChimp.Model;
using B1MailChimp.LRF;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace B1MailChimp.View
{
    /// <summary>
    /// The attribute ties the form type to the event kinds this form is registered for: item
    /// presses, menu clicks, validation and data source loads.
    /// </summary>
    [B1Form(FormType,
        new[] { B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_MENU_CLICK, B1EventTypes.et_VALIDATE, B1EventTypes.et_DATASOURCE_LOAD })]
    public class MailChimpStatisticsForm : ModuleFormAdapterEx
    {
        #region Constants
        public new const string FormType = "BOY_18_MCSF";
        // Key of the placeholder campaign entry; while it is selected, Refresh only shows a
        // warning and loads nothing.
        private const string EmptyValue = "-1";

        // User data source IDs. Campaign holds the selected campaign Id, Year2 the selected year,
        // and the three filters hold the check box states that Refresh reads through
        // ValueAsBoolean.
        private struct UserDataSource
        {
            public const string Campaign = "BOY_UDS5";
            public const string Year2 = "BOY_UDS8";
            public const string CampaignNotOpened2 = "BOY_UDS9";
            public const string BouncedMessages2 = "BOY_UDS10";
            public const string Unsubscribes2 = "BOY_UDS11";
        }

        // Item IDs of the campaign selector and the year selector, each bound to its user data
        // source in DesignForm.
        private struct ComboBox
        {
            public const string Campaign = "BOY_CB1";
            public const string YearCampaignTab = "BOY_CB2";
        }

        private struct CheckBox
        {
            /// <summary>
            /// Campaigns not opened
            /// </summary>
            public const string CampaignNotOpened = "BOY_CK1";
            /// <summary>
            /// Bounced messages
            /// </summary>
            public const string BouncedMessages = "BOY_CK2";
            /// <summary>
            /// Unsubscribes
            /// </summary>
            public const string Unsubscribes = "BOY_CK3";

            //Campaigns not opened based on Campaign
            public const string CampaignNotOpened2 = "BOY_CK4";
            /// <summary>
            /// Bounced messages based on Campaign
            /// </summary>
            public const string BouncedMessages2 = "BOY_CK5";
            /// <summary>
            /// Unsubscribes based on Campaign
            /// </summary>
            public const string Unsubscribes2 = "BOY_CK6";
        }

        private struct Button
        {
            public const string RefreshCampaign = "BOY_B2";
            public const string CollapseBp = "BOY_B3";
            public const string ExpandBp = "BOY_B4";
            public const string CollapseCampaign = "BOY_B5";
            public const string ExpandCampaign = "BOY_B6";
        }

        // The single data table that feeds the statistics grid; its five text columns map one to
        // one to the CampaignStatics properties.
        private struct DataTable
        {
            public struct StatisticsCampaign
            {
                public const string Uid = "BOY_DT2";
                public struct Columns
                {
                    public const string BusinessPartener = "BOY_DT2a";
                    public const string Email = "BOY_DT2b";
                    public const string Time = "BOY_DT2c";
                    public const string Action = "BOY_DT2d";
                    public const string Url = "BOY_DT2e";
                }
            }
        }

        private struct StaticText
        {
            public const string Filters = "BOY_S1";
            public const string Year = "BOY_S2";
        }

        private struct Grid
        {
            public const string StatisticsCampaign = "BOY_G2";
        }

        private class StatsAction
        {
            public StatsAction(string campaign, string email, string time, string action, string url)
            {
                Campaign = campaign;
                Email = email;
                Time = time;
                Action = action;
                Url = url;
            }

            public string Campaign { get; set; }
            public string Email { get; set; }
            public string Time { get; set; }
            public string Action { get; set; }
            public string Url { get; set; }
        }

        // One grid row before it is written to the data table. Time, Action and Url hold different
        // content depending on which fill method built the row.
        private class CampaignStatics
        {
            public CampaignStatics(string businessPartner, string email, string time, string action, string url)
            {
                BusinessPartner = businessPartner;
                Email = email;
                Time = time;
                Action = action;
                Url = url;
            }

            public string BusinessPartner { get; set; }
            public string Email { get; set; }
            public string Time { get; set; }
            public string Action { get; set; }
            public string Url { get; set; }
        }
        #endregion

        #region Constructor

        // Creates the form with the translated title, a fixed border and a size of 1000 by 510,
        // then builds or loads its items.
        public MailChimpStatisticsForm()
            : base(Translation.MailchimpStatistics, BoFormBorderStyle.fbs_Fixed, 1000, 510)
        {
            DesignForm();
        }

        #endregion

        #region Events

        #region ItemEvent
        // Dispatches item presses. Filter check boxes are handled first, then Refresh, then the
        // collapse and expand buttons; each branch returns, so one press triggers only one action.
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Returns early unless the event's form type is this form's, so presses on items with
            // the same IDs on other forms are ignored.
            if (pVal.FormTypeEx != FormType)
                return;

            // Filters for campaign activities
            if (pVal.IsItemPressed(CheckBox.CampaignNotOpened2) ||
                pVal.IsItemPressed(CheckBox.BouncedMessages2) ||
                pVal.IsItemPressed(CheckBox.Unsubscribes2))
            {
                HandleFiltersCampaigns(pVal);
                return;
            }

            // Refresh does nothing but warn until a real campaign is selected. The literal "-1" is
            // the same key as EmptyValue, the placeholder added in PopulateComboboxCampaigns.
            if (pVal.IsItemPressed(Button.RefreshCampaign))
            {
                if (!UserDatasources[UserDataSource.Campaign].ValueAsString.Equals("-1"))
                {
                    // Filters are tested in a fixed order: bounced, then not opened, then
                    // unsubscribes. If several were ever true, only the first matching fill method
                    // runs.
                    if (UserDatasources[UserDataSource.BouncedMessages2].ValueAsBoolean)
                    {
                        FillCampaignStatisticsGridBouncedMessages();
                        return;
                    }
                    if (UserDatasources[UserDataSource.CampaignNotOpened2].ValueAsBoolean)
                    {
                        FillCampaignStatisticsGridUnopenedMessages();
                        return;
                    }
                    if (UserDatasources[UserDataSource.Unsubscribes2].ValueAsBoolean)
                    {
                        FillCampaignStatisticsGridUnsubscribedMessages();
                        return;
                    }
                    // With no filter checked, the grid shows the full activity list: opens, clicks
                    // and so on, each with its timestamp and URL.
                    FillCampaignStatisticsGrid();
                    return;
                }
                Notification.StatusbarWarning(Translation.ChooseCampaign);
                return;
            }

            // All four collapse and expand button IDs are routed here, but CollapseExpandAll acts
            // only on the campaign pair, and only those two are added in DesignForm.
            if (pVal.IsItemPressed(Button.CollapseBp) ||
                pVal.IsItemPressed(Button.ExpandBp) ||
                pVal.IsItemPressed(Button.CollapseCampaign) ||
                pVal.IsItemPressed(Button.ExpandCampaign))
            {
                CollapseExpandAll(pVal);
                return;
            }
        }

        // Collapses or expands every grouped row of the statistics grid. Grouping comes from the
        // CollapseLevel set in FormatStatisticsListCampaignGrid.
        private void CollapseExpandAll(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed(Button.CollapseCampaign))
            {
                GridStatisticsCampaign.Rows.CollapseAll();
                return;
            }
            if (pVal.IsItemPressed(Button.ExpandCampaign))
            {
                GridStatisticsCampaign.Rows.ExpandAll();
                return;
            }
        }
        #endregion

        #region MenuEvents
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            // The form opens on the before-action phase of the statistics menu entry, so it is
            // created once per click rather than again on the after-action pass.
            var uid = pVal.MenuUID;

            //Statistik
            if (uid == "BOY_18_STATS" && pVal.BeforeAction)
            {
                OpenForm();
            }
        }
        #endregion

        // Static entry point. It stops with a status bar error when the configured API key is null
        // or empty, so no form is created and no MailChimp call is made without a key.
        public static void OpenForm()
        {
            if (String.IsNullOrEmpty(ConfigurationController.Instance.GetConfiguration().ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }
            var form = new MailChimpStatisticsForm();
            // Freeze is held while the grid is formatted and the combo boxes are filled, and it is
            // released when the using block ends. The loading message stays visible until
            // StatusbarClear runs after the block.
            using (form.Freeze())
            {
                form.FormatStatisticsListCampaignGrid();
                Notification.StatusbarWarning(Translation.LoadingCampaignsPleaseWait);
                // This is the slow step: it fetches all sent campaigns from MailChimp before the
                // form can be used.
                form.PopulateComboboxCampaigns();
                var box = form.ComboBoxes[ComboBox.YearCampaignTab];
                form.PopulateYearCombobox(box);
                form.AddEnviromentInformationToTitle();
            }
            Notification.StatusbarClear();
        }

        // Fills a year selector with the current year and the nine years before it, each used as
        // both key and description, then selects the current year. For example, if the current
        // year is Y, the entries run from Y down to Y-9.
        private void PopulateYearCombobox(B1ComboBox box)
        {
            box.ValidValues.Clear();
            var dictionary = new Dictionary<string, string>();
            // Each year string is unique, so Dictionary.Add cannot fail on a duplicate key here.
            for (int i = 0; i < 10; i++)
            {
                string year = (DateTime.Today.Year - i).ToString();
                dictionary.Add(year, year);
            }
            box.SetValidValues(dictionary);
            box.ExpandType = BoExpandType.et_DescriptionOnly;
            box.SetDatasourceValue(DateTime.Today.Year);
        }

        // Builds all items in code. When LoadedFromXml returns true, the build is skipped
        // entirely; otherwise SaveToXML is called at the end after everything is added.
        private void DesignForm()
        {
            if (LoadedFromXml()) return;

            // Holds a campaign Id of up to 50 characters; the combo box stores the key, not the
            // title, in it.
            UserDatasources.Add(UserDataSource.Campaign, BoDataType.dt_SHORT_TEXT, 50);

            UserDatasources.Add(UserDataSource.Year2, BoDataType.dt_LONG_NUMBER);

            // The filter check boxes are bound to one-character text data sources, which the
            // Refresh handler reads back with ValueAsBoolean.
            UserDatasources.Add(UserDataSource.CampaignNotOpened2, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDataSource.BouncedMessages2, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDataSource.Unsubscribes2, BoDataType.dt_SHORT_TEXT, 1);

            // Column order here sets the grid's column order. The first two columns are the ones
            // grouped by the collapse level of 2.
            var dt = DataTables.Add(DataTable.StatisticsCampaign.Uid);

            dt.Columns.Add(DataTable.StatisticsCampaign.Columns.BusinessPartener, BoFieldsType.ft_Text, 254);
            dt.Columns.Add(DataTable.StatisticsCampaign.Columns.Email, BoFieldsType.ft_Text, 254);
            dt.Columns.Add(DataTable.StatisticsCampaign.Columns.Time, BoFieldsType.ft_Text, 254);
            dt.Columns.Add(DataTable.StatisticsCampaign.Columns.Action, BoFieldsType.ft_Text, 254);
            dt.Columns.Add(DataTable.StatisticsCampaign.Columns.Url, BoFieldsType.ft_Text, 254);

            var filter = StaticTexts.Add(StaticText.Filters, Translation.Filters, 30);
            var year = StaticTexts.Add(StaticText.Year, SboTranslation.Year, 25);

            var campaignSelect = ComboBoxes.Add(ComboBox.Campaign, true, UserDataSource.Campaign, 250);
            var campaignYear = ComboBoxes.Add(ComboBox.YearCampaignTab, true, UserDataSource.Year2, 50);

            var reloadGridButton = Buttons.Add(Button.RefreshCampaign, Translation.Refresh);
            var campaignCollapseAll = Buttons.Add(Button.CollapseCampaign, Translation.CollapseAll);
            var campaignExpandAll = Buttons.Add(Button.ExpandCampaign, Translation.ExpandAll);

            // The item ID "2" is the standard Cancel item ID in SAP Business One forms, shown here
            // with the translated Cancel caption.
            Buttons.AddOk("2", SboTranslation.Cancel);

            var checkBoxNotOpened = CheckBoxes.Add(CheckBox.CampaignNotOpened2, Translation.CampaignNotOpened, UserDataSource.CampaignNotOpened2, 125);
            var checkBoxBouncedMessages = CheckBoxes.Add(CheckBox.BouncedMessages2, Translation.BouncedMessages, UserDataSource.BouncedMessages2, 100);
            var checkBoxUnsubscribes = CheckBoxes.Add(CheckBox.Unsubscribes2, Translation.EmailsUnsubscribedFromCampaign, UserDataSource.Unsubscribes2, 200);

            // The grid is bound to the data table just created, so filling the table rows is what
            // updates the grid.
            var statisticsGridCampaign = Grids.Add(Grid.StatisticsCampaign, dt, 2, 960, 360, BoMatrixSelect.ms_None);

            // Only the campaign selector and the expand button get absolute positions; every other
            // item is placed relative to them, so moving these two shifts the whole layout.
            campaignSelect.Move(10, 30);
            filter.PlaceRightTo(campaignSelect);
            year.PlaceRightTo(filter);
            statisticsGridCampaign.PlaceBelow(campaignSelect);

            reloadGridButton.PlaceBelow(statisticsGridCampaign);
            campaignExpandAll.Move(890,406);
            campaignCollapseAll.PlaceLeftTo(campaignExpandAll);

            campaignYear.PlaceRightTo(year, 5);
            checkBoxNotOpened.PlaceRightTo(campaignYear);
            checkBoxBouncedMessages.PlaceRightTo(checkBoxNotOpened);
            checkBoxUnsubscribes.PlaceRightTo(checkBoxBouncedMessages);

            checkBoxBouncedMessages.LinkTo(checkBoxNotOpened);
            checkBoxUnsubscribes.LinkTo(checkBoxBouncedMessages);

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        // Loads the campaigns with sent status, ordered from newest to oldest send time, and maps
        // each Id to its title. ToDictionary throws if two campaigns share an Id, and
        // Convert.ToDateTime throws on a send time it cannot parse.
        private void PopulateComboboxCampaigns()
        {
            Dictionary<string, string> campaignCombo = CampaignController.Instance
                .GetCampaignsWithStatus(MailChimpCampaignStatus.sent)
                .OrderByDescending(x => Convert.ToDateTime(x.SendTime))
                .ToDictionary(x => x.Id, y => y.Settings.Title);

            // Adds the placeholder entry unless a campaign already uses the key "-1", which would
            // otherwise make Add throw.
            if (!campaignCombo.ContainsKey(EmptyValue))
            {
                campaignCombo.Add(EmptyValue, String.Format("{0}", "- " + Translation.ChooseCampaign + " -"));
            }

            ComboBoxCampaign.ValidValues.Clear();
            // sets valid Key/Values into Combo Campaign  Key= Campaign Id Value= Campaign title
            this.ComboBoxCampaign.SetValidValues(campaignCombo);
            // Makes the combobobox display only descriptions
            this.ComboBoxCampaign.ExpandType = BoExpandType.et_DescriptionOnly;
            // Set Value -1 at start-up
            this.ComboBoxCampaign.SetDatasourceValue(EmptyValue);
        }

        // Makes the three campaign filters mutually exclusive. Checking one disables the other
        // two, and unchecking it enables them again. Because only checked boxes disable others, at
        // most one box can be checked through the UI.
        private void HandleFiltersCampaigns(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed(CheckBox.CampaignNotOpened2))
            {
                if (CheckBoxCampaignNotOpened2.Checked)
                {
                    CheckBoxBouncedMessages2.Enabled = false;
                    CheckBoxUnsubscribes2.Enabled = false;
                    return;
                }
                CheckBoxBouncedMessages2.Enabled = true;
                CheckBoxUnsubscribes2.Enabled = true;
                return;
            }
            if (pVal.IsItemPressed(CheckBox.BouncedMessages2))
            {
                if (CheckBoxBouncedMessages2.Checked)
                {
                    CheckBoxCampaignNotOpened2.Enabled = false;
                    CheckBoxUnsubscribes2.Enabled = false;
                    return;
                }
                CheckBoxCampaignNotOpened2.Enabled = true;
                CheckBoxUnsubscribes2.Enabled = true;
                return;
            } 
            if (pVal.IsItemPressed(CheckBox.Unsubscribes2))
            {
                if (CheckBoxUnsubscribes2.Checked)
                {
                    CheckBoxCampaignNotOpened2.Enabled = false;
                    CheckBoxBouncedMessages2.Enabled = false;
                    return;
                }
                CheckBoxCampaignNotOpened2.Enabled = true;
                CheckBoxBouncedMessages2.Enabled = true;
            }
        }

        // Each access looks up the data table again by its ID in the form's DataTables collection.
        private B1DataTable DataTableCampaignStatics
        {
            get { return DataTables[DataTable.StatisticsCampaign.Uid]; }
        }

        // Builds the full activity list. For every contact and every activity record with the same
        // email address, it adds one row per action in that record. For example, a contact whose
        // record holds an open and a click gives two rows. Email matching here ignores case
        // through ToLower on both sides.
        private void FillCampaignStatisticsGrid()
        {
            using (Freeze())
            {
                Notification.StatusbarWarning(Translation.LoadingData);
                string campaignId;
                campaignId = UserDataSourceCampaign.ValueAsString;
                // Neither call is wrapped in a try block here, unlike the filtered fill methods,
                // so a MailChimpException from this report call leaves the method.
                List<MailChimpReportEmailActivity> campaignActivity = ReportController.Instance.GetCampaignActivity(campaignId);
                List<BPContacts> bpEmailContacts = ContactsController.Instance.GetBusinessPartnersAndEmails();
                DataTableCampaignStatics.Rows.Clear();
                var campaignStatics = new List<CampaignStatics>();
                // The loops visit every contact for every activity record, so the work grows with
                // contacts times records. A contact listed under several employers gives rows
                // under each employer.
                foreach (var bpEmailContact in bpEmailContacts)
                    foreach (MailChimpReportEmailActivity activity in campaignActivity)
                    {
                        if (bpEmailContact.Email.ToLower().Equals(activity.EmailAddress.ToLower()))
                            foreach (var emailActivity in activity.Activity)
                            {
                                campaignStatics.Add(new CampaignStatics(bpEmailContact.Employer, bpEmailContact.Email, emailActivity.Timestamp,
                                    emailActivity.Action, emailActivity.Url));
                            }
                    }
                Notification.StatusbarWarning(Translation.DisplayingData);
                // The table is cleared again after adding one row, so the real rows start at index
                // 0.
                DataTableCampaignStatics.Rows.Add(1);
                DataTableCampaignStatics.Rows.Clear();
                // Rows.Add with a count creates all the rows at once; the loop then fills them by
                // index, so list index i and row index i always match.
                DataTableCampaignStatics.Rows.Add(campaignStatics.Count);
                for (int i = 0; i < campaignStatics.Count; i++)
                {
                    var rowIndex = i;
                    var campaignStatic = campaignStatics[i];

                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.BusinessPartener, rowIndex, campaignStatic.BusinessPartner);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Email, rowIndex, campaignStatic.Email);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Time, rowIndex, campaignStatic.Time);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Action, rowIndex, campaignStatic.Action);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Url, rowIndex, campaignStatic.Url);

                    // Progress is shown on rows 0, 20, 40 and so on. For 57 rows the last update
                    // reads "(40/57)", and the success message follows after formatting.
                    if (i % 20 == 0)
                    {
                        Notification.StatusbarWarning(Translation.DisplayingData + string.Format(" ({0}/{1})", i, campaignStatics.Count));
                    }
                }


                // The grid is formatted again after every fill, which reapplies captions, widths
                // and grouping to the reloaded data.
                FormatStatisticsListCampaignGrid();
                Notification.StatusbarSuccess(Translation.DataLoaded);
            }
        }


        // Lists the recipients whose send status is anything other than sent, matched exactly
        // against contact emails. The status text goes into the Url column, and Time and Action
        // get translated placeholders.
        private void FillCampaignStatisticsGridBouncedMessages()
        {
            using (Freeze())
            {
                Notification.StatusbarWarning(Translation.LoadingData);

                string campaignId;
                campaignId = UserDataSourceCampaign.ValueAsString;
                var bpEmailContacts = ContactsController.Instance.GetBusinessPartnersAndEmails();
                DataTableCampaignStatics.Rows.Clear();
                var campaignStatics = new List<CampaignStatics>();
                try
                {
                    // The sent status is compared through its enum description, so the filter
                    // depends on that description matching the text MailChimp returns.
                    var bouncedMessages = ReportController.Instance.GetSentTo(campaignId).Where(x => x.Status != Elderix.MailChimpAPI.Controller.EnumHelper.GetDescription(MailChimpSentToStatus.sent));
                    foreach (MailChimpSentTo bouncedMessage in bouncedMessages)
                    {
                        foreach (var bpEmailContact in bpEmailContacts)
                        {
                            // Unlike the full activity list, this match is case-sensitive, so
                            // addresses that differ only in letter case are not paired.
                            if (bouncedMessage.EmailAddress.Equals(bpEmailContact.Email))
                            {
                                campaignStatics.Add(new CampaignStatics(bpEmailContact.Employer, bpEmailContact.Email,
                                                                        Translation.NoTime, Translation.NoAction,
                                                                        bouncedMessage.Status));
                            }
                        }
                    }
                }
                catch (Elderix.MailChimpAPI.MailChimpException e)
                {
                    // On a MailChimp error the user sees both a message box and a status bar
                    // error. The method then continues with the rows collected so far, which may
                    // be none, so the grid ends up empty or partial rather than keeping old data.
                    Notification.MessageBox("Unable to get Campaign bounce message. This could be because the campaign belongs to a delete list");
                    Notification.StatusbarError("Unable to get Campaign bounce message. This could be because the campaign belongs to a delete list " + e.Message);
                }
                // The data table was cleared before the try block, so reaching this point after an
                // exception still leaves it holding only this run's rows.
                Notification.StatusbarWarning(Translation.DisplayingData);
                DataTableCampaignStatics.Rows.Add(campaignStatics.Count);
                for (int i = 0; i < campaignStatics.Count; i++)
                {
                    var rowIndex = i;
                    var campaignStatic = campaignStatics[i];

                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.BusinessPartener, rowIndex, campaignStatic.BusinessPartner);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Email, rowIndex, campaignStatic.Email);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Time, rowIndex, campaignStatic.Time);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Action, rowIndex, campaignStatic.Action);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Url, rowIndex, campaignStatic.Url);
                }

                FormatStatisticsListCampaignGrid();
                Notification.StatusbarSuccess(Translation.DataLoaded);
            }
        }

        // Lists contacts whose email appears in the campaign's not-opened address list. Time,
        // Action and Url all hold translated placeholders, and matching is exact string equality.
        private void FillCampaignStatisticsGridUnopenedMessages()
        {
            using (Freeze())
            {
                Notification.StatusbarWarning(Translation.LoadingData);

                string campaignId;
                campaignId = UserDataSourceCampaign.ValueAsString;
                var bpEmailContacts = ContactsController.Instance.GetBusinessPartnersAndEmails();
                DataTableCampaignStatics.Rows.Clear();
                var campaignStatics = new List<CampaignStatics>();
                try
                {
                    // Returns plain email strings rather than activity records, so each is
                    // compared directly with the contact email.
                    var campaignActivity = ReportController.Instance.GetEmailAddressesThatDidNotOpenAGivenCampaign(campaignId);
                    foreach (var bpEmailContact in bpEmailContacts)
                    {
                        foreach (var email in campaignActivity)
                        {
                            if (bpEmailContact.Email.Equals(email))
                            {
                                campaignStatics.Add(new CampaignStatics(bpEmailContact.Employer, bpEmailContact.Email, Translation.NoTime, Translation.NoAction, Translation.NoUrl));
                            }
                        }
                    } 
                }
                catch(Elderix.MailChimpAPI.MailChimpException e)
                {
                    // Same error handling as the bounced list: the failure is reported and the
                    // method goes on to display whatever rows were gathered.
                    Notification.MessageBox("Unable to get Campaign not open information. This could be because the campaign belongs to a delete list");
                    Notification.StatusbarError("Unable to get Campaign not open information. This could be because the campaign belongs to a delete list " + e.Message);
                }            
               
                Notification.StatusbarWarning(Translation.DisplayingData);
                DataTableCampaignStatics.Rows.Add(campaignStatics.Count);
                for (int i = 0; i < campaignStatics.Count; i++)
                {
                    var rowIndex = i;
                    var campaignStatic = campaignStatics[i];

                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.BusinessPartener, rowIndex, campaignStatic.BusinessPartner);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Email, rowIndex, campaignStatic.Email);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Time, rowIndex, campaignStatic.Time);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Action, rowIndex, campaignStatic.Action);
                    DataTableCampaignStatics.SetValue(DataTable.StatisticsCampaign.Columns.Url, rowIndex, campaignStatic.Url);
                }

                FormatStatisticsListCampaignGrid();
                Notification.StatusbarSuccess(Translation.DataLoaded);
            }
        }

        // Lists contacts who unsubscribed from the campaign. The Action column is left empty and
        // the Url column holds the unsubscribe reason given by MailChimp.
        private void FillCampaignStatisticsGridUnsubscribedMessages()
        {
            using (Freeze())
            {
                Notification.StatusbarWarning(Translation.LoadingData);

                // The data table is looked up once and kept in a local variable, so the later
                // calls reuse it instead of looking it up again each time.
                var dt = DataTableCampaignStatics;
                string campaignId;
                campaignId = UserDataSourceCampaign.ValueAsString;
                var bpEmailContacts = ContactsController.Instance.GetBusinessPartnersAndEmails();
                dt.Rows.Clear();
                var campaignStatics = new List<CampaignStatics>();
                try
                {
                    // A MailChimpException here skips the rest of the try block, and the catch
                    // below reports it.
                    var unsubscribers = ReportController.Instance.GetUnsubScribers(campaignId);
                    foreach (var bpEmailContact in bpEmailContacts)
                    {
                        foreach (var unsubscriber in unsubscribers)
                        {
                            // Exact, case-sensitive comparison of the contact email with the
                            // unsubscriber's address.
                            if (bpEmailContact.Email.Equals(unsubscriber.EmailAddress))
                            {
                                campaignStatics.Add(new CampaignStatics(bpEmailContact.Employer, bpEmailContact.Email, Translation.NoTime, string.Empty, unsubscriber.Reason));
                            }
                        }
                    }
                }
                catch (Elderix.MailChimpAPI.MailChimpException e)
                {
                    // As in the other filtered views, the error is shown in a message box and in
                    // the status bar, and the method carries on to fill the grid.
                    Notification.MessageBox("Unable to get Campaign unsubscribers. This could be because the campaign belongs to a delete list");
                    Notification.StatusbarError("Unable to get Campaign unsubscribers. This could be because the campaign belongs to a delete list " + e.Message);
                }            

                Notification.StatusbarWarning(Translation.DisplayingData);
                dt.Rows.Add(campaignStatics.Count);
                for (int i = 0; i < campaignStatics.Count; i++)
                {
                    var rowIndex = i;
                    var campaignStatic = campaignStatics[i];

                    dt.SetValue(DataTable.StatisticsCampaign.Columns.BusinessPartener, rowIndex, campaignStatic.BusinessPartner);
                    dt.SetValue(DataTable.StatisticsCampaign.Columns.Email, rowIndex, campaignStatic.Email);
                    dt.SetValue(DataTable.StatisticsCampaign.Columns.Time, rowIndex, campaignStatic.Time);
                    dt.SetValue(DataTable.StatisticsCampaign.Columns.Action, rowIndex, campaignStatic.Action);
                    dt.SetValue(DataTable.StatisticsCampaign.Columns.Url, rowIndex, campaignStatic.Url);
                }
                
                FormatStatisticsListCampaignGrid();
                Notification.StatusbarSuccess(Translation.DataLoaded);
            }
        }

        // Sets the caption and width of each grid column, then groups the rows and makes the grid
        // read-only. It is called when the form opens and again after each fill.
        private void FormatStatisticsListCampaignGrid()
        {
            // Format Campaign tab grid
            var businessPartner = GridStatisticsCampaign.EditTextColumns[DataTable.StatisticsCampaign.Columns.BusinessPartener];
            businessPartner.TitleObject.Caption = Translation.BusinessPartner;
            businessPartner.Width = 125;

            var email = GridStatisticsCampaign.EditTextColumns[DataTable.StatisticsCampaign.Columns.Email];
            email.TitleObject.Caption = Translation.Email;
            email.Width = 155;

            var time = GridStatisticsCampaign.EditTextColumns[DataTable.StatisticsCampaign.Columns.Time];
            time.TitleObject.Caption = Translation.Time;
            time.Width = 115;
            // Only the Time column is made sortable. Its values are text, so sorting follows
            // string order rather than date order.
            time.TitleObject.Sortable = true;

            var action = GridStatisticsCampaign.EditTextColumns[DataTable.StatisticsCampaign.Columns.Action];
            action.TitleObject.Caption = Translation.Action;
            action.Width = 50;

            var url = GridStatisticsCampaign.EditTextColumns[DataTable.StatisticsCampaign.Columns.Url];
            url.TitleObject.Caption = Translation.Url;
            url.Width = 181;

            // Grouping by the first two columns nests rows under business partner, then email,
            // which is what the collapse and expand buttons act on.
            GridStatisticsCampaign.CollapseLevel = 2;
            // Disabling the grid keeps cells from being edited. AutoResizeColumns then runs last,
            // so it can override the widths set above.
            GridStatisticsCampaign.Enabled = false;
            GridStatisticsCampaign.AutoResizeColumns();
        }
        #endregion
        // Points the help request at the statistics help topic, after the base class has handled
        // it.
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            var help = "MailChimpStatistics";
            e.TopicId = help;
        }

        #region Accessors

        // Accessors look up items by ID on each call instead of caching them. An ID that was never
        // added, such as those of the first three check boxes, only fails when it is used.
        private B1ComboBox ComboBoxCampaign
        {
            get { return ComboBoxes[ComboBox.Campaign]; }
        }

        private B1CheckBox CheckBoxCampaignNotOpened
        {
            get { return CheckBoxes[CheckBox.CampaignNotOpened]; }
        }

        private B1CheckBox CheckBoxBouncedMessages
        {
            get { return CheckBoxes[CheckBox.BouncedMessages]; }
        }

        private B1CheckBox CheckBoxUnsubscribes
        {
            get { return CheckBoxes[CheckBox.Unsubscribes]; }
        }

        private B1CheckBox CheckBoxCampaignNotOpened2
        {
            get { return CheckBoxes[CheckBox.CampaignNotOpened2]; }
        }

        private B1CheckBox CheckBoxBouncedMessages2
        {
            get { return CheckBoxes[CheckBox.BouncedMessages2]; }
        }

        private B1CheckBox CheckBoxUnsubscribes2
        {
            get { return CheckBoxes[CheckBox.Unsubscribes2]; }
        }

        // The campaign data source holds the selected campaign Id, not its title. Every fill
        // method reads it as the campaign to report on.
        private B1UserDatasource UserDataSourceCampaign
        {
            get { return UserDatasources[UserDataSource.Campaign]; }
        }

        private B1Grid GridStatisticsCampaign
        {
            get { return Grids[Grid.StatisticsCampaign]; }
        }

        private B1UserDatasource UserDataSourceYear2
        {
            get { return UserDatasources[UserDataSource.Year2]; }
        }
        #endregion
    }
}
