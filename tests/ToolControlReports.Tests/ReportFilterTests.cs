/*
 * Runs reports on the sample plant with one column's filter set and compares the sorted values of
 * a result column. This covers string, int, float, date and list filters. A test that inserts rows
 * makes its own Plant so the shared fixture keeps the sample data.
 */
using System;
using System.Linq;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using Xunit;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// Filters set on a report's columns narrow its rows on the sample plant.
    /// </summary>
    public class ReportFilterTests : IClassFixture<Plant>
    {
        readonly Plant plant;
        public ReportFilterTests(Plant plant) => this.plant = plant;

        /// <summary>Runs the report at the root with the column selected and its filter set; returns the values of the result column, sorted.</summary>
        string Run(ReportTypes type, ReportHeadersEnum column, Action<ReportFilterInfo> setFilter, ReportHeadersEnum result, Plant db = null)
        {
            // A separate database is passed only by tests that change data.
            var request = (db ?? plant).Request(type);
            var report = ReportFactory.CreateReport(request);
            var node = Plant.Leaf(report, column);
            // The column is selected and its filter switched on before the filter values are set,
            // and the data is read only after that.
            node.ColumnSelected = true;
            node.FilterSelected = true;
            setFilter(node.FilterInfo);
            var rows = ReportFactory.GetReportData(request, report);
            // Sorting is ordinal so the expected strings do not depend on the culture or on row
            // order.
            return string.Join(",", Plant.Column(report, rows, result).OrderBy(v => v, StringComparer.Ordinal));
        }

        [Fact]
        public void StringFilterKeepsValuesContainingTheText()
        {
            // The lowercase "w1" matches "TW1001" and "TW1002", so the match ignores case.
            Assert.Equal("TW1001,TW1002", Run(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.SerialNumber,
                f => ((ReportStringFilter)f).FilterValue = "w1", ReportHeadersEnum.SerialNumber));
        }

        [Theory]
        [InlineData(ReportComparatorOptions.Equal, 1, "TW1001,TW1002")]
        [InlineData(ReportComparatorOptions.GreaterThan, 2, "GL3001")]
        public void IntFilterComparesWithTheChosenComparator(ReportComparatorOptions comparator, int value, string serials)
        {
            // Equal 1 keeps the issues of quantity 1. GreaterThan 2 leaves only GL3001.
            Assert.Equal(serials, Run(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.CheckoutQty,
                f => { ((ReportIntFilter)f).ReportComparator = (int)comparator; ((ReportIntFilter)f).FilterValue = value; }, ReportHeadersEnum.SerialNumber));
        }

        [Fact]
        public void FloatFilterComparesFractionalValues()
        {
            // Drill bits cost exactly 4.5.
            Assert.Equal("GL-300", Run(ReportTypes.MasterToolInventoryReport, ReportHeadersEnum.MasterToolPrice,
                f => { ((ReportFloatFilter)f).ReportComparator = (int)ReportComparatorOptions.LessThan; ((ReportFloatFilter)f).FilterValue = 4.5f; }, ReportHeadersEnum.MasterToolStdNo));
        }

        [Theory]
        [InlineData(ReportDateTimeIntervals.Days, "1", "DB2001,GL3001")]
        [InlineData(ReportDateTimeIntervals.OlderThanDays, "10", "TW1002")]
        public void DateFilterKeepsTheLastDaysOrThoseBefore(ReportDateTimeIntervals interval, string days, string serials)
        {
            // Days 1 keeps the issues from the last day, while OlderThanDays 10 keeps only those
            // from before the last ten days.
            Assert.Equal(serials, Run(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.CheckoutTime,
                f => { ((ReportDateTimeFilter)f).ReportInterval = (int)interval; ((ReportDateTimeFilter)f).Days = days; }, ReportHeadersEnum.SerialNumber));
        }

        [Fact]
        public void DateFilterWithoutTimeStartsAtMidnight()
        {
            // This test makes its own database because it inserts a row, and the database is
            // deleted on dispose.
            using (var db = new Plant())
            {
                // The issue time is midnight at the start of yesterday, which is more than 24
                // hours ago for most of today.
                db.Exec("INSERT INTO IssuedTools (ID, ToolID, EmployeeID, LocationID, IssuedTime, Quantity, IssueBehavior) VALUES (5, 5, 1, 5, datetime('now', '-1 days', 'start of day'), 1, 0)");
                // SK5001 is found only if a one-day window starts at midnight of the day before
                // rather than exactly 24 hours back. Contains is used because other recent issues
                // match too.
                Assert.Contains("SK5001", Run(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.CheckoutTime,
                    f => ((ReportDateTimeFilter)f).Days = "1", ReportHeadersEnum.SerialNumber, db));
            }
        }

        [Theory]
        // Each list reads its items from another table and compares the id column it maps to.
        [InlineData(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.EmployeeNumber, "Ann Baker,Eve Foster", "GL3001,TW1001")]
        [InlineData(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.LocationState, "Crib N2,Locker S1", "DB2001,GL3001,TW1002")]
        [InlineData(ReportTypes.ToolStatusReport, ReportHeadersEnum.TOOL_STATUSID, "Damaged,In Calibration", "TW1001,TW1002")]
        [InlineData(ReportTypes.ToolMaintenanceReport, ReportHeadersEnum.MaintenanceStatus, "Inspection", "CAB4001,TW1002")]
        [InlineData(ReportTypes.ToolsInProcessReport, ReportHeadersEnum.TIP_ID, "In Calibration", "TW1001")]
        // Issues of tools under a status that hides them group as 1.
        [InlineData(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.CheckoutGroupOrder, "True", "TW1002")]
        public void ListFilterKeepsTheSelectedItems(ReportTypes type, ReportHeadersEnum column, string items, string serials)
        {
            // Each display name must match exactly one item, or Single throws. Every item named is
            // toggled on.
            Assert.Equal(serials, Run(type, column, f =>
            {
                var list = (ReportListFilter)f;
                foreach (var item in items.Split(','))
                    list.ToggleItem(list.Items.Single(i => i.DisplayName == item), true);
            }, ReportHeadersEnum.SerialNumber));
        }

        [Fact]
        public void InProcessStatusListOffersOnlyProcessStatuses()
        {
            var report = ReportFactory.CreateReport(plant.Request(ReportTypes.ToolsInProcessReport));
            var list = (ReportListFilter)Plant.Leaf(report, ReportHeadersEnum.TIP_ID).FilterInfo;

            // The expected list holds these three statuses only, compared after ordering by name.
            Assert.Equal(new[] { "In Calibration", "In Repair", "In Transit" }, list.Items.Select(i => i.DisplayName).OrderBy(n => n));
        }
    }
}
