/*
 * Replaces one sales employee code with another across a list of business objects and returns one
 * result entry per object. Execute walks the list in order, loads each object by its type code and
 * key, and passes it to a type-specific updater. Each updater sets the new code, calls Update, and
 * turns the return code into an entry through GetGoodResult or GetBadResult. With transactions on,
 * the batch is committed only when no entry failed; otherwise it is rolled back and the successful
 * entries are marked as rolled back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.LRF;
using MasterDataManager.ReplaceSalesEmployee.Model;
using SAPbobsCOM;
using SBO.DI;
using SBO.UI;

namespace MasterDataManager.ReplaceSalesEmployee.Control
{
	public static class ReplaceSalesEmployeeController
	{
		/// <summary>
		/// Entries are added in list order, so result i belongs to objectsToUpdate[i]. With
		/// useTransActions the whole batch either commits or rolls back.
		/// </summary>
		public static ReplaceResultEntryCollection Execute(List<ObjectToUpdate> objectsToUpdate, int oldSalesEmployee, int newSalesEmployee, bool useTransActions)
		{
			var resultCollection = new ReplaceResultEntryCollection();

			// The transaction is opened before the first Update, so every change made in the loop
			// can be undone together.
			if (useTransActions)
			{
				Transactions.Start();
			}

			try
			{
				for (var position = 0; position < objectsToUpdate.Count; position++)
				{
					// Progress is one-based; the first of 12 objects shows 1/12.
					Notification.StatusbarWarning("Updating document ({0}/{1})", position + 1, objectsToUpdate.Count);

					var current = objectsToUpdate[position];
					Documents existingDoc = null;
					ReplaceResultEntry result = null;

					// ObjectType picks the DI collection to load from. Every document type shares
					// UpdateSalesEmployeeOnDocuments, while business partners, sales opportunities
					// and activities each have their own updater.
					switch (current.ObjectType)
					{
						case "23":
							existingDoc = B1BusinessObjects.Documents.Sales.Quotations.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "17":
							existingDoc = B1BusinessObjects.Documents.Sales.Orders.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "15":
							existingDoc = B1BusinessObjects.Documents.Sales.DeliveryNotes.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "16":
							existingDoc = B1BusinessObjects.Documents.Sales.Returns.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "203":
							existingDoc = B1BusinessObjects.Documents.Sales.DownPayment.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "13":
							existingDoc = B1BusinessObjects.Documents.Sales.Invoices.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "1470000113":
							existingDoc = B1BusinessObjects.Documents.Purchase.Request.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "540000006":
							existingDoc = B1BusinessObjects.Documents.Purchase.Quotations.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "22":
							existingDoc = B1BusinessObjects.Documents.Purchase.Orders.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "20":
							existingDoc = B1BusinessObjects.Documents.Purchase.DeliveryNotes.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "21":
							existingDoc = B1BusinessObjects.Documents.Purchase.Returns.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "204":
							existingDoc = B1BusinessObjects.Documents.Purchase.DownPayment.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "18":
							existingDoc = B1BusinessObjects.Documents.Purchase.Invoices.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "19":
							existingDoc = B1BusinessObjects.Documents.Purchase.CreditNotes.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesEmployeeOnDocuments(oldSalesEmployee, newSalesEmployee, existingDoc, current);
							break;
						case "2":
							// Business partners are keyed by a string code, so the key is cast to
							// string here rather than int.
							var businessPartner = B1BusinessObjects.BusinessPartners.GetByKey((string)current.PrimaryKey);
							result = UpdateBusinessPartner(newSalesEmployee, businessPartner, current);
							break;
						case "97":
							var salesOpportunities = B1BusinessObjects.SalesOpportunities.GetByKey((int)current.PrimaryKey);
							result = UpdateSalesOpportunities(oldSalesEmployee, newSalesEmployee, salesOpportunities, current);
							break;
						case "33":
							var activities = B1BusinessObjects.Contacts.GetByKey((int)current.PrimaryKey);
							result = UpdateActivities(newSalesEmployee, activities, current);
							break;
					}

					if (result != null && !result.Success)
					{
						if (useTransActions)
						{
							Transactions.Start();
						}
					}

					resultCollection.Add(result);
				}

				if (useTransActions)
				{
					// A single failed entry in the whole batch is enough to roll everything back.
					if (resultCollection.CountError == 0)
					{
						Transactions.EndAndCommit();
					}
					else
					{
						// The rollback also undoes the updates that reported success, so their
						// notes get the rollback text appended in parentheses.
						foreach (var resultEntry in resultCollection.Where(t => t.Success))
						{
							resultEntry.Note = String.Concat(resultEntry.Note, " (", Translation.RollbackDueToTransaction, ")");
						}

						Transactions.EndAndRollback();
					}
				}

				return resultCollection;
			}
			catch (Exception)
			{
				// Any exception from loading or updating ends in a rollback and is rethrown
				// unchanged, so no result collection reaches the caller.
				Transactions.EndAndRollback();

				throw;
			}
		}

		/// <summary>
		/// The partner's sales employee is set without comparing it to the old code. Update
		/// returning 0 counts as success.
		/// </summary>
		private static ReplaceResultEntry UpdateBusinessPartner(int newSalesEmployee, BusinessPartners businessPartner, ObjectToUpdate current)
		{
			businessPartner.SalesPersonCode = newSalesEmployee;

			return businessPartner.Update() == 0 ? GetGoodResult(current) : GetBadResult(current);
		}

		/// <summary>
		/// The header sales person is replaced only when current.Notes is empty. Lines are checked
		/// in every case, and only open lines still assigned to oldSalesEmployee change.
		/// </summary>
		private static ReplaceResultEntry UpdateSalesOpportunities(int oldSalesEmployee, int newSalesEmployee, SalesOpportunities salesOpportunities, ObjectToUpdate current)
		{
			if (current.Notes.Equals(String.Empty))
			{
				salesOpportunities.SalesPerson = newSalesEmployee;
			}

			var lines = salesOpportunities.Lines;
			for (var i = 0; i < lines.Count; i++)
			{
				lines.SetCurrentLine(i);
				if (lines.Status == BoSoStatus.sos_Open && lines.SalesPerson == oldSalesEmployee)
				{
					lines.SalesPerson = newSalesEmployee;
				}
			}

			return salesOpportunities.Update() == 0 ? GetGoodResult(current) : GetBadResult(current);
		}

		/// <summary>
		/// Uses the same rule as for sales opportunities, on header SalesPersonCode and line
		/// LineStatus. The header and all changed lines are saved in one Update call.
		/// </summary>
		private static ReplaceResultEntry UpdateSalesEmployeeOnDocuments(int oldSalesEmployee, int newSalesEmployee, Documents element, ObjectToUpdate current)
		{
			if (current.Notes.Equals(String.Empty))
			{
				element.SalesPersonCode = newSalesEmployee;
			}

			var lines = element.Lines;
			for (var i = 0; i < lines.Count; i++)
			{
				lines.SetCurrentLine(i);

				if (lines.LineStatus == BoStatus.bost_Open && lines.SalesPersonCode == oldSalesEmployee)
				{
					lines.SalesPersonCode = newSalesEmployee;
				}
			}

			return element.Update() == 0 ? GetGoodResult(current) : GetBadResult(current);
		}

		/// <summary>
		/// Activities store a user code, so the new sales employee is first mapped to its linked
		/// user. A result of 0 is treated as no link: the activity is not updated and gets a
		/// specific error note.
		/// </summary>
		private static ReplaceResultEntry UpdateActivities(int newSalesEmployee, Contacts activities, ObjectToUpdate current)
		{
			int internalUserCode = SalesEmployeeToUserCodeController.GetUserCodeFromSalesEmployeeBasedOnEmployeeMasterData(newSalesEmployee);

			if (internalUserCode == 0)
			{
				return GetBadResult(current, Translation.ErrorMissingOhemSalesEmployeeLinking);
			}

			activities.HandledBy = internalUserCode;

			return activities.Update() == 0 ? GetGoodResult(current) : GetBadResult(current);
		}

		/// <summary>
		/// When no message is passed, the note comes from GetLastError.ErrorNumberAndDescription.
		/// </summary>
		private static ReplaceResultEntry GetBadResult(ObjectToUpdate current, string errorMessage = null)
		{
			return new ReplaceResultEntry(
				false,
				current.ObjectType,
				current.DocNum.ToString(),
				current.PrimaryKey.ToString(),
				current.BpCode,
				current.BpName,
				errorMessage ?? GetLastError.ErrorNumberAndDescription);
		}

		private static ReplaceResultEntry GetGoodResult(ObjectToUpdate current)
		{
			return new ReplaceResultEntry(
				true,
				current.ObjectType,
				current.DocNum.ToString(),
				current.PrimaryKey.ToString(),
				current.BpCode,
				current.BpName,
				Translation.ExecutedSuccessful);
		}
	}
}
