/*
 * Holds the layout and binding settings of one SAP Business One form item as mutable properties:
 * position, size, pane range, type, caption, link target, and the enabled, visible and bound
 * flags.
 */
using System;
using SAPbouiCOM;

namespace Shared.Model
{
    public class XmlItemInfo
    {
       

        public string Caption { get; set; }
        
        /// <summary>
        /// FromPane and ToPane set the range of form panes in which the item is shown.
        /// </summary>
        public int FromPane { get; set; }

        public int ToPane { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public int Left { get; set; }

        public string LinkTo { get; set; }

        public int Top { get; set; }

        public BoFormItemTypes Type { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string UniqueId { get; set; }

        public bool Visible { get; set; }

        public bool DataBound { get; set; }

        public string DataAlias { get; set; }

        public string DataTable { get; set; }

       

    }
}
