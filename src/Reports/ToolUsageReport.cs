/*
 * Builds a tool usage report: per master tool, it gives the number and total quantity of issue
 * events within the date filter. Only tools not deactivated and homed under the request's current
 * location count. The constructor either adopts a supplied column tree or appends six default
 * columns. The overrides supply the FROM, JOIN, WHERE and ORDER BY pieces; the date filter lives
 * inside the join, not the WHERE list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class ToolUsageReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.ToolUsageReport;

        /// <summary>
        /// A non-null rootNode is adopted as is and the defaults are skipped. Otherwise the six
        /// default columns are appended to RootNode, which must already hold a node after the base
        /// constructor.
        /// </summary>
        public ToolUsageReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            {
                Description = GUIStrings.ToolUsageDescription;

                if (rootNode != null)
                {
                    RootNode = rootNode;

                    return;
                }

                // All six defaults start selected. Date defaults to the last seven days, stored as
                // the string "7", with no time part and hour intervals. Date is 1.6 wide,
                // Description 2 and the rest 1.
                RootNode.Children.AddRange([
                    new ReportTreeNode(
                        RootNode,
                        ReportHeadersEnum.Date,
                        true,
                        1.6f,
                        new ReportDateTimeFilter(containTime: false, hourIntervals: true)
                        {
                            ReportInterval = (int) ReportDateTimeIntervals.Days,
                            Days = 7.ToString()
                        },
                        false,
                        null,
                        true,
                        null,
                        true,
                        null,
                        false,
                        true
                    ),
                    new ReportTreeNode(
                        RootNode,
                        ReportHeadersEnum.PartNumber,
                        true,
                        1f,
                        new ReportStringFilter(),
                        true
                    ),
                    new ReportTreeNode(
                        RootNode,
                        ReportHeadersEnum.Description,
                        true,
                        2f,
                        new ReportStringFilter(),
                        true
                    ),
                    new ReportTreeNode(
                        RootNode,
                        ReportHeadersEnum.OnHand,
                        true,
                        1f,
                        new ReportFloatFilter(),
                        true
                    ),
                    new ReportTreeNode(
                        RootNode,
                        ReportHeadersEnum.IssueUnit,
                        true,
                        1f,
                        new ReportStringFilter(),
                        true
                    ),
                    new ReportTreeNode(
                        RootNode,
                        ReportHeadersEnum.MasterToolID,
                        true,
                        1f,
                        new ReportIntFilter(),
                        true
                    )
                ]);
            }
        }

        protected override string GetQueryFromClause(List<DbParameter> parameters)
        {
            return @"MasterTools AS mt";
        }

        protected override string GetQueryTableJoinsClause(List<DbParameter> parameters)
        {
            // First throws if the tree has no Date child, as with a supplied root lacking that
            // column. A null filter string becomes empty, which leaves the join without a date
            // condition.
            string dateFilter = RootNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.Date).GetSqlFilterStringDirectly(ColumnStrings) ?? string.Empty;

            if (!string.IsNullOrEmpty(dateFilter))
            {
                // The condition is appended to the LEFT JOIN's ON clause rather than a WHERE.
                // Master tools with no issue events in range therefore still appear, with
                // IssuedCount 0 and Quantity 0.
                dateFilter = "AND " + dateFilter;
            }

            const string locParamName = "@join_currentlocationid";
            // The current location is bound as an integer parameter added to the caller's list
            // instead of being written into the SQL text.
            parameters.Add(DalFactory.GetDbParameter(locParamName, SqlDbType.Int, mRequest.CurrentLocationId));
            
            // The subquery counts issue events per master tool over qualifying tools. For example,
            // two such tools, one issued three times at quantity 2 and one never, give IssuedCount
            // 3 and Quantity 6. The INNER JOIN drops master tools with no qualifying tool.
            return $@" 
                            LEFT JOIN Units AS u ON mt.IssueUnit = u.ID
                            LEFT JOIN CustomText AS ct ON u.CustomTextID = ct.ID
                            INNER JOIN 
                            (
                                SELECT
	                                mt.ID,
	                                COUNT(CASE WHEN el.ActionId IS NOT NULL THEN 1 END) AS IssuedCount,
	                                SUM(CASE WHEN el.ActionId IS NOT NULL THEN el.Quantity ELSE 0 END) AS Quantity
	                            FROM Tools AS T
		                            LEFT JOIN EventLog AS el ON el.ActionId = {(int) ActionType.IssuedTo} AND el.ToolId = t.ID {dateFilter}
		                            INNER JOIN MasterTools as mt ON t.MasterToolID = mt.ID
	                            WHERE T.Deactivated = '0' AND
	                            T.HomeLocationID IN
	                            (
		                            Select Descendant
		                            FROM LocationsClosure tree
		                            WHERE tree.Ancestor = {locParamName}
	                            )
	                            GROUP BY mt.ID
	                        ) As cnt ON cnt.ID = mt.ID                        
                        ";
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            // Date is removed so the base adds no second date condition, since its filter already
            // sits in the join.
            List<ReportHeader> filteredHeaders = headers.Where(x => x.Name != ReportHeadersEnum.Date).ToList();

            return base.BuildWhereList(filteredHeaders, parameters);
        }

        protected override IEnumerable<string> BuildOrderByList()
        {
            // Least-issued master tools come first; ties are ordered by part number descending.
            return ["cnt.IssuedCount ASC", "mt.PartNumber DESC"];
        }
    }
}
