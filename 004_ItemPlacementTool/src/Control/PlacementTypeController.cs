/*
 * Builds the valid placement-type choices as a new dictionary on every call. Each PlacementType's
 * integer value, written as a string, maps to its translated label from Translation.
 */
using System;
using System.Collections.Generic;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public static class PlacementTypeController
    {
       public static Dictionary<string,string> GetAsValidValues()
        {
            // InvariantCulture keeps the key digits the same under any current culture, so the
            // keys compare as plain strings. If two listed members shared a numeric value, the
            // initializer would throw ArgumentException on the duplicate key.
            return new System.Collections.Generic.Dictionary<string, string>
            {
                {Convert.ToInt32(ItemPlacementTool.Model.PlacementType.PixelPlacement).ToString(System.Globalization.CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.Pixel},
                {Convert.ToInt32(ItemPlacementTool.Model.PlacementType.PlaceAbove).ToString(System.Globalization.CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.PlaceAbove},
                {Convert.ToInt32(ItemPlacementTool.Model.PlacementType.PlaceBelow).ToString(System.Globalization.CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.PlaceBelow},
                {Convert.ToInt32(ItemPlacementTool.Model.PlacementType.PlaceLeftTo).ToString(System.Globalization.CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.PlaceLeftTo}, 
                {Convert.ToInt32(ItemPlacementTool.Model.PlacementType.PlaceRightTo).ToString(System.Globalization.CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.PlaceRightTo},


            };
    
        }
    }
}
