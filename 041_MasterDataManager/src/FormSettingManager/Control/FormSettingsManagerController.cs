/*
 * Copies form column preferences from a source to a target. The source is either a folder of XML
 * files or one user, and the target is either a folder or a list of users. Execute checks every
 * option first and gathers all problems into one status-bar message. Only after a confirmation
 * prompt does it read the whole source into a dictionary keyed by form type through GetSourceCols,
 * then hand that dictionary to SetTarget. Both helpers share one form preferences service obtained
 * in Execute, so all reading finishes before any writing starts.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using MasterDataManager.FormSettingManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using User = MasterDataManager.SharedMasterData.Model.User;

namespace MasterDataManager.FormSettingManager.Control
{
    public static class FormSettingsManagerController
    {
        #region Methods
        /// <summary>
        /// Checks do not stop at the first problem: each one appends a bracketed message. For
        /// example, folder source, folder target and an empty target path yield two entries, the
        /// folder-to-folder rejection and the no-target-folder message. An unrecognised enum value
        /// throws instead.
        /// </summary>
        public static void Execute(FormSettingSource sourceOption, FormSettingTarget targetOption, string sourcePath, string sourceUser, string targetFolder, List<User> targetUsers, List<string> dataFormTypes)
        {
            string validationResultString = string.Empty;

            if (sourceOption == FormSettingSource.Folder && targetOption == FormSettingTarget.Folder)
            {
                validationResultString += "[" + Translation.FilesAsBothSourceAndTargetIsNotAnOption + "] ";
            }

            switch (sourceOption)
            {
                // Usage counters are raised as soon as an option is seen, before validation ends,
                // so they also count runs that are later rejected or cancelled.
                case FormSettingSource.Folder:
                    //Feedback
                    FeedbackController.UsageOfFormFromFolder++;

                    if (sourcePath == string.Empty)
                    {
                        validationResultString += "[" + Translation.NoSourceFolderSelected + "] ";
                    }
                    else if (!Directory.Exists(sourcePath))
                    {
                        validationResultString += "[" + Translation.SourceFolderDoesNotExist + "] ";
                    }
                    break;
                case FormSettingSource.User:
                    //Feedback
                    FeedbackController.UsageOfFormFromUser++;

                    // Only emptiness is checked here; the user code is first looked up in
                    // GetSourceCols.
                    if (sourceUser == string.Empty)
                    {
                        validationResultString += "[" + Translation.NoSourceUserSelected + "] ";
                    }
                    break;
                default:
                    throw new Exception("Unknown source");
            }

            switch (targetOption)
            {
                case FormSettingTarget.Folder:
                    //Feedback
                    FeedbackController.UsageOfFormToFolder++;

                    if (targetFolder == string.Empty)
                    {
                        validationResultString += "[" + Translation.NoTargetFolderSelected + "] ";
                    }
                    else if (!Directory.Exists(targetFolder))
                    {
                        validationResultString += "[" + Translation.TargetFolderDoesNotExist + "] ";
                    }
                    break;
                case FormSettingTarget.Users:
                    //Feedback
                    FeedbackController.UsageOfFormToUser++;

                    if (targetUsers.Count == 0)
                    {
                        validationResultString += "[" + Translation.NoTargetUsersSelected + "] ";
                    }
                    break;
                default:
                    throw new Exception("Unknown source");
            }
            
            // For a folder source this list is only checked for emptiness and does not filter
            // which files are read.
            if (dataFormTypes.Count == 0)
            {
                validationResultString += "[" + Translation.NoFormtypesSelected + "] ";
            }

            // Nothing is read or written unless every check passed and the prompt is confirmed;
            // declining shows no further message.
            if (validationResultString == string.Empty)
            {
                if (Notification.Prompt(Translation.AreYouSureYouWishToContinueThisCanTakeSeveralMinutes))
                {
                    // The same service instance serves both the read and the write, and all source
                    // preferences sit in memory before SetTarget writes any of them.
                    SAPbobsCOM.FormPreferencesService formPrefService = (SAPbobsCOM.FormPreferencesService)SBO.DI.Connection.SboCompany.GetCompanyService().GetBusinessService(SAPbobsCOM.ServiceTypes.FormPreferencesService);
                    Dictionary<string, SAPbobsCOM.ColumnsPreferences> sourceCols = GetSourceCols(formPrefService, sourceOption, sourcePath, sourceUser, dataFormTypes);
                    SetTarget(formPrefService, targetOption, targetFolder, targetUsers, sourceCols);

                    Notification.StatusbarClear();
                    Notification.MessageBox(Translation.CopyComplete);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.OneOrMoreOptionsAreNotConfiguredCorrectly + ": " + validationResultString);
            }
        }

        /// <summary>
        /// With an empty dictionary, the folder branch writes no files and the user branch makes no
        /// update calls.
        /// </summary>
        private static void SetTarget(SAPbobsCOM.FormPreferencesService service, FormSettingTarget targetOption, string targetFolder, List<User> targetUsers, Dictionary<string, SAPbobsCOM.ColumnsPreferences> sourceCols)
        {
            switch (targetOption)
            {
                case FormSettingTarget.Folder:
                    // Execute already rejects a missing target folder, so this only matters if the
                    // folder disappears between validation and writing.
                    if (!Directory.Exists(targetFolder))
                    {
                        Directory.CreateDirectory(targetFolder);
                    }

                    int formtypeCounter = 1;
                    foreach (string key in sourceCols.Keys)
                    {
                        Notification.StatusbarWarning(Translation.SavingFormType + " " + key + " (" + formtypeCounter + "/" + sourceCols.Keys.Count + ")");
                        formtypeCounter++;
                        // One file per form type, named after its key. GetSourceCols reads such
                        // files back by the FormID inside them, not by the file name.
                        sourceCols[key].ToXMLFile(targetFolder + @"\" + key + ".xml");
                    }

                    break;

                case FormSettingTarget.Users:
                    for (int i = 0; i < targetUsers.Count; i++)
                    {
                        // One params object per user is reused for every form type; only FormID
                        // changes between update calls.
                        SAPbobsCOM.ColumnsPreferencesParams forUserParams = (SAPbobsCOM.ColumnsPreferencesParams)service.GetDataInterface(SAPbobsCOM.FormPreferencesServiceDataInterfaces.fpsColumnsPreferencesParams);
                        forUserParams.User = targetUsers[i].Id;

                        int numberOfFormTypesProcessed = 1;
                        foreach (string formType in sourceCols.Keys)
                        {
                            // Progress shows only when the 1-based count is a multiple of five:
                            // with 12 form types it appears at 5 and 10, and not for the last two.
                            if (numberOfFormTypesProcessed%5 == 0)
                            {
                                Notification.StatusbarWarning(Translation.SettingDataForUser + " " + targetUsers[i].Username + " (" + (i + 1) + "/" + targetUsers.Count + ") - " + SBO.QuariFen.LRF.SboTranslation.Formtype + " (" + numberOfFormTypesProcessed + "/" + sourceCols.Keys.Count + ")");
                            }
                            numberOfFormTypesProcessed++;
                            forUserParams.FormID = formType;
                            // An exception from this call ends both loops, and updates already
                            // made for earlier users and form types stay in place.
                            service.UpdateColumnsPreferences(forUserParams, sourceCols[formType]);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Entries with zero preferences are left out, and a form type already in the map is never
        /// replaced, so the first source for it wins.
        /// </summary>
        private static Dictionary<string, SAPbobsCOM.ColumnsPreferences> GetSourceCols(SAPbobsCOM.FormPreferencesService service, FormSettingSource sourceOption, string sourcePath, string sourceUser, List<string> dataFormTypes)
        {
            Dictionary<string, SAPbobsCOM.ColumnsPreferences> sourceCols = new Dictionary<string, SAPbobsCOM.ColumnsPreferences>();

            switch (sourceOption)
            {
                case FormSettingSource.Folder:
                    // Every file directly in the folder that passes the root check is included,
                    // whatever form types were selected.
                    string[] fileArray = Directory.GetFiles(sourcePath, "*.xml");
                    for (int i = 0; i < fileArray.Length; i++)
                    {
                        Notification.StatusbarWarning(Translation.GettingDataFromSourcefile + " (" + (i + 1) + "/" + fileArray.Length + ")");
                        if (ValidateXmlFile(fileArray[i]))
                        {
                            SAPbobsCOM.ColumnsPreferences columnsPrefs = (SAPbobsCOM.ColumnsPreferences)service.GetDataInterfaceFromXMLFile(fileArray[i]);
                            if (columnsPrefs.Count > 0)
                            {
                                // The key is the FormID of the first item in the file; if two
                                // files carry the same form type, the one GetFiles lists first is
                                // kept.
                                string formType = columnsPrefs.Item(0).FormID;
                                if (!sourceCols.ContainsKey(formType))
                                {
                                    sourceCols.Add(formType, columnsPrefs);
                                }
                            }
                        }
                    }
                    break;
                case FormSettingSource.User:
                    // The preferences service takes a numeric user, so the selected user code is
                    // turned into its INTERNAL_K value through a parameterised query.
                    DataLayerCommand userCommand = new DataLayerCommand("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = @UserCode");
                    userCommand.AddParameter("@UserCode", sourceUser);
                    int sourceUserId = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(userCommand);

                    #region paramsForUserAll
                    SAPbobsCOM.ColumnsPreferencesParams forUserParams = (SAPbobsCOM.ColumnsPreferencesParams)service.GetDataInterface(SAPbobsCOM.FormPreferencesServiceDataInterfaces.fpsColumnsPreferencesParams);
                    forUserParams.User = sourceUserId;

                    for (int i = 0; i < dataFormTypes.Count; i++)
                    {
                        Notification.StatusbarWarning(Translation.GettingDataFromSource + " (" + (i + 1) + "/" + dataFormTypes.Count + ")");
                        string formType = dataFormTypes[i];
                        forUserParams.FormID = formType;
                        if (!sourceCols.ContainsKey(formType))
                        {
                            SAPbobsCOM.ColumnsPreferences columnsPrefs = service.GetColumnsPreferences(forUserParams);
                            // Form types for which the source user has no column preferences are
                            // omitted, so targets keep their own settings for them.
                            if (columnsPrefs.Count > 0)
                            {
                                sourceCols.Add(formType, columnsPrefs);
                            }
                        }
                    }
                    break;
                    #endregion
            }
            return sourceCols;
        }

        /// <summary>
        /// Returns true only when the root element is named columnspreferences, ignoring case. Load
        /// throws on a file that is not well-formed XML, and nothing here or in GetSourceCols
        /// catches it, so such a file ends the copy.
        /// </summary>
        private static bool ValidateXmlFile(string filePath)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(filePath);
            return xmlDocument.DocumentElement.LocalName.ToLowerInvariant() == "columnspreferences";
        }
        #endregion
    }
}
