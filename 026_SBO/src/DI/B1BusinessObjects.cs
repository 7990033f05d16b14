#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.DataAccess;

#endregion

namespace SBO.DI
{
    /// <summary>
    ///   Represents all SAP Business Objects, exposing template objects and methods used to retrieve data
    /// </summary>
    public abstract class B1BusinessObjects
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "B1BusinessObjects" /> class.
        /// </summary>
        protected B1BusinessObjects()
        {
        }

        #endregion

        /// <summary>
        ///   The account segmentation categories.
        /// </summary>
        public struct AccountSegmentationCategories
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.AccountSegmentationCategories TemplateObject
            {
                // Each read of this property asks the company connection for a new business
                // object, so two reads never share loaded data.
                get
                {
                    return (SAPbobsCOM.AccountSegmentationCategories)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAccountSegmentationCategories);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="segmentId">
            /// The segment id.
            /// </param>
            /// <param name="bstrCode">
            /// The b str code.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int segmentId, string bstrCode)
            {
                // The loaded object is discarded, so this only reports whether the pair of keys
                // matches a record.
                return TemplateObject.GetByKey(segmentId, bstrCode);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="segmentId">
            /// The segment id.
            /// </param>
            /// <param name="bstrCode">
            /// The b str code.
            /// </param>
            public static SAPbobsCOM.AccountSegmentationCategories GetByKey(int segmentId, string bstrCode)
            {
                // The object that performs the lookup is the one returned, so the caller gets it
                // already positioned on the record.
                SAPbobsCOM.AccountSegmentationCategories tmp = TemplateObject;
                if (tmp.GetByKey(segmentId, bstrCode))
                {
                    return tmp;
                }

                // On a miss the business object is dropped without being returned, and a
                // collection is forced so its wrapper can be released straight away instead of
                // waiting for the next collection.
                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The account segmentations.
        /// </summary>
        public struct AccountSegmentations
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.AccountSegmentations TemplateObject
            {
                get
                {
                    // Like every template property in this class, this hands back a new object on
                    // each call.
                    return (SAPbobsCOM.AccountSegmentations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAccountSegmentations);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                // The result of the lookup is the only thing kept; the loaded object is left for
                // collection.
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.AccountSegmentations GetByKey(int key)
            {
                // The caller owns the returned object, which holds the loaded record.
                SAPbobsCOM.AccountSegmentations tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                // A forced collection follows each failed lookup in this class, so the unused
                // object is released promptly.
                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Activity location, used within the activity type file, handling employee locations
        /// </summary>
        public struct ActivityLocations
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.ActivityLocations
            /// </summary>
            public static SAPbobsCOM.ActivityLocations TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ActivityLocations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityLocations);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the ActivityLocations with the specified key exists
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>True if the ActivityLocations with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                // Exist creates a throwaway object; use GetByKey instead when the record's fields
                // are needed, which saves a second lookup.
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Return the ActivityLocations with the specified ORAC.LocID in an SAPbobsCOM.ActivityLocations type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>A SAPbobsCOM.ActivityLocations instance corresponding to the ActivityLocations with the specified key. If no location is found returns null.</returns>
            public static SAPbobsCOM.ActivityLocations GetByKey(int key)
            {
                // A null return means not found; the object is returned only when GetByKey
                // succeeds.
                SAPbobsCOM.ActivityLocations tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of activity status, with values indicating the current status of the activity
        /// </summary>
        public struct ActivityStatus
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type ActivityStatus
            /// </summary>
            public static SAPbobsCOM.ActivityStatus TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ActivityStatus)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityStatus);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the status code with the specified key exists
            /// </summary>
            /// <param name = "key">The status code</param>
            /// <returns>
            /// True if the status code with the specified key exists, false otherwise
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Return the status code with the specified key in an ActivityStatus type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>
            /// A ActivityStatus instance corresponding to the status code with the specified key. If no status code is found returns null.
            /// </returns>
            public static SAPbobsCOM.ActivityStatus GetByKey(int key)
            {
                SAPbobsCOM.ActivityStatus tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of activity types with values indicating the subject of activities and campaigns
        /// </summary>
        public struct ActivityTypes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type ActivityTypes
            /// </summary>
            public static SAPbobsCOM.ActivityTypes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ActivityTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityTypes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the Activity Type with the specified key exists
            /// </summary>
            /// <param name = "key">The activity code</param>
            /// <returns>True if the activity type with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Return the ActivityType with the specified activity code in an ActivityTypes type
            /// </summary>
            /// <param name = "key">The activity code</param>
            /// <returns>
            /// A ActivityTypes instance corresponding to the Activity type with the specified key. If no activity type is found returns null.
            /// </returns>
            public static SAPbobsCOM.ActivityTypes GetByKey(int key)
            {
                SAPbobsCOM.ActivityTypes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of additional expenses, with fields indicating additional expenses for logistics
        /// </summary>
        public struct AdditionalExpenses
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.AdditionalExpenses
            /// </summary>
            public static SAPbobsCOM.AdditionalExpenses TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.AdditionalExpenses)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAdditionalExpenses);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the expense code with the specified key exists
            /// </summary>
            /// <param name = "key">
            ///   The expense code.
            /// </param>
            /// <returns>
            ///   True if the expense code with the specified key exists, false otherwise
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the Additional expense code with the specified logistic expense code in an AdditionalExpenses type
            /// </summary>
            /// <param name = "key">The logistic expense code</param>
            /// <returns>
            ///   A AdditionalExpense instance corresponding to the Additional expense with the specified key. If no expense is found returns null.
            /// </returns>
            public static SAPbobsCOM.AdditionalExpenses GetByKey(int key)
            {
                SAPbobsCOM.AdditionalExpenses tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of customer's and vendor's catalog alternate numbers
        /// </summary>
        public struct AlternateCatNum
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.AlternateCatNum
            /// </summary>
            public static SAPbobsCOM.AlternateCatNum TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.AlternateCatNum)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAlternateCatNum);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="itemCode">
            /// The item code.
            /// </param>
            /// <param name="cardCode">
            /// The card code.
            /// </param>
            /// <param name="substitute">
            /// The substitute.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string itemCode, string cardCode, string substitute)
            {
                return TemplateObject.GetByKey(itemCode, cardCode, substitute);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="itemCode">
            /// The item code.
            /// </param>
            /// <param name="cardCode">
            /// The card code.
            /// </param>
            /// <param name="substitute">
            /// The substitute.
            /// </param>
            public static SAPbobsCOM.AlternateCatNum GetByKey(string itemCode, string cardCode, string substitute)
            {
                SAPbobsCOM.AlternateCatNum tmp = TemplateObject;
                if (tmp.GetByKey(itemCode, cardCode, substitute))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File with details about an attachment
        /// </summary>
        public struct Attachments2
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.Attachments2
            /// </summary>
            public static SAPbobsCOM.Attachments2 TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Attachments2)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAttachments2);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Attachments2 GetByKey(int key)
            {
                SAPbobsCOM.Attachments2 tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The bank pages.
        /// </summary>
        public struct BankPages
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.BankPages TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BankPages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBankPages);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="accountCode">
            /// The account code.
            /// </param>
            /// <param name="sequence">
            /// The sequence.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string accountCode, int sequence)
            {
                return TemplateObject.GetByKey(accountCode, sequence);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="accountCode">
            /// The account code.
            /// </param>
            /// <param name="sequence">
            /// The sequence.
            /// </param>
            public static SAPbobsCOM.BankPages GetByKey(string accountCode, int sequence)
            {
                SAPbobsCOM.BankPages tmp = TemplateObject;
                if (tmp.GetByKey(accountCode, sequence))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The banks.
        /// </summary>
        public struct Banks
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.Banks TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Banks)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBanks);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Banks GetByKey(int key)
            {
                SAPbobsCOM.Banks tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   This structure contains General fields and two matrices Lines (matrix with strings documents and cash flow) and Links (matrix with documents and payment connections)
        /// </summary>
        public struct BillOfExchangeTransaction
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.BillOfExchangeTransaction
            /// </summary>
            public static SAPbobsCOM.BillOfExchangeTransaction TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BillOfExchangeTransaction)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBillOfExchangeTransaction);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the BillOfExchangeTransaction with the specified to bill of exchange transaction code exists
            /// </summary>
            /// <param name = "key">The bill of exchange transaction code</param>
            /// <returns>True if the bill of exchange transaction number with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the BillOfExchangeTransaction with the bill of exchange transaction code in an SAPbobsCOM.BillOfExchangeTransaction type
            /// </summary>
            /// <param name = "key">The bill of exchange transaction code</param>
            /// <returns>A SAPbobsCOM.BillOfExchangeTransaction instance corresponding to the bill of exchange transaction with the specified key. If no bill of exchange transaction is found returns null.</returns>
            public static SAPbobsCOM.BillOfExchangeTransaction GetByKey(int key)
            {
                SAPbobsCOM.BillOfExchangeTransaction tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The bp priorities.
        /// </summary>
        public struct BpPriorities
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.BPPriorities TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BPPriorities)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBPPriorities);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.BPPriorities GetByKey(int key)
            {
                SAPbobsCOM.BPPriorities tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The budget.
        /// </summary>
        public struct Budget
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.Budget TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Budget)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudget);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Budget GetByKey(int key)
            {
                SAPbobsCOM.Budget tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The budget distribution.
        /// </summary>
        public struct BudgetDistribution
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.BudgetDistribution TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BudgetDistribution)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudgetDistribution);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.BudgetDistribution GetByKey(int key)
            {
                SAPbobsCOM.BudgetDistribution tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The budget scenarios.
        /// </summary>
        public struct BudgetScenarios
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.BudgetScenarios TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BudgetScenarios)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudgetScenarios);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.BudgetScenarios GetByKey(int key)
            {
                SAPbobsCOM.BudgetScenarios tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of business partners with fields containing key data required for managing an partner's record
        /// </summary>
        public struct BusinessPartners
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.BusinessPartners
            /// </summary>
            public static SAPbobsCOM.BusinessPartners TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BusinessPartners)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Return the Business Partner with the specified card code in an SAPbobsCOM.BusinessPartners type. Does not filter by Business Partner's type. 
            /// </summary>
            /// <param name = "cardCode">The card code.</param>
            /// <returns>A SAPbobsCOM.BusinessPartners instance corresponding to the Business Partner with the specified card code. If no Business Partner is found returns null.</returns>
            public static SAPbobsCOM.BusinessPartners GetByKey(string cardCode)
            {
                SAPbobsCOM.BusinessPartners tmp = TemplateObject;
                // The card code is matched whatever the partner type is; the overload below adds
                // the type check.
                if (tmp.GetByKey(cardCode))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            ///   Return the Business Partner with the specified card code and type in an SAPbobsCOM.BusinessPartners type
            /// </summary>
            /// <param name = "cardCode">The card code.</param>
            /// <param name = "type">The card type.</param>
            /// <returns>A SAPbobsCOM.BusinessPartners corresponding to the business partner </returns>
            public static SAPbobsCOM.BusinessPartners GetByKey(string cardCode, SAPbobsCOM.BoCardTypes type)
            {
                // This reuses the untyped lookup, so a partner that exists under another type is
                // loaded first and then rejected.
                SAPbobsCOM.BusinessPartners bp = GetByKey(cardCode);
                if (bp != null)
                {
                    // Customer, lead and supplier records share one table and are told apart only
                    // by CardType.
                    if (bp.CardType == type)
                    {
                        return bp;
                    }

                    // The partner was loaded but has the wrong type, so the object is dropped and
                    // a collection is forced, as on a miss.
                    GC.Collect();
                    return null;
                }

                // Here the card code itself was not found.
                GC.Collect();
                return null;
            }

            /// <summary>
            ///   Verifies if the Business Partner with the specified key exists
            /// </summary>
            /// <param name = "cardCode">The card code.</param>
            /// <param name = "type">The card type.</param>
            /// <returns>True if the Business Partner with the specified card code and business partner type (customer, lead or vendor) exists, false otherwise</returns>
            public static bool Exist(string cardCode, SAPbobsCOM.BoCardTypes type)
            {
                // Any card type outside the three cases below keeps this default and is checked as
                // a customer.
                string btpString = "C";
                // Each enum value maps to the single letter stored in the CardType column.
                switch (type)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        btpString = "C";
                        break;
                    case SAPbobsCOM.BoCardTypes.cLid:
                        btpString = "L";
                        break;
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        btpString = "S";
                        break;
                }

                // Both values are bound as parameters, so quotes in the card code need no escaping
                // here.
                var cmd = new B1RecordsetCommand(string.Format("SELECT Count(*) FROM {0} WHERE CardCode=@CardCode AND CardType=@CardType", CompanyTables.OCRD));
                cmd.AddParameter("@CardCode", cardCode);
                cmd.AddParameter("@CardType", btpString);
                // Only a count of exactly one counts as existing; a missing code gives zero.
                return cmd.ExecuteAndGetIntegerValue() == 1;
            }

            /// <summary>
            /// Returns if a Business Partner with the given card code exists
            /// </summary>
            /// <param name="cardCode">The card code.</param>
            /// <returns>True if a Business Partner with the given card code exits, false otherwise</returns>
            public static bool Exist(string cardCode)
            {
                // This overload checks the code alone, so a lead or supplier counts as existing
                // just like a customer.
                var command = new DataLayerCommand(string.Format("SELECT Count(*) FROM {0} WHERE CardCode = @CardCode", CompanyTables.OCRD));
                command.AddParameter("@CardCode", cardCode);
                // The data layer picks its own connection path; the query returns a single integer
                // count.
                int existsResult = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);

                // As in the typed overload, exactly one matching row is required.
                return existsResult == 1;
            }

            /// <summary>
            /// Returns a recordset containing all Business Partners in the database
            /// </summary>
            /// <returns>A recordset object filled with all Business Partners</returns>
            public static B1Recordset GetAllAsRecordset()
            {
                // Every column of every partner is selected, so the recordset can be large.
                return new B1Recordset(string.Format("SELECT * FROM {0}", CompanyTables.OCRD));
            }

            /// <summary>
            /// Returns a recordset containing all Business Partners of a specific type in the database
            /// </summary>
            /// <param name="type">The card type.</param>
            /// <returns>A recordset object filled with all Business Partners filtered by a Business Partner type</returns>
            public static B1Recordset GetAllAsRecordset(SAPbobsCOM.BoCardTypes type)
            {
                // Only the three known card types are accepted; any other value throws rather than
                // running an unfiltered query.
                switch (type)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        return new B1Recordset(string.Format("SELECT * FROM {0} WHERE CardType='C'", CompanyTables.OCRD));
                    case SAPbobsCOM.BoCardTypes.cLid:
                        return new B1Recordset(string.Format("SELECT * FROM {0} WHERE CardType='L'", CompanyTables.OCRD));
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        return new B1Recordset(string.Format("SELECT * FROM {0} WHERE CardType='S'", CompanyTables.OCRD));
                    default:
                        // The message carries the enum value so the caller can see which type was
                        // rejected.
                        throw new Exception("Unknown Business Partner type: " + type);
                }
            }

            /// <summary>
            /// Returns a recordset containing all Business Partners of given types in the database
            /// </summary>
            /// <param name="customers">If true then the result will contain customers</param>
            /// <param name="leads">If true then the result will contain leads</param>
            /// <param name="suppliers">If true then the result will contain suppliers</param>
            /// <returns>A recordset object filled with all Business Partners filtered by a given list of Business Partner types</returns>
            public static B1Recordset GetAllAsRecordset(bool customers, bool leads, bool suppliers)
            {
                // With no flag set the WHERE clause built below would be empty and the query
                // invalid, so that case is rejected first.
                if (!customers && !suppliers && !leads)
                {
                    throw new Exception("At least one of the 3 params should be true");
                }

                // The query ends in "WHERE " and the selected type conditions are joined after it
                // with OR.
                string queryToExecute = string.Format("SELECT * FROM {0} WHERE ", CompanyTables.OCRD);
                // This flag records whether a condition has already been written, so that " OR "
                // is placed only between conditions. For customers and suppliers the result is
                // "WHERE CardType='C' OR CardType='S'".
                bool firstValue = false;
                if (customers)
                {
                    queryToExecute += "CardType='C'";
                    firstValue = true;
                }

                // Leads come second, so an OR is needed only when customers were already added.
                if (leads)
                {
                    if (firstValue)
                    {
                        queryToExecute += " OR ";
                    }

                    queryToExecute += "CardType='L'";
                    firstValue = true;
                }

                // Suppliers come last and need an OR if either earlier flag was set.
                if (suppliers)
                {
                    if (firstValue)
                    {
                        queryToExecute += " OR ";
                    }

                    queryToExecute += "CardType='S'";
                    // The flag is set here too so the pattern stays the same if another type is
                    // added later.
                    firstValue = true;
                }

                return new B1Recordset(queryToExecute);
            }

            /// <summary>
            /// Return a Business Partner's template object, with the Browser's Recordset property set with the result of a recordset containing all Business Partners filtered by a given list of Business Partner types
            /// </summary>
            /// <param name="customers">If true then the result will contain customers</param>
            /// <param name="leads">If true then the result will contain leads</param>
            /// <param name="suppliers">If true then the result will contain suppliers</param>
            /// <returns>A SAPbobsCOM.BusinessPartners object with the Browser's recordset property filled with the resulting recordset after the query with the given card types is executed</returns>
            public static SAPbobsCOM.BusinessPartners GetAll(bool customers, bool leads, bool suppliers)
            {
                // The returned object is not positioned on any record; the caller moves through it
                // with its Browser.
                SAPbobsCOM.BusinessPartners tmp = TemplateObject;
                // Only the inner COM recordset is handed to the Browser; the wrapper is not kept.
                tmp.Browser.Recordset = GetAllAsRecordset(customers, leads, suppliers).InnerRecordset;
                return tmp;
            }

            /// <summary>
            /// Return a Business Partner's template object, with the Browser's Recordset property set with the result of a recordset containing all Business Partners
            /// </summary>
            /// <returns>A SAPbobsCOM.BusinessPartners object with the Browser's recordset property filled with the resulting recordset after the query with all BPs is executed</returns>
            public static SAPbobsCOM.BusinessPartners GetAll()
            {
                // The Browser covers every partner, whatever its type.
                SAPbobsCOM.BusinessPartners tmp = TemplateObject;
                tmp.Browser.Recordset = GetAllAsRecordset().InnerRecordset;
                return tmp;
            }

            /// <summary>
            /// Return a Business Partner's template object, with the Browser's Recordset property set with the result of a recordset containing all Business Partners of a specific type
            /// </summary>
            /// <param name="type">The card type.</param>
            /// <returns>A SAPbobsCOM.BusinessPartners object with the Browser's recordset property filled with the resulting recordset after the query with the given card type is executed</returns>
            public static SAPbobsCOM.BusinessPartners GetAll(SAPbobsCOM.BoCardTypes type)
            {
                // An unknown card type throws inside GetAllAsRecordset before the Browser is
                // touched.
                SAPbobsCOM.BusinessPartners tmp = TemplateObject;
                tmp.Browser.Recordset = GetAllAsRecordset(type).InnerRecordset;
                return tmp;
            }

            /// <summary>
            /// Returns a recordset containing all Business Partners whose Card Codes ('From') fall between the two specified Card Codes ('To').
            /// </summary>
            /// <param name="fromCardCode">The card code.</param>
            /// <param name="toCardCode">The To card code.</param>
            /// <param name="type">The card type.</param>
            /// <returns>B1Recordset.</returns>
            public static B1Recordset GetFromToAsRecordset(string fromCardCode, string toCardCode, SAPbobsCOM.BoCardTypes type)
            {
                // Minus one means no group filter in the full overload.
                return GetFromToAsRecordset(fromCardCode, toCardCode, type, -1);
            }

            /// <summary>
            /// Returns a recordset containing all Business Partners whose Card Codes ('From') fall between the two specified Card Codes ('To').
            /// </summary>
            /// <param name="fromCardCode">The card code.</param>
            /// <param name="toCardCode">The To card code.</param>
            /// <param name="type">The card type.</param>
            /// <param name="bpGroupCode">The bp group code.</param>
            /// <returns>B1Recordset.</returns>
            public static B1Recordset GetFromToAsRecordset(string fromCardCode, string toCardCode, SAPbobsCOM.BoCardTypes type, int bpGroupCode)
            {
                // Minus one is the marker for no group filter, so a group code of -1 can never be
                // filtered on.
                bool filterByGroupCode = bpGroupCode != -1;
                string queryToExecute;
                bool showAll = false;
                // Both bounds empty means no code range, and the query is left without a WHERE
                // clause for now.
                if (fromCardCode.Length == 0 && toCardCode.Length == 0)
                {
                    queryToExecute = "SELECT cardCode, CardName, CardType FROM OCRD";
                    // This flag tells the code below whether it must open the WHERE clause or add
                    // to an existing one.
                    showAll = true;
                }
                else if (fromCardCode.Equals(toCardCode))
                {
                    // Equal bounds become an exact match. Single quotes are doubled so a code such
                    // as O'NEIL stays inside the N'...' literal.
                    queryToExecute = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode = N'" + fromCardCode.Replace("'", "''") + "'";
                }
                else if (fromCardCode.Length == 0 && toCardCode.Length > 0)
                {
                    // An empty lower bound with an upper bound gives everything up to and
                    // including the upper code.
                    queryToExecute = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode <= N'" + toCardCode.Replace("'", "''") + "'";
                }
                else if (fromCardCode.Length > 0 && toCardCode.Length == 0)
                {
                    // An empty upper bound gives everything from the lower code onward.
                    queryToExecute = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" + fromCardCode.Replace("'", "''") + "'";
                }
                else
                {
                    // Both bounds are inclusive, so "A" to "M" returns codes from "A" up to "M"
                    // itself. Codes compare as strings, so "M1" sorts after "M" and is left out.
                    queryToExecute = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" + fromCardCode.Replace("'", "''") + "' AND cardCode <= N'" + toCardCode.Replace("'", "''") + "'";
                }

                // The type filter is always added, so this picks the keyword that joins it to what
                // was built above.
                if (showAll)
                {
                    queryToExecute += " WHERE ";
                }
                else
                {
                    queryToExecute += " AND ";
                }

                // The type condition uses the same letters as the other partner queries.
                switch (type)
                {
                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        queryToExecute += "CardType = 'C'";
                        break;
                    case SAPbobsCOM.BoCardTypes.cLid:
                        queryToExecute += "CardType = 'L'";
                        break;
                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        queryToExecute += "CardType = 'S'";
                        break;
                }

                // The group code is written as a quoted literal, which the database compares with
                // the GroupCode column.
                if (filterByGroupCode)
                {
                    queryToExecute += " AND GroupCode ='" + bpGroupCode + "'";
                }

                return new B1Recordset(queryToExecute);
            }

            #endregion

            #region Methods

            /// <summary>
            /// Gets all business partner codes.
            /// </summary>
            /// <returns>Returns a new list of strings containing all business partner codes in the database.</returns>
            public static List<string> AllBusinessPartnerCodes
            {
                // Each read of this property runs the query again and returns a new list.
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD"); }
            }

            /// <summary>
            /// Gets all customer codes.
            /// </summary>
            /// <returns>Returns a new list of strings containing all customer codes in the database.</returns>
            public static List<string> AllCustomerCodes
            {
                // This list holds only customers, selected by the 'C' card type.
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD WHERE CardType='C'"); }
            }

            /// <summary>
            /// Gets all lead codes.
            /// </summary>
            /// <returns>Returns a new list of strings containing all lead codes in the database.</returns>
            public static List<string> AllLeadCodes
            {
                // This list holds only leads, selected by the 'L' card type.
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD WHERE CardType='L'"); }
            }

            /// <summary>
            /// Gets all supplier codes.
            /// </summary>
            /// <returns>Returns a new list of strings containing all supplier codes in the database.</returns>
            public static List<string> AllSupplierCodes
            {
                // This list holds only suppliers, selected by the 'S' card type.
                get { return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT cardCode FROM OCRD WHERE CardType='S'"); }
            }

            #endregion
        }

        /// <summary>
        ///   File of business partner groups, with alphabetic fields that are shared by business partners
        /// </summary>
        public struct BusinessPartnerGroups
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.BusinessPartnerGroups
            /// </summary>
            public static SAPbobsCOM.BusinessPartnerGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BusinessPartnerGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartnerGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the Business Partner Group with the specified key exists
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>True if the Business Partner Group with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the Business Partner Group with the specified key in an SAPbobsCOM.BusinessPartnerGroups type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>A SAPbobsCOM.BusinessPartnerGroups instance corresponding to the Business Partner Group with the specified key. If no Business Partner Group is found returns null.</returns>
            public static SAPbobsCOM.BusinessPartnerGroups GetByKey(int key)
            {
                SAPbobsCOM.BusinessPartnerGroups tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of business places with fields providing details of locations
        /// </summary>
        public struct BusinessPlaces
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.BusinessPlaces
            /// </summary>
            public static SAPbobsCOM.BusinessPlaces TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.BusinessPlaces)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPlaces);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the BusinessPlace with the specified key exists
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>True if the BusinessPlace with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Return the BusinessPlace with the specified key in an SAPbobsCOM.BusinessPlaces type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>A SAPbobsCOM.BusinessPlaces instance corresponding to the BusinessPlace with the specified key. If no BusinessPlace is found returns null.</returns>
            public static SAPbobsCOM.BusinessPlaces GetByKey(int key)
            {
                SAPbobsCOM.BusinessPlaces tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Chart of Accounts parameters, such as account codes, account revenue settings and type of account
        /// </summary>
        public struct ChartOfAccounts
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.ChartOfAccounts
            /// </summary>
            public static SAPbobsCOM.ChartOfAccounts TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ChartOfAccounts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChartOfAccounts);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the account number with the specified key exists
            /// </summary>
            /// <param name = "accountCode">The account code.</param>
            /// <returns>True if the account number with the specified key exists, false otherwise</returns>
            public static bool Exist(string accountCode)
            {
                // The account code is put into the SQL literal with its single quotes doubled.
                // Exactly one matching account must exist.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(string.Format("SELECT Count(*) FROM {0} WHERE AcctCode = N'{1}'", CompanyTables.OACT, accountCode.Replace("'", "''"))) == 1;
            }

            /// <summary>
            /// Return the ChartOfAccounts with the specified account number in an SAPbobsCOM.ChartOfAccounts type
            /// </summary>
            /// <param name = "accountCode">The account code.</param>
            /// <returns>A SAPbobsCOM.ChartOfAccounts instance corresponding to the Account with the specified key. If no Account is found returns null.</returns>
            public static SAPbobsCOM.ChartOfAccounts GetByKey(string accountCode)
            {
                SAPbobsCOM.ChartOfAccounts tmp = TemplateObject;
                if (tmp.GetByKey(accountCode))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of checks, with fields containing general information about checks
        /// </summary>
        public struct ChecksforPayment
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type ChecksforPayment
            /// </summary>
            public static SAPbobsCOM.ChecksforPayment TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ChecksforPayment)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChecksforPayment);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the CheckForPayment with the specified to check for payment code exists
            /// </summary>
            /// <param name = "key">The check for payment code</param>
            /// <returns>True if the check with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the CheckForPayment with the specified check for payment code in an ChecksforPayment type
            /// </summary>
            /// <param name = "key">The check for payment code</param>
            /// <returns>A ChecksforPayment instance corresponding to the ChecksforPayment with the specified key. If no check is found returns null.</returns>
            public static SAPbobsCOM.ChecksforPayment GetByKey(int key)
            {
                SAPbobsCOM.ChecksforPayment tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Choose from list object, provides choose from list functionality for business partners, addresses, contact persons and items
        /// </summary>
        public struct ChooseFromList
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type ChooseFromList
            /// </summary>
            public static SAPbobsCOM.ChooseFromList TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ChooseFromList)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChooseFromList);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the ChooseFromList with the specified ID exists
            /// </summary>
            /// <param name = "key">The ID</param>
            /// <returns>True if the ChooseFromList with the specified key exists, false otherwise</returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the ChooseFromList with the ID in an SAPbobsCOM.ChooseFromList type
            /// </summary>
            /// <param name = "key">The key, the ID</param>
            /// <returns>A SAPbobsCOM.ChooseFromList instance corresponding to the ChooseFromList with the specified key. If no ChooseFromList is found returns null.</returns>
            public static SAPbobsCOM.ChooseFromList GetByKey(string key)
            {
                SAPbobsCOM.ChooseFromList tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The closing date procedure.
        /// </summary>
        public struct ClosingDateProcedure
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.ClosingDateProcedure TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ClosingDateProcedure)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oClosingDateProcedure);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.ClosingDateProcedure GetByKey(int key)
            {
                SAPbobsCOM.ClosingDateProcedure tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The commission groups.
        /// </summary>
        public struct CommissionGroups
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.CommissionGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.CommissionGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCommissionGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.CommissionGroups GetByKey(int key)
            {
                SAPbobsCOM.CommissionGroups tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of contact persons with fields which provide full details about partners' contact persons
        /// </summary>
        public struct Contacts
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.Contacts
            /// </summary>
            public static SAPbobsCOM.Contacts TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Contacts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContacts);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Contacts GetByKey(int key)
            {
                SAPbobsCOM.Contacts tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The activity.
        /// </summary>
        public struct Activity
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.Contacts TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Contacts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContacts);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Contacts GetByKey(int key)
            {
                SAPbobsCOM.Contacts tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The contract templates.
        /// </summary>
        public struct ContractTemplates
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.ContractTemplates TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ContractTemplates)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContractTemplates);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="templateName">
            /// The template name.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string templateName)
            {
                return TemplateObject.GetByKey(templateName);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="templateName">
            /// The template name.
            /// </param>
            public static SAPbobsCOM.ContractTemplates GetByKey(string templateName)
            {
                SAPbobsCOM.ContractTemplates tmp = TemplateObject;
                if (tmp.GetByKey(templateName))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of credit card payments with fields indicating whether a credit card payment has been verified
        /// </summary>
        public struct CreditCardPayments
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type CreditCardPayments
            /// </summary>
            public static SAPbobsCOM.CreditCardPayments TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.CreditCardPayments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditCardPayments);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.CreditCardPayments GetByKey(string key)
            {
                SAPbobsCOM.CreditCardPayments tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The credit cards.
        /// </summary>
        public struct CreditCards
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.CreditCards TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.CreditCards)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditCards);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.CreditCards GetByKey(int key)
            {
                SAPbobsCOM.CreditCards tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of credit card payment methods with fields indicating the payment methods used for pay off and payment methods used for vendor payments
        /// </summary>
        public struct CreditPaymentMethods
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type CreditPaymentMethods
            /// </summary>
            public static SAPbobsCOM.CreditPaymentMethods TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.CreditPaymentMethods)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditPaymentMethods);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.CreditPaymentMethods GetByKey(int key)
            {
                SAPbobsCOM.CreditPaymentMethods tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The currencies.
        /// </summary>
        public struct Currencies
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.Currencies TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Currencies)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCurrencyCodes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="currency">
            /// The currency.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string currency)
            {
                return TemplateObject.GetByKey(currency);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="currency">
            /// The currency.
            /// </param>
            public static SAPbobsCOM.Currencies GetByKey(string currency)
            {
                SAPbobsCOM.Currencies tmp = TemplateObject;
                if (tmp.GetByKey(currency))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The customer equipment cards.
        /// </summary>
        public struct CustomerEquipmentCards
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.CustomerEquipmentCards TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.CustomerEquipmentCards)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCustomerEquipmentCards);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                // Existence is checked with a count on the equipment card table, not by loading
                // the business object.
                var command = new DataLayerCommand(string.Format("SELECT Count(*) FROM {0} WHERE insID = @insId", CompanyTables.OINS));
                command.AddParameter("@insId", key);
                int existsResult = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);

                // Exactly one row is treated as existing.
                return existsResult == 1;
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.CustomerEquipmentCards GetByKey(int key)
            {
                SAPbobsCOM.CustomerEquipmentCards tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The customs groups.
        /// </summary>
        public struct CustomsGroups
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.CustomsGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.CustomsGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCustomsGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.CustomsGroups GetByKey(int key)
            {
                SAPbobsCOM.CustomsGroups tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of deduction tax groups with fields indicating codes of taxes
        /// </summary>
        public struct DeductionTaxGroups
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.DeductionTaxGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.DeductionTaxGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeductionTaxGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.DeductionTaxGroups GetByKey(int key)
            {
                SAPbobsCOM.DeductionTaxGroups tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of deduction tax hierarchies, with fields indicating the description of taxes and the codes of other taxes which can be deducted further
        /// </summary>
        public struct DeductionTaxHierarchies
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type DeductionTaxHierarchies
            /// </summary>
            public static SAPbobsCOM.DeductionTaxHierarchies TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.DeductionTaxHierarchies)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeductionTaxHierarchies);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the DeductionTaxHierarchy with the specified key exists
            /// </summary>
            /// <param name = "key">The absolute entry</param>
            /// <returns>True if the hierarchy code with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the DeductionTaxHierarchie with the specified absolute entry in an DeductionTaxHierarchies type
            /// </summary>
            /// <param name = "key">The absolute entry</param>
            /// <returns>A DeductionTaxHierarchies instance corresponding to the hierarchy with the specified key. If no hierarchy is found returns null.</returns>
            public static SAPbobsCOM.DeductionTaxHierarchies GetByKey(int key)
            {
                SAPbobsCOM.DeductionTaxHierarchies tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The dunning letters.
        /// </summary>
        public struct DunningLetters
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.DunningLetters TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.DunningLetters)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDunningLetters);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.DunningLetters GetByKey(int key)
            {
                SAPbobsCOM.DunningLetters tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of dynamic system strings, with fields indicating, using the form, item and column UID, dynamic titles of forms, columns, cells within the matrix and message boxes displayed by the system
        /// </summary>
        public struct DynamicSystemStrings
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.DynamicSystemStrings TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.DynamicSystemStrings)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDynamicSystemStrings);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="formType">
            /// The form type.
            /// </param>
            /// <param name="itemUid">
            /// The item uid.
            /// </param>
            /// <param name="columnUid">
            /// The column uid.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string formType, string itemUid, string columnUid)
            {
                return TemplateObject.GetByKey(formType, itemUid, columnUid);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="formType">
            /// The form type.
            /// </param>
            /// <param name="itemUid">
            /// The item uid.
            /// </param>
            /// <param name="columnUid">
            /// The column uid.
            /// </param>
            public static SAPbobsCOM.DynamicSystemStrings GetByKey(string formType, string itemUid, string columnUid)
            {
                SAPbobsCOM.DynamicSystemStrings tmp = TemplateObject;
                if (tmp.GetByKey(formType, itemUid, columnUid))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The employees info.
        /// </summary>
        public struct EmployeesInfo
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.EmployeesInfo TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.EmployeesInfo)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oEmployeesInfo);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="employeeId">
            /// The employee id.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int employeeId)
            {
                return TemplateObject.GetByKey(employeeId);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="employeeId">
            /// The employee id.
            /// </param>
            public static SAPbobsCOM.EmployeesInfo GetByKey(int employeeId)
            {
                SAPbobsCOM.EmployeesInfo tmp = TemplateObject;
                if (tmp.GetByKey(employeeId))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Indicators for factoring purchasing invoices
        /// </summary>
        public struct FactoringIndicators
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.FactoringIndicators TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.FactoringIndicators)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oFactoringIndicators);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.FactoringIndicators GetByKey(string key)
            {
                SAPbobsCOM.FactoringIndicators tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Queries exported for the Formatted Search function
        /// </summary>
        public struct FormattedSearches
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.FormattedSearches
            /// </summary>
            public static SAPbobsCOM.FormattedSearches TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.FormattedSearches)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oFormattedSearches);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.FormattedSearches GetByKey(int key)
            {
                SAPbobsCOM.FormattedSearches tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Form 1099 details setting
        /// </summary>
        public struct Forms1099
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.Forms1099 TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Forms1099)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oForms1099);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Forms1099 GetByKey(int key)
            {
                SAPbobsCOM.Forms1099 tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The house bank accounts.
        /// </summary>
        public struct HouseBankAccounts
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.HouseBankAccounts TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.HouseBankAccounts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oHouseBankAccounts);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.HouseBankAccounts GetByKey(int key)
            {
                SAPbobsCOM.HouseBankAccounts tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The industries.
        /// </summary>
        public struct Industries
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.Industries TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Industries)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIndustries);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Industries GetByKey(int key)
            {
                SAPbobsCOM.Industries tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Inventory cycles with fields containing key data on the cycles and specific items contained within them
        /// </summary>
        public struct InventoryCycles
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.InventoryCycles TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.InventoryCycles)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryCycles);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.InventoryCycles GetByKey(int key)
            {
                SAPbobsCOM.InventoryCycles tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of item groups, with alphabetic fields that are shared by items
        /// </summary>
        public struct ItemGroups
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type ItemGroups
            /// </summary>
            public static SAPbobsCOM.ItemGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ItemGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the item group with the specified key exists
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>True if the item group with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the item group with the specified number in an ItemGroups type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>A ItemGroups instance corresponding to the item group with the specified key. If no item group is found returns null.</returns>
            public static SAPbobsCOM.ItemGroups GetByKey(int key)
            {
                SAPbobsCOM.ItemGroups tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of item properties, with alphabetic fields that describe the properties
        /// </summary>
        public struct ItemProperties
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.ItemProperties
            /// </summary>
            public static SAPbobsCOM.ItemProperties TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ItemProperties)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemProperties);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.ItemProperties GetByKey(int key)
            {
                SAPbobsCOM.ItemProperties tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of items, with fields containing general information about products or services
        /// </summary>
        public struct Items
        {
            #region Enumerations

            /// <summary>
            /// All possible gl account types for items
            /// </summary>
            public enum ItemGlAccounts
            {
                /// <summary>
                /// ExpenseAccount
                /// </summary>
                ExpenseAccount,

                /// <summary>
                /// RevenuesAccount
                /// </summary>
                RevenuesAccount,

                /// <summary>
                /// StockAccount
                /// </summary>
                StockAccount,

                /// <summary>
                /// CostOfGoodsSold
                /// </summary>
                CostOfGoodsSold,

                /// <summary>
                /// AllocationAccount
                /// </summary>
                AllocationAccount,

                /// <summary>
                /// VarianceAccount
                /// </summary>
                VarianceAccount,

                /// <summary>
                /// PriceDifferencesAccount
                /// </summary>
                PriceDifferencesAccount,

                /// <summary>
                /// StockOffsetDecrease
                /// </summary>
                StockOffsetDecrease,

                /// <summary>
                /// StockOffsetIncrease
                /// </summary>
                StockOffsetIncrease,

                /// <summary>
                /// SalesReturns
                /// </summary>
                SalesReturns,

                /// <summary>
                /// SalesRevenuesEu
                /// </summary>
                SalesRevenuesEu,

                /// <summary>
                /// EUExpensesAccount
                /// </summary>
                EuExpensesAccount,

                /// <summary>
                /// SalesRevenueForeign
                /// </summary>
                SalesRevenueForeign,

                /// <summary>
                /// ForeignExpensesAccount
                /// </summary>
                ForeignExpensesAccount,

                /// <summary>
                /// ExchangeRateDifferences
                /// </summary>
                ExchangeRateDifferences,

                /// <summary>
                /// GoodsClearingAccount
                /// </summary>
                GoodsClearingAccount,

                /// <summary>
                /// DecreaseGlAccount
                /// </summary>
                DecreaseGlAccount,

                /// <summary>
                /// IncreaseGlAccount
                /// </summary>
                IncreaseGlAccount,

                /// <summary>
                /// WipMaterialAccount
                /// </summary>
                WipMaterialAccount,

                /// <summary>
                /// WipMaterialVarianceAccount
                /// </summary>
                WipMaterialVarianceAccount,

                /// <summary>
                /// ExpensesClearingAccount
                /// </summary>
                ExpensesClearingAccount,
            }

            #endregion

            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.Items
            /// </summary>
            public static SAPbobsCOM.Items TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Items)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItems);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the item with the specified key exists
            /// </summary>
            /// <param name = "itemCode">The key.</param>
            /// <returns>True if the item with the specified key exists, false otherwise</returns>
            public static bool Exist(string itemCode)
            {
                // Existence is tested with a count query, which avoids creating an Items business
                // object.
                var command = new DataLayerCommand("SELECT Count(*) FROM OITM WHERE itemCode = @ItemCode");
                // A null item code is bound as an empty string, so it counts as not found rather
                // than failing on the null.
                command.AddParameter("@ItemCode", itemCode ?? string.Empty);
                // Exactly one matching item is treated as existing.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command) == 1;
            }

            /// <summary>
            /// Return the item with the specified item code in an SAPbobsCOM.Items type
            /// </summary>
            /// <param name = "itemCode">The item code</param>
            /// <returns>A SAPbobsCOM.Items instance corresponding to the item with the specified key. If no item is found returns null.</returns>
            public static SAPbobsCOM.Items GetByKey(string itemCode)
            {
                SAPbobsCOM.Items tmp = TemplateObject;
                if (tmp.GetByKey(itemCode))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            /// Return the Items Business Object with its browser object pointing to a record set containing all Items regardless of any filter.
            /// </summary>
            /// <returns>An SAPbobsCOM.Items instance whose browser covers the Items table.</returns>
            public static SAPbobsCOM.Items GetAll()
            {
                SAPbobsCOM.Items tmp = TemplateObject;
                // The Browser is pointed at a shared list recordset, so the caller moves through
                // items with it rather than getting one loaded record.
                tmp.Browser.Recordset = B1Recordset.Lists.Items.InnerRecordset;
                return tmp;
            }

            /// <summary>
            /// Return a specific gl account for the item (the query inside this function may change depending on the method)
            /// </summary>
            /// <param name = "itemCode">The item code</param>
            /// <param name = "warehouseCode">The warehouse code (if using GL Standard parameter)</param>
            /// <param name = "itemAccount">The gl account (use the ItemGlAccounts enumeration)</param>
            /// <returns>
            /// An account number as string, or null if no item or account can be found
            /// </returns>
            public static string GetItemGlAccount(string itemCode, string warehouseCode, ItemGlAccounts itemAccount)
            {
                // The count query runs first, so a missing item returns null without creating an
                // Items object.
                if (Exist(itemCode))
                {
                    // GetByKey can still return null, for example if the item is removed between
                    // the two calls, hence the check below.
                    SAPbobsCOM.Items oItem = GetByKey(itemCode);
                    if (oItem != null)
                    {
                        // The item's GL method decides where accounts are read from: the warehouse
                        // record, the item group, or the item's own warehouse lines.
                        switch (oItem.GLMethod)
                        {
                            case SAPbobsCOM.BoGLMethods.glm_WH:
                                // For the warehouse method the warehouse must appear among the
                                // item's warehouse lines before the warehouse record is read.
                                SAPbobsCOM.ItemWarehouseInfo whsInfo = oItem.WhsInfo;
                                bool found = false;
                                int i;
                                // The loop stops on the first match; the cursor stays on that line
                                // because SetCurrentLine is not called again once found is set.
                                for (i = 0; !found && i < whsInfo.Count; i++)
                                {
                                    whsInfo.SetCurrentLine(i);
                                    if (whsInfo.WarehouseCode == warehouseCode)
                                    {
                                        found = true;
                                    }
                                }

                                // If the item has no line for the warehouse, null is returned even
                                // though the warehouse may exist.
                                if (found)
                                {
                                    // A separate Warehouses object is created to read the accounts
                                    // set on the warehouse itself.
                                    SAPbobsCOM.Warehouses oWhs = (SAPbobsCOM.Warehouses)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouses);
                                    // The result of this lookup is not checked; the warehouse code
                                    // was just matched on one of the item's lines.
                                    oWhs.GetByKey(warehouseCode);
                                    // Enum members map to differently named warehouse properties,
                                    // for example AllocationAccount reads TransfersAcc.
                                    switch (itemAccount)
                                    {
                                        case ItemGlAccounts.ExpenseAccount:
                                            return oWhs.ExpenseAccount;
                                        case ItemGlAccounts.RevenuesAccount:
                                            return oWhs.RevenuesAccount;
                                        case ItemGlAccounts.StockAccount:
                                            return oWhs.StockAccount;
                                        case ItemGlAccounts.CostOfGoodsSold:
                                            return oWhs.CostOfGoodsSold;
                                        case ItemGlAccounts.AllocationAccount:
                                            return oWhs.TransfersAcc;
                                        case ItemGlAccounts.VarianceAccount:
                                            return oWhs.VarianceAccount;
                                        case ItemGlAccounts.PriceDifferencesAccount:
                                            return oWhs.PriceDifferencesAccount;
                                        case ItemGlAccounts.StockOffsetDecrease:
                                            return oWhs.DecreasingAccount;
                                        case ItemGlAccounts.StockOffsetIncrease:
                                            return oWhs.IncreasingAcc;
                                        case ItemGlAccounts.SalesReturns:
                                            return oWhs.ReturningAccount;
                                        case ItemGlAccounts.SalesRevenuesEu:
                                            return oWhs.EURevenuesAccount;
                                        case ItemGlAccounts.EuExpensesAccount:
                                            return oWhs.EUExpensesAccount;
                                        case ItemGlAccounts.SalesRevenueForeign:
                                            return oWhs.ForeignRevenuesAcc;
                                        case ItemGlAccounts.ForeignExpensesAccount:
                                            return oWhs.ForeignExpensesAccount;
                                        case ItemGlAccounts.ExchangeRateDifferences:
                                            return oWhs.ExchangeRateDifferencesAccount;
                                        case ItemGlAccounts.GoodsClearingAccount:
                                            return oWhs.GoodsClearingAcc;
                                        case ItemGlAccounts.DecreaseGlAccount:
                                            return oWhs.DecreaseGLAccount;
                                        case ItemGlAccounts.IncreaseGlAccount:
                                            return oWhs.IncreaseGLAccount;
                                        case ItemGlAccounts.WipMaterialAccount:
                                            return oWhs.WIPMaterialAccount;
                                        case ItemGlAccounts.WipMaterialVarianceAccount:
                                            return oWhs.WIPMaterialVarianceAccount;
                                        case ItemGlAccounts.ExpensesClearingAccount:
                                            return oWhs.ExpensesClearingAccount;
                                        default:
                                            // Any enum value without a case gives null.
                                            return null;
                                    }
                                }

                                // This is reached when the warehouse code matched none of the
                                // item's warehouse lines.
                                return null;
                            // With the item-group method the warehouse code is ignored and the
                            // accounts come from the item's group.
                            case SAPbobsCOM.BoGLMethods.glm_ItemClass:
                                SAPbobsCOM.ItemGroups oItemGroup = (SAPbobsCOM.ItemGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemGroups);
                                // If the group record cannot be loaded the method returns null.
                                if (oItemGroup.GetByKey(oItem.ItemsGroupCode))
                                {
                                    // The group uses its own property names, for example
                                    // StockAccount reads InventoryAccount and CostOfGoodsSold
                                    // reads CostAccount.
                                    switch (itemAccount)
                                    {
                                        case ItemGlAccounts.ExpenseAccount:
                                            return oItemGroup.ExpensesAccount;
                                        case ItemGlAccounts.RevenuesAccount:
                                            return oItemGroup.RevenuesAccount;
                                        case ItemGlAccounts.StockAccount:
                                            return oItemGroup.InventoryAccount;
                                        case ItemGlAccounts.CostOfGoodsSold:
                                            return oItemGroup.CostAccount;
                                        case ItemGlAccounts.AllocationAccount:
                                            return oItemGroup.TransfersAccount;
                                        case ItemGlAccounts.VarianceAccount:
                                            return oItemGroup.VarianceAccount;
                                        case ItemGlAccounts.PriceDifferencesAccount:
                                            return oItemGroup.PriceDifferencesAccount;
                                        case ItemGlAccounts.StockOffsetDecrease:
                                            return oItemGroup.DecreasingAccount;
                                        case ItemGlAccounts.StockOffsetIncrease:
                                            return oItemGroup.IncreasingAccount;
                                        case ItemGlAccounts.SalesReturns:
                                            return oItemGroup.ReturningAccount;
                                        case ItemGlAccounts.SalesRevenuesEu:
                                            return oItemGroup.EURevenuesAccount;
                                        case ItemGlAccounts.EuExpensesAccount:
                                            return oItemGroup.EUExpensesAccount;
                                        case ItemGlAccounts.SalesRevenueForeign:
                                            return oItemGroup.ForeignRevenuesAccount;
                                        case ItemGlAccounts.ForeignExpensesAccount:
                                            return oItemGroup.ForeignExpensesAccount;
                                        case ItemGlAccounts.ExchangeRateDifferences:
                                            return oItemGroup.ExchangeRateDifferencesAccount;
                                        case ItemGlAccounts.GoodsClearingAccount:
                                            return oItemGroup.GoodsClearingAccount;
                                        case ItemGlAccounts.DecreaseGlAccount:
                                            return oItemGroup.DecreaseGLAccount;
                                        case ItemGlAccounts.IncreaseGlAccount:
                                            return oItemGroup.IncreaseGLAccount;
                                        case ItemGlAccounts.WipMaterialAccount:
                                            return oItemGroup.WIPMaterialAccount;
                                        case ItemGlAccounts.WipMaterialVarianceAccount:
                                            return oItemGroup.WIPMaterialVarianceAccount;
                                        case ItemGlAccounts.ExpensesClearingAccount:
                                            return oItemGroup.ExpenseClearingAct;
                                        default:
                                            return null;
                                    }
                                }

                                // This is reached when the item's group code did not load.
                                return null;
                            // With the item-level method the accounts are read from the item's own
                            // line for the warehouse.
                            case SAPbobsCOM.BoGLMethods.glm_ItemLevel:
                                SAPbobsCOM.ItemWarehouseInfo whsInfoLvl = oItem.WhsInfo;
                                bool foundLvl = false;
                                int j;
                                // As above, the loop leaves the cursor on the matched line, and
                                // the reads below depend on that.
                                for (j = 0; !foundLvl && j < whsInfoLvl.Count; j++)
                                {
                                    whsInfoLvl.SetCurrentLine(j);
                                    if (whsInfoLvl.WarehouseCode == warehouseCode)
                                    {
                                        foundLvl = true;
                                    }
                                }

                                // The properties read below belong to whichever line is current,
                                // so they are only valid after a match.
                                if (foundLvl)
                                {
                                    // Several enum values give null in this branch because no
                                    // warehouse-line property is mapped to them.
                                    switch (itemAccount)
                                    {
                                        case ItemGlAccounts.ExpenseAccount:
                                            return whsInfoLvl.ExpensesAccount;
                                        case ItemGlAccounts.RevenuesAccount:
                                            return whsInfoLvl.RevenuesAccount;
                                        case ItemGlAccounts.StockAccount:
                                            return whsInfoLvl.InventoryAccount;
                                        case ItemGlAccounts.CostOfGoodsSold:
                                            return whsInfoLvl.CostAccount;
                                        case ItemGlAccounts.AllocationAccount:
                                            return whsInfoLvl.TransferAccount;
                                        case ItemGlAccounts.VarianceAccount:
                                            return whsInfoLvl.VarienceAccount;
                                        case ItemGlAccounts.PriceDifferencesAccount:
                                            return whsInfoLvl.PriceDifferenceAcc;
                                        case ItemGlAccounts.StockOffsetDecrease:
                                            return whsInfoLvl.DecreasingAccount;
                                        case ItemGlAccounts.StockOffsetIncrease:
                                            return whsInfoLvl.IncreasingAccount;
                                        case ItemGlAccounts.SalesReturns:
                                            return whsInfoLvl.ReturningAccount;
                                        case ItemGlAccounts.SalesRevenuesEu:
                                            return whsInfoLvl.EURevenuesAccount;
                                        case ItemGlAccounts.EuExpensesAccount:
                                            return whsInfoLvl.EUExpensesAccount;
                                        case ItemGlAccounts.SalesRevenueForeign:
                                            return whsInfoLvl.ForeignRevenueAcc;
                                        case ItemGlAccounts.ForeignExpensesAccount:
                                            return whsInfoLvl.ForeignExpensAcc;
                                        case ItemGlAccounts.ExchangeRateDifferences:
                                            return null;
                                        case ItemGlAccounts.GoodsClearingAccount:
                                            return null;
                                        case ItemGlAccounts.DecreaseGlAccount:
                                            // Decrease and increase GL accounts reuse the same
                                            // line properties as the stock offset decrease and
                                            // increase accounts.
                                            return whsInfoLvl.DecreasingAccount;
                                        case ItemGlAccounts.IncreaseGlAccount:
                                            return whsInfoLvl.IncreasingAccount;
                                        case ItemGlAccounts.WipMaterialAccount:
                                            return null;
                                        case ItemGlAccounts.WipMaterialVarianceAccount:
                                            return null;
                                        case ItemGlAccounts.ExpensesClearingAccount:
                                            return whsInfoLvl.ExpenseClearingAct;
                                        default:
                                            return null;
                                    }
                                }

                                // No line for this warehouse on the item gives null.
                                return null;
                        }

                        // A GL method not listed above gives null.
                        return null;
                    }

                    // The item passed the existence check but did not load.
                    return null;
                }

                // The item code was not found.
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of journal entries that enables a user to move debit and credit balances from one account to another
        /// </summary>
        public struct JournalEntries
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.JournalEntries TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.JournalEntries)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalEntries);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="entryNumber">
            /// The entry number.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int entryNumber)
            {
                return TemplateObject.GetByKey(entryNumber);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="entryNumber">
            /// The entry number.
            /// </param>
            public static SAPbobsCOM.JournalEntries GetByKey(int entryNumber)
            {
                SAPbobsCOM.JournalEntries tmp = TemplateObject;
                if (tmp.GetByKey(entryNumber))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            /// The get doc num from doc entry.
            /// </summary>
            /// <param name="docEntry">
            /// The doc entry.
            /// </param>
            /// <returns>
            /// The get doc num from doc entry.
            /// </returns>
            public static int GetDocNumFromDocEntry(int docEntry)
            {
                // TransId is the journal entry's key and Number is its display number; this maps
                // the first to the second.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT Number FROM OJDT WHERE TransId = " + docEntry);
            }

            /// <summary>
            /// Return the doc entry corresponding to the specified doc number
            /// </summary>
            /// <param name="docNum">The doc num</param>
            /// <returns>
            /// The document's DocEntry if found, 0 otherwise
            /// </returns>
            public static int GetDocEntryFromDocNum(int docNum)
            {
                // Number is bound as a parameter; when nothing matches the data layer returns 0.
                var command = new DataLayerCommand("SELECT TransId FROM OJDT WHERE Number = @DocNum");
                command.AddParameter("@DocNum", docNum);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Return the doc entry corresponding to the specified doc number and series
            /// </summary>
            /// <param name="docNum">The doc num</param>
            /// <param name="series">The doc series</param>
            /// <returns>
            /// The document's DocEntry if found, 0 otherwise
            /// </returns>
            public static int GetDocEntryFromDocNum(int docNum, int series)
            {
                // The series narrows the match, since the same number can appear in more than one
                // series.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT TransId FROM OJDT WHERE Number=" + docNum + " AND Series = '" + series + "'");
            }

            #endregion
        }

        /// <summary>
        ///   Journal entries without debit and credit balance controls
        /// </summary>
        public struct JournalVouchers
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.JournalVouchers
            /// </summary>
            public static SAPbobsCOM.JournalVouchers TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.JournalVouchers)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalVouchers);
                }
            }

            #endregion
        }

        /// <summary>
        ///   The knowledge base solutions.
        /// </summary>
        public struct KnowledgeBaseSolutions
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.KnowledgeBaseSolutions TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.KnowledgeBaseSolutions)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oKnowledgeBaseSolutions);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.KnowledgeBaseSolutions GetByKey(int key)
            {
                SAPbobsCOM.KnowledgeBaseSolutions tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Landed costs codes with codes and name of transactions that permit the use of additional expenses
        /// </summary>
        public struct LandedCostsCodes
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.LandedCostsCodes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.LandedCostsCodes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLandedCostsCodes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.LandedCostsCodes GetByKey(string key)
            {
                SAPbobsCOM.LandedCostsCodes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The length measures.
        /// </summary>
        public struct LengthMeasures
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.LengthMeasures TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.LengthMeasures)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLengthMeasures);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.LengthMeasures GetByKey(int key)
            {
                SAPbobsCOM.LengthMeasures tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The local era.
        /// </summary>
        public struct LocalEra
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.LocalEra TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.LocalEra)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLocalEra);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.LocalEra GetByKey(string key)
            {
                SAPbobsCOM.LocalEra tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of manufacturers, with fields containing information about manufacturers
        /// </summary>
        public struct Manufacturers
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type Manufacturers
            /// </summary>
            public static SAPbobsCOM.Manufacturers TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Manufacturers)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oManufacturers);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Manufacturers GetByKey(int key)
            {
                SAPbobsCOM.Manufacturers tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The material revaluation.
        /// </summary>
        public struct MaterialRevaluation
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.MaterialRevaluation TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.MaterialRevaluation)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMaterialRevaluation);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.MaterialRevaluation GetByKey(int key)
            {
                SAPbobsCOM.MaterialRevaluation tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The messages.
        /// </summary>
        public struct Messages
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.Messages TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Messages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMessages);
                }
            }

            #endregion
        }

        /// <summary>
        ///   The multi language translations.
        /// </summary>
        public struct MultiLanguageTranslations
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.MultiLanguageTranslations TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.MultiLanguageTranslations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMultiLanguageTranslations);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.MultiLanguageTranslations GetByKey(int key)
            {
                SAPbobsCOM.MultiLanguageTranslations tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of NFC.CFOP codes
        /// </summary>
        public struct NotaFiscalCfop
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.NotaFiscalCFOP
            /// </summary>
            public static SAPbobsCOM.NotaFiscalCFOP TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.NotaFiscalCFOP)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalCFOP);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.NotaFiscalCFOP GetByKey(int key)
            {
                SAPbobsCOM.NotaFiscalCFOP tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of NFC.CST codes
        /// </summary>
        public struct NotaFiscalCst
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.NotaFiscalCST
            /// </summary>
            public static SAPbobsCOM.NotaFiscalCST TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.NotaFiscalCST)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalCST);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.NotaFiscalCST GetByKey(int key)
            {
                SAPbobsCOM.NotaFiscalCST tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of NFC.Usage
        /// </summary>
        public struct NotaFiscalUsage
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.NotaFiscalUsage
            /// </summary>
            public static SAPbobsCOM.NotaFiscalUsage TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.NotaFiscalUsage)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalUsage);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.NotaFiscalUsage GetByKey(int key)
            {
                SAPbobsCOM.NotaFiscalUsage tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of packages types, with fields describing the package types used for calculating the dimensions and gross weight of items
        /// </summary>
        public struct PackagesTypes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.PackagesTypes
            /// </summary>
            public static SAPbobsCOM.PackagesTypes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.PackagesTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPackagesTypes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.PackagesTypes GetByKey(int key)
            {
                SAPbobsCOM.PackagesTypes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The payment run export.
        /// </summary>
        public struct PaymentRunExport
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.PaymentRunExport TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.PaymentRunExport)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentRunExport);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.PaymentRunExport GetByKey(int key)
            {
                SAPbobsCOM.PaymentRunExport tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of pick lists, with general information about picking and release process
        /// </summary>
        public struct PickLists
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type PickLists
            /// </summary>
            public static SAPbobsCOM.PickLists TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.PickLists)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPickLists);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the pick list with the specified key exists
            /// </summary>
            /// <param name = "key">The pick list number</param>
            /// <returns>True if the pick list with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the Pick list with the specified key in an PickLists type
            /// </summary>
            /// <param name = "key">The pick list number</param>
            /// <returns>A PickLists instance corresponding to the Pick list with the specified key. If no Pick list is found returns null.</returns>
            public static SAPbobsCOM.PickLists GetByKey(int key)
            {
                SAPbobsCOM.PickLists tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of payment terms types, with fields showing ways in which payment can occur
        /// </summary>
        public struct PaymentTermsTypes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type PaymentTermsTypes
            /// </summary>
            public static SAPbobsCOM.PaymentTermsTypes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.PaymentTermsTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentTermsTypes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// PaymentTermsType exists
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>PaymentTermsType exists</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Gets the payment terms type with the specified key.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>The payment terms type with the specified key, or null if none is found</returns>
            public static SAPbobsCOM.PaymentTermsTypes GetByKey(int key)
            {
                SAPbobsCOM.PaymentTermsTypes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of price lists, with fields classifying prices
        /// </summary>
        public struct PriceLists
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type PriceLists
            /// </summary>
            public static SAPbobsCOM.PriceLists TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.PriceLists)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPriceLists);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the price list with the specified key exists
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>True if the price list with the specified number exists, false otherwise</returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the price list with the specified key in an PriceLists type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>A PriceLists instance corresponding to the price list with the specified key. If no price list is found returns null.</returns>
            public static SAPbobsCOM.PriceLists GetByKey(string key)
            {
                SAPbobsCOM.PriceLists tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of production orders with general information about production and using of items
        /// </summary>
        public struct ProductionOrders
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SABpbobsCOM.ProductionOrders
            /// </summary>
            public static SAPbobsCOM.ProductionOrders TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ProductionOrders)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductionOrders);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the ProductionOrder with the specified AbsoluteEntry exists
            /// </summary>
            /// <param name = "key">The absolute entry</param>
            /// <returns>True if the Production Order with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the Production Order with the specified key in an ProductionOrders type
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>A ProductionOrders instance corresponding to the Production Order with the specified key. If no production order is found returns null.</returns>
            public static SAPbobsCOM.ProductionOrders GetByKey(int key)
            {
                SAPbobsCOM.ProductionOrders tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            /// Return the Production Order with the specified document number in an ProductionOrders type
            /// </summary>
            /// <param name="docNumber">The document number</param>
            /// <returns>A ProductionOrders instance corresponding to the Production Order with the specified document number. If no production order is found returns null.</returns>
            public static SAPbobsCOM.ProductionOrders GetByDocNum(int docNumber)
            {
                SAPbobsCOM.ProductionOrders tmp = TemplateObject;
                // The document number is first turned into its DocEntry key. When nothing matches
                // the result is 0 and the lookup below fails.
                int entry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNumber);
                // A DocEntry of 0 from a missing number makes this lookup fail, so the method
                // returns null.
                if (tmp.GetByKey(entry))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            /// Return the Production Order with the specified document number and series in an ProductionOrders type
            /// </summary>
            /// <param name="docNumber">The document number</param>
            /// <param name="series">The series</param>
            /// <returns>A ProductionOrders instance corresponding to the Production Order with the specified document number and series. If no production order is found returns null.</returns>
            public static SAPbobsCOM.ProductionOrders GetByDocNum(int docNumber, int series)
            {
                SAPbobsCOM.ProductionOrders tmp = TemplateObject;
                // Number and series together pick one order, since a number can repeat across
                // series.
                int entry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNumber + " AND Series = '" + series + "'");
                if (tmp.GetByKey(entry))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            /// Return the document number corresponding to the specified doc entry
            /// </summary>
            /// <param name="docEntry">The doc entry</param>
            /// <returns>The document's DocNumber if found, 0 otherwise</returns>
            public static int GetDocNumFromDocEntry(int docEntry)
            {
                // This returns 0 when no order has the given DocEntry.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocNum FROM OWOR WHERE DocEntry = " + docEntry);
            }

            /// <summary>
            /// Return the doc entry corresponding to the specified doc number
            /// </summary>
            /// <param name="docNum">The doc num</param>
            /// <returns>The document's DocEntry if found, 0 otherwise</returns>
            public static int GetDocEntryFromDocNum(int docNum)
            {
                // The reverse lookup binds DocNum as a parameter.
                var command = new DataLayerCommand("SELECT DocEntry FROM OWOR WHERE DocNum = @DocNum");
                command.AddParameter("@DocNum", docNum);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Return the doc entry corresponding to the specified doc number and series
            /// </summary>
            /// <param name="docNum">The doc num</param>
            /// <param name="series">The series</param>
            /// <returns>The document's DocEntry if found, 0 otherwise</returns>
            public static int GetDocEntryFromDocNum(int docNum, int series)
            {
                // Series is compared as a quoted literal against the Series column.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNum + " AND Series = '" + series + "'");
            }

            #endregion
        }

        #region Payment Documents

        /// <summary>
        /// The payments.
        /// </summary>
        public struct Payments
        {
            #region Public Properties

            /// <summary>
            /// The vendor payments.
            /// </summary>
            public struct VendorPayments
            {
                #region Public Properties

                /// <summary>
                ///   Gets the template object.
                /// </summary>
                public static SAPbobsCOM.Payments TemplateObject
                {
                    get
                    {
                        return (SAPbobsCOM.Payments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVendorPayments);
                    }
                }

                #endregion

                #region Public Methods and Operators

                /// <summary>
                /// The exist.
                /// </summary>
                /// <param name="rctEntry">
                /// The rct entry.
                /// </param>
                /// <returns>
                /// The exist.
                /// </returns>
                public static bool Exist(int rctEntry)
                {
                    return TemplateObject.GetByKey(rctEntry);
                }

                /// <summary>
                /// The get by key.
                /// </summary>
                /// <param name="rctEntry">
                /// The rct entry.
                /// </param>
                public static SAPbobsCOM.Payments GetByKey(int rctEntry)
                {
                    SAPbobsCOM.Payments tmp = TemplateObject;
                    if (tmp.GetByKey(rctEntry))
                    {
                        return tmp;
                    }

                    GC.Collect();
                    return null;
                }

                #endregion
            }

            /// <summary>
            /// The payments drafts.
            /// </summary>
            public struct PaymentsDrafts
            {
                #region Public Properties

                /// <summary>
                ///   Gets the template object.
                /// </summary>
                public static SAPbobsCOM.Payments TemplateObject
                {
                    get
                    {
                        return (SAPbobsCOM.Payments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentsDrafts);
                    }
                }

                #endregion

                #region Public Methods and Operators

                /// <summary>
                /// The exist.
                /// </summary>
                /// <param name="rctEntry">
                /// The rct entry.
                /// </param>
                /// <returns>
                /// The exist.
                /// </returns>
                public static bool Exist(int rctEntry)
                {
                    return TemplateObject.GetByKey(rctEntry);
                }

                /// <summary>
                /// The get by key.
                /// </summary>
                /// <param name="rctEntry">
                /// The rct entry.
                /// </param>
                public static SAPbobsCOM.Payments GetByKey(int rctEntry)
                {
                    SAPbobsCOM.Payments tmp = TemplateObject;
                    if (tmp.GetByKey(rctEntry))
                    {
                        return tmp;
                    }

                    GC.Collect();
                    return null;
                }

                #endregion
            }

            /// <summary>
            /// The incoming payments.
            /// </summary>
            public struct IncomingPayments
            {
                #region Public Properties

                /// <summary>
                ///   Gets the template object.
                /// </summary>
                public static SAPbobsCOM.Payments TemplateObject
                {
                    get
                    {
                        return (SAPbobsCOM.Payments)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIncomingPayments);
                    }
                }

                #endregion

                #region Public Methods and Operators

                /// <summary>
                /// The exist.
                /// </summary>
                /// <param name="rctEntry">
                /// The rct entry.
                /// </param>
                /// <returns>
                /// The exist.
                /// </returns>
                public static bool Exist(int rctEntry)
                {
                    return TemplateObject.GetByKey(rctEntry);
                }

                /// <summary>
                /// The get by key.
                /// </summary>
                /// <param name="rctEntry">
                /// The rct entry.
                /// </param>
                public static SAPbobsCOM.Payments GetByKey(int rctEntry)
                {
                    SAPbobsCOM.Payments tmp = TemplateObject;
                    if (tmp.GetByKey(rctEntry))
                    {
                        return tmp;
                    }

                    GC.Collect();
                    return null;
                }

                #endregion
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The get table name from document type.
            /// </summary>
            /// <param name="type">The type.</param>
            /// <returns>The get table name from document type.</returns>
            public static string GetTableNameFromDocumentType(SAPbobsCOM.BoObjectTypes type)
            {
                // Only incoming and vendor payments are known here; other payment types throw.
                string result;
                switch (type)
                {
                    case SAPbobsCOM.BoObjectTypes.oIncomingPayments:
                        result = "ORCT";
                        break;

                    case SAPbobsCOM.BoObjectTypes.oVendorPayments:
                        result = "OVPM";
                        break;

                    default:
                        // The message includes the rejected type so the caller can see which one
                        // is unsupported.
                        throw new Exception("Document type not implemented in SBO_Functions Yet: " + type);
                }

                // The returned name is put straight into the SQL text of the methods below, so it
                // must come only from this fixed list.
                return result;
            }

            /// <summary>
            /// Return the document number for the specified doc entry and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docEntry">The doc entry</param>
            /// <returns>The document's docNum if found, 0 otherwise</returns>
            public static int GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry)
            {
                // The table name is added to the SQL text and the key is bound as a parameter; an
                // unsupported type throws before any query runs.
                var command = new DataLayerCommand("SELECT docNum FROM " + GetTableNameFromDocumentType(type) + " WHERE docEntry = @DocEntry");
                // A null doc entry is bound as an empty string, which matches no row and gives 0.
                command.AddParameter("@DocEntry", docEntry ?? string.Empty);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Return the doc entry for the specified doc number and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docNumber">The doc number</param>
            /// <returns>The DocEntry if the document exists, 0 otherwise</returns>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber)
            {
                var command = new DataLayerCommand("SELECT docEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE docNum = @DocNum");
                // A null number is bound as an empty string in the same way.
                command.AddParameter("@DocNum", docNumber ?? string.Empty);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Return the doc entry for the specified doc number and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docNumber">The doc number</param>
            /// <param name="series">The series</param>
            /// <returns>The DocEntry if the document exists, 0 otherwise</returns>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber, int series)
            {
                var command = new DataLayerCommand("SELECT docEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE docNum = @DocNum AND Series = @Series");
                command.AddParameter("@DocNum", docNumber ?? string.Empty);
                // Series is bound as invariant-culture text so the number is not formatted by the
                // local culture.
                command.AddParameter("@Series", series.ToString(CultureInfo.InvariantCulture));
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// File of bills of materials, with fields describing the product trees of items
        /// </summary>
        public struct ProductTrees
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.ProductTrees
            /// </summary>
            public static SAPbobsCOM.ProductTrees TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ProductTrees)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductTrees);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Verifies if the BoM with the specified key exists
            /// </summary>
            /// <param name = "key">The key</param>
            /// <returns>
            /// True if the BoM with the specified key exists, false otherwise
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Returns the required SAPbobsCOM.ProductTrees, or null
            /// </summary>
            /// <param name="key">A string representing the BoM key</param>
            /// <returns>A SAPbobsCOM.ProductTrees instance corresponding to the ProductTree with the specified key. If no ProductTree is found returns null.</returns>
            public static SAPbobsCOM.ProductTrees GetByKey(string key)
            {
                SAPbobsCOM.ProductTrees tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The query categories.
        /// </summary>
        public struct QueryCategories
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.QueryCategories TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.QueryCategories)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQueryCategories);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.QueryCategories GetByKey(int key)
            {
                SAPbobsCOM.QueryCategories tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The queue.
        /// </summary>
        public struct Queue
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.Queue TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Queue)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQueue);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Queue GetByKey(string key)
            {
                SAPbobsCOM.Queue tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        /// A relationship is a set of attributes (Field/UDF and their values) which describe a connection between one or more instances of business objects.
        /// </summary>
        public struct Relationships
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.Relationships TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Relationships)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oRelationships);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Relationships GetByKey(int key)
            {
                SAPbobsCOM.Relationships tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The sales forecast.
        /// </summary>
        public struct SalesForecast
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.SalesForecast TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesForecast)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesForecast);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.SalesForecast GetByKey(int key)
            {
                SAPbobsCOM.SalesForecast tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of sales opportunities, with fields providing all information necessary for the sales opportunity handling
        /// </summary>
        public struct SalesOpportunities
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.SalesOpportunities
            /// </summary>
            public static SAPbobsCOM.SalesOpportunities TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesOpportunities)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesOpportunities);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the SalesOpportunity with the specified number to the SlpNum exists
            /// </summary>
            /// <param name = "key">The SlpNum code.</param>
            /// <returns>True if the SalesOpportunity with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the opportunity with the specified key in an SAPbobsCOM.SalesOpportunities type
            /// </summary>
            /// <param name = "key">The SlpNum.</param>
            /// <returns>A SAPbobsCOM.SalesOpportunities instance corresponding to the opportunity with the specified key. If no opportunity is found returns null.</returns>
            public static SAPbobsCOM.SalesOpportunities GetByKey(int key)
            {
                SAPbobsCOM.SalesOpportunities tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of sales employee, with fields containing full details about sales agents and points of contact
        /// </summary>
        public struct SalesPersons
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.SalesPersons
            /// </summary>
            public static SAPbobsCOM.SalesPersons TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesPersons)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesPersons);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the SalesPersons with the specified has the specified code exists
            /// </summary>
            /// <param name = "key">The sales employee code</param>
            /// <returns>True if the SalesPersons with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// Return the SalesPersons with the specified sales employee code in an SAPbobsCOM.SalesPersons type
            /// </summary>
            /// <param name = "key">The sales employee code.</param>
            /// <returns>A SAPbobsCOM.SalesPersons instance corresponding to the SalesPersons with the specified key. If no SalesPersons is found returns null.</returns>
            public static SAPbobsCOM.SalesPersons GetByKey(int key)
            {
                SAPbobsCOM.SalesPersons tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of stages in the sales cycle, with fields containing a description of the cycle and data on the activities required to close the stages
        /// </summary>
        public struct SalesStages
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SABpbobsCOM.SalesStages
            /// </summary>
            public static SAPbobsCOM.SalesStages TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesStages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesStages);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the SalesStages with the specified key exists
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>True if the sales stage with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the SalesStages with the specified key in an SAPbobsCOM.SalesStages type
            /// </summary>
            /// <param name = "key">The key.</param>
            /// <returns>A SAPbobsCOM.SalesStages instance corresponding to the SalesStage with the specified key. If no SalesStage is found returns null.</returns>
            public static SAPbobsCOM.SalesStages GetByKey(int key)
            {
                SAPbobsCOM.SalesStages tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The sales tax authorities.
        /// </summary>
        public struct SalesTaxAuthorities
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.SalesTaxAuthorities TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesTaxAuthorities)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxAuthorities);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            /// <param name="type">
            /// The type.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string code, int type)
            {
                return TemplateObject.GetByKey(code, type);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            /// <param name="type">
            /// The type.
            /// </param>
            public static SAPbobsCOM.SalesTaxAuthorities GetByKey(string code, int type)
            {
                SAPbobsCOM.SalesTaxAuthorities tmp = TemplateObject;
                if (tmp.GetByKey(code, type))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The sales tax authorities types.
        /// </summary>
        public struct SalesTaxAuthoritiesTypes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.SalesTaxAuthoritiesTypes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesTaxAuthoritiesTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxAuthoritiesTypes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.SalesTaxAuthoritiesTypes GetByKey(int key)
            {
                SAPbobsCOM.SalesTaxAuthoritiesTypes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The sales tax codes.
        /// </summary>
        public struct SalesTaxCodes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.SalesTaxCodes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SalesTaxCodes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxCodes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.SalesTaxCodes GetByKey(string key)
            {
                SAPbobsCOM.SalesTaxCodes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   Service call details and history
        /// </summary>
        public struct ServiceCalls
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.ServiceCalls TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ServiceCalls)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oServiceCalls);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                // Service calls are checked with a count on the call table, keyed by call ID.
                var command = new DataLayerCommand(string.Format("SELECT Count(*) FROM {0} WHERE callID = @callId", CompanyTables.OSCL));
                command.AddParameter("@callId", key);
                int existsResult = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);

                return existsResult == 1;
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.ServiceCalls GetByKey(int key)
            {
                SAPbobsCOM.ServiceCalls tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            /// The get doc number from doc entry.
            /// </summary>
            /// <param name="docEntry">
            /// The doc entry.
            /// </param>
            /// <returns>
            /// The get doc number from doc entry.
            /// </returns>
            public static int GetDocNumberFromDocEntry(int docEntry)
            {
                // The call ID is used as the document entry, and its number is read from the
                // docNum column.
                var command = new DataLayerCommand(string.Format("SELECT docNum FROM {0} WHERE callID=@DocEntry", CompanyTables.OSCL));
                command.AddParameter("@DocEntry", docEntry);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            #endregion
        }

        /// <summary>
        ///   File of service contracts, with fields containing full details about warranties
        /// </summary>
        public struct ServiceContracts
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.ServiceContracts
            /// </summary>
            public static SAPbobsCOM.ServiceContracts TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ServiceContracts)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oServiceContracts);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the ContractID with the given key exists
            /// </summary>
            /// <param name = "key">The contract id.</param>
            /// <returns>True if the ContractID with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the ContractID with the specified key in an SAPbobsCOM.ServiceContracts type
            /// </summary>
            /// <param name = "key">The contract id.</param>
            /// <returns>A SAPbobsCOM.ServiceContracts instance corresponding to the ServiceContracts with the specified key. If no ServiceContract is found returns null.</returns>
            public static SAPbobsCOM.ServiceContracts GetByKey(int key)
            {
                SAPbobsCOM.ServiceContracts tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The shipping types.
        /// </summary>
        public struct ShippingTypes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.ShippingTypes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.ShippingTypes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oShippingTypes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.ShippingTypes GetByKey(int key)
            {
                SAPbobsCOM.ShippingTypes tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of special prices, with fields containing criteria for discounts
        /// </summary>
        public struct SpecialPrices
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.SpecialPrices
            /// </summary>
            public static SAPbobsCOM.SpecialPrices TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.SpecialPrices)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSpecialPrices);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="itemCode">
            /// The item code.
            /// </param>
            /// <param name="cardCode">
            /// The card code.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string itemCode, string cardCode)
            {
                return TemplateObject.GetByKey(itemCode, cardCode);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="itemCode">
            /// The item code.
            /// </param>
            /// <param name="cardCode">
            /// The card code.
            /// </param>
            public static SAPbobsCOM.SpecialPrices GetByKey(string itemCode, string cardCode)
            {
                SAPbobsCOM.SpecialPrices tmp = TemplateObject;
                if (tmp.GetByKey(itemCode, cardCode))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of stock takes with fields indicating the number of items counted in the stock
        /// </summary>
        public struct StockTaking
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.StockTaking
            /// </summary>
            public static SAPbobsCOM.StockTaking TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.StockTaking)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oStockTaking);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="itemCode">
            /// The item code.
            /// </param>
            /// <param name="warehouseCode">
            /// The warehouse code.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string itemCode, string warehouseCode)
            {
                return TemplateObject.GetByKey(itemCode, warehouseCode);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="itemCode">
            /// The item code.
            /// </param>
            /// <param name="warehouseCode">
            /// The warehouse code.
            /// </param>
            public static SAPbobsCOM.StockTaking GetByKey(string itemCode, string warehouseCode)
            {
                SAPbobsCOM.StockTaking tmp = TemplateObject;
                if (tmp.GetByKey(itemCode, warehouseCode))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of stock transfer with fields containing general information about stock transfers between warehouses
        /// </summary>
        public struct StockTransfer
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.StockTransfer
            /// </summary>
            public static SAPbobsCOM.StockTransfer TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.StockTransfer)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oStockTransfer);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.StockTransfer GetByKey(int key)
            {
                SAPbobsCOM.StockTransfer tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The teams.
        /// </summary>
        public struct Teams
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.Teams TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Teams)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oTeams);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.Teams GetByKey(int key)
            {
                SAPbobsCOM.Teams tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of territories, with fields indicating the code of a territory and its description
        /// </summary>
        public struct Territories
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.Territories
            /// </summary>
            public static SAPbobsCOM.Territories TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Territories)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oTerritories);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the Territory with the specified key exists
            /// </summary>
            /// <param name = "key">The territory code</param>
            /// <returns>True if the territory with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the Territory with the specified territory code in an Territories type
            /// </summary>
            /// <param name = "key">The territory code</param>
            /// <returns>A Territories instance corresponding to the Territory with the specified key. If no Territory is found returns null.</returns>
            public static SAPbobsCOM.Territories GetByKey(int key)
            {
                SAPbobsCOM.Territories tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of roles and predefined rules for authorization groups assigned to users
        /// </summary>
        public struct UserDefaultGroups
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.UserDefaultGroups
            /// </summary>
            public static SAPbobsCOM.UserDefaultGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.UserDefaultGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserDefaultGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.UserDefaultGroups GetByKey(string key)
            {
                SAPbobsCOM.UserDefaultGroups tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of languages with alphabetic fields containing the name and code which identifies the language
        /// </summary>
        public struct UserLanguages
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.UserLanguages TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.UserLanguages)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserLanguages);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.UserLanguages GetByKey(int key)
            {
                SAPbobsCOM.UserLanguages tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The user permission tree.
        /// </summary>
        public struct UserPermissionTree
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.UserPermissionTree TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.UserPermissionTree)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.UserPermissionTree GetByKey(string key)
            {
                SAPbobsCOM.UserPermissionTree tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of user queries, with alphabetic fields describing user queries defined in the Query Generator
        /// </summary>
        public struct UserQueries
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.UserQueries TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.UserQueries)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserQueries);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <param name="queryCategory">
            /// The query category.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key, int queryCategory)
            {
                return TemplateObject.GetByKey(key, queryCategory);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <param name="queryCategory">
            /// The query category.
            /// </param>
            public static SAPbobsCOM.UserQueries GetByKey(int key, int queryCategory)
            {
                SAPbobsCOM.UserQueries tmp = TemplateObject;
                if (tmp.GetByKey(key, queryCategory))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of users with alphabetic and numeric fields providing full details about users
        /// </summary>
        public struct Users
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SABpbobsCOM.Users
            /// </summary>
            public static SAPbobsCOM.Users TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Users)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUsers);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the user with the specified key exists
            /// </summary>
            /// <param name = "key">The internal key</param>
            /// <returns>True if the user with the specified key exists, false otherwise</returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            ///   Return the user with the specified internal key in an SABpbobsCOM.Users type
            /// </summary>
            /// <param name = "key">The internal key</param>
            /// <returns>A SABpbobsCOM.Users instance corresponding to the user with the specified key. If no user is found returns null.</returns>
            public static SAPbobsCOM.Users GetByKey(int key)
            {
                SAPbobsCOM.Users tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            /// <summary>
            ///   Return the user with the specified user name in an SABpbobsCOM.Users type
            /// </summary>
            /// <param name = "userName">The user code</param>
            /// <returns>A SABpbobsCOM.Users instance corresponding to the user with the specified user code. If no user is found returns null.</returns>
            public static SAPbobsCOM.Users GetByKey(string userName)
            {
                SAPbobsCOM.Users tmp = TemplateObject;
                // The user name is resolved to its internal key first, because the Users object
                // loads by internal key.
                var recsetcommand = new B1RecordsetCommand("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = @UserName");
                recsetcommand.AddParameter("@UserName", userName);
                // An unknown user name gives 0, and the lookup below then fails and returns null.
                int newKey = recsetcommand.ExecuteAndGetIntegerValue();

                if (tmp.GetByKey(newKey))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of VAT groups, with fields containing rules, methods and ratios for VAT calculations
        /// </summary>
        public struct VatGroups
        {
            #region Public Properties

            /// <summary>
            /// Gets the template object.
            /// </summary>
            /// <value>The template object.</value>
            public static SAPbobsCOM.VatGroups TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.VatGroups)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVatGroups);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            public static SAPbobsCOM.VatGroups GetByKey(string code)
            {
                SAPbobsCOM.VatGroups tmp = TemplateObject;
                if (tmp.GetByKey(code))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The warehouse locations.
        /// </summary>
        public struct WarehouseLocations
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.WarehouseLocations TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.WarehouseLocations)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouseLocations);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.WarehouseLocations GetByKey(int key)
            {
                SAPbobsCOM.WarehouseLocations tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of warehouses, where business owner maintains inventory with similar accounting characteristics
        /// </summary>
        public struct Warehouses
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.Warehouses
            /// </summary>
            public static SAPbobsCOM.Warehouses TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.Warehouses)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouses);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            ///   Verifies if the warehouse with the specified key exists
            /// </summary>
            /// <param name = "code">The code</param>
            /// <returns>True if the warehouse with the specified key exists, false otherwise</returns>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            ///   Return the warehouse with the specified code in an Warehouses type
            /// </summary>
            /// <param name = "code">The code</param>
            /// <returns>A Warehouses instance corresponding to the warehouse with the specified key. If no warehouse is found returns null.</returns>
            public static SAPbobsCOM.Warehouses GetByKey(string code)
            {
                SAPbobsCOM.Warehouses tmp = TemplateObject;
                if (tmp.GetByKey(code))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The weight measures.
        /// </summary>
        public struct WeightMeasures
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.WeightMeasures TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.WeightMeasures)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWeightMeasures);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.WeightMeasures GetByKey(int key)
            {
                SAPbobsCOM.WeightMeasures tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The withholding tax codes.
        /// </summary>
        public struct WithholdingTaxCodes
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.WithholdingTaxCodes TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.WithholdingTaxCodes)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWithholdingTaxCodes);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            public static SAPbobsCOM.WithholdingTaxCodes GetByKey(string code)
            {
                SAPbobsCOM.WithholdingTaxCodes tmp = TemplateObject;
                if (tmp.GetByKey(code))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The wizard payment methods.
        /// </summary>
        public struct WizardPaymentMethods
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object.
            /// </summary>
            public static SAPbobsCOM.WizardPaymentMethods TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.WizardPaymentMethods)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWizardPaymentMethods);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(string code)
            {
                return TemplateObject.GetByKey(code);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            public static SAPbobsCOM.WizardPaymentMethods GetByKey(string code)
            {
                SAPbobsCOM.WizardPaymentMethods tmp = TemplateObject;
                if (tmp.GetByKey(code))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   File of work orders
        /// </summary>
        public struct WorkOrders
        {
            #region Public Properties

            /// <summary>
            ///   Gets the template object of type SAPbobsCOM.WorkOrders
            /// </summary>
            public static SAPbobsCOM.WorkOrders TemplateObject
            {
                get
                {
                    return (SAPbobsCOM.WorkOrders)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWorkOrders);
                }
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The exist.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            /// <returns>
            /// The exist.
            /// </returns>
            public static bool Exist(int key)
            {
                return TemplateObject.GetByKey(key);
            }

            /// <summary>
            /// The get by key.
            /// </summary>
            /// <param name="key">
            /// The key.
            /// </param>
            public static SAPbobsCOM.WorkOrders GetByKey(int key)
            {
                SAPbobsCOM.WorkOrders tmp = TemplateObject;
                if (tmp.GetByKey(key))
                {
                    return tmp;
                }

                GC.Collect();
                return null;
            }

            #endregion
        }

        /// <summary>
        ///   The documents.
        /// </summary>
        public struct Documents
        {
            #region Public Methods and Operators

            /// <summary>
            /// Gets a documents template object of the given type.
            /// </summary>
            /// <param name="type">The document type.</param>
            /// <returns>A new SAPbobsCOM.Documents object of the given type.</returns>
            public static SAPbobsCOM.Documents GetTemplateObject(SAPbobsCOM.BoObjectTypes type)
            {
                // The caller must pass a document type, since the result is cast to Documents and
                // any other business object fails the cast.
                return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(type);
            }

            /// <summary>
            /// Gets the document of the given type with the given doc entry.
            /// </summary>
            /// <param name="type">The document type.</param>
            /// <param name="docEntry">The doc entry.</param>
            /// <returns>The document if found, null otherwise.</returns>
            public static SAPbobsCOM.Documents GetDocumentByDocEntry(SAPbobsCOM.BoObjectTypes type, int docEntry)
            {
                SAPbobsCOM.Documents docs = GetTemplateObject(type);
                // On a miss the object is dropped without the forced collection the typed lookups
                // do.
                if (!docs.GetByKey(docEntry))
                {
                    return null;
                }

                return docs;
            }

            /// <summary>
            /// Gets the document of the given type with the given doc number.
            /// </summary>
            /// <param name="type">The document type.</param>
            /// <param name="docNumber">The doc number.</param>
            /// <returns>The document if found, null otherwise.</returns>
            public static SAPbobsCOM.Documents GetDocumentByDocNumber(SAPbobsCOM.BoObjectTypes type, int docNumber)
            {
                SAPbobsCOM.Documents docs = GetTemplateObject(type);
                // The number is turned into a DocEntry first; a missing number gives 0, the lookup
                // fails, and null is returned.
                if (!docs.GetByKey(GetDocEntryFromDocNumber(type, docNumber.ToString(CultureInfo.InvariantCulture))))
                {
                    return null;
                }

                return docs;
            }

            /// <summary>
            /// Gets the document of the given type with the given doc number and series.
            /// </summary>
            /// <param name="type">The document type.</param>
            /// <param name="docNumber">The doc number.</param>
            /// <param name="series">The series.</param>
            /// <returns>The document if found, null otherwise.</returns>
            public static SAPbobsCOM.Documents GetDocumentByDocNumber(SAPbobsCOM.BoObjectTypes type, int docNumber, int series)
            {
                SAPbobsCOM.Documents docs = GetTemplateObject(type);
                // Number and series together select one document before it is loaded by key.
                if (!docs.GetByKey(GetDocEntryFromDocNumber(type, docNumber.ToString(CultureInfo.InvariantCulture), series)))
                {
                    return null;
                }

                return docs;
            }

            /// <summary>
            /// Gets the name of the table from form type.
            /// </summary>
            /// <param name="formTypeEx">The form type ex.</param>
            /// <returns>System.String.</returns>
            public static string GetTableNameFromFormType(string formTypeEx)
            {
                // The lookup is passed to SBO.ID.Table unchanged.
                return SBO.ID.Table.GetFromFormType(formTypeEx);
            }

            /// <summary>
            /// Gets the name of the table from document type.
            /// </summary>
            /// <param name="type">The type.</param>
            /// <returns>System.String.</returns>
            public static string GetTableNameFromDocumentType(SAPbobsCOM.BoObjectTypes type)
            {
                string result;
                // Only the document types listed here are supported; any other type throws, which
                // also stops the lookup helpers below.
                switch (type)
                {
                    // A/R Invoices
                    case SAPbobsCOM.BoObjectTypes.oInvoices:
                        result = "OINV";
                        break;

                    // A/R Credit Memos
                    case SAPbobsCOM.BoObjectTypes.oCreditNotes:
                        result = "ORIN";
                        break;

                    // A/R Deliveries
                    case SAPbobsCOM.BoObjectTypes.oDeliveryNotes:
                        result = "ODLN";
                        break;

                    // A/R Returns
                    case SAPbobsCOM.BoObjectTypes.oReturns:
                        result = "ORDN";
                        break;

                    // A/R Orders
                    case SAPbobsCOM.BoObjectTypes.oOrders:
                        result = "ORDR";
                        break;

                    // A/R Quotations
                    case SAPbobsCOM.BoObjectTypes.oQuotations:
                        result = "OQUT";
                        break;

                    // A/P Invoices
                    case SAPbobsCOM.BoObjectTypes.oPurchaseInvoices:
                        result = "OPCH";
                        break;

                    // A/P Correction Invoices
                    case SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoice:
                    // Both correction purchase invoices and their reversals are stored in the same
                    // header table as ordinary purchase invoices.
                    case SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoiceReversal:
                        result = "OPCH";
                        break;

                    // A/P - Credit Memos
                    case SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes:
                        result = "ORPC";
                        break;

                    // A/P - Deliveries
                    case SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes:
                        result = "OPDN";
                        break;

                    // A/P - Returns
                    case SAPbobsCOM.BoObjectTypes.oPurchaseReturns:
                        result = "ORPD";
                        break;

                    // A/P - Purchase Order
                    case SAPbobsCOM.BoObjectTypes.oPurchaseOrders:
                        result = "OPOR";
                        break;

                    // Inventory - Goods Receipt
                    case SAPbobsCOM.BoObjectTypes.oInventoryGenEntry:
                        result = "OIGN";
                        break;

                    // Inventory - Goods Issue
                    case SAPbobsCOM.BoObjectTypes.oInventoryGenExit:
                        result = "OIGE";
                        break;

                    // Drafts
                    case SAPbobsCOM.BoObjectTypes.oDrafts:
                        result = "ODRF";
                        break;

                    // A/R DownPayment
                    case SAPbobsCOM.BoObjectTypes.oDownPayments:
                        result = "ODPI";
                        break;

                    // A/P DownPayment
                    case SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments:
                        result = "ODPO";
                        break;

                    // A/P Quotation
                    case SAPbobsCOM.BoObjectTypes.oPurchaseQuotations:
                        result = "OPQT";
                        break;

                    // Stock Transfers
                    case SAPbobsCOM.BoObjectTypes.oStockTransfer:
                        result = "OWTR";
                        break;

                    case SAPbobsCOM.BoObjectTypes.oInventoryTransferRequest:
                        result = "OWTQ";
                        break;

                    // Production Orders
                    case SAPbobsCOM.BoObjectTypes.oProductionOrders:
                        result = "OWOR";
                        break;

                    // Purchase Requests
                    case SAPbobsCOM.BoObjectTypes.oPurchaseRequest:
                        result = "OPRQ";
                        break;

                    default:
                        // The message includes the rejected type so it is clear which mapping is
                        // missing.
                        throw new Exception("Document type not implemented in SBO_Functions Yet: " + type);
                }

                return result;
            }

            /// <summary>
            /// Gets the name of the lines table from form type.
            /// </summary>
            /// <param name="formTypeEx">The form type ex.</param>
            /// <returns>The lines table name, or an empty string if the form type is unknown.</returns>
            public static string GetLinesTableFromFormType(string formTypeEx)
            {
                string result;
                // Form types are matched as strings, and several forms share one lines table, for
                // example "133", "60090" and "60091" all give INV1.
                switch (formTypeEx)
                {
                    case "133":
                        result = "INV1";
                        break;

                    case "60090":
                        result = "INV1";
                        break;

                    case "179":
                        result = "RIN1";
                        break;

                    case "140":
                        result = "DLN1";
                        break;

                    case "180":
                        result = "RDN1";
                        break;

                    case "139":
                        result = "RDR1";
                        break;

                    case "149":
                        result = "QUT1";
                        break;

                    // Both forms "65308" and "65300" read the sales down payment lines table.
                    case "65308":
                        result = "DPI1";
                        break;

                    case "65300":
                        result = "DPI1";
                        break;

                    case "60091":
                        result = "INV1";
                        break;

                    case "141":
                        result = "PCH1";
                        break;

                    // Both forms "65309" and "65301" read the purchase down payment lines table.
                    case "65309":
                        result = "DPO1";
                        break;

                    case "65301":
                        result = "DPO1";
                        break;

                    case "181":
                        result = "RPC1";
                        break;

                    case "143":
                        result = "PDN1";
                        break;

                    case "182":
                        result = "RPD1";
                        break;

                    case "540000988":
                        result = "PQT1";
                        break;

                    case "142":
                        result = "POR1";
                        break;

                    case "60092":
                        result = "PCH1";
                        break;

                    case "721":
                        result = "IGN1";
                        break;

                    case "720":
                        result = "IGE1";
                        break;

                    // An unknown form type gives an empty string instead of an exception, so
                    // callers must check for it before building SQL.
                    default:
                        result = string.Empty;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Return the doc number for the specified doc entry and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docEntry">The doc entry</param>
            /// <returns>The Doc Number if found, 0 otherwise.</returns>
            public static int GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry)
            {
                // The document key is bound as a parameter; the table name comes from the fixed
                // mapping above.
                var command = new DataLayerCommand("SELECT DocNum FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry= @DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Return the doc number for the specified doc entry and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docEntry">The doc entry</param>
            /// <param name="series">Out parameters for series</param>
            /// <returns>The Doc Number if found, 0 otherwise</returns>
            public static int GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry, out int series)
            {
                // Both outputs start at zero, which is what the caller gets when no row matches.
                series = 0;
                int docNumber = 0;

                var command = new DataLayerCommand("SELECT DocNum, Series FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry= @DocEntry");
                command.AddParameter("@DocEntry", docEntry);
                // The record is disposed when the block ends, whether or not a row came back.
                using (var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command))
                {
                    // With no row, series and document number keep their zero defaults.
                    if (record.HasRow)
                    {
                        series = record.GetValueAsInteger("Series");
                        docNumber = record.GetValueAsInteger("DocNum");
                    }
                }

                // A collection is forced after reading, as in the other lookups that finish with
                // COM objects.
                GC.Collect();
                return docNumber;
            }

            /// <summary>
            /// Return the doc entry for the specified doc number and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docNumber">The doc number</param>
            /// <returns>The DocEntry if the document exists, 0 otherwise</returns>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber)
            {
                var command = new DataLayerCommand("SELECT DocEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum= @DocNum");
                command.AddParameter("@DocNum", docNumber);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Return the doc entry for the specified doc number and document type
            /// </summary>
            /// <param name="type">The document type (SAPbobsCOM.BoObjectTypes)</param>
            /// <param name="docNumber">The doc number</param>
            /// <param name="series">The series</param>
            /// <returns>The DocEntry if the document exists, 0 otherwise</returns>
            public static int GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes type, string docNumber, int series)
            {
                var command = new DataLayerCommand("SELECT DocEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum = @DocNum AND Series = @Series");
                // Series is bound as invariant-culture text, like the payment overload.
                command.AddParameter("@DocNum", docNumber);
                command.AddParameter("@Series", series.ToString(CultureInfo.InvariantCulture));
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
            }

            /// <summary>
            /// Returns if a document (of a given type) exists with a given DocNum
            /// </summary>
            /// <param name="type">The type.</param>
            /// <param name="docNum">The doc num.</param>
            /// <returns>True if a document (of the given type) exists with the given doc number, false otherwise</returns>
            public static bool ExistDocumentWithDocNum(SAPbobsCOM.BoObjectTypes type, string docNum)
            {
                // Any count above zero counts as existing, so a number repeated in several series
                // still returns true.
                var command = new DataLayerCommand("SELECT count(*) FROM " + GetTableNameFromDocumentType(type) + " WHERE DocNum = @DocNum");
                // A null number is bound as an empty string and matches nothing.
                command.AddParameter("@DocNum", docNum ?? string.Empty);
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command) != 0;
            }

            /// <summary>
            /// Returns if a document (of a given type) exists with a given DocEntry
            /// </summary>
            /// <param name="type">The type.</param>
            /// <param name="docEntry">The doc entry.</param>
            /// <returns>True if a document (of the given type) exists with the given doc entry, false otherwise</returns>
            public static bool ExistDocumentWithDocEntry(SAPbobsCOM.BoObjectTypes type, string docEntry)
            {
                var command = new DataLayerCommand("SELECT count(*) FROM " + GetTableNameFromDocumentType(type) + " WHERE DocEntry = @DocEntry");
                // A null entry is bound as an empty string, so the answer is false.
                command.AddParameter("@DocEntry", docEntry ?? string.Empty);
                // A non-zero count means the entry exists.
                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command) != 0;
            }

            #endregion

            /// <summary>
            /// The inventory.
            /// </summary>
            public struct Inventory
            {
                /// <summary>
                /// The inventory gen exit.
                /// </summary>
                public struct InventoryGenExit
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryGenExit);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        // This reads the goods issue through its own template object and keeps no
                        // loaded state.
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        // The unreturned document object is released by the forced collection.
                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The inventory gen entry.
                /// </summary>
                public struct InventoryGenEntry
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryGenEntry);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }
            }

            /// <summary>
            /// The drafts.
            /// </summary>
            public struct Drafts
            {
                #region Public Properties

                /// <summary>
                ///   Gets the template object.
                /// </summary>
                public static SAPbobsCOM.Documents TemplateObject
                {
                    get
                    {
                        return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDrafts);
                    }
                }

                #endregion

                #region Public Methods and Operators

                /// <summary>
                /// The exist.
                /// </summary>
                /// <param name="docEntry">
                /// The doc entry.
                /// </param>
                /// <returns>
                /// The exist.
                /// </returns>
                public static bool Exist(int docEntry)
                {
                    // Drafts use a separate object type, so a draft's entry does not match the
                    // final document with the same number.
                    return TemplateObject.GetByKey(docEntry);
                }

                /// <summary>
                /// The get by key.
                /// </summary>
                /// <param name="docEntry">
                /// The doc entry.
                /// </param>
                public static SAPbobsCOM.Documents GetByKey(int docEntry)
                {
                    SAPbobsCOM.Documents tmp = TemplateObject;
                    if (tmp.GetByKey(docEntry))
                    {
                        return tmp;
                    }

                    GC.Collect();
                    return null;
                }

                #endregion
            }

            /// <summary>
            /// The purchase.
            /// </summary>
            public struct Purchase
            {
                /// <summary>
                /// The request.
                /// </summary>
                public struct Request
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            // Purchase requests use the same Documents interface as the other
                            // purchase documents.
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseRequest);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The down payment.
                /// </summary>
                public struct DownPayment
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The credit notes.
                /// </summary>
                public struct CreditNotes
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The delivery notes.
                /// </summary>
                public struct DeliveryNotes
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The invoices.
                /// </summary>
                public struct Invoices
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseInvoices);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The orders.
                /// </summary>
                public struct Orders
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The quotations.
                /// </summary>
                public struct Quotations
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseQuotations);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The returns.
                /// </summary>
                public struct Returns
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseReturns);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The correction invoice.
                /// </summary>
                public struct CorrectionInvoice
                {
                    #region Public Properties

                    /// <summary>
                    /// Gets the template object.
                    /// </summary>
                    /// <value>The template object.</value>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            // The correction invoice has its own object type even though its table
                            // maps to the purchase invoice table.
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoice);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The correction invoice reversal.
                /// </summary>
                public struct CorrectionInvoiceReversal
                {
                    #region Public Properties

                    /// <summary>
                    /// Gets the template object.
                    /// </summary>
                    /// <value>The template object.</value>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            // Reversals also use their own object type over the same purchase
                            // invoice table.
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoiceReversal);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }
            }

            /// <summary>
            /// The sales.
            /// </summary>
            public struct Sales
            {
                /// <summary>
                /// The down payment.
                /// </summary>
                public struct DownPayment
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDownPayments);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The returns.
                /// </summary>
                public struct Returns
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oReturns);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The orders.
                /// </summary>
                public struct Orders
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The quotations.
                /// </summary>
                public struct Quotations
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQuotations);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The invoices.
                /// </summary>
                public struct Invoices
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInvoices);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The delivery notes.
                /// </summary>
                public struct DeliveryNotes
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeliveryNotes);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The correction invoice.
                /// </summary>
                public struct CorrectionInvoice
                {
                    #region Public Properties

                    /// <summary>
                    /// Gets the template object.
                    /// </summary>
                    /// <value>The template object.</value>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            // This is the sales correction invoice object type, kept apart from
                            // the purchase one above.
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionInvoice);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The correction invoice reversal.
                /// </summary>
                public struct CorrectionInvoiceReversal
                {
                    #region Public Properties

                    /// <summary>
                    /// Gets the template object.
                    /// </summary>
                    /// <value>The template object.</value>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionInvoiceReversal);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }

                /// <summary>
                /// The credit notes.
                /// </summary>
                public struct CreditNotes
                {
                    #region Public Properties

                    /// <summary>
                    ///   Gets the template object.
                    /// </summary>
                    public static SAPbobsCOM.Documents TemplateObject
                    {
                        get
                        {
                            return (SAPbobsCOM.Documents)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditNotes);
                        }
                    }

                    #endregion

                    #region Public Methods and Operators

                    /// <summary>
                    /// The exist.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    /// <returns>
                    /// The exist.
                    /// </returns>
                    public static bool Exist(int docEntry)
                    {
                        return TemplateObject.GetByKey(docEntry);
                    }

                    /// <summary>
                    /// The get by key.
                    /// </summary>
                    /// <param name="docEntry">
                    /// The doc entry.
                    /// </param>
                    public static SAPbobsCOM.Documents GetByKey(int docEntry)
                    {
                        SAPbobsCOM.Documents tmp = TemplateObject;
                        if (tmp.GetByKey(docEntry))
                        {
                            return tmp;
                        }

                        GC.Collect();
                        return null;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        ///   Tax invoices -A library for accessing tax invoice details
        /// </summary>
        public struct TaxInvoices
        {
            /// <summary>
            /// Tax invoices linked to sales documents.
            /// </summary>
            public struct SalesTaxInvoice
            {
                #region Public Properties

                /// <summary>
                ///   Gets the template object.
                /// </summary>
                public static SAPbobsCOM.TaxInvoices TemplateObject
                {
                    get
                    {
                        // Sales and purchase tax invoices share the TaxInvoices interface and
                        // differ only in the object type asked for.
                        return (SAPbobsCOM.TaxInvoices)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxInvoice);
                    }
                }

                #endregion

                #region Public Methods and Operators

                /// <summary>
                /// The exist.
                /// </summary>
                /// <param name="docEntry">
                /// The doc entry.
                /// </param>
                /// <returns>
                /// The exist.
                /// </returns>
                public static bool Exist(int docEntry)
                {
                    return TemplateObject.GetByKey(docEntry);
                }

                /// <summary>
                /// The get by key.
                /// </summary>
                /// <param name="docEntry">
                /// The doc entry.
                /// </param>
                public static SAPbobsCOM.TaxInvoices GetByKey(int docEntry)
                {
                    SAPbobsCOM.TaxInvoices tmp = TemplateObject;
                    if (tmp.GetByKey(docEntry))
                    {
                        return tmp;
                    }

                    GC.Collect();
                    return null;
                }

                #endregion
            }

            /// <summary>
            /// Tax invoices linked to purchase documents.
            /// </summary>
            public struct PurchaseTaxInvoice
            {
                #region Public Properties

                /// <summary>
                ///   Gets the template object.
                /// </summary>
                public static SAPbobsCOM.TaxInvoices TemplateObject
                {
                    get
                    {
                        // The purchase variant asks for the purchase tax invoice type.
                        return (SAPbobsCOM.TaxInvoices)Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseTaxInvoice);
                    }
                }

                #endregion

                #region Public Methods and Operators

                /// <summary>
                /// The exist.
                /// </summary>
                /// <param name="docEntry">
                /// The doc entry.
                /// </param>
                /// <returns>
                /// The exist.
                /// </returns>
                public static bool Exist(int docEntry)
                {
                    return TemplateObject.GetByKey(docEntry);
                }

                /// <summary>
                /// The get by key.
                /// </summary>
                /// <param name="docEntry">
                /// The doc entry.
                /// </param>
                public static SAPbobsCOM.TaxInvoices GetByKey(int docEntry)
                {
                    SAPbobsCOM.TaxInvoices tmp = TemplateObject;
                    if (tmp.GetByKey(docEntry))
                    {
                        return tmp;
                    }

                    GC.Collect();
                    return null;
                }

                #endregion
            }
        }
    }
}
