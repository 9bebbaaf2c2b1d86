/*
 * Produces a report with one row per tool status record, joined to its tool, master tool, home
 * location, device location and its contact, the status name, the employee, tags, the storage path
 * name and the parent tool. The constructor sets the description and, unless a node tree is
 * supplied, a default column tree. The base class then asks for the FROM clause, the joins, the
 * WHERE list and the ORDER BY list. Rows are limited to active tools homed under the current
 * location. They are sorted descending on part number, path, tool id and date applied.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlReports.Reports;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class ToolStatusReport : AbstractReport
    {
        #region Public Properties

        /// <summary>
        /// The report type is fixed, unlike the quantity monitor reports where a flag chooses it.
        /// </summary>
        public override ReportTypes ReportType { get; } = ReportTypes.ToolStatus;

        #endregion
        
        #region CTORs

        public ToolStatusReport(WcfReportRequestData request, ReportTreeNode rootNode)
            : base(request)
        {
            Description = GUIStrings.ToolStatusDescription;
            // A supplied rootNode replaces the defaults. Otherwise ten default columns are added
            // to the RootNode the base constructor created, and the false arguments mark the
            // columns not on by default.
            if (rootNode != null)
                RootNode = rootNode;
            else
                RootNode.Children.AddRange(new List<ReportTreeNode>
                {
                    new ToolLocationNode(RootNode, true),
                    new DeviceLocationNode(RootNode, false, null, request),
                    new ToolTreeNode(RootNode, true, null, request),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_HIGHEST_CONDITION, false, 1f,
                        new ReportIntFilter(), true, null, true),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_STATUSID, true, 1f,
                        new ReportListFilter(ReportHeadersEnum.TOOL_STATUSID, request), true, null, true),
                    new EmployeeTreeNode(RootNode, true,null, request),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_STATUS_DATE_APPLIED , true, 1.6f,
                        new ReportDateTimeFilter(), true, null, true),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_STATUS_FROM_STATION, false, 1f,
                        new ReportListFilter(ReportHeadersEnum.TOOL_STATUS_FROM_STATION, request), true, null, true),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_STATUS_TO_STATION, false, 1f,
                        new ReportListFilter(ReportHeadersEnum.TOOL_STATUS_TO_STATION, request), true, null, true),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_STATUS_TRAVELER, false, 1f,
                        new ReportListFilter(ReportHeadersEnum.TOOL_STATUS_TRAVELER, request), true, null, true)
                });
        }
        #endregion
        
        protected override string GetQueryFromClause(List<DbParameter> parameters)
        {
            return "ToolStatus AS ts";
        }

        /// <summary>
        /// The INNER JOINs drop status rows whose tool, master tool, home location, status type or
        /// status name text is missing. The LEFT JOINs keep rows that have no device location,
        /// pocket, employee, tag, path or parent. Device contact names come through the chain stl
        /// to d to lc to re. ln is matched on locID, a column of the subquery from
        /// ToolLocationNode.StorageLocationNamesQuery. The parent join's unqualified ChildId
        /// resolves to a column of ToolParentNode.ToolParentQuery.
        /// </summary>
        protected override string GetQueryTableJoinsClause(List<DbParameter> parameters)
        {
            return $@" 
                            INNER JOIN Tools AS t ON ts.ToolID = t.ID
                            INNER JOIN MasterTools AS mt ON t.MasterToolID = mt.ID
                            INNER JOIN Locations AS tl ON t.HomeLocationID = tl.ID
                            LEFT JOIN Locations AS stl ON t.DeviceLocationID = stl.ID
                            LEFT JOIN Devices AS d ON stl.ID = d.InventoryLocationID
                            LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
                            LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
                            LEFT JOIN Pockets AS p ON p.ID = t.PocketID
                            INNER JOIN StatusTypes AS st ON ts.StatusID = st.ID
                            INNER JOIN CustomText as ct ON st.NameTextID = ct.ID
                            LEFT JOIN Employees AS e ON ts.EmployeeID = e.ID
                            LEFT JOIN Tags as tag ON t.ID = tag.ToolID
                            LEFT JOIN
                            ( 
                                {ToolLocationNode.StorageLocationNamesQuery()}
                            ) AS ln ON ln.locID = t.HomeLocationID
                            LEFT JOIN
                            (
                                {ToolParentNode.ToolParentQuery}
                            ) AS parent ON t.ID = ChildId
                        ";
        }

        /// <summary>
        /// This limits rows to tools homed anywhere in the current location's closure subtree and
        /// excludes deactivated tools. The base class's header filters are appended after these
        /// conditions.
        /// </summary>
        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            string locParamName = "@where_currentlocationid";
            parameters.Add(DalFactory.GetDbParameter(locParamName, SqlDbType.Int, mRequest.CurrentLocationId));
            return new List<string>
            {
                $@"
                        t.HomeLocationID IN
                        (
                            SELECT Descendant
                            FROM LocationsClosure tree
                            WHERE tree.Ancestor = {locParamName}
                        )"                                         //ApplyPermissions
                ,"t.Deactivated = 0",
            }.Concat(base.BuildWhereList(headers, parameters));
        }

      

        /// <summary>
        /// Every key sorts descending. Within one part number, path and tool, the newest
        /// DateApplied entry comes first.
        /// </summary>
        protected override IEnumerable<string> BuildOrderByList()
        {
            return new List<string> {"mt.PartNumber Desc", "ln.thePath DESC", "ts.ToolID DESC",  "ts.DateApplied DESC" };
        }
    }
}
