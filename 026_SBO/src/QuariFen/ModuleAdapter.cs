using System;
using System.Collections.Generic;
using System.Linq;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;

namespace SBO.QuariFen
{
    /// <summary>
    /// The base class of the add-on's business logic. This class must be implemented for an add-on project.
    /// </summary>
    public abstract class ModuleAdapter : IModule
    {
        #region Private Fields

        /// <summary>
        /// A collection of every IModuleForm instance within in this module.
        /// </summary>
        private readonly ModuleFormCollection _moduleForms;

     
        /// <summary>
        /// The AddonData instance for the actual add-on which is using this module.
        /// </summary>
        private AddonData _addonData;

        /// <summary>
        /// An identifier used to specify this add-on to the SBO Anchor Server.
        /// </summary>
        private string _moduleProductIdentifier;
      
        /// <summary>
        /// Handles the events this module listens for and the forms it listens for, and only broadcasts those events to this module for those specified forms.
        /// </summary>
        private AddonEventFilter _eventFilter;

        /// <summary>
        /// Whether or not an anchor server license check is required for this module to run.
        /// </summary>
        private bool _moduleLicenseCheck;

        /// <summary>
        /// In the event that this module's help file has been overwritten to display a message,
        /// this field will contain the name of this module's help file
        /// </summary>
        private string _overwrittenHelpFileName;
        #endregion

        #region Constructor

        /// <summary>
        /// Defaults: an empty event filter, no registered forms, no licence check and an empty
        /// product identifier until a derived module sets them.
        /// </summary>
        protected ModuleAdapter(AddonData addonData)
        {
            this.AddonData = addonData;
            EventFilter = new AddonEventFilter();
            _moduleForms = new ModuleFormCollection();
            ModuleLicenseCheck = false;
            ModuleProductIdentifier = string.Empty;
        }

        #endregion

        #region Public Properties

        protected ModuleFormCollection ModuleForms
        {
            get { return _moduleForms; }
        }
        /// <summary>
        /// The <see cref="AddonData"/> instance for the actual add-on which is using this module.
        /// </summary>
        public AddonData AddonData
        {
            get { return _addonData; }
            protected set { _addonData = value; }
        }

        /// <summary>
        /// An identifier for this add-on that will be displayed by the SBO Anchor Server when refereencing this add-on.
        /// </summary>
        public string ModuleProductIdentifier
        {
            get { return _moduleProductIdentifier; }
            set { _moduleProductIdentifier = value; }
        }
        
        /// <summary>
        /// Handles the events this module listens for and the forms it listens for, and only broadcasts those events to this module for those specified forms.
        /// </summary>
        public AddonEventFilter EventFilter
        {
            get { return _eventFilter; }
            protected set { _eventFilter = value; }
        }
        /// <summary>
        /// Whether or not an anchor server license check is required for this module to run.
        /// </summary>
        public bool ModuleLicenseCheck
        {
            get { return _moduleLicenseCheck; }
            set { _moduleLicenseCheck = value; }
        }

        /// <summary>
        /// In the event that this module's help file has been overwritten to display a message,
        /// this field will contain the name of this module's help file
        /// </summary>
        public string OverwrittenHelpFileName {
            get { return _overwrittenHelpFileName; }
            set { _overwrittenHelpFileName = value; }
        }

        #endregion

        #region Default Event Handlers

        /// <summary>
        /// Handles events that are sent directly to the calling form that this module contains.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The ex-form controller runs before the module's own forms for item events, as it
            // does for menu, right click, external, form data and widget events.
            ModuleFormAdapterExFormController.EventItem(pVal, this);
            foreach (IModuleForm form in ModuleForms)
            {
                // Every registered form is pointed at the event's form before it handles the
                // event, whether or not the event belongs to it; a form reading CurrentForm later
                // sees the last dispatched form.
                form.CurrentForm = eventForm;
                form.EventItem(pVal, eventForm);
            }
        }

