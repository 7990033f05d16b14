using System;
using System.Text.RegularExpressions;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    static class FunctionsAvaliable
    {
        private const string StoreRegex = @"[^\@](?<store>@STORE[\d]+)";

        public static Value SQL(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the SQL(); command with a parameter");
            }

            //Get custom store values
            var sql = "SQL:" + ReplaceStoreWithValue(args[0].GetStringValue());
            return new Value(UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow,sql, activationArguments));
        }

        private static string ReplaceStoreWithValue(string valueToCheck)
        {
            var regx = new Regex(StoreRegex, RegexOptions.IgnoreCase);

            var allLevels = regx.Matches(valueToCheck);
            if (allLevels.Count > 0)
            {
                for (var i = allLevels.Count - 1; i >= 0; i--)
                {
                    var indi = allLevels[i].Groups["store"];
                    var ind = indi.Value;
                    valueToCheck = valueToCheck.Remove(indi.Index, indi.Length).Insert(indi.Index, DataStore.GetValue(ind.Replace("@", string.Empty).ToUpperInvariant()));
                }
            }

            valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");
            return valueToCheck;
        }


        public static Value LEN(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the LEN(); command with a parameter");
            }
            return new Value(args[0].GetStringValue().Length);
        }

        public static Value GETDATE(IFunctionActivationArguments activationArguments,params Value[] args)
        {
            return new Value(DateTime.Now.ToString("yyyy-MM-dd"));
        }


    }
}
