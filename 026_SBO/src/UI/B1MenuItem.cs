using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SAPbouiCOM;
using SBO.DI;
using SBO.Logging;

namespace SBO.UI
{
	/// <note type="important">
	/// This namespace contains custom constants which in LG1.0 referenced uids for Core I-Net menus&item. 
	/// It is highly advised that you develop your Core UI with an intranated approach, meaning that you should try to use TC codes and/or queries to reference Core UI rather than the menuUIDs.
	/// By all means LG menuitems should still be used for custom solutions, but not for Core UI.
	/// </note>
    /// <summary>
    /// Represents MenuItem. Use Sdk MenuItem in preference if possible
    /// </summary>
    public class B1MenuItem
    {
        public MenuItem InnerMenuItem { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1MenuItem" /> class.
        /// </summary>
        /// <param name="menuUid">The menu UID.</param>
        /// <exception cref="MenuItemNotFoundException">Thrown when we could not find a menu with a given UID.</exception>
        /// <exception cref="MenuNullException">Thrown when a menu was found but not fetched successfully.</exception>
        public B1MenuItem(string menuUid)
        {
            var menus = Connection.SboApplication.Menus;
            // Check existence first, so an unknown UID gives MenuItemNotFoundException rather than
            // a COM error from Item.
            if (!menus.Exists(menuUid))
            {
                throw new MenuItemNotFoundException(menuUid);
            }
            InnerMenuItem = menus.Item(menuUid);
            if (InnerMenuItem == null)
            {
                throw new MenuNullException();
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="B1MenuItem" /> class.
		/// </summary>
		/// <param name="menuItem">The Sap menu item.</param>
		/// <exception cref="MenuNullException">
		/// Thrown when the menu object instance is null.
		/// </exception>
		public B1MenuItem(MenuItem menuItem)
        {
            // A null item is rejected here, so InnerMenuItem is never null after construction.
            if (menuItem != null)
            {
                InnerMenuItem = menuItem;
            }
            else
            {
                throw new MenuNullException();
            }
        }

        /// <summary>
        /// Main menu instance
        /// </summary>
        public static B1MenuItem MainMenu
        {
            get
            {
                // A new wrapper is built on every access; nothing is cached.
                return new B1MenuItem("43520");
            }
        }

		/// <summary>
		/// Gets or sets the image of the menuitem
		/// </summary>
		public string Image
        {
            get
            {
                return InnerMenuItem.Image;
            }

            set
            {
                InnerMenuItem.Image = value;
            }
        }

		/// <summary>
		/// Gets or sets the string.
		/// </summary>
		/// <value>
		/// The string of the menuitem.
		/// </value>
		public string String
        {
            get
            {
                return InnerMenuItem.String;
            }

            set
            {
                InnerMenuItem.String = value;
            }
        }

        /// <summary>
        /// Gets the UID (unique ID) of the menu item.
        /// </summary>
        public string Uid
        {
            get
            {
                return InnerMenuItem.UID;
            }
        }

        /// <summary>
        /// Gets all sub menu items
        /// </summary>
        public Menus SubMenus
        {
            get
            {
                // Reading SubMenus is tried up to three times with a 10 ms pause between attempts.
                // The third attempt is left to throw.
                try
                {
                    return this.InnerMenuItem.SubMenus;
                }
                catch
                {
                    //No special reason for sleeping 10 milliseconds, but that works fine for Sap
                    try { 
                        System.Threading.Thread.Sleep(10);
                        return this.InnerMenuItem.SubMenus;
                    }
                    catch { 
                        System.Threading.Thread.Sleep(10);
                        return this.InnerMenuItem.SubMenus; //Let it throw exception
                    }

                }
			}
        }

		/// <summary>
		/// Gets or sets a value indicating whether this B1MenuItem is enabled.
		/// </summary>
		/// <value>
		/// <c>true</c> if enabled; otherwise, <c>false</c>.
		/// </value>
		public bool Enabled
        {
            get
            {
                return InnerMenuItem.Enabled;
            }

            set
            {
                InnerMenuItem.Enabled = value;
            }
        }
		 
		/// <summary>
		/// Gets or sets a value indicating whether this B1MenuItem is checked.
		/// </summary>
		/// <value>
		/// <c>true</c> if checked; otherwise, <c>false</c>.
		/// </value>
		public bool Checked
        {
            get
            {
                return InnerMenuItem.Checked;
            }
            set
            {
                InnerMenuItem.Checked = value;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public BoMenuType Type
        {
            get
            {
                return InnerMenuItem.Type;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="B1MenuItem" /> class.
        /// </summary>
        ~B1MenuItem()
        {
            InnerMenuItem = null;
            //Collect
            GC.Collect();
        }

        /// <summary>
        /// Gets the inner sub menus.
        /// </summary>
        /// <returns>
        /// The sub menus for this menuitem.
        /// </returns>
        /// <exception cref="SubMenusNullException">
        /// Thrown if sub menus could not be found.
        /// </exception>
        private Menus GetInnerSubMenus()
        {
            // SubMenus can return null for an item that exists, which is why there is a second
            // lookup below.
            var subMenus = SubMenus;

            if (subMenus != null)
            {
                return subMenus;
            }
            //Try again - nescesarry when we add and remove stuff from a submenu over and over
            subMenus = GetMenuItem(InnerMenuItem.UID).SubMenus;
            if (subMenus == null)
            {
                // These defaults only feed the exception below. If the COM object can no longer
                // report its UID or type, an empty UID and the separator type are reported
                // instead.
                var uidIfAny = string.Empty;
                var typeIfAny = BoMenuType.mt_SEPERATOR;
                try
                {
                    uidIfAny = InnerMenuItem.UID;
                }
                catch
                {
                    //Just don't do stuff here
                }

                try { typeIfAny = InnerMenuItem.Type; }
                catch { 
                    //Just don't do stuff here
                }
                throw new SubMenusNullException(uidIfAny, typeIfAny);
            }
            return subMenus;
        }

        #region Static Methods
        /// <summary>
        /// The object to lock when creating menu items
        /// </summary>
        private static readonly object ThisObject = new object();

        /// <summary>
        /// Instance holding MenuCreationParams used in Sdk - created once for this wrapper.
        /// </summary>
        private static MenuCreationParams _menuCreationParams;

        /// <summary>
        /// True if a custom image was set on the last menu creation param instance.
        /// </summary>
        private static bool _imageWasSetInLastMenuItem = false;
		 
		/// <summary>
		/// Creates a B1MenuItem.
		/// </summary>
		/// <param name="menuUid">The menu unique identifier.</param>
		/// <param name="title">The title.</param>
		/// <param name="image">The image.</param>
		/// <param name="position">The position.</param>
		/// <param name="type">The type.</param>
		/// <param name="menus">The menus.</param>
		/// <param name="retryCount">The retry count.</param>
		/// <returns>
		/// The New B1MenuItem
		/// </returns>
		/// <exception cref="System.Exception">Error adding menuitem with uid </exception>
		internal static B1MenuItem CreateMenuItem(string menuUid, string title, string image, int position, BoMenuType type, Menus menus, int retryCount = 0)
        {
            // All creation goes through this lock because one MenuCreationParams instance is
            // shared by every call. The retry below recurses while holding the lock, which C#
            // locks allow.
            lock (ThisObject)
            {
                var application = Connection.SboApplication;
                var applicationMenus = application.Menus;

                // Creation is idempotent by UID. An existing item of the same type is returned
                // unchanged, so calling this again at add-on start-up does not duplicate the
                // entry.
                if (ExistsMenuitem(applicationMenus,menuUid))
                {
                    var existingMenuItem = new B1MenuItem(menuUid);

                    if (existingMenuItem.Type == type)
                    {
                        return existingMenuItem;
                    }
                    else
                    {
                        // An item with this UID but a different type cannot be reused, so it is
                        // removed and then created again with the requested type.
                        Log.WriteDefaultLogEntry("Existing menuitem " + menuUid + " was not correct type so needed to be removed and re-added", LogEntryType.Warning);
                        RemoveMenuItem(menuUid);
                    }
                }

                // Take the shared params only after any removal. They still hold Type, UniqueID,
                // String and Position from the previous call, and each of these is overwritten
                // below.
                var p = GetMenuCreationParams(application);
				var tobeModifiedMenus = menus;
                
                p.Type = type;
                p.UniqueID = menuUid;
                // A null title is sent as an empty string. Separators always pass null here.
                p.String = title ?? string.Empty;

                // An image is only applied when the file exists. The flag makes the next
                // GetMenuCreationParams call clear it, so the image does not carry over to the
                // next item.
                if (!string.IsNullOrEmpty(image) && File.Exists(image))
                {
                    _imageWasSetInLastMenuItem = true;
                    p.Image = image;
                }

                // Position -1 means append at the end. With 5 existing sub menus the new item gets
                // position 5.
                p.Position = position != -1 ? position : tobeModifiedMenus.Count;

                try
                {
                    return new B1MenuItem(tobeModifiedMenus.AddEx(p));
                }
                catch (MenuNullException mne)
                {
                    // AddEx may return nothing even though the item was created. If the UID now
                    // exists, that item is wrapped and returned; otherwise the add is treated as
                    // failed.
                    if (!ExistsMenuitem(applicationMenus, menuUid))
                    {
                        throw new Exception("Error adding menuitem with uid " + menuUid + " (" + mne + ")");
                    }

                    Log.WriteDefaultLogEntry("Recovered from B1Menuitem " + menuUid + " Add error (" + mne.Message + ")", LogEntryType.Warning);

                    return new B1MenuItem(menuUid);
                }
				catch (System.Runtime.InteropServices.COMException comException) {
					
					// COM failures are retried with the same arguments while retryCount is below
					// 3. Starting from 0, that gives at most 4 attempts before the exception is
					// rethrown with the UID in its message.
					if (retryCount < 3) {

						Log.WriteDefaultLogEntry("Could not create menu item. Going to retry. Retry count: " + retryCount);
						retryCount++;
						return CreateMenuItem(menuUid, title, image, position, type, menus, retryCount);
					}
					throw new System.Runtime.InteropServices.COMException(string.Format("Error adding menuitem with uid: {0} ({1})", menuUid, comException.Message), comException);
				}
			}
        }

        /// <summary>
        /// Gets the shared menu creation params, clearing any image left from the last use
        /// </summary>
        /// <param name="application">The application used to create the params</param>
        /// <returns>The menu creation params</returns>
        private static MenuCreationParams GetMenuCreationParams(Application application)
        {
            // The params object is created once and reused for every item created after that.
            if (_menuCreationParams == null)
            {
                _menuCreationParams = (MenuCreationParams)application.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);
            }

            // Clear the image only when the last item set one, so items without an image do not
            // inherit the previous icon.
            if (_imageWasSetInLastMenuItem)
            {
                _menuCreationParams.Image = string.Empty;
                _imageWasSetInLastMenuItem = false;
            }

            return _menuCreationParams;
        }

        /// <summary>
        /// Small helper function to check if a menu item exists
        /// </summary>
        /// <param name="applicationMenus">The menus to use in the check</param>
        /// <param name="menuUid">The UID to check</param>
        /// <returns>True if the menu item exists</returns>
        private static bool ExistsMenuitem(Menus applicationMenus, string menuUid)
        {
            // Same three-attempt pattern as SubMenus. Only the last failure reaches the caller.
            try
            {
                return applicationMenus.Exists(menuUid);
            }
            catch
            {
                try {
                    System.Threading.Thread.Sleep(10);
                    return applicationMenus.Exists(menuUid);
                }
                catch
                {
                    System.Threading.Thread.Sleep(10);
                    return applicationMenus.Exists(menuUid);
                }
            }
        }
        #endregion Static Methods

        #region Instance Methods
        /// <summary>
        /// Adds a menu header.
        /// </summary>
        /// <param name="menuUid">The menu unique identifier.</param>
        /// <param name="title">The title of the new menuheader.</param>
        /// <param name="position">The position.</param>
        /// <param name="image">The image.</param>
        /// <returns>the new menu header</returns>
        public B1MenuItem AddMenuHeader(string menuUid, string title, int position, string image) { return CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_POPUP, GetInnerSubMenus(), 0); }
        /// <summary>
        /// Adds a menu header.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <param name="image">The image.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddMenuHeader(string menuUid, string title, string image) { return AddMenuHeader(menuUid, title, -1, image); }
        /// <summary>
        /// Adds a menu header.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <param name="position">The position.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddMenuHeader(string menuUid, string title, int position) { return AddMenuHeader(menuUid, title, position, string.Empty); }
        /// <summary>
        /// Adds a menu header.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddMenuHeader(string menuUid, string title) { return AddMenuHeader(menuUid, title, -1, string.Empty); }
        /// <summary>
        /// Adds a menu item.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <param name="position">The position.</param>
        /// <param name="image">The image.</param>
        /// <returns>the new menu item item</returns>
        public B1MenuItem AddMenuItem(string menuUid, string title, int position, string image) { return CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_STRING, GetInnerSubMenus()); }
        /// <summary>
        /// Adds a menu item.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <param name="image">The image.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddMenuItem(string menuUid, string title, string image) { return CreateMenuItem(menuUid, title, image, -1, BoMenuType.mt_STRING, GetInnerSubMenus()); }
        /// <summary>
        /// Adds a menu item.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <param name="position">The position.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddMenuItem(string menuUid, string title, int position) { return CreateMenuItem(menuUid, title, null, position, BoMenuType.mt_STRING, GetInnerSubMenus()); }
        /// <summary>
        /// Adds a menu item.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="title">The title.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddMenuItem(string menuUid, string title) { return AddMenuItem(menuUid, title, -1); }
        /// <summary>
        /// Adds a seperator.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <param name="position">The position.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddSeperator(string menuUid, int position) { return CreateMenuItem(menuUid, null, null, position, BoMenuType.mt_SEPERATOR, GetInnerSubMenus()); }
        /// <summary>
        /// Adds a seperator.
        /// </summary>
        /// <param name="menuUid">The UID.</param>
        /// <returns>The new menu header</returns>
        public B1MenuItem AddSeperator(string menuUid) { return AddSeperator(menuUid, -1); }
		#endregion Instance Methods

		#region USE **ONLY** Core UI menuUids in codebase, **NEVER** new menuUids
		/// <summary>
		/// Each property builds a new wrapper on every access and throws MenuItemNotFoundException
		/// if that UID is absent.
		/// </summary>
		public struct MainMenuSections
		{
			public static B1MenuItem Adminstration
			{
				get { return new B1MenuItem("3328"); }
			}
			public static B1MenuItem Financials
			{
				get { return new B1MenuItem("1536"); }
			}
			public static B1MenuItem SalesOpportunities
			{
				get { return new B1MenuItem("2560"); }
			}
			public static B1MenuItem Sales
			{
				get { return new B1MenuItem("2048"); }
			}
			public static B1MenuItem Purchasing
			{
				get { return new B1MenuItem("2304"); }
			}
			public static B1MenuItem BusinessPartners
			{
				get { return new B1MenuItem("43535"); }
			}
			public static B1MenuItem Banking
			{
				get { return new B1MenuItem("43537"); }
			}
			public static B1MenuItem Inventory
			{
				get { return new B1MenuItem("3072"); }
			}
			public static B1MenuItem Production
			{
				get
				{
					// Check under the main menu first, so a hidden module gives this explanatory
					// message instead of MenuItemNotFoundException.
					if (!B1MenuItem.ExistsMenuitem(B1MenuItem.MainMenu.SubMenus, "4352"))
					{
						throw new Exception("Header menuitem for Production not found. Most likely due to the fact it is hidden using Administration > System Initialization > General Settings > Hide Functions");
					}
					return new B1MenuItem("4352");
				}
			}
			public static B1MenuItem Mrp
			{
				get
				{
					// Same check as Production, for the MRP header.
					if (!B1MenuItem.ExistsMenuitem(B1MenuItem.MainMenu.SubMenus, "43543"))
					{
						throw new Exception("Header menuitem for MRP not found. Most likely due to the fact it is hidden using Administration > System Initialization > General Settings > Hide Functions");
					}
					return new B1MenuItem("43543");
				}
			}
			public static B1MenuItem Service
			{
				get { return new B1MenuItem("3584"); }
			}
			public static B1MenuItem HumanResources
			{
				get { return new B1MenuItem("43544"); }
			}
			public static B1MenuItem Reports
			{
				get { return new B1MenuItem("43545"); }
			}
		}
		public struct Favorits
		{
			public static B1MenuItem Addons
			{
				get { return new B1MenuItem("43523"); }
			}
			public static B1MenuItem ExchangeRatesAndIndexes
			{
				get { return new B1MenuItem("3333"); }
			}
		}
		public struct TopmenuSections
		{
			public static B1MenuItem Files
			{
				get
				{
					return new B1MenuItem("512");
				}
			}
			public static B1MenuItem Edit
			{
				get
				{
					return new B1MenuItem("768");
				}
			}
			public static B1MenuItem View
			{
				get
				{
					return new B1MenuItem("40960");
				}
			}
			public static B1MenuItem Data
			{
				get
				{
					return new B1MenuItem("1280");
				}
			}
			public static B1MenuItem Goto
			{
				get
				{
					return new B1MenuItem("5888");
				}
			}
			public static B1MenuItem Modules
			{
				get
				{
					return new B1MenuItem("43520");
				}
			}
			public static B1MenuItem Tools
			{
				get
				{
					return new B1MenuItem("4864");
				}
			}
			public static B1MenuItem Window
			{
				get
				{
					return new B1MenuItem("1024");
				}
			}
			public static B1MenuItem Help
			{
				get
				{
					return new B1MenuItem("43564");
				}
			}
			public static B1MenuItem PrintLayoutDesigner
			{
				get
				{
					return new B1MenuItem("129");
				}
			}
			
		}
		#endregion

		#region Obsolete Methods

		/// <summary>
		/// Gets the SBO UID for the menu of a given user query
		/// </summary>
		/// <param name="queryId">The queryID number</param>
		/// <returns>The menu item of the query, or null if none was found</returns>
		public static B1MenuItem GetMenuItemForUserQuery(int queryId)
		{
			//Try to find the menuUid by querying OQCN (this is a scenario where it haven't already been returned manually)
			var sql = new StringBuilder();
			// Each fragment is prefixed with a space, so the parts join into one valid statement.
			sql.AppendFormat(" {0}", "SELECT");
			sql.AppendFormat(" {0}", "T0.QName,");
			sql.AppendFormat(" {0}", "T1.CatName"); //The category name
			sql.AppendFormat(" {0}", "FROM OUQR T0");
			sql.AppendFormat(" {0} {1}", "JOIN", "OQCN T1 ON T0.QCategory = T1.CategoryId");
			// Categories with id -2 are excluded. The query id is passed as a parameter rather
			// than formatted into the text.
			sql.AppendFormat(" {0}", "WHERE T0.QCategory <> -2 AND T0.IntrnalKey = @QueryId");

			var command = new B1RecordsetCommand(sql, QueryParsingOptions.None);
			command.AddParameter("@QueryId", queryId);
			var result = command.Execute();
			// An unknown query id, or one in an excluded category, returns null without touching
			// the menus.
			if (result.RecordCount == 0)
			{
				return null;
			}
			var queryName = result.GetValueAsString("QName");
			var category = result.GetValueAsString("CatName");

			var userQueriesMenu = GetMenuItem("53248"); //User queries

			try
			{
				
				//NB! We use XML to get the menus here because the SAP implementation of getting submenus in a foreach loop skipped entries in the menu
				var doc = new XmlDocument();
				// The whole sub tree is read as XML in one call and walked by index.
				doc.LoadXml(userQueriesMenu.SubMenus.GetAsXML());
				// GetElementsByTagName returns Menu elements at every depth, not only the direct
				// children of the user queries menu.
				var nl = doc.GetElementsByTagName("Menu");

				for (var i = 0; i < nl.Count; i++)
				{
					var subMenu = nl[i];
					var subMenuTitle = FixXmlSpecialChars(subMenu.Attributes["String"].Value);

					var subMenuMenuType = subMenu.Attributes["Type"].Value;

					// Only popup entries (Type "2") whose title equals the category name are
					// searched. The title comparison is case-sensitive.
					if (subMenuTitle != category || subMenuMenuType != "2")
					{
						continue;
					}

					var queryMenus = ((XmlElement)subMenu).GetElementsByTagName("Menu");

					//List is used since the 'Default query' menu (with menuUId 61005) is not always the first child menu in the category menu (e.g. it may be repositioned)
					var allItems = new Dictionary<string, string>();
					for (var j = 0; j < queryMenus.Count; j++)
					{
						var foundQueryMenu = queryMenus[j];
						var foundQueryTitle = FixXmlSpecialChars(foundQueryMenu.Attributes["String"].Value);

						// Within a category only plain items (Type "1") are candidates.
						if (foundQueryMenu.Attributes["Type"].Value != "1")
						{
							continue; //Only MenuItems
						}

						var menuUid = foundQueryMenu.Attributes["UniqueID"].Value;
						// Dictionary.Add throws on a repeated UID. The catch below then logs the
						// error and the method returns null.
						allItems.Add(menuUid, foundQueryTitle);
					} //Menuitem loop
					//Sort queries by descending number of chars (e.g. to prefer specific queries over the Default query)
					allItems = allItems.OrderByDescending(x => x.Value.Length).ToDictionary(x => x.Key, y => y.Value);

					var res = allItems.FirstOrDefault(x => x.Value == queryName);
					if (res.Key != null)
					{
						return new B1MenuItem(res.Key);
					}
					//Try again with the prefix 'startswith'
					var prefixMatch = allItems.FirstOrDefault(x => queryName.StartsWith(x.Value));
					if (prefixMatch.Key != null)
					{
						return new B1MenuItem(prefixMatch.Key);
					}
				} //Category menu loop
			}
			catch (Exception exc)
			{
				// Any failure in the XML walk is logged and ends in a null return, the same as not
				// finding the query.
				Log.WriteDefaultLogEntry(string.Format("Error getting menu: ({0})", exc.Message));
			}
			return null;
		}

		/// <summary>
		/// Fixes any xml special characters back to their real state
		/// Re-implementation of System.Security.SecurityElement.Escape
		/// </summary>
		/// <param name="p">The string to check</param>
		/// <returns>The string with the special characters restored</returns>
		private static string FixXmlSpecialChars(string p)
		{
			// Only these three entities are turned back into characters; any other entity is left
			// as it is.
			return p.Replace("&amp;", "&").Replace("&gt;", ">").Replace("&lt;", "<");
		}

		/// <summary>
		/// Gets the menu uid from an SBOObjectType
		/// </summary>
		/// <param name="objectType">The sbo object type</param>
		/// <returns>menu uid</returns>
		public static string GetMenuUidFromObjectType(SAPbobsCOM.BoObjectTypes objectType)
		{
			switch (objectType)
			{
				case SAPbobsCOM.BoObjectTypes.oInvoices:
					return "2053"; //A/R invoices

				case SAPbobsCOM.BoObjectTypes.oCreditNotes:
					return "2055"; //A/R credit memos

				case SAPbobsCOM.BoObjectTypes.oDeliveryNotes:
					return "2051"; //Deliveries

				case SAPbobsCOM.BoObjectTypes.oReturns:
					return "2052"; //Returns

				case SAPbobsCOM.BoObjectTypes.oOrders:
					return "2050"; //Orders

				case SAPbobsCOM.BoObjectTypes.oQuotations:
					return "2049"; //Sales quotations

				case SAPbobsCOM.BoObjectTypes.oPurchaseInvoices:
					return "2308";

				case SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes:
					return "2309";

				case SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes:
					return "2306";

				case SAPbobsCOM.BoObjectTypes.oPurchaseReturns:
					return "2307";

				case SAPbobsCOM.BoObjectTypes.oPurchaseQuotations:
					return "39698";

				case SAPbobsCOM.BoObjectTypes.oPurchaseOrders:
					return "2305";

				case SAPbobsCOM.BoObjectTypes.oBusinessPartners:
					return "2561";

				case SAPbobsCOM.BoObjectTypes.oItems:
					return "3073";

				default:
					// Any object type not listed here throws instead of returning null.
					throw new ArgumentException("Object type is not yet implemented", "objectType");
			}
		}

		/// <summary>
		/// Gets the menu uid from form type
		/// </summary>
		/// <param name="formtype">The formtype</param>
		/// <returns>menu uid</returns>
		public static string GetMenuUidFromFormType(string formtype)
		{
			switch (formtype)
			{
				case "133":
					return "2053"; //A/R invoices

				// Two form types map to the same credit memo menu.
				case "60090":
				case "179":
					return "2055"; //A/R credit memos

				case "140":
					return "2051"; //Deliveries

				case "180":
					return "2052"; //Returns

				case "139":
					return "2050"; //Orders

				case "149":
					return "2049"; //Sales quotations

				case "141":
					return "2308"; //A/P invoices

				case "181":
					return "2309"; //A/P credit memos

				case "143":
					return "2306"; //Goods receipt PO

				case "182":
					return "2307"; //Goods returns

				case "540000988":
					return "39698"; //Purchase quotations

				case "142":
					return "2305"; //Purchase orders

				case "134":
					return "2561"; //Business partner master data

				case "150":
					return "3073"; //Item master data

				default:
					// Any form type not listed here throws instead of returning null.
					throw new ArgumentException("Object type is not yet implemented", "formtype");
			}
		}

		/// <summary>
		/// Retrieves the UID of a user defined table which exists based on the tables UID (name)
		/// </summary>
		/// <param name="tableUid">The table (UDT) uid</param>
		/// <returns>menu uid</returns>
		public static string GetMenuUidFromUserdefinedTable(string tableUid)
		{
			string menuUid = null;

			var udo = GetMenuItem("51200").SubMenus;

			for (int udoLoop = 0; udoLoop < udo.Count; udoLoop++)
			{
				var menu = udo.Item(udoLoop);
				// This picks the first sub menu whose title starts with tableUid, ignoring case.
				// It returns null when none matches.
				if (menu.String.ToUpperInvariant().StartsWith(tableUid.ToUpperInvariant()))
				{
					menuUid = menu.UID;
					break;
				}
			}

			//Collect data
			GC.Collect();
			return menuUid;
		}

		/// <summary>
		/// Retrieves the UID of a user defined table which exists based on the tables UID (name)
		/// It contains a new fech, where it use the menu name before the '-' caracter, instead of the 'startswith' option/
		/// </summary>
		/// <param name="tableUid">The table (UDT) uid</param>
		/// <returns>menu uid</returns>
		public static string GetMenuUidFromUserdefinedTableEx(string tableUid)
		{
			string menuUid = null;

			var udo = GetMenuItem("51200").SubMenus;

			for (int udoLoop = 0; udoLoop < udo.Count; udoLoop++)
			{
				var menu = udo.Item(udoLoop);
				// The menu title is upper-cased and split on '-'. Titles without a '-' are
				// skipped.
				var strSeparator = menu.String.ToUpperInvariant().Split('-');

				if (strSeparator.Count() > 1)
				{
					var searchMenu = strSeparator[0];

					// The last character of the part before the first '-' is dropped before
					// comparing. "MYTAB - Title" gives "MYTAB " and then "MYTAB". The comparison
					// is case-sensitive against the upper-cased title, so only an upper-case
					// tableUid can match.
					if (searchMenu.Length > 2 && searchMenu.Remove(searchMenu.Length - 1, 1).Equals(tableUid))
					{
						menuUid = menu.UID;
						break;
					}
				}
			}

			//Collect data
			GC.Collect();
			return menuUid;
		}

		/// <summary>
		/// Gets the menu uid for a system table based on the tables (name)
		/// Auto-detects if the specified table exists as a default table
		/// </summary>
		/// <param name="formUid">The table (UDT) uid</param>
		/// <returns>menu uid</returns>
		public static string GetMenuUidFromDefaultForm(string formUid)
		{
			string menuUid = null;

			var udo = GetMenuItem("47616").SubMenus;

			for (int udoLoop = 0; udoLoop < udo.Count; udoLoop++)
			{
				var menu = udo.Item(udoLoop);
				// Same prefix rule as GetMenuUidFromUserdefinedTable, applied to a different
				// parent menu.
				if (menu.String.ToUpperInvariant().StartsWith(formUid.ToUpperInvariant()))
				{
					menuUid = menu.UID;
					break;
				}
			}

			//Collect data
			GC.Collect();
			return menuUid;
		}

		/// <summary>
		/// Gets the name of the menuitem.
		/// </summary>
		/// <param name="menuUid">The menu UID to look up</param>
		/// <returns>The name of the menu with all '&amp;' removed</returns>
		public static string GetNameOfMenuitem(string menuUid)
		{
			// Every '&' is removed, so "&File" becomes "File". A literal ampersand in the title is
			// lost too.
			return GetMenuItem(menuUid).String.Replace("&", string.Empty); //Remove all keyboard shortcuts with '&'
		}

		/// <summary>
		/// Check if a menuitem exist or not
		/// </summary>
		/// <param name="menuUid">Menu uid to be check</param>
		/// <returns>True if the menu item exists</returns>
		public static bool ExistMenuItem(string menuUid)
		{
			return Connection.SboApplication.Menus.Exists(menuUid);
		}
		#endregion

		/// <summary>
		/// Activates the menu context menu position
		/// </summary>
		/// <param name="menuUid">The menu UID to activate</param>
		/// <exception cref="MenuItemNotFoundException">Thrown if there were a wrong menu uid or the menu uid was not there for a not enabled company</exception>
		public static void ActivateMenuItem(string menuUid)
		{
			var app = Connection.SboApplication;
			// Checking first turns an unknown UID into MenuItemNotFoundException instead of a COM
			// error.
			if (app.Menus.Exists(menuUid))
			{
				app.ActivateMenuItem(menuUid);
			}
			else
			{
				throw new MenuItemNotFoundException(menuUid);
			}
		}

		/// <summary>
		/// Activates the toolbar menu.
		/// </summary>
		/// <param name="menuUid">The menu uid.</param>
		/// <exception cref="MenuItemNotFoundException">Thrown if there were a wrong menu uid or the menu uid was not there for a not enabled company</exception>
		public static void ActivateToolbar(string menuUid)
		{
			var app = Connection.SboApplication;
			// Same existence check as ActivateMenuItem.
			if (app.Menus.Exists(menuUid))
			{
				app.ActivateToolbar(menuUid);
			}
			else
			{
				throw new MenuItemNotFoundException(menuUid);
			}
		}

		/// <summary>
		/// Removes the menuitem
		/// </summary>
		/// <param name="menuUid">The menu UID.</param>
		public static void RemoveMenuItem(string menuUid)
		{
			var menus = Connection.SboApplication.Menus;
			// Removing a UID that does not exist does nothing.
			if (menus.Exists(menuUid))
			{
				menus.RemoveEx(menuUid);
			}
		}

		/// <summary>
		/// Gets wrapped menuitem.
		/// </summary>
		/// <param name="menuUid">The menu uid to fetch</param>
		/// <returns>new menuitem instance</returns>
		/// <exception cref="MenuItemNotFoundException">Thrown if there were a wrong menu uid or the menu uid was not there for a not enabled company</exception>
		public static B1MenuItem GetMenuItem(string menuUid)
        {
            // Throws MenuItemNotFoundException or MenuNullException, the same as the constructor.
            return new B1MenuItem(menuUid);
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public void Activate()
        {
            InnerMenuItem.Activate();
        }
    }
}
