/*
 * Represents one search hit: a type label, the text shown, and the object type and key it points
 * to. Comparison orders lines by type label and then by result text, so a sorted list groups hits
 * by type.
 */
using System;

namespace B1Search.Model
{
	public class SearchResultLine : IComparable<SearchResultLine>
	{
		#region Constructors

		public SearchResultLine(string typeString, string resultString, string objectType, string objectKey)
		{
		    TypeString = typeString;
		    ResultString = resultString;
			ObjectType = objectType;
			ObjectKey = objectKey;
		}

		#endregion

		#region Public Properties

		public string TypeString { get; internal set; }

		public string ResultString { get; private set; }
		
		public string ObjectType { get; private set; }

		public string ObjectKey { get; private set; }

		#endregion

        #region IComparable<SearchResultLine> Members

	    /// <summary>
	    /// Uses culture-sensitive string.CompareTo. ObjectType and ObjectKey are ignored, so two
	    /// hits with the same label and text compare as equal. A null TypeString or ResultString on
	    /// this instance throws NullReferenceException.
	    /// </summary>
	    public int CompareTo(SearchResultLine other)
        {
            if (TypeString.CompareTo(other.TypeString) != 0)
            {
                return TypeString.CompareTo(other.TypeString);
            }

            if (ResultString.CompareTo(other.ResultString) != 0)
            {
                return ResultString.CompareTo(other.ResultString);
            }

            return 0;
        }

		#endregion
    }
}
