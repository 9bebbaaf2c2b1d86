/*
 * Runs every report type the way a caller does, against the sample plant. It checks that each
 * default layout builds SQL columns named after its headers and returns the rows of the requested
 * location's subtree, that a layout with every column selected runs, that a layout with only
 * filtering columns is refused, and that values are formatted in the request culture. AllTypes and
 * RunnableTypes feed the theories; RunnableTypes leaves out the ToolQuantityMonitor reports.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using Xunit;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// Each report built and run as a caller does, on the sample plant.
    /// </summary>
    public class ReportRunTests : IClassFixture<Plant>
    {
        readonly Plant plant;
        public ReportRunTests(Plant plant) => this.plant = plant;

        /// <summary>
        /// Distinct drops repeated values that Enum.GetValues returns when two names share one
        /// value, so each type runs once.
        /// </summary>
        public static IEnumerable<object[]> AllTypes => Enum.GetValues(typeof(ReportTypes)).Cast<ReportTypes>().Distinct().Select(t => new object[] { t });

        // The quantity monitor reports use SQL Server's CROSS APPLY, so only these run on SQLite.
        public static IEnumerable<object[]> RunnableTypes => AllTypes.Where(t => !t[0].ToString().StartsWith("ToolQuantityMonitor"));

        [Theory, MemberData(nameof(AllTypes))]
        public void DefaultLayoutBuildsWithAnSqlColumnForEachDisplayedHeader(ReportTypes type)
        {
            var report = ReportFactory.CreateReport(plant.Request(type));
            var headers = report.GetReportHeaders(true, false, out var error);

            Assert.Null(error);
            Assert.Equal(type, report.ReportType);
            Assert.NotEmpty(headers);
            // Every displayed header's select expression ends in " AS " plus the header name,
            // which ties result columns to header names.
            Assert.All(headers, h => Assert.EndsWith(" AS " + h.Name, h.GetSqlColumnSelectString(report.ColumnStrings)));
        }

        [Theory]
        [InlineData(ReportTypes.AccessSummaryReport, ReportHeadersEnum.EmployeeNumber, "E001", "E003")]
        [InlineData(ReportTypes.DeviceAccessReport, ReportHeadersEnum.LocationStorePlaceName, "Cabinet N1,Crib N2", "Locker S1")]
        [InlineData(ReportTypes.DeviceMaintenanceReport, ReportHeadersEnum.LocationStorePlaceName, "Cabinet N1", "")]
        [InlineData(ReportTypes.EventHistoryReport, ReportHeadersEnum.r015, "Cabinet N1,Crib N2", "Locker S1")]
        [InlineData(ReportTypes.ToolInventoryReport, ReportHeadersEnum.SerialNumber, "CAB4001,DB2001,SK5001,TW1001", "GL3001,TW1002")]
        [InlineData(ReportTypes.ToolMaintenanceReport, ReportHeadersEnum.SerialNumber, "CAB4001,TW1001", "TW1002")]
        [InlineData(ReportTypes.ToolStatusReport, ReportHeadersEnum.SerialNumber, "DB2001,TW1001", "TW1002")]
        [InlineData(ReportTypes.ToolUsageReport, ReportHeadersEnum.PartNumber, "CAB-400,DB-200,SK-500,TW-100", "GL-300,TW-100")]
        [InlineData(ReportTypes.ToolsIssuedReport, ReportHeadersEnum.SerialNumber, "DB2001,TW1001", "GL3001,TW1002")]
        [InlineData(ReportTypes.ToolsInProcessReport, ReportHeadersEnum.TipPlaceStateTkz, "Cabinet N1", "Locker S1")]
        // Master tools are listed wherever their tools are; only their quantities follow the location.
        [InlineData(ReportTypes.MasterToolInventoryReport, ReportHeadersEnum.MasterToolStdNo, "CAB-400,DB-200,GL-300,SK-500,TW-100", "CAB-400,DB-200,GL-300,SK-500,TW-100")]
        public void DefaultLayoutReturnsTheRowsOfTheCurrentLocationsSubtree(ReportTypes type, ReportHeadersEnum column, string north, string south)
        {
            // Builds the default layout at a location, forces the column on, and returns its
            // distinct values sorted ordinally and joined with commas.
            string At(int location)
            {
                var request = plant.Request(type, location);
                var report = ReportFactory.CreateReport(request);
                Plant.Leaf(report, column).ColumnSelected = true;
                var rows = ReportFactory.GetReportData(request, report);
                // Distinct is needed because several rows can share a value, such as one location
                // holding many tools.
                return string.Join(",", Plant.Column(report, rows, column).Distinct().OrderBy(v => v, StringComparer.Ordinal));
            }

            Assert.Equal(north, At(Plant.North));
            Assert.Equal(south, At(Plant.South));
            // The root result must be the union of North and South; RemoveEmptyEntries handles an
            // empty South list, such as the DeviceMaintenance case.
            Assert.Equal(string.Join(",", (north + "," + south).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().OrderBy(v => v, StringComparer.Ordinal)), At(Plant.Root));
        }

        [Theory, MemberData(nameof(RunnableTypes))]
        public void EveryLeafColumnSelectedRuns(ReportTypes type)
        {
            var request = plant.Request(type);
            var report = ReportFactory.CreateReport(request);
            var leaves = Plant.Leaves(report.RootNode).ToList();
            // EventHistory offers EventCount but joins no access counts.
            leaves.ForEach(l => l.ColumnSelected = !(type == ReportTypes.EventHistoryReport && l.ColumnHeader == ReportHeadersEnum.EventCount));

            var rows = ReportFactory.GetReportData(request, report);
            var displayed = report.GetReportHeaders(true, false, out _);

            Assert.NotEmpty(rows);
            Assert.All(rows, r => Assert.Equal(displayed.Count, r.Length));
            // Only leaves that are both selected and UsableInReport become displayed columns, so
            // filter-only leaves are not counted.
            Assert.Equal(leaves.Count(l => l.ColumnSelected && l.UsableInReport), displayed.Count);
        }

        [Fact]
        public void SelectingOnlyFilteringColumnsIsRefusedBeforeAnyQueryAndTheCultureIsRestored()
        {
            var request = plant.Request(ReportTypes.ToolUsageReport);
            var report = ReportFactory.CreateReport(request);
            // Date stays selected, but it only filters.
            Plant.Leaves(report.RootNode).Where(l => l.UsableInReport).ToList().ForEach(l => l.ColumnSelected = false);
            var saved = Thread.CurrentThread.CurrentCulture;
            // A non-default culture set before the call shows whether the failed run restores it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                report.GetReportHeaders(true, false, out var error);
                Assert.Equal(GUIStrings.ReportNoHeadersError, error);
                // GetReportData refuses the layout with a ToolControlException carrying
                // BadReportHeaders.
                var thrown = Assert.Throws<ToolControlException>(() => ReportFactory.GetReportData(request, report));
                Assert.Equal(ConditionCodes.BadReportHeaders, thrown.Condition.Code);
                // The thread culture after the exception is still the one the test set.
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
            }
            finally
            {
                // Restores the thread's original culture so later tests on this thread are not
                // affected.
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void RowsAreFormattedInTheRequestCulture()
        {
            var request = plant.Request(ReportTypes.MasterToolInventoryReport);
            // The request culture, not the thread culture, decides number formatting.
            request.Culture = "de-DE";
            var report = ReportFactory.CreateReport(request);

            var prices = Plant.Column(report, ReportFactory.GetReportData(request, report), ReportHeadersEnum.MasterToolPrice);

            // German formatting writes the price with a decimal comma.
            Assert.Contains("4,5", prices);
        }
    }
}
