/*
 * Carries the context for one function activation: the function code, the current and previous
 * forms, a form stack, add-on data and the triggering event.
 */
using SBO.QuariFen;
using SBO.UI;
using System.Collections.Generic;

namespace UniversalFunctions.Model
{
    public class FunctionActivationArguments : IFunctionActivationArguments
    {
        public FunctionActivationArguments(string code)
        {
            this.Code = code;
            this.FormStack = new Stack<B1Form>();
        }

        public string Code { get; private set; }

        public B1Form PreviousForm { get; set; }

        public B1Form CurrentForm { get; set; }

        public Stack<B1Form> FormStack { get; set; }

        public AddonData AddOnData { get; set; }

        public CommonEventObject CommonEvent { get; set; }

        public IFunctionActivationArguments Clone(string newCode)
        {
            // Makes a shallow copy with a new code. The clone shares the same FormStack instance,
            // forms, event and add-on data, so pushing onto its stack also changes the original's.
            return new FunctionActivationArguments(newCode) { AddOnData = this.AddOnData, CommonEvent = this.CommonEvent, CurrentForm = this.CurrentForm, PreviousForm = this.PreviousForm, FormStack = FormStack };
        }
    }
}
