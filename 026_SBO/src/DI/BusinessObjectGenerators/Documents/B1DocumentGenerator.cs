/*
 * Fills a Business One sales or purchase document, or a draft of one, from a mapped business
 * object and adds it through the DI API. GetBusinessObject picks a template IDocuments by
 * generation type and document type and builds the header property maps once. It then fills pay-to
 * and ship-to codes, plain header properties and UDFs, the address extension, lines, special lines
 * and additional expenses, in that order. Each step walks maps from B1BusinessObjectController and
 * writes by reflection into SapObject or into one of its sub-objects, which are fetched lazily and
 * cached in fields. Add fills and adds the document, turns a nonzero result into an exception, and
 * then clears SapObject and every cached sub-object.
 */
using System;
using SAPbobsCOM;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents
{
    /// <summary>
    /// Generator class responsible for generating documents in SBO
    /// </summary>
    public class B1DocumentGenerator : B1BusinessObjectGenerator<IDocuments>
    {
        /// <summary>
        /// Decides which template GetNormalDocument returns, or which code string GetDraftDocument
        /// writes onto the draft; a value matched by no case throws ArgumentOutOfRangeException in
        /// either method.
        /// </summary>
        private readonly B1DocumentType _documentType;
        /// <summary>
        /// Either Normal or Draft; GetDocumentsObject branches on it and throws
        /// ArgumentOutOfRangeException for any other value.
        /// </summary>
        private readonly B1DocumentGenerationType _generationType;

        /// <summary>
        /// This field and the ones below cache sub-objects of the current SapObject, each filled on
        /// first use by its lazy getter. They belong only to the SapObject they were read from, so
        /// GetBusinessObject nulls them before it fills a new document, and Add nulls them again in
        /// its finally block.
        /// </summary>
        private AddressExtension _adressExtensionObject;
        private Fields _headerUdfFieldsObject;

        /// <summary>
        /// The lines collection and its UDF Fields are cached apart because SetLinesData sends
        /// plain line properties and line UDFs through different controller calls.
        /// </summary>
        private Document_Lines _linesObject;
        private Fields _lineUdfFieldsObject;

        /// <summary>
        /// Special lines have no UDF cache, since SetSpecialLines sends every map through
        /// SetPropertyViaReflection.
        /// </summary>
        private Document_SpecialLines _specialLinesObject;
        private DocumentsAdditionalExpenses _additionalExpensesObject;
        private Fields _additionalExpensesUdfFieldsObject;

        /// <summary>
        /// The document type picks the business object; the generation type whether a document or
        /// a draft is made.
        /// </summary>
        public B1DocumentGenerator(B1DocumentType documentType, B1DocumentGenerationType generationType)
            : base(typeof(B1DocumentPropertyType))
        {
            // The base constructor receives B1DocumentPropertyType as the technical type. The two
            // values kept here are fixed for the life of the instance, so every document this
            // generator builds has the same type and generation kind.
            _documentType = documentType;
            _generationType = generationType;
        }

        #region actions

        /// <summary>
        /// Any exception raised while filling or adding, including the one made from a nonzero Add
        /// result, is rethrown as a new Exception that wraps the inner message and keeps the
        /// original as InnerException.
        /// </summary>
        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                // Builds and fills a new document object; GetBusinessObject already stores it in
                // SapObject, so this assignment sets the same reference once more.
                SapObject = GetBusinessObject(businessObject);

                // Add returns 0 on success; any other value becomes an exception carrying the
                // error number and description read from GetLastError.
                if (SapObject.Add() != 0)
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }
            catch (Exception ex)
            {
                // Callers therefore see one exception type. For example, the
                // NotImplementedException thrown for a normal purchase quotation arrives as a
                // plain Exception with that message inside the parentheses.
                throw new Exception(string.Format("Error generating document with BusinessObjectGenerator ({0})", ex.Message), ex);
            }
            finally
            {
                // Set our SapObject = null - to release it from memory
                SapObject = null;
                // The cached sub-objects are cleared as well, whether Add succeeded or threw, so
                // none of them keeps pointing at the document that was just handled.
                _headerUdfFieldsObject = null;
                _adressExtensionObject = null;
                _linesObject = null;
                _lineUdfFieldsObject = null;
                _specialLinesObject = null;
                _additionalExpensesObject = null;
                _additionalExpensesUdfFieldsObject = null;
                // Forces a garbage collection right after the references are dropped, so the
                // objects they pointed at can be reclaimed now instead of at some later
                // collection.
                GC.Collect();
            }
        }

        #endregion

        #region set -> data

        /// <summary>
        /// Get the SBO object filled with data (based on the PropertyMaps found for the technical class - and the BusinessObject)
        /// </summary>
        /// <param name="businessObject">The business object (that holds all the data to use (as source))</param>
        /// <returns>A filled IDocuments object</returns>
        public override IDocuments GetBusinessObject(IB1BusinessObject businessObject)
        {
            // The source object is kept in BusinessObject because every Set step reads it from
            // there rather than taking it as a parameter.
            BusinessObject = businessObject;

            // Generate an IDocuments object to set our data in
            SapObject = GetDocumentsObject();
            // A new SapObject has just been created, so sub-objects cached from an earlier
            // document are dropped here. Without this the lazy getters would hand back sub-objects
            // of the old document, and the new data would be written there.
            _headerUdfFieldsObject = null;
            _adressExtensionObject = null;
            _linesObject = null;
            _lineUdfFieldsObject = null;
            _specialLinesObject = null;
            _additionalExpensesObject = null;
            _additionalExpensesUdfFieldsObject = null;

            // If we have not yet got our HeaderPropertyMaps we should get them
            if (HeaderPropertyMaps == null)
            {
                // The maps are built only once per generator instance, from the type of the first
                // business object passed in. Later calls reuse them whatever the type of the
                // object they receive.
                var businessObjectType = businessObject.GetType();
                var technicalType = typeof (B1DocumentPropertyType);

                // Create our PropertyMaps for the object
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(businessObjectType,
                                                                                B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(technicalType), technicalType, true);
            }

            // Set the address codes (adding of addresses happens before adding the adress extension - so we
            // can use this with the adding of addresses as well...
            SetAddressCodes();
            // Set the basic header data
            SetBasicHeaderData();
            // Set the address extensions data
            SetAddressExtensions();
            // Set the data in the lines
            SetLinesData();
            // Set special lines
            SetSpecialLines();
            // Set the additional expenses
            SetAdditionalExpensesData();

            // The document is filled but not added here; only Add calls SapObject.Add().
            return SapObject;
        }

        /// <summary>
        /// Copies the list found under the header's SpecialLines map into SapObject.SpecialLines,
        /// one row per list item. Nothing changes when the header maps have no SpecialLines entry
        /// or when the value read from the business object is null.
        /// </summary>
        private void SetSpecialLines()
        {
            // The collection maps live among the header maps, so the entry is looked up there by
            // its enum value.
            var propertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyTypeBasic.SpecialLines);

            if (propertyMap == null)
            {
                return;
            }

            // Get the specal lines
            var specialLines = B1BusinessObjectController.GetValueAsList(propertyMap, BusinessObject);

            // A null list ends the step. An empty list also sets nothing, because the loop below
            // never runs.
            if (specialLines == null)
            {
                return;
            }

            // Get our specifik property maps
            var specialLinesPropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(propertyMap,
                                                                                typeof(B1DocumentPropertyTypeSpecialLines), true);

            // Do not add the first row... it was already added when pressing new... or if the document was found...
            var firstDescription = true;

            // The first item is written into the row the collection already holds, and Add is
            // called before each later item so that the properties set next go to the new row. For
            // three items Add runs twice and the document ends up with three special lines.
            foreach (IB1BusinessObject specialLine in specialLines)
            {
                if (firstDescription)
                {
                    firstDescription = false;
                }
                else
                {
                    GetSpecialLinesObject().Add();
                }

                // Every map is set by reflection on the special lines object; unlike lines and
                // expenses there is no UserDefinedField branch here.
                foreach (B1BusinessObjectPropertyMap specialLinesPropertyMap in specialLinesPropertyMaps)
                {
                    // Set our property on our SAP object (found using specialLine SAP type and enum)
                    B1BusinessObjectController.SetPropertyViaReflection(specialLine, specialLinesPropertyMap,
                                                                        GetSpecialLinesObject());
                }
            }
        }

        /// <summary>
        /// Lazy getting of the Document_SpecialLines object - and then returning it
        /// </summary>
        /// <returns>A Document_SpecialLines object</returns>
        private Document_SpecialLines GetSpecialLinesObject()
        {
            // SapObject.SpecialLines is read once per document and reused until GetBusinessObject
            // or Add clears the cache.
            return _specialLinesObject ?? (_specialLinesObject = SapObject.SpecialLines);
        }

        /// <summary>
        /// Follows the same row pattern as SetLinesData, applied to SapObject.Expenses. It returns
        /// on a missing AdditionExpenses map entry or a null list, fills the existing first row
        /// with the first item, and calls Add before each later item.
        /// </summary>
        private void SetAdditionalExpensesData()
        {
            var propertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyTypeBasic.AdditionExpenses);

            if (propertyMap == null)
            {
                return;
            }

            // Get the additional expenses
            var additionalExpenses = B1BusinessObjectController.GetValueAsList(propertyMap, BusinessObject);

            // A null list ends the step; with an empty list no row is added and no value is set.
            if (additionalExpenses == null)
            {
                return;
            }

            // Get our specifik property maps
            var additionalExpensesPropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(propertyMap,
                                                                                typeof(B1DocumentPropertyTypeAdditionalExpenses), true);

            // Do not add the first row... it was already added when pressing new... or if the document was found...
            var firstDescription = true;

            foreach (IB1BusinessObject additionalExpense in additionalExpenses)
            {
                if (firstDescription)
                {
                    firstDescription = false;
                }
                else
                {
                    // Add is reached from the second expense on; for two expenses it runs once,
                    // leaving two expense rows.
                    GetAdditionalExpensesObject().Add();
                }

                foreach (B1BusinessObjectPropertyMap additionalExpensesPropertyMap in additionalExpensesPropertyMaps)
                {
                    // TypeAsInteger is read as the additional-expense enum so that UDF maps can be
                    // told apart from plain properties.
                    var b1DocumentPropertyTypeAdditionalExpenses = (B1DocumentPropertyTypeAdditionalExpenses)additionalExpensesPropertyMap.TypeAsInteger;

                    // UDF maps go to the expenses' user field collection; every other map goes by
                    // reflection to the expenses object itself.
                    if (b1DocumentPropertyTypeAdditionalExpenses == B1DocumentPropertyTypeAdditionalExpenses.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(additionalExpense, additionalExpensesPropertyMap,
                                                                       UdfAdditionalExpensesUdfFieldsObject());
                    }
                    else
                    {
                        // Set our property on our SAP object (found using additionalExpense SAP type and enum)
                        B1BusinessObjectController.SetPropertyViaReflection(additionalExpense, additionalExpensesPropertyMap,
                                                                            GetAdditionalExpensesObject());
                    }
                }
            }
        }

        /// <summary>
        /// Lazy getting of the AdditionalExpensesUdfFieldsObject - and then returning it
        /// </summary>
        /// <returns>A Fields object</returns>
        private Fields UdfAdditionalExpensesUdfFieldsObject()
        {
            // Reached through GetAdditionalExpensesObject, so if the expenses object was not
            // cached yet it gets cached as a side effect.
            return _additionalExpensesUdfFieldsObject ?? (_additionalExpensesUdfFieldsObject = ((IUserFields)((IDocumentsAdditionalExpenses)GetAdditionalExpensesObject()).UserFields).Fields);
        }

        /// <summary>
        /// Lazy getting of the DocumentsAdditionalExpenses - and then returning it
        /// </summary>
        /// <returns>A DocumentsAdditionalExpenses object</returns>
        private DocumentsAdditionalExpenses GetAdditionalExpensesObject()
        {
            // SapObject.Expenses is read once per document and then reused.
            return _additionalExpensesObject ?? (_additionalExpensesObject = SapObject.Expenses);
        }

        /// <summary>
        /// Copies each item of the list under the header's Lines map into SapObject.Lines, choosing
        /// per map between a UDF and a plain property. It returns without change when the Lines
        /// entry is missing or its value is null.
        /// </summary>
        private void SetLinesData()
        {
            var propertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyTypeBasic.Lines);

            if (propertyMap == null)
            {
                return;
            }

            // Get the lines
            var lines = B1BusinessObjectController.GetValueAsList(propertyMap, BusinessObject);

            // A null value ends the step here; an empty list passes this check but then adds and
            // sets nothing.
            if (lines == null)
            {
                return;
            }

            // Get our specifik property maps
            var linePropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(propertyMap,
                                                                                typeof(B1DocumentPropertyTypeLines), true);

            // Do not add the first row... it was already added when pressing new... or if the document was found...
            var firstDescription = true;

            // With two lines, the first is written into the row already in the collection and Add
            // runs once before the second, giving two rows. This keeps the row count equal to the
            // list length.
            foreach (IB1BusinessObject line in lines)
            {
                if (firstDescription)
                {
                    firstDescription = false;
                }
                else
                {
                    // The properties set after this call land on the row Add just created.
                    GetLinesObject().Add();
                }

                foreach (B1BusinessObjectPropertyMap linePropertyMap in linePropertyMaps)
                {
                    // TypeAsInteger is read as the line enum so UDF maps can be told apart from
                    // plain line properties.
                    var b1DocumentPropertyTypeLines = (B1DocumentPropertyTypeLines)linePropertyMap.TypeAsInteger;

                    // UDF maps go to the line user fields; all other maps go to the lines object
                    // by reflection.
                    if (b1DocumentPropertyTypeLines == B1DocumentPropertyTypeLines.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(line, linePropertyMap,
                                                                       GetLineUdfFieldsObject());
                    }
                    else
                    {
                        // Set our property on our SAP object (found using line SAP type and enum)
                        B1BusinessObjectController.SetPropertyViaReflection(line, linePropertyMap,
                                                                            GetLinesObject());
                    }
                }
            }
        }

        /// <summary>
        /// Lazy getting of the line UDF fields - and then returning it
        /// </summary>
        /// <returns>A Fields object</returns>
        private Fields GetLineUdfFieldsObject()
        {
            // The Fields object is read through the cached lines object and kept for the rest of
            // the document.
            return _lineUdfFieldsObject ?? (_lineUdfFieldsObject = ((IUserFields)((IDocument_Lines)GetLinesObject()).UserFields).Fields);
        }

        /// <summary>
        /// Lazy getting of the Document_Lines - and then returning it
        /// </summary>
        /// <returns>A Document_Lines object</returns>
        private Document_Lines GetLinesObject()
        {
            // SapObject.Lines is read once per document and then reused by every line step.
            return _linesObject ?? (_linesObject = SapObject.Lines);
        }

        /// <summary>
        /// Writes each header map that no other step handles: UDFs go into the header user fields,
        /// and any map that falls to the default case is set straight on SapObject by reflection.
        /// </summary>
        private void SetBasicHeaderData()
        {
            // Run through all our property maps
            foreach (B1BusinessObjectPropertyMap headerPropertyMap in HeaderPropertyMaps)
            {
                // Properties handled differently are only on the header, all others are
                // set through reflection (because those should be only document header SAP properties)
                switch ((B1DocumentPropertyType)headerPropertyMap.TypeAsInteger)
                {
                    // Header UDFs go into the Fields of SapObject.UserFields, fetched once through
                    // the lazy getter.
                    case B1DocumentPropertyType.UserDefinedField:
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, headerPropertyMap, GetHeaderUdfFieldsObject());
                        break;

                    // The bill-to and ship-to address fields are set by SetAddressExtensions and
                    // the two codes by SetAddressCodes, so they are skipped here; the default case
                    // would instead set them by reflection on the header object.
                    case B1DocumentPropertyType.BillToAddressType:
                    case B1DocumentPropertyType.BillToBlock:
                    case B1DocumentPropertyType.BillToBuilding:
                    case B1DocumentPropertyType.BillToCity:
                    case B1DocumentPropertyType.BillToCountry:
                    case B1DocumentPropertyType.BillToCounty:
                    case B1DocumentPropertyType.BillToState:
                    case B1DocumentPropertyType.BillToStreet:
                    case B1DocumentPropertyType.BillToStreetNo:
                    case B1DocumentPropertyType.BillToZipCode:

                    case B1DocumentPropertyType.ShipToAddressType:
                    case B1DocumentPropertyType.ShipToBlock:
                    case B1DocumentPropertyType.ShipToBuilding:
                    case B1DocumentPropertyType.ShipToCity:
                    case B1DocumentPropertyType.ShipToCountry:
                    case B1DocumentPropertyType.ShipToCounty:
                    case B1DocumentPropertyType.ShipToState:
                    case B1DocumentPropertyType.ShipToStreet:
                    case B1DocumentPropertyType.ShipToStreetNo:
                    case B1DocumentPropertyType.ShipToZipCode:
                    case B1DocumentPropertyType.BillToCode:
                    case B1DocumentPropertyType.ShipToCode:

                    // These three maps hold lists, which are filled by their own Set methods after
                    // the header.
                    case B1DocumentPropertyType.Lines: // only allowed on the header
                    case B1DocumentPropertyType.AdditionExpenses:
                    case B1DocumentPropertyType.SpecialLines:
                        // Do nothing - because we are handling this in the address extension and other places....
                        break;

                    // Any property type without its own case lands here and is set by reflection
                    // on the header object itself.
                    default:
                        // Set our property on our SAP object (found using header SAP type and enum)
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, headerPropertyMap, SapObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Lazy getting of the header UDF fields - and then returning it
        /// </summary>
        /// <returns>A Fields object</returns>
        private Fields GetHeaderUdfFieldsObject()
        {
            // The header user fields are read once per document from SapObject and reused for
            // every header UDF map.
            return _headerUdfFieldsObject ?? (_headerUdfFieldsObject = ((IUserFields)SapObject.UserFields).Fields);
        }

        /// <summary>
        /// Copies each bill-to and ship-to address map, read as a string, onto the matching
        /// property of SapObject.AddressExtension, and ignores every other map. The extension
        /// object is fetched only when at least one address map is present.
        /// </summary>
        private void SetAddressExtensions()
        {
            // Run through all our property maps
            foreach (B1BusinessObjectPropertyMap headerPropertyMap in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)headerPropertyMap.TypeAsInteger)
                {
                    // Each case reads the value as a string, whatever its type on the source
                    // object, and writes it to the extension property with the matching name.
                    case B1DocumentPropertyType.BillToAddressType:
                        GetAdressExtensionObject().BillToAddressType =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToBlock:
                        GetAdressExtensionObject().BillToBlock =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToBuilding:
                        GetAdressExtensionObject().BillToBuilding =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToCity:
                        GetAdressExtensionObject().BillToCity =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToCountry:
                        GetAdressExtensionObject().BillToCountry =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToCounty:
                        GetAdressExtensionObject().BillToCounty =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToState:
                        GetAdressExtensionObject().BillToState =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToStreet:
                        GetAdressExtensionObject().BillToStreet =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToStreetNo:
                        GetAdressExtensionObject().BillToStreetNo =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.BillToZipCode:
                        GetAdressExtensionObject().BillToZipCode =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    // The ship-to fields below follow the same pattern as the bill-to fields
                    // above.
                    case B1DocumentPropertyType.ShipToAddressType:
                        GetAdressExtensionObject().ShipToAddressType =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToBlock:
                        GetAdressExtensionObject().ShipToBlock =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToBuilding:
                        GetAdressExtensionObject().ShipToBuilding =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToCity:
                        GetAdressExtensionObject().ShipToCity =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToCountry:
                        GetAdressExtensionObject().ShipToCountry =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToCounty:
                        GetAdressExtensionObject().ShipToCounty =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToState:
                        GetAdressExtensionObject().ShipToState =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToStreet:
                        GetAdressExtensionObject().ShipToStreet =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToStreetNo:
                        GetAdressExtensionObject().ShipToStreetNo =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToZipCode:
                        GetAdressExtensionObject().ShipToZipCode =
                            B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Lazy getting of the AddressExtension - and then returning it
        /// </summary>
        /// <returns>An AddressExtension object</returns>
        private AddressExtension GetAdressExtensionObject()
        {
            // SapObject.AddressExtension is read once per document and shared by all address
            // cases.
            return _adressExtensionObject ?? (_adressExtensionObject = SapObject.AddressExtension);
        }

        /// <summary>
        /// Sets SapObject.PayToCode from the BillToCode map and SapObject.ShipToCode from the
        /// ShipToCode map. It runs first in GetBusinessObject, before the address extension is
        /// written.
        /// </summary>
        private void SetAddressCodes()
        {
            // Run through all our property maps
            foreach (B1BusinessObjectPropertyMap headerPropertyMap in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)headerPropertyMap.TypeAsInteger)
                {
                    // The BillToCode map is written to PayToCode on the SAP document, not to a
                    // property named BillToCode.
                    case B1DocumentPropertyType.BillToCode:
                        SapObject.PayToCode = B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;

                    case B1DocumentPropertyType.ShipToCode:
                        SapObject.ShipToCode = B1BusinessObjectController.GetValueAsString(headerPropertyMap, BusinessObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses between a typed document template and the drafts template according to the
        /// generation type.
        /// </summary>
        private IDocuments GetDocumentsObject()
        {
            // Get the document object based on the states we have
            switch (_generationType)
            {
                case B1DocumentGenerationType.Normal:
                    return GetNormalDocument();
                case B1DocumentGenerationType.Draft:
                    return GetDraftDocument();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the template matching the document type. Purchase quotations throw
        /// NotImplementedException, and values outside the listed cases throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private SAPbobsCOM.Documents GetNormalDocument()
        {
            // Get the document object based on the states we have
            switch (_documentType)
            {
                #region sales

                // Each sales type maps one to one onto a template under
                // B1BusinessObjects.Documents.Sales.
                case B1DocumentType.SalesQuotation:
                    return B1BusinessObjects.Documents.Sales.Quotations.TemplateObject;
                case B1DocumentType.SalesOrder:
                    return B1BusinessObjects.Documents.Sales.Orders.TemplateObject;
                case B1DocumentType.SalesDelivery:
                    return B1BusinessObjects.Documents.Sales.DeliveryNotes.TemplateObject;
                case B1DocumentType.SalesReturn:
                    return B1BusinessObjects.Documents.Sales.Returns.TemplateObject;
                case B1DocumentType.SalesDownpayment:
                    return B1BusinessObjects.Documents.Sales.DownPayment.TemplateObject;
                case B1DocumentType.SalesInvoice:
                    return B1BusinessObjects.Documents.Sales.Invoices.TemplateObject;
                case B1DocumentType.SalesCreditMemo:
                    return B1BusinessObjects.Documents.Sales.CreditNotes.TemplateObject;
                #endregion

                #region purchase
                // The type is refused only here, as a normal document; GetDraftDocument does
                // accept it.
                case B1DocumentType.PurchaseQuotation:
                    throw new NotImplementedException("20111119 - Will not be implemented untill we are 8.81 or higher specific");
                case B1DocumentType.PurchaseOrder:
                    // Each purchase type maps one to one onto a template under
                    // B1BusinessObjects.Documents.Purchase.
                    return B1BusinessObjects.Documents.Purchase.Orders.TemplateObject;
                case B1DocumentType.PurchaseDelivery:
                    return B1BusinessObjects.Documents.Purchase.DeliveryNotes.TemplateObject;
                case B1DocumentType.PurchaseReturn:
                    return B1BusinessObjects.Documents.Purchase.Returns.TemplateObject;
                case B1DocumentType.PurchaseDownpayment:
                    return B1BusinessObjects.Documents.Purchase.DownPayment.TemplateObject;
                case B1DocumentType.PurchaseInvoice:
                    return B1BusinessObjects.Documents.Purchase.Invoices.TemplateObject;
                case B1DocumentType.PurchaseCreditMemo:
                    return B1BusinessObjects.Documents.Purchase.CreditNotes.TemplateObject;
                #endregion

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Every draft starts from the same drafts template, and DocObjectCodeEx sets which
        /// document kind the draft stands for, so each document type writes its own code string
        /// below.
        /// </summary>
        private SAPbobsCOM.Documents GetDraftDocument()
        {
            // Get the document object based on the states we have
            var draftDocumentGenerator = B1BusinessObjects.Documents.Drafts.TemplateObject;

            switch (_documentType)
            {
                #region sales

                // Each case sets the code string tied to its document type and then breaks out to
                // return the draft.
                case B1DocumentType.SalesQuotation:
                    draftDocumentGenerator.DocObjectCodeEx = "23";
                    break;
                case B1DocumentType.SalesOrder:
                    draftDocumentGenerator.DocObjectCodeEx = "17";
                    break;
                case B1DocumentType.SalesDelivery:
                    draftDocumentGenerator.DocObjectCodeEx = "15";
                    break;
                case B1DocumentType.SalesReturn:
                    draftDocumentGenerator.DocObjectCodeEx = "16";
                    break;
                case B1DocumentType.SalesDownpayment:
                    draftDocumentGenerator.DocObjectCodeEx = "203";
                    break;
                case B1DocumentType.SalesInvoice:
                    draftDocumentGenerator.DocObjectCodeEx = "13";
                    break;
                case B1DocumentType.SalesCreditMemo:
                    draftDocumentGenerator.DocObjectCodeEx = "14";
                    break;

                #endregion

                #region purchase

                // Purchase quotation drafts get a code here even though GetNormalDocument throws
                // for that type.
                case B1DocumentType.PurchaseQuotation:
                    draftDocumentGenerator.DocObjectCodeEx = "540000006";
                    break;
                case B1DocumentType.PurchaseOrder:
                    draftDocumentGenerator.DocObjectCodeEx = "22";
                    break;
                case B1DocumentType.PurchaseDelivery:
                    draftDocumentGenerator.DocObjectCodeEx = "20";
                    break;
                case B1DocumentType.PurchaseReturn:
                    draftDocumentGenerator.DocObjectCodeEx = "21";
                    break;
                case B1DocumentType.PurchaseDownpayment:
                    draftDocumentGenerator.DocObjectCodeEx = "204";
                    break;
                case B1DocumentType.PurchaseInvoice:
                    draftDocumentGenerator.DocObjectCodeEx = "18";
                    break;
                case B1DocumentType.PurchaseCreditMemo:
                    draftDocumentGenerator.DocObjectCodeEx = "19";
                    break;

                #endregion

                // A value with no case throws before anything is returned, and DocObjectCodeEx
                // keeps whatever value it held.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The draft is returned with DocObjectCodeEx already set, so the filling steps that
            // follow in GetBusinessObject write into a draft of the right kind.
            return draftDocumentGenerator;
        }

        #endregion
    }
}
