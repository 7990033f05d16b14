/*
 * Recognises the four web search types and opens a search for them through ExternalLauncher.
 * IsWebSearch returns false for null and for every other type.
 */
using SBO.Businesslogic;
using B1Search.Model;

namespace B1Search.Control
{
    public static class WebSearchController
    {
        /// <summary>
        /// Incremented on every DoWebSearch call with a non-null type, before the switch, so it
        /// also counts types that launch nothing.
        /// </summary>
        public static int WebSearches;

        public static bool IsWebSearch(SearchType? searchType)
        {
            if (searchType != null)
            {
                switch (searchType.Value)
                {
                    case SearchType.Google:
                        case SearchType.Bing:
                        case SearchType.Wikipedia:
                        case SearchType.Twitter:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null type neither launches anything nor changes the counter.
        /// </summary>
        public static void DoWebSearch(SearchType? searchType, string searchString)
        {
            if (searchType.HasValue)
            {
                WebSearches++;
                switch (searchType)
                {
                    case SearchType.Google:
                        // The search string is placed into the query text exactly as it was passed
                        // in.
                        ExternalLauncher.Run(string.Format("http://www.google.com/search?q={0}", searchString));
                        break;
                    case SearchType.Bing:
                        ExternalLauncher.Run(string.Format("http://www.bing.com/search?q={0}", searchString));
                        break;
                    case SearchType.Wikipedia:
                        ExternalLauncher.Run(string.Format("http://en.wikipedia.org/w/index.php?title=Special%3ASearch&search={0}", searchString));
                        break;
                    case SearchType.Twitter:
                        ExternalLauncher.Run(string.Format("https://twitter.com/search?q={0}", searchString));
                        break;
                }
            }
        }
    }
}
