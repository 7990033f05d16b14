/*
 * Turns a macro command of the form "reportNumber|trigger" into a print-and-delivery launch
 * request and raises it as a static event for whatever subscriber performs the report action. The
 * report number must parse as an integer and the trigger word picks one of the report actions. The
 * request carries both, plus the form the macro is running on. Nothing here performs the printing
 * itself, so with no subscriber attached the command has no effect.
 */
using System;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.FormItemCollections;
using SBO.Businesslogic;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.Macro.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class B1PrintAndDeliveryLaunchController
    {
        public delegate void B1PrintAndDeliveryLaunchRequestDelegate(B1PrintAndDeliveryLaunchRequestArgs e);

        /// <summary>
        /// Static, so subscribers stay attached until they unsubscribe and receive requests raised
        /// from every caller.
        /// </summary>
        public static event B1PrintAndDeliveryLaunchRequestDelegate B1PrintAndDeliveryLaunchRequest;
        
        public static void B1PrintAndDeliveryCommand(IFunctionActivationArguments functionActivationArguments, string arguments)
        {

            // Exactly two pipe-separated parts are required; any other count returns without a
            // message.
            string[] argumentSplit = arguments.Split('|');
            if (argumentSplit.Length == 2)
            {
                int reportNumber;
                if (int.TryParse(argumentSplit[0].Trim(), out reportNumber))
                {
                    // Trimmed and upper-cased, so "pdf " and "Pdf" both select the PDF action.
                    string trigger = argumentSplit[1].Trim().ToUpperInvariant();
                    var reportAction = B1PrintAndDeliverReportEvent.PrintPreviewButton;
                    switch(trigger)
                    {
                        case "PRINT":
                            reportAction = B1PrintAndDeliverReportEvent.PrintButton;
                            break;
                        case "PREVIEW":
                            reportAction = B1PrintAndDeliverReportEvent.PrintPreviewButton;
                            break;
                        case "EMAIL":
                            reportAction = B1PrintAndDeliverReportEvent.EmailButton;
                            break;
                        case "PDF":
                            reportAction = B1PrintAndDeliverReportEvent.PdfButton;
                            break;
                        case "ADD":
                            reportAction = B1PrintAndDeliverReportEvent.AddDocument;
                            break;
                        case "WORD":
                            reportAction = B1PrintAndDeliverReportEvent.WordButton;
                            break;
                        case "EXCEL":
                            reportAction = B1PrintAndDeliverReportEvent.ExcelButton; 
                            break;
                        case "SMS":
                            reportAction = B1PrintAndDeliverReportEvent.SmsButton;
                            break;
                        case "FAX":
                            reportAction = B1PrintAndDeliverReportEvent.FaxButton;
                            break;
                        case "DOCUMENTPRINT":
                            reportAction = B1PrintAndDeliverReportEvent.DocumentPrinting;
                            break;
                        default:
                            SBO.UI.Notification.StatusbarError("Unknown second argument. Options for this argument are PRINT, PREVIEW, EMAIL, PDF, ADD or DOCUMENTPRINT");
                            break;
                    }
                    
                    // Copying the event to a local before the null check means a subscriber
                    // removed between the check and the call cannot cause a null invocation.
                    B1PrintAndDeliveryLaunchRequestDelegate handler = B1PrintAndDeliveryLaunchRequest;
                    if (handler != null)
                       handler(new B1PrintAndDeliveryLaunchRequestArgs(reportNumber, reportAction,functionActivationArguments.CurrentForm));
                }
                else
                {
                    // Reached for a non-integer first part, e.g. "abc|PRINT"; no request is
                    // raised.
                    SBO.UI.Notification.StatusbarError("First argument was not a number. It need to be a valid Report configuration number");
                }
            }
        }
    }
}
