/*
 * Wraps an SAP Business One UI API combo-box grid column so callers can work with it through plain
 * properties and helper methods. Almost every member reads or writes the wrapped column directly,
 * and the class keeps no state of its own besides the cached unique ID. Colors are offered both as
 * the raw OLE integer and as a System.Drawing.Color converted through ColorTranslator. Valid
 * values go in from a key-to-description dictionary, with overlong descriptions cut and cleaned
 * before they reach the column, and come out wrapped in B1ValidValues and B1ValidValue objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SAPbouiCOM;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    public class B1GridColumnComboBox
    {
        /// <summary>
        /// The wrapped column is set once in the constructor and used by every member; the
        /// constructor does not check it, so a null only fails when a member is first used.
        /// </summary>
        private readonly ComboBoxColumn _innerColumn;
        /// <summary>
        /// Holds the column's unique ID after its first read and stays null until UniqueID is asked
        /// for.
        /// </summary>
        private string _cachedUniqueId;

        public B1GridColumnComboBox(ComboBoxColumn innerColumn)
        {
            Module.Logger.Trace();
            _innerColumn = innerColumn;
        }

        public int FontSize { get { return _innerColumn.FontSize; } set { _innerColumn.FontSize = value; } }

        /// <summary>
        /// Reads the ID from the column once and then returns the stored copy; if the column
        /// returned null, the next call asks it again.
        /// </summary>
        public string UniqueID { get { return _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID); } }

        public int Width { get { return _innerColumn.Width; } set { _innerColumn.Width = value; } }

        public int BackColor { get { return _innerColumn.BackColor; } set { _innerColumn.BackColor = value; } }

        /// <summary>
        /// Example: setting Color.Red stores the OLE value 255, which is red in the low byte, and
        /// reading converts that integer back to a Color.
        /// </summary>
        public Color BackColorEx { get { return ColorTranslator.FromOle(_innerColumn.BackColor); } set { _innerColumn.BackColor = ColorTranslator.ToOle(value); } }

        public int ForeColor { get { return _innerColumn.ForeColor; } set { _innerColumn.ForeColor = value; } }

        public Color ForeColorEx { get { return ColorTranslator.FromOle(_innerColumn.ForeColor); } set { _innerColumn.ForeColor = ColorTranslator.ToOle(value); } }

        public string Description { get { return _innerColumn.Description; } set { _innerColumn.Description = value; } }

        public bool Visible { get { return _innerColumn.Visible; } set { _innerColumn.Visible = value; } }

        public bool Editable { get { return _innerColumn.Editable; } set { _innerColumn.Editable = value; } }

        public bool RightJustified { get { return _innerColumn.RightJustified; } set { _innerColumn.RightJustified = value; } }

        public int TextStyle { get { return _innerColumn.TextStyle; } set { _innerColumn.TextStyle = value; } }

        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        /// <summary>
        /// Title and TitleObject both go through the column's title object, but Title only touches
        /// its caption.
        /// </summary>
        public string Title { get { return _innerColumn.TitleObject.Caption; } set { _innerColumn.TitleObject.Caption = value; } }

        // ReSharper disable once InconsistentNaming
        public ColumnTitle TitleObject { get { return _innerColumn.TitleObject; } }

        public BoGridColumnType Type { get { return _innerColumn.Type; } set { _innerColumn.Type = value; } }

        public bool AffectsFormMode { get { return _innerColumn.AffectsFormMode; } set { _innerColumn.AffectsFormMode = value; } }

        /// <summary>
        /// Builds a new B1ValidValues wrapper on every read rather than keeping one.
        /// </summary>
        public B1ValidValues ValidValues { get { return new B1ValidValues(_innerColumn.ValidValues); } }

        /// <summary>
        /// Hands the wrapped valid value inside value to the column; a null value throws before the
        /// column is touched.
        /// </summary>
        public void SetSelectedValue(int rowIndex, B1ValidValue value)
        {
            _innerColumn.SetSelectedValue(rowIndex, value.InnerValidValue);
        }

        public BoComboDisplayType DisplayType
        {
            get { return _innerColumn.DisplayType; }
            set { _innerColumn.DisplayType = value; }
        }

        /// <summary>
        /// Each call wraps the column's current selection for that row in a new B1ValidValue.
        /// </summary>
        public B1ValidValue GetSelectedValue(int rowIndex)
        {
            return new B1ValidValue(_innerColumn.GetSelectedValue(rowIndex));
        }

        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Editable is set before the width and title, while the two-argument overload leaves
        /// Editable as it is.
        /// </summary>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Appends to whatever valid values the column already holds.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// Copies each dictionary pair into the column as value and description, and with
        /// clearPreviousValidValues true the old list is emptied first. Descriptions longer than
        /// 100 characters are cut to 100 and then cleaned; a null description throws at the length
        /// check.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            var innerValidValues = _innerColumn.ValidValues;

            if (clearPreviousValidValues)
            {
                innerValidValues.Clear();
            }

            foreach (var dictionaryEntry in validValues)
            {
                var v = dictionaryEntry.Key;
                var d = dictionaryEntry.Value;
                if (d.Length > 100)
                {
                    d = d.Substring(0, 100);
                    // The cut can land inside an entity such as "&amp;", so a trailing partial
                    // entity is removed too.
                    d = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(d);
                }

                innerValidValues.Add(v, d);
            }
        }

        /// <summary>
        /// Cuts the string at its last "&amp;" when no ";" follows it. Example: in "Tom &amp;am"
        /// the "&amp;" is at index 4 and there is no ";", so "Tom " is returned; "A &amp;amp; B"
        /// keeps its "&amp;" because the ";" at index 6 comes after it. A lone "&amp;" with no
        /// later ";", as in "R&amp;D", is cut as well.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            var lastPositionOf = description.LastIndexOf("&");

            if (lastPositionOf != -1)
            {
                if (description.LastIndexOf(";") < lastPositionOf)
                {
                    description = description.Substring(0, lastPositionOf);
                }
            }

            return description;
        }

        /// <summary>
        /// Unlike DisplayType, which is the combo's own display type, this and the sum members
        /// below go through the column's ColumnSetting.
        /// </summary>
        public BoColumnDisplayType DisplayType2 { get { return _innerColumn.ColumnSetting.DisplayType; } set { _innerColumn.ColumnSetting.DisplayType = value; } }

        public BoColumnSumType SumType { get { return _innerColumn.ColumnSetting.SumType; } set { _innerColumn.ColumnSetting.SumType = value; } }

        public string SumValueAsString { get { return _innerColumn.ColumnSetting.SumValue; } set { _innerColumn.ColumnSetting.SumValue = value; } }

        public BoExpandType ExpandType { get { return _innerColumn.ExpandType; } set { _innerColumn.ExpandType = value; } }
    }
}
