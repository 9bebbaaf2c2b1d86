/*
 * Builds the TIP responsible group of a report column tree: a node for that header whose six
 * children describe the responsible person. The full name child is the one selected column, at
 * width 2.5, with a list filter created from the request. The identifier, email, work phone,
 * mobile phone and first name children stay unselected at width 1.0 and filter by string.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Marked for data contract serialization; the class has no members other than its two
    /// constructors.
    /// </summary>
    [DataContract]
    public class EmployeeTIPResponsibleNode : ReportTreeNode
    {
        /// <summary>
        /// Hands the base this node's header along with the caller's selection and filter and fixed
        /// values for the other options; the request is used only for the full name list filter.
        /// </summary>
        public EmployeeTIPResponsibleNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request) : base(
            parent,
            ReportHeadersEnum.TIPResponsible,
            isSelected,
            0f,
            filterInfo,
            true,
            null,
            true,
            null,
            null,
            null,
            true)
        {
            {
                // All six children take this node as parent and keep the listed order.
                Children = new ObservableCollectionRange<ReportTreeNode>
                {
                    new(
                        parent: this,
                        column: ReportHeadersEnum.TIPResponsibleFullName,
                        isSelected: true,
                        width: 2.5f,
                        filterInfo: new ReportListFilter(ReportHeadersEnum.TIPResponsibleFullName, request),
                        usableInReport: true
                        ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.TIPResponsibleId,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                        ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.TIPResponsibleEmail,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                        ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.TIPResponsibleWorkPhone,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                        ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.TIPResponsibleMobilePhone,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                        ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.TIPResponsibleFirstName,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                        )
                };
            }
        }
        
        /// <summary>
        /// Only callable from inside the class, and sets up no children here.
        /// </summary>
        private EmployeeTIPResponsibleNode()
        { }//leave private
    }
}
