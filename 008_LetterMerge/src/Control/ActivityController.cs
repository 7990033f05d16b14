/*
 * Records letter-merge results in SAP Business One through the DI API. AddActivityAttachment
 * registers a file as an attachment and stores its entry number on the LetterMergeActivity.
 * AddActivity then builds a contact activity from the same object and links that attachment unless
 * AttachmentEntry is still -999, so calling the attachment step first is what attaches the file.
 * Both methods return false when the DI Add call fails and throw on invalid input.
 */
using System;
using System.IO;
using LetterMerge.LRF;
using LetterMerge.Model;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace LetterMerge.Control
{
    public static class ActivityController
    {
        /// <summary>
        /// Add attachment to system folder.
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="attachmentType">Template or Output</param>
        /// <param name="sourceFilePath"></param>
        /// <param name="targetFilePath"></param>
        public static bool AddActivityAttachment(LetterMergeActivity activity, AttachmentType attachmentType, string sourceFilePath, string targetFilePath)
        {
            // This check runs for both attachment types, so an Output call also needs
            // sourceFilePath to exist even though only targetFilePath is registered.
            if (!File.Exists(sourceFilePath))
            {
                throw new Exception(Translation.FileDoesNotExist);
            }

            bool activityAdd = true;

            // A Template is first copied to targetFilePath because the attachment line is built
            // from that path; File.Copy without overwrite throws if the target already exists.
            if (attachmentType == AttachmentType.Template)
            {
                File.Copy(sourceFilePath, targetFilePath);
            }

            Attachments2 attachments = B1BusinessObjects.Attachments2.TemplateObject;

            // The line is split from the target path: C:\Out\letter.docx gives FileName
            // letter.docx and SourcePath C:\Out.
            attachments.Lines.FileName = Path.GetFileName(targetFilePath);
            attachments.Lines.SourcePath = Path.GetDirectoryName(targetFilePath);
            attachments.Lines.Override = BoYesNoEnum.tYES;

            if (attachments.Add() != 0)
            {
                activityAdd = false;
            }
            else
            {
                // The attachment with the highest AbsEntry in OATC is taken as the new one, and
                // its number is kept on the activity for AddActivity to link.
                activity.AttachmentEntry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT MAX(AbsEntry) FROM OATC");
            }

            // The temporary template copy is removed whether Add succeeded or not; an Output file
            // stays where it is.
            if (attachmentType == AttachmentType.Template)
            {
                File.Delete(targetFilePath);
            }

            return activityAdd;
        }

        /// <summary>
        /// Returns false if the activity could not be added.
        /// Adds activity to sbo database
        /// </summary>
        /// <param name="activity">LetterMergeActivity</param>
        /// <returns></returns>
        public static bool AddActivity(LetterMergeActivity activity)
        {
            Contacts contact = B1BusinessObjects.Contacts.TemplateObject;

            // Type is a one-letter code; any value other than C, M, T, E or N throws before
            // anything is sent to the database.
            switch (activity.Type)
            {
                case "C":
                    contact.Activity = BoActivities.cn_Conversation;
                    break;
                case "M":
                    contact.Activity = BoActivities.cn_Meeting;
                    break;
                case "T":
                    contact.Activity = BoActivities.cn_Task;
                    break;
                case "E":
                    contact.Activity = BoActivities.cn_Campaign;
                    break;
                case "N":
                    contact.Activity = BoActivities.cn_Note;
                    break;
                default:
                    throw new Exception("Activity " + activity.Type + " was not accepted as a valid activity main type");
            }

            contact.ActivityType = activity.ActivityType;
            // An empty Subject leaves the subject unset; any other text must parse as an integer
            // or Convert.ToInt32 throws.
            if (activity.Subject != string.Empty)
            {
                contact.Subject = System.Convert.ToInt32(activity.Subject);
            }
            contact.CardCode = activity.BpCode;
            if (activity.ContactPersonToUse != 0)
            {
                contact.ContactPersonCode = activity.ContactPersonToUse;
            }
            contact.HandledBy = activity.HandleBy;
            contact.Details = activity.Details;
            contact.Notes = activity.Notes;

            // The time is read once and used for both start and end, so the activity has zero
            // duration.
            DateTime activityDateStart = DateTime.Now;
            contact.StartDate = activityDateStart;
            contact.EndDuedate = activityDateStart;
            contact.StartTime = activityDateStart;
            contact.EndTime = activityDateStart;

            if (activity.AttachmentEntry != -999) //Set as attachment the output template we have created
            {
                contact.AttachmentEntry = activity.AttachmentEntry;
            }

            contact.Personalflag = activity.IsPrivate ? BoYesNoEnum.tYES: BoYesNoEnum.tNO;
            contact.Inactiveflag = activity.Inactive ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            contact.Closed = activity.Closed ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

            if (activity.Reminder && contact.Activity != BoActivities.cn_Task) //tasks cannot be has reminders
            {
                contact.Reminder = BoYesNoEnum.tYES;
                contact.ReminderPeriod = activity.ReminderPeriod;
                contact.ReminderType = activity.DurationType;

            }

            // Add returns 0 on success; only then is the shared counter in Module increased.
            bool activityAdd = (contact.Add() == 0);
            if (activityAdd)
            {
                Module.FeedbackNumberOfMergesWithActivity++;
            }
            return activityAdd;
        }

    }
}
