/*
 * Wraps one system form as a typed object that exposes its controls by name. A private nested
 * `Base` struct tree maps each control name to the string id the form uses for it. One read-only
 * property per control passes that id to an inherited collection (`EditTexts`, `StaticTexts`,
 * `ComboBoxes`, `Buttons`, `Matrixes` or `Folders`) and returns whatever wrapper comes back. The
 * class is abstract and its only constructor fixes the form type, so a concrete subclass must
 * exist before any of these properties can be read. No state is held here beyond the constants, so
 * the properties can be read in any order.
 */
namespace SBO.UI.SystemForms
{
    using System;
    using System.Runtime.CompilerServices;

    using SBO.UI.FormItems;
    /// <summary>
    /// Abstract, so it is only reached through a subclass. Subclasses inherit the typed control
    /// properties below together with the form type fixed by the constructor. They add their own
    /// behaviour on top of that.
    /// </summary>
    public abstract class BusinessPartnerSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// The form type string handed to the base constructor. Being public and const, code
        /// outside the hierarchy can compare against it without creating an instance. Because the
        /// value is compiled into each caller, changing it needs those callers rebuilt too.
        /// </summary>
        public const string FormType = "134";

        /// <summary>
        /// NoInlining makes the JIT keep this constructor as its own call, so it appears as a
        /// separate frame in stack traces. The body is empty: all setup lives in the base
        /// constructor, which receives the fixed FormType. A subclass therefore cannot pick a
        /// different form type through this constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BusinessPartnerSystemForm()
            : base(FormType)
        {
        }

        #region Controls
        /// <summary>
        /// Holds the item id of every control on the form. The struct is never instantiated and
        /// serves only as a nested namespace of constants. Being private, it is reachable only from
        /// this class's own code, not from subclasses, which use the public properties instead. Ids
        /// are unique only within their kind's lookup: the same digits may appear under another
        /// struct.
        /// </summary>
        private struct Base
        {
            /// <summary>
            /// Ids of the two "set as default" buttons. The buttons whose ids are "1" and "2" are
            /// not listed here; their getters near the end use string literals.
            /// </summary>
            public struct Button
            {
                /// <summary>
                /// This id, "115", reads next to the contact persons matrix ("107") and the contact
                /// person field ("117"). It is not derived from either of them, so each id must be
                /// kept in step with the form on its own.
                /// </summary>
                public const string ContactPersonSetAsDefault = "115";
                public const string AddressSetAsDefault = "70";
            }

            /// <summary>
            /// Combo box ids, looked up through the inherited ComboBoxes collection. A combo box
            /// label sits in StaticText under a separate id that is not computed from the combo id.
            /// </summary>
            public struct ComboBox
            {
                /// <summary>
                /// ComboBoxType exposes this id. Its label is StaticText.BusinessPartnerType "358",
                /// a long way from "40", so labels cannot be located by offset.
                /// </summary>
                public const string Type = "40";
                /// <summary>
                /// Here the label is one higher: Group "16" has StaticText.Group "17". Currency
                /// works the same way, "11" with label "12".
                /// </summary>
                public const string Group = "16";
                public const string Currency = "11";
                public const string CurrencyDisplay = "38";
                /// <summary>
                /// Here the label is one lower: ShippingType "102" pairs with
                /// StaticText.ShippingType "101", the reverse of the Group case.
                /// </summary>
                public const string ShippingType = "102";
                /// <summary>
                /// Paired with the label StaticText.BpProject "223", one higher.
                /// </summary>
                public const string Project = "222";
                public const string SalesEmployee = "52";
                public const string PaymentTerms = "75";
                public const string PriceList = "81";
                public const string DunningTerm = "331";
                public const string CreditCardType = "153";
                /// <summary>
                /// The label for this combo is StaticText.Priority "72", nowhere near "179". This
                /// shows again that each label id has to be looked up rather than worked out.
                /// </summary>
                public const string Priority = "179";
                public const string Holidays = "283";
                public const string BankCountry = "215";
                public const string BankBank = "209";
                public const string BankAccount = "124";
                public const string Language = "430";
                /// <summary>
                /// The label is StaticText.TaxStatus "71". BankCountry behaves the same way, with
                /// combo "215" and label "80".
                /// </summary>
                public const string TaxStatus = "76";
            }

