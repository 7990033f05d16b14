namespace QuickCreate.dk.nnerhverv.service
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class QuestionTargetGroup : Question {
        
        private int pNoField;
        
        private string accountantNameField;
        
        private int accountantZipCodeField;
        
        private string areaCodesField;
        
        private int balanceFromField;
        
        private int balanceToField;
        
        private string bankConnectionField;
        
        private string categoryField;
        
        private int categoryCodeField;
        
        private string categoryCodeListField;
        
        private string companyFormCodeListField;
        
        private string companyStatusField;
        
        private int contributionRatioFromField;
        
        private int contributionRatioToField;
        
        private string countyCodesField;
        
        private string decisionMakerField;
        
        private string dsSizeCodeBranchFromField;
        
        private string dsSizeCodeBranchToField;
        
        private string emailField;
        
        private string foundedFromField;
        
        private string foundedToField;
        
        private int functionAreaField;
        
        private int grossProfitFromField;
        
        private int grossProfitToField;
        
        private bool hasPhoneOnlyField;
        
        private string homePageField;
        
        private int incomeBeforeIncomeTaxFromField;
        
        private int incomeBeforeIncomeTaxToField;
        
        private bool legalEntitiesOnlyField;
        
        private string municipalityCodesField;
        
        private int netResultFromField;
        
        private int netResultToField;
        
        private int noOfEmployeesFromField;
        
        private int noOfEmployeesToField;
        
        private int profitRatioFromField;
        
        private int profitRatioToField;
        
        private bool registredCompaniesOnlyField;
        
        private int shareholdersFundFromField;
        
        private int shareholdersFundToField;
        
        private string tradeField;
        
        private string tradeCodeField;
        
        private string tradeCodeFromField;
        
        private string tradeCodeListField;
        
        private string tradeCodeToField;
        
        private string tradeGroupField;
        
        private string tradeGroupListField;
        
        private int turnoverFromField;
        
        private int turnoverToField;
        
        private string updateDateFromField;
        
        private string updateDateToField;
        
        private string zipCodesField;
        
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
        public string accountantName {
            get {
                return this.accountantNameField;
            }
            set {
                this.accountantNameField = value;
            }
        }
        
        /// <remarks/>
        public int accountantZipCode {
            get {
                return this.accountantZipCodeField;
            }
            set {
                this.accountantZipCodeField = value;
            }
        }
        
        /// <remarks/>
        public string areaCodes {
            get {
                return this.areaCodesField;
            }
            set {
                this.areaCodesField = value;
            }
        }
        
        /// <remarks/>
        public int balanceFrom {
            get {
                return this.balanceFromField;
            }
            set {
                this.balanceFromField = value;
            }
        }
        
        /// <remarks/>
        public int balanceTo {
            get {
                return this.balanceToField;
            }
            set {
                this.balanceToField = value;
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
        public string category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
        
        /// <remarks/>
        public int categoryCode {
            get {
                return this.categoryCodeField;
            }
            set {
                this.categoryCodeField = value;
            }
        }
        
        /// <remarks/>
        public string categoryCodeList {
            get {
                return this.categoryCodeListField;
            }
            set {
                this.categoryCodeListField = value;
            }
        }
        
        /// <remarks/>
        public string companyFormCodeList {
            get {
                return this.companyFormCodeListField;
            }
            set {
                this.companyFormCodeListField = value;
            }
        }
        
        /// <remarks/>
        public string companyStatus {
            get {
                return this.companyStatusField;
            }
            set {
                this.companyStatusField = value;
            }
        }
        
        /// <remarks/>
        public int contributionRatioFrom {
            get {
                return this.contributionRatioFromField;
            }
            set {
                this.contributionRatioFromField = value;
            }
        }
        
        /// <remarks/>
        public int contributionRatioTo {
            get {
                return this.contributionRatioToField;
            }
            set {
                this.contributionRatioToField = value;
            }
        }
        
        /// <remarks/>
        public string countyCodes {
            get {
                return this.countyCodesField;
            }
            set {
                this.countyCodesField = value;
            }
        }
        
        /// <remarks/>
        public string decisionMaker {
            get {
                return this.decisionMakerField;
            }
            set {
                this.decisionMakerField = value;
            }
        }
        
        /// <remarks/>
        public string dsSizeCodeBranchFrom {
            get {
                return this.dsSizeCodeBranchFromField;
            }
            set {
                this.dsSizeCodeBranchFromField = value;
            }
        }
        
        /// <remarks/>
        public string dsSizeCodeBranchTo {
            get {
                return this.dsSizeCodeBranchToField;
            }
            set {
                this.dsSizeCodeBranchToField = value;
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
        public string foundedFrom {
            get {
                return this.foundedFromField;
            }
            set {
                this.foundedFromField = value;
            }
        }
        
        /// <remarks/>
        public string foundedTo {
            get {
                return this.foundedToField;
            }
            set {
                this.foundedToField = value;
            }
        }
        
        /// <remarks/>
        public int functionArea {
            get {
                return this.functionAreaField;
            }
            set {
                this.functionAreaField = value;
            }
        }
        
        /// <remarks/>
        public int grossProfitFrom {
            get {
                return this.grossProfitFromField;
            }
            set {
                this.grossProfitFromField = value;
            }
        }
        
        /// <remarks/>
        public int grossProfitTo {
            get {
                return this.grossProfitToField;
            }
            set {
                this.grossProfitToField = value;
            }
        }
        
        /// <remarks/>
        public bool hasPhoneOnly {
            get {
                return this.hasPhoneOnlyField;
            }
            set {
                this.hasPhoneOnlyField = value;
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
        public int incomeBeforeIncomeTaxFrom {
            get {
                return this.incomeBeforeIncomeTaxFromField;
            }
            set {
                this.incomeBeforeIncomeTaxFromField = value;
            }
        }
        
        /// <remarks/>
        public int incomeBeforeIncomeTaxTo {
            get {
                return this.incomeBeforeIncomeTaxToField;
            }
            set {
                this.incomeBeforeIncomeTaxToField = value;
            }
        }
        
        /// <remarks/>
        public bool legalEntitiesOnly {
            get {
                return this.legalEntitiesOnlyField;
            }
            set {
                this.legalEntitiesOnlyField = value;
            }
        }
        
        /// <remarks/>
        public string municipalityCodes {
            get {
                return this.municipalityCodesField;
            }
            set {
                this.municipalityCodesField = value;
            }
        }
        
        /// <remarks/>
        public int netResultFrom {
            get {
                return this.netResultFromField;
            }
            set {
                this.netResultFromField = value;
            }
        }
        
        /// <remarks/>
        public int netResultTo {
            get {
                return this.netResultToField;
            }
            set {
                this.netResultToField = value;
            }
        }
        
        /// <remarks/>
        public int noOfEmployeesFrom {
            get {
                return this.noOfEmployeesFromField;
            }
            set {
                this.noOfEmployeesFromField = value;
            }
        }
        
        /// <remarks/>
        public int noOfEmployeesTo {
            get {
                return this.noOfEmployeesToField;
            }
            set {
                this.noOfEmployeesToField = value;
            }
        }
        
        /// <remarks/>
        public int profitRatioFrom {
            get {
                return this.profitRatioFromField;
            }
            set {
                this.profitRatioFromField = value;
            }
        }
        
        /// <remarks/>
        public int profitRatioTo {
            get {
                return this.profitRatioToField;
            }
            set {
                this.profitRatioToField = value;
            }
        }
        
        /// <remarks/>
        public bool registredCompaniesOnly {
            get {
                return this.registredCompaniesOnlyField;
            }
            set {
                this.registredCompaniesOnlyField = value;
            }
        }
        
        /// <remarks/>
        public int shareholdersFundFrom {
            get {
                return this.shareholdersFundFromField;
            }
            set {
                this.shareholdersFundFromField = value;
            }
        }
        
        /// <remarks/>
        public int shareholdersFundTo {
            get {
                return this.shareholdersFundToField;
            }
            set {
                this.shareholdersFundToField = value;
            }
        }
        
        /// <remarks/>
        public string trade {
            get {
                return this.tradeField;
            }
            set {
                this.tradeField = value;
            }
        }
        
        /// <remarks/>
        public string tradeCode {
            get {
                return this.tradeCodeField;
            }
            set {
                this.tradeCodeField = value;
            }
        }
        
        /// <remarks/>
        public string tradeCodeFrom {
            get {
                return this.tradeCodeFromField;
            }
            set {
                this.tradeCodeFromField = value;
            }
        }
        
        /// <remarks/>
        public string tradeCodeList {
            get {
                return this.tradeCodeListField;
            }
            set {
                this.tradeCodeListField = value;
            }
        }
        
        /// <remarks/>
        public string tradeCodeTo {
            get {
                return this.tradeCodeToField;
            }
            set {
                this.tradeCodeToField = value;
            }
        }
        
        /// <remarks/>
        public string tradeGroup {
            get {
                return this.tradeGroupField;
            }
            set {
                this.tradeGroupField = value;
            }
        }
        
        /// <remarks/>
        public string tradeGroupList {
            get {
                return this.tradeGroupListField;
            }
            set {
                this.tradeGroupListField = value;
            }
        }
        
        /// <remarks/>
        public int turnoverFrom {
            get {
                return this.turnoverFromField;
            }
            set {
                this.turnoverFromField = value;
            }
        }
        
        /// <remarks/>
        public int turnoverTo {
            get {
                return this.turnoverToField;
            }
            set {
                this.turnoverToField = value;
            }
        }
        
        /// <remarks/>
        public string updateDateFrom {
            get {
                return this.updateDateFromField;
            }
            set {
                this.updateDateFromField = value;
            }
        }
        
        /// <remarks/>
        public string updateDateTo {
            get {
                return this.updateDateToField;
            }
            set {
                this.updateDateToField = value;
            }
        }
        
        /// <remarks/>
        public string zipCodes {
            get {
                return this.zipCodesField;
            }
            set {
                this.zipCodesField = value;
            }
        }
    }
}
