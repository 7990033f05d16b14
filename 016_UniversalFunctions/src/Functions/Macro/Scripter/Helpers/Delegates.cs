/*
 * Declares the macro function signature: activation arguments plus any number of Value arguments,
 * returning one Value.
 */
using UniversalFunctions.Model;
using UniversalFunctions.Functions.Macro.Scripter.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    internal delegate Value FunctionCallDelegate(IFunctionActivationArguments activationArguments, params Value[] args);
}
