/*
 * Adds one service call for a customer through the DI API. Origin, status, subject, creation date
 * and time, and priority are copied from the public fields.
 */
using System;
using System.Text;
using DemoDataCreator.Interface;
using SAPbobsCOM;
using SBO.DI;

namespace DemoDataCreator.Model
{
    public class FakeServiceCall : IFakeBusinessObject
    {
        public string CardCode;
        public int OriginId;
        public int StatusId;
        public string Subject;
        public DateTime CreateDate;
        public DateTime CreateTime;
        public string Resolution;
        public BoSvcCallPriorities Priority;
        public int ProblemType;
        public int CallType;

        public void SaveToSap()
        {
            var serviceCall = B1BusinessObjects.ServiceCalls.TemplateObject;
            serviceCall.CustomerCode = CardCode;
            serviceCall.Origin = OriginId;

            serviceCall.Status = StatusId;
            serviceCall.Subject = Subject;
            serviceCall.CreationDate = CreateDate;
            serviceCall.CreationTime = CreateTime;
            serviceCall.Priority = Priority;

            // -1 means no problem type here, and no call type in the check below, so the field is
            // left unset.
            if (ProblemType != -1)
            {
                serviceCall.ProblemType = ProblemType;
            }

            if (CallType != -1)
            {
                serviceCall.CallType = CallType;
            }

            // For status -1 the closing date is 1 to 29 days after creation and the closing time
            // is 3 hours earlier to 4 hours later, because Next(-3, 5) yields -3 to 4. The
            // resolution is set as well.
            if (StatusId == -1) // Closed
            {
                serviceCall.ClosingDate = CreateDate.AddDays((new Random()).Next(1, 30));
                serviceCall.ClosingTime = CreateTime.AddHours((new Random()).Next(-3, 5));
                serviceCall.Resolution = Resolution;
            }

            // Add returns 0 on success. Any other value throws, carrying the last DI error and the
            // partner code.
            if (serviceCall.Add() != 0)
            {
                var message = new StringBuilder();
                message.AppendLine();
                message.AppendLine("BP: " + CardCode);
                message.AppendLine("---------------");
                throw new Exception("Could not create SAP service call: " + GetLastError.ErrorNumberAndDescription + " | " + message);
            }

            GC.Collect();

        }
    }
}
