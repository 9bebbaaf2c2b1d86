using System;
using System.Collections.Generic;
using System.Globalization;

namespace GrapeCityInterface
{
    /// <summary>
    /// What a section report shows: its title, the filtered-by and run-time lines, the columns, the
    /// rows, and how many of the hidden columns it groups by.
    /// </summary>
    public class SectionReportData
    {
        public string ReportTitle { get; set; }
        public IReadOnlyList<IReportHeaderInfo> Headers { get; set; }
        public List<string[]> Data { get; set; }
        public string FilteredBy { get; set; }
        public string FilteredByFormatted { get; set; }
        public string RunTime { get; set; }
        public string RunTimeFormatted { get; set; }
        public CultureInfo Culture { get; set; }
        public TimeZoneInfo TimeZone { get; set; }
        public int GroupingCount { get; set; }
        public string GroupingTotalLabel { get; set; }
    }
}
