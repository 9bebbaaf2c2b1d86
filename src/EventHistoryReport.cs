/*
 * Builds the event-history report over the EventLog table. The constructor either adopts a
 * supplied column tree or builds a default one (event date, tool, employee and location columns),
 * and the query overrides supply the FROM, join, WHERE and ORDER BY fragments for the base
 * report's query. Rows are limited to events that touch the request's current location subtree
 * through any of six location columns, and they are listed newest first.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using ToolControlDatabase;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;
using ToolControlReports.Nodes;

namespace ToolControlReports
{
    public class EventHistoryReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.EventHistoryReport;

        public EventHistoryReport(WcfReportRequestData request, ReportTreeNode rootNode)
            : base(request)
        {
            Description = GUIStrings.EventHistoryDescription;
            // A caller-supplied tree replaces the default columns entirely, so none of the nodes
            // below are built in that case.
            if (rootNode != null)
            {
                RootNode = rootNode;
            }
            else
            {
                //Date in
                var dateTimeFilter = new ReportDateTimeFilter(false, true) { ReportInterval = (int) ReportDateTimeIntervals.Days, Days = @"7" };
                // The date column's filter starts on a day interval of 7, so a new report opens on
                // the last seven days of events.
                var dateInNode = new ReportTreeNode(RootNode, ReportHeadersEnum.r001, true, 1.6f, dateTimeFilter, true, null, true, null, null, null, false, true);

                //Tool
                var toolNode = new ToolTreeNode(RootNode, true, null, request, false);
                // The r018 column under the tool node starts unselected. First throws if
                // ToolTreeNode ever stops creating an r018 child.
                toolNode.Children.First(t => t.ColumnHeader == ReportHeadersEnum.r018).ColumnSelected = false;

                // Each header is paired with a filter of the matching value kind: string, int or
                // float. Each node is built against RootNode as its parent and then handed to
                // RootNode.Children as one list.
                var childList = new List<ReportTreeNode>
                {
                    dateInNode,
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r002, true, 1.0f, new ReportListFilter(ReportHeadersEnum.r002, request)),
                    toolNode,
                    new EmployeeTreeNode(RootNode, true, null, request),
                    new AffectedEmployeeTreeNode(RootNode, true, null, request),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r013, false, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r015, true, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r025, false, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r012, true, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r014, false, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r017, false, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.LocationToGroupId, true, 0.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.CabinetShelfId, true, 0.5F, new ReportIntFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r119, false, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.ToolWeight, false, 1.0F, new ReportFloatFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.EmployeesAffected, false, 1.5F, new ReportIntFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.ItemsAffected, false, 1.5F, new ReportIntFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.NoteToLocationId, false, 1.5F, new ReportIntFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.EventText, true, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.r027, true, 1.5F, new ReportStringFilter()),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.EventCount, false, 1.5F, new ReportIntFilter())
                };

                // The whole list replaces RootNode.Children in a single assignment inside the
                // UI-thread helper, rather than being added node by node.
                BaseThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(() =>
                {
                    RootNode.Children = new ObservableCollectionRange<ReportTreeNode>(childList);
                });
            }
        }

        protected override string GetQueryFromClause(List<DbParameter> parameters)
        {
            // Every join below and the ORDER BY refer to the event rows through the alias el.
            return "EventLog AS el";
        }

        protected override string GetQueryTableJoinsClause(List<DbParameter> parameters)
        {
            //Report params
            var currentLocationParam = "@join_currentlocationid";

            // The parameter goes into the shared parameter list. Its name is substituted as {2} in
            // the join text, so the two must stay identical.
            parameters.Add(DalFactory.GetDbParameter(currentLocationParam, System.Data.SqlDbType.Int, mRequest.CurrentLocationId));

            // {0} limits the StatusTypes join to rows whose DataType is StatusType. {1} is a
            // subquery exposing ChildId for the tool's parent. Each LocationsClosure join finds a
            // row only when its event column is a descendant of the current location, and the
            // WHERE clause relies on that. The Tags join is skipped for events with no matching
            // tool.
            return String.Format(@" 
 INNER JOIN EventLogActions AS ela ON el.ActionID = ela.ActionID
 LEFT JOIN Tools AS t ON el.ToolID = t.ID
 LEFT JOIN Tags as tag ON t.ID IS NOT NULL AND t.ID = tag.ToolID
 LEFT JOIN Pockets AS p ON p.ID = t.ID
 LEFT JOIN MasterTools AS mt ON t.MasterToolID = mt.ID
 LEFT JOIN Employees AS e ON el.EmployeeID = e.ID
 LEFT JOIN Employees AS ae ON el.AffectedEmployeeID = ae.ID
 LEFT JOIN Locations AS psl ON el.ParentSourceID = psl.ID
 LEFT JOIN Locations AS sl ON el.LocationSourceID = sl.ID
 LEFT JOIN Locations AS pdl ON el.ParentDestID = pdl.ID
 LEFT JOIN Locations AS dl ON el.LocationDestID = dl.ID
 LEFT JOIN Locations AS pael ON el.ParentAffEmpID = pael.ID
 LEFT JOIN Locations AS pgl ON el.ParentGroupID = pgl.ID
 LEFT JOIN Groups AS g ON el.GroupID = g.ID
 LEFT JOIN StatusTypes st ON el.DataType = {0} AND st.ID = el.DataIdIs
 LEFT JOIN CustomText st_ct ON st_ct.ID = st.NameTextID
LEFT JOIN
(
    {1}
) AS parent ON t.ID = ChildId
LEFT JOIN LocationsClosure AS treeLs ON treeLs.Ancestor = {2} AND treeLs.Descendant = el.LocationSourceID
LEFT JOIN LocationsClosure AS treePae ON treePae.Ancestor = {2} AND treePae.Descendant = el.ParentAffEmpID
LEFT JOIN LocationsClosure AS treePs ON treePs.Ancestor = {2} AND treePs.Descendant = el.ParentSourceID
LEFT JOIN LocationsClosure AS treePd ON treePd.Ancestor = {2} AND treePd.Descendant = el.ParentDestID
LEFT JOIN LocationsClosure AS treePg ON treePg.Ancestor = {2} AND treePg.Descendant = el.ParentGroupID
LEFT JOIN LocationsClosure AS treeLd ON treeLd.Ancestor = {2} AND treeLd.Descendant = el.LocationDestID
",
            (int) DataTypeEnum.StatusType,
            ToolParentNode.ToolParentQuery,
            currentLocationParam);
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            // An event is kept when any one of the six closure joins matched. For example, an
            // event whose LocationSourceID lies under the current location but whose destination
            // lies elsewhere is still listed. The base class's conditions are appended after this
            // one.
            return new List<string> { @"(treeLs.Ancestor IS NOT NULL
                        OR treePae.Ancestor IS NOT NULL
                        OR treePs.Ancestor IS NOT NULL
                        OR treePd.Ancestor IS NOT NULL
                        OR treePg.Ancestor IS NOT NULL
                        OR treeLd.Ancestor IS NOT NULL)" }
                .Concat(base.BuildWhereList(headers, parameters));
        }

        protected override IEnumerable<string> BuildOrderByList()
        {
            // Orders by event time only, newest first.
            return new List<string>
            {
                "el.EventTime DESC"
            };
        }
    }
}
