using System.Runtime.CompilerServices;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Typed wrapper over an ActiveX form item; the COM specific object is fetched once and then
    /// reused for the life of this wrapper.
    /// </summary>
    public class B1ActiveX : B1Item
    {
        private SAPbouiCOM.ActiveX _cachedInnerSpecific;

        /// <summary>
        /// Initializes a new instance of the <see cref="B1ActiveX"/> class.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The inner B1 form.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ActiveX(SAPbouiCOM.Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Gets the inner active X.
        /// </summary>
        /// <value>The inner active X.</value>
        public SAPbouiCOM.ActiveX InnerActiveX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cast runs only on first access; later calls return the cached reference, so
                // replacing the item's specific afterwards is not seen here.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.ActiveX)InnerItem.Specific);
            }
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <value>The object.</value>
        public object Object
        {
            // Returns the hosted control's own object, which callers must cast to the control's
            // interface themselves.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerActiveX.Object; }
        }

        /// <summary>
        /// Gets or sets the class ID.
        /// </summary>
        /// <value>The class ID.</value>
        public string ClassID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerActiveX.ClassID; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerActiveX.ClassID = value; }
        }
    }
}
