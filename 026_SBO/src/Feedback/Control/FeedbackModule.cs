/*
 * Groups feedback entries under a module identifier and display name, keyed by each entry's key,
 * for ModuleController to serialize.
 */
using System;
using System.Collections.Generic;
using SBO.Feedback.Model;


namespace SBO.Feedback.Control
{
    public class FeedbackModule
    {
        internal string ModuleIdentifier { get; private set; }
        internal string ModuleName { get; private set; }

        internal Dictionary<String, ModuleEntry> EntryCollection { get; private set; }

        public FeedbackModule(string identifier, string moduleName)
        {
            ModuleIdentifier = identifier;
            ModuleName = moduleName;
            EntryCollection = new Dictionary<string, ModuleEntry>();
        }

        public void AddEntry(ModuleEntry entry)
        {
            // The first entry for a key is kept; later entries with the same key are dropped
            // without notice.
            if (!EntryCollection.ContainsKey(entry.Key))
            {
                EntryCollection.Add(entry.Key, entry);
            }
        }




    }
}
