using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SAPbouiCOM;

namespace SBO.UI
{
    /// <summary>
    ///     Inner class for the actual form that is used in SAP.
    /// </summary>
    public class B1Form 
    {
        /// <summary>
        /// Some DLLs may want to disable the external event. Default is true.
        /// <remarks>DLLs that subscribe to events from the PluginDLL will need this event in order to work properly</remarks>
        /// </summary>
        public static bool SendExternalEventOnLoadOfXmlForm = true;

        /// <summary>Backing property for UniqueID</summary>
        private readonly string _formUid;

        /// <summary>Inner B1Form</summary>
        private Form _innerForm;

        /// <summary>
        ///     Inner Form Items - contains all the items visible on this form.
        /// </summary>
        private Items _innerFormItems;

        /// <summary>
        ///     Inner Data Sources - contains all the data sources.
        /// </summary>
        private DataSource _innerFormDataSources;

        /// <summary>
        ///     Inner User Data Sources - contains all the UserDatasources.
        /// </summary>
        private UserDataSources _innerFormUserDataSources;

        /// <summary>
        ///     Inner DB Data Sources - contains all the Dbdatasources.
        /// </summary>
        private DBDataSources _innerFormDbDatasources;

        /// <summary>
        ///     Inner Data Tables - contains all the DataTables.
        /// </summary>
        private DataTables _innerFormDataTables;

        /// <summary>
        ///     Inner choose from lists
        /// </summary>
        private SAPbouiCOM.ChooseFromListCollection _innerFormChooseFromLists;
        private String _cachedTypeEx;
        private bool? _cachedIsSystem;
        private String _cachedUniqueId;

        private bool _firstTryActivateUniversalFunction;
        private int _wantedHeight;
        private static List<string> _formsThatAreNotWidgetForms;

        #region Constructors

        /// <summary>
        ///     Creates an empty B1Form
        /// </summary>
        internal B1Form()
        {
            _firstTryActivateUniversalFunction = true;
        }

        /// <summary>
        ///     Creates the inner form with the following values
        ///     Modal, Mode: BoFormMode.fm_OK_MODE, ObjectType: objectType
        ///     Type: formType, TypeCount, AutoManaged: true,
        /// </summary>
        /// <param name="title">Title of form</param>
        /// <param name="formType">TypeEX/TypeCount</param>
        /// <param name="borderType">Sets the border</param>
        /// <param name="width">Width of form</param>
        /// <param name="height">Height of form</param>
        /// <param name="objectType">System object that the form represents (the document type / inventory , etc.)</param>
        /// <param name="autoButtons">Automatically add ok/cancel buttons.</param>
        /// <exception cref="FormCreationException"> Thrown upon creation errors</exception>
        public B1Form(String title, String formType, BoFormBorderStyle borderType, int width, int height, string objectType, bool autoButtons = false)
        {
            _firstTryActivateUniversalFunction = true;

            // Sets the TypeEx cache before creation, so TypeEx needs no client call afterwards.
            TypeEx = formType;
            // A new GUID uid is generated, so two forms of the same type never collide.
            CreateInnerForm(GenerateUniqueFormUid(), title, width, height, formType, borderType, objectType);
            SetupFormItemCollections();

            if (autoButtons)
            {
                // Buttons are added after the collections exist, because they go through the
                // Buttons collection.
                Buttons.AddOk();
                Buttons.AddCancel();
            }

            // Shows the loading notice and freezes the form. SaveToXML or EndDesignNotification
            // undoes this.
            BeginDesignNotification();
        }

        /// <summary>
        ///     Creates a new B1Form
        /// </summary>
        /// <param name="title">Title of form</param>
        /// <param name="formType">TypeEX/TypeCount</param>
        /// <param name="borderType">Sets the border</param>
        /// <param name="width">Width of form</param>
        /// <param name="height">Height of form</param>
        /// <param name="autoButtons">Automatically add ok/cancel buttons.</param>
        /// <exception cref="FormCreationException"> Thrown upon creation errors</exception>
        public B1Form(String title, String formType, BoFormBorderStyle borderType, int width, int height, bool autoButtons = false) : this(title, formType, borderType, width, height, null, autoButtons)
        {
        }

        /// <summary>Creates a new B1Form with a fixed border; -1 width/height keeps the client's default size.</summary>
        public B1Form(String title, String formType, int width = -1, int height = -1, bool autoButtons = false) : this(title, formType, BoFormBorderStyle.fbs_Fixed, width, height, null, autoButtons)
        {
        }

        /// <summary>
        ///     Creates a new non auto-managed Form
        ///     this form will have SupportedModes set to 1 (only OK mode)
        /// </summary>
        /// <param name="uid">UniqueId for the form</param>
        /// <param name="title">Title of form</param>
        /// <param name="formType">TypeEX/TypeCount</param>
        /// <param name="borderType">Sets the border</param>
        /// <param name="width">Width of form</param>
        /// <param name="height">Height of form</param>
        /// <exception cref="FormCreationException">
        /// If application.forms.Add() fails, this is thrown.
        /// </exception>
        public B1Form(String uid, String title, String formType, BoFormBorderStyle borderType, int width, int height)
        {
            _firstTryActivateUniversalFunction = true;

            TypeEx = formType;
            // This form stays hidden and supports only OK mode. A duplicate uid makes AddEx fail
            // with FormCreationException.
            CreateInnerForm(uid, title, width, height, formType, borderType, null, false);
            SetupFormItemCollections();
            // As with the other creating constructors, the form is left frozen with the loading
            // notice shown.
            BeginDesignNotification();
        }

        /// <summary>
        ///     Creates a B1Form instance from an existing form (by a UID)
        /// </summary>
        /// <param name="formUid">UniqueId for the form</param>
        internal B1Form(String formUid)
        {
            _firstTryActivateUniversalFunction = true;

            // Only the uid is stored. The client form is resolved lazily on the first InnerForm
            // access, which retries the lookup.
            _formUid = formUid;

            SetupFormItemCollections();
        }

        /// <summary>
        ///     Creates a B1Form instance from an inner form.
        /// </summary>
        /// <param name="innerForm">Inner B1Form</param>
        internal B1Form(Form innerForm)
        {
            _firstTryActivateUniversalFunction = true;

            InnerForm = innerForm;
            SetupFormItemCollections();
        }

        /// <summary>
        ///     Public import method for Innerform, used in ModuleFormAdapterExForm
        /// </summary>
        /// <param name="innerForm"></param>
        /// <returns>New B1 form</returns>
        public static B1Form GetEmptyB1Form(Form innerForm)
        {
            // Wraps an existing client form without creating anything or showing the loading
            // notice.
            return new B1Form(innerForm);
        }

        /// <summary>
        ///     Loads B1Form from XML
        /// </summary>
        /// <param name="xmlPath">path to XML</param>
        /// <param name="formUid">UniqueId for the form</param>
        /// <exception cref="FormCreationException">
        /// If inner form.AddEx() fails, This exception is thrown.
        /// </exception>
        private B1Form(string xmlPath, string formUid) : this (xmlPath, formUid, null)
        {
        }

        /// <summary>
        ///     Loads B1Form from XML
        /// </summary>
        /// <param name="xmlPath">path to XML</param>
        /// <param name="formUid">UniqueId for the form</param>
        /// <param name="logInstanceTableReplaces">Tables to replace in the form's data sources</param>
        /// <exception cref="FormCreationException">
        /// If inner form.AddEx() fails, This exception is thrown.
        /// </exception>
        private B1Form(string xmlPath, string formUid, List<LogInstanceTableReplace> logInstanceTableReplaces)
        {
            _firstTryActivateUniversalFunction = true;

            LoadFormFromXml(xmlPath, formUid, logInstanceTableReplaces);
        }

