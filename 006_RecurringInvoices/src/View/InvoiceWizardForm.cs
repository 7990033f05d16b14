/*
 * Drives a recurring-invoice wizard form in the SAP Business One UI. It builds or loads the form,
 * fills the date and selection-criteria controls, shows due invoice templates in a preview grid,
 * and turns the chosen templates into invoices or drafts. EventMenu opens the form through
 * OpenForm, which relies on DesignForm, and EventItem dispatches clicks and changes to the
 * preview, select-all, link and invoicing handlers. The handlers read the screen state through
 * GetWizardParameters instead of keeping fields, so the form's data sources and its preview data
 * table are the only state they share. Changing a selection criterion empties the preview grid,
 * and DoInvoice works from the rows ticked in the grid when Invoice is pressed, or from every due
 * template when the grid is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;


namespace RecurringInvoices.View
{
	/// <summary>
	/// The overrides below receive the form's events. Every helper is static and takes the form it
	/// works on, so nothing is kept between events.
	/// </summary>
	public class InvoiceWizardForm : ModuleFormAdapter
	{
		/// <summary>
		/// Form type string. It is also the menu UID that opens the form (see EventMenu) and the
		/// key for the saved XML design in DesignForm.
		/// </summary>
		public const string FormType = "BOY_ABON_FAK";

		public InvoiceWizardForm(AddonData addonData) : base(addonData)
		{
			// Registers the form type this adapter answers for. EventItem still checks FormTypeEx
			// before acting.
			DefinedFormType = FormType;
		}


		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// Base handling runs first. The switch below then acts only on events whose form type
			// is this wizard.
			base.EventItem(pVal, eventForm);

			switch (pVal.FormTypeEx)
			{
				case FormType:
					// Certain events on the input form should clear the preview (sideeffects)
					if (InvoiceTemplateDateOrSelectionCriteriaChanged(pVal) || pVal.IsItemPressed(Checkbox.IncludeAllreadyInvoiced))
					{
						// After the grid is emptied, a later Invoice press works from all
						// templates due under the new criteria unless the user previews again.
						ClearPreviewGrid(eventForm);
					}
					// Disable OpenDocumentPrintAfterInvoicing when saving as draft
					else if (pVal.IsItemPressed(Checkbox.SaveAsDraft))
					{
						// DoInvoice never prints drafts, so the print checkbox is unavailable
						// while Save as draft is checked and available again when it is cleared.
						bool value = eventForm.CheckBoxes[Checkbox.SaveAsDraft].Checked;
						eventForm.CheckBoxes[Checkbox.OpenDocumentPrint].Enabled = !value;
					}
					else if (InvoiceTemplateLinkButtonPressed(pVal))
					{
						// Stops the standard link behaviour. The template is opened through its
						// setup form instead.
						pVal.BubbleEvent = false;

						// The template DocEntry is read from the clicked row before the active
						// form changes below.
						string invoiceTemplateDocEntry = eventForm.DataTables[DataTable.Preview.Uid].GetValueAsString(DataTable.Preview.Columns.InvoiceTemplateDocEntry, pVal.Row);

						B1MenuItem.ActivateMenuItem("BOY_ABON_SETUP");

						// The setup form opened by the menu is taken as the active form. Find mode
						// must be on before the key goes into its field "BOY_35", which belongs to
						// that form and not to this one. Clicking its button "1" then runs the
						// search.
						B1Form invoiceTemplateSetupForm = B1Form.ActiveForm;
						invoiceTemplateSetupForm.SwitchToFind();
						invoiceTemplateSetupForm.EditTexts["BOY_35"].ValueAsString = invoiceTemplateDocEntry;
						invoiceTemplateSetupForm.Buttons["1"].Click();
					}
					// When "Inv This" checkbox is pressed on the grid headline; select or deselect all
					else if ((pVal.ItemUID == Grid.Preview) && (pVal.ColUID == DataTable.Preview.Columns.InvoiceThis) && (pVal.BeforeAction) && (pVal.Row == -1) && (pVal.EventType == BoEventTypes.et_ITEM_PRESSED))
					{
						// The header click toggles by state. If no row is ticked, or the grid is
						// empty, every row becomes ticked; otherwise every row is cleared.
						// Example: 3 rows with one ticked gives false, so all three are set to
						// "N".
						bool selectAllCheckboxes = PreviewGridHasOnlyUncheckedInvoiceThisCheckboxes(eventForm);
						SetInvoiceThisOnPreviewGrid(eventForm, selectAllCheckboxes);
					}
					else if (pVal.IsItemPressed(Button.Preview))
					{
						try
						{
							// An invalid day found by PopulatePreview becomes a status bar error.
							// Any other exception passes on.
							PopulatePreview(eventForm);
						}
						catch (InvalidInvoiceTemplateDayException)
						{
							Notification.StatusbarError(Translation.ChosenInvoiceDayIsInvalid);
							pVal.BubbleEvent = false;
						}
					}
					// Invoice button pressed
					else if (pVal.IsItemPressed(Button.Invoice))
					{
						try
						{
							// One snapshot of the screen drives both the checks below and
							// DoInvoice.
							WizardParameters wizardParameters = GetWizardParameters(eventForm);

							// May throw InvalidInvoiceTemplateDayException if chosen invoice date is invalid
							if (DateController.IsDateOutOutOfBounds(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear))
							{
								throw new InvalidInvoiceTemplateDayException();
							}

							// An alternative date is required only when its checkbox is on.
							// GetWizardParameters maps an empty date field to null, and that null
							// triggers this exception.
							if (wizardParameters.UseAlternativeInvoiceDate && !wizardParameters.AlternativeInvoiceDate.HasValue)
							{
								throw new InvalidAlternativeInvoiceDateException();
							}

							DoInvoice(pVal, eventForm, wizardParameters);
							// The counter rises whenever DoInvoice returns without throwing. That
							// includes returns where the user declined a prompt or nothing was
							// due.
							Module.FeedbackNumberOfRuns++;
						}
						catch (InvalidInvoiceTemplateDayException)
						{
							Notification.StatusbarError(Translation.ChosenInvoiceDayIsInvalid);
							pVal.BubbleEvent = false;
						}
						catch (InvalidAlternativeInvoiceDateException)
						{
							Notification.StatusbarError(Translation.NoAlternativeInvoiceDateWasSelected);
							pVal.BubbleEvent = false;
						}
						catch (FuturePostingNotAllowedException)
						{
							Notification.StatusbarError(Translation.FuturePostingNotActivated);
							pVal.BubbleEvent = false;
						}
						catch (MissingExchangeRatesException exch)
						{
							// The currency named in the exception fills the message. BubbleEvent
							// false stops the default handling of the button.
							Notification.StatusbarError(Translation.ExchangeRateForIsNotSetForChosenInvoiceDayPleaseEnterItAndTryAgain, exch.Currency);
							SBO.UI.Connection.SboApplication.ActivateMenuItem("3333");
							pVal.BubbleEvent = false;
						}
						catch (OpenRecurringInvoiceTemplateFormsException)
						{
							Notification.MessageBox(Translation.PleaseCloseAllOpenRecurringInvoiceLines);
							pVal.BubbleEvent = false;
						}
					}
					// "Alternative fakturadato" is toggled
					else if (pVal.IsItemPressed(Checkbox.AlternativeInvoiceDate))
					{
						// The state is read from the bound data source, where "Y" means checked.
						bool checkboxChecked = (eventForm.CheckBoxes[Checkbox.AlternativeInvoiceDate].GetDataSourceValueAsString() == "Y");

						if (!checkboxChecked)
						{
							// If you switch off the "alternative fakturadato", then focus to the fakturadag-editText
							eventForm.EditTexts[EditText.InvoiceDay].Focus();
						}

						// If the checkbox is not checked, then make the edit text disappear
						eventForm.EditTexts[EditText.AlternativeInvoiceDateToUse].Visible = checkboxChecked;
					}
					else if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
					{
						// Only the PrjCode of the first selected row is used. The grid is cleared
						// only when the code differs from the old one, so picking the same project
						// keeps the preview.
						string prjCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
						B1UserDatasource projectUserDatasource = eventForm.UserDatasources[Userdatasource.Project];
						string oldProjPrjCode = projectUserDatasource.ValueAsString;

						projectUserDatasource.ValueAsString = prjCode;

						if (oldProjPrjCode != prjCode)
						{
							ClearPreviewGrid(eventForm);
						}
					}
					else if (pVal.IsValidate(EditText.Project) && string.IsNullOrWhiteSpace(eventForm.EditTexts[EditText.Project].ValueAsString))
					{
						ClearPreviewGrid(eventForm);
					}
					break;
			}
		}


		/// <summary>
		/// Returns true when no preview line has InvoiceThis set, which includes an empty grid. The
		/// loop stops at the first ticked line.
		/// </summary>
		private static bool PreviewGridHasOnlyUncheckedInvoiceThisCheckboxes(B1Form eventForm)
		{
			if (eventForm == null) { throw new ArgumentNullException("eventForm"); }
			// Guards make sure the form is the wizard, because the preview data table UID used
			// below is looked up on that form.
			if (eventForm.TypeEx != FormType) { throw new ArgumentException("Illegal formtype", "eventForm"); }

			WizardParameters wizardParameters = GetWizardParameters(eventForm);

			bool retVal = true;
			for (int i = 0; retVal && (i < wizardParameters.PreviewLines.Count); i++)
			{
				if (wizardParameters.PreviewLines[i].InvoiceThis)
				{
					retVal = false;
				}
			}

			return retVal;
		}


		/// <summary>
		/// Writes "Y" or "N" into every row of the preview data table while the form is frozen.
		/// UnFreeze runs in finally even if SetValue throws.
		/// </summary>
		private static void SetInvoiceThisOnPreviewGrid(B1Form invoiceWizardForm, bool value)
		{
			if (invoiceWizardForm == null) { throw new ArgumentNullException("invoiceWizardForm"); }
			if (invoiceWizardForm.TypeEx != FormType) { throw new ArgumentException("Illegal formtype", "invoiceWizardForm"); }

			B1DataTable previewDataTable = invoiceWizardForm.DataTables[DataTable.Preview.Uid];

			try
			{
				invoiceWizardForm.Freeze();

				for (int i = 0; i < previewDataTable.Rows.Count; i++)
				{
					previewDataTable.SetValue(DataTable.Preview.Columns.InvoiceThis, i, value ? "Y" : "N");
				}
			}
			finally
			{
				invoiceWizardForm.UnFreeze();
			}
		}


		/// <summary>
		/// True only for a validate or combo-select on the listed controls when ItemChanged is set,
		/// so choosing the same value again leaves the preview alone. The project field and the
		/// include-already-invoiced checkbox are handled separately in EventItem.
		/// </summary>
		private static bool InvoiceTemplateDateOrSelectionCriteriaChanged(B1ItemEvent pVal)
		{
			return (
					(pVal.IsValidate(EditText.InvoiceDay) ||
					pVal.IsComboSelect(ComboBox.År) ||
					pVal.IsComboSelect(ComboBox.Måned) ||
					pVal.IsComboSelect(ComboBox.PaymentTerms) ||
					pVal.IsComboSelect(ComboBox.SalesEmployee) ||
					pVal.IsComboSelect(ComboBox.Indicator) ||
					pVal.IsComboSelect(ComboBox.Series) ||
					pVal.IsComboSelect(ComboBox.ShippingType)
					) &&
					 pVal.ItemChanged
					);
		}


		/// <summary>
		/// Matches a link-arrow click in the DocEntry column of the preview grid. Row -1 is the
		/// header and is excluded.
		/// </summary>
		private static bool InvoiceTemplateLinkButtonPressed(B1ItemEvent pVal)
		{
			return (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED) && (pVal.ItemUID == Grid.Preview) && (pVal.ColUID == DataTable.Preview.Columns.InvoiceTemplateDocEntry) && !(pVal.Row == -1);
		}


		/// <summary>
		/// Is called when a menu event For the add-on is generated.
		/// </summary>
		/// <param name="pVal">The p val.</param>
		/// <param name="eventForm">The event form.</param>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				case FormType:
					// The form opens in the before-action phase of the menu event whose UID equals
					// FormType.
					if (pVal.BeforeAction)
					{
						OpenForm();
					}
					break;
			}
		}


		/// <summary>
		/// Always empties the preview rows and shows a warning, even when the grid was already
		/// empty. DoInvoice also calls it after a successful run.
		/// </summary>
		private static void ClearPreviewGrid(B1Form eventForm)
		{
			eventForm.DataTables[DataTable.Preview.Uid].Rows.Clear();	
			Notification.StatusbarWarning(Translation.PreviewClearedBecauseSelectionCriteriaHasChanged);
		}


		private static void DoInvoice(B1ItemEvent pVal, B1Form eventForm, WizardParameters wizardParameters)
		{
			// templateInvoiceDate is built from the day, month and year fields and is used to
			// select templates and to write history. invoiceDate is the posting date, which
			// GetInvoiceDate may take from the alternative date instead.
			DateTime templateInvoiceDate = DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear);
			DateTime invoiceDate = DateController.GetInvoiceDate(wizardParameters.UseAlternativeInvoiceDate, templateInvoiceDate, wizardParameters.AlternativeInvoiceDate);

			// Posting later than today needs both the company setting and the user's consent. A
			// refused setting throws, and a refused prompt simply returns.
			if (invoiceDate > DateTime.Today)
			{
				if (!InvoiceController.AllowFuturePostingDate())
				{
					throw new FuturePostingNotAllowedException();
				}

				if (!PromptUserFuturePostingOk())
				{
					return;
				}
			}

			NotifyUserPleaseWait();

			// When due templates have lines that can be updated, the user chooses. Yes refreshes
			// them from the due-templates SQL before invoicing, No invoices them as they stand,
			// and Cancel or closing the box sets BubbleEvent false and stops.
			if (InvoiceTemplateController.HasUpdateableRecurringInvoiceLines(templateInvoiceDate, wizardParameters))
			{
				switch (PromptUserIfLinesShouldBeUpdated())
				{
					case YesNoAbortEnum.No:
						// Do nothing
						break;
					case YesNoAbortEnum.Yes:
						InvoiceTemplateController.UpdateTableLinesWithLatestInformation(DueInvoiceController.DueInvoiceTemplatesSql(templateInvoiceDate, wizardParameters, false));
						break;
					default:
						pVal.BubbleEvent = false;
						return;
				}
			}

			// Due templates are fetched again and then narrowed to the preview selection. A row
			// still shown in the grid but no longer due is therefore not invoiced.
			List<InvoiceTemplate> dueTemplates = DueInvoiceController.GetDueInvoiceTemplates(templateInvoiceDate, wizardParameters);
			RemoveNotSelectedTemplatesFrom(dueTemplates, wizardParameters.PreviewLines);

			// Sort by customer to minimize screen flash (opening up customer master data form).
			dueTemplates.Sort(new CompareInvoiceTemplatesByCardCode());

			// If nothing is left after filtering, for example because every preview row was
			// unticked, the run ends here with a warning before any transaction starts.
			if (dueTemplates.Count == 0)
			{
				NotifyUserNoDueRecurringInvoices();
				return;
			}

			// Exchange rates for the posting date are checked before the confirmation prompt and
			// before the transaction starts.
			ExchangeRateController.CheckForMissingExchangeRates(invoiceDate, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateDay);

			if (!PromptUserContinueWithInvoicingRevertNotPossible(dueTemplates.Count))
			{
				return;
			}

			Notification.StatusbarClear();
			// The progress bar is sized to the template count, and Value rises once per template
			// before its invoice is created.
			B1Progressbar progressBar = new B1Progressbar(Translation.CreatingInvoices, dueTemplates.Count, false) {Value = 0};

			// One transaction covers the whole batch. The catch below ends it with rollback and
			// rethrows, so the typed handlers in EventItem still receive the exception.
			Transactions.Start();
			try
			{
				string localization = Addon.CurrentDatabaseLocalization;
				List<Error> errorsList = new List<Error>();
				List<string> createdInvoicesDocEntries = new List<string>();

				for (int i = 0; i < dueTemplates.Count; i++)
				{
					InvoiceTemplate invoiceTemplate = dueTemplates[i];

					progressBar.Text = String.Format("{0} ({1}/{2})", Translation.CreatingInvoices, i + 1, dueTemplates.Count);
					progressBar.Value++;

					// A nonzero result marks a failed creation. The error keeps the customer, the
					// last DB error text and the template DocEntry, and the loop goes on so that
					// all failures are listed together.
					if (InvoiceController.CreateInvoice(invoiceTemplate, invoiceDate, templateInvoiceDate, wizardParameters.SaveAsDraft, localization) != 0)
					{
						Transactions.Start();

						Error error = new Error(invoiceTemplate.CardCode, GetLastError.ErrorDescription, invoiceTemplate.DocEntry, invoiceTemplate.CardName);
						errorsList.Add(error);
					}
					else
					{
						// On success the UI timer message is removed where the SBO version
						// supports it. The new document's key is then read, and a history entry
						// links it to the template and the template date.
						if (SBO.Enviroment.SboVersion.IsApplicationRemoveWindowsMessageSupported())
						{
							SBO.UI.Connection.SboApplication.RemoveWindowsMessage(BoWindowsMessageType.bo_WM_TIMER, false);
						}
						SBO.DI.Connection.SboCompany.GetNewObjectCode(out string newObjectCode);
						createdInvoicesDocEntries.Add(newObjectCode);

						HistoryController.AddEntry(templateInvoiceDate, invoiceTemplate, newObjectCode, wizardParameters.SaveAsDraft);
					}
				}

				// Any failure sends the whole batch through EndAndRollback instead of
				// EndAndCommit. Example: with 10 templates and one failure, the error form lists
				// one entry and the batch is not committed. The error form opens only if it is not
				// already open.
				if (errorsList.Count > 0)
				{
					Transactions.EndAndRollback();
					progressBar.Stop();

					if (!B1Form.IsFormOpen("BOY_FAK_FEJL", true))
					{
						ErrorForm.OpenForm(errorsList);
					}
				}
				else
				{
					Transactions.EndAndCommit();
					progressBar.Stop();

					// Printing opens only for real invoices. With no errors and at least one due
					// template, the created list is not empty, so First and Last below are
					// defined.
					if (wizardParameters.OpenDocumentPrintingAfterInvoicing && !wizardParameters.SaveAsDraft)
					{
						Notification.StatusbarSuccess(Translation.InvoicingWizardCompleteOpeningDocumentPrinting, BoMessageTime.bmt_Medium);
						// The print range runs from the doc number of the first created invoice to
						// that of the last, both on the posting date.
						int firstDocNumber = B1BusinessObjects.Documents.GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes.oInvoices, createdInvoicesDocEntries.First());
						int lastDocNumber = B1BusinessObjects.Documents.GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes.oInvoices, createdInvoicesDocEntries.Last());

						DocumentPrinting.OpenSalesAndPurchasingEx(SBO.Businesslogic.DocumentTypeSalesAndPurchasing.ARInvoice, -2, true, true, invoiceDate, invoiceDate, firstDocNumber.ToString(), lastDocNumber.ToString(), "1");
					}
					else
					{
						Notification.MessageBox(wizardParameters.SaveAsDraft ? Translation.InvoicingWizardCompleteSavedAsDraft : Translation.InvoicingWizardComplete);
					}

					// After a successful run the grid is emptied. The next Invoice press then
					// works from all due templates unless the user previews again.
					ClearPreviewGrid(eventForm);
				}
			}
			catch
			{
				// Rollback covers exceptions thrown inside the loop, such as from CreateInvoice or
				// the history write. The rethrow lets EventItem turn known exception types into
				// messages.
				Transactions.EndAndRollback();
				throw;
			}
		}


		private static bool PromptUserFuturePostingOk()
		{
			return Notification.Prompt(Translation.TheChosenInvoiceDayIsLaterThanCurrentDateAreYouSureYouWantToPostInTheFuture);
		}


		private static void NotifyUserPleaseWait()
		{
			Notification.StatusbarWarning(Translation.RetrievingInvoiceInformationPleaseWait);
		}


		private static void NotifyUserNoDueRecurringInvoices()
		{
			Notification.StatusbarWarning(Translation.NoActiveInvoiceTemplatesWasFoundOnTheChoosenInvoiceDay);
		}


		/// <summary>
		/// Maps the message box button index: 1 gives Yes, 2 gives No, and any other value, such as
		/// Cancel, gives Abort.
		/// </summary>
		private static YesNoAbortEnum PromptUserIfLinesShouldBeUpdated()
		{
			switch (SBO.UI.Connection.SboApplication.MessageBox(Translation.UpdateRecurringInvoiceLines, 0, SboTranslation.Yes, SboTranslation.No, SboTranslation.Cancel))
			{
				case 1:
					return YesNoAbortEnum.Yes;
				case 2:
					return YesNoAbortEnum.No;
				default:
					return YesNoAbortEnum.Abort;
			}
		}


		/// <summary>
		/// Removes InvoiceTemplates from list that was unchecked (in rows) on preview
		/// </summary>
		/// <param name="dueTemplates">
		/// List of dueTemplates
		/// </param>
		/// <param name="invoiceWizardPreviewLines">
		/// Lines shown in preview. Only templates whose line has InvoiceThis set are kept.
		/// </param>
		private static void RemoveNotSelectedTemplatesFrom(IList<InvoiceTemplate> dueTemplates, ICollection<InvoiceWizardPreviewLine> invoiceWizardPreviewLines)
		{
			// An empty preview means the user never previewed or the grid was cleared, so every
			// due template is kept.
			if (invoiceWizardPreviewLines.Count == 0)
			{
				return;
			}

			// Ticked lines are keyed by template DocEntry. ToDictionary throws ArgumentException
			// if two ticked lines share a DocEntry.
			Dictionary<string, object> selectedInvoiceTemplatesDictionary = invoiceWizardPreviewLines.Where(invoiceWizardPreviewLine => invoiceWizardPreviewLine.InvoiceThis).ToDictionary(invoiceWizardPreviewLine => invoiceWizardPreviewLine.InvoiceTemplateDocEntry, invoiceWizardPreviewLine => null as object);

			// The loop walks backwards so that RemoveAt does not shift entries not yet visited.
			// Example: 10 ticked, 11 unticked, and due templates 10, 11 and 12 leave only 10; 12
			// is absent from the preview, so it is dropped too.
			for (int index = dueTemplates.Count - 1; index >= 0; index--)
			{
				if (!selectedInvoiceTemplatesDictionary.ContainsKey(dueTemplates[index].DocEntry))
				{
					dueTemplates.RemoveAt(index);
				}
			}
		}


		/// <summary>
		/// Rebuilds the preview grid from the database for the chosen template date and criteria.
		/// The grid is emptied first, so an invalid day leaves it empty.
		/// </summary>
		private static void PopulatePreview(B1Form eventForm)
		{
			B1DataTable invoiceWizardPreviewDataTable = eventForm.DataTables[DataTable.Preview.Uid];

			List<InvoiceWizardPreviewLine> previewLines;

			// Freeze stops redraws while rows are added. The finally unfreezes even when the date
			// check throws, and that exception then rises to EventItem.
			eventForm.Freeze();
			try
			{
				invoiceWizardPreviewDataTable.Rows.Clear();

				WizardParameters wizardParameters = GetWizardParameters(eventForm);

				// May throw InvalidInvoiceTemplateDayException if chosen invoice date is invalid
				if (DateController.IsDateOutOutOfBounds(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear))
				{
					throw new InvalidInvoiceTemplateDayException();
				}

				// The date passed is the same template date that DoInvoice computes, so preview
				// and invoicing select against one date.
				previewLines = PreviewLinesController.GetPreviewLinesFromDatabase(
						DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear),
						wizardParameters);

				// All rows are added in one call and then filled by index.
				invoiceWizardPreviewDataTable.Rows.Add(previewLines.Count);

				for (int i = 0; i < previewLines.Count; i++)
				{
					InvoiceWizardPreviewLine previewLine = previewLines[i];

					// InvoiceThis is stored as "Y" or "N", the values that the checkbox column and
					// GetWizardParameters use.
					invoiceWizardPreviewDataTable.SetValue(DataTable.Preview.Columns.InvoiceThis, i, previewLine.InvoiceThis ? "Y" : "N");
					invoiceWizardPreviewDataTable.SetValue(DataTable.Preview.Columns.InvoiceTemplateDocEntry, i, previewLine.InvoiceTemplateDocEntry);
					invoiceWizardPreviewDataTable.SetValue(DataTable.Preview.Columns.CardCode, i, previewLine.CardCode);
					invoiceWizardPreviewDataTable.SetValue(DataTable.Preview.Columns.CardName, i, previewLine.CardName);
					invoiceWizardPreviewDataTable.SetValue(DataTable.Preview.Columns.InvoiceTemplateDocTotal, i, previewLine.InvoiceTemplateDocTotal);

					// Progress is reported on rows 0, 25, 50 and so on, shown 1-based as (1/N),
					// (26/N), (51/N).
					if (i % 25 == 0)
					{
						Notification.StatusbarWarning(Translation.GeneratingPreviewPleaseWait, String.Format("({0}/{1})", i + 1, previewLines.Count));
					}
				}

				Notification.StatusbarClear();

				eventForm.Grids[Grid.Preview].AutoResizeColumns();
			}
			finally
			{
				eventForm.UnFreeze();
			}

			// This runs after unfreezing and only when the fetch succeeded. Placed before it, the
			// StatusbarClear above would have removed this warning.
			if (previewLines.Count == 0)
			{
				Notification.StatusbarWarning(Translation.NoActiveInvoiceTemplatesWasFoundOnTheChoosenInvoiceDay);
			}
		}


		private static bool PromptUserContinueWithInvoicingRevertNotPossible(int invoiceCreationCount)
		{
			return Notification.Prompt(String.Format(Translation.ThisWillMakeArInvoicesProceed, invoiceCreationCount));
		}


		/// <summary>
		/// Builds or loads the form, then sets defaults: today's year, month and day, the stored
		/// configuration flags, criteria lists with an All entry, and grid column titles.
		/// </summary>
		private static void OpenForm()
		{
			B1Form form = DesignForm();
			form.Freeze();

			form.AddEnviromentInformationToTitle();

			form.ComboBoxes[ComboBox.År].SelectByValue(DateTime.Today.Year.ToString());

			// The month is padded to two digits before selecting it, so 3 becomes "03". The day is
			// written unpadded to its numeric data source.
			string month = DateTime.Today.Month.ToString();
			if (month.Length == 1)
			{
				month = "0" + month;
			}
			form.ComboBoxes[ComboBox.Måned].SelectByValue(month);
			form.UserDatasources[Userdatasource.InvoiceDay].ValueAsString = DateTime.Today.Day.ToString();

			Configuration configuration = ConfigurationController.GetConfiguration();

			// The stored configuration sets the defaults for printing and drafting. When drafting
			// is on, the print checkbox is disabled, the same rule EventItem applies when the user
			// toggles it.
			form.UserDatasources[Userdatasource.OpenDocumentPrint].ValueAsString = configuration.OpenDocumentPrint ? "Y" : "N";

			if (configuration.SaveAsDraft)
			{
				form.UserDatasources[Userdatasource.Draft].ValueAsString = "Y";
				form.CheckBoxes[Checkbox.OpenDocumentPrint].Enabled = false;
			}
			else
			{
				form.UserDatasources[Userdatasource.Draft].ValueAsString = "N";
				form.CheckBoxes[Checkbox.OpenDocumentPrint].Enabled = true;
			}

			// The alternative date checkbox is shown only when configured. Otherwise it stays
			// hidden and its data source is set to "N".
			if (configuration.AlternativeInvoiceDate)
			{
				form.CheckBoxes[Checkbox.AlternativeInvoiceDate].Visible = true;
				// Toggle on for clarity of the sideeffect
				form.CheckBoxes[Checkbox.AlternativeInvoiceDate].Click();
			}
			else
			{
				form.CheckBoxes[Checkbox.AlternativeInvoiceDate].Visible = false;
				form.UserDatasources[Userdatasource.AlternativeInvoiceDate].ValueAsString = "N";
			}

			// Each criteria combobox gets an extra first entry, value -999 with the All caption.
			// That value is also the default written to the data sources below.
			B1ComboBox paymentTerms = form.ComboBoxes[ComboBox.PaymentTerms];
			Dictionary<string, string> values = ValidValuesHelper.Common.PaymentTerms;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>((-999).ToString(), SboTranslation.All), ref values);
			paymentTerms.SetValidValues(values);

			B1ComboBox salesEmployee = form.ComboBoxes[ComboBox.SalesEmployee];
			Dictionary<string, string> valuesSalesEmployee = ValidValuesHelper.Common.SalesEmployees;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>((-999).ToString(), SboTranslation.All), ref valuesSalesEmployee);
			salesEmployee.SetValidValues(valuesSalesEmployee);

			B1ComboBox shippingCodes = form.ComboBoxes[ComboBox.ShippingType];
			Dictionary<string, string> validValues = ValidValuesHelper.Common.ShippingTypes;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>((-999).ToString(), SboTranslation.All), ref validValues);
			shippingCodes.SetValidValues(validValues);

			B1ComboBox indicators = form.ComboBoxes[ComboBox.Indicator];
			Dictionary<string, string> validValues2 = ValidValuesHelper.Common.Indicators;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>((-999).ToString(), SboTranslation.All), ref validValues2);
			indicators.SetValidValues(validValues2);

			B1ComboBox seriesCollection = form.ComboBoxes[ComboBox.Series];
			Dictionary<string, string> seriesValidValues = new Dictionary<string, string> { { (-999).ToString(), SboTranslation.All } };

			// Series are listed only for a user with full or create-add rights on the checked
			// system permission. Otherwise an error shows and the series combobox gets no valid
			// values here, though its data source is still set to -999 below.
			SAPbobsCOM.BoPermission boPermission = new B1BOB().GetSystemPermission(Addon.CurrentUsername, "12");

			if (boPermission == SAPbobsCOM.BoPermission.boper_Full || boPermission == SAPbobsCOM.BoPermission.boper_Create_Add)
			{
				foreach (SAPbobsCOM.Series salesOrderSeries in DocumentSeriesController.GetInvoiceSeriesCollection())
				{
					seriesValidValues.Add(salesOrderSeries.Series.ToString(), salesOrderSeries.Name);
				}
				seriesCollection.SetValidValues(seriesValidValues);
			}
			else
			{
				Notification.StatusbarError(Translation.YouDoNotHavePermissionToDocumentNumbering);
			}

			// Select all for paymentTerms, salesEmployee, shipping values, indicators and series; empty project
			form.UserDatasources[Userdatasource.PaymentTerms].ValueAsInteger = -999;
			form.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = -999;
			form.UserDatasources[Userdatasource.Project].ValueAsString = string.Empty;
			form.UserDatasources[Userdatasource.Indicator].ValueAsInteger = -999;
			// Series is written as a string here while the others use ValueAsInteger.
			// GetWizardParameters reads it back as an integer.
			form.UserDatasources[Userdatasource.Series].ValueAsString = (-999).ToString();
			form.UserDatasources[Userdatasource.ShippingType].ValueAsInteger = -999;

			// Titles are set on every open because the data table columns carry only UIDs. Four
			// columns are made read-only, while InvoiceThis is left as it is.
			B1Grid previewGrid = form.Grids[Grid.Preview];
			previewGrid.Columns[DataTable.Preview.Columns.InvoiceThis].Title = string.Empty;
			B1GridColumn columnInvoiceTemplate = previewGrid.Columns[DataTable.Preview.Columns.InvoiceTemplateDocEntry];
			columnInvoiceTemplate.Title = Translation.InvoiceTemplate;
			columnInvoiceTemplate.Editable = false;
			B1GridColumnEditText columnCardCode = previewGrid.EditTextColumns[DataTable.Preview.Columns.CardCode];
			columnCardCode.Title = Translation.CustomerNumber;
			columnCardCode.Editable = false;
			columnCardCode.LinkedObjectType = "2";
			B1GridColumn columnCardName = previewGrid.Columns[DataTable.Preview.Columns.CardName];
			columnCardName.Title = SboTranslation.CustomerName;
			columnCardName.Editable = false;
			B1GridColumn columnInvoiceTotal = previewGrid.Columns[DataTable.Preview.Columns.InvoiceTemplateDocTotal];
			columnInvoiceTotal.Title = Translation.Total;
			columnInvoiceTotal.Editable = false;
			columnInvoiceTotal.RightJustified = true;

			// Column sorting is switched on only when this version check passes.
			if (SBO.Enviroment.SboVersion.IsGridAndMatrixSumColumnSupported())
			{
				columnInvoiceTemplate.TitleObject.Sortable = true;
				columnCardCode.TitleObject.Sortable = true;
				columnCardName.TitleObject.Sortable = true;
				columnInvoiceTotal.TitleObject.Sortable = true;
			}

			previewGrid.AutoResizeColumns();

			// Unfreeze and Update come after all defaults are set, so the form is drawn once.
			form.UnFreeze();
			form.Update();
		}


		/// <summary>
		/// Loads the form from its saved XML design when there is one. Otherwise it builds the form
		/// item by item and saves it with SaveToXML, so the block below runs only while no saved
		/// design is found.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form form = B1Form.GetFromXml(FormType);
			if (form == null)
			{
				// Fixed-border form, 675 by 460.
				form = new B1Form(Translation.InvoiceWizard, FormType, BoFormBorderStyle.fbs_Fixed, 675, 460, false);

				form.ChooseFromLists.Add(ChooseFromList.Project, "63");
				
				// InvoiceDay holds at most two digits, enough for days 1 to 31. The checkbox data
				// sources hold one character for "Y" or "N".
				form.UserDatasources.Add(Userdatasource.InvoiceDay, BoDataType.dt_SHORT_NUMBER, 2);
				form.UserDatasources.Add(Userdatasource.OpenDocumentPrint, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.PaymentTerms, BoDataType.dt_SHORT_NUMBER);
				form.UserDatasources.Add(Userdatasource.IncludeAllreadyInvoiced, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.AlternativeInvoiceDate, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.AlternativeInvoiceDateToUse, BoDataType.dt_DATE, -1);
				form.UserDatasources.Add(Userdatasource.Draft, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.Year, BoDataType.dt_SHORT_NUMBER);
				form.UserDatasources.Add(Userdatasource.Month, BoDataType.dt_SHORT_TEXT, 2);
				form.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.ShippingType, BoDataType.dt_SHORT_NUMBER, 11);
				form.UserDatasources.Add(Userdatasource.Series, BoDataType.dt_SHORT_NUMBER, 11);
				form.UserDatasources.Add(Userdatasource.Indicator, BoDataType.dt_SHORT_TEXT, 8);
				form.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_SHORT_NUMBER, 11);

				// These columns must match what PopulatePreview writes and what
				// GetWizardParameters reads. The template total is a float column.
				B1DataTable invoiceWizardPreviewDataTable = form.DataTables.Add(DataTable.Preview.Uid);
				invoiceWizardPreviewDataTable.Columns.Add(DataTable.Preview.Columns.InvoiceThis, BoFieldsType.ft_AlphaNumeric, 1);
				invoiceWizardPreviewDataTable.Columns.Add(DataTable.Preview.Columns.InvoiceTemplateDocEntry, BoFieldsType.ft_AlphaNumeric, 50);
				invoiceWizardPreviewDataTable.Columns.Add(DataTable.Preview.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
				invoiceWizardPreviewDataTable.Columns.Add(DataTable.Preview.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
				invoiceWizardPreviewDataTable.Columns.Add(DataTable.Preview.Columns.InvoiceTemplateDocTotal, BoFieldsType.ft_Float, 11);

				// The grid is bound to the data table, so writes to the table show in the grid.
				// The first column is shown as checkboxes.
				B1Grid previewGrid = form.Grids.Add(Grid.Preview, invoiceWizardPreviewDataTable, 635, 200, BoMatrixSelect.ms_None);
				previewGrid.Columns[DataTable.Preview.Columns.InvoiceThis].Type = BoGridColumnType.gct_CheckBox;

				previewGrid.EditTextColumns[DataTable.Preview.Columns.InvoiceTemplateDocEntry].LinkedObjectType = "1";

				B1StaticText staticTextMonth = form.StaticTexts.Add(StaticText.Måned, SboTranslation.Month);
				B1StaticText staticTextInvoiceDay = form.StaticTexts.Add(StaticText.InvoiceDay, Translation.InvoiceDay);
				B1StaticText staticTextDateForInvoicing = form.StaticTexts.Add(StaticText.DatoForFakturering, Translation.DateForInvoicing, 190);
				B1StaticText staticTextSelectionCriteria = form.StaticTexts.Add(StaticText.YderligereKriterier, Translation.SelectionCriteria + " (" + Translation.HeaderLevel + ")", 250);
				B1StaticText staticTextYear = form.StaticTexts.Add(StaticText.År, SboTranslation.Year);
				B1StaticText staticTextPaymentTerms = form.StaticTexts.Add(StaticText.PaymentTerms, SboTranslation.PaymentTerms, 70);
				B1StaticText staticTextSalesEmployee = form.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 70);
				B1StaticText staticTextSeries = form.StaticTexts.Add(StaticText.Series, Translation.Series, 70);
				B1StaticText staticTextProject = form.StaticTexts.Add(StaticText.Project, Translation.ProjectEmptyAll, 105);
				B1StaticText staticTextShippingCode = form.StaticTexts.Add(StaticText.ShippingType, SboTranslation.ShippingType, 105);
				B1StaticText staticTextIndicator = form.StaticTexts.Add(StaticText.Indicator, Translation.Indicator, 105);

				B1Button previewButton = form.Buttons.Add(Button.Preview, SboTranslation.Preview);
				form.Buttons.AddOk(Button.Invoice, SboTranslation.Ok);
				form.Buttons.AddCancel();

				// The years run to next year, since OpenForm selects the current year (a fixed 2000-2020
				// list made the wizard fail from 2021 on).
				var years = new SBO.UI.Collections.ValidValues();
				for (int year = 2000; year <= DateTime.Today.Year + 1; year++)
					years.Add(year.ToString(), year.ToString());
				// Year and month are bound to their data sources. The month source is
				// two-character text that GetWizardParameters reads as an integer, so "03" gives
				// 3.
				B1ComboBox comboBoxyear = form.ComboBoxes.Add(ComboBox.År, years, true, Userdatasource.Year);
				B1ComboBox comboBoxMonths = form.ComboBoxes.Add(ComboBox.Måned, SBO.UI.Collections.ValidValues.Common.MonthsUk, true, Userdatasource.Month);

				B1EditText editForDay = form.EditTexts.Add(EditText.InvoiceDay, Translation.InvoiceDay, string.Empty, Userdatasource.InvoiceDay);

				B1EditText alternativeInvoiceDateToUse = form.EditTexts.Add(EditText.AlternativeInvoiceDateToUse, Translation.AlternativeInvoiceData, Userdatasource.AlternativeInvoiceDateToUse, 60);
				alternativeInvoiceDateToUse.Visible = false; // Not until user clicks "AlternativeInvoiceDate"-checkbox

				B1CheckBox checkBoxOpenDocumentPrint = form.CheckBoxes.Add(Checkbox.OpenDocumentPrint, Translation.OpenDocumentPrintingAfterInvoicing, Userdatasource.OpenDocumentPrint, 300);
				B1CheckBox checkBoxIncludeAllreadyInvoiced = form.CheckBoxes.Add(Checkbox.IncludeAllreadyInvoiced, Translation.IncludeAlreadyInvoicedTemplates, Userdatasource.IncludeAllreadyInvoiced, 300);

				B1CheckBox checkBoxDraft = form.CheckBoxes.Add(Checkbox.SaveAsDraft, SboTranslation.SaveAsDraft, Userdatasource.Draft, 300);

				B1CheckBox checkBoxAlternativeInvoiceDate = form.CheckBoxes.Add(Checkbox.AlternativeInvoiceDate, Translation.AlternativeInvoiceData, Userdatasource.AlternativeInvoiceDate, 150);
				checkBoxAlternativeInvoiceDate.Visible = false; // Not until the miscellaneous settings say so

				B1ComboBox paymentTerms = form.ComboBoxes.Add(ComboBox.PaymentTerms, true, Userdatasource.PaymentTerms, 100);

				B1ComboBox salesEmployee = form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 100);

				B1ComboBox series = form.ComboBoxes.Add(ComboBox.Series, true, Userdatasource.Series, 100);

				B1ComboBox indicator = form.ComboBoxes.Add(ComboBox.Indicator, true, Userdatasource.Indicator, 100);

				B1ComboBox shippingType = form.ComboBoxes.Add(ComboBox.ShippingType, true, Userdatasource.ShippingType, 100);

				B1EditText projectEditText = form.EditTexts.Add(EditText.Project, SboTranslation.Project, Userdatasource.Project, 100);
				projectEditText.SetChooseFromList(ChooseFromList.Project, "PrjCode");

				// Two rectangles frame the date group and the criteria group. Each item below is
				// placed relative to one already positioned.
				B1Rectangle datoForFakturering = form.Rectangles.Add(Rectangle.DatoForFakturering, 190, 60);
				B1Rectangle yderligereKriterier = form.Rectangles.Add(Rectangle.YderligereKriterier, 435, 60);

				staticTextDateForInvoicing.Move(5, 5);
				datoForFakturering.PlaceBelow(staticTextDateForInvoicing);
				staticTextYear.PlaceBelow(staticTextDateForInvoicing, 10);
				staticTextYear.Move(5, 0);
				comboBoxyear.PlaceRightTo(staticTextYear);
				staticTextMonth.PlaceBelow(staticTextYear);
				comboBoxMonths.PlaceRightTo(staticTextMonth);
				staticTextInvoiceDay.PlaceBelow(staticTextMonth);
				editForDay.PlaceRightTo(staticTextInvoiceDay);

				staticTextSelectionCriteria.PlaceRightTo(staticTextDateForInvoicing);
				yderligereKriterier.PlaceBelow(staticTextSelectionCriteria);
				staticTextPaymentTerms.PlaceBelow(staticTextSelectionCriteria, 10);
				staticTextPaymentTerms.Move(5, 0);

				form.PlaceItems(4, true, staticTextPaymentTerms, paymentTerms, staticTextProject, projectEditText, staticTextSalesEmployee, salesEmployee, staticTextShippingCode, shippingType, staticTextSeries, series, staticTextIndicator, indicator);

				paymentTerms.PlaceRightTo(staticTextPaymentTerms);

				paymentTerms.LinkTo(staticTextMonth);

				// The lower half stacks under the date rectangle: the include-invoiced checkbox,
				// the Preview button and the grid, then the print, draft and alternative-date
				// options.
				checkBoxIncludeAllreadyInvoiced.PlaceBelow(datoForFakturering, 10);
				previewButton.PlaceBelow(checkBoxIncludeAllreadyInvoiced, 10);
				previewGrid.PlaceBelow(previewButton, 10);
				checkBoxOpenDocumentPrint.PlaceBelow(previewGrid, 5);
				checkBoxDraft.PlaceBelow(checkBoxOpenDocumentPrint);
				checkBoxAlternativeInvoiceDate.PlaceBelow(checkBoxDraft);
				alternativeInvoiceDateToUse.PlaceRightTo(checkBoxAlternativeInvoiceDate);
				staticTextMonth.LinkTo(comboBoxMonths);
				staticTextInvoiceDay.LinkTo(editForDay);
				staticTextYear.LinkTo(comboBoxyear);
				staticTextPaymentTerms.LinkTo(paymentTerms);
				checkBoxAlternativeInvoiceDate.LinkTo(alternativeInvoiceDateToUse);


				// Tabbing moves through the date fields first, then through the criteria.
				form.SetTabOrder(comboBoxyear, comboBoxMonths, editForDay, paymentTerms, salesEmployee, series, projectEditText, shippingType, indicator);

				form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}

			return form;
		}


		/// <summary>
		/// Reads the whole screen into a WizardParameters value: the date parts, the filters with
		/// -999 meaning All, the flags, and one preview line for each data table row.
		/// </summary>
		private static WizardParameters GetWizardParameters(B1Form eventForm)
		{
			int year = eventForm.ComboBoxes[ComboBox.År].GetDataSourceValueAsInteger();
			int month = eventForm.ComboBoxes[ComboBox.Måned].GetDataSourceValueAsInteger();
			int day = eventForm.EditTexts[EditText.InvoiceDay].GetDataSourceValueAsInteger();

			int paymentTerms = eventForm.UserDatasources[Userdatasource.PaymentTerms].ValueAsInteger;

			bool openDocumentPrintingAfterInvoicing = eventForm.CheckBoxes[Checkbox.OpenDocumentPrint].Checked;
			// IncludeAllreadyInvoiced is read from its data source, while the other flags use
			// Checked.
			bool includeAllreadyInvoiced = eventForm.CheckBoxes[Checkbox.IncludeAllreadyInvoiced].GetDataSourceValueAsBoolean();
			bool retainAsDraft = eventForm.CheckBoxes[Checkbox.SaveAsDraft].Checked;

			bool useAlternativeInvoiceDate = eventForm.CheckBoxes[Checkbox.AlternativeInvoiceDate].Checked;
			DateTime alternativeInvoiceDateFromScreen = eventForm.EditTexts[EditText.AlternativeInvoiceDateToUse].GetDataSourceValueAsDateTime();

			// An empty date field comes back as DateTime.MinValue and is mapped to null. The
			// Invoice handler reports that null as a missing alternative date when the option is
			// on.
			DateTime? alternativeInvoiceDate = (alternativeInvoiceDateFromScreen != DateTime.MinValue) ? alternativeInvoiceDateFromScreen : (DateTime?)null;

			int salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;

			string projectCode = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
			// A blank project becomes "-999", the same All value the combobox criteria use.
			if (string.IsNullOrWhiteSpace(projectCode))
			{
				projectCode = (-999).ToString();
			}

			int shippingType = eventForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger;

			string indicator = eventForm.UserDatasources[Userdatasource.Indicator].ValueAsString;

			int series = eventForm.UserDatasources[Userdatasource.Series].ValueAsInteger;

			List<InvoiceWizardPreviewLine> previewLines = new List<InvoiceWizardPreviewLine>();

			B1DataTable invoiceWizardPreviewDataTable = eventForm.DataTables[DataTable.Preview.Uid];
			// One line is built per data table row, in grid order. An empty grid yields an empty
			// list, which RemoveNotSelectedTemplatesFrom treats as keeping every due template.
			for (int i = 0; i < invoiceWizardPreviewDataTable.Rows.Count; i++)
			{
				bool invoiceThis = invoiceWizardPreviewDataTable.GetValueAsString(DataTable.Preview.Columns.InvoiceThis, i) == "Y";
				string invoiceTemplateDocEntry = invoiceWizardPreviewDataTable.GetValueAsString(DataTable.Preview.Columns.InvoiceTemplateDocEntry, i);
				string cardCode = invoiceWizardPreviewDataTable.GetValueAsString(DataTable.Preview.Columns.CardCode, i);
				string cardName = invoiceWizardPreviewDataTable.GetValueAsString(DataTable.Preview.Columns.CardName, i);
				double invoiceTemplateDocTotal = invoiceWizardPreviewDataTable.GetValueAsDouble(DataTable.Preview.Columns.InvoiceTemplateDocTotal, i);

				previewLines.Add(new InvoiceWizardPreviewLine(invoiceThis, invoiceTemplateDocEntry, cardCode, cardName, invoiceTemplateDocTotal));
			}

			return new WizardParameters(paymentTerms, alternativeInvoiceDate, useAlternativeInvoiceDate, retainAsDraft, includeAllreadyInvoiced,
										openDocumentPrintingAfterInvoicing, day, month, year, previewLines, salesEmployee, projectCode, shippingType, indicator, series);
		}


		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			// Sets this form's help topic after the base handling.
			e.TopicId = "RecurringInvoicesWizard";
		}


		/// <summary>
		/// Item UIDs of the two action buttons. Invoice is added with AddOk.
		/// </summary>
		private struct Button
		{
			public const string Invoice = "BOY_5";
			public const string Preview = "BOY_29";
		}


		/// <summary>
		/// Checkbox item UIDs, each bound to a data source listed in Userdatasource.
		/// </summary>
		private struct Checkbox
		{
			public const string OpenDocumentPrint = "BOY_10";
			public const string IncludeAllreadyInvoiced = "BOY_17";
			public const string AlternativeInvoiceDate = "BOY_19";
			public const string SaveAsDraft = "BOY_24";
		}


		private struct ChooseFromList
		{
			public const string Project = "BOY_23_CL1";
		}


		private struct ComboBox
		{
			/// <summary>
			/// Month combobox
			/// </summary>
			public const string Måned = "BOY_6";
			/// <summary>
			/// Year combobox
			/// </summary>
			public const string År = "BOY_9";
			
			/// <summary>
			/// PaymentTerms combobox
			/// </summary>
			public const string PaymentTerms = "BOY_14";
			public const string ShippingType = "BOY_35";

			public const string Indicator = "BOY_36";

			public const string Series = "BOY_37";
			public const string SalesEmployee = "BOY_43";

		}


		/// <summary>
		/// Column UIDs are used only with the preview data table and the grid columns. They reuse
		/// strings such as "BOY_5" that also name items.
		/// </summary>
		private struct DataTable
		{
			public struct Preview
			{
				public const string Uid = "BOY_27";

				public struct Columns
				{
					public const string InvoiceThis              = "BOY_1";
					public const string InvoiceTemplateDocEntry  = "BOY_2";
					public const string CardCode                 = "BOY_3";
					public const string CardName                 = "BOY_4";
					public const string InvoiceTemplateDocTotal  = "BOY_5";
				}
			}

		}


		private struct EditText
		{

			/// <summary>
			/// Fakturadag editText
			/// </summary>
			public const string InvoiceDay = "BOY_7";
			/// <summary>
			/// Alternative fakturadato editText
			/// </summary>
			public const string AlternativeInvoiceDateToUse = "BOY_22";

			public const string Project = "BOY_34";

		}


		private struct Grid
		{
			/// <summary>
			/// Preview grid
			/// </summary>
			public const string Preview = "BOY_28";
		}


		private struct Rectangle
		{
			/// <summary>
			/// Dato for fakturering rectangle
			/// </summary>
			public const string DatoForFakturering = "BOY_15";
			/// <summary>
			/// Yderligere kriterier rectangle
			/// </summary>
			public const string YderligereKriterier = "BOY_16";
		}


		private struct StaticText
		{
			/// <summary>
			/// Month
			/// </summary>
			public const string Måned = "BOY_1";

			/// <summary>
			/// Invoiceday
			/// </summary>
			public const string InvoiceDay = "BOY_2";

			/// <summary>
			/// Year
			/// </summary>
			public const string År = "BOY_8";
			public const string DatoForFakturering = "BOY_11";
			public const string YderligereKriterier = "BOY_12";
			public const string PaymentTerms = "BOY_13";
			public const string Project = "BOY_38";
			public const string ShippingType = "BOY_39";
			public const string Indicator = "BOY_40";
			public const string Series = "BOY_41";
			public const string SalesEmployee = "BOY_44";
		}


		/// <summary>
		/// UIDs of the data sources the controls are bound to. Checkbox sources hold "Y" or "N",
		/// and the criteria sources hold -999 for All.
		/// </summary>
		private struct Userdatasource
		{
			/// <summary>
			/// InvoiceDay DataSource
			/// </summary>
			public const string InvoiceDay = "BOY_7d";
			/// <summary>
			/// Should document printing be opened after invoicing? data source
			/// </summary>
			public const string OpenDocumentPrint = "BOY_10d";

			/// <summary>
			/// The payment terms
			/// </summary>
			public const string PaymentTerms = "BOY_14d";

			/// <summary>
			/// The SalesEmployee
			/// </summary>
			public const string SalesEmployee = "BOY_42";

			/// <summary>
			/// The IncludeAllreadyInvoiced data source
			/// </summary>
			public const string IncludeAllreadyInvoiced = "BOY_18";
			/// <summary>
			/// The AlternativeInvoiceDate
			/// </summary>
			public const string AlternativeInvoiceDate = "BOY_20";
			public const string AlternativeInvoiceDateToUse = "BOY_21";

			/// <summary>
			/// Draft
			/// </summary>
			public const string Draft = "BOY_23";
			/// <summary>
			/// Year
			/// </summary>
			public const string Year = "BOY_25";
			public const string Month = "BOY_26";
			public const string Project = "BOY_30";
			public const string ShippingType = "BOY_31";
			public const string Indicator = "BOY_32";
			public const string Series = "BOY_33";
		}
	}
}
