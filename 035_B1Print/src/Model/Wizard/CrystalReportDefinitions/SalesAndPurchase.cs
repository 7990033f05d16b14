/*
 * Supplies a single Crystal Report definition, Documents.rpt or Documents_HANA.rpt, under code
 * CR-D001, and its remark says it serves every sales and purchase document. It passes DocKey@ and
 * ObjectId@ and, on HANA, adds the table placeholders, so both the file and the list length follow
 * Addon.IsHanaConnection.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class SalesAndPurchase : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D001"; }
        }

        public string Name
        {
            get { return "Sales and Purchase documents"; }
        }

        public string Remarks
        {
            get { return "This Crystal Report Definition is a generic Crystal Report that can handle all sales and purchase documents."; }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "Documents.rpt" : "Documents_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Unlike the Payments definition, this list has no $[CURRENT_LANGUAGE] entry.
                var ret = new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@")
				};
                // HANA appends $[BOY_TABLE] and then $[BOY_TABLE_IDENTIFIER], giving four entries;
                // on other connections two remain.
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
