/*
 * Lets the user move Crystal report definitions between the database and XML files in a folder, on
 * one SAP Business One form whose pane level picks import or export. OpenForm gets the form from
 * DesignForm, sets up the grid columns and, for export, lists the stored definitions; it then
 * calls Browse so a folder is chosen straight away. On the import pane, Browse parses each
 * matching XML file into both a grid row and the static LoadedDefinitions list. Import later finds
 * checked rows in that list by code, so Browse must run before Import. EventItem sends each button
 * press on this form type to its handler.
 */
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.IXVONIX;
using Shared.Control;
using Shared.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using B1Print.Model;
using SAPbouiCOM;

namespace B1Print.View
{
  public class ReportDefinitionImportExportForm : ModuleFormAdapter
  {
    /// <summary>
    /// Form type key: it becomes DefinedFormType, names the saved XML layout in DesignForm, filters
    /// events in EventItem and is passed on to ImportResultForm.
    /// </summary>
    public const string FormType = "BOY_85_REP_DEF_IE";
    /// <summary>
    /// Filled only by Browse on the import pane and read only by Import. Because it is static,
    /// every open instance of this form shares the definitions from whichever folder was browsed
    /// last.
    /// </summary>
    private static readonly List<CrystalReportDefinition> LoadedDefinitions = new List<CrystalReportDefinition>();

    /// <summary>
    /// Item UIDs of the buttons; EventItem compares the pressed item against these.
    /// </summary>
    private struct Button
    {
      public const string All = "BOY_B1";
      public const string None = "BOY_B2";
      public const string Import = "BOY_B3";
      public const string Export = "BOY_B4";
      public const string Browse = "BOY_B5";
    }

    /// <summary>
    /// UIDs of the grid's data table and its columns, shared by DesignForm, which creates them, and
    /// by the handlers that read and write rows.
    /// </summary>
    private struct DataTable
    {
      public struct Configurations
      {
        public const string Uid = "BOY_DT1";

        public struct Columns
        {
          public const string Include = "BOY_DT1A";
          public const string Code = "BOY_DT1B";
          public const string Name = "BOY_DT1C";
          public const string Remarks = "BOY_DT1D";
          /// <summary>
          /// Set to "Y" by Browse when the code already exists in the database. Import reads it as
          /// a boolean and passes it on as the assign-new-code flag.
          /// </summary>
          public const string AllreadyExist = "BOY_DT1E";
          /// <summary>
          /// Import treats the value 0 as a new definition and any other value as an update of an
          /// existing one.
          /// </summary>
          public const string ImportOption = "BOY_DT1F";
        }
      }
    }

    private struct EditText
    {
      public const string Folder = "BOY_E1";
    }

    private struct Grid
    {
      public const string Configurations = "BOY_G1";
    }

    /// <summary>
    /// Public pane numbers that callers pass to OpenForm. DesignForm ties each pane's folder label
    /// and OK button to one of them.
    /// </summary>
    public struct Panelevel
    {
      public const int Import = 1;
      public const int Export = 2;
    }

    private struct StaticText
    {
      public const string FolderToImportFrom = "BOY_S1";
      public const string FolderToExportTo = "BOY_S2";
      public const string Configurations = "BOY_S3";
    }
    private struct Userdatasource
    {
      public const string Folder = "BOY_UDS1";
    }

    /// <summary>
    /// Binds the adapter to FormType so the base class routes this form's events here.
    /// </summary>
    public ReportDefinitionImportExportForm(AddonData addonData) : base(addonData)
    {
      DefinedFormType = FormType;
    }

    /// <summary>
    /// The base handler runs first. The else-if chain then runs at most one handler per event, and
    /// only for this form type.
    /// </summary>
    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
    {
      base.EventItem(pVal, eventForm);

      if (pVal.FormTypeEx == FormType)
      {
        if (pVal.IsItemPressed(Button.All))
        {
          IncludeExcludeAll(eventForm, true);
        }
        else if (pVal.IsItemPressed(Button.None))
        {
          IncludeExcludeAll(eventForm, false);
        }
        else if (pVal.IsItemPressed(Button.Browse))
        {
          Browse(eventForm);
        }
        else if (pVal.IsItemPressed(Button.Import))
        {
          Import(eventForm);
        }
        else if (pVal.IsItemPressed(Button.Export))
        {
          Export(eventForm);
        }
      }
    }

