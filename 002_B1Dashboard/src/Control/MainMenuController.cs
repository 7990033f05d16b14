using SBO.UI;

namespace B1Dashboard.Control
{
    /// <summary>Finds the client's main menu window (form type 169), beside which the widget area is placed.</summary>
    public class MainMenuController
    {
        public const string MainMenuFormType = "169";

        /// <summary>The main menu form, or null when it is not open.</summary>
        public B1Form GetMainMenu()
        {
            return B1Form.GetFirstFormOfType(MainMenuFormType);
        }
    }
}
