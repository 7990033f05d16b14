using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Creates linked buttons tied to another item on the form and wraps them in B1LinkedButton.
    /// </summary>
    public class LinkedButtonCollection : ItemCollection
    {
        public LinkedButtonCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }


        /// <summary>
        /// Adds a linkedbutton item to the form
        /// </summary>
        /// <param name="itemUid">Uid of the created item</param>
        /// <param name="itemUidForLinkedItem">The item that the linked button will be tied to</param>
        /// <param name="linkedObject">The object of the linked button</param>
        /// <returns>A linked button</returns>
        public B1LinkedButton Add(string itemUid, string itemUidForLinkedItem, BoLinkedObject linkedObject = BoLinkedObject.lf_None)
        {
            try
            {
                Item item = CreateItem(itemUid, BoFormItemTypes.it_LINKED_BUTTON);
                // LinkTo takes the target item's uid; the target item is not looked up or checked
                // here.
                item.LinkTo = itemUidForLinkedItem;
                // A fixed height of 9 is set on every linked button these methods create.
                item.Height = 9;
                ((LinkedButton)item.Specific).LinkedObject = linkedObject;
                return new B1LinkedButton(item, InnerB1Form);
            }
            catch (Exception ex)
            {
                // A failure from any step is turned into a plain Exception, and the item may
                // already have been added to the form by then.
                throw new Exception("Error adding LinkedButton " + itemUid + " (tied to " + itemUidForLinkedItem + "): " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a linkedbutton item to the form
        /// </summary>
        /// <param name="panelevel">The panelevel on which the linked button should be added</param>
        /// <param name="itemUid">Uid of the created item</param>
        /// <param name="itemUidForLinkedItem">The item that the linked button will be tied to</param>
        /// <param name="linkedObject">The object of the linked button</param>
        /// <returns>A linked button</returns>
        public B1LinkedButton AddToPane(int panelevel, string itemUid, string itemUidForLinkedItem, BoLinkedObject linkedObject = BoLinkedObject.lf_None)
        {
            try
            {
                // As in Add, a pane level of -1 leaves the button on all panes.
                Item item = CreateItem(itemUid, BoFormItemTypes.it_LINKED_BUTTON, panelevel);
                item.LinkTo = itemUidForLinkedItem;
                item.Height = 9;
                ((LinkedButton)item.Specific).LinkedObject = linkedObject;
                return new B1LinkedButton(item, InnerB1Form);
            }
            catch (Exception ex)
            {
                // A failure can leave a half-configured item on the form; the uid is then taken,
                // so a retry with the same uid fails.
                throw new Exception("Error adding LinkedButton " + itemUid + " (tied to " + itemUidForLinkedItem + "): " + ex.Message);
            }
        }

        /// <summary>
        /// Looking up by uid does not check that the item is actually a linked button.
        /// </summary>
        public new B1LinkedButton this[string uid]
        {
            get { return new B1LinkedButton(GetItem(uid), InnerB1Form); }
        }
    }
}