        /// <summary>
        /// Builds the form from a layout file. When table replacements are given, it first adds a
        /// datasource element for each target table and then rewrites every table="Source"
        /// reference to table="Target" in the raw text.
        /// </summary>
        internal void LoadFormFromXml(string xmlPath, string formUid, List<LogInstanceTableReplace> logInstanceTableReplaces)
        {
            var xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities in the file are not fetched while
            // loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(xmlPath);

            if (logInstanceTableReplaces != null)
            {
                XmlNodeList dbDataSourcesNode = xmlDocument.GetElementsByTagName("dbdatasources");
                if (dbDataSourcesNode.Count > 0)
                {
                    // New datasource nodes are appended to the first child of the first
                    // dbdatasources element, so that element is expected to contain at least one
                    // child node.
                    XmlNode dbDataSource = dbDataSourcesNode[0].ChildNodes.Item(0);
                    // One datasource element is added per replacement, in list order. Duplicate
                    // targets produce duplicate elements.
                    foreach (LogInstanceTableReplace logInstanceTableReplace in logInstanceTableReplaces)
                    {
                        XmlNode node = xmlDocument.CreateElement("datasource");

                        XmlAttribute attribute = xmlDocument.CreateAttribute("tablename");
                        attribute.Value = logInstanceTableReplace.Target;
                        node.Attributes.Append(attribute);

                        dbDataSource.AppendChild(node);
                    }
                }
            }

            string xmlDocumentAsString = xmlDocument.InnerXml;
            if (logInstanceTableReplaces != null)
            {
                foreach (LogInstanceTableReplace logInstanceTableReplace in logInstanceTableReplaces)
                {
                    // This is a plain text replace that matches only the exact form table="name"
                    // with double quotes. Replacements apply in list order, so a later Source that
                    // equals an earlier Target is rewritten again.
                    xmlDocumentAsString = xmlDocumentAsString.Replace(string.Format("table=\"{0}\"", logInstanceTableReplace.Source), string.Format("table=\"{0}\"", logInstanceTableReplace.Target));
                }
            }

            Application sboapplication = Connection.SboApplication;
            var xmlFormCreationParams = (FormCreationParams) sboapplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
            // The client receives the rewritten string; the XmlDocument itself still holds the
            // original table attributes.
            xmlFormCreationParams.XmlData = xmlDocumentAsString;

            // Use uid if allowed
            if (!String.IsNullOrEmpty(formUid))
            {
                xmlFormCreationParams.UniqueID = formUid;
            }

            try
            {
                InnerForm = sboapplication.Forms.AddEx(xmlFormCreationParams);
            }
            catch (Exception e)
            {
                // Any client error is wrapped. Only the message text is carried into the new
                // exception.
                throw new FormCreationException(string.Format("B1Form XML Error ({0})", e.Message));
            }

            // Item collections are rebuilt only after InnerForm is set, because they are
            // constructed against this wrapper.
            SetupFormItemCollections();

            if (SendExternalEventOnLoadOfXmlForm)
            {
                // Passes the uid that was requested, not InnerForm.UniqueID, so an empty request
                // sends an empty uid.
                ElderixExternalEventSender.InformEventToElderixAddonLoad(sboapplication.AppId, formUid, Addon.CurrentUsername, Environment.UserName);
            }

            // On client versions below 902220 with a DI connection, the form height from the file
            // is reapplied as a client height. Later versions skip this.
            if (Addon.AddonData.ConnectedToDi && Enviroment.SboVersion.Raw < 902220)
            {
                XmlNodeList formNode = xmlDocument.GetElementsByTagName("form");
                if (formNode.Count > 0)
                {
                    XmlNode xmlNode = formNode[0];
                    if (xmlNode.Attributes != null)
                    {
                        foreach (XmlAttribute attribute in xmlNode.Attributes)
                        {
                            if (attribute.Name == "height")
                            {
                                // heightDiff is the frame size around the client area. For
                                // example, Height 420 and ClientHeight 380 give 40, and a file
                                // height of 400 sets ClientHeight to 360, making the outer height
                                // 400.
                                int heightDiff = InnerForm.Height - InnerForm.ClientHeight;

                                int newHeight;
                                // A non-numeric height attribute leaves the size as the client set
                                // it.
                                if (int.TryParse(attribute.Value, out newHeight))
                                {
                                    InnerForm.ClientHeight = newHeight - heightDiff;
                                }
                                
                                // Only the first height attribute on the first form element is
                                // used.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Used when you programmatically want to show an empty screen to the user
        /// </summary>
        public bool CurrentlyInDesignNotificationMode { get; private set; }

        /// <summary>
        ///     Inner form
        /// </summary>
        public Form InnerForm
		{
			// The form is looked up by uid at most three times, with 10 ms pauses between tries. A
			// third failure propagates to the caller. A successful lookup is cached for the life
			// of this wrapper, even if the form is later closed.
			get
			{
                if (_innerForm != null)
                    return _innerForm;

                try
                {
					return _innerForm = Connection.SboApplication.Forms.Item(_formUid);
                }
                catch
                {
                    try
                    {
                        System.Threading.Thread.Sleep(10);
                        return _innerForm = Connection.SboApplication.Forms.Item(_formUid);
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(10);
                        return _innerForm = Connection.SboApplication.Forms.Item(_formUid);
                    }
                }
			}
            // Setting a new form does not clear the cached items, data sources, TypeEx, IsSystem
            // or UniqueID values taken from a previous form.
            internal set
            {
                _innerForm = value;
            }
        }

        // Convenience Variables (No need to store them on re-referal)
        // This way we can speed up the code - no need for setting new object's all the time

        /// <summary>
        /// Returns the items on the form
        /// </summary>
        internal Items InnerFormItems
        {
            get
            {
                // The inner collections are fetched once per wrapper and reused, which avoids a
                // new COM call on every access.
                return _innerFormItems ?? (_innerFormItems = InnerForm.Items);
            }
        }

        /// <summary>
        /// Returns the InnerFormDataSources
        /// </summary>
        private DataSource InnerFormDataSources
        {
            get
            {
                return _innerFormDataSources ?? (_innerFormDataSources = InnerForm.DataSources);
            }
        }

        /// <summary>
        /// Returns the UserDatasource
        /// </summary>
        internal UserDataSources InnerFormUserDataSources
        {
            get
            {
                return _innerFormUserDataSources ?? (_innerFormUserDataSources = InnerFormDataSources.UserDataSources);
            }
        }

        /// <summary>
        /// Returns the Dbdatasource
        /// </summary>
        internal DBDataSources InnerFormDbDataSources
        {
            get
            {
                return _innerFormDbDatasources ?? (_innerFormDbDatasources = InnerFormDataSources.DBDataSources);
            }
        }

        /// <summary>
        /// Returns the DataTables
        /// </summary>
        internal DataTables InnerFormDataTables
        {
            get
            {
                return _innerFormDataTables ?? (_innerFormDataTables = InnerFormDataSources.DataTables);
            }
        }

        /// <summary>
        /// Returns the inner choose from lists
        /// </summary>
        internal SAPbouiCOM.ChooseFromListCollection InnerChooseFromLists
        {
            get
            {
                return _innerFormChooseFromLists ?? (_innerFormChooseFromLists = InnerForm.ChooseFromLists);
            }
        }

        /// <summary>
        ///     Automanage these system functions
        ///     Add () Update() Delete()
        /// </summary>
        public bool AutoManaged
        {
            get
            {
                return InnerForm.AutoManaged;
            }
            set
            {
                InnerForm.AutoManaged = value;
            }
        }
        
        /// <summary>
        ///     Title of Form
        /// </summary>
        public String Title
        {
            get
            {
                return InnerForm.Title;
            }
            set
            {
                InnerForm.Title = value;
            }
        }

        /// <summary>
        ///     Mode supported by the application when it is in Ok mode or Add mode
        ///     Bound by BoAutoFormMode
        /// </summary>
        public BoAutoFormMode SupportedModes
        {
            set
            {
                InnerForm.SupportedModes = (Int32)value;
            }
        }

        // Used by: B1StaticText
        /// <summary>
        ///     Get/sets the current pane level associated with the data of this form
        /// </summary>
        /// <example>
        ///     When the user clicks a pane, PaneLevel is changed (the user can then use PaneLevel static text)
        /// </example>
        public int PaneLevel
        {
            get
            {
                return InnerForm.PaneLevel;
            }
            set
            {
                InnerForm.PaneLevel = value;
            }
        }

        /// <summary>
        ///     Gets or sets the Width of a Form
        /// </summary>
        public int Width
        {
            get
            {
                return InnerForm.Width;
            }
            set
            {
                InnerForm.Width = value;
            }
        }

        
        /// <summary>
        ///     Gets or sets the height of a form
        /// </summary>
        public int Height
        {
            get
            {
                return InnerForm.Height;
            }
            set
            {
                // The requested height is recorded so SaveToXML can compare it with the height the
                // client actually applied.
                _wantedHeight = value;
                InnerForm.Height = value;
            }
        }

        /// <summary>
        ///     Current Mode of the form (Add, Find, Ok, Update)
        /// </summary>
        public BoFormMode Mode
        {
            get
            {
                return InnerForm.Mode;
            }
            set
            {
                InnerForm.Mode = value;
            }
        }

        /// <summary>
        ///     Returns the formtype
        /// </summary>
        public string TypeEx
        {
            get
            {
                // A cached or preset TypeEx is returned without touching the client. The
                // constructors set it before the form exists.
                if (_cachedTypeEx != null)
                    return _cachedTypeEx;

                try
                {
                    return _cachedTypeEx = InnerForm.TypeEx;
                }
                catch (Exception e)
                {
                    // For a form the client reports as invalid, an empty string is returned and
                    // not cached, so a later call asks again.
                    if (e.Message == "Form - Invalid Form")
                    {
                        return String.Empty;
                    }
                    
                    // Other errors get two more attempts 10 ms apart. The last failure propagates.
                    try
                    {
                        System.Threading.Thread.Sleep(10);
                        return _cachedTypeEx = InnerForm.TypeEx;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(10);
                        return _cachedTypeEx = InnerForm.TypeEx;
                    }
                }
            }
            internal set
            {
                // Only the cache is set; the client form's own type is not changed.
                _cachedTypeEx = value;
            }
        }

        // Form Item Collections - Divided by type of item. Holds all items of that type.
        // they have indexers as well, so once you have initialized windows, you can access the items by uid /uniqueid

        /// <summary>
        ///     Gets all B1 statictextitems in a collection
        /// </summary>
        public StaticTextCollection StaticTexts { get; private set; }

        /// <summary>
        ///     Gets all B1 edittextitems in a collection
        /// </summary>
        public EditTextCollection EditTexts { get; private set; }

        /// <summary>
        ///     Gets all B1 items in a collection
        /// </summary>
        public ItemCollection Items { get; private set; }

        /// <summary>
        ///     Gets all B1 checkboxitems in a collection
        /// </summary>
        public CheckBoxCollection CheckBoxes { get; private set; }

        /// <summary>
        ///     Gets all B1 comboboxitems in a collection
        /// </summary>
        public ComboBoxCollection ComboBoxes { get; private set; }

        /// <summary>
        ///     Gets all B1 buttoncomboboxitems in a collection
        /// </summary>
        public ButtonComboboxCollection ButtonComboboxes { get; private set; }

        /// <summary>
        ///     Gets all B1 option btn items in a collection
        /// </summary>
        public OptionBtnCollection OptionBtns { get; private set; }

        /// <summary>
        ///     Gets all B1 panecombobox items in a collection
        /// </summary>
        public PaneComboBoxCollection PaneComboBoxes { get; private set; }

        /// <summary>
        ///     Gets all B1 button items in a collection
        /// </summary>
        public ButtonCollection Buttons { get; private set; }

        /// <summary>
        ///     Gets all B1 user datasources in a collection
        /// </summary>
        public UserDatasourceCollection UserDatasources { get; private set; }

        /// <summary>
        ///     Gets all B1 dbdatasources in a collection
        /// </summary>
        public DbDatasourceCollection DBDatasources { get; private set; }

        /// <summary>
        ///     Gets all B1 activexitems
        /// </summary>
        public ActiveXCollection ActiveX { get; private set; }

        /// <summary>
        ///     Gets all picture boxes
        /// </summary>
        public PictureBoxCollection PictureBoxes { get; private set; }

        /// <summary>
        ///     Get all matrixes
        /// </summary>
        public MatrixCollection Matrixes { get; private set; }

        /// <summary>
        ///     Gets all linked buttons
        /// </summary>
        public LinkedButtonCollection LinkedButtons { get; private set; }

        /// <summary>
        ///     Gets all grids
        /// </summary>
        public GridCollection Grids { get; private set; }

        /// <summary>
        ///     Gets all rectangles
        /// </summary>
        public RectangleCollection Rectangles { get; private set; }

        /// <summary>
        ///     Gets all folders
        /// </summary>
        public FolderCollection Folders { get; private set; }

        /// <summary>
        ///     Gets all datatables
        /// </summary>
        public DataTableCollection DataTables { get; private set; }

        /// <summary>
        ///     True if the form is a system form
        /// </summary>
        public bool IsSystem
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
                if (_cachedIsSystem == null)
                    _cachedIsSystem = InnerForm.IsSystem;

                return _cachedIsSystem.Value;
            }
        }

        /// <summary>
        ///     Get or sets the active Item on the form
        /// </summary>
        public String ActiveItem
        {
            get
            {
                return InnerForm.ActiveItem;
            }
            set
            {
                try
                {
                    // Any client rejection, such as an unknown or non-focusable uid, is rethrown
                    // as InvalidItemException naming the value.
                    InnerForm.ActiveItem = value;
                }
                catch
                {
                    throw new InvalidItemException(value, InnerForm);                    
                }
            }
        }

        /// <summary>
        ///     True if the form is modal
        /// </summary>
        public bool Modal
        {
            get
            {
                return InnerForm.Modal;
            }
        }

        /// <summary>
        ///     Getter for inner last id. (1,2,3,4,...,max)
        /// </summary>
        public String UniqueID
        {
            get
            {
                // UniqueID is cached after the first read, because the form's uid does not change
                // while it is open.
                return _cachedUniqueId ?? (_cachedUniqueId = InnerForm.UniqueID);
            }
        }

        /// <summary>
        ///     Top position of the form
        /// </summary>
        public int Top
        {
            get
            {
                return InnerForm.Top;
            }
            set
            {
                InnerForm.Top = value;   
            }
        }

        /// <summary>
        ///     State of the form
        /// </summary>
        public BoFormStateEnum State
        {
            get
            {
                return InnerForm.State;
            }
            set
            {
                InnerForm.State = value;   
            }
        }

        /// <summary>
        ///     Number of occurences of a specific type of open form currently.
        /// </summary>
        /// <example>  -  120 - Sales order B1 can open several instances of this form.</example>
        public int TypeCount
        {
            get
            {
                // Dont recache this since it may change
                return InnerForm.TypeCount;
            }
        }

        /// <summary>
        ///     Visible / Not Visible form
        /// </summary>
        public bool Visible
        {
            get
            {
                return InnerForm.Visible;
            }
            set
            {
                InnerForm.Visible = value;   
            }
        }

        /// <summary>
        ///     Inner menus
        /// </summary>
        public Menus Menu
        {
            get
            {
                return InnerForm.Menu;
            }
        }

        /// <summary>
        ///     True is form is select, false otherwise
        /// </summary>
        public bool Selected
        {
            get
            {
                return InnerForm.Selected;
            }
        }

        /// <summary>
        ///     Left position of form
        /// </summary>
        public int Left
        {
            get
            {
                return InnerForm.Left;
            }
            set
            {
                InnerForm.Left = value;   
            }
        }

        /// <summary>
        ///     Width off the form
        /// </summary>
        public int ClientWidth
        {
            get
            {
                return InnerForm.ClientWidth;
            }
            set
            {
                InnerForm.ClientWidth = value;   
            }
        }

        /// <summary>
        ///     Default button
        /// </summary>
        public String DefButton
        {
            get
            {
                return InnerForm.DefButton;
            }
            set
            {
                InnerForm.DefButton = value;   
            }
        }

        /// <summary>
        ///     Height of client
        /// </summary>
        public int ClientHeight
        {
            get
            {
                return InnerForm.ClientHeight;
            }
            set
            {
                InnerForm.ClientHeight = value;   
            }
        }

        /// <summary>
        ///     Border style of the form, bound by BoFormBorderStyle
        /// </summary>
        public BoFormBorderStyle BorderStyle
        {
            get
            {
                return InnerForm.BorderStyle;
            }
        }

        /// <summary>
        ///     Gets all B1 chooesfromlist in a collection
        /// </summary>
        public SBO.UI.FormItemCollections.ChooseFromListCollection ChooseFromLists { get; private set; }

        /// <summary>
        ///     Returns the business object of the form
        /// </summary>
        public BusinessObject BusinessObject
        {
            get
            {
                return InnerForm.BusinessObject;
            }
        }

        /// <summary>
        ///     Returns the inner form's databrowser
        /// </summary>
        public DataBrowser DataBrowser
        {
            get
            {
                return InnerForm.DataBrowser;
            }
        }


        /// <summary>
        ///     Find the specific item to browse by
        /// </summary>
        public string BrowseBy
        {
            get
            {
                return InnerForm.DataBrowser.BrowseBy;
            }
            set
            {
                InnerForm.DataBrowser.BrowseBy = value;   
            }
        }


        /// <summary>
        ///     Currently active (the one you can see or the one you are using)
        /// </summary>
        public static B1Form ActiveForm
        {
            // Returns a new wrapper for each call.
            get
            {
                try
                {
                    B1Form form = new B1Form(Connection.SboApplication.Forms.ActiveForm);
                    // When the active form has one of these two types, it is hidden and the new
                    // active form is read instead. If hiding fails, the lookup starts over
                    // recursively, so repeated failures keep recursing.
                    if (form.TypeEx == "-9875" || form.TypeEx == "-9876")
                    {
                        try
                        {
                            form.Visible = false;
                        }
                        catch
                        {
                            return ActiveForm;
                        }
                        form = new B1Form(Connection.SboApplication.Forms.ActiveForm);
                    }
                    return form;
                }
                catch (COMException)
                {
                    // If the client has no active form, the first open form of type "169" is used.
                    // This is null when none is open.
                    return GetFirstFormOfType("169");
                }
            }
        }

        /// <summary>
        ///     Menu function on form
        /// </summary>
        public B1FormMenu B1Menu
        {
            get
            {
                return new B1FormMenu(Menu);
            }
        }

        /// <summary>
        ///     Get the B1 form udf uid, only works for certain forms (MasterDatas etc)
        /// </summary>
        public string UdfFormUid {
            get { return InnerForm.UDFFormUID;}            
        }

        /// <summary>
        ///     Create and add all FormItemCollections
        /// </summary>
        internal void SetupFormItemCollections()
        {
            StaticTexts = new StaticTextCollection(this);
            EditTexts = new EditTextCollection(this);
            CheckBoxes = new CheckBoxCollection(this);
            ComboBoxes = new ComboBoxCollection(this);
            ButtonComboboxes = new ButtonComboboxCollection(this);
            OptionBtns = new OptionBtnCollection(this);
            PaneComboBoxes = new PaneComboBoxCollection(this);
            Buttons = new ButtonCollection(this);
            ActiveX = new ActiveXCollection(this);
            PictureBoxes = new PictureBoxCollection(this);
            Matrixes = new MatrixCollection(this);
            LinkedButtons = new LinkedButtonCollection(this);
            Grids = new GridCollection(this);
            Rectangles = new RectangleCollection(this);
            Folders = new FolderCollection(this);
            DBDatasources = new DbDatasourceCollection(this);
            UserDatasources = new UserDatasourceCollection(this);
            DataTables = new DataTableCollection(this);
            ChooseFromLists = new SBO.UI.FormItemCollections.ChooseFromListCollection(this);
            Items = new ItemCollection(this);
        }



        #endregion

        #region Private methods and functions

        /// <summary>
        ///     Creates inner form
        /// </summary>
        /// <param name="formUid">Uid identifier for the form</param>
        /// <param name="title">Title of the new form</param>
        /// <param name="width">Width of form</param>
        /// <param name="height">Height of form</param>
        /// <param name="formType">FormType ID</param>
        /// <param name="borderType">Border type</param>
        /// <param name="objectType">Is it a system object?</param>
        /// <param name="visible">If true, show the form</param>
        /// <exception cref="FormCreationException">
        /// If application.forms.Add() fails, this is thrown.
        /// </exception>
        internal void CreateInnerForm(String formUid, String title, int width, int height, String formType, BoFormBorderStyle borderType, String objectType, bool visible = true)
        {
			// Recorded even when it is -1, in which case any real height passes the SaveToXML
			// check.
			_wantedHeight = height;
            Application sboapplication = Connection.SboApplication;

			var creationPackage = (FormCreationParams) sboapplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
            creationPackage.UniqueID = formUid;
            creationPackage.BorderStyle = borderType;
            creationPackage.FormType = formType;

            // An object type is set only when one is given. It decides the mode handling below.
            if (!String.IsNullOrEmpty(objectType))
            {
                creationPackage.ObjectType = objectType;
            }

            Form form;
            try
            {
                form = sboapplication.Forms.AddEx(creationPackage);
            }
            catch (Exception e)
            {
                // Only the message of the client error is kept in the thrown exception.
                throw new FormCreationException("CreateInnerForm Error (" + e.Message + ")");
            }

            form.Title = title;
            
            // -1 for height or width keeps the client's default size.
            if (height != -1)
            {
                form.Height = height;
            }

            if (width != -1)
            {
                form.Width = width;
            }
            
            // Auto Manage
            if (!String.IsNullOrEmpty(objectType))
            {
                form.AutoManaged = true;
            }
            else
            {
                // Only Ok mode..
                form.SupportedModes = 1;
            }

            // Visibility is applied last so the form appears already titled and sized. The uid
            // constructor passes false and the form stays hidden.
            form.Visible = visible;

            InnerForm = form;
        }

        #endregion

        #region Public methods and functions

        /// <summary>
        ///     Gets the next serial number for specific series and objecttype
        /// </summary>
        /// <param name="series">use -1 for A/R</param>
        /// <param name="objectType">4-char code from object type "17"."13" etc.</param>
        /// <returns>Serial number</returns>
        public int GetNextSerialNumber(string series, string objectType)
        {
			return InnerForm.BusinessObject.GetNextSerialNumber(series, objectType);
        }

         /// <summary>
        ///     Puts this form into select mode
        ///     This is like putting the cursor inside a window.
        /// </summary>
        public void Select()
        {
            InnerForm.Select();
        }

        /// <summary>
        ///     Saves to the user's cached data folder as TypeEx + "_" + language + ".xml"
        /// </summary>
        public void SaveToXML()
        {
            // Uses the same folder and TypeEx_language.xml naming that GetFromXml reads, so a
            // saved layout is found again for the same form type and language.
            SaveToXML(Addon.AddonData.GetUserCachedDataFolder() + "\\" + TypeEx + "_" + Addon.LanguageIdentifier + ".xml");
        }

        /// <summary>
        ///     Save this form as XML to
        /// </summary>
        /// <param name="xmlPath">Path to file (c://yourpath/yourfile.xml)</param>
        public void SaveToXML(String xmlPath)
        {
            // The loading notice must be hidden and the form unfrozen before the layout is read,
            // so the saved XML does not capture the design-notification state.
            EndDesignNotification();

            // Saves only when the form reached close to the height it was asked for, within a
            // 10-pixel allowance. For example, with a wanted height of 400, a current height of
            // 391 is saved (391 + 10 >= 400) but 389 is not. This keeps a layout the client shrank
            // from being cached and then reloaded by GetFromXml.
            if (Height + 10 >= _wantedHeight)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                String formAsXml = InnerForm.GetAsXML();
                RemoveDynamicXml(ref formAsXml);
                xmlDocument.LoadXml(formAsXml);

                xmlDocument.Save(xmlPath);
            }
            else
            {
                Log.WriteDefaultLogEntry("XML Was not saved: Current height was: " + Height + " but wanted height was: " + _wantedHeight);
                Notification.StatusbarWarning(SboTranslation.XmlWasNotSaved);
            }
        }

        /// <summary>
        /// Strips items whose uid is BOY_99_1 to BOY_99_10, the same ids with an "E" suffix, or any
        /// uid starting with "BOYX_" in any letter case. These items are added at runtime and must
        /// not end up in the cached layout.
        /// </summary>
        private static void RemoveDynamicXml(ref string xml)
        {
            var editTexts = new List<string>();
            for (int i = 1; i <= 10; i++)
            {
                editTexts.Add(string.Format("BOY_99_{0}", i));
                editTexts.Add(string.Format("BOY_99_{0}E", i));
            }

            var xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xml);
            XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("item");

            // GetElementsByTagName returns a live list that shrinks as nodes are removed. Walking
            // it from the end keeps the remaining indices valid.
            for (int xmlNodeListId = (xmlNodeList.Count - 1); xmlNodeListId >= 0; xmlNodeListId--)
            {
                var element = (XmlElement)xmlNodeList[xmlNodeListId];

                // After an element is removed the attribute loop still finishes on the detached
                // element. Removing it again is skipped because ParentNode is then null.
                for (int attributeId = 0; attributeId < element.Attributes.Count; attributeId++)
                {
                    XmlAttribute attribute = element.Attributes[attributeId];
                    if (attribute.Name == "uid")
				    {
					    if (editTexts.Contains(attribute.Value) || attribute.Value.ToUpperInvariant().StartsWith("BOYX_"))
					    {
						    if (element.ParentNode != null)
						    {
							    element.ParentNode.RemoveChild(element);
						    }
					    }
				    }
                }
            }

            // The caller's string is replaced through ref, so SaveToXML parses the pruned markup
            // and not the raw GetAsXML output.
            xml = xmlDocument.InnerXml;
        }

        /// <summary>
        ///     Closes a form, that means you cannot access this form afterwards. Used when we want to close windows.
        /// </summary>
        public void Close()
        {
                // The InnerForm cache is not cleared, so later property calls on this wrapper
                // reach a closed form.
                InnerForm.Close();
        }

        /// <summary>
        ///     Switch to update mode - will only switch if current mode is Ok mode. (Mode for existing documents)
        /// </summary>
        public void SwitchToUpdate()
        {
            // Only OK mode moves to Update. From any other mode the call does nothing.
            if (InnerForm.Mode == BoFormMode.fm_OK_MODE)
                InnerForm.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>
        ///     Switch to ok mode (status for existing documents)
        /// </summary>
        public void SwitchToOK()
        {
            InnerForm.Mode = BoFormMode.fm_OK_MODE;
        }

        /// <summary>
        ///     Switch to History Mode
        /// </summary>
        public void SwitchToHistory()
        {
            InnerForm.Mode = BoFormMode.fm_PRINT_MODE;
        }

        /// <summary>
        ///     Switch to Add mode (mode for new documents)
        /// </summary>
        public void SwitchToAdd()
        {
            InnerForm.Mode = BoFormMode.fm_ADD_MODE;
        }

        /// <summary>
        ///     Switch to find mode
        /// </summary>
        public void SwitchToFind()
        {
            InnerForm.Mode = BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        ///     Calls general service, so it synchronizes the form
        /// </summary>
        public void Update()
        {
            InnerForm.Update();
        }

        /// <summary>
        ///     Centers the form on desktop
        /// </summary>
        public void Centrer()
        {
            Desktop desktop = Connection.SboApplication.Desktop;
            // Example: on a 1200×800 desktop a 400×300 form gets Left 400 and Top 325 - 70 = 255,
            // which places it above true center.
            int moveToLeft = (desktop.Width / 2) - (InnerForm.Width / 2);
            InnerForm.Left = moveToLeft;
            int moveToTop = (desktop.Height / 2) - (InnerForm.Height / 2);
            InnerForm.Top = moveToTop-70;
        }


        /// <summary>
        ///     Freeze the form - turn of redraw
        /// </summary>
        /// <param name="freeze">Freeze or unfreeze</param>
        public void Freeze(bool freeze)
        {
            InnerForm.Freeze(freeze);
        }

        /// <summary>
        /// Disposeable Freeze
        /// </summary>
        /// <returns></returns>
        public IDisposable Freeze()
        {
            // Disposing the returned object unfreezes the form, so a using block keeps freeze and
            // unfreeze paired.
            InnerForm.Freeze(true);
            return new FormUnfreezer(this);
        }

        private class FormUnfreezer : IDisposable
        {
            private readonly B1Form _form;

            public FormUnfreezer(B1Form form)
            {
                _form = form;
            }

            /// <summary>
            /// A form the client already reports as invalid, for example one closed inside the
            /// using block, is ignored. Every other error is rethrown.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    _form.UnFreeze();
                }
                catch (Exception e)
                {
                    if (e.Message != "Form - Invalid Form")
                    {
                        throw;
                    }
                }
            }
        }


        /// <summary>
        ///     Unfreeze the form - redrawns it
        /// </summary>
        public void UnFreeze()
        {
            InnerForm.Freeze(false);
        }

        /// <summary>
        ///     Get b1 item by a uid
        /// </summary>
        public B1Item GetItem(String itemUid)
        {
            try
            {
                // Each item gets a fresh wrapper around the same inner form. Any lookup failure is
                // reported as a not-found exception with the form type and title.
                return new B1Item((Item)(InnerFormItems.Item(itemUid)), new B1Form(InnerForm));
            }
            catch
            {
                throw new ItemNotFoundByUidException(TypeEx, Title, itemUid);
            }
        }

        /// <summary>
        ///     Get b1 item by index
        /// </summary>
        public B1Item GetItem (int index)
        {
            try
            {
                return new B1Item((Item)(InnerFormItems.Item(index)), new B1Form(InnerForm));
            }
            catch
            {
                throw new ItemNotFoundByIndexException(TypeEx, Title, index);
            }
        }

        /// <summary>
        ///     Turns the display of changed fields on and off
        /// </summary>
        /// <param name="enabled">Enable settings</param>
        public void FormSettings(bool enabled)
        {
            // This overload always turns row formatting off.
            FormSettings formSettings = InnerForm.Settings;
            formSettings.Enabled = enabled;
            formSettings.EnableRowFormat = false;
        }

        /// <summary>
        ///     Turns the display of changed fields on and off
        /// </summary>
        /// <param name="enabled">Enable settings</param>
        /// <param name="enableRowFormat">Enable row format</param>
        public void FormSettings(bool enabled, bool enableRowFormat)
        {
            FormSettings formSettings = InnerForm.Settings;
            formSettings.Enabled = enabled;
            formSettings.EnableRowFormat = enableRowFormat;
        }

        /// <summary>
        ///     Turns the display of changed fields on and off
        /// </summary>
        /// <param name="enabled">Enable settings</param>
        /// <param name="matrixUid">Matrix Unique Id</param>
        public void FormSettings(bool enabled, string matrixUid)
        {
            FormSettings formSettings = InnerForm.Settings;
            formSettings.Enabled = enabled;
            formSettings.EnableRowFormat = false;
            formSettings.MatrixUID = matrixUid;
        }

        /// <summary>
        ///     Turns the display of changed fields on and off
        /// </summary>
        /// <param name="enabled">Enable settings</param>
        /// <param name="matrixUid">Matrix Unique Id</param>
        /// <param name="enableRowFormat">Enable row format</param>
        public void FormSettings(bool enabled, String matrixUid, bool enableRowFormat)
        {
            FormSettings formSettings = InnerForm.Settings;
            formSettings.Enabled = enabled;
            formSettings.EnableRowFormat = enableRowFormat;
            formSettings.MatrixUID = matrixUid;
        }

        /// <summary>
        ///     Resets menu states back to default.
        /// </summary>
        public void ResetMenuStatus()
        {
            InnerForm.ResetMenuStatus();
        }

        /// <summary>
        ///     Resize
        /// </summary>
        /// <param name="newWidth"></param>
        /// <param name="newHeight"></param>
        public void Resize(int newWidth, int newHeight)
        {
            InnerForm.Resize(newWidth, newHeight);
        }

        /// <summary>
        ///     Enables a specified menu
        /// </summary>
        public void EnableMenu(string menuUid, bool enabled)
        {
            InnerForm.EnableMenu(menuUid, enabled);
        }

        /// <summary>
        ///     Get as xml
        /// </summary>
        public string GetAsXml()
        {
            return InnerForm.GetAsXML();
        }

        /// <summary>
        /// Lays out all form items in a grid of numberOfColumns. numberOfColumns must be at least
        /// 1, because 0 makes the modulo throw. The first item is moved to (5,5) only if it is
        /// still at (0,0). An item whose index is divisible by the column count starts a row below
        /// the item one row up; every other item goes to the right of its predecessor. With 3
        /// columns, item 3 goes below item 0 and item 4 goes right of item 3.
        /// </summary>
        public void PlaceItems(int numberOfColumns)
        {
            for (int itemsIndex = 0; itemsIndex < Items.Count; itemsIndex++)
            {
                // Get item that should be placed
                SBO.UI.FormItems.B1Item item = Items[itemsIndex];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }
                    continue;
                }

                // Otherwise we want to make sure, it is placed properly after another
                if (itemsIndex % numberOfColumns == 0)
                {
                    item.PlaceBelow(Items[itemsIndex - numberOfColumns]);
                    continue;
                }
                item.PlaceRightTo(Items[itemsIndex - 1]);
            }
        }

