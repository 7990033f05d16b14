/*
 * Sends an SAP Business One internal message to a list of user codes, optionally with an
 * attachment and a data column for a linked object. It throws with the DI error description when
 * the add fails.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.DI;
using SBO.Enviroment;

namespace B1Print.Control
{
	public static class CreateInternalMessage
	{
		public static void SendInternalMessage(List<string> users, string subject, string message, BoMsgPriorities priority, BoObjectTypes? relatedObjectType, string relatedObjectCode, string dataColumnTitle, string dataColumnText, int? attactmentEntryId)
		{
			var messageObject = (Messages) Connection.SboCompany.GetBusinessObject(BoObjectTypes.oMessages);

			messageObject.Subject = subject;
			messageObject.MessageText = message;
			messageObject.Priority = priority;

			bool isFirstRecipient = true;
			foreach (string user in users)
			{
				// The recipients collection already holds a line for the first user, so a new line
				// is added only from the second user on. With an empty list, no recipient is set.
				if (isFirstRecipient)
				{
					isFirstRecipient = false;
				}
				else
				{
					messageObject.Recipients.Add();
				}
				messageObject.Recipients.UserCode = user;
				messageObject.Recipients.SendInternal = BoYesNoEnum.tYES;
			}

			if (attactmentEntryId != null)
			{
				messageObject.AttachmentEntry = attactmentEntryId.Value;
			}

			if (relatedObjectType != null && relatedObjectCode != null)
			{
				messageObject.AddDataColumn(dataColumnTitle, dataColumnText, relatedObjectType.Value, relatedObjectCode);
			}

			if (messageObject.Add() != 0)
			{
				throw new Exception(new GetLastError().Description);
			}

			GC.Collect();
		}
	}
}
