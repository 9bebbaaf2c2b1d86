using System.Collections.Generic;
using System.Linq;

namespace GrapeCityInterface
{
    /// <summary>
    /// The kinds of line a laid-out report holds.
    /// </summary>
    public enum ReportLineKind
    {
        Title,
        Label,
        Header,
        Row,
        GroupHeading,
        GroupTotal,
        NoData
    }

    /// <summary>
    /// One line of a laid-out report. Header and row lines hold one cell per visible column; every
    /// other kind holds its text in a single cell. Level is the grouping depth of a group heading
    /// or total, 0 for the outermost group.
    /// </summary>
    public class ReportLine
    {
        public ReportLineKind Kind { get; }
        public int Level { get; }
        public string[] Cells { get; }

        public ReportLine(ReportLineKind kind, int level, params string[] cells)
        {
            Kind = kind;
            Level = level;
            Cells = cells;
        }

        /// <summary>
        /// Lays the rows out under their groups, one level per group column in the given order. A
        /// group heading holding the column's value opens each time that value, or the value of an
        /// outer group, changes from the previous row; the group closes with a
        /// "totalLabel: row count" line. Rows keep only the visible columns.
        /// </summary>
        public static List<ReportLine> GroupRows(List<string[]> rows, IList<int> groupColumns, IList<int> visibleColumns, string totalLabel)
        {
            var lines = new List<ReportLine>();
            var counts = new int[groupColumns.Count];
            string[] previous = null;
            foreach (var row in rows)
            {
                // The first level whose value differs from the previous row: every group from
                // there inwards closes, and new ones open.
                var level = 0;
                if (previous != null)
                {
                    while (level < groupColumns.Count && row[groupColumns[level]] == previous[groupColumns[level]])
                    {
                        level++;
                    }
                    CloseGroups(lines, counts, level, totalLabel);
                }
                for (var i = level; i < groupColumns.Count; i++)
                {
                    lines.Add(new ReportLine(ReportLineKind.GroupHeading, i, row[groupColumns[i]]));
                }
                lines.Add(new ReportLine(ReportLineKind.Row, 0, visibleColumns.Select(c => row[c]).ToArray()));
                for (var i = 0; i < counts.Length; i++)
                {
                    counts[i]++;
                }
                previous = row;
            }
            if (previous != null)
            {
                CloseGroups(lines, counts, 0, totalLabel);
            }
            return lines;
        }

        private static void CloseGroups(List<ReportLine> lines, int[] counts, int fromLevel, string totalLabel)
        {
            for (var i = counts.Length - 1; i >= fromLevel; i--)
            {
                lines.Add(new ReportLine(ReportLineKind.GroupTotal, i, totalLabel + ": " + counts[i]));
                counts[i] = 0;
            }
        }
    }
}
