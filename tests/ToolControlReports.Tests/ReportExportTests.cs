/*
 * Exports the sample Tool Inventory report, grouped by location, in each attachment type, and
 * reads the files back as text to look for the expected rows, group totals or the no-data row. For
 * PDF it inflates the content streams and maps glyph ids back to characters through the fonts'
 * ToUnicode ranges. TIFF is checked only by image height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;
using Xunit;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// Each export type writes the report's rows, grouped Tool Inventory rows under their group lines, and the no-data row.
    /// </summary>
    public class ReportExportTests : IClassFixture<Plant>
    {
        readonly Plant plant;
        /// <summary>
        /// xUnit builds the Plant fixture once and shares it among all tests in this class.
        /// </summary>
        public ReportExportTests(Plant plant) => this.plant = plant;

        /// <summary>Exports Tool Inventory grouped by location, with its rows or none, to a temp file and returns the file's path.</summary>
        string Export(ReportAttachmentTypes type, bool empty)
        {
            var request = plant.Request(ReportTypes.ToolInventoryReport);
            var report = ReportFactory.CreateReport(request);
            // Selecting this leaf groups the rows by location.
            Plant.Leaf(report, ReportHeadersEnum.GroupByLocationName).ColumnSelected = true;
            // With no rows the export must show the no-data row instead.
            var rows = empty ? new List<string[]>() : ReportFactory.GetReportData(request, report);
            var section = ReportFactory.CreateStandardSectionReport(report, report.GetReportHeaders(true, false, out _), rows,
                new CultureInfo("en-US"), TimeZoneInfo.Utc, new WcfLocation { DisplayName = "Plant" });
            // The path has no extension; the one returned by ExportReport is appended to give the
            // real file name.
            var path = Path.Combine(Path.GetTempPath(), "tcr-" + Guid.NewGuid().ToString("N"));
            return path + ReportFactory.ExportReport(section, type, path, true);
        }

        /// <summary>The text a file shows: the cells of an xlsx, the strings a pdf draws, the raw text of the others.</summary>
        static string Text(string path)
        {
            switch (Path.GetExtension(path))
            {
                case ".xlsx":
                    // Only the first worksheet is read, and its used cells are joined one per
                    // line.
                    using (var workbook = new XLWorkbook(path))
                        return string.Join("\n", workbook.Worksheet(1).CellsUsed().Select(c => c.GetString()));
                case ".pdf":
                    return PdfText(File.ReadAllBytes(path));
                default:
                    return File.ReadAllText(path);
            }
        }

        /// <summary>
        /// PdfSharpCore draws text as glyph ids in compressed content streams; each font's ToUnicode map turns them back.
        /// </summary>
        static string PdfText(byte[] pdf)
        {
            // ISO-8859-1 maps each byte to one char and back, so the binary stream bodies survive
            // the round trip through a string and the regex.
            var streams = Regex.Matches(Encoding.GetEncoding("ISO-8859-1").GetString(pdf), @"stream\r?\n(.*?)endstream", RegexOptions.Singleline).Cast<Match>().Select(m =>
            {
                // The first 2 bytes are skipped because DeflateStream reads raw deflate data
                // without the zlib header. A stream that is not deflate data throws
                // InvalidDataException and counts as empty.
                using (var inflate = new DeflateStream(new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(m.Groups[1].Value), 2, m.Groups[1].Value.Length - 2), CompressionMode.Decompress))
                using (var reader = new StreamReader(inflate, Encoding.GetEncoding("ISO-8859-1")))
                    try { return reader.ReadToEnd(); } catch (InvalidDataException) { return ""; }
            }).ToList();
            var glyphs = new Dictionary<string, char>();
            // Matches ToUnicode ranges whose start and end glyph are the same (the \1
            // backreference) and maps that glyph id to its character, e.g. <0012><0012><0041> maps
            // "0012" to 'A'.
            foreach (Match m in Regex.Matches(string.Join("\n", streams), @"<([0-9A-F]{4})><\1><([0-9A-F]{4})>"))
                glyphs[m.Groups[1].Value] = (char)Convert.ToInt32(m.Groups[2].Value, 16);
            // Each hex string drawn by Tj becomes one line. Whitespace is removed and the rest is
            // read 4 hex digits at a time, so "<0012 0013> Tj" gives the glyphs 0012 and 0013. A
            // glyph missing from the map throws KeyNotFoundException.
            return string.Join("\n", streams.SelectMany(s => Regex.Matches(s, @"<([0-9A-F\s]+)>\s*Tj").Cast<Match>())
                .Select(m => new string(Regex.Replace(m.Groups[1].Value, @"\s", "").Select((c, i) => i).Where(i => i % 4 == 0)
                    .Select(i => glyphs[Regex.Replace(m.Groups[1].Value, @"\s", "").Substring(i, 4)]).ToArray())));
        }

        [Theory]
        [InlineData(ReportAttachmentTypes.Excel)]
        [InlineData(ReportAttachmentTypes.Pdf)]
        [InlineData(ReportAttachmentTypes.Rtf)]
        [InlineData(ReportAttachmentTypes.Html)]
        [InlineData(ReportAttachmentTypes.Txt)]
        public void ExportHoldsTheRowsUnderTheirGroupsOrTheNoDataRow(ReportAttachmentTypes type)
        {
            var file = Export(type, false);
            var none = Export(type, true);
            try
            {
                var text = Text(file);
                // Serials and a standard number expected somewhere among the grouped rows.
                Assert.All(new[] { "TW1001", "TW1002", "DB2001", "GL3001", "SK5001", "CAB4001", "TW-100" }, v => Assert.Contains(v, text));
                // This serial must not appear in the Tool Inventory rows.
                Assert.DoesNotContain("TW1003", text);
                // Excel lists the rows without their group lines or the hidden group column.
                if (type == ReportAttachmentTypes.Excel)
                    Assert.DoesNotContain("GroupByLocationName", text);
                else
                    Assert.All(new[] { "Total: 3", "Total: 2", "Total: 1" }, v => Assert.Contains(v, text));
                // The empty export must still be written, with the no-data row.
                Assert.Contains("The report had no data.", Text(none));
            }
            finally
            {
                File.Delete(file);
                File.Delete(none);
            }
        }

        [Fact]
        public void TiffExportIsAPageImageAsTallAsItsLines()
        {
            var file = Export(ReportAttachmentTypes.Tiff, false);
            var none = Export(ReportAttachmentTypes.Tiff, true);
            try
            {
                using (var rows = Image.FromFile(file))
                using (var empty = Image.FromFile(none))
                    Assert.True(rows.Height > empty.Height + 100, $"{rows.Height} vs {empty.Height}");
            }
            finally
            {
                // Runs even when an assertion fails, so no temp files are left behind.
                File.Delete(file);
                File.Delete(none);
            }
        }
    }
}
