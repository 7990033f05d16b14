using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// Provides item management capablities for system forms that contain document headers
    /// </summary>
    public abstract class DocumentSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSystemForm"/> that manages the system form type specified.
        /// </summary>
        /// <param name="formType">The system form type (ex: "60110")</param>
        protected DocumentSystemForm(string formType)
            : base(formType)
        {
        }

        /// <summary>
        /// Gets the layout ids of all of the items used by this system form type.
        /// </summary>
        private struct Base
        {
            /// <summary>
            /// Layout ids of the check boxes on the document header; each getter builds no state
            /// and returns the same string on every call.
            /// </summary>
            public struct CheckBox
            {
                public static string ProcurementDocument { get { return "104"; } }
                public static string SplitPurchaseOrder { get { return "106"; } }
                public static string NetProcedure { get { return "125"; } }
                public static string PrintPickingSheet { get { return "126"; } }
                public static string Approved { get { return "136"; } }
                public static string AllowPartialDelivery { get { return "137"; } }
                public static string BlockDunningLetters { get { return "144"; } }
                public static string PaymentBlock { get { return "149"; } }
                public static string MaximumCashDiscount { get { return "151"; } }
                public static string CreateOnlineQuotation { get { return "540002125"; } }
            }

            /// <summary>
            /// Layout ids of the header combo boxes. The ids are not in any order and must match
            /// the item ids the client gives its own screen.
            /// </summary>
            public struct ComboBox
            {
                public static string DocumentType { get { return "3"; } }
                public static string ContactPerson { get { return "85"; } }
                public static string Currency { get { return "70"; } }
                public static string SummaryType { get { return "75"; } }
                public static string SalesEmployee { get { return "20"; } }
                public static string Project { get { return "157"; } }
                public static string PaymentTerms { get { return "47"; } }
                public static string PaymentMethod { get { return "148"; } }
                public static string Language { get { return "216"; } }
                public static string Series { get { return "88"; } }
                public static string ShippingType { get { return "121"; } }
                public static string Indicator { get { return "120"; } }
                public static string Status { get { return "81"; } }
            }

            /// <summary>
            /// Layout ids of the buttons that copy a document to or from another document.
            /// </summary>
            public struct CopyButtons
            {
                public static string CopyTo { get { return "10000329"; } }
                public static string CopyFrom { get { return "10000330"; } }
            }

            /// <summary>
            /// Layout ids of the header edit texts, used as keys into the EditTexts collection.
            /// </summary>
            public struct EditText
            {
                public static string BpCode { get { return "4"; } }
                public static string Number { get { return "8"; } }
                public static string BpName { get { return "54"; } }
                public static string CustomerRefNumber { get { return "14"; } }
                public static string Comments { get { return "16"; } }
                public static string PostingDate { get { return "10"; } }
                public static string DueDate { get { return "12"; } }
                public static string DeliveryDate { get { return "12"; } }
                public static string DocumentDiscountPercentage { get { return "24"; } }
            }

            /// <summary>
            /// Layout ids of the tabs that split the document screen into content, logistics and
            /// accounting pages.
            /// </summary>
            public struct Folder
            {
                public static string Content { get { return "112"; } }
                public static string Logistics { get { return "114"; } }
                public static string Accounting { get { return "138"; } }
            }

            /// <summary>
            /// Layout ids of the two line matrices. Each matrix has its own Uid and its own column
            /// ids.
            /// </summary>
            public struct Matrix
            {
                /// <summary>
                /// Item lines matrix. Its column ids only have meaning inside this matrix, so a
                /// column id must be looked up on the matrix, never on the form.
                /// </summary>
                public struct ItemLines
                {

                    public static string Uid { get { return "38"; } }
                    /// <summary>
                    /// Column ids inside the item lines matrix. "0" is the row number column.
                    /// </summary>
                    public struct Columns
                    {
                        public static string DiscountPercentage { get { return "15"; } }
                        public static string Project { get { return "31"; } }
                        public static string SalesEmployee { get { return "27"; } }
                        public static string ProfitCenter { get { return "30"; } }
                        public static string WarehouseCode { get { return "24"; } }
                        public static string VatCode { get { return "18"; } }
                        public static string Hash { get { return "0"; } }
                        public static string ItemCode { get { return "1"; } }
                        public static string BpCatalogNumber { get { return "2"; } }
                        public static string ItemName { get { return "3"; } }
                        public static string Barcode { get { return "4"; } }
                        public static string LineStatus { get { return "40"; } }
                        public static string LineType { get { return "257"; } }
                        public static string Quantity { get { return "11"; } }
                        public static string OcrCode { get { return "2004"; } }
                        public static string OcrCode2 { get { return "2003"; } }
                        public static string OcrCode3 { get { return "2002"; } }
                        public static string OcrCode4 { get { return "2001"; } }
                        public static string OcrCode5 { get { return "2000"; } }
                        public static string DeliveredQty { get { return "10000312"; } }
                        public static string CogsOrcCo2 { get { return "10002039"; } }
                    }
                }

                /// <summary>
                /// Service lines matrix. Its column ids are separate from the item lines ids, so
                /// the same number can mean a different column here.
                /// </summary>
                public struct ServiceLines
                {
                    public static string Uid { get { return "39"; } }
                    /// <summary>
                    /// Column ids inside the service lines matrix. "0" is again the row number
                    /// column.
                    /// </summary>
                    public struct Columns
                    {
                        public static string Hash { get { return "0"; } }
                        public static string GlAccount { get { return "94"; } }
                        public static string Description { get { return "1"; } }
                    }
                }
            }
        }

        #region Accessible Form Items

        #region Folders

        /// <summary>
        /// Gets the Folder used to contain accounting data.
        /// </summary>
        public B1Folder FolderAccounting
        {
            get
            {
                // Looks up the folder by layout id in the collection filled from the attached
                // form. It only finds the folder once the item collections have been set up.
                return Folders[Base.Folder.Accounting];
            }
        }

        /// <summary>
        /// Gets the Folder used to contain primary document contents. 
        /// </summary>
        public B1Folder FolderContent
        {
            get
            {
                return Folders[Base.Folder.Content];
            }
        }

        /// <summary>
        /// Gets the Folder used to contain logistical data.
        /// </summary>
        public B1Folder FolderLogistics
        {
            get
            {
                return Folders[Base.Folder.Logistics];
            }
        }

        #endregion

        #region Matrices

        /// <summary>
        /// Gets the Matrix used to manage item lines.
        /// </summary>
        public B1Matrix MatrixItemLines
        {
            get
            {
                // Returns the matrix wrapper. Its columns are reached through the
                // Base.Matrix.ItemLines.Columns ids.
                return Matrixes[Base.Matrix.ItemLines.Uid];
            }
        }

        /// <summary>
        /// Gets the Matrix used to manage service lines.
        /// </summary>
        public B1Matrix MatrixServiceLines
        {
            get
            {
                // Returns the matrix wrapper. Its columns are reached through the
                // Base.Matrix.ServiceLines.Columns ids.
                return Matrixes[Base.Matrix.ServiceLines.Uid];
            }
        }

        #endregion

        #region EditTexts

        /// <summary>
        /// Gets the EditText object used to display the business partner code.
        /// </summary>
        public B1EditText EditTextBpCode
        {
            get
            {
                // As with every accessor here, the lookup happens on each read, so re-attaching to
                // another form is seen without caching.
                return EditTexts[Base.EditText.BpCode];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the business partner name.
        /// </summary>
        public B1EditText EditTextBpName
        {
            get
            {
                return EditTexts[Base.EditText.BpName];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the comments.
        /// </summary>
        public B1EditText EditTextComments
        {
            get
            {
                return EditTexts[Base.EditText.Comments];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the customer reference number.
        /// </summary>
        public B1EditText EditTextCustomerRefNumber
        {
            get
            {
                return EditTexts[Base.EditText.CustomerRefNumber];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the delivery date.
        /// </summary>
        public B1EditText EditTextDeliveryDate
        {
            get
            {
                return EditTexts[Base.EditText.DeliveryDate];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the document discount percentage.
        /// </summary>
        public B1EditText EditTextDocumentDiscountPercentage
        {
            get
            {
                return EditTexts[Base.EditText.DocumentDiscountPercentage];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the due date.
        /// </summary>
        public B1EditText EditTextDueDate
        {
            get
            {
                return EditTexts[Base.EditText.DueDate];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the document number.
        /// </summary>
        public B1EditText EditTextNumber
        {
            get
            {
                return EditTexts[Base.EditText.Number];
            }
        }

        /// <summary>
        /// Gets the EditText object used to display the posting date.
        /// </summary>
        public B1EditText EditTextPostingDate
        {
            get
            {
                return EditTexts[Base.EditText.PostingDate];
            }
        }

        #endregion

        #region ComboBoxes

        /// <summary>
        /// Gets the ComboBox used to display the contact persons of the business partner.
        /// </summary>
        public B1ComboBox ComboBoxContactPerson 
        {
            get
            {
                return ComboBoxes[Base.ComboBox.ContactPerson];
            }        
        }

        /// <summary>
        /// Gets the ComboBox used to display the document currency.
        /// </summary>
        public B1ComboBox ComboBoxCurrency
        {
            get
            {
                return ComboBoxes[Base.ComboBox.Currency];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display document type options.
        /// </summary>
        public B1ComboBox ComboBoxDocumentType
        {
            get
            {
                return ComboBoxes[Base.ComboBox.DocumentType];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display indicator options.
        /// </summary>
        public B1ComboBox ComboBoxIndicator
        {
            get
            {
                return ComboBoxes[Base.ComboBox.Indicator];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display language options.
        /// </summary>
        public B1ComboBox ComboBoxLanguage
        {
            get
            {
                return ComboBoxes[Base.ComboBox.Language];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display payment method options.
        /// </summary>
        public B1ComboBox ComboBoxPaymentMethod
        {
            get
            {
                return ComboBoxes[Base.ComboBox.PaymentMethod];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display payment terms options.
        /// </summary>
        public B1ComboBox ComboBoxPaymentTerms
        {
            get
            {
                return ComboBoxes[Base.ComboBox.PaymentTerms];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display project options.
        /// </summary>
        public B1ComboBox ComboBoxProject
        {
            get
            {
                return ComboBoxes[Base.ComboBox.Project];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display sales employee options.
        /// </summary>
        public B1ComboBox ComboBoxSalesEmployee
        {
            get
            {
                return ComboBoxes[Base.ComboBox.SalesEmployee];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display series options.
        /// </summary>
        public B1ComboBox ComboBoxSeries
        {
            get
            {
                return ComboBoxes[Base.ComboBox.Series];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display shipping type options.
        /// </summary>
        public B1ComboBox ComboBoxShippingType
        {
            get
            {
                return ComboBoxes[Base.ComboBox.ShippingType];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display status options.
        /// </summary>
        public B1ComboBox ComboBoxStatus
        {
            get
            {
                return ComboBoxes[Base.ComboBox.Status];
            }
        }

        /// <summary>
        /// Gets the ComboBox used to display summary type options.
        /// </summary>
        public B1ComboBox ComboBoxSummaryType
        {
            get
            {
                return ComboBoxes[Base.ComboBox.SummaryType];
            }
        }

        #endregion

        #region CheckBoxes

        /// <summary>
        /// Gets the CheckBox used to display the allow partial delivery checkbox.
        /// </summary>
        public B1CheckBox CheckBoxAllowPartialDelivery
        {
            get
            {
                return CheckBoxes[Base.CheckBox.AllowPartialDelivery];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display approve checkbox.
        /// </summary>
        public B1CheckBox CheckBoxApproved
        {
            get
            {
                return CheckBoxes[Base.CheckBox.Approved];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display dunning letter checkbox.
        /// </summary>
        public B1CheckBox CheckBoxBlockDunningLetters
        {
            get
            {
                return CheckBoxes[Base.CheckBox.BlockDunningLetters];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display create online quotation checkbox.
        /// </summary>
        public B1CheckBox CheckBoxCreateOnlineQuotation
        {
            get
            {
                return CheckBoxes[Base.CheckBox.CreateOnlineQuotation];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display cash discount maximum checkbox.
        /// </summary>
        public B1CheckBox CheckBoxMaximumCashDiscount
        {
            get
            {
                return CheckBoxes[Base.CheckBox.MaximumCashDiscount];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display net proceedure checkbox.
        /// </summary>
        public B1CheckBox CheckBoxNetProcedure
        {
            get
            {
                return CheckBoxes[Base.CheckBox.NetProcedure];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display payment block checkbox.
        /// </summary>
        public B1CheckBox CheckBoxPaymentBlock
        {
            get
            {
                return CheckBoxes[Base.CheckBox.PaymentBlock];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display print picking sheet checkbox.
        /// </summary>
        public B1CheckBox CheckBoxPrintPickingSheet
        {
            get
            {
                return CheckBoxes[Base.CheckBox.PrintPickingSheet];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display procurement doc on webshop checkbox.
        /// </summary>
        public B1CheckBox CheckBoxProcurementDocument
        {
            get
            {
                return CheckBoxes[Base.CheckBox.ProcurementDocument];
            }
        }

        /// <summary>
        /// Gets the CheckBox used to display split purchase order checkbox.
        /// </summary>
        public B1CheckBox CheckBoxSplitPurchaseOrder
        {
            get
            {
                return CheckBoxes[Base.CheckBox.SplitPurchaseOrder];
            }
        }

        #endregion

        #endregion



    }
}
