/*
 * Lists tools homed under the request's current location with their locations, device, master
 * tool, quantities, tags, parent, statuses and latest issue. The constructor adopts a supplied
 * column tree or builds a default one, and in both cases renames the show-deleted-items node if
 * present. Part of the join text depends on that tree, since the status join is added only when a
 * StatusNames column exists. The WHERE list drops deactivated tools unless the show-deleted-items
 * header is requested, and the ORDER BY follows the selected group-by columns.
 */
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ToolControlDatabase;
using ToolControlReports.Nodes;

namespace ToolControlReports.Reports
{
    public class ToolInventoryReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.ToolInventoryReport;

        public ToolInventoryReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            Description = GUIStrings.ToolInventoryDescription;

            if (rootNode != null)
            {
                RootNode = rootNode;
            }
            else
            {                
                // These group-by headers are passed to the GroupByNode with false. The
                // tool-quantity node gets ToolNumber preselected, and the DeleteItemsShow node is
                // also created with false.
                List<ReportHeadersEnum> uncheckedGroupByTreeHeaders = new List<ReportHeadersEnum>() { 
                    ReportHeadersEnum.GroupByLocationName, ReportHeadersEnum.GroupByToolNumber, ReportHeadersEnum.GroupByToolDescription, ReportHeadersEnum.GroupByToolStatus, ReportHeadersEnum.GroupByEmployeeFirstName,
                    ReportHeadersEnum.GroupByEmployeeLastName, ReportHeadersEnum.GroupByToolMasterNumber, ReportHeadersEnum.GroupByToolMasterDescription, ReportHeadersEnum.GroupByToolMasterFavoriteNumber,
                    ReportHeadersEnum.GroupByToolMasterCategory, ReportHeadersEnum.GroupByToolManufacturer, ReportHeadersEnum.GroupByToolModel
                };

                ToolQuantityNode tqNode = new ToolQuantityNode(RootNode, true);

                tqNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.ToolNumber).ColumnSelected = true;

