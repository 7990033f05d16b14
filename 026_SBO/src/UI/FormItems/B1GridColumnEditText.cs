/*
 * Wraps an SAP Business One UI API edit-text grid column and forwards text, link, picker,
 * choose-from-list and layout calls to it by row index. The wrapped column is also exposed through
 * InnerColumn, and the only other state is the cached unique ID. Column sums can be read and
 * written as the raw string held by the column setting. They can also be handled as double or
 * decimal values, which are parsed and formatted with the decimal and thousands separators taken
 * from the company information each time.
 */
using System;
using System.Drawing;
using System.Globalization;
using SAPbouiCOM;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    public class B1GridColumnEditText
    {
        /// <summary>
        /// Set once in the constructor; every member, including InnerColumn, hands out or uses this
        /// same object.
        /// </summary>
        private readonly EditTextColumn _innerColumn;

        public EditTextColumn InnerColumn { get { return _innerColumn; } }

        public B1GridColumnEditText(EditTextColumn innerColumn)
        {
            Module.Logger.Trace();
            _innerColumn = innerColumn;
        }

        public int FontSize { get { return _innerColumn.FontSize; } set { _innerColumn.FontSize = value; } }

        /// <summary>
        /// Filled on the first UniqueID read and reused after that.
        /// </summary>
        private string _cachedUniqueId;

        public string UniqueID { get { return _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID); } }

        public int Width { get { return _innerColumn.Width; } set { _innerColumn.Width = value; } }

        public int BackColor { get { return _innerColumn.BackColor; } set { _innerColumn.BackColor = value; } }

        public int ForeColor { get { return _innerColumn.ForeColor; } set { _innerColumn.ForeColor = value; } }

        /// <summary>
        /// Converts between the column's OLE color integer and Color; for example, Color.Red is
        /// stored as 255.
        /// </summary>
        public Color BackColorEx { get { return ColorTranslator.FromOle(_innerColumn.BackColor); } set { _innerColumn.BackColor = ColorTranslator.ToOle(value); } }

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

        public string Title { get { return _innerColumn.TitleObject.Caption; } set { _innerColumn.TitleObject.Caption = value; } }

        // ReSharper disable once InconsistentNaming
        public ColumnTitle TitleObject { get { return _innerColumn.TitleObject; } }

        public BoGridColumnType Type { get { return _innerColumn.Type; } set { _innerColumn.Type = value; } }

        public bool AffectsFormMode { get { return _innerColumn.AffectsFormMode; } set { _innerColumn.AffectsFormMode = value; } }

        public string LinkedObjectType { get { return _innerColumn.LinkedObjectType; } set { _innerColumn.LinkedObjectType = value; } }

        public void PressLink(int rowIndex)
        {
            _innerColumn.PressLink(rowIndex);
        }

        public void SetText(int rowIndex, string value)
        {
            _innerColumn.SetText(rowIndex, value);
        }

        public string GetText(int rowIndex)
        {
            return _innerColumn.GetText(rowIndex);
        }

        /// <summary>
        /// Sets the list's UID before its alias, and the two getters below read each value back
        /// from the column separately.
        /// </summary>
        public void SetChooseFromList(string uid, string alias)
        {
            _innerColumn.ChooseFromListUID = uid;
            _innerColumn.ChooseFromListAlias = alias;
        }

        public string GetChooseFromListAlias()
        {
            return _innerColumn.ChooseFromListAlias;
        }

        public string GetChooseFromListUID()
        {
            return _innerColumn.ChooseFromListUID;
        }

        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Works like the two-argument overload, but sets Editable first.
        /// </summary>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

        public void ClickPicker(int rowIndex)
        {
            _innerColumn.ClickPicker(rowIndex);
        }

        /// <summary>
        /// Read-only here: the picker type can be queried but not changed through this wrapper.
        /// </summary>
        public BoPickerType PickerType { get { return _innerColumn.PickerType; } }

        public BoColumnDisplayType DisplayType { get { return InnerColumn.ColumnSetting.DisplayType; } set { InnerColumn.ColumnSetting.DisplayType = value; } }

        public BoColumnSumType SumType { get { return InnerColumn.ColumnSetting.SumType; } set { InnerColumn.ColumnSetting.SumType = value; } }

        /// <summary>
        /// Gives the raw sum text in whatever format the column setting holds; the typed properties
        /// below parse and write this same value.
        /// </summary>
        public string SumValueAsString { get { return InnerColumn.ColumnSetting.SumValue; } set { InnerColumn.ColumnSetting.SumValue = value; } }

        /// <summary>
        /// Goes through SumValueAsDouble, so a read keeps only about 15 significant digits, and a
        /// write first turns the decimal into the nearest double.
        /// </summary>
        public decimal SumValueAsDecimal { get { return Convert.ToDecimal(SumValueAsDouble, CultureInfo.InvariantCulture); } set { SumValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Builds a NumberFormatInfo from the company's separators on every get and set.
        /// </summary>
        public double SumValueAsDouble
        {
            get
            {
                var companyInfo = B1CompanyInfo.GetCompanyInfo();

                var currentNumberFormatInfo = new NumberFormatInfo
                {
                    NumberDecimalDigits = companyInfo.DecimalAndSeparators.DecimalsInQueryAccuracy,
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };

                // Parses with float and thousands styles, so with "," as the decimal separator and
                // "." as the thousands separator, "1.234,5" reads as 1234.5. A null sum reads as
                // 0, and text that does not fit the format throws FormatException.
                return Convert.ToDouble(InnerColumn.ColumnSetting.SumValue, currentNumberFormatInfo);
            }
            set
            {
                var companyInfo = B1CompanyInfo.GetCompanyInfo();

                var currentNumberFormatInfo = new NumberFormatInfo
                {
                    NumberDecimalDigits = companyInfo.DecimalAndSeparators.DecimalsInQueryAccuracy,
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };

                // ToString with no format string uses general formatting, which applies the
                // decimal separator but neither the group separator nor NumberDecimalDigits; with
                // "," as the separator, 1234.5 is written as "1234,5".
                InnerColumn.ColumnSetting.SumValue = value.ToString(currentNumberFormatInfo);
            }
        }
    }
}
