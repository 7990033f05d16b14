namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class Answer {
        
        private CompanyBasic[] companyBasicField;
        
        private string errorMessageField;
        
        private Window windowField;
        
        /// <remarks/>
        public CompanyBasic[] companyBasic {
            get {
                return this.companyBasicField;
            }
            set {
                this.companyBasicField = value;
            }
        }
        
        /// <remarks/>
        public string errorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        /// <remarks/>
        public Window window {
            get {
                return this.windowField;
            }
            set {
                this.windowField = value;
            }
        }
    }
}
