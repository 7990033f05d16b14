/*
 * Offers the render modes as choices. Each key is a RenderMode member's integer value written as
 * text, and each value is that mode's translated label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    public class ContentCreatorRenderModeController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>();

            // InvariantCulture makes the key digits the same under any regional setting, so a
            // stored key compares equal on every machine.
            validValues.Add(Convert.ToInt32(RenderMode.Xml).ToString(CultureInfo.InvariantCulture), Translation.RenderXml);
            validValues.Add(Convert.ToInt32(RenderMode.Code).ToString(CultureInfo.InvariantCulture), Translation.RenderCode);

            return validValues;
        }
    }
}
