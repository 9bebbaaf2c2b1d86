/*
 * Reorder variant: passes true, so monitors with summed quantity at or below ReorderPoint are
 * kept, and it sets the reorder-point column flag.
 */
using ToolControlReports.Nodes;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
	public class ToolQuantityMonitorReorderReport : AbstractToolQuantityMonitorReport
	{
		public ToolQuantityMonitorReorderReport(WcfReportRequestData request, ReportTreeNode rootNode)
            : base(request, true, rootNode, showReorderPoint: true)
		{ }
	}
}
