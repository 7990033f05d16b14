using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.HostedForm.Control;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using SBO.QuariFen.Control;
using SAPbouiCOM;

namespace SBO.QuariFen
{
    /// <summary>
    /// Base for add-on windows: it builds or loads the layout, forwards every event to the
    /// registered IB1UserControls, hosts desktop controls and re-applies anchors on resize.
    /// </summary>
    public abstract class ModuleFormAdapterEx : B1Form, IModuleFormEx
    {
        private readonly string _title;
        private readonly BoFormBorderStyle _borderStyle;
        internal readonly int _width;
        internal readonly int _height;
        private readonly string _udoType;
        /// <summary>
        /// Static and shared by all window types: it is set just before a history copy is created
        /// and cleared in SetupLogInstanceSupport, so it holds only for the next window that is
        /// built.
        /// </summary>
        private static bool _isNextFormAFormHistoryWindow;
        private IModule _owner;
        private LastValueItemCollection _lastValueItems;
        private readonly List<IB1UserControl> _b1UserControls;
        private readonly DotNetUserControlCollection _dotNetUserControls;
        private readonly LastValueController _lastValueController;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ModuleFormAdapterEx(string formType)
        {
            _lastValueController = new LastValueController();
            TypeEx = formType;
            _b1UserControls = new List<IB1UserControl>();
            _dotNetUserControls = new DotNetUserControlCollection(this);
            B1Anchors = new B1AnchorCollection(this);
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ModuleFormAdapterEx(string title, BoFormBorderStyle borderStyle, int width, int height, string udoType = null)
        {
            _lastValueController = new LastValueController();
            _b1UserControls = new List<IB1UserControl>();
            _dotNetUserControls = new DotNetUserControlCollection(this);
            B1Anchors = new B1AnchorCollection(this);
            _udoType = udoType;
            _title = title;
            _borderStyle = borderStyle;
            _width = width;
            _height = height;
            // The form type comes from the B1Form attribute, not from a parameter, so every
            // concrete subclass must carry one with a type of 1 to 20 characters or construction
            // throws.
            var tmpAttribute = Attribute.GetCustomAttribute(GetType(), typeof (B1FormAttribute)) as B1FormAttribute;
            if (tmpAttribute == null)
            {
                throw new Exception("Remember to add a B1Form attribute to your form instance before using it. Form title: " + title);
            }
            if (string.IsNullOrEmpty(tmpAttribute.FormType))
            {
                throw new Exception("Form type not provided in you B1Form Attribute");
            }
            if (tmpAttribute.FormType.Length > 20)
            {
                throw new Exception("Form type can max be 20 chars. Yours is: " + tmpAttribute.FormType + " - " + tmpAttribute.FormType.Length + "chars");
            }
            TypeEx = tmpAttribute.FormType;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadedFromXml()
        {
            List<LogInstanceTableReplace> tableReplacements = null;
            // History copies must read from the log tables, so the table replacements are worked
            // out before the cached XML is loaded.
            if (_isNextFormAFormHistoryWindow)
            {
                tableReplacements = LogInstanceHelper.GetNeededReplacementsForUdo(_udoType);
            }
            var path = GetPathFromXml(TypeEx);
            // The cached XML is used only if it exists and the add-on is not in XML mode;
            // otherwise the form is built in code and design notification starts.
            if (File.Exists(path) && !AddonData.IsXmlMode)
            {
                LoadFormFromXml(path, B1Form.GenerateUniqueFormUid(), tableReplacements);

                // Both paths register the window with the controller before returning, so it
                // receives routed events whichever way it was built.
                ModuleFormAdapterExFormController.AddNewForm(this);
                return true;
            }
            CreateInnerForm(B1Form.GenerateUniqueFormUid(), _title, _width, _height, TypeEx, _borderStyle, _udoType, true);
            SetupFormItemCollections();
            BeginDesignNotification();

            ModuleFormAdapterExFormController.AddNewForm(this);
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPathFromXml(string formType)
        {
            // The file name holds both form type and language, so each language keeps its own
            // cached layout, e.g. a type of "MYFORM" with language 3 gives "MYFORM_3.xml".
            return string.Format(@"{0}\{1}_{2}.xml", Addon.AddonData.GetUserCachedDataFolder(), formType, Addon.LanguageIdentifier);
        }

        public string FormType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return TypeEx;
            }
        }

        /// <summary>
        /// Triggered everytime an item event occurs on the form
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventItem(B1ItemEvent pVal)
        {

            foreach (var userControl in _b1UserControls)
            {
                userControl.EventItem(pVal);
            }
            // Hosted controls are resized before the anchors are reapplied, and only on resize
            // events.
            if (pVal.IsFormResized(this))
            { //Every time the form gets resized, send a resize event on the host window as well
                foreach (var userControl in DotNetUserControls.Controls)
                {
                    userControl.CreatedUserControl.HandleResize(userControl.Placement, this);
                }
                B1Anchors.Resize();
            }
            if (pVal.IsFormClosed())
            { //Automatically shutdown and dispose the correct host form windows when this form gets closed.
                DotNetUserControls.Controls
                    .ForEach((x) =>
                                 {
                                     // Disposal is marshalled to the UI thread that owns each
                                     // control; controls without a handle or already disposed are
                                     // skipped, because Invoke would throw on them.
                                     if (x.CreatedUserControl.IsHandleCreated && !x.CreatedUserControl.IsDisposed)
                                     {
                                         x.CreatedUserControl.Invoke((MethodInvoker)(() => x.CreatedUserControl.Dispose()));
                                     }
                                 });
            }
        }

        /// <summary>
        /// Triggered everytime a menu event occurs
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventMenu(B1MenuEvent pVal)
        {
            foreach (var userControl in _b1UserControls)
            {
                userControl.EventMenu(pVal);
            }
        }

        /// <summary>
        /// Triggered everytime a data event occurs on the form
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventFormData(B1FormDataEvent pVal)
        {
            foreach (var userControl in _b1UserControls)
            {
                userControl.EventFormData(pVal);
            }
        }

        /// <summary>
        /// Triggered everytime a rightclick event occurs on the form
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventRightClick(B1RightClickEvent pVal)
        {
            foreach (var userControl in _b1UserControls)
            {
                userControl.EventRightClick(pVal);
            }
        }

        /// <summary>
        /// Triggered everytime an external event occurs
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventExternal(ExternalEvent pVal)
        {
            foreach (var userControl in _b1UserControls)
            {
                userControl.EventExternal(pVal);
            }
        }

        /// <summary>
        /// Triggered everytime a widget event occurs on the form
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventWidget(B1WidgetEvent pVal)
        {
            foreach (var userControl in _b1UserControls)
            {
                userControl.EventWidget(pVal);
            }
        }

        /// <summary>
        /// Override this method in your class to choose which controls you want to auto save and restore when you close and reopen the form, respectively
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetupLastValueItems()
        {

        }

        /// <summary>
        /// Manually triggers the last value load
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadLastValues()
        {
            // Load failures only show a status bar warning so the window still opens; saving has
            // no such guard and lets exceptions through.
            try
            {
                _lastValueController.LoadLastValues(this, LastValueItems);
            }
            catch (Exception e)
            {
                Notification.StatusbarWarning("Could not load last saved values: " + e.Message);
            }
        }

        /// <summary>
        /// Manually triggers the saving of LastValues
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveLastValues()
        {
            _lastValueController.SaveLastValues(this, LastValueItems);
        }

        /// <summary> 
        /// Triggered when show help is selected by the user 
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ShowHelp(Model.HelpEventArgs e)
        {
        }

        /// <summary>
        /// Gets the module that is currently running.
        /// </summary>
        public IModule Owner
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_owner != null)
                {
                    return _owner;
                }
                // Takes the first concrete IModule type in the subclass's assembly and matches it
                // by exact type against the running modules; the result is cached in _owner.
                var type = GetType().Assembly.GetTypes().First(x => typeof(IModule).IsAssignableFrom(x) && !x.IsAbstract);

