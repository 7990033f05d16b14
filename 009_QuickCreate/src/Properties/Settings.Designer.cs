#pragma warning disable 1591

namespace QuickCreate.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://tunnel.nno.dk/NNService/1.0/NavneNumreService.pl")]
        public string QuickCreate_dk_nno_tunnel_NavneNumreBasis {
            get {
                return ((string)(this["QuickCreate_dk_nno_tunnel_NavneNumreBasis"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://service.nnerhverv.dk:80/nne-ws/3.1/NNE")]
        public string QuickCreate_dk_nnerhverv_service_NNE {
            get {
                return ((string)(this["QuickCreate_dk_nnerhverv_service_NNE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ws.brreg.no:443/grunndata/ErFr")]
        public string QuickCreate_no_brreg_ws_ErFrService {
            get {
                return ((string)(this["QuickCreate_no_brreg_ws_ErFrService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ws1.webservices.nl:443/dutchbusiness/soap_doclit.php")]
        public string QuickCreate_nl_webservices_ws1_Webservices_nl {
            get {
                return ((string)(this["QuickCreate_nl_webservices_ws1_Webservices_nl"]));
            }
        }
    }
}

#pragma warning restore 1591
