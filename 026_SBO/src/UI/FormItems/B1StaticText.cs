/*
 * Wraps a static-text form item. The item's Specific object is cast to StaticText on first use and
 * cached, so Caption reads and writes reach the same object.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1StaticText : B1Item
    {
        private StaticText _cachedInnerSpecific;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1StaticText(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        public StaticText InnerStaticText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (StaticText)InnerItem.Specific); }
        }

        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerStaticText.Caption; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerStaticText.Caption = value; }
        }
    }
}
