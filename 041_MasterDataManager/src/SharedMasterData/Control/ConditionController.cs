/*
 * Stores and reads filter conditions kept as rows of the BOY_81_CONDITION user table, each holding
 * a code, a name, an object-type code and a SQL WHERE fragment. Reads go through GetConditions,
 * which maps query rows to Condition objects, while inserts, updates and removals go through
 * B1UserTable. AddDefaultConditions builds the built-in set in the SQL dialect of the current
 * connection, loads the stored rows once, and calls AddCondition only for codes not yet present,
 * sharing one lazily created B1UserTable across those calls. The two internal helpers return fixed
 * WHERE clauses, again chosen by dialect.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;
using SBO.QuariFen.LRF;

namespace MasterDataManager.SharedMasterData.Control
{
	public static class ConditionController
	{
		#region Constants and Fields

		/// <summary>
		/// Fixed Codes of the built-in conditions; because they never change, AddDefaultConditions
		/// can match them against stored rows and skip the ones already inserted.
		/// </summary>
		private const string AllBusinessPartners = "00000001";

		private const string AllCustomers = "00000002";

		private const string AllLeads = "00000003";

		private const string AllSuppliers = "00000004";

		private const string AllItems = "00000005";

		private const string AllInventoryItems = "00000006";

		private const string AllSalesItems = "00000007";

		private const string AllPurchaseItems = "00000008";

		private const string AllFixedAssetItems = "00000009";

		/// <summary>
		/// The X-prefixed codes follow the same scheme for the payment, production order and
		/// activity defaults.
		/// </summary>
		private const string NonCanceledIncomingPayments = "X0000001";

		private const string AllIncomingPayments = "X0000002";

		private const string NonCanceledOutgoingPayments = "X0000003";

		private const string AllOutgoingPayments = "X0000004";

		private const string AllPlannedProductionOrders = "X0000005";

		private const string AllReleasedProductionOrders = "X0000006";

		private const string AllActivityPhoneCalls = "X0000007";

		private const string AllActivityMeeting = "X0000008";

		private const string AllActivityTask = "X0000009";

		private const string AllActivityCampaign = "X0000010";

		private const string AllActivityOther = "X0000011";

		private const string AllActivityOverdue = "X0000012";

		private const string AllActivityNote = "X0000013";
		
		#endregion
		
		#region Public and Internal Methods

		/// <summary>
		/// Selects the conditions of one object type, sorted by name; single quotes are doubled so
		/// the value stays one SQL string literal, and a null type formats as an empty literal,
		/// matching only rows whose type is ''.
		/// </summary>
		private static IEnumerable<Condition> GetFromDatabase(string objectType)
		{
			var sql = string.Format("SELECT * FROM [@{0}] WHERE U_{1}='{2}' ORDER BY U_{3}", "BOY_81_CONDITION", "BOY_TYPE", objectType == null ? null : objectType.Replace("'", "''"), "BOY_NAME");
			return GetConditions(sql);
		}

		/// <summary>
		/// Unfiltered variant, used by AddDefaultConditions to learn which codes already exist.
		/// </summary>
		private static IEnumerable<Condition> GetFromDatabase()
		{
			var sql = string.Format("SELECT * FROM [@{0}] ORDER BY U_{1}", "BOY_81_CONDITION", "BOY_NAME");
			return GetConditions(sql);
		}

		/// <summary>
		/// Iterator method: the query runs only when the result is enumerated, and the record set
		/// is disposed when enumeration finishes or the enumerator is disposed.
		/// </summary>
		private static IEnumerable<Condition> GetConditions(string sql)
		{
			using (var rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.NoParsing))
				foreach (var record in rs.Rows)
					yield return new Condition(
						record.GetValueAsString("Code"),
						record.GetValueAsString("U_BOY_NAME"),
						record.GetValueAsString("U_BOY_TYPE"),
						record.GetValueAsString("U_BOY_CONDITIONEX"));
		}

		public static Dictionary<string, string> GetConditionsAsValidValues(string objectType)
		{
			// ToArray reads every row, closing the record set, before the dictionary is built;
			// ToDictionary throws ArgumentException if two rows share a Code.
			return GetFromDatabase(objectType)
				.ToArray()
				.ToDictionary(condition => condition.Code, condition => condition.Name);
		}

		/// <summary>
		/// Looks up one row by its Code with the same quote doubling; returns false with a null
		/// condition when no row matches.
		/// </summary>
		private static bool TryGetCondition(string code, out Condition condition)
		{
			string sql = string.Format(
				"SELECT * FROM [@{0}] WHERE Code='{1}'",
				"BOY_81_CONDITION",
				code == null ? null : code.Replace("'", "''"));

			using (var rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(sql, QueryParsingOptions.NoParsing))
			{
				if (rs.HasRow == false)
				{
					condition = null;
					return false;
				}

				condition = new Condition(
					rs.GetValueAsString("Code"),
					rs.GetValueAsString("U_BOY_NAME"),
					rs.GetValueAsString("U_BOY_TYPE"),
					rs.GetValueAsString("U_BOY_CONDITIONEX"));

				return true;
			}
		}

		/// <summary>
		/// Throwing counterpart of TryGetCondition for callers that expect the code to exist.
		/// </summary>
		public static Condition GetCondition(string code)
		{
			Condition condition;
			if (TryGetCondition(code, out condition))
				return condition;

			throw new System.Exception(string.Format("Condition with code: {0} was not found", code));
		}

		public static void AddDefaultConditions()
		{
			// Left null here and created by the first AddCondition that needs it, then reused
			// through the ref parameter for the remaining inserts.
			B1UserTable ut = null;

			var defaultConditions = new List<Condition>();
			// Both branches add the same codes in the same order; the HANA branch quotes column
			// names with double quotes and uses CURRENT_DATE where the other uses GETDATE().
			if (Addon.IsHanaConnection)
			{
				// An empty ConditionValue adds no filter, so these entries cover every record of
				// their object type, while the others narrow it, e.g. type "2" entries filter OCRD
				// by CardType.
				defaultConditions.Add(new Condition(AllBusinessPartners, Translation.AllBusinessPartners, "2", string.Empty));
				defaultConditions.Add(new Condition(AllCustomers, Translation.AllCustomers, "2", " WHERE OCRD.\"CardType\"='C' "));
				defaultConditions.Add(new Condition(AllLeads, Translation.AllLeads, "2", " WHERE OCRD.\"CardType\"='L' "));
				defaultConditions.Add(new Condition(AllSuppliers, Translation.AllSuppliers, "2", " WHERE OCRD.\"CardType\"='S' "));

				defaultConditions.Add(new Condition(AllItems, Translation.AllItems, "4", string.Empty));
				defaultConditions.Add(new Condition(AllInventoryItems, Translation.AllInventoryItems, "4", " WHERE OITM.\"InvntItem\"='Y'"));
				defaultConditions.Add(new Condition(AllSalesItems, Translation.AllSalesItems, "4", " WHERE OITM.\"SellItem\"='Y'"));
				defaultConditions.Add(new Condition(AllPurchaseItems, Translation.AllPurchaseItems, "4", " WHERE OITM.\"PrchseItem\"='Y'"));
				defaultConditions.Add(new Condition(AllFixedAssetItems, Translation.AllFixedAssetItems, "4", " WHERE OITM.\"ItemType\"='F'"));

				defaultConditions.Add(new Condition(NonCanceledIncomingPayments, Translation.NotCanceledPayments, "24", " WHERE ORCT.\"Canceled\"='N'"));
				defaultConditions.Add(new Condition(AllIncomingPayments, Translation.AllPayments, "24", string.Empty));

				defaultConditions.Add(new Condition(NonCanceledOutgoingPayments, Translation.NotCanceledPayments, "46", " WHERE OVPM.\"Canceled\"='N'"));
				defaultConditions.Add(new Condition(AllOutgoingPayments, Translation.AllPayments, "46", string.Empty));

				defaultConditions.Add(new Condition(AllPlannedProductionOrders, SboTranslation.Planned, "202", " WHERE OWOR.\"Status\" = 'P'"));
				defaultConditions.Add(new Condition(AllReleasedProductionOrders, SboTranslation.Released, "202", " WHERE OWOR.\"Status\" = 'R'"));

				defaultConditions.Add(new Condition(AllActivityPhoneCalls, SboTranslation.PhoneCall, "33", " WHERE OCLG.\"Action\" = 'C' AND OCLG.\"Closed\" = 'N'"));
				defaultConditions.Add(new Condition(AllActivityMeeting, SboTranslation.Meeting, "33", " WHERE OCLG.\"Action\" = 'M' AND OCLG.\"Closed\" = 'N'"));
				defaultConditions.Add(new Condition(AllActivityTask, SboTranslation.Task, "33", " WHERE OCLG.\"Action\" = 'T' AND OCLG.\"Closed\" = 'N'"));
				defaultConditions.Add(new Condition(AllActivityNote, SboTranslation.Note, "33", " WHERE OCLG.\"Action\" = 'E' AND OCLG.\"Closed\" = 'N'"));
				defaultConditions.Add(new Condition(AllActivityCampaign, SboTranslation.Campaign, "33", " WHERE OCLG.\"Action\" = 'P' AND OCLG.\"Closed\" = 'N'"));
				defaultConditions.Add(new Condition(AllActivityOther, SboTranslation.Other, "33", " WHERE OCLG.\"Action\" = 'N' AND OCLG.\"Closed\" = 'N'"));
				defaultConditions.Add(new Condition(AllActivityOverdue, Translation.Overdue, "33", " WHERE OCLG.\"endDate\" < CURRENT_DATE AND OCLG.\"Closed\" = 'N'"));
			}
			else
			{
				defaultConditions.Add(new Condition(AllBusinessPartners, Translation.AllBusinessPartners, "2", string.Empty));
				defaultConditions.Add(new Condition(AllCustomers, Translation.AllCustomers, "2", " WHERE OCRD.CardType='C' "));
				defaultConditions.Add(new Condition(AllLeads, Translation.AllLeads, "2", " WHERE OCRD.CardType='L' "));
				defaultConditions.Add(new Condition(AllSuppliers, Translation.AllSuppliers, "2", " WHERE OCRD.CardType='S' "));

				defaultConditions.Add(new Condition(AllItems, Translation.AllItems, "4", string.Empty));
				defaultConditions.Add(new Condition(AllInventoryItems, Translation.AllInventoryItems, "4", " WHERE OITM.InvntItem='Y'"));
				defaultConditions.Add(new Condition(AllSalesItems, Translation.AllSalesItems, "4", " WHERE OITM.SellItem='Y'"));
				defaultConditions.Add(new Condition(AllPurchaseItems, Translation.AllPurchaseItems, "4", " WHERE OITM.PrchseItem='Y'"));
				defaultConditions.Add(new Condition(AllFixedAssetItems, Translation.AllFixedAssetItems, "4", " WHERE OITM.ItemType='F'"));

				defaultConditions.Add(new Condition(NonCanceledIncomingPayments, Translation.NotCanceledPayments, "24", " WHERE ORCT.Canceled='N'"));
				defaultConditions.Add(new Condition(AllIncomingPayments, Translation.AllPayments, "24", string.Empty));

				defaultConditions.Add(new Condition(NonCanceledOutgoingPayments, Translation.NotCanceledPayments, "46", " WHERE OVPM.Canceled='N'"));
				defaultConditions.Add(new Condition(AllOutgoingPayments, Translation.AllPayments, "46", string.Empty));

				defaultConditions.Add(new Condition(AllPlannedProductionOrders, SboTranslation.Planned, "202", " WHERE OWOR.Status = 'P'"));
				defaultConditions.Add(new Condition(AllReleasedProductionOrders, SboTranslation.Released, "202", " WHERE OWOR.Status = 'R'"));

				defaultConditions.Add(new Condition(AllActivityPhoneCalls, SboTranslation.PhoneCall, "33", " WHERE OCLG.Action = 'C' AND OCLG.Closed = 'N'"));
				defaultConditions.Add(new Condition(AllActivityMeeting, SboTranslation.Meeting, "33", " WHERE OCLG.Action = 'M' AND OCLG.Closed = 'N'"));
				defaultConditions.Add(new Condition(AllActivityTask, SboTranslation.Task, "33", " WHERE OCLG.Action = 'T' AND OCLG.Closed = 'N'"));
				defaultConditions.Add(new Condition(AllActivityNote, SboTranslation.Note, "33", " WHERE OCLG.Action = 'E' AND OCLG.Closed = 'N'"));
				defaultConditions.Add(new Condition(AllActivityCampaign, SboTranslation.Campaign, "33", " WHERE OCLG.Action = 'P' AND OCLG.Closed = 'N'"));
				defaultConditions.Add(new Condition(AllActivityOther, SboTranslation.Other, "33", " WHERE OCLG.Action = 'N' AND OCLG.Closed = 'N'"));
				defaultConditions.Add(new Condition(AllActivityOverdue, Translation.Overdue, "33", " WHERE OCLG.endDate < GETDATE() AND OCLG.Closed = 'N'"));
			}

			// Read once before the loop so each default is checked against an in-memory array
			// instead of a query per code.
			var existing = GetFromDatabase().ToArray();
			foreach (var condition in defaultConditions)
			{
				// All returns true only when no stored code equals this one, ignoring case; e.g.
				// with an empty table every default is added, and with "00000002" stored only
				// AllCustomers is skipped.
				if (existing.All(x => string.Equals(x.Code, condition.Code, System.StringComparison.InvariantCultureIgnoreCase) == false))
					AddCondition(ref ut, condition);
			}
			ut = null;
		}

		/// <summary>
		/// A condition without a Code never counts as existing, so it always goes on to be inserted
		/// with an auto code.
		/// </summary>
		private static bool Exists(Condition condition)
		{
			Condition conditionExisting;
			if (condition.Code != null && TryGetCondition(condition.Code, out conditionExisting))
				return true;

			return false;
		}

		/// <summary>
		/// Does nothing when a row with the condition's Code already exists; otherwise writes the
		/// name, type and WHERE fragment into the shared table object.
		/// </summary>
		public static void AddCondition(ref B1UserTable ut, Condition condition)
		{
			if (Exists(condition))
				return;

			ut = ut ?? new B1UserTable("BOY_81_CONDITION");

			bool update = false;

			// GetByKey runs only for a non-empty Code, and only a key it does not find leads to a
			// write below.
			if (string.IsNullOrEmpty(condition.Code) == false)
			{
				update = ut.GetByKey(condition.Code);
			}

			if (update == false)
			{
				ut["U_BOY_NAME"].ValueAsString = condition.Name;
				ut["U_BOY_TYPE"].ValueAsString = condition.ObjectType;
				ut["U_BOY_CONDITIONEX"].ValueAsString = condition.ConditionValue;

				// With a Code, the row is inserted under that Code, which is also used as Name;
				// without one, AddWithAutoCode supplies the key.
				if (string.IsNullOrEmpty(condition.Code) == false)
				{
					ut.Code = condition.Code;
					ut.Name = condition.Code;

					ut.Add();
				}
				else
				{
					ut.AddWithAutoCode(true);
				}
			}

			System.GC.Collect();
		}

		/// <summary>
		/// Deletes the row whose key is the condition's Code; throws ArgumentException when no such
		/// row exists.
		/// </summary>
		public static void RemoveCondition(Condition condition)
		{
			B1UserTable ut = new B1UserTable("BOY_81_CONDITION");

			if (ut.GetByKey(condition.Code))
			{
				ut.Remove();
				return;
			}

			throw new System.ArgumentException("Unable to remove condition since it was not found");
		}

		/// <summary>
		/// Overwrites name, type and WHERE fragment of the row keyed by the condition's Code;
		/// throws ArgumentException when that row is absent.
		/// </summary>
		public static void UpdateCondition(Condition condition)
		{
			B1UserTable ut = new B1UserTable("BOY_81_CONDITION");

			if (ut.GetByKey(condition.Code) == false)
				throw new System.ArgumentException("Unable to remove condition since it was not found");

			ut["U_BOY_NAME"].ValueAsString = condition.Name;
			ut["U_BOY_TYPE"].ValueAsString = condition.ObjectType;
			ut["U_BOY_CONDITIONEX"].ValueAsString = condition.ConditionValue;

			ut.Update();
		}
		
		/// <summary>
		/// Filter for open activities; unlike the stored defaults, the returned clause has no
		/// leading space.
		/// </summary>
		internal static string GetDefaultActivityConditionSql()
		{
			return (Addon.IsHanaConnection == false) ? "WHERE OCLG.Closed = 'N'" : "WHERE \"OCLG\".\"Closed\" = 'N'";
		}
		
		/// <summary>
		/// Filter that excludes production orders with Status 'L' or 'C'.
		/// </summary>
		internal static string GetDefaultProductionOrderConditionSql()
		{
			return (Addon.IsHanaConnection == false) ? "WHERE OWOR.Status <> 'L' AND OWOR.Status <> 'C'" : "WHERE \"OWOR\".\"Status\" <> 'L' AND \"OWOR\".\"Status\" <> 'C'";
		}
		#endregion
	}
}
