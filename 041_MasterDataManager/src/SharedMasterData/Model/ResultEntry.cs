/*
 * Records the outcome of one processed record, and collects such outcomes in a list that counts
 * its successes and failures.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    using System.Collections.Generic;
    using System.Linq;

    public class ResultEntryCollection : List<ResultEntry>
    {
        /// <summary>
        /// Recounted by a full scan on each read; with 5 entries of which 2 failed, CountError is 2
        /// and CountSuccess 3.
        /// </summary>
        public int CountError
        {
            get
            {
                return this.Count(x => !x.Success);
            }
        }

        public int CountSuccess
        {
            get
            {
                return this.Count(x => x.Success);
            }
        }
    }

    public class ResultEntry
    {
        /// <summary>
        /// Ref2 defaults to empty and PrimaryKey to null, so callers without a numeric key may
        /// leave both out.
        /// </summary>
        public ResultEntry(bool success, string note, string ref1, string ref2 = "", int? primaryKey = null)
        {
            PrimaryKey = primaryKey;
            Success = success;
            Note = note;
            Ref1 = ref1;
            Ref2 = ref2;
        }

        public int? PrimaryKey { get; private set; }

        public bool Success { get; private set; }
        public string Ref1 { get; private set; }
        public string Ref2 { get; private set; }
        public string Note { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Success ? "Success" : "Error", Note);
        }
    }
}