            /// <summary>
            /// Edit text ids, looked up through the inherited EditTexts collection. Most fields
            /// have a label one id higher, for example Code "5" with label "6" and Name "7" with
            /// label "8". Several break that rule, so always read the label id from StaticText.
            /// </summary>
            public struct EditText
            {
                /// <summary>
                /// Code "5" is the edit text; StaticText.Code "6" is its caption. The digit "5"
                /// also appears as Matrix.Addresses.Columns.ZipCode, but there it is a column id,
                /// not an item id.
                /// </summary>
                public const string Code = "5";
                public const string Name = "7";
                public const string WebSite = "394";
                public const string Password = "185";
                public const string ForeignName = "128";
                public const string FederalTaxId = "41";
                public const string AccountBalance = "26";
                public const string Deliveries = "29";
                public const string Orders = "31";
                /// <summary>
                /// Both this constant and Opportunities hold "149". Either name therefore reaches
                /// the same edit text, and callers can switch between them with no change in
                /// behaviour.
                /// </summary>
                [Obsolete("Use Opportunities instead (spelling error)")]
                public const string Oppotunities = "149";
                /// <summary>
                /// Its label is StaticText.Opportunities "148", one lower than the field. This is
                /// the reverse of the usual field-then-label order.
                /// </summary>
                public const string Opportunities = "149";
                public const string Tel1 = "43";
                public const string Tel2 = "45";
                /// <summary>
                /// Its label is StaticText.MobilePhone "48", three lower than this field. Password
                /// behaves the same way, with field "185" and label "184".
                /// </summary>
                public const string MobilePhone = "51";
                public const string Fax = "47";
                public const string Email = "60";
                /// <summary>
                /// Code "39" and name "49" are two edit texts that share one caption,
                /// StaticText.FactoringIndicator "22".
                /// </summary>
                public const string FactoringIndicatorCode = "39";
                public const string FactoringIndicatorName = "49";
                public const string ContactPerson = "117";
                public const string IdNo2 = "113";
                /// <summary>
                /// Its label is StaticText.UnifiedFederalTaxId "62", lower than this field, not one
                /// above it.
                /// </summary>
                public const string UnifiedFederalTaxId = "73";
                public const string Remarks = "108";
                public const string InterestOnArraysProcent = "97";
                public const string TotalDiscount = "83";
                public const string CreditLimit = "85";
                public const string CommitmentLimit = "87";
            }

            /// <summary>
            /// Folder (tab) ids, looked up through the inherited Folders collection. Each one has a
            /// matching Folder property at the end of the class.
            /// </summary>
            public struct Folder
            {
                public const string General = "3";
                public const string ContactPersons = "13";
                public const string Addresses = "15";
                public const string PaymentTerms = "156";
                public const string PaymentRun = "214";
                public const string Accounting = "4";
                public const string Properties = "10";
                public const string Remarks = "9";
                /// <summary>
                /// This long id is held as a string like every other id, because each lookup in
                /// this class is keyed by string, not by number.
                /// </summary>
                public const string Attachments = "1320002081";
            }

            /// <summary>
            /// Groups each matrix's item id (Uid) with the ids of its columns. Only the Uid values
            /// are passed to Matrixes by the getters here; column ids are reached only by naming
            /// them through this struct.
            /// </summary>
            public struct Matrix
            {
                /// <summary>
                /// Holds the id of the addresses grid and the ids of its columns.
                /// </summary>
                public struct Addresses
                {
                    /// <summary>
                    /// MatrixAddresses passes this value to Matrixes. FolderAddresses uses the
                    /// separate id "15".
                    /// </summary>
                    public const string Uid = "178";

                    /// <summary>
                    /// Column ids make sense only together with their matrix. "1" is Name here but
                    /// Id under ContactPersons.Columns, and it is also the item id read by
                    /// ButtonAddOkFind.
                    /// </summary>
                    public struct Columns
                    {
                        public const string Name = "1";
                        public const string Street = "2";
                        public const string Block = "3";
                        public const string City = "4";
                        public const string ZipCode = "5";
                        public const string County = "6";
                        public const string State = "7";
                        public const string Country = "8";
                        public const string FederalTaxId = "9";
                    }
                }

