/*
 * Replaces the print of the chart of accounts with a PDF built with iTextSharp and opened through
 * ExternalLauncher. HandleMenuEvent intercepts two menu IDs on forms "804" and "806", starts
 * InitiatePrint with a flat or segmented account list and cancels the default handling.
 * InitiatePrint writes a six-column table in which each top-level account, taken in ascending code
 * order by GetNextMainAccount, is followed by its descendants. AddSub walks those descendants
 * depth-first through GetChieldAccounts and AddToTable. All account data comes from one list
 * fetched at the start and passed down every call.
 */
using Elderix.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Changes format of the Chart of accounts print.
    /// </summary>
    public class ChartOfAccountPrint : IFunction, IFunctionMenuEvent
    {
        #region "Private fields"
        /// <summary>
        /// Single shared instance created lazily on first read of Instance; the private constructor
        /// keeps it the only one.
        /// </summary>
        private static readonly Lazy<ChartOfAccountPrint> Lazy = new Lazy<ChartOfAccountPrint>(() => new ChartOfAccountPrint());
        #endregion

        #region "Public properties"
        /// <summary>
        /// Gets the instance of ChartOfAccountPrint, which should behave as a singleton.
        /// </summary>
        public static ChartOfAccountPrint Instance
        {
            get { return Lazy.Value; }
        }
        #endregion

        #region "Constructors"
        private ChartOfAccountPrint()
        {

        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Initiates the print.
        /// </summary>
        /// <param name="segmentedCoA">Hierarchy list / segmented.</param>
        private void InitiatePrint(bool segmentedCoA)
        {
            // StatusbarClear is reached only on the successful path; the early return after a file
            // error leaves the error message in place instead.
            Notification.StatusbarWarning(Translation.PleaseWaitWhilePdfIsBeingGenerated);
            // segmentedCoA is passed straight to the controller; it is true only when called for
            // form "806".
            IEnumerable<Account> accounts = ChartOfAccountController.GetAccounts(segmentedCoA);
            var document = new Document(PageSize.A4);
            document.SetMargins(20, 20, 40, 40);
            // Fixed file name in the temp folder, so each print replaces the previous PDF.
            string file = string.Format(@"{0}\ChartOfAccount.pdf", Path.GetTempPath());

            try
            {
                // FileMode.Create truncates an existing file. If it cannot be opened, for instance
                // while a viewer still holds the earlier PDF, any exception is reported as the
                // "already open" message and nothing is printed.
                PdfWriter.GetInstance(document, new FileStream(file, FileMode.Create));
            }
            catch
            {
                Notification.StatusbarError(Translation.AChartOfAccountIsAlreadyOpenPleaseCloseItBeforePrintingANew);
                return;
            }

            ITextSharp.AddHeader(ref document, Translation.ChartOfAccount, true, Addon.CurrentCompanyName);
            ITextSharp.AddFooter(ref document,
                                 Translation.ChartOfAccount + " - " + DateTime.Now.ToLongDateString() + " - " + SboTranslation.Page + ": ",
                                 true);
            document.Open();

            // The table starts with the header row from BeginPdfContent. Passing null asks for the
            // lowest top-level code.
            PdfPTable table = BeginPdfContent();
            Account nextMainAccount = GetNextMainAccount(null, accounts);

            while (nextMainAccount != null)
            {
                Font font = ITextSharp.Font12Bold;
                // A main account row is its name in Font12Bold plus five empty cells, filling all
                // six columns so the next row starts in the first column.
                table.AddCell(new Phrase(nextMainAccount.Name, font));
                table.AddCell(new Phrase(string.Empty, font));
                table.AddCell(new Phrase(string.Empty, font));
                table.AddCell(new Phrase(string.Empty, font));
                table.AddCell(new Phrase(string.Empty, font));
                table.AddCell(new Phrase(string.Empty, font));
                // Children are indented by five spaces per level, starting at five for the first
                // level below a main account.
                AddSub(nextMainAccount, "     ", table, accounts);
                nextMainAccount = GetNextMainAccount(nextMainAccount, accounts);
            }

            // The table is added in one step after all rows exist. Close finishes the file before
            // it is launched.
            document.Add(table);
            document.Close();
            ExternalLauncher.Run(file);
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Adds children of parent account, if any, to the content table.
        /// </summary>
        /// <param name="parent">Parent account.</param>
        /// <param name="indent">Indent beginning.</param>
        /// <param name="table">Table to add child(ren) to.</param>
        private void AddSub(Account parent, string indent, PdfPTable table, IEnumerable<Account> accounts)
        {
            // Children keep the order in which the controller returned them; nothing is sorted
            // here. A title is printed and then recursed into with five more spaces, so a title at
            // the second level gets ten spaces and its children fifteen. Plain accounts are
            // printed without recursion.
            List<Account> subAccounts = GetChieldAccounts(accounts, parent.Code);

            for (int i = 0; i < subAccounts.Count; ++i)
            {
                Account subAccount = subAccounts[i];

                if (subAccount.IsTitle)
                {
                    AddToTable(indent, table, subAccounts, i);
                    AddSub(subAccount, indent + "     ", table, accounts);
                }
                else
                {
                    AddToTable(indent, table, subAccounts, i);
                }
            }
        }

        /// <summary>
        /// Adds account to content table.
        /// </summary>
        /// <param name="indent">Indent beginning.</param>
        /// <param name="table">Table to add child(ren) to.</param>
        /// <param name="subAccounts">List of subaccounts.</param>
        /// <param name="i">Index of account to currently adding.</param>
        private void AddToTable(string indent, PdfPTable table, List<Account> subAccounts, int i)
        {
            // The light grey bottom border is set on DefaultCell for this row's six cells and
            // reset to 0 at the end. Cells added afterwards get no border unless it is set again.
            table.DefaultCell.Border = Rectangle.BOTTOM_BORDER;
            table.DefaultCell.BorderColor = new BaseColor(230, 230, 230);
            Account subAccount = subAccounts[i];
            Font font = subAccount.IsTitle ? ITextSharp.Font8Bold : ITextSharp.Font8Normal;
            string isAccount = string.Empty;

            // Detail tags are built only for non-title accounts. A cash account of type "E" gets
            // the bracketed cash tag, a space and the bracketed E tag. A leading space is added
            // only when at least one tag exists. Types other than I, E and N add no type tag.
            if (!subAccount.IsTitle)
            {
                if (subAccount.CashAccount)
                {
                    isAccount = isAccount + "[" + Translation.CashAccountShort + "] ";
                }
                if (subAccount.ControlAccount)
                {
                    isAccount = isAccount + "[" + Translation.ControlAccountShort + "] ";
                }
                switch (subAccount.Type)
                {
                    case "I":
                        isAccount = isAccount + "[" + Translation.TypeIShort + "]";
                        break;
                    case "E":
                        isAccount = isAccount + "[" + Translation.TypeEShort + "]";
                        break;
                    case "N":
                        isAccount = isAccount + "[" + Translation.TypeNShort + "]";
                        break;
                }

                if (isAccount.Length > 0)
                {
                    isAccount = " " + isAccount;
                }
            }

            // When the name merely repeats the code, only the code follows the indent; otherwise
            // "code - name" is shown.
            table.AddCell(subAccount.Code == subAccount.Name ? new Phrase(indent + subAccount.Code, font) : new Phrase(indent + subAccount.Code + " - " + subAccount.Name, font));
            table.AddCell(new Phrase(isAccount, font));
            if (subAccount.IsTitle)
            {
                table.AddCell(new Phrase(string.Empty, font));
            }
            else
            {
                // A currency of "##" is printed as the translated Multi text. Title rows leave
                // this column and the three after it empty.
                table.AddCell(subAccount.Currency == "##" ? new Phrase(Translation.Multi, font) : new Phrase(subAccount.Currency, font));
            }
            table.AddCell(subAccount.IsTitle ? new Phrase(string.Empty, font) : new Phrase(subAccount.DefaultVat, font));
            table.AddCell(subAccount.IsTitle ? new Phrase(string.Empty, font) : new Phrase(subAccount.ProfitCenter, font));
            table.AddCell(subAccount.IsTitle ? new Phrase(string.Empty, font) : new Phrase(subAccount.Project, font));
            table.DefaultCell.Border = 0;
        }

        /// <summary>
        /// Gets next available main account.
        /// </summary>
        /// <param name="previousMainAccount">Previous main account.</param>
        /// <returns>Next main account.</returns>
        private Account GetNextMainAccount(Account previousMainAccount, IEnumerable<Account> accounts)
        {
            // Top-level accounts are those whose Parent is the empty string. String.CompareTo is
            // culture-sensitive and not numeric, so codes "1", "10" and "2" come out as 1, 10, 2.
            IEnumerable<Account> mainAccounts = accounts.Where(currentAccount => currentAccount.Parent == string.Empty &&
                                                                                 (previousMainAccount == null || currentAccount.Code.CompareTo(previousMainAccount.Code) > 0));
            Account nextMainAccount = null;

            // Determine smallest account code
            foreach (Account mainAccount in mainAccounts)
            {
                // Linear scan for the smallest code greater than the previous one, returning null
                // once none remain, which ends the loop in InitiatePrint. Two main accounts with
                // the same code print only once, because the filter requires strictly greater.
                // Each call scans the full list.
                if (nextMainAccount == null)
                {
                    nextMainAccount = mainAccount;
                }
                else
                {
                    if (mainAccount.Code.CompareTo(nextMainAccount.Code) < 0)
                    {
                        nextMainAccount = mainAccount;
                    }
                }
            }

            return nextMainAccount;
        }

        /// <summary>
        /// Begins constructing the PDF content.
        /// </summary>
        /// <returns>Content table.</returns>
        private PdfPTable BeginPdfContent()
        {
            Font fontBold = ITextSharp.Font8Bold;
            // Widths of 35, 7 and then 5 for each of the last four columns make the account column
            // seven times as wide as one data column.
            PdfPTable pdfTable = ITextSharp.GetTemplateTable(6);
            var columnWidths = new float[6];
            columnWidths[0] = 35;
            columnWidths[1] = 7;

            for (int i = 2; i < columnWidths.Length; ++i)
            {
                columnWidths[i] = 5;
            }

            pdfTable.SetTotalWidth(columnWidths);
            // Header row: an unlabeled first column, then details, currency, VAT, profit centre
            // and project, in the same cell order as AddToTable.
            pdfTable.AddCell(new Phrase(string.Empty, fontBold));
            pdfTable.AddCell(new Phrase(SboTranslation.Details, fontBold));            
            pdfTable.AddCell(new Phrase(SboTranslation.Currency, fontBold));
            pdfTable.AddCell(new Phrase(Translation.Vat, fontBold));
            pdfTable.AddCell(new Phrase(Translation.ProfitcenterShort, fontBold));
            pdfTable.AddCell(new Phrase(SboTranslation.Project, fontBold));

            return pdfTable;
        }

        /// <summary>
        /// Gets the child accounts to a specific account.
        /// </summary>
        /// <param name="code">The code of the account to find children for.</param>
        /// <returns>List of child accounts.</returns>
        private List<Account> GetChieldAccounts(IEnumerable<Account> accounts, string code)
        {
            // Exact match on Parent. The result is a List so AddSub can index it.
            return accounts.Where(account => account.Parent == code).ToList();
        }
        #endregion

        /// <summary>
        /// Handles the Menu events of the function.
        /// </summary>
        /// <param name="pVal">The strongly typed menu event wrapper.</param>
        /// <param name="eventForm">The form the event occurred in.</param>
        /// <param name="addonData">The addon data.</param>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Financials.UseChartOfAccountPrint && !Addon.IsBrowserAccess())
            {
                switch (pVal.MenuUID)
                {
                    case "519":
                    case "520":
                    {
                        // Form "804" prints the flat list and "806" the segmented one; other form
                        // types are left alone.
                        switch (eventForm.TypeEx)
                        {
                            case "804":
                            {
                                InitiatePrint(false);
                                // Setting BubbleEvent to false stops the application's own
                                // handling of the menu, so only the PDF is produced.
                                pVal.BubbleEvent = false;
                                break;
                            }
                            case "806":
                            {
                                InitiatePrint(true);
                                pVal.BubbleEvent = false;
                                break;
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the event filter for the events the function should respond to.
        /// </summary>
        /// <param name="eventFilter">The event filter.</param>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
        }
    }
}
