/*
 * Shows one of two MailChimp reports in a single grid: contacts that hard-bounced, or contacts
 * unsubscribed from a chosen list. OpenForm checks the API key, builds the form, fills the one
 * data table for the chosen report and then formats the grid, which needs the columns to exist by
 * then. The bounce report matches SAP contacts against each list's hard bounces, flags them in
 * OCPR and reloads the grid from a query. The unsubscribed report stays empty until a list is
 * picked in the combo box. Linked-button clicks on a row open the partner form or the contact
 * properties form.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1MailChimp.Control;
using B1MailChimp.LRF;
using B1MailChimp.Model;
using Elderix.MailChimpAPI.Model;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.Model;
using SBO.QuariFen;
using SAPbouiCOM;
using DataLayer = SBO.DataAccess.DataLayer;

#endregion

namespace B1MailChimp.View
{
    /// <summary>
    /// Registers the form under the same type as FormType and subscribes it to activate, close,
    /// item-pressed and combo-select (the list of the unsubscribe report) events; an event type
    /// left out here never reaches EventItem.
    /// </summary>
    [B1Form("BOY_18_REPORT", B1EventTypes.etFormActivate,
        B1EventTypes.etFormClose, B1EventTypes.etItemPressed, B1EventTypes.etComboSelect)]
    public class ReportForm : ModuleFormAdapterEx
    {
        #region Constants and Fields
        /// <summary>
        /// Must equal the type string in the B1Form attribute above.
        /// </summary>
        public const string FormType = "BOY_18_REPORT";
        #endregion
        #region Constructors and Destructors
        /// <summary>
        /// Builds the items inside the constructor, so every instance already has its grid, combo
        /// box and data table when OpenForm reaches them.
        /// </summary>
        public ReportForm() : base(string.Empty, BoFormBorderStyle.fbs_Fixed, 680, 570)
        {
            DesignForm();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Looks the table up by UID on each access; the grid and combo box properties below work
        /// the same way.
        /// </summary>
        private B1DataTable DataTableUid
        {
            get { return this.DataTables[DataTable.Uid]; }
        }

        private B1Grid GridReport
        {
            get { return this.Grids[Grid.Report]; }
        }
        private B1ComboBox ComboBoxList
        {
            get { return this.ComboBoxes[ComboBox.List]; }
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// Handles Item Event
        /// </summary>
        /// <param name="pVal">event</param>
        public override void EventItem(B1ItemEvent pVal)
        {
            //----------------------------
            //  Base class call
            //----------------------------
            base.EventItem(pVal);

            //----------------------------
            //  ( Row , Col) Value Event
            //----------------------------
            if (pVal.IsColumnLinkedButtonPressed(Grid.Report, DataTable.Column.Company))
            {
                ActivateCompanyLinkedButton(pVal);
            }
            else if (pVal.IsColumnLinkedButtonPressed(Grid.Report, DataTable.Column.Name))
            {
                ActivateEmailLinkedButton(pVal);
            }
            else if (pVal.IsComboSelect(ComboBox.List))
            {
                var selectedValue = ComboBoxList.SelectedValue;
                // A blank selection leaves the grid as it is. Any other value is passed on as the
                // selected list.
                if (!string.IsNullOrWhiteSpace(selectedValue))
                {
                    this.LoadUnsubscribed(this.DataTableUid, selectedValue);
                }
            }
            else if (pVal.IsItemPressed(Button.Ok))
            {
                this.Close();
            }
        }

        /// <summary>
        /// Opens the contact properties form with the clicked row's email, name and card code
        /// instead of the default link target.
        /// </summary>
        private void ActivateEmailLinkedButton(B1ItemEvent pVal)
        {
            // Maps the grid row to its data table row, because sortable columns let the two orders
            // differ.
            var row = this.GridReport.GetDataTableRowIndex(pVal.Row);
            var cardCode = this.GridReport.DataTable.GetValueAsString(DataTable.Column.CardCode, row);
            var name = this.GridReport.DataTable.GetValueAsString(DataTable.Column.Name, row);
            var email = this.GridReport.DataTable.GetValueAsString(DataTable.Column.Email, row);
            PropertiesForm.OpenForm(email, name, cardCode);

            // Cancelling the bubble stops the platform's own linked-button handling, so only the
            // form opened here appears.
            pVal.BubbleEvent = false;
        }


        /// <summary>
        /// Opens form type "2" for the clicked row's card code, which is read from the hidden
        /// CardCode column.
        /// </summary>
        private void ActivateCompanyLinkedButton(B1ItemEvent pVal)
        {
            var row = this.GridReport.GetDataTableRowIndex(pVal.Row);
            var cardCode = this.GridReport.DataTable.GetValueAsString(DataTable.Column.CardCode, row);

            Connection.SboApplication.OpenForm("2", cardCode);

            pVal.BubbleEvent = false;
        }

        #endregion
        #region Methods
        /// <summary>
        /// Opens the form
        /// </summary>
        public static void OpenForm(ReportType reportType)
        {
            // A null or empty API key ends here with a status bar error, before the counter is
            // raised or a form is built.
            if (string.IsNullOrEmpty(ConfigurationController.Instance.GetConfiguration().ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }

            // Increase counter before opening form
            Module.ReportFormOpenCount++;

            // Load new form
            var form = new ReportForm();
            // Loading runs inside one freeze, and the using block releases it even if a load
            // throws.
            using (form.Freeze())
            {
                Notification.StatusbarWarning(Translation.PleaseWaitWhileGeneratingReport);
                var dt = form.DataTableUid;

                // Empty data
                dt.Clear();

                // Each case sets the list controls' visibility, because DesignForm hides them by
                // default. An unknown type throws before FormatGrid runs.
                switch (reportType)
                {
                    case ReportType.Bounce:
                        form.StaticTexts[StaticText.List].Visible = false;
                        form.ComboBoxes[ComboBox.List].Visible = false;
                        // The bounce report gets its columns from its own SQL query, so
                        // SetupDataTable is not called here.
                        form.LoadBounce(dt);
                        break;
                    case ReportType.Unsubscribed:
                        form.StaticTexts[StaticText.List].Visible = true;
                        form.ComboBoxes[ComboBox.List].Visible = true;
                        // The unsubscribed report opens with the list choices and empty typed
                        // columns only. Rows arrive on combo selection in EventItem.
                        form.SetupValidValues();
                        form.ComboBoxes[ComboBox.List].ExpandType = BoExpandType.et_ValueDescription;
                        form.SetupDataTable(dt);
                        form.Title = Translation.UnsubscribeReport;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("reportType");
                }

                // FormatGrid finds columns by UID, so it must follow LoadBounce or SetupDataTable.
                form.FormatGrid(reportType);
                Notification.StatusbarWarning(Translation.Ready);
            }
        }

        /// <summary>
        /// Adds the same five column UIDs that LoadBounce uses as SQL aliases, so FormatGrid can
        /// handle both reports alike.
        /// </summary>
        private void SetupDataTable(B1DataTable dt)
        {
            dt.Columns.Add(DataTable.Column.Company, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.Column.Name, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.Column.Email, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.Column.Text, BoFieldsType.ft_Text, 254);
            dt.Columns.Add(DataTable.Column.CardCode, BoFieldsType.ft_AlphaNumeric, 254);
        }

        private void SetupValidValues()
        {
            ComboBoxList.SetValidValues(ListController.Instance.GetListIdsAndNames());
        }

        private void LoadUnsubscribed(B1DataTable dt, string selectedValue)
        {
            Notification.StatusbarWarning(Translation.CollectingDataFromMailChimp);

            // Contacts carry their Exluded flag, which each lookup below filters on.
            IEnumerable<SapContact> sapContacts = ContactsController.Instance.GetSapContacts(false, string.Empty);
                
            var unSubscribed = new Dictionary<string, MailChimpMember>();
            // The selected list's unsubscribed members are fetched once and then searched for each
            // contact.
            List<MailChimpMember> members = MemberController.Instance.MembersUnSubscribed(selectedValue);
            foreach (var sapContact in sapContacts.Where(x => !x.Exluded))
            {
                MailChimpMember result = members.FirstOrDefault(x => x.EmailAddress.ToUpperInvariant() == sapContact.Email.ToUpperInvariant());
                if (result != null)
                {
                    // Keyed by the MailChimp address, so contacts sharing an email yield one row.
                    // Three contacts with two distinct unsubscribed emails give a Count of 2.
                    if (!unSubscribed.ContainsKey(result.EmailAddress))
                    {
                        unSubscribed.Add(result.EmailAddress, result);
                    }
                }
            }

            // Clearing first drops the previous list's rows before the new ones are written.
            using (Freeze())
            {
                dt.Rows.Clear();

                if (unSubscribed.Count > 0)
                {
                    // Reasons are fetched only when rows exist. The Text column reads them by
                    // member Id, so every member's Id must be a key in the result.
                    Dictionary<string, string> findUnsubScribeReasons = ReportController.Instance.FindUnsubScribeReasons(unSubscribed, selectedValue);

                    // Adds all rows at once, so row i is filled from the i-th dictionary value.
                    dt.Rows.Add(unSubscribed.Count);
                    for (var i = 0; i < unSubscribed.Count; i++)
                    {
                        MailChimpMember member = unSubscribed.Values.ElementAt(i);
                        // Each entry came from a non-excluded contact, so this lookup finds one.
                        // When emails are duplicated, the first such contact supplies the company
                        // and name.
                        SapContact sapContact = sapContacts.FirstOrDefault(s => (s.Email.ToUpperInvariant() == member.EmailAddress.ToUpperInvariant()) && !s.Exluded);
                        if (sapContact != null)
                        {
                            dt.SetValue(DataTable.Column.Company, i, sapContact.CardName);
                            dt.SetValue(DataTable.Column.Name, i, sapContact.Name);
                            dt.SetValue(DataTable.Column.Email, i, sapContact.Email);
                            dt.SetValue(DataTable.Column.Text, i, findUnsubScribeReasons[member.Id]);
                            dt.SetValue(DataTable.Column.CardCode, i, sapContact.CardCode);
                        }
                    }
                }

                Notification.StatusbarSuccess(SboTranslation.Done);
            }
        }

        private void LoadBounce(B1DataTable dt)
        {
            Notification.StatusbarWarning(Translation.CollectingDataFromMailChimp);

            // The loop applies only the Exluded flag; the final query filters on the stored
            // exclude field itself.
            IEnumerable<SapContact> sapContacts = ContactsController.Instance.GetSapContacts(false, string.Empty);
            var bounces = new List<MailChimpMember>();
            Dictionary<string, string> listIdsAndNames = ListController.Instance.GetListIdsAndNames();
            foreach (var sapContact in sapContacts.Where(x => !x.Exluded))
            {
                MailChimpMember bounce = null;
                // Lists are tried in dictionary order, and the search stops at the first list
                // where the address hard-bounced, so each contact is added at most once. For
                // example, 100 contacts, 3 lists and no bounces mean 300 calls to
                // MembersHardBounce.
                foreach (var key in listIdsAndNames.Keys)
                {
                    bounce = MemberController.Instance.MembersHardBounce(key).FirstOrDefault(x => x.EmailAddress.ToUpperInvariant() == sapContact.Email.ToUpperInvariant());
                    if (bounce != null)
                    {
                        break;
                    }
                }
                if (bounce != null)
                {
                    bounces.Add(bounce);
                }
            }


            Notification.StatusbarWarning(Translation.UpdatingSAPStatus);

            foreach (var bounce in bounces)
            {
                // Sets the bounce field to 'Y' on the first contact with a matching email, found
                // without the Exluded filter, keyed by CntctCode.
                var sapContact = sapContacts.FirstOrDefault(s => s.Email.ToUpperInvariant() == bounce.EmailAddress.ToUpperInvariant());
                // Indicate bounce in SAP
                if (sapContact != null)
                    DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ",
                        "OCPR", "BOY_18_BOUNCE", sapContact.CntctCode));
            }

            // The grid is not filled from the bounces list. It reloads every contact whose bounce
            // field is 'Y' and exclude field is 'N', so contacts flagged earlier also appear. The
            // Text column carries the bounce flag.
            var sbo = new StringBuilder();
            sbo.AppendFormat("SELECT ");
            sbo.AppendFormat("T1.CardName AS {0}, ", DataTable.Column.Company);
            sbo.AppendFormat("T0.Name AS {0}, ", DataTable.Column.Name);
            sbo.AppendFormat("T0.E_MailL as {0}, ", DataTable.Column.Email);
            sbo.AppendFormat("T0.U_BOY_18_BOUNCE AS {0}, ", DataTable.Column.Text);
            sbo.AppendFormat("T1.CardCode AS {0} ", DataTable.Column.CardCode);
            sbo.AppendFormat("FROM {0} T0 JOIN {1} T1 ON T0.CardCode = T1.CardCode WHERE T0.U_{2} = 'Y' AND T0.U_{3} = 'N'", "OCPR", "OCRD", "BOY_18_BOUNCE", "BOY_18_Exclude");

            dt.ExecuteQuery(sbo.ToString());

            // The bounce title is set here, while OpenForm sets the unsubscribed title.
            Title = Translation.BounceReport;
        }

        private void DesignForm()
        {
            //----------------------------
            //  Load From Xml
            //----------------------------
            if (LoadedFromXml())
            {
                // When LoadedFromXml is true, nothing below is added, so the loaded layout must
                // already hold every UID used elsewhere.
                return;
            }

            //----------------------------
            //  UserDataSources
            //----------------------------
            UserDatasources.Add(UserDatasource.List, BoDataType.dt_SHORT_TEXT, 254);

            //----------------------------
            //  StaticText
            //----------------------------
            B1StaticText stList = StaticTexts.Add(StaticText.List, Translation.List);

            // Hide by default
            stList.Visible = false;

            //----------------------------
            //  ComboBox
            //----------------------------
            B1ComboBox cbList = ComboBoxes.Add(ComboBox.List, true, UserDatasource.List, 100);

            // Hide by default
            cbList.Visible = false;
            //----------------------------
            //  DataTable
            //----------------------------
            B1DataTable dtCust = DataTables.Add(DataTable.Uid);

            //----------------------------
            //  Grid
            //----------------------------
            B1Grid gridReport = Grids.Add(Grid.Report, dtCust, 650, 480, BoMatrixSelect.ms_None);


            //----------------------------
            //  Layout
            //----------------------------
            stList.Move(5, 5);
            // The combo box and grid are placed relative to the static text, so moving it moves
            // both, even when it is hidden.
            cbList.PlaceRightTo(stList);
            gridReport.PlaceBelow(stList);
            //----------------------------
            //  Button
            //----------------------------
            Buttons.AddOk(Button.Ok, SboTranslation.Ok);

            AddSupportForHebrewLanguage();
            // Runs last, so the saved layout includes every item and the Hebrew adjustment.
            SaveToXML();
        }

        /// <summary>
        /// Every column is made read-only and sortable. The report-specific switch differs only in
        /// the Text column.
        /// </summary>
        private void FormatGrid(ReportType reportType)
        {
            using (Freeze())
            {
                //----------------------------
                //  Grid
                //----------------------------
                B1Grid g1 = GridReport;

                switch (reportType)
                {
                    case ReportType.Bounce:
                        {
                            B1GridColumnEditText c3 = g1.EditTextColumns[DataTable.Column.Text];
                            // For bounces, Text holds the 'Y' flag from the query, so it is
                            // hidden.
                            c3.Visible = false;
                            c3.Editable = false;
                            c3.TitleObject.Sortable = true;
                            break;
                        }
                    case ReportType.Unsubscribed:
                        {
                            B1GridColumnEditText c3 = g1.EditTextColumns[DataTable.Column.Text];
                            // For unsubscribes, Text holds the reason looked up for each member.
                            c3.TitleObject.Caption = Translation.Reason;
                            c3.Editable = false;
                            c3.TitleObject.Sortable = true;
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("reportType");
                }

                B1GridColumnEditText c1 = g1.EditTextColumns[DataTable.Column.Company];
                c1.TitleObject.Caption = Translation.Company;
                // A linked object type gives Company and Name their link buttons, and EventItem
                // intercepts those presses and redirects them.
                c1.LinkedObjectType = "143";
                c1.TitleObject.Sortable = true;
                c1.Editable = false;

                B1GridColumnEditText c2 = g1.EditTextColumns[DataTable.Column.Name];
                c2.TitleObject.Caption = SboTranslation.Name;
                c2.LinkedObjectType = "143";
                c2.TitleObject.Sortable = true;
                c2.Editable = false;


                B1GridColumnEditText c4 = g1.EditTextColumns[DataTable.Column.Email];
                c4.TitleObject.Caption = SboTranslation.Email;
                c4.TitleObject.Sortable = true;
                c4.Editable = false;
                // CardCode stays hidden but is read by both link handlers.
                g1.EditTextColumns[DataTable.Column.CardCode].Visible = false;
                // Sizing comes after all captions and visibility are final.
                g1.AutoResizeColumns();
            }
        }

        #endregion
        #region Nested Classes
        private struct Button
        {
            #region Constants and Fields
            public const string Ok = "BOY_B1";
            #endregion
        }

        private struct ComboBox
        {
            #region Constants and Fields
            public const string List = "BOY_CB1";
            #endregion
        }
        private struct DataTable
        {
            #region Constants and Fields
            public const string Uid = "BOY_18_01";

            #endregion
            /// <summary>
            /// These UIDs also serve as SQL aliases in LoadBounce, so they must stay valid
            /// identifiers.
            /// </summary>
            public struct Column
            {
                #region Constants and Fields
                public const string Company = "BOY_18_01a";
                public const string Name = "BOY_18_01b";
                public const string Email = "BOY_18_01c";
                public const string Text = "BOY_18_01d";

                public const string CardCode = "BOY_18_01e";
                #endregion
            }


        }

        private struct Grid
        {
            #region Constants and Fields
            public const string Report = "BOY_18_02";
            #endregion
        }

        private struct StaticText
        {
            #region Constants and Fields

            public const string List = "BOY_S1";
            #endregion
        }

        private struct UserDatasource
        {
            #region Constants and Fields

            public const string List = "BOY_U1";
            #endregion
        }
        #endregion    
        #region Methods
        /// <summary>
        /// The topic is set after the base call, so it replaces any topic the base set. Both report
        /// types share it.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "MailChimpBounceReport";
        }
        #endregion
    }
}