                /// <summary>
                /// Holds the contact persons grid id with its column ids. The column ids mix short
                /// values with long ones such as "480000057".
                /// </summary>
                public struct ContactPersons
                {
                    public const string Uid = "107";

                    public struct Columns
                    {
                        public const string Id = "1";
                        /// <summary>
                        /// FirstName, MiddleName and LastName use the long ids "480000057",
                        /// "480000061" and "480000059". Their order differs from the order in which
                        /// they are declared, so match each column by name and never by position.
                        /// </summary>
                        public const string FirstName = "480000057";
                        public const string Title = "51";
                        public const string MiddleName = "480000061";
                        public const string Position = "13";
                        public const string LastName = "480000059";
                        public const string Address = "3";
                        public const string Telephone1 = "4";
                        public const string Telephone2 = "14";
                        public const string MobilePhone = "6";
                        public const string Fax = "7";
                        public const string Pager = "9";
                        public const string Remarks1 = "10";
                        public const string Remarks2 = "11";
                        public const string Email = "8";
                        public const string Password = "12";
                    }
                }

                /// <summary>
                /// Only the grid id is kept for this matrix. No column ids are declared, so its
                /// columns have no named constants in this class.
                /// </summary>
                public struct PaymentMethods
                {
                    public const string Uid = "217";
                }

                /// <summary>
                /// Like PaymentMethods, only the grid id is known here. FolderProperties reads its
                /// tab by the different id "10".
                /// </summary>
                public struct Properties
                {
                    public const string Uid = "136";
                }
            }

            /// <summary>
            /// Label (static text) ids, looked up through the inherited StaticTexts collection.
            /// Many of these, such as ConsolidatingBp, DunningLevel or Technician, have no edit
            /// text or combo box constant in this class. For those, only the caption can be reached
            /// through the properties.
            /// </summary>
            public struct StaticText
            {
                /// <summary>
                /// It is the caption of EditText.Code "5". This is the usual case, where the label
                /// id is one above its field.
                /// </summary>
                public const string Code = "6";
                public const string Name = "8";
                public const string Currency = "12";
                public const string Group = "17";
                /// <summary>
                /// The one caption shared by the edit texts FactoringIndicatorCode "39" and
                /// FactoringIndicatorName "49".
                /// </summary>
                public const string FactoringIndicator = "22";
                public const string AccountBalance = "27";
                public const string Deliveries = "30";
                public const string Orders = "32";
                public const string FederalTaxId = "42";
                public const string Tel1 = "44";
                public const string Tel2 = "46";
                public const string MobilePhone = "48";
                public const string Fax = "50";
                public const string SalesEmployee = "59";
                public const string EMail = "61";
                public const string UnifiedFederalTaxId = "62";
                public const string AccountsReceivable = "64";
                public const string TaxStatus = "71";
                public const string Priority = "72";
                public const string PaymentTerms = "78";
                public const string BankCountry = "80";
                public const string PriceList = "82";
                public const string TotalDiscountPercentage = "84";
                public const string CreditLimit = "86";
                public const string CommitmentLimit = "88";
                public const string BankAccount = "90";
                public const string WithholdingTaxPercentage = "93";
                public const string InterestOnArrearsPercentage = "98";
                public const string ShippingType = "101";
                public const string Remarks = "109";
                public const string IdNo2 = "114";
                public const string ContactPerson = "118";
                public const string BankBranch = "120";
                public const string BankCode = "122";
                /// <summary>
                /// No field constant in this class goes with this label. StaticTextConsolidatingBp
                /// exposes only the caption.
                /// </summary>
                public const string ConsolidatingBp = "126";
                public const string ForeignName = "129";
                public const string AverageDelay = "144";
                public const string Opportunities = "148";
                public const string CreditCardType = "150";
                public const string CreditCardNo = "151";
                public const string CreditCardExpirationDate = "152";
                public const string TaxGroup = "182";
                public const string Password = "184";
                public const string TaxExemptNo = "189";
                public const string DunningLevel = "194";
                public const string DunningDate = "197";
                public const string HouseBankBank = "208";
                public const string HouseBankAccount = "216";
                public const string HouseBankBranch = "220";
                /// <summary>
                /// Caption of ComboBox.Project "222". The member names differ (Project vs
                /// BpProject), so search by id when pairing them.
                /// </summary>
                public const string BpProject = "223";
                public const string Holidays = "284";
                public const string ControlAccounts = "292";
                public const string DunningTerm = "330";
                public const string BpChannelCode = "333";
                public const string Technician = "336";
                public const string Territory = "343";
                public const string TaxCode = "353";
                /// <summary>
                /// Caption of ComboBox.Type "40". The label has the fuller name, while the combo
                /// keeps the short one.
                /// </summary>
                public const string BusinessPartnerType = "358";
                public const string WebSite = "395";
                public const string Language = "431";
                /// <summary>
                /// A long id kept as a string. StaticTextAutomaticPosting is the only way this
                /// class reaches it.
                /// </summary>
                public const string AutomaticPosting = "1250002075";
            }
        }

