/*
 * Loads the report schedule definitions from the BOY_85_SCHEDULES user table and keeps them in a
 * static cache. GetSchedules fills the cache on first use, and GetSchedule searches it. ResetCache
 * clears it so that the next read queries the database again. GetFromDatabase always queries
 * directly and does not touch the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using SBO.DataAccess;

namespace B1Print.Control
{
	public static class CompanyScheduleController
	{
		/// <summary>
		/// Null means the schedules are not loaded yet; ResetCache sets it back to null to force a
		/// reload.
		/// </summary>
		private static List<CompanySchedule> _companySchedules;

		/// <summary>
		/// Returns the first schedule with an exactly matching ConfigurationId, or null when none
		/// matches.
		/// </summary>
		public static CompanySchedule GetSchedule(string configurationId)
		{
			return GetSchedules().FirstOrDefault(x => x.ConfigurationId == configurationId);
		}

		public static void ResetCache()
		{
			_companySchedules = null;
		}

		public static List<CompanySchedule> GetSchedules()
		{
			// Callers share the same list instance until ResetCache runs, so any change made to it
			// is seen by later callers.
			if (_companySchedules == null)
			{
				_companySchedules = GetFromDatabase();
			}

			return _companySchedules;
		}

		/// <summary>
		/// Each row becomes one CompanySchedule, and an empty table gives an empty list.
		/// </summary>
		public static List<CompanySchedule> GetFromDatabase()
		{
			var sb = new StringBuilder();

			sb.AppendFormat("SELECT ");
			sb.AppendFormat("U_{0}, ", "BOY_NAME");
			sb.AppendFormat("U_{0}, ", "BOY_MASS");
			sb.AppendFormat("U_{0}, ", "BOY_ACTION");
			sb.AppendFormat("U_{0}, ", "BOY_RCONF");
			sb.AppendFormat("U_{0}, ", "BOY_CONFID");
			sb.AppendFormat("U_{0}, ", "BOY_IDAH");
			sb.AppendFormat("U_{0}, ", "BOY_IDAP");
            sb.AppendFormat("U_{0}, ", "BOY_ODSTBP");
			sb.AppendFormat("U_{0}, ", "BOY_EXCAN");
			sb.AppendFormat("U_{0}, ", "BOY_PDF");
			sb.AppendFormat("U_{0}, ", "BOY_PDT");
			sb.AppendFormat("U_{0}, ", "BOY_INF");
			sb.AppendFormat("U_{0}, ", "BOY_INT");
			sb.AppendFormat("U_{0}, ", "BOY_BPFROM");
			sb.AppendFormat("U_{0}, ", "BOY_BPTO");
            sb.AppendFormat("U_{0}, ", "BOY_BPGRP");
			sb.AppendFormat("U_{0}, ", "BOY_BPIBWZB");
            sb.AppendFormat("U_{0}, ", "BOY_BPPROP");
			sb.AppendFormat("U_{0}, ", "BOY_BPPROPAO");
			sb.AppendFormat("U_{0}, ", "BOY_PBPROPI");
			sb.AppendFormat("U_{0} ", "BOY_ACTIVE");
			sb.AppendFormat("FROM [@{0}] ", "BOY_85_SCHEDULES");

			IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
			var result = new List<CompanySchedule>();
			// The reader is closed in finally, so it is released even when reading a row throws.
			try
			{
				foreach (IDataLayerReaderRow row in reader.Rows)
				{
					string name = row.GetValueAsString("U_BOY_NAME");
					string massDeliveryMethodValue = row.GetValueAsString("U_BOY_MASS");
					string reportConfigurationId = row.GetValueAsString("U_BOY_RCONF");
					string configurationId = row.GetValueAsString("U_BOY_CONFID");
					// The stored action number is cast straight to ReportEvent. C# does not check
					// such a cast, so a number with no matching member passes through unchanged.
					int reportRunValue = row.GetValueAsInteger("U_BOY_ACTION");
					bool idahValue = row.GetValueAsBoolean("U_BOY_IDAH");
					bool idapValue = row.GetValueAsBoolean("U_BOY_IDAP");
					bool odataStatus = row.GetValueAsBoolean("U_BOY_ODSTBP");
					bool excelCancelled = row.GetValueAsBoolean("U_BOY_EXCAN");
					DateTime printDateFrom = row.GetValueAsDateTime("U_BOY_PDF");
					DateTime printDateTo = row.GetValueAsDateTime("U_BOY_PDT");
					int invertedFrom = row.GetValueAsInteger("U_BOY_INF");
					int invertedTo = row.GetValueAsInteger("U_BOY_INT");
					bool activeValue = row.GetValueAsBoolean("U_BOY_ACTIVE");
					string bpFrom = row.GetValueAsString("U_BOY_BPFROM");
					string bpTo = row.GetValueAsString("U_BOY_BPTO");
					int? companyScheduleBpGroupCode = row.GetValueAsInteger("U_BOY_BPGRP");
					// Both -1 and 0 in the group field are stored as null, so the schedule carries
					// no group code.
					if (companyScheduleBpGroupCode == -1 || companyScheduleBpGroupCode == 0)
					{
						companyScheduleBpGroupCode = null;
					}
                    string companyScheduleBpProperty = row.GetValueAsString("U_BOY_BPPROP");
					bool companyScheduleBpPropInverted = row.GetValueAsBoolean("U_BOY_PBPROPI");
					string companyScheduleBpPropAnd = row.GetValueAsString("U_BOY_BPPROPAO");
					bool companyScheduleBpIbwzb = row.GetValueAsBoolean("U_BOY_BPIBWZB");

					result.Add(new CompanySchedule(name, massDeliveryMethodValue, reportConfigurationId, (ReportEvent) reportRunValue, configurationId, activeValue, idahValue, idapValue, odataStatus, excelCancelled, printDateFrom, printDateTo, invertedFrom, invertedTo, bpFrom, bpTo, companyScheduleBpGroupCode, companyScheduleBpProperty, companyScheduleBpPropInverted, companyScheduleBpPropAnd, companyScheduleBpIbwzb));
				}
			}
			finally 
			{
				reader.Close();
			}

			return result;
		}
	}
}
