using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Maintenance status columns; status, scheduled date and the last completion columns start
    /// selected.
    /// </summary>
    [DataContract]
    public class MaintenanceNode : ReportTreeNode
    {
        /// <summary>
        /// The request is used only to build the status list filter.
        /// </summary>
        public MaintenanceNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo reportInfo, WcfReportRequestData request) : base(
            parent,
            ReportHeadersEnum.Maintenance,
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
            // The last completion date defaults to interval 2 with 30 days, and it alone keeps its
            // hash code.
            Children = new ObservableCollectionRange<ReportTreeNode>
            {
                new(
                    parent: this,
                    header: ReportHeadersEnum.MaintenanceStatus,
                    isSelected: true,
                    columnWidth: 1.5f,
                    filterInfo: new ReportListFilter(ReportHeadersEnum.MaintenanceStatus,request),
                    exportable: true 
                    ),
                new(parent: this, header: ReportHeadersEnum.MaintenanceScheduledDate, isSelected: true, columnWidth: 1.0f, filterInfo: new ReportDateTimeFilter(true, false), exportable: true, groupable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceRecordID, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceMasterPartNumber, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceMasterDescription, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceToolSerialNumber, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceToolLocationSet, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceToolLocation, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceToolStatusSet, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceToolStatus, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceOwnerSet, isSelected: false, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceLastCompletionDate, isSelected: true, columnWidth: 1.0f, filterInfo: new ReportDateTimeFilter(true, false){ReportInterval = 2, Days = 30.ToString()}, exportable: true, keepHashCode: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceLastCompletedBy, isSelected: true, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
                new(parent: this, header: ReportHeadersEnum.MaintenanceLastResult, isSelected: true, columnWidth: 1.0f, filterInfo: new ReportIntFilter(), exportable: true),
            };
        }

        /// <summary>
        /// Leave private; deserialization creates the node without building its children.
        /// </summary>
        private MaintenanceNode()
        {//leave private.
        }
    }
}
