/*
 * Finds the first pane level at or above a start value that is not yet in use.
 */
using System.Collections.Generic;
using System.Linq;

namespace ItemPlacementTool.Control
{
    public class PaneLevelController
    {
        public int NextSugestedPaneLevel(List<int> usedPaneLevel, int firstToSuggest)
        {
            int counter = firstToSuggest;
            // For example, used levels {1, 2, 4} with start 1 give 3, and an empty list returns
            // the start value itself.
            while (usedPaneLevel.Any(x => x == counter))
            {
                counter++;
            } 

            return counter;
        }
    }
}