        /// <summary>
        /// Same grid as the overload above, applied to the given items in array order. With
        /// addLinks, items at odd column positions are linked from their left neighbour, pairing
        /// columns 0-1, 2-3 and so on. With 4 columns, 0→1, 2→3, 4→5 and 6→7 are linked. The first
        /// item is also linked to the second when there is one.
        /// </summary>
        public void PlaceItems(int numberOfColumns, bool addLinks, params B1Item[] items)
        {
            for (int itemsIndex = 0; itemsIndex < items.Length; itemsIndex++)
            {
                // Get item that should be placed
                SBO.UI.FormItems.B1Item item = items[itemsIndex];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    // Skipped when only one item is given, so the index never goes past the end of
                    // the array.
                    if (addLinks && items.Length != itemsIndex+1)
                    {
                        item.LinkTo(items[itemsIndex + 1]);
                    }
                    continue;
                }

                // Otherwise we want to make sure, it is placed properly after another
                if (itemsIndex % numberOfColumns == 0)
                {
                    item.PlaceBelow(items[itemsIndex - numberOfColumns]);
                    continue;
                }

                item.PlaceRightTo(items[itemsIndex - 1]);

                if (addLinks)
                {
                    if (((itemsIndex%numberOfColumns)%2) == 1)
                    {
                        // 1,3,5,7,9
                        items[itemsIndex - 1].LinkTo(item);
                    }
                }
            }
        }

