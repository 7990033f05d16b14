/*
 * A string-to-string dictionary with AddRange, which copies another collection's pairs one by one.
 * A key already present throws ArgumentException, and pairs added before it stay in the
 * collection.
 */
using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    public class KeywordCollection : Dictionary<string, string>
    {
        #region Public methods

        public void AddRange(KeywordCollection keywordCollection)
        {
            foreach (KeyValuePair<string, string> keyValuePair in keywordCollection)
            {
                Add(keyValuePair.Key, keyValuePair.Value);
            }
        }

        #endregion Public methods

    }
}