                for (int i = 0; i < Addon.AddonModules.Count; i++)
                {
                    var addonModule = Addon.AddonModules[i];
                    if (addonModule.GetType() == type)
                    {
                        _owner = addonModule;
                        return addonModule;
                    }
                }
                // Thrown when no running module has that type, e.g. when the assembly's module has
                // not been added to AddonModules.
                throw new Exception("Could not find the running module. If you get this exception you are doing something wrong :)");
            }
        }

        /// <summary>
        /// Opens the helpfile for the current module, topic id can also be included to open help to a certain topic (current used for tutorials) 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenHelpFile(string topicId = null)
        {
            HelpController.LaunchHelpFileIfRequired(Owner, new Model.HelpEventArgs(true, topicId));
        }

        /// <summary>
        /// Item collection used for saving and restoring last values                 
        /// Set these items in SetupLastValueItems
        /// </summary>
        protected LastValueItemCollection LastValueItems
        {
            get
            {
                return _lastValueItems;
            }
            private set
            {
                _lastValueItems = value;
            }
        }

        /// <summary>
        /// Returns a collection of all the IB1UserControls contained within this Form. 
        /// Such B1UserControls will automatically receive events triggered on the form
        /// </summary>
        public List<IB1UserControl> B1UserControls
        {
            get
            {
                return _b1UserControls;
            }
        }

        /// <summary>
        /// Returns a collection of all the DotNetUserControls contained within this Form.
        /// </summary>
        public DotNetUserControlCollection DotNetUserControls
        {
            get
            {
                return _dotNetUserControls;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetupLogInstanceSupport()
        {
            // Ordinary windows subscribe to history open requests. A history copy does not
            // subscribe; it only clears the shared flag so the next window is built normally.
            if (!_isNextFormAFormHistoryWindow)
            {
                ModuleFormAdapterExFormController.SubscribeLogInstanceOpen(this);
            }
            else
            {
                _isNextFormAFormHistoryWindow = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened(B1ItemEvent pVal)
        {
            // Reacts only to a double-click on data rows of matrix "3" on form type "285", before
            // the action runs; row 0 is excluded.
            if (pVal.FormTypeEx == ID.FormType.ChangeLog && pVal.IsDoubleClick("3", EventState.BeforeAction) && pVal.Row != 0)
            {
                var row = B1Form.GetForm(pVal.FormUID).Matrixes["3"].Rows.SelectedRows.FirstOrDefault();
                // The row is handled only when its column "5" matches this window's udo type, so
                // other object types keep their default behaviour.
                if (row != null && row.GetValueAsString("5") == _udoType)
                {
                    // Setting BubbleEvent false stops the default handling of the double-click,
                    // because this code opens the record itself.
                    pVal.BubbleEvent = false;
                    var udoCode = row.GetValueAsString("6");

                    var instance = row.GetValueAsInteger("1");
                    // The flag must be set before the new instance is constructed so that its
                    // loading and setup take the history path.
                    _isNextFormAFormHistoryWindow = true;
                    // Needs a public parameterless constructor on the concrete type; if the cast
                    // gives null, an error is shown and true is still returned because the event
                    // was already taken.
                    var newForm = Activator.CreateInstance(GetType()) as ModuleFormAdapterEx;
                    if (newForm == null)
                    {
                        Notification.StatusbarError(SboTranslation.FormNotReadyForHistoryModePleaseCloseAndReopenTheForm);
                        return true;
                    }
                    // The form is frozen while the logged data loads, and the extra actions run
                    // only when the load reports success.
                    using (newForm.Freeze())
                    {
                        if (LogInstanceHelper.LoadLogInstanceDataAndDisableForm(newForm, _udoType, udoCode, instance, LogInstanceHelper.GetNeededReplacementsForUdo(_udoType)))
                        {
                            newForm.LogInstanceOpenAdditionalActions(new LogInstanceOpenEventArgs(_udoType, udoCode, instance));
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Triggers right after the data on the form is loaded from the original form. 
        /// You can override this method in order to call methods that edit data loaded
        /// from the original form (budget invoice, time/material invoice etc.)
        /// </summary>
        /// <param name="e">Instance of LogInstanceOpenEventArgs containing udo code, key and instance of form loaded</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
        {

        }


        public class LogInstanceOpenEventArgs
        {
            public string UdoCode { get; set; }
            /// <summary>
            /// Key is filled from the udo code read from the clicked row, while UdoCode holds the
            /// udo type.
            /// </summary>
            public string Key { get; private set; }
            public int Instance { get; set; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal LogInstanceOpenEventArgs(string udoCode, string key, int instance)
            {
                UdoCode = udoCode;
                Key = key;
                Instance = instance;
            }
        }

        public int PaneLevel
        {
            get
            {
                return InnerForm.PaneLevel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The pane is set on the inner form first, then hosted controls are shown or
                // hidden for the new pane.
                InnerForm.PaneLevel = value;
                DotNetUserControls.HandlePanelevelSwitch(value);
            }
        }
        public B1AnchorCollection B1Anchors { get; set; }
    }
}
