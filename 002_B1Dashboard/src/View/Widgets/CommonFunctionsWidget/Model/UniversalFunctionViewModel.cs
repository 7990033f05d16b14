/*
 * Read-only holder of a code, name and type string, all fixed at construction.
 */
namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.Model
{
    public class UniversalFunctionViewModel
    {
        public string Code { get; private set; }

        public string Name { get; private set; }

        public string Type { get; private set; }


        public UniversalFunctionViewModel(string code, string name, string type)
        {
            Code = code;
            Name = name;
            Type = type;
        }
    }
}
