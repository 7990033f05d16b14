/*
 * Wraps a form item whose specific object is a button and exposes its caption, choose-from-list
 * link, image and button type as properties that read and write the underlying UI object directly.
 * The typed button object is taken from the item on first use and then reused. Two constants hold
 * the item UIDs used for the add/find/OK button and the cancel button.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI.FormItems
{
    public class B1Button : B1Item
    {
        private SAPbouiCOM.Button _cachedInnerSpecific;
        public const string AddFindOkButtonUid = "1";
        public const string CancelButtonUid = "2";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Button(SAPbouiCOM.Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        public SAPbouiCOM.Button InnerButton
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cast runs on first access. If the item's specific object is not a button, it
                // throws InvalidCastException and nothing is cached, so each later access tries
                // the cast again.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.Button)InnerItem.Specific);
            }
        }

        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButton.Caption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerButton.Caption = value; }
        }

        public string ChooseFromListUID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButton.ChooseFromListUID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerButton.ChooseFromListUID = value; }
        }

        public string Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButton.Image; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerButton.Image = value; }
        }

        public SAPbouiCOM.BoButtonTypes Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButton.Type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerButton.Type = value; }
        }
    }
}
