namespace GrapeCityInterface
{
    public class StandardSectionReport
    {
        public SectionReportData ReportData { get; }

        public StandardSectionReport(SectionReportData reportData, bool runReport)
        {
            ReportData = reportData;
        }
    }
}
