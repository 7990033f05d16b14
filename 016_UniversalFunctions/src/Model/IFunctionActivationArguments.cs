using SBO.QuariFen;
using SBO.UI;
using System.Collections.Generic;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// What a Universal Function is activated with: its code, the forms involved, the add-on data
    /// and the event. FunctionActivationArguments implements it.
    /// </summary>
    public interface IFunctionActivationArguments
    {
        string Code { get; }

        B1Form PreviousForm { get; set; }

        B1Form CurrentForm { get; set; }

        Stack<B1Form> FormStack { get; set; }

        AddonData AddOnData { get; set; }

        CommonEventObject CommonEvent { get; set; }

        /// <summary>
        /// The same arguments for another function code.
        /// </summary>
        IFunctionActivationArguments Clone(string newCode);
    }
}
