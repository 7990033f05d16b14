/*
 * Shows one stored dashboard in a DevExpress DashboardViewer and feeds it data. When the control
 * loads, the dashboard layout is read by code from ExtendedDataStore as Base64 text, decoded and
 * loaded, and its data sources are switched to client processing. The viewer then calls back for a
 * connection, which is built from the dashboard's stored database key as SQL Server parameters. It
 * also calls back for parameter values, which come from the configured parameter list resolved
 * against the activating form. The constructor keeps the configuration and activation arguments
 * for these callbacks.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.Utils;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using Shared.Model;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Shared.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Shared.View;

namespace UniversalFunctions.Functions.Dashboard.View
{
    public class DashboardWidgetUserControl : UserControl
    {
        /// <summary>
        /// A configured parameter value equal to this text asks for the current form's document key
        /// instead of a fixed or keyword value.
        /// </summary>
        private const string DocKeyParameterName = "BOY_DOCKEY";
        private readonly ConfigurationDashboard _configuration;
        private readonly IFunctionActivationArguments _activationsArguments;

        /// <summary>
        /// Owns the viewer created in InitializeComponent and is disposed together with the
        /// control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DashboardViewer dashboardViewer;

        public DashboardWidgetUserControl(ConfigurationDashboard configuration, IFunctionActivationArguments activationsArguments)
        {
            _configuration = configuration;
            _activationsArguments = activationsArguments;

            // The viewer exists only after InitializeComponent runs, so the handlers are attached
            // after it.
            InitializeComponent();

            dashboardViewer.ConfigureDataConnection += DashboardViewer_ConfigureDataConnection;
            dashboardViewer.ValidateCustomSqlQuery += DashboardViewerOnValidateCustomSqlQuery;
            dashboardViewer.CustomParameters += DashboardViewerOnCustomParameters;
        }

        /// <summary>
        /// Each dashboard parameter is matched by exact name to the first configured entry, and
        /// parameters without a match keep their own value. A match is resolved in order: a fixed
        /// value from DashboardParameterController, then the document-key keyword, then keyword and
        /// special SQL replacement of the configured text.
        /// </summary>
        private void DashboardViewerOnCustomParameters(object sender, CustomParametersEventArgs customParametersEventArgs)
        {
            var parameterController = new DashboardParameterController();
            var configuredParameters = _configuration.Parameters;

            foreach (var parameter in customParametersEventArgs.Parameters)
            {
                var configuredParameter = configuredParameters.FirstOrDefault(x => x.Parameter == parameter.Name);

                if (configuredParameter != null)
                {
                    var fixedParameter = parameterController.GetValueFromKey(configuredParameter.Value);
                    // A null result means the configured value is not a fixed-parameter key, so
                    // resolution falls through to the other two cases.
                    if (fixedParameter != null)
                    {
                        parameter.Value = fixedParameter;
                    }
                    else
                    {
                        if (configuredParameter.Value == DocKeyParameterName)
                        {
                            var convertedDocKey = B1CrystalReportKeywords.GetCrystalReportDocKey(_activationsArguments.CurrentForm);

                            // When the form's document key cannot be converted, the parameter
                            // keeps its current value and only a log entry is written.
                            if (convertedDocKey == null)
                            {
                                Log.WriteDefaultLogEntry("B1 Dashboard - @DocKey could not be converted. You used a form that is not supported by B1 Dashboard: " + _activationsArguments.CurrentForm.TypeEx);
                            }
                            else
                            {
                                parameter.Value = convertedDocKey;
                            }
                        }
                        else
                        {
                            string parameterValue = configuredParameter.Value;
                            // Keywords are filled from the event's target row, the current form
                            // and its data object key before the special SQL replacement runs on
                            // the result.
                            parameterValue = DynamicItemData.ReplaceDynamicKeywordsWithData(_activationsArguments.CommonEvent.TargetRow, _activationsArguments.CurrentForm, parameterValue, DynamicItemDataOutputStyle.SqlNoReturning, _activationsArguments.CommonEvent.FormDataObjectKey);
                            parameterValue = B1DynamicSyntax.HandleSpecialSqlReplacement(parameterValue);
                            parameter.Value = parameterValue;    
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by the hosting form's Refresh button. The ReloadData call is routed through
        /// UiHelper.InvokeIfRequired, with the viewer as the target.
        /// </summary>
        public void RefreshDashboardData()
        {
            UiHelper.InvokeIfRequired(dashboardViewer, delegate { dashboardViewer.ReloadData(); });
        }

        /// <summary>
        /// The layout must be loaded first, because only then does the viewer's Dashboard hold the
        /// data sources that are switched to client mode. An error while switching is only logged.
        /// </summary>
        private void LoadDashboard()
        {
            LoadDashboardFromDatabase();
        
            try
            {
                foreach (IDashboardDataSource dashboardDataSource in dashboardViewer.Dashboard.DataSources)
                {
                    dashboardDataSource.DataProcessingMode = DataProcessingMode.Client;
                }
            }
            catch (System.Exception exception)
            {
                Log.WriteDefaultLogEntry("Error setting DataProcessingMode to client: " + exception);
            }
        }

        /// <summary>
        /// There are two catch levels. Decoding or loading errors are only logged, while any other
        /// error, such as one while reading from the store, opens a Windows Forms message box with
        /// the full exception. An empty or null stored string shows a translated "deleted" message
        /// instead.
        /// </summary>
        private void LoadDashboardFromDatabase()
        {
            try
            {
                var extendedDataStore = new ExtendedDataStore();
                string dashboardData = extendedDataStore.GetData(_configuration.DashboardCode);

                if (!string.IsNullOrEmpty(dashboardData))
                {
                    try
                    {
                        // Convert.FromBase64String throws FormatException on text that is not
                        // valid Base64, and the inner catch logs it.
                        using (MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(dashboardData)))
                        {
                            dashboardViewer.LoadDashboard(memoryStream);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        Log.WriteDefaultLogEntry("Could not load dashboard: " + exception);
                    }
                }
                else
                {
                    Notification.MessageBox(Translation.CouldNotLoadDashboardAsItHasBeenDeleted);
                }
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.ToString(), "Unknown error in B1 Dashboard!");
            }
        }

        private void DashboardViewerOnValidateCustomSqlQuery(object sender, ValidateDashboardCustomSqlQueryEventArgs validateDashboardCustomSqlQueryEventArgs)
        {
            validateDashboardCustomSqlQueryEventArgs.Valid = true;
        }

        /// <summary>
        /// The dashboard is read by code again on every request. Both branches build SQL Server
        /// parameters; integrated security passes an empty user and password with Windows
        /// authentication. If the dashboard or its connection data is not found, the event
        /// arguments stay as they are, and a status error and a log entry are written.
        /// </summary>
        private void DashboardViewer_ConfigureDataConnection(object sender, DashboardConfigureDataConnectionEventArgs e)
        {
            Shared.Model.Dashboard dashboard = new SharedDashboardController().GetByCode(_configuration.DashboardCode, false);

            if (dashboard != null)
            {
                DatabaseInformation dbInformation = GetDatabaseInformationFromKey(dashboard.DatabaseInformation);

                if (dbInformation != null)
                {
                    if (dbInformation.UseIntegratedSecurity)
                    {
                        e.ConnectionParameters = new MsSqlConnectionParameters(dbInformation.Server, dbInformation.Database, string.Empty, string.Empty,
                            MsSqlAuthorizationType.Windows);
                    }
                    else
                    {
                        e.ConnectionParameters = new MsSqlConnectionParameters(dbInformation.Server, dbInformation.Database, dbInformation.DatabaseUsername, dbInformation.DatabasePassword,
                            MsSqlAuthorizationType.SqlServer);
                    }

                    return;
                }
            }

            Notification.StatusbarError(Translation.B1DashboardCouldNotFindDatabaseConnectionInformation);
            Log.WriteDefaultLogEntry("B1 dashboard - Could not find database connection information: " + _configuration.DashboardCode);
        }

        /// <summary>
        /// The key "-1" selects the connection from
        /// DatabaseInformationController.GetDatabaseInformation, and any other key looks up an
        /// additional connection. A missing entry or a HANA server returns null after this method's
        /// own status error, so the caller then shows a second one.
        /// </summary>
        private static DatabaseInformation GetDatabaseInformationFromKey(string key)
        {
            if (key == "-1")
            {
                return DatabaseInformationController.GetDatabaseInformation();
            }
            else
            {
                AdditionalDatabaseInformation additionalInformation = AdditionalDatabaseInformationController.GetByKey(key);

                if (additionalInformation == null || additionalInformation.ServerTypeAsEnum == SAPbobsCOM.BoDataServerTypes.dst_HANADB)
                {
                    Notification.StatusbarError(Translation.InvalidConnectionInformationPleaseSelectAValidConnection);
                    return null;
                }
                else
                {
                    return new DatabaseInformation(additionalInformation.DatabaseUsername, additionalInformation.DatabasePassword, additionalInformation.UseIntegratedSecurity, additionalInformation.DatabaseServer, additionalInformation.Database, additionalInformation.ServerTypeAsEnum);
                }
            }
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the dashboard is read when the control first
        /// loads.
        /// </summary>
        private void DashboardWidgetUserControl_Load(object sender, System.EventArgs e)
        {
            LoadDashboard();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the viewer fills the control, and the Load handler that starts loading
        /// the dashboard is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dashboardViewer = new DevExpress.DashboardWin.DashboardViewer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dashboardViewer)).BeginInit();
            this.SuspendLayout();
            // 
            // dashboardViewer
            // 
            this.dashboardViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashboardViewer.Location = new System.Drawing.Point(0, 0);
            this.dashboardViewer.Name = "dashboardViewer";
            this.dashboardViewer.Size = new System.Drawing.Size(755, 486);
            this.dashboardViewer.TabIndex = 0;
            // 
            // DashboardWidgetUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dashboardViewer);
            this.Name = "DashboardWidgetUserControl";
            this.Size = new System.Drawing.Size(755, 486);
            this.Load += new System.EventHandler(this.DashboardWidgetUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dashboardViewer)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
