/*
 * Runs a scheduled dynamic-code universal function and reports the outcome through the three email
 * callbacks passed in by the caller. Execute looks up the schedule and its configuration and runs
 * a RunDynamicCodeController. While it runs, every notification except Debug and Info goes into
 * the instance list _errorsmessages. Execute then sends an error body built from that list, or a
 * success body if the list is empty. Exceptions raised while loading or running go to the
 * exception callback instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Elderix.Utilities.EventHelper;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.DynamicCode.Control;
using UniversalFunctions.LRF;

namespace UniversalFunctions.ServerComponent
{
    public class DynamicCodeExecuter
    {
	    /// <summary>
	    /// Shared by Execute, the Notify handler and BuildErrorEmail, so one instance serves one
	    /// run at a time.
	    /// </summary>
	    readonly List<String> _errorsmessages;
        
        public DynamicCodeExecuter()
        {
            _errorsmessages = new List<string>();
        }
        
        public void Execute(string configurationId, Action<string> createErrorEmail, Action<string> createSuccessEmail, Action<string, Exception> createExceptionCreateEmail)
        {
            var schedule = UniversalFunctionScheduleController.GetScheduleByConfigurationId(configurationId);
            // A missing or inactive schedule ends the call quietly, and no callback is invoked.
            if (schedule != null && schedule.Active)
            {
                try
                {
                var uf = ConfigurationController.GetConfiguration(schedule.BatchConfiguration);
                // Both lookup failures are thrown inside the try, so the caller sees them through
                // createExceptionCreateEmail and not as propagated exceptions.
                if (uf == null)
                    throw new ArgumentNullException("Could not find a universal function with id: " + schedule.BatchConfiguration);
                
                if (uf.DynamicCode == null)
                    throw new ArgumentNullException("Universal function with id: " + schedule.BatchConfiguration + " is not the correct type");

                // A new controller is created for each run, so the handler is attached only once
                // to any controller.
                var controller = new RunDynamicCodeController();
                controller.Notify += DynamicCodeControllerOnNotify;

                _errorsmessages.Clear();
                controller.Execute(uf, null);

                // The error list lives on the instance and is cleared before each run, so only
                // errors from this run are reported.
                if (_errorsmessages.Count > 0)
                {
                    createErrorEmail.Invoke(BuildErrorEmail());
                }
                else
                {
                    createSuccessEmail.Invoke(BuildSuccessMail());
                }

                GC.Collect();
            }
                catch (Exception e)
            {
                createExceptionCreateEmail.Invoke(BuildExceptionErrorEmail(e), e);
            }
        }
        }

        string BuildExceptionErrorEmail(Exception e)
        {
			StringBuilder sb = new StringBuilder();	
            sb.AppendFormat("<br/>Message: {0}<br/>", e.Message);
			sb.AppendFormat("<br/>Stacktrace: {0}<br/>", e);
			return sb.ToString();            
        }
        
        string BuildErrorEmail() 
        {
			StringBuilder sb = new StringBuilder();	
			foreach (string msg in _errorsmessages)
			{
				// CRLF is replaced first so that a Windows line break becomes one <br/> and not
				// two.
				sb.AppendLine(msg.Replace("\r\n", "<br/>").Replace("\r", "<br/>").Replace("\n", "<br/>"));
			}
			return sb.ToString();
	    }

        string BuildSuccessMail()
        {
			StringBuilder sb = new StringBuilder();
            sb.AppendLine(Translation.DynamicCodeWasSuccessfullyExecuted);
			return sb.ToString();
		}

        void DynamicCodeControllerOnNotify(object sender, NotifyEventArgs notifyEventArgs)
        {
            // Every other notification type counts as an error and switches the run to the error
            // email.
            if (notifyEventArgs.Type != NotificationType.Debug && notifyEventArgs.Type != NotificationType.Info)
            {
                _errorsmessages.Add(notifyEventArgs.Message);
            }
        }
    }
}
