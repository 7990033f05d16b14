/*
 * Finds and selects the next line of a matrix or grid whose visible search columns contain the
 * text typed in a search field, and builds that search field, its label and its button above the
 * matrix. DoLineSearch reads and lowercases the term, then hands it to the grid or matrix routine
 * according to the target item's type. Both routines start after the current selection, wrap to
 * the first line once, and stop before testing the selected line again. They skip lines whose
 * exclude-column value is listed and report progress and the outcome in the status bar.
 * DesignLineSearch is separate: it sizes and places the three items and applies them through an
 * XML generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Shared.LRF;
using Shared.Model;

namespace Shared.Control
{
  /// <summary>
  /// Holds no state; each call works only on the form and the parameters passed in.
  /// </summary>
  public class LineSearchController
  {
    /// <summary>
    /// The term comes from the edit text named by model.SearchField and is lowercased, so with the
    /// lowercased cell values the matching ignores case. Items that are neither a matrix nor a grid
    /// are passed over without any message.
    /// </summary>
    public void DoLineSearch(B1Form eventForm, LineSearchParameters model)
    {
      if (model == null)
        throw new ArgumentNullException("model");

      var searchTerm = eventForm.EditTexts[model.SearchField].ValueAsString.ToLowerInvariant();

      // An empty field ends with a status bar warning instead of a search.
      if (searchTerm != string.Empty)
      {
        var itemForSearchProcess = eventForm.Items[model.ItemUid];

        switch (itemForSearchProcess.Type)
        {
          case BoFormItemTypes.it_MATRIX:
            DoLineSearchOnMatrix(model, new B1Matrix(itemForSearchProcess.InnerItem, eventForm), searchTerm);
            break;
          case BoFormItemTypes.it_GRID:
            DoLineSearchOnGrid(model, new B1Grid(itemForSearchProcess.InnerItem, eventForm), searchTerm);
            break;
        }
      }
      else
      {
        Notification.StatusbarWarning(Translation.NothingWasEnteredInTheSearchField);
      }
    }

    /// <summary>
    /// Grid rows are zero-based. With rows 0..4 and row 2 selected, the rows visited are 3, 4, 0,
    /// 1, and the loop stops on reaching 2, so the selected row itself is never tested. With
    /// nothing selected it runs 0..4 once. The first matching row becomes the only selected row and
    /// the loop ends.
    /// </summary>
    private void DoLineSearchOnGrid(LineSearchParameters model, B1Grid grid, string searchTerm)
    {
      // Search in Grids
      var rowFound = false;

      var indexForStart = 0;

      // Only the first selected row matters; any further selected rows are ignored.
      var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();
      var selectedRowIndex = -1;

      if (selectedRow != null)
      {
        selectedRowIndex = selectedRow.GridRowIndex;

        // If already a row was selected, the search starts after the this row
        indexForStart = selectedRow.GridRowIndex + 1;
      }

      var rowCount = grid.Rows.Count;

      // Start looking from the beginning if the selected line is the last or no line is selected
      if (selectedRowIndex == rowCount - 1)
      {
        // With row 4 of 5 selected the start would be 5, past the end, so the scan restarts at 0
        // and the loop stops when it reaches 4.
        indexForStart = 0;
      }

      var dataTable = grid.DataTable;

      // Get the Fields Data type dict
      var dataTypeDict = new Dictionary<string, BoFieldsType>();

      var allColumns = dataTable.Columns;

      // Maps each DataTable column name to its field type so every cell below is read with the
      // matching typed getter; every search and exclude column must exist in the DataTable, or the
      // lookup throws KeyNotFoundException.
      for (var columnIndex = 0; columnIndex < allColumns.Count; columnIndex++)
      {
        var dataColumn = allColumns.Item(columnIndex);
        dataTypeDict.Add(dataColumn.Name, dataColumn.Type);
      }

      // Visibility is captured once before the loop; only search columns that are grid columns and
      // were visible at this point are tested.
      var originalColumnVisibilty = new Dictionary<string, LineSearchGridColumn>();
      for (var columnIndex = 0; columnIndex < grid.Columns.Count; columnIndex++)
      {
        var gridColumn = grid.Columns[columnIndex];

        originalColumnVisibilty.Add(gridColumn.UniqueID, new LineSearchGridColumn(gridColumn, gridColumn.Visible));
      }

      // Ends on a match, on running past the last row, or on arriving back at the selected row
      // after the wrap.
      while (!rowFound && indexForStart < rowCount && indexForStart != selectedRowIndex)
      {
        // Cell values are read at the DataTable index returned here, while the selection below
        // uses the grid row index.
        var dataTableRowIndex = grid.GetDataTableRowIndex(indexForStart);

        var toBeIgnored = false;

        // Progress is shown for every 100th row above 1000 rows, for every 10th row above 100
        // rows, and for every row otherwise.
        if (rowCount > 1000)
        {
          if (indexForStart % 100 == 0)
          {
            Notification.StatusbarWarning(Translation.SearchingLine + " " + indexForStart + "/" + rowCount);
          }
        }
        else if (rowCount > 100)
        {
          if (indexForStart % 10 == 0)
          {
            Notification.StatusbarWarning(Translation.SearchingLine + " " + indexForStart + "/" + rowCount);
          }
        }
        else
        {
          Notification.StatusbarWarning(Translation.SearchingLine + " " + indexForStart + "/" + rowCount);
        }

        // A row is skipped when its value in any exclude column is among that column's
        // Excludevalues; the value is lowercased and formatted like the search cells, so listed
        // values must be written in that same form.
        if (model.ExcludeColumns != null)
        {
          foreach (var currentExcludeColumn in model.ExcludeColumns)
          {
            string cellValue;
            var cellType = dataTypeDict[currentExcludeColumn.ColumnUid];

            // Dates use the short date pattern and the numeric types use the "N" format of the
            // current culture; in an en-US culture 1234.5 becomes "1,234.50".
            switch (cellType)
            {
              case BoFieldsType.ft_Date:
                cellValue = dataTable.GetValueAsDateTime(currentExcludeColumn.ColumnUid, dataTableRowIndex).ToShortDateString().ToLowerInvariant();
                break;
              case BoFieldsType.ft_Float:
              case BoFieldsType.ft_Quantity:
              case BoFieldsType.ft_Price:
              case BoFieldsType.ft_Rate:
              case BoFieldsType.ft_Measure:
              case BoFieldsType.ft_Sum:
              case BoFieldsType.ft_Percent:
                cellValue = dataTable.GetValueAsDouble(currentExcludeColumn.ColumnUid, dataTableRowIndex).ToString("N").ToLowerInvariant();
                break;
              default:
                cellValue = dataTable.GetValueAsString(currentExcludeColumn.ColumnUid, dataTableRowIndex).ToLowerInvariant();
                break;
            }

            if (currentExcludeColumn.Excludevalues.Contains(cellValue))
            {
              toBeIgnored = true;
              break;
            }
          }
        }

        if (!toBeIgnored)
        {
          foreach (var columnUniqueId in model.SearchColumns)
          {
            if (originalColumnVisibilty.ContainsKey(columnUniqueId) && originalColumnVisibilty[columnUniqueId].Visible)
            {
              string currentCellValue;

              // HACK: We have to take into account the type of the cell when converting the type
              var cellType = dataTypeDict[columnUniqueId];

              // Because of this formatting the term must match the displayed form: in an en-US
              // culture "1,234" finds 1234.5, but "1234" does not.
              switch (cellType)
              {
                case BoFieldsType.ft_Date:
                  currentCellValue = dataTable.GetValueAsDateTime(columnUniqueId, dataTableRowIndex).ToShortDateString().ToLowerInvariant();
                  break;
                case BoFieldsType.ft_Float:
                case BoFieldsType.ft_Quantity:
                case BoFieldsType.ft_Price:
                case BoFieldsType.ft_Rate:
                case BoFieldsType.ft_Measure:
                case BoFieldsType.ft_Sum:
                case BoFieldsType.ft_Percent:
                  currentCellValue = dataTable.GetValueAsDouble(columnUniqueId, dataTableRowIndex).ToString("N").ToLowerInvariant();
                  break;
                default:
                  currentCellValue = dataTable.GetValueAsString(columnUniqueId, dataTableRowIndex).ToLowerInvariant();
                  break;
              }

              // Ordinal substring test on two lowercased strings, so the term "ab" matches a cell
              // holding "CAB".
              if (currentCellValue.IndexOf(searchTerm, StringComparison.Ordinal) != -1)
              {
                // Further matching columns in the same row only select the same row again; the
                // while condition then ends the loop after this row.
                rowFound = true;
                grid.Rows.SelectedRows.Clear();

                grid.Rows.SelectedRows.Add(indexForStart);
              }
            }
          }
        }

        // if the search started while some row was selected, we start the search anew             
        if (selectedRowIndex != -1 && indexForStart == rowCount - 1 && indexForStart >= selectedRowIndex)
        {
          // The wrap happens once, from the last row back to 0, and only when a row was selected
          // and the scan has passed it.
          indexForStart = 0;
        }
        else
        {
          // This step also runs after a match, so the position reported below is one past the
          // zero-based index: a match at row 3 reports 4.
          indexForStart++;
        }
      }

      if (rowFound)
      {
        Notification.StatusbarSuccess(Translation.LineFoundOnPosition + ": " + indexForStart);
      }
      else
      {
        Notification.StatusbarWarning(String.Format(Translation.NoLineContainingFound, searchTerm));
      }
    }

    /// <summary>
    /// Matrix rows are one-based. With 5 rows and row 2 selected, the rows visited are 3, 4, 5, 1,
    /// and the loop stops at 2. With nothing selected, GetNextSelectedRow gives -1 and rows 1..5
    /// are tested once.
    /// </summary>
    private void DoLineSearchOnMatrix(LineSearchParameters model, B1Matrix matrix, string searchTerm)
    {
      // Search in Matrix
      var columnsToSearch = new List<B1Column>();

      var rowFound = false;

      // VisualRowCount counts numbers from 1...
      var indexForStart = 1;

      // The matching row is marked by focusing this column's cell on it, after all selections are
      // cleared.
      var matrixSpaceColumn = matrix.Columns[model.Hashcolumn];
      var selectedMatrixRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

      if (selectedMatrixRow != -1)
      {
        indexForStart = selectedMatrixRow + 1;
      }

      var visualRowCount = matrix.VisualRowCount;

      // Start looking from the first visual row, when
      //   1. The selected row is the last row and we reached the end of the matrix
      //   2. There is no selected row
      if (selectedMatrixRow == visualRowCount)
      {
        // With row 5 of 5 selected the start would be 6, beyond the end, so the scan restarts at
        // row 1 and stops on reaching 5.
        indexForStart = 1;
      }

      // Columns are looked up once; unlike the grid routine, visibility is checked afresh for each
      // row as it is read.
      columnsToSearch.AddRange(model.SearchColumns.Select(searchColumnUid => matrix.Columns[searchColumnUid]));

      while (!rowFound && indexForStart <= visualRowCount && indexForStart != selectedMatrixRow)
      {
        var toBeIgnored = false;

        if (visualRowCount > 1000)
        {
          if (indexForStart % 100 == 0)
          {
            Notification.StatusbarWarning(Translation.SearchingLine + " " + indexForStart + "/" + visualRowCount);
          }
        }
        else if (visualRowCount > 100)
        {
          if (indexForStart % 10 == 0)
          {
            Notification.StatusbarWarning(Translation.SearchingLine + " " + indexForStart + "/" + visualRowCount);
          }
        }
        else
        {
          Notification.StatusbarWarning(Translation.SearchingLine + " " + indexForStart + "/" + visualRowCount);
        }

        if (model.ExcludeColumns != null)
        {
          foreach (var currentExcludeColumn in model.ExcludeColumns)
          {
            // Excluded values are compared with the raw cell text, without lowercasing, so listed
            // values must match the cell's exact case.
            var hashColumn = matrix.Columns[currentExcludeColumn.ColumnUid];
            var hashValue = hashColumn.GetValueAsString(indexForStart);

            if (currentExcludeColumn.Excludevalues.Contains(hashValue))
            {
              toBeIgnored = true;
              break;
            }
          }
        }

        if (!toBeIgnored)
        {
          // Where is evaluated lazily, so focus is set once for each matching column, always on
          // the same row.
          foreach (var column in columnsToSearch
            .Where(column => column.Visible && column.GetValueAsString(indexForStart).ToLowerInvariant().IndexOf(searchTerm, StringComparison.Ordinal) != -1))
          {
            rowFound = true;
            matrix.ClearSelections();

            matrixSpaceColumn.Focus(indexForStart);
          }
        }

        // if the search started while some row was selected, we start the search anew             
        if (selectedMatrixRow != -1 && indexForStart == visualRowCount && indexForStart > selectedMatrixRow)
        {
          // After a match on row 5 while row 2 was selected, this resets the index to 1 rather
          // than 6, which the reported position below has to undo.
          indexForStart = 1;
        }
        else
        {
          indexForStart++;
        }
      }

      if (rowFound)
      {
        // Undoes the step taken after the match: index 4 gives row 3. When the match was on the
        // last row and the index wrapped to 1, this gives 0, so the last row number is shown
        // instead.
        indexForStart -= 1;
        var displayedIndexForStart = indexForStart;

        if (displayedIndexForStart == 0)
        {
          displayedIndexForStart = visualRowCount;
        }

        Notification.StatusbarSuccess(Translation.LineFoundOnPosition + ": " + displayedIndexForStart);
      }
      else
      {
        Notification.StatusbarWarning(String.Format(Translation.NoLineContainingFound, searchTerm));
      }
    }

    /// <summary>
    /// Designs the line search with the parameters given for a linesearch.
    /// </summary>
    /// <param name="eventForm">The event form.</param>
    /// <param name="fields">The fields.</param>
    /// <param name="verticalAdjustment">The adjustment.</param>
    /// <param name="horizontalAdjustment">The horizontal adjustment.</param>
    public void DesignLineSearch(B1Form eventForm, LineSearchFields fields, int verticalAdjustment = 0, int horizontalAdjustment = 0)
    {
      // Adjust width of fields to the FontSize of the Client
      var staticTextWidth = fields.StaticTextWidth;
      var staticTextHeight = 14; // The height is in these cases the standard height
      var editTextWidth = fields.EditTextWidth;
      var editTextHeight = 14;
      var buttonWidth = 50;
      var buttonHeight = 14; // The height is in these cases the standard height

      // Adjusting of width and height if the system runs in other fontsizes then 10
      var clientFontSize = ClientConfiguration.CurrentConfiguration.FontSize;
      if (10 != clientFontSize)
      {
        // Sizes are defined for font size 10 and scaled linearly: at font size 12 the factor is
        // 1.2, the button width of 50 becomes 60, and the height of 14 becomes 16.8, which
        // Convert.ToInt32 rounds to 17.
        var factor = Convert.ToDouble(clientFontSize) / Convert.ToDouble(10);

        staticTextWidth = Convert.ToInt32(factor * staticTextWidth);
        staticTextHeight = Convert.ToInt32(factor * staticTextHeight);

        editTextWidth = Convert.ToInt32(factor * editTextWidth);
        editTextHeight = Convert.ToInt32(factor * editTextHeight);

        buttonWidth = Convert.ToInt32(factor * buttonWidth);
        buttonHeight = Convert.ToInt32(factor * buttonHeight);
      }

      // The edit text is bound through DatabindAlias to this short-text user data source of size
      // 100, created with the id in fields.UserDataSourceId.
      var userDatasource = new XmlUserDatasource(fields.UserDataSourceId, BoDataType.dt_SHORT_TEXT, 100);

      // TabOrder 9999 puts the field at the end of the tab sequence, and AffectsFormMode false
      // keeps typing in it from changing the form mode.
      var editText = new XmlEditText(fields.EditTextId)
      {
        Description = Translation.SearchField,
        DataBindTable = string.Empty,
        DatabindAlias = fields.UserDataSourceId,
        Width = editTextWidth,
        Height = editTextHeight,
        TabOrder = 9999,
        AffectsFormMode = false,
        FromPane = fields.PaneLevel,
        ToPane = fields.PaneLevel
      };

      // LinkTo ties the label to the edit text.
      var staticText = new XmlStaticText(fields.StaticTextId, Translation.SearchLine)
      {
        Width = staticTextWidth,
        Height = staticTextHeight,
        LinkTo = fields.EditTextId,
        FromPane = fields.PaneLevel,
        ToPane = fields.PaneLevel
      };

      var button = new XmlButton(fields.ButtonId, SboTranslation.Search)
      {
        Width = buttonWidth,
        Height = buttonHeight,
        FromPane = fields.PaneLevel,
        ToPane = fields.PaneLevel
      };

      // Items are registered before they are positioned; placement below changes these same
      // objects, and Apply at the end writes them into the form.
      var generator = new XmlGuiGenerator();
      generator.AddUserDatasource(userDatasource);
      generator.AddItem(editText);
      generator.AddItem(staticText);
      generator.AddItem(button);

      // Left plus Width of this matrix gives the right edge that the button is aligned to.
      var matrix = eventForm.Matrixes[fields.MaxtrixGridUid];

      // Add labels, edits and button to form
      if (eventForm.IsSystem)
      {
        // On system forms running in Hebrew, the edit and the label go to the right of the button
        // and the label is right-justified. Otherwise the button ends at the matrix's right edge,
        // with the edit a gap of 2 and the label a gap of 0 to its left.
        if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
        {
          button.PlaceAbove(eventForm, fields.MaxtrixGridUid);
          button.Left = matrix.Left + matrix.Width - button.Width;

          editText.PlaceLeftTo(button, 2);

          staticText.PlaceLeftTo(editText, 0);
        }
        else
        {
          button.PlaceAbove(eventForm, fields.MaxtrixGridUid);

          editText.PlaceRightTo(button, 2);

          staticText.PlaceRightTo(editText, 0);
          staticText.RightJustified = true;
        }
      }
      else
      {
        // User forms always get the left-to-right layout, whatever the language.
        button.PlaceAbove(eventForm, fields.MaxtrixGridUid);
        button.Left = matrix.Left + matrix.Width - button.Width;

        editText.PlaceLeftTo(button, 2);

        staticText.PlaceLeftTo(editText, 0);
      }

      // Adjustments are given at the default font size and are scaled by this factor before being
      // added to the position of all three items.
      var factorFromFontSizeDefault = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

      if (verticalAdjustment != 0)
      {
        button.Top += Convert.ToInt32(verticalAdjustment * factorFromFontSizeDefault);
        editText.Top += Convert.ToInt32(verticalAdjustment * factorFromFontSizeDefault);
        staticText.Top += Convert.ToInt32(verticalAdjustment * factorFromFontSizeDefault);
      }

      if (horizontalAdjustment != 0)
      {
        // Whenever Hebrew is running the horizontal offset is subtracted, on user forms as well.
        if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
        {
          button.Left += Convert.ToInt32(horizontalAdjustment * factorFromFontSizeDefault);
          editText.Left += Convert.ToInt32(horizontalAdjustment * factorFromFontSizeDefault);
          staticText.Left += Convert.ToInt32(horizontalAdjustment * factorFromFontSizeDefault);
        }
        else
        {
          button.Left -= Convert.ToInt32(horizontalAdjustment * factorFromFontSizeDefault);
          editText.Left -= Convert.ToInt32(horizontalAdjustment * factorFromFontSizeDefault);
          staticText.Left -= Convert.ToInt32(horizontalAdjustment * factorFromFontSizeDefault);
        }
      }

      // Apply changes to forms
      generator.Apply(eventForm.UniqueID);
    }
  }

  /// <summary>
  /// Pairs a grid column with the visibility it had when a grid search began; the search reads only
  /// Visible.
  /// </summary>
  internal class LineSearchGridColumn
  {
    public B1GridColumn Column { get; }

    public bool Visible { get; }

    public LineSearchGridColumn(B1GridColumn column, bool visible)
    {
      Column = column;
      Visible = visible;
    }
  }
}
