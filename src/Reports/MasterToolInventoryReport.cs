/*
 * Lists active master tools with their units, verifications, tags and stock totals, counted over
 * the tools homed under the request's current location. The constructor adopts a supplied column
 * tree, first folding any legacy master-tool columns into one MasterToolNode, or builds a default
 * tree of master-tool and quantity columns. The join text registers its own location parameter,
 * and the WHERE list adds the master tool's active flag to the base filters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class MasterToolInventoryReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.MasterTool;

        public MasterToolInventoryReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            Description = GUIStrings.ToolInventoryDescription;
            if (rootNode != null)
            {
                // Saved trees are migrated here: the root's direct children that MasterToolNode
                // recognises as legacy columns are wrapped into one new node, removed from the
                // root and replaced by that node at position 0, all inside a single
                // ModifyCollection call. With no legacy children the tree is adopted unchanged.
                List<ReportTreeNode> legacyCols = rootNode.Children.Where(c => MasterToolNode.IsLegacyMasterToolColumn(c.ColumnHeader)).ToList();
                if (legacyCols.Count > 0)
                {
                    MasterToolNode masterToolNode = new MasterToolNode(legacyCols, rootNode, true, request);
                    rootNode.Children.ModifyCollection(
                        items =>
                        {
                            legacyCols.ForEach(c => items.Remove(c));
                            items.Insert(0, masterToolNode);
                        });
                }

                RootNode = rootNode;
            }
            else
            {
                RootNode.Children.AddRange(new List<ReportTreeNode>()
                {
                    new MasterToolNode(RootNode, true, request), 
                    new MasterToolQuantityNode(RootNode, true)
                });
            }
            
        }

        protected override string GetQueryFromClause(List<System.Data.Common.DbParameter> parameters)
        {
            return "MasterTools AS mt";
        }

        protected override string GetQueryTableJoinsClause(List<System.Data.Common.DbParameter> parameters)
        {
            string locParamName = "@join_currentlocationid";
            // The parameter is added here, not in BuildWhereList, because the location filter
            // lives inside the qty subquery. Master tools with no tool under that location still
            // appear, with null quantities.
            parameters.Add(DalFactory.GetDbParameter(locParamName, System.Data.SqlDbType.Int, mRequest.CurrentLocationId));

            // Per tool, AffectedIssuedQuantity is zero when MAX(IssueBehavior) equals
            // BulkNotRequireIssuing, and otherwise the sum issued. A tool of quantity 10 with
            // issues of 3 and 2 counts AvailableQuantity 5 and TotalIssuedQuantity 5. Under that
            // bulk behaviour it keeps 10 available with 5 issued, and with no issue record
            // COALESCE gives 10 and 0. The sums then roll up per master tool over active tools
            // only, and each tag row repeats the master tool.
            return $@" 
                            LEFT JOIN Units AS u ON mt.IssueUnit = u.ID
                            LEFT JOIN CustomText AS ct ON u.CustomTextID = ct.ID
                            LEFT JOIN Verifications AS vr ON mt.ReturnVerify = vr.ID
                            LEFT JOIN Verifications AS vi ON mt.IssueVerify = vi.ID
                            LEFT JOIN Tags as mastertag ON mt.ID = mastertag.MasterToolID
                            LEFT JOIN 
                            (
                                SELECT 
                                    t.MasterToolID,
                                    SUM(t.Quantity) AS TotalQuantity,
                                    SUM(COALESCE(t.Quantity - itq.AffectedIssuedQuantity, t.Quantity)) AS AvailableQuantity,
                                    SUM(COALESCE(itq.TotalIssuedQuantity, 0)) AS TotalIssuedQuantity
                                FROM Tools AS t
                                    LEFT JOIN
                                    (
                                        SELECT 
                                            ToolID,
                                            CASE WHEN MAX(IssueBehavior) = {(int)IssueBehavior.BulkNotRequireIssuing} THEN 0 ELSE SUM(Quantity) END AS AffectedIssuedQuantity,
                                            SUM(Quantity) AS TotalIssuedQuantity
                                        FROM IssuedTools
                                        GROUP BY ToolID
                                    ) AS itq ON t.ID = itq.ToolID
                                WHERE
                                    t.Deactivated = 0 AND
                                    t.HomeLocationID IN
                                    (
                                      Select Descendant
          
                                       FROM LocationsClosure tree
                                       WHERE tree.Ancestor = {locParamName}
                                    )
                                GROUP BY t.MasterToolID
                            ) as qty ON mt.ID = qty.MasterToolID
                        ";
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<System.Data.Common.DbParameter> parameters)
        {
            List<string> clauses = new List<string> { "mt.Deactivated = 0" };
            return clauses.Concat(base.BuildWhereList(headers, parameters));
        }
    }
}
