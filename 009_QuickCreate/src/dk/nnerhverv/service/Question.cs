namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    using QuickCreate.dk.nnerhverv.service;

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(QuestionTargetGroup))]
    public partial class Question {
        
        private int cvrNoField;
        
        private string districtField;
        
        private string houseNoField;
        
        private string nameField;
        
        private bool nameStartsWithField;
        
        private string phoneField;
        
        private string streetField;

        private bool streetStartsWithField;

        private int tdcIdField;

        private int zipCodeField;
        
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
        public string houseNo {
            get {
                return this.houseNoField;
            }
            set {
                this.houseNoField = value;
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
        public bool nameStartsWith {
            get {
                return this.nameStartsWithField;
            }
            set {
                this.nameStartsWithField = value;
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
        public bool streetStartsWith {
            get {
                return this.streetStartsWithField;
            }
            set {
                this.streetStartsWithField = value;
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
