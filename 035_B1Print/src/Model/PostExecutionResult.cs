/*
 * Collects the results of an execution: created emails, SQL actions and optional event parameters.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class PostExecutionResult
    {
        public List<CreatedEmail> CreatedEmails { get; private set; }
        public List<SqlAction> SqlActions { get; private set; }
        public EventParameters EventParameters { get; set; }
        
        /// <summary>
        /// Creates empty lists so callers can add items without null checks. The list setters are
        /// private, so items must go into these lists. EventParameters starts as null.
        /// </summary>
        public PostExecutionResult()
        {
            EventParameters = null;
            CreatedEmails = new List<CreatedEmail>();
            SqlActions = new List<SqlAction>();
        }
    }
}
