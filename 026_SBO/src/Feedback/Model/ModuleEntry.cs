/*
 * Describes one key and value that a module contributes to its feedback, tagged with the value's
 * type and an Operation. Each constructor overload sets ValueType to match its parameter type, so
 * Value, which is stored as an object, and ValueType agree unless a setter later changes one of
 * them.
 */
using System;

namespace SBO.Feedback.Model
{
    public class ModuleEntry
    {
        public string Key { get; set; }
        public Object Value { get; set; }

        public ValueType ValueType { get; set; }

        public Operation Operation { get; set; }

        /// <summary>
        /// Fixed key texts that modules can use for figures they have in common.
        /// </summary>
        public struct OftenUsedKeys
        {
            public const string NonSystemFormCount = "Number of configurations on add-on windows";
            public const string Count = "Number of configurations";
            public const string RightClicks = "RightClicks";
        }

        /// <summary>
        /// String, bool and DateTime entries always start with Overwrite. Only the int and double
        /// overloads accept a different Operation, and they default to Overwrite.
        /// </summary>
        public ModuleEntry(string key, string value)
        {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = SBO.Feedback.Model.ValueType.String;
        }

        public ModuleEntry(string key, int value, Operation operation = SBO.Feedback.Model.Operation.Overwrite)
        {
            Operation = operation;
            Key = key;
            Value = value;
            ValueType = SBO.Feedback.Model.ValueType.Integer;
        }

        public ModuleEntry(string key, double value, Operation operation = SBO.Feedback.Model.Operation.Overwrite)
        {
            Operation = operation;
            Key = key;
            Value = value;
            ValueType = SBO.Feedback.Model.ValueType.Double;
        }

        public ModuleEntry(string key, bool value)
        {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = SBO.Feedback.Model.ValueType.Boolean;
        }

        public ModuleEntry(string key, DateTime value)
        {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = SBO.Feedback.Model.ValueType.DateTime;
        }
    }
}
