/*
 * A dashboard designer window that edits a dashboard kept in the model as Base64-encoded XML and
 * returns it through a callback rather than saving a file. The constructor limits the data source
 * wizard to custom MS SQL queries, and it makes every data connection use the server and
 * credentials from the model's DatabaseInformation. On load, the form hides ribbon items, decodes
 * and loads any existing dashboard, adds missing default parameters and sets client-side
 * processing. Saving is intercepted: the dashboard is encoded back to Base64 XML, put into the
 * model and passed to the callback.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Logging;
using Shared.Control;
using Shared.Model;

namespace Shared.View
{
    public partial class DashboardEditorForm : XtraForm
    {
        public DashboardEditorForm(DashboardEditorModel editModel, Action<DashboardEditorModel> saveAction)
        {
            _editModel = editModel;
            _saveAction = saveAction;
            InitializeComponent();

            if (string.IsNullOrWhiteSpace(editModel.Xml))
            {
                // Empty or whitespace Xml means a brand-new dashboard, so its default title is
                // hidden.
                dashboardDesigner.Dashboard.Title.Visible = false;
            }

            //Ribbon
            ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;

            dashboardDesigner.ConfigureDataConnection +=
                DashboardDesignerOnConfigureDataConnection;


            // Allow users to create a new SQL Data Connection 
            // and clear the Excel/Access/Object DataSource types.
            dashboardDesigner.DataSourceWizardSettings.AvailableDataSourceTypes =
                DashboardDesignerDataSourceType.Sql;

            // Allow users to create an MS SQL SQL Server connection.
            dashboardDesigner.DataSourceWizardSettings.AvailableSqlDataProviders =
                DashboardSqlDataProvider.MsSqlServer;

            // Hide the Available Connections page.
            dashboardDesigner.DataSourceWizardSettings.ShowConnectionsFromAppConfig = false;

            // Allow users to create a custom SQL query (create and edit a data source).
            dashboardDesigner.DataSourceWizardSettings.EnableCustomSql = true;

            ribbonControl1.ShowToolbarCustomizeItem = false;
            // Removes the first link on the quick access toolbar, which is whatever link sits at
            // index 0 after InitializeComponent.
            ribbonControl1.QuickToolbarItemLinks.RemoveAt(0);

            dashboardDesigner.ValidateCustomSqlQuery += DashboardDesignerOnValidateCustomSqlQuery;

            if (string.IsNullOrWhiteSpace(_editModel.Xml))
            {
                // A new dashboard starts with one SQL data source named "Default" that already
                // points at the model's database.
                dashboardDesigner.Dashboard.DataSources.Add(new DashboardSqlDataSource("Default", GetDataConnectionParametersBase()));
            }

            // Hebrew is the only language here that switches the form to right-to-left layout.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
            {
                this.RightToLeft = RightToLeft.Yes;
            }

            
        }
        private void DashboardDesignerOnValidateCustomSqlQuery(object sender, ValidateDashboardCustomSqlQueryEventArgs validateDashboardCustomSqlQueryEventArgs)
        {
            // The custom SQL query is always considered valid.
            validateDashboardCustomSqlQueryEventArgs.Valid = true;
        }

        /// <summary>
        ///     Must use the same connection as the addon to the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DashboardDesignerOnConfigureDataConnection(
            object sender, DashboardConfigureDataConnectionEventArgs e)
        {
            // Runs whenever the designer opens a connection, so a loaded dashboard uses the
            // model's server and database, not the connection stored in its XML.
            e.ConnectionParameters = GetDataConnectionParametersBase();
        }

        private void DashboardEditorWinForm_Load(object sender, EventArgs e)
        {
            //Ribbon
            newDataSourceBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // Each hidden item is also disabled, so its command cannot run through a shortcut
            // either.
            newDataSourceBarItem1.Enabled = false;

            deleteDataSourceBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            deleteDataSourceBarItem1.Enabled = false;

            editSqlConnectionBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            editSqlConnectionBarItem1.Enabled = false;

            renameDataSourceBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            renameDataSourceBarItem1.Enabled = false;

            fileSaveAsBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            fileSaveAsBarItem1.Enabled = false;

            serverModeBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            serverModeBarItem1.Enabled = false;

            dashboardAutomaticUpdatesBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            dashboardAutomaticUpdatesBarItem1.Enabled = false;

            updateDataBarItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            updateDataBarItem1.Enabled = false;

            if (!string.IsNullOrWhiteSpace(_editModel.Xml))
            {
                // The model holds Base64 text, so it is decoded into bytes before loading; text
                // that is not valid Base64 makes Convert.FromBase64String throw.
                using (var memStream = new MemoryStream(Convert.FromBase64String(_editModel.Xml)))
                {
                    dashboardDesigner.LoadDashboard(memStream);
                }
            }

            /* To make the window open in front of the main application, this code needs to be run.
               Otherwise, the DashboardDesigner appears behind the main form. */
            TopMost = true;
            // Switching TopMost on and then off brings the window to the front once, without
            // keeping it above other windows.
            TopMost = false;

            foreach (DashboardParameter dashboardParameter in new DashboardParameterController().GetDefaultParametersForEditor())
            {
                // Matching is by name only. For example, if the loaded dashboard already has a
                // parameter with a default's name, that default is skipped and the dashboard's own
                // version is kept.
                if (dashboardDesigner.Dashboard.Parameters.All(x => x.Name != dashboardParameter.Name))
                {
                    dashboardDesigner.Dashboard.Parameters.Add(dashboardParameter);
                }
            }

            dashboardDesigner.Dashboard.EnableAutomaticUpdates = true;

            // This sets the DataProcessingMode to Client, which allows the use of an older version of SQL server.
            // Can be changed to the service side if the other option creates issues
            try
            {
                foreach (var dataSource in dashboardDesigner.Dashboard.DataSources)
                {
                    // If setting the mode fails, the error is logged and the form stays open with
                    // whatever modes were already set.
                    dataSource.DataProcessingMode = DataProcessingMode.Client;
                }
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Error setting DataProcessingMode to client: " + exception);
            }
        }

        /// <summary>
        ///     Hands the saved dashboard to the save action instead of letting the designer save it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dashboardDesigner_DashboardSaving(object sender, DashboardSavingEventArgs e)
        {
            // Marks the save as handled and done, so the designer does not run its own saving.
            e.Handled = true;
            e.Saved = true;

            string xml = GetDashboardAsXml(e);
            var outgoingModel = _editModel;
            // The encoded dashboard replaces the Xml on the model, and the other fields stay as
            // they were given to the constructor.
            outgoingModel.Xml = xml;
            _saveAction.Invoke(outgoingModel);
        }

        private string GetDashboardAsXml(DashboardSavingEventArgs e)
        {
            using (var memStream = new MemoryStream())
            {
                e.Dashboard.SaveToXml(memStream);
                return Convert.ToBase64String(memStream.ToArray());
            }
        }

        private DevExpress.DataAccess.ConnectionParameters.DataConnectionParametersBase
            GetDataConnectionParametersBase()
        {
            DevExpress.DataAccess.ConnectionParameters.DataConnectionParametersBase connectionParametersBase;

            DatabaseInformation databaseInformation = _editModel.DatabaseInformation;

            // Windows authentication uses the current user, so empty strings are passed for the
            // username and password.
            if (databaseInformation.UseIntegratedSecurity)
            {
                connectionParametersBase =
                    new DevExpress.DataAccess.ConnectionParameters.MsSqlConnectionParameters(
                        databaseInformation.Server, databaseInformation.Database,
                        string.Empty, string.Empty, DevExpress.DataAccess.ConnectionParameters.MsSqlAuthorizationType.Windows);
            }
            else
            {
                // SQL Server authentication takes the username and password from the model's
                // DatabaseInformation.
                connectionParametersBase =
                    new DevExpress.DataAccess.ConnectionParameters.MsSqlConnectionParameters(
                        databaseInformation.Server, databaseInformation.Database,
                        databaseInformation.DatabaseUsername, databaseInformation.DatabasePassword, DevExpress.DataAccess.ConnectionParameters.MsSqlAuthorizationType.SqlServer);
            }

            return connectionParametersBase;
        }

        private void barButtonLoadInDebug_ItemClick(object sender, ItemClickEventArgs e)
        {
            //For testing while building the xml by hand in Visual studio
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // FileName holds the chosen file's path, and LoadDashboard reads the dashboard
                // from that file.
                string xml = dialog.FileName;
                dashboardDesigner.LoadDashboard(xml);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components only on an explicit dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
