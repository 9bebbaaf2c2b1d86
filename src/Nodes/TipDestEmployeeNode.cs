/*
 * Builds the tip-destination responsible group: a node under the ReportTipDestResponsible header
 * with the same six-column layout as ResponsibleEmployeeNode, but with TipDest headers. The
 * request feeds only the type column's list filter.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class TipDestEmployeeNode : ReportTreeNode
    {
        public TipDestEmployeeNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request)
            : base(parent, ReportHeadersEnum.ReportTipDestResponsible, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // Unlike the responsible group, the type column here starts selected, so the group
            // shows at least that column by default. The user and department columns start
            // unselected and filter as strings.
            Children = new ObservableCollectionRange<ReportTreeNode>
                       {
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestResponsibleTypeTkz, true, 2.5f, new ReportListFilter(ReportHeadersEnum.TipDestResponsibleTypeTkz, request)),

                            new ReportTreeNode(this, ReportHeadersEnum.TipDestResponsibleUserID,   false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestResponsibleName,     false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestResponsibleFamily,   false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestResponsibleDepID,    false, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestResponsibleDepName,  false, 1, new ReportStringFilter())
                       };
        }

        private TipDestEmployeeNode() : base()
        {
        }
    }
}
