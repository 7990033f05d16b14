/*
 * Provides the built-in functions a script can call by name; each takes the activation arguments
 * plus the evaluated arguments and returns a Value.
 */
using System;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    static class FunctionsAvaliable
    {
        public static Value SQL(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the SQL(); command with a parameter");
            }

            //Get custom store values
            var sql = "SQL:" + StoreHelper.ReplaceStoreWithValue(args[0].GetStringValue());
            // The prefixed text is run for the current form and the event's target row; arguments
            // after the first are ignored.
            return new Value(UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow,sql, activationArguments));
        }

        public static Value LEN(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the LEN(); command with a parameter");
            }
            // Returns the character count of the first argument's text, so "abc" gives 3.
            return new Value(args[0].GetStringValue().Length);
        }

        public static Value GETDATE(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            // Uses the machine's local clock and ignores any arguments.
            return new Value(DateTime.Now.ToString("yyyy-MM-dd"));
        }


    }
}
