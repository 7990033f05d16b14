/*
 * Decides whether a form type may take external events by matching its upper-cased type against
 * name prefixes. The prefixes come first from ExternalEventNamespaces records, cached after the
 * first read for the life of the process. After those come the add-on's own namespace and a fixed
 * list.
 */
using System;
using System.Collections.Generic;
using static SBO.QuariFen.Addon;
using SBO.DataAccess;
using Shared.Model;

namespace Shared.Control
{
    public static class ExternalEventController
    {
        private static List<ExternalEventNamespaces> _cachedExternalEventNamespaces = null;

        private static List<ExternalEventNamespaces> GetExternalEventNamespaces()
        {
            if (_cachedExternalEventNamespaces == null)
            {
                _cachedExternalEventNamespaces = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<ExternalEventNamespaces>().GetRecords();
            }
            return _cachedExternalEventNamespaces;
        }

        public static bool IsFormTypeSupportedForExternalEvents(string formType)
        {
            var ufformType = formType.ToUpperInvariant();
            foreach (var item in GetExternalEventNamespaces())
            {
                // The record codes are compared as stored, not upper-cased. A code containing
                // lower-case letters therefore never matches.
                if (ufformType.StartsWith(item.Code))
                {
                    return true;
                }
            }
            // Returns true when any listed prefix matches, e.g. 'UDO_FT_X' passes while a purely
            // numeric form type such as '139' fails.
            if (ufformType.StartsWith(AddonData.ElderixItNamespace.ToUpperInvariant()) == false && 
                ufformType.StartsWith("UDO") == false &&
                ufformType.StartsWith("GTS") == false &&
                ufformType.StartsWith("ENPRISE") == false &&
                ufformType.StartsWith("CTX") == false &&
                ufformType.StartsWith("CXS") == false &&
                ufformType.StartsWith("TRI") == false &&
                ufformType.StartsWith("BX") == false &&
                ufformType.StartsWith("BMM") == false &&
                ufformType.StartsWith("B1FAM") == false &&
                ufformType.StartsWith("AIS") == false)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
