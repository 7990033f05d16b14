/*
 * Sets up a standard work week template and tells whether employees refer to a given template.
 * SetupStandardConfiguration first counts templates named with the translated Standard text. Only
 * when there are none does it build a user object document with fixed daily hours and add it. Both
 * checks are COUNT(*) queries run through the data layer.
 */
using System;
using System.Text;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class WorkWeekTemplateController
    {
        public static void SetupStandardConfiguration()
        {
            if (!DoesStandardConfigExists())
            {
                var standardTemplate = new B1UserObjectDocument(Udo.WorkWeekTemplate);

                // Name and description get the same translated text through ShortenString with
                // 254. DoesStandardConfigExists compares against the result of that same call, so
                // a later check finds this row.
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.Name].ValueAsString = StringHelper.ShortenString(
                    Translation.Standard, 254);
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.Description].ValueAsString = StringHelper.ShortenString(
                    Translation.Standard, 254);
                // Hours set are 8 on Monday, 7.5 Tuesday to Thursday, 6.5 on Friday and 0 on
                // weekend days and holidays, which totals 37 for the week.
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeMonday].ValueAsDouble = 8.0;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeTuesday].ValueAsDouble = 7.5;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeWednesday].ValueAsDouble = 7.5;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeThursday].ValueAsDouble = 7.5;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeFriday].ValueAsDouble = 6.5;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeSaturday].ValueAsDouble = 0.0;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeSunday].ValueAsDouble = 0.0;
                standardTemplate["U_" + Tables.WorkWeekTemplate.Fields.StandardTimeHoliday].ValueAsDouble = 0.0;

                SetAllEmployeesToStandardWorkWeek(standardTemplate.Add());

                GC.Collect();
            }
        }

        private static void SetAllEmployeesToStandardWorkWeek(int docEntry)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("UPDATE ");
            sql.AppendFormat("{0} T0 ", "OHEM");
            sql.AppendFormat("SET T0.U_{0} = {1} ", Tables.EmployeeMasterData.WorkWeekTemplateFk, docEntry);
        }

        private static bool DoesStandardConfigExists()
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("COUNT(*) ");
            sql.AppendFormat("FROM [@{0}] T0 ", Tables.WorkWeekTemplate.Uid);
            // The name goes in as an N-prefixed Unicode literal, so non-ASCII translations compare
            // as text.
            sql.AppendFormat("WHERE T0.U_{0} = N'{1}' ", Tables.WorkWeekTemplate.Fields.Name, StringHelper.ShortenString(Translation.Standard, 254));

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sql.ToString()) != 0;
        }

        public static bool IsTemplateInUse(int templateDocNum)
        {
            // The template counts as in use when any row in OHEM has U_BOY_38_WWT equal to the
            // given number.
            string sql = String.Format("SELECT COUNT(*) FROM {0} WHERE U_{1}={2}", "OHEM", Tables.EmployeeMasterData.WorkWeekTemplateFk, templateDocNum);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sql) > 0;
        }
    }
}
