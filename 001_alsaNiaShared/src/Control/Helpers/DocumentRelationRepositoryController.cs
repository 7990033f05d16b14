/*
 * Reads document links from the database for the relation controller. Each method builds SQL text
 * with SqlBuilder, binds the document entry and type as parameters, runs it through the data
 * access instance, and turns each row into a RelatedDocumentData holding an entry, a type and a
 * table label. Base and parent lookups query a line table named by the caller. Payment lookups
 * query RCT2 for incoming and VPM2 for outgoing payments, reading the DocNum–DocEntry link one way
 * for children and the other way for parents. Some methods return a new list; the parent-payment
 * methods append to a list the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;

namespace alsaNia.Shared.Control.Helpers
{
    public class DocumentRelationRepositoryController : IDocumentRelationRepositoryController
    {
        private readonly IDataAccessController _dataAccessController;

        public DocumentRelationRepositoryController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        /// <summary>
        /// Selects the RCT2 rows whose DocNum equals the given value and whose InvType equals the
        /// given type, and turns each row's DocEntry into an entry. objectType and childTable are
        /// copied onto every result as given, not read from the row. No matching rows gives an
        /// empty list.
        /// </summary>
        public List<RelatedDocumentData> ChildsFromIncomingPayment(int docEntry, string objectType, string childTable)
        {
            SqlBuilder sb = new SqlBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.DocEntry");
            sb.AppendFormat("FROM RCT2 T0");
            sb.AppendFormat("WHERE T0.DocNum = @DocEntry");
            sb.AppendFormat("AND T0.InvType = @ObjectType");
            DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@DocEntry", docEntry);
            cmd.AddParameter("@ObjectType", objectType);
            List<RelatedDocumentData> childFromPayment = new List<RelatedDocumentData>();
            // Rows are copied out inside the using block, so disposing the reader does not affect
            // the returned list.
            using (IDataLayerReader reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    childFromPayment.Add(new RelatedDocumentData(row.GetValueAsInteger("DocEntry"), objectType, childTable));
                }
            }
            return childFromPayment;
        }

        /// <summary>
        /// The VPM2 version of the query above; lineTableToLookAt only labels the results.
        /// </summary>
        public List<RelatedDocumentData> ChildsFromOutgoingPayment(int docEntry, string objType, string lineTableToLookAt)
        {
            SqlBuilder sb = new SqlBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.DocEntry");
            sb.AppendFormat("FROM VPM2 T0");
            sb.AppendFormat("WHERE T0.DocNum = @DocEntry");
            sb.AppendFormat("AND T0.InvType = @ObjectType");
            DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@DocEntry", docEntry);
            cmd.AddParameter("@ObjectType", objType);
            List<RelatedDocumentData> childFromPayment = new List<RelatedDocumentData>();
            using (IDataLayerReader reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    childFromPayment.Add(new RelatedDocumentData(row.GetValueAsInteger("DocEntry"), objType, lineTableToLookAt));
                }
            }
            return childFromPayment;
        }

        /// <summary>
        /// Works in reverse of ChildsFromOutgoingPayment: it matches DocEntry and InvType, reads
        /// DocNum, and tags each result with type "46" and table "VPM2". Results are appended to
        /// parentData, so items already in it stay in front.
        /// </summary>
        public void ParentsFromOutgoingPayment(int docEntry, string objType, ref List<RelatedDocumentData> parentData)
        {
            SqlBuilder sb = new SqlBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.DocNum");
            sb.AppendFormat("FROM VPM2 T0");
            sb.AppendFormat("WHERE T0.DocEntry = @DocEntry");
            sb.AppendFormat("AND T0.InvType = @ObjectType");
            DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@DocEntry", docEntry);
            cmd.AddParameter("@ObjectType", objType);
            using (IDataLayerReader reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    parentData.Add(new RelatedDocumentData(row.GetValueAsInteger("DocNum"), "46", "VPM2"));
                }
            }
        }

        /// <summary>
        /// Finds parents from incoming payment document with the provided objectType
        /// </summary>
        /// <param name="docEntry"></param>
        /// <param name="objectType"></param>
        /// <param name="parentData"></param>
        public void ParentsFromIncomingPayment(int docEntry, string objectType, ref List<RelatedDocumentData> parentData)
        {
            SqlBuilder sb = new SqlBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.DocNum");
            sb.AppendFormat("FROM RCT2 T0");
            sb.AppendFormat("WHERE T0.DocEntry = @DocEntry");
            sb.AppendFormat("AND T0.InvType = @ObjectType");
            DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@DocEntry", docEntry);
            cmd.AddParameter("@ObjectType", objectType);
            // The RCT2 version of the outgoing lookup; each DocNum found is tagged with type "24"
            // and table "RCT2".
            using (IDataLayerReader reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    parentData.Add(new RelatedDocumentData(row.GetValueAsInteger("DocNum"), "24", "RCT2"));
                }
            }
        }

        /// <summary>
        /// Does a base entry lookup on the submitted document
        /// </summary>
        /// <param name="docEntry"></param>
        /// <param name="objType"></param>
        /// <param name="lineTableToLookAt"></param>
        /// <returns></returns>
        public List<RelatedDocumentData> GetBaseEntriesFromDocument(int docEntry, string objType, string lineTableToLookAt)
        {
            // Reads the lines of the named table that belong to the document and keeps those whose
            // BaseType matches. Distinct collapses repeated bases, so an invoice whose three lines
            // all come from order 42 gives one entry (42, "17"), not three.
            SqlBuilder sb = new SqlBuilder();
            sb.AppendFormat("SELECT Distinct");
            sb.AppendFormat("T0.BaseEntry AS 'DocEntry',");
            sb.AppendFormat("T0.BaseType AS 'ObjType'");
            // The table name is written into the SQL text rather than bound, because SQL
            // parameters cannot stand for table names. The relation controller passes fixed names
            // such as INV1 or RIN1.
            sb.AppendFormat("FROM {0} T0", lineTableToLookAt);
            sb.AppendFormat("WHERE T0.DocEntry = @DocEntry AND T0.BaseType = @ObjType");
            DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@DocEntry", docEntry);
            cmd.AddParameter("@ObjType", objType);
            List<RelatedDocumentData> entries = new List<RelatedDocumentData>();
            using (IDataLayerReader reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                // The returned type is the row's BaseType, which the filter has already made equal
                // to objType.
                entries.AddRange(reader.Rows.Select(row => new RelatedDocumentData(row.GetValueAsInteger("DocEntry"), row.GetValueAsString("ObjType"), lineTableToLookAt)));
            }
            return entries;
        }

        /// <summary>
        /// Gets parent entries on the submitted document
        /// </summary>
        /// <param name="baseEntry"></param>
        /// <param name="baseType"></param>
        /// <param name="lineTableToLookAt"></param>
        /// <returns></returns>
        public List<RelatedDocumentData> GetParentEntriesFromDocument(int baseEntry, string baseType, string lineTableToLookAt)
        {
            // The inverse of GetBaseEntriesFromDocument: it finds lines whose BaseEntry and
            // BaseType point at the given document and returns the documents that own those lines,
            // each with its own ObjType. Distinct again gives one entry per document, however many
            // of its lines share the base.
            SqlBuilder sb = new SqlBuilder();
            sb.AppendFormat("SELECT Distinct");
            sb.AppendFormat("T0.DocEntry AS 'DocEntry',");
            sb.AppendFormat("T0.ObjType AS 'ObjType'");
            sb.AppendFormat("FROM {0} T0", lineTableToLookAt);
            sb.AppendFormat("WHERE T0.BaseEntry = @DocEntry AND T0.BaseType = @ObjType");
            DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("@DocEntry", baseEntry);
            cmd.AddParameter("@ObjType", baseType);
            List<RelatedDocumentData> entries = new List<RelatedDocumentData>();
            using (IDataLayerReader reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                entries.AddRange(reader.Rows.Select(row => new RelatedDocumentData(row.GetValueAsInteger("DocEntry"), row.GetValueAsString("ObjType"), lineTableToLookAt)));
            }
            return entries;
        }
    }
}
