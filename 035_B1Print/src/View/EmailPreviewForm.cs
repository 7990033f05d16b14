/*
 * A fixed-size SAP Business One form that previews an email before it is sent, lets the user edit
 * recipients, subject, body and attachments, and then passes the edited email back through a
 * callback. The constructor builds or restores the layout, fills it from either the created-email
 * or the grouped-email half of the model, and configures the grids. EventItem routes each item
 * event to one handler: folder switching, address checking and sending, cancelling, adding or
 * removing attachments, and syncing the contact-person checkboxes with the To, CC or BCC field
 * that last had focus. The Type column of the attachments table is shared state: SendMail reads it
 * to split rows back into mandatory and additional attachments.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Registers the form type and the event kinds it receives; EventItem checks for presses, focus
    /// changes and resizes, so each kind it tests for needs to appear here.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed, B1EventTypes.Resize, B1EventTypes.Click, B1EventTypes.GotFocus)]
    public class EmailPreviewForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_85_EPF";

        /// <summary>
        /// Marker written to the one-character Type column for attachments the user may remove
        /// without touching disk; rows whose Type is not this value are treated as mandatory by
        /// RemoveAttachment and SendMail.
        /// </summary>
        private const string AdditionalAttachment = "A";

        /// <summary>
        /// UID of the form that opened the preview; SendMail checks that this form is still open
        /// and passes it to the send callback.
        /// </summary>
        private readonly string _parentFormId;

        /// <summary>
        /// Input model; exactly one of CreatedEmail or GroupedEmail is expected to drive both the
        /// initial fill and the kind of email SendMail builds, with CreatedEmail taking precedence
        /// when both are set.
        /// </summary>
        private readonly EmailPreviewModel _information;

        private readonly ExecutionSource _executionSource;

        private readonly EventParameters _eventParameters;

        /// <summary>
        /// Callback that performs the send; SendMail hands it the parent form, the stored execution
        /// source and event parameters, and a new model holding the edited email.
        /// </summary>
        private readonly System.Action<B1Form, ExecutionSource, EventParameters, EmailPreviewModel> _sendmailAction;

        /// <summary>
        /// Called with the original model when the user cancels, and in the grouped branch also
        /// with the new model after a successful send.
        /// </summary>
        private readonly System.Action<EmailPreviewModel> _cancelAction;

        /// <summary>
        /// Which recipient field the contact-person checkboxes currently edit; it changes on focus
        /// of To, CC or BCC and starts as To to match the initial grid sync at the end of the
        /// constructor.
        /// </summary>
        private EmailType _emailType;

        public EmailPreviewForm(
            string parentFormId,
            EmailPreviewModel information,
            ExecutionSource executionSource,
            EventParameters eventParameters,
            System.Action<B1Form, ExecutionSource, EventParameters, EmailPreviewModel> sendmailAction,
            System.Action<EmailPreviewModel> cancelAction)
            : base(string.Empty, BoFormBorderStyle.fbs_Fixed, 600, 500)
        {
            _parentFormId = parentFormId;
            _information = information;
            _executionSource = executionSource;
            _eventParameters = eventParameters;
            _sendmailAction = sendmailAction;
            _cancelAction = cancelAction;
            _emailType = EmailType.To;

            // Layout has to exist before anything below, since the data fill writes to user data
            // sources and data tables that DesignForm creates.
            DesignForm();

            // All filling and column setup run inside one Freeze scope, which ends when the using
            // block disposes it.
            using (Freeze())
            {
                // A created email wins over a grouped one; the grouped path runs only when
                // CreatedEmail is null.
                if (_information.CreatedEmail != null)
                {
                    SetCreatedMailData(_information.CreatedEmail);
                }
                else
                {
                    SetGroupedMailData(_information.GroupedEmail);
                }

                // Folder UIDs are built as prefix, underscore and pane level, so this clicks
                // BOY_F_1 and opens the Body pane first; EventItem uses the same scheme.
                Folders[Folder.FolderPrefix + "_" + Panelevel.Body].Click();

                // Only the file name column is shown and it is read-only; the full path and the
                // type marker stay in the table for SendMail and RemoveAttachment but are hidden.
                B1GridColumn attachmentsColumn = GridAttachments.Columns[DataTable.Attachments.Columns.FileName];
                attachmentsColumn.TitleObject.Caption = Translation.Attachments;
                attachmentsColumn.Editable = false;

                B1GridColumn pathColumn = GridAttachments.Columns[DataTable.Attachments.Columns.Path];
                pathColumn.TitleObject.Caption = Translation.Path;
                pathColumn.Visible = false;

                B1GridColumn typeColumn = GridAttachments.Columns[DataTable.Attachments.Columns.Type];
                typeColumn.TitleObject.Caption = Translation.Type;
                typeColumn.Visible = false;

                // Column widths are fitted after the data is filled so they size to the actual
                // file names.
                GridAttachments.AutoResizeColumns();

                // The Include checkbox stays editable because clicking it adds or removes
                // addresses; the visible Name already contains the address in brackets, so the
                // separate address column is hidden and used only for matching.
                GridContactPersons.CheckBoxColumns[DataTable.ContactPersons.Columns.Include].TitleObject.Caption =
                    SboTranslation.Include;

                B1GridColumnEditText nameGridColumn =
                    GridContactPersons.EditTextColumns[DataTable.ContactPersons.Columns.Name];
                nameGridColumn.TitleObject.Caption = SboTranslation.Name;
                nameGridColumn.Editable = false;

                B1GridColumnEditText emailGridColumn =
                    GridContactPersons.EditTextColumns[DataTable.ContactPersons.Columns.EmailAddress];
                emailGridColumn.TitleObject.Caption = SboTranslation.Email;
                emailGridColumn.Visible = false;

                GridContactPersons.AutoResizeColumns();

                // Width 0 hides the row headers of the contact grid.
                GridContactPersons.RowHeaders.Width = 0;

                // Text fields stretch with the form width, and the body also stretches downward,
                // so resizing enlarges the editing areas.
                B1Anchors.Add(EditTextTo, B1AnchorStyles.Left | B1AnchorStyles.Top | B1AnchorStyles.Right);
                B1Anchors.Add(EditTextCc, B1AnchorStyles.Left | B1AnchorStyles.Top | B1AnchorStyles.Right);
                B1Anchors.Add(EditTextBcc, B1AnchorStyles.Left | B1AnchorStyles.Top | B1AnchorStyles.Right);
                B1Anchors.Add(EditTextSubject, B1AnchorStyles.Left | B1AnchorStyles.Top | B1AnchorStyles.Right);
                B1Anchors.Add(
                    EditTextBody,
                    B1AnchorStyles.Left | B1AnchorStyles.Top | B1AnchorStyles.Right | B1AnchorStyles.Bottom);
                // Anchored only top and right, so the contact grid moves with the right edge;
                // EventItem also resets its size on every resize.
                B1Anchors.Add(GridContactPersons, B1AnchorStyles.Top | B1AnchorStyles.Right);

                // Marks the contacts whose address already appears in the To field, matching the
                // initial EmailType.To in _emailType.
                UpdateContactPersonGrid(EditTextTo.ValueAsString);
            }
        }

        #region Structs

        /// <summary>
        /// UIDs of the form's user data sources that hold the text of each field; the edit texts
        /// bind to them in DesignForm and all reads and writes of field text go through them.
        /// </summary>
        private struct UserDatasource
        {
            public const string To = "BOY_U1";

            public const string Cc = "BOY_U2";

            public const string Bcc = "BOY_U3";

            public const string Subject = "BOY_U4";

            public const string Body = "BOY_U5";
        }

        /// <summary>
        /// Prefix of the tab folders; the pane level number is appended after an underscore to form
        /// each folder UID.
        /// </summary>
        private struct Folder
        {
            public const string FolderPrefix = "BOY_F";
        }

        /// <summary>
        /// Pane levels of the two tabs: Body text on 1 and the attachments grid with its buttons on
        /// 2; EventItem sets PaneLevel to one of these when a folder is pressed.
        /// </summary>
        private struct Panelevel
        {
            public const int Body = 1;

            public const int Attachments = 2;
        }

        /// <summary>
        /// Data table and column UIDs; the constructor, the fill methods and the event handlers all
        /// address cells through these constants.
        /// </summary>
        public struct DataTable
        {
            /// <summary>
            /// Table behind the attachments grid; each row holds full path, displayed file name and
            /// the Type marker.
            /// </summary>
            public struct Attachments
            {
                public const string Uid = "BOY_D1";

                public struct Columns
                {
                    public const string Path = "BOY_D1A";
                    public const string FileName = "BOY_D1B";
                    public const string Type = "BOY_D1C";
                }
            }

            /// <summary>
            /// Table behind the contact grid; Include holds the checkbox state, Name the display
            /// text and EmailAddress the value matched against recipient fields.
            /// </summary>
            public struct ContactPersons
            {
                public const string Uid = "BOY_D2";

                public struct Columns
                {
                    public const string Include = "BOY_D2A";
                    public const string Name = "BOY_D2B";
                    public const string EmailAddress = "BOY_D2C";
                }
            }
        }

        private struct Grid
        {
            public const string Attachments = "BOY_G1";

            public const string ContactPersons = "BOY_G2";
        }

        private struct StaticText
        {
            public const string To = "BOY_S1";

            public const string Cc = "BOY_S2";

            public const string Bcc = "BOY_S3";

            public const string Subject = "BOY_S4";
        }

        private struct EditText
        {
            public const string To = "BOY_E1";

            public const string Cc = "BOY_E2";

            public const string Bcc = "BOY_E3";

            public const string Subject = "BOY_E4";

            public const string Body = "BOY_E5";
        }

        /// <summary>
        /// Button UIDs; Send and Cancel are added as the form's OK and Cancel buttons, the other
        /// two sit on the attachments pane.
        /// </summary>
        private struct Button
        {
            public const string Send = "BOY_B1";

            public const string Cancel = "BOY_B4";

            public const string AddAttachemt = "BOY_B2";

            public const string RemoveAttachmet = "BOY_B3";
        }

        /// <summary>
        /// Reads the contact-persons data table by its UID string.
        /// </summary>
        private B1DataTable DataTableContractPersons
        {
            get { return DataTables["BOY_D2"]; }
        }

        private B1UserDatasource UserDatasourceSubject
        {
            get { return UserDatasources[UserDatasource.Subject]; }
        }

        private B1UserDatasource UserDatasourceBody
        {
            get { return UserDatasources[UserDatasource.Body]; }
        }

        private B1UserDatasource UserDatasourceBcc
        {
            get { return UserDatasources[UserDatasource.Bcc]; }
        }

        private B1UserDatasource UserDatasourceCc
        {
            get { return UserDatasources[UserDatasource.Cc]; }
        }

        private B1UserDatasource UserDatasourceTo
        {
            get { return UserDatasources[UserDatasource.To]; }
        }

        private B1EditText EditTextBody
        {
            get { return EditTexts[EditText.Body]; }
        }

        private B1EditText EditTextSubject
        {
            get { return EditTexts[EditText.Subject]; }
        }

        private B1EditText EditTextBcc
        {
            get { return EditTexts[EditText.Bcc]; }
        }

        private B1EditText EditTextCc
        {
            get { return EditTexts[EditText.Cc]; }
        }

        private B1EditText EditTextTo
        {
            get { return EditTexts[EditText.To]; }
        }

        private B1DataTable DataTableAttachments
        {
            get { return DataTables[DataTable.Attachments.Uid]; }
        }

        private B1Grid GridAttachments
        {
            get { return Grids[Grid.Attachments]; }
        }

        private B1Grid GridContactPersons
        {
            get { return Grids[Grid.ContactPersons]; }
        }
        #endregion

        /// <summary>
        /// Fills the fields from a grouped email: one row per attachment in a single combined list
        /// and one row per contact person of the business partner.
        /// </summary>
        private void SetGroupedMailData(GroupedEmail groupedEmail)
        {
            // The title shows the subject as it stands when the form opens; later subject edits do
            // not update it.
            Title = "Email: " + groupedEmail.Subject;

            // Each field gets only the addresses of its own EmailType, so one list of email
            // elements is split across To, CC and BCC.
            UserDatasourceTo.ValueAsString =
                new PreviewEmailController().CreateEmailString(groupedEmail.Emails, EmailType.To);
            UserDatasourceCc.ValueAsString =
                new PreviewEmailController().CreateEmailString(groupedEmail.Emails, EmailType.Cc);
            UserDatasourceBcc.ValueAsString =
                new PreviewEmailController().CreateEmailString(groupedEmail.Emails, EmailType.Bcc);
            UserDatasourceBody.ValueAsString = groupedEmail.Body;
            UserDatasourceSubject.ValueAsString = groupedEmail.Subject;

            // Mandatory attachments come first and additional ones after, so a row index tells
            // which kind it is.
            List<string> attachments = new List<string>(groupedEmail.Attachments);
            attachments.AddRange(groupedEmail.AdditionalAttachments);

            // Rows are added in one call before the loop fills them by index.
            DataTableAttachments.Rows.Add(attachments.Count);

            for (int i = 0; i < attachments.Count; i++)
            {
                var filePath = attachments[i];
                var fileName = Path.GetFileName(filePath);

                DataTableAttachments.SetValue(DataTable.Attachments.Columns.Path, i, filePath);
                DataTableAttachments.SetValue(DataTable.Attachments.Columns.FileName, i, fileName);

                // Rows past the mandatory ones get the marker. With 2 attachments and 1
                // additional, rows 0 and 1 keep an empty Type and row 2 gets A.
                if (i >= groupedEmail.Attachments.Count)
                {
                    DataTableAttachments.SetValue(DataTable.Attachments.Columns.Type, i, AdditionalAttachment);
                }
            }

            // Contact persons are looked up by the business partner code of the email.
            var contactPersons =
                new PreviewEmailController().GetContactPersons(
                    groupedEmail.BpCode);

            DataTableContractPersons.Rows.Add(contactPersons.Count);

            for (int i = 0; i < contactPersons.Count; i++)
            {
                // Name is shown as name plus address in brackets, while the bare address goes to
                // the hidden column used for matching.
                DataTableContractPersons.SetValue(
                    DataTable.ContactPersons.Columns.Name,
                    i,
                    contactPersons[i].Name + " (" + contactPersons[i].EmailAddress + ")");
                DataTableContractPersons.SetValue(
                    DataTable.ContactPersons.Columns.EmailAddress,
                    i,
                    contactPersons[i].EmailAddress);
                // All checkboxes start unchecked; the constructor's call to
                // UpdateContactPersonGrid then checks those already present in To.
                DataTableContractPersons.SetValue(
                    DataTable.ContactPersons.Columns.Include,
                    i,
                    "N");
            }
        }

        /// <summary>
        /// Fills the fields from a created email, same as the grouped version but filling mandatory
        /// and additional attachments in two separate loops.
        /// </summary>
        private void SetCreatedMailData(CreatedEmail createdEmail)
        {
            Title = "Email: " + createdEmail.Subject;

            UserDatasourceTo.ValueAsString =
                new PreviewEmailController().CreateEmailString(createdEmail.Emails, EmailType.To);
            UserDatasourceCc.ValueAsString =
                new PreviewEmailController().CreateEmailString(createdEmail.Emails, EmailType.Cc);
            UserDatasourceBcc.ValueAsString =
                new PreviewEmailController().CreateEmailString(createdEmail.Emails, EmailType.Bcc);
            UserDatasourceBody.ValueAsString = createdEmail.Body;
            UserDatasourceSubject.ValueAsString = createdEmail.Subject;

            List<string> attachments = createdEmail.Attachments;
            List<string> additionalAttachments = createdEmail.AdditionalAttachments;

            // One call adds rows for both lists so the second loop can write at offset indexes.
            DataTableAttachments.Rows.Add(attachments.Count + additionalAttachments.Count);

            for (int i = 0; i < attachments.Count; i++)
            {
                var filePath = attachments[i];
                var fileName = Path.GetFileName(filePath);

                DataTableAttachments.SetValue(DataTable.Attachments.Columns.Path, i, filePath);
                DataTableAttachments.SetValue(DataTable.Attachments.Columns.FileName, i, fileName);
            }

            // Additional attachments are written after the mandatory ones. With 3 attachments and
            // 2 additional, the additional rows are 3 and 4 and both get the A marker.
            var numberOfAttachments = attachments.Count;

            for (int i = 0; i < additionalAttachments.Count; i++)
            {
                var filePath = additionalAttachments[i];
                var fileName = Path.GetFileName(filePath);

                DataTableAttachments.SetValue(DataTable.Attachments.Columns.Path, numberOfAttachments + i, filePath);
                DataTableAttachments.SetValue(DataTable.Attachments.Columns.FileName, numberOfAttachments + i, fileName);
                DataTableAttachments.SetValue(DataTable.Attachments.Columns.Type, numberOfAttachments + i, AdditionalAttachment);
            }

            // Contact rows are built the same way as in the grouped fill: display name with
            // address, hidden address, Include set to N.
            var contactPersons = new PreviewEmailController().GetContactPersons(createdEmail.BpCode);

            DataTableContractPersons.Rows.Add(contactPersons.Count);

            for (int i = 0; i < contactPersons.Count; i++)
            {
                DataTableContractPersons.SetValue(
                    DataTable.ContactPersons.Columns.Name,
                    i,
                    contactPersons[i].Name + " (" + contactPersons[i].EmailAddress + ")");
                DataTableContractPersons.SetValue(
                    DataTable.ContactPersons.Columns.EmailAddress,
                    i,
                     contactPersons[i].EmailAddress);
                DataTableContractPersons.SetValue(
                    DataTable.ContactPersons.Columns.Include,
                    i,
                    "N");
            }
        }

        /// <summary>
        /// Builds data sources, items, data tables, grids, folders and buttons, then lays them out
        /// and saves the result as XML.
        /// </summary>
        private void DesignForm()
        {
            // When the layout comes from saved XML nothing below runs, so item creation and
            // placement happen only when LoadedFromXml reports false.
            if (LoadedFromXml())
            {
                return;
            }

            UserDatasources.Add(UserDatasource.To, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(UserDatasource.Cc, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(UserDatasource.Bcc, BoDataType.dt_LONG_TEXT);
            // Subject is the only short text source, limited to 254 characters; the recipient
            // fields and body use long text.
            UserDatasources.Add(UserDatasource.Subject, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.Body, BoDataType.dt_LONG_TEXT);

            B1StaticText toStaticText = StaticTexts.Add(StaticText.To, "To:", 50);
            toStaticText.FontSize = 12;

            B1StaticText ccStaticText = StaticTexts.Add(StaticText.Cc, "CC:", 50);
            ccStaticText.FontSize = 12;

            B1StaticText bccStaticText = StaticTexts.Add(StaticText.Bcc, "BCC:", 50);
            bccStaticText.FontSize = 12;

            B1StaticText subjectStaticText = StaticTexts.Add(StaticText.Subject, "Subject:", 50);
            subjectStaticText.FontSize = 12;

            // Each edit text is bound to its user data source, which is why the handlers read and
            // write field text through the data sources.
            B1EditText toEditText = EditTexts.Add(EditText.To, "To", UserDatasource.To, 300);
            B1EditText ccEditText = EditTexts.Add(EditText.Cc, "CC", UserDatasource.Cc, 300);
            B1EditText bccEditText = EditTexts.Add(EditText.Bcc, "BCC", UserDatasource.Bcc, 300);
            B1EditText subjectEditText = EditTexts.Add(EditText.Subject, "Subject", UserDatasource.Subject, 300);
            // The body is a text area placed only on the Body pane, so it is hidden while the
            // Attachments tab is active.
            B1EditText bodyEditText = EditTexts.AddTextAreaToPane(
                Panelevel.Body,
                EditText.Body,
                "Subject",
                UserDatasource.Body,
                565,
                285,
                true);

            // Column sizes: file name and path up to 254 characters, Type a single character that
            // holds only the marker or nothing.
            B1DataTable attachmentDataTable = DataTables.Add(DataTable.Attachments.Uid);
            attachmentDataTable.Columns.Add(
                DataTable.Attachments.Columns.FileName,
                BoFieldsType.ft_AlphaNumeric,
                254);

            attachmentDataTable.Columns.Add(
                DataTable.Attachments.Columns.Type,
                BoFieldsType.ft_AlphaNumeric,
                1);

            attachmentDataTable.Columns.Add(
                DataTable.Attachments.Columns.Path,
                BoFieldsType.ft_AlphaNumeric,
                254);

            // The attachments grid sits on the Attachments pane and allows row selection, which
            // RemoveAttachment needs.
            B1Grid attachmentsGrid = Grids.AddToPane(
                Panelevel.Attachments,
                Grid.Attachments,
                attachmentDataTable,
                470,
                275,
                BoMatrixSelect.ms_Auto);

            B1DataTable contactPersonsToSend = DataTables.Add(DataTable.ContactPersons.Uid);
            contactPersonsToSend.Columns.Add(DataTable.ContactPersons.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            contactPersonsToSend.Columns.Add(
                DataTable.ContactPersons.Columns.Name,
                BoFieldsType.ft_AlphaNumeric,
                254);
            contactPersonsToSend.Columns.Add(
                DataTable.ContactPersons.Columns.EmailAddress,
                BoFieldsType.ft_AlphaNumeric,
                254);

            // The contact grid has no pane and no row selection, so it stays visible on both tabs
            // and is used only through its checkboxes.
            B1Grid contactPersonsToSendGrid = Grids.Add(Grid.ContactPersons, contactPersonsToSend, 200, 110, BoMatrixSelect.ms_None);

            B1Button addAttachmentButton = Buttons.AddToPane(
                Panelevel.Attachments,
                Button.AddAttachemt,
                SboTranslation.Add);

            B1Button removeAttachmentButton = Buttons.AddToPane(
                Panelevel.Attachments,
                Button.RemoveAttachmet,
                SboTranslation.Remove);


            // Maps each pane level to its tab caption; AddRangeEx builds one folder per entry
            // under the prefix.
            Dictionary<int, string> tabLabels = new Dictionary<int, string>
                                                    {
                                                        { Panelevel.Body, Translation.Body },
                                                        { Panelevel.Attachments, Translation.Attachments }
                                                    };

            Folders.AddRangeEx(Folder.FolderPrefix, tabLabels, 575, 300, 5, 110);

            // The To label is anchored at the top-left corner and PlaceItems lays out the
            // remaining label and field pairs from there.
            toStaticText.Move(5, 5);

            PlaceItems(
                2,
                true,
                5,
                15,
                toStaticText,
                toEditText,
                ccStaticText,
                ccEditText,
                bccStaticText,
                bccEditText,
                subjectStaticText,
                subjectEditText);

            // The body goes below the subject label and is then moved to the left margin.
            bodyEditText.PlaceBelow(subjectStaticText, 30);
            bodyEditText.Move(5, 0);

            // The attachments grid takes the body's position; the two share that area and pane
            // level decides which one shows.
            attachmentsGrid.Top = bodyEditText.Top;
            attachmentsGrid.Left = bodyEditText.Left;

            // Places the add and remove buttons in relation to the attachments grid.
            attachmentsGrid.PlaceRelatedButtons(5, addAttachmentButton, removeAttachmentButton);

            contactPersonsToSendGrid.PlaceRightTo(toEditText);

            // Tab order runs through the recipient fields, subject and body in reading order.
            SetTabOrder(0, toEditText, ccEditText, bccEditText, subjectEditText, bodyEditText);

            Buttons.AddOk(Button.Send, SboTranslation.Send);
            Buttons.AddCancel(Button.Cancel, SboTranslation.Cancel);

            AddSupportForHebrewLanguage();

            // Stores the freshly built layout so that later openings take the LoadedFromXml path.
            SaveToXML();
        }

        /// <summary>
        /// Dispatches item events through one else-if chain, so each event reaches at most one
        /// handler, tested in the order written.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            // The base handler runs first, then grid column selection is disabled for both grids
            // on every event.
            base.EventItem(pVal);
            pVal.DisableGridColumnSelect(FormType, Grid.Attachments);
            pVal.DisableGridColumnSelect(FormType, Grid.ContactPersons);
            // Folder presses are caught before the event so PaneLevel switches to the matching
            // pane.
            if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + Panelevel.Body, EventState.BeforeEvent))
            {
                PaneLevel = Panelevel.Body;
            }
            else if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + Panelevel.Attachments, EventState.BeforeEvent))
            {
                PaneLevel = Panelevel.Attachments;
            }
            else if (pVal.IsItemPressed(Button.Send))
            {
                // Sending goes ahead only if every address looks valid or the user confirms the
                // prompt; otherwise the form stays open for editing.
                if (CheckMailAddresses())
                {
                    SendMail();
                }
            }
            else if (pVal.IsItemPressed(Button.Cancel))
            {
                // Cancel reports the original model through the cancel callback before the form
                // closes.
                _cancelAction(_information);
                Close();
            }
            else if (pVal.IsItemPressed(Button.AddAttachemt))
            {
                AddAttachment();
            }
            else if (pVal.IsItemPressed(Button.RemoveAttachmet))
            {
                RemoveAttachment();
            }
            else if (pVal.GotFocus(EditText.To))
            {
                // On focus of a recipient field, the checkboxes are resynced to that field and
                // _emailType points later checkbox clicks at it.
                UpdateContactPersonGrid(UserDatasourceTo.ValueAsString);
                _emailType = EmailType.To;
            }
            else if (pVal.GotFocus(EditText.Cc))
            {
                UpdateContactPersonGrid(UserDatasourceCc.ValueAsString);
                _emailType = EmailType.Cc;
            }
            else if (pVal.GotFocus(EditText.Bcc))
            {
                UpdateContactPersonGrid(UserDatasourceBcc.ValueAsString);
                _emailType = EmailType.Bcc;
            }
            else if (pVal.IsItemPressed(Grid.ContactPersons, DataTable.ContactPersons.Columns.Include)
                     && pVal.Row != -1)
            {
                // A checkbox click in a data row edits the recipient field that last had focus;
                // row -1 is excluded so header clicks do nothing.
                UpdateRecipient(pVal);
            }
            else if (pVal.IsFormResized(this))
            {
                // Keeps the contact grid at its design size of 200 by 110 after any resize;
                // anchoring only moves it.
                GridContactPersons.Width = 200;
                GridContactPersons.Height = 110;
            }
        }

        /// <summary>
        /// Returns true when no field has invalid addresses; otherwise it lists them per field and
        /// returns the user's answer to the prompt.
        /// </summary>
        private bool CheckMailAddresses()
        {
            var to = UserDatasourceTo.ValueAsString;
            var cc = UserDatasourceCc.ValueAsString;
            var bcc = UserDatasourceBcc.ValueAsString;

            var emailController = new PreviewEmailController();

            // Each call returns the invalid entries found in one field's address string, and only
            // their counts and text are used here.
            var invalidEmailTo = emailController.CheckIfMailIsValid(to);
            var invalidEmailCc = emailController.CheckIfMailIsValid(cc);
            var invalidEmailBcc = emailController.CheckIfMailIsValid(bcc);

            // A total of zero across the three fields skips the prompt.
            if (invalidEmailTo.Count + invalidEmailCc.Count + invalidEmailBcc.Count <= 0)
            {
                return true;
            }

            var promptText = new StringBuilder();

            promptText.AppendLine("The following mail addresses seem to be invalid. do you want to continue?");

            // Each field with problems adds one line of label and addresses, each address followed
            // by a semicolon and space. One bad To entry "x" gives the To label, a colon, then "x;
            // ".
            if (invalidEmailTo.Count > 0)
            {
                var concatMessage = Translation.EmailTo + ": ";
                foreach (string message in invalidEmailTo)
                {
                    string temporaryString = message + "; ";
                    concatMessage +=  temporaryString;
                }
                promptText.AppendLine(concatMessage);
            }

            if (invalidEmailCc.Count > 0)
            {
                var concatMessage = Translation.EmailCc + ": ";
                foreach (string message in invalidEmailCc)
                {
                    string temporaryString = message + "; ";
                    concatMessage += temporaryString;
                }
                promptText.AppendLine(concatMessage);
            }
            
            if (invalidEmailBcc.Count > 0)
            {
                var concatMessage = Translation.EmailBcc + ": ";
                foreach (string message in invalidEmailBcc)
                {
                    string temporaryString = message + "; ";
                    concatMessage += temporaryString;
                }
                promptText.AppendLine(concatMessage);
            }

            // The prompt's answer becomes the result, so confirming sends despite the listed
            // addresses.
            return Notification.Prompt(promptText.ToString());
        }

        /// <summary>
        /// Picks the user data source of the field that last had focus; any other _emailType leaves
        /// all fields unchanged.
        /// </summary>
        private void UpdateRecipient(B1ItemEvent pVal)
        {
            switch (_emailType)
            {
                case EmailType.To:
                    HandleupdateOfRecipient(pVal, UserDatasourceTo);
                    break;
                case EmailType.Cc:
                    HandleupdateOfRecipient(pVal, UserDatasourceCc);
                    break;
                case EmailType.Bcc:
                    HandleupdateOfRecipient(pVal, UserDatasourceBcc);
                    break;
            }
        }

        /// <summary>
        /// Adds or removes the clicked contact's address in the given field, using a semicolon as
        /// separator, then writes the string back.
        /// </summary>
        private void HandleupdateOfRecipient(B1ItemEvent pVal, B1UserDatasource userDatasource)
        {
            var emailString = userDatasource.ValueAsString;
            var emailToAdd = DataTableContractPersons.GetValueAsString(DataTable.ContactPersons.Columns.EmailAddress, pVal.Row);
            // Reads the Include cell of the clicked row; true means append the address, false
            // means take it out.
            if (DataTableContractPersons.GetValueAsBoolean(DataTable.ContactPersons.Columns.Include, pVal.Row))
            {
                // A blank field receives the address alone; otherwise it is appended after a
                // semicolon, so "a@x" plus "b@x" becomes "a@x;b@x".
                if (string.IsNullOrWhiteSpace(emailString))
                {
                    emailString = emailToAdd;
                }
                else
                {
                    emailString = emailString + ";" + emailToAdd;
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(emailString))
                {
                    // The last occurrence is removed and matching is ordinal and case-sensitive.
                    int startIndexOfEmailToDelete = emailString.LastIndexOf(emailToAdd, System.StringComparison.Ordinal);

                    // When a semicolon comes before the match, it is removed with the address. In
                    // "a@x;b@x", removing b@x finds index 4, sees ';' at 3 and removes 4
                    // characters from 3, leaving "a@x".
                    if (startIndexOfEmailToDelete > 0 && emailString.Substring(startIndexOfEmailToDelete - 1, 1) == ";")
                    {
                        emailString = emailString.Remove(startIndexOfEmailToDelete - 1, emailToAdd.Length + 1);
                    }
                    else if (startIndexOfEmailToDelete >= 0)
                    {
                        // A match at the start, or one without a leading semicolon, is removed
                        // alone; a match at -1 means not found, so the string is unchanged.
                        emailString = emailString.Remove(startIndexOfEmailToDelete, emailToAdd.Length);
                    }
                }
            }

            // Written back even when unchanged, so the field and data source always hold the final
            // string.
            userDatasource.ValueAsString = emailString;
        }

        /// <summary>
        /// Checks each contact whose address occurs in the given recipient string and unchecks the
        /// others.
        /// </summary>
        private void UpdateContactPersonGrid(string emails)
        {
            using (Freeze())
            {
                foreach (B1DataRow row in DataTableContractPersons.Rows)
                {
                    // Matching is by substring, so a row is checked when its address appears
                    // anywhere in the string, not only as a whole semicolon-separated entry.
                    row.SetValue(DataTable.ContactPersons.Columns.Include, emails.Contains(row.GetValueAsString(DataTable.ContactPersons.Columns.EmailAddress)));
                }
            }
        }

        /// <summary>
        /// Removes the first selected attachment row after confirmation; a mandatory attachment
        /// needs a second confirmation and also has its file deleted.
        /// </summary>
        private void RemoveAttachment()
        {
            // With no selected row the user only gets a status bar error.
            if (GridAttachments.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    using (Freeze())
                    {
                        // Only the first selected row in row order is removed, even if several are
                        // selected.
                        var selectedRow = GridAttachments.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);

                        // Grid row and data table row can differ, so the data table index is
                        // looked up before reading or removing cells.
                        var dataTableRow = GridAttachments.GetDataTableRowIndex(selectedRow);

                        // Rows marked A are dropped from the table only; their files stay on disk.
                        if (DataTableAttachments.GetValueAsString(DataTable.Attachments.Columns.Type, dataTableRow) == AdditionalAttachment)
                        {
                            DataTableAttachments.Rows.Remove(dataTableRow);
                        }
                        else
                        {
                            // Mandatory rows are removed only if the user accepts this second
                            // prompt; declining leaves row and file in place.
                            if (Notification.Prompt(Translation.ThisAttachmentIsMandatory))
                            {
                                string path = DataTableAttachments.GetValueAsString(DataTable.Attachments.Columns.Path, dataTableRow);

                                // The file is deleted only if it exists; the row is removed either
                                // way once the prompt is accepted.
                                if (File.Exists(path))
                                {
                                    File.Delete(path);

                                   string dirpath = Path.GetDirectoryName(path);
                                    // GetFiles counts only files directly inside the folder, so
                                    // the folder is removed once its last file is gone, and the
                                    // recursive flag removes any subfolders with it.
                                    if (dirpath != null && Directory.GetFiles(dirpath).Length == 0)
                                    {
                                        Directory.Delete(dirpath, true);
                                    }
                                }

                                DataTableAttachments.Rows.Remove(dataTableRow);
                            }
                        }

                        // Sends a HOME keystroke to the application after any removal.
                        Connection.SboApplication.SendKeys(@"{HOME}");
                    }
                }
            }
            else
            {
                // Reached only when nothing is selected in the attachments grid.
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Appends the files picked in a file dialog as removable rows at the end of the
        /// attachments table.
        /// </summary>
        private void AddAttachment()
        {
            using (Freeze())
            {
                string[] selectedFiles = OpenFileDialog.ChooseFiles();

                // Nothing is added when the dialog returns no files or a blank first entry.
                if (selectedFiles.Length > 0 && !string.IsNullOrWhiteSpace(selectedFiles[0]))
                {
                    // New rows start after existing ones. With 3 rows and 2 chosen files, rows 3
                    // and 4 receive files 0 and 1.
                    var rowStartIndex = DataTableAttachments.Rows.Count;

                    DataTableAttachments.Rows.Add(selectedFiles.Length);

                    for (int i = rowStartIndex; i < DataTableAttachments.Rows.Count; i++)
                    {
                        var path = selectedFiles[i - rowStartIndex];
                        var filename = Path.GetFileName(path);

                        DataTableAttachments.SetValue(DataTable.Attachments.Columns.Path, i, path);
                        DataTableAttachments.SetValue(DataTable.Attachments.Columns.FileName, i, filename);
                        // Added files get the A marker, so they can be removed without deleting
                        // anything and SendMail sends them as additional attachments.
                        DataTableAttachments.SetValue(DataTable.Attachments.Columns.Type, i, AdditionalAttachment);
                    }
                }

                // The HOME keystroke is sent whether or not files were added.
                Connection.SboApplication.SendKeys(@"{HOME}");
            }
        }

        /// <summary>
        /// Builds the edited email from the form and passes it to the send callback, then closes
        /// the form; nothing happens while the parent form is closed.
        /// </summary>
        private void SendMail()
        {
            // If the parent form is not open, the method returns without sending and the preview
            // stays open.
            if (IsFormOpen(_parentFormId, true))
            {
                // Recipients are rebuilt from the current text of the three fields, each tagged
                // with its EmailType, and joined into one list.
                List<EmailElement> emails = new PreviewEmailController().CreateEmailAddresses(UserDatasourceTo.ValueAsString, EmailType.To);
                emails.AddRange(new PreviewEmailController().CreateEmailAddresses(UserDatasourceCc.ValueAsString, EmailType.Cc));
                emails.AddRange(new PreviewEmailController().CreateEmailAddresses(UserDatasourceBcc.ValueAsString, EmailType.Bcc));

                List<string> additionalAttachments = new List<string>();
                List<string> attachments = new List<string>();

                // Rows are split by the Type marker: A rows become additional attachments and
                // every other row a mandatory one, each list in table order.
                foreach (B1DataRow row in DataTableAttachments.Rows)
                {
                    if (row.GetValueAsString(DataTable.Attachments.Columns.Type) == AdditionalAttachment)
                    {
                        additionalAttachments.Add(row.GetValueAsString(DataTable.Attachments.Columns.Path));
                    }
                    else
                    {
                        attachments.Add(row.GetValueAsString(DataTable.Attachments.Columns.Path));
                    }
                }

                string subject = UserDatasourceSubject.ValueAsString;
                string body = UserDatasourceBody.ValueAsString;

                // Rebuilds the same kind of email the form was opened with, taking the edited
                // recipients, subject, body and attachments from the form and every other value
                // from the original model.
                if (_information.CreatedEmail != null)
                {
                    var fromEmail = _information.CreatedEmail.SmtpFromEmail;
                    ReportAction reportAction = _information.CreatedEmail.ReportAction;
                    ExternalFormPrintingData externalFormPrintingData = _information.CreatedEmail.ExternalFormPrintingData;
                    string runGuid = _information.CreatedEmail.RunGuid;
                    string randomFolderPath = _information.CreatedEmail.RandomFoldePath;

                    // The parent form object is passed to the callback as well as the email.
                    var parentForm = GetForm(_parentFormId);

                    CreatedEmail emailToSend = new CreatedEmail(
                        emails,
                        subject,
                        body,
                        attachments,
                        additionalAttachments,
                        reportAction,
                        randomFolderPath,
                        externalFormPrintingData,
                        runGuid,
                        fromEmail,
                        string.Empty);
                    try
                    {
                        // A created email travels in the model's first slot with null in the
                        // second, mirroring how the constructor tells the two kinds apart.
                        _sendmailAction(
                            parentForm,
                            _executionSource,
                            _eventParameters,
                            new EmailPreviewModel(emailToSend, null));
                    }
                    catch (System.Exception e)
                    {
                        // The full exception text, including inner exceptions and stack, is logged
                        // and searched for the error code.
                        var errortext = e.ToString();
                        Log.WriteDefaultLogEntry("Error sending email" + e);
                        // Only a failure whose text contains this error code gets a message box
                        // about invalid addresses. Every other failure is shown with its own
                        // message, and the form still closes.
                        if (errortext.Contains("0x80004005"))
                        {
                            Notification.MessageBox(
                                Translation
                                    .B1PrintAndDeliveryWasUnableToSendTheMailAsOneOrMoreAddressesWasInvalid);
                        }
                        else
                        {
                            Notification.MessageBox(Translation.CouldNotSendEmail + ": " + e.Message);
                        }
                    }
                }
                else if (_information.GroupedEmail != null)
                {
                    // The grouped email keeps its report action email, list of external printing
                    // data and business partner code from the original model.
                    var fromEmail = _information.GroupedEmail.SmtpFromEmail;
                    ReportAction reportAction = _information.GroupedEmail.ReportAction;
                    ReportActionEmail reportActionEmail = _information.GroupedEmail.ReportActionEmail;
                    List<ExternalFormPrintingData> externalFormPrintingData = _information.GroupedEmail.ExternalFormPrintingData;
                    string runGuid = _information.GroupedEmail.RunGuid;
                    string bpCode = _information.GroupedEmail.BpCode;

                    var parentForm = GetForm(_parentFormId);

                    GroupedEmail emailToSend = new GroupedEmail(
                        emails,
                        subject,
                        body,
                        attachments,
                        additionalAttachments,
                        reportAction,
                        reportActionEmail,
                        externalFormPrintingData,
                        runGuid,
                        fromEmail,
                        bpCode);
                    try
                    {
                        // A grouped email travels in the model's second slot with null in the
                        // first.
                        EmailPreviewModel emailPreviewModel = new EmailPreviewModel(null, emailToSend);

                        _sendmailAction(
                            parentForm,
                            _executionSource,
                            _eventParameters,
                            emailPreviewModel);

                        // Runs only when the send callback returned without throwing, giving the
                        // cancel callback the model that was sent.
                        _cancelAction(emailPreviewModel);
}
                    catch (System.Exception e)
                    {
                        // Failures are logged and reported in the same way as in the created-email
                        // branch.
                        var errortext = e.ToString();
                        Log.WriteDefaultLogEntry("Error sending email" + e);
                        if (errortext.Contains("0x80004005"))
                        {
                            Notification.MessageBox(
                                Translation
                                    .B1PrintAndDeliveryWasUnableToSendTheMailAsOneOrMoreAddressesWasInvalid);
                        }
                        else
                        {
                            Notification.MessageBox(Translation.CouldNotSendEmail + ": " + e.Message);
                        }
                    }
                }
                // Closes the form after a send attempt in either branch, including one that
                // failed, and also when the model holds neither kind of email.
                Close();
            }
        }

        #region Overrides of ModuleFormAdapterEx

        /// <summary>
        /// Runs the base help handling and then sets the help topic for this form on the event
        /// arguments.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "B1PrintPreviewEmail";
        }
        #endregion
    }
}
