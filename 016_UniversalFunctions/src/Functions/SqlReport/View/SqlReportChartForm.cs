/*
 * Hosts the chart view of an SQL report inside a B1 form. OpenForm opens the hosted form, stores
 * the function code in a user data source and applies the configured state or size. It then sets
 * the title, which may come from an SQL query, and loads the DataTable into the hosted user
 * control. For super users outside browser mode, right-click adds menu entries that reopen the
 * configuration or start the chart designer. Those menu events read back the stored code or the
 * hosted control.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.View;
using SBO.QuariFen;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.HostedForm.Control;
using SBO.UI.HostedForm.View;
using System.Windows.Forms;

namespace UniversalFunctions.Functions.SqlReport.View
{
    public class SqlReportChartForm : HostedB1Form
    {
        #region Constants

        public const string FormType = "BOY_41_SQLCHART";

	    /// <summary>
	    /// The user data source holds the function code so that the menu events can find the
	    /// configuration again later.
	    /// </summary>
	    private struct Userdatasource
	    {
	        public const string UfCode = "BOY_U1";
	    }

        #endregion

        public SqlReportChartForm(AddonData addonData) : base(addonData){}

        #region Overrides

        public override string HostedFormType
        {
            get { return FormType; }
        }

        public override AbstractHosterForm HostedUserControl
        {
            get { return new SqlReportChartUserControl(); }
        }

        public override B1Form DesignForm
        {
            get
            {
                // A design saved earlier is reused. Only on the first use is a fixed 600x500 form
                // with the code data source built and saved to XML.
                B1Form form = B1Form.GetFromXml(FormType);
                if (form == null)
                {
                    form = new B1Form(System.Guid.NewGuid().ToString("N"), "Chart", FormType, BoFormBorderStyle.fbs_Fixed, 600, 500);
                    form.UserDatasources.Add(Userdatasource.UfCode, BoDataType.dt_SHORT_TEXT, 50);
                    form.SaveToXML();
                }

                return form;
            }
        }

        #endregion

        #region Events

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (Shared.Control.AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                if (!SBO.QuariFen.Addon.IsBrowserAccess())
                {
                    if (eventForm.TypeEx == FormType)
                    {
                        // The menu items are added before the context menu shows and removed after
                        // the event, so they appear only on this form type.
                        if (pVal.BeforeAction)
                        {
                            string icon = base.AddonData.GetAddonResourceFolder();
                            icon += @"\edit_sql_report.bmp";

                            B1MenuItem menu = Shared.Control.RightClickController.GetRightClickMenuItemParent();
                            menu.AddMenuItem("BOY_41_EQSLC", Translation.EditThisSqlReportConfiguration, 99, icon);
                            menu.AddMenuItem("BOY_41_ECHART", Translation.ChartDesigner, 99, Icon.Wand);
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_41_EQSLC");
                            B1MenuItem.RemoveMenuItem("BOY_41_ECHART");
                        }
                    }
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_41_EQSLC":
                    // Both menu actions run only after the action, once the menu event itself has
                    // finished.
                    if (!pVal.BeforeAction) OpenUniversalFunction(eventForm);
                    break;
                case "BOY_41_ECHART":
                    if (!pVal.BeforeAction)
                    {
                        // The user control is found by the form's unique ID. If no control of this
                        // type is registered, nothing happens.
                        SqlReportChartUserControl usercontrol = HosterController.GetFormByUniqueId(eventForm.UniqueID) as SqlReportChartUserControl;
                        if (usercontrol != null)
                        {
                            // The designer is started through the control's Invoke, so it runs on
                            // the thread that owns the hosted control.
                            usercontrol.Invoke(new MethodInvoker(() => { usercontrol.StartDesigner(); }));
                        }
                    }
                    break;
            }
        }

	    #endregion

        /// <summary>
        /// The prefix check ignores case. For example, "sql:SELECT 'X'" loses its first four
        /// characters and the rest runs as a query, and the first value returned becomes the title.
        /// Titles without the prefix are returned unchanged.
        /// </summary>
        private static string RepleaceFormTitleIfStartWithSqlColon(string title)
        {
            if (title.ToUpperInvariant().StartsWith("SQL:"))
            {
                title = title.Remove(0, "SQL:".Length);
                title = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(title, SBO.QueryParsingOptions.StartWithValueZero);
            }
            return title;
        }

        private static void OpenUniversalFunction(B1Form eventForm)
        {
            ConfigurationForm.OpenForm(eventForm.UserDatasources[Userdatasource.UfCode].ValueAsString); 
        }

        public static void OpenForm(System.Data.DataTable dataTable, string sqlReportChartLayout, string ufCode, string title, ConfigurationSqlReport sqlReport)
        {
            Notification.StatusbarWarning(Translation.LoadingChartPleaseWait);
            B1Form form = HosterController.OpenFormOfType(FormType);
            form.UserDatasources[Userdatasource.UfCode].ValueAsString = ufCode;
            // "MI" minimizes the form and "MA" maximizes it. Any other value resizes it to the
            // configured width and height.
            switch (sqlReport.FormState)
            {
                case "MI":
                    form.State = BoFormStateEnum.fs_Minimized;
                    break;
                case "MA":
                    form.State = BoFormStateEnum.fs_Maximized;
                    break;
                default:
                    form.Resize(sqlReport.FormWidth, sqlReport.FormHeight);
                    break;
            }

            form.Title = RepleaceFormTitleIfStartWithSqlColon(title);

            SqlReportChartUserControl usercontrol = HosterController.GetFormByUniqueId(form.UniqueID) as SqlReportChartUserControl;
            if (usercontrol != null)
            {
                // Loading runs through the control's Invoke. If loading fails, the form is closed.
                // If it succeeds, only super users outside browser mode get the ribbon.
                usercontrol.Invoke(new MethodInvoker(
                    () =>
                    {
                        bool success = usercontrol.LoadData(dataTable, sqlReportChartLayout, ufCode);
                        if (success)
                        {
                            if (Shared.Control.AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                            {
                                usercontrol.ShowRibbon();
                            }
                        }
                        else
                        {
                            form.Close();
                        }
                    }));
            }

            // Clears the loading warning set at the start, after the data load has finished or
            // been skipped.
            Notification.StatusbarClear();
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Sets the topic after the base call so the base does not overwrite it.
            e.TopicId = "SQLReportFunction";
        }
    }
}
