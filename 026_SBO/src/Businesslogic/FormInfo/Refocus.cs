using SBO.UI;

namespace SBO.Businesslogic.FormInfo
{
    /// <summary>
    /// Gives the focus back to a form after items were added to it or changed in code: the form is
    /// selected again and the item that had the focus gets it back.
    /// </summary>
    public static class Refocus
    {
        public static void DoRefocus(B1Form form)
        {
            string activeItem = form.ActiveItem;
            form.Select();
            if (!string.IsNullOrEmpty(activeItem))
            {
                form.ActiveItem = activeItem;
            }
        }
    }
}
