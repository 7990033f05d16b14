/*
 * Builds the XML for a check box form item. The caption, on/off values and an optional table/alias
 * binding are held in plain fields. GetAsXml turns them into a specific element and puts it in
 * place of the $SPECIFIC$ placeholder in the markup from the base GetBaseXml. The constructor
 * presets the on/off values, so to bind the box a caller only sets DatabindAlias and
 * DataBindTable. No binding is written until an alias is set.
 */
using System.Runtime.CompilerServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of check box form item on xml
    /// </summary>
    public class XmlCheckBox : XmlItem
    {
        private string _caption;
        private string _valOn;
        private string _valOff;
        private string _databindAlias;
        private string _dataBindTable;

        #region Properties

        /// <summary>
        /// Checkbox caption
        /// </summary>
        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _caption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _caption = value; }
        }
        /// <summary>
        /// Value when checkbox is checked
        /// </summary>
        public string ValOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _valOn; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _valOn = value; }
        }
        /// <summary>
        /// Value when checkbox is not checked
        /// </summary>
        public string ValOff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _valOff; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _valOff = value; }
        }
        /// <summary>
        /// Databind alias
        /// </summary>
        public string DatabindAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databindAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _databindAlias = value; }
        }
        /// <summary>
        /// Databind table name
        /// </summary>
        public string DataBindTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dataBindTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dataBindTable = value; }
        }

        #endregion

        #region XmlItem Members

        /// <summary>
        /// Initializes an instance of class
        /// </summary>
        /// <param name="uniqueId">unique id</param>
        /// <param name="caption">checkbox caption</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlCheckBox(string uniqueId, string caption)
            : base(BoFormItemTypes.it_CHECK_BOX, uniqueId)
        {
            Caption = caption;
            // Unless the caller overwrites them before GetAsXml, "Y" is written as val_on for
            // checked and "N" as val_off for unchecked.
            ValOn = "Y";
            ValOff = "N";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            // This is assigned before GetBaseXml runs at the end of the method, so the base markup
            // is always built with DisplayDesc false. The assignment also stays on the object
            // after the call returns.
            DisplayDesc = false;

            //Support for specific item properties
            var sb = new StringBuilder();
            sb.Append("<specific ");
            // Only the caption goes through TransformIllegalXmlChars; ValOn and ValOff are
            // inserted as they stand. A null value in any of these becomes an empty attribute.
            sb.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            sb.AppendFormat("AffectsFormMode=\"{0}\" ", AffectsFormMode ? 1 : 0);
            sb.AppendFormat("val_on=\"{0}\" ", ValOn);
            sb.AppendFormat("val_off=\"{0}\" ", ValOff);
            sb.Append(">");
            // The databind child is written only for a non-empty alias, so a table set without an
            // alias gives an unbound box. When the child is written, a null table yields table="".
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                sb.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            sb.Append("</specific>");

            return GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
        }

        #endregion


    }
}
