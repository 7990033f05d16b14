/*
 * Builds the top bar of the dashboard area and rebuilds it on demand. The bar holds a main-menu
 * toggle, one check button per view, a user and company label, a refresh button, an optional
 * search box and a gear submenu. ReloadNavigationMenu is the only public way to build it: it
 * removes existing items from the bar manager, then CreateTopMenu creates and configures each
 * item, registers it in barManager.Items and links it into barTopMenu. Click handlers use the
 * parent control and Module, and several of them push slow work onto Task.Factory.StartNew so the
 * bar's own event returns quickly.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Search.Model;
using B1Search.View;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using Shared.Control;
using Font = System.Drawing.Font;


namespace B1Dashboard.View.Framework
{
    public class TopMenuNavigationGuiCreator
    {
        /// <summary>
        /// Owner control whose barManager, barTopMenu, view models and current view this class
        /// reads and changes.
        /// </summary>
        private readonly WidgetAreaUserControl _parent;
        private readonly MainMenuController _mainMenuController;

        private BarButtonItem _buttonShowHideMainMenu;
        private BarStaticItem _labelUserAndCompanyInformation;
        /// <summary>
        /// Holds one check item per view, in the order of _parent.ViewModels; MenuItemClick walks
        /// it to keep exactly one item checked.
        /// </summary>
        private List<BarCheckItem> _buttons;
        private BarEditItem _editTextSearch;
        private RepositoryItemSearchControl _repositoryItemSearchControl;
        private BarButtonItem _buttonRefresh;
        private BarSubItem _buttonMenu;
        /// <summary>
        /// These two are assigned only when CreateMenuButton finds that impersonation is permitted.
        /// </summary>
        private BarButtonItem _unimpersonate;
        private BarButtonItem _impersonate;

        /// <summary>
        /// Builds nothing yet; the bar appears only after ReloadNavigationMenu is called.
        /// </summary>
        public TopMenuNavigationGuiCreator(WidgetAreaUserControl parent)
        {
            _parent = parent;
            _mainMenuController = new MainMenuController();
        }

        /// <summary>
        /// Items are created, configured, added to the manager and then linked into the bar, and
        /// the links are added in this order.
        /// </summary>
        private void CreateTopMenu()
        {
            _buttonShowHideMainMenu = new BarButtonItem();
            _labelUserAndCompanyInformation = new BarStaticItem();
            _buttons = new List<BarCheckItem>();

            // The result is read once and reused, so the search box is created, configured,
            // registered and linked under the same decision.
            var b1SearchActive = B1SearchInteractionController.IsB1SearchActiveInThisDatabase();
            if (b1SearchActive)
            {
                _editTextSearch = new BarEditItem();
                _repositoryItemSearchControl = new RepositoryItemSearchControl();
            }

            _buttonRefresh = new BarButtonItem();
            _buttonMenu = new BarSubItem();

            // Create teh different topItems on barTopMenu
            CreateShowHideMainMenuButton();
            CreateUserAndCompanyInformation();
            CreateMenuItems();
            CreateRefreshButton();

            if (b1SearchActive)
            {
                CreateSearchMenu();
            }

            CreateMenuButton();

            // Add the items to the barmanager
            _parent.barManager.Items.Add(_buttonShowHideMainMenu);

            foreach (var button in _buttons)
            {
                _parent.barManager.Items.Add(button);
            }

            
            _parent.barManager.Items.Add(_labelUserAndCompanyInformation);

            _parent.barManager.Items.Add(_buttonRefresh);
            if (b1SearchActive)
            {
                _parent.barManager.Items.Add(_editTextSearch);
            }
            _parent.barManager.Items.Add(_buttonMenu);

            // Add the items to the currently used barmanager
            _parent.barTopMenu.ItemLinks.Add(_buttonShowHideMainMenu);

            foreach (var button in _buttons)
            {
                _parent.barTopMenu.ItemLinks.Add(button);
            }

            _parent.barTopMenu.ItemLinks.Add(_labelUserAndCompanyInformation);
            _parent.barTopMenu.ItemLinks.Add(_buttonRefresh);
            if (b1SearchActive)
            {
                _parent.barTopMenu.ItemLinks.Add(_editTextSearch);
            }
            _parent.barTopMenu.ItemLinks.Add(_buttonMenu);
        }

        /// <summary>
        /// On the first call every field is still null, so nothing is removed and the bar is simply
        /// built.
        /// </summary>
        public void ReloadNavigationMenu()
        {
            if (_buttonShowHideMainMenu != null)
            {
                _parent.barManager.Items.Remove(_buttonShowHideMainMenu);
            }

            if (_labelUserAndCompanyInformation != null)
            {
                _parent.barManager.Items.Remove(_labelUserAndCompanyInformation);
            }

            if (_buttons != null)
            {
                foreach (var button in _buttons)
                {
                    _parent.barManager.Items.Remove(button);
                }
            }

            if (_buttonRefresh != null)
            {
                _parent.barManager.Items.Remove(_buttonRefresh);
            }
           
            // The search box is removed only when it exists and B1 Search is still reported
            // active.
            if (_editTextSearch != null && B1SearchInteractionController.IsB1SearchActiveInThisDatabase())
            {
                _parent.barManager.Items.Remove(_editTextSearch);
            }
           
            if (_buttonMenu != null)
            {
                _parent.barManager.Items.Remove(_buttonMenu);
            }

            CreateTopMenu();
        }

        /// <summary>
        /// Add widget, settings and reload are always added; the two impersonation entries are
        /// added only for the permitted cases below.
        /// </summary>
        private void CreateMenuButton()
        {
            _buttonMenu.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            _buttonMenu.Glyph = Properties.Resources.Gear;
            _buttonMenu.Alignment = BarItemLinkAlignment.Right;

            var addWidget = new BarButtonItem(_parent.barTopMenu.Manager, IXVONIX.Translation.AddNewWidget) { Glyph = Properties.Resources.plus };
            addWidget.ItemClick += new ItemClickEventHandler(AddWidgetClick);
            _buttonMenu.AddItem(addWidget);

            var setting = new BarButtonItem(_parent.barTopMenu.Manager, IXVONIX.Translation.Settings) { Glyph = Properties.Resources.Gear };
            setting.ItemClick += new ItemClickEventHandler(SettingClick);
            _buttonMenu.AddItem(setting);

            var persist = new BarButtonItem(_parent.barTopMenu.Manager, IXVONIX.Translation.ReloadMyDashboardArea) { Glyph = Properties.Resources.reload };
            persist.ItemClick += new ItemClickEventHandler(ReloadClick);
            _buttonMenu.AddItem(persist);


            // Shown for a super user outside browser mode, or whenever the username is already
            // overwritten, so an impersonating session can always get back.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() || UsernameController.IsUsernameOverwritten())
            {
                _impersonate = new BarButtonItem(_parent.barTopMenu.Manager, IXVONIX.Translation.ImpersonateAUser) { Glyph = Properties.Resources.icon_user };
                _impersonate.ItemClick += new ItemClickEventHandler(ImpersonateClick);
                _buttonMenu.AddItem(_impersonate);

                _unimpersonate = new BarButtonItem(_parent.barTopMenu.Manager, IXVONIX.Translation.Unimpersonate) { Glyph = Properties.Resources.icon_user };
                _unimpersonate.ItemClick += new ItemClickEventHandler(UnimpersonateClick);
                _unimpersonate.Visibility = BarItemVisibility.Never;
                _buttonMenu.AddItem(_unimpersonate);

                // While impersonating, only Unimpersonate is visible; otherwise only Impersonate
                // is, since Unimpersonate starts hidden.
                if (UsernameController.IsUsernameOverwritten())
                {
                    _impersonate.Visibility =  BarItemVisibility.Never;
                    _unimpersonate.Visibility = BarItemVisibility.Always;
                }
            }

        }

        private void UnimpersonateClick(object sender, ItemClickEventArgs e)
        {
            // The layout and settings are saved before ResetUsername runs, and the dashboards are
            // reloaded only after it.
            Module.SaveDashboardLayout();
            Module.SaveUserSettingsNow();
            
            UsernameController.ResetUsername();

            Notification.StatusbarWarning(IXVONIX.Translation.RevertingToYourDashboard);
            Module.ReloadDashboards();
            Notification.StatusbarSuccess(IXVONIX.Translation.UnimpersonatedSuccessfully);

        }

        private void ImpersonateClick(object sender, ItemClickEventArgs e)
        {
            // The form is built on a worker task; its exceptions are caught there and shown
            // through Addon.ShowError, because an exception left inside the task would not reach
            // this handler.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    new SelectImpersonateUserForm();
                }
                catch (Exception error)
                {
                    Addon.ShowError(error);
                }
            });
        }

        /// <summary>
        /// Saves the current layout, reloads every dashboard, then clears the warning shown at the
        /// start.
        /// </summary>
        private void ReloadClick(object sender, ItemClickEventArgs e)
        {
            Notification.StatusbarWarning(IXVONIX.Translation.B1DashboardReloadingDashboards);
            
            Module.SaveDashboardLayout();
            Module.ReloadDashboards();

            Notification.StatusbarClear();
        }

        /// <summary>
        /// The wait cursor is restored in finally, so it resets even when DebugPersist throws.
        /// </summary>
        private void PersistData(object sender, ItemClickEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                _parent.DebugPersist();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
     
        /// <summary>
        /// Puts a 250-pixel search editor at the right of the bar and runs a search when Enter is
        /// pressed in it.
        /// </summary>
        private void CreateSearchMenu()
        {
            
            _editTextSearch.Alignment = BarItemLinkAlignment.Right;
            _editTextSearch.Width = 250;
            _editTextSearch.Edit = _repositoryItemSearchControl;

            _repositoryItemSearchControl.KeyDown += RepositoryItemSearchControlKeyDown;
        }


        /// <summary>
        /// Keys other than Return are ignored; the text comes from the sender as a TextEdit and is
        /// null if the sender is some other control.
        /// </summary>
        private void RepositoryItemSearchControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            var control = sender as DevExpress.XtraEditors.TextEdit;
            var searchTerm = control?.Text;

            if (!B1SearchInteractionController.IsB1SearchActiveInThisDatabase(true))
            {
                MessageBox.Show(IXVONIX.Translation.B1SearchIsNotAvaliableForSearchAtThisMoment);
                return;
            }

            // The search form opens on a worker task with the typed term and the business partner
            // search type.
            Task.Factory.StartNew(() => SearchForm.OpenForm(searchTerm, SearchType.BusinessPartners, string.Empty));
        }
      

  
        /// <summary>
        /// Clicking it asks the parent to refresh its data.
        /// </summary>
        private void CreateRefreshButton()
        {
            _buttonRefresh.Glyph = Properties.Resources.refresh;
            _buttonRefresh.Alignment = BarItemLinkAlignment.Right;
            _buttonRefresh.ItemClick += ButtonRefreshClick;
        }

        /// <summary>
        /// Only the first view starts checked: with three views the flags passed are true, false,
        /// false, and with none no buttons are made.
        /// </summary>
        private void CreateMenuItems()
        {
            bool firstMenu = true;
            foreach (var view in _parent.ViewModels)
            {
                CreateMenuItem(view.View, firstMenu);
                firstMenu = false;
            }

        }

        private void CreateUserAndCompanyInformation()
        {
            _labelUserAndCompanyInformation.Enabled = false;
            _labelUserAndCompanyInformation.TextAlignment = System.Drawing.StringAlignment.Far;
            _labelUserAndCompanyInformation.Alignment = BarItemLinkAlignment.Right;

            // PadLeft on an empty string gives five spaces, so the caption reads like "Name |
            // Company" followed by five spaces.
            string informationText = UserInformation.CurrentUser.Name + " | " + Addon.CurrentCompanyName + "".PadLeft(5, ' ');
            _labelUserAndCompanyInformation.Caption = informationText;
        }

        /// <summary>
        /// The arrow follows the main menu's visibility and is mirrored for Hebrew: a visible menu
        /// gives ArrowLeft normally and ArrowRight in Hebrew.
        /// </summary>
        private void CreateShowHideMainMenuButton()
        {
            var menu = _mainMenuController.GetMainMenu();
            // B1 Menu is altered depending on the mainmenu.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
            {
                _buttonShowHideMainMenu.Glyph = menu.Visible ? Properties.Resources.ArrowRight : Properties.Resources.ArrowLeft;
            }
            else
            {
                _buttonShowHideMainMenu.Glyph = menu.Visible ? Properties.Resources.ArrowLeft : Properties.Resources.ArrowRight;
            }

            _buttonShowHideMainMenu.Width = 25;
            _buttonShowHideMainMenu.Caption = "";
            _buttonShowHideMainMenu.ItemClick += ButtonShowHideMainMenuItemClick;
        }


        /// <summary>
        /// The check flag becomes the button's initial state; the view is stored on the button so a
        /// click can find it again.
        /// </summary>
        private void CreateMenuItem(Model.WidgetAreaView widgetAreaView, bool @checked)
        {
            var button = new BarCheckItem()
            {
                Checked = @checked,
            };


            // Six spaces on each side pad the title, for example "      Sales      ".
            string text = "".PadLeft(6, ' ');
            button.Caption = text + widgetAreaView.Title + text;

            // Hover and pressed states share a vertical gradient from gray 200,200,200 to white.
            int grayColor = 200;
            button.ItemAppearance.Hovered.BackColor2 = System.Drawing.Color.White;
            button.ItemAppearance.Hovered.BackColor = System.Drawing.Color.FromArgb(grayColor, grayColor, grayColor); 
            button.ItemAppearance.Hovered.GradientMode = LinearGradientMode .Vertical;

            button.ItemAppearance.Pressed.BackColor2 = System.Drawing.Color.White;
            button.ItemAppearance.Pressed.BackColor = System.Drawing.Color.FromArgb(grayColor, grayColor, grayColor);
            button.ItemAppearance.Pressed.GradientMode = LinearGradientMode.Vertical;

            button.ItemClick += MenuItemClick;
            button.Tag = widgetAreaView;
            _buttons.Add(button);

        }

        /// <summary>
        /// The buttons work like radio buttons: all are cleared, then the clicked one is checked,
        /// shown as the current view and saved in the user settings.
        /// </summary>
        private void MenuItemClick(object sender, ItemClickEventArgs e)
        {
         
            foreach (var button in _buttons)
            {
                button.Checked = false;
            }

            var item = e.Item as BarCheckItem;
            if (item != null)
            {
                item.Checked = true;
                var widgetAreaView = item.Tag as Model.WidgetAreaView;

                // A button without a view in its Tag stays checked, but the view and settings are
                // left unchanged.
                if (widgetAreaView != null)
                {
                    _parent.SetCurrentView(widgetAreaView);
                    Module.SaveUserSettingsNow();
                }
            }
        }

        /// <summary>
        /// The glyph comes from the visibility read before the toggle: a visible menu, about to be
        /// hidden, gets ArrowRight.
        /// </summary>
        private void ButtonShowHideMainMenuItemClick(object sender, ItemClickEventArgs e)
        {
            var menu = _mainMenuController.GetMainMenu();
            // B1 Menu is altered depending on the mainmenu.
            if (menu.Visible)
            {
                e.Item.Glyph = Properties.Resources.ArrowRight;
            }
            else
            {
                e.Item.Glyph = Properties.Resources.ArrowLeft;
            }


            // On a worker task the B1 menu item is activated, then the menu's visibility, left
            // edge and width are read to place the work area, and the settings are saved last.
            Task.Factory.StartNew(() =>
            {
                SBO.UI.B1MenuItem.ActivateMenuItem("1030");
                Module.PlaceWorkArea(menu.Visible, menu.Left, menu.Width);
                
                Module.SaveUserSettingsNow();
            });
        }

        /// <summary>
        /// With no current view the user is offered the settings form instead, since a widget needs
        /// a view to go into.
        /// </summary>
        private void AddWidgetClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (_parent.Current == null)
                {
                    var dialogResult = MessageBox.Show(IXVONIX.Translation.NoViewSAreDefinedWouldYouLikeToSetOneUpNow, IXVONIX.Translation.NoView, MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        new SettingsForm();
                    }

                }
                else
                {
                    new AddNewWidgetForm(_parent);
                }

            }
            catch (Exception exception)
            {
                UnhandledExceptionController.HandleException(exception);
            }
        }
     
        private void SettingClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new SettingsForm();
            }
            catch (Exception exception)
            {
                UnhandledExceptionController.HandleException(exception);
            }
        }

        private void ButtonRefreshClick(object sender, ItemClickEventArgs e)
        {
            _parent.RefreshData();
        }

        /// <summary>
        /// Lets other code keep the icon in step with the main menu, using the same mapping and
        /// Hebrew mirroring as CreateShowHideMainMenuButton.
        /// </summary>
        internal void SetShowHideMainMenuIcon(bool mainMenuVisible)
        {
            // B1 Menu is altered depending on the mainmenu.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
            {
                _buttonShowHideMainMenu.Glyph = mainMenuVisible ? Properties.Resources.ArrowRight : Properties.Resources.ArrowLeft;
            }
            else
            {
                _buttonShowHideMainMenu.Glyph = mainMenuVisible ? Properties.Resources.ArrowLeft : Properties.Resources.ArrowRight;
            }
        }

     
    }
}
