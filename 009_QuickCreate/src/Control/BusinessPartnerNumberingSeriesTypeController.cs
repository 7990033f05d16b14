/*
 * Maps a business partner numbering series type to its one-letter code: "C" for Customer and "S"
 * for Supplier. Any other value throws ArgumentOutOfRangeException.
 */
using System;
using QuickCreate.Model;

namespace QuickCreate.Control {
    public static class BusinessPartnerNumberingSeriesTypeController {
        public static string GetStringValueFromType(BusinessPartnerNumberSeriesType type) {
            switch (type) {
                case BusinessPartnerNumberSeriesType.Customer:
                    return "C";
                case BusinessPartnerNumberSeriesType.Supplier:
                    return "S";
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
