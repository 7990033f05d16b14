/*
 * Data contract holding a list of CustomCondition entries and the AllMustBeTrue flag, serialized
 * under its DataMember names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ItemPlacementTool.Model
{
	[DataContract]
	public class CustomConditions
	{
		[DataMember(Name = "AllMustBeTrue")]
		public bool AllMustBeTrue { get; set; }

		[DataMember(Name = "Conditions")]
		public List<CustomCondition> Conditions { get; set; }
	}
}
