namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class CompanyBasic {
        
        private int pNoField;
        
        private int adProtectionField;
        
        private int companyIdField;
        
        private string companyTypeField;
        
        private int cvrNoField;
        
        private string districtField;
        
        private string faxField;
        
        private string officialNameField;
        
        private string phoneField;
        
        private string streetField;
        
        private int tdcIdField;
        
        private int zipCodeField;
        
        /// <remarks/>
        public int PNo {
            get {
                return this.pNoField;
            }
            set {
                this.pNoField = value;
            }
        }
        
        /// <remarks/>
        public int adProtection {
            get {
                return this.adProtectionField;
            }
            set {
                this.adProtectionField = value;
            }
        }
        
        /// <remarks/>
        public int companyId {
            get {
                return this.companyIdField;
            }
            set {
                this.companyIdField = value;
            }
        }
        
        /// <remarks/>
        public string companyType {
            get {
                return this.companyTypeField;
            }
            set {
                this.companyTypeField = value;
            }
        }
        
        /// <remarks/>
        public int cvrNo {
            get {
                return this.cvrNoField;
            }
            set {
                this.cvrNoField = value;
            }
        }
        
        /// <remarks/>
        public string district {
            get {
                return this.districtField;
            }
            set {
                this.districtField = value;
            }
        }
        
        /// <remarks/>
        public string fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        /// <remarks/>
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }
        
        /// <remarks/>
        public string phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        /// <remarks/>
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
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
        
        /// <remarks/>
        public int zipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
    }
}