                RootNode.Children.AddRange(new List<ReportTreeNode>()
                    {
                        new GroupByNode(RootNode, uncheckedGroupByTreeHeaders, false),

                        new ToolLocationNode(RootNode, true),
                        new DeviceLocationNode(RootNode, true, null, request),

						new ToolTreeNode(RootNode, true, null, request, false),
                     

                        tqNode,
                        new ReportTreeNode(RootNode, ReportHeadersEnum.DeleteItemsShow, false, 1f, null, true, null, false),
                    });
            }

            // Set new name for show deleted item node.
            RootNode.Children.FirstOrDefault(c => c.ColumnHeader == ReportHeadersEnum.DeleteItemsShow)
                ?.OverrideEditorDisplayName(GUIStrings.DeletedItemsShow);
        }

        protected override string GetQueryFromClause(List<System.Data.Common.DbParameter> parameters)
        {
            return "Tools AS t";
        }

        /// <summary>
        /// The itq, ln and parent subqueries are LEFT joins, so a tool without issues, a
        /// storage-location name row or a parent still keeps its row. Each tag or location contact
        /// adds another row.
        /// </summary>
        protected override string GetQueryTableJoinsClause(List<System.Data.Common.DbParameter> parameters)
        {
            // The trailing LEFT JOIN to IssuedTools takes only a tool's latest issue record, so a
            // tool issued several times keeps one row; the itq subquery provides the totals.
            return $@" 
                            INNER JOIN MasterTools AS mt ON t.MasterToolID = mt.ID
                            INNER JOIN Locations AS tl ON t.HomeLocationID = tl.ID
                            LEFT JOIN Locations AS stl ON t.DeviceLocationID = stl.ID
                            LEFT JOIN Devices AS d ON stl.ID = d.InventoryLocationID
                            LEFT JOIN Units AS u ON mt.IssueUnit = u.ID
                            LEFT JOIN CustomText AS ct ON u.CustomTextID = ct.ID
                            LEFT JOIN Pockets AS p ON p.ID = t.PocketID
                            LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
                            LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
                            LEFT JOIN Tags as tag ON t.ID = tag.ToolID
                            LEFT JOIN
                            (
	                            SELECT 
		                            ToolID,
		                            CASE WHEN MAX(IssueBehavior) = {(int)IssueBehavior.BulkNotRequireIssuing} THEN 0 ELSE SUM(Quantity) END AS AffectedIssuedQuantity,
                                    SUM(Quantity) AS TotalIssuedQuantity
	                            FROM IssuedTools
		                            GROUP BY ToolID
                            ) AS itq ON t.ID = itq.ToolID
                            LEFT JOIN
                            ( 
                                {ToolLocationNode.StorageLocationNamesQuery()}
                            ) AS ln ON ln.locID = t.HomeLocationID
                            LEFT JOIN
                            (
                                {ToolParentNode.ToolParentWithGroupByQuery}
                            ) AS parent ON t.ID = ChildId
                            {GetToolStatusesJoinClause()}
                            
                            LEFT JOIN IssuedTools AS it ON (t.ID = it.ToolId AND it.ID = (SELECT MAX(it1.ID) FROM IssuedTools AS it1 WHERE it1.ToolID = t.ID))
                        ";
        }

        /// <summary>
        /// Returns a LEFT JOIN that gives each tool its status IDs as one comma-separated
        /// StatusIdList. It returns an empty string when no direct child of the root has the
        /// StatusNames header, and the query then has no ts_Grp alias.
        /// </summary>
        private string GetToolStatusesJoinClause()
        {
            if (RootNode.Children.Any(c => c.ColumnHeader == ReportHeadersEnum.StatusNames))
            {
                string statusListQuery = null;
                // The list is built per engine. Any engine other than MySQL or SQL Server throws
                // NotSupportedException, but only when the status column is present.
                switch (DalFactory.SQLEngine)
                {
                    case DalFactory.SQLEngineType.MYSQL:
                        statusListQuery =
                            @"
    SELECT 
        ToolID,
        GROUP_CONCAT(ts.StatusID SEPARATOR "","") as StatusIdList 
    FROM ToolStatus ts
    GROUP BY ts.ToolID
";
                        break;

                    case DalFactory.SQLEngineType.MSSQL:
                        // FOR XML PATH concatenates ',' plus each StatusID, giving ',3,7' for
                        // statuses 3 and 7, and STUFF deletes the first character to leave '3,7'.
                        // DISTINCT collapses the one row per ToolStatus entry into one row per
                        // tool.
                        statusListQuery =
@"
    SELECT DISTINCT
        ts.ToolID AS ToolID, 
        STUFF
        (
            (
                SELECT ',' + CAST(StatusID as varchar)
                FROM ToolStatus ts_ts
                WHERE ts_ts.ToolID = ts.ToolID
                FOR XML PATH ('')
            ), 1, 1, ''
        ) AS StatusIdList 
    FROM ToolStatus as ts
";
                        break;

                    default:
                        throw new NotSupportedException();
                }

                return $@"
LEFT JOIN
(
    {statusListQuery}
) AS ts_Grp ON t.ID = ts_Grp.ToolID";
            }

            return string.Empty;
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<System.Data.Common.DbParameter> parameters)
        {
            string locParamName = "@where_currentlocationid";
            // The parameter feeds the subquery that keeps tools whose home location descends from
            // the current location.
            parameters.Add(DalFactory.GetDbParameter(locParamName, SqlDbType.Int, mRequest.CurrentLocationId));

            List<string> clauses = new List<string> {
                    $@"
                    t.HomeLocationID IN
                    (
                        SELECT Descendant
                        FROM LocationsClosure tree
                        WHERE tree.Ancestor = {locParamName}
                    )"
                };

            // A DeleteItemsShow entry in headers is what lets deactivated tools through; without
            // it only active tools are listed.
            if (!headers.Any(h => h.Name == ReportHeadersEnum.DeleteItemsShow))
            {
                clauses.Add("t.Deactivated = 0");
            }

            return clauses.Concat(base.BuildWhereList(headers, parameters));
        }

        protected override IEnumerable<string> BuildOrderByList()
        {
            // Requires a GroupBy child on the root, since First throws otherwise. Its selected
            // group-by children, in tree order, are mapped through ColumnStrings to the ORDER BY
            // expressions, so when none are selected no ordering comes from here.
            return RootNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.GroupBy).Children.Where(node => node.ColumnHeader.IsGroupByHeader() && node.ColumnSelected).Select(node => ColumnStrings[node.ColumnHeader]);
        }
    }
}
