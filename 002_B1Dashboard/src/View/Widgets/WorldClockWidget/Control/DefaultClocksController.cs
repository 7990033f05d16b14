/*
 * Builds the seven clocks the widget starts with when nothing has been saved. Each clock has a
 * caption, an order from 0 to 6, a flag resource key wrapped in asterisks and a time zone id.
 * Every call creates a new list, so the caller can change it without affecting later calls.
 */
using System.Collections.Generic;
using B1Dashboard.View.Widgets.WorldClockWidget.Model;

namespace B1Dashboard.View.Widgets.WorldClockWidget.Control
{
    public class DefaultClocksController
    {
        /// <summary>
        /// Gets the default clocks.
        /// </summary>
        public List<ClockItem> GetDefaultClocks()
        {
            return new List<ClockItem>()
                       {
                           new ClockItem("New York", 0, "*flags_united_states*", "Eastern Standard Time"),
                           new ClockItem("Los Angeles", 1, "*flags_united_states*", "Pacific Standard Time"),
                           new ClockItem("Beijing", 2, "*flags_people_s_republic_of_china*", "China Standard Time"),
                           new ClockItem("Berlin", 3, "*flags_germany*", "W. Europe Standard Time"),
                           new ClockItem("Sydney", 4, "*flags_australia*", "AUS Eastern Standard Time"),
                           new ClockItem("Rio de Janeiro", 5, "*flags_brazil*", "E. South America Standard Time"),
                           new ClockItem("New Delhi", 6, "*flags_india*", "India Standard Time")
                       };
        }
    }
}
