/*
 * Builds the SQL text that searches business partners: a DISTINCT select over the OCRD table that
 * returns a constant include flag plus card code, name and type, each aliased to a column name
 * given at construction. The two branches differ only in quoting, since on HANA the OCRD column
 * names are double-quoted and otherwise they are left bare. The caller's condition is appended
 * verbatim right after "FROM OCRD ", so it must carry its own WHERE keyword or any other clause.
 */
using Elderix.Utilities;
using MasterDataManager.SharedMasterData.Control;
using SBO.QuariFen;

namespace MasterDataManager.BusinessPartnerMasterDataManager.Control {
    internal class BusinessPartnerFinder : IFinder {
        private readonly string _colInclude;
        private readonly string _colCode;
        private readonly string _colName;
        private readonly string _colType;

        public BusinessPartnerFinder(string colInclude, string colCode, string colName, string colType)
        {
            _colInclude = colInclude;
            _colCode = colCode;
            _colName = colName;
            _colType = colType;
        }

        public string GetSql(string whereCondition)
        {
            var psql = new SqlBuilder();
            if (Addon.IsHanaConnection)
            {
                psql.AppendFormat("SELECT DISTINCT ");
                // The literal 'Y' puts the value Y in the include column of every returned row.
                psql.AppendFormat("'Y' AS {0}, ", _colInclude);
                psql.AppendFormat("OCRD.\"CardCode\" AS {0}, ", _colCode);
                psql.AppendFormat("OCRD.\"CardName\" AS {0}, ", _colName);
                psql.AppendFormat("OCRD.\"CardType\" AS {0} ", _colType);
                psql.AppendFormat("FROM OCRD ");
                psql.AppendFormat(whereCondition);
            }
            else
            {
                psql.AppendFormat("SELECT DISTINCT ");
                psql.AppendFormat("'Y' AS {0}, ", _colInclude);
                psql.AppendFormat("OCRD.CardCode AS {0}, ", _colCode);
                psql.AppendFormat("OCRD.CardName AS {0}, ", _colName);
                psql.AppendFormat("OCRD.CardType AS {0} ", _colType);
                psql.AppendFormat("FROM OCRD ");
                psql.AppendFormat(whereCondition);
            }
            return psql.ToString();
        }
    }
}
