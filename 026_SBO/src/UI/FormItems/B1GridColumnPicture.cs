/*
 * Wraps an SAP Business One UI picture column of a grid and passes almost every property and
 * method straight through to the wrapped column object. It adds a cached UniqueID, colour
 * properties that convert between the column's OLE integer colours and System.Drawing.Color, a
 * Title shortcut to the title object's caption, and SetInfo helpers that set several properties in
 * one call. Apart from the wrapped column and the cached id, it keeps no state of its own.
 */
using System;
using System.Drawing;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumnPicture
    {
        /// <summary>
        /// The wrapped column that every member reads or writes directly, so this wrapper holds no
        /// copies of the column's settings.
        /// </summary>
        private readonly PictureColumn _innerColumn;

        //only read this value 1 time since it's not going to change
        private string _cachedUniqueId = null;

        public B1GridColumnPicture(PictureColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }

        #region Properties

        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }

        public SAPbouiCOM.BoColumnDisplayType DisplayType
        {
            get { return _innerColumn.ColumnSetting.DisplayType; }
            set { _innerColumn.ColumnSetting.DisplayType = value; }
        }

        public SAPbouiCOM.BoColumnSumType SumType
        {
            get { return _innerColumn.ColumnSetting.SumType; }
            set { _innerColumn.ColumnSetting.SumType = value; }
        }

        public string SumValueAsString
        {
            get { return _innerColumn.ColumnSetting.SumValue; }
            set { _innerColumn.ColumnSetting.SumValue = value; }
        }

        public string UniqueID
        {
            get
            {
                // Null means the id has not been read yet; once it is set, later changes to the
                // column's UniqueID are not picked up.
                if (_cachedUniqueId == null)
                {
                    _cachedUniqueId = _innerColumn.UniqueID;
                }
                return _cachedUniqueId;
            }
        }

        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }

        public int BackColor
        {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }

        public int ForeColor
        {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }
        
        /// <summary>
        /// ColorTranslator.ToOle packs the colour as red in the low byte, then green, then blue, so
        /// Color.Red becomes 255 (0x0000FF). Alpha is dropped, so reading the value back gives an
        /// opaque colour.
        /// </summary>
        public Color BackColorEx
        {
            get { return ColorTranslator.FromOle(_innerColumn.BackColor); }
            set { _innerColumn.BackColor = ColorTranslator.ToOle(value); }
        }

        /// <summary>
        /// This uses the same OLE conversion as BackColorEx, applied to the column's ForeColor
        /// integer, so ForeColor and ForeColorEx always show the same value in two forms.
        /// </summary>
        public Color ForeColorEx
        {
            get { return ColorTranslator.FromOle(_innerColumn.ForeColor); }
            set { _innerColumn.ForeColor = ColorTranslator.ToOle(value); }
        }

        public string Description
        {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }

        public bool Visible
        {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }

        public bool Editable
        {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }

        public bool RightJustified
        {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }

        public int TextStyle
        {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }

        /// <summary>
        /// The row index, double-click flag and modifiers mask go to the wrapped column unchanged.
        /// </summary>
        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        /// <summary>
        /// Title reads and writes TitleObject.Caption, so a change made through either one is seen
        /// by the other.
        /// </summary>
        public string Title
        {
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }

        public SAPbouiCOM.ColumnTitle TitleObject
        {
            get { return _innerColumn.TitleObject; }
        }

        public SAPbouiCOM.BoGridColumnType Type
        {
            get { return _innerColumn.Type; }
            set { _innerColumn.Type = value; }
        }

        public bool AffectsFormMode
        {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }

        /// <summary>
        /// The picture path is stored per row and addressed by the grid row index exactly as given;
        /// GetPath returns whatever the column holds for that row.
        /// </summary>
        public void SetPath(int rowIndex, string value)
        {
            _innerColumn.SetPath(rowIndex, value);
        }

        public string GetPath(int rowIndex)
        {
            return _innerColumn.GetPath(rowIndex);
        }
        
        /// <summary>
        /// Sets the width and then the caption in one call; the overload below also sets Editable
        /// first.
        /// </summary>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

        #endregion
    }
}
