/*
 * Expands placeholders in template text, using values found through a Root context and functions
 * bound by FunctionCaller. DoWork makes three passes in a fixed order: member calls like
 * @row.Get('Title',20), then calls like @Get('Title',20), then bare tokens like @Title; finally it
 * turns each "@@" into "@". The longer forms go first because the bare-token pattern also matches
 * their "@row" or "@Get" prefix. A doubled "@" escapes a placeholder: each pass leaves it in
 * place, and the first two passes record its end offset in _ignoresPositions, which the second
 * pass consults. A placeholder whose key cannot be resolved throws an Exception naming the match.
 */
using UniversalFunctions.Model;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    public class StringFunctionReplacer
    {
        /// <summary>
        /// End offsets of escaped matches, shared between the passes of one DoWork call and cleared
        /// at its start, so an instance can be reused.
        /// </summary>
        private readonly List<int> _ignoresPositions = new List<int>();
        public const string SimpleVariableRegex = @"(?<value>@[\w]+)";
        public const string KeyWithFunction = @"@(?<functionName>[\w]*)\('(?<keyToFind>[\w]*)'(?<parameter>,[\d]+)?\)";
        public const string ForEachVariableRegex = @"(?<variableName>@[\w]*)\.(?<functionName>[\w]*)\('(?<keyToFind>[\w]*)'(?<parameter>,[\d]+)?\)";

        public string DoWork(NodeRoot node, Root parent, string textToHandle)
        {
            _ignoresPositions.Clear();
            var stringFunctionText = textToHandle;
            stringFunctionText = FindForEachVariableRegex(node, parent, stringFunctionText);
            stringFunctionText = FindKeyWithFunction(node, parent, stringFunctionText);
            stringFunctionText = FindSimpleVariableRegex(node, parent, stringFunctionText);
            // Runs last so escaped tokens survive every lookup; "@@Title" comes out as "@Title".
            stringFunctionText = ReplaceEscapedCharacters(stringFunctionText);

            return stringFunctionText;
        }

        private string ReplaceEscapedCharacters(string stringFunctionText)
        {
            return stringFunctionText.Replace("@@", "@");
        }

        /// <summary>
        /// For each unescaped match, this looks up keyToFind in the named variable with its "@"
        /// stripped. It calls the named function on that value plus the optional length, then
        /// renders the result through the node. Replacements are gathered first and applied after
        /// the loop, and string.Replace changes every occurrence of the matched text.
        /// </summary>
        private string FindForEachVariableRegex(NodeRoot node, Root parent, string stringFunctionText)
        {
            var foreachVariablePattern = new Regex(ForEachVariableRegex, RegexOptions.IgnoreCase);
            var foreachMatches = foreachVariablePattern.Matches(stringFunctionText);
            var stringsToReplaces = new List<StringsToReplace>();

            if (foreachMatches.Count > 0)
            {
                for (var i = 0; i < foreachMatches.Count; i++)
                {
                    var singleMatch = foreachMatches[i];
                    string variableName = singleMatch.Groups["variableName"].Value;
                    string functionName = singleMatch.Groups["functionName"].Value;
                    string keyToFind = singleMatch.Groups["keyToFind"].Value;
                    string optionalKeyParameter = singleMatch.Groups["parameter"].Value;
                    var startIndex = singleMatch.Index;

                    // The startIndex check keeps Substring from reading before the start of the
                    // text.
                    if (
                            startIndex != 0 &&
                            (stringFunctionText.Substring(startIndex - 1, 1) == "@")
                        )
                    {
                        _ignoresPositions.Add(singleMatch.Index + singleMatch.Length);
                    }
                    else
                    {
                        // The "as" cast yields null both when the lookup finds nothing and when it
                        // returns something other than a FileExporterValue; either way the else
                        // branch throws.
                        var value = parent.GetValueFromVariableName(variableName.Replace("@", string.Empty), keyToFind) as FileExporterValue;

                        if (value != null)
                        {
                            var functionParamaters = new List<FileExporterValue> { value };

                            InsertExtraParamater(optionalKeyParameter, functionParamaters);

                            var fileExporterValue = node.GetValueOfFcall(functionName, functionParamaters);

                            stringsToReplaces.Add(new StringsToReplace(singleMatch.Value, node.GetValueOfFileExporterValue(fileExporterValue)));
                        }
                        else
                        {
                            throw new Exception(string.Format("The key: {0} could not be found. If this is not a keyword prefix it with @", singleMatch));
                        }
                    }
                }
            }

            return stringsToReplaces.Aggregate(stringFunctionText, (current, toReplace) =>
                    current.Replace(toReplace.Variable, toReplace.Value));
        }
        
        /// <summary>
        /// The parameter group carries its comma, so ",20" becomes the integer 20 and is passed as
        /// the second argument; an empty group adds nothing. A digit run too large for an int makes
        /// Convert.ToInt32 throw OverflowException.
        /// </summary>
        private static void InsertExtraParamater(string extraParamater, List<FileExporterValue> functionParamaters)
        {
            if (!string.IsNullOrEmpty(extraParamater))
            {
                extraParamater = extraParamater.Replace(",", string.Empty);
                functionParamaters.Add(new FileExporterValue(Convert.ToInt32(extraParamater)));
            }
        }

        /// <summary>
        /// Same flow as the member-call pass, except that the key is looked up with an empty
        /// variable name.
        /// </summary>
        private string FindKeyWithFunction(NodeRoot node, Root parent, string stringFunctionText)
        {
            var keyWithFunction = new Regex(KeyWithFunction, RegexOptions.IgnoreCase);
            var matches = keyWithFunction.Matches(stringFunctionText);
            var stringsToReplaces = new List<StringsToReplace>();
            
            if (matches.Count > 0)
            {
                for (var i = 0; i < matches.Count; i++)
                {
                    var singleMatch = matches[i];
                    string functionName = singleMatch.Groups["functionName"].Value;
                    string keyToFind = singleMatch.Groups["keyToFind"].Value;
                    string optionalKeyParameter = singleMatch.Groups["parameter"].Value;
                    var startIndex = singleMatch.Index;

                    if (
                            startIndex != 0 &&
                            (stringFunctionText.Substring(startIndex - 1, 1) == "@")
                       )
                    {
                        _ignoresPositions.Add(singleMatch.Index + singleMatch.Length);
                        continue;
                    }
                    // Offsets are compared against the text as it stands in this pass, which is
                    // after the previous pass's replacements.
                    if (_ignoresPositions.Contains(singleMatch.Index + singleMatch.Length))
                        continue; 
                    var value = parent.GetValueFromVariableName(string.Empty, keyToFind) as FileExporterValue;

                    if (value != null)
                    {
                        var functionParamaters = new List<FileExporterValue> { value };

                        InsertExtraParamater(optionalKeyParameter, functionParamaters);

                        var fileExporterValue = node.GetValueOfFcall(functionName, functionParamaters);

                        stringsToReplaces.Add(new StringsToReplace(singleMatch.Value, node.GetValueOfFileExporterValue(fileExporterValue)));
                    }
                    else
                    {
                        throw new Exception(string.Format("The key: {0} could not be found. If this is not a keyword prefix it with @", singleMatch));
                    }
                }
            }
            
            var result = stringsToReplaces.Aggregate(stringFunctionText, (current, toReplace) =>
                                                                             current.Replace(toReplace.Variable, toReplace.Value));

            return result;
        }

        private string FindSimpleVariableRegex(NodeRoot node, Root parent, string stringFunctionText)
        {
            var simpleVariablePattern = new Regex(SimpleVariableRegex, RegexOptions.IgnoreCase);
            var matches = simpleVariablePattern.Matches(stringFunctionText);
            var stringsToReplaces = new List<StringsToReplace>();

            if (matches.Count > 0)
            {
                for (var i = 0; i < matches.Count; i++)
                {
                    var singleMatch = matches[i];
                    var variableName = singleMatch.Groups["value"].Value;
                    // Tokens that name a bound function, compared case-insensitively, are left as
                    // they are rather than looked up as variables.
                    if (FunctionCaller.IsVariableAFunction(variableName.Remove(0, 1)))
                    {
                        continue;
                    }
                    var startIndex = singleMatch.Index;
                    if (
                            startIndex == 0 ||
                            (stringFunctionText.Substring(startIndex - 1, 1) != "@")
                        )
                    {
                        var value = parent.GetValueFromVariableName(string.Empty, variableName.Replace("@", string.Empty)) as
                                    FileExporterValue;

                        if (value != null)
                        {
                            // Only the "@name" token is replaced. The replacement is
                            // word-bounded, so "@id" leaves "@idx" untouched.
                            stringsToReplaces.Add(new StringsToReplace(variableName, node.GetValueOfFileExporterValue(value)));
                        }
                        else
                        {
                            throw new Exception(string.Format("The key: {0} could not be found. If this is not a keyword prefix it with @", singleMatch));
                        }
                    }
                }
            }

            // The lookbehind leaves escaped "@@name" text untouched. Passing the value through a
            // MatchEvaluator inserts it literally, so a "$" in the value is not read as a
            // substitution.
            return stringsToReplaces.Aggregate(stringFunctionText, (current, toReplace) =>
                                                                   Regex.Replace(current, "(?<!@)" + Regex.Escape(toReplace.Variable) + @"(?!\w)", m => toReplace.Value));
        }

        /// <summary>
        /// Pairs the exact text to find with the rendered text that replaces it.
        /// </summary>
        public class StringsToReplace
        {
            public string Variable
            {
                get;
                private set;
            }
            public string Value
            {
                get;
                private set;
            }

            public StringsToReplace(string variable, string value)
            {
                Variable = variable;
                Value = value;
            }
        }
    }
}
