/*
 * Builds the responsible-employee group: a node under the ReportResponsible header with a type
 * column and five user and department columns. DeviceLocationNode nests it unselected with no
 * filter. The request is passed on only to the type column's list filter.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class ResponsibleEmployeeNode : ReportTreeNode
    {
        public ResponsibleEmployeeNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request)
            : base(parent, ReportHeadersEnum.ReportResponsible, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // Every column here starts unselected, so the group shows nothing until a user picks
            // columns. ResponsibleTypeTkz is the one column with a list filter built from the
            // request, and the rest use string filters, including the ID columns.
            Children = new ObservableCollectionRange<ReportTreeNode>
                       {
                            new ReportTreeNode(this, ReportHeadersEnum.ResponsibleTypeTkz, false, 2.5f, new ReportListFilter(ReportHeadersEnum.ResponsibleTypeTkz, request)),

                            new ReportTreeNode(this, ReportHeadersEnum.ResponsibleUserID,   false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.ResponsibleName,     false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.ResponsibleFamily,   false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.ResponsibleDepID,    false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.ResponsibleDepName,  false, 1, new ReportStringFilter())
                       };
        }

        private ResponsibleEmployeeNode() : base()
        {
        }
    }
}
