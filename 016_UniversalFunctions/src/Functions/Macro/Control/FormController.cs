/*
 * Applies form-level macro commands to the form tracked in the activation arguments. It sets the
 * title from text whose SQL values and dynamic keywords are resolved against TargetRow, and it
 * closes the current or previous form.
 */
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Form = SAPbouiCOM.Form;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class FormController
    {
        public static void SetFormTitleCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            arguments = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, arguments, activationArguments);
            arguments = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow, activationArguments.CurrentForm, arguments, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);
            activationArguments.CurrentForm.Title = arguments;
        }

        public static void CloseCommand(IFunctionActivationArguments activationsArguments)
        {
            activationsArguments.CurrentForm.Close();

            // After closing, whichever form becomes active is stored as both PreviousForm and
            // CurrentForm, so later commands act on it.
            var form = B1Form.ActiveForm;

            activationsArguments.PreviousForm = form;
            activationsArguments.CurrentForm = form;
        }

        public static void CloseParentCommand(IFunctionActivationArguments activationsArguments)
        {
            // A PreviousForm is closed and cleared while CurrentForm stays as it is. Without one,
            // the current form is closed instead.
            if (activationsArguments.PreviousForm != null)
            {
                activationsArguments.PreviousForm.Close();
                activationsArguments.PreviousForm = null;
            }
            else
            {
                CloseCommand(activationsArguments);
            }
        }
    }
}
