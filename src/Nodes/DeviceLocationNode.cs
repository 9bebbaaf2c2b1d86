/*
 * Builds the location group of the report column tree: a node under the ReportLocation header
 * whose children are the location columns, each given a filter that suits its data. The
 * responsible-employee columns are nested inside it as their own sub-group. That sub-group is
 * built by ResponsibleEmployeeNode and gets the same request that the LocationState list filter
 * also receives.
 */
using System.Runtime.Serialization;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
    [DataContract]
    public class DeviceLocationNode : ReportTreeNode
    {
        /// <summary>
        /// The group always passes the ReportLocation header and 0 in the fourth base argument.
        /// Only parent, selection and filter come from the caller.
        /// </summary>
        public DeviceLocationNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request)
            : base(parent, ReportHeadersEnum.ReportLocation, isSelected, 0, filterInfo, true, null, true, null, null, null, true)
        {
            // Children keep the order listed here. LocationState is the only column selected at
            // the start, and it is the only one given a list filter built from the request. The
            // nested responsible group starts unselected with no filter. Warehouse ID is the only
            // integer-filtered column, and creation date uses a date filter.
            Children = new ObservableCollectionRange<ReportTreeNode>
                       {
                            new ReportTreeNode(this, ReportHeadersEnum.LocationState,       true, 2.5f, new ReportListFilter(ReportHeadersEnum.LocationState, request), false),
                            new ReportTreeNode(this, ReportHeadersEnum.LocationCardType,    false, 1, new ReportStringFilter()),

                            new ReportTreeNode(this, ReportHeadersEnum.LocationFacil,       false, 2, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.LocationPlace,       false, 1, new ReportStringFilter()),

                            new ResponsibleEmployeeNode(this, false, null, request),
                            
                            new ReportTreeNode(this, ReportHeadersEnum.LocationStorePlaceName, false, 2, new ReportStringFilter()),

                            new ReportTreeNode(this, ReportHeadersEnum.LocationWarhouseID,   false, 1, new ReportIntFilter()),
                           
                            new ReportTreeNode(this, ReportHeadersEnum.LocationWarhouseName, false, 1.25f, new ReportStringFilter()),
                            
                            new ReportTreeNode(this, ReportHeadersEnum.LocationDestFacility, false, 3, new ReportStringFilter()),
                            
                            new ReportTreeNode(this, ReportHeadersEnum.LocationSourceFacility, false, 3, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.LocationSourcePlace, false, 3, new ReportStringFilter()),
                            new ReportTreeNode(this, ReportHeadersEnum.LocationCreationDate, false, 1.6f, new ReportDateTimeFilter(false, true))
                       };
        }

        /// <summary>
        /// Skips building the column list, so Children holds whatever the base parameterless
        /// constructor leaves.
        /// </summary>
        private DeviceLocationNode() : base()
        {
        }
    }
}
