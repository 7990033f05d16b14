/*
 * Chooses the business partner card type to preset, and which partner types may be picked, from
 * the type of the form that starts a quick create. Forms are matched on their TypeEx string.
 * Several form types read an option button to choose between supplier and customer, and for some
 * of them supplier support is first checked through SboVersion. Unlisted types fall through
 * sales-document and purchase-document tests to customers with all types allowed.
 */
using System.Linq;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using QuickCreate.Model;

namespace QuickCreate.Control
{
    public class QuickCreateBusinessPartnerLaunchOptionController
    {
        /// <summary>
        /// Returns null for a null form; otherwise the form's TypeEx picks the result.
        /// </summary>
        public QuickCreateBusinessPartnerLaunchOption GetBusinessPartnerLaunchOption(B1Form eventForm)
        {
            if (eventForm == null)
            {
                return null;
            }

            string formType = eventForm.TypeEx;
            switch (formType)
            {
                case "134":
                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.All);
                case "651":
                    // Type 651 presets a lead card rather than a customer.
                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cLid, AllowedBusinessPartnerTypes.All);
                case "60110":
                    // Types 60110, 60150 and 60126 give suppliers only when SboVersion reports
                    // supplier support on service calls and their option button is selected;
                    // otherwise they give customers only.
                    if (SboVersion.IsSupplierOnServiceCallSupported() && eventForm.OptionBtns["234000153"].Selected)
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                    }

                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.OnlyCustomers);
                case "60150":
                    if (SboVersion.IsSupplierOnServiceCallSupported() && eventForm.OptionBtns["234000125"].Selected)
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                    }

                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.OnlyCustomers);
                case "60126":
                    if (SboVersion.IsSupplierOnServiceCallSupported() && eventForm.OptionBtns["234000116"].Selected)
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                    }

                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.OnlyCustomers);
                case "320":
                    // Type 320 uses the opportunity support check instead, and its customer
                    // fallback also allows leads.
                    if (SboVersion.IsSupplierOnOpportunitySupported() && eventForm.OptionBtns["234000003"].Selected)
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                    }

                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.LeadsAndCustomers);
                case "170":
                    // Types 170 and 426 need no version check: 170 defaults to suppliers unless
                    // button 56 is selected, while 426 defaults to customers unless button 57 is
                    // selected.
                    if (eventForm.OptionBtns["56"].Selected)
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.OnlyCustomers);
                    }

                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                case "426":
                    if (eventForm.OptionBtns["57"].Selected)
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                    }

                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.OnlyCustomers);
                default:
                    if (FormType.IsSalesDocument(formType))
                    {
                        // Within sales documents, types 149 and 139 also allow leads; any other
                        // sales document allows only customers.
                        if (formType == "149" || formType == "139")
                        {
                            return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.LeadsAndCustomers);
                        }
                        
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.OnlyCustomers);
                    }

                    if (FormType.IsPurchaseDocument(formType))
                    {
                        return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cSupplier, AllowedBusinessPartnerTypes.OnlySuppliers);
                    }
                    
                    // A form that is neither a sales nor a purchase document opens as a customer
                    // with every partner type allowed, as type 134 does.
                    return new QuickCreateBusinessPartnerLaunchOption(BoCardTypes.cCustomer, AllowedBusinessPartnerTypes.All);
            }
        }
    }
}
