/*
 * Registers this module's database metadata, menus, help, feedback counters and event filters with
 * the host add-on framework, and handles a right-click "copy system information" menu. The Setup*
 * overrides each call their base first and then add user-defined tables, the fields on those
 * tables, and master-data objects built over the tables with their line tables. On a right-click,
 * AddCopySystem builds a submenu from what is found under the cursor and stores it in two static
 * controllers. EventMenu later reads that stored state to copy the chosen value to the clipboard,
 * and the right-click after-action pass removes the submenu and resets the state. Two static
 * counters are read only by ReportFeedback.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using SBO.QuariFen.LRF;
using SBO.Feedback.Model;
using SBO.Feedback.Control;
using SBO.UI.Events;
using SBO.UI;
using SBO.Logging;
using SBO.DI.Metadata;
using Metadata = SBO.DI.Metadata;
using SBO.QuariFen.Model;
using SBO.QuariFen;
using SBO.QuariFen.Control.CopySystemInformation;
using SAPbobsCOM;
using Shared.Control;
using Shared.Model;
using Shared.View;



#endregion

namespace Shared
{
    /// <summary>
    /// Host module for the shared features. Every override that calls its base does so before
    /// adding its own entries, so inherited setup runs first.
    /// </summary>
    public class Module : ModuleAdapter
    {
        #region Fields

        /// <summary>
        /// Counter reported by ReportFeedback as "Select users count". It is reported only while
        /// UserGroupController reports a cache. Nothing in this class writes it.
        /// </summary>
        internal static int FeedbackSelectUsersCount;
        /// <summary>
        /// Counter reported by ReportFeedback as "Html Editor Open Count" on every call, whether or
        /// not the user group cache is loaded. Nothing in this class writes it.
        /// </summary>
        public static int HtmlEditorOpenCount;
        public const string WidgetCategoryName = "B1 Usability Package Widgets";
        #endregion

        #region Constructors

        /// <summary>
        /// Passes the add-on data to ModuleAdapter and replaces the help file name the base would
        /// otherwise use.
        /// </summary>
        public Module(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
            this.OverwrittenHelpFileName = "B1UP.chm";
        }

        #endregion


        #region SetupFields

        /// <summary>
        /// Adds user-defined fields to the tables registered in SetupTables and to the built-in
        /// OUSR table. The same metadataChanges flag is passed by reference into every helper, so
        /// whatever each call records in it reaches the caller. The overloads differ by what they
        /// take: the overloads with a size take a length, and some also take valid values, a
        /// default value and a boolean flag.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // The user group line table holds one user code per line, limited to 25 characters.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_USERGROUPL"
                   , Tables.UserGroupLine.Fields.UserCode
                   , "UserCode"
                   , 25
                   , ref metadataChanges);

            // The snippet body is added with AddText, which takes no length, unlike the
            // 254-character alphanumeric fields below.
            Metadata.UserDefinedFields.AddText("BOY_B1UP_DOTNETCODE"
                   , Tables.DotNetCode.Fields.Code
                   , "Code"
                   , ref metadataChanges);
            // The one-character language field restricts input to the DotNetProgrammingLanauge
            // members through FriendlyValidValues. Its default is the CSharp member's integer
            // value written as a string, so that value must fit in one character.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_DOTNETCODE"
                , Tables.DotNetCode.Fields.Language
                , "Language"
                , 1
                , new FriendlyValidValues(new DotNetProgrammingLanauge())
                , ((int)DotNetProgrammingLanauge.CSharp).ToString()
                , true
                , ref metadataChanges);
            // References and usings for a snippet are each held in a single field capped at 254
            // characters.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_DOTNETCODE"
                , Tables.DotNetCode.Fields.References
                , "References"
                , 254
                , ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_DOTNETCODE"
                , Tables.DotNetCode.Fields.Usings
                , "Using/Imports"
                , 254
                , ref metadataChanges);


            // Adds a numeric column to the built-in OUSR users table with width 11, valid values
            // from UserRightClickStyle, and ConfigurationMode as the default. EventMenu switches a
            // user between ConfigurationMode and SubmenuMode through
            // UserRightClickStyleController.
            Metadata.UserDefinedFields.AddNumeric("OUSR"
                         , Tables.Users.Fields.RightClickStyle
                         , "Right Click Style"
                         , 11
                         , new FriendlyValidValues(new UserRightClickStyle())
                         , ((int)UserRightClickStyle.ConfigurationMode).ToString()
                         , true
                         , ref metadataChanges);

            // A category header has a single free-text description of up to 254 characters.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_CATE"
                                       , Tables.ConfigurationCategories.Fields.Description
                                       , "Description"
                                       , 254
                                       , ref metadataChanges);

            // These are connection settings for an additional database: username, password,
            // server, integrated-security flag, database name and server type. All of them are
            // alphanumeric fields in the BOY_B1UP_ADDDBINFO table.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_ADDDBINFO"
                                      , Tables.AdditionalDatabaseInformation.Fields.DatabaseUsername
                                      , "DB Username"
                                      , 50
                                      , ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_ADDDBINFO"
                                      , Tables.AdditionalDatabaseInformation.Fields.DatabasePassword
                                      , "DB Password"
                                      , 254
                                      , ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_ADDDBINFO"
                                     , Tables.AdditionalDatabaseInformation.Fields.DatabaseServer
                                     , "DB Server"
                                     , 254
                                     , ref metadataChanges);
            // A one-character flag that defaults to "N" when no value is given.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_ADDDBINFO"
                                     , Tables.AdditionalDatabaseInformation.Fields.UseIntegratedSecurity
                                     , "Use Integrated Security"
                                     , 1
                                     , "N"
                                     , true
                                     , ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_ADDDBINFO"
                                    , Tables.AdditionalDatabaseInformation.Fields.Database
                                    , "DB database"
                                    , 254
                                    , ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_ADDDBINFO"
                                    , Tables.AdditionalDatabaseInformation.Fields.ServerType
                                    , "DB type"
                                    , 254
                                    , ref metadataChanges);

            // Extended data rows are identified by a Key of up to 100 characters. Their content is
            // spread over the Part fields added by the loop below.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_EXTDATA"
                         , Elderix.Utilities.Control.External.ExtendedDataController.Key
                         , "Key"
                         , 100
                         , ref metadataChanges);

            // Adds ten text fields whose names come from ExtendedDataController.Part. For index 3
            // the field id is Part followed by "_3" and the description is Part followed by "3".
            // Changing end changes how many parts exist, so it must agree with whatever reads the
            // Part fields.
            const int end = 10;
            for (int index = 0; index < end; index++)
            {
                string uid = string.Format("{0}_{1}", Elderix.Utilities.Control.External.ExtendedDataController.Part, index);
                string desc = string.Format("{0}{1}", Elderix.Utilities.Control.External.ExtendedDataController.Part, index);
                Metadata.UserDefinedFields.AddText("BOY_SBO_EXTDATA", uid, desc, ref metadataChanges);
            }

            #region Scheduler
            // Fields for the recurring schedule table. Each field name comes from a constant on
            // its scheduler controller, so renaming a constant there renames the column here.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.ConfigurationIdController.Configurationid
                         , "Configuration Id"
                         , 100
                         , ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.ComponentController.Component
                         , "Component"
                         , 100
                         , ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.ComponentPathController.ComponentPath
                         , "Component Relative Path"
                         , 254
                         , ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.Name.NameController.Name
                         , "Name"
                         , 254
                         , ref metadataChanges);

            // Day in month, end type, interval and recurring type are numeric fields added without
            // a size.
            Metadata.UserDefinedFields.AddNumeric("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.DayInMonthController.DayInMonth
                         , "Day in Month"
                         , ref metadataChanges);

            Metadata.UserDefinedFields.AddNumeric("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.EndTypeController.EndType
                         , "EndType"
                         , ref metadataChanges);

            Metadata.UserDefinedFields.AddNumeric("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.IntervalController.IntervalSQLString
                         , "Interval"
                         , ref metadataChanges);

            Metadata.UserDefinedFields.AddNumeric("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.RecurringTypeController.RecurringType
                         , "RecuringType"
                         , ref metadataChanges);

            // One-character Y/N flag that defaults to "N". It is paired with the numeric retry
            // count field added next.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.KillHangController.YN
                         , "Kill If Not Finished"
                         , 1
                         , "N"
                         , true
                         ,
                         ref metadataChanges);

            Metadata.UserDefinedFields.AddNumeric("BOY_SBO_SCHEDULE"
                         , Elderix.Utilities.Control.RecurringScheduler.RetryKillController.RetryNumber
                         , "Retry Count Before Kill"
                         , ref metadataChanges);

            // Start and end are stored as 254-character alphanumeric fields, not as date fields.
            // Whatever writes and reads them has to agree on the text format.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.StartController.StartData
                        , "Start Date"
                        , 254
                        , ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.EndController.EndData
                        , "End Date"
                        , 254
                        , ref metadataChanges);

            // The success and error notification addresses are each one 254-character field.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.SuccessEmailController.TO
                        , "Success Email"
                        , 254
                        , ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.ErrorEmailController.ErrorEmail
                        , "Error Email"
                        , 254
                        , ref metadataChanges);

            #region Weekdays

            // There is one flag field per weekday. Each is one character and defaults to "N", so a
            // newly added schedule has no weekday selected until a value is written.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.MondayController.Monday
                        , "Monday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.TuesdayController.Tuesday
                        , "Tuesday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.WeDnesdayController.Wednesday
                        , "Wednesday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.ThursdayController.Thursday
                        , "Thursday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.FridayController.Friday
                        , "Friday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.SaturdayController.Saturday
                        , "Saturday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.SundayController.Sunday
                        , "Sunday"
                        , 1
                        , "N"
                        , true
                        ,
                        ref metadataChanges);

            #endregion

            // The last-updated value is also kept as 254-character text.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_SBO_SCHEDULE"
                        , Elderix.Utilities.Control.RecurringScheduler.LastUpdatedController.LastUpdated
                        , "Last Updated"
                        , 254
                        , ref metadataChanges);
            #endregion
            #region Dashboard

            // Dashboards default to active ("Y"). The field names come from
            // Tables.Dashboard.Fields, and the table is registered in SetupTables under
            // Tables.Dashboard.Uid.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_E7_DEVDASH"
            , Tables.Dashboard.Fields.Active
            , "Active"
            , 1
            , "Y"
            , true
            , ref metadataChanges
            );

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_E7_DEVDASH"
            , Tables.Dashboard.Fields.Name
            , "Name"
            , 254
            , ref metadataChanges
            );

            // The image path and the user list are unsized text fields.
            Metadata.UserDefinedFields.AddText("BOY_E7_DEVDASH"
            , Tables.Dashboard.Fields.ImagePath
            , "Image path"
            , ref metadataChanges
            );

            Metadata.UserDefinedFields.AddText("BOY_E7_DEVDASH"
            , Tables.Dashboard.Fields.Users
            , "Users"
            , ref metadataChanges
            );

            // A one-character setting that defaults to "0".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_E7_DEVDASH"
            , Tables.Dashboard.Fields.UserSettings
            , "User settings"
            , 1
            , "0"
            , true
            , ref metadataChanges
            );
            // Database information defaults to the string "-1" rather than being left empty.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_E7_DEVDASH"
            , Tables.Dashboard.Fields.DatabaseInformation
            , "Database information"
            , 254
            , "-1"
            , true
            , ref metadataChanges
            );

            #endregion

        }
        #endregion

        #region Setup tables

        /// <summary>
        /// Registers the user-defined tables. The MasterData tables are the header tables for the
        /// objects created in SetupUDO. The MasterDataLines tables are their child tables and are
        /// linked to those headers only through the lines lists in SetupUDO. The NoObject tables
        /// stand alone.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // The user group header and its line table are paired in SetupUDO through the
            // usergroupsLines entry.
            Metadata.UserDefinedTables.Add("BOY_B1UP_USERGROUP", "B1UP: UserGroup",
                                           BoUTBTableType.bott_MasterData, ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_USERGROUPL", "B1UP: UserGroup Line",
                                           BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);

            Metadata.UserDefinedTables.Add("BOY_B1UP_DOTNETCODE", "B1UP: DotNet code", BoUTBTableType.bott_MasterData,
                                           ref metadataChanges, true);

            Metadata.UserDefinedTables.Add("BOY_B1UP_ADDDBINFO", "B1UP: DB Info", BoUTBTableType.bott_MasterData,
                                           ref metadataChanges, true);

            // Config categories have ten line tables, L01 to L10. Each one must have a matching
            // entry in configlines in SetupUDO, or it is not linked to the category object.
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE", "Config categories", BoUTBTableType.bott_MasterData,
                                                                      ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L01", "Config categories - Line 01", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L02", "Config categories - Line 02", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L03", "Config categories - Line 03", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L04", "Config categories - Line 04", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L05", "Config categories - Line 05", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L06", "Config categories - Line 06", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L07", "Config categories - Line 07", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L08", "Config categories - Line 08", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L09", "Config categories - Line 09", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);
            Metadata.UserDefinedTables.Add("BOY_B1UP_CATE_L10", "Config categories - Line 10", BoUTBTableType.bott_MasterDataLines,
                                           ref metadataChanges, true);

            // The extended data, recurring schedule and external event tables are not tied to any
            // object.
            Metadata.UserDefinedTables.Add("BOY_SBO_EXTDATA", "Elderix: Extended Data", BoUTBTableType.bott_NoObject
                            , ref metadataChanges, true);

            Metadata.UserDefinedTables.Add("BOY_SBO_SCHEDULE", "Elderix: Recurring Schedules", BoUTBTableType.bott_NoObject, ref metadataChanges, true);

            Metadata.UserDefinedTables.Add("BOY_SBO_EXTEVT", "Elderix: External events", BoUTBTableType.bott_NoObject, ref metadataChanges, true);


            // The two dashboard tables take their ids from the Tables constants, so they stay
            // aligned with the dashboard fields added in SetupFields.
            Metadata.UserDefinedTables.Add(Tables.Dashboard.Uid
                             , "B1 Dashboard: Dashboard"
                             , BoUTBTableType.bott_NoObject
                             , ref metadataChanges, true);

            Metadata.UserDefinedTables.Add(Tables.DefaultDashboardsDeleted.Uid
                             , "B1 Dashboard: Dashboard del."
                             , BoUTBTableType.bott_NoObject
                             , ref metadataChanges, true);
        }
        #endregion



        #region Setup additional UDO
        /// <summary>
        /// Creates master-data objects over the tables from SetupTables. Each object is searchable
        /// by Code and Name. Objects with lines are given a list that pairs a child table name with
        /// a second identifier.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            UserDefinedObjectsSearchFields usergroupsSearchFields = new UserDefinedObjectsSearchFields { { "Code", "Code" }, { "Name", "Name" } };
            UserDefinedObjectsLines usergroupsLines = new UserDefinedObjectsLines { { "BOY_B1UP_USERGROUPL", "BOY_B1UP_USRGRUPL" } };
            // The user group object's code and its header table share the same name. Its single
            // line entry links BOY_B1UP_USERGROUPL, and the second string in that pair has a
            // different, shorter spelling.
            UserDefinedObjects.AddMasterDataUdo("BOY_B1UP_USERGROUP", "Usergroup", "BOY_B1UP_USERGROUP", false, true, false, usergroupsSearchFields, "ABOY_B1UP_USERGROUP",
                                                usergroupsLines, ref metadataChanges);

            UserDefinedObjectsSearchFields dotNetCodeSearchFields = new UserDefinedObjectsSearchFields { { "Code", "Code" }, { "Name", "Name" } };
            // The DotNet code object and the additional DB info object have no line tables.
            UserDefinedObjects.AddMasterDataUdo("BOY_B1UP_DOTNETCODE", "DotNet code", "BOY_B1UP_DOTNETCODE", false, true, false, dotNetCodeSearchFields, "ABOY_B1UP_DOTNETCO", ref metadataChanges);

            UserDefinedObjectsSearchFields additionalDatabaseInformationSearchFields = new UserDefinedObjectsSearchFields { { "Code", "Code" }, { "Name", "Name" } };
            UserDefinedObjects.AddMasterDataUdo("BOY_B1UP_ADDDBINFO", "Add. DB Info", "BOY_B1UP_ADDDBINFO", false, true, false, additionalDatabaseInformationSearchFields, "ABOY_B1UP_ADDDBINFO", ref metadataChanges);


            UserDefinedObjectsSearchFields configcate = new UserDefinedObjectsSearchFields
                {
                     { "Code", "Code" }, { "Name", "Name" }
                };

            // Each of the ten category line tables created in SetupTables is listed here. Dropping
            // an entry leaves that table unlinked from the object.
            UserDefinedObjectsLines configlines = new UserDefinedObjectsLines
                {
                    { "BOY_B1UP_CATE_L01", "ABOY_B1UP_CATE_L01" }
                    , { "BOY_B1UP_CATE_L02", "ABOY_B1UP_CATE_L02" }
                    , { "BOY_B1UP_CATE_L03", "ABOY_B1UP_CATE_L03" }
                    , { "BOY_B1UP_CATE_L04", "ABOY_B1UP_CATE_L04" }
                    , { "BOY_B1UP_CATE_L05", "ABOY_B1UP_CATE_L05" }
                    , { "BOY_B1UP_CATE_L06", "ABOY_B1UP_CATE_L06" }
                    , { "BOY_B1UP_CATE_L07", "ABOY_B1UP_CATE_L07" }
                    , { "BOY_B1UP_CATE_L08", "ABOY_B1UP_CATE_L08" }
                    , { "BOY_B1UP_CATE_L09", "ABOY_B1UP_CATE_L09" }
                    , { "BOY_B1UP_CATE_L10", "ABOY_B1UP_CATE_L10" }
                };

            // The object code BOY_B1UP_CONFIGCATE differs from its header table BOY_B1UP_CATE. The
            // same code is the form id filtered in SetupEventFilter and the menu id handled in
            // EventMenu.
            UserDefinedObjects.AddMasterDataUdo("BOY_B1UP_CONFIGCATE", "Config categories", "BOY_B1UP_CATE", false, true, false,
                                                configcate, "ABOY_B1UP_CATE", configlines, ref metadataChanges);

        }
        #endregion



        #region Setup Help Buttons
        /// <summary>
        /// Returns one help entry, keyed "BOY_B1UP_DOTNET", that holds a single item for "BOY_E1"
        /// labelled "Code". The description is built with AppendLine, so each sentence ends with a
        /// line break and an empty line separates them.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            HelpButtonEntry helpButtonEntry = new HelpButtonEntry("BOY_B1UP_DOTNET");

            System.Text.StringBuilder description = new System.Text.StringBuilder();
            description.AppendLine("The code is what you will use to refer to this keyword.");
            description.AppendLine();
            description.AppendLine("If your code is MyCoolSnippet then you access it using @MyCoolSnippet in B1 Validation System and Universal Functions - Macro.");

            // The fourth argument is a video address and the last one is an empty string.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E1", "Code", description.ToString(), "http://www.youtube.com/watch?v=YSZ8wMTOLHg&feature=share&list=UUR6C3jAB181zO8hKr3H7EiA", string.Empty));

            return new List<HelpButtonEntry>() { helpButtonEntry };
        }
        #endregion


        #region Report Feedback

        /// <summary>
        /// Builds the feedback report under "BOY_SHARED". The user group, category and snippet
        /// counts, together with the select-users counter, are added only when
        /// UserGroupController.IsCached is true. When it is false, the returned module holds just
        /// the HTML editor count, which is a single entry.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule moduleFeedback = new FeedbackModule("BOY_SHARED", "Shared");

            if (Shared.Control.UserGroupController.IsCached)
            {
                // The three collection counts use Operation.JustReport. The select-users entry
                // uses the two-argument constructor without an operation.
                ModuleEntry groupCount = new ModuleEntry("User groups", Shared.Control.UserGroupController.GetUserGroups().Count, Operation.JustReport);
                ModuleEntry categoriesCount = new ModuleEntry("Configuration Categories", Shared.Control.ConfigurationCategoriesController.GetCategories().Count, Operation.JustReport);
                ModuleEntry dotCount = new ModuleEntry("DotNet Snippets", Shared.Control.DotNetCodeController.GetDotNotCode().Count, Operation.JustReport);
                ModuleEntry selectUsersCount = new ModuleEntry("Select users count", FeedbackSelectUsersCount);

                moduleFeedback.AddEntry(groupCount);
                moduleFeedback.AddEntry(categoriesCount);

                moduleFeedback.AddEntry(dotCount);

                moduleFeedback.AddEntry(selectUsersCount);
            }

            ModuleEntry htmlEditorOpenCount = new ModuleEntry("Html Editor Open Count", HtmlEditorOpenCount);
            moduleFeedback.AddEntry(htmlEditorOpenCount);

            return moduleFeedback;
        }



        #endregion

        #region RemoveMenuItem

        /// <summary>
        /// Removes the HANA conversion menu item that SetupData adds under Tools.
        /// </summary>
        public override void RemoveMenuItems()
        {
            // Remember to call base!
            base.RemoveMenuItems();

            B1MenuItem.RemoveMenuItem("BOY_B1UP_HCONVERT");
        }
        #endregion


        #region SetupData

        /// <summary>
        /// Adds the user group and category menu items, then the SQL-to-HANA conversion tool under
        /// Tools at position 3. Its id, BOY_B1UP_HCONVERT, is the one handled in EventMenu and
        /// removed in RemoveMenuItems.
        /// </summary>
        public override void SetupData()
        {
            AddUsergroupsAndCategoriesMenuitems();

            // The bitmap path is the add-on resource folder joined to "sqlToHana.bmp" with a
            // backslash.
            B1MenuItem.TopmenuSections.Tools.AddMenuItem("BOY_B1UP_HCONVERT"
                              , Shared.LRF.Translation.HanaSqlConversionTool
                              , 3
                              , string.Format("{0}\\sqlToHana.bmp", AddonData.GetAddonResourceFolder()));

        }


        #endregion


        #region List Dead form actions
        /// <summary>
        /// List dead form actions which will be shown in the debug mode.
        /// Use this method to wrap your usual Action for dead form when in debug mode.
        /// </summary>
        public override List<DeadFormAction> SetupDebugDeadFormActions()
        {
            // In debug mode, the BOY_B1UP_DOTNET dead form is handled by opening DotNetCodeForm.
            return new List<DeadFormAction>()
            {
                new DeadFormAction("BOY_B1UP_DOTNET", deadForm => DotNetCodeForm.OpenForm())
            };
        }
        #endregion

        #region SetupEventFilter
        /// <summary>
        /// Adds form-type filters per event type to the inherited EventFilter and returns that same
        /// instance. The select-users form appears in the item event list, and
        /// SelectUsers.HandleItemEvent in EventItem works on its events.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(B1EventTypes.et_FORM_CLOSE, new B1EventFilterForm("BOY_B1UP_USERGROUP"));

            EventFilter.Add(B1EventTypes.et_ITEM_EVENT, new B1EventFilterForm("BOY_SBO_SELECTUSERS")
                                               , new B1EventFilterForm("BOY_B1UP_USERGROUP")
                                               , new B1EventFilterForm("BOY_B1UP_DOTNETEI")
                , new B1EventFilterForm("BOY_B1UP_CONFEI")
                , new B1EventFilterForm("BOY_B1UP_CONFIGCATE")
                , new B1EventFilterForm("BOY_B1UP_UGIE"));

            // The config categories form is registered for show, close, matrix link and matrix
            // collapse events. The user group form is registered for show, form close and item
            // events.
            EventFilter.Add(B1EventTypes.et_SHOW, new B1EventFilterForm("BOY_B1UP_CONFIGCATE")
                                  , new B1EventFilterForm("BOY_B1UP_USERGROUP"));

            EventFilter.Add(B1EventTypes.et_CLOSE, new B1EventFilterForm("BOY_B1UP_CONFIGCATE"));
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED
                                       , new B1EventFilterForm("BOY_B1UP_CONFIGCATE"));
            
            EventFilter.Add(B1EventTypes.et_MATRIX_COLLAPSE_PRESSED
                                       , new B1EventFilterForm("BOY_B1UP_CONFIGCATE"));

            return EventFilter;
        }
        #endregion


        #region Event handlers

        /// <summary>
        /// After the base handling, every item event is passed to SelectUsers.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Remember to call base!
            base.EventItem(pVal, eventForm);

            SelectUsers.HandleItemEvent(pVal, eventForm);
        }

        #region Right click events
	    /// <summary>
	    /// Handles both passes of a right-click. Before the action, the copy submenu is built only
	    /// when the session is not browser access and host menu item "15874" is checked. After the
	    /// action, the submenus added for the right-click are removed and the cached state is
	    /// reset, so the next right-click starts fresh.
	    /// </summary>
	    public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
	    {
	        base.EventRightClick(pVal, eventForm);
            if (pVal.BeforeAction)
            {
                if (!Addon.IsBrowserAccess())
                {
                    if (B1MenuItem.GetMenuItem("15874").Checked)
                    {
                        AddCopySystem(pVal, eventForm);
                    }
                }
            }
            else
            {
                // BOY_B1UP_RCCOPY is the header built by AddCopySystem. BOY_B1UP_RCSUB is the
                // submenu that EventMenu passes to RightClickController.
                B1MenuItem.RemoveMenuItem("BOY_B1UP_RCSUB");
                B1MenuItem.RemoveMenuItem("BOY_B1UP_RCCOPY");

                DynamicSyntaxInformationController.ResetLastPressed();
                DocEntryController.ResetLastPressed();
                RightClickController.ResetCache();
            }
	    }

        /// <summary>
        /// These controllers are static, so they carry what AddCopySystem captured into the later
        /// EventMenu call. One instance is shared by all forms.
        /// </summary>
        static readonly Control.DynamicSyntaxInformationController DynamicSyntaxInformationController = new Control.DynamicSyntaxInformationController();
        static readonly Control.DocEntryController DocEntryController = new Control.DocEntryController();

	    /// <summary>
	    /// Builds the Copy System Information submenu under Edit at position 5. It returns early
	    /// for the form types "BOY_41_SQLCHART" and "beas". Any exception from reading TypeEx is
	    /// swallowed, and the menu is then built as usual. Each non-blank property of the syntax
	    /// information adds its own item. For example, if only ItemSyntax and ItemUid are set, the
	    /// submenu shows those two, then the form type, then DocEntry when it is non-zero.
	    /// </summary>
	    private static void AddCopySystem(B1RightClickEvent pVal, B1Form eventForm)
		    {
                try
                {
                    string formType = eventForm.TypeEx;
                    if (formType == "BOY_41_SQLCHART" || formType == "beas")
                    {
                        return;
                    }
                }
                catch
                {
                }

                B1MenuItem menu = B1MenuItem.TopmenuSections.Edit.AddMenuHeader("BOY_B1UP_RCCOPY"
                                      , SboTranslation.CopySystemInformation
                                      , 5
                                      , SBO.ID.Icon.Information);
                try
                {
                    // Stays null unless the clicked item yields a table name. Only then is an
                    // object type item offered.
                    string tablename = null;
                    // A click without an item uid skips the syntax lookup, and LastPressed is not
                    // assigned, so it keeps whatever the controller already holds.
                    if (! String.IsNullOrWhiteSpace(pVal.ItemUid))
                    {
                        var dynamicSyntaxInformation = DynamicSyntaxInformationController.GetInformation(eventForm, pVal.ItemUid , pVal.ColUid);
                        // Stored before any menu item is added, so EventMenu copies exactly the
                        // values shown in the menu.
                        DynamicSyntaxInformationController.LastPressed = dynamicSyntaxInformation;

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.ItemSyntax))
                        {
                            menu.AddMenuItem("BOY_B1UP_RCITEMSYN" 
                                 ,string.Format(SboTranslation.CopyItemSyntax, dynamicSyntaxInformation.ItemSyntax));
                        }

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.TableSyntax))
                        {
                            menu.AddMenuItem("BOY_B1UP_RCTABLESYN"
                                 ,string.Format(SboTranslation.CopyTableSyntax, dynamicSyntaxInformation.TableSyntax));
                        }

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.ItemUid))
                        {
                            menu.AddMenuItem("BOY_B1UP_RCITEMUID"
                                 ,string.Format(SboTranslation.CopyItemUid, dynamicSyntaxInformation.ItemUid));
                        }

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.ColUid))
                        {
                            menu.AddMenuItem("BOY_B1UP_RCCOLUID"
                                 ,string.Format(SboTranslation.CopyColumnUid, dynamicSyntaxInformation.ColUid));
                        }

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.TableName))
                        {
                            tablename = dynamicSyntaxInformation.TableName;
                            
                            menu.AddMenuItem("BOY_B1UP_RCTABLE"
                                 ,string.Format(SboTranslation.CopyTableName, dynamicSyntaxInformation.TableName));
                        }

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.TableField))
                        {
                            menu.AddMenuItem("BOY_B1UP_RCFIELD"
                                 ,string.Format(SboTranslation.CopyTableFieldname, dynamicSyntaxInformation.TableField));
                        }

                        if (! String.IsNullOrWhiteSpace(dynamicSyntaxInformation.Value))
                        {
                            menu.AddMenuItem("BOY_B1UP_RCVALUE"
                                 ,string.Format(SboTranslation.CopyValue, dynamicSyntaxInformation.Value));
                        }
                    }
                    // The form type item is added for every form that reaches this point.
                    menu.AddMenuItem("BOY_B1UP_RCFORMTYPE", string.Format(SboTranslation.CopyFormtype, eventForm.TypeEx));
                    // The DocEntry is cached for EventMenu. A null result or zero adds no item.
                    DocEntryController.LastPressedDocEntry = DocEntryController.GetDocEntryFromForm(eventForm);
                    if (DocEntryController.LastPressedDocEntry.HasValue)
                    {
                        if (DocEntryController.LastPressedDocEntry.Value != 0)
                        {
                            menu.AddMenuItem("BOY_B1UP_RCDOCENTRY"
                                    , string.Format(SboTranslation.CopyDocEntry, DocEntryController.LastPressedDocEntry));
                        }
                    }
                    // The object type shown here is looked up again from LastPressed.TableName
                    // when the item is chosen in EventMenu.
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        var formtypeCode = SBO.ID.ObjectType.GetFromTable(tablename);
                        if (formtypeCode != null) //Not all tables have corrosponding forms
                        {
                            menu.AddMenuItem("BOY_B1UP_RCOBJT"
                                 , string.Format(SboTranslation.CopyObjectType, formtypeCode));
                        }
                    }
                   
                }
                catch (Exception ex)
                {
                    // The status bar shows only the exception message, while the log receives the
                    // full exception text. Items added before the failure stay in the menu.
                    var error = SboTranslation.CouldNotShowSystemInformationProperly;
                    Notification.StatusbarWarning(error + ": " + ex.Message);
                    Log.WriteDefaultLogEntry(error + ": " + ex, LogEntryType.ErrorLog);
                }
            
		    
		    }

        #endregion

        /// <summary>
        /// Dispatches menu clicks. Every case returns on the before-action pass and acts only after
        /// the action. The copy cases read the state that AddCopySystem stored in the static
        /// controllers, and most of them warn with NothingToCopyPleaseTryAgain when LastPressed is
        /// null.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // Remember to call base!
            base.EventMenu(pVal, eventForm);
            #region Right click event

            switch (pVal.MenuUID)
            {
                // Switches the current user to configuration mode, removes this option, and offers
                // the opposite switch on the BOY_B1UP_RCSUB submenu. The next case mirrors this
                // for submenu mode.
                case "BOY_B1UP_RCSTCM":
                    if (pVal.BeforeAction) break;
                    UserRightClickStyleController.UpdateRightClickStyleForCurrentUser(UserRightClickStyle.ConfigurationMode);
                    B1MenuItem.RemoveMenuItem("BOY_B1UP_RCSTCM");
                    RightClickController.AddSwitchToSubmenuOption(B1MenuItem.GetMenuItem("BOY_B1UP_RCSUB"));
                    break;
                case "BOY_B1UP_RCSTSM":
                    if (pVal.BeforeAction) break;
                    UserRightClickStyleController.UpdateRightClickStyleForCurrentUser(UserRightClickStyle.SubmenuMode);
                    B1MenuItem.RemoveMenuItem("BOY_B1UP_RCSTSM");
                    RightClickController.AddSwitchToConfigurationMode(B1MenuItem.GetMenuItem("BOY_B1UP_RCSUB"));
                    
                    break;
                // Copies the item syntax captured at right-click time, or warns if nothing was
                // captured.
                case "BOY_B1UP_RCITEMSYN":
				    if (pVal.BeforeAction) break; 
				    if (DynamicSyntaxInformationController.LastPressed != null)
				        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.ItemSyntax);
				    else
				        Notification.StatusbarWarning(SboTranslation.NothingToCopyPleaseTryAgain);

                    break;
                case "BOY_B1UP_RCTABLESYN":
				    if (pVal.BeforeAction) break; 
				    if (DynamicSyntaxInformationController.LastPressed != null)
				        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.TableSyntax);
				    else
						Notification.StatusbarWarning(SboTranslation.NothingToCopyPleaseTryAgain);
                    break;
                case "BOY_B1UP_RCTABLE":
                    if (pVal.BeforeAction) break; 
				    if (DynamicSyntaxInformationController.LastPressed != null)
				        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.TableName);
				    else
						Notification.StatusbarWarning (SboTranslation.NothingToCopyPleaseTryAgain);
                    break;
                case "BOY_B1UP_RCFIELD":
                    if (pVal.BeforeAction) break;
                    if (DynamicSyntaxInformationController.LastPressed != null)
				        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.TableField);
				    else
						Notification.StatusbarWarning (SboTranslation.NothingToCopyPleaseTryAgain);
                    break;
                case "BOY_B1UP_RCITEMUID":
                    if (pVal.BeforeAction) break;
                    if (DynamicSyntaxInformationController.LastPressed != null)
                        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.ItemUid);
                    else
                        Notification.StatusbarWarning(SboTranslation.NothingToCopyPleaseTryAgain);
                    break;
                case "BOY_B1UP_RCCOLUID":
                    if (pVal.BeforeAction) break;
                    if (DynamicSyntaxInformationController.LastPressed != null)
                        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.ColUid);
                    else
                        Notification.StatusbarWarning(SboTranslation.NothingToCopyPleaseTryAgain);
                    break;
                // DocEntry is copied through the nullable's ToString, which gives an empty string
                // when it has no value.
                case "BOY_B1UP_RCDOCENTRY":
                    if (pVal.BeforeAction) break;                    
                        CopytoClipboard(DocEntryController.LastPressedDocEntry.ToString());
                    
                    break;
                // Copies the Value captured by AddCopySystem.
                case "BOY_B1UP_RCVALUE":
                    if (pVal.BeforeAction) break;
                        CopytoClipboard(DynamicSyntaxInformationController.LastPressed.Value);

                    break;  
                // The form type is read from the form passed to this event, not from stored state.
                case "BOY_B1UP_RCFORMTYPE":
                    if (pVal.BeforeAction) break;
                    CopytoClipboard(eventForm.TypeEx);
                    break;
                // Recomputes the object type from the stored table name. A null or empty result
                // ends the case without copying and without a warning.
                case "BOY_B1UP_RCOBJT":
                    if (pVal.BeforeAction) break;
                    if (DynamicSyntaxInformationController.LastPressed != null)
                    {
                        var formtypeCode = SBO.ID.ObjectType.GetFromTable(DynamicSyntaxInformationController.LastPressed.TableName);
                        if (string.IsNullOrEmpty(formtypeCode)) break;
                        CopytoClipboard(formtypeCode);
                    }
                    else
                        Notification.StatusbarWarning(SboTranslation.NothingToCopyPleaseTryAgain);
                    break;
	            

                #endregion
                // Opens the user group form, whose menu item is added by
                // AddUsergroupsAndCategoriesMenuitems.
                case "BOY_B1UP_SHARED":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }

                        Shared.View.UserGroupForm.OpenForm();

                    break;
                // The same id is the config categories object code from SetupUDO and the menu item
                // added with the user groups item.
                case "BOY_B1UP_CONFIGCATE":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }

                    Shared.View.ConfigCategoriesForm.OpenForm();

                    break;
                
                // The condition is the inverse of the other cases, so the HANA converter opens
                // only on the after-action pass. It is opened with four empty strings and -1.
                case "BOY_B1UP_HCONVERT":
                    if (!pVal.BeforeAction) HanaHelpConverterForm.OpenForm("","","","",-1);
                    break;



            }
        }

        /// <summary>
        /// Puts the text on the clipboard through a new ClipboardTextController on each call, then
        /// reports it as a status bar warning. For the text "Code" the bar reads "Code copied to
        /// clipboard. Press CTRL + V to paste it".
        /// </summary>
        private static void CopytoClipboard(string @string)
        {
            new ClipboardTextController().SetClipboardText(@string);
            Notification.StatusbarWarning(string.Format("{0} copied to clipboard. Press CTRL + V to paste it", @string));
        }

        #endregion


        /// <summary>
        /// Adds the user groups (position 99) and configuration categories (position 98) items
        /// under the add-on's menu header. It returns without adding anything under browser access.
        /// The ids must match the cases in EventMenu, and SetupData calls this method.
        /// </summary>
        public static void AddUsergroupsAndCategoriesMenuitems()
        {
            if (Addon.IsBrowserAccess())
            {
                return;
            }
            Addon.AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_SHARED", Shared.LRF.Translation.Usergroups, 99);
            Addon.AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_CONFIGCATE", Shared.LRF.Translation.ConfigurationCategories, 98);

        }
    }

}
