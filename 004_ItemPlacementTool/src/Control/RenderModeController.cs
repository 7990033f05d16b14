/*
 * Supplies the render-mode choices as a new dictionary per call. Each entry maps a RenderMode
 * member's integer value, written as a decimal string, to its translated label.
 */
using System;
using System.Collections.Generic;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public class RenderModeController
    {
        public Dictionary<string, string> GetValidValues()
        {
            return new Dictionary<string, string>()
                       {
                           { Convert.ToInt32(RenderMode.Xml).ToString(), Translation.RenderXml },
                           { Convert.ToInt32(RenderMode.Code).ToString(), Translation.RenderCode }
                       };
        }
    }
}
