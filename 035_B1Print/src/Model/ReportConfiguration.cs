/*
 * Groups a report configuration's lines under one header with its type, description and flags for
 * default, active and right-click display. Only Lines can be replaced after construction.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class ReportConfiguration
    {
        /// <summary>
        /// Read by ReportConfigurationCollection.GetDefault to pick the default configuration for a
        /// form type.
        /// </summary>
        public bool Default { get; private set; }
        public int DocEntry { get; private set; }
        public string Description { get; private set; }
        public bool Active { get; private set; }
        public bool ShowOnRightClick { get; private set; }
        public List<ReportConfigurationLine> Lines { get; set; }
        public ReportConfigurationType Type { get; private set; }

        public ReportConfiguration(int docEntry, ReportConfigurationType type, string description,
                                   List<ReportConfigurationLine> lines, bool @default, bool active,
                                   bool showOnRightClick)
        {
            DocEntry = docEntry;
            Active = active;
            ShowOnRightClick = showOnRightClick;
            Default = @default;
            Description = description;
            Lines = lines;
            Type = type;
        }
    }
}