        /// <summary>
        /// Uid-based version of the same layout. Each uid is looked up through Items, so an unknown
        /// uid fails when it is reached, after the earlier items have already been placed.
        /// </summary>
        public void PlaceItems(int numberOfColumns, bool addLinks, params string[] itemsUids)
        {
            for (int itemsIndex = 0; itemsIndex < itemsUids.Length; itemsIndex++)
            {
                // Get item that should be placed
                string itemUid = itemsUids[itemsIndex];
                B1Item item = Items[itemUid];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    if (addLinks && itemsUids.Length != itemsIndex + 1)
                    {
                        item.LinkTo(itemsUids[itemsIndex + 1]);
                    }
                    continue;
                }

                // Otherwise we want to make sure, it is placed properly after another
                if (itemsIndex % numberOfColumns == 0)
                {
                    item.PlaceBelow(itemsUids[itemsIndex - numberOfColumns]);
                    continue;
                }

                item.PlaceRightTo(itemsUids[itemsIndex - 1]);

                if (addLinks)
                {
                    if (((itemsIndex % numberOfColumns) % 2) == 1)
                    {
                        // 1,3,5,7,9
                        Items[itemsUids[itemsIndex - 1]].LinkTo(itemUid);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the uid overload, with the given gaps passed to the placement calls. Vertical
        /// spacing applies only at row starts.
        /// </summary>
        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params string[] itemsUids)
        {
            for (int itemsIndex = 0; itemsIndex < itemsUids.Length; itemsIndex++)
            {
                // Get item that should be placed
                string itemUid = itemsUids[itemsIndex];
                B1Item item = Items[itemUid];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    if (addLinks && itemsUids.Length != itemsIndex + 1)
                    {
                        item.LinkTo(itemsUids[itemsIndex + 1]);
                    }
                    continue;
                }

                // Otherwise we want to make sure, it is placed properly after another
                if (itemsIndex % numberOfColumns == 0)
                {
                    item.PlaceBelow(itemsUids[itemsIndex - numberOfColumns], verticalSpacing);
                    continue;
                }

                item.PlaceRightTo(itemsUids[itemsIndex - 1], horizontalSpacing);

                if (addLinks)
                {
                    if (((itemsIndex % numberOfColumns) % 2) == 1)
                    {
                        // 1,3,5,7,9
                        Items[itemsUids[itemsIndex - 1]].LinkTo(itemUid);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the item-array overload, with the horizontal and vertical gaps passed to the
        /// placement calls.
        /// </summary>
        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params B1Item[] items)
        {
            for (int itemsIndex = 0; itemsIndex < items.Length; itemsIndex++)
            {
                // Get item that should be placed
                B1Item item = items[itemsIndex];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    if (addLinks && items.Length != itemsIndex + 1)
                    {
                        item.LinkTo(items[itemsIndex + 1]);
                    }
                    continue;
                }

                // Otherwise we want to make sure, it is placed properly after another
                if (itemsIndex % numberOfColumns == 0)
                {
                    item.PlaceBelow(items[itemsIndex - numberOfColumns], verticalSpacing);
                    continue;
                }

                item.PlaceRightTo(items[itemsIndex - 1], horizontalSpacing);

                if (addLinks)
                {
                    if (((itemsIndex % numberOfColumns) % 2) == 1)
                    {
                        // 1,3,5,7,9
                        items[itemsIndex - 1].LinkTo(item);
                    }
                }
            }
        }

        /// <summary>
        /// Like PlaceItems, but each new row starts one pixel below the lowest bottom edge seen so
        /// far, instead of below a single item. For example, a first row with tops of 5 and heights
        /// of 14 and 30 gives yCoordinate 35, so the next row starts at top 36.
        /// </summary>
        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, params B1Item[] items)
        {
            int yCoordinate = 0;
            for (int itemsIndex = 0; itemsIndex < items.Length; itemsIndex++)
            {
                // Get item that should be placed
                B1Item item = items[itemsIndex];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    // Link to the next item
                    if (addLinks && items.Length != itemsIndex + 1)
                    {
                        item.LinkTo(items[itemsIndex + 1]);
                    }
                }
                else
                {
                    // Otherwise we want to make sure, it is placed properly after another
                    if (itemsIndex % numberOfColumns == 0)
                    {
                        // Make sure it is at the left boundary
                        item.Left = items[itemsIndex - numberOfColumns].Left;

                        // Use value from last row
                        item.Top = yCoordinate + 1;
                    }
                    else
                    {
                        item.PlaceRightTo(items[itemsIndex - 1]);

                        // Link to the next component
                        if (addLinks)
                        {
                            if (((itemsIndex % numberOfColumns) % 2) == 1)
                            {
                                // 1,3,5,7,9
                                items[itemsIndex - 1].LinkTo(item);
                            }
                        }
                    }
                }

                // The running maximum never decreases, so a tall item in any earlier row pushes
                // every later row down.
                yCoordinate = Math.Max(yCoordinate, item.Top + item.Height);
            }
        }

        /// <summary>
        /// Uid version of the height-aware layout. Unknown uids fail when they are reached.
        /// </summary>
        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, params string[] itemsUids)
        {
            int yCoordinate = 0;
            for (int itemsIndex = 0; itemsIndex < itemsUids.Length; itemsIndex++)
            {
                // Get item that should be placed
                string itemUid = itemsUids[itemsIndex];
                B1Item item = Items[itemUid];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    // Link to the next item
                    if (addLinks && itemsUids.Length != itemsIndex + 1)
                    {
                        item.LinkTo(itemsUids[itemsIndex + 1]);
                    }
                }
                else
                {
                    // Otherwise we want to make sure, it is placed properly after another
                    if (itemsIndex % numberOfColumns == 0)
                    {
                        // Make sure it is at the left boundary
                        item.Left = Items[itemsUids[itemsIndex-numberOfColumns]].Left;

                        // Use value from last row
                        item.Top = yCoordinate + 1;
                    }
                    else
                    {
                        item.PlaceRightTo(itemsUids[itemsIndex - 1]);

                        // Link to the next component
                        if (addLinks)
                        {
                            if (((itemsIndex%numberOfColumns)%2) == 1)
                            {
                                // 1,3,5,7,9
                                Items[itemsUids[itemsIndex - 1]].LinkTo(itemUid);
                            }
                        }
                    }
                }

                yCoordinate = Math.Max(yCoordinate, item.Top + item.Height);
            }
        }

        /// <summary>
        /// Height-aware layout where rows are separated by verticalSpacing instead of 1 pixel, and
        /// horizontalSpacing is used between columns.
        /// </summary>
        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params string[] itemsUids)
        {
            int yCoordinate = 0;
            for (int itemsIndex = 0; itemsIndex < itemsUids.Length; itemsIndex++)
            {
                // Get item that should be placed
                string itemUid = itemsUids[itemsIndex];
                B1Item item = Items[itemUid];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    // Link to the next item
                    if (addLinks && itemsUids.Length != itemsIndex + 1)
                    {
                        item.LinkTo(itemsUids[itemsIndex + 1]);
                    }
                }
                else
                {
                    // Otherwise we want to make sure, it is placed properly after another
                    if (itemsIndex % numberOfColumns == 0)
                    {
                        // Make sure it is at the left boundary
                        item.Left = Items[itemsUids[itemsIndex - numberOfColumns]].Left;

                        // Use value from last row (and make sure we get enough spacing)
                        item.Top = yCoordinate + verticalSpacing;
                    }
                    else
                    {
                        item.PlaceRightTo(itemsUids[itemsIndex - 1], horizontalSpacing);

                        // Link to the next component
                        if (addLinks)
                        {
                            if (((itemsIndex % numberOfColumns) % 2) == 1)
                            {
                                // 1,3,5,7,9
                                Items[itemsUids[itemsIndex - 1]].LinkTo(itemUid);
                            }
                        }
                    }
                }

                yCoordinate = Math.Max(yCoordinate, item.Top + item.Height);
            }
        }

        /// <summary>
        /// Item-array version of the spaced height-aware layout.
        /// </summary>
        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params B1Item[] items)
        {
            int yCoordinate = 0;
            for (int itemsIndex = 0; itemsIndex < items.Length; itemsIndex++)
            {
                // Get item that should be placed
                B1Item item = items[itemsIndex];

                // If this is the first item, we want to make sure that it has not been placed already
                if (itemsIndex == 0)
                {
                    if (item.Top == 0 && item.Left == 0)
                    {
                        item.Move(5, 5);
                    }

                    // Link to the next item
                    if (addLinks && items.Length != itemsIndex + 1)
                    {
                        item.LinkTo(items[itemsIndex + 1]);
                    }
                }
                else
                {
                    // Otherwise we want to make sure, it is placed properly after another
                    if (itemsIndex % numberOfColumns == 0)
                    {
                        // Make sure it is at the left boundary
                        item.Left = items[itemsIndex - numberOfColumns].Left;

                        // Use value from last row (and make sure we get enough spacing)
                        item.Top = yCoordinate + verticalSpacing;
                    }
                    else
                    {
                        item.PlaceRightTo(items[itemsIndex - 1], horizontalSpacing);

                        // Link to the next component
                        if (addLinks)
                        {
                            if (((itemsIndex % numberOfColumns) % 2) == 1)
                            {
                                // 1,3,5,7,9
                                items[itemsIndex - 1].LinkTo(item);
                            }
                        }
                    }
                }

                yCoordinate = Math.Max(yCoordinate, item.Top + item.Height);
            }
        }

        /// <summary>
        ///     Sets the next document number on the browse-by field
        /// </summary>
        public void SetNextAutoNumber()
        {
            // The checks run in this order: system form, then a browse-by field is set, then Add
            // mode. Each has its own exception.
            if (IsSystem)
            {
                throw new SetNextAutoNumberSystemFormException();
            }
            if (DataBrowser.BrowseBy == String.Empty)
            {
                throw new SetNextAutoNumberNoBrowseByException();
            }
            if (Mode != BoFormMode.fm_ADD_MODE)
            {
                throw new SetNextAutoNumberNotInAddModeException();
            }

            // The number is written to DocNum in the table bound to the browse-by edit, and then
            // that edit is refreshed to show it.
            B1EditText browseBy = EditTexts[DataBrowser.BrowseBy];
            DBDatasources[browseBy.InnerEditText.DataBind.TableName].SetValue("DocNum", GetNextSerialNumber("DocNum", InnerForm.BusinessObject.Type).ToString(CultureInfo.InvariantCulture));
            browseBy.Update();
        }

        public void SetNextAutoNumber(String itemUidToFocus)
        {
            SetNextAutoNumber();
            // Focus moves only after numbering succeeds. An unknown uid throws after the number is
            // already written.
            Items[itemUidToFocus].Focus();
        }

        #region Mass Setters

        public void MassSetEnabledStatus(BoAutoFormMode mode, bool isEditable, params B1Item[] items)
        {
            foreach (B1Item item in items)
            {
                item.SetEnabledStatus(mode, isEditable);
            }
        }
        public void MassSetEnabledStatus(BoAutoFormMode mode, bool isEditable, params string[] itemUids)
        {
            foreach (string item in itemUids)
            {
                Items[item].SetEnabledStatus(mode, isEditable);
            }
        }

        public void MassSetVisibility(BoAutoFormMode mode, bool isVisible, params B1Item[] items)
        {
            foreach (B1Item item in items)
            {
                item.SetVisibility(mode, isVisible);
            }
        }
        public void MassSetVisibility(BoAutoFormMode mode, bool isVisible, params string[] itemUids)
        {
            foreach (string item in itemUids)
            {
                Items[item].SetVisibility(mode, isVisible);
            }
        }

        /// <summary>
        /// Only edit, extended edit and combo box items receive a tab order value. Other types are
        /// skipped without using up a number. Starting from 0, the sequence edit, button, combo
        /// gets 0 and 1.
        /// </summary>
        public void SetTabOrder(int initialTabOrderValue, params string[] itemUids)
        {
            int itemTabOrderValue = initialTabOrderValue;
            foreach (string item in itemUids)
            {
                switch (Items[item].Type)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_EXTEDIT:
                        EditTexts[item].TabOrder = itemTabOrderValue;
                        itemTabOrderValue++;
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        ComboBoxes[item].TabOrder = itemTabOrderValue;
                        itemTabOrderValue++;
                        break;
                }
            }
        }

        /// <summary>
        /// Numbering starts at 0.
        /// </summary>
        public void SetTabOrder(params string[] itemUids)
        {
            SetTabOrder(0, itemUids);
        }

        public void SetTabOrder(int initialTabOrderValue, params B1Item[] items)
        {
            int itemTabOrderValue = initialTabOrderValue;
            foreach (B1Item item in items)
            {
                switch (item.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_EXTEDIT:
                        EditTexts[item.UniqueID].TabOrder = itemTabOrderValue;
                        itemTabOrderValue++;
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        ComboBoxes[item.UniqueID].TabOrder = itemTabOrderValue;
                        itemTabOrderValue++;
                        break;
                }
            }
        }

        public void SetTabOrder(params B1Item[] items)
        {
            SetTabOrder(0, items);
        }
        #endregion

        /// <summary>
        /// Adds a 300-wide loading label centred in the client area and freezes the form. For
        /// example, a client width of 600 and a label width of 300 give Left 150. Calling this
        /// again while the mode is already active does nothing.
        /// </summary>
        internal void BeginDesignNotification()
        {
            try
            {
                if (!CurrentlyInDesignNotificationMode)
                {
                    // Adding the label a second time with the same uid fails and lands in the
                    // catch, which only unfreezes.
                    B1StaticText text = StaticTexts.Add("BOY_00_BDN", SboTranslation.LoadingWindowForTheFirstTime, 300);
                    int clientWidth = ClientWidth;
                    text.Left = clientWidth / 2 - text.Width / 2;
                    text.Top = ClientHeight / 2 - text.Height / 2;
                    // The client area is redrawn before freezing, so the label stays visible while
                    // items are added behind it.
                    Update();
                    Freeze();
                    CurrentlyInDesignNotificationMode = true;
                }
            }
            catch
            {
                // On failure the mode flag stays false and the form is left unfrozen.
                UnFreeze();
            }
        }

        public void EndDesignNotification()
        {
            try
            {
                // Does nothing unless BeginDesignNotification succeeded. The label is hidden, not
                // removed.
                if (CurrentlyInDesignNotificationMode)
                {
                    StaticTexts["BOY_00_BDN"].Visible = false;
                    CurrentlyInDesignNotificationMode = false;
                    UnFreeze();
                }
            }
            catch
            {
                // The flag is cleared even when hiding the label fails, so a later Begin can run
                // again.
                CurrentlyInDesignNotificationMode = false;
                UnFreeze();
            }
        }

        #region Universal Linking functions
        /// <summary>
        ///     Obsolete:    SBO.UI.Connection.SboApplication.OpenForm()
        /// </summary>
        [Obsolete("JRT 2015-10-12 - Use SBO.UI.Connection.SboApplication.OpenForm() instead. Better performance and can do the same.")]
        public void AddUniversalLinkButton()
        {
            // Does nothing if the BOY_00_ULU data source already exists, so calling it repeatedly
            // adds one hidden edit and one linked button only.
            bool found = false;
            int id = 0;
            UserDatasourceCollection userDatasources = UserDatasources;
            int max = userDatasources.Count;
            while (!found && id < max)
            {
                if (userDatasources[id].Uid == "BOY_00_ULU")
                {
                    found = true;
                }
                else
                {
                    id++;
                }
            }

            if (found)
                return;

            userDatasources.Add("BOY_00_ULU", BoDataType.dt_SHORT_TEXT, 100);
            B1EditText edit = EditTexts.Add("BOY_00_ULE", "Universal Linkdata", "BOY_00_ULU");
            // Writing key values into the hidden edit does not mark the form as changed.
            edit.AffectsFormMode = false;
            B1LinkedButton lbtn = LinkedButtons.Add("BOY_00_ULL", "BOY_00_ULE", BoLinkedObject.lf_None);

			// Both controls are placed at Left 10000, outside the visible form area, so they stay
			// out of sight while still being clickable from code.
			edit.Left = 10000;
			lbtn.Left = 10000;		// Fixes console information on form, moves invisible button offscreen.
        }


        [Obsolete("JRT 2015-10-12 - Use SBO.UI.Connection.SboApplication.OpenForm() instead. Better performance and can do the same.")]
        public void ActivateUniversalLinkButton(String objectType, int keyValue)
        {
            ActivateUniversalLinkButton(objectType, keyValue.ToString(CultureInfo.InvariantCulture));
        }

        [Obsolete("JRT 2015-10-12 - Use SBO.UI.Connection.SboApplication.OpenForm() instead. Better performance and can do the same.")]
        public void ActivateUniversalLinkButton(String objectType, String keyValue)
        {
            // Requires AddUniversalLinkButton to have run on this form first, because otherwise
            // BOY_00_ULL is not found.
            B1LinkedButton linkedButton = LinkedButtons["BOY_00_ULL"];
            switch (objectType)
            {
                case "1": case "2": case "3": case "4": case "5": case "7":
                case "12": case "13": case "14": case "15": case "16": case "17": case "18": case "19":
                case "20": case "21": case "22": case "23": case "24": case "25": case "28":
                case "30": case "33": case "34": case "36":
                case "40": case "46": case "49":
                case "52": case "53": case "55": case "57": case "59":
                case "60": case "61": case "62": case "63": case "64": case "66": case "67": case "68": case "69":
                case "71": case "73": case "76": case "78":
                case "80": case "85": case "86":
                case "93": case "94": case "97":
                case "106": case "110": case "111": case "112": case "113": case "114":
                case "120": case "121": case "122": case "125": case "128":
                case "131": case "132": case "133": case "135": case "138": case "139":
                case "143": case "147":
                case "156": case "159":
                case "161": case "162":
                case "170": case "171": case "176": case "177": case "178":
                case "181": case "182": case "183": case "184": case "186": case "187": case "189":
                case "190": case "191": case "196": case "198":
                case "200": case "202": case "206":
                case "215":
                case "540000006":
                case "1250000001":
                case "1470000113":
                    // The supported object types map directly onto the linked object values
                    linkedButton.LinkedObject = (BoLinkedObject)Convert.ToInt32(objectType);
                    break;
				default:
					{
						// Object types outside the list are rejected before the key is written or
						// anything is clicked.
						throw new Exception("Not supported ObjectType");
					}
            }

            EditTexts["BOY_00_ULE"].Value = keyValue;

            // The key must be in the edit before the click, because the linked button opens the
            // record it points at.
            linkedButton.Click();

            // If this form is still the active one after the click, the link is tried exactly once
            // more. The flag is reset on every other outcome, so each new call again gets one
            // retry.
            if(UniqueID == ActiveForm.UniqueID && _firstTryActivateUniversalFunction)
            {
                _firstTryActivateUniversalFunction = false;

                ActivateUniversalLinkButton(objectType, keyValue);
            } else
            {
                _firstTryActivateUniversalFunction = true;
            }
        }

        #endregion
        
        #endregion

        #region Static methods and function

        /// <summary>
        ///     Get forms matching type
        /// </summary>
        public static B1Form[] GetFormsOfType(String formType)
        {
            var matching = new List<B1Form>();
            Forms forms = Connection.SboApplication.Forms;
            // Each match gets a new wrapper. An empty array means no form of that type is open.
            for (int i = 0; i < forms.Count; i++)
            {
                Form item = forms.Item(i);
                if (item.TypeEx == formType)
                {
                    matching.Add(new B1Form(item));
                }
            }
            return matching.ToArray();
        }

        /// <summary>
        ///     Get the first form of a type (returns null if not found)
        /// </summary>
        public static B1Form GetFirstFormOfType(String formType)
        {
            Forms forms = Connection.SboApplication.Forms;
            for (int i = 0; i < forms.Count; i++)
            {
                Form item = forms.Item(i);
                if (item.TypeEx == formType)
                {
                    return new B1Form(item);
                }
            }
            return null;
        }

        /// <summary>
        ///     Checks if any form of certain type is open
        /// </summary>
        public static bool IsAnyFormOfTypeOpen(String formType)
        {
            Forms forms = Connection.SboApplication.Forms;
            int count = forms.Count;
            for (int i = 0; i < count; i++)
            {
                Form item = forms.Item(i);
                if (item.TypeEx == formType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Get all open forms in a list
        /// </summary>
        /// <returns>List of all the currently open B1 Forms</returns>
        public static B1Form[] GetOpenForms()
        {
            var matching = new List<B1Form>();
            Forms forms = Connection.SboApplication.Forms;
            for (int i = 0; i < forms.Count; i++)
            {
                Form item = forms.Item(i);
                matching.Add(new B1Form(item));
            }
            // Copies into an array of the same length in the client's form order.
            var b1Forms = new B1Form[matching.Count];
            for (int i = 0; i < matching.Count; i++)
            {
                b1Forms[i] = matching[i];
            }
            return b1Forms;
        }

        /// <summary>
        ///     Get all open forms in a list of UIDs
        /// </summary>
        /// <returns></returns>
        public static string[] GetOpenFormsUIDs()
        {
            var matching = new List<string>();
            Forms forms = Connection.SboApplication.Forms;
            for (int i = 0; i < forms.Count; i++)
            {
                Form item = forms.Item(i);
                matching.Add(item.UniqueID);
            }

            var b1FormsIds = new String[matching.Count];
            for (int i = 0; i < matching.Count; i++)
            {
                b1FormsIds[i] = matching[i];
            }
            return b1FormsIds;
        }

        /// <summary>
        ///     True if the inputted formUid is already open.
        /// </summary>
        public static bool IsFormOpen(String formUid, bool selectIfOpen = false)
        {
            B1Form foundForm;
            return IsFormOpen(formUid, selectIfOpen, out foundForm);
        }

        /// <summary>
        ///     Returns if form with a specific form uid exists and is open in "B1 english". Used for the system forms.
        /// </summary>
        public static bool IsFormOpen(String formUid, bool selectIfOpen, out B1Form foundForm, int numberOfTries = 0)
        {
            try
            {
                foundForm = null;

                int i = 0;
                bool found = false;
                Forms forms = Connection.SboApplication.Forms;
                while (!found && i < forms.Count)
                {
                    Form item = forms.Item(i);
                    if (item.UniqueID == formUid)
                    {
                        found = true;
                        foundForm = new B1Form(item);

                        if (selectIfOpen)
                        {
                            if (!item.Selected)
                            {
                                forms.Item(formUid).Select();
                            }
                        }
                    }
                    else
                    {
                        i++;
                    }
                }

                return found;
            }
            catch
            {
                // Any client error triggers a new scan after 10 ms, at most three times. The
                // fourth failure is rethrown, so the call makes up to four scans in total.
                if (numberOfTries >= 3)
                    throw;
                
                System.Threading.Thread.Sleep(10);
                numberOfTries++;
                return IsFormOpen(formUid, selectIfOpen, out foundForm, numberOfTries);
            }
        }

        /// <summary>
        ///     Checks if a specific SAPbouiCOM.Form is of a type
        /// </summary>
        /// <param name="form">SAPbouiCOM.Form to check.</param>
        /// <param name="formType">FormType to check if form is of.</param>
        /// <returns>True if form is of inputted type</returns>
        public static bool IsFormType(Form form, String formType)
        {
            return form.TypeEx == formType;
        }

        /// <summary>
        ///     Checks if a specific B1Form is of a type
        /// </summary>
        /// <param name="form">B1Form to check.</param>
        /// <param name="formType">FormType to check if form is of.</param>
        /// <returns>True if form is of inputted type</returns>
        public static bool IsFormType(B1Form form, String formType)
        {
            return form.InnerForm.TypeEx == formType;
        }

        /// <summary>
        ///     Generate a unique id for a form based on a wanted id
        /// </summary>
        /// <returns>The wanted id if no form uses it, otherwise the wanted id followed by a number</returns>
        [Obsolete]
        public static String GenerateUniqueFormUid(String wantedFormUid)
        {
            if (IsFormOpen(wantedFormUid, false) == false)
            {
                return wantedFormUid;
            }
            else
            {
                bool found = false;
                int id = 0;
                while (found == false)
                {
                    if (IsFormOpen(wantedFormUid + id, false) == false)
                    {
                        wantedFormUid = wantedFormUid + id;
                        found = true;
                    }
                    else
                    {
                        id = id + 1;
                    }
                }
                return wantedFormUid;
            }
        }

        public static String GenerateUniqueFormUid()
        {
            // Gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        ///     Get b1 form by UniqueFormId
        /// </summary>
        /// <exception cref="FormNotFoundException">
        /// If unique id is not found, this is thrown.
        /// </exception>
        public static B1Form GetForm(String formUid)
        {
            try
            {
                // A uid the client does not know is reported as FormNotFoundException, with the
                // client error kept as the inner exception.
                return new B1Form(Connection.SboApplication.Forms.Item(formUid));
            }
            catch (Exception e)
            {
                throw new FormNotFoundException(formUid, e);
            }
        }

        /// <summary>
        ///     Create a new form from an XML saved on WinXP from last time it was saved (via B1Form.SaveToXML)
        /// </summary>
        /// <param name="formType">TypeEx</param>
        /// <exception cref="XmlException">
        /// If form is invalid (at the moment when the original save didn't finish)
        /// </exception>
        /// <returns>A new form or null if no form exists</returns>
        public static B1Form GetFromXml(String formType)
        {
            return GetFromXmlUsingPath(String.Format("{0}\\{1}_{2}.xml", Addon.AddonData.GetUserCachedDataFolder(), formType, Addon.LanguageIdentifier));
        }

        /// <summary>
        /// Closes every currently open form of the type, in the client's form order.
        /// </summary>
        public static void CloseFormsOfType(String formType)
        {
            foreach (B1Form form in GetFormsOfType(formType))
            {
                form.Close();
            }
        }

        /// <summary>
        ///     Create a new form from an XML saved on WinXP from last time it was saved (via B1Form.SaveToXML)
        /// </summary>
        /// <param name="path">path to file</param>
        /// <exception cref="XmlException">
        /// If form is invalid (at the moment when the original save didn't finish), this exception is thrown.
        /// </exception>
        /// <returns>A new form or null if no form exists</returns>
        [Obsolete("No longer need formType use GetFromXmlUsingPath instead")]
        public static B1Form GetFromXml(String formType, String path)
        {
            // In XML mode no cached layout is used and null is returned.
            if (AddonData.IsXmlMode)
            {
                return null;
            }

            try
            {
                return File.Exists(path) ? new B1Form(path, GenerateUniqueFormUid()) : null;
            }
            catch(XmlException ex)
            {
                    try
                    {
                        File.Delete(path);

                        return null;
                    }
                    catch (Exception) //Kunne ikke slette -->fejlede --> Smid den originale exception afsted
                    {
                        throw (ex);
                    }
            }
        }

        /// <summary>
        ///     Create a new form from an XML saved on WinXP from last time it was saved (via B1Form.SaveToXML)
        /// </summary>
        /// <param name="path">path to file</param>
        /// <exception cref="XmlException">
        /// If form is invalid (at the moment when the original save didn't finish), this exception is thrown.
        /// </exception>
        /// <returns>A new form or null if no form exists</returns>
        public static B1Form GetFromXmlUsingPath(String path)
        {
            if (AddonData.IsXmlMode)
            {
                return null;
            }

            // Returns null when the file does not exist. A FormCreationException from the client
            // is not caught here.
            try
            {
                return File.Exists(path) ? new B1Form(path, GenerateUniqueFormUid()) : null;
            }
            catch (XmlException ex)
            {
                try
                {
                    File.Delete(path);

                    return null;
                }
                catch (Exception) //Kunne ikke slette -->fejlede --> Smid den originale exception afsted
                {
                    throw (ex);
                }
            }
        }


        /// <summary>
        ///     Get string representation of the form
        /// </summary>
        public override string ToString()
        {
            try
            {
                // Reading the form can fail once it is closed. The fallback then returns the
                // default type-name string.
                return String.Format("{0} - {1} ({2}x{3})", TypeEx, Title, Width, Height);
            }
            catch (Exception)
            {
                return base.ToString();
            }
        }

        /// <summary>
        ///     Is system form, this also includes forms that we have created the same way as SAP forms
        ///     This is useful if we e.g. EndLess loop on the Event "Load" that opens new forms
        /// </summary>
        /// <param name="formTypeEx">The form type ex</param>
        /// <param name="eventForm"> </param>
        public static bool IsSystemForm(string formTypeEx, B1Form eventForm)
        {
            // These type ids count as system forms regardless of eventForm, which is not touched
            // for them.
            switch (formTypeEx)
            {
                case "134":
                case "651":
                case "179":
                case "133":
                case "65300":
                case "140":
                
                case "60090":
                case "141":
                case "142":
                case "139":
                case "149":
                case "60091":
                case "150":
                case "60092":
                case "940":
                case "170":
                case "180":
                case "60110":
                case "60150":
                case "540000988":
                case "181":
                case "65301":
                case "65309":
                case "143":
                case "182":
                case "65211":
                case "672":
                case "65214":
                case "65213":
                case "65308":
                case "426":
                case "320":
                case "60120":
                case "60126":
                case "392":
                case "390":
                case "670":

                case "720":
                case "721":
                case "992":
                case "3007":
                case "800":
                case "60004":
                case "11109":
                case "60100":
                case "146":
                case "0":
                case "196":
                    return true;
            }

            try
            {
                // Types starting with BOY in any letter case never count as system forms. Others
                // defer to the client's IsSystem flag, which is cached per wrapper.
                return (!formTypeEx.ToUpperInvariant().StartsWith("BOY")) && (eventForm.IsSystem);
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Error finding IsSystemForm for formtype '{0}' ({1})", formTypeEx, e.Message), e);
            }
        }

        /// <summary>
        ///     Turns all items from left aligned to right aligned. RightToLeft, only with Hebrew
        /// </summary>
        public void AddSupportForHebrewLanguage()
        {
            // Mirrors each item horizontally within the client width, only when the running
            // language is Hebrew. For example, a client width of 500 and an item at Left 20 with
            // width 100 gives Left 380.
            if (Addon.CurrentRunningLanguage ==  BoLanguages.ln_Hebrew)
            {
                int clientWidth = ClientWidth;

                for (int ix = 0; ix < Items.Count; ix++)
                {
                    B1Item item = Items[ix];
                    item.Left = clientWidth - item.Left - item.Width;
                }
            }
        }

        /// <summary>
        /// Appends enviroment information to the forms title
        /// </summary>
        public void AddEnviromentInformationToTitle()
        {
            // Text is appended each call, so calling it twice repeats the suffix. Every error is
            // swallowed and the title stays as it was.
            try
            {
                // The 64-bit marker is added only on client versions from 900046 up.
                if (SboVersion.Raw >= 900046)
                {
                    if (AddonProcess.Is64BitProcess)
                    {
                        Title += string.Format(" (v.{0} - 64 bit) [{1}]", Addon.AddonData.AddOnVersion, SboVersion.Raw);
                    } else
                    {
                        Title += string.Format(" (v.{0}) [{1}]", Addon.AddonData.AddOnVersion, SboVersion.Raw);
                    }
                } else
                {
                    Title += string.Format(" (v.{0}) [{1}]", Addon.AddonData.AddOnVersion, SboVersion.Raw);
                }
                // License checks are optional: a missing or failing license object just leaves out
                // the maintenance marker.
                try
                {
                    if (Addon.License.Status == SBOLicense.SboLicenseStatus.EXPIRED)
                    {
                        if (Addon.License.AdditionalData.MaintenanceTo < DateTime.Today)
                        {
                            Title += string.Format(" [Out of maintenance]");
                        } 
                    }
                }
                catch
                {
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Gets parent form using UDFFormMUid. This is mostly used when a UDF is created for Masterdata forms in SAP as there are created in a SideBar form and not in the parent form.
        /// </summary>
        /// <param name="udfFormUid"></param>
        /// <returns></returns>
        public static B1Form GetParentFormToSidebar(string udfFormUid)
        {
            // Returns the first open form whose UDF form uid matches, or null. An empty argument
            // matches any form whose UDFFormUID is also empty.
            Forms forms = Connection.SboApplication.Forms;
            int max = forms.Count;
            for (int formIndex = 0; formIndex < max; formIndex++)
            {
                Form form = forms.Item(formIndex);
                
                if (form.UDFFormUID == udfFormUid)
                {
                    return new B1Form(form);
                }
            }

            return null;
        }


        public void MassHide(params string[] itemUids)
        {
            MassShowHide(itemUids, false);
        }

        public void MassShow(params string[] itemUids)
        {
            MassShowHide(itemUids,true);
        }
        #endregion

        private void MassShowHide(IEnumerable<string> itemUids, bool visible)
        {
            foreach (string item in itemUids)
            {
                Items[item].Visible = visible;
            }
        }

        public void MassEnable(params string[] itemUids)
        {
            MassEnableDisable(itemUids, true);
        }

        public void MassDisable(params string[] itemUids)
        {
            MassEnableDisable(itemUids, false);
        }

        private void MassEnableDisable(IEnumerable<string> itemUids, bool enabled)
        {
            foreach (string item in itemUids)
            {
                Items[item].Enabled = enabled;
            }
        }

        /// <summary>
        /// The off-screen BOY_00_OSF edit is created only the first time it is needed and then
        /// reused.
        /// </summary>
        internal void FocusOffScreenDummyField()
        {
            B1Item dummyField;
            try
            {
                dummyField = Items["BOY_00_OSF"];
            } catch (Exception)
            {
                dummyField = EditTexts.Add("BOY_00_OSF", string.Empty);
                dummyField.MoveOffScreen();
            }
            dummyField.Focus();
        }

        private bool? _isWidgetItem;
        public bool IsWidgetForm
        {
            // The result is cached per wrapper. A type found not to be a widget is remembered in a
            // static list shared by all wrappers, so later instances of that type skip the item
            // probe.
            get
            {
                if (_isWidgetItem != null)
                    return _isWidgetItem.Value;

                try
                {
                    if (_formsThatAreNotWidgetForms == null)
                    {
                        _formsThatAreNotWidgetForms = new List<string>();
                    }

                    if (_formsThatAreNotWidgetForms.Contains(TypeEx))
                    {
                        // This early answer comes from the shared list and is not stored in this
                        // wrapper's cache.
                        return false;
                    }

                    // The probe is for this item uid. Its absence throws, and that sends the form
                    // to the non-widget path.
                    var test = Items["PWC_SYS_ABOUT_ITM"];
                    _isWidgetItem = true;
                    return true;
                }
                catch
                {
                    // The static list only grows for the life of the process. It is not
                    // synchronized between threads.
                    if (!_formsThatAreNotWidgetForms.Contains(TypeEx))
                    {
                        _formsThatAreNotWidgetForms.Add(TypeEx);
                    }
                    _isWidgetItem = false;
                    return false;
                }                
            }
        }

        public B1Form GetSidebar()
        {
            String udfFormUid = UdfFormUid;
            // With no UDF form yet, menu 6913 is activated and the uid is read again. If it is
            // still empty, null is returned.
            if (String.IsNullOrEmpty(udfFormUid))
            {
                B1MenuItem.ActivateMenuItem("6913");
            }

            udfFormUid = UdfFormUid;
            if (String.IsNullOrEmpty(udfFormUid))
            {
                return null;
            }

            return GetForm(udfFormUid);
        }


        /// <summary>
        /// Loads the cached layout for formType with table replacements applied. A missing file
        /// gives null. A broken file is deleted and null is returned, unless deleting fails, in
        /// which case the parse error is thrown. Unlike GetFromXmlUsingPath, there is no XML-mode
        /// check.
        /// </summary>
        public static B1Form GetFromXmlAsLogInstance(string formType, List<LogInstanceTableReplace> logInstanceTableReplaces)
        {
            string path = String.Format("{0}\\{1}_{2}.xml", Addon.AddonData.GetUserCachedDataFolder(), formType, Addon.LanguageIdentifier);

            try
            {
                return File.Exists(path) ? new B1Form(path, GenerateUniqueFormUid(), logInstanceTableReplaces) : null;
            }
            catch (XmlException ex)
            {
                try
                {
                    File.Delete(path);

                    return null;
                }
                catch (Exception) //Kunne ikke slette -->fejlede --> Smid den originale exception afsted
                {
                    throw (ex);
                }
            }
        }

        public static T GetFormInstance<T>(string uniqueId)
        {
            // Lookup is delegated to ModuleFormAdapterExFormController.
            return ModuleFormAdapterExFormController.GetFormFromUniqueId<T>(uniqueId);
        }

        public static T GetFormInstance<T>(string uniqueId, string formType)
        {
            return ModuleFormAdapterExFormController.GetFormFromUniqueId<T>(uniqueId, formType);
        }
    }
}
