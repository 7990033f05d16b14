/*
 * One Field and Value pair, with DataMember names for serialization and B1DataColumn ids for its
 * two columns.
 */
using System.Runtime.Serialization;
using SBO;

namespace ItemPlacementTool.Model
{
	[B1Data("BOY_D1")]
	public class CustomCondition : IB1Object
	{
		[DataMember(Name = "Field")]
		[B1DataColumn("BOY_D1A")]
		public string Field { get; set; }

		[DataMember(Name = "Value")]
		[B1DataColumn("BOY_D1B")]
		public string Value { get; set; }
	}
}
