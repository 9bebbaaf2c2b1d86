/*
 * Builds the personal-tool group of the report column tree: name and number columns for the tool,
 * plus a nested owner group built by EmployeePersonalToolOwnerNode with the same request.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class PersonalToolNode : ReportTreeNode
    {
        public PersonalToolNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request, bool basicInfoOnly = false)
            : base(parent, ReportHeadersEnum.ReportPersonalTool, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // basicInfoOnly only changes PersonalToolStdNo. With the default false that column
            // starts selected, and with true it starts unselected. The other columns keep fixed
            // selections, and the owner group always starts selected with no filter.
            Children = new ObservableCollectionRange<ReportTreeNode>
                       {
                            new ReportTreeNode(this, ReportHeadersEnum.PersonalToolNameStd, true, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.PersonalToolStdNo, !basicInfoOnly, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.PersonalToolCustomName, true, 1, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.PersonalToolCustomStdNo, false, 1, new ReportIntFilter()),

                            new EmployeePersonalToolOwnerNode(this, true, null, request)
                       };
        }

        private PersonalToolNode() : base()
        {
        }
    }
}
