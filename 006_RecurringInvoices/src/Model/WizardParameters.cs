/*
 * Collects a wizard run's choices into one read-only object: the constructor assigns all fifteen
 * arguments to properties with private setters and validates none.
 */
using System;
using System.Collections.Generic;

namespace RecurringInvoices.Model
{
   public class WizardParameters
   {
      public int SelectedPaymentTermsCode { get; private set; }
      /// <summary>
      /// The date is nullable and separate from UseAlternativeInvoiceDate; the constructor does not
      /// link them, so the flag can be true while the date is null.
      /// </summary>
      public DateTime? AlternativeInvoiceDate { get; private set; }
      public bool UseAlternativeInvoiceDate { get; private set; }
      public bool SaveAsDraft { get; private set; }
      public bool IncludeAlreadyInvoicedTemplates { get; private set; }
      public bool OpenDocumentPrintingAfterInvoicing { get; private set; }
      /// <summary>
      /// Day, month and year are kept as three ints rather than a DateTime, so an impossible
      /// combination such as day 31 with month 2 is stored without error.
      /// </summary>
      public int InvoiceTemplateDay { get; private set; }
      public int InvoiceTemplateMonth { get; private set; }
      public int InvoiceTemplateYear { get; private set; }

      /// <summary>
      /// Holds the very list passed in, not a copy, so later changes the caller makes to that list
      /// show up here.
      /// </summary>
      public List<InvoiceWizardPreviewLine> PreviewLines { get; private set; }
      public int SelectedSalesEmployee { get; private set; }

      public string SelectedProject { get; private set; }

      public int SelectedShippingType { get; private set; }

      public string SelectedIndicator { get; private set; }

      public int SelectedSeries { get; private set; }

      public WizardParameters(int paymentTermsCode, DateTime? alternativeInvoiceDate, bool useAlternativeInvoiceDate,
                               bool saveAsDraft, bool includeAlreadyInvoicedTemplates, bool openDocumentPrintingAfterInvoicing,
                               int invoiceTemplateDay, int invoiceTemplateMonth, int invoiceTemplateYear, List<InvoiceWizardPreviewLine> previewLines,
                               int selectedSalesEmployee, string selectedProject, int selectedShippingType, string selectedIndicator, int selectedSeries)
      {
         // Only the payment terms argument is named without the Selected prefix of its property.
         SelectedPaymentTermsCode = paymentTermsCode;
         AlternativeInvoiceDate = alternativeInvoiceDate;
         UseAlternativeInvoiceDate = useAlternativeInvoiceDate;
         SaveAsDraft = saveAsDraft;
         IncludeAlreadyInvoicedTemplates = includeAlreadyInvoicedTemplates;
         OpenDocumentPrintingAfterInvoicing = openDocumentPrintingAfterInvoicing;
         InvoiceTemplateDay = invoiceTemplateDay;
         InvoiceTemplateMonth = invoiceTemplateMonth;
         InvoiceTemplateYear = invoiceTemplateYear;
         PreviewLines = previewLines;
         SelectedSalesEmployee = selectedSalesEmployee;
         SelectedProject = selectedProject;
         SelectedShippingType = selectedShippingType;
         SelectedIndicator = selectedIndicator;
         SelectedSeries = selectedSeries;
      }
   }
}