    /// <summary>
    /// Sorts each checked row into a new or an update dictionary, keyed by its loaded definition
    /// and holding its assign-new-code flag. Rows whose code is not in LoadedDefinitions are
    /// skipped. Example: three checked rows with options 0, 0 and 1 give two new entries, one
    /// update and a prompt that counts 1.
    /// </summary>
    private static void Import(B1Form eventForm)
    {
      Dictionary<CrystalReportDefinition, bool> newConfigurations = new Dictionary<CrystalReportDefinition, bool>();
      Dictionary<CrystalReportDefinition, bool> updatableConfigurations = new Dictionary<CrystalReportDefinition, bool>();

      B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
      for (int i = 0; i < dtConfigurations.Rows.Count; i++)
      {
        if (dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
          continue;

        string code = dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Code, i);
        bool assignNewCode = dtConfigurations.GetValueAsBoolean(DataTable.Configurations.Columns.AllreadyExist, i);
        // Exact, case-sensitive match; if two files share a code, the first one loaded wins.
        CrystalReportDefinition configuration = LoadedDefinitions.FirstOrDefault(x => x.Code.Equals(code));

        if (configuration != null)
        {
          if (dtConfigurations.GetValueAsInteger(DataTable.Configurations.Columns.ImportOption, i) == 0)
          {
            // Rows sharing a code resolve to the same definition object, so the entry is set rather
            // than added.
            newConfigurations[configuration] = assignNewCode;
          }
          else
          {
            updatableConfigurations[configuration] = assignNewCode;
          }
        }
      }

      // The folder is read only when there are updates; otherwise null is passed to the
      // controller.
      string folder = null;
      // Starting at true lets an import with no updates go ahead without a prompt. Declining the
      // prompt returns before anything is imported.
      bool overrideWithoutPromtIfConfigurationsExist = true;
      if (updatableConfigurations.Count > 0)
      {
        folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
        overrideWithoutPromtIfConfigurationsExist = Notification.Prompt(string.Format(Shared.LRF.Translation.AreYouSureYouWantToOverrideConfigurations, updatableConfigurations.Count));
      }

      if (!overrideWithoutPromtIfConfigurationsExist)
        return;

      ImportResult importResult = ReportDefinitionImportExportController.ImportAll(newConfigurations, updatableConfigurations, folder);

      // A cancelled import leaves the form open. Otherwise the result form opens only when codes
      // were remapped, and then this form closes.
      if (!importResult.Canceled)
      {
        if (importResult.NewCodeMappings.Count > 0)
        {
          ImportResultForm.OpenForm(importResult, FormType, ImportResultType.ReportDefinition);
        }
        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
        eventForm.Close();
      }
    }

    /// <summary>
    /// Writes "Y" or "N" into every row. The using block ends the freeze even if a write throws.
    /// </summary>
    private static void IncludeExcludeAll(B1Form eventForm, bool include)
    {
      using (eventForm.Freeze())
      {
        B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
        for (int i = 0; i < dtConfigurations.Rows.Count; i++)
        {
          dtConfigurations.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
        }
      }
    }

