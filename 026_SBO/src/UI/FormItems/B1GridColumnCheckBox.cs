/*
 * Wraps a checkbox column from the SAPbouiCOM UI API, forwarding its colours, title, size and
 * click to the inner column on each access. It adds reading and setting of each row's check state.
 * It also exposes the column's display and sum settings, which live on a separate ColumnSetting
 * object reached through the column. Only UniqueID is kept in a field after its first read;
 * everything else is read live.
 */
using System;

using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumnCheckBox
    {
        //	====================
        //	PRIVATE VARIABLES
        //	====================
        private readonly CheckBoxColumn _innerColumn;
        /// <summary>
        /// Set on the first UniqueID read and reused after that; while the column returns null it
        /// stays null and the next read asks the column again.
        /// </summary>
        private String _cachedUniqueId;

        //	====================
        //	CONSTRUCTOR
        //	====================
        public B1GridColumnCheckBox(CheckBoxColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }

        //	====================
        //	PUBLIC PROPERTIES
        //	====================

        public int FontSize
        {
            get { return ((ICheckBoxColumn) _innerColumn).FontSize; }
            set { ((ICheckBoxColumn) _innerColumn).FontSize = value; }
        }

        public BoColumnDisplayType DisplayType
        {
            // Display and sum settings are not on the column itself. Each access fetches the
            // column's ColumnSetting object and casts it to IColumnSetting before reading or
            // writing.
            get { return ((IColumnSetting) ((ICheckBoxColumn) _innerColumn).ColumnSetting).DisplayType; }
            set { ((IColumnSetting) ((ICheckBoxColumn) _innerColumn).ColumnSetting).DisplayType = value; }
        }

        public BoColumnSumType SumType
        {
            get { return ((IColumnSetting) ((ICheckBoxColumn) _innerColumn).ColumnSetting).SumType; }
            set { ((IColumnSetting) ((ICheckBoxColumn) _innerColumn).ColumnSetting).SumType = value; }
        }

        public String SumValueAsString
        {
            get
            {
                // The sum value passes through as the string the setting holds, with no parsing or
                // formatting on either side.
                return ((IColumnSetting) ((ICheckBoxColumn) _innerColumn).ColumnSetting).SumValue
                    ;
            }
            set
            {
                ((IColumnSetting) ((ICheckBoxColumn) _innerColumn).ColumnSetting).SumValue = value
                    ;
            }
        }

        public String UniqueID
        {
            get
            {
                if (_cachedUniqueId == null)
                {
                    _cachedUniqueId = ((ICheckBoxColumn) _innerColumn).UniqueID;
                }
                return _cachedUniqueId;
            }
        }

        public int Width
        {
            get { return ((ICheckBoxColumn) _innerColumn).Width; }
            set { ((ICheckBoxColumn) _innerColumn).Width = value; }
        }

        public Int32 BackColor
        {
            get { return ((ICheckBoxColumn)_innerColumn).BackColor; }
            set { ((ICheckBoxColumn)_innerColumn).BackColor = value; }
        }

        public Int32 ForeColor
        {
            get { return ((ICheckBoxColumn)_innerColumn).ForeColor; }
            set { ((ICheckBoxColumn)_innerColumn).ForeColor = value; }
        }

        public System.Drawing.Color BackColorEx
        {
            // FromOle turns the column's OLE colour integer into a Color. In the setter, ToOle
            // packs red, green and blue into an integer and drops alpha, so Color.Red (255, 0, 0)
            // is stored as 255.
            get { return System.Drawing.ColorTranslator.FromOle(((ICheckBoxColumn)_innerColumn).BackColor); }
            set { ((ICheckBoxColumn)_innerColumn).BackColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public System.Drawing.Color ForeColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(((ICheckBoxColumn)_innerColumn).ForeColor); }
            set { ((ICheckBoxColumn)_innerColumn).ForeColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public String Description
        {
            get { return ((ICheckBoxColumn) _innerColumn).Description; }
            set { ((ICheckBoxColumn) _innerColumn).Description = value; }
        }

        public Boolean Visible
        {
            get { return ((ICheckBoxColumn) _innerColumn).Visible; }
            set { ((ICheckBoxColumn) _innerColumn).Visible = value; }
        }

        public Boolean Editable
        {
            get { return ((ICheckBoxColumn) _innerColumn).Editable; }
            set { ((ICheckBoxColumn) _innerColumn).Editable = value; }
        }

        public Boolean RightJustified
        {
            get { return ((ICheckBoxColumn) _innerColumn).RightJustified; }
            set { ((ICheckBoxColumn) _innerColumn).RightJustified = value; }
        }

        public int TextStyle
        {
            get { return ((ICheckBoxColumn) _innerColumn).TextStyle; }
            set { ((ICheckBoxColumn) _innerColumn).TextStyle = value;}
        }


        //	===================
        //	PUBLIC METHODS
        //	===================
        public void Click(int rowIndex, Boolean doubleClick, int modifiersMask)
        {
            ((ICheckBoxColumn) _innerColumn).Click(rowIndex, doubleClick, modifiersMask);
        }

        /// <summary>
        /// The caption lives on the column's title object, which is fetched again on every access.
        /// </summary>
        public String Title
        {
            get { return ((IColumnTitle) ((ICheckBoxColumn) _innerColumn).TitleObject).Caption; }
            set { ((IColumnTitle) ((ICheckBoxColumn) _innerColumn).TitleObject).Caption = value; }
        }
        public ColumnTitle TitleObject
        {
            get { return ((ICheckBoxColumn) _innerColumn).TitleObject; }
        }
        public BoGridColumnType Type
        {
            get { return ((ICheckBoxColumn) _innerColumn).Type; }
            set { ((ICheckBoxColumn) _innerColumn).Type = value; }
        }
        public Boolean AffectsFormMode
        {
            get { return ((ICheckBoxColumn) _innerColumn).AffectsFormMode; }
            set { ((ICheckBoxColumn) _innerColumn).AffectsFormMode = value; }
        }

        ////ICheckBoxColumn
        public Boolean IsChecked(int rowIndex)
        {
            // Reads the check state of the given row from the inner column. The index is passed
            // through unchanged, so it follows the column's own row numbering.
            return ((ICheckBoxColumn) _innerColumn).IsChecked(rowIndex);
        }

        /// <summary>
        /// Check and Uncheck both call the column's single Check method and differ only in the flag
        /// they pass: true here, false below.
        /// </summary>
        public void Check(int rowIndex)
        {
            ((ICheckBoxColumn) _innerColumn).Check(rowIndex, true);
        }

        public void Uncheck(int rowIndex)
        {
            ((ICheckBoxColumn) _innerColumn).Check(rowIndex, false);
        }

        ////IGridColumn
        public void SetInfo(int width, String title)
        {
            // This overload leaves Editable as it is and only applies the width, then the caption.
            Width = width;
            Title = title;
        }
        public void SetInfo(Boolean editable, int width, String title)
        {
            // Editable is written first, then width, then caption, each going straight to the
            // inner column.
            Editable = editable;
            Width = width;
            Title = title;
        }
    }
}
