/*
 * Shows one form with an import pane and an export pane for moving code configurations between the
 * database and XML files in a folder. OpenForm loads or builds the form, selects the pane and
 * fills the shared configuration data table. On the export pane that means every stored
 * configuration, all ticked. It then calls Browse, which stores the chosen folder and, on the
 * import pane only, refills the table from the recognised XML files, unticking rows whose code
 * already exists. The Import and Export buttons read the ticked rows of that table and the chosen
 * folder, pass them to DotNetCodeImportExportController and close the form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using Shared.Model;
using Column = SBO.UI.FormItems.B1GridColumn;

namespace Shared.View {
    public class DotNetCodeImportExportForm : ModuleFormAdapter {
        /// <summary>
        /// Used to load and save the form's XML definition and to filter item events in EventItem.
        /// </summary>
        public const string FormType = "BOY_B1UP_DOTNETEI";

        public DotNetCodeImportExportForm(AddonData addonData)
            : base(addonData) {
            DefinedFormType = FormType;
        }

        #region Nested type: Button

        /// <summary>
        /// Item UIDs of the buttons; All and None set Include on every row, Browse fills the folder
        /// datasource.
        /// </summary>
        private struct Button {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        #endregion

        #region Nested type: DataTable

        /// <summary>
        /// UIDs of the grid's data table and its columns. Include and AssignNewCode are
        /// one-character columns holding "Y" or "N". File holds the full path; it is hidden in the
        /// grid and is only read by Import.
        /// </summary>
        private struct DataTable {
            public struct Configurations {
                #region Nested type: Columns

                public struct Columns {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AssignNewCode = "BOY_6g";
                }

                #endregion

                public const string Uid = "BOY_6";
            }
        }

        #endregion

        #region Nested type: EditText

        private struct EditText {
            public const string Folder = "BOY_4";
        }

        #endregion

        #region Nested type: Grid

        private struct Grid {
            public const string Configurations = "BOY_5";
        }

        #endregion

        #region Nested type: Panelevel

        /// <summary>
        /// Pane numbers passed to OpenForm. Each pane shows its own folder label and its own OK
        /// button (Import or Export). The pane also decides whether Browse rebuilds the rows and
        /// which topic ShowHelp sets.
        /// </summary>
        public struct Panelevel {
            public const int Import = 1;
            public const int Export = 2;
        }

        #endregion

        #region Nested type: StaticText

        private struct StaticText {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        #endregion

        #region Nested type: Userdatasource

        /// <summary>
        /// Holds the chosen folder path, up to 254 characters; the folder edit text is bound to it
        /// but disabled, and Browse is what writes it.
        /// </summary>
        private struct Userdatasource {
            public const string Folder = "BOY_14";
        }

        #endregion

        /// <summary>
        /// Runs the base handling first, then reacts only for this form type. Each handled button
        /// returns, so at most one action runs per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType) {
                if (pVal.IsItemPressed(Button.All)) {
                    IncludeExcludeAll(eventForm, true);
                    return;
                }
                if (pVal.IsItemPressed(Button.None)) {
                    IncludeExcludeAll(eventForm,false);
                    return;
                }
                if (pVal.IsItemPressed(Button.Browse)) {
                    Browse(eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Button.Import)) {
                    Import(eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Button.Export)) {
                    Export(eventForm);
                }
                
            }
        }

        /// <summary>
        /// Collects a map from file path to the AssignNewCode flag for each ticked row with a
        /// non-empty file. The rows come from one directory listing in Browse, so paths are
        /// distinct; a repeated path would make Dictionary.Add throw.
        /// </summary>
        private static void Import(B1Form eventForm) {
            var matrix = eventForm.DataTables[DataTable.Configurations.Uid];
            var filePaths = new Dictionary<string, bool>();
            for (int i = 0; i < matrix.Rows.Count; i++)
            {
                if(matrix.GetValueAsString(DataTable.Configurations.Columns.Include,i) != "Y")
                    continue;

                string file = matrix.GetValueAsString(DataTable.Configurations.Columns.File, i);
                // Browse sets this to "Y" for files whose code already exists, so those paths are
                // passed to ImportAll with true.
                bool newCode = matrix.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode,i) == "Y";

                if (!string.IsNullOrEmpty(file))
                    filePaths.Add(file,newCode);
            }

            // Nothing is imported unless the user confirms a prompt showing the count; for
            // example, three ticked rows with files show 3.
            if (filePaths.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, filePaths.Count)))
                {
                    DotNetCodeImportExportController.ImportAll(filePaths);

                    DotNetCodeController.ResetCache();
                    
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();
                }

            } else
            Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
        }

        /// <summary>
        /// Writes "Y" or "N" to Include on every row. The form is frozen during the loop so it is
        /// not redrawn row by row, and the finally block unfreezes it even if a SetValue throws.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include) {
            try {
                eventForm.Freeze();
                var matrix = eventForm.DataTables[DataTable.Configurations.Uid];

                for (int i = 0; i < matrix.Rows.Count; i++) {
                    matrix.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            } finally {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Requires a chosen folder, otherwise shows an error and stops. Each ticked row's code is
        /// matched against the stored configurations and every match is collected, so a code shared
        /// by two stored entries adds two.
        /// </summary>
        private static void Export(B1Form eventForm) {
            string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(folder)) {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var matrix = eventForm.DataTables[DataTable.Configurations.Uid];
            // Loaded once and then filtered in memory for each ticked row.
            var dotNetCodes = DotNetCodeController.GetDotNotCode();
            var toBeExported = new List<DotNetCode>();
            for (int i = 0; i < matrix.Rows.Count; i++)
            {
                if(matrix.GetValueAsString(DataTable.Configurations.Columns.Include,i) != "Y")
                    continue;

                string code = matrix.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                if (!string.IsNullOrEmpty(code))
                    toBeExported.AddRange(dotNetCodes.Where(dotNetCode => dotNetCode.Code == code));
            }

            if(toBeExported.Count > 0) {
                if(Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, toBeExported.Count))) {
                    // The company's MultiLanguageSupport setting is passed to the controller with
                    // the folder and the collected configurations.
                    DotNetCodeImportExportController.ExportAll(folder,
                        toBeExported,
                        SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                }
            } else
            Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
        }

        /// <summary>
        /// Asks for a folder; an empty result changes nothing. Otherwise the path is stored, and on
        /// the import pane the table is rebuilt. Each *.xml file in the folder's top level that
        /// IsDotNetCode accepts becomes one row holding its path, description and code.
        /// </summary>
        private static void Browse(B1Form eventForm) {
            string folder = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(folder)) {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString =folder;

                if(eventForm.PaneLevel == Panelevel.Import) {
                    try {
                        // Read before freezing and used below to detect codes that already exist.
                        var currConfigurations = DotNetCodeController.GetDotNotCode();
                        eventForm.Freeze();
                        string[] filePaths = Directory.GetFiles(folder, "*.xml")
                            .Where(DotNetCodeImportExportController.IsDotNetCode)
                            .ToArray();

                        B1DataTable matrix = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Clearing first makes a second Browse replace the list instead of
                        // appending to it.
                        matrix.Rows.Clear();

                        foreach (string filePath in filePaths) {
                            matrix.Rows.Add();

                            // Rows.Add appends one row, so the new row is at Count - 1; for
                            // example, after the third file Count is 3 and the index is 2.
                            int index = matrix.Rows.Count - 1;

                            var configuration = DotNetCodeImportExportController.GetXmlData(filePath);

                            matrix.SetValue(DataTable.Configurations.Columns.File, index, filePath);
                            matrix.SetValue(DataTable.Configurations.Columns.Description, index, configuration.Description);
                            matrix.SetValue(DataTable.Configurations.Columns.Code, index, configuration.Code);

                            // A file whose code already exists is unticked, preset to get a new
                            // code and given a remark, which OpenForm shows in red. If the user
                            // ticks it again, Import passes the AssignNewCode flag along with its
                            // path.
                            if (currConfigurations.Any(x => x.Code == configuration.Code)) {
                                matrix.SetValue(DataTable.Configurations.Columns.Include, index, "N");
                                matrix.SetValue(DataTable.Configurations.Columns.AssignNewCode, index, "Y");
                                matrix.SetValue(DataTable.Configurations.Columns.Remarks, index, Translation.ConfigurationWithThisCodeAlreadyExist);
                            } else {
                                matrix.SetValue(DataTable.Configurations.Columns.Include, index, "Y");
                                matrix.SetValue(DataTable.Configurations.Columns.AssignNewCode,index,"N");
                            }
                        }

                        eventForm.Grids[Grid.Configurations].AutoResizeColumns();

                    } finally {
                        eventForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// For export, all rows are added in one Rows.Add(count) call and filled by a running
        /// index, each ticked. Column captions, editability and sorting are then set for both
        /// panes. File is always hidden, and Remarks and AssignNewCode are hidden on export. The
        /// finally block unfreezes and then calls Browse, so the folder dialog appears right after
        /// opening on either pane.
        /// </summary>
        public static void OpenForm(int panelevel) {
            var frm = DesignForm();

            try {
                frm.Freeze();

                frm.PaneLevel = panelevel;
                B1DataTable matrix = frm.DataTables[DataTable.Configurations.Uid];

                if (panelevel ==Panelevel.Export) {
                    frm.Title = SboTranslation.Export;
                    var configurations = DotNetCodeController.GetDotNotCode();
                    matrix.Rows.Add(configurations.Count);
                    int i = 0;

                    foreach (DotNetCode dotNetCode in configurations) {
                        matrix.SetValue(DataTable.Configurations.Columns.Code,i,dotNetCode.Code);
                        matrix.SetValue(DataTable.Configurations.Columns.Description,i,dotNetCode.Description);
                        matrix.SetValue(DataTable.Configurations.Columns.Include,i,"Y");

                        i++;
                    }
                }

                if (panelevel ==Panelevel.Import) {
                    frm.Title = SboTranslation.Import;
                }

                B1Grid grid = frm.Grids[Grid.Configurations];

                ((IColumnTitle)grid.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject).Caption =
                    SboTranslation.Include;

                B1GridColumnEditText description =
                    grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                description.Editable = false;
                ((IColumnTitle)description.TitleObject).Caption = SboTranslation.Description;
                ((IColumnTitle)description.TitleObject).Sortable = true;

                B1GridColumnEditText remarks =
                    grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                ((IColumnTitle)remarks.TitleObject).Caption = SboTranslation.Remarks;
                ((IColumnTitle)remarks.TitleObject).Sortable = true;
                remarks.ForeColorEx = Color.Red;

                B1GridColumnCheckBox assignNewCode = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                ((IColumnTitle) assignNewCode.TitleObject).Caption = "Assign new code";

                Column code = grid.Columns[DataTable.Configurations.Columns.Code];
                ((IColumnTitle)code.TitleObject).Caption = SboTranslation.Code;
                code.Editable = false;
                ((IColumnTitle)description.TitleObject).Sortable = true;

                if(panelevel == Panelevel.Export) {
                    remarks.Visible = false;
                    assignNewCode.Visible = false;
                    code.Visible = true;
                }

                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            } finally {
                frm.UnFreeze();
                Browse(frm);
            }
        }

        /// <summary>
        /// Returns the form from its saved XML definition when GetFromXml yields one. Otherwise it
        /// builds it item by item: the folder datasource, a folder label for each pane, the
        /// six-column data table bound to a 650x400 grid, and Import and Export OK buttons each
        /// tied to its pane. It adds All, None, Cancel and the disabled folder field, lays them out
        /// and calls SaveToXML.
        /// </summary>
        private static B1Form DesignForm() {
            var frm = B1Form.GetFromXml(FormType);

            if(frm == null) {
                frm = new B1Form("",FormType, BoFormBorderStyle.fbs_Fixed,800,500);
                frm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText studyObjectsLabel = frm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);
                B1StaticText exportLoc = frm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo);
                B1StaticText importLoc = frm.StaticTexts.AddToPane(Panelevel.Import,StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom);

                B1DataTable configurations = frm.DataTables.Add(DataTable.Configurations.Uid);

                configurations.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                configurations.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 254);
                configurations.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
                configurations.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text);
                configurations.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric,254);
                configurations.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric,1);

                B1Grid grid = frm.Grids.Add(Grid.Configurations, configurations, 650, 400);

                B1Button browse = frm.Buttons.Add(Button.Browse, "...", 20, 14);

                B1Button export = frm.Buttons.AddOk(Button.Export, SboTranslation.Export);
                export.Panelevel(Panelevel.Export);

                B1Button import = frm.Buttons.AddOk(Button.Import, SboTranslation.Import);
                import.Panelevel(Panelevel.Import);

                frm.Buttons.AddCancel();

                B1Button all = frm.Buttons.Add(Button.All,SboTranslation.All);
                frm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                B1EditText folder = frm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                folder.Enabled = false;

                // Both folder labels take the same spot because only one pane is shown at a time.
                // The folder field, browse button, configurations label and grid are placed
                // relative to the import label.
                importLoc.Move(5,5);
                exportLoc.Move(5, 5);
                folder.PlaceRightTo(importLoc);
                browse.PlaceRightTo(folder, 1);
                studyObjectsLabel.PlaceBelow(importLoc, 5);
                grid.PlaceRightTo(studyObjectsLabel);
                all.PlaceLeftTo(Button.None);

                browse.LinkTo(folder);

                frm.AddSupportForHebrewLanguage();

                frm.SaveToXML();
            }

            return frm;
        }

        /// <summary>
        /// Picks the help topic from the current pane; any other pane level keeps what the base
        /// handler set.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);

            switch (eventForm.PaneLevel) {
                case Panelevel.Export:
                    e.TopicId = "Export";
                    break;

                case Panelevel.Import:
                    e.TopicId = "Import";
                    break;
            }
        }
    }
}
