/*
 * Exercises ReportListFilter on the issue-behaviour list, which is built from the enum and needs
 * no database. The tests cover toggling items and the change callback, keeping a selection when
 * the list is refreshed, search text that narrows the list only after a delay, and clearing.
 */
using System.Linq;
using System.Threading;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;
using Xunit;

namespace ToolControlReports.Tests
{
    public class ReportListFilterTests
    {
        // The issue behaviours come from the enum, so this filter needs no database.
        static ReportListFilter IssueBehaviorFilter() => new ReportListFilter(ReportHeadersEnum.IssueBehavior, new WcfReportRequestData());

        [Fact]
        public void ToggleAddsAnItemOnceAndReportsTheChange()
        {
            var filter = IssueBehaviorFilter();
            var reported = new System.Collections.Generic.List<bool>();
            // Collects every value the filter passes to its change callback.
            filter.OnIsChangedCallback = reported.Add;
            var bulk = filter.Items.First(i => i.DisplayName == "Bulk");

            filter.ToggleItem(bulk, true);
            // A second toggle with true does not add a duplicate, but the filter still reports it.
            filter.ToggleItem(bulk, true);
            // Refreshed as a loaded layout is: new items, the selection kept.
            filter.RefreshSelectedItemsList(null);
            // After the refresh, Items holds new objects; toggling the new Bulk item keeps the one
            // original selection, which is why the check below expects the first bulk object.
            filter.ToggleItem(filter.Items.First(i => i.DisplayName == "Bulk"), true);

            Assert.Equal(new[] { bulk }, filter.SelectedItems);
            // One true for each of the three toggle calls, including the two that added nothing.
            Assert.Equal(new[] { true, true, true }, reported);
            Assert.Equal("Status = Bulk", filter.GetFilterByString("Status"));
        }

        [Fact]
        public void SearchTextFiltersTheSortedListAfterTheTypingPause()
        {
            var filter = IssueBehaviorFilter();
            Assert.Equal(new[] { "Bulk", "BulkNotRequireIssuing", "Consumable", "Single" }, filter.ListItems.Cast<ReportFilterItem>().Select(i => i.DisplayName));

            filter.FilterText = "BULK";
            // Right after the text is set, all four items still show, because filtering waits for
            // a typing pause.
            Assert.Equal(4, filter.ListItems.Cast<object>().Count());
            // Waits up to 5000 ms for the case-insensitive match to keep only Bulk and
            // BulkNotRequireIssuing.
            Assert.True(SpinWait.SpinUntil(() => filter.ListItems.Cast<object>().Count() == 2, 5000));
        }

        [Fact]
        public void ClearEmptiesTheSelectionAndTheSearchText()
        {
            var filter = IssueBehaviorFilter();
            filter.ToggleItem(filter.Items[0], false);
            filter.FilterText = "x";

            filter.ClearFilter();

            Assert.Empty(filter.SelectedItems);
            Assert.Equal(string.Empty, filter.FilterText);
            // With nothing selected, the SQL filter string is null, so no condition is added to
            // the query.
            Assert.Null(filter.GetSqlFilterString("mt.IssueBehavior", "p", null));
        }
    }
}
