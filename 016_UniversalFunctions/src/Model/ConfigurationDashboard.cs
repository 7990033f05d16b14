/*
 * Holds one dashboard's settings: code, title, state, size, show, save and open flags, a save path
 * and format, and a parameter list. CreateEmptyInstance gives the defaults, and Clone gives a copy
 * with its own parameter list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SBO;
using Shared.Model;

namespace UniversalFunctions.Model
{
    public class ConfigurationDashboard 
    {

        public string DashboardCode { get; set; }
        public string FormTitle { get; set; }
        public string FormState { get; set; }
        public string FilePath { get; set; }
        public B1DashboardSaveFormat FileType { get; set; }
        public int FormHeight { get; set; }
        public int FormWidth { get; set; }
        public bool ShowDashboard { get; set; }
        public bool SaveDashboard { get; set; }
        public bool OpenSavedDashboard { get; set; }
        
        /// <summary>
        /// Only the constructor can replace this list, but callers can still add, remove or edit
        /// its entries.
        /// </summary>
        public List<ConfigurationDashboardParameter> Parameters { get; private set; }

        public ConfigurationDashboard(string dashboardCode, string formTitle, string formState, int formHeight, int formWidth,
            List<ConfigurationDashboardParameter> parameters, bool showDashboard, bool saveDashboard, string filePath,
            B1DashboardSaveFormat fileType, bool openSavedDashboard)
        {
            DashboardCode = dashboardCode;
            FormTitle = formTitle;
            FormState = formState;
            FormHeight = formHeight;
            FormWidth = formWidth;
            Parameters = parameters;
            ShowDashboard = showDashboard;
            SaveDashboard = saveDashboard;
            FilePath = filePath;
            FileType = fileType;
            OpenSavedDashboard = openSavedDashboard;
        }

        /// <summary>
        /// Defaults are shown, not saved, not reopened, zero size, PDF format and an empty,
        /// non-null parameter list, so Clone works on it at once.
        /// </summary>
        public static ConfigurationDashboard CreateEmptyInstance()
        {
            return new ConfigurationDashboard(string.Empty, string.Empty, string.Empty, 0, 0, new List<ConfigurationDashboardParameter>(),
                true, false, string.Empty, B1DashboardSaveFormat.pdf, false);
        }

        /// <summary>
        /// Parameters are cloned one by one, so edits to the copy's parameters leave the original
        /// alone; a null list would make Select throw.
        /// </summary>
        public ConfigurationDashboard Clone()
        {
            return new ConfigurationDashboard(DashboardCode, FormTitle, FormState, FormHeight, FormWidth,
            Parameters.Select(line => line.Clone()).ToList(), ShowDashboard, SaveDashboard, FilePath,
            FileType, OpenSavedDashboard);
        }
    }
}
