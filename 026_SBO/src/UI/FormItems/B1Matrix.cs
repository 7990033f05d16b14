using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.Enviroment;
using SBO.UI.FormItemCollections;
using SBO.UI.Events;
using DateTime = System.DateTime;
using Exception = System.Exception;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// this class provides a helper class that helps work with Matrix items in the system
    /// </summary>
    public class B1Matrix : B1Item
    {
        private readonly MatrixColumnCollection _columnCollection;

        private readonly B1MatrixData _data;

        /// <summary>
        /// inner cached specific object
        /// </summary>
        private SAPbouiCOM.Matrix _cachedInnerSpecific;

        /// <summary>
        /// inner commonSetting property
        /// </summary>
        private CommonSetting _commonSetting;

        /// <summary>
        /// initializing an instance of the B1Matrix class
        /// </summary>
        /// <param name="innerItem">the sbo item object</param>
        /// <param name="innerB1Form">the form hosting the matrix</param>
        public B1Matrix(SAPbouiCOM.Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
            _columnCollection = new MatrixColumnCollection(this);
            _data = new B1MatrixData(this, innerB1Form);
        }

        /// <summary>
        /// this method get the inner matrix commonsetting
        /// </summary>
        private CommonSetting GetInnerMatrixCommonSetting
        {
            get
            {
                // The CommonSetting object is fetched once and kept for this wrapper's lifetime.
                return _commonSetting ?? (_commonSetting = InnerMatrix.CommonSetting);
            }
        }

        #region Wrapping Methods

        /// <summary>
        /// returns the cell specific wrapped object to the probably changed Cell CellSpecific object
        /// </summary>
        /// <param name="columnIndex">the index of the column</param>
        /// <param name="rowIndex">the index of the row</param>
        /// <returns>the Cell CellSpecific object</returns>
        public object GetCellSpecific(int columnIndex, int rowIndex)
        {
            return InnerMatrix.GetCellSpecific(columnIndex, rowIndex);
        }

        /// <summary>
        /// returns the cell specific wrapped object to the probably changed Cell CellSpecific object
        /// </summary>
        /// <param name="columnUid">the uniqueId of the column</param>
        /// <param name="rowIndex">the index of the row</param>
        /// <returns>the Cell CellSpecific object</returns>
        public object GetCellSpecific(string columnUid, int rowIndex)
        {
            return InnerMatrix.GetCellSpecific(columnUid, rowIndex);
        }

        /// <summary>
        /// clears all of the data associated with a specific row
        /// </summary>
        /// <param name="rowIndex">the index of the row to clear</param>
        public void ClearRowData(int rowIndex)
        {
            InnerMatrix.ClearRowData(rowIndex);
        }

        #endregion

        #region Properties

        /// <summary>
        /// returns a reference to the collection of columns that the matrix contains
        /// </summary>
        public MatrixColumnCollection Columns
        {
            get { return _columnCollection; }
        }

        /// <summary>
        /// returns a reference to the Data object associated with this matrix, this object is a utility 
        /// that enables adding and row removal
        /// </summary>
        public B1MatrixData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// returns the inner matrix specific that resides within the item object
        /// </summary>
        public SAPbouiCOM.Matrix InnerMatrix
        {
            // The COM specific object is cast once and then reused.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.Matrix)InnerItem.Specific); }
        }

        /// <summary>
        /// returns the selectionMode of the matrix
        /// </summary>
        public BoMatrixSelect SelectionMode
        {
            get { return InnerMatrix.SelectionMode; }
            set { InnerMatrix.SelectionMode = value; }
        }

        /// <summary>
        /// Gets or sets the layout.
        /// </summary>
        /// <value>The layout.</value>
        public BoMatrixLayoutType Layout
        {
            get { return InnerMatrix.Layout; }
            set { InnerMatrix.Layout = value; }
        }

        /// <summary>
        /// returns the number of rows the matrix contains
        /// </summary>
        public int RowCount
        {
            get { return InnerMatrix.RowCount; }
        }

        /// <summary>
        /// returns the matrix rows object responsible for handling row objects
        /// </summary>
        public B1MatrixRows Rows
        {
            // A new rows wrapper is built on every access.
            get { return new B1MatrixRows(this); }
        }

        /// <summary>
        /// returns the number of visual rows the matrix has
        /// </summary>
        public int VisualRowCount
        {
            get { return InnerMatrix.VisualRowCount; }
        }

        #endregion

        #region Underlying Method Wrapping

        /// <summary>
        /// adds a row to the matrix
        /// </summary>
        public void AddRow()
        {
            InnerMatrix.AddRow();
        }

        /// <summary>
        /// adds the specified number of rows
        /// </summary>
        /// <param name="rowsToAdd">the amount of rows to add</param>
        public void AddRow(int rowsToAdd)
        {
            InnerMatrix.AddRow(rowsToAdd);
        }

        /// <summary>
        /// adds the specified number of rows at the specified position
        /// </summary>
        /// <param name="rowsToAdd">the number of rows to add</param>
        /// <param name="position">the position to add them at</param>
        public void AddRow(int rowsToAdd, int position)
        {
            InnerMatrix.AddRow(rowsToAdd, position);
        }

        /// <summary>
        /// sets the width of a column in a matrix
        /// </summary>
        public void AutoResizeColumns()
        {
            InnerMatrix.AutoResizeColumns();
        }

        /// <summary>
        /// clears all data from the matrix
        /// </summary>
        public void Clear()
        {
            InnerMatrix.Clear();
        }

        /// <summary>
        /// clears all of the column selections that are currently selected
        /// </summary>
        public void ClearSelections()
        {
            InnerMatrix.ClearSelections();
        }

        /// <summary>
        /// deletes the row at the specified index
        /// </summary>
        /// <param name="rowIndex">the index of the row to delete</param>
        public void DeleteRow(int rowIndex)
        {
            InnerMatrix.DeleteRow(rowIndex);
        }

        /// <summary>
        /// copies the contents of the matrix into the associated datasource
        /// </summary>
        public void FlushToDataSource()
        {
            InnerMatrix.FlushToDataSource();
        }

        /// <summary>
        /// copies the contents of the associated row in the datasource into the matrix
        /// </summary>
        /// <param name="rowIndex">the index of the row to copy to the matrix</param>
        public void GetLineData(int rowIndex)
        {
            InnerMatrix.GetLineData(rowIndex);
        }

        /// <summary>
        /// returns the index of the next selected row, based on the given first row and the order type to search in
        /// </summary>
        /// <param name="firstRow">the row to search from</param>
        /// <param name="orderType">the order type to iterate through rows to obtain selected indexes</param>
        /// <returns>the index of the next selected row</returns>
        public int GetNextSelectedRow(int firstRow, BoOrderType orderType)
        {
            return InnerMatrix.GetNextSelectedRow(firstRow, orderType);
        }

        /// <summary>
        /// returns the index of the next selected row, based on the given order type
        /// </summary>
        /// <param name="orderType">the order type to iterate through rows to obtain selected indexes</param>
        /// <returns>the index of the next selected row</returns>
        public int GetNextSelectedRow(BoOrderType orderType)
        {
            // Starting at 0 returns the first selected row. -1 means none is selected.
            return InnerMatrix.GetNextSelectedRow(0, orderType);
        }

        /// <summary>
        /// returns the index of the next selected row, based on the ordertype SelectionOrder
        /// </summary>
        /// <returns>the index of the next selected row</returns>
        public int GetNextSelectedRow()
        {
            return InnerMatrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);
        }

        /// <summary>
        /// returns a value indicating whether or not the row at the specified index is selected
        /// </summary>
        /// <param name="rowIndex">the index of the row to check</param>
        /// <returns>a value indicating whether the row at the specified index is selected</returns>
        public bool IsRowSelected(int rowIndex)
        {
            return InnerMatrix.IsRowSelected(rowIndex);
        }

        /// <summary>
        /// copies all of the contents of the associated datasource to the matrix
        /// </summary>
        public void LoadFromDataSource()
        {
            InnerMatrix.LoadFromDataSource();
        }

        /// <summary>
        /// selects the row at given index
        /// </summary>
        /// <param name="rowIndex">the index of the row to select</param>
        /// <param name="mulitiSelect">a value indicating whether the row should be multiselected</param>
        /// <returns>a value indicating whether the row was successfully selected</returns>
        public bool SelectRow(int rowIndex, bool mulitiSelect)
        {
            // Row 0 is refused and reported as false. Matrix rows are numbered from 1.
            if (rowIndex == 0)
            {
                return false;
            }
            // Other indices are passed through unchecked, so this returns true even for rows that
            // do not exist.
            InnerMatrix.SelectRow(rowIndex, true, mulitiSelect);
            return true;
        }

        /// <summary>
        /// unselectes the row at given index
        /// </summary>
        /// <param name="rowIndex">the index of the row to unselect</param>
        /// <param name="mulitiSelect">a value indicating whether the row should be multiselected</param>
        public void UnSelectRow(int rowIndex, bool mulitiSelect)
        {
            InnerMatrix.SelectRow(rowIndex, false, mulitiSelect);
        }

        /// <summary>
        /// copies the contents of the matrix to the associated row in the associated datasource
        /// </summary>
        /// <param name="rowIndex">the index of the row to copy the matrix contents to</param>
        public void SetLineData(int rowIndex)
        {
            InnerMatrix.SetLineData(rowIndex);
        }

        #endregion

        #region Additional Utility Methods

        /// <summary>
        /// positions the related buttons in sequence, first one being right of the matrix and going down every time
        /// </summary>
        /// <param name="buttons">the buttons to move</param>
        public void PlaceRelatedButtons(params B1Button[] buttons)
        {
            var firstButton = true;
            for (var i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                if (firstButton)
                {
                    // The first button sits to the right of the matrix, offset 20 down. Each next
                    // button is placed under the one before it.
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    firstButton = false;
                }

                else
                {
                    button.PlaceBelow(buttons[i - 1]);
                }
            }
        }

        /// <summary>
        /// positions the related buttons in sequence, first one being right of the matrix and going down every time
        /// </summary>
        /// <param name="buttonUids">the buttons to move</param>
        public void PlaceRelatedButtons(params string[] buttonUids)
        {
            var firstButton = true;
            for (var i = 0; i < buttonUids.Length; i++)
            {
                var buttonUid = buttonUids[i];
                var button = InnerForm.Items[buttonUid];
                if (firstButton)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    firstButton = false;
                }

                else
                {
                    button.PlaceBelow(buttonUids[i - 1]);
                }
            }
        }

        /// <summary>
        /// positions the related buttons in sequence, first one being right of the matrix and going down every time
        /// </summary>
        /// <param name="buttons">the buttons to move</param>
        public void PlaceRelatedButtons(int spacing, params B1Button[] buttons)
        {
            var firstButton = true;
            for (var i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                if (firstButton)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    firstButton = false;
                }

                else
                {
                    button.PlaceBelow(buttons[i - 1], spacing);
                }
            }
        }

        /// <summary>
        /// positions the related buttons in sequence, first one being right of the matrix and going down every time
        /// </summary>
        /// <param name="buttonUids">the buttons to move</param>
        public void PlaceRelatedButtons(int spacing, params string[] buttonUids)
        {
            var firstButton = true;
            for (var i = 0; i < buttonUids.Length; i++)
            {
                var buttonUid = buttonUids[i];
                var button = InnerForm.Items[buttonUid];
                if (firstButton)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    firstButton = false;
                }

                else
                {
                    button.PlaceBelow(buttonUids[i - 1], spacing);
                }
            }
        }

        /// <summary>
        /// places a title label above the matrix, using a certain offset
        /// </summary>
        /// <param name="titleItem">the title to place above the matrix</param>
        public void PlaceTitleAbove(B1Item titleItem)
        {
            titleItem.Left = InnerItem.Left;
            // The title goes 15 units above the matrix's top edge.
            titleItem.Top = InnerItem.Top - 15;
        }

        /// <summary>
        /// returns the calculated column sum as a double
        /// </summary>
        /// <param name="columnUid">the uid of the column of which the sum will be calculated</param>
        /// <returns>the sum result</returns>
        public double GetColumnSumAsDouble(string columnUid)
        {
            return Columns[columnUid].GetSumAsDouble();
        }

        /// <summary>
        /// returns the calculated column sum as a decimal
        /// </summary>
        /// <param name="columnUid">the uid of the column of which the sum will be calculated</param>
        /// <returns>the sum result</returns>
        public decimal GetColumnSumAsDecimal(string columnUid)
        {
            return Columns[columnUid].GetSumAsDecimal();
        }

        /// <summary>
        /// returns the calculated column sum as an int
        /// </summary>
        /// <param name="columnUid">the uid of the column of which the sum will be calculated</param>
        /// <returns>the sum result</returns>
        public int GetColumnSumAsInteger(string columnUid)
        {
            return Columns[columnUid].GetSumAsInteger();
        }

        #endregion

        #region MethodWrapping For Grid emulation

        /// <summary>
        /// Gets the schema.
        /// </summary>
        public string GetSchema()
        {
            return InnerMatrix.GetSchema();
        }

        /// <summary>
        /// Gets the cell focus.
        /// </summary>
        public B1ColumnCellPosition GetCellFocus()
        {
            var cellPosn = InnerMatrix.GetCellFocus();
            return cellPosn == null ? null : new B1ColumnCellPosition(cellPosn, this);
        }


        /// <summary>
        /// Sets the cell focus.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        public void SetCellFocus(int rowIndex, string columnUid)
        {
            // If the uid is not among the matrix columns, focus is silently left unchanged. The
            // same applies to the other cell setters.
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
            {
                InnerMatrix.SetCellFocus(rowIndex, columnIndex.Value);
            }
        }

        /// <summary>
        /// Loads from data source ex.
        /// </summary>
        /// <param name="rebuildMatrix">if set to <c>true</c> [rebuild matrix].</param>
        public void LoadFromDataSourceEx(bool rebuildMatrix = false)
        {
            // The Ex load is only used where the running client supports it. Otherwise the plain
            // load runs and rebuildMatrix is ignored.
            if (SboVersion.IsMatrixLoadFromDataSourceExSupported())
            {
                InnerMatrix.LoadFromDataSourceEx(rebuildMatrix);
            }
            else
            {
                LoadFromDataSource();
            }
        }

        /// <summary>
        /// Serializes as XML.
        /// </summary>
        public string SerializeAsXml(BoMatrixXmlSelect matrixXmlSelect)
        {
            return InnerMatrix.SerializeAsXML(matrixXmlSelect);
        }

        /// <summary>
        /// Gets the current tab order.
        /// </summary>
        /// <value>The tab order.</value>
        public int TabOrder
        {
            get { return InnerMatrix.TabOrder; }
            set { InnerMatrix.TabOrder = value; }
        }

        #region CommonSettingWrappers

        /// <summary>
        /// Sets the cell back color.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        /// <param name="color">The color.</param>
        public void SetCellBackColor(int rowIndex, string columnUid, Color color)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
            {
                // System.Drawing colours are converted to OLE colour integers, which CommonSetting
                // expects.
                GetInnerMatrixCommonSetting.SetCellBackColor(rowIndex, columnIndex.Value, ColorTranslator.ToOle(color));
            }
        }

        /// <summary>
        /// Sets the color of the cell font.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        /// <param name="color">The color.</param>
        public void SetCellFontColor(int rowIndex, string columnUid, Color color)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
            {
                GetInnerMatrixCommonSetting.SetCellFontColor(rowIndex, columnIndex.Value, ColorTranslator.ToOle(color));
            }
        }

        /// <summary>
        /// Sets the size of the cell font.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        /// <param name="fontSize">Size of the font.</param>
        public void SetCellFontSize(int rowIndex, string columnUid, int fontSize)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
            {
                GetInnerMatrixCommonSetting.SetCellFontSize(rowIndex, columnIndex.Value, fontSize);
            }
        }

        /// <summary>
        /// Gets the color of the cell back.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        public Color GetCellBackColor(int rowIndex, string columnUid)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // An unknown column reports white rather than failing.
            return columnIndex != null ? ColorTranslator.FromOle(GetInnerMatrixCommonSetting.GetCellBackColor(rowIndex, columnIndex.Value)) : Color.White;
        }

        /// <summary>
        /// Gets the color of the cell font.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        public Color GetCellFontColor(int rowIndex, string columnUid)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // An unknown column reports black.
            return columnIndex != null ? ColorTranslator.FromOle(GetInnerMatrixCommonSetting.GetCellFontColor(rowIndex, columnIndex.Value)) : Color.Black;
        }

        /// <summary>
        /// Gets the size of the cell font.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        public int GetCellFontSize(int rowIndex, string columnUid)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
                return GetInnerMatrixCommonSetting.GetCellFontSize(rowIndex, columnIndex.Value);
            // An unknown column reports the configured client font size.
            return ClientConfiguration.CurrentConfiguration.FontSize;
        }

        /// <summary>
        /// Sets the cell editable.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        /// <param name="editable">if set to <c>true</c> [editable].</param>
        public void SetCellEditable(int rowIndex, string columnUid, bool editable)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
            {
                GetInnerMatrixCommonSetting.SetCellEditable(rowIndex, columnIndex.Value, editable);
            }
        }

        /// <summary>
        /// Separates the line.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="color">The color.</param>
        /// <param name="separateLineType">Type of the separate line.</param>
        /// <param name="draw">if set to <c>true</c> [draw].</param>
        public void SeparateLine(int rowIndex, Color color, BoSeparateLineType separateLineType, bool draw)
        {
            GetInnerMatrixCommonSetting.SeparateLine(rowIndex, ColorTranslator.ToOle(color), separateLineType, draw);
            // The item is refreshed so the separator line is drawn at once.
            InnerItem.Update();
        }

        /// <summary>
        /// Gets the cell editable.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        public bool GetCellEditable(int rowIndex, string columnUid)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // An unknown column reads as not editable.
            return columnIndex != null && GetInnerMatrixCommonSetting.GetCellEditable(rowIndex, columnIndex.Value);
        }

        /// <summary>
        /// Clicks the cell.
        /// </summary>
        /// <param name="colUid">The col uid.</param>
        /// <param name="rowIndex">Index of the row.</param>
        public void ClickCell(string colUid, int rowIndex)
        {
            Columns[colUid].Click(rowIndex);
        }

        /// <summary>
        /// Sets the cell font style.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        /// <param name="fontStyle">The font style.</param>
        public void SetCellFontStyle(int rowIndex, string columnUid, BoFontStyle fontStyle)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnIndex != null)
            {
                GetInnerMatrixCommonSetting.SetCellFontStyle(rowIndex, columnIndex.Value, fontStyle);
            }
        }

        /// <summary>
        /// Gets the cell font style.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnUid">The column uid.</param>
        public BoFontStyle GetCellFontStyle(int rowIndex, string columnUid)
        {
            var columnIndex = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // An unknown column reads as plain style.
            return columnIndex != null ? GetInnerMatrixCommonSetting.GetCellFontStyle(rowIndex, columnIndex.Value) : BoFontStyle.fs_Plain;
        }

        /// <summary>
        /// Merges the cell.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="startColUid">The start col uid.</param>
        /// <param name="merge">if set to <c>true</c> [merge].</param>
        public void MergeCell(int rowIndex, string startColUid, bool merge = true)
        {
            int? startCol = MatrixXmlCache.GetColumnNumberFromColumnUid(startColUid, this);
            if (startCol != null)
            {
                GetInnerMatrixCommonSetting.MergeCell(rowIndex, startCol.Value, merge);
            }
        }

        /// <summary>
        /// Sets the color of the row back.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="color">The color.</param>
        public void SetRowBackColor(int rowIndex, Color color)
        {
            GetInnerMatrixCommonSetting.SetRowBackColor(rowIndex, ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Sets the color of the row font.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="color">The color.</param>
        public void SetRowFontColor(int rowIndex, Color color)
        {
            GetInnerMatrixCommonSetting.SetRowFontColor(rowIndex, ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Sets the row editable.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="editable">if set to <c>true</c> [editable].</param>
        public void SetRowEditable(int rowIndex, bool editable)
        {
            GetInnerMatrixCommonSetting.SetRowEditable(rowIndex, editable);
        }

        /// <summary>
        /// Sets the size of the row font.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="fontSize">Size of the font.</param>
        public void SetRowFontSize(int rowIndex, int fontSize)
        {
            GetInnerMatrixCommonSetting.SetRowFontSize(rowIndex, fontSize);
        }

        /// <summary>
        /// Sets the row font style.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="fontStyle">The font style.</param>
        public void SetRowFontStyle(int rowIndex, BoFontStyle fontStyle)
        {
            GetInnerMatrixCommonSetting.SetRowFontStyle(rowIndex, fontStyle);
        }


        /// <summary>
        /// Gets or sets the fixed columns count.
        /// </summary>
        /// <value>The fixed columns count.</value>
        public int FixedColumnsCount
        {
            get { return GetInnerMatrixCommonSetting.FixedColumnsCount; }
            set { GetInnerMatrixCommonSetting.FixedColumnsCount = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable arrow key].
        /// </summary>
        /// <value><c>true</c> if [enable arrow key]; otherwise, <c>false</c>.</value>
        public bool EnableArrowKey
        {
            get { return GetInnerMatrixCommonSetting.EnableArrowKey; }
            set { GetInnerMatrixCommonSetting.EnableArrowKey = value; }
        }

        #endregion

        #endregion


        /// <summary>
        /// Updates the row header numbers.
        /// </summary>
        /// <param name="reasonForUpdate">the reason the row header numbers are being updated</param>
        public void UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate reasonForUpdate = UpdateRowHeaderNumbersReasonForUpdate.Load)
        {
            try
            {
                // Row number writes must not flip the form into update mode. The finally block
                // restores the flag even if numbering fails.
                AffectsFormMode = false;
                // The first column is the row number column and must be bound, or an exception is
                // raised. That error is then only shown on the status bar, not rethrown.
                var firstColumn = Columns[0];
                var databind = firstColumn.InnerColumn.DataBind;
                if (!databind.DataBound)
                {
                    throw new SetDatasouceValueException(this);
                }

                string tableName = databind.TableName;
                string dataPath = databind.Alias;


                // A bound table means a DB data source. No table means the column is bound to a
                // user data source named by the alias.
                if (!string.IsNullOrEmpty(tableName))
                {
                    var dbDataSource = InnerForm.DBDatasources[tableName];

                    switch (reasonForUpdate)
                    {
                        case UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded:
                            {
                                // The new row is assumed to be the last one. Only that row is
                                // numbered, with its 1-based position. For example, Size 5 writes
                                // 5 into record 4.
                                int rowHandle = dbDataSource.Size;
                                dbDataSource.SetValue(dataPath, rowHandle - 1, rowHandle);
                                break;
                            }
                        case UpdateRowHeaderNumbersReasonForUpdate.MultipleRowsAdded:
                        case UpdateRowHeaderNumbersReasonForUpdate.Remove:
                        case UpdateRowHeaderNumbersReasonForUpdate.Load:
                            {
                                // Numbers are rewritten from 1 in data source order. The matrix is
                                // then reloaded so the column shows them.
                                int i = 1;
                                foreach (var row in dbDataSource.Rows)
                                {
                                    row.SetValue(dataPath, i);
                                    i++;
                                }
                                break;
                            }
                        default:
                            throw new System.ArgumentOutOfRangeException(nameof(reasonForUpdate));
                    }

                    LoadFromDataSource();
                }

                else
                {
                    var userdatasource = InnerForm.UserDatasources[dataPath];

                    // A user data source holds a single value, so each row is loaded, numbered and
                    // written back in turn.
                    for (int i = 1; i <= RowCount; i++)
                    {
                        GetLineData(i);
                        userdatasource.ValueAsInteger = i;
                        SetLineData(i);
                    }
                }
            }

            catch (Exception ex)
            {
                Notification.StatusbarError("Error setting Row Header numbers: " + ex.Message);
            }

            finally
            {
                AffectsFormMode = true;
            }
        }

        /// <summary>
        /// a data class used in data manipulation of a matrix
        /// </summary>
        public class B1MatrixData
        {
            /// <summary>
            /// initializing an instance of the MatrixData
            /// </summary>
            /// <param name="innerMatrix">the matrix to use</param>
            /// <param name="innerB1Form">the form hosting the matrix</param>
            public B1MatrixData(B1Matrix innerMatrix, B1Form innerB1Form)
            {
                _innerForm = innerB1Form;
                _innerMatrix = innerMatrix;
            }

            /// <summary>
            /// adds a record to the datasource, loads the matrix, etc
            /// </summary>
            /// <param name="pVal">the event parameters of the event associated with this operation</param>
            /// <param name="dbds">the datasource to copy the data into</param>
            /// <param name="switchToUpdateMode">a value indicating whether or not the form mode should be switched to update</param>
            /// <param name="updateRowHeaderNumbers">a value indicating whether the row header column number should be updated after the add is complete</param>
            /// <returns>the index of the row added</returns>
            public int Add(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode,
                           bool updateRowHeaderNumbers = false)
            {
                return Add(pVal, dbds, switchToUpdateMode, null, updateRowHeaderNumbers);
            }

            /// <summary>
            /// adds a record to the datasource, loads the matrix, etc
            /// </summary>
            /// <param name="pVal">the event parameters of the event associated with this operation</param>
            /// <param name="dbds">the datasource to copy the data into</param>
            /// <param name="switchToUpdateMode">a value indicating whether or not the form mode should be switched to update</param>
            /// <param name="columnToSelect">the column which should receive focus after the row has been added</param>
            /// <param name="updateRowHeaderNumbers">a value indicating whether the row header column number should be updated after the add is complete</param>
            /// <returns>the index of the row added</returns>
            public int Add(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect,
                           bool updateRowHeaderNumbers = false)
            {
                return Add(pVal.IsFormModeOK, dbds, switchToUpdateMode, columnToSelect, updateRowHeaderNumbers);
            }

            /// <summary>
            /// adds a record to the datasource, loads the matrix, etc
            /// </summary>
            /// <param name="isFormOkMode">a value indicating whether the current mode of the form is STATE_OK</param>
            /// <param name="dbds">the datasource to copy the data into</param>
            /// <param name="switchToUpdateMode">a value indicating whether or not the form mode should be switched to update</param>
            /// <param name="updateRowHeaderNumbers">a value indicating whether the row header column number should be updated after the add is complete</param>
            /// <returns>the index of the row added</returns>
            public int Add(bool isFormOkMode, B1DBDatasource dbds, bool switchToUpdateMode,
                           bool updateRowHeaderNumbers = false)
            {
                return Add(isFormOkMode, dbds, switchToUpdateMode, null, updateRowHeaderNumbers);
            }

            /// <summary>
            /// adds a record to the datasource, loads the matrix, etc
            /// </summary>
            /// <param name="isFormOkMode">a value indicating whether the current mode of the form is STATE_OK</param>
            /// <param name="dbds">the datasource to copy the data into</param>
            /// <param name="switchToUpdateMode">a value indicating whether or not the form mode should be switched to update</param>
            /// <param name="columnToSelect">the column which should receive focus after the row has been added</param>
            /// <param name="updateRowHeaderNumbers">a value indicating whether the row header column number should be updated after the add is complete</param>
            /// <returns>the index of the row added</returns>
            public int Add(bool isFormOkMode, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect,
                           bool updateRowHeaderNumbers = false)
            {
                // The matrix is flushed first so that edits the user made on screen are in the
                // data source before a record is inserted and the matrix is reloaded from it.
                // Without this, those edits would be overwritten.
                _innerMatrix.FlushToDataSource();
                // A new record is only skipped when the source holds exactly one record, its first
                // field is empty, and the matrix shows no rows. That placeholder record is reused,
                // so adding to an empty matrix does not leave a stray blank row.
                if (dbds.Size == 0 || dbds.GetValueAsString(0, 0) != string.Empty || _innerMatrix.RowCount != 0)
                {
                    dbds.InsertRecord(dbds.Size);
                }

                // The first field of the new last record is cleared in both cases. This keeps the
                // reused placeholder and the inserted record alike.
                dbds.SetValue(0, dbds.Size - 1, string.Empty);
                _innerMatrix.LoadFromDataSource();

                if (switchToUpdateMode)
                {
                    // The mode is only switched when the form was in OK mode, so add mode and find
                    // mode are left alone.
                    if (isFormOkMode)
                    {
                        _innerMatrix.Update();
                        _innerForm.SwitchToUpdate();
                    }
                }
                if (updateRowHeaderNumbers)
                {
                    // Numbering runs while the form is frozen. Unlike RemoveSelected, an exception
                    // here would leave the form frozen, but UpdateRowHeaderNumbers catches its own
                    // errors.
                    _innerForm.Freeze();
                    _innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded);
                    _innerForm.UnFreeze();
                }

                if (!string.IsNullOrEmpty(columnToSelect))
                {
                    _innerMatrix.Columns[columnToSelect].Focus(_innerMatrix.RowCount);
                }

                // Returns the zero-based data source index. For example, after the first add into
                // an empty source this is 0, while the matrix row for it is 1.
                return dbds.Size - 1;
            }

            /// <summary>
            /// copies the last row into a new row, only replaces the common columns
            /// </summary>
            /// <param name="pVal">the event parameters object associated with this operation</param>
            /// <param name="dbds">the datasource to work with</param>
            /// <param name="switchToUpdateMode">a value indicating whether the mode of the form should be switched to update</param>
            /// <param name="columnToSelect">the column to select / focus after the copying is finished</param>
            /// <param name="updateRowHeaders">a value indicating whether the row headers should be updated</param>
            /// <returns>the index of the row that was added</returns>
            public int CopyLast(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect,
                                bool updateRowHeaders = false)
            {
                _innerMatrix.FlushToDataSource();
                // This uses the same placeholder-reuse rule as Add.
                if (dbds.Size == 0 || dbds.GetValueAsString(0, 0) != string.Empty || _innerMatrix.RowCount != 0)
                {
                    dbds.InsertRecord(dbds.Size);
                }

                // This index is taken after any insert, so it points at the row being filled.
                var lastRowIndex = dbds.Size - 1;
                var sourceRowIndex = lastRowIndex > 0 ? lastRowIndex - 1 : 0;
                for (int i = 0; i < dbds.Fields.Count; i++)
                {
                    string fieldName = dbds.Fields.Item(i).Name;
                    // Code and LineId are skipped so the copy does not duplicate the record key or
                    // line id.
                    if (fieldName != "Code" && fieldName != "LineId")
                    {
                        // The source value is read explicitly from the previous last row.
                        dbds.SetValue(i, dbds.Size - 1, dbds.GetValueAsString(i, sourceRowIndex));
                    }
                }

                _innerMatrix.LoadFromDataSource();
                _innerMatrix.Update();

                if (updateRowHeaders)
                {
                    _innerForm.Freeze();
                    _innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded);
                    _innerForm.UnFreeze();
                }

                if (switchToUpdateMode && pVal.IsFormModeOK)
                {
                    _innerForm.SwitchToUpdate();
                }

                // Unlike Add, there is no empty check here, so columnToSelect must name an
                // existing column.
                _innerMatrix.Columns[columnToSelect].Focus(_innerMatrix.RowCount);

                return lastRowIndex;
            }


            /// <summary>
            /// removes the selected row from the datasource and updates the matrix
            /// </summary>
            /// <param name="pVal">the matrix's event parameters object associated with this operation</param>
            /// <param name="dbds">the datasource to remove the row from</param>
            /// <param name="switchToUpdateMode">a value indicating whether or not the form mode should be switched to update</param>
            /// <param name="warningIfNoRowsSelected">the message to show when the user tries to remove nonexistent rows</param>
            /// <param name="updateRowHeaders">a value indicating whether the row header column number should be updated after the remove is complete</param>
            /// <returns>whether the removal was successful or not</returns>
            public bool RemoveSelected(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode,
                                       string warningIfNoRowsSelected, bool updateRowHeaders = false)
            {
                return RemoveSelected(pVal.IsFormModeOK, dbds, switchToUpdateMode, warningIfNoRowsSelected, updateRowHeaders);
            }

            /// <summary>
            /// removes the selected row from the datasource and updates the matrix
            /// </summary>
            /// <param name="isFormModeOk">a value indicating whether the current mode of the form is STATE_OK</param>
            /// <param name="dbds">the datasource to remove the row from</param>
            /// <param name="switchToUpdateMode">a value indicating whether or not the form mode should be switched to update</param>
            /// <param name="warningIfNoRowsSelected">the message to show when the user tries to remove nonexistent rows</param>
            /// <param name="updateRowHeaders">a value indicating whether the row header column number should be updated after the remove is complete</param>
            /// <returns>whether the removal was successful or not</returns>
            public bool RemoveSelected(bool isFormModeOk, B1DBDatasource dbds, bool switchToUpdateMode,
                                       string warningIfNoRowsSelected, bool updateRowHeaders = false)
            {
                try
                {
                    _innerMatrix.FlushToDataSource();
                    int selectedRow = _innerMatrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);
                    if (selectedRow == -1)
                    {
                        Notification.StatusbarWarning(warningIfNoRowsSelected);
                        return false;
                    }
                    var rowToFocusAfter = -1;
                    // The form stays frozen across the deletes, and the finally block always
                    // unfreezes it. An early return with no selection happens before the freeze.
                    _innerForm.Freeze();
                    // Selected rows are deleted one at a time, asking for the first remaining
                    // selection after each delete. This is because row indices shift as rows are
                    // removed.
                    while (selectedRow != -1)
                    {
                        _innerMatrix.DeleteRow(selectedRow);
                        // When the last row goes on a user form, the first record is blanked so an
                        // empty placeholder stays. The matrix is only reloaded if this happens on
                        // the first delete.
                        if (_innerMatrix.RowCount == 0 && !_innerForm.IsSystem)
                        {
                            dbds.BlankRecord(0);
                            if (rowToFocusAfter == -1)
                            {
                                _innerMatrix.LoadFromDataSource();
                            }
                        }
                        rowToFocusAfter = selectedRow;
                        selectedRow = _innerMatrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);
                    }
                    // The matrix is flushed after deleting so the data source reflects the removed
                    // rows before the row numbers are rewritten.
                    _innerMatrix.FlushToDataSource();
                    _innerMatrix.Update();
                    if (updateRowHeaders)
                    {
                        _innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Remove);
                        if (rowToFocusAfter != -1)
                        {
                            // Focus moves to the row just above the last deleted one. It is only
                            // placed in the second column, and only when that column is an edit
                            // column and the row is still inside the matrix.
                            var rowToFocusActual = rowToFocusAfter - 1;
                            if (rowToFocusActual > 0 && rowToFocusActual <= _innerMatrix.RowCount && _innerMatrix.Columns.Count > 1)
                            {
                                var secondColumn = _innerMatrix.Columns[1];
                                if (secondColumn.Type == BoFormItemTypes.it_EDIT)
                                {
                                    secondColumn.Focus(rowToFocusActual);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    _innerForm.UnFreeze();
                }

                // The mode switch happens only after the form is unfrozen. It is skipped when the
                // form was not in OK mode.
                if (switchToUpdateMode)
                {
                    if (isFormModeOk)
                    {
                        _innerForm.SwitchToUpdate();
                    }
                }

                return true;
            }

            /// <summary>
            /// inner cached matrix
            /// </summary>
            private readonly B1Matrix _innerMatrix;

            /// <summary>
            /// inner cached return form
            /// </summary>
            private readonly B1Form _innerForm;
        }

        /// <summary>
        /// Maps a column uid to its column number for the CommonSetting calls, which take numbers,
        /// not uids. The list is static, unsynchronized and never trimmed.
        /// </summary>
        internal static class MatrixXmlCache
        {
            private static readonly List<MatrixXml> CachedXml;

            static MatrixXmlCache()
            {
                CachedXml = new List<MatrixXml>();
            }

            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Matrix matrix)
            {
                var formType = matrix.InnerForm.TypeEx;
                var matrixUniqueUid = matrix.UniqueID.ToUpperInvariant();
                // The cache key is the form type plus the matrix uid, compared without case. Every
                // form of the same type therefore shares one cached column layout, even across
                // separate open instances.
                var matrixXml = CachedXml.SingleOrDefault(u => u.FormType == formType && u.MatrixUid.ToUpperInvariant() == matrixUniqueUid);
                if (matrixXml != null)
                {
                    // Keys are stored upper-cased, so "colQty" and "COLQTY" resolve to the same
                    // entry.
                    if (matrixXml.ColumnNumbers.ContainsKey(columnUid.ToUpperInvariant()))
                    {
                        return matrixXml.ColumnNumbers[columnUid.ToUpperInvariant()];
                    }
                    return GetColumnNumberFromMatrixXml(columnUid, matrixXml);
                }
                // On the first lookup for a form type and matrix, the whole matrix is serialized
                // to XML once and kept for the life of the process. Columns added or reordered
                // later are not seen by this cache.
                var newMatrixXml = new MatrixXml(formType, matrixUniqueUid, XElement.Parse(matrix.InnerMatrix.SerializeAsXML(BoMatrixXmlSelect.mxs_All)));
                CachedXml.Add(newMatrixXml);
                return GetColumnNumberFromMatrixXml(columnUid, newMatrixXml);
            }

            private static int? GetColumnNumberFromMatrixXml(string columnUid, MatrixXml matrixXml)
            {
                // A column number is the zero-based position of its ColumnInfo element in the
                // serialized XML. For example, the third ColumnInfo yields 2, and that value is
                // passed straight to CommonSetting as the column index.
                var innerColumns = matrixXml.XElement.Elements("ColumnsInfo").Descendants("ColumnInfo").Select(c => c).ToList();
                for (var i = 0; i < innerColumns.Count; i++)
                {
                    if (innerColumns[i].Element("UniqueID").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        // Only hits are stored. A uid that is not found returns null without being
                        // cached, so each later lookup of it walks the XML again.
                        matrixXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i);
                        return i;
                    }
                }
                return null;
            }

            private class MatrixXml
            {
                public MatrixXml(string formType, string matrixUid, XElement xml)
                {
                    ColumnNumbers = new Dictionary<string, int>();
                    FormType = formType;
                    MatrixUid = matrixUid;
                    XElement = xml;
                }

                public string FormType { get; private set; }

                public string MatrixUid { get; private set; }

                public XElement XElement { get; private set; }

                public readonly Dictionary<string, int> ColumnNumbers;
            }
        }
        
    }
}
