/*
 * Shows one of several saved widget areas, each backed by its own WidgetAreaDocumentManager that
 * ViewModels pairs with its WidgetAreaView. On Load, InitializeViewModels reads the current user's
 * views, builds a manager for each and selects the first view, and the top menu is built
 * afterwards. SetCurrentView keeps every manager already placed in panelWorkarea but shows only
 * the selected one. GetPersistModel copies each manager's layout and widgets back into its view
 * for saving. The reload methods dispose every manager and rebuild from stored data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using B1Dashboard.Control;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using SBO.Logging;
using Shared.Control;
using B1Dashboard.View.Framework;

namespace B1Dashboard.View.Framework
{
    using SBO;
    using Shared;
    using Shared.Control;

    public partial class WidgetAreaUserControl : UserControl
    {
        /// <summary>
        /// Built in the constructor with this control; InitializeTopMenu and both reload methods
        /// ask it to rebuild the navigation menu.
        /// </summary>
        internal readonly TopMenuNavigationGuiCreator TopMenuNavigationGuiCreator;

        /// <summary>
        /// Set by InitializeViewModels and null before that; SetCurrentView reads it outside its
        /// try block, so it must only be called after Load has run.
        /// </summary>
        internal List<WidgetAreaViewModel> ViewModels { get; private set; }

        /// <summary>
        /// InitializeViewModels resets this to the first stored view whenever any views exist.
        /// </summary>
        internal WidgetAreaViewModel Current { get; set; }

        /// <summary>
        /// Lets ForceReloadOnStartupShow act only on its first call.
        /// </summary>
        private bool _firstShowAfterStartup = true;


        public WidgetAreaUserControl()
        {
            InitializeComponent();
            TopMenuNavigationGuiCreator = new TopMenuNavigationGuiCreator(this);
        }

        /// <summary>
        /// Returns with no change when there are no views. The view is matched with ==, and First
        /// throws, reported, if it is not in ViewModels. Managers already in the panel are hidden
        /// except the chosen one. A manager not yet in the panel is added and docked to fill it, so
        /// each manager is added once and later switches only toggle Visible.
        /// </summary>
        internal void SetCurrentView(WidgetAreaView viewToSet)
        {
            if (ViewModels.Count == 0)
            {
                return;
            }

            try
            {
                // set the view model for the view
                var viewModelToShow = ViewModels.First(x => x.View == viewToSet);

                // set the current widget area view
                Current = viewModelToShow;

                // hide any current document manager
                var documentManagerAlreadyInControl = false;
                foreach (var documentManager in panelWorkarea.Controls.OfType<WidgetAreaDocumentManager>())
                {
                    if (documentManager == viewModelToShow.DocumentManager)
                    {
                        documentManagerAlreadyInControl = true;
                    }
                    else
                    {
                        documentManager.Visible = false;
                    }
                }

                // add the new document manager
                if (documentManagerAlreadyInControl)
                {
                    viewModelToShow.DocumentManager.Visible = true;
                }
                else
                {
                    panelWorkarea.Controls.Add(viewModelToShow.DocumentManager);
                    viewModelToShow.DocumentManager.Dock = DockStyle.Fill;
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// The record gets a fresh Guid string as its LayoutGuid and goes into the current view's
        /// list before its manager places it. GetPersistModel later replaces that list with the
        /// manager's, which holds only placed widgets.
        /// </summary>
        internal void AddWidget(WidgetDefinition widget)
        {      
            try
            {
                var newWidget = new Widget(Guid.NewGuid().ToString(), widget.WidgetType, widget.UniqueIdentifier, widget.ConfigurationData);
                Current.View.Widgets.Add(newWidget);

                // add widget to the area
                Current.DocumentManager.AddWidget(newWidget);
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// Does nothing until Load has set Current.
        /// </summary>
        public void LoadStartupView()
        {
            if (Current != null)
                SetCurrentView(Current.View);
        }

        /// <summary>
        /// Saves the state of all views through the view controller for the current user name.
        /// </summary>
        public void DebugPersist()
        {
            var viewModel = GetPersistModel();
            var controller = new WidgetAreaViewController(UsernameController.GetUsername());

            controller.Save(viewModel);
        }

        /// <summary>
        /// Pairs a stored view with the manager that displays it; both references are fixed at
        /// construction.
        /// </summary>
        internal class WidgetAreaViewModel
        {
            public WidgetAreaViewModel(WidgetAreaView view, WidgetAreaDocumentManager documentManager)
            {
                View = view;
                DocumentManager = documentManager;
            }

            public WidgetAreaView View { get; }

            public WidgetAreaDocumentManager DocumentManager { get; }
        }

        /// <summary>
        /// Updates each view with its manager's Base64 layout and persisted widgets and returns the
        /// views in ViewModels order. An exception yields an empty list.
        /// </summary>
        public List<WidgetAreaView> GetPersistModel()
        {
            try
            {
                var viewModel = ViewModels;
                var meh = new List<WidgetAreaView>();

                foreach (var oehh in viewModel)
                {
                    var widgetArea = oehh.View;
                    var documentManager = oehh.DocumentManager;

                    widgetArea.LayoutSerializedAsBase64 = documentManager.GetLayout();
                    widgetArea.Widgets = documentManager.GetWidgetsToPersist();

                    meh.Add(widgetArea);
                }

                return meh;
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
                return new List<WidgetAreaView>();
            }
        }

        /// <summary>
        /// Views are loaded before the navigation menu is built.
        /// </summary>
        private void WidgetAreaUserControlLoad(object sender, EventArgs e)
        {
            try
            {
                InitializeViewModels();
                InitializeTopMenu();
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// ViewModels receives the new list before the loop, so views built before a failure stay
        /// available. Each manager restores its widgets before its layout, so the documents exist
        /// when the layout is loaded, and then starts its own refresh timer.
        /// </summary>
        private void InitializeViewModels()
        {
            try
            {
                var controller = new WidgetAreaViewController(UsernameController.GetUsername());
                var data = controller.GetAll();
                var viewModel = new List<WidgetAreaViewModel>();
                ViewModels = viewModel;

                foreach (var widgetAreaView in data)
                {
                    var modelView = new WidgetAreaDocumentManager();
                    modelView.RestoreControls(widgetAreaView.Widgets);
                    modelView.RestoreLayout(widgetAreaView.LayoutSerializedAsBase64);
                    modelView.StartRefreshTimer(widgetAreaView.RefreshRate);
                    viewModel.Add(new WidgetAreaViewModel(widgetAreaView, modelView));
                }

                if (viewModel.Count > 0)
                    Current = viewModel.First();
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        private void InitializeTopMenu()
        {
            try
            {
                TopMenuNavigationGuiCreator.ReloadNavigationMenu();
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// Refreshes only the current view's widgets, since other views have their own timers. A
        /// null Current is reported through the handler.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                Current.DocumentManager.RefreshData();
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// On the first call only, disposes every manager, reloads all views from storage, rebuilds
        /// the menu and shows Current, which after the reload is the first stored view. Later calls
        /// do nothing.
        /// </summary>
        public void ForceReloadOnStartupShow()
        {
            try
            {
                if (_firstShowAfterStartup)
                {
                    foreach (var viewModel in ViewModels)
                    {
                        viewModel.DocumentManager.Dispose();
                    }

                    ViewModels.Clear();

                    InitializeViewModels();
                    TopMenuNavigationGuiCreator.ReloadNavigationMenu();
                    SetCurrentView(Current.View);

                    _firstShowAfterStartup = false;
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// Does the same rebuild as ForceReloadOnStartupShow, but on every call. Because
        /// InitializeViewModels resets Current, the first stored view is shown afterwards. With no
        /// stored views, Current keeps its old value and SetCurrentView returns at once because
        /// ViewModels is empty.
        /// </summary>
        public void ReloadViewModels()
        {
            try
            {
                foreach (var viewmodel in ViewModels)
                {
                    viewmodel.DocumentManager.Dispose();
                }

                ViewModels.Clear();

                InitializeViewModels();
                TopMenuNavigationGuiCreator.ReloadNavigationMenu();

                if (Current != null)
                    SetCurrentView(Current.View);
            } 
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }
    }
}
