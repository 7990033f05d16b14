/*
 * Copies logistics options from settings onto a document, one field per method. Pick list
 * printing, approval and partial delivery hold integers that are cast to BoYesNoEnum. These three,
 * like the channel contact and shipping type, are skipped when the setting is -999. The channel
 * code is skipped when its string equals "X", and the pick remark and tracking number are written
 * only when their Change flags are set.
 */
using MasterDataManager.DocumentDataManager.Model;

namespace MasterDataManager.DocumentDataManager.Control
    {
    public class DocumentOptionSetterLogistics
        {
        private readonly DocumentManagerSettingsLogistics _logistics;

        public DocumentOptionSetterLogistics(DocumentManagerSettingsLogistics logistics)
            {
            _logistics = logistics;
            }

        public void SetPrintPickingList(SAPbobsCOM.Documents doc)
            {
            if (this._logistics.PrintPickingList != -999)
                {
                // The enum cast doesn't check the range, so the stored integer must match a
                // BoYesNoEnum value; any other number except -999 is passed through unchanged.
                doc.Pick = (SAPbobsCOM.BoYesNoEnum) this._logistics.PrintPickingList;
                }
            }

        public void Approved(SAPbobsCOM.Documents doc)
            {
            if (this._logistics.Approved != -999)
                {
                doc.Confirmed = (SAPbobsCOM.BoYesNoEnum) this._logistics.Approved;
                }
            }

        public void AllowPartialDelivery(SAPbobsCOM.Documents doc)
            {
            if (this._logistics.AllowPartialDelivery != -999)
                {
                doc.PartialSupply = (SAPbobsCOM.BoYesNoEnum) this._logistics.AllowPartialDelivery;
                }
            }

        public void PickAndPackRemark(SAPbobsCOM.Documents doc)
            {
            if (this._logistics.PickAndPackRemarkChange)
                {
                doc.PickRemark = this._logistics.PickAndPackRemark;
                }
            }

        public void BpChannelName(SAPbobsCOM.Documents doc)
            {
            // The setting named BpChannelName is written to BPChannelCode; only an exact "X" is
            // skipped, so a null or empty setting is assigned.
            if (this._logistics.BpChannelName != "X")
                {
                doc.BPChannelCode = this._logistics.BpChannelName;
                }
            }

        public void BpChannelContact(SAPbobsCOM.Documents doc)
            {
            // Only -999 is skipped; any other contact code, 0 included, is written.
            if (this._logistics.BpChannelContact != -999)
                {
                doc.BPChannelContact = this._logistics.BpChannelContact;
                }
            }

        public void ShippingType(SAPbobsCOM.Documents doc)
            {
            if (this._logistics.ShippingType != -999)
                {
                // The setting named ShippingType is written to TransportationCode.
                doc.TransportationCode = this._logistics.ShippingType;
                }
            }

        public void TrackpingNumber(SAPbobsCOM.Documents doc)
            {
            if (this._logistics.TrackingNumberChange)
                {
                doc.TrackingNumber = this._logistics.TrackingNumber;
                }
            }
        }
    }
