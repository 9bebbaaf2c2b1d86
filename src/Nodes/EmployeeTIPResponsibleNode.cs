using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Column group for the person responsible for an in-progress transfer, matching the originator
    /// and owner groups column for column.
    /// </summary>
    [DataContract]
    public class EmployeeTIPResponsibleNode : ReportTreeNode
    {
        /// <summary>
        /// The width is 0 because the group itself never renders; its children supply the columns.
        /// </summary>
        public EmployeeTIPResponsibleNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo reportInfo, WcfReportRequestData request) : base(
            parent,
            ReportHeadersEnum.TIPResponsible,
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
            {
                // The full name is the one default-selected column and the only one with a list
                // filter; the rest use string filters.
                Children = new ObservableCollectionRange<ReportTreeNode>
                {
                    new(
                        parent: this,
                        header: ReportHeadersEnum.TIPResponsibleFullName,
                        isSelected: true,
                        columnWidth: 2.5f,
                        filterInfo: new ReportListFilter(ReportHeadersEnum.TIPResponsibleFullName, request),
                        exportable: true
                        ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.TIPResponsibleId,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                        ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.TIPResponsibleEmail,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                        ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.TIPResponsibleWorkPhone,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                        ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.TIPResponsibleMobilePhone,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                        ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.TIPResponsibleFirstName,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                        )
                };
            }
        }
        
        /// <summary>
        /// Kept private so only data contract deserialization can create an instance without the
        /// column set.
        /// </summary>
        private EmployeeTIPResponsibleNode()
        { }//leave private
    }
}
