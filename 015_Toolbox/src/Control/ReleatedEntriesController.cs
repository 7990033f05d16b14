using System;
using System.Collections.Generic;
using SBO.DataAccess;
using Toolbox.Model;

namespace Toolbox.Control
{
    /// <summary>
    /// The open marketing documents that name a business partner (object "2", by CardCode, and its
    /// open service calls) or an item (object "4", on an open line), so the user sees them when the
    /// master record is made inactive.
    /// </summary>
    public class ReleatedEntriesController
    {
        private static readonly Lazy<ReleatedEntriesController> Lazy = new Lazy<ReleatedEntriesController>(() => new ReleatedEntriesController());

        /// <summary>Header table, line table, object type and group shown for each document kind.</summary>
        private static readonly string[][] Documents =
        {
            new[] { "OQUT", "QUT1", "23", "Sales Quotation" },
            new[] { "ORDR", "RDR1", "17", "Sales Order" },
            new[] { "ODLN", "DLN1", "15", "Delivery" },
            new[] { "OINV", "INV1", "13", "A/R Invoice" },
            new[] { "OPQT", "PQT1", "540000006", "Purchase Quotation" },
            new[] { "OPOR", "POR1", "22", "Purchase Order" },
            new[] { "OPDN", "PDN1", "20", "Goods Receipt PO" },
            new[] { "OPCH", "PCH1", "18", "A/P Invoice" },
        };

        public static ReleatedEntriesController Instance
        {
            get { return Lazy.Value; }
        }

        private ReleatedEntriesController()
        {
        }

        public List<RelatedEntriesDataTableModel> GetOpenEntries(string code, string objectType)
        {
            var selects = new List<string>();
            foreach (var document in Documents)
            {
                selects.Add(objectType == "2"
                    ? string.Format("SELECT T0.DocEntry, T0.DocNum, '{2}' AS ObjType, '{3}' AS GroupName FROM {0} T0 WHERE T0.CardCode = @code AND T0.DocStatus = 'O'",
                                    document[0], document[1], document[2], document[3])
                    : string.Format("SELECT DISTINCT T0.DocEntry, T0.DocNum, '{2}' AS ObjType, '{3}' AS GroupName FROM {0} T0 INNER JOIN {1} T1 ON T1.DocEntry = T0.DocEntry WHERE T1.ItemCode = @code AND T1.LineStatus = 'O'",
                                    document[0], document[1], document[2], document[3]));
            }

            // A partner's open service calls (status -1 is closed) are listed too.
            if (objectType == "2")
            {
                selects.Add("SELECT T0.callID AS DocEntry, T0.DocNum, '191' AS ObjType, 'Service Call' AS GroupName FROM OSCL T0 WHERE T0.customer = @code AND T0.status <> -1");
            }

            var command = new DataLayerCommand(string.Join(" UNION ALL ", selects));
            command.AddParameter("@code", code);

            var entries = new List<RelatedEntriesDataTableModel>();
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    entries.Add(new RelatedEntriesDataTableModel(row.GetValueAsInteger("DocEntry"), row.GetValueAsInteger("DocNum"),
                                                                 row.GetValueAsString("ObjType"), row.GetValueAsString("GroupName")));
                }
            }

            return entries;
        }
    }
}
