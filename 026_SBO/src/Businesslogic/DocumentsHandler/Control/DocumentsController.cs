/*
 * Moves documents between the custom Document model, the DI API and XML files. Writing goes from
 * CreateSboDocuments to CreateSboDocument, which builds a DI template object from the document's
 * object type, copies header fields and then line fields onto it, and calls Add. Failures surface
 * as exceptions, which the batch method turns into messages. Reading goes the other way: the
 * object type is mapped to its header and row table names, and the extractor classes fill a
 * Document and its Lines from those tables for one DocEntry. The XML methods store and reload
 * Document objects with XmlSerializer, so a batch can be built from a folder of files; every
 * member is static and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SAPbobsCOM;
using SboDi = SBO.DI;
using SBO.Businesslogic.DocumentsHandler.Model;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
	/// <summary>
	/// Controlling object for documents interect with the database.(Document, Related information in header, Lines an so on
	/// </summary>
	public class DocumentsController
	{ 
		/// <summary>
		/// This method iterats all of the documents and adds them to the database.<br></br>
		/// Any error made are caught and a list containing any erros is returned
		/// </summary>
		/// <param name="documents">A List containing the documents to add to the database</param>
		public static List<string> CreateSboDocuments(List<Document> documents)
		{
			// The batch never stops at a failing document, because each CreateSboDocument call is
			// wrapped on its own. With three documents where the second fails, the first and third
			// are still added and the returned list holds one message. An empty input list gives
			// an empty result.
			List<string> errorMessages = new List<string>();

			foreach (var document in documents)
			{
				// The try covers template creation, field copying and Add, so a non-numeric object
				// type, a failed nullable cast or a rejected Add are all caught here and recorded
				// instead of ending the loop.
				try
				{
					CreateSboDocument(document);
				}
				catch (Exception exception)
				{
					// Concatenating the exception calls its ToString, so the message carries the
					// exception type, text and stack trace, not just Message. DocEntry is the
					// input document's key and shows which input failed.
					errorMessages.Add("Error adding document [" + document.DocEntry + "]: " + exception);					
				}
			}
			// Runs once after the whole batch, after all errors have been recorded, not once per
			// document.
			System.GC.Collect();

			// Errors are returned rather than thrown, so a caller must check the list to learn
			// whether any document failed; an empty list means every Add succeeded.
			return errorMessages;
		}

		/// <summary>
		/// This method take the structured document object and transforms it into a database record
		/// </summary>
		/// <param name="document">The document to add to the database</param>
		public static void CreateSboDocument(Document document)
		{
			// The model stores ObjectType as a string, so it is parsed to int and cast to
			// BoObjectTypes to pick the template. A non-numeric value makes Convert.ToInt32 throw
			// FormatException before anything is built, and a null string converts to 0.
			var doc = SboDi.B1BusinessObjects.Documents.GetTemplateObject((BoObjectTypes)Convert.ToInt32(document.ObjectType));

			// Header fields are copied before lines, and both before Add, because Add commits the
			// whole object in one step; nothing reaches the database before that call.
			AddHeaderDataToDocument(document, doc);
			AddLineDataToDocument(document, doc);

			// Add reports failure through a non-zero return code rather than an exception, so the
			// code turns it into an exception carrying the last DI error text. This is what lets
			// CreateSboDocuments record the failure and carry on.
			if (doc.Add() != 0)
				throw new Exception("Could not add document [" + document.DocEntry + "]: " + SboDi.GetLastError.ErrorNumberAndDescription);
		}

		/// <summary>
		/// Gets and returns the document from the database
		/// </summary>
		/// <param name="objectType">the document's BoObjectType</param>
		/// <param name="docEntry">the document's DocEntry field (key)</param>
		/// <returns>A document object</returns>
		public static Document GetDocument(BoObjectTypes objectType, int docEntry)
		{
			// The enum's underlying number is turned into its decimal string so that the string
			// overload's table lookup can match it; for example, an enum value of 13 becomes "13".
			return GetDocument(Convert.ToInt32(objectType).ToString(), docEntry);
		}

		/// <summary>
		/// Gets and returns the document from the database
		/// </summary>
		/// <param name="objectType">the document's BoObjectType</param>
		/// <param name="docEntry">the document's DocEntry field (key)</param>
		/// <returns>A document object</returns>
		public static Document GetDocument(string objectType, int docEntry)
		{
			// Throws ArgumentOutOfRangeException for an unknown object type before any table is
			// read. Only the Header and Rows names are used here; the other table names in the
			// result are not read by this method.
			var tableData = GetRelatedTableNamesFromObjectType(objectType);

			// The header extractor creates the Document, and the line extractor then reads the
			// rows table with the same docEntry, so header and lines always come from the same
			// key.
			var document = DocumentHeaderDataExtractor.GetDocumentHeaderData(tableData.Header, docEntry);
			document.Lines = DocumentLineDataExtractor.GetDocumentLineData(tableData.Rows, docEntry);

			return document;
		}

		/// <summary>
		/// Adds the header data to the actual SBO document
		/// </summary>
		/// <param name="document">Customs document object</param>
		/// <param name="doc">The SBO document to add the data to </param>
		private static void AddHeaderDataToDocument(Document document, IDocuments doc)
		{
			// Every assignment below follows one rule: a value is copied only when present,
			// otherwise the DI object keeps what it already holds. Strings count as present when
			// non-empty, nullable numbers when non-null, and dates when non-null and not
			// DateTime.MinValue.
			if (!String.IsNullOrEmpty(document.Address)) doc.Address = document.Address;
			if (!String.IsNullOrEmpty(document.Address2)) doc.Address2 = document.Address2;
			if (!String.IsNullOrEmpty(document.AgentCode)) doc.AgentCode = document.AgentCode;
			// Flag strings map to BoYesNoEnum by exact, case-sensitive comparison. Only "Y" gives
			// tYES; any other non-empty text, such as "N", "y" or "Yes", gives tNO.
			if (!String.IsNullOrEmpty(document.ApplyTaxOnFirstInstallment)) doc.ApplyTaxOnFirstInstallment = (document.ApplyTaxOnFirstInstallment == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.ArchiveNonremovableSalesQuotation)) doc.ArchiveNonremovableSalesQuotation = (document.ArchiveNonremovableSalesQuotation == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.BlockDunning)) doc.BlockDunning = (document.BlockDunning == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.Box1099)) doc.Box1099 = document.Box1099;
			if (!String.IsNullOrEmpty(document.BpChannelCode)) doc.BPChannelCode = document.BpChannelCode;
			// Nullable ints and doubles are unboxed with an explicit cast, and the null check in
			// front keeps that cast from throwing InvalidOperationException.
			if (document.BpChannelContact != null) doc.BPChannelContact = (int)document.BpChannelContact;
			if (document.BpLIdAssignedToInvoice != null) doc.BPL_IDAssignedToInvoice = (int)document.BpLIdAssignedToInvoice;
			// DateTime.MinValue is treated the same as null, so an unset date in the model never
			// overwrites the template's date.
			if (document.CancelDate != null)
				if (document.CancelDate != DateTime.MinValue) doc.CancelDate = (DateTime)document.CancelDate;
			if (!String.IsNullOrEmpty(document.CardCode)) doc.CardCode = document.CardCode;
			if (!String.IsNullOrEmpty(document.CardName)) doc.CardName = document.CardName;
			if (!String.IsNullOrEmpty(document.CentralBankIndicator)) doc.CentralBankIndicator = document.CentralBankIndicator;
			if (document.ClosingDate != null)
				if (document.ClosingDate != DateTime.MinValue) doc.ClosingDate = (DateTime)document.ClosingDate;
			if (!String.IsNullOrEmpty(document.ClosingRemarks)) doc.ClosingRemarks = document.ClosingRemarks;
			if (!String.IsNullOrEmpty(document.Comments)) doc.Comments = document.Comments;
			if (!String.IsNullOrEmpty(document.Confirmed)) doc.Confirmed = (document.Confirmed == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (document.ContactPersonCode != null) doc.ContactPersonCode = (int)document.ContactPersonCode;
			if (!String.IsNullOrEmpty(document.ControlAccount)) doc.ControlAccount = document.ControlAccount;
			if (!String.IsNullOrEmpty(document.DeferredTax)) doc.DeferredTax = (document.DeferredTax == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			// For double fields only null is skipped, so a DiscountPercent of 0 is written. This
			// differs from the owner and GTS codes further down, where 0 is also skipped.
			if (document.DiscountPercent != null) doc.DiscountPercent = (double)document.DiscountPercent;
			if (!String.IsNullOrEmpty(document.DocCurrency)) doc.DocCurrency = document.DocCurrency;
			if (document.DocDate != null)
				if (document.DocDate != DateTime.MinValue) doc.DocDate = (DateTime)document.DocDate;
			if (document.DocDueDate != null)
				if (document.DocDueDate != DateTime.MinValue) doc.DocDueDate = (DateTime)document.DocDueDate;
			// When HandWritten is empty, neither DocNum nor Series is touched, and the template's
			// numbering applies.
			if (!String.IsNullOrEmpty(document.HandWritten))
				if (document.HandWritten == "Y")
				{
					// A handwritten document takes its number from the model, so DocNum must be
					// non-null here or the cast throws. Series is set to -1 alongside it, which
					// means the model's Series value is ignored in this branch.
					doc.HandWritten = BoYesNoEnum.tYES;
					doc.DocNum = (int)document.DocNum;
					doc.Series = -1;
				}
				else
				{
					doc.HandWritten = BoYesNoEnum.tNO;
					// Only a non-handwritten document uses the model's Series, and only when it is
					// set.
					if (document.Series != null) doc.Series = (int)document.Series;
				}
			// DocObjectCodeEx is set from the same ObjectType string that chose the template in
			// CreateSboDocument.
			if (!String.IsNullOrEmpty(document.ObjectType)) doc.DocObjectCodeEx = document.ObjectType;
			if (document.DocRate != null) doc.DocRate = (double)document.DocRate;
			// Unlike the surrounding fields, DocTime is set unconditionally: its string form goes
			// through B1Time to produce the DateTime that the DI property takes.
			doc.DocTime = new B1Time(document.DocTime.ToString()).GetAsDateTime();
			if (document.DocTotal != null) doc.DocTotal = (double)document.DocTotal;
			if (document.DocTotalFc != null) doc.DocTotalFc = (double)document.DocTotalFc;
			// DocType is always forced to items whatever the model holds, so no other document
			// type is created here.
			doc.DocType = BoDocumentTypes.dDocument_Items;
			// DocumentsOwner, GtsChecker and GtsPayee skip both null and 0, so a zero in the model
			// leaves the DI value in place instead of setting code 0.
			if (document.DocumentsOwner != null) if (document.DocumentsOwner != 0) doc.DocumentsOwner = (int)document.DocumentsOwner;
			if (document.DownPaymentAmount != null) doc.DownPaymentAmount = (double)document.DownPaymentAmount;
			if (document.DownpaymentAmountFc != null) doc.DownPaymentAmountFC = (double)document.DownpaymentAmountFc;
			if (document.DownpaymentAmountSc != null) doc.DownPaymentAmountSC = (double)document.DownpaymentAmountSc;
			if (document.DownPaymentPercentage != null) doc.DownPaymentPercentage = (double)document.DownPaymentPercentage;
			// "0" selects a down payment request; any other non-empty value, including "1" or "X",
			// selects a down payment invoice.
			if (!String.IsNullOrEmpty(document.DownPaymentType)) doc.DownPaymentType = (document.DownPaymentType == "0") ? DownPaymentTypeEnum.dptRequest : DownPaymentTypeEnum.dptInvoice;
			if (document.ExemptionValidityDateFrom != null)
				if (document.ExemptionValidityDateFrom != DateTime.MinValue) doc.ExemptionValidityDateFrom = (DateTime)document.ExemptionValidityDateFrom;
			if (document.ExemptionValidityDateTo != null)
				if (document.ExemptionValidityDateTo != DateTime.MinValue) doc.ExemptionValidityDateTo = (DateTime)document.ExemptionValidityDateTo;
			if (!String.IsNullOrEmpty(document.ExternalCorrectedDocNum)) doc.ExternalCorrectedDocNum = document.ExternalCorrectedDocNum;
			if (!String.IsNullOrEmpty(document.FederalTaxId)) doc.FederalTaxID = document.FederalTaxId;
			if (document.FolioNumber != null) doc.FolioNumber = (int)document.FolioNumber;
			if (!String.IsNullOrEmpty(document.FolioPrefixString)) doc.FolioPrefixString = document.FolioPrefixString;
			if (document.Form1099 != null) doc.Form1099 = (int)document.Form1099;
			if (document.GtsChecker != null) if (document.GtsChecker != 0) doc.GTSChecker = (int)document.GtsChecker;
			if (document.GtsPayee != null) if (document.GtsPayee != 0) doc.GTSPayee = (int)document.GtsPayee;
			if (document.ImportFileNum != null) doc.ImportFileNum = (int)document.ImportFileNum;
			if (!String.IsNullOrEmpty(document.Indicator)) doc.Indicator = document.Indicator;
			if (!String.IsNullOrEmpty(document.InsuranceOperation347))
				doc.InsuranceOperation347 = (document.InsuranceOperation347 == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.IsPayToBank))
				doc.IsPayToBank = (document.IsPayToBank == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.JournalMemo)) doc.JournalMemo = document.JournalMemo;
			if (document.LanguageCode != null) doc.LanguageCode = (int)document.LanguageCode;
			if (!String.IsNullOrEmpty(document.ManualNumber)) doc.ManualNumber = document.ManualNumber;
			if (!String.IsNullOrEmpty(document.MaximumCashDiscount))
				doc.MaximumCashDiscount = (document.MaximumCashDiscount == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.NumAtCard)) doc.NumAtCard = document.NumAtCard;
			if (document.NumberOfInstallments != null) doc.NumberOfInstallments = (int)document.NumberOfInstallments;
			if (!String.IsNullOrEmpty(document.OpeningRemarks)) doc.OpeningRemarks = document.OpeningRemarks;
			if (!String.IsNullOrEmpty(document.PartialSupply))
				doc.PartialSupply = (document.PartialSupply == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.PaymentBlock))
				doc.PaymentBlock = (document.PaymentBlock == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (document.PaymentBlockEntry != null) doc.PaymentBlockEntry = (int)document.PaymentBlockEntry;
			if (document.PaymentGroupCode != null) doc.PaymentGroupCode = (int)document.PaymentGroupCode;
			if (!String.IsNullOrEmpty(document.PaymentMethod)) doc.PaymentMethod = document.PaymentMethod;
			if (!String.IsNullOrEmpty(document.PaymentReference)) doc.PaymentReference = document.PaymentReference;
			if (!String.IsNullOrEmpty(document.PayToBankAccountNo)) doc.PayToBankAccountNo = document.PayToBankAccountNo;
			if (!String.IsNullOrEmpty(document.PayToBankBranch)) doc.PayToBankBranch = document.PayToBankBranch;
			if (!String.IsNullOrEmpty(document.PayToBankCode)) doc.PayToBankCode = document.PayToBankCode;
			if (!String.IsNullOrEmpty(document.PayToBankCountry)) doc.PayToBankCountry = document.PayToBankCountry;
			if (!String.IsNullOrEmpty(document.PayToCode)) doc.PayToCode = document.PayToCode;
			if (!String.IsNullOrEmpty(document.Pick)) doc.Pick = (document.Pick == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.PickRemark)) doc.PickRemark = document.PickRemark;
			// Printed is stored as a code string: "1" maps to psYes, "2" to psRedistribute, and
			// any other non-empty value to psNo.
			if (!String.IsNullOrEmpty(document.Printed))
				switch (document.Printed)
				{
					case "1":
						doc.Printed = PrintStatusEnum.psYes;
						break;
					case "2":
						doc.Printed = PrintStatusEnum.psRedistribute;
						break;
					default:
						doc.Printed = PrintStatusEnum.psNo;
						break;
				}
			if (!String.IsNullOrEmpty(document.Project)) doc.Project = document.Project;
			if (!String.IsNullOrEmpty(document.Reference1)) doc.Reference1 = document.Reference1;
			if (!String.IsNullOrEmpty(document.Reference2)) doc.Reference2 = document.Reference2;
			if (document.RequriedDate != null)
				if (document.RequriedDate != DateTime.MinValue) doc.RequriedDate = (DateTime)document.RequriedDate;
			if (!String.IsNullOrEmpty(document.ReserveInvoice))
				doc.ReserveInvoice = (document.ReserveInvoice == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.RevisionPo))
				doc.RevisionPo = (document.RevisionPo == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.Rounding))
				doc.Rounding = (document.Rounding == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (document.RoundingDiffAmount != null) doc.RoundingDiffAmount = (double)document.RoundingDiffAmount;
			if (document.SalesPersonCode != null) doc.SalesPersonCode = (int)document.SalesPersonCode;
			if (document.SequenceCode != null) doc.SequenceCode = (int)document.SequenceCode;
			if (!String.IsNullOrEmpty(document.SequenceModel)) doc.SequenceModel = document.SequenceModel;
			if (document.SequenceSerial != null) doc.SequenceSerial = (int)document.SequenceSerial;
			if (!String.IsNullOrEmpty(document.SeriesString)) doc.SeriesString = document.SeriesString;
			if (document.ServiceGrossProfitPercent != null)
				doc.ServiceGrossProfitPercent = (double)document.ServiceGrossProfitPercent;
			if (!String.IsNullOrEmpty(document.ShipToCode)) doc.ShipToCode = document.ShipToCode;
			if (!String.IsNullOrEmpty(document.ShowScn)) doc.ShowSCN = (document.ShowScn == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.SubSeriesString)) doc.SubSeriesString = document.SubSeriesString;
			// SummeryType follows the same code-string pattern: "1" is by items, "2" is by
			// documents, and anything else non-empty is no summary.
			if (!String.IsNullOrEmpty(document.SummeryType))
				switch (document.SummeryType)
				{
					case "1":
						doc.SummeryType = BoDocSummaryTypes.dByItems;
						break;
					case "2":
						doc.SummeryType = BoDocSummaryTypes.dByDocuments;
						break;
					default:
						doc.SummeryType = BoDocSummaryTypes.dNoSummary;
						break;
				}
			if (document.TaxDate != null)
				if (document.TaxDate != DateTime.MinValue) doc.TaxDate = (DateTime)document.TaxDate;
			if (!String.IsNullOrEmpty(document.TaxExemptionLetterNum)) doc.TaxExemptionLetterNum = document.TaxExemptionLetterNum;
			if (!String.IsNullOrEmpty(document.TrackingNumber)) doc.TrackingNumber = document.TrackingNumber;
			if (document.TransportationsCode != null) doc.TransportationCode = (int)document.TransportationsCode;
			if (!String.IsNullOrEmpty(document.UseCorrectionVatGroup))
				doc.UseCorrectionVATGroup = (document.UseCorrectionVatGroup == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (!String.IsNullOrEmpty(document.UseShpdGoodsAct))
				doc.UseShpdGoodsAct = (document.UseShpdGoodsAct == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			if (document.VatDate != null)
				if (document.VatDate != DateTime.MinValue) doc.VatDate = (DateTime)document.VatDate;
			if (document.VatPercent != null) doc.VatPercent = (double)document.VatPercent;

			// Header UDF ids are given the "U_" prefix before lookup, so "Region" becomes
			// "U_Region" while "U_Region" stays unchanged. The new id is written back into the
			// model's udf object, which changes the input Document. The StartsWith check keeps a
			// second call from producing "U_U_Region".
			foreach (var udf in document.Udfs)
			{
				if (!udf.Id.StartsWith("U_")) udf.Id = "U_" + udf.Id;
				// The field is looked up by id through Item, so the id must name a user field on
				// the header; GetValueAsObject supplies the value to store.
				doc.UserFields.Fields.Item(udf.Id).Value = udf.Value.GetValueAsObject();
			}
		}

		/// <summary>
		/// Adds the line data to the actual SBO document
		/// </summary>
		/// <param name="document">Customs document object</param>
		/// <param name="doc">The SBO document to add the data to </param>
		private static void AddLineDataToDocument(Document document, IDocuments doc)
		{
			// The DI lines collection is held in a local, and each setter below writes to
			// whichever line is current.
			var docLines = doc.Lines;

			// The template already holds one line, so the first model line fills it and each later
			// line is preceded by Add. For three model lines the sequence is fill, Add, fill, Add,
			// fill, which makes two Add calls. With no model lines the loop does nothing and that
			// initial line stays untouched.
			var skipAddFirst = true;
			// Model lines are written in list order, so line positions in the DI document follow
			// the order of document.Lines.
			foreach (var line in document.Lines)
			{
				if (skipAddFirst) skipAddFirst = false;
				else docLines.Add();

				// Line fields use the same presence rules as the header: non-empty strings,
				// non-null numbers, and dates that are neither null nor DateTime.MinValue.
				if (!String.IsNullOrEmpty(line.AccountCode)) docLines.AccountCode = line.AccountCode;
				if (line.ActualDeliveryDate != null)
					if (line.ActualDeliveryDate != DateTime.MinValue)
						docLines.ActualDeliveryDate = (DateTime)line.ActualDeliveryDate;
				if (!String.IsNullOrEmpty(line.Address)) docLines.Address = line.Address;
				if (!String.IsNullOrEmpty(line.BackOrder))
					docLines.BackOrder = (line.BackOrder == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				if (!String.IsNullOrEmpty(line.BarCode)) docLines.BarCode = line.BarCode;
				// A base document link is set only when BaseEntry is non-null and non-zero.
				// BaseLine and BaseType are then cast without their own check, so both must be set
				// whenever BaseEntry is, or the cast throws.
				if (line.BaseEntry != null)
					if (line.BaseEntry != 0)
					{
						docLines.BaseEntry = (int)line.BaseEntry;
						docLines.BaseLine = (int)line.BaseLine;
						docLines.BaseType = (int)line.BaseType;
					}
				if (!String.IsNullOrEmpty(line.CfopCode)) docLines.CFOPCode = line.CfopCode;
				if (!String.IsNullOrEmpty(line.ChangeAssemblyBoMWarehouse))
					docLines.ChangeAssemlyBoMWarehouse = line.ChangeAssemblyBoMWarehouse;
				if (!String.IsNullOrEmpty(line.CogsAccountCode)) docLines.COGSAccountCode = line.CogsAccountCode;
				if (!String.IsNullOrEmpty(line.CogsCostingCode)) docLines.COGSCostingCode = line.CogsCostingCode;
				if (line.CommissionPercent != null) docLines.CommisionPercent = (double)line.CommissionPercent;
				if (!String.IsNullOrEmpty(line.ConsumerSalesForecast))
					docLines.ConsumerSalesForecast = (line.ConsumerSalesForecast == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				// "0" maps to ciis_Was and any other non-empty value to ciis_ShouldBe.
				if (!String.IsNullOrEmpty(line.CorrectionInvoiceItem))
					docLines.CorrectionInvoiceItem = (line.CorrectionInvoiceItem == "0")
						? BoCorInvItemStatus.ciis_Was
						: BoCorInvItemStatus.ciis_ShouldBe;
				if (line.CorrInvAmountToDiffAcct != null)
					docLines.CorrInvAmountToDiffAcct = (double)line.CorrInvAmountToDiffAcct;
				if (line.CorrInvAmountToStock != null)
					docLines.CorrInvAmountToStock = (double)line.CorrInvAmountToStock;
				if (!String.IsNullOrEmpty(line.CostingCode)) docLines.CostingCode = line.CostingCode;
				if (!String.IsNullOrEmpty(line.CostingCode2)) docLines.CostingCode2 = line.CostingCode2;
				if (!String.IsNullOrEmpty(line.CostingCode3)) docLines.CostingCode3 = line.CostingCode3;
				if (!String.IsNullOrEmpty(line.CostingCode4)) docLines.CostingCode4 = line.CostingCode4;
				if (!String.IsNullOrEmpty(line.CostingCode5)) docLines.CostingCode5 = line.CostingCode5;
				if (!String.IsNullOrEmpty(line.CountryOrg)) docLines.CountryOrg = line.CountryOrg;
				if (!String.IsNullOrEmpty(line.CstCode)) docLines.CSTCode = line.CstCode;
				if (!String.IsNullOrEmpty(line.Currency)) docLines.Currency = line.Currency;

				if (!String.IsNullOrEmpty(line.DeferredTax))
					docLines.DeferredTax = (line.DeferredTax == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				if (line.DiscountPercent != null) docLines.DiscountPercent = (double)line.DiscountPercent;
				if (!String.IsNullOrEmpty(line.DistributeExpense))
					docLines.DistributeExpense = (line.DistributeExpense == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				if (line.ExciseAmount != null) docLines.ExciseAmount = (double)line.ExciseAmount;
				if (!String.IsNullOrEmpty(line.ExLineNo)) docLines.ExLineNo = line.ExLineNo;
				if (line.Factor1 != null) docLines.Factor1 = (double)line.Factor1;
				if (line.Factor2 != null) docLines.Factor2 = (double)line.Factor2;
				if (line.Factor3 != null) docLines.Factor3 = (double)line.Factor3;
				if (line.Factor4 != null) docLines.Factor4 = (double)line.Factor4;
				if (!String.IsNullOrEmpty(line.FreeTxt)) docLines.FreeText = line.FreeTxt;
				if (line.GrossBase != null) docLines.GrossBase = (int)line.GrossBase;
				if (line.GrossBuyPrice != null) docLines.GrossBuyPrice = (double)line.GrossBuyPrice;
				if (line.GrossProfitTotalBasePrice != null)
					docLines.GrossProfitTotalBasePrice = (double)line.GrossProfitTotalBasePrice;
				if (line.Height1 != null) docLines.Height1 = (double)line.Height1;
				if (line.Height2 != null) docLines.Height2 = (double)line.Height2;
				if (line.Height1Unit != null) docLines.Hight1Unit = (int)line.Height1Unit;
				if (line.Height2Unit != null) docLines.Height2Unit = (int)line.Height2Unit;
				if (!String.IsNullOrEmpty(line.ItemCode)) docLines.ItemCode = line.ItemCode;
				if (!String.IsNullOrEmpty(line.ItemDescription)) docLines.ItemDescription = line.ItemDescription;
				if (!String.IsNullOrEmpty(line.ItemDetails)) docLines.ItemDetails = line.ItemDetails;
				if (line.Length1 != null) docLines.Lengh1 = (double)line.Length1;
				if (line.Length1Unit != null) docLines.Lengh1Unit = (int)line.Length1Unit;
				if (line.Length2 != null) docLines.Lengh2 = (double)line.Length2;
				if (line.Length2Unit != null) docLines.Lengh2Unit = (int)line.Length2Unit;
				// LineStatus codes: "1" is closed, "2" is paid, "3" is delivered, and any other
				// non-empty value is open.
				if (!String.IsNullOrEmpty(line.LineStatus))
					switch (line.LineStatus)
					{
						case "1":
							docLines.LineStatus = BoStatus.bost_Close;
							break;
						case "2":
							docLines.LineStatus = BoStatus.bost_Paid;
							break;
						case "3":
							docLines.LineStatus = BoStatus.bost_Delivered;
							break;
						default:
							docLines.LineStatus = BoStatus.bost_Open;
							break;
					}
				if (line.LineTotal != null) docLines.LineTotal = (double)line.LineTotal;
				// Only "R" gives a regular line; any other non-empty value, such as "T", makes it
				// a text line.
				if (!String.IsNullOrEmpty(line.LineType))
					docLines.LineType = (line.LineType == "R") ? BoDocLineType.dlt_Regular : BoDocLineType.dlt_Text;
				if (line.LocationCode != null) docLines.LocationCode = (int)line.LocationCode;
				if (!String.IsNullOrEmpty(line.MessureUnit)) docLines.MeasureUnit = line.MessureUnit;
				if (line.Price != null) docLines.Price = (double)line.Price;
				if (line.PriceAfterVat != null) docLines.PriceAfterVAT = (double)line.PriceAfterVat;
				if (!String.IsNullOrEmpty(line.ProjectCode)) docLines.ProjectCode = line.ProjectCode;
				// Quantity, prices and totals are each copied on their own when set; none is
				// derived from another here.
				if (line.Quantity != null) docLines.Quantity = (double)line.Quantity;
				if (line.Rate != null) docLines.Rate = (double)line.Rate;
				if (line.RowTotalFc != null) docLines.RowTotalFC = (double)line.RowTotalFc;
				if (line.SalesPersonCode != null) docLines.SalesPersonCode = (int)line.SalesPersonCode;
				if (!String.IsNullOrEmpty(line.SerialNum)) docLines.SerialNum = line.SerialNum;
				// Like the header dates, ShipDate is skipped when null or DateTime.MinValue.
				if (line.ShipDate != null) if (line.ShipDate != DateTime.MinValue) docLines.ShipDate = (DateTime)line.ShipDate;
				if (line.ShippingMethod != null) docLines.ShippingMethod = (int)line.ShippingMethod;
				if (!String.IsNullOrEmpty(line.ShipToCode)) docLines.ShipToCode = line.ShipToCode;
				if (!String.IsNullOrEmpty(line.SupplierCatNum)) docLines.SupplierCatNum = line.SupplierCatNum;
				if (!String.IsNullOrEmpty(line.Sww)) docLines.SWW = line.Sww;
				if (!String.IsNullOrEmpty(line.TaxCode)) docLines.TaxCode = line.TaxCode;
				// TaxLiable comes from the line's TaxStatus; WTLiable is set from WtLiable further down.
				if (!String.IsNullOrEmpty(line.TaxStatus))
					docLines.TaxLiable = (line.TaxStatus == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				if (!String.IsNullOrEmpty(line.TaxOnly))
					docLines.TaxOnly = (line.TaxOnly == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				if (line.TaxPercentagePerRow != null) docLines.TaxPercentagePerRow = (double)line.TaxPercentagePerRow;
				// TaxType codes: "1" is no tax, "2" is use tax, and any other non-empty value is
				// taxable.
				if (!String.IsNullOrEmpty(line.TaxType))
					switch (line.TaxType)
					{
						case "1":
							docLines.TaxType = BoTaxTypes.tt_No;
							break;
						case "2":
							docLines.TaxType = BoTaxTypes.tt_UseTax;
							break;
						default:
							docLines.TaxType = BoTaxTypes.tt_Yes;
							break;
					}
				// "0" maps to botrntComplete and any other non-empty value to botrntReject.
				if (!String.IsNullOrEmpty(line.TransactionType))
					docLines.TransactionType = (line.TransactionType == "0")
						? BoTransactionTypeEnum.botrntComplete
						: BoTransactionTypeEnum.botrntReject;
				if (line.UnitPrice != null) docLines.UnitPrice = (double)line.UnitPrice;
				if (line.UnitOfMessure != null) docLines.UnitsOfMeasurment = (double)line.UnitOfMessure;
				if (line.Usage != null) docLines.Usage = line.Usage.ToString(); // Usage is an enum, however it is also presented as an int. Weird SAP ...
				if (!String.IsNullOrEmpty(line.UseBaseUnits))
					docLines.UseBaseUnits = (line.UseBaseUnits == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				if (!String.IsNullOrEmpty(line.VatGroup)) docLines.VatGroup = line.VatGroup;
				if (!String.IsNullOrEmpty(line.VendorNum)) docLines.VendorNum = line.VendorNum;
				if (line.Volume != null) docLines.Volume = (double)line.Volume;
				if (line.VolumeUnit != null) docLines.VolumeUnit = (int)line.VolumeUnit;
				if (!String.IsNullOrEmpty(line.WarehouseCode)) docLines.WarehouseCode = line.WarehouseCode;
				if (line.Weight1 != null) docLines.Weight1 = (double)line.Weight1;
				if (line.Weight1Unit != null) docLines.Weight1Unit = (int)line.Weight1Unit;
				if (line.Weight2 != null) docLines.Weight2 = (double)line.Weight2;
				if (line.Weight2Unit != null) docLines.Weight2Unit = (int)line.Weight2Unit;
				if (line.Width1 != null) docLines.Width1 = (double)line.Width1;
				if (line.Width1Unit != null) docLines.Width1Unit = (int)line.Width1Unit;
				if (line.Width2 != null) docLines.Width2 = (double)line.Width2;
				if (line.Width2Unit != null) docLines.Width2Unit = (int)line.Width2Unit;
				if (!String.IsNullOrEmpty(line.WtLiable))
					docLines.WTLiable = (line.WtLiable == "Y") ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

				// Line UDF ids go to Item exactly as stored, with no "U_" prefix added, so unlike
				// header UDFs they must already be the full field names.
				foreach (var udf in line.Udfs) docLines.UserFields.Fields.Item(udf.Id).Value = udf.Value.GetValueAsObject();
			}
		}

		/// <summary>
		/// This method takes a unique object type string id and returns a DocumentTableNames object that contains the three
		///	tables related to a document object.<br></br>
		/// </summary>
		/// <param name="objectType">The document's object type as a string </param>
		/// <returns>DocumentTableNames object that holds the table names for Base header table, rows, and freight</returns>
		public static DocumentTableNames GetRelatedTableNamesFromObjectType(string objectType)
		{
			// Maps an object type code to the set of table names that hold that document. Each
			// case sets a header table and numbered companion tables that share one stem; for
			// example, "23" gives header OQUT, rows QUT1, and QUT2 up to QUT12. The match is on
			// the exact string, so "013" or " 13" fall to the default and throw.
			var tableData = new DocumentTableNames();

			switch (objectType)
			{
				case "23":
					tableData.Header = "OQUT";
					tableData.Rows = "QUT1";
					tableData.FreightRows = "QUT2";
					tableData.Freight = "QUT3";
					tableData.TaxAmountPerDocument = "QUT4";
					tableData.WithHoldingTax = "QUT5";
					tableData.Installments = "QUT6";
					tableData.DeliveryPackages = "QUT7";
					tableData.ItemsInPackage = "QUT8";
					tableData.DrawnDpm = "QUT9";
					tableData.RowStructure = "QUT10";
					tableData.TaxExtension = "QUT12";
					break;
				case "17":
					tableData.Header = "ORDR";
					tableData.Rows = "RDR1";
					tableData.FreightRows = "RDR2";
					tableData.Freight = "RDR3";
					tableData.TaxAmountPerDocument = "RDR4";
					tableData.WithHoldingTax = "RDR5";
					tableData.Installments = "RDR6";
					tableData.DeliveryPackages = "RDR7";
					tableData.ItemsInPackage = "RDR8";
					tableData.DrawnDpm = "RDR9";
					tableData.RowStructure = "RDR10";
					tableData.TaxExtension = "RDR12";
					break;
				case "15":
					tableData.Header = "ODLN";
					tableData.Rows = "DLN1";
					tableData.FreightRows = "DLN2";
					tableData.Freight = "DLN3";
					tableData.TaxAmountPerDocument = "DLN4";
					tableData.WithHoldingTax = "DLN5";
					tableData.Installments = "DLN6";
					tableData.DeliveryPackages = "DLN7";
					tableData.ItemsInPackage = "DLN8";
					tableData.DrawnDpm = "DLN9";
					tableData.RowStructure = "DLN10";
					tableData.TaxExtension = "DLN12";
					break;
				case "16":
					tableData.Header = "ORDN";
					tableData.Rows = "RDN1";
					tableData.FreightRows = "RDN2";
					tableData.Freight = "RDN3";
					tableData.TaxAmountPerDocument = "RDN4";
					tableData.WithHoldingTax = "RDN5";
					tableData.Installments = "RDN6";
					tableData.DeliveryPackages = "RDN7";
					tableData.ItemsInPackage = "RDN8";
					tableData.DrawnDpm = "RDN9";
					tableData.RowStructure = "RDN10";
					tableData.TaxExtension = "RDN12";
					break;
				// This case and "204" set no TaxExtension name, so that field keeps whatever
				// DocumentTableNames starts with.
				case "203":
					tableData.Header = "ODPI";
					tableData.Rows = "DPI1";
					tableData.FreightRows = "DPI2";
					tableData.Freight = "DPI3";
					tableData.TaxAmountPerDocument = "DPI4";
					tableData.WithHoldingTax = "DPI5";
					tableData.Installments = "DPI6";
					tableData.DeliveryPackages = "DPI7";
					tableData.ItemsInPackage = "DPI8";
					tableData.DrawnDpm = "DPI9";
					tableData.RowStructure = "DPI10";
					break;
				case "13":
					tableData.Header = "OINV";
					tableData.Rows = "INV1";
					tableData.FreightRows = "INV2";
					tableData.Freight = "INV3";
					tableData.TaxAmountPerDocument = "INV4";
					tableData.WithHoldingTax = "INV5";
					tableData.Installments = "INV6";
					tableData.DeliveryPackages = "INV7";
					tableData.ItemsInPackage = "INV8";
					tableData.DrawnDpm = "INV9";
					tableData.RowStructure = "INV10";
					// DrawnDpmDetail is filled only for object type "13"; every other case leaves
					// it unset.
					tableData.DrawnDpmDetail = "INV11";
					tableData.TaxExtension = "INV12";
					break;
				case "14":
					tableData.Header = "ORIN";
					tableData.Rows = "RIN1";
					tableData.FreightRows = "RIN2";
					tableData.Freight = "RIN3";
					tableData.TaxAmountPerDocument = "RIN4";
					tableData.WithHoldingTax = "RIN5";
					tableData.Installments = "RIN6";
					tableData.DeliveryPackages = "RIN7";
					tableData.ItemsInPackage = "RIN8";
					tableData.DrawnDpm = "RIN9";
					tableData.RowStructure = "RIN10";
					tableData.TaxExtension = "RIN12";
					break;
				case "1470000113":
					tableData.Header = "OPRQ";
					tableData.Rows = "PRQ1";
					tableData.FreightRows = "PRQ2";
					tableData.Freight = "PRQ3";
					tableData.TaxAmountPerDocument = "PRQ4";
					tableData.WithHoldingTax = "PRQ5";
					tableData.Installments = "PRQ6";
					tableData.DeliveryPackages = "PRQ7";
					tableData.ItemsInPackage = "PRQ8";
					tableData.DrawnDpm = "PRQ9";
					tableData.RowStructure = "PRQ10";
					tableData.TaxExtension = "PRQ12";
					break;
				case "540000006":
					tableData.Header = "OPQT";
					tableData.Rows = "PQT1";
					tableData.FreightRows = "PQT2";
					tableData.Freight = "PQT3";
					tableData.TaxAmountPerDocument = "PQT4";
					tableData.WithHoldingTax = "PQT5";
					tableData.Installments = "PQT6";
					tableData.DeliveryPackages = "PQT7";
					tableData.ItemsInPackage = "PQT8";
					tableData.DrawnDpm = "PQT9";
					tableData.RowStructure = "PQT10";
					tableData.TaxExtension = "PQT12";
					break;
				case "22":
					tableData.Header = "OPOR";
					tableData.Rows = "POR1";
					tableData.FreightRows = "POR2";
					tableData.Freight = "POR3";
					tableData.TaxAmountPerDocument = "POR4";
					tableData.WithHoldingTax = "POR5";
					tableData.Installments = "POR6";
					tableData.DeliveryPackages = "POR7";
					tableData.ItemsInPackage = "POR8";
					tableData.DrawnDpm = "POR9";
					tableData.RowStructure = "POR10";
					tableData.TaxExtension = "POR12";
					break;
				case "20":
					tableData.Header = "OPDN";
					tableData.Rows = "PDN1";
					tableData.FreightRows = "PDN2";
					tableData.Freight = "PDN3";
					tableData.TaxAmountPerDocument = "PDN4";
					tableData.WithHoldingTax = "PDN5";
					tableData.Installments = "PDN6";
					tableData.DeliveryPackages = "PDN7";
					tableData.ItemsInPackage = "PDN8";
					tableData.DrawnDpm = "PDN9";
					tableData.RowStructure = "PDN10";
					tableData.TaxExtension = "PDN12";
					break;
				case "21":
					tableData.Header = "ORPD";
					tableData.Rows = "RPD1";
					tableData.FreightRows = "RPD2";
					tableData.Freight = "RPD3";
					tableData.TaxAmountPerDocument = "RPD4";
					tableData.WithHoldingTax = "RPD5";
					tableData.Installments = "RPD6";
					tableData.DeliveryPackages = "RPD7";
					tableData.ItemsInPackage = "RPD8";
					tableData.DrawnDpm = "RPD9";
					tableData.RowStructure = "RPD10";
					tableData.TaxExtension = "RPD12";
					break;
				case "204":
					tableData.Header = "ODPO";
					tableData.Rows = "DPO1";
					tableData.FreightRows = "DPO2";
					tableData.Freight = "DPO3";
					tableData.TaxAmountPerDocument = "DPO4";
					tableData.WithHoldingTax = "DPO5";
					tableData.Installments = "DPO6";
					tableData.DeliveryPackages = "DPO7";
					tableData.ItemsInPackage = "DPO8";
					tableData.DrawnDpm = "DPO9";
					tableData.RowStructure = "DPO10";
					break;
				case "18":
					tableData.Header = "OPCH";
					tableData.Rows = "PCH1";
					tableData.FreightRows = "PCH2";
					tableData.Freight = "PCH3";
					tableData.TaxAmountPerDocument = "PCH4";
					tableData.WithHoldingTax = "PCH5";
					tableData.Installments = "PCH6";
					tableData.DeliveryPackages = "PCH7";
					tableData.ItemsInPackage = "PCH8";
					tableData.DrawnDpm = "PCH9";
					tableData.RowStructure = "PCH10";
					tableData.TaxExtension = "PCH12";
					break;
				case "19":
					tableData.Header = "ORPC";
					tableData.Rows = "RPC1";
					tableData.FreightRows = "RPC2";
					tableData.Freight = "RPC3";
					tableData.TaxAmountPerDocument = "RPC4";
					tableData.WithHoldingTax = "RPC5";
					tableData.Installments = "RPC6";
					tableData.DeliveryPackages = "RPC7";
					tableData.ItemsInPackage = "RPC8";
					tableData.DrawnDpm = "RPC9";
					tableData.RowStructure = "RPC10";
					tableData.TaxExtension = "RPC12";
					break;
				default:
					// An unknown code throws rather than returning a partly filled
					// DocumentTableNames, so callers such as GetDocument fail before any table is
					// read.
					throw new ArgumentOutOfRangeException("objectType");
					
			}
			return tableData;
		}

		/// <summary>
		/// Serializes a Document object to a file
		/// </summary>
		/// <param name="document">Document to serialize</param>
		/// <param name="path">The path to create the file at</param>
		public static void SerializeDocumentToXml(Document document, string path)
		{
			// The argument checks run before anything touches the file system, so a bad argument
			// creates no file.
			if (document == null) throw new ArgumentNullException("document");
			if (String.IsNullOrEmpty(path)) throw new ArgumentNullException(path, "Path must not be empty");
			// The extension check is case-sensitive: "out" becomes "out.xml" and "out.XML" becomes
			// "out.XML.xml", while "out.xml" is kept as is.
			if (!path.EndsWith(".xml")) path += ".xml";

			// The serializer is built for the Document type, the same type used when reading, so
			// files written here can be read back by DeserializeDocumentFromXml.
			var serializer = new XmlSerializer(typeof(Document));
			// A StreamWriter created from a path alone overwrites an existing file rather than
			// appending to it.
			TextWriter writer = new StreamWriter(path);

			serializer.Serialize(writer, document);
			// Closing the writer flushes the serialized XML to disk, so the file is complete only
			// after this call.
			writer.Close();
		}

		/// <summary>
		/// Deserializes a Document object from a file
		/// </summary>
		/// <param name="path">The path of the file to serialize</param>
		public static Document DeserializeDocumentFromXml(string path)
		{
			// Unlike SerializeDocumentToXml, no ".xml" is appended here, so a document saved under
			// "out" must be read back as "out.xml".
			if (String.IsNullOrEmpty(path)) throw new ArgumentNullException(path, "Path must not be empty");

			var serializer = new XmlSerializer(typeof(Document));
			TextReader reader = new StreamReader(path);

			// The cast expects the file's root to be a serialized Document; XmlSerializer throws
			// InvalidOperationException when the XML does not match that type.
			var document = (Document)serializer.Deserialize(reader);
			reader.Close();

			return document;
		}

		/// <summary>
		/// Loads every file in the folder that matches searchPattern, and goes into subfolders when
		/// searchOption is AllDirectories. The pattern is used as given, so it must select only
		/// serialized Document files, for example "*.xml". ToList runs every read at once, so if
		/// any file fails the exception propagates and no list is returned.
		/// </summary>
		public static List<Document> DeserializeDocumentsFromXml(string folder, string searchPattern, SearchOption searchOption)
		{
			if (String.IsNullOrEmpty(folder)) throw new ArgumentNullException(folder, "Folder must not be empty");
			// Checked up front so that a missing folder raises a DirectoryNotFoundException naming
			// that folder.
			if (!Directory.Exists(folder)) throw new DirectoryNotFoundException("Folder [" + folder + "] does not exists");

			// Each matched path is passed to DeserializeDocumentFromXml, so every file must hold
			// one serialized Document. The result order follows Directory.GetFiles, which does not
			// promise sorting.
			return (from file in Directory.GetFiles(folder, searchPattern, searchOption) select DeserializeDocumentFromXml(file)).ToList();
		}
	}
}
