using SBO.UI;
using Toolbox.Model;

namespace Toolbox.Control
{
    /// <summary>
    /// The SQL (SQL Server) that returns the next free code for a new lead, customer, supplier or
    /// item: the text set in the Toolbox configuration, or the default one when none is set. The
    /// defaults add one to the highest numeric code after the type's letter, skipping the codes
    /// listed as ignored (@BOY_TOOLBOX_ACBC / @BOY_TOOLBOX_ACIC), e.g. C00041 gives C00042.
    /// </summary>
    public static class AutoCodeController
    {
        public static string LeadSql(B1Form eventForm)
        {
            return OrDefault(ConfigurationController.GetConfiguration().BusinessPartner.LeadSql, DefaultLeadSql());
        }

        public static string CustomerSql(B1Form eventForm)
        {
            return OrDefault(ConfigurationController.GetConfiguration().BusinessPartner.CustomerSql, DefaultCustomerSql());
        }

        public static string SupplierSql(B1Form eventForm)
        {
            return OrDefault(ConfigurationController.GetConfiguration().BusinessPartner.SupplierSql, DefaultSupplierSql());
        }

        public static string ItemSql(B1Form eventForm)
        {
            return OrDefault(ConfigurationController.GetConfiguration().Items.ItemSql, DefaultItemSql());
        }

        public static string DefaultLeadSql()
        {
            return NextCodeSql("OCRD", "CardCode", "L", "CardType = 'L'", "BOY_TOOLBOX_ACBC");
        }

        public static string DefaultCustomerSql()
        {
            return NextCodeSql("OCRD", "CardCode", "C", "CardType = 'C'", "BOY_TOOLBOX_ACBC");
        }

        public static string DefaultSupplierSql()
        {
            return NextCodeSql("OCRD", "CardCode", "S", "CardType = 'S'", "BOY_TOOLBOX_ACBC");
        }

        public static string DefaultItemSql()
        {
            return NextCodeSql("OITM", "ItemCode", "I", "1 = 1", "BOY_TOOLBOX_ACIC");
        }

        private static string OrDefault(string sql, string defaultSql)
        {
            return string.IsNullOrEmpty(sql) ? defaultSql : sql;
        }

        private static string NextCodeSql(string table, string codeColumn, string prefix, string condition, string ignoreTable)
        {
            return string.Format(
                "SELECT '{2}' + RIGHT('00000' + CAST(ISNULL(MAX(CAST(SUBSTRING({1}, 2, 20) AS INT)), 0) + 1 AS NVARCHAR(20)), 5) " +
                "FROM {0} WHERE {3} AND {1} LIKE '{2}%' AND ISNUMERIC(SUBSTRING({1}, 2, 20)) = 1 " +
                "AND {1} NOT IN (SELECT U_BOY_IGNORE FROM [@{4}] WHERE U_BOY_IGNORE IS NOT NULL)",
                table, codeColumn, prefix, condition, ignoreTable);
        }
    }
}
