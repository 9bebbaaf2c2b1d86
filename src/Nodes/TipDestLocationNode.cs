/*
 * Builds the tip-destination place group: a node under the ReportTipDestPlace header with state,
 * card type and facility columns, all filtered as strings.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class TipDestLocationNode : ReportTreeNode
    {
        public TipDestLocationNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request)
            : base(parent, ReportHeadersEnum.ReportTipDestPlace, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // Only the state column starts selected. The state column uses a string filter here
            // rather than a list filter.
            Children = new ObservableCollectionRange<ReportTreeNode>
                       {
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestPlaceStateTkz,       true, 2, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.TipDestPlaceCardType,    false, 1, new ReportStringFilter()),

                            new ReportTreeNode(this, ReportHeadersEnum.TipDestPlaceFacil,       false, 2, new ReportStringFilter())
                       };
        }

        private TipDestLocationNode() : base()
        {
        }
    }
}
