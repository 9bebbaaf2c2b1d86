/*
 * Builds a group-by node whose children are one unselected column per supplied header, rejecting
 * the whole list if any header fails IsGroupByHeader. The child list is built on the calling
 * thread, then assigned to Children through the UI-thread helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class GroupByNode : ReportTreeNode
    {
        public GroupByNode(
            ReportTreeNode parent,
            List<ReportHeadersEnum> headers,
            bool isSelected,
            ReportFilterInfo filterInfo = null
        )
            : base(
                parent,
                ReportHeadersEnum.GroupByTool,
                isSelected,
                0,
                filterInfo,
                false,
                false,
                true,
                false,
                false,
                null,
                true)
        {
            {
                // An empty header list passes this check and yields no children.
                if (headers.Any(h => !h.IsGroupByHeader()))
                {
                    // The message joins every offending header with commas, so two bad headers A
                    // and B give "A, B".
                    throw new NotImplementedException(string.Join(", ", headers.Where(h => !h.IsGroupByHeader())));
                }

                // ToList creates every node before the UI-thread hop; each has width 1, no filter,
                // movement allowed and no filter display.
                var children = 
                    headers.Select(
                        h => new ReportTreeNode(
                            parent:this, 
                            column: h, 
                            isSelected: false, 
                            width:1, 
                            filterInfo: null, 
                            usableInReport: true, 
                            allowNodeMovement: true, 
                            displayFilter: false, 
                            false,
                            false,
                            preSelectFilter: false))
                        .ToList();

                // Only the assignment of Children runs through the helper; node construction has
                // already finished.
                BaseThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(()=>
                {
                    Children = new ObservableCollectionRange<ReportTreeNode>(children, null);
                });
            }
        }

        /// <summary>
        /// Creates a node without children; only callable inside the class.
        /// </summary>
        private GroupByNode()
        { }//leave private
    }
}
