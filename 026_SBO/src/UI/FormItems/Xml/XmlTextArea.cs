/*
 * Produces the XML for a multi-line text item of type it_EXTEDIT. GetAsXml writes the scroll bar
 * setting as a number and adds an optional databind child. It then puts that specific element in
 * place of the $SPECIFIC$ placeholder in the markup from the base GetBaseXml.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of text area on xml
    /// </summary>
    public class XmlTextArea : XmlItem
    {
        /// <summary>
        /// If never set, this holds the enum's zero value, which GetAsXml writes as ScrollBars="0".
        /// </summary>
        private BoScrollBars _scrollBars;
        private string _databindAlias;
        private string _databindTable;

        #region Properties

        /// <summary>
        /// Scroll bars on the text area
        /// </summary>
        public BoScrollBars ScrollBars
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _scrollBars; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _scrollBars = value; }
        }

        /// <summary>
        /// Text area bind alias
        /// </summary>
        public string DatabindAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databindAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _databindAlias = value; }
        }

        /// <summary>
        /// Text area bind database table name
        /// </summary>
        public string DataBindTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databindTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _databindTable = value; }
        }

        #endregion

        #region XmlItem Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlTextArea(string uniqueId)
            : base(SAPbouiCOM.BoFormItemTypes.it_EXTEDIT, uniqueId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            //Support for specific item properties
            var sb = new StringBuilder();
            sb.Append("<specific ");
            // Convert.ToInt32 writes the enum's underlying integer rather than its name, so the
            // attribute holds the numeric value of the chosen BoScrollBars member.
            sb.AppendFormat("ScrollBars=\"{0}\" ", Convert.ToInt32(ScrollBars));
            sb.Append(">");
            // Only a non-empty alias writes the databind child. When it is written, its table
            // attribute is empty if DataBindTable is null.
            if (!String.IsNullOrEmpty(DatabindAlias))
            {
                sb.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            sb.Append("</specific>");

            return GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
        }

        #endregion
    }
}
