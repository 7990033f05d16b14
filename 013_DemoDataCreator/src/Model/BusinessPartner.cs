/*
 * Maps columns of the B1 table OCRD to properties through the B1Table and B1Field attributes.
 * CustomerRandomRepository filters partners on Type, Valid, Frozen and the two validity dates.
 */
using System;

namespace DemoDataCreator.Model
{
    [SBO.B1Table("OCRD")]
    public class BusinessPartner : SBO.IB1Object
    {
        [SBO.B1Field("CardCode")]
        public string CardCode { get; set; }
        [SBO.B1Field("CardType")]
        public string Type { get; set; }
        [SBO.B1Field("Currency")]
        public string Currency { get; set; }
        [SBO.B1Field("frozenFor")]
        public bool Frozen { get; set; }
        [SBO.B1Field("validFor")]
        public bool Valid { get; set; }
        /// <summary>
        /// CustomerRandomRepository treats a DateTime.MinValue date as an open bound.
        /// </summary>
        [SBO.B1Field("validFrom")]
        public DateTime ValidFrom { get; set; }
        [SBO.B1Field("validTo")]
        public DateTime ValidTo { get; set; }
        [SBO.B1Field("DeferrTax")]
        public bool DeferredTax { get; set; }
    }
}
