// The report renderer that the original layer wrapped can't be had here. This class lays the
// report out itself, as a list of lines that ReportExporter writes in each format.

using System.Collections.Generic;
using System.Linq;
using GrapeCityInterface.LocalizedText;

namespace GrapeCityInterface
{
    /// <summary>
    /// A report laid out from its SectionReportData: title, filtered-by and run-time lines, the
    /// header of the visible columns, then the rows, grouped by the first GroupingCount hidden
    /// columns.
    /// </summary>
    public class StandardSectionReport
    {
        private List<ReportLine> mLines;

        public SectionReportData ReportData { get; }

        /// <summary>
        /// The laid-out lines; laid out on first use unless the report was run when made.
        /// </summary>
        public IReadOnlyList<ReportLine> Lines
        {
            get { return mLines ?? (mLines = Layout()); }
        }

        public StandardSectionReport(SectionReportData reportData, bool runReport)
        {
            ReportData = reportData;
            if (runReport)
            {
                mLines = Layout();
            }
        }

        private List<ReportLine> Layout()
        {
            var headers = ReportData.Headers;
            var visible = Enumerable.Range(0, headers.Count).Where(i => !headers[i].ReportHideColumn).ToList();
            var grouping = Enumerable.Range(0, headers.Count).Where(i => headers[i].ReportHideColumn).Take(ReportData.GroupingCount).ToList();
            var lines = new List<ReportLine>()
            {
                new ReportLine(ReportLineKind.Title, 0, ReportData.ReportTitle),
                new ReportLine(ReportLineKind.Label, 0, ReportData.FilteredByFormatted),
                new ReportLine(ReportLineKind.Label, 0, ReportData.RunTimeFormatted),
                new ReportLine(ReportLineKind.Header, 0, visible.Select(i => headers[i].GetLocalizedName()).ToArray())
            };
            if (ReportData.Data.Count == 0)
            {
                lines.Add(new ReportLine(ReportLineKind.NoData, 0, LocalStrings.ReportHadNoData));
            }
            else
            {
                lines.AddRange(ReportLine.GroupRows(ReportData.Data, grouping, visible, ReportData.GroupingTotalLabel));
            }
            return lines;
        }
    }
}
