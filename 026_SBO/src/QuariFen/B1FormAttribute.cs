/*
 * Attribute that records a form type and the event types given with it, readable only inside this
 * assembly through its internal properties.
 */
using System;

using SBO.UI;

namespace SBO.QuariFen
{
    public class B1FormAttribute : Attribute
    {
        internal string FormType { get; set; }
        internal B1EventTypes[] B1EventTypes { get; set; }

        public B1FormAttribute(string formType, params B1EventTypes[] b1EventTypes)
        {
            this.FormType = formType;
            this.B1EventTypes = b1EventTypes;
        }
    }
}
