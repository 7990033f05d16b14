/*
 * Maps form type "60020" to "85" so both share handling; other types pass through unchanged.
 */
namespace B1Print.Control.UI
{
    class UiFormTypeController
    {
        public static string CorrectFormtypeForUse(string formtype)
        {
            if (formtype == "60020")
            {
                return "85";
            }
            return formtype;
        }
    }
}
