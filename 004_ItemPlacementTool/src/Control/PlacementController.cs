/*
 * Computes a position for each configured system line and UDF line relative to an anchor, then
 * writes the results back into the configuration. SetItemTypes first fills the form item type of
 * the system lines. GetPlacmentItems then builds one placement item per active line that has a
 * placement target, plus one per UDF label. PlacementItemSortController orders these items, and
 * each non-ignored item is placed against one of three anchors: an earlier placement item, a form
 * item, or a UDF line or label read from the configuration. Static-text and linked-button system
 * lines are then corrected, and SaveCalculationToConfiguration stores the values. The
 * configuration is mutated in place, and the item-type cache is static, so it is shared by every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ItemPlacementTool.Model;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace ItemPlacementTool.Control
{
    /// <summary>
    /// Contains the central logic to handle the calculation and placing of additional items around the existing items.
    /// </summary>
    public static class PlacementController
    {
        #region Fields

        /// <summary>The cashed item types.</summary>
        private static readonly Dictionary<string, List<KeyValuePair<string, BoFormItemTypes>>> CachedItemTypes =
            new Dictionary<string, List<KeyValuePair<string, BoFormItemTypes>>>();

        #endregion

        #region Methods

        /// <summary>
        ///     Calculates the placement based on items.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="configuration">The configuration.</param>
        public static void CalculatePlacementBasedOnItems(B1Form eventForm, ref IptConfiguration configuration)
        {
            // Cache the current item types to speed up later processing.
            SetItemTypes(eventForm, configuration);

            // Get a fully filled placement items list.
            var placmentItems = GetPlacmentItems(configuration);

            // Calculate the order to handle the placement items based on their dependency order.
            var placementItemSortController = new PlacementItemSortController(placmentItems);
            // The loop below reads each dependency's Top, Left, Width and Height. These are
            // computed values only when the dependency appears earlier in placementOrder than the
            // item that depends on it; otherwise they are whatever that item held before this
            // loop.
            var placementOrder = placementItemSortController.OrderLinesByDependency();

            foreach (var placementItem in placementOrder)
            {
                // Ignored items get no position here and are also skipped when the results are
                // saved.
                if (placementItem.PlacementType == PlacementType.Ignore)
                    continue;

                // Get the item for which the placement items are returned.
                var dependentItem = placementOrder.FirstOrDefault(x => x.ItemUid == placementItem.DependsOn);

                if (dependentItem != null) // Recursive search for the placement because the previous item is not an existing item.
                {
                    // A zero Width or Height means the item takes the anchor's size; for example,
                    // an item with Width 0 placed against an anchor 120 wide becomes 120 wide.
                    // This must happen before DoPlacemenBasedOnExisting, which uses the item's own
                    // Width for PlaceLeftTo and its own Height for PlaceAbove.
                    placementItem.Width = placementItem.Width != 0 ? placementItem.Width : dependentItem.Width;
                    placementItem.Height = placementItem.Height != 0 ? placementItem.Height : dependentItem.Height;

                    // Hiding cascades along the dependency chain: an item placed relative to a
                    // hidden item is hidden too, and when saved this moves UDF lines and labels to
                    // -10000.
                    if (dependentItem.Hide)
                        placementItem.Hide = true;

                    // Existing item not found => Take the calculated values from the existing placement items
                    int itemWidth = dependentItem.Width;
                    // The anchor rectangle passed on uses the dependency's own size, not the
                    // item's size that may have been overridden just above.
                    int itemHeight = dependentItem.Height;
                    int itemLeft = dependentItem.Left;

                    var udfLine = configuration.UdfLines.FirstOrDefault(x => x.ItemUid == placementItem.ItemUid);
                    if (udfLine != null)
                    {
                        // A matching UDF line can replace the size with the current size of the
                        // placement item named in SameHeightAs or SameWidthAs; a name that matches
                        // no placement item leaves the size unchanged.
                        if (!string.IsNullOrWhiteSpace(udfLine.SameHeightAs))
                        {
                            // Check if a placement item is existing.
                            var foundItem = placmentItems.FirstOrDefault(x => x.ItemUid == udfLine.SameHeightAs);
                            // The referenced item's size is read as it stands at this point, so it
                            // includes this loop's defaulting only if that item was already
                            // processed.
                            if (foundItem != null)
                            {
                                placementItem.Height = foundItem.Height;
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(udfLine.SameWidthAs))
                        {
                            // Check if a placement item is existing.
                            var foundItem = placmentItems.FirstOrDefault(x => x.ItemUid == udfLine.SameWidthAs);
                            if (foundItem != null)
                            {
                                placementItem.Width = foundItem.Width;
                            }
                        }
                    }

                    // Under Hebrew, only itemLeft can be shifted by 20 in certain linked-button
                    // cases; the anchor's Top, Width and Height stay as they are.
                    if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                    {
                        if (placementItem.Type == PlacementItem.LineType.UdfLine)
                        {
                            if (udfLine?.TypeEx == UdfOrCustomLineType.StaticText)
                            {
                                // Looks for a UDF text field or combobox that has a linked button,
                                // has no label and is placed PlaceLeftTo this static text. If one
                                // exists, the anchor moves 20 to the right, so an anchor Left of
                                // 300 becomes 320.
                                var linkedComboBox = configuration.UdfLines.FirstOrDefault(x =>
                                    !string.IsNullOrWhiteSpace(x.LinkedButton) && !x.Label &&
                                    x.PlacementItem == udfLine.ItemUid &&
                                    x.PlacementType == PlacementType.PlaceLeftTo &&
                                    (x.TypeEx == UdfOrCustomLineType.NoTypeOrNormalTextField ||
                                     x.TypeEx == UdfOrCustomLineType.Combobox));
                                if (linkedComboBox != null)
                                    itemLeft = itemLeft + 20;
                            }
                        }


                        if (placementItem.PlacementType == PlacementType.PlaceBelow ||
                            placementItem.PlacementType == PlacementType.PlaceAbove)
                        {
                            // For a label stacked above or below another label, the shift depends
                            // on which UDF lines have a linked button. If the anchor label's line
                            // has one and this label's line does not, the shift is -20; if the
                            // anchor's has none and this one's does, it is +20; equal cases leave
                            // itemLeft unchanged.
                            if (placementItem.Type == PlacementItem.LineType.UdfLineLabel)
                            {
                                // check if the DependsOn  UdfItemLine has a linked button
                                var tempUdf = configuration.UdfLines.FirstOrDefault(x =>
                                    UdfItemUidController.GenerateSecondaryItemUid(x.ItemUid,
                                        SecondaryItemUidType.Label) == placementItem.ItemUid);
                                var linkedButton = tempUdf?.LinkedButton;

                                if (!string.IsNullOrEmpty(configuration.UdfLines.FirstOrDefault(x =>
                                        UdfItemUidController.GenerateSecondaryItemUid(x.ItemUid,
                                            SecondaryItemUidType.Label) == placementItem.DependsOn)
                                    ?.LinkedButton))
                                {
                                    if (string.IsNullOrWhiteSpace(linkedButton))
                                        itemLeft = itemLeft - 20;
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(linkedButton))
                                        itemLeft = itemLeft + 20;
                                }
                            }
                        }
                    }

                    // The dependency's Top is used unchanged, while itemLeft may carry the Hebrew
                    // shift.
                    DoPlacemenBasedOnExisting(dependentItem.Top, itemLeft, itemHeight, itemWidth, placementItem);
                }
                else
                {
                    // The anchor is looked up on the form. Any exception thrown in this block,
                    // including a failed item lookup, falls through to the configuration-based
                    // fallbacks in the catch.
                    try
                    {
                        // The required top item is an form item.
                        B1Item item = eventForm.Items[placementItem.DependsOn];
                        int top = item.Top;
                        int left = item.Left;
                        int height = item.Height;

                        // A PlaceBelow against a folder goes to the folder helper, which may
                        // replace left, top and height through ref and set the item's size. The
                        // size defaulting in the else branch is skipped on this path, so whenever
                        // the helper does not set Width and Height, the item keeps its configured
                        // values, possibly zero.
                        if (item.Type == BoFormItemTypes.it_FOLDER &&
                            placementItem.PlacementType == PlacementType.PlaceBelow)
                        {
                            CalculatePlacementOfFirstItemBelowFolder(eventForm, configuration, placmentItems,
                                placementItem, ref left, ref top, ref height);
                        }
                        else
                        {
                            placementItem.Width = placementItem.Width != 0 ? placementItem.Width : item.Width;
                            placementItem.Height = placementItem.Height != 0 ? placementItem.Height : height;
                        }

                        // The form item's own Width is passed as the anchor width, even on the
                        // folder path where left, top and height may have been replaced.
                        DoPlacemenBasedOnExisting(top, left, height, item.Width, placementItem);
                    }
                    catch
                    {
                        // Fallback when the anchor cannot be read from the form: the anchor may be
                        // a UDF line of the configuration, identified by its ItemUid.
                        var addonUdfLine = configuration.UdfLines.FirstOrDefault(x => x.ItemUid == placementItem.DependsOn);
                        if (addonUdfLine != null)
                        {
                            int width = addonUdfLine.Width;
                            int height = addonUdfLine.Height;
                            // Zero sizes on that UDF line fall back to 100 by 14, so the placement
                            // still has a usable anchor rectangle.
                            if (width == 0) width = 100;
                            if (height == 0) height = 14;

                            placementItem.Width = placementItem.Width != 0 ? placementItem.Width : width;
                            placementItem.Height = placementItem.Height != 0 ? placementItem.Height : height;

                            // The anchor's Left is moved past its label and by the item's Spacing.
                            // For PlaceRightTo with Left 10, LabelWidth 80, Spacing 5 and width
                            // 100, the anchor Left is 95 and the item's Left becomes 95 + 100 + 5
                            // = 200.
                            DoPlacemenBasedOnExisting(addonUdfLine.Top, addonUdfLine.Left + addonUdfLine.LabelWidth + placementItem.Spacing, height, width, placementItem);
                        }
                        else
                        {
                            // Otherwise the anchor may be the generated label uid of a UDF line.
                            // The anchor rectangle is then the label width (default 100) and the
                            // line height (default 14), starting at the UDF line's own Left. If
                            // neither lookup matches, the item gets no computed position.
                            addonUdfLine = configuration.UdfLines.FirstOrDefault(x => UdfItemUidController.GenerateSecondaryItemUid(x.ItemUid, SecondaryItemUidType.Label) == placementItem.DependsOn);
                            if (addonUdfLine != null)
                            {
                                var labelWidth = addonUdfLine.LabelWidth;
                                var height = addonUdfLine.Height;

                                if (labelWidth == 0) labelWidth = 100;
                                if (height == 0) height = 14;
                                placementItem.Width = placementItem.Width != 0 ? placementItem.Width : labelWidth;
                                placementItem.Height = placementItem.Height != 0 ? placementItem.Height : height;
                                DoPlacemenBasedOnExisting(addonUdfLine.Top, addonUdfLine.Left, height, labelWidth, placementItem);
                            }
                        }
                    }
                }
            }

            // Only system lines whose ItemType was filled by SetItemTypes can be expected to match
            // these filters; lines skipped there keep whatever ItemType they already had.
            var systemLines =
             configuration.SystemLines.Where(x =>
                x.ItemType == BoFormItemTypes.it_STATIC &&
                x.PlacementType != PlacementType.Ignore).ToList();

            var staticTextsLinkedToButtons =
             configuration.SystemLines.Where(x =>
                x.ItemType == BoFormItemTypes.it_LINKED_BUTTON &&
                x.PlacementType != PlacementType.Ignore).ToList();


            // These corrections run after every item has been positioned, so only the item's own
            // stored values change; positions already derived from it are not recomputed.
            foreach (var placementItem in placmentItems)
            {
                foreach (var staticText in systemLines)
                {
                    // A static-text system line takes the Top of the placement item named in its
                    // LinkTo, so the two line up vertically; its Left stays as computed.
                    if (staticText.ItemUid == placementItem.ItemUid)
                    {
                        // static text links to another element
                        // find that element in placemeent items by its itemuid
                        var placementOfLinkedItem = placmentItems.FirstOrDefault(x => x.ItemUid == staticText.LinkTo);
                        if (placementOfLinkedItem != null)
                        {
                            placementItem.Top = placementOfLinkedItem.Top;
                        }
                    }
                }
                foreach (var linkButton in staticTextsLinkedToButtons)
                {
                    // For a linked button, the item it links to is narrowed by the button's width;
                    // a linked item 150 wide with a button 20 wide ends at 130. The subtraction is
                    // applied once for each matching placement item.
                    if (linkButton.ItemUid == placementItem.ItemUid)
                    {
                        // linked button links to another element
                        // find that element in placemeent items by its itemuid
                        var placementOfLinkedItem = placmentItems.FirstOrDefault(x => x.ItemUid == linkButton.LinkTo);
                        if (placementOfLinkedItem != null)
                        {
                            placementOfLinkedItem.Width -= linkButton.Width;
                        }
                    }
                }

            }

            // Writes the computed values into the configuration lines in placementOrder; nothing
            // is written to the form here.
            SaveCalculationToConfiguration(configuration, placementOrder);
        }

        /// <summary>
        /// Calculates the first element after last tab so the place belows gets correct spot.
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="configuration"></param>
        /// <param name="placementItems"></param>
        /// <param name="placementItem"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="height"></param>
        private static void CalculatePlacementOfFirstItemBelowFolder(B1Form eventForm, IptConfiguration configuration, 
            List<PlacementItem> placementItems, PlacementItem placementItem, ref int left, ref int top, ref int height)
        {
            // These column metrics are used for UDO form types, and other form types read them
            // from WindowDataController. The helper returns with left, top and height untouched
            // when no window data is found or FirstExistingTabToGroupWith is empty. Line types
            // other than a UDF line or label only get the tab-based top and height.
            int startLeft = 10, itemWidth = 143, firstStaticTextWidth = 123;

            if (!configuration.FormType.StartsWith("UDO"))
            {
                var windowData = WindowDataController.GetWindowData(configuration.FormType);
                if (windowData == null) return;

                itemWidth = windowData.ItemWidth;
                startLeft = windowData.StartLeft;
                firstStaticTextWidth = windowData.StaticTextWidth;
            }

            if (string.IsNullOrWhiteSpace(configuration.FirstExistingTabToGroupWith))
                return;

            // The item is measured against the configured tab, not against the folder it depends
            // on.
            var existingFolder = eventForm.Folders[configuration.FirstExistingTabToGroupWith];
            var factor = SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

            // The anchor top is the tab's Top plus 4 scaled by the font size factor, and the
            // anchor height is the tab's height. PlaceBelow therefore yields tab Top + 4 * factor
            // + tab Height + Spacing.
            top = existingFolder.Top + Convert.ToInt32(4 * factor);
            height = existingFolder.Height;

            // track values of first item below tab, set left pos to second column
            if (placementItem.Type == PlacementItem.LineType.UdfLine && placementItems.Count(
                x => x.Type == PlacementItem.LineType.UdfLineLabel
                     && placementItem.DependsOn == x.DependsOn) > 0)
            {
                // Applies when the UDF line shares its anchor with at least one label item; the
                // line is then moved into the field column beside the label column.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    // Right-to-left: the field column is measured back from the form's client
                    // width. With ClientWidth 600, factor 1 and the defaults, this gives 600 - 143
                    // - 123 = 334.
                    left = eventForm.ClientWidth - Convert.ToInt32(itemWidth * factor) -
                           Convert.ToInt32(firstStaticTextWidth * factor);
                }
                else
                {
                    // Left-to-right: with the defaults and factor 1 the field starts at 10 + 123 =
                    // 133. Here startLeft itself is not scaled.
                    left = startLeft + Convert.ToInt32(firstStaticTextWidth * factor);
                }

                // Zero sizes default to the scaled column width and a scaled height of 14.
                placementItem.Width = placementItem.Width != 0 ? placementItem.Width : Convert.ToInt32(itemWidth * factor);
                placementItem.Height = placementItem.Height != 0 ? placementItem.Height : Convert.ToInt32(14 * factor);
            }
            else if (placementItem.Type == PlacementItem.LineType.UdfLineLabel)
            {
                if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                {
                    // Labels start at the scaled left margin, which is 10 with the defaults and
                    // factor 1.
                    left = Convert.ToInt32(startLeft * factor);
                }
                else
                {
                    var tempUDF = configuration.UdfLines.FirstOrDefault(x =>
                        UdfItemUidController.GenerateSecondaryItemUid(x.ItemUid, SecondaryItemUidType.Label) ==
                        placementItem.ItemUid);
                    // Under Hebrew, a label whose UDF line has a linked button is moved 20 further
                    // right. With ClientWidth 600 this gives 477 without a linked button and 497
                    // with one.
                    int addToPos = !string.IsNullOrWhiteSpace(tempUDF?.LinkedButton) ? 20 : 0;


                    left = (eventForm.ClientWidth - Convert.ToInt32(firstStaticTextWidth * factor)) + addToPos;
                }
                // Label size defaults to the scaled static-text width and a scaled height of 14.
                placementItem.Width = placementItem.Width != 0 ? placementItem.Width : Convert.ToInt32(firstStaticTextWidth * factor);
                placementItem.Height = placementItem.Height != 0 ? placementItem.Height : Convert.ToInt32(14 * factor);
            }
        }

        /// <summary>
        /// Get a fully filled placement items list from the configurtion object.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        private static List<PlacementItem> GetPlacmentItems(IptConfiguration configuration)
        {
            // Fill placement items list from system lines.
            var placementItems = configuration.SystemLines
                .Where(x => !string.IsNullOrEmpty(x.PlacementItem) && x.Active)
                .Select(
                    line =>
                        new PlacementItem(line.ItemUid, line.PlacementItem, line.Width, line.Height, 0, 0,
                            PlacementItem.LineType.SystemLine,
                            line.PlacementType, line.PlacementSpacing, line.Hide)).ToList();

            // Fill placement items list from udf lines.
            FillPlacementItemsFromudfLines(configuration, placementItems);

            // System-line items come first, followed by UDF line items and their label items in
            // configuration order. Inactive lines and lines without a PlacementItem are left out
            // of both groups.
            return placementItems;
        }

        /// <summary>
        /// Fills the placement items from udf lines.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="placementItems">The placement items.</param>
        private static void FillPlacementItemsFromudfLines(IptConfiguration configuration, List<PlacementItem> placementItems)
        {
            // Each active UDF line with a placement target yields one item. When the line has a
            // label with its own PlacementLabel target, it yields a second item under the
            // generated label uid.
            foreach (
                 var udfLine in
                     configuration.UdfLines.Where(x => !string.IsNullOrEmpty(x.PlacementItem) && x.Active).ToList())
            {
                // Hide is false for every UDF item built here; a UDF item becomes hidden only by
                // inheriting it from a hidden anchor during placement.
                placementItems.Add(new PlacementItem(udfLine.ItemUid, udfLine.PlacementItem, udfLine.Width,
                    udfLine.Height, 0, 0,
                    PlacementItem.LineType.UdfLine, udfLine.PlacementType, udfLine.PlacementSpacing, false));

                if (udfLine.Label && !string.IsNullOrEmpty(udfLine.PlacementLabel))
                {
                    // The label item shares the UDF line's PlacementType and spacing but starts
                    // with zero size, so its size is taken from its anchor or from the folder
                    // helper during placement.
                    placementItems.Add(new PlacementItem(UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid, SecondaryItemUidType.Label),
                        udfLine.PlacementLabel, 0, 0, 0, 0, PlacementItem.LineType.UdfLineLabel,
                        udfLine.PlacementType, udfLine.PlacementSpacing, false));
                }
            }
        }

        /// <summary>
        /// Saves the the set values from the placement calculation to the configuration so that they can be used in the actual addition.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="placementOrder">The placement order.</param>
        private static void SaveCalculationToConfiguration(IptConfiguration configuration, List<PlacementItem> placementOrder)
        {
            // The configured Top and Left of system lines and UDF lines act as offsets added to
            // the computed position, while label positions replace any previous label.
            foreach (var placementItem in placementOrder)
            {
                if (placementItem.PlacementType == PlacementType.Ignore) continue;
                switch (placementItem.Type)
                {
                    case PlacementItem.LineType.SystemLine:
                        // SystemLine items are created from system lines in GetPlacmentItems, so a
                        // line with that uid is expected here; First throws if none matches.
                        var systemLine =
                            configuration.SystemLines.First(x => x.ItemUid == placementItem.ItemUid);

                        // System-line Top and Left are stored as strings, and values that fail to
                        // parse count as 0. A configured Top of "5" with a computed Top of 45 is
                        // saved as "50".
                        int.TryParse(systemLine.Top, out var top);
                        int.TryParse(systemLine.Left, out var left);

                        systemLine.Top = (placementItem.Top + top).ToString(CultureInfo.InvariantCulture);
                        systemLine.Left = (placementItem.Left + left).ToString(CultureInfo.InvariantCulture);
                        systemLine.Hide = placementItem.Hide;

                        // A system line with no size of its own takes the computed size only for
                        // PlaceAbove and PlaceBelow; left and right placements keep zero width and
                        // height.
                        if (systemLine.Width == 0 && systemLine.Height == 0)
                        {
                            switch (systemLine.PlacementType)
                            {
                                case PlacementType.PlaceRightTo:
                                case PlacementType.PlaceLeftTo:
                                    break;

                                case PlacementType.PlaceBelow:
                                case PlacementType.PlaceAbove:
                                    systemLine.Width = placementItem.Width;
                                    systemLine.Height = placementItem.Height;
                                    break;
                            }
                        }
                        break;

                    case PlacementItem.LineType.UdfLine:
                        var udfLine =
                            configuration.UdfLines.First(x => x.ItemUid == placementItem.ItemUid);
                        // UDF line Top and Left are integers, so the offset is added directly.
                        udfLine.Top = placementItem.Top + udfLine.Top;
                        udfLine.Left = placementItem.Left + udfLine.Left;
                        // Hidden UDF lines are moved to -10000 on both axes, which overrides both
                        // the computed position and the offset.
                        if (placementItem.Hide)
                        {
                            udfLine.Left = -10000;
                            udfLine.Top = -10000;
                        }

                        // The computed size is adopted only when both sizes are zero, and the
                        // width passes through AddjustWidthOfStaticText first.
                        if (udfLine.Width == 0 && udfLine.Height == 0)
                        {
                            switch (udfLine.PlacementType)
                            {
                                case PlacementType.PlaceRightTo:
                                case PlacementType.PlaceLeftTo:
                                case PlacementType.PlaceBelow:
                                case PlacementType.PlaceAbove:
                                    udfLine.Width =
                                        AddjustWidthOfStaticText(configuration, udfLine, placementItem.Width);
                                    udfLine.Height = placementItem.Height;
                                    break;

                            }
                        }

                        break;

                    case PlacementItem.LineType.UdfLineLabel:
                        var udfLineChange =
                            configuration.UdfLines.First(x => 
                            UdfItemUidController.GenerateSecondaryItemUid(x.ItemUid, SecondaryItemUidType.Label) == placementItem.ItemUid);
                        // The label's geometry is taken from the placement item as is, with no
                        // configured offset, and replaces any existing UdfLineLabel.
                        udfLineChange.UdfLineLabel =
                            new UdfLineLabel(udfLineChange.PlacementLabel, placementItem.Width, placementItem.Height,
                                placementItem.Left, placementItem.Top);
                        if (placementItem.Hide)
                        {
                            udfLineChange.UdfLineLabel.Left = -10000;
                            udfLineChange.UdfLineLabel.Top = -10000;
                        }
                        break;

                    default:
                        // Reached only for a LineType value other than the three handled above.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Addjusts the width of static text so that it is not next to a linked button.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="udfLine">The udf line.</param>
        /// <param name="width">The width.</param>
        private static int AddjustWidthOfStaticText(IptConfiguration configuration, UdfLine udfLine, int width)
        {
            // Only static-text UDF lines are narrowed, and only when a UDF text field or combobox
            // with a linked button and no label is placed directly left or right of them; a width
            // of 120 becomes 100. Unlike the Hebrew check during placement, both PlaceLeftTo and
            // PlaceRightTo count here.
            if (udfLine.TypeEx == UdfOrCustomLineType.StaticText)
            {
                var linkedComboBox = configuration.UdfLines.FirstOrDefault(x =>
                   !string.IsNullOrWhiteSpace(x.LinkedButton) && !x.Label &&
                   x.PlacementItem == udfLine.ItemUid &&
                   (x.PlacementType == PlacementType.PlaceLeftTo || x.PlacementType == PlacementType.PlaceRightTo) &&
                   (x.TypeEx == UdfOrCustomLineType.NoTypeOrNormalTextField || x.TypeEx == UdfOrCustomLineType.Combobox));


                if (linkedComboBox != null)
                    width = width - 20;
            }

            return width;
        }

        /// <summary>
        ///     Does the placemen based on existing.
        /// </summary>
        /// <param name="top">The top.</param>
        /// <param name="left">The left.</param>
        /// <param name="height">The height.</param>
        /// <param name="width">The width.</param>
        /// <param name="place">The placement item.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private static void DoPlacemenBasedOnExisting(int top, int left, int height, int width, PlacementItem place)
        {
            // Right and below use the anchor's width or height, while left and above use the
            // item's own Width or Height. For example, anchor Left 200, item Width 80 and Spacing
            // 5 give PlaceLeftTo Left 115, and anchor Top 30, Height 14 and Spacing 1 give
            // PlaceBelow Top 45.
            switch (place.PlacementType)
            {
                case PlacementType.PlaceRightTo:
                    place.Left = left + width + place.Spacing;
                    place.Top = top;
                    break;

                case PlacementType.PlaceLeftTo:
                    place.Left = left - place.Width - place.Spacing;
                    place.Top = top;
                    break;

                case PlacementType.PlaceBelow:
                    place.Left = left;
                    place.Top = top + height + place.Spacing;
                    break;

                case PlacementType.PlaceAbove:
                    place.Left = left;
                    place.Top = top - place.Height - place.Spacing;
                    break;

                // Ignore lands here too; both callers skip Ignore items before calling.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Caches the current item types to avoid the same calls over and over again.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="configuration">The configuration.</param>
        private static void SetItemTypes(B1Form eventForm, IptConfiguration configuration)
        {
            // Fills the ItemType of each active system line with a Code, asking the form once per
            // form type and item uid. CachedItemTypes is static, so results persist across calls
            // for every form with the same TypeEx.
            string formKey = eventForm.TypeEx;

            foreach (var systemLine in configuration.SystemLines)
            {
                // Inactive lines and lines without a Code keep their previous ItemType and are not
                // cached.
                if (!systemLine.Active || string.IsNullOrEmpty(systemLine.Code)) continue;

                if (!CachedItemTypes.ContainsKey(formKey))
                    CachedItemTypes.Add(formKey, new List<KeyValuePair<string, BoFormItemTypes>>());

                BoFormItemTypes itemType;

                var existing = CachedItemTypes[formKey].FirstOrDefault(x => x.Key == systemLine.ItemUid);
                // FirstOrDefault on a list of KeyValuePair returns a default pair with a null Key
                // when nothing matches, so an empty Key means a cache miss.
                if (!string.IsNullOrEmpty(existing.Key))
                {
                    itemType = existing.Value;
                }
                else
                {
                    // On a miss, the type is read from the form item and stored; later calls for
                    // the same form type reuse it without reading the form again.
                    itemType = eventForm.Items[systemLine.ItemUid].Type;
                    CachedItemTypes[formKey].Add(new KeyValuePair<string, BoFormItemTypes>(systemLine.ItemUid, itemType));
                }

                systemLine.ItemType = itemType;
            }
        }

        #endregion
    }
}
