/*
 * Creates one SAP Business One activity through the company's ActivitiesService and returns the
 * new activity code. The business partner, texts, flags, owner, reminder, contact person, linked
 * document, attachment and start time are copied onto the service's Activity interface before the
 * single AddActivity call.
 */
using System;
using B1Print.Model;
using SAPbobsCOM;
using SBO.DI;
using SBO.Enviroment;
using SBO.Businesslogic;

namespace B1Print.Control
{
	public static class CreateActivityController
	{
		public static int CreateActivity(BusinessPartnerModel bpModel,
										 string details,
										 string notes,
										 BoActivities activity,
										 int activityType,
										 int subject,
										 CreateActivityContactPersonType contactPersonType,
										 bool linkDocument,
										 string sourceDocEntry,
										 string sourceDocType,
										 int? attactmentEntryId,
										 bool personal,
										 bool inactive,
										 bool closed,
										 int assignedTo,
										 bool reminder,
										 double reminderPeriod,
										 BoDurations reminderType,
										 CreateActivityUserType userType,
										 int contactPersonCode,
										 BoDurations durationType,
										 double duration,
										 int daysFromNow,
										 B1Time time)
		{
			var activityService = (ActivitiesService) Connection.SboCompany.GetCompanyService().GetBusinessService(ServiceTypes.ActivitiesService);
			var dataInterface = (Activity) activityService.GetDataInterface(ActivitiesServiceDataInterfaces.asActivity);
			dataInterface.CardCode = bpModel.BpCode;
			dataInterface.Details = details;
			dataInterface.Notes = notes;
			dataInterface.Activity = activity;
			dataInterface.ActivityType = activityType;
			dataInterface.Subject = subject;
			dataInterface.Personalflag = personal ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			dataInterface.Closed = closed ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			dataInterface.Inactiveflag = inactive ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

			// A value of -1 means no owner was chosen, so the current user becomes the handler.
			// Otherwise userType decides whether the value is a user key or an employee key, and
			// any other userType leaves the handler unset.
			if (assignedTo != -1)
			{
				switch (userType)
				{
					case CreateActivityUserType.User:
						dataInterface.HandledBy = assignedTo;
						break;
					case CreateActivityUserType.Employee:
						dataInterface.HandledByEmployee = assignedTo;
						break;
				}
			}
			else
			{
				dataInterface.HandledBy = UserInformation.CurrentUser.InternalKey;
			}

			// The reminder period and type are written only when a reminder is requested.
			if (reminder)
			{
				dataInterface.Reminder = BoYesNoEnum.tYES;
				dataInterface.ReminderPeriod = reminderPeriod;
				dataInterface.ReminderType = reminderType;
			}

			// Only the None and DocumentSelectedContactPerson types copy contactPersonCode; other
			// types leave the contact person unset.
			switch (contactPersonType)
			{
				case CreateActivityContactPersonType.None:
					dataInterface.ContactPersonCode = contactPersonCode;
					break;

				case CreateActivityContactPersonType.DocumentSelectedContactPerson:
					dataInterface.ContactPersonCode = contactPersonCode;
					break;
			}

			if (linkDocument)
			{
				dataInterface.DocEntry = sourceDocEntry;
				dataInterface.DocTypeEx = sourceDocType;
			}

			if (attactmentEntryId != null)
			{
				dataInterface.AttachmentEntry = attactmentEntryId.Value;
			}

			// The start is today at midnight plus daysFromNow days, plus the given hour and
			// minute. For example, daysFromNow 2 and 14:30 give the day after tomorrow at 14:30,
			// and StartDate takes its date part.
			DateTime tmpTime = DateTime.Today;
			tmpTime = tmpTime.AddDays(daysFromNow);
			tmpTime = tmpTime.AddHours(time.Hour);
			tmpTime = tmpTime.AddMinutes(time.Minute);

			dataInterface.StartDate = tmpTime.Date;
			dataInterface.StartTime = tmpTime;
			dataInterface.DurationType = durationType;
			dataInterface.Duration = duration;
			var activityParams = (ActivityParams) activityService.AddActivity(dataInterface);
			return activityParams.ActivityCode;
		}
	}
}
