/*
 * Defines the report of tools issued to employees. It uses a default column tree or a saved one,
 * and builds a query that reads from the IssuedTools table. The constructor either takes a saved
 * tree and removes the top-level employee name column from it, or builds the default columns:
 * tool, device and storage locations, tool, checkout time, quantity and unit, employee, storage,
 * issue location, generic and group order. The query overrides give the FROM table, joins that add
 * tool, employee, unit, location, device, tag, parent and hide-status data, and WHERE terms. These
 * restrict rows to the current location's subtree and to active tools, and they come before the
 * base class's terms.
 */
using System.Linq;
using System.Collections.Generic;
using ToolControlSystem;
using ToolControlSystem.Wcf;
using ToolControlSystem.LocalizedText;
using ToolControlReports.Nodes;
using System.Data.Common;
using System.Data;

using ToolControlSystem.Enums;
using ToolControlDatabase;
 
namespace ToolControlReports
{
    public class ToolsIssuedReport :  AbstractReport
    {
        /// <summary>
        /// With a saved tree, the constructor returns right after taking it, so none of the default
        /// nodes below are built.
        /// </summary>
        public ToolsIssuedReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            Description = GUIStrings.ToolsIssuedDescription;
            if (rootNode != null)
            {
                // Only the direct children of the root are searched. An EmployeeName column nested
                // deeper stays. When none is found, the tree is kept as it is.
                var employeeNameNode = rootNode.Children.FirstOrDefault(t => t.ColumnHeader == ReportHeadersEnum.EmployeeName);
                if (employeeNameNode != null)
                {
                    rootNode.Children.Remove( employeeNameNode);
                }

                RootNode = rootNode;
                return;
            }
            // Each default column gets a header, a selected flag, a numeric factor and a filter of
            // matching type: date-time for checkout time, int for quantity, a list filter for
            // group order and string for the rest.
            var nodes = new List<ReportTreeNode>()

			{
				new ToolLocationNode(RootNode),
				new DeviceLocationNode(RootNode, false, null, request),
				new ToolTreeNode(RootNode, true, null, request)
			};
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.CheckoutTime, true, 1.6f, new ReportDateTimeFilter(false, true)));
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.CheckoutQty, true, 1.0f, new ReportIntFilter()));
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.CheckoutUnit, true, 1.0f, new ReportStringFilter()));
            nodes.Add(new EmployeeTreeNode(RootNode, true, null, request));
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.Storage, true, 1.25f, new ReportStringFilter()));
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.IssueLocation, true, 1.25f, new ReportStringFilter()));
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.IssueGeneric, true, 1.5f, new ReportStringFilter()));
            nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.CheckoutGroupOrder, true, 1.0f, new ReportListFilter(ReportHeadersEnum.CheckoutGroupOrder, request)));

            // The children collection is replaced as a whole inside the BaseThreadHelper callback
            // rather than being filled one node at a time.
            BaseThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(() =>
            {
                RootNode.Children = new ObservableCollectionRange<ReportTreeNode>(nodes, null);
            });
        }

        public override ReportTypes ReportType => ReportTypes.ToolsIssuedReport;

        protected override string GetQueryFromClause(List<DbParameter> parameters)
        {
            return "IssuedTools AS it";
        }

        /// <summary>
        /// Inner joins keep only issued rows whose tool, employee, master tool and home location
        /// all exist. Every other join is a left join, so missing pockets, units, devices,
        /// contacts, tags or parents leave null columns instead of dropping the row.
        /// </summary>
        protected override string GetQueryTableJoinsClause( List<DbParameter> parameters )
        {
            return @" 
                            INNER JOIN Tools AS t ON (t.ID = it.ToolId)
                            INNER JOIN Employees AS e ON it.EmployeeID = e.ID
                            INNER JOIN MasterTools AS mt ON t.MasterToolID = mt.ID
                            INNER JOIN Locations AS tl ON t.HomeLocationID = tl.ID
                            LEFT JOIN Pockets AS p ON p.ID = t.PocketID
                            LEFT JOIN Units AS u ON mt.IssueUnit = u.ID
                            LEFT JOIN CustomText AS ct ON u.CustomTextID = ct.ID
                            LEFT JOIN Locations AS l ON it.LocationID = l.ID
                            LEFT JOIN LocationGenerics AS lg ON it.GenericID = lg.ID
                            LEFT JOIN Locations AS stl ON t.DeviceLocationID = stl.ID
                            LEFT JOIN Devices AS d ON stl.ID = d.InventoryLocationID
                            LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
                            LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
                            LEFT JOIN Tags as tag ON t.ID = tag.ToolID
                            LEFT JOIN
                            ( 
                                " + ToolLocationNode.StorageLocationNamesQuery() + @"
                            ) AS ln ON ln.locID = t.HomeLocationID
                            LEFT JOIN
                            (
                                " + ToolParentNode.ToolParentQuery + @"
                            ) AS parent ON t.ID = ChildId
	                        LEFT JOIN
	                        (
	                            SELECT ts.ToolID
	                            FROM ToolStatus ts
	                            INNER JOIN StatusTypes st ON st.ID = ts.StatusID
	                            WHERE st.HideIssuedTool = 1
								GROUP BY ts.ToolID
	                        ) AS hideIssuedTool ON hideIssuedTool.ToolID = it.ToolID
                        ";
        }

        /// <summary>
        /// The current location id is sent as one int parameter and used by both subqueries.
        /// </summary>
        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            const string locationParam = "@where_currentlocationid";
            parameters.Add(DalFactory.GetDbParameter(locationParam, SqlDbType.Int, mRequest.CurrentLocationId));

            var whereList = new List<string>();

            // A row qualifies if either the tool's home location or the location it was issued at
            // is a descendant of the current location in LocationsClosure.
            whereList.Add($@"
                        (
                            t.HomeLocationID IN
                            (
                                SELECT Descendant
                                FROM LocationsClosure tree
                                WHERE tree.Ancestor = {locationParam}
                            )

                            OR

                            it.LocationID IN
                            (
                                SELECT Descendant
                                FROM LocationsClosure tree
                                WHERE tree.Ancestor = {locationParam}
                            )
                        )");

            whereList.Add("t.Deactivated = 0");

            // The local terms come first, then the base class's terms. The base call may add its
            // own parameters to the same list.
            return whereList.Concat(base.BuildWhereList(headers, parameters));
        }
    }
}
