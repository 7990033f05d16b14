namespace Shared.Properties {
    /// <summary>
    ///   En strengt indtastet ressourceklasse til f√łjende: sprog-/landestedslookups osv.
    /// </summary>
    // Denne klasse blev genereret af StronglyTypedResourceBuilder.
    // klassen via et v√¶rkt√łj som ResGen eller Visual Studio.
    // For at tilf√Ķje eller fjerne et medlem skal du redigere .ResX-filen og derefter genk√łre ResGen
    // med /str-indstillingen, eller genbygge dit VS-projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Returnerer System.Resources.ResourceManager-objektet i cachen, som er brugt af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Shared.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Tilsides√¶tter CurrentUICulture-egenskaben for den aktuelle tr√•d for alle
        ///   ressourceopslag ved hj√¶lp af denne strengt indtastede ressourceklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Dashboard {
            get {
                object obj = ResourceManager.GetObject("Dashboard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon DashboardEditor {
            get {
                object obj = ResourceManager.GetObject("DashboardEditor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string DashboardFinancialOverview {
            get {
                return ResourceManager.GetString("DashboardFinancialOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dashboardFinancials {
            get {
                object obj = ResourceManager.GetObject("dashboardFinancials", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dashboardOpportunity {
            get {
                object obj = ResourceManager.GetObject("dashboardOpportunity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DashboardOpportunityOverview {
            get {
                return ResourceManager.GetString("DashboardOpportunityOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dashboardProduction {
            get {
                object obj = ResourceManager.GetObject("dashboardProduction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DashboardProductionOverview {
            get {
                return ResourceManager.GetString("DashboardProductionOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dashboardPurchase {
            get {
                object obj = ResourceManager.GetObject("dashboardPurchase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DashboardPurchaseOverview {
            get {
                return ResourceManager.GetString("DashboardPurchaseOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dashboardSales {
            get {
                object obj = ResourceManager.GetObject("dashboardSales", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DashboardSalesOverview {
            get {
                return ResourceManager.GetString("DashboardSalesOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dashboardService {
            get {
                object obj = ResourceManager.GetObject("dashboardService", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DashboardServiceOverview {
            get {
                return ResourceManager.GetString("DashboardServiceOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en (p√• plads-)emnet med typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap email {
            get {
                object obj = ResourceManager.GetObject("email", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
