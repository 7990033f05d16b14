namespace ReadOnly.LRF {
    using System.Globalization;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Translation() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ReadOnly.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddMode {
            get {
                return ResourceManager.GetString("AddMode", resourceCulture);
            }
        }
        
        internal static string AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid {
            get {
                return ResourceManager.GetString("AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid", resourceCulture);
            }
        }
        
        internal static string AnErrorOccuredDuringReadOnlyCouldNotLockItems {
            get {
                return ResourceManager.GetString("AnErrorOccuredDuringReadOnlyCouldNotLockItems", resourceCulture);
            }
        }
        
        internal static string AnErrorOccuredDuringReadOnlyCouldNotUnlockItems {
            get {
                return ResourceManager.GetString("AnErrorOccuredDuringReadOnlyCouldNotUnlockItems", resourceCulture);
            }
        }
        
        internal static string CollectingDataPleaseWait {
            get {
                return ResourceManager.GetString("CollectingDataPleaseWait", resourceCulture);
            }
        }
        
        internal static string ExcludeUsers {
            get {
                return ResourceManager.GetString("ExcludeUsers", resourceCulture);
            }
        }
        
        internal static string FindMode {
            get {
                return ResourceManager.GetString("FindMode", resourceCulture);
            }
        }
        
        internal static string IncludeUsers {
            get {
                return ResourceManager.GetString("IncludeUsers", resourceCulture);
            }
        }
        
        internal static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        internal static string MakeItemsReadOnly {
            get {
                return ResourceManager.GetString("MakeItemsReadOnly", resourceCulture);
            }
        }
        
        internal static string OkMode {
            get {
                return ResourceManager.GetString("OkMode", resourceCulture);
            }
        }
        
        internal static string PleaseCloseTheParentWindowToEnableReadOnly {
            get {
                return ResourceManager.GetString("PleaseCloseTheParentWindowToEnableReadOnly", resourceCulture);
            }
        }
        
        internal static string ReadOnlyConfiguration {
            get {
                return ResourceManager.GetString("ReadOnlyConfiguration", resourceCulture);
            }
        }
        
        internal static string TipDoubleClickUsersCellToChooseUsers {
            get {
                return ResourceManager.GetString("TipDoubleClickUsersCellToChooseUsers", resourceCulture);
            }
        }
        
        internal static string UnknownDescriptionSeeParentForm {
            get {
                return ResourceManager.GetString("UnknownDescriptionSeeParentForm", resourceCulture);
            }
        }
        
        internal static string UpdatingConfiguration {
            get {
                return ResourceManager.GetString("UpdatingConfiguration", resourceCulture);
            }
        }
        
        internal static string UserSettings {
            get {
                return ResourceManager.GetString("UserSettings", resourceCulture);
            }
        }
    }
}
