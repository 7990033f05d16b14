/*
 * Applies one set of header, general, advanced-property and UDF changes to every listed service
 * call through the DI API, on a background task. Each key is loaded, changed and updated in turn,
 * and each produces one result entry followed by a progress event. With transactions on, one
 * failure rolls back the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.LRF;
using MasterDataManager.ServiceCallDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using DI = SBO.DI;
using static SBO.Businesslogic.UdfHelper;

namespace MasterDataManager.ServiceCallDataManager.Control
{
	public class ServiceCallUpdater : DatabaseOperationBase<int>
	{
		private readonly ServiceCallHeader _header;
		private readonly ServiceCallGeneral _general;
		private readonly List<AdvancedProperty> _advancedProperties;
		private readonly List<Udf> _udfs;

		public ServiceCallUpdater(List<int> primaryKeys, ServiceCallHeader header, ServiceCallGeneral general,
		                          List<AdvancedProperty> advancedProperties, List<Udf> udfs, bool useTransactions) :
			                          base(primaryKeys, useTransactions)
		{
			_header = header;
			_general = general;
			_advancedProperties = advancedProperties;
			_udfs = udfs;
		}

		/// <summary>
		/// Runs Update on a started task, so progress events are raised from that task and not from
		/// the caller's thread.
		/// </summary>
		public Task<ResultEntryCollection> UpdateAsync()
		{
			return Task<ResultEntryCollection>.Factory.StartNew(Update);
		}

		private ResultEntryCollection Update()
		{
			if (UseTransactions) DI.Transactions.Start();

			var result = new ResultEntryCollection();
			var counter = 1;

			foreach (var primaryKey in PrimaryKeys)
			{
				var sapObject = GetSapObject(primaryKey);

				if (sapObject != null)
				{
					// Read before the setters run, so the result entry reports the customer as it
					// was loaded.
					var customerCode = sapObject.CustomerCode;

					SetHeader(sapObject);
					SetGeneral(sapObject);
					// Advanced properties and UDFs receive the key as text formatted with the
					// invariant culture.
					SetterAdvanced.Write(new SettingsAdvanced(_advancedProperties), sapObject, primaryKey.ToString(CultureInfo.InvariantCulture));
					SetterUdf.Write(new ManagerSettingsUdf(_udfs), sapObject, sapObject.UserFields.Fields, primaryKey.ToString(CultureInfo.InvariantCulture));

					// Update returns 0 on success. Any other value is reported with the DI
					// last-error text.
					if (sapObject.Update() == 0)
					{
						result.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey.ToString(),
						                           customerCode, primaryKey));
					}
					else
					{
						result.Add(new ResultEntry(false, DI.GetLastError.ErrorNumberAndDescription,
						                           primaryKey.ToString(), null, primaryKey));
						if (UseTransactions) DI.Transactions.Start();
					}
				}
				else
				{
					result.Add(new ResultEntry(false, Translation.ServiceCallNotFound, primaryKey.ToString(), null,
					                           primaryKey));
					if (UseTransactions) DI.Transactions.Start();
				}

				// The counter runs from 1 to Count, e.g. 2 of 5 after the second key, whether or
				// not that key succeeded.
				OnNotifyProgress(new ProgressEventArgs(counter, PrimaryKeys.Count));
				counter ++;
			}

			if (UseTransactions)
			{
				if (result.CountError == 0)
				{
					DI.Transactions.EndAndCommit();
				}
				else
				{
					// Nothing is committed if any key failed. For example, 5 keys with 1 error
					// leave 4 success entries whose notes gain the rollback text, and none of the
					// 5 changes persist.
					foreach (var resultEntry in result.Where(t => t.Success))
						resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);

					DI.Transactions.EndAndRollback();
				}
			}

			return result;
		}

		private void SetGeneral(IServiceCalls sapObject)
		{
			// -999 means leave unchanged. Setting an assignee clears the queue flag, but the queue
			// block runs later, so when both are given the call ends up in the queue with the
			// assignee also set.
			if (_general.Assignee != - 999)
			{
				sapObject.BelongsToAQueue = BoYesNoEnum.tNO;
				sapObject.AssigneeCode = _general.Assignee;
			}
			if (_general.CallType != - 999)
			{
				sapObject.CallType = _general.CallType;
			}
			if (_general.Origin != - 999)
			{
				sapObject.Origin = _general.Origin;
			}
			if (_general.ProblemType != - 999)
			{
				sapObject.ProblemType = _general.ProblemType;
			}
			// Queue uses "X", not -999, as its leave-unchanged value.
			if (_general.Queue != "X")
			{
				sapObject.BelongsToAQueue = BoYesNoEnum.tYES;
				sapObject.Queue = _general.Queue;
			}
			if (_general.Technician != - 999)
			{
				sapObject.TechnicianCode = _general.Technician;
			}
		}

		private void SetHeader(IServiceCalls sapObject)
		{
			// The int priority is cast directly onto the DI priority enum.
			if (_header.CallStatus != - 999)
			{
				sapObject.Status = _header.CallStatus;
			}
			if (_header.Priority != - 999)
			{
				sapObject.Priority = (BoSvcCallPriorities) _header.Priority;
			}
		}

		/// <summary>
		/// The caller reports a null result as service call not found.
		/// </summary>
		private IServiceCalls GetSapObject(int primaryKey)
		{
			return DI.B1BusinessObjects.ServiceCalls.GetByKey(primaryKey);
		}
	}
}
