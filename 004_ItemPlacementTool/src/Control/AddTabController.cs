/*
 * Adds a custom tab, filled with one line per requested user-defined field, to the current user's
 * item-placement configuration for a form type. GatherAndCreateTab gets or creates that
 * configuration and builds the tab with CreateCustomTab. CreateUdfLines then appends the field
 * lines and calls CreateNextColumn to start each new column. The configuration's CustomTabs and
 * UdfLines are changed in place, then saved as a UDO entry, after which the configuration cache
 * and event filter are refreshed.
 */
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.Model;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DI;
using SBO.ID;
using ItemPlacementTool.View;
using SAPbouiCOM;

namespace ItemPlacementTool.Control
{
    public class AddTabController
    {
        public void GatherAndCreateTab(string tabName, IEnumerable<string> udfToIncludeOnTab, string parrentFormType, bool openConfiguration, int tabPosition, int defaultNumberOfRowsPerColumn, string tableName)
        {
            var createdConfigurationNow = false;
            var windowData = WindowDataController.GetWindowData(parrentFormType);
            // Form types starting with "UDO" use the fixed folder uid "0_U_FD"; all others take
            // the main tab uid from the window data.
            var formTypeFolderUid = parrentFormType.StartsWith("UDO") ? "0_U_FD" : windowData.MainTabUid;
            // The ref flag is set when the configuration had to be created, and later chooses
            // between adding and updating the UDO entry.
            var configuration = ConfigurationController.Instance.GetOrCreateConfigurationForFormTypeAndCurrentUser(parrentFormType, formTypeFolderUid, ref createdConfigurationNow);
            if (string.IsNullOrWhiteSpace(configuration.FirstExistingTabToGroupWith))
                configuration.FirstExistingTabToGroupWith = formTypeFolderUid;

            // The tab is built before it is added, so its item uid and pane level are suggested
            // against the tabs already present and not against itself.
            var newCustomTab = CreateCustomTab(configuration.CustomTabs, tabName, configuration.Code, tabPosition);
            configuration.CustomTabs.Add(newCustomTab);
            CreateUdfLines(udfToIncludeOnTab, newCustomTab, configuration.UdfLines, defaultNumberOfRowsPerColumn, tableName);

            if (createdConfigurationNow)
                B1UserObject.AddUdoEntry(configuration);
            else
                B1UserObject.UpdateUdoEntry(configuration);

            ConfigurationController.Instance.Refresh();
            Addon.SetupEventFilter();

            if (openConfiguration)
                ConfigurationForm.OpenForm(configuration.Code);
        }

        /// <summary>
        /// Appends one UdfLine per alias that matches a field of tableName, stacked below the tab
        /// in columns of defaulyNumberOfRowsPerColumn. Unmatched aliases are skipped without moving
        /// the counter, and a blank tableName leaves the lookup empty, so nothing is added. The
        /// count must be positive: with zero, the modulo throws DivideByZeroException on the second
        /// matched field.
        /// </summary>
        private void CreateUdfLines(IEnumerable<string> udfToIncludeOnTab, ItemPlacementToolCustomTab customTab, ICollection<UdfLine> usedItemUids, int defaulyNumberOfRowsPerColumn, string tableName)
        {
            var i = 0;
            var previousItemId = string.Empty;
            var firstItemInColumn = string.Empty;
            var allUdfs = new List<UdfHelper.Udf>();

            if (!string.IsNullOrWhiteSpace(tableName))
                allUdfs = UdfHelper.GetUdfsFromTable(tableName).ToList();

            foreach (var udfId in udfToIncludeOnTab)
            {
                var udf = allUdfs.FirstOrDefault(x => x.Alias == udfId);
                if(udf == null) continue;

                // The collection gains one or two lines per iteration, so each suggestion also
                // accounts for lines added earlier in this loop.
                var nextSuggestedItemUid = NewUdfItemController.GetNextSuggestedItemUid(usedItemUids.Select(x => x.ItemUid));

                if (i == 0)
                    firstItemInColumn = nextSuggestedItemUid;

                // A field with any valid values becomes a combo box ("CB"), otherwise an edit text
                // ("ET").
                var type = UdfHelper.GetValidValuesCount(udf.Table, "U_" + udf.Alias) > 0 ? "CB" : "ET";
                var udfLine = UdfLine.CreateEmptyUdfLine();
                udfLine.ItemUid = nextSuggestedItemUid;
                udfLine.Description = udf.Description;
                udfLine.Table = udf.Table;
                udfLine.Field = "U_" + udf.Alias;
                udfLine.Label = true;
                udfLine.FromPane = customTab.Panelevel;
                udfLine.ToPane = customTab.Panelevel;
                udfLine.PlacementSpacing = 1;
                udfLine.RightJustified = Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew;
                udfLine.Type = type;

                if (i != 0)
                    udfLine.LinkTo = UdfItemUidController.GenerateSecondaryItemUid(previousItemId, SecondaryItemUidType.Label);

                udfLine.PlacementType = PlacementType.PlaceBelow;
                // The first item sits below the tab itself, and each later one sits below the
                // previous item, with its label below the previous item's label.
                udfLine.PlacementItem = i == 0 ? customTab.ItemUid : previousItemId;
                udfLine.PlacementLabel = i == 0
                                             ? customTab.ItemUid
                                             : UdfItemUidController.GenerateSecondaryItemUid(previousItemId, SecondaryItemUidType.Label);

                // A system-object relation sets the choose-from-list type and linked button to
                // that object, and a UDO relation sets both to "0". Without a relation, both are
                // left as created.
                var udfRelation = UdfRelationController.GetRelation(udf.Table, udf.Alias);
                if (udfRelation != null)
                {
                    if (!string.IsNullOrWhiteSpace(udfRelation.RelatedSystemObject))
                    {
                        udfLine.ChooseFromListObjectType = udfRelation.RelatedSystemObject;
                        udfLine.LinkedButton = udfRelation.RelatedSystemObject;
                    }
                    else if (!string.IsNullOrWhiteSpace(udfRelation.RelatedUdo))
                    {
                        udfLine.ChooseFromListObjectType = "0";
                        udfLine.LinkedButton = "0";
                    }
                }

                // With 3 rows per column, matched fields i = 0, 1 and 2 fill the first column, i =
                // 3 starts the second and i = 6 the third. Each new column's first item becomes
                // the anchor for the next one.
                if (i != 0 && i % defaulyNumberOfRowsPerColumn == 0)
                {
                    CreateNextColumn(usedItemUids, nextSuggestedItemUid, udfLine, firstItemInColumn);
                    firstItemInColumn = nextSuggestedItemUid;
                }

                i++;
                previousItemId = nextSuggestedItemUid;
                usedItemUids.Add(udfLine);
            }
        }

