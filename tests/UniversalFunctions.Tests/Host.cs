using System;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host with this module and the shared module,
    /// as the program joins them (the function tables, fields and UDOs are created).
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            // A fresh user folder (event log, cached form XML) for each run, not the real profile's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
            App = Application.Current;
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
        public Application App { get; }

        /// <summary>A fresh folder under the temp path.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "uf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Stores function rows as the configuration form and the import do, and runs them.</summary>
    public abstract class HostTest
    {
        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
        }

        protected StartedHost Host { get; }
        protected Application App { get; }

        /// <summary>A new function of the given type, to be filled by the test and then stored.</summary>
        protected static Configuration NewFunction(string code, int type)
        {
            var configuration = Configuration.CreateEmptyInstance();
            configuration.Code = code;
            configuration.Name = code;
            configuration.Function = Module.GetPaneLevelAsString(type);
            return configuration;
        }

        protected static void Store(Configuration configuration)
        {
            UdoController.RemoveUdo(new[] { configuration.Code });
            UdoController.AddUdoObject(configuration, false);
            ConfigurationController.Refresh();
        }

        /// <summary>A user form with one edit text "4" bound to a user data source, holding value.</summary>
        protected static B1Form OpenForm(string type, string value)
        {
            var form = new B1Form("Test " + type, type, BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 100);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.UserDatasources["U1"].ValueAsString = value;
            return form;
        }

        /// <summary>Runs the function as a button press on the form does; returns BubbleEvent.</summary>
        protected bool Activate(B1Form form, string code)
        {
            var pressed = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "1", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = true };
            var pVal = new B1ItemEvent(pressed, true);
            Module.ActivateUniversalFunction(Host.AddonData, pVal, form, code);
            return pVal.BubbleEvent;
        }
    }
}
