/*
 * Carries one search hit: its object type and key, an id, a details text and a date, all fixed by
 * the constructor.
 */
using System;

namespace BusinessObjectSearch.Model
{
    public class SearchResult
    {
        /// <summary>
        /// Four string parameters come in a row in the order type, key, id, details, so swapped
        /// arguments still compile.
        /// </summary>
        public SearchResult(string objectType, string objectKey, string id, string details, DateTime date)
        {
            Id = id;
            ObjectType = objectType;
            ObjectKey = objectKey;
            Details = details;
            Date = date;
        }

        public string ObjectType { get; private set; }

        public string ObjectKey { get; private set; }

        public string Id { get; private set; }

        public string Details { get; private set; }

        public DateTime Date { get; private set; }
    }
}
