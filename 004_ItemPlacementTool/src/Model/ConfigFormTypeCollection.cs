/*
 * Filters a list of IptConfiguration entries into a single lookup and into sets of event filters.
 * Every query first keeps only active entries that UserController.IsRelevantForUser accepts for
 * the given user, using the entry's Users and UserSetting, and all but the lookup also require a
 * non-empty FormType. The filter builders turn each matching entry into B1EventFilterForm objects
 * for its FormType. Their B1EventFilterItem entries come from the item uids of its UDF lines,
 * custom tabs or SQL report tabs. No state is kept beyond the list contents, so the methods can be
 * called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using Shared.Control;

namespace ItemPlacementTool.Model
{
    /// <summary>
    /// Derives from List&lt;IptConfiguration&gt;, so list order decides which entry wins in the
    /// first-match lookup and the order of every returned filter list.
    /// </summary>
    public class ConfigFormTypeCollection : List<IptConfiguration>
    {
        /// <summary>
        /// Returns the first active, user-relevant entry whose FormType equals formType under
        /// case-sensitive ordinal comparison, or null when none matches; later matches are ignored.
        /// </summary>
        public IptConfiguration GetConfigByFromType(string formType, string user)
        {
            return
                this.FirstOrDefault(
                    configuration => (configuration.Active &&
                                      configuration.FormType == formType &&
                                      UserController.IsRelevantForUser(user, configuration.Users,
                                                                       configuration.UserSetting)));
        }

        /// <summary>
        /// returns all used formtypes with 0 items at the event filter
        /// </summary>
        public List<B1EventFilterForm> GetUsedEventFilter(string user, bool onlyWithDevelopmentModeActivated)
        {
            var toReturn = new List<string>();
            // Where is evaluated lazily per element, so its Contains check sees form types added
            // earlier in this same loop and skips duplicates.
            foreach (var configuration in this.Where(configuration => !string.IsNullOrEmpty(configuration.FormType) &&
                                                                      configuration.Active &&
                                                                      !toReturn.Contains(configuration.FormType) &&
                                                                       UserController.IsRelevantForUser(user,
                                                                                                        configuration.
                                                                                                            Users,
                                                                                                        configuration.UserSetting)))
            {
                // In development-only mode an entry without DevelopmentMode is not added, so it
                // does not block a later entry of the same form type that has it; e.g. A (F, not
                // dev) then B (F, dev) still yields one F.
                if (onlyWithDevelopmentModeActivated)
                {
                    if (configuration.DevelopmentMode)
                    {
                        toReturn.Add(configuration.FormType);
                    }
                }
                else
                {
                    toReturn.Add(configuration.FormType);
                }
            }

            // Result order follows the first qualifying occurrence of each form type in the list.
            return toReturn.Select(x => new B1EventFilterForm(x)).ToList();
        }

        /// <summary>
        /// Builds one filter form per matching configuration without merging, so two configurations
        /// with the same FormType yield two entries.
        /// </summary>
        public List<B1EventFilterForm> GetUsedEventFilterWithUdfComboboxes(string userName)
        {
            var toReturn = new List<B1EventFilterForm>();

            foreach (var configuration in this.Where(configuration =>
                                                         configuration.Active &&
                                                         !string.IsNullOrEmpty(configuration.FormType) &&
                                                         UserController.IsRelevantForUser(userName, configuration.Users,
                                                                                          configuration.UserSetting)))
            {
                // Keeps active combobox lines with a non-blank ItemUid, so no blank uid becomes a
                // filter item.
                List<UdfLine> comboboxesWithActiveState = configuration.UdfLines.Where(x => x.TypeEx == UdfOrCustomLineType.Combobox && x.Active && !string.IsNullOrWhiteSpace(x.ItemUid)).ToList();
                // A configuration without such lines adds nothing, so a form type appears only
                // with at least one item.
                if (comboboxesWithActiveState.Count == 0)
                {
                    continue;
                }

                var eventItems =
                        comboboxesWithActiveState.Select(x => new B1EventFilterItem(x.ItemUid)).ToArray();
                toReturn.Add(new B1EventFilterForm(configuration.FormType, eventItems));
            }

            return toReturn;
        }

        public List<B1EventFilterForm> GetUsedEventFilterWithUdfChooseFromList(string userName)
        {
            var toReturn = new List<B1EventFilterForm>();

            foreach (var configuration in this.Where(configuration =>
                                                         configuration.Active &&
                                                         !string.IsNullOrEmpty(configuration.FormType) &&
                                                         UserController.IsRelevantForUser(userName, configuration.Users,
                                                                                          configuration.UserSetting)))
            {
                // A line counts only if it is an active Udf line with a ChooseFromListObjectType
                // and a non-blank ItemUid.
                List<UdfLine> comboboxesWithActiveState = configuration.UdfLines.Where(x => x.TypeEx == UdfOrCustomLineType.Udf && x.Active && !string.IsNullOrEmpty(x.ChooseFromListObjectType) && !string.IsNullOrWhiteSpace(x.ItemUid)).ToList();
                if (comboboxesWithActiveState.Count == 0)
                {
                    continue;
                }

                var eventItems =
                        comboboxesWithActiveState.Select(x => new B1EventFilterItem(x.ItemUid)).ToArray();
                toReturn.Add(new B1EventFilterForm(configuration.FormType, eventItems));
            }

            return toReturn;
        }

        /// <summary>
        /// Covers both Udf and Combobox lines that are active and have a LinkedButton value.
        /// </summary>
        public List<B1EventFilterForm> GetUsedEventFilterWithUdfLinkedButton(string userName)
        {
            var toReturn = new List<B1EventFilterForm>();

            foreach (var configuration in this.Where(configuration =>
                                                         configuration.Active &&
                                                         !string.IsNullOrEmpty(configuration.FormType) &&
                                                         UserController.IsRelevantForUser(userName, configuration.Users,
                                                                                          configuration.UserSetting)))
            {
                List<UdfLine> relevantRows = configuration.UdfLines.Where(x => (
                    x.TypeEx == UdfOrCustomLineType.Udf ||  // udf
                    x.TypeEx == UdfOrCustomLineType.Combobox) // combobox
                                                                         && x.Active && !string.IsNullOrEmpty(x.LinkedButton)).ToList();
                if (relevantRows.Count == 0)
                {
                    continue;
                }

                // The filter targets the linked button's own uid, produced from the line's ItemUid
                // by GenerateSecondaryItemUid with the LinkedButton kind, not the ItemUid itself.
                var eventItems =
                        relevantRows.Select(x => new B1EventFilterItem(Control.UdfItemUidController.GenerateSecondaryItemUid(x.ItemUid, SecondaryItemUidType.LinkedButton))).ToArray();
                toReturn.Add(new B1EventFilterForm(configuration.FormType, eventItems));
            }

            return toReturn;
        }

        public List<B1EventFilterForm> GetUsedEventFilterNumericUserDataSources(string userName)
        {
            var toReturn = new List<B1EventFilterForm>();

            foreach (var configuration in this.Where(configuration =>
                                                         configuration.Active &&
                                                         !string.IsNullOrEmpty(configuration.FormType) &&
                                                         UserController.IsRelevantForUser(userName, configuration.Users,
                                                                                          configuration.UserSetting)))
            {
                // Lines are chosen by Udf type, active state and a Numeric UdfDbType, not by
                // whether an ItemUid is present.
                List<UdfLine> comboboxesWithActiveState =
                        configuration.UdfLines.Where(
                            x =>
                            x.TypeEx == UdfOrCustomLineType.Udf && x.Active &&
                            x.UdfDbType == SBO.Businesslogic.UdfType.Numeric).ToList();
                if (comboboxesWithActiveState.Count == 0)
                {
                    continue;
                }

                var eventItems =
                        comboboxesWithActiveState.Select(x => new B1EventFilterItem(x.ItemUid)).ToArray();
                toReturn.Add(new B1EventFilterForm(configuration.FormType, eventItems));
            }

            return toReturn;
        }

        public List<B1EventFilterForm> GetUsedEventFilterForCustomTabs(string userName)
        {
            var toReturn = new List<B1EventFilterForm>();

            foreach (IptConfiguration configuration in this.Where(configuration =>
                                                                  configuration.Active &&
                                                                  !string.IsNullOrEmpty(configuration.FormType) &&
                                                                  UserController.IsRelevantForUser(userName,
                                                                                                   configuration.Users,
                                                                                                   configuration.
                                                                                                       UserSetting)))
            {
                // Takes the uids of active custom tabs whose ItemUid is not blank.
                var events = configuration.CustomTabs.Where(x => x.Active && !string.IsNullOrWhiteSpace(x.ItemUid)).Select(x => new B1EventFilterItem(x.ItemUid)).ToArray();
                // An empty array means the configuration adds no form at all.
                if (events.Any())
                {
                    toReturn.Add(new B1EventFilterForm(configuration.FormType, events));
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Returns event-type and form pairs instead of plain forms, because the item set differs
        /// for each event type.
        /// </summary>
        public List<KeyValuePair<SBO.UI.B1EventTypes,B1EventFilterForm>> GetUsedEventFilterForSqlReports(string userName)
        {
            var toReturn = new List<KeyValuePair<SBO.UI.B1EventTypes, B1EventFilterForm>>();

            foreach (var configuration in this.Where(configuration =>
                                                                  configuration.Active &&
                                                                  !string.IsNullOrEmpty(configuration.FormType) &&
                                                                  UserController.IsRelevantForUser(userName,
                                                                                                   configuration.Users,
                                                                                                   configuration.
                                                                                                       UserSetting)))
            {
                // The check counts all SqlReportTabs, active or not, while the loop adds items
                // only for active ones; a configuration whose tabs are all inactive still yields
                // four pairs, three of them with empty item lists.
                if (configuration.SqlReportTabs.Any())
                {

                    var clickItemType = new B1EventFilterForm(configuration.FormType);
                    var resizeItemType = new B1EventFilterForm(configuration.FormType);
                    var gridSortType = new B1EventFilterForm(configuration.FormType);

                    // Uids are derived per tab from the configuration Code; e.g. two active tabs
                    // give six click items (tab, expand and collapse each) and two grid items each
                    // for resize and sort.
                    foreach (ItemPlacementToolSqlReport item in configuration.SqlReportTabs.Where(x => x.Active))
                    {
                        clickItemType.Items.Add(new B1EventFilterItem(item.GetTabUid(configuration.Code)));
                        clickItemType.Items.Add(new B1EventFilterItem(item.GetExpandButtonUid(configuration.Code)));
                        clickItemType.Items.Add(new B1EventFilterItem(item.GetCollapseButtonUid(configuration.Code)));
                        resizeItemType.Items.Add(new B1EventFilterItem(item.GetGridUid(configuration.Code)));
                        gridSortType.Items.Add(new B1EventFilterItem(item.GetGridUid(configuration.Code)));
                    }
                    
                    toReturn.Add(new KeyValuePair<SBO.UI.B1EventTypes, B1EventFilterForm>(SBO.UI.B1EventTypes.et_ITEM_PRESSED, clickItemType));
                    toReturn.Add(new KeyValuePair<SBO.UI.B1EventTypes, B1EventFilterForm>(SBO.UI.B1EventTypes.et_GRID_SORT, gridSortType));
                    toReturn.Add(new KeyValuePair<SBO.UI.B1EventTypes, B1EventFilterForm>(SBO.UI.B1EventTypes.et_RESIZE, resizeItemType));
                    // The choose-from-list pair carries a form with no items and is added once per
                    // configuration that has report tabs.
                    toReturn.Add(new KeyValuePair<SBO.UI.B1EventTypes, B1EventFilterForm>(SBO.UI.B1EventTypes.et_CHOOSE_FROM_LIST, new B1EventFilterForm(configuration.FormType)));
                }
            }

            return toReturn;
        }
        
    }
}
