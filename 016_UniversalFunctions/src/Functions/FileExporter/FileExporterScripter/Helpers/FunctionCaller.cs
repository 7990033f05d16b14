/*
 * Maps template function names to the public static methods declared on FunctionsAvaliable. The
 * first time any member asks for the map, reflection builds a name-to-delegate dictionary, which
 * is then cached in a static field for the life of the process. GetValueOfFcall invokes a function
 * by its exact name. IsVariableAFunction tells the template replacer whether a token names a
 * function.
 */
using UniversalFunctions.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    /// <summary>
    /// Every bound method must take a params array of FileExporterValue and return one
    /// FileExporterValue.
    /// </summary>
    delegate FileExporterValue FunctionCallDelegate(params FileExporterValue[] args);
    static class FunctionCaller
    {
        private const BindingFlags Flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
        private static Dictionary<string, FunctionCallDelegate> _fcallMap;
        /// <summary>
        /// The dictionary lookup is case-sensitive, and an unknown name returns null rather than
        /// throwing.
        /// </summary>
        public static FileExporterValue GetValueOfFcall(string functionName, List<FileExporterValue> parms)
        {
            var functionBindings = GetFunctionBindings();
            if (functionBindings != null)
            {
                FunctionCallDelegate f;
                functionBindings.TryGetValue(functionName, out f);
                return f == null ? null : f(parms.ToArray());
            }
            return null;
        }

        /// <summary>
        /// Unlike GetValueOfFcall, this compares names case-insensitively, so "get" counts as a
        /// function here.
        /// </summary>
        public static bool IsVariableAFunction(string variable)
        {
            var foo = GetFunctionBindings();
            return foo.Any(functions => functions.Key.ToUpperInvariant() == variable.ToUpperInvariant());
        }

        public static Dictionary<string, FunctionCallDelegate> GetFunctionBindings()
        {
            if (_fcallMap == null)
            {
                LoadFunctionDefinitions();
            }
            return _fcallMap;
        }

        private static void LoadFunctionDefinitions()
        {
            var t_fcdel = typeof(FunctionCallDelegate);
            _fcallMap = new Dictionary<string, FunctionCallDelegate>();
            try
            {
                foreach (var method in typeof(FunctionsAvaliable).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    // A later method with the same name replaces an earlier one. With
                    // throwOnBindFailure true, a method whose signature does not fit the delegate
                    // throws; the empty catch then ends the loop, and the map keeps only the
                    // entries added before it.
                    _fcallMap[method.Name] = (FunctionCallDelegate)Delegate.CreateDelegate(t_fcdel, method, true);
                }
            }
            catch
            {
            }
        }
    }
}
