/*
 * Checks a sales or purchase document object and returns every problem found as a list. Validate
 * first loads the header property maps for the given object. It then walks the header, the
 * document lines, the special lines and the additional-expense lines, in that order, adding each
 * problem to one shared list. Every mapped property gets a data-length check. Properties flagged
 * for validation that name a linked table and field are also looked up. Card codes and item codes
 * use a filter chosen by whether the document type given at construction is sales or purchase.
 */
namespace SBO.DI.BusinessObjectGenerators.Documents
{
    #region USING STATEMENTS

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using SBO.DI.BusinessObjectGenerators.Common;
    using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

    #endregion USING STATEMENTS

    public class B1DocumentValidator : B1BusinessObjectValidator
    {
        /// <summary>
        /// Integer forms of enum members, matched against each map's TypeAsInteger. The values 49,
        /// 50 and 51 select the header entries that hold the collections of lines, additional
        /// expenses and special lines.
        /// </summary>
        private const int HeaderCardCodePropertyType = 0;

        private const int DocumentLinesPropertyType = 49;

        private const int AdditionalExpensesPropertyType = 50;

        private const int SpecialLinesPropertyType = 51;

        /// <summary>
        /// Also 0, but compared only against line maps, so it does not clash with
        /// HeaderCardCodePropertyType.
        /// </summary>
        private const int LineItemCodePropertyType = 0;

        /// <summary>
        /// Fixed for the validator's lifetime. It decides which card code and item code filters
        /// apply, and any type not listed in those switches throws when such a check runs.
        /// </summary>
        private readonly B1DocumentType _documentType;

        public B1DocumentValidator(B1DocumentType documentType)
        {
            _documentType = documentType;
        }

        /// <summary>
        /// Returns the list even when it is empty. An empty result means none of the four steps
        /// reported a problem.
        /// </summary>
        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // Must run first, because the later steps read HeaderPropertyMaps and BusinessObject
            // rather than the businessObject argument.
            SetHeaderPropertyMaps(businessObject, typeof(B1DocumentPropertyType));

            // A new list is made on each call, so errors from an earlier Validate do not carry
            // over.
            var validationResult = new List<BusinessObjectValidationError>();

            ValidateHeader(ref validationResult);

            ValidateLines(ref validationResult);

            ValidateSpecialLines(ref validationResult);

            ValidateAdditionalExpenses(ref validationResult);

            return validationResult;
        }

        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (B1BusinessObjectPropertyMap pMap in HeaderPropertyMaps)
            {
                // Length errors are recorded for every map, whatever its Validate flag. The
                // existence lookup below runs only when the flag is set and both LinkedTable and
                // LinkedField are non-empty.
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, pMap, ref result);

