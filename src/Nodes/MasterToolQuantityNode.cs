/*
 * Builds the master-tool quantity group: a node under the ReportMasterToolQuantity header holding
 * price, minimum quantity, maximum quantity and unit columns.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class MasterToolQuantityNode : ReportTreeNode
    {
        public MasterToolQuantityNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo = null)
            : base(parent, ReportHeadersEnum.ReportMasterToolQuantity, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // The three numeric columns use float filters and unit uses a string filter. Price and
            // unit start selected, and the two quantity limits start unselected.
            Children = new ObservableCollectionRange<ReportTreeNode>
                       {
                            new ReportTreeNode(this, ReportHeadersEnum.MasterToolPrice, true, 1, new ReportFloatFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.MasterToolMinquant, false, 1, new ReportFloatFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.MasterToolMaxquant, false, 1, new ReportFloatFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.MasterToolUnit, true, 1, new ReportStringFilter())
                       };
        }

        private MasterToolQuantityNode() : base()
        {
        } 
    }
}
