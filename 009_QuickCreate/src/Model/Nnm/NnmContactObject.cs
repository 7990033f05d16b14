/*
 * Grid row for one contact person, mapped to data table columns. Equality and the hash code depend
 * on Name alone. Two contacts with the same name count as one entry in Distinct, Contains or a
 * HashSet, even when their titles differ.
 */
using System;
using SBO;

namespace QuickCreate.Model.Nnm
{
    [B1Data("BOY_DT1")]
    public class NnmContactObject : IB1Object
    {
        public NnmContactObject(bool isChosen, string name, string title, string firstName, string lastName)
        {
            IsChosen = isChosen;
            Name = name;
            Title = title;
            FirstName = firstName;
            LastName = lastName;
        }

        public NnmContactObject()
        {

        }

        [B1DataColumn("BOY_DT1_C")]
        public Boolean IsChosen { get; set; }

        [B1DataColumn("BOY_DT1_A")]
        public String Name { get; set; }

        [B1DataColumn("BOY_DT1_B")]
        public String Title { get; set; }

        [B1DataColumn("BOY_DT1_D")]
        public String FirstName { get; set; }

        [B1DataColumn("BOY_DT1_E")]
        public String LastName { get; set; }

        /// <summary>
        /// Returns false for null. An argument of another type throws InvalidCastException from the
        /// cast.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            if (Name == ((NnmContactObject)obj).Name)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // Throws NullReferenceException when Name is null.
            return Name.GetHashCode()*13;
        }
    }
}
