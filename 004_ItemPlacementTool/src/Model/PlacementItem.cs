using System;

namespace ItemPlacementTool.Model
{
    /// <summary>
    /// One item handed to the placement engine, positioned relative to the item named in DependsOn.
    /// </summary>
    public class PlacementItem
    {
        public string ItemUid { get; set; }
        public string DependsOn { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }

        public LineType Type { get; set; }
        public PlacementType PlacementType { get; set; }
        public int Spacing { get; set; }
        public bool Hide { get; set; }

        /// <summary>
        /// Defines a single item to be placed in the ItemPlacementEngine
        /// </summary>
        /// <param name="itemUid">UID of an item in an SAP B1 form</param>
        /// <param name="dependsOn">UID of another item in the same form</param>
        /// <param name="width">Width of the item</param>
        /// <param name="height">Height of the item</param>
        /// <param name="left">Impacted by generator</param>
        /// <param name="top">Impacted by generator</param>
        /// <param name="type">Describes what type of information need to be linked to this placement item (SystemLine, UDF, UdfLabel)</param>
        /// <param name="placementType">Pixel or Rows</param>
        /// <param name="spacing">Certain amount of pixels or spaces to add after this item</param>
        /// <param name="hide">If true, item is hidden</param>
        public PlacementItem(string itemUid, string dependsOn, int width, int height, int left, int top,
            LineType type, PlacementType placementType, int spacing, bool hide)
        {
            ItemUid = itemUid;
            DependsOn = dependsOn;
            Width = width;
            Height = height;
            Left = left;
            Top = top;
            Type = type;
            PlacementType = placementType;
            Spacing = spacing;
            Hide = hide;
        }

        /// <summary>
        /// Equality uses only ItemUid and DependsOn; size, position, type, spacing and Hide are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            PlacementItem item = obj as PlacementItem;
            if (item == null)
                return false;

            if (item.ItemUid != ItemUid)
                return false;

            if (item.DependsOn != DependsOn)
                return false;

            return true;
        }

        /// <summary>
        /// The hash mixes only ItemUid and DependsOn, the fields Equals compares, so equal items
        /// hash alike as dictionary or set keys.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = ItemUid != null ? ItemUid.GetHashCode() : 0;
            // Each step multiplies by 397 and XORs the next field; null strings count as 0.
            hash = hash * 397 ^ (DependsOn != null ? DependsOn.GetHashCode() : 0);

            return hash;
        }

        public override string ToString()
        {
            return "Item: " + ItemUid + " - Dependency: " + DependsOn;
        }

        /// <summary>
        /// Kind of record a placement item is linked to.
        /// </summary>
        public enum LineType
        {
            SystemLine = 1,
            UdfLine = 2,
            UdfLineLabel = 3,
            NonMovedItem = 4
        }
    }
    
}
