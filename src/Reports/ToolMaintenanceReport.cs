/*
 * Lists the maintenance records of tools homed under the request's current location, with the
 * tool, master tool, pocket, home and device locations, contacts, tags, storage-location names and
 * parent. The constructor adopts a supplied column tree or replaces the root's children with a
 * default set ending in an expanded maintenance node. The overrides supply the tool table, the
 * join text and the WHERE clauses tied to the current location.
 */
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlSystem;
using ToolControlSystem.Enums;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class ToolMaintenanceReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.ToolMaintenanceReport;

        public ToolMaintenanceReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            Description = GUIStrings.ToolMaintenanceDescription;
            if (rootNode != null)
            {
                RootNode = rootNode;
            }
            else
            {
                // The default columns replace the Children collection outright instead of being
                // added to the existing one.
                RootNode.Children = new ObservableCollectionRange<ReportTreeNode>()
                        {
                             new ToolLocationNode(RootNode, true),
                             new DeviceLocationNode(RootNode, true, null, request),
                             new ToolTreeNode(RootNode, true, null, request, false),
                             new MaintenanceNode(RootNode, true, null, request)
                             {
                                 IsExpanded = true,
                             },
                        };
            }
        }
        protected override string GetQueryFromClause(List<System.Data.Common.DbParameter> parameters)
        {
            return "Tools AS t";
        }

        protected override string GetQueryTableJoinsClause(List<System.Data.Common.DbParameter> parameters)
        {
            // The maintenance chain is INNER joined, so only tools with at least one maintenance
            // record whose type has custom text appear, one row per record. The device, contact
            // and tag joins are LEFT, so tools outside any device still show, and each tag or
            // contact multiplies rows. The parent subquery here is ToolParentQuery, not the
            // group-by variant that ToolInventoryReport uses.
            return @" 
                            INNER JOIN MasterTools AS mt ON t.MasterToolID = mt.ID
                            LEFT JOIN Pockets AS p ON p.ID = t.PocketID
                            INNER JOIN Locations AS tl ON t.HomeLocationID = tl.ID
                            INNER JOIN LocationsClosure tree ON tree.Descendant = t.HomeLocationID
                            INNER JOIN ToolMaintenance tm ON tm.ToolID = t.ID
                            INNER JOIN MasterMaintenance mm ON mm.ID = tm.MasterMaintenanceID
                            INNER JOIN MaintenanceTypes mTypes ON mTypes.ID = mm.MaintenanceTypeID
                            INNER JOIN CustomText ct ON ct.ID = mTypes.CustomTextID
                            LEFT JOIN Locations AS stl ON t.DeviceLocationID = stl.ID
                            LEFT JOIN Devices AS d ON stl.ID = d.InventoryLocationID
                            LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
                            LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
                            LEFT JOIN Tags as tag ON t.ID = tag.ToolID
                            LEFT JOIN
                            ( 
                                " + ToolLocationNode.StorageLocationNamesQuery() + @"
                            ) AS ln ON ln.locID = t.HomeLocationID
                            LEFT JOIN
                            (
                                " + ToolParentNode.ToolParentQuery + @"
                            ) AS parent ON t.ID = ChildId
                       ";
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<System.Data.Common.DbParameter> parameters)
        {
            string locParamName = "@where_currentlocationid";
            // Matching tree.Ancestor to this parameter keeps tools whose home location descends
            // from the current location. The second clause tests the home location's Deactivated
            // flag, not the tool's.
            parameters.Add(DalFactory.GetDbParameter(locParamName, System.Data.SqlDbType.Int, mRequest.CurrentLocationId));

            List<string> clauses =
                new List<string>
                {
                    "tree.Ancestor = " + locParamName,
                    "tl.Deactivated = 0"
                };

            return clauses.Concat(base.BuildWhereList(headers, parameters));
        }
    }
}
