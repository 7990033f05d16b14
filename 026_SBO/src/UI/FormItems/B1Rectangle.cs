/*
 * Positions a group of form items inside a rectangle item: each PlaceItems overload puts the first
 * item 5 units in from the rectangle's left and top edges, then hands the whole list to the form's
 * PlaceItemsTakingItemHeightIntoAccount. Overloads differ only in taking items or their UIDs and
 * in passing explicit spacing.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1Rectangle : B1Item
    {
        public B1Rectangle(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        public void PlaceItems(int numberOfColumns, bool addLinks, params B1Item[] items)
        {
            // An empty list returns before touching any item or calling the form.
            if (items.Length == 0)
            {
                return;
            }
            // E.g. a rectangle at Left 100, Top 40 puts the first item at 105, 45; this is set
            // before the form call, which receives that item in the list too.
            items[0].Left = this.Left + 5;
            items[0].Top = this.Top + 5;
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, items);
        }

        public void PlaceItems(int numberOfColumns, bool addLinks, params string[] itemsUids)
        {
            if (itemsUids.Length == 0)
            {
                return;
            }
            // The UID is resolved through the form's Items collection so the first item can be
            // moved before the UIDs are passed on.
            B1Item b1Item = InnerForm.Items[itemsUids[0]];
            b1Item.Left = this.Left + 5;
            b1Item.Top = this.Top + 5;
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, itemsUids);
        }

        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params string[] itemsUids)
        {
            if (itemsUids.Length == 0)
            {
                return;
            }
            B1Item b1Item = InnerForm.Items[itemsUids[0]];
            b1Item.Left = this.Left + 5;
            b1Item.Top = this.Top + 5;
            // Spacing values are passed through unchanged; the 5-unit inset of the first item
            // stays fixed whatever spacing is given.
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, itemsUids);
        }

        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params B1Item[] items)
        {
            if (items.Length == 0)
            {
                return;
            }
            items[0].Left = this.Left + 5;
            items[0].Top = this.Top + 5;
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, items);
        }
    }
}
