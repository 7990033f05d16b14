/*
 * Produces the XML for a picture form item. GetAsXml writes the picture path and, when an alias is
 * set, a databind child for the given table and alias. It then puts this specific element in place
 * of the $SPECIFIC$ placeholder in the markup from the base GetBaseXml.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of picture form item on xml
    /// </summary>
    public class XmlPicture : XmlItem
    {
        private string _databindAlias;
        private string _dataBindTable;
        private string _picture;

        #region Properties

        /// <summary>
        /// Picture database table field
        /// </summary>
        public string DatabindAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databindAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _databindAlias = value; }
        }

        /// <summary>
        /// Picture database table name
        /// </summary>
        public string DataBindTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dataBindTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dataBindTable = value; }
        }

        /// <summary>
        /// Picture path\file
        /// </summary>
        public string Picture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _picture; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _picture = value; }
        }

        #endregion

        #region XmlItem Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlPicture(string uniqueId)
            : base(SAPbouiCOM.BoFormItemTypes.it_PICTURE, uniqueId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            //Support for specific item properties
            var sb = new StringBuilder();
            sb.Append("<specific ");
            // The path is inserted as it stands, without TransformIllegalXmlChars; a null Picture
            // yields Picture="".
            sb.AppendFormat("Picture=\"{0}\" ", Picture);
            sb.Append(">");
            // Binding depends on the alias only, so DataBindTable set without DatabindAlias writes
            // no databind element.
            if (!String.IsNullOrEmpty(DatabindAlias))
            {
                sb.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            sb.Append("</specific>");

            // String.Replace swaps every occurrence of the placeholder. If the base markup lacks
            // the placeholder, the string comes back unchanged and the specific element is left
            // out.
            return GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
        }

        #endregion
    }
}
