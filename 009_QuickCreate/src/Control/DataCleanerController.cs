/*
 * Compares business partner data held in SAP with values from a provider and writes changed values
 * back. GetBusinessPartnersByProviderUidCardTypeAndGroup fills the Old* fields from OCRD joined
 * with the provider link table BOY_23_QCPI. BpDataIsUpToDate and BpHasNewUpdateDate decide whether
 * a partner differs or has newer provider data. UpdateBusinessPartners applies the non-empty New*
 * values, and then UpdateBpUpdateDate stamps the link row. Configuration is read through
 * ConfigurationController to decide whether the mail address follows the bill-to address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Elderix.Utilities;
using QuickCreate.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace QuickCreate.Control
{
	public class DataCleanerController
	{
		/// <summary>
		/// Returns one ResultEntry per input item, in input order. A partner that is not found, or
		/// whose update fails, gets a failed entry, and processing continues with the next item.
		/// </summary>
		public static ResultEntryCollection UpdateBusinessPartners(List<BpDataToCompare> businessPartners, string providerCode)
		{
			var resultEntryCollection = new ResultEntryCollection();

			var quickCreateConfig = ConfigurationController.GetConfiguration().QuickCreate;
			bool createBillAndShipToAddr = quickCreateConfig.CreateBothBillToAndShipToAddress;

			foreach (var bus in businessPartners)
			{
				var businessPartner = B1BusinessObjects.BusinessPartners.GetByKey(bus.BpCode);

				if (businessPartner != null)
				{
					// This is taken before any field is changed, so it reflects the addresses as
					// stored. The copy below depends on that.
					bool mailEqualsBillTo = businessPartner.Address == businessPartner.MailAddress
						&& businessPartner.City == businessPartner.MailCity
						&& businessPartner.ZipCode == businessPartner.MailZipCode;

					if (!string.IsNullOrEmpty(bus.NewStreet))
					{
						businessPartner.Address = bus.NewStreet;
					}
					if (!string.IsNullOrEmpty(bus.NewCity))
					{
						businessPartner.City = bus.NewCity;
					}
					if (!string.IsNullOrEmpty(bus.NewZipCode))
					{
						businessPartner.ZipCode = bus.NewZipCode;
					}
					if (!string.IsNullOrEmpty(bus.NewPhone))
					{
						businessPartner.Phone1 = bus.NewPhone;
					}
					if (!string.IsNullOrEmpty(bus.NewEmail))
					{
						businessPartner.EmailAddress = bus.NewEmail;
					}
					if (!string.IsNullOrEmpty(bus.NewFedTaxId))
					{
						businessPartner.FederalTaxID = bus.NewFedTaxId;
					}
					if (!string.IsNullOrEmpty(bus.NewCompanyStatus))
					{
						businessPartner.UserFields.SetValue(
							"U_BOY_23_QCCS", bus.NewCompanyStatus);
					}

					// The mail address is copied only when it currently equals the bill-to
					// address, so a separate ship-to address is never overwritten. The copy uses
					// the resulting bill-to values, so empty new values keep the old ones.
					if (createBillAndShipToAddr)
					{
						if (businessPartner.BilltoDefault == businessPartner.ShipToDefault
						&& mailEqualsBillTo)
						{
							businessPartner.MailAddress = businessPartner.Address;
							businessPartner.MailCity = businessPartner.City;
							businessPartner.MailZipCode = businessPartner.ZipCode;
						}
					}

					// Update returns zero on success. The provider date is stamped only after a
					// successful update, so a failed update leaves the old date and the partner
					// can be picked up again.
					if (businessPartner.Update() != 0)
					{
						resultEntryCollection.Add(new ResultEntry(false, GetLastError.ErrorDescription, bus.BpCode, bus.BpName));
					}
					else
					{
						UpdateBpUpdateDate(bus, providerCode);
						resultEntryCollection.Add(new ResultEntry(true, GetLastError.ErrorDescription, bus.BpCode, bus.BpName));
					}

					GC.Collect();
				}
				else
				{
					resultEntryCollection.Add(new ResultEntry(false, "Business Partner not found!", bus.BpCode, bus.BpName));
				}
			}
			return resultEntryCollection;
		}

		/// <summary>
		/// Finds the Code of the BOY_23_QCPI row linking this card code and provider, then loads
		/// that row by key and sets its last-updated value in the format from DateController. If
		/// the row cannot be found or updated, a message box is shown and nothing is thrown.
		/// </summary>
		public static void UpdateBpUpdateDate(
			BpDataToCompare bpDataToCompare, string providerCode)
		{
			var businessPartnerInUseTable = new B1UserTable("BOY_23_QCPI");

			var sql = new SqlBuilder();
			sql.AppendFormat("SELECT Code FROM [@{0}]", "BOY_23_QCPI");
			sql.AppendFormat("WHERE U_{0} = @CardCode ", "BOY_BPCODE");
			sql.AppendFormat("AND U_{0} = @Provider", "BOY_PROVIDER");

			// skal kun opdatedere dato og hentedatoen vha. code fra queryen
			IDataLayerCommand dataLayerCommand = new DataLayerCommand(sql.ToString());
			dataLayerCommand.AddParameter("@CardCode", bpDataToCompare.BpCode);
			dataLayerCommand.AddParameter("@Provider", providerCode);
			var businessPartnerInUseCode = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(dataLayerCommand);

			if (businessPartnerInUseTable.GetByKey(businessPartnerInUseCode))
			{
				businessPartnerInUseTable["U_BOY_LASTUPDATED"].ValueAsString =
					DateController.ConvertToQuickCreateDateTimeStandard(DateTime.Now);

				if (!businessPartnerInUseTable.Update())
				{
					Notification.MessageBox("Could not update business partner providerdata." + "(" + GetLastError.ErrorNumberAndDescription + ")");
				}
			}
			else
			{
				Notification.MessageBox("Could not find record. Please restart addon.");
			}
		}

		/// <summary>
		/// Returns one entry per link row of the given provider whose partner has the given card
		/// type, and optionally the given group. Only the Old* values, provider UID and
		/// last-updated value are filled here.
		/// </summary>
		public static List<BpDataToCompare> GetBusinessPartnersByProviderUidCardTypeAndGroup(string providerUid, string cardType, string bpGroup)
		{
			var bpDataToCompares = new List<BpDataToCompare>();

			var sql = new SqlBuilder();
			sql.AppendFormat("SELECT ");
			sql.AppendFormat("T0.CardCode,");
			sql.AppendFormat("T0.CardName, ");
			sql.AppendFormat("T0.Address,");
			sql.AppendFormat("T0.City,");
			sql.AppendFormat("T0.ZipCode,");
			sql.AppendFormat("T0.Phone1,");
			sql.AppendFormat("T0.E_Mail,");
			sql.AppendFormat("T0.LicTradNum,");
			sql.AppendFormat("T0.U_{0} AS CompanyStatus,", "BOY_23_QCCS");
			sql.AppendFormat("T1.U_{0} AS ProviderUid,", "BOY_BPPROVIDERUID");
			sql.AppendFormat("T1.U_{0} AS LastUpdated", "BOY_LASTUPDATED");

			sql.AppendFormat("FROM OCRD T0");
			sql.AppendFormat("JOIN [@{0}] T1", "BOY_23_QCPI");
			sql.AppendFormat("ON T0.CardCode = T1.U_{0}", "BOY_BPCODE");
			sql.AppendFormat("AND T1.U_{0} = @providerId", "BOY_PROVIDER");
			sql.AppendFormat("WHERE T0.CardType = @cardType");
			// The group filter is added only for a non-empty group. The @group parameter is still
			// added in every case.
			if (!string.IsNullOrEmpty(bpGroup))
			{
				sql.AppendFormat("AND T0.GroupCode = @group");
			}

			var dataLayerCommand = new DataLayerCommand(sql.ToString());
			dataLayerCommand.AddParameter("@providerId", providerUid);
			dataLayerCommand.AddParameter("@cardType", cardType);
			dataLayerCommand.AddParameter("@group", bpGroup);

			using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand))
			{
				foreach (var row in reader.Rows)
				{
					bpDataToCompares.Add(new BpDataToCompare
					{
						BpCode = row.GetValueAsString("CardCode"),
						BpName = row.GetValueAsString("CardName"),
						BpProviderUid = row.GetValueAsString("ProviderUid"),
						OldLastUpdated = row.GetValueAsString("LastUpdated"),
						OldStreet = row.GetValueAsString("Address"),
						OldCity = row.GetValueAsString("City"),
						OldZipCode = row.GetValueAsString("ZipCode"),
						OldPhone = row.GetValueAsString("Phone1"),
						OldEmail = row.GetValueAsString("E_Mail"),
						OldFedTaxId = row.GetValueAsString("LicTradNum"),
						OldCompanyStatus = row.GetValueAsString("CompanyStatus")
					});
				}
			}

			return bpDataToCompares;
		}

		/// <summary>
		/// A null partner counts as up to date. A field counts as changed only when its new value
		/// is non-empty and differs from the old one, so a missing provider value never marks a
		/// partner as out of date.
		/// </summary>
		public static bool BpDataIsUpToDate(BpDataToCompare bp)
		{
            if (bp == null) return true;

		    // Spaces are removed from the old tax ID, and a leading "DK" or "NO" is dropped. For
		    // example, "DK 12 34 56 78" becomes "12345678" before it is compared with the new
		    // value, which is not normalised.
		    var oldFedTaxId = bp.OldFedTaxId?.Replace(" ", string.Empty);

		    if (oldFedTaxId != null)
		    {
		        if (oldFedTaxId.StartsWith("DK") || oldFedTaxId.StartsWith("NO"))
		        {
		            oldFedTaxId = oldFedTaxId.Substring(2);
		        }
		    }

		    bool retVal = true;
			
			if (bp.OldStreet != bp.NewStreet && !string.IsNullOrEmpty(bp.NewStreet)) //changed
			{
				retVal = false;
			}
			if (bp.OldCity != bp.NewCity && !string.IsNullOrEmpty(bp.NewCity)) //changed
			{
				retVal = false;
			}
			if (bp.OldZipCode != bp.NewZipCode && !string.IsNullOrEmpty(bp.NewZipCode)) //changed
			{
				retVal = false;
			}
			// Spaces are ignored on both sides, so "12 34" and "1234" count as equal.
			if ((bp.OldPhone?.Replace(" ", string.Empty) != bp.NewPhone?.Replace(" ", string.Empty)) && !string.IsNullOrEmpty(bp.NewPhone)) //changed
			{
				retVal = false;
			}
			if (bp.OldEmail != bp.NewEmail && !string.IsNullOrEmpty(bp.NewEmail)) //changed
			{
				retVal = false;
			}
			if (oldFedTaxId != bp.NewFedTaxId && !string.IsNullOrEmpty(bp.NewFedTaxId)) //changed
			{
				retVal = false;
			}
			if (bp.OldCompanyStatus != bp.NewCompanyStatus && !string.IsNullOrEmpty(bp.NewCompanyStatus)) //changed
			{
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Both strings use the format "yyyy-MM-dd HH:mm:ss". The result is true when the stored
		/// date is empty, when either string fails to parse, or when the stored date is earlier
		/// than the provider's. It is false only when both parse and the stored date is the same or
		/// later.
		/// </summary>
		public static bool BpHasNewUpdateDate(string myUpdateDate, string webServiceUpdateDate)
		{
			if (!string.IsNullOrEmpty(myUpdateDate))
			{
				DateTime myDate;
				DateTime webServiceDate;

				if (DateTime.TryParseExact(myUpdateDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out myDate)
					&& DateTime.TryParseExact(webServiceUpdateDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out webServiceDate))
				{
					return DateTime.Compare(myDate, webServiceDate) < 0;
				}
				return true;
			}

			return true;
		}
	}
}
