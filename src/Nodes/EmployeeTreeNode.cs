/*
 * Defines the report column group for an employee, with six child columns. The employee number
 * column is selected by default, is the widest, and has a list filter built from the request. The
 * name, badge, group, shift and tag columns start unselected with string filters.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes {
    [DataContract]
    public class EmployeeTreeNode : ReportTreeNode {
        /// <summary>
        /// The group node gets width 0, so only its child columns take up space in the report.
        /// </summary>
        public EmployeeTreeNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request) : base(parent, ReportHeadersEnum.Employee, isSelected, 0F, filterInfo) {
            ObservableCollectionRange<ReportTreeNode> children = new ObservableCollectionRange<ReportTreeNode>();
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.EmployeeNumber, true,
                        2.5F, new ReportListFilter(ReportHeadersEnum.EmployeeNumber, request)));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.EmployeeName, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.EmployeeBadge, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.EmployeeGroup, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.EmployeeShift, false,
                        1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.EmployeeTag, false,
                        1F, new ReportStringFilter()));
            Children = children;
        }
        /// <summary>
        /// The private parameterless constructor leaves Children and the other base state at their
        /// defaults.
        /// </summary>
        EmployeeTreeNode() {
        }
    }
}
