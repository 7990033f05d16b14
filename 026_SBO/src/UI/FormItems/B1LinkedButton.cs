/*
 * Wraps an SAP Business One UI item whose specific object is a linked button, and passes the
 * linked-object properties straight through to that cached object.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1LinkedButton : B1Item
    {
        /// <summary>
        /// Stays null until InnerLinkedButton is first read, then holds the cast Specific object so
        /// later reads skip the cast.
        /// </summary>
        private LinkedButton _cachedInnerSpecific;

        public B1LinkedButton(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Gets the inner <see cref="T:SAPbouiCOM.LinkedButton"/> object.  The returned object gets cached and reused.
        /// </summary>
        public LinkedButton InnerLinkedButton
        {
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (LinkedButton) InnerItem.Specific); }
        }

        public SAPbouiCOM.BoLinkedObject LinkedObject
        {
            get { return InnerLinkedButton.LinkedObject; }
            set { InnerLinkedButton.LinkedObject = value; }
        }

        public string LinkedObjectType
        {
            get { return InnerLinkedButton.LinkedObjectType; }
            set { InnerLinkedButton.LinkedObjectType = value; }
        }

        /// <summary>
        /// Write-only: the path goes to the linked button and cannot be read back through this
        /// wrapper.
        /// </summary>
        public string LinkedFormXmlPath
        {
            set { InnerLinkedButton.LinkedFormXmlPath = value; }
        }
    }
}
