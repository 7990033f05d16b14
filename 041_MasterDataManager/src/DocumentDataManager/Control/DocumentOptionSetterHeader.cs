/*
 * Copies header options from settings onto a document: due date, document date, posting date,
 * sales employee, discount and comment. Each setter is gated by its own Change flag, except the
 * sales employee, which is written unless the setting is -999.
 */
using MasterDataManager.DocumentDataManager.Model;

namespace MasterDataManager.DocumentDataManager.Control
    {
    public class DocumentOptionSetterHeader
        {
        private readonly DocumentManagerSettingsHeader _header;

        public DocumentOptionSetterHeader(DocumentManagerSettingsHeader header)
            {
            _header = header;
            }

        public void SetDueDate(SAPbobsCOM.Documents doc)
            {
            if (this._header.DueDateChange)
                {
                doc.DocDueDate = this._header.DueDate;
                }
            }

        public void SetDocumentDate(SAPbobsCOM.Documents doc)
            {
            if (this._header.DocumentDateChange)
                {
                // The setting named DocumentDate goes into TaxDate, while PostingDate below goes
                // into DocDate.
                doc.TaxDate = this._header.DocumentDate;
                }
            }

        public void SetPostingDate(SAPbobsCOM.Documents doc)
            {
            if (this._header.PostingDateChange)
                {
                doc.DocDate = this._header.PostingDate;
                }
            }

        public void SetSalesEmployee(SAPbobsCOM.Documents doc)
            {
            // -999 leaves the sales person unchanged; every other code, 0 included, is assigned.
            if (this._header.SalesEmployee != -999)
                {
                doc.SalesPersonCode = this._header.SalesEmployee;
                }
            }

        public void SetDiscount(SAPbobsCOM.Documents doc)
            {
            if (this._header.DiscountChange)
                {
                // When DiscountChange is set, the stored percentage is written even if it is 0.
                doc.DiscountPercent = this._header.Discount;
                }
            }

        public void SetComment(SAPbobsCOM.Documents doc)
            {
            if (this._header.CommentChange)
                {
                doc.Comments = this._header.Comment;
                }
            }
        }
    }
