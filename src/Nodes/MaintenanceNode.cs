/*
 * Builds the maintenance group of a report column tree: a node for that header with fourteen child
 * columns. They cover status, dates, record, master tool, tool location and status, owner and last
 * result. Five children start selected: status, scheduled date, last completion date, last
 * completed by and last result. Status is widest at 1.5 and uses a list filter built from the
 * request. The two date columns use date filters, part number, description and serial number use
 * string filters, and the other eight use integer filters.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Marked for data contract serialization; declares only constructors.
    /// </summary>
    [DataContract]
    public class MaintenanceNode : ReportTreeNode
    {
        /// <summary>
        /// The base receives this node's header, the caller's selection and filter, and fixed
        /// options. Among the children, only scheduled date passes allowNodeMovement. The last
        /// completion date default is stored as the string "30" in the filter's Days field, paired
        /// with the OlderThanDays interval.
        /// </summary>
        public MaintenanceNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request) : base(
            parent,
            ReportHeadersEnum.Maintenance,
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
            // The last completion date defaults to more than 30 days ago, and it alone starts with
            // its filter selected.
            Children = new ObservableCollectionRange<ReportTreeNode>
            {
                new(
                    parent: this,
                    column: ReportHeadersEnum.MaintenanceStatus,
                    isSelected: true,
                    width: 1.5f,
                    filterInfo: new ReportListFilter(ReportHeadersEnum.MaintenanceStatus,request),
                    usableInReport: true 
                    ),
                new(parent: this, column: ReportHeadersEnum.MaintenanceScheduledDate, isSelected: true, width: 1.0f, filterInfo: new ReportDateTimeFilter(true, false), usableInReport: true, allowNodeMovement: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceRecordID, isSelected: false, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceMasterPartNumber, isSelected: false, width: 1.0f, filterInfo: new ReportStringFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceMasterDescription, isSelected: false, width: 1.0f, filterInfo: new ReportStringFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceToolSerialNumber, isSelected: false, width: 1.0f, filterInfo: new ReportStringFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceToolLocationSet, isSelected: false, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceToolLocation, isSelected: false, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceToolStatusSet, isSelected: false, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceToolStatus, isSelected: false, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceOwnerSet, isSelected: false, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceLastCompletionDate, isSelected: true, width: 1.0f, filterInfo: new ReportDateTimeFilter(true, false){ReportInterval = (int) ReportDateTimeIntervals.OlderThanDays, Days = 30.ToString()}, usableInReport: true, preSelectFilter: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceLastCompletedBy, isSelected: true, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
                new(parent: this, column: ReportHeadersEnum.MaintenanceLastResult, isSelected: true, width: 1.0f, filterInfo: new ReportIntFilter(), usableInReport: true),
            };
        }

        /// <summary>
        /// Creates a node without the fourteen children; only code in this class can call it.
        /// </summary>
        private MaintenanceNode()
        {//leave private.
        }
    }
}
