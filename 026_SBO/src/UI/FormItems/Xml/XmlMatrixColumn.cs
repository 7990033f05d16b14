/*
 * Describes one matrix column for XmlMatrix to serialize; the constructor fixes uid and type, and
 * every other value is set afterwards through the properties.
 */
using System.Collections.Generic;

namespace SBO.UI.FormItems.Xml
{
	public class XmlMatrixColumn
	{
		public XmlMatrixColumn(string uid, SAPbouiCOM.BoFormItemTypes type)
		{
			this.Uid = uid;
			this.Type = type;
			// Defaults to an unbound binding and an empty valid-values dictionary, so XmlMatrix
			// can read DataBind and ValidValues.Count without the caller setting them first.
			this.DataBind = new XmlMatrixColumnDataBind(false, string.Empty, string.Empty);
			this.ValidValues = new Dictionary<string, string>();
		}

		/* Common */
		public string Uid { get; private set; }
		public SAPbouiCOM.BoFormItemTypes Type { get; private set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public bool Visible { get; set; }
		public bool AffectsFormMode { get; set; }
		public int Width { get; set; }
		public bool DisplayDesc { get; set; }
		public bool Editable { get; set; }
		public bool RightJustified { get; set; }
		/* CheckBox */
		public string ValOn { get; set; }
		public string ValOff { get; set; }
		public XmlMatrixColumnDataBind DataBind { get; set; }
		public SAPbouiCOM.BoLinkedObject LinkedObject { get; set; }
		public Dictionary<string, string> ValidValues { get; set; }
	}
}
