/*
 * Lists the maintenance records of tools stored in active devices under the request's current
 * location, together with the device location, its contacts and the maintenance type's text. The
 * constructor adopts a supplied column tree or builds a default one of device-location and
 * expanded maintenance columns. The overrides supply the device table, the joins and the WHERE
 * clauses, and no ORDER BY is set here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlReports.Reports;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class DeviceMaintenanceReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.DeviceMaintenanceReport;

        public DeviceMaintenanceReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            Description = GUIStrings.DeviceMaintenanceDescription;
            if (rootNode != null)
            {
                RootNode = rootNode;
            }
            else
            {
                DeviceLocationNode devLocNode = new DeviceLocationNode(RootNode, true, null, request);

                devLocNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.LocationName)
                    .ColumnSelected = true;

                List<ReportTreeNode> childList = new List<ReportTreeNode>
                {
                    devLocNode,
                    new MaintenanceNode(RootNode, true, null, request)
                    {
                        IsExpanded = true,
                    }
                };

                // Unlike the default trees built by AddRange in the other reports, these children
                // are swapped in as one new collection through BaseThreadHelper rather than added
                // to the existing collection on the calling thread.
                BaseThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(
                      () => { RootNode.Children = new ObservableCollectionRange<ReportTreeNode>(childList); }
                  );
            }
        }
        protected override string GetQueryFromClause(List<System.Data.Common.DbParameter> parameters)
        {
            return "Devices d";
        }

        protected override string GetQueryTableJoinsClause(List<System.Data.Common.DbParameter> parameters)
        {
            // The maintenance joins go through d.ToolID and are all INNER. A device with no
            // maintenance record for its tool, or a record whose type lacks custom text, therefore
            // produces no rows. Each maintenance record and each location contact adds a row.
            return @" 
                INNER JOIN Locations stl ON stl.ID = d.InventoryLocationID
                INNER JOIN LocationsClosure tree ON tree.Descendant = d.InventoryLocationID
                INNER JOIN ToolMaintenance tm ON tm.ToolID = d.ToolID
                INNER JOIN MasterMaintenance mm ON mm.ID = tm.MasterMaintenanceID
                INNER JOIN MaintenanceTypes mTypes ON mTypes.ID = mm.MaintenanceTypeID
                INNER JOIN CustomText ct ON ct.ID = mTypes.CustomTextID
                LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
                LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
            ";
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<System.Data.Common.DbParameter> parameters)
        {
            string locParamName = "@where_currentlocationid";
            // Matching tree.Ancestor to the current location keeps only devices whose inventory
            // location descends from it.
            parameters.Add(DalFactory.GetDbParameter(locParamName, System.Data.SqlDbType.Int, mRequest.CurrentLocationId));

            List<string> clauses = new List<string>
                {
                    "tree.Ancestor = " + locParamName,
                    "stl.Deactivated = 0"
                };

            return clauses.Concat(base.BuildWhereList(headers, parameters));
        }
    }
}
