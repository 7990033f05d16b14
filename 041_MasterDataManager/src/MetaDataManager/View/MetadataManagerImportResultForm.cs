/*
 * Lets the user pick a folder of exported metadata and imports it, then lists the outcome of each
 * item in a read-only grid. Import chooses the folder, checks that the four needed XML files are
 * present, loads UDF tables, fields, UDOs and keys, and passes them together to the controller's
 * Import. It then counts the usage and hands the per-item results to ShowResult. ShowResult fills
 * a data table on a form from DesignForm, then FormatUdtGrid captions the columns and locks them.
 * All these helpers are static, so the Import button and OpenForm run the same flow.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.MetaDataManager.Control;
using MasterDataManager.MetaDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace MasterDataManager.MetaDataManager.View
{
   /// <summary>
   /// Form for showing result of import/export of metadata
   /// </summary>
   public class MetadataManagerImportResultForm : ModuleFormAdapter
   {
      #region Inner types

      /// <summary>
      /// Item UIDs are kept as constants so the form design, the event check and the grid lookups
      /// all refer to the same items.
      /// </summary>
      private struct Button
      {
         public const string Import = "BOY_18_01";
      }

      private struct DataTable
      {
         public struct Result
         {
            public const string Uid = "BOY_18_02";
            public struct Columns
            {
               public const string Sucess = "BOY_18_02a";
               public const string Type = "BOY_18_02b";
               public const string Description = "BOY_18_02c";
               public const string ErrorMessage = "BOY_18_02d";
            }
         }
      }

      private struct Grid
      {
         public const string Result = "BOY_18_03";
      }

      #endregion

      #region Consts

      /// <summary>
      /// This one value identifies the form in item events and as the key of its stored XML design.
      /// </summary>
      public const string FormType = "BOY_81_MDMFIR";

      #endregion

      /// <summary>
      /// Initializes a new instance of the <see cref="MetadataManagerImportResultForm"/> class.
      /// </summary>
      /// <param name="addonData">The addon data.</param>
      public MetadataManagerImportResultForm(AddonData addonData)
         : base(addonData)
      {
         // Links this adapter to the same form type that DesignForm creates and saves the form
         // under.
         DefinedFormType = FormType;
      }

      /// <summary>
      /// Handles the B1Item event.
      /// </summary>
      /// <param name="pval">The event vals.</param>
      /// <param name="eventForm">The event form.</param>
      public override void EventItem(B1ItemEvent pval, B1Form eventForm)
      {
         base.EventItem(pval, eventForm);
         // The base handler runs first. Only a press of the Import button on a form of this type
         // starts another import.
         if (pval.FormTypeEx == FormType && pval.IsItemPressed(Button.Import))
         {
            Import();
         }
      }

      /// <summary>
      /// Opens the import/export form.
      /// </summary>
      public static void OpenForm()
      {
         // No form opens until an import succeeds. An empty folder choice or a failed file check
         // only writes a status-bar message.
         Import();
      }

      private static void Import()
      {
         string folder = Browse();
         if (string.IsNullOrEmpty(folder) == false)
         {
            // Check that files is in the folder
            if (MetadataImportExportController.ValidateImportFolder(folder))
            {
               try
               {
                  // All four sets are read from the folder before anything is imported. A load
                  // failure ends in the catch below before Import is called.
                  List<UdfTable> udfTables = MetadataImportExportController.LoadUdfTables(folder);
                  IEnumerable<UdfField> udtFields = MetadataImportExportController.LoadUdfFields(folder);
                  IEnumerable<Udo> udos = MetadataImportExportController.LoadUdos(folder);
                  IEnumerable<UdfKeys> udtKeys = MetadataImportExportController.ImportUdfKeys(folder);
                  List<MetadataImportResult> result = MetadataImportExportController.Import(udfTables, udtFields, udos, udtKeys);

                  // The usage counter rises only when Import returns without throwing.
                  FeedbackController.UsageOfMetadataImport++;

                  ShowResult(result);
               }
               catch (Exception ex)
               {
                  Notification.StatusbarError("Error when importing metadata: " + ex, new object[] { });
                  // The error goes to the status bar and is then rethrown, so the caller still
                  // gets the exception.
                  throw;
               }
            }
            else
            {
               Notification.StatusbarError("Could not find all the files needed to import metadata. Make sure that files UdfTables.xml, UdfFields.xml, Udos.xml and UdfKeys.xml exist in the folder", new object[] { });
            }
         }
         else
         {
            Notification.StatusbarError("Please select a folder to import from", new object[] { });
         }
      }

      private static string Browse()
      {
         string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
         // A null or empty dialog result comes back as string.Empty, so Import only has to test
         // for empty.
         return string.IsNullOrEmpty(folder) == false ? folder : string.Empty;
      }

      /// <summary>
      /// Shows the result.
      /// </summary>
      /// <param name="results">The results.</param>
      public static void ShowResult(ICollection<MetadataImportResult> results)
      {
         B1Form form = DesignForm();
         try
         {
            // Freezing stops redraws while rows are filled. The finally block unfreezes the form
            // even if filling or formatting throws.
            form.Freeze();
            form.AddEnviromentInformationToTitle();
            
            var dt = form.DataTables[DataTable.Result.Uid];
            // All rows are added up front, one per result, and then filled by index. For example,
            // three results give rows 0 to 2, and i reaches 3 after the loop.
            dt.Rows.Add(results.Count);
            var i = 0;
            foreach (var importResult in results)
            {
               // The success column gets true only for ImportResult.Ok. Every other outcome gets
               // false, and FormatUdtGrid shows this column as a checkbox.
               dt.SetValue(DataTable.Result.Columns.Sucess, i, importResult.ImportResult == ImportResult.Ok);
               dt.SetValue(DataTable.Result.Columns.Type, i, importResult.Type);
               dt.SetValue(DataTable.Result.Columns.Description, i, importResult.Description);
               dt.SetValue(DataTable.Result.Columns.ErrorMessage, i, importResult.ErrorMessage);
               i++;
            }

            FormatUdtGrid(form);
         }
         finally
         {
            form.UnFreeze();
         }
      }

      private static void FormatUdtGrid(B1Form form)
      {
         try
         {
            // This freeze is paired with its own unfreeze in the finally block, so it stays
            // balanced inside the freeze held by ShowResult.
            form.Freeze();

            B1Grid grid = form.Grids[Grid.Result];
            B1GridColumnCheckBox cbColSucess = grid.CheckBoxColumns[DataTable.Result.Columns.Sucess];
            cbColSucess.TitleObject.Caption = Translation.Sucess;
            // Every column is made non-editable, so the grid only shows results.
            cbColSucess.Editable = false;

            B1GridColumnEditText etColType = grid.EditTextColumns[DataTable.Result.Columns.Type];
            etColType.TitleObject.Caption = SboTranslation.Type;
            etColType.Editable = false;

            B1GridColumnEditText etColDesc = grid.EditTextColumns[DataTable.Result.Columns.Description];
            etColDesc.TitleObject.Caption = SboTranslation.Description;
            etColDesc.Editable = false;

            B1GridColumnEditText etColErrMsg = grid.EditTextColumns[DataTable.Result.Columns.ErrorMessage];
            etColErrMsg.TitleObject.Caption = Translation.ErrorMessage;
            etColErrMsg.Editable = false;

            grid.AutoResizeColumns();
         }
         finally
         {
            form.UnFreeze();
         }
      }

      private static B1Form DesignForm()
      {
         // A saved XML design is used when it exists. Only when none comes back is the form built
         // and then saved for later calls.
         B1Form form = B1Form.GetFromXml(FormType);

         if (form == null)
         {
            // Create new form
            form = new B1Form(Translation.MetadataManagerImport, FormType, BoFormBorderStyle.fbs_Fixed, 580, 600, true);

            B1DataTable dt = form.DataTables.Add(DataTable.Result.Uid);
            dt.Columns.Add(DataTable.Result.Columns.Sucess, BoFieldsType.ft_AlphaNumeric, 1);
            dt.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 50);
            dt.Columns.Add(DataTable.Result.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
            // The error message column uses ft_Text, while the other columns are alphanumeric with
            // lengths 1, 50 and 254.
            dt.Columns.Add(DataTable.Result.Columns.ErrorMessage, BoFieldsType.ft_Text, 254);

            var genericGrid = form.Grids.Add(Grid.Result, dt, 540, 530, BoMatrixSelect.ms_NotSupported);
            genericGrid.Move(5, 5);

            form.AddSupportForHebrewLanguage();
            // The form is saved only after its data table, grid and language support are added, so
            // a reloaded design has all of them.
            form.SaveToXML();
         }

         return form;
      }

      #region Overrides

      /// <summary>
      /// Opens help in the context of this form.
      /// </summary>
      /// <param name="eventForm">The event form.</param>
      /// <param name="e">The <see cref="SBO.QuariFen.Model.HelpEventArgs"/> instance containing the event data.</param>
      public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
      {
         base.ShowHelp(eventForm, e);
         // The topic is set after the base call, so this form's help topic is the value left in
         // the event arguments.
         e.TopicId = "MetadataManagerImport";
      }

      #endregion
   }
}
