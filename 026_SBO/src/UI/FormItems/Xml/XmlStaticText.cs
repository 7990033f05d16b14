/*
 * Describes a static-text form item and renders it as XML. The constructors chain to the base with
 * the static item type, an optional width and pane. GetAsXml puts a caption element in place of
 * the $SPECIFIC$ placeholder in the base item XML.
 */
using System;
using System.Linq;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlStaticText : XmlItem
    {
        public XmlStaticText(string uniqueId, string caption) : base(BoFormItemTypes.it_STATIC, uniqueId) {
            Caption = caption;
        }

        public XmlStaticText(string uniqueId, string caption, int width) : this(uniqueId, caption) {
            Width = width;
        }

        /// <summary>
        /// Chains through the width constructor, then sets both pane bounds to the same level, so
        /// the item's pane range is that single level.
        /// </summary>
        public XmlStaticText(int paneLevel, string uniqueId, string caption, int width) : this(uniqueId, caption, width) {
            FromPane = paneLevel;
            ToPane = paneLevel;
        }

        public XmlStaticText(int paneLevel, string uniqueId, string caption) : this(uniqueId, caption) {
            FromPane = paneLevel;
            ToPane = paneLevel;
        }

        #region Caption Property

        /// <summary>
        /// Gets or sets the static text's caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Returns an XML representation of the object.
        /// </summary>
        public override string GetAsXml() {
            StringBuilder builder = new StringBuilder();
            builder.Append("<specific ");
            // The caption is escaped first, so a caption of A&B yields caption="A&amp;B". A null
            // Caption makes the escaping call throw.
            builder.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            builder.Append("/>");
            return GetBaseXml().Replace("$SPECIFIC$", builder.ToString());
        }
    }
}
