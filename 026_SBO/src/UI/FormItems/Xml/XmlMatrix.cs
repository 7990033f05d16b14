/*
 * Builds the form XML for a matrix item: the base item XML with its $SPECIFIC$ placeholder
 * replaced by a specific element holding selection mode, layout, tab order and one column element
 * per entry in Columns. Each column carries its flags, width, data binding, optional valid values
 * and linked object. Both constructors set the same defaults and differ only in whether the item
 * type is fixed to it_MATRIX or taken from the caller.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
	public class XmlMatrix : XmlItem
	{
		/// <summary>
		/// Passes whatever type the caller gives straight to the base item, so the resulting item
		/// need not be a matrix.
		/// </summary>
		[Obsolete("Use the version that does not ask for a type (Incorrect design to ask for it)")]
		public XmlMatrix(SAPbouiCOM.BoFormItemTypes type, string uniqueId)
			: base(type, uniqueId)
		{
			this.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_None;
			this.Layout = SAPbouiCOM.BoMatrixLayoutType.lt_Default;
			this.TabOrder = 0;
		}

		public XmlMatrix(string uniqueId)
			: base(SAPbouiCOM.BoFormItemTypes.it_MATRIX, uniqueId)
		{
			this.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_None;
			this.Layout = SAPbouiCOM.BoMatrixLayoutType.lt_Default;
			this.TabOrder = 0;
		}


		public SAPbouiCOM.BoMatrixSelect SelectionMode { get; set; }
		public SAPbouiCOM.BoMatrixLayoutType Layout { get; set; }
		public int TabOrder { get; set; }
		/// <summary>
		/// Must be assigned before GetAsXml, which enumerates it without a null check.
		/// </summary>
		public XmlMatrixColumnCollection Columns { get; set; }


		public override string GetAsXml()
		{
			var sb = new StringBuilder();
			sb.Append("<specific ");
			sb.AppendFormat("SelectionMode=\"{0}\" ", Convert.ToInt32(this.SelectionMode));
			sb.AppendFormat("layout=\"{0}\" ", Convert.ToInt32(this.Layout));
			sb.AppendFormat("TabOrder=\"{0}\" ", this.TabOrder);
			sb.Append(">");
			sb.AppendFormat("<columns>", new object[0]);
			sb.AppendFormat("<action type=\"add\">", new object[0]);
			// Columns are emitted in the collection's enumeration order, all inside one add
			// action.
			foreach (XmlMatrixColumn column in this.Columns.MatrixColumnCollection)
			{
				sb.AppendFormat("<column ", new object[0]);
				sb.AppendFormat("uid=\"{0}\" ", column.Uid);
				sb.AppendFormat("type=\"{0}\" ", Convert.ToInt32(column.Type));
				// Databind values are inserted without
				// character escaping.
				sb.AppendFormat("title=\"{0}\" ", SecurityElement.Escape(column.Title));
				sb.AppendFormat("description=\"{0}\" ", SecurityElement.Escape(column.Description));
				// Booleans become "1" or "0"; for example, Visible set to false gives visible="0".
				sb.AppendFormat("visible=\"{0}\" ", column.Visible ? "1" : "0");
				sb.AppendFormat("AffectsFormMode=\"{0}\" ", column.AffectsFormMode ? "1" : "0");
				sb.AppendFormat("width=\"{0}\" ", column.Width);
				sb.AppendFormat("disp_desc=\"{0}\" ", column.DisplayDesc ? "1" : "0");
				sb.AppendFormat("editable=\"{0}\" ", column.Editable ? "1" : "0");
				sb.AppendFormat("right_just=\"{0}\" ", column.RightJustified ? "1" : "0");
				sb.AppendFormat("val_on=\"{0}\" ", SecurityElement.Escape(column.ValOn));
				sb.AppendFormat("val_off=\"{0}\" ", SecurityElement.Escape(column.ValOff));
				sb.AppendFormat("> ", new object[0]);
				sb.AppendFormat("<databind databound=\"{0}\" table=\"{1}\" alias=\"{2}\"/> ", column.DataBind.DataBound ? "1" : "0", column.DataBind.TableName, column.DataBind.Field);
				// The ValidValues block is written only when the dictionary has entries, so an
				// empty one adds nothing; each pair's key and value are escaped.
				if (column.ValidValues.Count != 0)
				{
					sb.AppendFormat("<ValidValues>", new object[0]);
					sb.AppendFormat("<action type=\"add\">", new object[0]);
					foreach (KeyValuePair<string, string> validValue in column.ValidValues)
					{
						sb.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", SecurityElement.Escape(validValue.Key), SecurityElement.Escape(validValue.Value));
					}
					sb.AppendFormat("</action>", new object[0]);
					sb.AppendFormat("</ValidValues>", new object[0]);
				}
				// linkedObject takes the enum's integer value, while LinkedObjectType is always
				// written as -1.
				sb.AppendFormat("<ExtendedObject linkedObject=\"{0}\" LinkedObjectType=\"-1\"/> ", Convert.ToInt32(column.LinkedObject));
				sb.AppendFormat("</column>", new object[0]);
			}
			sb.AppendFormat("</action>", new object[0]);
			sb.AppendFormat("</columns>", new object[0]);
			sb.Append("</specific>");
			return base.GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
		}
	}
}
