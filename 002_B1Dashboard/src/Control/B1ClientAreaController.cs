using System.Collections.Generic;
using System.Windows.Forms;
using B1Dashboard.Model;
using B1Dashboard.View.Framework;

namespace B1Dashboard.Control
{
    /// <summary>The window holding the widget area inside the client's work area.</summary>
    public class B1ClientArea : Form
    {
        public WidgetAreaUserControl WidgetArea { get; private set; }

        public B1ClientArea()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            WidgetArea = new WidgetAreaUserControl { Dock = DockStyle.Fill };
            Controls.Add(WidgetArea);
        }
    }

    /// <summary>
    /// Places the widget area in the client's window, beside the main menu, and shows, hides,
    /// reloads and persists it.
    /// </summary>
    public class B1ClientAreaController
    {
        public B1ClientArea B1ClientArea { get; private set; }

        public bool IsLoaded { get; private set; }

        public bool IsWidgetAreaVisible
        {
            get { return B1ClientArea != null && B1ClientArea.Visible; }
        }

        /// <summary>
        /// Creates the widget area (showing it loads the user's views and the top bar), shows the
        /// start-up view and applies the user's saved start-up choices for the area and the main menu.
        /// </summary>
        public void InitializeShell()
        {
            if (B1ClientArea == null)
            {
                B1ClientArea = new B1ClientArea();
            }
            var setting = new UserSettingsController(Shared.Control.UsernameController.GetUsername()).GetUserSetting();
            var mainMenu = new MainMenuController().GetMainMenu();
            if (mainMenu != null && !setting.ShowMainMenuOnStartup)
            {
                mainMenu.Visible = false;
            }
            ShowDashboardArea();
            B1ClientArea.WidgetArea.LoadStartupView();
            IsLoaded = true;
            PlaceWorkArea(mainMenu != null && mainMenu.Visible, mainMenu == null ? 0 : mainMenu.Left, mainMenu == null ? 0 : mainMenu.Width);
            if (!setting.ShowWidgetAreaOnStartup)
            {
                HideDashboardArea();
            }
        }

        public List<WidgetAreaView> GetPersistModel()
        {
            return B1ClientArea.WidgetArea.GetPersistModel();
        }

        /// <summary>The area fills the client's work area to the right of a visible main menu.</summary>
        public void PlaceWorkArea(bool mainMenuVisible, int mainMenuLeft, int mainMenuWidth)
        {
            if (B1ClientArea == null)
            {
                return;
            }
            B1ClientArea.Left = mainMenuVisible ? mainMenuLeft + mainMenuWidth : 0;
            B1ClientArea.WidgetArea.TopMenuNavigationGuiCreator.SetShowHideMainMenuIcon(mainMenuVisible);
        }

        public void ShowDashboardArea()
        {
            if (B1ClientArea != null)
            {
                B1ClientArea.Show();
            }
        }

        public void HideDashboardArea()
        {
            if (B1ClientArea != null)
            {
                B1ClientArea.Hide();
            }
        }

        /// <summary>Reads the views from the database again and shows the start-up view.</summary>
        public void Reload()
        {
            if (B1ClientArea == null)
            {
                return;
            }
            B1ClientArea.WidgetArea.ReloadViewModels();
        }
    }
}
