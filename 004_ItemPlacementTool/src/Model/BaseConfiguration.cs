/*
 * Plain record of Code, Name and DefaultPlacementType, each named by B1Field as a field of the
 * B1Table table; the parameterless constructor leaves all three unset.
 */
using SBO;

namespace ItemPlacementTool.Model
{
	[B1Table("@BOY_IPT_CONFIG")]
	public class BaseConfiguration : IB1Object
	{
		[B1Field("Code")]
		public string Code { get; set; }

		[B1Field("Name")]
		public string Name { get; set; }

		[B1Field("U_BOY_PLAT")]
		public DefaultPlacementType DefaultPlacementType { get; set; }

		public BaseConfiguration()
		{
		}

		public BaseConfiguration(string code, string name, DefaultPlacementType defaultPlacementType)
		{
			Code = code;
			Name = name;
			DefaultPlacementType = defaultPlacementType;
		}
	}
}
