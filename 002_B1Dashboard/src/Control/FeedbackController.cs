/*
 * Collects usage statistics for the dashboard add-on into a single FeedbackModule. The module is
 * created first and given the dashboard count from the in-memory DashboardController. The same
 * instance is then passed to two query helpers that append entries: first the averages and
 * schedule count, then one count per widget type. Entries therefore appear in that order, and each
 * helper opens and disposes its own recordset.
 */
using System.Linq;
using B1Dashboard.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using Shared.Control;

namespace B1Dashboard.Control
{
    public class FeedbackController
    {
        public FeedbackModule GetFeedback()
        {
            var result = new FeedbackModule("BOY_E7", "B1 Dashboard");

            // This is the only entry built with an Operation argument; every other entry uses the
            // two-argument constructor.
            result.AddEntry(new ModuleEntry("NumberOfDashboards", DashboardController.Instance.GetAll().Count, Operation.Sum));

            GetAverageUsages(result);
            GetTypeUsage(result);

            return result;
        }

        /// <summary>
        /// Groups the widget table by its stored type column and counts each group, so the result
        /// has one row per distinct type value actually present. A type with no widgets gets no row
        /// and so no entry.
        /// </summary>
        private void GetTypeUsage(FeedbackModule feedback)
        {
            SqlBuilder queryBuilder = new SqlBuilder();
            queryBuilder.AppendFormat("SELECT");
            queryBuilder.AppendFormat("U_{0},", Fields.BOY_WIDGETTYPE);
            queryBuilder.AppendFormat("COUNT(*) AS C");
            queryBuilder.AppendFormat("FROM [@{0}]", Tables.BOY_E7_WIDGET);
            queryBuilder.AppendFormat("GROUP BY U_{0}", Fields.BOY_WIDGETTYPE);

            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // The recordset is disposed by the using block once all rows have been read.
            using (var recordset = dataLayer.GetRecords(queryBuilder.ToString()))
            {
                foreach (var record in recordset.Rows)
                {
                    // The stored integer is cast straight to WidgetType. The switch has no
                    // default, so a value matching none of the listed members adds nothing.
                    var type = (WidgetType)record.GetValueAsInteger("U_" + Fields.BOY_WIDGETTYPE);
                    var count = record.GetValueAsInteger("C");

                    // Each case writes a fixed entry name that acts as the key in the feedback
                    // data. The WorldClokcs member is reported under the correctly spelled
                    // TypeWorldClocksCount.
                    switch (type)
                    {
                        case WidgetType.Dashboard:
                            feedback.AddEntry(new ModuleEntry("TypeDashboardCount", count));
                            break;
                        case WidgetType.OpenItemList:
                            feedback.AddEntry(new ModuleEntry("TypeOpenItemsListCount", count));
                            break;
                        case WidgetType.Flow:
                            feedback.AddEntry(new ModuleEntry("TypeFlowCount", count));
                            break;
                        case WidgetType.SqlReportGrid:
                            feedback.AddEntry(new ModuleEntry("TypeSqlReportGridCount", count));
                            break;
                        case WidgetType.CommonFunctions:
                            feedback.AddEntry(new ModuleEntry("TypeCommonFunctionsCount", count));
                            break;
                        case WidgetType.WorldMap:
                            feedback.AddEntry(new ModuleEntry("TypeWorldMapCount", count));
                            break;
                        case WidgetType.WorldClokcs:
                            feedback.AddEntry(new ModuleEntry("TypeWorldClocksCount", count));
                            break;
                        case WidgetType.Unknown:
                            feedback.AddEntry(new ModuleEntry("TypeUnknownCount", count));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one query with three scalar subqueries, so it returns a single row.
        /// AverageViewsPerUser counts dashboard rows per user name and averages those counts: users
        /// with 2, 3 and 4 dashboards give 3. AverageWidgetPerView does the same for widget rows
        /// grouped by their parent column.
        /// </summary>
        private static void GetAverageUsages(FeedbackModule feedback)
        {
            SqlBuilder queryBuilder = new SqlBuilder();
            queryBuilder.AppendFormat("SELECT");
            queryBuilder.AppendFormat("(SELECT AVG(T0.C) FROM (SELECT COUNT(*) AS C FROM[@{0}] GROUP BY U_{1}) T0) AS AverageViewsPerUser,",
                Tables.BOY_E7_DASHBOARD, Fields.BOY_USERNAME);
            queryBuilder.AppendFormat("(SELECT COUNT(*) FROM [@{0}]) AS NumberOfSchedules,", Tables.BOY_E7_SCHEDULES);
            queryBuilder.AppendFormat("(SELECT AVG(T0.C) FROM (SELECT  COUNT(*) AS C FROM [@{0}] GROUP BY U_{1}) T0) AS AverageWidgetPerView", Tables.BOY_E7_WIDGET, Fields.BOY_PARENT);

            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            using (var record = dataLayer.GetRecord(queryBuilder.ToString()))
            {
                // All three values are read as integers, so an average is reported as a whole
                // number.
                feedback.AddEntry(new ModuleEntry("AverageViewsPerUser", record.GetValueAsInteger("AverageViewsPerUser")));
                feedback.AddEntry(new ModuleEntry("NumberOfSchedules", record.GetValueAsInteger("NumberOfSchedules")));
                feedback.AddEntry(new ModuleEntry("AverageWidgetPerView", record.GetValueAsInteger("AverageWidgetPerView")));
            }
        }
    }
}
