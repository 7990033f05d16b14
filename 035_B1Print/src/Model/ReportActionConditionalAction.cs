using System.Collections.Generic;

namespace B1Print.Model
{
    /// <summary>
    /// ReportActionConditionalAction
    /// </summary>
    public class ReportActionConditionalAction
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the ReportActionConditionalAction class
        /// </summary>
        /// <param name="conditionQuery"></param>
        /// <param name="possibleActions"></param>
        public ReportActionConditionalAction(string conditionQuery, List<KeyValuePair<string, ReportAction>> possibleActions)
        {
            // The query result is compared with the keys of PossibleActions to pick the action to
            // run.
            ConditionQuery = conditionQuery;
            // The list is stored as passed, not copied, so changes made by the caller show up
            // here.
            PossibleActions = possibleActions;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Condition query (must returns one value only)
        /// </summary>
        public string ConditionQuery { get; private set; }

        /// <summary>
        /// Possible actions (must match value returned from query)
        /// </summary>
        public List<KeyValuePair<string, ReportAction>> PossibleActions { get; set;  }

        #endregion
    }
}
