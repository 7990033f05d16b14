/*
 * Builds the right-click menu for a form. GetConfigByFromType picks the first active configuration
 * for the form type that applies to the current user. It keeps the lines that suit the user and
 * the form mode, arranges them into at most three levels with CreateMenuStructure, and then
 * resolves conditional leaf items with CheckConditionalResults. A conditional item runs its SQL,
 * after keyword substitution, and takes its function and universal function from the condition
 * entry whose expected value equals the SQL result. If no entry matches, the item is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using RightClickMenuCreator.Model;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;

namespace RightClickMenuCreator.Control
{
    public class RightClickController
    {

        /// <summary>
        /// Returns null when no configuration matches, and otherwise returns the top-level items,
        /// which may be an empty list. The parent check runs against the already filtered lines, so
        /// a child whose parent was removed by the user or mode filter is dropped as well. Ordering
        /// by Position happens before CreateMenuStructure, which depends on each parent coming
        /// before its children.
        /// </summary>
        public List<RightClickMenuItem> GetConfigByFromType(B1Form eventForm, B1RightClickEvent pVal)
        {
            var user = Addon.CurrentUsername;
            var config = ConfigurationController.GetConfigurations()
                .FirstOrDefault(configuration => configuration.Active && configuration.FormType == eventForm.TypeEx && Shared.Control.UserController.IsRelevantForUser(user, configuration.Users, configuration.IncludeExcludeUsers));

            if (config == null)
            {
                return null;
            }

            // Extract the lines for the menu that match the user and can be applied for the indicated action
            var configurationLines = config.Menues.Where(x => x.Active && Shared.Control.UserController.IsRelevantForUser(user, x.Users, x.IncludeExcludeUsers) && MenuHasRightMode(eventForm, x)).ToList();
            // Filter out all lines which do not have a valid parent 
            configurationLines = configurationLines.Where(x => x.GetParent(configurationLines)).OrderBy(x => x.Position).ToList();
            var menuItems = CreateMenuStructure(configurationLines);
            menuItems = CheckConditionalResults(menuItems, eventForm, pVal);
            return menuItems;
        }

        /// <summary>
        /// Walks the tree recursively. Only leaf items of the Conditional function type are
        /// evaluated; other leaves are kept as they are. Items with children are always kept, even
        /// if all of their children are dropped, in which case they end up with an empty child
        /// list.
        /// </summary>
        private List<RightClickMenuItem> CheckConditionalResults(List<RightClickMenuItem> menues, B1Form eventForm, B1RightClickEvent pVal)
        {
            var menuItems = new List<RightClickMenuItem>();
            foreach (var menu in menues)
            {
                if (menu.Children.Count == 0)
                {
                    if (menu.FunctionType == View.RightClickMenuCreatorForm.Panelevel.Conditional.ToString())
                    {
                        var result = Checkresult(menu, eventForm, pVal);
                        if (result != null)
                        {
                            menuItems.Add(result);
                        }

                    }
                    else
                    {
                        menuItems.Add(menu);
                    }
                }
                else
                {
                    menu.Children = CheckConditionalResults(menu.Children, eventForm, pVal);
                    menuItems.Add(menu);
                }
            }
            return menuItems;

        }

        private string ReplaceKeyWords(string stringWithKey, B1RightClickEvent pVal)
        {
            stringWithKey = KeyWordController.ReplaceItem(stringWithKey, pVal);
            stringWithKey = KeyWordController.ReplaceColumn(stringWithKey, pVal);
            stringWithKey = KeyWordController.ReplaceRow(stringWithKey, pVal);
            return stringWithKey;
        }

        /// <summary>
        /// Returns the menu with its function fields overwritten by the first matching condition
        /// entry, or null. An empty SqlStatement returns null, so a conditional item without SQL
        /// never appears. If the SQL fails, result stays empty and is still compared against the
        /// entries, and the error is reported only in the before-action phase. Example: entries
        /// "Y|FuncA|UniA#N|FuncB|UniB" with SQL result "N" give FunctionToExecute FuncB and
        /// UniversalFunction UniB.
        /// </summary>
        private RightClickMenuItem Checkresult(RightClickMenuItem menu, B1Form eventForm, B1RightClickEvent pVal)
        {
            var converter = new ConditionalResultsConvertController();
            if (menu.SqlStatement != string.Empty)
            {
                var sqlResult = menu.SqlStatement;
                var result = string.Empty;
                try
                {

                    sqlResult = ReplaceKeyWords(sqlResult, pVal);
                    sqlResult = DynamicItemData.ReplaceDynamicKeywordsWithData(pVal.Row,eventForm, sqlResult);
                    result = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlResult);

                }
                catch (System.Exception e)
                {
                    if (pVal.BeforeAction)
                    {
                        Notification.StatusbarError(string.Format("Error during Execution of B1 RightClick menu creator  SQL for Menu '{0}'", menu.Caption));
                        Log.WriteDefaultLogEntry(e.Message, LogEntryType.Error);
                    }
                }

                var conditionalResults = menu.ConditionalresultsString;
                var valuesInSq = converter.ExtractSqlConditionResultsFromString(conditionalResults, '#');
                foreach (var parts in valuesInSq.Select(sqlString => converter.ExtractSqlConditionResultsFromString(sqlString, '|')))
                {
                    if (parts[0] == result)
                    {
                        menu.FunctionToExecute = parts[1];
                        menu.UniversalFunction = parts[2];

                        return menu;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Maps the form mode onto the line's flags. Add mode needs AddMode, find mode needs
        /// FindMode, and OK, edit, update and view modes all need OkMode. Any other mode returns
        /// false.
        /// </summary>
        private bool MenuHasRightMode(B1Form eventForm, ConfigurationLine menu)
        {
            var addMode = false;
            var formMode = eventForm.Mode;
            if (formMode == SAPbouiCOM.BoFormMode.fm_ADD_MODE)
            {
                if (menu.AddMode)
                {
                    addMode = true;
                }
            }

            else if (formMode == SAPbouiCOM.BoFormMode.fm_FIND_MODE)
            {
                if (menu.FindMode)
                {
                    addMode = true;
                }
            }

            else if (formMode == SAPbouiCOM.BoFormMode.fm_OK_MODE
                || formMode == SAPbouiCOM.BoFormMode.fm_EDIT_MODE
                || formMode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE
                || formMode == SAPbouiCOM.BoFormMode.fm_VIEW_MODE)
            {
                if (menu.OkMode)
                {
                    addMode = true;
                }
            }
            return addMode;
        }


        /// <summary>
        /// Builds the menu items of up to three levels from the configuration lines, attaching each line to the last parent read before it.
        /// </summary>
        /// <param name="lines">The configuration lines ordered by position.</param>
        /// <returns>The top level menu items.</returns>
        List<RightClickMenuItem> CreateMenuStructure(List<ConfigurationLine> lines)
        {
            // These track the most recent level-0 and level-1 items. A level-1 line read before
            // any level-0 line is skipped, a level-2 line read before any level-1 line is skipped,
            // and lines deeper than level 2 are never added.
            var menuItems = new List<RightClickMenuItem>();
            RightClickMenuItem parentMenuItem = null;
            RightClickMenuItem childMenuItem = null;
            // Read the configuration lines sequentially and assign them to the current parent menu items
            foreach (var line in lines)
            {
                // The id combines DocEntry and LineId, so it is unique for each stored line.
                var id = string.Format("BOY_I7_{0}_{1}", line.DocEntry, line.LineId);
                // Top level menu items
                if (line.GetLevel(lines) == 0)
                {
                    parentMenuItem = new RightClickMenuItem(id, line.Caption, new List<RightClickMenuItem>(), line.UniversalFunction, line.FunctionToExecute, line.Icon,
                                                            line.ConditionResults, line.FunctionType, line.SqlStatement);
                    menuItems.Add(parentMenuItem);
                }
                // Children of the current top level item
                else if (line.GetLevel(lines) == 1 && parentMenuItem != null)
                {
                    childMenuItem = new RightClickMenuItem(id, line.Caption, new List<RightClickMenuItem>(), line.UniversalFunction, line.FunctionToExecute, line.Icon,
                                                           line.ConditionResults, line.FunctionType, line.SqlStatement);
                    parentMenuItem.Children.Add(childMenuItem);
                }
                else if (line.GetLevel(lines) == 2)
                {
                    if (childMenuItem != null)
                        childMenuItem.Children.Add(new RightClickMenuItem(id, line.Caption, new List<RightClickMenuItem>(), line.UniversalFunction,
                                                                          line.FunctionToExecute, line.Icon, line.ConditionResults, line.FunctionType,
                                                                          line.SqlStatement));
                }

            }

            return menuItems;
        }
    }
}