        /// <summary>
        /// Handles events that are sent when a menu event occurs inside the calling form that this module contains.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The shared ex-form controller sees each menu event before any registered form, so it
            // can act on or trap the event first.
            ModuleFormAdapterExFormController.EventMenu(pVal, this, eventForm);
            foreach (IModuleForm form in ModuleForms) { 
                form.CurrentForm = eventForm;
                form.EventMenu(pVal, eventForm);

                // if bubbles, it did not get trapped by the any modules
                if (pVal.BubbleEvent) {
                    // check for help events and determines if the whole module will handle it or just the form
                    HelpController.ProcessHelpEventModuleFormAdapter(pVal, this, form as ModuleFormAdapter, eventForm);
                }
            }
        }

        /// <summary>
        /// Handles events that are sent when a print event occurs inside the calling form that this module contains.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm form in ModuleForms) {
                form.CurrentForm = eventForm;
                form.EventPrint(pVal, eventForm);
            }
        }

        /// <summary>
        /// Handles events that are sent when a progress bar is being handled inside the calling form that this module contains.
        /// </summary>
        /// <param name="pVal"></param>
        public virtual void EventProgressBar(B1ProgressBarEvent pVal)
        {
            // Progress bar and status bar events carry no form, so CurrentForm is left as the last
            // dispatched form.
            foreach (IModuleForm form in ModuleForms)
                form.EventProgressBar(pVal);
        }

        /// <summary>
        /// Handles events that are sent when a reporting application is opened on a frame and is given data by the calling form that this module contains.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm form in ModuleForms) {
                form.CurrentForm = eventForm;
                form.EventReportData(pVal, eventForm);
            }
        }

        /// <summary>
        /// Handles events that are sent when a right click occurs inside the calling form that this module contains.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            ModuleFormAdapterExFormController.EventRightClick(pVal, this);
            // Unlike the other form-bound events, right clicks do not update CurrentForm before
            // each form handles them.
            foreach (IModuleForm form in ModuleForms)
                form.EventRightClick(pVal, eventForm);
        }

        /// <summary>
        /// Handles events that are sent when a status bar message is sent while the calling form that this module contains is in focus.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="messageType"></param>
        public virtual void EventStatusBar(string text, BoStatusBarMessageType messageType)
        {
            foreach (IModuleForm form in ModuleForms)
                form.EventStatusBar(text, messageType);
        }

        /// <summary>
        /// Handles events that are sent when external entities interact with  the calling form that this module contains (ex. Excel)
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventExternal(ExternalEvent pVal, B1Form eventForm) {
            
            ModuleFormAdapterExFormController.EventExternal(pVal, this);
            
            foreach (IModuleForm form in ModuleForms) {

                form.CurrentForm = eventForm;
                form.EventExternal(pVal, eventForm);
            }
        }

        /// <summary>
        /// Handles events that are sent on a form data event (ex. Add, Update) from a special form, these events will only fire if the legacy form event manager are implemented.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public virtual void EventFormData(B1FormDataEvent pVal, B1Form eventForm) {
            
            ModuleFormAdapterExFormController.EventFormData(pVal, this);
            
            foreach (IModuleForm form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventFormData(pVal,eventForm);
            }

        }

        #endregion

        #region Default Processing Methods

        /// <summary>
        /// Each module must supply its own filter; no default is provided because the filter
        /// decides which events and forms reach this module.
        /// </summary>
        public abstract AddonEventFilter SetupEventFilter();

        public virtual void SetupData()
        {

        }

        public virtual void PostStartup()
        {
            
        }

        /// <summary>
        /// Implementations set metadataChanges to true when they alter fields, so the caller can
        /// tell that metadata changed; left untouched it keeps the caller's value.
        /// </summary>
        public virtual void SetupFields(ref bool metadataChanges)
        {

        }

        /// <summary>
        /// Not virtual: language lookup always goes through the controller using the module passed
        /// in, which may be a derived instance rather than this base type.
        /// </summary>
        public void SetupLanguageAutomatically(IModule callingModule)
        {
            ModuleAdapterController.FindAndApplyLanguages(callingModule);
        }
        
        public virtual void SetupLanguage()
        {

        }

        public virtual void SetupMenuItems()
        {
            
        }

        public virtual void SetupUDO(ref bool metadataChanges)
        {
            
        }

        public virtual void SetupTables(ref bool metadataChanges)
        {
            
        }

        public virtual void SetupKeys(ref bool metadataChanges)
        {
            
        }

        public virtual void RemoveMenuItems()
        {

        }

        /// <summary>
        /// Null means the module defines no user permission tree.
        /// </summary>
        public virtual PermissionTree SetupUserPermissionTree()
        {
            return null;
        }

        public virtual List<HelpButtonEntry> SetupHelpButtons()
        {
            // Returns an empty list rather than null, so callers can enumerate the result without
            // a null check.
            return new List<HelpButtonEntry>();
        }

        /// <summary>
        /// Null means the module reports no feedback module.
        /// </summary>
        public virtual FeedbackModule ReportFeedback()
        {
            return null;
        }

        public virtual void RegisterModuleFormsAutomatically(IModule callingModule)
        {
            // Found forms are added to this module's own collection, so they then receive every
            // event dispatched by the handlers above.
            ModuleFormAdapterController.FindAndRegisterIModuleForms(callingModule, this.ModuleForms, this.AddonData);
        }

        public virtual void RegisterHostedB1FormsAutomatically(IModule callingModule)
        {
            HostedB1FormAdapterController.FindAndRegisterHostedB1Forms(callingModule, this.AddonData);
        }

        /// <summary>
        /// Both versions are given so an override can run only the steps between them, for example
        /// only steps newer than previousVersion.
        /// </summary>
        public virtual void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {

        }

        public virtual void PostLicenseCheck(Status licenseStatus) {
            
        }

        public virtual void EventShutdown(bool fullShutdown) {
            
        }

        public virtual void SetupWidgets() {
            
        }

        public virtual void EventWidget(B1WidgetEvent pVal) {

            ModuleFormAdapterExFormController.EventWidget(pVal, this);

            foreach(IModuleForm form in ModuleForms) {
                // Widget events carry their form inside the event, so CurrentForm is taken from
                // pVal rather than a separate argument.
                form.CurrentForm =pVal.B1Form;
                form.EventWidget(pVal);
            }
        }



        /// <summary>
        /// Not virtual: the ex-form controller always sets up its last-value items first, then each
        /// registered form sets up its own.
        /// </summary>
        public void SetupLastValueItems() {
           
            ModuleFormAdapterExFormController.SetupLastValueItems(this);

            foreach(IModuleForm form in ModuleForms) {
                form.SetupLastValueItems();
            }
        }

        public virtual List<DeadFormAction> SetupDebugDeadFormActions()
        {
            // Null means no debug dead-form actions are defined.
            return null; 
        }
        #endregion
    }
}
