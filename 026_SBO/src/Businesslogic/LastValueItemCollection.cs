using System.Collections.Generic;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Configuration listing which items of a form keep their last value; the order of adding is
    /// the order in which values are read and restored.
    /// </summary>
    public class LastValueItemCollection
    {
        internal List<LastValueItem> InnerList { get; private set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LastValueItemCollection()
        {
            InnerList = new List<LastValueItem>();
        }

        /// <summary>
        /// Adds an Userdatasource to the collection
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddUserdatasource(string uid)
        {
            // The UID must name a user datasource of the form, not a form item.
            InnerList.Add(new LastValueItem(uid, LastValueSetType.UserdataSource));
        }

        /// <summary>
        /// Adds a formitem to the collection. Its value is restored directly on the item.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddGuiElementWithTrigger(string itemUid)
        {
            // Restoring sets the value on the item itself, as if it had been entered in the UI.
            InnerList.Add(new LastValueItem(itemUid, LastValueSetType.Gui));
        }

        /// <summary>
        /// Adds a formitem to the collection. Its value is restored into the bound datasource.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddGuiElementWithoutTrigger(string itemUid)
        {
            // Restoring writes to the datasource the item is bound to, without setting the item
            // itself.
            InnerList.Add(new LastValueItem(itemUid, LastValueSetType.GuiDatasource));
        }
    }
}
