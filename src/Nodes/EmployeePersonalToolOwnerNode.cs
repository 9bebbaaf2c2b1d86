using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Column group for a personal tool owner; only the full name is shown by default, the other
    /// columns can be switched on.
    /// </summary>
    [DataContract]
    public class EmployeePersonalToolOwnerNode : ReportTreeNode
    {
        /// <summary>
        /// The group node itself has width 0 and carries only the caller's filter; the visible
        /// columns are its children.
        /// </summary>
        public EmployeePersonalToolOwnerNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo reportInfo, WcfReportRequestData request)
            : base(
                parent,
                ReportHeadersEnum.PersonalToolOwner,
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
                // Every child names this node as parent, so filters and selection resolve through
                // this group.
                Children = new ObservableCollectionRange<ReportTreeNode>
                {
                    new(
                        parent: this,
                        header: ReportHeadersEnum.PersonalToolOwnerFullName,
                        isSelected: true,
                        columnWidth: 2.5f,
                        filterInfo: new ReportListFilter(ReportHeadersEnum.PersonalToolOwnerFullName, request),
                        exportable: true
                    ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.PersonalToolOwnerId,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                    ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.PersonalToolOwnerEmail,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                    ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.PersonalToolOwnerWorkPhone,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                    ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.PersonalToolOwnerMobilePhone,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                    ),
                    new(
                        parent: this,
                        header: ReportHeadersEnum.PersonalToolOwnerFirstName,
                        isSelected: false,
                        columnWidth: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        exportable: true
                    ),
                };
            }
        }

        /// <summary>
        /// Parameterless constructor kept for data contract deserialization; it leaves Children
        /// unset.
        /// </summary>
        private EmployeePersonalToolOwnerNode()
        { }//leave private
    }
}
