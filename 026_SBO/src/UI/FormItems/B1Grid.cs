/*
 * Wraps a SAPbouiCOM Grid item and exposes its rows, data table, typed column collections and
 * per-cell and per-row formatting. The inner Grid, its Rows, DataTable and CommonSetting handles
 * are each read once and then cached in fields. Cell-level methods take a column UID and turn it
 * into a column number through one of two static caches. Both caches parse the grid's data table
 * XML once per form type and grid UID, and they memoize each UID they resolve. GridXmlCache gives
 * the one-based numbers used by the CommonSetting cell calls, and GridXmlCacheZeroBased gives the
 * zero-based number used by SetCellFocus. The PlaceRelatedButtons overloads stack buttons in a
 * column to the right of the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.UI.FormItemCollections;
using System.Xml.Linq;

namespace SBO.UI.FormItems
{
    public class B1Grid : B1Item
    {
        public const string ROWS_HEADER_UID = "RowsHeader";
        private GridColumnCollection _columnCollection;
        private GridEditTextColumnCollection _editTextColumnCollection;
        private GridComboBoxColumnCollection _comboBoxColumnCollection;
        private GridCheckBoxColumnCollection _checkBoxColumnCollection;
        private GridPictureColumnCollection _pictureColumnCollection;
        private GridRows _cachedRows;
        private DataTable _cachedDataTable;
        private Grid _cachedInnerSpecific;

        private CommonSetting _commonSetting;
        /// <summary>
        /// Reads CommonSetting from the inner grid on first access and returns that same object on
        /// later calls for this wrapper instance. Every row and cell formatting method goes through
        /// this property, except the colour getters.
        /// </summary>
        private CommonSetting GetInnerGridCommonSetting
        {
            get
            {
                if (this._commonSetting == null)
                {
                    this._commonSetting = this.InnerGrid.CommonSetting;
                }
                return this._commonSetting;
            }
        }

        public B1Grid(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        public Grid InnerGrid
        {
            get
            {
                // Casts the item's Specific to Grid on first use and stores it, so later accesses
                // skip the cast.
                return this._cachedInnerSpecific ?? (this._cachedInnerSpecific = (Grid)InnerItem.Specific);
            }
        }

        /// <summary>
        /// Only the underlying GridRows object is cached. A new B1GridRows wrapper is built on
        /// every get, so two reads return different wrapper instances over the same rows.
        /// </summary>
        public B1GridRows Rows
        {
            get
            {
                if (this._cachedRows == null)
                {
                    this._cachedRows = this.InnerGrid.Rows;
                }
                return new B1GridRows(this, this._cachedRows);
            }
        }

        public RowHeaders RowHeaders
        {
            get
            {
                return this.InnerGrid.RowHeaders;
            }
        }

        public BoMatrixSelect SelectionMode
        {
            get
            {
                return this.InnerGrid.SelectionMode;
            }
            set
            {
                this.InnerGrid.SelectionMode = value;
            }
        }

        /// <summary>
        /// The getter caches the inner data table and wraps it in a fresh B1DataTable on each read.
        /// The setter clears the cache, so the next get reads the newly assigned table from the
        /// grid.
        /// </summary>
        public B1DataTable DataTable
        {
            get
            {
                if (this._cachedDataTable == null)
                {
                    this._cachedDataTable = this.InnerGrid.DataTable;
                        
                }
                return new B1DataTable(this._cachedDataTable);
            }
            set
            {
                this.InnerGrid.DataTable = value.InnerDataTable;
                this._cachedDataTable = null;
            }
        }

        public int CollapseLevel
        {
            get
            {
                return this.InnerGrid.CollapseLevel;
            }
            set
            {
                this.InnerGrid.CollapseLevel = value;
            }
        }

		public void AutoResizeColumns()
		{
			this.InnerGrid.AutoResizeColumns();
		}

		public GridColumnCollection Columns
        {
            get
            {
                if (_columnCollection == null)
                {
                    _columnCollection = new GridColumnCollection((Grid)InnerItem.Specific);
                }
                return _columnCollection;
            }
        }

        public GridEditTextColumnCollection EditTextColumns
        {
            get
            {
                if (_editTextColumnCollection == null)
                {
                    _editTextColumnCollection = new GridEditTextColumnCollection((Grid)InnerItem.Specific);
                }
                return _editTextColumnCollection;
            }
        }

        public GridComboBoxColumnCollection ComboBoxColumns
        {
            get
            {
                if (_comboBoxColumnCollection == null)
                {
                    _comboBoxColumnCollection = new GridComboBoxColumnCollection((Grid)InnerItem.Specific);
                }
                return _comboBoxColumnCollection;
            }
        }

        public GridCheckBoxColumnCollection CheckBoxColumns
        {
            get
            {
                if (_checkBoxColumnCollection == null)
                {
                    _checkBoxColumnCollection = new GridCheckBoxColumnCollection((Grid)InnerItem.Specific);
                }
                return _checkBoxColumnCollection;
            }
        }

        public GridPictureColumnCollection PictureColumns
        {
            get
            {
                if (_pictureColumnCollection == null)
                {
                    _pictureColumnCollection = new GridPictureColumnCollection((Grid)InnerItem.Specific);
                }
                return _pictureColumnCollection;
            }
        }

        public int GetDataTableRowIndex(int rowIndex)
        {
            return this.InnerGrid.GetDataTableRowIndex(rowIndex);
        }

        /// <summary>
        /// Places the first button to the right of the grid and then shifts it by Move(0, 20). Each
        /// later button goes below the one before it. For buttons A, B and C, A sits beside the
        /// grid, B goes under A and C goes under B. An empty array does nothing. The first flag is
        /// true only when index is 0, so buttons[index - 1] is never read out of range.
        /// </summary>
        public void PlaceRelatedButtons(params B1Button[] buttons)
        {
            var first = true;
            for (var index = 0; index < buttons.Length; index++)
            {
                var button = buttons[index];
                if (first)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    first = false;
                } else
                {
                    button.PlaceBelow(buttons[index - 1]);
                }
            }
        }

        /// <summary>
        /// Same layout as the B1Button overload, but each button is looked up in InnerForm.Items by
        /// its UID. Each later item is placed below the previous UID in the array.
        /// </summary>
        public void PlaceRelatedButtons(params string[] buttonUids)
        {
            var first = true;
            for (var index = 0; index < buttonUids.Length; index++)
            {
                var buttonUid = buttonUids[index];
                var i = InnerForm.Items[buttonUid];
                if (first)
                {
                    i.PlaceRightTo(this);
                    i.Move(0, 20);
                    first = false;
                } else
                {
                    i.PlaceBelow(buttonUids[index - 1]);
                }
            }
        }

        /// <summary>
        /// Same stacking as the B1Button overload, except that the gap passed to PlaceBelow for the
        /// second and later buttons is spacing. The first button still gets the fixed Move(0, 20)
        /// offset.
        /// </summary>
        public void PlaceRelatedButtons(int spacing, params B1Button[] buttons)
        {
            var first = true;
            for (var index = 0; index < buttons.Length; index++)
            {
                var button = buttons[index];
                if (first)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    first = false;
                }
                else
                {
                    button.PlaceBelow(buttons[index - 1], spacing);
                }
            }
        }

        /// <summary>
        /// UID-based version of the spaced layout: items come from InnerForm.Items and each one is
        /// placed below the previous UID with the given spacing.
        /// </summary>
        public void PlaceRelatedButtons(int spacing, params string[] buttonUids)
        {
            var first = true;
            for (var index = 0; index < buttonUids.Length; index++)
            {
                var buttonUid = buttonUids[index];
                var i = InnerForm.Items[buttonUid];
                if (first)
                {
                    i.PlaceRightTo(this);
                    i.Move(0, 20);
                    first = false;
                }
                else
                {
                    i.PlaceBelow(buttonUids[index - 1], spacing);
                }
            }
        }

        /// <summary>
        /// Lines the title up with the grid's left edge and sets its top 15 units above the grid's
        /// top. For a grid at Top 100, the title's Top becomes 85.
        /// </summary>
        public void PlaceTitleAbove(B1Item titleItem)
        {
            titleItem.Left = this.InnerItem.Left;
            titleItem.Top = this.InnerItem.Top - 15;
        }

        /// <summary>
        /// The column UID is resolved to a one-based column number. If the UID is not among the
        /// data table's columns, the call does nothing. ColorTranslator.ToOle turns the colour into
        /// the OLE integer that CommonSetting expects.
        /// </summary>
        public void SetCellBackColor(int rowIndex, string columnUid, System.Drawing.Color color)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                this.GetInnerGridCommonSetting.SetCellBackColor(rowIndex, column.Value, System.Drawing.ColorTranslator.ToOle(color));
            }
        }

        public void SetCellFontColor(int rowIndex, string columnUid, System.Drawing.Color color)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                this.GetInnerGridCommonSetting.SetCellFontColor(rowIndex, column.Value, System.Drawing.ColorTranslator.ToOle(color));
            }
        }

        public void SetCellFontSize(int rowIndex, string columnUid, int fontSize)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                this.GetInnerGridCommonSetting.SetCellFontSize(rowIndex, column.Value, fontSize);
            }
        }

        /// <summary>
        /// Returns White when the column UID cannot be resolved, rather than asking the grid.
        /// FromOle converts the grid's OLE colour back into a System.Drawing.Color.
        /// </summary>
        public System.Drawing.Color GetCellBackColor(int rowIndex, string columnUid)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                return System.Drawing.ColorTranslator.FromOle(this.InnerGrid.CommonSetting.GetCellBackColor(rowIndex, column.Value));
            }
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// Returns Black when the column UID cannot be resolved.
        /// </summary>
        public System.Drawing.Color GetCellFontColor(int rowIndex, string columnUid)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                return System.Drawing.ColorTranslator.FromOle(this.InnerGrid.CommonSetting.GetCellFontColor(rowIndex, column.Value));
            }
            return System.Drawing.Color.Black;
        }

		/// <summary>
		/// Falls back to the client configuration's font size in two cases: when the column cannot
		/// be resolved, and when the grid reports a size of 0 or less for the cell. For example, if
		/// the cell reports 0 and the configured size is 10, the method returns 10.
		/// </summary>
		public int GetCellFontSize(int rowIndex, string columnUid)
		{
			var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
			if (column.HasValue)
			{
				var fontSize = this.GetInnerGridCommonSetting.GetCellFontSize(rowIndex, column.Value);
				if (fontSize > 0)
				{
					return fontSize;
				}
			}
			return SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSize;
		}

		public void SetCellEditable(int rowIndex, string columnUid, bool editable)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                this.GetInnerGridCommonSetting.SetCellEditable(rowIndex, column.Value, editable);
            }
        }

        /// <summary>
        /// The separator is drawn for the whole row, so no column lookup is needed.
        /// InnerItem.Update runs after the CommonSetting call.
        /// </summary>
        public void SeparateLine(int rowIndex, System.Drawing.Color color, BoSeparateLineType separateLineType, bool draw)
        {
            this.GetInnerGridCommonSetting.SeparateLine(rowIndex, System.Drawing.ColorTranslator.ToOle(color), separateLineType, draw);
            InnerItem.Update();
        }

        /// <summary>
        /// Returns false for an unknown column UID. Because of short-circuit evaluation, the grid
        /// is queried only when the column number was found.
        /// </summary>
        public bool GetCellEditable(int rowIndex, string columnUid)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            return column.HasValue && this.GetInnerGridCommonSetting.GetCellEditable(rowIndex, column.Value);
        }

        public void SetCellFontStyle(int rowIndex, string columnUid, BoFontStyle fontStyle)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                this.GetInnerGridCommonSetting.SetCellFontStyle(rowIndex, column.Value, fontStyle);
            }
        }

        /// <summary>
        /// Returns fs_Plain when the column UID cannot be resolved.
        /// </summary>
        public BoFontStyle GetCellFontStyle(int rowIndex, string columnUid)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                return this.GetInnerGridCommonSetting.GetCellFontStyle(rowIndex, column.Value);
            }
            return BoFontStyle.fs_Plain;
        }

        /// <summary>
        /// startColUid is resolved through the one-based cache like the other cell calls. The merge
        /// flag defaults to true. An unknown UID leaves the cells untouched.
        /// </summary>
        public void MergeCell(int rowIndex, string startColUid, bool merge = true)
        {
            var column = GridXmlCache.GetColumnNumberFromColumnUid(startColUid, this);
            if (column.HasValue)
            {
                this.GetInnerGridCommonSetting.MergeCell(rowIndex, column.Value, merge);
            }
        }

        /// <summary>
        /// The row-level setters act on the whole row through CommonSetting and need no column
        /// lookup.
        /// </summary>
        public void SetRowBackColor(int rowIndex, System.Drawing.Color color)
        {
            this.GetInnerGridCommonSetting.SetRowBackColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }

		public void SetRowFontColor(int rowIndex, System.Drawing.Color color)
		{
			this.GetInnerGridCommonSetting.SetRowFontColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
		}

		public void SetRowEditable(int rowIndex, bool editable)
        {
            this.GetInnerGridCommonSetting.SetRowEditable(rowIndex, editable);
        }
        
        public void SetRowFontSize(int rowIndex, int fontSize)
        {
            this.GetInnerGridCommonSetting.SetRowFontSize(rowIndex, fontSize);
        }

        public void SetRowFontStyle(int rowIndex, BoFontStyle fontStyle)
        {
            this.GetInnerGridCommonSetting.SetRowFontStyle(rowIndex, fontStyle);
        }

        /// <summary>
        /// Read and written through the cached CommonSetting, so the change applies to the same
        /// settings object the cell methods use.
        /// </summary>
        public int FixedColumnsCount
        {
            get
            {
                return GetInnerGridCommonSetting.FixedColumnsCount;
            }
            set
            {
                GetInnerGridCommonSetting.FixedColumnsCount = value;
            }
        }

        public bool EnableArrowKey
        {
            get
            {
                return this.GetInnerGridCommonSetting.EnableArrowKey;
            }
            set
            {
                this.GetInnerGridCommonSetting.EnableArrowKey = value;
            }
        }

        /// <summary>
        /// Returns null when the inner grid reports no focused cell. Otherwise it wraps the
        /// position together with this grid.
        /// </summary>
        public B1GridColumnCellPosition GetCellFocus()
        {
            var position = this.InnerGrid.GetCellFocus();
            return position == null ? null : new B1GridColumnCellPosition(position, this);
        }

        /// <summary>
        /// Unlike the formatting methods, this uses the zero-based cache. With data table columns
        /// Code, Name and Qty, the UID "name" resolves to 1 here but to 2 for SetCellBackColor. An
        /// unknown UID leaves the focus unchanged.
        /// </summary>
        public void SetCellFocus(int rowIndex, string columnUid)
        {
            var column = GridXmlCacheZeroBased.GetColumnNumberFromColumnUid(columnUid, this);
            if (column.HasValue)
            {
                this.InnerGrid.SetCellFocus(rowIndex, column.Value);
            }
        }

        /// <summary>
        /// Static cache shared by all B1Grid instances for the whole process. Entries are never
        /// removed, so a form type and grid UID pair keeps the column layout it had when it was
        /// first resolved.
        /// </summary>
        internal static class GridXmlCache
        {
            private static readonly List<GridXml> CachedXml = new List<GridXml>();

            /// <summary>
            /// Resolves a column UID to its one-based position, ignoring case. It first looks for
            /// the entry for this form type and grid, then checks that entry's memoized UIDs, and
            /// only then scans the XML.
            /// </summary>
            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Grid grid)
            {
                var formType = grid.InnerForm.TypeEx;
                var gridUniqueUid = grid.UniqueID.ToUpperInvariant();
                // Form type is compared exactly, and grid UIDs are compared in upper case. An
                // entry is added only when no match exists, so each key has at most one entry and
                // SingleOrDefault does not meet duplicates.
                var cachedXml = CachedXml.SingleOrDefault(u => u.FormType == formType
                                                               && u.GridUid.ToUpperInvariant() == gridUniqueUid);
                if (cachedXml != null)
                {
                    if (cachedXml.ColumnNumbers.ContainsKey(columnUid.ToUpperInvariant()))
                    {
                        return cachedXml.ColumnNumbers[columnUid.ToUpperInvariant()];
                    }
                    // The entry exists but this UID has not been memoized yet, so the stored XML
                    // is scanned. A UID that is not found is not remembered, so it is rescanned on
                    // every call.
                    return GetColumnNumberFromGridXml(columnUid, cachedXml);
                }
                // On first use for a form type and grid pair, the grid's data table is serialized
                // as data-only XML and parsed. Later forms of the same type reuse this parsed
                // layout instead of serializing their own table.
                var gridXml = new GridXml(formType, gridUniqueUid, XElement.Parse(grid.DataTable.SerializeAsXml(BoDataTableXmlSelect.dxs_DataOnly)));
                CachedXml.Add(gridXml);
                return GetColumnNumberFromGridXml(columnUid, gridXml);
            }

            /// <summary>
            /// A column's number is its position among the Column elements under Columns, matched
            /// case-insensitively on the Uid attribute. For the third Column element, i is 2 and
            /// the stored value is 3. A match is memoized under the upper-cased UID before it is
            /// returned.
            /// </summary>
            private static int? GetColumnNumberFromGridXml(string columnUid, GridXml gridXml)
            {
                var columnElements = gridXml.XElement.Elements("Columns").Descendants("Column").Select(c => c).ToList();
                for (int i = 0; i < columnElements.Count; i++)
                {
                    if (columnElements[i].Attribute("Uid").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        //internal numbering for columns is 1-based
                        gridXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i + 1);
                        return i + 1;
                    }
                }
                return null;
            }

            /// <summary>
            /// Holds one grid's parsed data table XML, keyed by form type and upper-cased grid UID,
            /// together with the UID-to-number memo that fills up as lookups succeed.
            /// </summary>
            private class GridXml
            {
                public string FormType { get; private set; }
                public string GridUid { get; private set; }
                public XElement XElement { get; private set; }
                /// <summary>
                /// Keys are upper-cased column UIDs. Each key is added only after ContainsKey has
                /// returned false for it, so Add never meets a duplicate.
                /// </summary>
                public readonly Dictionary<string, int> ColumnNumbers;

                public GridXml(string formType, string gridUid, XElement xml)
                {
                    this.ColumnNumbers = new Dictionary<string, int>();
                    FormType = formType;
                    GridUid = gridUid;
                    XElement = xml;
                }
            }
        }

        /// <summary>
        /// Mirrors GridXmlCache in every step but stores and returns the raw zero-based index. It
        /// keeps its own static list, so numbers from the two caches never mix even for the same
        /// grid.
        /// </summary>
        internal static class GridXmlCacheZeroBased
        {
            private static readonly List<GridXml> CachedXml = new List<GridXml>();

            /// <summary>
            /// Same lookup order as the one-based cache: the form type and grid entry first, then
            /// the memo, then an XML scan. On first use it also serializes and parses the data
            /// table.
            /// </summary>
            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Grid grid)
            {
                var formType = grid.InnerForm.TypeEx;
                var gridUniqueUid = grid.UniqueID.ToUpperInvariant();
                var cachedXml = CachedXml.SingleOrDefault(u => u.FormType == formType
                                                               && u.GridUid.ToUpperInvariant() == gridUniqueUid);
                if (cachedXml != null)
                {
                    if (cachedXml.ColumnNumbers.ContainsKey(columnUid.ToUpperInvariant()))
                    {
                        return cachedXml.ColumnNumbers[columnUid.ToUpperInvariant()];
                    }
                    return GetColumnNumberFromGridXml(columnUid, cachedXml);
                }
                var gridXml = new GridXml(formType, gridUniqueUid, XElement.Parse(grid.DataTable.SerializeAsXml(BoDataTableXmlSelect.dxs_DataOnly)));
                CachedXml.Add(gridXml);
                return GetColumnNumberFromGridXml(columnUid, gridXml);
            }

            /// <summary>
            /// Returns the Column element's zero-based index. For a Uid matching the first Column
            /// element the result is 0, and for no match it is null.
            /// </summary>
            private static int? GetColumnNumberFromGridXml(string columnUid, GridXml gridXml)
            {
                var columnElements = gridXml.XElement.Elements("Columns").Descendants("Column").Select(c => c).ToList();
                for (int i = 0; i < columnElements.Count; i++)
                {
                    if (columnElements[i].Attribute("Uid").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        gridXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i);
                        return i;
                    }
                }
                return null;
            }

            /// <summary>
            /// Same shape as the one-based GridXml, but its ColumnNumbers memo holds zero-based
            /// indexes.
            /// </summary>
            private class GridXml
            {
                public string FormType { get; private set; }
                public string GridUid { get; private set; }
                public XElement XElement { get; private set; }
                public readonly Dictionary<string, int> ColumnNumbers;

                public GridXml(string formType, string gridUid, XElement xml)
                {
                    this.ColumnNumbers = new Dictionary<string, int>();
                    FormType = formType;
                    GridUid = gridUid;
                    XElement = xml;
                }
            }
        }
    }
}
