/*
 * Row of a user table that describes one form field: its item UID, position, UDF and name, tagged
 * with the table and field names used by the SBO attribute mapping. Ordering compares Position
 * only, so sorting a list arranges the fields by position.
 */
using System;
using SBO;

namespace QuickCreate.Model
{
    [B1Table("@BOY_23_QCCBF")]
    public class BusinessPartnerField : IComparable<BusinessPartnerField>, IB1Object
    {
        [B1Field("U_BOY_ITEMUID")]
        public String ItemUid { get; private set; }

        [B1Field("U_BOY_POSITION")]
        public Int32 Position { get; set; }

        [B1Field("U_BOY_UDF")]
        public String Udf { get; private set; }

        [B1Field("Name")]
        public String Name { get; private set; }

        public BusinessPartnerField(String itemUid, Int32 position, String udf, String name)
        {
            ItemUid = itemUid;
            Position = position;
            Udf = udf;
            Name = name;
        }

        public BusinessPartnerField()
        {
            
        }

        /// <summary>
        /// Equal positions compare as 0, so their relative order after a List sort is not fixed.
        /// For example, positions 3, 1, 2 sort to 1, 2, 3.
        /// </summary>
        public Int32 CompareTo(BusinessPartnerField other)
        {
            return Position.CompareTo(other.Position);
        }

        public override String ToString()
        {
            return String.Format("{0} - {1} - {2} - {3}", Position, ItemUid, Udf, Name);
        }
    }
}
