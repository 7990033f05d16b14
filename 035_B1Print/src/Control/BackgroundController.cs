/*
 * Decides whether a form's report buttons run in background mode, blocks those buttons while a
 * form is in add or update mode, and runs a single document's report through the DI report
 * execution controller. A run takes the document key either from the form or from a passed key. It
 * then queries the document's table for entry, number, business partner and item code, picks the
 * partner's language where the company supports several, and passes this data on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control.DI;
using B1Print.Control.UI;
using B1Print.IXVONIX;
using B1Print.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;
using SBO.UI;

namespace B1Print.Control
{
	public class BackgroundController
	{
		public class BlockedResult
		{
			public BlockedResult(bool blocked, string blockedMessage)
			{
				Blocked = blocked;
				BlockedMessage = blockedMessage;
			}

			public bool Blocked { get; set; }

			public string BlockedMessage { get; set; }
		}

		/// <summary>
		/// The base configuration switch must be on. After that, the method accepts any sales or
		/// purchase document form or one of the listed form types, and every other form returns
		/// false.
		/// </summary>
		public static bool IsBackgroundModeEnabledAndSupported(B1Form eventForm)
		{
			if (!BaseConfigurationController.GetBaseConfiguration().UseRunReportGenerationInBackground)
			{
				return false;
			}

			if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
			{
				return true;
			}

			switch (eventForm.TypeEx)
			{
				case "170":
				case "426":
				case "320":
				case "60150":
				case "60110":
				case "60126":
				case "60120":
				case "651":
				case "85":
				case "672":
				case "65211":
				case "940":
				case "1250000940":
				case "720":
				case "721":
					return true;

				default:
					return false;
			}
		}

		public ExecutionResult RunInBackground(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey)
		{
			return ReactToNoneBatchRun(eventForm, reportEvent, formDataObjectKey);
		}

		/// <summary>
		/// Works the same as the other overload, but the document key comes from the open form
		/// instead of from a passed key.
		/// </summary>
		public ExecutionResult RunInBackground(B1Form eventForm, ReportEvent reportEvent)
		{
			return ReactToNoneBatchRun(eventForm, reportEvent, string.Empty);
		}

		/// <summary>
		/// Returns the DI controller's result when the document row is found. Otherwise it returns
		/// an ExecutionResult that carries a single ExecutionError naming the form type.
		/// </summary>
		private ExecutionResult ReactToNoneBatchRun(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey)
		{
			object docKey;
			if (!string.IsNullOrEmpty(formDataObjectKey))
			{
				docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, formDataObjectKey);
			}
			else
			{
				docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm);
			}

			var tableAndField = MassDeliveryHelperController.GetTableAndFieldFromFormType(eventForm.TypeEx);

			var dataLayerCommand = new DataLayerCommand(GetSqlForGettingInformation(tableAndField, eventForm.TypeEx));
			// The key is bound with its runtime type: a numeric key stays an integer parameter,
			// and any other key is sent in its string form.
			if (docKey is int)
			{
				dataLayerCommand.AddParameter("@DocKey", Convert.ToInt32(docKey));
			}
			else
			{
				dataLayerCommand.AddParameter("@DocKey", docKey.ToString());
			}

			using (IDataLayerRecord dataLayerRecord = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(dataLayerCommand))
			{
				if (dataLayerRecord.HasRow)
				{
					var docEntry = dataLayerRecord.GetValueAsInteger("DocEntry");
					var cardCode = dataLayerRecord.GetValueAsString("CardCode");
					var docNum = dataLayerRecord.GetValueAsInteger("DocNum");
					var itemCode = dataLayerRecord.GetValueAsString("ItemCode");

					// Language stays null unless the row has a business partner code and the
					// company has multi-language support turned on.
					int? language = null;
					if (!string.IsNullOrEmpty(cardCode) && B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
					{
						language = LanguageController.GetLanguageFromBpCode(cardCode);
					}

					var diReportExecutionController = new DiReportExecutionController();
					DocumentData docData;
					// The query selects an item code only for form type 672. A non-empty item code
					// keys the data by item; otherwise it is keyed by DocEntry and DocNum.
					if (!string.IsNullOrEmpty(itemCode))
					{
						docData = new DocumentData(itemCode);
					}
					else
					{
						docData = new DocumentData(docEntry, docNum);
					}
					var dataContainer = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, tableAndField.Table, cardCode, language, docData);
					return diReportExecutionController.ReactToNoneBatchRun("BOY_85_CDPRINT", reportEvent, dataContainer, null, ExecutionSource.Window);
				}

				var cannotLoadDataErrors = new List<ExecutionError>();
				cannotLoadDataErrors.Add(new ExecutionError($"Could not find data in database for: {eventForm.TypeEx}", new Exception()));
				return new ExecutionResult(true, cannotLoadDataErrors, new EventParameters(null, string.Empty));
			}
		}

		/// <summary>
		/// Always selects the four columns DocEntry, CardCode, ItemCode and DocNum, using 0 or an
		/// empty string where the mapping has no field, so the reader can fetch each column by
		/// name. For example, with DocEntry, CardCode and DocNum mapped on table T and a form other
		/// than 672, the query begins SELECT T0.DocEntry AS DocEntry, T0.CardCode AS CardCode, ''
		/// AS ItemCode, T0.DocNum AS DocNum FROM T T0.
		/// </summary>
		private string GetSqlForGettingInformation(MassDeliveryHelperController.TableAndField tableAndField, string formType)
		{
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT ");
			if (!string.IsNullOrEmpty(tableAndField.DocEntry))
			{
				sb.AppendFormat("T0.{0} AS DocEntry, ", tableAndField.DocEntry);
			}
			else
			{
				sb.AppendFormat("0 AS DocEntry, ");
			}
			if (!string.IsNullOrEmpty(tableAndField.CardCode))
			{
				sb.AppendFormat("T0.{0} AS CardCode, ", tableAndField.CardCode);
			}
			else
			{
				sb.AppendFormat("'' AS CardCode, ", tableAndField.CardCode);
			}
			if (formType == "672")
			{
				sb.AppendFormat("T0.Code AS ItemCode, ");
			}
			else
			{
				sb.AppendFormat("'' AS ItemCode, ");
			}
			if (!string.IsNullOrEmpty(tableAndField.DocNum))
			{
				sb.AppendFormat("T0.{0} AS DocNum ", tableAndField.DocNum);
			}
			else
			{
				sb.AppendFormat("0 AS DocNum ");
			}
			sb.AppendFormat("FROM {0} T0", tableAndField.Table);
            // The filter compares @DocKey with the item code field when the mapping has one, and
            // with the DocEntry field otherwise.
            if (!string.IsNullOrEmpty(tableAndField.ItemCode))
            {
                sb.AppendFormat("WHERE T0.{0} = @DocKey", tableAndField.ItemCode);
            }
            else
            {
                sb.AppendFormat("WHERE T0.{0} = @DocKey", tableAndField.DocEntry);
            }
            

			return sb.ToString();
		}

		/// <summary>
		/// Blocks only when four things hold: a report configuration applies, the form is in add or
		/// update mode, some configuration line has an action for the pressed button, and the draft
		/// exception below does not apply. Every other case returns an unblocked result with an
		/// empty message.
		/// </summary>
		public static BlockedResult CheckForBlock(B1Form eventForm, ReportEvent reportEvent)
		{
			var reportConfigToUse = UiReportExecutionController.GetReportConfigurationToUse(eventForm);
			var blockedResult = new BlockedResult(false, string.Empty);
			if (reportConfigToUse != null)
			{
				if (eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
				{
					bool reportEventActive = false;
					// Events not listed here leave reportEventActive false, and the second switch
					// ignores them, so they are never blocked.
					switch (reportEvent)
					{
						case ReportEvent.PrintButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.PrintAction != null);
							break;
						case ReportEvent.PrintPreviewButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.PreviewAction != null);
							break;
						case ReportEvent.EmailButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.EmailAction != null);
							break;
						case ReportEvent.PdfButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.PdfAction != null);
							break;
						case ReportEvent.WordButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.WordAction != null);
							break;
						case ReportEvent.ExcelButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.ExcelAction != null);
							break;
						case ReportEvent.SmsButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.SmsAction != null);
							break;
						case ReportEvent.FaxButton:
							reportEventActive = reportConfigToUse.Lines.Any(x => x.FaxAction != null);
							break;
					}

					switch (reportEvent)
					{
						case ReportEvent.PrintButton:
						case ReportEvent.PrintPreviewButton:
						case ReportEvent.EmailButton:
						case ReportEvent.PdfButton:
						case ReportEvent.WordButton:
						case ReportEvent.ExcelButton:
						case ReportEvent.SmsButton:
						case ReportEvent.FaxButton:
							// When draft printing is allowed, a document whose status reads 6 is
							// let through. Sales and purchase documents read this status from
							// combo box 81; form types 940 and 1250000940 read it from user data
							// source SYS_109.
							if (BaseConfigurationController.GetBaseConfiguration().AllowDraftPrinting)
							{
								if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
								{
									if (eventForm.ComboBoxes["81"].SelectedValue == "6")
									{
										//Draft
										reportEventActive = false;
									}
								}
								else if ("940" == eventForm.TypeEx || "1250000940" == eventForm.TypeEx)
								{
									if (eventForm.UserDatasources["SYS_109"].ValueAsString == "6")
									{
										//Draft
										reportEventActive = false;
									}
								}
							}

							if (reportEventActive)
							{
								blockedResult.Blocked = true;
								blockedResult.BlockedMessage = Translation.CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode;
								return blockedResult;
							}
							break;
					}
				}
			}
			return blockedResult;
		}
	}
}
