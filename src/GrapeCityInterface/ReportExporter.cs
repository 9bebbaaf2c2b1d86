// The report renderer that the original layer wrapped can't be had here. These exporters write the
// lines that StandardSectionReport lays out themselves, in its place.

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace GrapeCityInterface
{
    /// <summary>
    /// Writes a laid-out section report as RTF, an HTML table, a TIFF page image or plain text.
    /// </summary>
    public static class ReportExporter
    {
        private const float Margin = 24f;
        private const float Indent = 16f;

        /// <summary>
        /// A plain RTF document: the header and rows as a table whose columns have the headers'
        /// widths in inches; the other lines as paragraphs, group lines indented by level.
        /// </summary>
        public static void ExportToRtf(StandardSectionReport report, string path)
        {
            var widths = report.ReportData.Headers.Where(h => !h.ReportHideColumn).Select(h => h.Width).ToArray();
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}}\fs18" + "\n");
            foreach (var line in report.Lines)
            {
                var format = line.Kind == ReportLineKind.Title ? @"\fs32\b " : line.Kind == ReportLineKind.Header || line.Kind == ReportLineKind.GroupHeading ? @"\b " : "";
                if (IsTableLine(line))
                {
                    rtf.Append(@"\trowd\trgaph60");
                    var right = 0f;
                    foreach (var width in widths)
                    {
                        right += width * 1440;
                        rtf.Append(@"\cellx").Append((int)right);
                    }
                    rtf.Append(@"\pard\intbl").Append(string.Concat(line.Cells.Select(c => "{" + format + RtfText(c) + @"}\cell"))).Append(@"\row" + "\n");
                }
                else
                {
                    rtf.Append(@"\pard\li").Append(line.Level * 360).Append("{").Append(format).Append(RtfText(line.Cells[0])).Append(@"}\par" + "\n");
                }
            }
            File.WriteAllText(path, rtf.Append("}").ToString(), Encoding.ASCII);
        }

        /// <summary>
        /// An HTML page: title and labels as headings and paragraphs, then a table of the header,
        /// the rows, and the group lines as rows spanning every column.
        /// </summary>
        public static void ExportToHtml(StandardSectionReport report, string path)
        {
            var span = Math.Max(1, report.Lines.First(l => l.Kind == ReportLineKind.Header).Cells.Length);
            var html = new StringBuilder("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(report.ReportData.ReportTitle)).Append("</title></head>\n<body>\n");
            foreach (var line in report.Lines)
            {
                var cells = line.Cells.Select(WebUtility.HtmlEncode).ToArray();
                var indent = " style=\"padding-left:" + (line.Level + 0.2) + "em\"";
                switch (line.Kind)
                {
                    case ReportLineKind.Title:
                        html.Append("<h1>").Append(cells[0]).Append("</h1>\n");
                        break;
                    case ReportLineKind.Label:
                        html.Append("<p>").Append(cells[0]).Append("</p>\n");
                        break;
                    case ReportLineKind.Header:
                        html.Append("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">\n<tr>")
                            .Append(string.Concat(cells.Select(c => "<th>" + c + "</th>"))).Append("</tr>\n");
                        break;
                    case ReportLineKind.Row:
                        html.Append("<tr>").Append(string.Concat(cells.Select(c => "<td>" + c + "</td>"))).Append("</tr>\n");
                        break;
                    case ReportLineKind.GroupHeading:
                        html.Append("<tr><th colspan=\"").Append(span).Append("\" align=\"left\"").Append(indent).Append(">").Append(cells[0]).Append("</th></tr>\n");
                        break;
                    default:
                        html.Append("<tr><td colspan=\"").Append(span).Append("\"").Append(indent).Append(">").Append(cells[0]).Append("</td></tr>\n");
                        break;
                }
            }
            File.WriteAllText(path, html.Append("</table>\n</body>\n</html>\n").ToString());
        }

        /// <summary>
        /// One page image as tall and wide as the report, drawn with System.Drawing: each column
        /// as wide as its widest text, group lines indented by level.
        /// </summary>
        public static void ExportToTiff(StandardSectionReport report, string path)
        {
            var lines = report.Lines;
            var table = lines.Where(IsTableLine).ToList();
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            using (var bold = new Font(font, FontStyle.Bold))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
            using (var scratch = new Bitmap(1, 1))
            using (var measure = Graphics.FromImage(scratch))
            {
                Func<ReportLine, Font> fontOf = l => l.Kind == ReportLineKind.Title ? titleFont
                    : l.Kind == ReportLineKind.Header || l.Kind == ReportLineKind.GroupHeading ? bold : font;
                var widths = Enumerable.Range(0, table[0].Cells.Length)
                    .Select(i => table.Max(l => measure.MeasureString(l.Cells[i], fontOf(l)).Width) + 12).ToArray();
                var textWidth = lines.Where(l => !IsTableLine(l)).Max(l => measure.MeasureString(l.Cells[0], fontOf(l)).Width + l.Level * Indent);
                var width = Math.Max(widths.Sum(), textWidth) + 2 * Margin;
                var height = lines.Sum(l => fontOf(l).GetHeight(measure) + 4) + 2 * Margin;
                using (var bitmap = new Bitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height)))
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    var y = Margin;
                    foreach (var line in lines)
                    {
                        var lineFont = fontOf(line);
                        var x = Margin + line.Level * Indent;
                        for (var i = 0; i < line.Cells.Length; i++)
                        {
                            g.DrawString(line.Cells[i], lineFont, Brushes.Black, x, y);
                            x += IsTableLine(line) ? widths[i] : 0;
                        }
                        y += lineFont.GetHeight(g) + 4;
                        if (line.Kind == ReportLineKind.Header)
                        {
                            g.DrawLine(Pens.Black, Margin, y - 2, width - Margin, y - 2);
                        }
                    }
                    bitmap.Save(path, ImageFormat.Tiff);
                }
            }
        }

        /// <summary>
        /// Plain text: the header and rows in columns padded to their widest text, group lines
        /// indented by level.
        /// </summary>
        public static void ExportToTxt(StandardSectionReport report, string path)
        {
            var table = report.Lines.Where(IsTableLine).ToList();
            var widths = Enumerable.Range(0, table[0].Cells.Length).Select(i => table.Max(l => (l.Cells[i] ?? "").Length)).ToArray();
            var text = new StringBuilder();
            foreach (var line in report.Lines)
            {
                text.AppendLine(IsTableLine(line)
                    ? string.Join("  ", line.Cells.Select((c, i) => (c ?? "").PadRight(widths[i]))).TrimEnd()
                    : new string(' ', line.Level * 2) + line.Cells[0]);
            }
            File.WriteAllText(path, text.ToString());
        }

        private static bool IsTableLine(ReportLine line)
        {
            return line.Kind == ReportLineKind.Header || line.Kind == ReportLineKind.Row;
        }

        /// <summary>
        /// Escapes RTF's control characters and writes characters past ASCII as \u escapes, each in
        /// its own group so that readers which skip more than the '?' after one lose no text.
        /// </summary>
        private static string RtfText(string text)
        {
            var rtf = new StringBuilder();
            foreach (var c in text ?? "")
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    rtf.Append('\\').Append(c);
                }
                else if (c > 127)
                {
                    rtf.Append(@"{\u").Append((short)c).Append("?}");
                }
                else
                {
                    rtf.Append(c);
                }
            }
            return rtf.ToString();
        }
    }
}