        /// <summary>
        /// Every property from here to the end follows one pattern. A getter picks an id from Base
        /// and indexes one of the inherited control collections with it. None of them store the
        /// result in a field, so each read returns whatever the collection yields at that moment.
        /// </summary>
        public B1EditText EditTextAccountBalance
        {
            // NoInlining keeps this getter as its own frame in stack traces. It does not change
            // the value returned. The same attribute is on every getter in the class.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The lookup runs again on every read. Code that touches the same control several
                // times in a row can keep the returned wrapper in a local variable instead.
                return EditTexts[Base.EditText.AccountBalance];
            }
        }
        /// <summary>
        /// Reads item "5", the code field. Its caption is StaticTextCode.
        /// </summary>
        public B1EditText EditTextCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The id comes from Base.EditText.Code. If that constant changes, every getter
                // that reads it follows automatically, because the id is never written as a
                // literal here.
                return EditTexts[Base.EditText.Code];
            }
        }
        public B1EditText EditTextCommitmentLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.CommitmentLimit];
            }
        }
        /// <summary>
        /// Reads item "117". The caption is StaticTextContactPerson, "118".
        /// </summary>
        public B1EditText EditTextContactPerson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.ContactPerson];
            }
        }
        public B1EditText EditTextCreditLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.CreditLimit];
            }
        }
        public B1EditText EditTextDeliveries
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Deliveries];
            }
        }
        public B1EditText EditTextEmail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Email];
            }
        }
        /// <summary>
        /// The code and name edit texts for the factoring indicator share the single caption
        /// StaticTextFactoringIndicator.
        /// </summary>
        public B1EditText EditTextFactoringIndicatorCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.FactoringIndicatorCode];
            }
        }
        public B1EditText EditTextFactoringIndicatorName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.FactoringIndicatorName];
            }
        }
        public B1EditText EditTextFax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Fax];
            }
        }
        public B1EditText EditTextFederalTaxId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.FederalTaxId];
            }
        }
        public B1EditText EditTextForeignName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.ForeignName];
            }
        }
        public B1EditText EditTextIdNo2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.IdNo2];
            }
        }
        /// <summary>
        /// Reads edit text "97". Its caption is StaticTextInterestOnArrearsPercentage, "98", whose
        /// name is spelled differently from this property.
        /// </summary>
        public B1EditText EditTextInterestOnArraysProcent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.InterestOnArraysProcent];
            }
        }
        public B1EditText EditTextMobilePhone
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.MobilePhone];
            }
        }
        public B1EditText EditTextName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Name];
            }
        }

        /// <summary>
        /// Returns the same item as EditTextOpportunities because both constants are "149". Callers
        /// can move to the other property with no change in behaviour.
        /// </summary>
        [Obsolete("Use Opportunities instead (spelling error)")]
        public B1EditText EditTextOppotunities
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // This getter is itself marked Obsolete, so C# raises no warning for its use of
                // the obsolete constant. Only code outside that calls this property is warned.
                return EditTexts[Base.EditText.Oppotunities];
            }
        }
        /// <summary>
        /// Reads item "149" through the non-obsolete constant. Its caption is
        /// StaticTextOpportunities, "148".
        /// </summary>
        public B1EditText EditTextOpportunities
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Opportunities];
            }
        }
        public B1EditText EditTextOrders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Orders];
            }
        }
        public B1EditText EditTextPassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Password];
            }
        }
        public B1EditText EditTextRemarks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Remarks];
            }
        }
        public B1EditText EditTextTel1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Tel1];
            }
        }
        public B1EditText EditTextTel2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.Tel2];
            }
        }
        public B1EditText EditTextTotalDiscount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.TotalDiscount];
            }
        }
        public B1EditText EditTextUnifiedFederalTaxId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.UnifiedFederalTaxId];
            }
        }
        public B1EditText EditTextWebSite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EditTexts[Base.EditText.WebSite];
            }
        }
        /// <summary>
        /// Start of the label getters, all keyed into StaticTexts. They return the caption
        /// controls, not the values shown beside them.
        /// </summary>
        public B1StaticText StaticTextAccountBalance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.AccountBalance];
            }
        }
        /// <summary>
        /// No field constant in this class goes with this label. Only the caption, item "64", can
        /// be reached.
        /// </summary>
        public B1StaticText StaticTextAccountsReceivable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.AccountsReceivable];
            }
        }
        public B1StaticText StaticTextAutomaticPosting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.AutomaticPosting];
            }
        }
        public B1StaticText StaticTextAverageDelay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.AverageDelay];
            }
        }
        public B1StaticText StaticTextBankAccount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BankAccount];
            }
        }
        public B1StaticText StaticTextBankBranch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BankBranch];
            }
        }
        public B1StaticText StaticTextBankCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BankCode];
            }
        }
        public B1StaticText StaticTextBankCountry
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BankCountry];
            }
        }
        public B1StaticText StaticTextBpChannelCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BpChannelCode];
            }
        }
        public B1StaticText StaticTextBpProject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BpProject];
            }
        }
        public B1StaticText StaticTextBusinessPartnerType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.BusinessPartnerType];
            }
        }
        /// <summary>
        /// Caption "6", the label of EditTextCode ("5").
        /// </summary>
        public B1StaticText StaticTextCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Code];
            }
        }
        public B1StaticText StaticTextCommitmentLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.CommitmentLimit];
            }
        }
        public B1StaticText StaticTextConsolidatingBp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.ConsolidatingBp];
            }
        }
        /// <summary>
        /// Caption "118", placed one above EditTextContactPerson "117".
        /// </summary>
        public B1StaticText StaticTextContactPerson
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.ContactPerson];
            }
        }
        public B1StaticText StaticTextControlAccounts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.ControlAccounts];
            }
        }
        public B1StaticText StaticTextCreditCardExpirationDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.CreditCardExpirationDate];
            }
        }
        public B1StaticText StaticTextCreditCardNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.CreditCardNo];
            }
        }
        public B1StaticText StaticTextCreditCardType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.CreditCardType];
            }
        }
        public B1StaticText StaticTextCreditLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.CreditLimit];
            }
        }
        /// <summary>
        /// Caption "12" of ComboBoxCurrency "11". ComboBoxCurrencyDisplay "38" has no label
        /// constant of its own here.
        /// </summary>
        public B1StaticText StaticTextCurrency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Currency];
            }
        }
        public B1StaticText StaticTextDeliveries
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Deliveries];
            }
        }
        public B1StaticText StaticTextDunningDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.DunningDate];
            }
        }
        public B1StaticText StaticTextDunningLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.DunningLevel];
            }
        }
        public B1StaticText StaticTextDunningTerm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.DunningTerm];
            }
        }
        public B1StaticText StaticTextEMail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.EMail];
            }
        }
        public B1StaticText StaticTextFactoringIndicator
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.FactoringIndicator];
            }
        }
        public B1StaticText StaticTextFax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Fax];
            }
        }
        public B1StaticText StaticTextFederalTaxId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.FederalTaxId];
            }
        }
        public B1StaticText StaticTextForeignName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.ForeignName];
            }
        }
        /// <summary>
        /// Caption "17" of ComboBoxGroup "16".
        /// </summary>
        public B1StaticText StaticTextGroup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Group];
            }
        }
        public B1StaticText StaticTextHolidays
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Holidays];
            }
        }
        public B1StaticText StaticTextHouseBankAccount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.HouseBankAccount];
            }
        }
        public B1StaticText StaticTextHouseBankBank
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.HouseBankBank];
            }
        }
        public B1StaticText StaticTextHouseBankBranch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.HouseBankBranch];
            }
        }
        public B1StaticText StaticTextIdNo2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.IdNo2];
            }
        }
        public B1StaticText StaticTextInterestOnArrearsPercentage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.InterestOnArrearsPercentage];
            }
        }
        public B1StaticText StaticTextLanguage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Language];
            }
        }
        /// <summary>
        /// Caption "48", while the field EditTextMobilePhone is "51". The pair does not follow the
        /// one-above rule.
        /// </summary>
        public B1StaticText StaticTextMobilePhone
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.MobilePhone];
            }
        }
        public B1StaticText StaticTextName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Name];
            }
        }
        public B1StaticText StaticTextOpportunities
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Opportunities];
            }
        }
        public B1StaticText StaticTextOrders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Orders];
            }
        }
        public B1StaticText StaticTextPassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Password];
            }
        }
        public B1StaticText StaticTextPaymentTerms
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.PaymentTerms];
            }
        }
        public B1StaticText StaticTextPriceList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.PriceList];
            }
        }
        /// <summary>
        /// Caption "72" of ComboBoxPriority "179". Keep the two ids in step by hand, since neither
        /// can be worked out from the other.
        /// </summary>
        public B1StaticText StaticTextPriority
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Priority];
            }
        }
        public B1StaticText StaticTextRemarks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Remarks];
            }
        }
        public B1StaticText StaticTextSalesEmployee
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.SalesEmployee];
            }
        }
        public B1StaticText StaticTextShippingType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.ShippingType];
            }
        }
        public B1StaticText StaticTextTaxCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.TaxCode];
            }
        }
        public B1StaticText StaticTextTaxExemptNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.TaxExemptNo];
            }
        }
        public B1StaticText StaticTextTaxGroup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.TaxGroup];
            }
        }
        public B1StaticText StaticTextTaxStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.TaxStatus];
            }
        }
        public B1StaticText StaticTextTechnician
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Technician];
            }
        }
        public B1StaticText StaticTextTel1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Tel1];
            }
        }
        public B1StaticText StaticTextTel2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Tel2];
            }
        }
        public B1StaticText StaticTextTerritory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.Territory];
            }
        }
        public B1StaticText StaticTextTotalDiscountPercentage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.TotalDiscountPercentage];
            }
        }
        public B1StaticText StaticTextUnifiedFederalTaxId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.UnifiedFederalTaxId];
            }
        }
        public B1StaticText StaticTextWebSite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.WebSite];
            }
        }
        public B1StaticText StaticTextWithholdingTaxPercentage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StaticTexts[Base.StaticText.WithholdingTaxPercentage];
            }
        }
        /// <summary>
        /// Start of the combo box getters, all keyed into ComboBoxes through Base.ComboBox.
        /// </summary>
        public B1ComboBox ComboBoxBankAccount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.BankAccount];
            }
        }
        public B1ComboBox ComboBoxBankBank
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.BankBank];
            }
        }
        public B1ComboBox ComboBoxBankCountry
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.BankCountry];
            }
        }
        public B1ComboBox ComboBoxCreditCardType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.CreditCardType];
            }
        }
        /// <summary>
        /// Reads combo "11". CurrencyDisplay ("38") is a separate combo box with its own getter
        /// just below, so setting one does not go through the other in this class.
        /// </summary>
        public B1ComboBox ComboBoxCurrency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Currency];
            }
        }
        public B1ComboBox ComboBoxCurrencyDisplay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.CurrencyDisplay];
            }
        }
        public B1ComboBox ComboBoxDunningTerm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.DunningTerm];
            }
        }
        public B1ComboBox ComboBoxGroup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Group];
            }
        }
        public B1ComboBox ComboBoxHolidays
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Holidays];
            }
        }
        public B1ComboBox ComboBoxLanguage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Language];
            }
        }
        public B1ComboBox ComboBoxPaymentTerms
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.PaymentTerms];
            }
        }
        public B1ComboBox ComboBoxPriceList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.PriceList];
            }
        }
        public B1ComboBox ComboBoxPriority
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Priority];
            }
        }
        /// <summary>
        /// Reads combo "222". Its caption is StaticTextBpProject "223".
        /// </summary>
        public B1ComboBox ComboBoxProject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Project];
            }
        }
        public B1ComboBox ComboBoxSalesEmployee
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.SalesEmployee];
            }
        }
        public B1ComboBox ComboBoxShippingType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.ShippingType];
            }
        }
        public B1ComboBox ComboBoxTaxStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.TaxStatus];
            }
        }
        /// <summary>
        /// Reads combo "40". Its caption is StaticTextBusinessPartnerType "358".
        /// </summary>
        public B1ComboBox ComboBoxType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ComboBoxes[Base.ComboBox.Type];
            }
        }
        /// <summary>
        /// Button getters read from the inherited Buttons collection. The first two take their ids
        /// from Base.Button.
        /// </summary>
        public B1Button ButtonAddressSetAsDefault
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Buttons[Base.Button.AddressSetAsDefault];
            }
        }
        public B1Button ButtonContactPersonSetAsDefault
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Buttons[Base.Button.ContactPersonSetAsDefault];
            }
        }
        /// <summary>
        /// Unlike the other getters, this one indexes with the literal "1" instead of a Base
        /// constant. The same digits are also a matrix column id, but that has no effect here
        /// because the lookup goes through Buttons.
        /// </summary>
        public B1Button ButtonAddOkFind
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Buttons["1"];
            }
        }
        /// <summary>
        /// Also indexed by a literal, "2", not by a Base constant.
        /// </summary>
        public B1Button ButtonCancel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Buttons["2"];
            }
        }
        /// <summary>
        /// Matrix getters pass each nested Uid to Matrixes. The column constants are not used by
        /// these getters.
        /// </summary>
        public B1Matrix MatrixContactPersons
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reads grid "107". FolderContactPersons uses the different id "13".
                return Matrixes[Base.Matrix.ContactPersons.Uid];
            }
        }
        public B1Matrix MatrixAddresses
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Matrixes[Base.Matrix.Addresses.Uid];
            }
        }
        public B1Matrix MatrixPaymentMethods
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Matrixes[Base.Matrix.PaymentMethods.Uid];
            }
        }
        public B1Matrix MatrixProperties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Matrixes[Base.Matrix.Properties.Uid];
            }
        }
        /// <summary>
        /// Folder getters read from the inherited Folders collection, one per Base.Folder constant.
        /// These are the last properties in the class.
        /// </summary>
        public B1Folder FolderAccounting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.Accounting];
            }
        }
        public B1Folder FolderAddresses
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.Addresses];
            }
        }
        /// <summary>
        /// Reads folder "1320002081" through the same string-keyed lookup as the short ids.
        /// </summary>
        public B1Folder FolderAttachments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.Attachments];
            }
        }
        public B1Folder FolderContactPersons
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.ContactPersons];
            }
        }
        /// <summary>
        /// Reads folder "3". The id is unrelated to any control placed on that tab.
        /// </summary>
        public B1Folder FolderGeneral
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.General];
            }
        }
        public B1Folder FolderPaymentRun
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.PaymentRun];
            }
        }
        public B1Folder FolderPaymentTerms
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.PaymentTerms];
            }
        }
        public B1Folder FolderProperties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.Properties];
            }
        }
        /// <summary>
        /// Reads folder "9". EditTextRemarks "108" and StaticTextRemarks "109" are separate items,
        /// reached through their own properties.
        /// </summary>
        public B1Folder FolderRemarks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Folders[Base.Folder.Remarks];
            }
        }
        #endregion
    }
}
