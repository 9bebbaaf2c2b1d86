/*
 * Builds the master-tool group of the report column tree in one of two ways: from scratch with ten
 * fixed columns, or by adopting column nodes from an existing collection. IsLegacyMasterToolColumn
 * decides which adopted nodes belong. It accepts eight of the ten headers and rejects the two
 * warehouse columns, so a group built from legacy children never carries warehouse ID or warehouse
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;
using GrapeCityInterface;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class MasterToolNode : ReportTreeNode
    {
        public MasterToolNode(ReportTreeNode parent, bool isSelected, WcfReportRequestData request, ReportFilterInfo filterInfo = null)
            : base(parent, ReportHeadersEnum.ReportMasterTool, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // Only MasterToolStdNo and MasterToolNameFromArchive start selected. The
            // issue-behavior column is the one with a list filter fed by the request, plus an
            // IssueBehaviorReportDataConverter passed as a named argument. MasterToolNameStd and
            // MasterToolStdStorePlace take integer filters, while warehouse ID takes a string
            // filter.
            Children = new ObservableCollectionRange<ReportTreeNode>
            {
                /* Tool Info*/
                new ReportTreeNode(this, ReportHeadersEnum.MasterToolNameStd,                       false, 1, new ReportIntFilter()),
                new ReportTreeNode(this, ReportHeadersEnum.MasterToolStdNo,                         true , 1.5f, new ReportStringFilter()),
				new ReportTreeNode(this, ReportHeadersEnum.MasterToolNameFromArchive,	  			true , 2, new ReportStringFilter()),

                new ReportTreeNode(this,
                                   ReportHeadersEnum.MasterToolIssueBehavior,
                                   false,
                                   1,
                                   new ReportListFilter(ReportHeadersEnum.MasterToolIssueBehavior, request),
                                   true,
                                   reportConverter: new IssueBehaviorReportDataConverter()),

                new ReportTreeNode(this, ReportHeadersEnum.MasterToolStockgroup,                    false, 1, new ReportStringFilter()),
                new ReportTreeNode(this, ReportHeadersEnum.MasterToolToolclass,                     false, 1, new ReportStringFilter()),
                new ReportTreeNode(this, ReportHeadersEnum.MasterToolTooltype,                      false, 1.5f, new ReportStringFilter()),
		
				new ReportTreeNode(this, ReportHeadersEnum.MasterToolStdStorePlace,					false, 1.25f, new ReportIntFilter()),

                new ReportTreeNode(this, ReportHeadersEnum.MasterToolWarhouseID,                    false, 1, new ReportStringFilter()),
                new ReportTreeNode(this, ReportHeadersEnum.MasterToolWarhouseName,                  false, 1, new ReportStringFilter())
            };
        }

        /// <summary>
        /// Returns true for exactly the eight headers in the case list and false for every other
        /// value, including MasterToolWarhouseID and MasterToolWarhouseName. Adding a header here
        /// lets the adopting constructor keep nodes of that column.
        /// </summary>
        public static bool IsLegacyMasterToolColumn(ReportHeadersEnum col)
        {
            switch (col)
            {
                case ReportHeadersEnum.MasterToolNameStd:
                case ReportHeadersEnum.MasterToolStdNo:
                case ReportHeadersEnum.MasterToolNameFromArchive:
                case ReportHeadersEnum.MasterToolIssueBehavior:
                case ReportHeadersEnum.MasterToolStockgroup:
                case ReportHeadersEnum.MasterToolToolclass:
                case ReportHeadersEnum.MasterToolTooltype:
                case ReportHeadersEnum.MasterToolStdStorePlace:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Adopts matching existing nodes instead of creating new ones, uses the shorter base call,
        /// and marks the group as not editable. A null legacyChildren makes Where throw
        /// ArgumentNullException. An empty or non-matching sequence leaves nothing adopted.
        /// Duplicate headers are all kept, in source order.
        /// </summary>
        public MasterToolNode(IEnumerable<ReportTreeNode> legacyChildren, ReportTreeNode parent, bool isSelected, WcfReportRequestData request, ReportFilterInfo filterInfo = null)
            : base(parent, ReportHeadersEnum.ReportMasterTool, isSelected, 0, filterInfo)
        {
            EditableColumn = false;
            // ToList evaluates the Where once, before any node is reparented, so SetNewParent runs
            // over a fixed list rather than during lazy enumeration.
            var nodes = legacyChildren.Where(child => IsLegacyMasterToolColumn(child.ColumnHeader)).ToList();
            nodes.ForEach(child =>
            {
                child.SetNewParent(this);
            });
            // Children is not assigned in this constructor, so the adopted nodes are appended to
            // the collection left by the base constructor.
            Children.AddRange(nodes, false);
        }

        /// <summary>
        /// Skips building or adopting columns; Children is left as the base parameterless
        /// constructor sets it.
        /// </summary>
        private MasterToolNode() : base()
        {
        }
    }
}
