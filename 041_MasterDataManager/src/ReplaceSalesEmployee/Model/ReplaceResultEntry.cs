/*
 * Holds the outcome for one updated object: a success flag, a note, and the object's data with
 * DocNum and key turned into strings for the result grid.
 */
using System;

namespace MasterDataManager.ReplaceSalesEmployee.Model
{
	public class ReplaceResultEntry
	{
		public ReplaceResultEntry(bool success, string objectType, string docNum, string primaryKey, string bpCode, string bpName, string note)
		{
			Success = success;
			ObjectType = objectType;
			DocNum = docNum;
			PrimaryKey = primaryKey;
			BpCode = bpCode;
			BpName = bpName;
			Note = note;
		}

		public bool Success { get; private set; }
		public string ObjectType { get; set; }
		public string DocNum { get; set; }
		public string PrimaryKey { get; set; }
		public string BpCode { get; private set; }
		public string BpName { get; private set; }
		public string Note { get; set; }

		/// <summary>
		/// A failed entry renders as "Error - " followed by its note.
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0} - {1}", Success ? "Success" : "Error", Note);
		}
	}
}
