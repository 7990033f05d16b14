/*
 * Turns parsed script nodes into executable block objects. A lazily built registry maps block
 * names such as If or While to types, and each node is instantiated by reflection through the
 * constructor that takes the node. Unknown names, null nodes and constructor failures are reported
 * on the status bar and give null instead of an exception.
 */
using System;
using System.Collections.Generic;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Functions;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    public static class LoadClasses
    {
        private static Dictionary<string, Type> _registeredClasses;

        private static void AddClasses()
        {
            // The comparer already ignores case, so the upper-cased keys match names in any
            // casing.
            _registeredClasses = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);
            RegisterClass("Script".ToUpperInvariant(), typeof(Script));
            RegisterClass("If".ToUpperInvariant(), typeof(If));
            RegisterClass("Else".ToUpperInvariant(), typeof(Else));
            RegisterClass("ElseIf".ToUpperInvariant(), typeof(ElseIf));
            RegisterClass("While".ToUpperInvariant(), typeof(While));
            RegisterClass("UniversalFunction".ToUpperInvariant(),typeof(UniversalFunction));
        }

        private static void RegisterClass(string taskName, Type classType)
        {
            _registeredClasses[taskName] = classType;
        }

        private static Root GetTask(NodeRoot node)
        {
            if (_registeredClasses == null)
                AddClasses();

            if (node == null)
            {
                SBO.UI.Notification.StatusbarError("Macro: Node = null, error when parsing");
                return null;
            }
            if (!_registeredClasses.ContainsKey(node.Name.ToUpperInvariant()))
            {
                SBO.UI.Notification.StatusbarError("Macro: No registered function for " + node.Name);
                return null;
            }
            object retval = null;
            try
            {
                // The constructor is chosen by the node's runtime type. If the registered type has
                // none, GetConstructor returns null, and the resulting exception is caught and
                // reported like any other.
                retval = _registeredClasses[node.Name.ToUpperInvariant()].GetConstructor(new[]{node.GetType()}).Invoke(new object[] { node });
            }
            catch (Exception ex)
            {
                SBO.UI.Notification.StatusbarError(string.Format("Macro: Error instantiating {0}, function {1}, exception: {2}", node.Name,ex.GetType().FullName, ex));
            }

            if (retval == null)
                SBO.UI.Notification.StatusbarError("Macro: Created null");
            return (Root)retval;
        }

        /// <summary>
        /// Public entry point; a null result from GetTask is reported again here and passed on to
        /// the caller.
        /// </summary>
        public static Root CreateClassFromNode(NodeRoot node)
        {
            var rroot = GetTask(node);


            if (rroot == null)
            {
                SBO.UI.Notification.StatusbarError("Macro: Node = null, error when parsning");
                return null;
            }


            return rroot;
        }

    }
}
