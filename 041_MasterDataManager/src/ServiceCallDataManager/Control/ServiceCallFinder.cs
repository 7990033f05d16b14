/*
 * Builds the SQL that lists service calls from OSCL, naming each output column with an alias the
 * caller chose. GetSql only picks HANA or non-HANA identifier quoting and appends the caller's
 * condition text after FROM OSCL.
 */
using Elderix.Utilities;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;

namespace MasterDataManager.ServiceCallDataManager.Control
{
	internal class ServiceCallFinder : IFinder
	{
		/// <summary>
		/// Aliases for the selected columns, in the order they appear in the SELECT.
		/// </summary>
		private readonly string _colInclude;
		private readonly string _colDocEntry;
		private readonly string _colNumber;
		private readonly string _colDate;
		private readonly string _colCardCode;
		private readonly string _colCardName;
		private readonly string _colRemarks;

		public ServiceCallFinder(string colInclude, string colDocEntry, string colNumber, string colDate, string colCardCode, string colCardName, string colRemarks)
		{
			_colInclude = colInclude;
			_colDocEntry = colDocEntry;
			_colNumber = colNumber;
			_colDate = colDate;
			_colCardCode = colCardCode;
			_colCardName = colCardName;
			_colRemarks = colRemarks;
		}

		public string GetSql(string whereCondition)
		{
			var sqlBuilder = new SqlBuilder();

			if (Addon.IsHanaConnection)
			{
				// HANA needs the mixed-case column names in double quotes; the other branch runs
				// the same query without quotes. Every row gets 'Y' in the include column, and
				// DISTINCT drops duplicate rows.
				sqlBuilder.AppendFormat("SELECT DISTINCT ");
				sqlBuilder.AppendFormat("'Y' AS {0},", _colInclude);
				sqlBuilder.AppendFormat("OSCL.\"callID\" AS {0},", _colDocEntry);
				sqlBuilder.AppendFormat("OSCL.\"DocNum\" AS {0},", _colNumber);
				sqlBuilder.AppendFormat("OSCL.\"createDate\" AS {0},", _colDate);
				sqlBuilder.AppendFormat("OSCL.\"customer\" AS {0},", _colCardCode);
				sqlBuilder.AppendFormat("OSCL.\"custmrName\" AS {0},", _colCardName);
				sqlBuilder.AppendFormat("OSCL.\"subject\" AS {0}", _colRemarks);
				sqlBuilder.AppendFormat("FROM OSCL");

				// The condition is appended as given, so it must carry its own keyword, or be
				// empty, and use the quoting style of its branch.
				sqlBuilder.AppendFormat(whereCondition);
			}
			else
			{
				sqlBuilder.AppendFormat("SELECT DISTINCT ");
				sqlBuilder.AppendFormat("'Y' AS {0},", _colInclude);
				sqlBuilder.AppendFormat("OSCL.callID AS {0},", _colDocEntry);
				sqlBuilder.AppendFormat("OSCL.DocNum AS {0},", _colNumber);
				sqlBuilder.AppendFormat("OSCL.createDate AS {0},", _colDate);
				sqlBuilder.AppendFormat("OSCL.customer AS {0},", _colCardCode);
				sqlBuilder.AppendFormat("OSCL.custmrName AS {0},", _colCardName);
				sqlBuilder.AppendFormat("OSCL.subject AS {0}", _colRemarks);
				sqlBuilder.AppendFormat("FROM OSCL");

				sqlBuilder.AppendFormat(whereCondition);
			}

			return sqlBuilder.ToString();
		}
	}
}
