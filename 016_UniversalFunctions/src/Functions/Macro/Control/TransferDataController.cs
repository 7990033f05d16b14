/*
 * Copies a value from a form item, a query or a named store entry into a field of another form or
 * into a store entry, for the macro transfer commands. TransferCommand reads from the previous
 * form and writes to the current one, and TransferBackCommand does the reverse. Both parse the
 * same pipe-separated "source|target" text and share the same DataStore. Argument text that does
 * not start with "$", "STORE" or "SQL:" goes to the older "item|item|color" format in
 * TransferCommandOldStyle. Every form write ends in SetDataController.SetCommand with a
 * "target|value" string.
 */
namespace UniversalFunctions.Functions.Macro.Control
{
    using System;

    using SBO.UI;

    using UniversalFunctions.Control;
    using UniversalFunctions.Model;

    public static class TransferDataController
    {
        public static void TransferCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            // The "$" test is case-sensitive, while STORE and SQL: are matched in any case; for
            // example, "12|15" takes the old style and "store1|15" does not.
            if (!arguments.StartsWith("$") && !arguments.ToUpperInvariant().StartsWith("STORE")
                && !arguments.ToUpperInvariant().StartsWith("SQL:"))
            {
                TransferCommandOldStyle(
                    activationArguments, activationArguments.CurrentForm, activationArguments.PreviousForm, arguments);

                return;
            }

            // A missing previous form is replaced by the current one on the arguments object
            // itself, so the change remains after this call returns.
            if (activationArguments.PreviousForm == null)
            {
                activationArguments.PreviousForm = activationArguments.CurrentForm;
            }

            var argParts = arguments.Split('|');
            // Any other number of parts, such as "a|b|c", is ignored without a message.
            if (argParts.Length == 2)
            {
                HandleStoreReplace(argParts);

                string support;
                string store = argParts[0];
                // Store keys are compared in upper case, so "store1" and "STORE1" name the same
                // entry. A source that is not a store key is treated as query text and evaluated
                // against the previous form and the source row. Any dynamic keywords in the result
                // are then filled in with regional formatting.
                if (Functions.Macro.Scripter.Control.DataStore.Contains(store.ToUpperInvariant()))
                {
                    support = Functions.Macro.Scripter.Control.DataStore.GetValue(store.ToUpperInvariant());
                }
                else
                {
                    support = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(
                        activationArguments.PreviousForm,
                        activationArguments.CommonEvent.SourceRow,
                        store,
                        activationArguments);
                    support = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(
                        activationArguments.CommonEvent.SourceRow,
                        activationArguments.PreviousForm,
                        support,
                        SBO.Businesslogic.DynamicItemDataOutputStyle.Regional,
                        activationArguments.CommonEvent.FormDataObjectKey);
                }

                string item = argParts[1].Trim();
                string itemUpper = item.ToUpperInvariant();
                // A target starting with STORE saves the value under its upper-case name instead
                // of setting a form item; for example, a target of "store2" creates or overwrites
                // the entry STORE2.
                if (itemUpper.StartsWith("STORE"))
                {
                    // Store it in both cases.
                    if (Functions.Macro.Scripter.Control.DataStore.Contains(itemUpper))
                    {
                        Functions.Macro.Scripter.Control.DataStore.Update(itemUpper, support);
                    }
                    else
                    {
                        Functions.Macro.Scripter.Control.DataStore.Add(itemUpper, support);
                    }
                }
                else
                {
                    // The target is the second part as left by HandleStoreReplace, joined to the
                    // value as "target|value".
                    SetDataController.SetCommand(activationArguments, activationArguments.CurrentForm, item + "|" + support);
                }
            }
        }

        private static void HandleStoreReplace(string[] argParts)
        {
            for (int i = 0; i < argParts.Length; i++)
            {
                string part = argParts[i];
                if (!part.StartsWith("@STORE") && !part.ToUpperInvariant().StartsWith("STORE")
                    && !part.ToUpperInvariant().StartsWith("SQL:"))
                {
                    argParts[i] = Functions.Macro.Scripter.Helpers.StoreHelper.ReplaceStoreWithValue(
                        part.Replace("STORE", "@STORE"));
                }
            }
        }

        /// <summary>
        /// Mirrors the new-style branch of TransferCommand with the forms swapped: the query is
        /// evaluated against the current form, and the value is set on the previous form. There is
        /// no old-style fallback, so every argument string goes through the pipe-separated parsing.
        /// </summary>
        public static void TransferBackCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            if (activationArguments.PreviousForm == null)
            {
                activationArguments.PreviousForm = activationArguments.CurrentForm;
            }

            var argParts = arguments.Split('|');
            if (argParts.Length == 2)
            {
                HandleStoreReplace(argParts);

                string support;
                string store = argParts[0];
                if (Functions.Macro.Scripter.Control.DataStore.Contains(store.ToUpperInvariant()))
                {
                    support = Functions.Macro.Scripter.Control.DataStore.GetValue(store.ToUpperInvariant());
                }
                else
                {
                    support = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(
                        activationArguments.CurrentForm,
                        activationArguments.CommonEvent.SourceRow,
                        store,
                        activationArguments);
                    support = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(
                        activationArguments.CommonEvent.SourceRow,
                        activationArguments.CurrentForm,
                        support,
                        SBO.Businesslogic.DynamicItemDataOutputStyle.Regional,
                        activationArguments.CommonEvent.FormDataObjectKey);
                }

                string item = argParts[1].Trim();
                string itemUpper = item.ToUpperInvariant();
                if (itemUpper.StartsWith("STORE"))
                {
                    // Store it in both cases.
                    if (Functions.Macro.Scripter.Control.DataStore.Contains(itemUpper))
                    {
                        Functions.Macro.Scripter.Control.DataStore.Update(itemUpper, support);
                    }
                    else
                    {
                        Functions.Macro.Scripter.Control.DataStore.Add(itemUpper, support);
                    }
                }
                else
                {
                    SetDataController.SetCommand(activationArguments, activationArguments.PreviousForm, item + "|" + support);
                }
            }
        }

        /// <summary>
        /// Reads the value of the source item on the parent form and sets it on the current form,
        /// passing a color number that defaults to "0". For "7|12|3", the value of item 7 is sent
        /// as "12|value|3"; for "7|12", it is sent as "12|value|0".
        /// </summary>
        private static void TransferCommandOldStyle(
            IFunctionActivationArguments activationArguments,
            B1Form currentForm,
            B1Form parentForm,
            string arguments)
        {
            if (parentForm == null)
            {
                parentForm = currentForm;
            }

            var argParts = arguments.Split('|');
            if (argParts.Length == 3 || argParts.Length == 2)
            {
                string colorNumber = "0";
                string valueToTransfer = argParts[0].Trim();
                string destinationControl = argParts[1].Trim();
                if (argParts.Length == 3)
                {
                    colorNumber = argParts[2].Trim();
                }

                string support = parentForm.Items[valueToTransfer].ItemValue;

                SetDataController.SetCommand(activationArguments, activationArguments.CurrentForm, destinationControl + "|" + support + "|" + colorNumber);
            }
        }
    }
}
