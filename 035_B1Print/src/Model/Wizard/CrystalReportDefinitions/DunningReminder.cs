/*
 * Supplies the Crystal Report definition named "Dunning Wizard" under code CR-D003. Instead of a
 * document key it passes three $[BOY_DUNNING_...] placeholders, and the same three are used on
 * HANA and non-HANA connections. Only the file name, Dunning.rpt or Dunning_HANA.rpt, follows
 * Addon.IsHanaConnection.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class DunningReminder : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D003"; }
        }

        public string Name
        {
            get { return "Dunning Wizard"; }
        }

        public string Remarks
        {
            // Gives "Crystal Report Definition for Dunning Wizard", which comes from Name rather
            // than from the class name.
            get { return string.Format("Crystal Report Definition for {0}", Name); }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "Dunning.rpt" : "Dunning_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // Neither a DocKey@ entry nor a $[CURRENT_LANGUAGE] entry is included; the list is
                // rebuilt on every call.
                return new List<CrystalReportDefinitionParameter>()
                {
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_DUNNING_CARDCODE]", "$[BOY_DUNNING_CARDCODE]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_DUNNING_LETTERNUM]", "$[BOY_DUNNING_LETTERNUM]"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[BOY_DUNNING_WIZARDID]", "$[BOY_DUNNING_WIZARDID]")
                };
            }
        }
    }
}
