/*
 * Carries dashboards between the database and XML files whose BOY_DEVEXPRESS_DASHBOARD root holds
 * title, image path, dashboard XML, users, user setting and database information. Export selects
 * the requested codes from DashboardController and writes one file per dashboard, choosing another
 * name when the file exists. Import parses each file with GetXmlData, stores the record through
 * DashboardDatabaseController and stores the dashboard XML in ExtendedDataStore under the code
 * returned. It then refreshes the DashboardController cache. IsDevexpressDashboard checks a file
 * for the root element without throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ScintillaNET;
using DevExpress.XtraEditors;
using SBO.DataAccess;
using Elderix.Utilities.FileHandler.Control;
using VELREVIK.Model;
using SBO.DI;
using Shared.Control;
using Shared.Model;

namespace Shared.Control
{
    public class DashboardImportExportController
    {
        public void Import(List<string> files)
        {
            var databaseController = new DashboardDatabaseController();
            foreach (var item in files)
            {
                // A file that fails to parse throws out of the loop. Files handled before it are
                // already stored.
                var import = GetXmlData(item);
                // An empty code is passed and the Guid assigned by GetXmlData is dropped. The code
                // that AddOrUpdate returns is the key the XML is stored under next.
                var databaseDashboard = new DatabaseDashboard(string.Empty, true, import.Title, import.ImagePath, import.Users, import.UserSetting, import.DatabaseInformation);
                var resultCode = databaseController.AddOrUpdate(databaseDashboard, UserTableAddOption.NoAction);
                var extendedDataStore = new ExtendedDataStore();
                extendedDataStore.AddOrUpdateData(resultCode, import.DashboardXml);
                // The cache is refreshed after each file, so dashboards imported before a later
                // failure are already visible.
                DashboardController.Instance.RefreshCache();
            }
            
        }
        
        public void Export(string folder, List<string> dashboards)
        {
            if (Directory.Exists(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }
            // Codes not found among existing dashboards are ignored. The list is matched against
            // Code, not Title.
            foreach (var export in DashboardController.Instance.GetAll().Where(x => dashboards.Contains(x.Code)))
            {
                // The title is made file-safe before the prefix is added, e.g. title 'Sales/Q1'
                // gives 'Dashboard - Sales_Q1.xml'. Two dashboards with the same title reach the
                // existence check below.
                var fileName = string.Format("Dashboard - {0}.xml", MakeFileNameSafe(export.Title));
                var wholeFilePath = Path.Combine(folder, fileName);
                if (File.Exists(wholeFilePath))
                {
                    // The helper receives a pattern built from the taken name, such as 'Dashboard
                    // - Sales_Q1_{0}.xml'. The file name it returns is joined to the folder again.
                    wholeFilePath = Path.Combine(folder, FileAndFolderController.GetNextFilename(Path.GetFileNameWithoutExtension(wholeFilePath) + "_{0}" + Path.GetExtension(wholeFilePath)));
                }
                SetXmlData(wholeFilePath, export);
            }
        }

        private void SetXmlData(string path, Dashboard export)
        {
            // Encoding.Default ties the bytes to the machine's ANSI code page. DashboardXml is
            // written as element text, so its markup is escaped rather than nested.
            var writer = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);
            writer.WriteElementString(XmlStructure.Title, export.Title);
            writer.WriteElementString(XmlStructure.ImagePath, export.ImagePath);
            writer.WriteElementString(XmlStructure.DashboardXml, export.DashboardXml);
            writer.WriteElementString(XmlStructure.Users, export.Users);
            // UserSetting is stored as its integer value, which GetXmlData turns back with
            // Convert.ToInt32 and a cast.
            writer.WriteElementString(XmlStructure.UserSetting, ((int)export.UserSetting).ToString());
            writer.WriteElementString(XmlStructure.DatabaseInformation, export.DatabaseInformation);
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();

        }

        public Dashboard GetXmlData(string file)
        {
            try
            {
                XmlDocument loadDocument = new XmlDocument();
                loadDocument.XmlResolver = null;
                loadDocument.Load(file);
                if (loadDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid dashboard");
                }
                //Setup
                var title = string.Empty;
                var imagePath = string.Empty;
                var dashboardXml = string.Empty;
                var users = string.Empty;
                // These are the defaults for elements absent from the file: empty strings,
                // database information -1 and UserSetting.Include.
                var databaseInformation = "-1";
                var userSetting = UserSetting.Include;
                var root = loadDocument.GetElementsByTagName(XmlStructure.Root)[0];

                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    switch (root.ChildNodes[i].Name)
                    {
                        case XmlStructure.Title:
                            title = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.ImagePath:
                            imagePath = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.DashboardXml:
                            dashboardXml = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Users:
                            users = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.UserSetting:
                            // Non-numeric text makes Convert.ToInt32 throw, which becomes the
                            // parse error below. A number with no matching enum member is still
                            // cast without error.
                            userSetting = (UserSetting)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                            break;
                        case XmlStructure.DatabaseInformation:
                            databaseInformation = root.ChildNodes[i].InnerText;
                            break;
                        default:
                            break;
                    }
                }
                // Each parse gets a new Guid, so parsing the same file twice yields two different
                // codes.
                var dashboardCode = Guid.NewGuid();
                return new Dashboard(dashboardCode.ToString(), false, title, users, userSetting, imagePath, dashboardXml, databaseInformation);
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        public bool IsDevexpressDashboard(string path)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            try
            {
                xDoc.Load(path);
                // Only the presence of the root tag is checked. The content is not examined until
                // GetXmlData.
                return xDoc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        private string MakeFileNameSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        #region Constants
        private struct XmlStructure
        {
            public const string Root = "BOY_DEVEXPRESS_DASHBOARD";

            public const string Title = "Title";
            public const string ImagePath = "Image";
            public const string DashboardXml = "DashboardXml";
            public const string Users = "Users";
            public const string UserSetting = "UserSetting";
            public const string DatabaseInformation = "DatabaseInformation";
        }
        #endregion
    }
}
