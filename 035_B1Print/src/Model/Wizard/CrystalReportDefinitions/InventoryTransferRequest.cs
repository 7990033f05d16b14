/*
 * Supplies the inventory transfer request Crystal Report definition under code CR-D016. Everything
 * is constant except the report file, which switches to InventoryTransferRequest_HANA.rpt when
 * Addon.IsHanaConnection is true.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class InventoryTransferRequest : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D016"; }
        }

        public string Name
        {
            get { return "Inventory transfer request document"; }
        }

        public string Remarks
        {
            // This is fixed text rather than a format over Name, so the remark and the name have
            // to be kept in step by hand.
            get { return "This Crystal Report Definition can handle inventory transfer request documents."; }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "InventoryTransferRequest.rpt" : "InventoryTransferRequest_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Returns the same two entries, DocKey@ and $[CURRENT_LANGUAGE], whatever the
                // connection, in a new list each time.
                return new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
					new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
            }
        }
    }
}
