/*
 * Reads one business partner group row from the OCRG table by its group code and returns the group
 * name, price list and discount relation. The one-letter discount relation code stored in DiscRel
 * is turned into the matching DI API enum value by a private helper.
 */
using SAPbobsCOM;
using SBO.DataAccess;
using Elderix.Utilities;

namespace QuickCreate.Control
{
	public class BpGroupController
	{
		public class BpGroup
		{
			public string GroupName { get; set; }
			public int PriceList { get; set; }
			public DiscountGroupRelationsEnum EffectiveDiscount { get; set; }
		}

		/// <summary>
		/// The group code is passed as a SQL parameter, and one record is read. The three columns
		/// are copied into a new BpGroup.
		/// </summary>
		public static BpGroup GetBpGroupByGroupCode(int groupCode)
		{
			BpGroup bpGroup = new BpGroup();

			var sql = new SqlBuilder();
			sql.AppendFormat("SELECT");
			sql.AppendFormat("GroupName,");
			sql.AppendFormat("PriceList,");
			sql.AppendFormat("DiscRel");
			sql.AppendFormat("FROM OCRG");
			sql.AppendFormat("WHERE GroupCode = @groupCode");

			var dataLayerCommand = new DataLayerCommand(sql.ToString());
			dataLayerCommand.AddParameter("@groupCode", groupCode);

			using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(dataLayerCommand))
			{
				bpGroup.GroupName = reader.GetValueAsString("GroupName");
				bpGroup.PriceList = reader.GetValueAsInteger("PriceList");
				bpGroup.EffectiveDiscount = GetDiscountGroupRelationsEnum(reader.GetValueAsString("DiscRel"));
			}

			return bpGroup;
		}

		private static DiscountGroupRelationsEnum GetDiscountGroupRelationsEnum(string discRel)
		{
			// Lowest discount is the fallback, so an unknown, empty or null code gives the same
			// result as "L". For example, "M" gives dgrMultipliedDiscount and "X" gives
			// dgrLowestDiscount.
			DiscountGroupRelationsEnum retVal = DiscountGroupRelationsEnum.dgrLowestDiscount;

			switch (discRel)
			{
				case "L":
					retVal = DiscountGroupRelationsEnum.dgrLowestDiscount;
					break;
				case "H":
					retVal = DiscountGroupRelationsEnum.dgrHighestDiscount;
					break;
				case "A":
					retVal = DiscountGroupRelationsEnum.dgrAverageDiscount;
					break;
				case "S":
					retVal = DiscountGroupRelationsEnum.dgrDiscountTotals;
					break;
				case "M":
					retVal = DiscountGroupRelationsEnum.dgrMultipliedDiscount;
					break;
			}

			return retVal;
		}
	}
}
