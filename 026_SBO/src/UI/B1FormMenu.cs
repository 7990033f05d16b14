namespace SBO.UI
{
    /// <summary>
    /// Represents the SAPbouiCOM.Menus object in a B1Way style, it wraps the Menus object and adds some more functionality
    /// </summary>
    public class B1FormMenu
    {
        private readonly SAPbouiCOM.Menus _innerMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="B1FormMenu"/> class.
        /// </summary>
        /// <param name="innerMenu">The inner menu.</param>
        public B1FormMenu(SAPbouiCOM.Menus innerMenu)
        {
            _innerMenu = innerMenu;
        }

        /// <summary>
        /// Adds a menu header
        /// </summary>
        /// <param name="menuUid">The menu uid.</param>
        /// <param name="title">The title.</param>
        /// <param name="position">The position.</param>
        /// <param name="image">The image.</param>
        public B1MenuItem AddMenuHeader(string menuUid, string title, int position, string image)
        {
            // Headers are created as popup menus so that entries and separators can be added
            // beneath them, unlike string entries. The image and position are passed through to
            // CreateMenuItem unchanged.
            return B1MenuItem.CreateMenuItem(menuUid, title, image, position, SAPbouiCOM.BoMenuType.mt_POPUP, _innerMenu);
        }
        /// <summary>
        /// <see cref="AddMenuHeader(string, string, int, string)"/>
        /// </summary>
        public B1MenuItem AddMenuHeader(string menuUid, string title, string image)
        {
            // A position of -1 is the value every overload without an explicit position passes on
            // to CreateMenuItem.
            return this.AddMenuHeader(menuUid, title, -1, image);
        }
        /// <summary>
        /// <see cref="AddMenuHeader(string, string, int, string)"/>
        /// </summary>
        public B1MenuItem AddMenuHeader(string menuUid, string title, int position)
        {
            // The image defaults to an empty string, not null, when none is given.
            return this.AddMenuHeader(menuUid, title, position, string.Empty);
        }
        /// <summary>
        /// <see cref="AddMenuHeader(string, string, int, string)"/>
        /// </summary>
        public B1MenuItem AddMenuHeader(string menuUid, string title)
        {
            return this.AddMenuHeader(menuUid, title, -1, string.Empty);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="menuUid">The menu uid.</param>
        /// <param name="title">The title.</param>
        /// <param name="position">The position.</param>
        public B1MenuItem AddMenuItem(string menuUid, string title, int position)
        {
            // Plain entries pass a null image, so only headers carry one.
            return B1MenuItem.CreateMenuItem(menuUid, title, null, position, SAPbouiCOM.BoMenuType.mt_STRING, _innerMenu);
        }

        /// <summary>
        /// <see cref="AddMenuItem(string, string, int)"/>
        /// </summary>
        public B1MenuItem AddMenuItem(string menuUid, string title)
        {
            return AddMenuItem(menuUid, title, -1);
        }

        /// <summary>
        /// Adds the seperator.
        /// </summary>
        /// <param name="menuUid">The menu uid.</param>
        /// <param name="position">The position.</param>
        public B1MenuItem AddSeperator(string menuUid, int position)
        {
            // Separators carry neither a title nor an image; only the uid and position reach
            // CreateMenuItem.
            return B1MenuItem.CreateMenuItem(menuUid, null, null, position, SAPbouiCOM.BoMenuType.mt_SEPERATOR, _innerMenu);
        }

        /// <summary>
        /// <see cref="AddSeperator(string , int)"/>
        /// </summary>
        public B1MenuItem AddSeperator(string menuUid)
        {
            // Leaving out the position passes -1, the same default used for headers and entries.
            return AddSeperator(menuUid, -1);
        }
    }
}
