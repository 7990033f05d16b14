/*
 * Defines a known error for a submenu returning null, matched by message and by a stack frame in
 * SBO.UI.B1MenuItem.GetInnerSubMenus, for all sources and with type Ignore.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    public class KnownErrorSubMenuNull : KnownError
    {
        public KnownErrorSubMenuNull()
        {
            ErrorToLookFor = new List<string>{"SubMenu returned value null"};
            // Adds a stack-trace string to check alongside the message.
            StackTraceToLookFor = new List<string> { "SBO.UI.B1MenuItem.GetInnerSubMenus()" };
            TextToDisplay = "There was some issues displaying Elderix right-click menuitems. Please take a screenshot of the entire B1 Client and send it to support@addon-vendor.example for further study";
            ErrorSourcesToReactTo = new List<ErrorSource>() { ErrorSource.All };
            Type = KnownErrorType.Ignore;
        }
    }
}
