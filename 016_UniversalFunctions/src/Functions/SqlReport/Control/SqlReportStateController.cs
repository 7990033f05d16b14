/*
 * Returns the window state codes RE, MA and MI, each paired with its translated Normal, Maximized
 * or Minimized label.
 */
using System.Collections.Generic;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    public static class SqlReportStateController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            return new Dictionary<string, string>()
            {
                {"RE", Translation.Normal},
                {"MA", Translation.Maximized},
                {"MI", Translation.Minimized}
            };
        }
    }
}
