/*
 * Applies one bulk edit, described by a GlAccountSettings object, to a list of chart-of-accounts
 * entries through the DI API and reports a result per account. UpdateAccounts stores the settings
 * in the static Settings property before anything else, because every Set* helper reads it instead
 * of taking a parameter; two overlapping calls would therefore share one settings object. Each
 * account is loaded by key, then SetData applies header fields, detail fields, advanced properties
 * and UDFs in a fixed order before Update is called. UDF values may be literals, copies of an
 * account property, or the result of a SQL query in which Dockey@ is replaced by the account code.
 */
namespace MasterDataManager.GlAccountDataManager.Control {
    using MasterDataManager.GlAccountDataManager.Model;
    using MasterDataManager.LRF;
    using MasterDataManager.SharedMasterData.Control;
    using MasterDataManager.SharedMasterData.Model;
    using SAPbobsCOM;
    using SBO;
    using SBO.Businesslogic;
    using static SBO.Businesslogic.UdfHelper;
    using SBO.DataAccess;
    using SBO.DI;
    using SBO.UI;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    public class GlAccountUpdateController
    {
        /// <summary>
        /// Shared state for all Set* helpers; UpdateAccounts overwrites it on every call.
        /// </summary>
        public static GlAccountSettings Settings
        {
            get;
            set;
        }

        /// <summary>
        /// Returns one entry per input account, in input order. An empty list yields an empty
        /// collection and, with transactions on, a commit, since the error count is zero.
        /// </summary>
        public static ResultEntryCollection UpdateAccounts(GlAccountSettings settings, List<GlAccountGridObject> accountsToUpdate)
        {
            Settings = settings;
            ResultEntryCollection resultEntryCollection = new ResultEntryCollection();
            if (Settings.UseTransactions)
            {
                Transactions.Start();
            }
            try
            {
                for(int i = 0;i < accountsToUpdate.Count;i++)
                {
                    // Arguments are the 1-based position and the total, so the third of ten
                    // accounts passes 3 and 10.
                    Notification.StatusbarWarning(string.Format(Translation.UpdatingGlAccountPleaseWait, i + 1, accountsToUpdate.Count));
                    GlAccountGridObject glAccountGridObject = accountsToUpdate[i];
                    // A null result means no account has this key; it is recorded as a failure and
                    // Update is never called for it.
                    ChartOfAccounts chartOfAccounts = B1BusinessObjects.ChartOfAccounts.GetByKey(glAccountGridObject.Number);
                    if(chartOfAccounts != null)
                    {
                        SetData(chartOfAccounts);
                        // A nonzero return from Update signals failure, and GetLastError is read
                        // straight away so the description belongs to this call.
                        if(chartOfAccounts.Update() != 0)
                        {
                            resultEntryCollection.Add(new ResultEntry(false, GetLastError.ErrorDescription, glAccountGridObject.NumberFormatted, glAccountGridObject.Name, null));
                            if (Settings.UseTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            resultEntryCollection.Add(new ResultEntry(true, Translation.ExecutedSuccessful, glAccountGridObject.NumberFormatted, glAccountGridObject.Name, null));
                        }
                    }
                    else
                    {
                        resultEntryCollection.Add(new ResultEntry(false, Translation.GlAccountNotFound, glAccountGridObject.NumberFormatted, glAccountGridObject.Name, null));
                    }
                }

                // Commit is all-or-nothing: a single failure, including an account that was not
                // found, rolls back every account updated in this call.
                if (Settings.UseTransactions)
                {
                    if (resultEntryCollection.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        // Only successful entries get the note, because the rollback undoes their
                        // changes; failed entries already carry their own error text.
                        foreach(ResultEntry resultEntry in Enumerable.Where<ResultEntry>(resultEntryCollection, (ResultEntry t) => {
                            return t.Success;
                        } ))
                        {
                            resultEntry.Note = resultEntry.Note + " (" + Translation.RollbackDueToTransaction + ")";
                        }
                        Transactions.EndAndRollback();
                    }
                }
                return resultEntryCollection;
            }
            catch
            {
                // Any exception, including the rewrapped UDF COM errors and cast failures from
                // SetUdfs, ends in a rollback and is rethrown, so the caller gets no result
                // collection.
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// UDFs are set last, so a PROPERTY: UDF reads the account after the earlier setters
        /// changed it; for example, it copies the new AccountType rather than the stored one.
        /// </summary>
        private static void SetData(ChartOfAccounts account)
        {
            SetConfidential(account);
            SetAccountType(account);
            SetProject(account);
            SetDimension1(account);
            SetDimension2(account);
            SetDimension3(account);
            SetDimension4(account);
            SetDimension5(account);
            SetCategory(account);
            SetRelevantToBudget(account);
            SetAdavanced(account);
            SetUdfs(account);
        }

        private static void SetConfidential(ChartOfAccounts account)
        {
            // -999 means leave the field as it is; any other value is cast directly to
            // BoYesNoEnum.
            if (Settings.GlAccountHeader.Confidential != -999)
            {
                account.Protected = (BoYesNoEnum)Settings.GlAccountHeader.Confidential;
            }
        }

        private static void SetAccountType(ChartOfAccounts account)
        {
            if (Settings.GlAccountHeader.AccountType != -999)
            {
                account.AccountType = (BoAccountTypes)Settings.GlAccountHeader.AccountType;
            }
        }

        private static void SetProject(ChartOfAccounts account)
        {
            // Runs only when ProjectChange is set, so an empty project can be applied on purpose
            // to clear the code.
            if (Settings.GlAccountHeader.ProjectChange)
            {
                account.ProjectCode = Settings.GlAccountHeader.Project;
                // Relevance follows the code: a blank or whitespace project turns relevance off,
                // and any other code turns it on.
                account.ProjectRelevant = string.IsNullOrWhiteSpace(Settings.GlAccountHeader.Project) ? BoYesNoEnum.tNO : BoYesNoEnum.tYES;
            }
        }

        private static void SetDimension1(ChartOfAccounts account)
        {
            // Three-way rule: null or empty clears the code and turns the distribution rule off,
            // "X" leaves both untouched, and any other value, such as "A1", becomes the code with
            // the rule turned on.
            if (string.IsNullOrEmpty(Settings.GlAccountHeader.Dimension1))
            {
                account.DistributionRuleRelevant = BoYesNoEnum.tNO;
                account.LoadingFactorCode = string.Empty;
                return;
            }
            if (Settings.GlAccountHeader.Dimension1 != "X")
            {
                account.DistributionRuleRelevant = BoYesNoEnum.tYES;
                account.LoadingFactorCode = Settings.GlAccountHeader.Dimension1;
            }
        }

        /// <summary>
        /// Dimensions 2 to 5 apply the same empty, "X" or code rule as dimension 1 to their own
        /// DistributionRuleNRelevant and LoadingFactorCodeN pair.
        /// </summary>
        private static void SetDimension2(ChartOfAccounts account)
        {
            if (string.IsNullOrEmpty(Settings.GlAccountHeader.Dimension2))
            {
                account.DistributionRule2Relevant = BoYesNoEnum.tNO;
                account.LoadingFactorCode2 = string.Empty;
                return;
            }
            if (Settings.GlAccountHeader.Dimension2 != "X")
            {
                account.DistributionRule2Relevant = BoYesNoEnum.tYES;
                account.LoadingFactorCode2 = Settings.GlAccountHeader.Dimension2;
            }
        }

        private static void SetDimension3(ChartOfAccounts account)
        {
            if (string.IsNullOrEmpty(Settings.GlAccountHeader.Dimension3))
            {
                account.DistributionRule3Relevant = BoYesNoEnum.tNO;
                account.LoadingFactorCode3 = string.Empty;
                return;
            }
            if (Settings.GlAccountHeader.Dimension3 != "X")
            {
                account.DistributionRule3Relevant = BoYesNoEnum.tYES;
                account.LoadingFactorCode3 = Settings.GlAccountHeader.Dimension3;
            }
        }

        private static void SetDimension4(ChartOfAccounts account)
        {
            if (string.IsNullOrEmpty(Settings.GlAccountHeader.Dimension4))
            {
                account.DistributionRule4Relevant = BoYesNoEnum.tNO;
                account.LoadingFactorCode4 = string.Empty;
                return;
            }
            if (Settings.GlAccountHeader.Dimension4 != "X")
            {
                account.DistributionRule4Relevant = BoYesNoEnum.tYES;
                account.LoadingFactorCode4 = Settings.GlAccountHeader.Dimension4;
            }
        }

        private static void SetDimension5(ChartOfAccounts account)
        {
            if (string.IsNullOrEmpty(Settings.GlAccountHeader.Dimension5))
            {
                account.DistributionRule5Relevant = BoYesNoEnum.tNO;
                account.LoadingFactorCode5 = string.Empty;
                return;
            }
            if (Settings.GlAccountHeader.Dimension5 != "X")
            {
                account.DistributionRule5Relevant = BoYesNoEnum.tYES;
                account.LoadingFactorCode5 = Settings.GlAccountHeader.Dimension5;
            }
        }

        private static void SetCategory(ChartOfAccounts account)
        {
            // Same -999 convention as the header fields; other values are assigned as the category
            // number unchanged.
            if (Settings.GlAccountDetails.Category != -999)
            {
                account.Category = Settings.GlAccountDetails.Category;
            }
        }

        private static void SetRelevantToBudget(ChartOfAccounts account)
        {
            // -999 leaves the budget flag unchanged; other values are cast to BoYesNoEnum.
            if (Settings.GlAccountDetails.RelevantToBudget != -999)
            {
                account.BudgetAccount = (BoYesNoEnum)Settings.GlAccountDetails.RelevantToBudget;
            }
        }

        private static void SetAdavanced(ChartOfAccounts account)
        {
            // The account code and the IChartOfAccounts interface type are passed along with the
            // account for the advanced settings.
            new SetterAdvanced(Settings.Advanced).SetAdvanced(account, typeof(IChartOfAccounts), account.Code);
        }

        private static void SetUdfs(ChartOfAccounts account)
        {
            // The code is read once and used for the Dockey@ substitution in every SQL-based UDF
            // of this account.
            string accountKey = account.Code;
            Fields fields = account.UserFields.Fields;
            // Only UDFs flagged as changed and holding a non-null value are written; an empty
            // string passes the filter and is written as it is.
            foreach (Udf udf in Enumerable.Where(Settings.Udfs.Udfs, (Udf udf) => {
                return (!udf.Changed ? false : udf.Value != null);
            } ))
            {
                try
                {
                    Type type = typeof(IChartOfAccounts);
                    // The literal text is kept as the value unless one of the two prefixes below
                    // matches.
                    object value = udf.Value;
                    // The "PROPERTY:" prefix is matched case-insensitively. It copies a property
                    // of this account, looked up by name while ignoring case, into the UDF. The
                    // value is then converted to the CLR type the UDF expects; an int or date
                    // cast throws InvalidCastException if the property's type differs.
                    if (udf.Value.ToUpperInvariant().StartsWith("PROPERTY:"))
                    {
                        value = type.InvokeMember(udf.Value.Remove(0, "PROPERTY:".Length), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, account, null, CultureInfo.InvariantCulture);
                        switch (udf.UdfType)
                        {
                            case UdfType.ShortNumber:
                            case UdfType.ShortNumericDbField:
                                {
                                    value = (int)value;
                                    break;
                                }
                            case UdfType.Date:
                                {
                                    value = (DateTime)value;
                                    break;
                                }
                            case UdfType.PriceDbField:
                            case UdfType.SumDbField:
                            case UdfType.QuantityDbField:
                            case UdfType.TaxPercentageDbField:
                            case UdfType.MeasureDbField:
                            case UdfType.PercentageDbField:
                                {
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                }
                            default:
                                {
                                    // Any other UDF type receives the property value as text.
                                    value = value.ToString();
                                    break;
                                }
                        }
                    }
                    // The SQL: prefix is also matched case-insensitively, and a value cannot start
                    // with both prefixes, so at most one branch applies. For example, "sql:SELECT
                    // ... WHERE x = 'Dockey@'" runs with the account code in place of Dockey@, and
                    // the UdfType picks the typed getter.
                    if (udf.Value.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        string sql = udf.Value.Remove(0, "SQL:".Length);
                        sql = ReplaceDocKeyWithData(accountKey, sql);
                        switch (udf.UdfType)
                        {
                            case UdfType.ShortNumber:
                            case UdfType.ShortNumericDbField:
                                {
                                    value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sql, QueryParsingOptions.KeepQuery);
                                    break;
                                }
                            case UdfType.PriceDbField:
                            case UdfType.SumDbField:
                            case UdfType.QuantityDbField:
                            case UdfType.TaxPercentageDbField:
                            case UdfType.MeasureDbField:
                            case UdfType.PercentageDbField:
                                {
                                    value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(sql, QueryParsingOptions.KeepQuery);
                                    break;
                                }
                            case UdfType.Date:
                                {
                                    value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDateTime(sql, QueryParsingOptions.KeepQuery);
                                    break;
                                }
                            default:
                                {
                                    value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql, QueryParsingOptions.KeepQuery);
                                    break;
                                }
                        }
                    }
                    // The field name is the alias with a "U_" prefix, so an alias Region is
                    // written to U_Region.
                    fields.Item(string.Concat("U_", udf.Alias)).Value = value;
                }
                catch (COMException cOMException1)
                {
                    COMException cOMException = cOMException1;
                    // Rewrapping adds the alias and table to the message; only the message text is
                    // carried over, not the original error code or inner exception. Non-COM
                    // exceptions pass through unwrapped.
                    throw new COMException(string.Format("UDF [{0}] on table [{1}] Error: {2}", udf.Alias, udf.Table, cOMException.Message));
                }
            }
        }

        /// <summary>
        /// A null key counts as empty, and single quotes are doubled so that the key fits inside a
        /// SQL string literal; for example, O'1 becomes O''1. Every Dockey@ is replaced, in any
        /// letter case.
        /// </summary>
        public static string ReplaceDocKeyWithData(string key, string replace)
        {
            string escapedKey = (key ?? string.Empty).Replace("'", "''");
            // A match evaluator is used instead of a replacement string, so a "$" in the key is
            // inserted literally rather than read as a substitution pattern.
            return new Regex("Dockey@", RegexOptions.IgnoreCase).Replace(replace, match => escapedKey);
        }
    }
}
