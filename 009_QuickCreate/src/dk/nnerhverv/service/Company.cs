namespace QuickCreate.dk.nnerhverv.service {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class Company {
        
        private int pNoField;
        
        private int adProtectionField;
        
        private string bankConnectionField;
        
        private string companyFormField;
        
        private int companyIdField;
        
        private string companyTypeField;
        
        private int cvrNoField;
        
        private string districtField;
        
        private string dsSizeCodeField;
        
        private string dsSizeCodeBranchField;
        
        private string emailField;
        
        private string faxField;
        
        private string foundedYearField;
        
        private KVH geographyField;
        
        private string homePageField;
        
        private int legalEntityField;
        
        private string linkDebtorField;
        
        private string linkGroupHierarchyField;
        
        private string linkMapField;
        
        private string linkNewsField;
        
        private int numberOfEmployeesField;
        
        private int numberOfEmployeesBranchField;
        
        private string officialNameField;
        
        private bool parentCompanyField;
        
        private string phoneField;
        
        private string statusTextField;
        
        private int statusValueField;
        
        private string stockQuotationField;
        
        private string streetField;
        
        private string subscriptionRulesField;
        
        private int tdcIdField;
        
        private string tdfNameField;
        
        private string updateDateField;
        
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
        public string bankConnection {
            get {
                return this.bankConnectionField;
            }
            set {
                this.bankConnectionField = value;
            }
        }
        
        /// <remarks/>
        public string companyForm {
            get {
                return this.companyFormField;
            }
            set {
                this.companyFormField = value;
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
        public string dsSizeCode {
            get {
                return this.dsSizeCodeField;
            }
            set {
                this.dsSizeCodeField = value;
            }
        }
        
        /// <remarks/>
        public string dsSizeCodeBranch {
            get {
                return this.dsSizeCodeBranchField;
            }
            set {
                this.dsSizeCodeBranchField = value;
            }
        }
        
        /// <remarks/>
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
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
        public string foundedYear {
            get {
                return this.foundedYearField;
            }
            set {
                this.foundedYearField = value;
            }
        }
        
        /// <remarks/>
        public KVH geography {
            get {
                return this.geographyField;
            }
            set {
                this.geographyField = value;
            }
        }
        
        /// <remarks/>
        public string homePage {
            get {
                return this.homePageField;
            }
            set {
                this.homePageField = value;
            }
        }
        
        /// <remarks/>
        public int legalEntity {
            get {
                return this.legalEntityField;
            }
            set {
                this.legalEntityField = value;
            }
        }
        
        /// <remarks/>
        public string linkDebtor {
            get {
                return this.linkDebtorField;
            }
            set {
                this.linkDebtorField = value;
            }
        }
        
        /// <remarks/>
        public string linkGroupHierarchy {
            get {
                return this.linkGroupHierarchyField;
            }
            set {
                this.linkGroupHierarchyField = value;
            }
        }
        
        /// <remarks/>
        public string linkMap {
            get {
                return this.linkMapField;
            }
            set {
                this.linkMapField = value;
            }
        }
        
        /// <remarks/>
        public string linkNews {
            get {
                return this.linkNewsField;
            }
            set {
                this.linkNewsField = value;
            }
        }
        
        /// <remarks/>
        public int numberOfEmployees {
            get {
                return this.numberOfEmployeesField;
            }
            set {
                this.numberOfEmployeesField = value;
            }
        }
        
        /// <remarks/>
        public int numberOfEmployeesBranch {
            get {
                return this.numberOfEmployeesBranchField;
            }
            set {
                this.numberOfEmployeesBranchField = value;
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
        public bool parentCompany {
            get {
                return this.parentCompanyField;
            }
            set {
                this.parentCompanyField = value;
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
        public string statusText {
            get {
                return this.statusTextField;
            }
            set {
                this.statusTextField = value;
            }
        }
        
        /// <remarks/>
        public int statusValue {
            get {
                return this.statusValueField;
            }
            set {
                this.statusValueField = value;
            }
        }
        
        /// <remarks/>
        public string stockQuotation {
            get {
                return this.stockQuotationField;
            }
            set {
                this.stockQuotationField = value;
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
        public string subscriptionRules {
            get {
                return this.subscriptionRulesField;
            }
            set {
                this.subscriptionRulesField = value;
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
        public string tdfName {
            get {
                return this.tdfNameField;
            }
            set {
                this.tdfNameField = value;
            }
        }
        
        /// <remarks/>
        public string updateDate {
            get {
                return this.updateDateField;
            }
            set {
                this.updateDateField = value;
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
