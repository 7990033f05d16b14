/*
 * Immutable launch options for business partner creation: the card type selected by default and
 * the allowed business partner types, both fixed at construction.
 */
using SAPbobsCOM;

namespace QuickCreate.Model
{
    public class QuickCreateBusinessPartnerLaunchOption
    {
        public BoCardTypes DefaultType { get; }
        public AllowedBusinessPartnerTypes AllowedBusinessPartnerTypes { get; }

        public QuickCreateBusinessPartnerLaunchOption(BoCardTypes defaultType, AllowedBusinessPartnerTypes allowedBusinessPartnerTypes)
        {
            DefaultType = defaultType;
            AllowedBusinessPartnerTypes = allowedBusinessPartnerTypes;
        }
    }
}
