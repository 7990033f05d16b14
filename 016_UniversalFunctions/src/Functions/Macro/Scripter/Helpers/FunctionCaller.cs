/*
 * Resolves script function calls by name to public static methods declared on FunctionsAvaliable.
 * The name-to-delegate map is built by reflection on first use, and the matching delegate is
 * invoked with the caller's activation arguments and parameters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using SBO.UI;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    static class FunctionCaller
    {
        private const BindingFlags Flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly;
        private static Dictionary<string, FunctionCallDelegate> _functionsMap;

        public static Value GetValueOfFcall(IFunctionActivationArguments activationArguments,string def, List<Value> parms)
        {
            if (_functionsMap == null)
            {
                LoadFunctionDefinitions();
            }

            FunctionCallDelegate fcd;
            // The lookup is case-sensitive, so "len" does not find LEN; an unknown name returns
            // null rather than throwing.
            _functionsMap.TryGetValue(def, out fcd);
            if (fcd == null)
            {
                return null;
            }
            return fcd(activationArguments,parms.ToArray());
        }

        private static void LoadFunctionDefinitions()
        {
            var typefcd = typeof(FunctionCallDelegate);
            _functionsMap = new Dictionary<string, FunctionCallDelegate>();
            try
            {
                foreach (MethodInfo method in typeof(FunctionsAvaliable).GetMethods(Flags))
                {
                    // CreateDelegate throws if a method's signature does not fit the delegate. The
                    // map then keeps only the methods added before the failure, and it is not
                    // rebuilt because it is no longer null.
                    _functionsMap[method.Name] = (FunctionCallDelegate)Delegate.CreateDelegate(typefcd, method, true);
                }
            }
            catch (Exception ex)
            {
                Notification.StatusbarError("Macro: Exception when creating functions: " + ex);
            }
        }
    }
}
