/*
 * Writes one document of the type in ObjectType through the DI API. Header fields come from the
 * public fields, and each FakeDocumentLine becomes a line with item, quantity, unit price and an
 * optional warehouse and tax code. A failed Add throws, with the partner, the type and a line
 * summary appended to the message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DemoDataCreator.Interface;
using SAPbobsCOM;
using SBO.DI;

namespace DemoDataCreator.Model
{
    public class FakeDocument : IFakeBusinessObject
    {
        public string CardCode;
        public BoObjectTypes ObjectType;
        public DateTime DocDate;
        public List<FakeDocumentLine> Lines;
        public int SalesEmployee;


        public void SaveToSap()
        {
            var oc = Connection.SboCompany.GetBusinessObject(ObjectType) as Documents;
            oc.CardCode = CardCode;
            oc.DocDate = DocDate;
            oc.DocDueDate = DocDate;

            // -1 is the placeholder from SalesEmployeeRandomRepository, and in that case the sales
            // person is left unset.
            if (SalesEmployee != -1)
            {
                oc.SalesPersonCode = SalesEmployee;
            }
            

            var isFirst = true;
            foreach (var docLine in Lines)
            {
                // The line collection already holds one line, so Add is called only before the
                // second and later lines. For example, three lines lead to two Add calls.
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    oc.Lines.Add();
                }
                var lines = oc.Lines;
                lines.ItemCode = docLine.Item.ItemCode;

                if (!string.IsNullOrEmpty(docLine.Item.WarehouseToUseForPostings))
                {
                    lines.WarehouseCode = docLine.Item.WarehouseToUseForPostings;
                }
                
                lines.Quantity = docLine.Quantity;
                lines.UnitPrice = docLine.Price;

                if (!string.IsNullOrWhiteSpace(docLine.TaxCode))
                {
                    lines.TaxCode = docLine.TaxCode;
                }
            }

            // Add returns 0 on success. Any other value throws, using the last DI error.
            if (oc.Add() != 0)
            {
                var message = new StringBuilder();
                message.AppendLine();
                message.AppendLine("BP: " + CardCode);
                message.AppendLine("Type: " + ObjectType);
                foreach (var documentLine in Lines)
                {
                    message.AppendLine("    Item: " + documentLine.Item.ItemCode + "  | Qty: " + documentLine.Quantity);
                }
                message.AppendLine("---------------");
                throw new Exception("Could not create SAP document: " + GetLastError.ErrorNumberAndDescription + " | " + message);
            }

            GC.Collect();
        }
    }
}
