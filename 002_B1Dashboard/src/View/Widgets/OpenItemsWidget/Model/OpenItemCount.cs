/*
 * Pairs an open-item list type with a description and a count. ToString gives the combo box text,
 * so a description "Orders" with count 3 shows as "Orders (3)". Count alone can change after
 * construction, and only inside the assembly.
 */
namespace B1Dashboard.View.Widgets.OpenItemsWidget.Model
{
    public class OpenItemCount
    {
        public OpenItemListType Type { get; private set; }
        public string Description { get; private set; }
        public int Count { get; internal set; }

        public OpenItemCount(OpenItemListType type, string description, int count)
        {
            Type = type;
            Description = description;
            Count = count;
        }

        public override string ToString()
        {
            return Description + @" (" + Count + @")";
        }
    }
}
