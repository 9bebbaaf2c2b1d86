/*
 * Checks the header and export helpers of FormatHelper and the value converters that format report
 * cells. Time-dependent results are checked through a fixed zone and a fixed culture.
 */
using System;
using System.Globalization;
using System.Threading;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;
using Xunit;

namespace ToolControlReports.Tests
{
    public class FormatHelperTests
    {
        [Fact]
        public void FilteredByListsTheLocationThenSelectedNodeFiltersInTreeOrder()
        {
            var root = new ReportTreeNode(null, ReportHeadersEnum.RootObject, true);
            var serial = new ReportTreeNode(root, ReportHeadersEnum.ToolName, true, filterInfo: new ReportStringFilter { FilterValue = "A1" }) { FilterSelected = true };
            // This filter is marked selected, but the node was built with false. The expected text
            // leaves it out, so only filters on nodes built with true are listed.
            var unselected = new ReportTreeNode(root, ReportHeadersEnum.MP, false, filterInfo: new ReportStringFilter { FilterValue = "x" }) { FilterSelected = true };
            // An int filter with GreaterThan and 3 is expected to read "CabinetShelfId > 3". The
            // string filter above, with "A1", is expected to read "ToolName = *A1*".
            var count = new ReportTreeNode(root, ReportHeadersEnum.CabinetShelfId, true, filterInfo: new ReportIntFilter { FilterValue = 3, ReportComparator = (int)ReportComparatorOptions.GreaterThan }) { FilterSelected = true };
            root.Children.AddRange(new[] { serial, unselected, count });

            // The location comes first, then each listed node filter in child order, then the
            // extra strings, all joined by ", ".
            var filteredBy = FormatHelper.FilteredByGetter(new WcfLocation { DisplayName = "Plant" }, root, new[] { "extra" });

            Assert.Equal("Location = Plant, ToolName = *A1*, CabinetShelfId > 3, extra", filteredBy);
            Assert.Equal("Filtered by: " + filteredBy, FormatHelper.FilteredByFormattedGetter(filteredBy));
            // An empty text still gets the prefix unless the second argument is true, as the next
            // line shows.
            Assert.Equal("Filtered by: ", FormatHelper.FilteredByFormattedGetter(""));
            Assert.Equal(string.Empty, FormatHelper.FilteredByFormattedGetter("", true));
        }

        [Fact]
        public void RunTimeShowsTheZonesStandardName()
        {
            var zone = TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin");
            Assert.EndsWith(" : " + zone.StandardName, FormatHelper.RunTimeGetter(zone));
            Assert.StartsWith("Run time: ", FormatHelper.RunTimeFormattedGetter("x"));
            // The default file name is the title, a space, then 8 digits, a "T" and 6 digits.
            Assert.Matches(@"^Title \d{8}T\d{6}$", FormatHelper.ExportDefaultFilenameGetter("Title"));
        }

        [Fact]
        public void ConvertersShiftUtcTimesKeepDatesAndNameValues()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            // The expected strings use US date and number formats, so the culture is pinned here
            // and restored in finally so that later tests are unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var berlin = TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin");
                // 22:30 UTC in January is 23:30 in Berlin (UTC+1), shown as "11:30:00 PM".
                Assert.Equal("1/15/2026 11:30:00 PM", new DateTimeReportDataConverter().ConvertReportData("2026-01-15 22:30:00", berlin));
                // With DateOnly the value is not shifted: 23:30 UTC would be 00:30 on the 16th in
                // Berlin, yet the expected date stays 1/15.
                Assert.Equal("1/15/2026", new DateTimeReportDataConverter { DateOnly = true }.ConvertReportData("2026-01-15 23:30:00", berlin));
                Assert.Equal("FF", new HexStringReportDataConverter().ConvertReportData(255L, berlin));
                // The number 3 is expected to come out as the name "BulkNotRequireIssuing".
                Assert.Equal("BulkNotRequireIssuing", new IssueBehaviorReportDataConverter().ConvertReportData(3L, berlin));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