    /// <summary>
    /// A folder must be chosen first. Checked codes are matched against a fresh read of the stored
    /// definitions. Single throws unless exactly one definition has the code.
    /// </summary>
    private static void Export(B1Form eventForm)
    {
      string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

      if (string.IsNullOrEmpty(folder))
      {
        Notification.StatusbarError(SboTranslation.NoFolderSelected);
        return;
      }

      B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
      List<CrystalReportDefinition> definitions = ReportDefinitionImportExportController.GetConfigurations();
      List<CrystalReportDefinition> definitionsToExport = new List<CrystalReportDefinition>();
      for (int i = 0; i < dtConfigurations.Rows.Count; i++)
      {
        if(dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
          continue;

        string code = dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Code, i);
        // Rows without a code are never exported.
        if(string.IsNullOrEmpty(code))
          continue;

        definitionsToExport.Add(definitions.Single(x=> x.Code == code));
      }

      // The prompt shows the count. Declining keeps the form and the selection, and zero checked
      // rows only gives a warning.
      if (definitionsToExport.Count > 0)
      {
        if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, definitionsToExport.Count)))
        {
          ReportDefinitionImportExportController.ExportAll(folder, definitionsToExport);

          Notification.StatusbarSuccess(SboTranslation.ExportComplete);
          eventForm.Close();
        }
      }
      else
      {
        Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
      }
    }

    /// <summary>
    /// An empty result from the dialog changes nothing. A chosen folder is stored in the user data
    /// source behind the disabled edit text. On the export pane only the folder is recorded; on the
    /// import pane the grid is rebuilt from the folder's files.
    /// </summary>
    private static void Browse(B1Form eventForm)
    {
      string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
      if (!string.IsNullOrEmpty(folder))
      {
        eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

        if (eventForm.PaneLevel == Panelevel.Import)
        {
          using (eventForm.Freeze())
          {
            // Only XML files at the top level of the folder are found, and the controller's
            // predicate then filters them.
            string[] files = Directory.GetFiles(folder, "*.xml");
            B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
            // Both the grid and the shared list are cleared, so only codes from the newly chosen
            // folder can be imported.
            dtConfigurations.Rows.Clear();
            LoadedDefinitions.Clear();
            foreach (string file in files.Where(ReportDefinitionImportExportController.IsCrystalReportDefinitionXmlFile))
            {
              dtConfigurations.Rows.Add(1);
              // The row just added is the last one, so its index is Count - 1.
              int i = dtConfigurations.Rows.Count - 1;

              CrystalReportDefinition definition = ReportDefinitionImportExportController.GetReportDefinitionFromXmlData(file);
              LoadedDefinitions.Add(definition);

              dtConfigurations.SetValue(DataTable.Configurations.Columns.Include, i, "N");
              dtConfigurations.SetValue(DataTable.Configurations.Columns.Name, i, definition.Name);
              dtConfigurations.SetValue(DataTable.Configurations.Columns.Code, i, definition.Code);
              dtConfigurations.SetValue(DataTable.Configurations.Columns.ImportOption, i, ImportSetting.CreateNew);

              string remarks = string.Empty;
              string remarkValidationError = string.Empty;
              // Codes already in the database start unchecked, flagged and with an explanatory
              // remark; new codes start checked.
              if (CrystalReportDefinitionController.Exist(definition.Code))
              {
                dtConfigurations.SetValue(DataTable.Configurations.Columns.Include, i, "N");
                dtConfigurations.SetValue(DataTable.Configurations.Columns.AllreadyExist, i, "Y");
                remarks = string.Format(Translation.CrystalDefinitionWithThisCodeAlreadyExistsYouCanImportAnyway);
              }
              else
              {
                dtConfigurations.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                dtConfigurations.SetValue(DataTable.Configurations.Columns.AllreadyExist, i, "N");
              }
              // The remark goes into the Remarks column, which OpenForm shows in red.
              dtConfigurations.SetValue(DataTable.Configurations.Columns.Remarks, i, string.Format("{0} {1}", remarks, remarkValidationError));
            }
            // Columns are resized after every row is filled, so their widths fit the new content.
            eventForm.Grids[Grid.Configurations].AutoResizeColumns();
          }
        }
      }
    }

    /// <summary>
    /// Called with a pane number: 1 opens the import pane and 2 the export pane. Browse runs after
    /// the freeze has ended. On import, cancelling the folder dialog leaves the grid empty until
    /// Browse is pressed.
    /// </summary>
    public static void OpenForm(int panelevel)
    {
      B1Form eventForm = DesignForm();
      using (eventForm.Freeze())
      {
        eventForm.PaneLevel = panelevel;

        B1Grid grdConfigurations = eventForm.Grids[Grid.Configurations];

        grdConfigurations.CheckBoxColumns[DataTable.Configurations.Columns.Include].TitleObject.Caption = SboTranslation.Include;

        B1GridColumnEditText colEditCode = grdConfigurations.EditTextColumns[DataTable.Configurations.Columns.Code];
        colEditCode.Editable = false;
        colEditCode.TitleObject.Caption = SboTranslation.Code;
        colEditCode.TitleObject.Sortable = true;

        B1GridColumnEditText colEditText = grdConfigurations.EditTextColumns[DataTable.Configurations.Columns.Name];
        colEditText.Editable = false;
        colEditText.TitleObject.Caption = SboTranslation.Description;
        colEditText.TitleObject.Sortable = true;

        B1GridColumnEditText colEditRemarks = grdConfigurations.EditTextColumns[DataTable.Configurations.Columns.Remarks];
        colEditRemarks.Editable = false;
        colEditRemarks.TitleObject.Caption = SboTranslation.Remarks;
        colEditRemarks.TitleObject.Sortable = true;
        colEditRemarks.ForeColorEx = System.Drawing.Color.Red;

        B1GridColumnCheckBox colEditAssignNewCode = grdConfigurations.CheckBoxColumns[DataTable.Configurations.Columns.AllreadyExist];
        colEditAssignNewCode.TitleObject.Caption = Translation.AssignNewCode;
        // The column stays hidden. It only carries the already-exists flag from Browse to Import.
        colEditAssignNewCode.Visible = false;

        B1GridColumnComboBox colCmbImportOption = grdConfigurations.ComboBoxColumns[DataTable.Configurations.Columns.ImportOption];
        colCmbImportOption.TitleObject.Caption = Shared.LRF.Translation.ImportOption;
        colCmbImportOption.TitleObject.Sortable = true;
        // Valid values come from ImportSettingController, and the combo shows their descriptions
        // instead of the raw values.
        colCmbImportOption.SetValidValues(new ImportSettingController().GetImportOverrideOptionAsValidValues());
        colCmbImportOption.DisplayType = BoComboDisplayType.cdt_Description;
        colCmbImportOption.ExpandType = BoExpandType.et_ValueDescription;

        B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];

        // Export lists every stored definition, all checked. The import option and remarks columns
        // are hidden because only import uses them.
        if (panelevel == Panelevel.Export)
        {
          eventForm.Title = SboTranslation.Export;

          List<CrystalReportDefinition> definitions = ReportDefinitionImportExportController.GetConfigurations();

          // All rows are added at once, so row i holds definitions[i].
          dtConfigurations.Rows.Add(definitions.Count);
          for (int i = 0; i < definitions.Count; i++)
          {
            CrystalReportDefinition definition = definitions[i];
            dtConfigurations.SetValue(DataTable.Configurations.Columns.Code, i, definition.Code);
            dtConfigurations.SetValue(DataTable.Configurations.Columns.Name, i, definition.Name);
            dtConfigurations.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
          }

          colCmbImportOption.Visible = false;
          colEditCode.Visible = true;
          colEditRemarks.Visible = false;
        }
        else if (panelevel == Panelevel.Import)
        {
          eventForm.Title = SboTranslation.Import;
        }

        grdConfigurations.AutoResizeColumns();
      }

      Browse(eventForm);
    }

    /// <summary>
    /// Reuses the layout saved under FormType when one exists. It builds the form in code and saves
    /// it only when there is none, so layout changes here show only while no saved layout is found.
    /// </summary>
    private static B1Form DesignForm()
    {
      B1Form eventForm = B1Form.GetFromXml(FormType);
      if (eventForm == null)
      {
        eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 900, 500, false);

        //UserDatasources
        eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_LONG_TEXT, 254);

        //StaticTexts
        B1StaticText sConfigurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);
        // Both folder labels sit at the same spot on different panes, so each pane shows one. The
        // edit text placed to the right of the import label therefore lines up on both panes.
        B1StaticText sFolderToExportTo = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo);
        B1StaticText sFolderToImportFrom = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom);

        // Include and AllreadyExist hold one-character "Y"/"N" flags, and ImportOption holds a
        // one-character option value.
        B1DataTable dtConfigurations = eventForm.DataTables.Add(DataTable.Configurations.Uid);
        dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
        dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
        dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
        dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
        dtConfigurations.Columns.Add(DataTable.Configurations.Columns.AllreadyExist, BoFieldsType.ft_AlphaNumeric, 1);
        dtConfigurations.Columns.Add(DataTable.Configurations.Columns.ImportOption, BoFieldsType.ft_AlphaNumeric, 1);

        B1Grid grdConfigurations = eventForm.Grids.Add(Grid.Configurations, dtConfigurations, 750, 400);

        B1Button btnBrowse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);
        // Each OK button shows only on its own pane, so one form serves both directions.
        eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
        eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
        eventForm.Buttons.AddCancel();
        B1Button btnAll = eventForm.Buttons.Add(Button.All, SboTranslation.All);
        eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

        B1EditText edFolder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 710);
        // Disabled so the folder can only be set through Browse.
        edFolder.Enabled = false;

        sFolderToImportFrom.Move(5, 5);
        sFolderToExportTo.Move(5, 5);

        edFolder.PlaceRightTo(sFolderToImportFrom);
        btnBrowse.PlaceRightTo(edFolder, 1);

        sConfigurations.PlaceBelow(sFolderToImportFrom, 5);
        grdConfigurations.PlaceRightTo(sConfigurations);

        btnAll.PlaceLeftTo(Button.None);

        btnBrowse.LinkTo(edFolder);

        eventForm.AddSupportForHebrewLanguage();
        eventForm.SaveToXML();
      }
      return eventForm;
    }

    /// <summary>
    /// Runs the base help handling, then sets this form's help topic.
    /// </summary>
    public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
    {
      base.ShowHelp(eventForm, e);

      e.TopicId = "B1PrintReportDefinitions";
    }
  }
}
