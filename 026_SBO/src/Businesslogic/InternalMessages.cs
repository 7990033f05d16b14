/*
 * Sends an internal message to one user through the DI API Messages object. Both overloads fill
 * subject, text, priority and a recipient flagged for internal delivery, then call Add. The second
 * also attaches a data column linking a business partner or item, looked up by code for its
 * display name. A nonzero result from Add becomes an exception carrying the last error
 * description.
 */
using System;
using System.Runtime.CompilerServices;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.Businesslogic
{
    public class InternalMessages
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendInternalMessage(string toUser, string subject, string message, BoMsgPriorities priority)
        {
            Messages oMessages = (Messages)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oMessages);

            // subject
            oMessages.Subject = subject;
            // text
            oMessages.MessageText = message;
            // priority
            oMessages.Priority = priority;

            // recipent
            oMessages.Recipients.UserCode = toUser;
            oMessages.Recipients.SendInternal = BoYesNoEnum.tYES;
            oMessages.Recipients.Add();

            // Add returns 0 on success; any other code throws, so GC.Collect below runs only after
            // a successful send.
            if (oMessages.Add() != 0)
            {
                throw (new Exception(new GetLastError().Description));
            }
            GC.Collect();
        }
        


        /// <summary>
        /// Requirement: Database version must have the one field format for the message data
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendInternalMessage(string toUser, string subject, string message, BoMsgPriorities priority, BoObjectTypes relatedObjectType, string relatedObjectCode)
        {
            // Like the first overload, this one sets the given priority on the message.
            Messages oMessages = (Messages)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oMessages);

            // subject
            oMessages.Subject = subject;
            // text
            oMessages.MessageText = message;
            // priority
            oMessages.Priority = priority;
            // recipent
            oMessages.Recipients.UserCode = toUser;
            oMessages.Recipients.SendInternal = BoYesNoEnum.tYES;
            oMessages.Recipients.Add();

            // Only business partners and items are handled; any other type throws before the
            // message is added, so nothing is sent.
            switch (relatedObjectType)
            {
                case BoObjectTypes.oBusinessPartners :
                    // The lookup supplies only the displayed name, while the link itself uses the
                    // type and code passed in.
                    var businessPartner = B1BusinessObjects.BusinessPartners.GetByKey(relatedObjectCode);
                    oMessages.AddDataColumn("Businesspartner", businessPartner.CardName, relatedObjectType, relatedObjectCode);
                    break;
                case BoObjectTypes.oItems:
                    var item = B1BusinessObjects.Items.GetByKey(relatedObjectCode);
                    oMessages.AddDataColumn("Item", item.ItemName, relatedObjectType, relatedObjectCode);
                    break;

                default:
                    throw new Exception("The business-object-type was not supported by this method yet");
            }

            if (oMessages.Add() != 0)
            {
                throw (new Exception(new GetLastError().Description));
            }
            GC.Collect();
        }
        
    }
}
