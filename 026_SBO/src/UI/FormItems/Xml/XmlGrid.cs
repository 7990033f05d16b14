/*
 * Builds the form XML for a grid item by filling the base item's $SPECIFIC$ placeholder with
 * selection mode, layout, tab order and, when present, the bound data table's id. The short
 * constructor sets the defaults: no selection, default layout and tab order 0. The longer
 * constructors chain to it and then set the size, the selection mode and the data table.
 */
using System;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
	public class XmlGrid : XmlItem
	{
		public XmlGrid(string uniqueId)
			: base(SAPbouiCOM.BoFormItemTypes.it_GRID, uniqueId)
		{
			this.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_None;
			this.Layout = SAPbouiCOM.BoMatrixLayoutType.lt_Default;
			this.TabOrder = 0;
		}

		public XmlGrid(string uniqueId, XmlDataTable dataTable, int width, int height, SAPbouiCOM.BoMatrixSelect selectionMode)
		: this(uniqueId)
		{
			this.Width = width;
			this.Height = height;
			this.SelectionMode = selectionMode;
			this.DataTable = dataTable;
		}

		/// <summary>
		/// Uses the single panelevel value for both FromPane and ToPane before setting the
		/// remaining values.
		/// </summary>
		public XmlGrid(int panelevel, string uniqueId, XmlDataTable dataTable, int width, int height, SAPbouiCOM.BoMatrixSelect selectionMode)
		: this(uniqueId)
		{
			this.FromPane = panelevel;
			this.ToPane = panelevel;
			this.Width = width;
			this.Height = height;
			this.SelectionMode = selectionMode;
			this.DataTable = dataTable;
		}

		public SAPbouiCOM.BoMatrixSelect SelectionMode { get; set; }
		public SAPbouiCOM.BoMatrixLayoutType Layout { get; set; }
		public int TabOrder { get; set; }
		public XmlDataTable DataTable { get; set; }


		public override string GetAsXml()
		{
			var sb = new StringBuilder();
			sb.Append("<specific ");
			// Enum values are written as their integer values, not their names.
			sb.AppendFormat("SelectionMode=\"{0}\" ", Convert.ToInt32(this.SelectionMode));
			sb.AppendFormat("layout=\"{0}\" ", Convert.ToInt32(this.Layout));
			sb.AppendFormat("TabOrder=\"{0}\" ", this.TabOrder);

			// Without a data table the DataTable attribute is left out entirely.
			if (this.DataTable != null)
			{
				sb.AppendFormat("DataTable=\"{0}\" ", this.DataTable.UniqueId);
			}

			sb.Append(">");
			sb.Append("</specific>");
			return base.GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
		}
	}
}