                if (pMap.Validate
                    && !string.IsNullOrEmpty(pMap.B1BusinessObjectPropertyInformation.LinkedTable)
                    && !string.IsNullOrEmpty(pMap.B1BusinessObjectPropertyInformation.LinkedField))
                {
                    // The card code needs a filter chosen from the document type, so it takes its
                    // own path. Every other linked header field goes to the generic lookup.
                    if (pMap.TypeAsInteger == HeaderCardCodePropertyType)
                    {
                        ValidateHeaderCardCode(pMap, ref result);
                    }
                    else
                    {
                        CommonValidator.ValidateDynamicData("Header", pMap, BusinessObject, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the document type to the kind of business partner the card code must belong to. For
        /// example, a SalesQuotation accepts a lead or a customer, a SalesInvoice only a customer,
        /// and a PurchaseOrder only a supplier.
        /// </summary>
        private void ValidateHeaderCardCode(IB1BusinessObjectPropertyMap map, ref List<BusinessObjectValidationError> result)
        {
            CardCodeFilter cardCodeFilter;

            switch (_documentType)
            {
                case B1DocumentType.SalesOrder:
                case B1DocumentType.SalesQuotation:
                    cardCodeFilter = CardCodeFilter.LeadOrCustomer;
                    break;

                case B1DocumentType.SalesInvoice:
                case B1DocumentType.SalesCreditMemo:
                case B1DocumentType.SalesDelivery:
                case B1DocumentType.SalesReturn:
                case B1DocumentType.SalesDownpayment:
                    cardCodeFilter = CardCodeFilter.Customer;
                    break;

                case B1DocumentType.PurchaseInvoice:
                case B1DocumentType.PurchaseCreditMemo:
                case B1DocumentType.PurchaseDelivery:
                case B1DocumentType.PurchaseReturn:
                case B1DocumentType.PurchaseOrder:
                case B1DocumentType.PurchaseDownpayment:
                case B1DocumentType.PurchaseQuotation:
                    cardCodeFilter = CardCodeFilter.Supplier;
                    break;

                // A document type missing from these cases throws ArgumentOutOfRangeException.
                // That exception leaves Validate instead of becoming a validation error.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            CommonValidator.ValidateCardCodeExist("Header", map, BusinessObject, cardCodeFilter, ref result);
        }

        private void ValidateLines(ref List<BusinessObjectValidationError> result)
        {
            // Looks up the header entry with type 49 that holds the line collection. If none is
            // mapped, or its value is null, there are no lines to check and the step ends without
            // adding errors.
            var mapLines = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, DocumentLinesPropertyType);

            if (mapLines == null)
            {
                return;
            }

            var businessObjectLines = B1BusinessObjectController.GetValueAsList(mapLines, BusinessObject);

            if (businessObjectLines == null)
            {
                return;
            }

            // Line properties are described by the lines enum, and the same maps are reused for
            // every line object.
            var linePropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(
                                                                                     mapLines,
                                                                                     typeof(B1DocumentPropertyTypeLines),
                                                                                     true);
            int i = 1;
            foreach (IB1BusinessObject line in businessObjectLines)
            {
                var sourceLocationDetail = string.Format("Line {0}", i);
                foreach (B1BusinessObjectPropertyMap linePMap in linePropertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(sourceLocationDetail, line, linePMap, ref result);

                    if (linePMap.Validate
                        && !string.IsNullOrEmpty(linePMap.B1BusinessObjectPropertyInformation.LinkedTable)
                        && !string.IsNullOrEmpty(linePMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        // Zero here means the line enum's item code member, which is separate from
                        // the header constant of the same value.
                        if (linePMap.TypeAsInteger == LineItemCodePropertyType)
                        {
                            ValidateLinesItemCode(sourceLocationDetail, linePMap, line, ref result);
                        }
                        else
                        {
                            CommonValidator.ValidateDynamicData(sourceLocationDetail, linePMap, line, ref result);
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Follows the same pattern as the card code check. Every sales type, orders and quotations
        /// included, uses the Sales item filter; every purchase type uses the Purchase filter;
        /// anything else throws ArgumentOutOfRangeException.
        /// </summary>
        private void ValidateLinesItemCode(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject line, ref List<BusinessObjectValidationError> result)
        {
            ItemCodeFilter itemCodeFilter;

            switch (_documentType)
            {
                case B1DocumentType.SalesInvoice:
                case B1DocumentType.SalesCreditMemo:
                case B1DocumentType.SalesDelivery:
                case B1DocumentType.SalesReturn:
                case B1DocumentType.SalesOrder:
                case B1DocumentType.SalesQuotation:
                case B1DocumentType.SalesDownpayment:
                    itemCodeFilter = ItemCodeFilter.Sales;
                    break;

                case B1DocumentType.PurchaseInvoice:
                case B1DocumentType.PurchaseCreditMemo:
                case B1DocumentType.PurchaseDelivery:
                case B1DocumentType.PurchaseReturn:
                case B1DocumentType.PurchaseOrder:
                case B1DocumentType.PurchaseDownpayment:
                case B1DocumentType.PurchaseQuotation:
                    itemCodeFilter = ItemCodeFilter.Purchase;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            CommonValidator.ValidateItemCodeExist(sourceLocationDetails, map, line, itemCodeFilter, ref result);
        }

        private void ValidateSpecialLines(ref List<BusinessObjectValidationError> result)
        {
            // Special lines are found through the type 51 entry. As with document lines, the step
            // ends without error when that entry is absent or its value is null.
            var mapLines = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, SpecialLinesPropertyType);

            if (mapLines == null)
            {
                return;
            }

            var businessObjectLines = B1BusinessObjectController.GetValueAsList(mapLines, BusinessObject);

            if (businessObjectLines == null)
            {
                return;
            }

            var linePropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(
                                                                                     mapLines,
                                                                                     typeof(B1DocumentPropertyTypeSpecialLines),
                                                                                     true);
            int i = 1;
            foreach (IB1BusinessObject line in businessObjectLines)
            {
                // Only data lengths are checked here; no linked-table lookup is made for special
                // lines, whatever their Validate flags. The "Special Lines n" label is rebuilt for
                // each property.
                foreach (B1BusinessObjectPropertyMap linePMap in linePropertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(string.Format("Special Lines {0}", i), line, linePMap, ref result);
                }

                i++;
            }
        }

        private void ValidateAdditionalExpenses(ref List<BusinessObjectValidationError> result)
        {
            // Additional expenses come from the type 50 entry and follow the document-lines
            // pattern, except that no property gets special handling. Every flagged field with a
            // linked table and field goes to the generic lookup.
            var mapLines = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, AdditionalExpensesPropertyType);

            if (mapLines == null)
            {
                return;
            }

            var businessObjectLines = B1BusinessObjectController.GetValueAsList(mapLines, BusinessObject);

            if (businessObjectLines == null)
            {
                return;
            }

            var linePropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(
                                                                                     mapLines,
                                                                                     typeof(B1DocumentPropertyTypeAdditionalExpenses),
                                                                                     true);
            int i = 1;
            foreach (IB1BusinessObject line in businessObjectLines)
            {
                var sourceLocationDetail = string.Format("Additional Expenses Line {0}", i);
                foreach (B1BusinessObjectPropertyMap linePMap in linePropertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(sourceLocationDetail, line, linePMap, ref result);

                    if (linePMap.Validate
                        && !string.IsNullOrEmpty(linePMap.B1BusinessObjectPropertyInformation.LinkedTable)
                        && !string.IsNullOrEmpty(linePMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(sourceLocationDetail, linePMap, line, ref result);
                    }
                }
                i++;
            }
        }
    }
}
