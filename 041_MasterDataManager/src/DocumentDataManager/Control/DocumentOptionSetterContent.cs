/*
 * Writes the document summary type from settings unless the stored integer is -999.
 */
using MasterDataManager.DocumentDataManager.Model;

namespace MasterDataManager.DocumentDataManager.Control
    {
    public class DocumentOptionSetterContent
        {
        private readonly DocumentManagerSettingsContent _content;

        public DocumentOptionSetterContent(DocumentManagerSettingsContent content)
            {
            _content = content;
            }

        public void SetSummaryType(SAPbobsCOM.Documents doc)
            {
            if (this._content.SummaryType != -999)
                {
                // A C# enum cast never checks its range, so any stored integer other than -999 is
                // passed on, valid member or not.
                doc.SummeryType = (SAPbobsCOM.BoDocSummaryTypes) this._content.SummaryType;
                }
            }
        }
    }
