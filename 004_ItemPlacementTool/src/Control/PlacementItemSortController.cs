/*
 * Orders placement items so that each follows the items it depends on, linking items by matching
 * DependsOn to ItemUid. OrderLinesByDependency gathers each line's dependency chain through
 * GetDependenciesSystemLines, turns UIDs that match no line into NonMovedItem placeholders, and
 * passes all items and their dependency lists to a DependencySorter. Placeholders, and any
 * NonMovedItem lines, are dropped from the sorted result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public class PlacementItemSortController
    {
        private readonly List<PlacementItem> _lines;

        public PlacementItemSortController(List<PlacementItem> lines)
        {
            _lines = lines;
        }

        public List<PlacementItem> OrderLinesByDependency()
        {
            List<KeyValuePair<PlacementItem, List<PlacementItem>>> keyValuePairs =
                new List<KeyValuePair<PlacementItem, List<PlacementItem>>>();

            List<PlacementItem> extraPlacementItem = new List<PlacementItem>();

            foreach (PlacementItem line in _lines)
            {
                List<PlacementItem> itemsFound = new List<PlacementItem>();
                List<PlacementItem> extraItemsOfLine = new List<PlacementItem>();
                // itemsFound receives the whole chain, not just the direct dependency. For
                // example, if A depends on B and B depends on C, A's list is B followed by C when
                // C is a line; when C matches no line, C goes into extraItemsOfLine instead.
                this.GetDependenciesSystemLines(line.DependsOn, _lines, ref itemsFound, ref extraItemsOfLine);
                keyValuePairs.Add(
                    new KeyValuePair<PlacementItem, List<PlacementItem>>(line, itemsFound)
                );
                foreach (PlacementItem extraItem in extraItemsOfLine)
                {
                    // Several lines can reach the same missing UID, so only one placeholder is
                    // kept per ItemUid.
                    if (extraPlacementItem.All((PlacementItem x) => x.ItemUid != extraItem.ItemUid))
                    {
                        extraPlacementItem.Add(extraItem);
                    }
                }
            }
            DependencySorter dependencySorter = new DependencySorter();
            // Placeholders are registered with no dependencies of their own, so that every UID a
            // line points to exists as an object in the sorter.
            keyValuePairs.AddRange(
                from item in extraPlacementItem
                select new KeyValuePair<PlacementItem, List<PlacementItem>>(item, new List<PlacementItem>())
            );
            List<PlacementItem> items = new List<PlacementItem>();
            foreach (var keyValuePair in keyValuePairs)
            {
                items.Add(keyValuePair.Key);
            }
            dependencySorter.AddObjects(items.ToArray());
            foreach (var keyValuePair2 in keyValuePairs)
            {
                dependencySorter.SetDependencies(keyValuePair2.Key, keyValuePair2.Value.ToArray());
            }
            // NonMovedItem entries only constrain the order and are removed before the result is
            // returned.
            return dependencySorter.Sort().Where(
                (PlacementItem x) => x.Type != PlacementItem.LineType.NonMovedItem

            ).ToList();
        }

        /// <summary>
        /// Recursively appends every line whose ItemUid equals itemUidToLookFor, then follows that
        /// line's DependsOn. Finding a UID that is already in itemsFound means the chain has looped
        /// back, so it throws; that check is what ends otherwise endless recursion.
        /// </summary>
        private void GetDependenciesSystemLines(string itemUidToLookFor, List<PlacementItem> toLookIn, ref List<PlacementItem> itemsFound, ref List<PlacementItem> extraPlacementItem)
        {
            if (toLookIn != null)
            {
                bool found = false;
                using (List<PlacementItem>.Enumerator enumerator = toLookIn.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var placementItem = enumerator.Current;
                        if (placementItem.ItemUid == itemUidToLookFor)
                        {
                            if (itemsFound.Any((x) => x.ItemUid == itemUidToLookFor))
                            {
                                throw new Exception("The item: " + placementItem.ItemUid + " has a cycled dependency. Please change the dependency to be valid!");
                            }
                            itemsFound.Add(placementItem);
                            found = true;
                            this.GetDependenciesSystemLines(placementItem.DependsOn, toLookIn, ref itemsFound, ref extraPlacementItem);
                        }
                    }
                }
                // A null or empty UID means there is no dependency, so nothing is added.
                if (!found && !string.IsNullOrEmpty(itemUidToLookFor))
                {
                    extraPlacementItem.Add(new PlacementItem(itemUidToLookFor, string.Empty, 0, 0, 0, 0, ItemPlacementTool.Model.PlacementItem.LineType.NonMovedItem, ItemPlacementTool.Model.PlacementType.PixelPlacement, 0, false));
                }
            }
        }


    }
}
