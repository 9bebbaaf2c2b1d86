/*
 * Builds the quantity column group for tool reports: a zero-width Quantity header node that
 * creates its own four child columns, with only the serial number preselected.
 */
using ToolControlSystem;
using ToolControlSystem.Enums;
using System.Runtime.Serialization;
using ToolControlSystem.Wcf;
using GrapeCityInterface;
namespace ToolControlReports.Nodes
{
    [DataContract]
    public class ToolQuantityNode : ReportTreeNode
    {
        /// <summary>
        /// Passes hasOwnChildren, so the base leaves Children null; the children are built with
        /// this node as their parent and assigned in one step.
        /// </summary>
        public ToolQuantityNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo = null)
            : base(parent, ReportHeadersEnum.Quantity, isSelected, width: 0f, filterInfo: filterInfo, usableInReport: true, displayWidth:true, hasOwnChildren:true)
        {
            {
                var children = new ObservableCollectionRange<ReportTreeNode>();

                // The quantity columns get float filters; the serial number gets a string filter.
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.PermanentAssignment, false, 1.0f, new ReportFloatFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.ReservedQuantity, false, 1.0f, new ReportFloatFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.MinimumQuantity, false, 1.0f, new ReportFloatFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.SerialNumber, true, 1.0f, new ReportStringFilter(), true, reportConverter: null));
                Children = children;
            }
        }

        private ToolQuantityNode() 
        { //for serialization
        }
    }
}
