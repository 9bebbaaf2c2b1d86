using System.Collections.Generic;
using System.Diagnostics;
using ClosedXML.Excel;

namespace GrapeCityInterface
{
    /// <summary>
    /// Writes a report as an Excel workbook with ClosedXML: the title, the header lines, a blank
    /// row, the header row, then the rows.
    /// </summary>
    public class ExcelExporter
    {
        // Excel measures a column in widths of the default font's widest digit: 7 pixels for
        // Calibri 11.
        private const double PixelsPerCharacter = 7;
        private const int MaxSheetNameLength = 31;

        private readonly string mTitle;
        private readonly List<string> mHeaderLines;
        private readonly List<(string name, double width)> mColumns;
        private readonly List<string[]> mRows;

        /// <param name="columns">Each column with its width in pixels of text measured at 10px, widened
        /// by the caller (ReportFactory gives 1.5 times) for Excel's larger default font.</param>
        public ExcelExporter(string title, List<string> headerLines, List<(string name, double width)> columns, List<string[]> rows)
        {
            mTitle = title;
            mHeaderLines = headerLines;
            mColumns = columns;
            mRows = rows;
        }

        /// <summary>
        /// Writes the workbook to path and, when open is true, opens it with the desktop's default
        /// program. Cells are written as text, as the report shows them.
        /// </summary>
        public void Execute(string path, bool open)
        {
            using (var workbook = new XLWorkbook())
            {
                // Excel refuses sheet names longer than 31 characters.
                var sheet = workbook.Worksheets.Add(mTitle.Length > MaxSheetNameLength ? mTitle.Substring(0, MaxSheetNameLength) : mTitle);
                sheet.Cell(1, 1).SetValue(mTitle).Style.Font.SetBold().Font.SetFontSize(14);
                var row = 2;
                foreach (var line in mHeaderLines)
                {
                    sheet.Cell(row++, 1).SetValue(line);
                }
                row++;
                for (var c = 0; c < mColumns.Count; c++)
                {
                    sheet.Cell(row, c + 1).SetValue(mColumns[c].name).Style.Font.SetBold();
                    sheet.Column(c + 1).Width = mColumns[c].width / PixelsPerCharacter;
                }
                foreach (var cells in mRows)
                {
                    row++;
                    for (var c = 0; c < cells.Length; c++)
                    {
                        sheet.Cell(row, c + 1).SetValue(cells[c]);
                    }
                }
                workbook.SaveAs(path);
            }
            if (open)
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
        }
    }
}
