/*
 * Holds a search result limit that is set only by the constructor.
 */
namespace B1Search.Model
{
	internal class Config
	{
		#region Public Properties

		public int SearchResultLimit { get; private set; }

		#endregion

		#region Constructors

		public Config(int searchResultLimit)
		{
			SearchResultLimit = searchResultLimit;
		}

		#endregion
	}
}
