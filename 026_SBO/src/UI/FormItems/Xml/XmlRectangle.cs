using System;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Rectangle item with no specific element. All its markup comes from the base.
    /// </summary>
    public class XmlRectangle : XmlItem
    {
        public XmlRectangle(string uniqueId) : base(BoFormItemTypes.it_RECTANGLE, uniqueId) { }
        
        /// <summary>
        /// Returns an XML representation of the object.
        /// </summary>
        public override string GetAsXml() {
            // An empty replacement removes the placeholder so nothing stray remains.
            return GetBaseXml().Replace("$SPECIFIC$", "");
        }
    }
}
