/*
 * Holds a field alias and description with a flag saying whether to include the field; the private
 * setters fix all three values at construction.
 */
namespace ItemPlacementTool.Model
{
    public class UdfField{
        public bool Include { get; private set; }
        public string Alias { get; private set; }
        public string Description { get; private set; }

        public UdfField(bool include, string alias, string description)
        {
            Include = include;
            Alias = alias;
            Description = description;
        }
    }
}
