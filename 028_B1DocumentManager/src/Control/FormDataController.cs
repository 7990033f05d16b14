/*
 * Decides whether a form supports searching and attaching, using only its TypeEx string, and turns
 * such a form into a FormData. That FormData holds a root type, a key read from one of its edit
 * fields, an object type and one more value. IsFormThatCanBeSearchedAndAttachedOn accepts exactly
 * the type strings that GetRootTypeAndKeyFromString handles with the four-argument FormData, so a
 * form that passes the first check always reaches one of those cases. Both methods keep no state
 * and read the form directly, so no call has to come first.
 */
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO;
using SBO.UI;

namespace B1DocumentManager.Control
{
    public static class FormDataController
    {
        /// <summary>
        /// Returns true only for the listed TypeEx strings. Any other form yields false, including
        /// BOY_95_SEARCH, even though GetRootTypeAndKeyFromString has a case for it.
        /// </summary>
        public static bool IsFormThatCanBeSearchedAndAttachedOn(B1Form eventForm)
        {
            switch (eventForm.TypeEx)
            {
                case "179":
                case "140":
                case "65300":
                case "65308":
                case "133":
                case "60090":
                case "139":
                case "149":
                case "60091":
                case "180":
                case "181":
                case "65301":
                case "65309":
                case "143":
                case "182":
                case "141":
                case "142":
                case "540000988":
                case "60092":
                case "134":
                case "651":
                case "150":
                case "65211":
                case "320":
                case "170":
                case "426":
                case "392":
                case "60100":
                case "60110":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Chooses which edit fields to read by form type. Each explicit case passes the root type,
        /// a key field value, the object type derived from TypeEx, and a fourth value. That fourth
        /// value is read from a field only when the form is in OK mode; in every other mode it is
        /// string.Empty.
        /// </summary>
        public static FormData GetRootTypeAndKeyFromString(B1Form eventForm)
        {
            switch (eventForm.TypeEx)
            {
                case "179":
                case "140":
                case "65300":
                case "65308":
                case "133":
                case "60090":
                case "139":
                case "149":
                case "60091":
                case "180":
                case "181":
                case "65301":
                case "65309":
                case "143":
                case "182":
                case "141":
                case "142":
                case "540000988":
                case "60092":
                    // These form types share one layout: the key comes from field "4" and the
                    // OK-mode value from field "8".
                    return new  FormData(RootType.BusinessPartner, eventForm.EditTexts["4"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["8"].GetDataSourceValueAsString() : string.Empty);
                case "134":
                    return new FormData(RootType.BusinessPartner, eventForm.EditTexts["5"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["5"].GetDataSourceValueAsString() : string.Empty);
                    case "651":
                    return new FormData(RootType.BusinessPartner, eventForm.EditTexts["9"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["5"].GetDataSourceValueAsString() : string.Empty);
                    case "150":
                    // Only this case and 65211 produce RootType.Items; every other explicit case
                    // gives RootType.BusinessPartner.
                    return new FormData(RootType.Items, eventForm.EditTexts["5"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["5"].GetDataSourceValueAsString() : string.Empty);
                    case "65211":
                    return new FormData(RootType.Items, eventForm.EditTexts["6"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["18"].GetDataSourceValueAsString() : string.Empty);
                    case "320":
                    return new FormData(RootType.BusinessPartner, eventForm.EditTexts["9"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["74"].GetDataSourceValueAsString() : string.Empty);
                    case "170":
                    return new FormData(RootType.BusinessPartner, eventForm.EditTexts["5"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["3"].GetDataSourceValueAsString() : string.Empty);
                    case "426":
                    return new FormData(RootType.BusinessPartner, eventForm.EditTexts["5"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["3"].GetDataSourceValueAsString() : string.Empty);
                    case "392":
                    // No key field is read for 392 or 60100, so their key is always empty and only
                    // the OK-mode value comes from the form.
                    return new FormData(RootType.BusinessPartner, string.Empty, SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["141"].GetDataSourceValueAsString() : string.Empty);
                    case "60100":
                    return new FormData(RootType.BusinessPartner, string.Empty, SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["33"].GetDataSourceValueAsString() : string.Empty);
                    case "60110":
                    return new FormData(RootType.BusinessPartner, eventForm.EditTexts["14"].GetDataSourceValueAsString(), SBO.ID.ObjectType.GetFromFormType(eventForm.TypeEx), eventForm.Mode == BoFormMode.fm_OK_MODE ? eventForm.EditTexts["12"].GetDataSourceValueAsString() : string.Empty);
                // The search form uses the two-argument FormData, with no object type and no
                // OK-mode value. A business-partner code wins over an item code. If both are
                // filled, the result is BusinessPartner with the BP code. If only the item code is
                // filled, the result is Items. If both are empty, the result is BusinessPartner
                // with an empty key.
                case "BOY_95_SEARCH":
                    var bpCode = eventForm.EditTexts["BOY_10"].GetDataSourceValueAsString();
                    var itemCode = eventForm.EditTexts["BOY_12"].GetDataSourceValueAsString();

                    if (!string.IsNullOrEmpty(bpCode))
                        return new FormData(RootType.BusinessPartner, bpCode);

                    return string.IsNullOrEmpty(itemCode)
                        ? new FormData(RootType.BusinessPartner, string.Empty)
                        : new FormData(RootType.Items, itemCode);
                    
                // An unknown form gets the same empty BusinessPartner result as an empty search
                // form, so the return value alone cannot tell the two apart.
                default:
                    return new FormData(RootType.BusinessPartner, string.Empty);
            }
        }
    }
}
