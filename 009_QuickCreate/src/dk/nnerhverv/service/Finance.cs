namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class Finance {
        
        private string accountingDateField;
        
        private float assetsField;
        
        private float availableFundsField;
        
        private float availableFundsRatioField;
        
        private float balanceField;
        
        private float capacityRatioField;
        
        private float contributionRatioField;
        
        private string creditRatingField;
        
        private float currentAssetsField;
        
        private float depreciationsField;
        
        private float fixedAssetsField;
        
        private float fixedCostField;
        
        private float grossProfitField;
        
        private float incomeBeforeIncomeTaxField;
        
        private string linkPDFField;
        
        private float longTermedLiabilityField;
        
        private float lotsAndSitesField;
        
        private float netOutcomeField;
        
        private int numberOfEmployeesField;

        private float placingsField;

        private float profitField;

        private float profitForTheYearField;

        private float profitRatioField;

        private string publishedDateField;

        private float returnOnAssetsField;

        private float shareHoldersFundsOfInterestField;

        private float shareholdersFundsField;

        private float shortTermedLiabilityField;

        private float solvencyRatioField;

        private float stockField;

        private float tradeDebitorsField;

        private float turnoverField;

        private string yearField;
        
        /// <remarks/>
        public string accountingDate {
            get {
                return this.accountingDateField;
            }
            set {
                this.accountingDateField = value;
            }
        }
        
        /// <remarks/>
        public float assets {
            get {
                return this.assetsField;
            }
            set {
                this.assetsField = value;
            }
        }
        
        /// <remarks/>
        public float availableFunds {
            get {
                return this.availableFundsField;
            }
            set {
                this.availableFundsField = value;
            }
        }
        
        /// <remarks/>
        public float availableFundsRatio {
            get {
                return this.availableFundsRatioField;
            }
            set {
                this.availableFundsRatioField = value;
            }
        }
        
        /// <remarks/>
        public float balance {
            get {
                return this.balanceField;
            }
            set {
                this.balanceField = value;
            }
        }
        
        /// <remarks/>
        public float capacityRatio {
            get {
                return this.capacityRatioField;
            }
            set {
                this.capacityRatioField = value;
            }
        }
        
        /// <remarks/>
        public float contributionRatio {
            get {
                return this.contributionRatioField;
            }
            set {
                this.contributionRatioField = value;
            }
        }
        
        /// <remarks/>
        public string creditRating {
            get {
                return this.creditRatingField;
            }
            set {
                this.creditRatingField = value;
            }
        }
        
        /// <remarks/>
        public float currentAssets {
            get {
                return this.currentAssetsField;
            }
            set {
                this.currentAssetsField = value;
            }
        }
        
        /// <remarks/>
        public float depreciations {
            get {
                return this.depreciationsField;
            }
            set {
                this.depreciationsField = value;
            }
        }
        
        /// <remarks/>
        public float fixedAssets {
            get {
                return this.fixedAssetsField;
            }
            set {
                this.fixedAssetsField = value;
            }
        }
        
        /// <remarks/>
        public float fixedCost {
            get {
                return this.fixedCostField;
            }
            set {
                this.fixedCostField = value;
            }
        }
        
        /// <remarks/>
        public float grossProfit {
            get {
                return this.grossProfitField;
            }
            set {
                this.grossProfitField = value;
            }
        }
        
        /// <remarks/>
        public float incomeBeforeIncomeTax {
            get {
                return this.incomeBeforeIncomeTaxField;
            }
            set {
                this.incomeBeforeIncomeTaxField = value;
            }
        }
        
        /// <remarks/>
        public string linkPDF {
            get {
                return this.linkPDFField;
            }
            set {
                this.linkPDFField = value;
            }
        }
        
        /// <remarks/>
        public float longTermedLiability {
            get {
                return this.longTermedLiabilityField;
            }
            set {
                this.longTermedLiabilityField = value;
            }
        }
        
        /// <remarks/>
        public float lotsAndSites {
            get {
                return this.lotsAndSitesField;
            }
            set {
                this.lotsAndSitesField = value;
            }
        }
        
        /// <remarks/>
        public float netOutcome {
            get {
                return this.netOutcomeField;
            }
            set {
                this.netOutcomeField = value;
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
        public float placings {
            get {
                return this.placingsField;
            }
            set {
                this.placingsField = value;
            }
        }
        
        /// <remarks/>
        public float profit {
            get {
                return this.profitField;
            }
            set {
                this.profitField = value;
            }
        }
        
        /// <remarks/>
        public float profitForTheYear {
            get {
                return this.profitForTheYearField;
            }
            set {
                this.profitForTheYearField = value;
            }
        }
        
        /// <remarks/>
        public float profitRatio {
            get {
                return this.profitRatioField;
            }
            set {
                this.profitRatioField = value;
            }
        }
        
        /// <remarks/>
        public string publishedDate {
            get {
                return this.publishedDateField;
            }
            set {
                this.publishedDateField = value;
            }
        }
        
        /// <remarks/>
        public float returnOnAssets {
            get {
                return this.returnOnAssetsField;
            }
            set {
                this.returnOnAssetsField = value;
            }
        }
        
        /// <remarks/>
        public float shareHoldersFundsOfInterest {
            get {
                return this.shareHoldersFundsOfInterestField;
            }
            set {
                this.shareHoldersFundsOfInterestField = value;
            }
        }
        
        /// <remarks/>
        public float shareholdersFunds {
            get {
                return this.shareholdersFundsField;
            }
            set {
                this.shareholdersFundsField = value;
            }
        }
        
        /// <remarks/>
        public float shortTermedLiability {
            get {
                return this.shortTermedLiabilityField;
            }
            set {
                this.shortTermedLiabilityField = value;
            }
        }
        
        /// <remarks/>
        public float solvencyRatio {
            get {
                return this.solvencyRatioField;
            }
            set {
                this.solvencyRatioField = value;
            }
        }
        
        /// <remarks/>
        public float stock {
            get {
                return this.stockField;
            }
            set {
                this.stockField = value;
            }
        }
        
        /// <remarks/>
        public float tradeDebitors {
            get {
                return this.tradeDebitorsField;
            }
            set {
                this.tradeDebitorsField = value;
            }
        }
        
        /// <remarks/>
        public float turnover {
            get {
                return this.turnoverField;
            }
            set {
                this.turnoverField = value;
            }
        }
        
        /// <remarks/>
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
    }
}
