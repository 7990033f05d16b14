/*
 * Moves Item Placement Tool configurations between the open B1 form, XML files and stored UDO
 * entries. GetFormData reads a configuration and its four row lists off the form's data sources,
 * and SetXmlData writes such an object as XML. GetXmlData parses a file back into an
 * IptConfiguration, which SetFormData pours into the form or AddUdoObject stores directly.
 * ImportAll adds new configurations and replaces existing ones with the same form type, users and
 * user setting; each replaced one is backed up to XML inside a transaction first. Writer and
 * parser share only the tag names in XmlStructure, so any name change alters the file format in
 * both directions.
 */
#region UsingDirectives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using Shared.Model;

#endregion

namespace ItemPlacementTool.Control
{
    /// <summary>
    /// Holds no fields of its own. Each call works from its arguments and from
    /// ConfigurationController.Instance, so calls do not depend on one another's order.
    /// </summary>
    public static class ImportExportController
    {
        /// <summary>
        /// Tag names as they appear in configuration files. Several texts repeat across sections
        /// (Description, Active, Line, Left, Width and more), so a tag name alone does not say
        /// which section an element belongs to. The line parsers only look at a line's direct
        /// children, while the root-level reads search the whole document.
        /// </summary>
        struct XmlStructure
        {
            // General Tags
            public const string Root = "BOY_IPT_CONFIG";
            /// <summary>
            /// Read only when exactly one element with this name exists in the document; every
            /// other root field takes the first match instead.
            /// </summary>
            public const string Form = "Form";
            /// <summary>
            /// The same text names each system and UDF line's description, so a document-wide
            /// lookup for it also finds line elements.
            /// </summary>
            public const string Description = "Description";
            public const string Category = "Category";
            public const string DevelopmentMode = "DevelopmentMode";
            public const string UseDescriptionAsFormTitle = "UseDescriptionAsFormTitle";
            public const string FormWidth = "FormWidth";
            public const string FormHeight = "FormHeight";
            public const string UniversalFunction = "UniversalFunction";
            /// <summary>
            /// Shared with SystemLinesActive and UdfLinesActive, so the root lookup relies on the
            /// root element coming first in the file.
            /// </summary>
            public const string Active = "Active";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string RenderMode = "RenderMode";
            public const string FirstExistingTabToGroupWith = "FirstExistingTabToGroupWith";

            // System Lines
            public const string SystemLines = "SystemLines";
            /// <summary>
            /// Both line sections use this entry name, but the parser never checks it and treats
            /// every child of a section as one line.
            /// </summary>
            public const string SystemLinesEntry = "Line";
            public const string SystemLinesActive = "Active";
            public const string SystemLinesItemUid = "ItemUID";
            public const string SystemLinesDescription = "Description";
            public const string SystemLinesOverrideDescription = "OverrideDescription";
            public const string SystemLinesLeft = "Left";
            public const string SystemLinesTop = "Top";
            public const string SystemLinesWidth = "Width";
            public const string SystemLinesHeight = "Height";
            /// <summary>
            /// Parsed into FromPane, with an empty value becoming -1 rather than the 0 used for
            /// most numbers.
            /// </summary>
            public const string SystemLinesPanelevel = "Panelevel";
            public const string SystemLinesPanelevel2 = "Panelevel2";
            public const string SystemLinesHide = "Hide";
            public const string SystemLinesLinkTo = "LinkTo";
            public const string SystemLinesForeColor = "ForeColor";
            public const string SystemLinesBackColor = "BackColor";
            public const string SystemLinesSupressZeroes = "SuppressZeroes";
            public const string SystemLinesRightJustified = "RightJustified";
            public const string SystemLinesTextStyle = "TextStyle";
            public const string SystemLinesFontSize = "FontSize";
            /// <summary>
            /// Unlike the root Category, the line categories use section-specific tag texts, so
            /// they never collide with the root lookup.
            /// </summary>
            public const string SystemLinesCategory = "SystemLineCategory";
            // Placement
            public const string SystemPlacementSpacing = "SystemPlacementSpacing";
            public const string SystemPlacementType = "SystemPlacementType";
            public const string SystemPlacementItem = "SystemPlacementItem";

            //UDF Lines
            public const string UdfLines = "UdfLines";
            public const string UdfLinesCategory = "UdfLineCategory";
            public const string UdfLinesEntry = "Line";
            public const string UdfLinesActive = "Active";
            public const string UdfLinesItemUid = "ItemUID";
            public const string UdfLinesDescription = "Description";
            public const string UdfLinesTable = "Table";
            public const string UdfLinesType = "Type";
            public const string UdfLinesLeft = "Left";
            public const string UdfLinesTop = "Top";
            public const string UdfLinesWidth = "Width";
            public const string UdfLinesHeight = "Height";
            public const string UdfLinesPanelevel = "Panelevel";
            public const string UdfLinesPanelevel2 = "Panelevel2";
            public const string UdfLinesLabel = "Label";
            public const string UdfLinesLabelWidht = "LabelWidht";
            public const string UdfLinesField = "Field";
            public const string UdfLinesLinkTo = "LinkTo";
            public const string UdfLinesChooseFromList = "ChooseFromList";
            public const string UdfLinesEditAdd = "EditAdd";
            public const string UdfLinesEditOk = "EditOk";
            public const string UdfLinesEditFind = "EditFind";
            public const string UdfLinesPassword = "Password";
            public const string UdfLinesLinkedButton = "LinkedButton";
            public const string UdfLinesForeColor = "ForeColor";
            public const string UdfLinesBackColor = "BackColor";
            public const string UdfLinesSupressZeroes = "SuppressZeroes";
            public const string UdfLinesRightJustified = "RightJustified";
            public const string UdfLinesTextStyle = "TextStyle";
            public const string UdfLinesFontSize = "FontSize";
            public const string UdfLinesAffectFormMode = "AffectFormMode";
            public const string UdfLinesValidValues = "ValidValues";
            public const string UdfLinesValOn = "ValOn";
            public const string UdfLinesValOff = "ValOff";
            //UDF Placement
            public const string UdfPlacementSpacing = "UdfPlacementSpacing";
            public const string UdfPlacementType = "UdfPlacementType";
            public const string UdfPlacementItem = "UdfPlacementItem";
            public const string UdfPlacementLabel = "UdfPlacementLabel";
            public const string UdfPicturePath = "UdfPicturePath";
            public const string UdfGroupWith = "UdfGroupWith";
            public const string UdfLinkedButtonObjectType = "UdfLinkedButtonObjectType";
            public const string UdfSameHeightAs = "UdfSameHeightAs";
            public const string UdfSameWidthAs = "UdfSameWidthAs";
            /// <summary>
            /// Parsed without the empty-to-zero fallback used for most numeric tags, so an empty
            /// element fails the import while a missing one keeps the default.
            /// </summary>
            public const string UdfConditionType = "UdfConditionType";
            public const string UdfCommonCondition = "UdfCommonCondition";
            public const string UdfCustomCondition = "UdfCustomCondition";
            public const string UdfXmlCondition = "UdfXmlCondition";

