/*
 * Checks whether any business partner of a given card type in OCRD already has a given federal tax
 * ID. It does this by counting the matching rows.
 */
using SAPbobsCOM;
using SBO.DataAccess;
using Elderix.Utilities;

namespace QuickCreate.Control
{
	public class FederalTaxIdController
	{

		public static bool FederalTaxdIdInUse(string fedTaxId, int cardType)
		{
			string cardTypeAsString = string.Empty;

			// Maps the DI API card type value to the one-letter CardType stored in OCRD. A value
			// outside the three cases leaves the letter empty.
			switch (cardType)
			{
				case (int) BoCardTypes.cCustomer:
					cardTypeAsString = "C";
					break;
				case (int)BoCardTypes.cSupplier:
					cardTypeAsString = "S";
					break;
				case (int)BoCardTypes.cLid:
					cardTypeAsString = "L";
					break;
			}

			var sql = new SqlBuilder();
			sql.AppendFormat("SELECT COUNT(LicTradNum) AS Count");
			sql.AppendFormat("FROM OCRD");
			sql.AppendFormat("WHERE LicTradNum = @fedTaxId");
			sql.AppendFormat("AND CardType = @cardType");

			var dataLayerCommand = new DataLayerCommand(sql.ToString());
			dataLayerCommand.AddParameter("@fedTaxId", fedTaxId);
			dataLayerCommand.AddParameter("@cardType", cardTypeAsString);

			return DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(dataLayerCommand).GetValueAsInteger("Count") > 0;
		}
	}
}
