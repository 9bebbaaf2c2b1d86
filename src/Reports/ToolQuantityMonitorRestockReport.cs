/*
 * Restock variant: passes false, so monitors with summed quantity below Minimum are kept, and it
 * sets the minimum column's flag.
 */
using ToolControlReports.Nodes;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
	public class ToolQuantityMonitorRestockReport : AbstractToolQuantityMonitorReport
	{
		public ToolQuantityMonitorRestockReport(WcfReportRequestData request, ReportTreeNode rootNode)
			: base(request, false, rootNode, showRestockMin: true)
		{ }
	}
}