            //SQL Reports
            public const string SqlReports = "SqlReports";
            /// <summary>
            /// Like the line entries, this name is written but not checked when reading; every
            /// child of SqlReports counts as one report.
            /// </summary>
            public const string SqlReportEntry = "SqlReport";
            public const string SqlReportUniversalFunction = "SqlReportUniversalFunction";
            /// <summary>
            /// The constant's name and its text differ; files carry SqlReportPosition, and that is
            /// what fills TabPosition.
            /// </summary>
            public const string SqlReportTabPosition = "SqlReportPosition";

            public const string SqlReportPanelevel = "SqlReportPanelevel";
            public const string SqlReportGuid = "SqlReportGuid";
            public const string SqlReportLeft = "SqlReportLeft";
            public const string SqlReportTop = "SqlReportTop";
            public const string SqlReportWidth = "SqlReportWidth";
            public const string SqlReportHeight = "SqlReportHeight";
            public const string SqlReportActive = "SqlReportActive";

            //Custom Tabs
            public const string CustomTabs = "CustomTabs";
            /// <summary>
            /// Written for each custom tab, but the parser accepts any child of CustomTabs as an
            /// entry.
            /// </summary>
            public const string CustomTabEntry = "CustomTabEntry";
            public const string CustomTabItemUid = "CustomTabItemUid";
            public const string CustomTabDescription = "CustomTabDescription";
            public const string CustomTabTabPosition = "CustomTabTabPosition";
            public const string CustomTabPanelevel = "CustomTabPanelevel";
            public const string CustomTabGuid = "CustomTabGuid";
            public const string CustomTabActive = "CustomTabActive";
        }

        /// <summary>
        /// Builds an IptConfiguration from what the form currently holds. The header comes from the
        /// form's current record, and each child list comes from the form's data sources, read by
        /// record type.
        /// </summary>
        static IptConfiguration GetFormData(B1Form eventForm)
        {
            // Get the current values on the form
            var iptConfiguration = B1DBDatasource.ObjectGenerator<IptConfiguration>.GetCurrentRecord(eventForm);
            iptConfiguration.UdfLines = B1DBDatasource.ObjectGenerator<UdfLine>.GetRecords(eventForm);
            iptConfiguration.SystemLines = B1DBDatasource.ObjectGenerator<SystemLine>.GetRecords(eventForm);
            // SQL report and custom tab rows whose Guid is null or empty are dropped, so they are
            // neither exported nor carried into a duplicate. System and UDF lines are taken
            // without any filter.
            iptConfiguration.SqlReportTabs =
                B1DBDatasource.ObjectGenerator<ItemPlacementToolSqlReport>.GetRecords(eventForm)
                    .Where(x => !string.IsNullOrEmpty(x.Guid))
                    .ToList();
            iptConfiguration.CustomTabs =
                B1DBDatasource.ObjectGenerator<ItemPlacementToolCustomTab>.GetRecords(eventForm)
                    .Where(x => !string.IsNullOrEmpty(x.Guid))
                    .ToList();

            return iptConfiguration;
        }

        static void SetFormData(B1Form eventForm, string matrixSystemLineUid, string matrixUdfLineUid,
            IptConfiguration iptConfiguration)
        {
            try
            {
                // Redraws are suspended while four data sources and two matrices are replaced. The
                // finally block undoes this even when a step throws.
                eventForm.Freeze();

                // A missing universal function only produces a message box; the data is still
                // written to the form. The header function is checked only when its code is
                // non-empty.
                if (!string.IsNullOrEmpty(iptConfiguration.UniversalFunction) &&
                    !UniversalFunctionController.ExistUniversalFunction(iptConfiguration.UniversalFunction))
                {
                    Notification.MessageBox(string.Format(Translation.UniversalFunctionDoesNotExist, iptConfiguration.UniversalFunction));
                }

                // Each SQL report's code is checked with no emptiness test, and one combined
                // message is shown however many reports fail the check.
                if (iptConfiguration.SqlReportTabs.Any(x => !UniversalFunctionController.ExistUniversalFunction(x.UfCode)))
                {
                    Notification.MessageBox("One or more of the Universal Functions defined as SQL Reports does not exist. PLease check your configuration after import");
                }

                //Configuration
                eventForm.DBDatasources["@BOY_IPT"].FillFromObject(iptConfiguration);

                //System Lines
                var systemLineDataSource = eventForm.DBDatasources["@BOY_IPT_SYS"];
                // Each child data source is cleared and then filled from the incoming list, in
                // that order, for all four row tables.
                systemLineDataSource.Clear();
                systemLineDataSource.FillFromObjects(iptConfiguration.SystemLines);

                //Udf Lines
                var udfLineDataSource = eventForm.DBDatasources["@BOY_IPT_UDF"];
                udfLineDataSource.Clear();
                udfLineDataSource.FillFromObjects(iptConfiguration.UdfLines);

                // The matrices are loaded only after both line data sources are filled, because
                // LoadFromDataSource copies the data source rows into the grid. Row header numbers
                // are then renumbered for the new set.
                var systemMatrix = eventForm.Matrixes[matrixSystemLineUid];
                systemMatrix.LoadFromDataSource();
                systemMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.NewSet);
                var udfMatrix = eventForm.Matrixes[matrixUdfLineUid];
                udfMatrix.LoadFromDataSource();
                udfMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.NewSet);

                // The SQL report and custom tab sources are refilled after the matrices, and no
                // grid is reloaded for them here.
                var sqlReportDataSource = eventForm.DBDatasources["@BOY_IPT_SQLR"];
                sqlReportDataSource.Clear();
                sqlReportDataSource.FillFromObjects(iptConfiguration.SqlReportTabs);

                var customTabDataSource = eventForm.DBDatasources["@BOY_IPT_CUST"];
                customTabDataSource.Clear();
                customTabDataSource.FillFromObjects(iptConfiguration.CustomTabs);

                GC.Collect();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message embeds the original
                // one, e.g. "Error setting data (...)". The original exception is not attached as
                // the inner exception, so its stack trace is lost to callers.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
            finally
            {
                // Runs on both success and failure, so a failed fill still leaves the form
                // unfrozen and refreshed.
                eventForm.UnFreeze();
                eventForm.Update();
            }
        }

