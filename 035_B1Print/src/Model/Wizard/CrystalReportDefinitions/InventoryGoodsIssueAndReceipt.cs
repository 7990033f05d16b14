/*
 * Supplies the Goods Issue/Receipt Crystal Report definition under code CR-D015, and its parameter
 * list grows with the connection type. The code, name and remark are fixed. Both the report file
 * and the parameters are chosen by reading Addon.IsHanaConnection at the moment of access.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class InventoryGoodsIssueAndReceipt : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D015"; }
        }

        public string Name
        {
            get { return "Goods Issue/Receipt"; }
        }

        public string Remarks
        {
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "InventoryGoodsIssueAndReceipt.rpt" : "InventoryGoodsIssueAndReceipt_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // The three entries DocKey@, ObjectId@ and $[CURRENT_LANGUAGE] are present on
                // every connection, in that order.
                var ret = new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
                // On HANA two more entries are appended after those three, $[BOY_TABLE] and then
                // $[BOY_TABLE_IDENTIFIER], giving five in that order; on any other connection the
                // list stays at three.
                if (Addon.IsHanaConnection)
                {
                    ret.Add(new CrystalReportDefinitionParameter(string.Empty, "$[BOY_TABLE]", "$[BOY_TABLE]"));
                    ret.Add(new CrystalReportDefinitionParameter(string.Empty, "$[BOY_TABLE_IDENTIFIER]", "$[BOY_TABLE_IDENTIFIER]"));
                }
                return ret;
            }
        }
    }
}
