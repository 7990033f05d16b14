/*
 * Turns a semicolon-separated variable definition into one InputVariableEntry per non-empty
 * segment, holding the label, command, optional SQL query, default value and a "[%label]"
 * placeholder.
 */
using System.Collections.Generic;

namespace Shared.Control
{
    using System;

    using Shared.Model;

    public static class InputVariableParser
    {
        public static List<InputVariableEntry> GetEntriesFromVariable(string rawVariable)
        {
            List<InputVariableEntry> entries = new List<InputVariableEntry>();
            string[] split = rawVariable.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var s in split)
            {
                // Skips the segment's first character and takes the label up to the first '['; for
                // "%Name[SQL:select 1|x]" the label is "Name".
                string label = s.Substring(1, s.IndexOf("[", StringComparison.Ordinal) - 1);
                // Keeps the text between '[' and the last character: length 21 minus 4 minus 3
                // gives 14 characters, "SQL:select 1|x". A segment without '|' has no second
                // element, so reading [1] throws.
                string[] commandAndDefault = s.Substring(s.IndexOf("[", StringComparison.Ordinal) + 1, s.Length - label.Length - 3).Split('|');

                string command = PipeCharController.ReplacePipe(commandAndDefault[0]);
                string defaultValue = PipeCharController.ReplacePipe(commandAndDefault[1]);

                string query = string.Empty;
                if (command.ToUpperInvariant().StartsWith("SQL:"))
                {
                    query = command.Substring(4);
                    command = "SQL";
                }

                InputVariableEntry entry = new InputVariableEntry(defaultValue, command, query, label, string.Format("[%{0}]", label));
                entries.Add(entry);
            }

            return entries;
        }
    }
}
