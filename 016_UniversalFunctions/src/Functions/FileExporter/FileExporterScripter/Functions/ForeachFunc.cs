/*
 * Repeats its child functions once per entry of a list of dictionaries taken from the enclosing
 * scope. The constructor parses the foreach definition into a loop variable, a field and an
 * optional parent name. WantToDoSomething fetches and caches the list, and DoWork, which needs
 * that cached list, sets the current item and runs each active child. Lookups for the loop
 * variable are answered from the current item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public class ForeachFunc : Root
    {
        internal const string ScriptName = "foreach";
        private const string DefiniationRegex = @"\(@(?<variablename>[\w]*) in @(?<fieldToAccess>[\w]*)\)";
        private const string DefiniationRegexExtended = @"\(@(?<variablename>[\w]*) in @(?<parentName>[\w]*)\.(?<fieldToAccess>[\w]*)\)";
        private string _fieldToAccess;
        private string _variableName;
        private string _parentName;
        private Dictionary<string, object> _currentItemInList; 
        private List<Dictionary<string, object>> _listToWorkWith; 

        public ForeachFunc(Root parent, NodeRoot node, StringBuilder writer) : base(parent, node, writer)
        {
            var definition = node.ForeachDefinition;

            LoadDirectField(definition, DefiniationRegex);

            if (string.IsNullOrEmpty(_fieldToAccess) || string.IsNullOrEmpty(_variableName))
            {
                // The dotted form is tried only when the plain one left a part empty.
                LoadFieldWithParent(definition, DefiniationRegexExtended);    
            }

            if (string.IsNullOrEmpty(_fieldToAccess) || string.IsNullOrEmpty(_variableName))
            {
                // A malformed definition makes construction throw; LoadClasses passes that on, so
                // the export fails.
                throw new Exception(string.Format("Could not parse the foreach definition: {0}", definition));
            }
        }

        private void LoadDirectField(string foreachDefinition, string regex)
        {
            // IgnoreCase lets the keyword "in" be written in any case; with several matches the
            // last one wins.
            var rg = new Regex(regex, RegexOptions.IgnoreCase);
            var matchCol = rg.Matches(foreachDefinition);
            if (matchCol.Count > 0)
            {
                for (var i = 0; i < matchCol.Count; i++)
                {
                    var match = matchCol[i];

                    _variableName = match.Groups["variablename"].Value.ToUpperInvariant();
                    _fieldToAccess = match.Groups["fieldToAccess"].Value.ToUpperInvariant();
                    
                }
            }
        }

        private void LoadFieldWithParent(string foreachDefinition, string regex)
        {
            var rg = new Regex(regex, RegexOptions.IgnoreCase);
            var matchCol = rg.Matches(foreachDefinition);
            if (matchCol.Count > 0)
            {
                for (var i = 0; i < matchCol.Count; i++)
                {
                    var match = matchCol[i];

                    _variableName = match.Groups["variablename"].Value.ToUpperInvariant();
                    _fieldToAccess = match.Groups["fieldToAccess"].Value.ToUpperInvariant();
                    _parentName = match.Groups["parentName"].Value.ToUpperInvariant();

                }
            }
        }

        public override bool WantToDoSomething()
        {
            // For (@line in @order.Lines) inside a loop over @order, the parent loop returns its
            // current item's LINES entry; the plain form passes a null parent name.
            var valueOfKey = GetParent().GetValueFromVariableName(_parentName, _fieldToAccess);

            // Only the exact type List<Dictionary<string, object>> qualifies; a missing key yields
            // string.Empty and so returns false, as does an empty list.
            if (valueOfKey.GetType() == typeof(List<Dictionary<string, object>>))
            {
                var tempList = valueOfKey as List<Dictionary<string, object>>;
                if (tempList != null && tempList.Count != 0)
                {
                    _listToWorkWith = tempList;
                    return true;
                }
            }

            return false;
        }

        public override void DoWork()
        {
            foreach (var item in _listToWorkWith)
            {
                _currentItemInList = item;

                foreach (var child in Childs)
                {
                    if (child.WantToDoSomething())
                    {
                        child.DoWork();
                    }
                }
            }
        }

        public override object GetValueFromVariableName(string variableName, string nameOfKeyToGet)
        {
            // Both names are compared upper-cased and the item is queried with the upper-cased
            // key, so item dictionaries must hold upper-case keys unless their comparer ignores
            // case.
            if (variableName != null && variableName.ToUpperInvariant() == _variableName.ToUpperInvariant() && _currentItemInList.ContainsKey(nameOfKeyToGet.ToUpperInvariant()))
            {
                return _currentItemInList[nameOfKeyToGet.ToUpperInvariant()];
            }

            // Other names fall back to Root's lookup in this node's ValuesToInsert, not to an
            // enclosing loop's item.
            return base.GetValueFromVariableName(_parentName ,nameOfKeyToGet);
        }
    }
}
