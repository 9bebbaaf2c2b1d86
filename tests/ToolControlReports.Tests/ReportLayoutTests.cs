/*
 * Checks that a Tool Inventory layout survives being saved to XML and loaded again, that hotlink
 * columns stay in the rows when a client follows links, and that group-by columns control row
 * order and the section report's grouping. SavedLayout edits a default tree and stores its
 * serialized nodes in the request's ReportXmlString. Load rebuilds a report from that XML, and the
 * tests then compare headers, filters and rows. Most tests read the shared class fixture. The test
 * that runs UPDATE statements opens its own Plant, so the shared data stays as the other tests
 * expect.
 */
using System.Globalization;
using System.Linq;
using GrapeCityInterface;
using ToolControlReports.Nodes;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;
using Xunit;

namespace ToolControlReports.Tests
{
    /// <summary>
    /// Saved layouts loaded again from their XML, hotlink columns, and Tool Inventory's group-by.
    /// </summary>
    public class ReportLayoutTests : IClassFixture<Plant>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture, so no test here may change its
        /// tables.
        /// </summary>
        readonly Plant plant;
        public ReportLayoutTests(Plant plant) => this.plant = plant;

        /// <summary>
        /// Single throws unless the tree holds exactly one user-defined field leaf, so this helper
        /// also checks that count.
        /// </summary>
        static UserDefinedFieldDynamicNode Udf(AbstractReport report) => Plant.Leaves(report.RootNode).OfType<UserDefinedFieldDynamicNode>().Single();

        /// <summary>
        /// A Tool Inventory layout with a text and a list filter, DateCreated off, both user-defined field columns on,
        /// saved without its DateModified column, in the request's ReportXmlString.
        /// </summary>
        static WcfReportRequestData SavedLayout(Plant db)
        {
            var request = db.Request(ReportTypes.ToolInventoryReport);
            var report = ReportFactory.CreateReport(request);
            // The text filter on part number set to "TW" comes back after loading as the LIKE
            // parameter "%TW%".
            var part = Plant.Leaf(report, ReportHeadersEnum.MP);
            part.FilterSelected = true;
            ((ReportStringFilter)part.FilterInfo).FilterValue = "TW";
            var device = Plant.Leaf(report, ReportHeadersEnum.LocationState);
            device.FilterSelected = true;
            var devices = (ReportListFilter)device.FilterInfo;
            // Only Cabinet N1 is toggled, with false as the second argument; after loading this
            // becomes the single LocationState filter parameter.
            devices.ToggleItem(devices.Items.Single(i => i.DisplayName == "Cabinet N1"), false);
            Plant.Leaf(report, ReportHeadersEnum.DateCreated).ColumnSelected = false;
            Plant.Leaf(report, ReportHeadersEnum.ToolUser01).ColumnSelected = true;
            Udf(report).ColumnSelected = true;
            // Taking DateModified out of the tool group leaves it absent from the saved XML, so
            // loading shows how a column missing from a saved tree is restored.
            report.RootNode.Children.OfType<ToolTreeNode>().Single().Children.Remove(Plant.Leaf(report, ReportHeadersEnum.DateModified));
            // Serialization comes after every edit; changes made to report after this line would
            // not reach the saved layout.
            request.ReportXmlString = report.DataContractSerializeReportNodes();
            return request;
        }

        /// <summary>
        /// The deserialized nodes are passed as the tree, so the report is built from the saved XML
        /// and not from the default layout.
        /// </summary>
        static AbstractReport Load(WcfReportRequestData request) =>
            ReportFactory.CreateReport(request, AbstractReport.DataContractDeserializeReportNodes(request.ReportXmlString));

        [Fact]
        public void SavedLayoutRunsFromItsXml()
        {
            var request = SavedLayout(plant);

            // Only the request is passed, so the rows come from the layout stored in
            // ReportXmlString.
            var rows = ReportFactory.GetReportData(request);

            var loaded = Load(request);
            var headers = loaded.GetReportHeaders(true, false, out _);
            Assert.Equal(new[] { "TW1001" }, Plant.Column(loaded, rows, ReportHeadersEnum.SerialNumber));
            // The column index is taken from the loaded report's displayed headers, which relies
            // on rows holding one value per header in the same order.
            Assert.Equal(new[] { "Lab A" }, rows.Select(r => r[headers.FindIndex(h => h.Name == ReportHeadersEnum.UserDefinedFieldS)]));
        }

        [Fact]
        public void LoadedLayoutKeepsItsChoicesTakesNewColumnsUnselectedAndReadsFieldsAgain()
        {
            // A private Plant, because this test rewrites ServiceParameters and UserDefinedFields.
            using (var db = new Plant())
            {
                var request = SavedLayout(db);
                // The title is changed after saving, so the "Budget" header below shows that
                // titles are read again at load time, not stored in the XML.
                db.Exec("UPDATE ServiceParameters SET Value = 'Budget' WHERE Name = 'UserDefinedField1Title'");

                var loaded = Load(request);

                var headers = loaded.GetReportHeaders(false, false, out _);
                var part = headers.Single(h => h.Name == ReportHeadersEnum.MP);
                Assert.Equal("mt.PartNumber LIKE @MP", part.Filter);
                Assert.Equal("%TW%", part.FilterParameters.Single().Value);
                Assert.Equal(5, headers.Single(h => h.Name == ReportHeadersEnum.LocationState).FilterParameters.Single().Value);
                // DateCreated was deselected and DateModified was removed, and neither one may
                // appear among the headers.
                Assert.DoesNotContain(headers, h => h.Name == ReportHeadersEnum.DateCreated || h.Name == ReportHeadersEnum.DateModified);
                // The removed column exists again in the loaded tree but comes back unselected.
                Assert.False(Plant.Leaf(loaded, ReportHeadersEnum.DateModified).ColumnSelected);
                Assert.Equal("Budget", headers.Single(h => h.Name == ReportHeadersEnum.ToolUser01).GetLocalizedName());
                Assert.Equal("Calibration Lab", headers.Single(h => h.Name == ReportHeadersEnum.UserDefinedFieldS).GetLocalizedName());

                // With every user-defined field marked deleted, the loaded node turns into a
                // NotFound header with the NotFound display name and no filter.
                db.Exec("UPDATE UserDefinedFields SET Deleted = 1");
                var deleted = Udf(Load(request));
                Assert.Equal(ReportHeadersEnum.NotFound, deleted.ColumnHeader);
                Assert.Equal(GUIStrings.NotFound, deleted.DisplayName);
                Assert.Null(deleted.FilterInfo);
            }
        }

