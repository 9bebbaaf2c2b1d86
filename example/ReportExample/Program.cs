/*
 * Command-line runner that takes a database path, report type, export type and output path, then
 * builds a report request for the root location in en-US and UTC. ReportFactory creates the report
 * and fetches its rows, which are printed under their localized headers. The same headers and rows
 * are laid out as a section report, together with the root location read from the database, and
 * exported. The exit code is 2 for a wrong argument count and 0 on success.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Threading;
using ToolControlDatabase;
using ToolControlDatabase.Getters;
using ToolControlOperations.EventLog;
using ToolControlReports;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ReportExample
{
    /// <summary>
    /// Runs one report's default layout against a SQLite database, prints its rows and exports it:
    /// ReportExample.exe plant.db ToolsIssuedReport Pdf out/tools-issued
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly four arguments are required; the usage text lists the valid enum names for
            // the second and third.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: ReportExample.exe <database.db> <report type> <export type> <output path>");
                Console.Error.WriteLine("report types: " + string.Join(", ", Enum.GetNames(typeof(ReportTypes))));
                Console.Error.WriteLine("export types: " + string.Join(", ", Enum.GetNames(typeof(ReportAttachmentTypes))));
                return 2;
            }

            // Selected before any DalFactory connection is made, including the one opened below.
            DalFactory.SQLEngine = DalFactory.SQLEngineType.SQLite;
            // Enum.Parse ignores case here but throws on a name that is not in ReportTypes.
            var request = new WcfReportRequestData
            {
                ReportType = (ReportTypes)Enum.Parse(typeof(ReportTypes), args[1], true),
                DbConnectionString = new DbConnectionStringBuilder { ConnectionString = $"Data Source={args[0]};Version=3" },
                CurrentLocationId = EventLog.ROOT_LOCATION_ID,
                Culture = "en-US",
                TwoLetterLanguage = "en",
                TimeZoneString = "UTC"
            };
            var exportType = (ReportAttachmentTypes)Enum.Parse(typeof(ReportAttachmentTypes), args[2], true);
            // A ResourceManager lookup with a null culture, as LocalStrings makes by default,
            // follows this UI culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(request.Culture);

            AbstractReport report = ReportFactory.CreateReport(request);
            var rows = ReportFactory.GetReportData(request, report);
            // The displayed columns, in the order of the rows' cells.
            var headers = report.GetReportHeaders(true, request.SupportHotLinks, out _);

            Console.WriteLine($"{report.Name}: {rows.Count} rows");
            Console.WriteLine(string.Join(" | ", headers.ConvertAll(h => h.GetLocalizedName())));
            foreach (var row in rows)
                Console.WriteLine(string.Join(" | ", row));

            WcfLocation location;
            using (DbConnection connection = DalFactory.GetDbConnection(request.DbConnectionString))
            {
                connection.Open();
                // Find returns null when no location has the root id.
                location = new WcfLocationGetter(connection).GetAll().Find(l => l.Id == request.CurrentLocationId);
            }
            var sectionReport = ReportFactory.CreateStandardSectionReport(report, headers, rows, new CultureInfo(request.Culture),
                TimeZoneInfo.FindSystemTimeZoneById(request.TimeZoneString), location);
            // An output path without extension gets the export type's own (.pdf, .xlsx, ...).
            bool addExtension = !Path.HasExtension(args[3]);
            // Creates the parent folder first, e.g. "out" for "out/tools-issued".
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[3])));
            // The returned extension is printed only when it was appended to the path.
            string extension = ReportFactory.ExportReport(sectionReport, exportType, args[3], addExtension);
            Console.WriteLine("written: " + args[3] + (addExtension ? extension : ""));
            return 0;
        }
    }
}
