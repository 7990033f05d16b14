/*
 * Runs the budget setup screen, a matrix bound to @BOY_90_BUD in which rows are added, edited and
 * removed. All changes are saved together when button 1 is pressed in update mode. RemoveLine does
 * not delete records itself; it queues their codes in the BOY_03 data table, and Update reads that
 * table when saving. Update checks every row, then removes, updates and adds budgets through
 * BudgetController inside one transaction and reloads the matrix. While the user edits, the item
 * handler blocks changes to the type and usage columns of rows that already have a code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.LRF;
using B1Budget.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1Budget.Control;

namespace B1Budget.View
{
 public class BudgetSetupForm : ModuleFormAdapter
 {
  public const string FormType = "BOY_90_BSF";

  public BudgetSetupForm(AddonData addonData)
   : base(addonData)
  {
   DefinedFormType = FormType;
  }

  public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
  {
   base.EventItem(pVal, eventForm);

   // This runs before the form-type filter and is given FormType and the matrix and Hash column
   // ids.
   pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Data.Uid,
    Matrix.Data.Columns.Hash);

   if (pVal.FormTypeEx != FormType)
    return;

   if (pVal.IsItemPressed(Buttons.Add))
   {
    AddLine(pVal, eventForm);
    return;
   }
   if (pVal.IsItemPressed(Buttons.Remove))
   {
    RemoveLine(pVal, eventForm);
    return;
   }
   // Button 1 is handled only in update mode, so Update runs just when the form holds unsaved
   // edits.
   if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
   {
    Update(eventForm, pVal);
    return;
   }

   // Both got-focus after the action and click before the action are checked, so a locked cell is
   // caught whether it is reached by keyboard or by mouse.
   if ((pVal.EventType == BoEventTypes.et_GOT_FOCUS && !pVal.BeforeAction) ||
    (pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction))
   {
    // Row 0 is skipped, so only data rows are checked.
    if (pVal.Row != 0 && pVal.ItemUID == Matrix.Data.Uid)
    {
     if (pVal.ColUID == Matrix.Data.Columns.UseProject || 
       pVal.ColUID == Matrix.Data.Columns.UseProfitCenter || 
       pVal.ColUID == Matrix.Data.Columns.UseSalesEmployee ||
       pVal.ColUID == Matrix.Data.Columns.BudgetType)
     {
      var matrix = eventForm.Matrixes[Matrix.Data.Uid];
      // This copies the row into the data source so that GetValueAsString reads that row's Code.
      matrix.GetLineData(pVal.Row);
      var dataSource = eventForm.DBDatasources["@BOY_90_BUD"];
      if (!String.IsNullOrEmpty(dataSource.GetValueAsString("Code")))
      {
       pVal.BubbleEvent = false;
       Notification.StatusbarError(Translation.CannotBeChangedOnExistingBudget);
       // Moving focus to the editable Remarks cell of the same row takes the cursor off the locked
       // cell.
       matrix.Columns[Matrix.Data.Columns.Remarks].Focus(pVal.Row);
      }
     }
    }
   }
  }

  static void Update(B1Form eventForm, B1ItemEvent pVal)
  {
   var matrix = eventForm.Matrixes[Matrix.Data.Uid];
   var dataSource = eventForm.DBDatasources["@BOY_90_BUD"];
   // Flushing first makes the checks below see the user's latest edits rather than the last loaded
   // values.
   matrix.FlushToDataSource();

   List<string> names = new List<string>();
   bool canContinue = true;
   for (int index = 0; index < dataSource.Size; index++)
   {
    int year = dataSource.GetValueAsInteger("U_BOY_YEAR", index);

    // Only rows with a year are checked, and every problem gets its own status bar error before
    // the save stops.
    if (year != 0)
    {
     // Names are compared after ToLowerInvariant, so "Sales" and "sales" count as the same name.
     string name = dataSource.GetValueAsString("Name", index).ToLowerInvariant();
     if (!String.IsNullOrEmpty(name))
     {
      if (names.Contains(name))
      {
       Notification.StatusbarError(Translation.SameNameUsedMultipleTimes);
       canContinue = false;
      }
      names.Add(name);
     }
     else
     {
      Notification.StatusbarError(Translation.NoNameEntered);
      canContinue = false;
     }

     // A stored type of 0 means no budget type was chosen.
     if (dataSource.GetValueAsInteger("U_BOY_DATA_TYPE", index) == 0)
     {
      Notification.StatusbarError(Translation.NoBudgetTypeSelected);
      canContinue = false;
     }
    }
   }
   if (!canContinue)
   {
    pVal.BubbleEvent = false;
    return;
   }

   var lstNew = new List<Budget>();
   var lstUpdate = new List<Budget>();
   var lstDelete = new List<string>();
   var dataTable = eventForm.DataTables["BOY_03"];

   for (int cnt = 0; cnt < dataSource.Size; ++cnt)
   {
    string code = dataSource.GetValueAsString("Code", cnt);
    string name = dataSource.GetValueAsString("Name", cnt);
    int year = dataSource.GetValueAsInteger("U_BOY_YEAR", cnt);
    int startMonth = dataSource.GetValueAsInteger("U_BOY_MONTH", cnt);
    string comments = dataSource.GetValueAsString("U_BOY_COMMENTS", cnt);
    BudgetType budgetType = (BudgetType) dataSource.GetValueAsInteger("U_BOY_DATA_TYPE", cnt);
    bool useSalesEmployee = dataSource.GetValueAsString("U_BOY_USE_SEMP", cnt) == "Y";
    bool useProject = dataSource.GetValueAsString("U_BOY_USE_PROJ", cnt) == "Y";
    bool useProfitCenter = dataSource.GetValueAsString("U_BOY_USE_PC", cnt) == "Y";

    Budget budget = new Budget(code, name, year, startMonth, comments, budgetType, useSalesEmployee, useProject, useProfitCenter);
    // A row with a code already exists and is updated; a row with only a name is new; a row with
    // neither is dropped.
    if (!String.IsNullOrEmpty(code))
    {
     lstUpdate.Add(budget);
    }
    else if(!String.IsNullOrEmpty(name))
    {
     lstNew.Add(budget);
    }
   }

   for (int cnt = 0; cnt < dataTable.Rows.Count; ++cnt)
   {
    string code = dataTable.GetValueAsString("BOY_04", cnt);
    if (!String.IsNullOrEmpty(code))
    {
     lstDelete.Add(code);
    }
   }

   // Deletes run first, then updates, then adds, all in one transaction. If any step throws,
   // everything rolls back, the event is cancelled and the exception is raised again.
   Transactions.Start();
   try
   {
    BudgetController.RemoveBudgets(lstDelete);
    BudgetController.UpdateBudgets(lstUpdate);
    BudgetController.AddBudgets(lstNew);

    // The queue is cleared before the commit so that the queued codes are not deleted a second
    // time on the next save.
    dataTable.Rows.Clear();

    Transactions.EndAndCommit();
    // Querying again after the commit loads the codes of the newly added rows into the matrix.
    dataSource.Query();
    matrix.LoadFromDataSource();
   }
   catch (Exception)
   {
    Transactions.EndAndRollback();
    pVal.BubbleEvent = false;
    throw;
   }
  }

  /// <summary>
  /// Every selected row's code is captured, and it must be read before the row is removed.
  /// A row that was never saved gives an empty code, which Update ignores.
  /// </summary>
  static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
  {
   var matrix = eventForm.Matrixes[Matrix.Data.Uid];
   var dataSource = eventForm.DBDatasources["@BOY_90_BUD"];

   if (Notification.Prompt(Translation.AreYouSureYouWishToDeleteThisBudget))
   {
    var codes = new List<string>();
    // Starting from 0 returns the first selected row, and the loop ends when -1 comes back.
    int row = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
    while (row != -1)
    {
     matrix.GetLineData(row);
     codes.Add(dataSource.GetValueAsString("Code"));
     row = matrix.GetNextSelectedRow(row, BoOrderType.ot_RowOrder);
    } 

    var removed = matrix.Data.RemoveSelected(pVal, dataSource, true, Translation.NoEntrySelected);
    // The code list stays empty when no row is selected, so nothing is queued.
    if (removed)
    {
     var dataTable = eventForm.DataTables["BOY_03"];
     foreach (string code in codes)
     {
      // Each code goes into a new last row of BOY_03, which Update reads as the delete list.
      dataTable.Rows.Add();
      dataTable.SetValue("BOY_04", dataTable.Rows.Count - 1, code);
     }
    }
   }
  }

  private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
  {
   var matrix = eventForm.Matrixes[Matrix.Data.Uid];
   var dataSource = eventForm.DBDatasources["@BOY_90_BUD"];
   matrix.Data.Add(pVal, dataSource, true, Matrix.Data.Columns.Name);
   // After the add, the new row is the last one; it is read into the data source, given today's
   // year and written back.
   matrix.GetLineData(matrix.RowCount);
   matrix.Columns[Matrix.Data.Columns.Year].SetDatasourceValue(DateTime.Today.Year);
   matrix.SetLineData(matrix.RowCount);
  }

  public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
  {
   base.EventMenu(pVal, eventForm);

   string menuUid = pVal.MenuUID;

   // The form opens on the before-action pass of the budget setup menu.
   if (menuUid == "BOY_90_BUDGET_SETUP" && pVal.BeforeAction)
   {
    OpenForm();
   }
  }



  private static void OpenForm()
  {
   B1Form eventForm = DesignForm();
   // Freezing the form holds back redraws while the data and the combo box values load.
   using (eventForm.Freeze())
   {
    eventForm.DBDatasources["@BOY_90_BUD"].Query();

    B1Matrix matrix = eventForm.Matrixes[Matrix.Data.Uid];
    matrix.LoadFromDataSource();

    var year = matrix.Columns[Matrix.Data.Columns.Year];
    // The year and type combo boxes show both value and description.
    year.ExpandType = BoExpandType.et_ValueDescription;
    year.SetValidValues(YearAndMonthController.GetYearsAsValidValues(10, 20));
    matrix.Columns[Matrix.Data.Columns.StartMonth].SetValidValues(YearAndMonthController.GetMonthsAsValidValues());
    var type = matrix.Columns[Matrix.Data.Columns.BudgetType];
    type.ExpandType = BoExpandType.et_ValueDescription;
    type.SetValidValues(BudgetEntryTypeController.GetAllBudgetEntryTypes());
   }
  }

  static B1Form DesignForm()
  {
   // A layout saved earlier is reused; the form is built and saved to XML only when none is found.
   B1Form eventForm = B1Form.GetFromXml(FormType);
   if (eventForm == null)
   {
    eventForm = new B1Form(Translation.BudgetSetup, FormType, BoFormBorderStyle.fbs_Fixed, 860, 490, true);
    eventForm.DBDatasources.Add("@BOY_90_BUD");

    // This hidden table holds the codes of removed rows until Update saves, with codes of up to 50
    // characters.
    B1DataTable dataTable = eventForm.DataTables.Add("BOY_03");
    
    var dataColumn = dataTable.Columns;
    dataColumn.Add("BOY_04", BoFieldsType.ft_AlphaNumeric, 50);

    B1Button add = eventForm.Buttons.Add(Buttons.Add, "&"+SboTranslation.Add);
    B1Button remove = eventForm.Buttons.Add(Buttons.Remove, "&"+SboTranslation.Remove);

    B1Matrix matrix = eventForm.Matrixes.Add(Matrix.Data.Uid, 750, 400, BoMatrixSelect.ms_Auto);
    matrix.Columns.AddEditText(Matrix.Data.Columns.Hash, String.Empty, 25, false, true);
    matrix.Columns.AddEditText(Matrix.Data.Columns.Name, SboTranslation.Name, 100, true, true, "@BOY_90_BUD", "Name");
    matrix.Columns.AddComboBox(Matrix.Data.Columns.Year, SboTranslation.Year, 50, true, true, "@BOY_90_BUD", "U_BOY_YEAR");
    matrix.Columns.AddComboBox(Matrix.Data.Columns.StartMonth, Translation.StartMonth, 60, true, true, "@BOY_90_BUD", "U_BOY_MONTH");
    matrix.Columns.AddComboBox(Matrix.Data.Columns.BudgetType, Translation.BudgetType, 170, true, true, "@BOY_90_BUD", "U_BOY_DATA_TYPE");
    matrix.Columns.AddCheckBox(Matrix.Data.Columns.UseSalesEmployee, Translation.UseSalesEmployee, 100, true, true, "@BOY_90_BUD", "U_BOY_USE_SEMP");
    matrix.Columns.AddCheckBox(Matrix.Data.Columns.UseProject, Translation.UseProject, 60, true, true, "@BOY_90_BUD", "U_BOY_USE_PROJ");
    matrix.Columns.AddCheckBox(Matrix.Data.Columns.UseProfitCenter, Translation.UseProfitCenter, 90, true, true, "@BOY_90_BUD", "U_BOY_USE_PC");
    matrix.Columns.AddEditText(Matrix.Data.Columns.Remarks, SboTranslation.Remarks, 75, true, true, "@BOY_90_BUD", "U_BOY_COMMENTS");
    // The Code column is bound to the data source so the item handler and Update can read each
    // row's Code.
    matrix.Columns.AddEditText(Matrix.Data.Columns.Code, String.Empty, 100, false, false, "@BOY_90_BUD", "Code");
    
    matrix.Move(5, 5);
    matrix.PlaceRelatedButtons(add, remove);

    eventForm.AddSupportForHebrewLanguage();

    eventForm.SaveToXML();
   }

   return eventForm;
  }

  /// <summary>
  /// These constants hold the button UIDs that EventItem checks.
  /// </summary>
  struct Buttons
  {
   public const string Add = "BOY_01";
   public const string Remove = "BOY_02";
  }

  struct DataTable
  {
   public struct BudgetsToRemove
   {
    public const string Uid = "BOY_03";
    public struct Columns
    {
     public const string Code = "BOY_04";
    }
   }
  }
  /// <summary>
  /// These constants hold the matrix and column UIDs used when building and handling the form.
  /// </summary>
  struct Matrix
  {
   public struct Data
   {
    public const string Uid = "BOY_90";
    public struct Columns
    {
     public const string Hash = "BOY_90e";
     public const string Code = "BOY_90a";
     public const string Name = "BOY_90b";
     public const string Year = "BOY_90c";
     public const string StartMonth = "BOY_90f";
     public const string BudgetType = "BOY_90g";
     public const string UseSalesEmployee = "BOY_90h";
     public const string UseProject = "BOY_90i";
     public const string UseProfitCenter = "BOY_90j";
     public const string Remarks = "BOY_90d";
    }
   }
  }

  public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
  {
   base.ShowHelp(eventForm, e);
   // The help topic is set after the base call, so this topic is the one used.
   e.TopicId = "BudgetSetup";
  }
 }
}
