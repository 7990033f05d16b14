/*
 * Supplies the Payments Crystal Report definition under code CR-D004, and its remark says one
 * report file covers both incoming and outgoing payments. Its parameters carry both DocKey@ and
 * ObjectId@, and on HANA it also appends the table placeholders. Both the list length and the file
 * name therefore depend on Addon.IsHanaConnection as read at access time.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.CrystalReportDefinitions
{
    public class Payments : ICrystalReportDefinition
    {
        public string Code
        {
            get { return "CR-D004"; }
        }

        public string Name
        {
            get { return "Payments"; }
        }

        public string Remarks
        {
            get { return "This Crystal Report Definition is a generic Crystal Report that can handle ingoing/outgoing payments"; }
        }

        public string ReportFileName
        {
            get { return (!Addon.IsHanaConnection) ? "Payments.rpt" : "Payments_HANA.rpt"; }
        }

        public List<CrystalReportDefinitionParameter> Parameters
        {
            get
            {
                // The base entries, in order, are DocKey@, ObjectId@ and $[CURRENT_LANGUAGE],
                // built into a new list on every call.
                var ret = new List<CrystalReportDefinitionParameter>()
				{
					new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"),
                    new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@"),
                    new CrystalReportDefinitionParameter(string.Empty, "$[CURRENT_LANGUAGE]", "$[CURRENT_LANGUAGE]")
				};
                // HANA adds $[BOY_TABLE] and $[BOY_TABLE_IDENTIFIER] at the end, for five entries
                // in all; other connections keep three.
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
