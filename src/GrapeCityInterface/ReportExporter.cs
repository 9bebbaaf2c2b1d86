using System;

namespace GrapeCityInterface
{
    public static class ReportExporter
    {
        public static void ExportToRtf(StandardSectionReport report, string path) => throw new NotImplementedException();
        public static void ExportToHtml(StandardSectionReport report, string path) => throw new NotImplementedException();
        public static void ExportToTiff(StandardSectionReport report, string path) => throw new NotImplementedException();
        public static void ExportToTxt(StandardSectionReport report, string path) => throw new NotImplementedException();
    }
}
