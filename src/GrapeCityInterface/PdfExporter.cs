using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GrapeCityInterface.LocalizedText;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace GrapeCityInterface
{
    /// <summary>
    /// Writes a report as a PDF with PdfSharpCore: the title, the "label: value" lines, then the
    /// header row and the rows of the visible columns, grouped by the hidden columns in their
    /// order. Rows that run over the page go on a new page under the header row again.
    /// </summary>
    public class PdfExporter
    {
        private const double Margin = 36;
        private const double Padding = 6;
        private const double PointsPerPixel = 0.75;
        // PdfSharpCore's own font resolver finds the system's fonts; under Mono on Linux DejaVu Sans
        // is there (a family it does not find falls back to the first font it found).
        private const string FontFamily = "DejaVu Sans";

        private readonly string mTitle;
        private readonly List<(string, string)> mLabelLines;
        private readonly List<(string name, float width, bool hidden)> mColumns;
        private readonly List<string[]> mRows;
        private readonly string mGroupingTotalLabel;

        /// <param name="columns">Every column with its width in pixels; hidden ones are the group-by columns.</param>
        public PdfExporter(string title, List<(string, string)> labelLines, List<(string name, float width, bool hidden)> columns, List<string[]> rows, string groupingTotalLabel)
        {
            mTitle = title;
            mLabelLines = labelLines;
            mColumns = columns;
            mRows = rows;
            mGroupingTotalLabel = groupingTotalLabel;
        }

        /// <summary>
        /// Writes the PDF to path and, when open is true, opens it with the desktop's default program.
        /// </summary>
        public void Execute(string path, bool open)
        {
            var visible = Enumerable.Range(0, mColumns.Count).Where(i => !mColumns[i].hidden).ToList();
            var grouping = Enumerable.Range(0, mColumns.Count).Where(i => mColumns[i].hidden).ToList();
            var body = mRows.Count == 0
                ? new List<ReportLine>() { new ReportLine(ReportLineKind.NoData, 0, LocalStrings.ReportHadNoData) }
                : ReportLine.GroupRows(mRows, grouping, visible, mGroupingTotalLabel);

            var document = new PdfDocument();
            document.Info.Title = mTitle;
            var page = document.AddPage();
            page.Size = PageSize.A4;
            var gfx = XGraphics.FromPdfPage(page);

            // Columns keep their measured widths unless together they are wider than the page; then
            // they and the table's fonts shrink alike, so the text still fits its column.
            var widths = visible.Select(i => mColumns[i].width * PointsPerPixel + Padding).ToArray();
            var scale = Math.Min(1, (page.Width.Point - 2 * Margin) / Math.Max(1, widths.Sum()));
            widths = widths.Select(w => w * scale).ToArray();
            var titleFont = new XFont(FontFamily, 14, XFontStyle.Bold);
            var labelFont = new XFont(FontFamily, 9);
            var headerFont = new XFont(FontFamily, 9 * scale, XFontStyle.Bold);
            var rowFont = new XFont(FontFamily, 7.5 * scale);
            var totalFont = new XFont(FontFamily, 7.5 * scale, XFontStyle.Italic);

            var y = Margin;
            Action<string, XFont, double> drawLine = (text, font, x) =>
            {
                gfx.DrawString(text ?? "", font, XBrushes.Black, x, y, XStringFormats.TopLeft);
                y += font.GetHeight() + 2;
            };
            Action<string[], XFont> drawCells = (cells, font) =>
            {
                var x = Margin;
                for (var i = 0; i < cells.Length; i++)
                {
                    gfx.DrawString(cells[i] ?? "", font, XBrushes.Black, x, y, XStringFormats.TopLeft);
                    x += widths[i];
                }
                y += font.GetHeight() + 2;
            };
            Action drawHeader = () =>
            {
                drawCells(visible.Select(i => mColumns[i].name).ToArray(), headerFont);
                gfx.DrawLine(XPens.Black, Margin, y - 1, Margin + widths.Sum(), y - 1);
                y += 2;
            };

            drawLine(mTitle, titleFont, Margin);
            foreach (var (label, value) in mLabelLines)
            {
                drawLine(label + ": " + value, labelFont, Margin);
            }
            y += 6;
            drawHeader();
            foreach (var line in body)
            {
                var font = line.Kind == ReportLineKind.GroupHeading ? headerFont : line.Kind == ReportLineKind.GroupTotal ? totalFont : rowFont;
                if (y + font.GetHeight() > page.Height.Point - Margin)
                {
                    gfx.Dispose();
                    page = document.AddPage();
                    page.Size = PageSize.A4;
                    gfx = XGraphics.FromPdfPage(page);
                    y = Margin;
                    drawHeader();
                }
                if (line.Kind == ReportLineKind.Row)
                {
                    drawCells(line.Cells, font);
                }
                else
                {
                    drawLine(line.Cells[0], font, Margin + line.Level * 12);
                }
            }
            gfx.Dispose();
            document.Save(path);
            if (open)
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
        }
    }
}
