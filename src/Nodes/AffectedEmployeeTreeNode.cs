/*
 * Defines the report column group for the affected employee, with six child columns. The employee
 * number column is the only child selected by default. It is also the widest, and its list filter
 * is built from the request. The name, badge, group, shift and tag columns start unselected with
 * plain string filters.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes {
    [DataContract]
    public class AffectedEmployeeTreeNode : ReportTreeNode {

        /// <summary>
        /// The group node itself gets width 0, so only its child columns take up space in the
        /// report.
        /// </summary>
        public AffectedEmployeeTreeNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request) : base(parent, ReportHeadersEnum.AffectedEmployee,
                   isSelected, 0F, filterInfo) {
            ObservableCollectionRange<ReportTreeNode> children = new ObservableCollectionRange<ReportTreeNode>();
            // The list filter takes the request so that it can offer values for this column.
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.AffectedEmployeeNumber, true,
                        2.5F, new ReportListFilter(ReportHeadersEnum.AffectedEmployeeNumber, request)));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.AffectedEmployeeName, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.AffectedEmployeeBadge, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.AffectedEmployeeGroup, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.AffectedEmployeeShift, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.AffectedEmployeeTag, false,
                        1F, new ReportStringFilter()));
            Children = children;
        }
        /// <summary>
        /// The private parameterless constructor leaves Children and the other base state at their
        /// defaults.
        /// </summary>
        AffectedEmployeeTreeNode() {
        }
    }
}
