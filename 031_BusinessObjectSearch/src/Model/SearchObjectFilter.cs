/*
 * Holds one immutable field test: a field name, an Equal or Like operation, and an optional value.
 */
namespace BusinessObjectSearch.Model
{
    public class SearchObjectFilter
    {
        public SearchObjectFilter(string field, SearchOperation searchOperation, string value = null)
        {
                Field = field;
                SearchOperation = searchOperation;
                // Value stays null when the caller omits it.
                Value = value;
        }

        public string Field { get; private set; }

        public string Value { get; private set; }

        public SearchOperation SearchOperation { get; private set; }
    }
}
