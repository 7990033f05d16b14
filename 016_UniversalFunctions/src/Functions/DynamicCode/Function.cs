/*
 * Entry point of the dynamic-code function. It looks up the configuration for the activation code
 * and, when it has dynamic code, runs it through RunDynamicCodeController with that controller's
 * notifications routed to the SBO status bar or message boxes. Otherwise it tells the user the
 * code was not found.
 */
using static Elderix.Utilities.EventHelper;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.DynamicCode.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
namespace UniversalFunctions.Functions.DynamicCode
{
    /// <summary>
    /// The function.
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// The activate function.
        /// </summary>
        /// <param name="activationsArguments">
        /// The activationsArguments.
        /// </param>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            //Get the configuration
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            // Covers both a code with no configuration and a configuration without dynamic code;
            // either shows the not-found message with the requested code.
            if (configuration?.DynamicCode != null)
            {
                //Run the dynamic code
                RunDynamicCodeController controller = new RunDynamicCodeController();
                // Subscribed before Execute so that messages raised during loading, compiling or
                // running reach the user.
                controller.Notify += DisplayNotification;
                controller.Execute(configuration, activationsArguments);
            }
            else
            {
                Notification.MessageBox(Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + Translation.WasNotFound);
            }
            
            //CleanMemory
            System.GC.Collect();
        }

        #region Handle Gui Error Display
        /// <summary>
        /// Displays the notification in the needed way.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DisplayNotification(object sender, NotifyEventArgs e)
        {
            // Maps each notification type to the matching status-bar call or a message box. An
            // unknown type throws, and that exception propagates out of the controller's notify
            // call.
            switch (e.Type)
            {
                case NotificationType.Success:
                    Notification.StatusbarSuccess(e.Message);
                    break;
                case NotificationType.Warning:
                    Notification.StatusbarWarning(e.Message);
                    break;
                case NotificationType.Error:
                    Notification.StatusbarError(e.Message);
                    break;
                case NotificationType.ClearProgress:
                    Notification.StatusbarClear();
                    break;
                case NotificationType.MessageBox:
                    Notification.MessageBox(e.Message);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
