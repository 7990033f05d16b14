/*
 * Applies a stored placement configuration to an open form and adds configured extra tabs to it.
 * The two public apply methods clone the configuration. When any line has a placement type, they
 * let the placement controller recalculate positions. They then pass the copy to
 * ApplyConfigurationNow, which renders UDF lines (by XML or by code) before system lines.
 * AddSqlReportTabs builds each SQL report tab: a folder, a data table, a grid and two user data
 * sources, with UIDs derived from the configuration Code and the tab.
 * ExecuteSqlForSqlReportAndFormat and ActivateSqlReportLinkedButton later find those items by
 * recomputing the same UIDs, so the tab must be built first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Functions.SqlReport.View;
using UniversalFunctions.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using UniversalFunctions;

namespace ItemPlacementTool.Control
{
    public static class ItemPlacementToolController
    {
        /// <summary>
        /// Works on a clone because the placement calculation receives the configuration by ref,
        /// and the caller's instance must stay unchanged. The form stays frozen while rendering and
        /// is unfrozen in finally even when rendering throws. Refocusing runs only after a
        /// successful apply.
        /// </summary>
        public static void ApplyConfiguration(B1Form eventForm, IptConfiguration configToClone)
        {
            try
            {
                eventForm.Freeze();
                IptConfiguration clonedConfig = configToClone.Clone();

                // Placement is recalculated only when at least one system or UDF line has a
                // placement type other than None; otherwise the stored positions are used
                // unchanged.
                if (clonedConfig.SystemLines.Any(x => x.PlacementType != PlacementType.None) || clonedConfig.UdfLines.Any(x => x.PlacementType != PlacementType.None))
                    PlacementController.CalculatePlacementBasedOnItems(eventForm, ref clonedConfig);

                ApplyConfigurationNow(eventForm, clonedConfig);
            }
            finally
            {
                eventForm.UnFreeze();
            }
            Refocus.DoRefocus(eventForm);
        }

        /// <summary>
        /// Follows the same flow as ApplyConfiguration, but UDF lines whose item UID already exists
        /// on the form are taken out of the normal render. They are applied afterwards by code, so
        /// applying again to the same form does not fail on duplicate UIDs.
        /// </summary>
        public static void ApplyConfigurationAndCheckForAlreadyExistingItemsAndHandleThem(B1Form eventForm, IptConfiguration configuration)
        {
            using (eventForm.Freeze())
            {
                // Clone the configuration, since we are going to do some filtering
                configuration = configuration.Clone();


                if (configuration.SystemLines.Any(x => x.PlacementType != PlacementType.None) || configuration.UdfLines.Any(x => x.PlacementType != PlacementType.None))
                    PlacementController.CalculatePlacementBasedOnItems(eventForm, ref configuration);

                List<UdfLine> alreadyExistingItemsToHandle = new List<UdfLine>();

                // Check for already existing items
                foreach (var udfLine in configuration.UdfLines)
                {
                    // Any exception from the lookup is swallowed, so a line counts as existing
                    // only when the indexer returns a non-null item.
                    try
                    {
                        if (eventForm.Items[udfLine.ItemUid] != null)
                        {
                            alreadyExistingItemsToHandle.Add(udfLine);
                        }
                    }
                    catch
                    {
                    }
                }

                // Remove the 'already existing items' from the rendering using XML since it will throw an error is we load XML with items with already existing UIDs
                foreach (var udfLine in alreadyExistingItemsToHandle)
                {
                    // Removal happens in a second loop because changing UdfLines while the first
                    // foreach enumerates it would invalidate the enumerator.
                    configuration.UdfLines.Remove(udfLine);
                }

                ApplyConfigurationNow(eventForm, configuration);
                // Runs after the main render, using the already recalculated placement values of
                // those lines.
                PlacementUdfLinesController.ApplyUdfsSettingsManuallyUsingCode(eventForm, alreadyExistingItemsToHandle); // Apply those that were already existing
            }

            Refocus.DoRefocus(eventForm);
        }

        /// <summary>
        /// Sets the title from Description when flagged, then renders. In both modes UDF lines go
        /// before system lines. Any other RenderMode value throws after the title change, before
        /// anything is rendered.
        /// </summary>
        private static void ApplyConfigurationNow(B1Form eventForm, IptConfiguration configuration)
        {
            if (configuration.UseDescriptionAsFormTitle)
            {
                eventForm.Title = configuration.Description;
            }
            switch (configuration.RenderMode)
            {
                case RenderMode.Xml:
                    PlacementUdfLinesController.ApplyUdfLinesViaXml(eventForm, configuration.UdfLines);
                    PlacementSystemLinesController.ApplySystemLines(eventForm, configuration.SystemLines);
                    break;

                case RenderMode.Code:
                    PlacementUdfLinesController.ApplyUdfLines(eventForm, configuration.UdfLines);
                    PlacementSystemLinesController.ApplySystemLines(eventForm, configuration.SystemLines);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("configuration", "Invalid render mode");
            }
        }

        internal static void ActivateUniversalFunctionExternal(B1Form eventForm, IptConfiguration configuration, AddonData addonData)
        {
            // Does nothing when no universal function code is configured; this variant is for
            // calls that have no item event.
            if (configuration.UniversalFunction != string.Empty)
            {
                UniversalFunctions.Module.ActivateUniversalFunction(addonData, eventForm, configuration.UniversalFunction);
            }
        }

        internal static void ActivateUniversalFunction(B1Form eventForm, IptConfiguration configuration, AddonData addonData, B1ItemEvent pVal)
        {
            // Uses the same check as ActivateUniversalFunctionExternal, but also forwards the item
            // event.
            if (configuration.UniversalFunction != string.Empty)
            {
                UniversalFunctions.Module.ActivateUniversalFunction(addonData, pVal, eventForm, configuration.UniversalFunction);
            }
        }

        /// <summary>
        /// A zero width or height leaves that dimension unchanged. A configured width of 800 gives
        /// ClientWidth 783. The configured height is the outer height, so the frame difference is
        /// subtracted: with Height 600 and ClientHeight 560 the bar is 40, and a configured 700
        /// yields ClientHeight 660.
        /// </summary>
        public static void ApplyNewWidthAndheight(B1Form eventForm, IptConfiguration configuration)
        {
            if (configuration.Width != 0)
            {
                eventForm.ClientWidth = configuration.Width - 17; // 17 = 'slidebar' width
            }
            if (configuration.Height != 0)
            {
                int formWindowBarHeight = eventForm.Height - eventForm.ClientHeight; // This is the total 'bar' heigh of the form
                eventForm.ClientHeight = configuration.Height - formWindowBarHeight;
            }
        }

        public static void AddSqlReportTabs(B1Form eventForm, IptConfiguration iptConfiguration)
        {
            // If there are no IPT special SQL Report tabs - no point in going on...
            if (iptConfiguration.SqlReportTabs.Count(x => !string.IsNullOrEmpty(x.UfCode)) == 0)
            {
                return;
            }

            // New folders are grouped with this existing tab, so without its UID no tab can be
            // added and the user gets a status bar error instead.
            if (string.IsNullOrWhiteSpace(iptConfiguration.FirstExistingTabToGroupWith))
            {
                Notification.StatusbarError(Translation.NotAbleToApplySqlReportTabsAsNoTabToGroupWithUidHasBeenDefined);
                return;
            }

            // Go through all active tabs in the IPT SqlReportTabs table
            foreach (var tab in iptConfiguration.SqlReportTabs.Where(x => x.Active))
            {
                // Tabs whose UF code has no SQL report configuration are reported in the status
                // bar and skipped; the remaining tabs are still processed.
                Configuration configuration = UniversalFunctions.Control.ConfigurationController.GetConfiguration(tab.UfCode);

                if (configuration?.SqlReport == null)
                {
                    Notification.StatusbarError(string.Format(Translation.SqlWasSetToUseXAsSqlReportTabButASqlReportWasNotFoundPleaseCheckYourConfiguration, tab.UfCode));
                    continue;
                }

                ConfigurationSqlReport sqlReportConfiguration = configuration.SqlReport;

                // Add the 'tab folder'
                string itemUidToAdd = tab.GetTabUid(iptConfiguration.Code);
                // Fetched before the new folder is added; its Top and Height give the default grid
                // top in GetGridDimensions.
                B1Folder toGroupWith = eventForm.Folders[iptConfiguration.FirstExistingTabToGroupWith];
                var folder = eventForm.Folders.Add(itemUidToAdd, sqlReportConfiguration.FormTitle, iptConfiguration.FirstExistingTabToGroupWith);
                folder.Left = tab.TabPosition;

                // Add Grid and DataTable
                var dataTable = eventForm.DataTables.Add(tab.GetDataTableUid(iptConfiguration.Code));

                int gridLeft, gridTop, gridWidth, gridHeight;
                GetGridDimensions(tab, eventForm, toGroupWith, out gridLeft, out gridTop, out gridWidth, out gridHeight);

                double fontSizeFactor = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

                // Leaves room below the grid for the collapse and expand buttons. At factor 1.0
                // the grid loses 25 units, and the buttons sit 5 units under its bottom edge.
                if (sqlReportConfiguration.CollapseLevel > 0)
                {
                    gridHeight -= (int)(25.0 * fontSizeFactor);
                }

                var grid = eventForm.Grids.AddToPane(tab.Panelevel, tab.GetGridUid(iptConfiguration.Code), dataTable, gridWidth, gridHeight, SAPbouiCOM.BoMatrixSelect.ms_None);

                // The long text source's UID is handed to SqlReportForm.Format as the SQL holder.
                // The short text source stores the UF code (up to 254 characters), which
                // ActivateSqlReportLinkedButton later finds by UID.
                eventForm.UserDatasources.Add(tab.GetUserDataSourceUidForSql(iptConfiguration.Code), SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                eventForm.UserDatasources.Add(tab.GetUserDataSourceUidForUfCode(iptConfiguration.Code), SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254).ValueAsString = tab.UfCode;
                grid.Move(gridLeft, gridTop);

                // Add collapse and expand
                if (sqlReportConfiguration.CollapseLevel > 0)
                {
                    B1Button collapse = eventForm.Buttons.AddToPane(tab.Panelevel, tab.GetCollapseButtonUid(iptConfiguration.Code), SboTranslation.Collapse);
                    B1Button expand = eventForm.Buttons.AddToPane(tab.Panelevel, tab.GetExpandButtonUid(iptConfiguration.Code), SboTranslation.Expand);

                    // Right-aligns the expand button with the grid, keeping 17 units times the
                    // font factor free at the right edge, and places collapse left of it. At
                    // factor 1.0, with grid left 14, width 781 and button width 65, the button's
                    // left is 14+781-65-17 = 713.
                    expand.Move(gridLeft + gridWidth - expand.Width - (int)(17 * fontSizeFactor), (int)(gridTop + gridHeight + 5 * fontSizeFactor));
                    collapse.PlaceLeftTo(expand);
                }

                // Execute the SQL for this SqlReportTab
                ExecuteSqlForSqlReportAndFormat(iptConfiguration, tab, eventForm);
            }
        }

        /// <summary>
        /// Custom tabs get only a folder with the configured UID, caption and position; no grid or
        /// data is created here, and the same group-with tab is required.
        /// </summary>
        public static void AddCustomTabs(B1Form eventForm, IptConfiguration iptConfiguration)
        {
            // If there are no IPT custom tabs - no point in going on...
            if (iptConfiguration.CustomTabs.Count(x => !string.IsNullOrEmpty(x.ItemUid)) == 0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(iptConfiguration.FirstExistingTabToGroupWith))
            {
                Notification.StatusbarError(Translation.NotAbleToApplyCustomTabsAsNoTabToGroupWithUidHasBeenDefined);
                return;
            }

            // Go through all active tabs in the IPT CustomTabs table
            foreach (var tab in iptConfiguration.CustomTabs.Where(x => x.Active))
            {
                // Add the 'tab folder'
                var folder = eventForm.Folders.Add(tab.ItemUid, tab.Description, iptConfiguration.FirstExistingTabToGroupWith);
                folder.Left = tab.TabPosition;
            }
        }

        /// <summary>
        /// Each nonzero value on the tab is used as is; a zero selects a default scaled by the font
        /// size factor.
        /// </summary>
        private static void GetGridDimensions(ItemPlacementToolSqlReport tab, B1Form eventForm, B1Folder firstTab,
                                              out int gridLeft, out int gridTop, out int gridWidth, out int gridHeight)
        {
            double fontSizeFactor = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

            // Setup the dimensions (widht, height)
            // Grid left
            if (tab.Left != 0)
            {
                gridLeft = tab.Left;
            }
            else
            {
                // The default left margin is 14 units at factor 1.0, e.g. 21 at factor 1.5.
                gridLeft = (int)(14 * fontSizeFactor);
            }

            // Grid top
            if (tab.Top != 0)
            {
                gridTop = tab.Top;
            }
            else
            {
                // The default top lies 10 scaled units below the bottom of the grouped tab; at
                // factor 1.0, with Top 5 and Height 20, the grid starts at 35.
                gridTop = (int)(firstTab.Top + firstTab.Height + 10 * fontSizeFactor);
            }

            // Grid width
            if (tab.Width != 0)
            {
                gridWidth = tab.Width;
            }
            else
            {
                // Fills the client width up to 5 scaled units from the right edge; at factor 1.0,
                // ClientWidth 800 and left 14 give 781.
                gridWidth = (int)(eventForm.ClientWidth - gridLeft - 5 * fontSizeFactor);
            }

            // Grid height
            if (tab.Height != 0)
            {
                gridHeight = tab.Height;
            }
            else
            {
                // Uses the measured footer height when the calculator returns one, otherwise a
                // fixed 25 scaled units. Both are subtracted from the outer form height, not the
                // client height: Height 600, top 35 and footer 60 give 505.
                int? footerHeight = new FormFooterCalculator().GetFooterHeight(eventForm);
                if (footerHeight != null)
                {
                    gridHeight = eventForm.Height - gridTop - footerHeight.Value;
                }
                else
                {
                    gridHeight = (int)(eventForm.Height - gridTop - 25.0 * fontSizeFactor);
                }
            }
        }

        /// <summary>
        /// Used by IPT framework (SqlReportTabs) and the standard functionality when choosing to render a grid for UFs
        /// </summary>
        /// <param name="iptConfiguration"></param>
        /// <param name="sqlReportTab"></param>
        /// <param name="eventForm"></param>
        public static void ExecuteSqlForSqlReportAndFormat(IptConfiguration iptConfiguration,
                                                           ItemPlacementToolSqlReport sqlReportTab, B1Form eventForm)
        {
            // Items are looked up by UIDs derived from the configuration Code and this tab, so
            // they must already exist on the form under those UIDs.
            using (eventForm.Freeze())
            {
                try
                {
                    var dataTable = eventForm.DataTables[sqlReportTab.GetDataTableUid(iptConfiguration.Code)];
                    var grid = eventForm.Grids[sqlReportTab.GetGridUid(iptConfiguration.Code)];

                    Configuration configuration = UniversalFunctions.Control.ConfigurationController.GetConfiguration(sqlReportTab.UfCode);

                    // Unlike AddSqlReportTabs, a missing SQL report here returns without any
                    // message.
                    if (configuration?.SqlReport == null)
                    {
                        return;
                    }

                    ConfigurationSqlReport sqlReportConfiguration = configuration.SqlReport;

                    // Execute SQL
                    string sql = sqlReportConfiguration.Sql;

                    // Handle keywords like Current DB
                    sql = UniversalFunctions.Module.ReplaceSpecialKeywords(sql, true);

                    // Handle keywords like User Parameter
                    sql = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, sql, string.Empty);

                    // Two keyword passes run first: special keywords such as current DB, then
                    // dynamic form data such as user parameters. The resulting text is executed
                    // with query parsing skipped.
                    dataTable.ExecuteQuery(sql, SBO.QueryParsingOptions.SkipParsing);

                    // Format receives the SQL as actually executed and the UID of this tab's SQL
                    // user data source.
                    SqlReportForm.Format(sql, sqlReportConfiguration, eventForm, grid, dataTable, sqlReportTab.GetUserDataSourceUidForSql(iptConfiguration.Code), false);
                }
                catch (Exception e)
                {
                    // Any failure is shown in the status bar together with the UF code and is not
                    // rethrown; the using block still unfreezes the form.
                    Notification.StatusbarError(Translation.ErrorDisplayingSqlReportTab + " '" + sqlReportTab.UfCode + "': " + e.Message);
                }
            }
        }

        public static void ActivateSqlReportLinkedButton(B1ItemEvent pVal, B1Form eventForm, IptConfiguration iptConfiguration,
                                                         ItemPlacementToolSqlReport tab)
        {
            // Recomputes the grid and UF-code data source UIDs from the same Code and tab used
            // when the tab was built, so they point at the items created in AddSqlReportTabs.
            SqlReportForm.ActivateLinkedButton(pVal, eventForm, SBO.QuariFen.Addon.AddonData, tab.GetGridUid(iptConfiguration.Code), tab.GetUserDataSourceUidForUfCode(iptConfiguration.Code));
        }
    }
}
