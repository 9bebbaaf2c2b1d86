/*
 * Drives the commands of ReportTreeNode and checks their effects on the node and its parent.
 * Execute returns before the effect lands, so each assertion polls through Eventually. The move
 * tests build a fixed three-child tree with Tree.
 */
using System.Linq;
using System.Threading;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using Xunit;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// The layout editor's node commands; each runs as a background task, so the tests wait for its effect.
    /// </summary>
    public class NodeCommandTests
    {
        /// <summary>
        /// Polls for up to 5 seconds. It returns false on timeout, so the assertion fails instead
        /// of the test hanging.
        /// </summary>
        static bool Eventually(System.Func<bool> condition) => SpinWait.SpinUntil(condition, 5000);

        /// <summary>
        /// The root is built with false and the three children with true. Each child names the root
        /// as parent, but the root's Children list is filled only by the AddRange call.
        /// </summary>
        static ReportTreeNode Tree(out ReportTreeNode first, out ReportTreeNode middle, out ReportTreeNode last)
        {
            var root = new ReportTreeNode(null, ReportHeadersEnum.RootObject, false);
            first = new ReportTreeNode(root, ReportHeadersEnum.SerialNumber, true);
            middle = new ReportTreeNode(root, ReportHeadersEnum.MP, true);
            last = new ReportTreeNode(root, ReportHeadersEnum.ToolName, true);
            root.Children.AddRange(new[] { first, middle, last });
            return root;
        }

        [Fact]
        public void AddAndClearFilterSetTheFlagEmptyTheFilterAndReportTheChange()
        {
            var filter = new ReportDateTimeFilter { Days = "7" };
            var node = new ReportTreeNode(null, ReportHeadersEnum.r001, true, filterInfo: filter);
            var changes = 0;
            // The callback may fire on a background task, so the count is raised atomically.
            filter.OnIsChangedCallback = changed => Interlocked.Increment(ref changes);

            Assert.True(node.AddFilterCommand.CanExecute(null));
            node.AddFilterCommand.Execute(null);
            // Adding the filter sets FilterSelected and reports exactly one change.
            Assert.True(Eventually(() => node.FilterSelected && changes == 1));
            // Once the filter is on, adding it again is not allowed.
            Assert.False(node.AddFilterCommand.CanExecute(null));

            node.ClearFilterCommand.Execute(null);
            Assert.True(Eventually(() => !node.FilterSelected && changes == 2));
            // Clearing turns the flag off, reports a second change and empties Days from "7" to
            // "".
            Assert.Equal(string.Empty, filter.Days);
        }

        [Fact]
        public void ClearWidthGoesBackToTheDefaultWidth()
        {
            // 1.5 is the width the node is built with and the one that ClearWidth must restore.
            var node = new ReportTreeNode(null, ReportHeadersEnum.SerialNumber, true, 1.5f);
            node.EditWidthCommand.Execute(null);
            Assert.True(Eventually(() => node.WidthSelected));
            // The width is changed after editing is on, so that clearing must undo the change.
            node.Width = 3f;

            Assert.True(node.ClearWidthCommand.CanExecute(null));
            node.ClearWidthCommand.Execute(null);
            Assert.True(Eventually(() => !node.WidthSelected && node.Width == 1.5f));
        }

        [Fact]
        public void MoveUpAndDownStopAtTheEndsAndSwapInTheMiddle()
        {
            var root = Tree(out var first, out var middle, out var last);

            // The commands run as background tasks in no fixed order, so the moves at the ends run directly first.
            first.MoveUpExecute();
            last.MoveDownExecute();
            Assert.True(root.Children.SequenceEqual(new[] { first, middle, last }));
            // Middle moves up one place, swapping with first: first, middle, last becomes middle,
            // first, last.
            middle.MoveUpCommand.Execute(null);
            Assert.True(Eventually(() => root.Children.SequenceEqual(new[] { middle, first, last })));

            // First now sits in the middle, so moving it down swaps it with last.
            first.MoveDownCommand.Execute(null);
            Assert.True(Eventually(() => root.Children.SequenceEqual(new[] { middle, last, first })));

            first.ColumnSelected = false;
            // A node whose column is not selected cannot be moved.
            Assert.False(first.MoveUpCommand.CanExecute(null));
        }

        [Fact]
        public void ParentSelectionFollowsItsChildren()
        {
            var root = Tree(out var first, out var middle, out var last);
            // The root starts false although all three children are true, because it was built
            // with false and no child has changed yet.
            Assert.False(root.ColumnSelected);
            first.ColumnSelected = false;
            middle.ColumnSelected = false;
            // After a child changes, the root is true while any child stays selected. Here last
            // still is.
            Assert.True(root.ColumnSelected);

            last.ColumnSelected = false;
            // With all three children cleared, the root turns false, and reselecting one child
            // turns it true again.
            Assert.False(root.ColumnSelected);
            first.ColumnSelected = true;
            Assert.True(root.ColumnSelected);
        }
    }
}
