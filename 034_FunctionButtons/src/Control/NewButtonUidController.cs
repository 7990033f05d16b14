namespace FunctionButtons.Control
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Linq;

    #endregion

    /// <summary>
    /// The new button uid controller.
    /// </summary>
    public class NewButtonUidController
    {
        #region Public Methods and Operators

        /// <summary>
        /// The get next suggested item uid.
        /// </summary>
        /// <param name="existingItemUids">
        /// The existing item uids.
        /// </param>
        /// <returns>
        /// The get next suggested item uid.
        /// </returns>
        public static string GetNextSuggestedItemUid(IEnumerable<string> existingItemUids)
        {
            // Numbering starts at 1 and the first free number is returned, so gaps are filled:
            // with BOY_99_1 and BOY_99_3 taken, the result is BOY_99_2.
            var counter = 1;
            var suggestedItemUid = "BOY_99_" + counter;

            // The comparison ignores case, so "boy_99_1" also counts as taken. Each step rescans
            // the whole sequence, and a null entry throws.
            while (existingItemUids.Any(x => x.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                counter++;
                suggestedItemUid = "BOY_99_" + counter;
            }

            return suggestedItemUid;
        }

        #endregion
    }
}
