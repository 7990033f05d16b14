/*
 * Writes the accounting options from a settings object onto a Documents object, one field per
 * method. Each method checks its own guard and leaves the field untouched when the guard fails.
 * Project, cancellation date, required date and federal tax ID use Change flags, payment terms use
 * the value -999, and payment method and indicator use the string "X". The methods don't depend on
 * each other, and DocumentOptionSetter calls all seven of them.
 */
using MasterDataManager.DocumentDataManager.Model;

namespace MasterDataManager.DocumentDataManager.Control
    {
    public class DocumentOptionSetterAccounting
        {
        private readonly DocumentManagerSettingsAccounting _accounting;

        public DocumentOptionSetterAccounting(DocumentManagerSettingsAccounting accounting)
            {
            _accounting = accounting;
            }

        public void PaymentTerms(SAPbobsCOM.Documents doc)
            {
            // Only -999 skips the write; any other integer, including 0 or a negative value, goes
            // straight to PaymentGroupCode.
            if (this._accounting.PaymentTerms != -999)
                {
                doc.PaymentGroupCode = this._accounting.PaymentTerms;
                }
            }

        public void PaymentMethod(SAPbobsCOM.Documents doc)
            {
            // The comparison with "X" is exact and case-sensitive, so "x", an empty string or a
            // null setting all count as values and are assigned.
            if (this._accounting.PaymentMethod != "X")
                {
                doc.PaymentMethod = this._accounting.PaymentMethod;
                }
            }

        public void BpProject(SAPbobsCOM.Documents doc)
            {
            if (this._accounting.BpProjectChange)
                {
                doc.Project = this._accounting.BpProject;
                }
            }

        public void CancelationDate(SAPbobsCOM.Documents doc)
            {
            // A true flag writes CancelationDate as it stands, whatever date it holds.
            if (this._accounting.CancelationDateChange)
                {
                doc.CancelDate = this._accounting.CancelationDate;
                }
            }

        public void RequiredDate(SAPbobsCOM.Documents doc)
            {
            if (this._accounting.RequiredDateChange)
                {
                doc.RequriedDate = this._accounting.RequiredDate;
                }
            }

        public void Indicator(SAPbobsCOM.Documents doc)
            {
            if (this._accounting.Indicator != "X")
                {
                doc.Indicator = this._accounting.Indicator;
                }
            }

        public void FederalTaxId(SAPbobsCOM.Documents doc)
            {
            if (this._accounting.FederalTaxIdChange)
                {
                doc.FederalTaxID = this._accounting.FederalTaxId;
                }
            }
        }
    }
