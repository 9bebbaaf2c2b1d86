/*
 * Produces the text lines shown on reports: a run-time stamp in a chosen time zone, a "filtered
 * by" summary and a default export filename. Every FilteredByFormattedGetter overload ends in the
 * string version, which adds the label. The summary is gathered from the current location, the
 * selected filter nodes of a report tree and any extra filters.
 */
using System;
using System.Collections.Generic;
using ToolControlReports.Nodes;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports
{
    public static class FormatHelper
    {
        public static string RunTimeLabel
        {
            get
            {
                return GUIStrings.RunTime;
            }
        }


        /// <summary>
        /// A null zone falls back to the local zone. The output is the short "g" date and time
        /// followed by the zone's StandardName, even while daylight time applies.
        /// </summary>
        public static string RunTimeGetter(TimeZoneInfo timeZoneInfo = null)
        {
            timeZoneInfo = timeZoneInfo ?? TimeZoneInfo.Local;

            return string.Format("{0:g} : {1}", TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo), timeZoneInfo.StandardName);
        }

        /// <summary>
        /// With no runTime, the current time is formatted in the local zone.
        /// </summary>
        public static string RunTimeFormattedGetter(string runTime = null)
        {
            return RunTimeLabel + ": " + (runTime ?? RunTimeGetter());
        }

        public static string FilteredByLabel
        {
            get
            {
                return GUIStrings.FilteredBy;
            }
        }

        /// <summary>
        /// The order is fixed: location first, then tree nodes depth-first with the parent before
        /// its children, then additionalFilters. A node contributes only when its column and filter
        /// are both selected and FilterInfo is set, but its children are visited either way.
        /// </summary>
        public static string FilteredByGetter(WcfLocation currentLocation, ReportTreeNode rootNode, IEnumerable<string> additionalFilters = null)
        {
            List<string> filterList = new List<string>();
            // The delegate is declared as null first so that the lambda body can call itself
            // recursively.
            Action<ReportTreeNode> NodeFilterStringGetterRecurse = null;
            NodeFilterStringGetterRecurse = (node) =>
            {
                if (node.ColumnSelected && node.FilterSelected && node.FilterInfo != null)
                {
                    filterList.Add(node.FilterInfo.GetFilterByString(node.DisplayName));
                }

                foreach (ReportTreeNode childNode in node.Children)
                {
                    NodeFilterStringGetterRecurse(childNode);
                }
            };

            if (currentLocation != null)
            {
                filterList.Add(GUIStrings.Location + " = " + currentLocation.DisplayName);
            }
            if (rootNode != null)
            {
                NodeFilterStringGetterRecurse(rootNode);
            }

            if (additionalFilters != null)
            {
                filterList.AddRange(additionalFilters);
            }

            // An empty list yields an empty string.
            return String.Join(", ", filterList);
        }

        public static string FilteredByFormattedGetter(WcfLocation currentLocation, List<string> additionalFilters)
        {
            return FilteredByFormattedGetter(currentLocation, null, additionalFilters, false);
        }

        public static string FilteredByFormattedGetter(WcfLocation currentLocation, ReportTreeNode rootNode, IEnumerable<string> additionalFilters = null, bool hideLabelWhenNotFiltered = false)
        {
            return FilteredByFormattedGetter(FilteredByGetter(currentLocation, rootNode, additionalFilters), hideLabelWhenNotFiltered);
        }

        public static string FilteredByFormattedGetter(ReportTreeNode rootNode, IEnumerable<string> additionalFilters = null, bool hideLabelWhenNotFiltered = false)
        {
            return FilteredByFormattedGetter(null, rootNode, additionalFilters, hideLabelWhenNotFiltered);
        }

        public static string FilteredByFormattedGetter(string filteredBy, bool hideLabelWhenNotFiltered = false)
        {
            // The label is dropped only when hiding is requested and nothing is filtered;
            // otherwise an empty summary still gives the label followed by ": ".
            if (hideLabelWhenNotFiltered && String.IsNullOrEmpty(filteredBy))
            {
                return String.Empty;
            }

            return FilteredByLabel + ": " + filteredBy;
        }

        public static string ExportDefaultFilenameGetter(string title)
        {
            // The timestamp uses local time in the form yyyyMMddTHHmmss, with 24-hour time and no
            // separators.
            return string.Format("{0} {1:yyyyMMddTHHmmss}", title, DateTime.Now);
        }
    }
}