        [Fact]
        public void HotlinkColumnsAreReturnedUnselectedWhenTheClientFollowsLinks()
        {
            var request = plant.Request(ReportTypes.ToolsIssuedReport, Plant.South);
            // SupportHotLinks has to be set before CreateReport, because the plain report built
            // later from the same request keeps the deselected SerialNumber out of its headers.
            request.SupportHotLinks = true;
            var report = ReportFactory.CreateReport(request);
            Plant.Leaf(report, ReportHeadersEnum.SerialNumber).ColumnSelected = false;
            Plant.Leaf(report, ReportHeadersEnum.EmployeeNumber).ColumnSelected = false;

            // SerialNumber and EmployeeNumber were deselected, yet the run marks SerialNumber as
            // required and still returns values for both.
            var rows = ReportFactory.GetReportData(request, report);
            var headers = report.GetReportHeaders(true, true, out _);

            Assert.True(Plant.Leaf(report, ReportHeadersEnum.SerialNumber).ColumnRequired);
            // Every row holds one value per header, hidden hotlink columns included.
            Assert.All(rows, r => Assert.Equal(headers.Count, r.Length));
            // The hotlink column is present but flagged NotForDisplay.
            Assert.True(headers.Single(h => h.Name == ReportHeadersEnum.SerialNumber).NotForDisplay);
            Assert.Equal(new[] { "GL3001", "TW1002" }, Plant.Column(report, rows, ReportHeadersEnum.SerialNumber, true));
            Assert.Equal(new[] { "E003", "E004" }, Plant.Column(report, rows, ReportHeadersEnum.EmployeeNumber, true));

            request.SupportHotLinks = false;
            var plain = ReportFactory.CreateReport(request);
            Plant.Leaf(plain, ReportHeadersEnum.SerialNumber).ColumnSelected = false;
            Assert.DoesNotContain(plain.GetReportHeaders(false, false, out _), h => h.Name == ReportHeadersEnum.SerialNumber);
        }

        [Fact]
        public void ToolInventoryOrdersByTheGroupByColumnsInTreeOrderAndTheSectionReportGroupsByThem()
        {
            var request = plant.Request(ReportTypes.ToolInventoryReport);
            var report = ReportFactory.CreateReport(request);
            var location = Plant.Leaf(report, ReportHeadersEnum.GroupByLocationName);
            var part = Plant.Leaf(report, ReportHeadersEnum.GroupByToolMasterNumber);
            location.ColumnSelected = part.ColumnSelected = true;
            // Part number moved up before location.
            var groupBy = report.RootNode.Children.OfType<GroupByNode>().Single();
            // Moves part up one step at a time until it comes before location; tree order, not the
            // order of selection, decides the sort.
            while (groupBy.Children.IndexOf(part) > groupBy.Children.IndexOf(location))
                groupBy.MoveNode(part, ReportNodeDirection.Up);

            var rows = ReportFactory.GetReportData(request, report);
            var headers = report.GetReportHeaders(true, false, out _);
            // Keys such as "TW-100|Cabinet N1" combine part and location, so an ordinal sort of
            // the keys matches ordering by part and then by location.
            var keys = Plant.Column(report, rows, ReportHeadersEnum.GroupByToolMasterNumber).Zip(Plant.Column(report, rows, ReportHeadersEnum.GroupByLocationName), (p, l) => p + "|" + l).ToList();
            Assert.Equal(keys.OrderBy(k => k, System.StringComparer.Ordinal), keys);
            // Six distinct part and location pairs must appear among the rows.
            Assert.Equal(6, keys.Distinct().Count());

            var section = ReportFactory.CreateStandardSectionReport(report, headers, rows, new CultureInfo("en-US"), System.TimeZoneInfo.Utc, new WcfLocation { DisplayName = "Plant" });

            // The two selected group-by columns give two grouping levels.
            Assert.Equal(2, section.ReportData.GroupingCount);
            // Group-by columns are hidden in the section report, so the header line has two cells
            // fewer than there are headers.
            Assert.All(headers.Where(h => h.Name.IsGroupByHeader()), h => Assert.True(h.ReportHideColumn));
            var header = section.Lines.Single(l => l.Kind == ReportLineKind.Header);
            Assert.Equal(headers.Count - 2, header.Cells.Length);
            // Part number was moved first, so the level-0 group headings are the five part numbers
            // in sorted order.
            Assert.Equal(new[] { "CAB-400", "DB-200", "GL-300", "SK-500", "TW-100" }, section.Lines.Where(l => l.Kind == ReportLineKind.GroupHeading && l.Level == 0).Select(l => l.Cells[0]));
            // The last level-0 total counts the rows of the last part group, which here is 2.
            Assert.Equal(GUIStrings.ReportGroupingTotal + ": 2", section.Lines.Last(l => l.Kind == ReportLineKind.GroupTotal && l.Level == 0).Cells[0]);
        }
    }
}
