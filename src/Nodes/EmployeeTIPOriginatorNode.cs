using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Column group for the originator of an in-progress transfer, laid out the same as the other
    /// employee groups.
    /// </summary>
    [DataContract]
    public class EmployeeTIPOriginatorNode : ReportTreeNode
    {
        /// <summary>
        /// The group node has width 0; the request is needed only for the full-name list filter.
        /// </summary>
        public EmployeeTIPOriginatorNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo reportInfo, WcfReportRequestData request) : base(
            parent,
            ReportHeadersEnum.TIPOriginator,
            isSelected,
            0f,
            reportInfo,
            true,
            null,
            true,
            null,
            null,
            null,
            true)
        {
            // Only the full name starts selected; the ID, contact and first-name columns are off
            // until chosen.
            Children = new ObservableCollectionRange<ReportTreeNode>
            {
                new(
                    parent: this,
                    header: ReportHeadersEnum.TIPOriginatorFullName,
                    isSelected: true,
                    columnWidth: 2.5f,
                    filterInfo: new ReportListFilter(ReportHeadersEnum.TIPOriginatorFullName, request),
                    exportable: true
                    ),
                new(
                    parent: this,
                    header: ReportHeadersEnum.TIPOriginatorId,
                    isSelected: false,
                    columnWidth: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    exportable: true
                    ),
                new(
                    parent: this,
                    header: ReportHeadersEnum.TIPOriginatorEmail,
                    isSelected: false,
                    columnWidth: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    exportable: true
                    ),
                new(
                    parent: this,
                    header: ReportHeadersEnum.TIPOriginatorWorkPhone,
                    isSelected: false,
                    columnWidth: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    exportable: true
                    ),
                new(
                    parent: this,
                    header: ReportHeadersEnum.TIPOriginatorMobilePhone,
                    isSelected: false,
                    columnWidth: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    exportable: true
                    ),
                new(
                    parent: this,
                    header: ReportHeadersEnum.TIPOriginatorFirstName,
                    isSelected: false,
                    columnWidth: 1.0f,
                    filterInfo: new ReportStringFilter(),
                    exportable: true
                    ),
            };
        }

        /// <summary>
        /// Used only by data contract deserialization, which does not run the public constructor,
        /// so no children are built here.
        /// </summary>
        private EmployeeTIPOriginatorNode()
        { }//leave private
    }
}
