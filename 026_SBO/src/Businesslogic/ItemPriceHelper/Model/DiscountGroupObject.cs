/*
 * Kinds of object a discount group can be tied to, with NoObject set to -1 and the others given
 * fixed codes.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
	public enum DiscountGroupObject
	{
		NoObject = -1, 
		Properties = 8,
		Manufacturer = 43,
		ItemGroup = 52
	}
}
