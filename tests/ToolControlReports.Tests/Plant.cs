/*
 * Builds a throwaway SQLite plant database from the schema and the sample data, and hands out
 * report requests that point at it. Test classes share one instance as a fixture, while a test
 * that changes data makes its own and disposes it. The static helpers find leaf nodes of a report
 * tree and pick one column out of report rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// A temp SQLite database made from the library's Schema.sql and the example's sample data; deleted on dispose.
    /// </summary>
    public sealed class Plant : IDisposable
    {
        /// <summary>
        /// Location ids in the sample data. Root is the default location of Request.
        /// </summary>
        public const int Root = 1, North = 2, South = 3;
        /// <summary>
        /// Each instance gets its own file name, so separate instances never share data.
        /// </summary>
        public readonly string File = Path.Combine(Path.GetTempPath(), "tcr-" + Guid.NewGuid().ToString("N") + ".db");

        public Plant()
        {
            // This sets a static engine choice, which affects everything else in the test process
            // too.
            DalFactory.SQLEngine = DalFactory.SQLEngineType.SQLite;
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the build folder until example/sample-data.sql is found, and throws
            // FileNotFoundException once the top folder is passed.
            while (!System.IO.File.Exists(Path.Combine(dir.FullName, "example", "sample-data.sql")))
                dir = dir.Parent ?? throw new FileNotFoundException("example/sample-data.sql above " + AppDomain.CurrentDomain.BaseDirectory);
            // The schema comes from the build output and must run before the sample data, which
            // fills its tables.
            Exec(System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "Schema.sql")));
            Exec(System.IO.File.ReadAllText(Path.Combine(dir.FullName, "example", "sample-data.sql")));
        }

        public void Exec(string sql)
        {
            // Each call opens a fresh connection, and the first one creates the database file.
            using (var connection = new SqliteConnection($"Data Source={File};Version=3"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// UTC and en-US are fixed so that dates and numbers in the results do not depend on the
        /// machine.
        /// </summary>
        public WcfReportRequestData Request(ReportTypes type, int location = Root) => new WcfReportRequestData
        {
            ReportType = type,
            DbConnectionString = new DbConnectionStringBuilder { ConnectionString = $"Data Source={File};Version=3" },
            CurrentLocationId = location,
            Culture = "en-US",
            TwoLetterLanguage = "en",
            TimeZoneString = "UTC"
        };

        public void Dispose()
        {
            // Pooled connections can keep the file open, so the pools are cleared before it is
            // deleted.
            SqliteConnection.ClearAllPools();
            System.IO.File.Delete(File);
        }

        /// <summary>The report's leaf nodes in tree order.</summary>
        public static IEnumerable<ReportTreeNode> Leaves(ReportTreeNode node) =>
            node.Children.Count == 0 ? new[] { node } : node.Children.SelectMany(Leaves);

        /// <summary>
        /// First throws if no leaf has the header.
        /// </summary>
        public static ReportTreeNode Leaf(AbstractReport report, ReportHeadersEnum header) => Leaves(report.RootNode).First(n => n.ColumnHeader == header);

        /// <summary>The values of one column of the rows, by the header's position.</summary>
        public static List<string> Column(AbstractReport report, List<string[]> rows, ReportHeadersEnum header, bool hotlinks = false)
        {
            // The headers are filtered as the row cells are: hidden headers are dropped unless
            // hotlinks are on and the header is a hotlink. The header's place in that list is its
            // cell index. A header that is absent gives -1, and reading r[-1] then throws.
            var index = report.GetReportHeaders(false, hotlinks, out _).Where(h => !h.NotForDisplay || hotlinks && h.Name.IsHotlink()).ToList().FindIndex(h => h.Name == header);
            return rows.Select(r => r[index]).ToList();
        }
    }
}
