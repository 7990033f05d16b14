/*
 * Shows a small form where the user fills in the variables of an SQL report, then runs the report.
 * OpenForm builds or loads the form for a given form type suffix and lets InputVarController lay
 * out the variable inputs. It stores the SQL, title, calling form, function code and suffix in
 * user datasources. When OK is pressed, LaunchSqlReportWithVars reads those values back, reloads
 * the configuration, puts the entered values into the SQL and title, closes the form and opens the
 * grid or chart report. Right-click and menu handlers let super users open the function's
 * configuration.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using UniversalFunctions.LRF;
using Shared.Control;
using Shared.Function.InputVars.Controller;
using Shared.Function.InputVars.Model;
using UniversalFunctions.Functions.SqlReport.Control;
using UniversalFunctions.View;
using System;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.SqlReport.View
{
    /// <summary>
    /// Shows a form where the user fills in the variables of an SQL report before it is executed.
    /// </summary>
    public class SqlReportVarsForm : ModuleFormAdapter
    {
        /// <summary>
        /// The form type of the form.
        /// </summary>
        public const string FormType = "BOY_41_SQLREPORTVAR";

        /// <summary>
        /// Sets the base form type. Each opened form uses this type plus a suffix, which is why the
        /// handlers test against Module.PossibleSqlReportVarFormTypes.
        /// </summary>
        public SqlReportVarsForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }
        
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events are handled only for form types in that list, and a null list turns handling
            // off. The OK button runs the report, and every other item event goes to the variable
            // input handling.
            if (Module.PossibleSqlReportVarFormTypes != null && Module.PossibleSqlReportVarFormTypes.Contains(pVal.FormTypeEx))
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    LaunchSqlReportWithVars(eventForm);
                }
                else
                {
                    InputVarController.HandleItemEvents(pVal, eventForm);
                }
            }
        }

        private struct Buttons
        {
            public const string Ok = "BOY_1";
        }

        /// <summary>
        /// Opens the configuration for the function code that was stored when the form was opened.
        /// </summary>
        private static void OpenUniversalFunction(B1Form eventForm)
        {
            ConfigurationForm.OpenForm(eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);
        }

        /// <summary>
        /// Ids of the user datasources that carry state from OpenForm to LaunchSqlReportWithVars
        /// while the form is open.
        /// </summary>
        private struct UserDatasource
        {
            public const string SelectDataParentFormUid = "BOY_30";
            public const string UniversalFunctionCode = "BOY_141";
            public const string Title = "BOY_U1";
            public const string FormTypeSuffix = "BOY_U2";
            public const string SqlToExecute = "BOY_U3";
        }

        /// <summary>
        /// If GetFromXml returns a form for this type, it is used as is. Otherwise a 350 by 170
        /// borderless form is built, given its variable inputs and datasources, and passed to
        /// SaveToXML.
        /// </summary>
        private static B1Form DesignForm(string formTypeSuffix)
        {
            B1Form eventForm = B1Form.GetFromXml(FormType + formTypeSuffix);
            if (eventForm != null) return eventForm;

            eventForm = new B1Form(string.Empty, FormType + formTypeSuffix, BoFormBorderStyle.fbs_FixedNoTitle,
                350, 170, false);

            InputVarController.AddDesignDefineSurveyVariables(eventForm);
            
            // Short texts are capped at 254 and 50 characters, while the title and SQL use long
            // text so that large queries fit.
            eventForm.UserDatasources.Add(UserDatasource.SelectDataParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
            eventForm.UserDatasources.Add(UserDatasource.UniversalFunctionCode, BoDataType.dt_SHORT_TEXT, 50);
            eventForm.UserDatasources.Add(UserDatasource.FormTypeSuffix, BoDataType.dt_SHORT_TEXT, 254);
            eventForm.UserDatasources.Add(UserDatasource.Title, BoDataType.dt_LONG_TEXT);
            eventForm.UserDatasources.Add(UserDatasource.SqlToExecute, BoDataType.dt_LONG_TEXT);

            //Add Hebrew support if needed
            eventForm.AddSupportForHebrewLanguage();

            //Save in xml
            eventForm.SaveToXML();

            return eventForm;
        }

        /// <summary>
        /// Opens an instance of <see cref="SqlReportVarsForm"/>. This allows the user to fill in variables before the 
        /// SQL report is executed.
        /// </summary>
        /// <param name="activationsArguments">The universal function activation arguments</param>
        /// <param name="sql">The SQL containing the variables</param>
        /// <param name="title">The title of the report</param>
        /// <param name="sqlVars">The string containing the possible variables that the user can fill in.</param>
        /// <param name="formTypeSuffix">The form type suffix of the <seealso cref="SqlReportVarsForm"/></param>
        /// <param name="sqlVarsFormTitle">The title of the form containing the <paramref name="sqlVars"/></param>
        public static void OpenForm(IFunctionActivationArguments activationsArguments, string sql, string title, string sqlVars, string formTypeSuffix, string sqlVarsFormTitle)
        {
            B1Form sqlReportVarsForm = DesignForm(formTypeSuffix);
            using (sqlReportVarsForm.Freeze())
            {
                InputVarController.FormatDefineSurveyVariablesForm(sqlReportVarsForm, sql, 
                                                                   sqlVars, Buttons.Ok, sqlVarsFormTitle);

                sqlReportVarsForm.UserDatasources[UserDatasource.SqlToExecute].ValueAsString = sql;
                // The calling form's unique id is kept and later passed to SqlReportForm.OpenForm.
                sqlReportVarsForm.UserDatasources[UserDatasource.SelectDataParentFormUid].ValueAsString = activationsArguments.CurrentForm.UniqueID;
                sqlReportVarsForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString = activationsArguments.Code;
                sqlReportVarsForm.UserDatasources[UserDatasource.Title].ValueAsString = title;

                sqlReportVarsForm.UserDatasources[UserDatasource.FormTypeSuffix].ValueAsString = formTypeSuffix;
            }
        }

        /// <summary>
        /// Reads every stored value before closing the form, since all of them live in its user
        /// datasources.
        /// </summary>
        private static void LaunchSqlReportWithVars(B1Form sqlReportVarsForm)
        {
            string ufCode = sqlReportVarsForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString;
            // The configuration is read again by code at launch, so it reflects the stored
            // settings at that moment rather than when OpenForm ran.
            ConfigurationSqlReport configuration = GetSqlReportConfiguration(ufCode);

            //Correct the sql using defined variables
            string sql = sqlReportVarsForm.UserDatasources[UserDatasource.SqlToExecute].ValueAsString;
            string title = sqlReportVarsForm.UserDatasources[UserDatasource.Title].ValueAsString;
            string selectDataParentFormUid = sqlReportVarsForm.UserDatasources[UserDatasource.SelectDataParentFormUid].ValueAsString;
            string formTypeSuffix = sqlReportVarsForm.UserDatasources[UserDatasource.FormTypeSuffix].ValueAsString;

            // Variables found in the SQL are replaced with the entered values formatted for SQL.
            // The title is handled the same way, without SQL formatting.
            Dictionary<int, string> vars = InputVarController.VarsContainedInString(sql);
            sql = InputVarController.GetVarDataString(sqlReportVarsForm, sql, FormatType.Sql, vars);

            vars = InputVarController.VarsContainedInString(title);
            title = InputVarController.GetVarDataString(sqlReportVarsForm, title, FormatType.None, vars);

            // The form is closed only after both strings are built, since GetVarDataString is
            // given the form to read from.
            sqlReportVarsForm.Close();

            // Only Grid and Chart are handled; any other view type closes the form without opening
            // a report.
            switch (configuration.SqlReportViewTypeSelection)
            {
                case Model.SqlReportViewType.Grid:
                    SqlReportForm.OpenForm(sql, title, selectDataParentFormUid, ufCode, formTypeSuffix, false, configuration);
                    break;
                case Model.SqlReportViewType.Chart:
                    // The chart needs its data first. A failing query or an unsupported column
                    // type opens the SQL error form, data stays null and no chart is shown.
                    SqlToDataLayerController converter = new SqlToDataLayerController();
                    System.Data.DataTable data = null;
                    try
                    {
                        data = converter.CreateDataTable(sql, configuration);
                    }
                    catch (Exception e)
                    {
                        SqlErrorForm.OpenForm(new SqlErrorException(SboTranslation.ErrorExecutingSql, sql, e));
                    }

                    if (data != null)
                    {
                        SqlReportChartForm.OpenForm(data, configuration.SqlReportChartLayout, ufCode, title, configuration);
                    }
                    break;
            }
        }

        /// <summary>
        /// Get the SQL report configuration based on the Code. The <paramref name="ufCode"/> is the configuration
        /// that gets opened when a universal function opens or when the user right clicks and selects
        /// "Edit this SQL report configuration".
        /// </summary>
        /// <param name="ufCode">The ufCode of the universal function configuration</param>
        /// <returns>The <see cref="ConfigurationSqlReport"/></returns>
        private static ConfigurationSqlReport GetSqlReportConfiguration(string ufCode)
        {
            Configuration configuration = ConfigurationController.GetConfiguration(ufCode);
            // Throws if the stored function is no longer an SQL report, which stops the launch.
            // Otherwise it returns a clone of the SQL report configuration rather than the stored
            // instance.
            if (Convert.ToInt32(configuration.Function) != (int) UfFunctionType.SqlReport)
            {
                throw new Exception(Translation.TheConfigurationBehindIsNoLongerAUfSqlReportCantContinue);
            }
            return configuration.SqlReport.Clone();
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // The edit entry is offered only to super users outside browser mode, and only on SQL
            // report variable forms.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                string currentFormType = eventForm.TypeEx;

                if (Module.PossibleSqlReportVarFormTypes != null && Module.PossibleSqlReportVarFormTypes.Contains(currentFormType))
                {
                    // The item is added before the context menu opens and removed after, so it
                    // exists only while that menu is shown. Its id is the one EventMenu listens
                    // for.
                    if (pVal.BeforeAction)
                    {
                        //Display "Edit this SQL report configuration" when right clicking on an SQL report
                        string addonResourceFolder = AddonData.GetAddonResourceFolder();
                        // The icon path is built from the add-on's resource folder.
                        string rightClickImage = string.Format(@"{0}\edit_sql_report.bmp", addonResourceFolder);

                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_41_EQSLVR",
                            Translation.EditThisSqlReportConfiguration, rightClickImage);
                    }
                    else
                    {
                        //Remove the menu item
                        B1MenuItem.RemoveMenuItem("BOY_41_EQSLVR");
                    }
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string eventUid = pVal.MenuUID;
            // Acts only after the menu action, and only for the edit item added on right click.
            if (eventUid == "BOY_41_EQSLVR" && pVal.BeforeAction == false)
            {
                OpenUniversalFunction(eventForm);
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points help to the SQL report topic.
            e.TopicId = "SQLReportFunction";
        }

    }
}
