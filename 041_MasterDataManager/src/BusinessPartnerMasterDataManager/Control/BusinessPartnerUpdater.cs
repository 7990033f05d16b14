/*
 * Applies one set of edits to a batch of existing SAP Business One business partners through the
 * DI API. Update loads each key, runs the section setters on the same object in a fixed order,
 * writes advanced settings and user fields, calls Update, and records one ResultEntry per key.
 * Numeric inputs equal to -999, string inputs equal to "X", or a false *Change flag leave the
 * matching field as it is. With transactions enabled, one transaction spans the whole batch and is
 * committed only when no key failed. A change of payment terms group can trigger a second Update
 * that writes back values captured before the change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using SBO.DI;
using static SBO.Businesslogic.UdfHelper;
using MasterDataManager.LRF;

namespace MasterDataManager.BusinessPartnerMasterDataManager.Control
{
	/// <summary>
	/// Keys are business partner codes, and every key receives the same edits from the section
	/// objects passed to the constructor.
	/// </summary>
	public class BusinessPartnerUpdater : DatabaseOperationBase<string>
	{
		private readonly BusinessPartnerHeader _header;
		private readonly BusinessPartnerGeneral _general;
		private readonly BusinessPartnerAccounting _accounting;
		private readonly BusinessPartnerIntrastat _intrastat;
		private readonly BusinessPartnerPaymentTerms _paymentTerms;
		private readonly BusinessPartnerPaymentSystem _paymentSystem;
		/// <summary>
		/// Supplies the property flags that SetProperties writes by key.
		/// </summary>
		private readonly ManagerSettingsProperties _properties;
		/// <summary>
		/// _advanced and _udfs are wrapped anew for each key before being handed to SetterAdvanced
		/// and SetterUdf.
		/// </summary>
		private readonly List<AdvancedProperty> _advanced;
		private readonly List<Udf> _udfs;

		public BusinessPartnerUpdater(List<string> primaryKeys,
			BusinessPartnerHeader header, BusinessPartnerGeneral general, BusinessPartnerAccounting accounting, 
			BusinessPartnerIntrastat intrastat, BusinessPartnerPaymentTerms paymentTerms, BusinessPartnerPaymentSystem paymentSystem, 
			ManagerSettingsProperties properties, List<AdvancedProperty> advanced, List<Udf> udfs, bool useTransactions) : base(primaryKeys, useTransactions)
		{
			_header = header;
			_general = general;
			_accounting = accounting;
			_intrastat = intrastat;
			_paymentTerms = paymentTerms;
			_paymentSystem = paymentSystem;
			_properties = properties;
			_advanced = advanced;
			_udfs = udfs;
		}

		/// <summary>
		/// Runs Update as a separate task started through Task.Factory.StartNew, so a caller can
		/// await the collected results.
		/// </summary>
		public Task<ResultEntryCollection> UpdateAsync()
		{
			return Task<ResultEntryCollection>.Factory.StartNew(Update);
		}

		private ResultEntryCollection Update()
		{
			// The transaction is opened once, before the loop, so every key's update belongs to
			// the same unit of work.
			if (UseTransactions) SBO.DI.Transactions.Start();
			try
			{
				ResultEntryCollection results = new ResultEntryCollection();
				// One-based, so the progress event reports for example 1 of 3 after the first key.
				int index = 1;

				foreach (string primaryKey in PrimaryKeys)
				{
					// Stays empty when the partner is not found or an exception is thrown before
					// CardName is read, so the result entry then carries no display name.
					string friendlyIdOfObject = string.Empty;
					try
					{
						// A null result is reported as not found rather than treated as an error.
						IBusinessPartners bp = GetSapObject(primaryKey);
						if (bp != null)
						{
							friendlyIdOfObject = bp.CardName;
							// SetHeader runs first because it may change CardType, and
							// SetPaymentSystem later picks the payment method field by that same
							// CardType.
							SetHeader(bp);
							SetGeneral(bp);
							// Non-null only when the payment terms group was changed; it then
							// holds the values to restore after the first Update.
							SecondaryPaymentTermResetValues resetValues = SetPaymentTerms(bp);
							SetPaymentSystem(bp);
							SetAccounting(bp);
							SetProperties(bp);
							SetIntrastat(bp);

							// Calling ToString on a string key returns the key unchanged, so both
							// writers receive the plain code.
							SetterAdvanced.Write(new SettingsAdvanced(_advanced), bp, primaryKey.ToString(CultureInfo.InvariantCulture));
							SetterUdf.Write(new ManagerSettingsUdf(_udfs), bp, bp.UserFields.Fields, primaryKey.ToString(CultureInfo.InvariantCulture));

							// The code treats a return value of 0 as success and anything else as
							// failure, reading the details from GetLastError.
							if(bp.Update() == 0)
							{
								// The second Update writes the captured or requested values back
								// after the first one has stored the new payment terms group.
								if(resetValues != null)
								{
									bp.IntrestRatePercent = resetValues.IntrestRatePercent;		// workaround as these are changed to 0 when update is used
									bp.PriceListNum = resetValues.PriceListNum;
									bp.DiscountPercent = resetValues.DiscountPercent;
									bp.CreditLimit = resetValues.CreditLimit;
									bp.MaxCommitment = resetValues.MaxCommitment;
								
									if(bp.Update() == 0)
										results.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey, friendlyIdOfObject));
									else
									{
										results.Add(new ResultEntry(false, SBO.DI.GetLastError.ErrorNumberAndDescription, primaryKey, friendlyIdOfObject));
										// Each failure branch records the error and calls
										// Transactions.Start again, then the loop moves on to the
										// next key; the error is still counted when the batch is
										// committed or rolled back at the end.
										if (UseTransactions) SBO.DI.Transactions.Start();
									}
								}
								else
									results.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey, friendlyIdOfObject));
							}
							else
							{
								results.Add(new ResultEntry(false, SBO.DI.GetLastError.ErrorNumberAndDescription, primaryKey, friendlyIdOfObject));
								if (UseTransactions) SBO.DI.Transactions.Start();
							}
						}
						else
						{
							results.Add(new ResultEntry(false, Translation.BusinessPartnerNotFound, primaryKey));
							if (UseTransactions) SBO.DI.Transactions.Start();
						}
					}
					catch (Exception e)
					{
						// Exceptions from any setter or from Update are caught per key, so one bad
						// partner does not stop the rest of the batch.
						results.Add(new ResultEntry(false, e.Message, primaryKey, friendlyIdOfObject));
						if (UseTransactions) SBO.DI.Transactions.Start();
					}
					// Progress is raised after every key, whether it succeeded or failed.
					base.OnNotifyProgress(new ProgressEventArgs(index, base.PrimaryKeys.Count, ProgressEventArgsType.Minimal));
					index++;
				}
				if (UseTransactions)
				{
					// Example: with three keys and one failure, CountError is 1, so the two
					// successful entries get the rollback note and nothing is kept.
					if (results.CountError == 0)
						SBO.DI.Transactions.EndAndCommit();
					else
					{
						foreach (ResultEntry resultEntry in results.Where(t => t.Success))
							resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);
						SBO.DI.Transactions.EndAndRollback();
					}
				}
				return results;
			}
			catch (Exception)
			{
				// Reached only by exceptions thrown outside the per-key handler, such as from
				// progress notification or the final commit; it rolls back and rethrows to the
				// awaiting caller.
				SBO.DI.Transactions.EndAndRollback();
				throw;
			}
		}

		/// <summary>
		/// Each numeric value is cast straight to the DI field, so it must already be a valid enum
		/// or code value; the domestic/foreign ID is a string and uses its own change flag.
		/// </summary>
		private void SetIntrastat(IBusinessPartners bp)
		{
			if(_intrastat.IntrastatRelevant != -999)
				bp.IntrastatExtension.IntrastatRelevant = (BoYesNoEnum) _intrastat.IntrastatRelevant;
			if (_intrastat.NatureOfTransactions != -999)
				bp.IntrastatExtension.NatureOfTransactions = (int) _intrastat.NatureOfTransactions;
			if (_intrastat.StatisticalProcedure != -999)
				bp.IntrastatExtension.StatisticalProcedure = (int)_intrastat.StatisticalProcedure;
			if (_intrastat.Incoterms != -999)
				bp.IntrastatExtension.Incoterms = (int)_intrastat.Incoterms;
			if (_intrastat.TransportMode != -999)
				bp.IntrastatExtension.TransportMode = (int)_intrastat.TransportMode;
			if (_intrastat.PortOfEntryOrExit != -999)
				bp.IntrastatExtension.PortOfEntryOrExit = (int)_intrastat.PortOfEntryOrExit;
			if (_intrastat.CustomsProcedure != -999)
				bp.IntrastatExtension.CustomsProcedure = (int)_intrastat.CustomsProcedure;
			if (_intrastat.DomesticForeignIdentifierChange)
				bp.IntrastatExtension.DomesticOrForeignID = _intrastat.DomesticForeignIdentifier;
		}

		private void SetProperties(IBusinessPartners bp)
		{
			// Entries whose value is -999 are skipped; every other value is cast to BoYesNoEnum
			// and written to the property with that key.
			var properties = _properties.Properties.Where(x => x.Value != -999);
			foreach (var property in properties)
			{
				bp.Properties[property.Key] = (BoYesNoEnum)property.Value;
			}
		}

		/// <summary>
		/// Works in three sections: general account fields, the additional account lines, and tax
		/// identification.
		/// </summary>
		private void SetAccounting(IBusinessPartners bp)
		{
			#region General 

			if(_accounting.BlockDunningLetters != -999)
				bp.BlockDunning = (BoYesNoEnum)_accounting.BlockDunningLetters;
			if (_accounting.DownPaymentClearingAcctChange)
				bp.DownPaymentClearAct = _accounting.DownPaymentClearingAcct;
			if (_accounting.AccountReceivablePayableAcctChange)
				bp.DebitorAccount = _accounting.AccountReceivablePayableAcct;

			#endregion

			#region Accounts

			// The account line collection is only read and changed when at least one additional
			// account was requested.
			if (_accounting.DownPaymentAccountChange ||
				_accounting.AssetsAccountChange ||
				_accounting.UnpaidBillOfExchangeAccountChange ||
				_accounting.AssetsBillOfExchangeAccountPayableChange ||
				_accounting.BillOfExchangeAccountPayableChange ||
				_accounting.BillOfExchangeAccountReceivableChange ||
				_accounting.BillOfExchangeDiscountedAccountChange ||
				_accounting.BillOfExchangeOnCollectionChange ||
				_accounting.BillOfExchangePresentationChange ||
				_accounting.DomesticAccountChange ||
				_accounting.DoubtfulDebtsAccountChange ||
				_accounting.ForeignAccountChange)
			{
				BPAccountReceivablePayble accounts = bp.AccountRecivablePayables;
				Dictionary<BoBpAccountTypes, int> currentData = new Dictionary<BoBpAccountTypes, int>();

				// Maps each non-primary account type to its line index; primary lines are skipped,
				// and a second line with the same type would make Dictionary.Add throw.
				for (int i = 0; i < accounts.Count; i++)
				{
					accounts.SetCurrentLine(i);
					if (accounts.AccountType != BoBpAccountTypes.accp_Primary)
						currentData.Add(accounts.AccountType, i);
				}

				if (_accounting.DownPaymentAccountChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.DownPaymentAccount, BoBpAccountTypes.accp_DownPayment);
				}
				if (_accounting.AssetsAccountChange){
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.AssetsAccount, BoBpAccountTypes.accp_Assets);
				}
				if (_accounting.UnpaidBillOfExchangeAccountChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.UnpaidBillOfExchangeAccount, BoBpAccountTypes.accp_UnpaidBillOfExchange);
				}
				if (_accounting.AssetsBillOfExchangeAccountPayableChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.AssetsBillOfExchangeAccountPayable, BoBpAccountTypes.accp_AssetsBillOfExchangeAccountPayable);
				}
				if (_accounting.BillOfExchangeAccountPayableChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.BillOfExchangeAccountPayable, BoBpAccountTypes.accp_BillOfExchangeAccountPayable);
				}
				if (_accounting.BillOfExchangeAccountReceivableChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.BillOfExchangeAccountReceivable, BoBpAccountTypes.accp_BillOfExchangeAccountReceivable);
				}
				if (_accounting.BillOfExchangeDiscountedAccountChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.BillOfExchangeDiscountedAccount, BoBpAccountTypes.accp_DiscountedBills);
				}
				if (_accounting.BillOfExchangeOnCollectionChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.BillOfExchangeOnCollection, BoBpAccountTypes.accp_BillOfExchangeOnCollection);
				}
				if (_accounting.BillOfExchangePresentationChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.BillOfExchangePresentation, BoBpAccountTypes.accp_BillOfExchangePresented);
				}
				if (_accounting.DomesticAccountChange)
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.DomesticAccount, BoBpAccountTypes.accp_Domestic);
				}
				if (_accounting.DoubtfulDebtsAccountChange) 
				{
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.DoubtfulDebtsAccount, BoBpAccountTypes.accp_DoubtfulDebts);
				}
				if (_accounting.ForeignAccountChange){
					AddUpdateAdditionalAccount(accounts, currentData, _accounting.ForeignAccount, BoBpAccountTypes.accp_Foreign);
				}
			}
				
			#endregion


			#region Tax Identification
				
			if (_accounting.TaxStatus != -999)
				bp.VatLiable = (BoVatStatus) _accounting.TaxStatus;
			// "X" is the leave-unchanged marker for string inputs, in the same way -999 is for
			// numbers.
			if (_accounting.TaxGroup != "X")
				bp.VatGroup = _accounting.TaxGroup;
			

			#endregion
		}

		/// <summary>
		/// Existing type with a code overwrites that line's code; existing type with a null or
		/// empty code clears it and turns the line back into a primary line; a missing type with a
		/// code gets a new line; a missing type without a code does nothing.
		/// </summary>
		private static void AddUpdateAdditionalAccount(BPAccountReceivablePayble bpAccountReceivablePayble, Dictionary<BoBpAccountTypes, int> currentData, string accountCode, BoBpAccountTypes accountType)
		{
			if (currentData.ContainsKey(accountType))
			{
				if (!string.IsNullOrEmpty(accountCode))
				{
					bpAccountReceivablePayble.SetCurrentLine(currentData[accountType]);
					bpAccountReceivablePayble.AccountCode = accountCode;
				}
				else
				{
					bpAccountReceivablePayble.SetCurrentLine(currentData[accountType]);
					bpAccountReceivablePayble.AccountCode = accountCode;
					bpAccountReceivablePayble.AccountType = BoBpAccountTypes.accp_Primary;
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(accountCode))
				{
					// When no non-primary lines are recorded, no line is added and the values go
					// onto whichever line is currently selected.
					if (currentData.Count != 0) bpAccountReceivablePayble.Add();
					bpAccountReceivablePayble.AccountType = accountType;
					bpAccountReceivablePayble.AccountCode = accountCode;
					// -1 only marks the type as present; it also makes Count non-zero, so each
					// later new type in the same call to SetAccounting gets its own added line.
					currentData.Add(bpAccountReceivablePayble.AccountType, -1);
				}
			}
		}

		/// <summary>
		/// Leads use the incoming method like customers, and any other card type leaves the default
		/// payment method alone.
		/// </summary>
		private void SetPaymentSystem(IBusinessPartners bp)
		{
			if (_paymentSystem.SinglePayment != -999)
				bp.SinglePayment = (BoYesNoEnum)_paymentSystem.SinglePayment;
			if (_paymentSystem.CollectionAuthorization != -999)
				bp.CollectionAuthorization = (BoYesNoEnum)_paymentSystem.CollectionAuthorization;

			switch (bp.CardType)
			{
				case BoCardTypes.cCustomer:
				case BoCardTypes.cLid:
					if (_paymentSystem.DefaultPaymentMethodIn != "X")
					{
						AddPaymentMethodIfMissing(bp, _paymentSystem.DefaultPaymentMethodIn);
						bp.PeymentMethodCode = _paymentSystem.DefaultPaymentMethodIn;
					}
					break;
				case BoCardTypes.cSupplier:
					if (_paymentSystem.DefaultPaymentMethodOut != "X")
					{
						AddPaymentMethodIfMissing(bp, _paymentSystem.DefaultPaymentMethodOut);
						bp.PeymentMethodCode = _paymentSystem.DefaultPaymentMethodOut;
					}
					break;
			}
		}

		/// <summary>
		/// Searches case-insensitively and stops at the first match; for example, an existing "chk"
		/// line makes a requested "CHK" count as present, so nothing is added.
		/// </summary>
		private static void AddPaymentMethodIfMissing(IBusinessPartners bp, string paymentMethodToCheck)
		{
			BPPaymentMethods paymentMethods = bp.BPPaymentMethods;
			int index = 0;
			bool alreadyIncluded = false;
			while (alreadyIncluded == false && index < paymentMethods.Count)
			{
				paymentMethods.SetCurrentLine(index);
				if (paymentMethods.PaymentMethodCode.ToUpperInvariant() == paymentMethodToCheck.ToUpperInvariant())
					alreadyIncluded = true;
				index++;
			}

			// Set payment method in place
			if (alreadyIncluded == false)
			{
				// An empty first line is reused before a new line is appended, so a partner with
				// no methods ends up with exactly one line.
				paymentMethods.SetCurrentLine(0);
				if (string.IsNullOrEmpty(paymentMethods.PaymentMethodCode))
					paymentMethods.PaymentMethodCode = paymentMethodToCheck;
				else
				{
					paymentMethods.Add();
					paymentMethods.PaymentMethodCode = paymentMethodToCheck;
				}
			}
		}

		/// <summary>
		/// When the payment terms group changes, five current values are captured first, and later
		/// requested changes to those fields go into the capture instead of onto bp; otherwise it
		/// returns null and writes them directly.
		/// </summary>
		private SecondaryPaymentTermResetValues SetPaymentTerms(IBusinessPartners bp)
		{
			SecondaryPaymentTermResetValues secondaryPaymentTermResetValues = null;

			if (_paymentTerms.PaymentTerms != -999)
			{
				double intrestRatePercent = bp.IntrestRatePercent;
				int priceListNum = bp.PriceListNum;
				double discountPercent = bp.DiscountPercent;
				double creditLimit = bp.CreditLimit;
				double maxCommitMent = bp.MaxCommitment;
				secondaryPaymentTermResetValues = new SecondaryPaymentTermResetValues(intrestRatePercent, priceListNum, discountPercent, creditLimit, maxCommitMent);
				bp.PayTermsGrpCode = _paymentTerms.PaymentTerms;
			}
			if (_paymentTerms.InterestOnArrearsChange)
			{
				// if set add to reset list
				if (secondaryPaymentTermResetValues != null)
					secondaryPaymentTermResetValues.IntrestRatePercent = _paymentTerms.InterestOnArrears;
				else
					bp.IntrestRatePercent = _paymentTerms.InterestOnArrears; 
			}
			if (_paymentTerms.Pricelist != -999)
			{
				// if set add to reset list
				if (secondaryPaymentTermResetValues != null)
					secondaryPaymentTermResetValues.PriceListNum = _paymentTerms.Pricelist;
				else
					bp.PriceListNum = _paymentTerms.Pricelist; 
			}
			if (_paymentTerms.TotalDiscountChange)
			{
				//if set add to reset list
				if (secondaryPaymentTermResetValues != null)
					secondaryPaymentTermResetValues.DiscountPercent = _paymentTerms.TotalDiscount;
				else
					bp.DiscountPercent = _paymentTerms.TotalDiscount;
			}
			if (_paymentTerms.CreditLimitChange)
			{
				// Example: with MaxCommitment 1000, a credit limit of 1500 sets both to 1500,
				// while 800 changes only the credit limit; the comparison always uses the
				// partner's current MaxCommitment.
				if (_paymentTerms.CreditLimit > bp.MaxCommitment)
				{
					// if set add to reset list
					if (secondaryPaymentTermResetValues != null)
					{
						secondaryPaymentTermResetValues.CreditLimit = _paymentTerms.CreditLimit;
						secondaryPaymentTermResetValues.MaxCommitment = _paymentTerms.CreditLimit;
					}
					else
					{
						bp.CreditLimit = _paymentTerms.CreditLimit;
						bp.MaxCommitment = _paymentTerms.CreditLimit;
					}
				}
				else 
					// if set add to reset list
					if (secondaryPaymentTermResetValues != null)
						secondaryPaymentTermResetValues.CreditLimit = _paymentTerms.CreditLimit;
					else
						bp.CreditLimit = _paymentTerms.CreditLimit;
			}
			// Runs after the credit limit step so it sees the new limit; the commitment becomes
			// the larger of credit limit and requested value, e.g. limit 1500 and request 1200
			// gives 1500.
			if (_paymentTerms.CommitmentLimitChange)
			{
				// if set add to reset list
				if (secondaryPaymentTermResetValues != null)
					secondaryPaymentTermResetValues.MaxCommitment = secondaryPaymentTermResetValues.CreditLimit > _paymentTerms.CommitmentLimit ? secondaryPaymentTermResetValues.CreditLimit : _paymentTerms.CommitmentLimit;
				else
					bp.MaxCommitment = bp.CreditLimit > _paymentTerms.CommitmentLimit ? bp.CreditLimit : _paymentTerms.CommitmentLimit; 
			}
			if (_paymentTerms.DunningTerm != "X")
				bp.DunningTerm = _paymentTerms.DunningTerm;
			if (_paymentTerms.Priority != -999)
				bp.Priority = _paymentTerms.Priority;
			if (_paymentTerms.AllowPartialDeliveryOnSalesOrder != -999)
				bp.PartialDelivery = (BoYesNoEnum)_paymentTerms.AllowPartialDeliveryOnSalesOrder;
			if (_paymentTerms.AllowPartialDeliveryPerRow != -999)
				bp.BackOrder = (BoYesNoEnum)_paymentTerms.AllowPartialDeliveryPerRow;

			return secondaryPaymentTermResetValues;
		}

		/// <summary>
		/// Only the Active and Inactive cases touch Valid and Frozen, always setting them as an
		/// opposite pair; any other value leaves both unchanged.
		/// </summary>
		private void SetGeneral(IBusinessPartners bp)
		{
			if (_general.ShippingType != -999)
				bp.ShippingType = _general.ShippingType;
			if (_general.ProjectChange)
				bp.ProjectCode = _general.Project;
			if (_general.SalesEmployee != -999)
				bp.SalesPersonCode = _general.SalesEmployee;
			if (_general.Territory != -999)
				bp.Territory = _general.Territory;
			if (_general.BpChannelCodeChange)
				bp.ChannelBP = _general.BpChannelCode;
			if (_general.TechnicianChange)
				bp.DefaultTechnician = _general.Technician;
			if (_general.FactoringIndicator != "X")
				bp.Indicator = _general.FactoringIndicator;
			if (_general.Language != -999)
				bp.LanguageCode = _general.Language;
			switch (_general.ActiveInactive)
			{
				case ActiveInactive.Active:
					bp.Valid = BoYesNoEnum.tYES;
					bp.Frozen = BoYesNoEnum.tNO;
					break;
				case ActiveInactive.Inactive:
					bp.Frozen = BoYesNoEnum.tYES;
					bp.Valid = BoYesNoEnum.tNO;
					break;
			}
		}

		/// <summary>
		/// The type is set before the group so that the group code is taken from the customer or
		/// supplier input that matches the new type; leads use the customer group.
		/// </summary>
		private void SetHeader(IBusinessPartners bp)
		{
			if (_header.Type != -999)
				bp.CardType = (BoCardTypes)_header.Type;

			switch (bp.CardType)
			{
				case BoCardTypes.cCustomer:
				case BoCardTypes.cLid:
					if (_header.CustomerGroup != -999)
						bp.GroupCode = _header.CustomerGroup;
					
					break;
				case BoCardTypes.cSupplier:
					if (_header.SupplierGroup != -999)
						bp.GroupCode = _header.SupplierGroup;
					break;
			}
			if (_header.Currency != "X")
				bp.Currency = _header.Currency;
		}

		private IBusinessPartners GetSapObject(string primaryKey)
		{
			return SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(primaryKey);
		}

		/// <summary>
		/// Holds the five values that the DI API resets when the payment terms group changes, plus
		/// any requested replacements, until the second Update writes them back.
		/// </summary>
		private class SecondaryPaymentTermResetValues
		{
			public double IntrestRatePercent { get; set; }
			public int PriceListNum { get; set; }
			public double DiscountPercent { get; set; }
			public double CreditLimit { get; set; }
			public double MaxCommitment { get; set; }

			public SecondaryPaymentTermResetValues(double intrestRatePercent, int priceListNum, double discountPercent, double creditLimit, double maxCommitment)
			{
				IntrestRatePercent = intrestRatePercent;
				PriceListNum = priceListNum;
				DiscountPercent = discountPercent;
				CreditLimit = creditLimit;
				MaxCommitment = maxCommitment;
			}
		}
	}
}
