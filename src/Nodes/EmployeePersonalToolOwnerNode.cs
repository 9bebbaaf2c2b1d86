/*
 * Builds the personal tool owner group of a report column tree: a node for that header whose six
 * child columns describe the owner. Only the full name child starts selected. It is also the
 * widest and filters through a list filter built from the report request. The identifier, email,
 * work phone, mobile phone and first name children start unselected and filter by string. The
 * private parameterless constructor sits beside the public one, which is the only one that builds
 * the children.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Marked for data contract serialization; the class adds no fields or properties of its own,
    /// only the two constructors.
    /// </summary>
    [DataContract]
    public class EmployeePersonalToolOwnerNode : ReportTreeNode
    {
        /// <summary>
        /// Passes its own header plus the caller's selection and filter to the base, with the
        /// remaining options fixed. The request is used only to build the full name child's list
        /// filter.
        /// </summary>
        public EmployeePersonalToolOwnerNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request)
            : base(
                parent,
                ReportHeadersEnum.PersonalToolOwner,
                isSelected,
                0f,
                filterInfo,
                true,
                null,
                true,
                null,
                null,
                null,
                true)
        {
            {
                // Every child gets this node as parent, so the six columns hang under it in the
                // order listed; only the first is selected and 2.5 wide, the rest are 1.0.
                Children = new ObservableCollectionRange<ReportTreeNode>
                {
                    new(
                        parent: this,
                        column: ReportHeadersEnum.PersonalToolOwnerFullName,
                        isSelected: true,
                        width: 2.5f,
                        filterInfo: new ReportListFilter(ReportHeadersEnum.PersonalToolOwnerFullName, request),
                        usableInReport: true
                    ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.PersonalToolOwnerId,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                    ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.PersonalToolOwnerEmail,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                    ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.PersonalToolOwnerWorkPhone,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                    ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.PersonalToolOwnerMobilePhone,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                    ),
                    new(
                        parent: this,
                        column: ReportHeadersEnum.PersonalToolOwnerFirstName,
                        isSelected: false,
                        width: 1.0f,
                        filterInfo: new ReportStringFilter(),
                        usableInReport: true
                    ),
                };
            }
        }

        /// <summary>
        /// Builds no child list; only code inside the class can call it.
        /// </summary>
        private EmployeePersonalToolOwnerNode()
        { }//leave private
    }
}
