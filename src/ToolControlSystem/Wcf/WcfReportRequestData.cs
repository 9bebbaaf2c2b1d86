using System.Data.Common;
using ToolControlSystem.Enums;

namespace ToolControlSystem.Wcf
{
    /// <summary>
    /// What a caller asks a report for: its type, its saved layout, the database, the location it
    /// is run at, and the zone, language and culture to show it in.
    /// </summary>
    public class WcfReportRequestData
    {
        public ReportTypes ReportType { get; set; }
        public int ReportId { get; set; }
        public string ReportXmlString { get; set; }
        public DbConnectionStringBuilder DbConnectionString { get; set; }
        public int CurrentLocationId { get; set; }
        public string TimeZoneString { get; set; }
        public string TwoLetterLanguage { get; set; }
        public string Culture { get; set; }
        public bool SupportHotLinks { get; set; }
    }
}
