/*
 * Wraps a grid column object from the SAPbouiCOM UI API so callers reach its settings through
 * ordinary properties instead of casting to IGridColumn themselves. Almost every property reads or
 * writes straight through to the inner column on each access, so values reflect the live form.
 * Only UniqueID is kept in a field after its first read. The Ex colour properties and the
 * enum-typed Click overload convert values into the integer forms the UI API expects before
 * forwarding them.
 */
using System;

using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumn
    {
        //	====================
        //	PRIVATE VARIABLES
        //	====================
        private readonly GridColumn _innerColumn;
        /// <summary>
        /// Filled on the first UniqueID read; while the inner column returns null it stays null and
        /// the column is asked again on the next read.
        /// </summary>
        private String _cachedUniqueId;

        //	====================
        //	CONSTRUCTOR
        //	====================
        public B1GridColumn(GridColumn innerColumn)
        {
            // The wrapper keeps this column for its whole life, so every property below acts on
            // the same UI column.
            _innerColumn = innerColumn;
        }

        //	====================
        //	PUBLIC PROPERTIES
        //	====================
        public GridColumn InnerGridColumn
        {
            get { return _innerColumn; }
        }

        public int FontSize
        {
            get { return ((IGridColumn) _innerColumn).FontSize; }
            set { ((IGridColumn) _innerColumn).FontSize = value; }
        }

        public String UniqueID
        {
            get
            {
                // Later reads return the stored string without calling into the column again.
                if (_cachedUniqueId == null)
                {
                    _cachedUniqueId = ((IGridColumn) _innerColumn).UniqueID;
                }
                return _cachedUniqueId;
            }
        }

        public int Width
        {
            get { return ((IGridColumn) _innerColumn).Width; }
            set { ((IGridColumn) _innerColumn).Width = value; }
        }

        public Int32 BackColor
        {
            get { return ((IGridColumn)_innerColumn).BackColor; }
            set { ((IGridColumn)_innerColumn).BackColor = value; }
        }

        public Int32 ForeColor
        {
            get { return ((IGridColumn)_innerColumn).ForeColor; }
            set { ((IGridColumn)_innerColumn).ForeColor = value; }
        }

        public System.Drawing.Color BackColorEx
        {
            // ColorTranslator converts between the OLE integer the column stores and a Color.
            // ToOle packs red into the low byte, then green, then blue, and drops alpha, so
            // setting Color.Red (255, 0, 0) writes 255.
            get { return System.Drawing.ColorTranslator.FromOle(((IGridColumn)_innerColumn).BackColor);}
            set { ((IGridColumn)_innerColumn).BackColor = System.Drawing.ColorTranslator.ToOle(value);}
        }

        public System.Drawing.Color ForeColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(((IGridColumn)_innerColumn).ForeColor); }
            set { ((IGridColumn)_innerColumn).ForeColor = System.Drawing.ColorTranslator.ToOle(value);}
        }

        public String Description
        {
            get { return ((IGridColumn) _innerColumn).Description; }
            set { ((IGridColumn) _innerColumn).Description = value; }
        }

        public Boolean Visible
        {
            get { return ((IGridColumn) _innerColumn).Visible; }
            set { ((IGridColumn) _innerColumn).Visible = value; }
        }

        public Boolean Editable
        {
            get { return ((IGridColumn) _innerColumn).Editable; }
            set { ((IGridColumn) _innerColumn).Editable = value; }
        }

        public Boolean RightJustified
        {
            get { return ((IGridColumn) _innerColumn).RightJustified; }
            set { ((IGridColumn) _innerColumn).RightJustified = value; }
        }

        public int TextStyle
        {
            get { return ((IGridColumn) _innerColumn).TextStyle; }
            set { ((IGridColumn) _innerColumn).TextStyle = value;}
        }

        //	===================
        //	PUBLIC METHODS
        //	===================
        public void Click(int rowIndex, Boolean doubleClick, int modifiersMask)
        {
            ((IGridColumn) _innerColumn).Click(rowIndex, doubleClick, modifiersMask);
        }
        /// <summary>
        /// Enum-typed form of the click. Called with only a row index, it clicks once with no
        /// modifier keys, because default(BoModifiersEnum) is the enum's zero value. The enum is
        /// cast to the same integer mask the other overload takes.
        /// </summary>
        public void Click(int rowIndex, Boolean doubleClick = false, BoModifiersEnum modifiersMask = default(BoModifiersEnum))
        {
            ((IGridColumn)_innerColumn).Click(rowIndex, doubleClick, (int)modifiersMask);
        }
        public String Title
        {
            // Each access fetches the title object from the column and reads or writes its
            // Caption, so the title is never cached.
            get { return ((IColumnTitle) ((IGridColumn) _innerColumn).TitleObject).Caption; }
            set { ((IColumnTitle) ((IGridColumn) _innerColumn).TitleObject).Caption = value; }
        }
        public ColumnTitle TitleObject
        {
            get { return ((IGridColumn) _innerColumn).TitleObject; }
        }
        public BoGridColumnType Type
        {
            get { return ((IGridColumn) _innerColumn).Type; }
            set { ((IGridColumn) _innerColumn).Type = value; }
        }
        public Boolean AffectsFormMode
        {
            get { return ((IGridColumn) _innerColumn).AffectsFormMode; }
            set { ((IGridColumn) _innerColumn).AffectsFormMode = value; }
        }

        ////IGridColumn
        public void SetInfo(int width, String title)
        {
            Editable = Editable;
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Applies editability, width and caption in one call, each written through to the inner
        /// column in that order.
        /// </summary>
        public void SetInfo(Boolean editable, int width, String title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }
    }
}
