/*
 * Builds the SQL pieces for a report of tool quantity monitors whose on-hand quantity has reached
 * a threshold, with one flag choosing between the reorder-point test and the restock-minimum test.
 * The constructor sets the description and, unless a node tree is supplied, a default column tree.
 * The base class then asks for the FROM clause, the joins and the WHERE list. The joins sum the
 * quantity of active tools under each monitor's location, and the WHERE list compares that sum
 * with the chosen threshold. The current location id is bound in the joins and in the WHERE list
 * under different parameter names.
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
	public abstract class AbstractToolQuantityMonitorReport : AbstractReport
	{
		/// <summary>
		/// Fixed at construction, this flag drives Description, ReportType and which threshold
		/// comparison BuildWhereList emits.
		/// </summary>
		private readonly bool mIsTargetReorder; //false means restock, true means reorder

		/// <summary>
		/// showRestockMin and showReorderPoint feed the third argument of the MIN and REORDER_POINT
		/// nodes, the same flag that is hard-coded true for sum quantity and issue unit and false
		/// for max and reorder quantity.
		/// </summary>
		protected AbstractToolQuantityMonitorReport(WcfReportRequestData request, bool targetReorder, ReportTreeNode rootNode, bool showRestockMin = false    , bool showReorderPoint = false) //-V3117
			: base(request)
		{
			mIsTargetReorder = targetReorder;
			Description = mIsTargetReorder ? GUIStrings.ToolQuantityMonitorReorderReportDesc : GUIStrings.ToolQuantityMonitorRestockReportDesc;
			// A supplied rootNode replaces the default tree entirely. The else branch needs the
			// base constructor to have already created RootNode with a Children collection.
			if (rootNode != null)
				RootNode = rootNode;
			else
				RootNode.Children.AddRange(new List<ReportTreeNode>()
				{
					new MasterToolNode(RootNode, true, request),
					new ToolLocationNode(RootNode, true, null),
					new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_QUANTITY_MONITOR_SUM_QUANTITY, true, 0.75f, new ReportFloatFilter(), true, null, true),
					new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_QUANTITY_MONITOR_MIN, showRestockMin, 0.75f, new ReportFloatFilter(), true, null, true),
					new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_QUANTITY_MONITOR_MAX, false, 0.75f, new ReportFloatFilter(), true, null, true),
					new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_QUANTITY_MONITOR_REORDER_POINT, showReorderPoint, 0.75f, new ReportFloatFilter(), true, null, true),
					new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_QUANTITY_MONITOR_REORDER_QUANTITY, false, 0.75f, new ReportFloatFilter(), true, null, true),
					new ReportTreeNode(RootNode, ReportHeadersEnum.TOOL_ISSUE_UNIT, true, 0.5f, new ReportStringFilter(), true, null, true),
				});
		}

		public override ReportTypes ReportType
		{ get { return mIsTargetReorder ? ReportTypes.ToolQuantityMonitorReorder : ReportTypes.ToolQuantityMonitorRestock; } }

		protected override string GetQueryFromClause(List<DbParameter> parameters)
		{
			// The alias tqm is what the joins and the WHERE list refer to.
			return @"ToolQuantityMonitors tqm";
		}

		protected override string GetQueryTableJoinsClause(List<DbParameter> parameters)
		{
			// The "join_" name keeps this parameter apart from the "where_" one that
			// BuildWhereList adds to the same list.
			string locParamName = "@join_currentlocationid";
			parameters.Add(DalFactory.GetDbParameter(locParamName, SqlDbType.Int, mRequest.CurrentLocationId));
            // The CROSS APPLY sums Quantity over non-deactivated tools of the monitor's master
            // tool that are homed at the monitor location or any closure descendant, and COALESCE
            // turns no matches into 0. The ln join builds a slash path from ancestor names in
            // Depth-descending order: names A then B give "/A/B", and STUFF removes the first
            // character to leave "A/B". ln is limited to descendants of the current location, so
            // the INNER JOIN also drops monitors outside that subtree.
            return $@" 
CROSS APPLY
(
	SELECT 
		COALESCE(SUM(t.Quantity),0) AS Quantity
	FROM Tools AS t
	WHERE
        t.MasterToolID = tqm.MasterToolID AND
        t.Deactivated = 0 AND
		t.HomeLocationID IN
		(
			Select Descendant
			FROM LocationsClosure tree
			WHERE tree.Ancestor = tqm.LocationID
		)
) tqm_q

INNER JOIN
(
	SELECT tree.Descendant as ID,
	COALESCE(STUFF((	SELECT '/' + aLoc.Name
						FROM LocationsClosure as aTree
							INNER JOIN Locations as aLoc on aLoc.ID = aTree.Ancestor
						WHERE tree.Descendant = aTree.Descendant
						ORDER BY aTree.Depth DESC
						FOR XML PATH('')), 1, 1, ''), loc.Name) as thePath
	FROM Locations as loc
		INNER JOIN LocationsClosure as tree on tree.Descendant = loc.ID
	WHERE tree.Ancestor = {locParamName}
	GROUP BY tree.Descendant, loc.Name
) AS ln ON ln.ID = tqm.LocationId

INNER JOIN MasterTools mt ON mt.ID = tqm.MasterToolID
INNER JOIN Locations tl ON tl.ID = tqm.LocationID
LEFT JOIN Units AS u ON mt.IssueUnit = u.ID
LEFT JOIN CustomText AS ct ON u.CustomTextID = ct.ID
LEFT JOIN Verifications AS vr ON mt.ReturnVerify = vr.ID
LEFT JOIN Verifications AS vi ON mt.IssueVerify = vi.ID
LEFT JOIN Tags as mastertag ON mt.ID = mastertag.MasterToolID
";
		}

		/// <summary>
		/// The reorder test is inclusive and the restock test is strict. With ReorderPoint 5 and
		/// quantity 5 the row is kept, but with Minimum 5 and quantity 5 it is not. The base
		/// class's header filters are appended after these two conditions.
		/// </summary>
		protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
		{
			string locParamName = "@where_currentlocationid";
			parameters.Add(DalFactory.GetDbParameter(locParamName, SqlDbType.Int, mRequest.CurrentLocationId));
			return new List<string>
			{
				$@"
                      tqm.LocationID IN
                      (
                        Select Descendant
                        FROM LocationsClosure tree
                        WHERE tree.Ancestor = {locParamName}
                      )",                                 //ApplyPermissions
				mIsTargetReorder ?
					"tqm.ReorderPoint >= tqm_q.Quantity"
					: "tqm.Minimum > tqm_q.Quantity"     //Restock
			}.Concat(base.BuildWhereList(headers, parameters));
		}
	}
}