        /// <summary>
        /// Turns emptyUdfLine into the first item of a new column. It first adds a static text line
        /// ("ST") that uses the new item's label uid, sits beside the previous column's first item
        /// (right, or left under Hebrew) with spacing 15, and takes the size of that item's label.
        /// The field line is then placed beside this text, sized like the previous column's first
        /// item, with its own label turned off.
        /// </summary>
        private void CreateNextColumn(ICollection<UdfLine> usedItemUids, string nextSuggestedItemUid, UdfLine emptyUdfLine, string firstItemInColumn)
        {
            var nextItemsLabel = UdfItemUidController.GenerateSecondaryItemUid(nextSuggestedItemUid, SecondaryItemUidType.Label);
            var firstItemInColumnsLabel = UdfItemUidController.GenerateSecondaryItemUid(firstItemInColumn, SecondaryItemUidType.Label);

            var popUpButtonUdfLine = UdfLine.CreateEmptyUdfLine();
            var placementType = Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew ? PlacementType.PlaceLeft : PlacementType.PlaceRight;
            
            popUpButtonUdfLine.ItemUid = nextItemsLabel;
            popUpButtonUdfLine.Description = emptyUdfLine.Description;
            popUpButtonUdfLine.Label = false;
            popUpButtonUdfLine.FromPane = emptyUdfLine.FromPane;
            popUpButtonUdfLine.ToPane = emptyUdfLine.ToPane;
            popUpButtonUdfLine.PlacementSpacing = 15;
            popUpButtonUdfLine.SameHeightAs = firstItemInColumnsLabel;
            popUpButtonUdfLine.SameWidthAs = firstItemInColumnsLabel;
            popUpButtonUdfLine.RightJustified = emptyUdfLine.RightJustified;
            popUpButtonUdfLine.Type = "ST";
            popUpButtonUdfLine.LinkTo = firstItemInColumn;
            popUpButtonUdfLine.PlacementType = placementType;
            popUpButtonUdfLine.PlacementItem = firstItemInColumn;
            usedItemUids.Add(popUpButtonUdfLine);

            emptyUdfLine.PlacementType = placementType;
            emptyUdfLine.Label = false;
            emptyUdfLine.PlacementItem = nextItemsLabel;
            emptyUdfLine.PlacementLabel = string.Empty;
            emptyUdfLine.SameHeightAs = firstItemInColumn;
            emptyUdfLine.SameWidthAs = firstItemInColumn;
            emptyUdfLine.LinkTo = nextItemsLabel;
        }

        /// <summary>
        /// Builds but does not add a tab line for the configuration code. Its item uid and pane
        /// level are suggested from the existing tabs, and its Guid is a new 32-digit hexadecimal
        /// string without hyphens ("N" format).
        /// </summary>
        private ItemPlacementToolCustomTab CreateCustomTab(List<ItemPlacementToolCustomTab> customTabs, string tabName, string code, int tabPosition)
        {
            var paneLevels = customTabs.Select(x => x.Panelevel).ToList();
            var itemUid = NewUdfItemController.GetNextSuggestedItemTabUid(customTabs.Select(x => x.ItemUid));
            var newTabEmptyLine = ItemPlacementToolCustomTab.CreateEmptyLine();
            newTabEmptyLine.Code = code;
            newTabEmptyLine.ItemUid = itemUid;
            newTabEmptyLine.Panelevel = new PaneLevelController().NextSugestedPaneLevel(paneLevels, 800);

            newTabEmptyLine.Guid = System.Guid.NewGuid().ToString("N");
            newTabEmptyLine.Description = tabName;
            newTabEmptyLine.TabPosition = tabPosition;
            return newTabEmptyLine;
        }
    }
}
