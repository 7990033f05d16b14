namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class Ownership {
        
        private string countryField;
        
        private string nameField;
        
        private string shareField;
        
        private int tdcIdField;
        
        /// <remarks/>
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string share {
            get {
                return this.shareField;
            }
            set {
                this.shareField = value;
            }
        }
        
        /// <remarks/>
        public int tdcId {
            get {
                return this.tdcIdField;
            }
            set {
                this.tdcIdField = value;
            }
        }
    }
}
