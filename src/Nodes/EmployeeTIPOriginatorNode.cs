/*
 * Builds the TIP originator group of a report column tree: a node for that header with six child
 * columns about the originator. The full name child alone starts selected, is 2.5 wide and uses a
 * list filter built from the request. The identifier, email, work phone, mobile phone and first
 * name children start unselected with string filters.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Marked for data contract serialization; declares no members besides its constructors.
    /// </summary>
    [DataContract]
    public class EmployeeTIPOriginatorNode : ReportTreeNode
    {
        /// <summary>
        /// The base receives this node's header, the caller's selection and filter, and a fixed set
        /// of options; the request only feeds the full name list filter.
        /// </summary>
        public EmployeeTIPOriginatorNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request) : base(
            parent,
            ReportHeadersEnum.TIPOriginator,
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
            // Each child names this node as parent, so the columns sit under it in this order.
            Children = new ObservableCollectionRange<ReportTreeNode>
            {
                new(
                    parent: this,
                    column: ReportHeadersEnum.TIPOriginatorFullName,
                    isSelected: true,
                    width: 2.5f,
                    filterInfo: new ReportListFilter(ReportHeadersEnum.TIPOriginatorFullName, request),
                    usableInReport: true
                    ),
                new(
                    parent: this,
                    column: ReportHeadersEnum.TIPOriginatorId,
                    isSelected: false,
                    width: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    usableInReport: true
                    ),
                new(
                    parent: this,
                    column: ReportHeadersEnum.TIPOriginatorEmail,
                    isSelected: false,
                    width: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    usableInReport: true
                    ),
                new(
                    parent: this,
                    column: ReportHeadersEnum.TIPOriginatorWorkPhone,
                    isSelected: false,
                    width: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    usableInReport: true
                    ),
                new(
                    parent: this,
                    column: ReportHeadersEnum.TIPOriginatorMobilePhone,
                    isSelected: false,
                    width: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    usableInReport: true
                    ),
                new(
                    parent: this,
                    column: ReportHeadersEnum.TIPOriginatorFirstName,
                    isSelected: false,
                    width: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    usableInReport: true
                    ),
            };
        }

        /// <summary>
        /// Creates a node without the child list the public constructor builds.
        /// </summary>
        private EmployeeTIPOriginatorNode()
        { }//leave private
    }
}
