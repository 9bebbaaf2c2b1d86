/*
 * Checks the row rules that single reports apply on top of their default trees: deactivated tools
 * appear only when the show-deleted column is selected, a tool issued twice is counted once,
 * issues are matched by the location where they happened, and date windows govern counts and event
 * lists. Run is the shared path: it builds a request for a location, lets the test change the
 * default tree, runs the report and returns one column in row order. Tests that insert rows pass
 * their own Plant to Run, so the shared fixture is not changed. The last two tests load a Master
 * Tool tree saved with its column directly under the root and check how that tree is rebuilt.
 */
using System;
using System.Linq;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using Xunit;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// The rules particular reports add to their rows: deleted tools, issue locations, date windows inside
    /// counts, ordering, and saved trees from older versions.
    /// </summary>
    public class ReportRuleTests : IClassFixture<Plant>
    {
        readonly Plant plant;
        public ReportRuleTests(Plant plant) => this.plant = plant;

        /// <summary>Runs the report with the given change to its default tree; returns the column's values in row order.</summary>
        string[] Run(ReportTypes type, int location, Action<AbstractReport> change, ReportHeadersEnum column, Plant db = null)
        {
            // Falls back to the shared fixture when no private database is passed.
            var request = (db ?? plant).Request(type, location);
            var report = ReportFactory.CreateReport(request);
            change(report);
            // Values keep the order the report returned, so tests on ordering can compare them
            // directly.
            return Plant.Column(report, ReportFactory.GetReportData(request, report), column).ToArray();
        }

        /// <summary>
        /// Sets the date filter's day window, given as a string, on the chosen column.
        /// </summary>
        static Action<AbstractReport> Days(ReportHeadersEnum column, string days) => r => ((ReportDateTimeFilter)Plant.Leaf(r, column).FilterInfo).Days = days;

        [Fact]
        public void ToolInventoryListsDeactivatedToolsOnlyWithTheShowDeletedColumn()
        {
            // With the default tree, the deactivated TW1003 is not listed; selecting
            // DeleteItemsShow brings it back.
            Assert.DoesNotContain("TW1003", Run(ReportTypes.ToolInventoryReport, Plant.North, r => { }, ReportHeadersEnum.SerialNumber));
            Assert.Contains("TW1003", Run(ReportTypes.ToolInventoryReport, Plant.North,
                r => Plant.Leaf(r, ReportHeadersEnum.DeleteItemsShow).ColumnSelected = true, ReportHeadersEnum.SerialNumber));
        }

        [Fact]
        public void ToolInventoryListsAToolIssuedTwiceOnce()
        {
            using (var db = new Plant())
            {
                // Adds a second issue record for a tool that already has one.
                db.Exec("INSERT INTO IssuedTools (ID, ToolID, EmployeeID, LocationID, IssuedTime, Quantity, IssueBehavior) VALUES (5, 3, 1, 6, datetime('now'), 3, 1)");
                // DB2001 must appear once despite the two issue rows.
                Assert.Single(Run(ReportTypes.ToolInventoryReport, Plant.North, r => { }, ReportHeadersEnum.SerialNumber, db), "DB2001");
            }
        }

        [Fact]
        public void ToolsIssuedListsAToolIssuedInTheSubtreeThoughHomedElsewhere()
        {
            using (var db = new Plant())
            {
                // South's torque wrench issued at North's crib.
                db.Exec("INSERT INTO IssuedTools (ID, ToolID, EmployeeID, LocationID, IssuedTime, Quantity, IssueBehavior) VALUES (5, 2, 1, 6, datetime('now'), 1, 0)");
                // Sorted first, because this test is about which tools appear, not their order.
                Assert.Equal(new[] { "DB2001", "TW1001", "TW1002" }, Run(ReportTypes.ToolsIssuedReport, Plant.North, r => { }, ReportHeadersEnum.SerialNumber, db).OrderBy(s => s));
            }
        }

        [Fact]
        public void ToolUsageCountsIssuesInTheDateWindowListingUnusedToolsFirst()
        {
            // Tools with no issues come first; the counts in the next assertion are 0, 0, 1, 1, 1
            // in that same order.
            Assert.Equal(new[] { "SK-500", "CAB-400", "TW-100", "GL-300", "DB-200" }, Run(ReportTypes.ToolUsageReport, Plant.Root, r => { }, ReportHeadersEnum.PartNumber));
            Assert.Equal(new[] { "0", "0", "1", "1", "1" }, Run(ReportTypes.ToolUsageReport, Plant.Root, r => { }, ReportHeadersEnum.OnHand));
            // The wrench issued 20 days ago counts in a 30-day window.
            Assert.Equal(new[] { "0", "0", "1", "1", "2" }, Run(ReportTypes.ToolUsageReport, Plant.Root, Days(ReportHeadersEnum.Date, "30"), ReportHeadersEnum.OnHand));
        }

        [Fact]
        public void AccessSummaryCountsDeviceAccessesInTheDateWindowMostFirst()
        {
            // Default window: two rows, with the higher count first.
            Assert.Equal(new[] { "2", "1" }, Run(ReportTypes.AccessSummaryReport, Plant.Root, r => { }, ReportHeadersEnum.EventCount));
            // Carl opened the crib 15 days ago.
            Assert.Equal(new[] { "2", "1", "1" }, Run(ReportTypes.AccessSummaryReport, Plant.Root, Days(ReportHeadersEnum.DateTime, "30"), ReportHeadersEnum.EventCount));
            Assert.Contains("E002", Run(ReportTypes.AccessSummaryReport, Plant.Root, Days(ReportHeadersEnum.DateTime, "30"), ReportHeadersEnum.EmployeeNumber));
        }

        [Fact]
        public void EventHistoryListsTheLastWeekNewestFirst()
        {
            Assert.Equal(new[] { "Issued GL3001", "Door opened" }, Run(ReportTypes.EventHistoryReport, Plant.South, r => { }, ReportHeadersEnum.EventText));
            // The r001 date filter widened to 30 days adds the older "Issued TW1002" event after
            // the newer ones.
            Assert.Equal(new[] { "Issued GL3001", "Door opened", "Issued TW1002" }, Run(ReportTypes.EventHistoryReport, Plant.South, Days(ReportHeadersEnum.r001, "30"), ReportHeadersEnum.EventText));
        }

        /// <summary>A Master Tool layout saved by an older version, its one column straight under the root.</summary>
        AbstractReport LegacyMasterToolReport(out System.Collections.Generic.List<string[]> rows)
        {
            var request = plant.Request(ReportTypes.MasterToolInventoryReport);
            // A bare root with one selected MasterToolStdNo child, not inside any group node.
            var root = new ReportTreeNode(null, ReportHeadersEnum.RootObject, true);
            root.Children.Add(new ReportTreeNode(root, ReportHeadersEnum.MasterToolStdNo, true));
            var report = ReportFactory.CreateReport(request, root);
            rows = ReportFactory.GetReportData(request, report);
            return report;
        }

        [Fact]
        public void MasterToolColumnsSavedUnderTheRootMoveIntoTheMasterToolGroup()
        {
            var report = LegacyMasterToolReport(out var rows);

            // After CreateReport, the root's first child is a MasterToolNode that holds the moved
            // column, still selected.
            var group = report.RootNode.Children[0];
            Assert.IsType<MasterToolNode>(group);
            Assert.True(group.Children.Single(c => c.ColumnHeader == ReportHeadersEnum.MasterToolStdNo).ColumnSelected);
            // The column is moved, not copied, so exactly one leaf with that header exists.
            Assert.Single(Plant.Leaves(report.RootNode), l => l.ColumnHeader == ReportHeadersEnum.MasterToolStdNo);
            Assert.Contains("TW-100", Plant.Column(report, rows, ReportHeadersEnum.MasterToolStdNo));
        }

        [Fact]
        public void ColumnsOfAGroupMissingFromTheSavedTreeComeBackUnselected()
        {
            var report = LegacyMasterToolReport(out _);

            // Only MasterToolStdNo is displayed; the group's other columns were added back
            // unselected.
            Assert.Equal("MasterToolStdNo", string.Join(",", report.GetReportHeaders(true, false, out _).Select(h => h.Name)));
        }
    }
}
