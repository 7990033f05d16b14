/*
 * Keeps the loaded validation rules as a list and answers lookups against their triggers. Each
 * lookup splits Trigger.FormType on ';' and trims the parts. GetConfigsByFromType,
 * GetConfigsByEvent and both event-filter methods skip inactive rules. GetConfigsByFromType also
 * caches its answer per form type under a lock, while the event-filter methods additionally check
 * the event type and whether the rule is relevant for the given user.
 */
namespace ValidationSystem.Model
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;

    public class ValidationConfigCollection : List<ValidationConfig>
    {
        #region Fields

        /// <summary>
        /// Maps a form type to the list computed on its first request; that same list is returned
        /// on every later call for the life of this collection.
        /// </summary>
        private readonly Dictionary<string, List<ValidationConfig>> _cacheFormTypes = new Dictionary<string, List<ValidationConfig>>();

        #endregion

        #region Public Methods

        public List<ValidationConfig> GetConfigsByFromType(string formType)
        {
            lock (this._cacheFormTypes)
            {
                if (this._cacheFormTypes.ContainsKey(formType))
                {
                    return this._cacheFormTypes[formType];
                }

                var result = new List<ValidationConfig>();

                for (int i = 0; i < this.Count; i++)
                {
                    ValidationConfig validationConfig = this[i];
                    // Each trimmed part equal to formType adds the rule, so with FormType "A; B" a
                    // request for "B" matches on the trimmed "B", while an inactive rule adds
                    // nothing.
                    string[] validationFormTypes = validationConfig.Trigger.FormType.Split(
                        new[] { ';' },
                        StringSplitOptions.RemoveEmptyEntries);

                    result.AddRange(
                        validationFormTypes.Where(x => x.Trim() == formType && validationConfig.Active).Select(
                            x => validationConfig));
                }

                // Rules whose whole FormType is exactly "-1" are appended after the specific
                // matches, for every requested form type.
                result.AddRange(this.Where(x => x.Trigger.FormType == "-1" && x.Active));

                this._cacheFormTypes.Add(formType, result);

                return result;
            }
        }

        public List<B1EventFilterForm> GetUsedEventFilterWithoutItems(
            string user,
            B1EventTypes eventType)
        {
            // Collects distinct trimmed form types, comparing the two event enums by integer
            // value. The Where runs lazily while the foreach adds to result, so repeats within one
            // rule are skipped too. Active matching rules with "A;B" and "B; C" give filters for
            // A, B and C, none with items.
            var result = new List<string>();
            for (int i = 0; i < this.Count; i++)
            {
                var validationConfig = this[i];

                var configItems = validationConfig.Trigger.FormType.Split(
                    new[] { ';' },
                    StringSplitOptions.RemoveEmptyEntries).Select(formTypePart => formTypePart.Trim()).Where(formType => !result.Contains(formType) && (int)validationConfig.Trigger.EventType == (int)eventType && (validationConfig.Active && Shared.Control.UserController.IsRelevantForUser(user, validationConfig.Users, validationConfig.UserSetting)));
                foreach (var configItem in configItems)
                {
                    result.Add(configItem);
                }
            }

            return result.Select(x => new B1EventFilterForm(x)).ToList();
        }

        public List<B1EventFilterForm> GetUsedEventFilter(
            string user,
            B1EventTypes eventType)
        {
            // Duplicates are not merged here: each matching rule adds one filter per form type,
            // each carrying all of that rule's item UIDs. FormType "A;B" with ItemUid "1; 2" gives
            // two filters, both with items 1 and 2, and an empty ItemUid gives filters with no
            // items.
            var result = new List<B1EventFilterForm>();
            for (int i = 0; i < this.Count; i++)
            {
                var validationConfig = this[i];
                if ((int)validationConfig.Trigger.EventType == (int)eventType && validationConfig.Active && Shared.Control.UserController.IsRelevantForUser(user, validationConfig.Users, validationConfig.UserSetting))
                {
                    var formTypes =
                        validationConfig.Trigger.FormType.Split(
                            new[] { ';' },
                            StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();

                    var itemUids =
                        validationConfig.Trigger.ItemUid.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).
                            Select(x => x.Trim()).ToArray();

                    foreach(var formType in formTypes)
                    {
                        var items = new List<B1EventFilterItem>();
                        if (itemUids.Length > 0)
                        {
                            items.AddRange(itemUids.Select(x => new B1EventFilterItem(x)));
                        }

                        result.Add(new B1EventFilterForm(formType, items.ToArray()));
                    }
                }
            }

            return result;
        }

        public List<ValidationConfig> GetConfigsByEvent(BoEventTypes eventType)
        {
            // Keeps active rules with exactly this event type, in list order.
            var result = new List<ValidationConfig>();

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Trigger.EventType == eventType && this[i].Active)
                {
                    result.Add(this[i]);
                }
            }

            return result;
        }

        #endregion
    }
}
