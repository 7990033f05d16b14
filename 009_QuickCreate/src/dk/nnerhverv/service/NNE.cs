namespace QuickCreate.dk.nnerhverv.service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NNE_PortTypeBinding", Namespace="http://com.stibo.net/nne/3.1/NNE")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CompanyBasic))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(KeyInterval))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(KeyText))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ValueText))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Trade))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Ownership))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Finance))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(DecisionMaker))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Category))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Bank))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Subsidiary))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Accountant))]
    public class NNE : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback fetchCompanyOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyAccountantsOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyAdditionalNamesOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyAssociatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyBankConnectionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyCategoriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyCreditRatingOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyDecisionmakersOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyFinanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyOwnershipOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanySubsidiariesOperationCompleted;
        
        private System.Threading.SendOrPostCallback fetchCompanyTradeOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupAreaCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupCategoryCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupCompanyFormsOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupCompanyStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupCountyCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupCreditRatingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupDsSizeCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupFunctionAreasOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupMunicipalityCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupTradeCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupTradeGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchTargetGroupOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public NNE() {
            this.Url = global::QuickCreate.Properties.Settings.Default.QuickCreate_dk_nnerhverv_service_NNE;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event fetchCompanyCompletedEventHandler fetchCompanyCompleted;
        
        /// <remarks/>
        public event fetchCompanyAccountantsCompletedEventHandler fetchCompanyAccountantsCompleted;
        
        /// <remarks/>
        public event fetchCompanyAdditionalNamesCompletedEventHandler fetchCompanyAdditionalNamesCompleted;
        
        /// <remarks/>
        public event fetchCompanyAssociatesCompletedEventHandler fetchCompanyAssociatesCompleted;
        
        /// <remarks/>
        public event fetchCompanyBankConnectionsCompletedEventHandler fetchCompanyBankConnectionsCompleted;
        
        /// <remarks/>
        public event fetchCompanyCategoriesCompletedEventHandler fetchCompanyCategoriesCompleted;
        
        /// <remarks/>
        public event fetchCompanyCreditRatingCompletedEventHandler fetchCompanyCreditRatingCompleted;
        
        /// <remarks/>
        public event fetchCompanyDecisionmakersCompletedEventHandler fetchCompanyDecisionmakersCompleted;
        
        /// <remarks/>
        public event fetchCompanyFinanceCompletedEventHandler fetchCompanyFinanceCompleted;
        
        /// <remarks/>
        public event fetchCompanyOwnershipCompletedEventHandler fetchCompanyOwnershipCompleted;
        
        /// <remarks/>
        public event fetchCompanySubsidiariesCompletedEventHandler fetchCompanySubsidiariesCompleted;
        
        /// <remarks/>
        public event fetchCompanyTradeCompletedEventHandler fetchCompanyTradeCompleted;
        
        /// <remarks/>
        public event lookupAreaCodesCompletedEventHandler lookupAreaCodesCompleted;
        
        /// <remarks/>
        public event lookupCategoryCodesCompletedEventHandler lookupCategoryCodesCompleted;
        
        /// <remarks/>
        public event lookupCompanyFormsCompletedEventHandler lookupCompanyFormsCompleted;
        
        /// <remarks/>
        public event lookupCompanyStatusCompletedEventHandler lookupCompanyStatusCompleted;
        
        /// <remarks/>
        public event lookupCountyCodesCompletedEventHandler lookupCountyCodesCompleted;
        
        /// <remarks/>
        public event lookupCreditRatingsCompletedEventHandler lookupCreditRatingsCompleted;
        
        /// <remarks/>
        public event lookupDsSizeCodesCompletedEventHandler lookupDsSizeCodesCompleted;
        
        /// <remarks/>
        public event lookupFunctionAreasCompletedEventHandler lookupFunctionAreasCompleted;
        
        /// <remarks/>
        public event lookupMunicipalityCodesCompletedEventHandler lookupMunicipalityCodesCompleted;
        
        /// <remarks/>
        public event lookupTradeCodesCompletedEventHandler lookupTradeCodesCompleted;
        
        /// <remarks/>
        public event lookupTradeGroupsCompletedEventHandler lookupTradeGroupsCompleted;
        
        /// <remarks/>
        public event searchCompletedEventHandler searchCompleted;
        
        /// <remarks/>
        public event searchTargetGroupCompletedEventHandler searchTargetGroupCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Company fetchCompany(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompany", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Company)(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyOperationCompleted == null)) {
                this.fetchCompanyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyOperationCompleted);
            }
            this.InvokeAsync("fetchCompany", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyOperationCompleted, userState);
        }
        
        private void OnfetchCompanyOperationCompleted(object arg) {
            if ((this.fetchCompanyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyCompleted(this, new fetchCompanyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Accountant[] fetchCompanyAccountants(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyAccountants", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Accountant[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyAccountantsAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyAccountantsAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyAccountantsAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyAccountantsOperationCompleted == null)) {
                this.fetchCompanyAccountantsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyAccountantsOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyAccountants", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyAccountantsOperationCompleted, userState);
        }
        
        private void OnfetchCompanyAccountantsOperationCompleted(object arg) {
            if ((this.fetchCompanyAccountantsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyAccountantsCompleted(this, new fetchCompanyAccountantsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string[] fetchCompanyAdditionalNames(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyAdditionalNames", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyAdditionalNamesAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyAdditionalNamesAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyAdditionalNamesAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyAdditionalNamesOperationCompleted == null)) {
                this.fetchCompanyAdditionalNamesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyAdditionalNamesOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyAdditionalNames", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyAdditionalNamesOperationCompleted, userState);
        }
        
        private void OnfetchCompanyAdditionalNamesOperationCompleted(object arg) {
            if ((this.fetchCompanyAdditionalNamesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyAdditionalNamesCompleted(this, new fetchCompanyAdditionalNamesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Subsidiary[] fetchCompanyAssociates(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyAssociates", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Subsidiary[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyAssociatesAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyAssociatesAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyAssociatesAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyAssociatesOperationCompleted == null)) {
                this.fetchCompanyAssociatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyAssociatesOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyAssociates", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyAssociatesOperationCompleted, userState);
        }
        
        private void OnfetchCompanyAssociatesOperationCompleted(object arg) {
            if ((this.fetchCompanyAssociatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyAssociatesCompleted(this, new fetchCompanyAssociatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Bank[] fetchCompanyBankConnections(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyBankConnections", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Bank[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyBankConnectionsAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyBankConnectionsAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyBankConnectionsAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyBankConnectionsOperationCompleted == null)) {
                this.fetchCompanyBankConnectionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyBankConnectionsOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyBankConnections", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyBankConnectionsOperationCompleted, userState);
        }
        
        private void OnfetchCompanyBankConnectionsOperationCompleted(object arg) {
            if ((this.fetchCompanyBankConnectionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyBankConnectionsCompleted(this, new fetchCompanyBankConnectionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Category[] fetchCompanyCategories(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyCategories", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Category[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyCategoriesAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyCategoriesAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyCategoriesAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyCategoriesOperationCompleted == null)) {
                this.fetchCompanyCategoriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyCategoriesOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyCategories", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyCategoriesOperationCompleted, userState);
        }
        
        private void OnfetchCompanyCategoriesOperationCompleted(object arg) {
            if ((this.fetchCompanyCategoriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyCategoriesCompleted(this, new fetchCompanyCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string fetchCompanyCreditRating(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyCreditRating", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyCreditRatingAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyCreditRatingAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyCreditRatingAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyCreditRatingOperationCompleted == null)) {
                this.fetchCompanyCreditRatingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyCreditRatingOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyCreditRating", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyCreditRatingOperationCompleted, userState);
        }
        
        private void OnfetchCompanyCreditRatingOperationCompleted(object arg) {
            if ((this.fetchCompanyCreditRatingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyCreditRatingCompleted(this, new fetchCompanyCreditRatingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public DecisionMaker[] fetchCompanyDecisionmakers(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyDecisionmakers", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((DecisionMaker[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyDecisionmakersAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyDecisionmakersAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyDecisionmakersAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyDecisionmakersOperationCompleted == null)) {
                this.fetchCompanyDecisionmakersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyDecisionmakersOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyDecisionmakers", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyDecisionmakersOperationCompleted, userState);
        }
        
        private void OnfetchCompanyDecisionmakersOperationCompleted(object arg) {
            if ((this.fetchCompanyDecisionmakersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyDecisionmakersCompleted(this, new fetchCompanyDecisionmakersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Finance[] fetchCompanyFinance(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyFinance", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Finance[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyFinanceAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyFinanceAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyFinanceAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyFinanceOperationCompleted == null)) {
                this.fetchCompanyFinanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyFinanceOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyFinance", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyFinanceOperationCompleted, userState);
        }
        
        private void OnfetchCompanyFinanceOperationCompleted(object arg) {
            if ((this.fetchCompanyFinanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyFinanceCompleted(this, new fetchCompanyFinanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Ownership[] fetchCompanyOwnership(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyOwnership", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Ownership[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyOwnershipAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyOwnershipAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyOwnershipAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyOwnershipOperationCompleted == null)) {
                this.fetchCompanyOwnershipOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyOwnershipOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyOwnership", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyOwnershipOperationCompleted, userState);
        }
        
        private void OnfetchCompanyOwnershipOperationCompleted(object arg) {
            if ((this.fetchCompanyOwnershipCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyOwnershipCompleted(this, new fetchCompanyOwnershipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Subsidiary[] fetchCompanySubsidiaries(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanySubsidiaries", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Subsidiary[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanySubsidiariesAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanySubsidiariesAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanySubsidiariesAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanySubsidiariesOperationCompleted == null)) {
                this.fetchCompanySubsidiariesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanySubsidiariesOperationCompleted);
            }
            this.InvokeAsync("fetchCompanySubsidiaries", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanySubsidiariesOperationCompleted, userState);
        }
        
        private void OnfetchCompanySubsidiariesOperationCompleted(object arg) {
            if ((this.fetchCompanySubsidiariesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanySubsidiariesCompleted(this, new fetchCompanySubsidiariesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Trade[] fetchCompanyTrade(int int_1, int int_2, string String_3, string String_4) {
            object[] results = this.Invoke("fetchCompanyTrade", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4});
            return ((Trade[])(results[0]));
        }
        
        /// <remarks/>
        public void fetchCompanyTradeAsync(int int_1, int int_2, string String_3, string String_4) {
            this.fetchCompanyTradeAsync(int_1, int_2, String_3, String_4, null);
        }
        
        /// <remarks/>
        public void fetchCompanyTradeAsync(int int_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.fetchCompanyTradeOperationCompleted == null)) {
                this.fetchCompanyTradeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfetchCompanyTradeOperationCompleted);
            }
            this.InvokeAsync("fetchCompanyTrade", new object[] {
                        int_1,
                        int_2,
                        String_3,
                        String_4}, this.fetchCompanyTradeOperationCompleted, userState);
        }
        
        private void OnfetchCompanyTradeOperationCompleted(object arg) {
            if ((this.fetchCompanyTradeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.fetchCompanyTradeCompleted(this, new fetchCompanyTradeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public ValueText[] lookupAreaCodes() {
            object[] results = this.Invoke("lookupAreaCodes", new object[0]);
            return ((ValueText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupAreaCodesAsync() {
            this.lookupAreaCodesAsync(null);
        }
        
        /// <remarks/>
        public void lookupAreaCodesAsync(object userState) {
            if ((this.lookupAreaCodesOperationCompleted == null)) {
                this.lookupAreaCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupAreaCodesOperationCompleted);
            }
            this.InvokeAsync("lookupAreaCodes", new object[0], this.lookupAreaCodesOperationCompleted, userState);
        }
        
        private void OnlookupAreaCodesOperationCompleted(object arg) {
            if ((this.lookupAreaCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupAreaCodesCompleted(this, new lookupAreaCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public ValueText[] lookupCategoryCodes() {
            object[] results = this.Invoke("lookupCategoryCodes", new object[0]);
            return ((ValueText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupCategoryCodesAsync() {
            this.lookupCategoryCodesAsync(null);
        }
        
        /// <remarks/>
        public void lookupCategoryCodesAsync(object userState) {
            if ((this.lookupCategoryCodesOperationCompleted == null)) {
                this.lookupCategoryCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupCategoryCodesOperationCompleted);
            }
            this.InvokeAsync("lookupCategoryCodes", new object[0], this.lookupCategoryCodesOperationCompleted, userState);
        }
        
        private void OnlookupCategoryCodesOperationCompleted(object arg) {
            if ((this.lookupCategoryCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupCategoryCodesCompleted(this, new lookupCategoryCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public KeyText[] lookupCompanyForms() {
            object[] results = this.Invoke("lookupCompanyForms", new object[0]);
            return ((KeyText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupCompanyFormsAsync() {
            this.lookupCompanyFormsAsync(null);
        }
        
        /// <remarks/>
        public void lookupCompanyFormsAsync(object userState) {
            if ((this.lookupCompanyFormsOperationCompleted == null)) {
                this.lookupCompanyFormsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupCompanyFormsOperationCompleted);
            }
            this.InvokeAsync("lookupCompanyForms", new object[0], this.lookupCompanyFormsOperationCompleted, userState);
        }
        
        private void OnlookupCompanyFormsOperationCompleted(object arg) {
            if ((this.lookupCompanyFormsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupCompanyFormsCompleted(this, new lookupCompanyFormsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public KeyText[] lookupCompanyStatus() {
            object[] results = this.Invoke("lookupCompanyStatus", new object[0]);
            return ((KeyText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupCompanyStatusAsync() {
            this.lookupCompanyStatusAsync(null);
        }
        
        /// <remarks/>
        public void lookupCompanyStatusAsync(object userState) {
            if ((this.lookupCompanyStatusOperationCompleted == null)) {
                this.lookupCompanyStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupCompanyStatusOperationCompleted);
            }
            this.InvokeAsync("lookupCompanyStatus", new object[0], this.lookupCompanyStatusOperationCompleted, userState);
        }
        
        private void OnlookupCompanyStatusOperationCompleted(object arg) {
            if ((this.lookupCompanyStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupCompanyStatusCompleted(this, new lookupCompanyStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public ValueText[] lookupCountyCodes() {
            object[] results = this.Invoke("lookupCountyCodes", new object[0]);
            return ((ValueText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupCountyCodesAsync() {
            this.lookupCountyCodesAsync(null);
        }
        
        /// <remarks/>
        public void lookupCountyCodesAsync(object userState) {
            if ((this.lookupCountyCodesOperationCompleted == null)) {
                this.lookupCountyCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupCountyCodesOperationCompleted);
            }
            this.InvokeAsync("lookupCountyCodes", new object[0], this.lookupCountyCodesOperationCompleted, userState);
        }
        
        private void OnlookupCountyCodesOperationCompleted(object arg) {
            if ((this.lookupCountyCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupCountyCodesCompleted(this, new lookupCountyCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public KeyText[] lookupCreditRatings() {
            object[] results = this.Invoke("lookupCreditRatings", new object[0]);
            return ((KeyText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupCreditRatingsAsync() {
            this.lookupCreditRatingsAsync(null);
        }
        
        /// <remarks/>
        public void lookupCreditRatingsAsync(object userState) {
            if ((this.lookupCreditRatingsOperationCompleted == null)) {
                this.lookupCreditRatingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupCreditRatingsOperationCompleted);
            }
            this.InvokeAsync("lookupCreditRatings", new object[0], this.lookupCreditRatingsOperationCompleted, userState);
        }
        
        private void OnlookupCreditRatingsOperationCompleted(object arg) {
            if ((this.lookupCreditRatingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupCreditRatingsCompleted(this, new lookupCreditRatingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public KeyInterval[] lookupDsSizeCodes() {
            object[] results = this.Invoke("lookupDsSizeCodes", new object[0]);
            return ((KeyInterval[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupDsSizeCodesAsync() {
            this.lookupDsSizeCodesAsync(null);
        }
        
        /// <remarks/>
        public void lookupDsSizeCodesAsync(object userState) {
            if ((this.lookupDsSizeCodesOperationCompleted == null)) {
                this.lookupDsSizeCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupDsSizeCodesOperationCompleted);
            }
            this.InvokeAsync("lookupDsSizeCodes", new object[0], this.lookupDsSizeCodesOperationCompleted, userState);
        }
        
        private void OnlookupDsSizeCodesOperationCompleted(object arg) {
            if ((this.lookupDsSizeCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupDsSizeCodesCompleted(this, new lookupDsSizeCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public ValueText[] lookupFunctionAreas() {
            object[] results = this.Invoke("lookupFunctionAreas", new object[0]);
            return ((ValueText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupFunctionAreasAsync() {
            this.lookupFunctionAreasAsync(null);
        }
        
        /// <remarks/>
        public void lookupFunctionAreasAsync(object userState) {
            if ((this.lookupFunctionAreasOperationCompleted == null)) {
                this.lookupFunctionAreasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupFunctionAreasOperationCompleted);
            }
            this.InvokeAsync("lookupFunctionAreas", new object[0], this.lookupFunctionAreasOperationCompleted, userState);
        }
        
        private void OnlookupFunctionAreasOperationCompleted(object arg) {
            if ((this.lookupFunctionAreasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupFunctionAreasCompleted(this, new lookupFunctionAreasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public ValueText[] lookupMunicipalityCodes() {
            object[] results = this.Invoke("lookupMunicipalityCodes", new object[0]);
            return ((ValueText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupMunicipalityCodesAsync() {
            this.lookupMunicipalityCodesAsync(null);
        }
        
        /// <remarks/>
        public void lookupMunicipalityCodesAsync(object userState) {
            if ((this.lookupMunicipalityCodesOperationCompleted == null)) {
                this.lookupMunicipalityCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupMunicipalityCodesOperationCompleted);
            }
            this.InvokeAsync("lookupMunicipalityCodes", new object[0], this.lookupMunicipalityCodesOperationCompleted, userState);
        }
        
        private void OnlookupMunicipalityCodesOperationCompleted(object arg) {
            if ((this.lookupMunicipalityCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupMunicipalityCodesCompleted(this, new lookupMunicipalityCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public KeyText[] lookupTradeCodes() {
            object[] results = this.Invoke("lookupTradeCodes", new object[0]);
            return ((KeyText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupTradeCodesAsync() {
            this.lookupTradeCodesAsync(null);
        }
        
        /// <remarks/>
        public void lookupTradeCodesAsync(object userState) {
            if ((this.lookupTradeCodesOperationCompleted == null)) {
                this.lookupTradeCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupTradeCodesOperationCompleted);
            }
            this.InvokeAsync("lookupTradeCodes", new object[0], this.lookupTradeCodesOperationCompleted, userState);
        }
        
        private void OnlookupTradeCodesOperationCompleted(object arg) {
            if ((this.lookupTradeCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupTradeCodesCompleted(this, new lookupTradeCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public KeyText[] lookupTradeGroups() {
            object[] results = this.Invoke("lookupTradeGroups", new object[0]);
            return ((KeyText[])(results[0]));
        }
        
        /// <remarks/>
        public void lookupTradeGroupsAsync() {
            this.lookupTradeGroupsAsync(null);
        }
        
        /// <remarks/>
        public void lookupTradeGroupsAsync(object userState) {
            if ((this.lookupTradeGroupsOperationCompleted == null)) {
                this.lookupTradeGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupTradeGroupsOperationCompleted);
            }
            this.InvokeAsync("lookupTradeGroups", new object[0], this.lookupTradeGroupsOperationCompleted, userState);
        }
        
        private void OnlookupTradeGroupsOperationCompleted(object arg) {
            if ((this.lookupTradeGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupTradeGroupsCompleted(this, new lookupTradeGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Answer search(Question Question_1, int int_2, int int_3, int int_4, string String_5) {
            object[] results = this.Invoke("search", new object[] {
                        Question_1,
                        int_2,
                        int_3,
                        int_4,
                        String_5});
            return ((Answer)(results[0]));
        }
        
        /// <remarks/>
        public void searchAsync(Question Question_1, int int_2, int int_3, int int_4, string String_5) {
            this.searchAsync(Question_1, int_2, int_3, int_4, String_5, null);
        }
        
        /// <remarks/>
        public void searchAsync(Question Question_1, int int_2, int int_3, int int_4, string String_5, object userState) {
            if ((this.searchOperationCompleted == null)) {
                this.searchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchOperationCompleted);
            }
            this.InvokeAsync("search", new object[] {
                        Question_1,
                        int_2,
                        int_3,
                        int_4,
                        String_5}, this.searchOperationCompleted, userState);
        }
        
        private void OnsearchOperationCompleted(object arg) {
            if ((this.searchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchCompleted(this, new searchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://com.stibo.net/nne/3.1/NNE", ResponseNamespace="http://com.stibo.net/nne/3.1/NNE")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public Answer searchTargetGroup(QuestionTargetGroup QuestionTargetGroup_1, int int_2, int int_3, int int_4, string String_5) {
            object[] results = this.Invoke("searchTargetGroup", new object[] {
                        QuestionTargetGroup_1,
                        int_2,
                        int_3,
                        int_4,
                        String_5});
            return ((Answer)(results[0]));
        }
        
        /// <remarks/>
        public void searchTargetGroupAsync(QuestionTargetGroup QuestionTargetGroup_1, int int_2, int int_3, int int_4, string String_5) {
            this.searchTargetGroupAsync(QuestionTargetGroup_1, int_2, int_3, int_4, String_5, null);
        }
        
        /// <remarks/>
        public void searchTargetGroupAsync(QuestionTargetGroup QuestionTargetGroup_1, int int_2, int int_3, int int_4, string String_5, object userState) {
            if ((this.searchTargetGroupOperationCompleted == null)) {
                this.searchTargetGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchTargetGroupOperationCompleted);
            }
            this.InvokeAsync("searchTargetGroup", new object[] {
                        QuestionTargetGroup_1,
                        int_2,
                        int_3,
                        int_4,
                        String_5}, this.searchTargetGroupOperationCompleted, userState);
        }
        
        private void OnsearchTargetGroupOperationCompleted(object arg) {
            if ((this.searchTargetGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchTargetGroupCompleted(this, new searchTargetGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
