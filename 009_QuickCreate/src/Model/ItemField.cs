/*
 * Plain data holders for the QuickCreate model. ItemField maps one row of the @BOY_23_QCCIF table
 * through its B1Field attributes and sorts by Position. BpDataForMatching carries a business
 * partner's lookup values together with the match results gathered for it. BpDataToCompare holds a
 * partner's current (Old) and incoming (New) values side by side, with one string pair per field.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using QuickCreate.Control;
using SAPbobsCOM;
using SBO;
using SBO.DataAccess;



namespace QuickCreate.Model {
    [B1Table("@BOY_23_QCCIF")]
    public class ItemField : IComparable<ItemField>, IB1Object {
        [B1Field("U_BOY_ITEMUID")]
        public string ItemUid { get; private set; }
        [B1Field("U_BOY_POSITION")]
        public int Position { get; set; }
        [B1Field("U_BOY_UDF")]
        public string Udf { get; private set; }
        [B1Field("Name")]
        public string Name { get; private set; }

        public ItemField(string itemUid, int position, string udf, string name) {
            ItemUid = itemUid;
            Position = position;
            Udf = udf;
            Name = name;
        }

        public ItemField() {
        }

        /// <summary>
        /// Orders by Position alone, so List.Sort puts fields in ascending position. Equal
        /// positions compare as 0, and their relative order after the unstable sort is not fixed. A
        /// null other throws NullReferenceException when its Position is read.
        /// </summary>
        public int CompareTo(ItemField other) {
            return Position.CompareTo(other.Position);
        }

        public override string ToString() {
            // Example: Position 3, ItemUid "7", Udf "U_X" and Name "Phone" give "3 - 7 - U_X -
            // Phone".
            return String.Format("{0} - {1} - {2} - {3}", Position, ItemUid, Udf, Name);
        }
    }

    public class BpDataForMatching {
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public string ProviderUid { get; set; }
        public string ProviderCode { get; set; }
        public string FederalTaxId { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }

        public List<BpMatchResult> BpMatchResults { get; set; }

        /// <summary>
        /// Starts with an empty list, so results can be added without a null check.
        /// </summary>
        public BpDataForMatching() {
            BpMatchResults = new List<BpMatchResult>();
        }
    }

    public class BpDataToCompare {
        public string BpCode { get; set; }
        public string BpName { get; set; }
        public string ProviderCode { get; set; }
        public string BpProviderUid { get; set; }

        public string Company { get; set; }
        
        public string OldStreet { get; set; }
        public string OldCity { get; set; }
        public string OldZipCode { get; set; }
        public string OldPhone { get; set; }
        public string OldEmail { get; set; }
        public string OldFedTaxId { get; set; }
        public string OldCompanyStatus { get; set; }
        public string OldLastUpdated { get; set; }
        
        public string NewStreet { get; set; }
        public string NewCity { get; set; }
        public string NewZipCode { get; set; }
        public string NewPhone { get; set; }
        public string NewEmail { get; set; }
        public string NewFedTaxId { get; set; }
        public string NewCompanyStatus { get; set; }
        public string NewLastUpdated { get; set; }
    }
}