        /// <summary>
        /// Reports whether a file loads as XML and contains the root tag. GetElementsByTagName
        /// searches all descendants, so the tag need not be the document element. Any load error,
        /// including a missing or unreadable file, yields false instead of an exception.
        /// </summary>
        public static bool IsItemPlacementTool(string path)
        {
            // With no resolver, external resources referenced by the file, such as a DTD, are not
            // fetched while loading.
            var doc = new XmlDocument { XmlResolver = null };
            try
            {
                doc.Load(path);
                return doc.GetElementsByTagName(XmlStructure.Root).Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Parses a configuration file into a fresh IptConfiguration. Fields start at
        /// CreateEmptyConfiguration's values and are overwritten only for the tags present, so a
        /// file missing a tag keeps the default. Every failure is rethrown wrapped, including a bad
        /// number or the inner load error, e.g. "Error parsing XML File (The file x.xml is not a
        /// valid xml file)".
        /// </summary>
        public static IptConfiguration GetXmlData(string path)
        {
            var iptConfiguration = IptConfiguration.CreateEmptyConfiguration();

            try
            {
                XmlDocument doc;
                try
                {
                    doc = new XmlDocument { XmlResolver = null };
                    doc.Load(path);
                }
                catch
                {
                    // The load error is replaced by a message naming the path; the outer catch
                    // then wraps that message once more.
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // Checked against the whole document, so a file whose document element is
                // something else still passes if it holds this element anywhere.
                if (doc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Item Placement Tool configuration");
                }

                //Form
                if (doc.GetElementsByTagName(XmlStructure.Form).Count == 1)
                {
                    // Form requires Count == 1 while the other root fields accept Count != 0. Two
                    // or more Form elements therefore leave FormType at its default.
                    iptConfiguration.FormType = doc.GetElementsByTagName(XmlStructure.Form)[0].InnerText;
                }

                //Description
                if (doc.GetElementsByTagName(XmlStructure.Description).Count != 0)
                {
                    // GetElementsByTagName returns matches in document order. SetXmlData writes
                    // the root Description before the line sections, so [0] is the root value;
                    // this depends on that order being kept.
                    iptConfiguration.Description = doc.GetElementsByTagName(XmlStructure.Description)[0].InnerText;
                }

                //Category
                if (doc.GetElementsByTagName(XmlStructure.Category).Count != 0)
                {
                    iptConfiguration.Category = doc.GetElementsByTagName(XmlStructure.Category)[0].InnerText;
                }

                //DevelopmentMode
                if (doc.GetElementsByTagName(XmlStructure.DevelopmentMode).Count != 0)
                {
                    // Only the exact text "Y" gives true, so "y", "yes" or an empty element all
                    // give false. Every Y/N flag in this parser follows the same rule.
                    iptConfiguration.DevelopmentMode =
                        doc.GetElementsByTagName(XmlStructure.DevelopmentMode)[0].InnerText == "Y";
                }

                //UseDescriptionAsFormTitle
                if (doc.GetElementsByTagName(XmlStructure.UseDescriptionAsFormTitle).Count != 0)
                {
                    iptConfiguration.UseDescriptionAsFormTitle =
                        doc.GetElementsByTagName(XmlStructure.UseDescriptionAsFormTitle)[0].InnerText == "Y";
                }

                //FormWidth
                if (doc.GetElementsByTagName(XmlStructure.FormWidth).Count != 0)
                {
                    var value = doc.GetElementsByTagName(XmlStructure.FormWidth)[0].InnerText;
                    // An empty element becomes 0, and any other non-integer text throws a
                    // FormatException, which the outer catch wraps. For example, <FormWidth/>
                    // gives Width 0 and <FormWidth>600</FormWidth> gives 600.
                    iptConfiguration.Width = Convert.ToInt32(value == string.Empty ? "0" : value);
                }

                //FormHeight
                if (doc.GetElementsByTagName(XmlStructure.FormHeight).Count != 0)
                {
                    var value = doc.GetElementsByTagName(XmlStructure.FormHeight)[0].InnerText;
                    iptConfiguration.Height = Convert.ToInt32(value == string.Empty ? "0" : value);
                }

                //Users
                if (doc.GetElementsByTagName(XmlStructure.Users).Count != 0)
                {
                    iptConfiguration.Users = doc.GetElementsByTagName(XmlStructure.Users)[0].InnerText;
                }

                //UniversalFunction
                if (doc.GetElementsByTagName(XmlStructure.UniversalFunction).Count != 0)
                {
                    iptConfiguration.UniversalFunction =
                        doc.GetElementsByTagName(XmlStructure.UniversalFunction)[0].InnerText;
                }

                //UserSettings
                if (doc.GetElementsByTagName(XmlStructure.UserSettings).Count != 0)
                {
                    // The number is cast to the enum without a range check, so a value with no
                    // named member is stored as it is. An empty element is not defaulted here, so
                    // it makes Convert.ToInt32 throw and the import fail.
                    iptConfiguration.UserSetting =
                        (UserSetting)
                            Convert.ToInt32(doc.GetElementsByTagName(XmlStructure.UserSettings)[0].InnerText);
                }

                //RenderMode
                if (doc.GetElementsByTagName(XmlStructure.RenderMode).Count != 0)
                {
                    iptConfiguration.RenderMode =
                        (RenderMode)
                            Convert.ToInt32(doc.GetElementsByTagName(XmlStructure.RenderMode)[0].InnerText);
                }

                //Active
                if (doc.GetElementsByTagName(XmlStructure.Active).Count != 0)
                {
                    // As with Description, [0] is the root flag only because the root Active is
                    // written before any line's Active.
                    iptConfiguration.Active = doc.GetElementsByTagName(XmlStructure.Active)[0].InnerText == "Y";
                }

                //FirstExistingTabToGroupWith
                if (doc.GetElementsByTagName(XmlStructure.FirstExistingTabToGroupWith).Count != 0)
                {
                    iptConfiguration.FirstExistingTabToGroupWith =
                        doc.GetElementsByTagName(XmlStructure.FirstExistingTabToGroupWith)[0].InnerText;
                }




                //SystemLines
                var systemLines = doc.GetElementsByTagName(XmlStructure.SystemLines)[0];
                // Every child of SystemLines is treated as one line, regardless of its name. This
                // section is required: if it is missing, [0] above is null, reading ChildNodes
                // throws, and the outer catch reports a parse error. XmlDocument.Load drops
                // insignificant whitespace by default, so indentation does not create extra lines.
                for (int lineCounter = 0; lineCounter < systemLines.ChildNodes.Count; lineCounter++)
                {
                    // Each line starts from CreateEmptySystemLine's values, and tags absent from
                    // the file leave those values in place.
                    var iptSystemLine = SystemLine.CreateEmptySystemLine();

                    var line = systemLines.ChildNodes[lineCounter];
                    for (int counter = 0; counter < line.ChildNodes.Count; counter++)
                    {
                        var nodeValue = line.ChildNodes[counter].InnerText;
                        // Tags are matched by name, so their order within a line does not matter
                        // and unknown tags are silently ignored.
                        switch (line.ChildNodes[counter].Name)
                        {
                            case XmlStructure.SystemLinesActive:
                                iptSystemLine.Active = nodeValue == "Y";
                                break;
                            case XmlStructure.SystemLinesItemUid:
                                iptSystemLine.ItemUid = nodeValue;
                                break;
                            case XmlStructure.SystemLinesCategory:
                                iptSystemLine.Category = nodeValue;
                                break;
                            case XmlStructure.SystemLinesDescription:
                                iptSystemLine.Description = nodeValue;
                                break;
                            case XmlStructure.SystemLinesOverrideDescription:
                                iptSystemLine.OverrideDescription = nodeValue == "Y";
                                break;
                            case XmlStructure.SystemLinesLeft:
                                // System line Left and Top are kept as text, unlike the integer
                                // UDF positions, so they are copied without conversion or an empty
                                // fallback.
                                iptSystemLine.Left = nodeValue;
                                break;
                            case XmlStructure.SystemLinesTop:
                                iptSystemLine.Top = nodeValue;
                                break;
                            case XmlStructure.SystemLinesWidth:
                                iptSystemLine.Width = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesHeight:
                                iptSystemLine.Height = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesPanelevel:
                                // Pane levels default to -1 when empty, not 0. For example,
                                // <Panelevel/> gives FromPane -1 while <Panelevel>0</Panelevel>
                                // gives 0.
                                iptSystemLine.FromPane = Convert.ToInt32(nodeValue == string.Empty ? "-1" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesPanelevel2:
                                iptSystemLine.ToPane = Convert.ToInt32(nodeValue == string.Empty ? "-1" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesHide:
                                iptSystemLine.Hide = nodeValue == "Y";
                                break;
                            case XmlStructure.SystemLinesLinkTo:
                                iptSystemLine.LinkTo = nodeValue;
                                break;
                            case XmlStructure.SystemLinesForeColor:
                                iptSystemLine.ForeColor = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesBackColor:
                                iptSystemLine.BackColor = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesFontSize:
                                iptSystemLine.FontSize = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesTextStyle:
                                // The enum is stored in the file as its integer value, and an
                                // empty element becomes 0 before the cast.
                                iptSystemLine.TextStyle =
                                    (BoTextStyle)Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemLinesRightJustified:
                                iptSystemLine.RightJustified = nodeValue == "Y";
                                break;
                            case XmlStructure.SystemLinesSupressZeroes:
                                iptSystemLine.SuppressZeroes = nodeValue == "Y";
                                break;
                            case XmlStructure.SystemPlacementSpacing:
                                iptSystemLine.PlacementSpacing = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemPlacementType:
                                iptSystemLine.PlacementType =
                                    (PlacementType)Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SystemPlacementItem:
                                iptSystemLine.PlacementItem = nodeValue;
                                break;
                        }
                    }
                    // Lines are appended in file order, which becomes their order in the data
                    // source when SetFormData fills it.
                    iptConfiguration.SystemLines.Add(iptSystemLine);
                }

                //UDfLines
                var udfLines = doc.GetElementsByTagName(XmlStructure.UdfLines)[0];
                // Same rules as the system lines: the section must exist, each child is one line,
                // and tags are matched by name.
                for (int lineCounter = 0; lineCounter < udfLines.ChildNodes.Count; lineCounter++)
                {
                    var iptUdfLine = UdfLine.CreateEmptyUdfLine();

                    var line = udfLines.ChildNodes[lineCounter];
                    for (int counter = 0; counter < line.ChildNodes.Count; counter++)
                    {
                        var nodeValue = line.ChildNodes[counter].InnerText;
                        switch (line.ChildNodes[counter].Name)
                        {
                            case XmlStructure.UdfLinesActive:
                                iptUdfLine.Active = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesItemUid:
                                iptUdfLine.ItemUid = nodeValue;
                                break;
                            case XmlStructure.UdfLinesCategory:
                                iptUdfLine.Category = nodeValue;
                                break;
                            case XmlStructure.UdfLinesDescription:
                                iptUdfLine.Description = nodeValue;
                                break;
                            case XmlStructure.UdfLinesTable:
                                iptUdfLine.Table = nodeValue;
                                break;
                            case XmlStructure.UdfLinesField:
                                iptUdfLine.Field = nodeValue;
                                break;
                            case XmlStructure.UdfLinesType:
                                iptUdfLine.Type = nodeValue;
                                break;
                            case XmlStructure.UdfLinesLeft:
                                // UDF positions are integers, unlike the system lines' text
                                // positions; an empty element becomes 0.
                                iptUdfLine.Left = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesTop:
                                iptUdfLine.Top = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesWidth:
                                iptUdfLine.Width = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesHeight:
                                iptUdfLine.Height = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesPanelevel:
                                iptUdfLine.FromPane = Convert.ToInt32(nodeValue == string.Empty ? "-1" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesPanelevel2:
                                iptUdfLine.ToPane = Convert.ToInt32(nodeValue == string.Empty ? "-1" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesLabel:
                                iptUdfLine.Label = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesLabelWidht:
                                iptUdfLine.LabelWidth = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesLinkTo:
                                iptUdfLine.LinkTo = nodeValue;
                                break;
                            case XmlStructure.UdfLinesEditAdd:
                                iptUdfLine.EditAdd = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesEditOk:
                                iptUdfLine.EditOk = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesEditFind:
                                iptUdfLine.EditFind = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesPassword:
                                iptUdfLine.Password = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesLinkedButton:
                                iptUdfLine.LinkedButton = nodeValue;
                                break;
                            case XmlStructure.UdfLinesChooseFromList:
                                iptUdfLine.ChooseFromListObjectType = nodeValue;
                                break;
                            case XmlStructure.UdfLinesValidValues:
                                iptUdfLine.ValidValues = nodeValue;
                                break;
                            case XmlStructure.UdfLinesValOff:
                                iptUdfLine.ValOff = nodeValue;
                                break;
                            case XmlStructure.UdfLinesValOn:
                                iptUdfLine.ValOn = nodeValue;
                                break;
                            case XmlStructure.UdfLinesRightJustified:
                                iptUdfLine.RightJustified = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesSupressZeroes:
                                iptUdfLine.SuppressZeroes = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesAffectFormMode:
                                iptUdfLine.AffectsFormMode = nodeValue == "Y";
                                break;
                            case XmlStructure.UdfLinesForeColor:
                                iptUdfLine.ForeColor = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesBackColor:
                                iptUdfLine.BackColor = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesFontSize:
                                iptUdfLine.FontSize = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfLinesTextStyle:
                                iptUdfLine.TextStyle =
                                    (BoTextStyle)Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfPlacementSpacing:
                                iptUdfLine.PlacementSpacing = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfPlacementType:
                                iptUdfLine.PlacementType =
                                    (PlacementType)Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.UdfPlacementItem:
                                iptUdfLine.PlacementItem = nodeValue;
                                break;
                            case XmlStructure.UdfPlacementLabel:
                                iptUdfLine.PlacementLabel = nodeValue;
                                break;
                            case XmlStructure.UdfPicturePath:
                                iptUdfLine.PicturePath = nodeValue;
                                break;
                            case XmlStructure.UdfSameHeightAs:
                                iptUdfLine.SameHeightAs = nodeValue;
                                break;
                            case XmlStructure.UdfSameWidthAs:
                                iptUdfLine.SameWidthAs = nodeValue;
                                break;
                            case XmlStructure.UdfLinkedButtonObjectType:
                                iptUdfLine.LinkedButtonObjectType = nodeValue;
                                break;
                            case XmlStructure.UdfGroupWith:
                                iptUdfLine.GroupWith = nodeValue;
                                break;
                            case XmlStructure.UdfConditionType:
                                // ConditionType and CommonCondition have no empty fallback. An
                                // empty element throws and aborts the whole import, while a
                                // missing one keeps the value from CreateEmptyUdfLine.
                                iptUdfLine.ConditionType = (ConditionType)Convert.ToInt32(nodeValue);
                                break;
                            case XmlStructure.UdfCommonCondition:
                                iptUdfLine.CommenCondition = (CommonCondition)Convert.ToInt32(nodeValue);
                                break;
                            case XmlStructure.UdfCustomCondition:
                                iptUdfLine.CustomCondition = nodeValue;
                                break;
                            case XmlStructure.UdfXmlCondition:
                                iptUdfLine.XmlCondition = nodeValue;
                                break;
                        }
                    }

                    iptConfiguration.UdfLines.Add(iptUdfLine);
                }

                //SqlReports
                var sqlReports = doc.GetElementsByTagName(XmlStructure.SqlReports)[0];
                // The null-conditional operators make this section optional. With no SqlReports
                // element the comparison is lineCounter < null, which is false, so the loop body
                // never runs.
                for (int lineCounter = 0; lineCounter < sqlReports?.ChildNodes?.Count; lineCounter++)
                {
                    var sqlReportTab = ItemPlacementToolSqlReport.CreateEmptyLine();

                    var line = sqlReports.ChildNodes[lineCounter];
                    for (int counter = 0; counter < line.ChildNodes.Count; counter++)
                    {
                        var nodeValue = line.ChildNodes[counter].InnerText;
                        switch (line.ChildNodes[counter].Name)
                        {
                            case XmlStructure.SqlReportUniversalFunction:
                                sqlReportTab.UfCode = nodeValue;
                                break;
                            case XmlStructure.SqlReportTabPosition:
                                // Fills TabPosition from the SqlReportPosition tag; an empty
                                // element becomes 0.
                                sqlReportTab.TabPosition = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SqlReportLeft:
                                sqlReportTab.Left = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SqlReportTop:
                                sqlReportTab.Top = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SqlReportWidth:
                                sqlReportTab.Width = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SqlReportHeight:
                                sqlReportTab.Height = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SqlReportPanelevel:
                                // The report pane level defaults to 0 when empty, not -1 as for
                                // the line pane levels.
                                sqlReportTab.Panelevel = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.SqlReportGuid:
                                sqlReportTab.Guid = nodeValue;
                                break;
                            case XmlStructure.SqlReportActive:
                                sqlReportTab.Active = nodeValue == "Y";
                                break;
                        }
                    }

                    iptConfiguration.SqlReportTabs.Add(sqlReportTab);
                }

                //CustomTabs
                var customTabs = doc.GetElementsByTagName(XmlStructure.CustomTabs)[0];
                // Optional in the same way as SqlReports: a file without CustomTabs yields an
                // empty CustomTabs list.
                for (int lineCounter = 0; lineCounter < customTabs?.ChildNodes?.Count; lineCounter++)
                {
                    var customTab = ItemPlacementToolCustomTab.CreateEmptyLine();

                    var line = customTabs.ChildNodes[lineCounter];
                    for (int counter = 0; counter < line.ChildNodes.Count; counter++)
                    {
                        var nodeValue = line.ChildNodes[counter].InnerText;
                        switch (line.ChildNodes[counter].Name)
                        {
                            case XmlStructure.CustomTabItemUid:
                                customTab.ItemUid = nodeValue;
                                break;
                            case XmlStructure.CustomTabDescription:
                                customTab.Description = nodeValue;
                                break;
                            case XmlStructure.CustomTabTabPosition:
                                customTab.TabPosition = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.CustomTabPanelevel:
                                customTab.Panelevel = Convert.ToInt32(nodeValue == string.Empty ? "0" : nodeValue);
                                break;
                            case XmlStructure.CustomTabGuid:
                                customTab.Guid = nodeValue;
                                break;
                            case XmlStructure.CustomTabActive:
                                customTab.Active = nodeValue == "Y";
                                break;
                        }
                    }

                    iptConfiguration.CustomTabs.Add(customTab);
                }

                return iptConfiguration;
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes the configuration as an indented XML file at path, replacing any file already
        /// there. Root fields are written before the four sections, which GetXmlData's first-match
        /// lookups depend on. Booleans become Y or N and enums become their integer values, the
        /// forms the parser reads back.
        /// </summary>
        static void SetXmlData(string path, IptConfiguration iptConfiguration)
        {
            // The chosen encoding is named in the XML declaration that WriteStartDocument writes,
            // and XmlDocument.Load uses that declaration when reading the file back.
            var tw = new XmlTextWriter(path, System.Text.Encoding.Default) { Formatting = Formatting.Indented };
            tw.WriteStartDocument();
            tw.WriteStartElement(XmlStructure.Root);
            // A null or empty string writes an empty element, which the parser reads back as an
            // empty string.
            tw.WriteElementString(XmlStructure.Form, iptConfiguration.FormType);
            tw.WriteElementString(XmlStructure.Description, iptConfiguration.Description);
            tw.WriteElementString(XmlStructure.Category, iptConfiguration.Category);
            tw.WriteElementString(XmlStructure.DevelopmentMode, iptConfiguration.DevelopmentMode ? "Y" : "N");
            tw.WriteElementString(XmlStructure.UseDescriptionAsFormTitle,
                iptConfiguration.UseDescriptionAsFormTitle ? "Y" : "N");
            // These integers use the current culture's ToString, while the report and tab sections
            // below use the invariant culture.
            tw.WriteElementString(XmlStructure.FormWidth, iptConfiguration.Width.ToString());
            tw.WriteElementString(XmlStructure.FormHeight, iptConfiguration.Height.ToString());
            tw.WriteElementString(XmlStructure.Users, iptConfiguration.Users);
            tw.WriteElementString(XmlStructure.UserSettings,
                Convert.ToInt32(iptConfiguration.UserSetting).ToString());
            tw.WriteElementString(XmlStructure.UniversalFunction, iptConfiguration.UniversalFunction);
            tw.WriteElementString(XmlStructure.Active, iptConfiguration.Active ? "Y" : "N");
            tw.WriteElementString(XmlStructure.RenderMode,
                Convert.ToInt32(iptConfiguration.RenderMode).ToString());
            tw.WriteElementString(XmlStructure.FirstExistingTabToGroupWith, iptConfiguration.FirstExistingTabToGroupWith);



            //SystemLines
            tw.WriteStartElement(XmlStructure.SystemLines);
            foreach (var systemLine in iptConfiguration.SystemLines)
            {
                // Each line becomes one Line element with one child per field. The parser matches
                // children by name, so the order of these writes can change freely.
                tw.WriteStartElement(XmlStructure.SystemLinesEntry);
                tw.WriteElementString(XmlStructure.SystemLinesActive, systemLine.Active ? "Y" : "N");
                tw.WriteElementString(XmlStructure.SystemLinesItemUid, systemLine.ItemUid);
                tw.WriteElementString(XmlStructure.SystemLinesDescription, systemLine.Description);
                tw.WriteElementString(XmlStructure.SystemLinesCategory, systemLine.Category);
                tw.WriteElementString(XmlStructure.SystemLinesOverrideDescription,
                    systemLine.OverrideDescription ? "Y" : "N");
                // System line Left and Top are strings and are written exactly as held.
                tw.WriteElementString(XmlStructure.SystemLinesLeft,systemLine.Left);
                tw.WriteElementString(XmlStructure.SystemLinesTop,systemLine.Top);
                tw.WriteElementString(XmlStructure.SystemLinesWidth, systemLine.Width.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesHeight, systemLine.Height.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesPanelevel, systemLine.FromPane.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesPanelevel2, systemLine.ToPane.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesHide, systemLine.Hide ? "Y" : "N");
                tw.WriteElementString(XmlStructure.SystemLinesLinkTo,systemLine.LinkTo);
                tw.WriteElementString(XmlStructure.SystemLinesForeColor, systemLine.ForeColor.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesBackColor, systemLine.BackColor.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesRightJustified, systemLine.RightJustified ? "Y" : "N");
                tw.WriteElementString(XmlStructure.SystemLinesFontSize, systemLine.FontSize.ToString());
                tw.WriteElementString(XmlStructure.SystemLinesTextStyle, ((int)systemLine.TextStyle).ToString());
                tw.WriteElementString(XmlStructure.SystemLinesSupressZeroes, systemLine.SuppressZeroes ? "Y" : "N");
                tw.WriteElementString(XmlStructure.SystemPlacementSpacing, systemLine.PlacementSpacing.ToString());
                tw.WriteElementString(XmlStructure.SystemPlacementType, Convert.ToInt32(systemLine.PlacementType).ToString());
                tw.WriteElementString(XmlStructure.SystemPlacementItem, systemLine.PlacementItem);

                tw.WriteEndElement();
            }
            // Closes SystemLines. An empty list still writes the element, which the parser needs
            // because that section is required.
            tw.WriteEndElement();

            //UdfLines
            tw.WriteStartElement(XmlStructure.UdfLines);
            foreach (var udfLine in iptConfiguration.UdfLines)
            {
                tw.WriteStartElement(XmlStructure.UdfLinesEntry);
                tw.WriteElementString(XmlStructure.UdfLinesActive, udfLine.Active ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesItemUid, udfLine.ItemUid);
                tw.WriteElementString(XmlStructure.UdfLinesDescription, udfLine.Description);
                tw.WriteElementString(XmlStructure.UdfLinesCategory, udfLine.Category);
                tw.WriteElementString(XmlStructure.UdfLinesTable, udfLine.Table);
                tw.WriteElementString(XmlStructure.UdfLinesType, udfLine.Type);
                tw.WriteElementString(XmlStructure.UdfLinesLeft, udfLine.Left.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesTop, udfLine.Top.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesWidth, udfLine.Width.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesHeight, udfLine.Height.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesPanelevel, udfLine.FromPane.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesPanelevel2, udfLine.ToPane.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesLabel, udfLine.Label ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesLabelWidht, udfLine.LabelWidth.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesField, udfLine.Field);
                tw.WriteElementString(XmlStructure.UdfLinesLinkTo, udfLine.LinkTo);
                tw.WriteElementString(XmlStructure.UdfLinesEditAdd, udfLine.EditAdd ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesEditOk, udfLine.EditOk ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesEditFind, udfLine.EditFind ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesPassword, udfLine.Password ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesLinkedButton, udfLine.LinkedButton);
                tw.WriteElementString(XmlStructure.UdfLinesChooseFromList, udfLine.ChooseFromListObjectType);
                tw.WriteElementString(XmlStructure.UdfLinesForeColor, udfLine.ForeColor.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesBackColor, udfLine.BackColor.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesAffectFormMode, udfLine.AffectsFormMode ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesValidValues, udfLine.ValidValues);
                tw.WriteElementString(XmlStructure.UdfLinesValOff, udfLine.ValOff);
                tw.WriteElementString(XmlStructure.UdfLinesValOn, udfLine.ValOn);
                tw.WriteElementString(XmlStructure.UdfLinesTextStyle, ((int)udfLine.TextStyle).ToString());
                tw.WriteElementString(XmlStructure.UdfLinesFontSize, udfLine.FontSize.ToString());
                tw.WriteElementString(XmlStructure.UdfLinesRightJustified, udfLine.RightJustified ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfLinesSupressZeroes, udfLine.SuppressZeroes ? "Y" : "N");
                tw.WriteElementString(XmlStructure.UdfPlacementSpacing, udfLine.PlacementSpacing.ToString());
                tw.WriteElementString(XmlStructure.UdfPlacementType,Convert.ToInt32(udfLine.PlacementType).ToString());
                tw.WriteElementString(XmlStructure.UdfPlacementItem, udfLine.PlacementItem);
                tw.WriteElementString(XmlStructure.UdfPlacementLabel, udfLine.PlacementLabel);
                tw.WriteElementString(XmlStructure.UdfPicturePath, udfLine.PicturePath);
                tw.WriteElementString(XmlStructure.UdfSameWidthAs, udfLine.SameWidthAs);
                tw.WriteElementString(XmlStructure.UdfSameHeightAs, udfLine.SameHeightAs);
                tw.WriteElementString(XmlStructure.UdfGroupWith, udfLine.GroupWith);
                tw.WriteElementString(XmlStructure.UdfLinkedButtonObjectType, udfLine.LinkedButtonObjectType);
                // The condition enums are written as integers, the only form the parser accepts
                // for them, since it has no empty fallback there.
                tw.WriteElementString(XmlStructure.UdfConditionType, Convert.ToInt32(udfLine.ConditionType).ToString());
                tw.WriteElementString(XmlStructure.UdfCommonCondition, Convert.ToInt32(udfLine.CommenCondition).ToString());
                tw.WriteElementString(XmlStructure.UdfCustomCondition, udfLine.CustomCondition);
                tw.WriteElementString(XmlStructure.UdfXmlCondition, udfLine.XmlCondition);

                tw.WriteEndElement();
            }
            tw.WriteEndElement();

            //Sql Reports
            tw.WriteStartElement(XmlStructure.SqlReports);
            // Iterates the SQL report rows, whatever the loop variable is called, writing each as
            // a SqlReport element.
            foreach (var customTab in iptConfiguration.SqlReportTabs)
            {
                tw.WriteStartElement(XmlStructure.SqlReportEntry);
                tw.WriteElementString(XmlStructure.SqlReportGuid, customTab.Guid);
                tw.WriteElementString(XmlStructure.SqlReportUniversalFunction, customTab.UfCode);
                // Numbers in this section use the invariant culture; the parser reads them back
                // with Convert.ToInt32.
                tw.WriteElementString(XmlStructure.SqlReportTabPosition, customTab.TabPosition.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.SqlReportHeight, customTab.Height.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.SqlReportWidth, customTab.Width.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.SqlReportLeft, customTab.Left.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.SqlReportTop, customTab.Top.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.SqlReportPanelevel, customTab.Panelevel.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.SqlReportActive, customTab.Active ? "Y" : "N");
                tw.WriteEndElement();
            }
            tw.WriteEndElement();

            //Custom Tabs
            tw.WriteStartElement(XmlStructure.CustomTabs);
            foreach (var customTab in iptConfiguration.CustomTabs)
            {
                tw.WriteStartElement(XmlStructure.CustomTabEntry);
                tw.WriteElementString(XmlStructure.CustomTabGuid, customTab.Guid);
                tw.WriteElementString(XmlStructure.CustomTabItemUid, customTab.ItemUid);
                tw.WriteElementString(XmlStructure.CustomTabDescription, customTab.Description);
                tw.WriteElementString(XmlStructure.CustomTabTabPosition, customTab.TabPosition.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.CustomTabPanelevel, customTab.Panelevel.ToString(CultureInfo.InvariantCulture));
                tw.WriteElementString(XmlStructure.CustomTabActive, customTab.Active ? "Y" : "N");
                tw.WriteEndElement();
            }
            tw.WriteEndElement();

            // WriteEndDocument closes the still-open root element; Flush and Close then write out
            // the buffer and release the file.
            tw.WriteEndDocument();
            tw.Flush();
            tw.Close();
        }

        /// <summary>
        /// Snapshots the form's current configuration and writes it to path; the form itself is not
        /// changed.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            var iptConfiguration = GetFormData(eventForm);
            SetXmlData(path, iptConfiguration);
        }

        /// <summary>
        /// Writes one file per configuration into folder, creating the folder and any missing
        /// parents first. The name combines Code, Description and FormType: Code 12, Description
        /// "Orders" and FormType 139 give "ItemPlacementTool - 12 - Orders (139).xml". Two
        /// configurations that yield the same name write the same file, and the later one remains.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<IptConfiguration> configFormTypes)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var config in configFormTypes)
            {
                var filename = string.Format("ItemPlacementTool - {0} - {1} ({2}).xml", config.Code, config.Description, config.FormType);
                // Characters not allowed in file names, such as / or : inside a description, are
                // replaced by an underscore.
                filename = MakeNameFileSafe(filename);
                SetXmlData(folder + "\\" + filename, config);
            }
        }

        /// <summary>
        /// Stores two sets of configurations. Each item of iptConfigurations is passed to
        /// AddUdoObject with no code. Each item of overwriteConfigurations replaces an existing
        /// configuration with the same FormType, Users and UserSetting and keeps that
        /// configuration's code. A failure on any item shows a prompt; declining stops all
        /// remaining items, and the method then returns true, otherwise false.
        /// </summary>
        public static bool ImportAll(IEnumerable<IptConfiguration> iptConfigurations, IEnumerable<IptConfiguration> overwriteConfigurations, string directoryName)
        {
            try
            {
                // Set once the user declines to continue, and checked at the top of both loops, so
                // the second loop is skipped too.
                var cancelImport = false;

                foreach (var config in iptConfigurations)
                {
                    if (cancelImport) break;

                    try
                    {
                        // A null override code makes AddUdoObject take a new code from
                        // ConfigurationController.
                        AddUdoObject(config, null);
                    }
                    catch (Exception ex)
                    {
                        // The prompt's answer decides whether the remaining configurations,
                        // including the whole overwrite list, are still processed.
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfIptContinueImport, config.Description, ex.Message, Environment.NewLine)))
                        {
                            cancelImport = true;
                        }
                    }
                }

                // With no directory name the overwrite list is skipped entirely, so no existing
                // configuration is replaced and no backup is made.
                if (!string.IsNullOrEmpty(directoryName))
                {
                    // One backup folder per call, named Orginal_ plus the current time. The
                    // invariant-culture timestamp contains / and :, which MakeNameFileSafe turns
                    // into _. The folder itself is created only when the first matching old
                    // configuration is found.
                    var backupDirectoryName = directoryName + @"\Orginal_" +
                                              MakeNameFileSafe(
                                                  DateTime.Now.ToString(CultureInfo.InvariantCulture));

                    foreach (var configuration in overwriteConfigurations)
                    {
                        if (cancelImport) break;

                        // Declared outside the try so the catch can delete the backup written for
                        // this configuration.
                        string backupFilePath = null;
                        try
                        {
                            //Backup
                            var oldCode = string.Empty;
                            // Matches on FormType, Users and UserSetting together, and the first
                            // match wins. With no match, oldCode stays empty and the incoming
                            // configuration gets a new code.
                            var oldConfig = ConfigurationController.Instance.GetConfigurations().FirstOrDefault(x =>
                                x.FormType == configuration.FormType &&
                                x.Users == configuration.Users &&
                                x.UserSetting == configuration.UserSetting);

                            //Remove old entry (if any)
                            if (oldConfig != null)
                            {
                                if (!Directory.Exists(backupDirectoryName))
                                {
                                    Directory.CreateDirectory(backupDirectoryName);
                                }

                                oldCode = oldConfig.Code;

                                // A transaction is started only when an old configuration exists,
                                // so removal and re-add commit or roll back together. Adding a
                                // configuration that had no match runs outside any transaction.
                                Transactions.Start();
                                var filename = string.Format("ItemPlacementTool - {0} - {1} ({2}).xml", oldConfig.Code, oldConfig.Description, oldConfig.FormType);
                                filename = MakeNameFileSafe(filename);
                                backupFilePath = string.Format("{0}\\{1}", backupDirectoryName, filename);
                                // The backup is written before the old entry is removed, so its
                                // data is on disk before anything is deleted.
                                SetXmlData(backupFilePath, oldConfig);
                                B1UserObject.RemoveUdoEntry(oldConfig);
                            }

                            // Passing the old code keeps the replaced configuration's code; an
                            // empty oldCode makes AddUdoObject draw a new one.
                            AddUdoObject(configuration, oldCode);

                            // Commits when the replace path above started a transaction; the
                            // add-only path has nothing to commit here.
                            if (Transactions.InTransAction)
                            {
                                Transactions.EndAndCommit();
                            }
                        }
                        catch (Exception ex)
                        {
                            if (Transactions.InTransAction)
                            {
                                // After rollback only the backup file written for this
                                // configuration is deleted. Files written for configurations
                                // processed earlier in this loop are kept.
                                Transactions.EndAndRollback();
                                if (backupFilePath != null)
                                {
                                    File.Delete(backupFilePath);
                                }
                            }

                            // The same continue-or-stop prompt as in the first loop, so declining
                            // here ends the overwrite loop.
                            if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfIptContinueImport, configuration.Description, ex.Message, Environment.NewLine)))
                            {
                                cancelImport = true;
                            }
                        }
                    }
                }

                // True means the user cancelled; otherwise false, even if some items failed and
                // the user chose to continue.
                return cancelImport;
            }
            finally
            {
                // Runs after both loops or after an escaping exception, so the cached
                // configurations and the event filter reflect whatever was stored before the stop.
                ConfigurationController.Instance.Refresh();
                Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Stores one configuration as a new UDO entry. Missing universal functions only raise
        /// message boxes and do not stop the add. Code is set on the passed object itself before
        /// saving, so the caller's object afterwards carries the code it was stored under.
        /// </summary>
        static void AddUdoObject(IptConfiguration iptConfiguration, string overrideCode)
        {
            if (!string.IsNullOrEmpty(iptConfiguration.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(iptConfiguration.UniversalFunction))
            {
                Notification.MessageBox(string.Format(Translation.UniversalFunctionDoesNotExist, iptConfiguration.UniversalFunction));
            }

            if (iptConfiguration.SqlReportTabs.Any(x => !UniversalFunctionController.ExistUniversalFunction(x.UfCode)))
            {
                Notification.MessageBox("One or more of the Universal Functions defined as SQL Reports does not exist. PLease check your configuration after import");
            }



            // A null or empty overrideCode draws a new code from ConfigurationController;
            // otherwise the given code is reused, as ImportAll does for replacements.
            iptConfiguration.Code = string.IsNullOrEmpty(overrideCode) ? ConfigurationController.Instance.GetNextCode() : overrideCode;

            B1UserObject.AddUdoEntry(iptConfiguration);
        }

        /// <summary>
        /// Replaces each character from Path.GetInvalidFileNameChars with an underscore, one
        /// character at a time, e.g. "A: B/C" becomes "A_ B_C". Directory separators are among
        /// those characters, so the result is a single file name and cannot point into a subfolder.
        /// </summary>
        static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Copies the form's current configuration into a new record on the same form. The values
        /// are read, the line codes are blanked, the form is switched to add mode, and then the
        /// data sources are refilled. Only SQL report and custom tab rows that have a Guid survive
        /// GetFormData and reach the copy.
        /// </summary>
        public static void Duplicate(B1Form eventForm, string matrixSystemLineUid, string matrixUdfLineUid)
        {
            var iptConfiguration = GetFormData(eventForm);

            foreach (var systemLine in iptConfiguration.SystemLines)
            {
                // Only the system and UDF line codes are cleared; the header's Code and the report
                // and tab rows are left as read.
                systemLine.Code = string.Empty;
            }
            foreach (var udfLine in iptConfiguration.UdfLines)
            {
                udfLine.Code = string.Empty;
            }

            // The mode switch comes before the fill, so the copied values are written into the
            // form only after it is in add mode.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixSystemLineUid, matrixUdfLineUid, iptConfiguration);
        }

        /// <summary>
        /// The file is parsed completely before the form is touched, so a parse error throws and
        /// leaves the form as it was.
        /// </summary>
        public static void Import(string path, B1Form eventForm, string matrixSystemLineUid, string matrixUdfLineUid)
        {
            var iptConfiguration = GetXmlData(path);
            SetFormData(eventForm, matrixSystemLineUid, matrixUdfLineUid, iptConfiguration);
        }

        /// <summary>
        /// Looks only at files directly in folderPath, not in subfolders. Files that fail
        /// IsItemPlacementTool are skipped silently, but a file that passes and then fails
        /// GetXmlData throws, and no list is returned. Each accepted file is loaded twice, once for
        /// the check and once for parsing.
        /// </summary>
        public static List<IptConfiguration> GetConfigurationsFromFolder(string folderPath)
        {
            return Directory.GetFiles(folderPath).Where(IsItemPlacementTool).Select(GetXmlData).ToList();
        }
    }
}
