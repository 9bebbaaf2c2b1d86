/*
 * Lists, for each active device location under the request's current location, every employee who
 * holds a profile there, together with the profile and where that profile came from. The
 * constructor either adopts a supplied column tree or builds a default one. The query overrides
 * then supply the device table, the join text and the WHERE clauses. The ORDER BY keeps one
 * location's rows together, sorted by employee.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class DeviceAccessReport : AbstractReport
    {
        public override ReportTypes ReportType { get; } = ReportTypes.DeviceAccessReport;

        /// <summary>
        /// A non-null rootNode replaces RootNode as is. Otherwise the existing RootNode gets
        /// device-location, employee, first-name and last-name columns, with the LocationName
        /// column under the device-location node preselected.
        /// </summary>
        public DeviceAccessReport(WcfReportRequestData request, ReportTreeNode rootNode) : base(request)
        {
            Description = GUIStrings.DeviceAccessDescription;

            if (rootNode != null)
            {
                RootNode = rootNode;
            }
            else
            {
                DeviceLocationNode devLocNode = new DeviceLocationNode(RootNode, true, null,
                    request);

                devLocNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.LocationName)
                    .ColumnSelected = true;

                RootNode.Children.AddRange(new List<ReportTreeNode>
                {
                    devLocNode,
                    new EmployeeTreeNode(RootNode, true, null, request),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.EmployeeFirstName, true, 2f, new ReportStringFilter(), true, null, true),
                    new ReportTreeNode(RootNode, ReportHeadersEnum.EmployeeLastName, true, 2f, new ReportStringFilter(), true, null, true)
                });
            }
        }

        protected override string GetQueryFromClause(List<System.Data.Common.DbParameter> parameters)
        {
            return "Devices d";
        }


        protected override string GetQueryTableJoinsClause(List<System.Data.Common.DbParameter> parameters)
        {
            // The all_profiles subquery merges profiles granted to an employee directly at a
            // location with profiles granted to a group the employee belongs to. It matches both
            // to the device location through LocationsClosure, so a grant at any ancestor applies.
            // UNION drops only exact duplicates: employee E given profile P at location A and
            // again through group G yields two rows, one with SourceName A and one with G. Each
            // location contact adds another copy of every row.
            return @" 
INNER JOIN Locations stl ON stl.ID = d.InventoryLocationID
INNER JOIN LocationsClosure tree ON tree.Descendant = d.InventoryLocationID
LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
INNER JOIN 
 (
  SELECT
       tree.Descendant
       ,elp.EmployeeId
       ,p.Name AS ProfileName
       ,loc.Name AS SourceName
  FROM LocationsClosure tree
    INNER JOIN Employees_Locations_Profiles elp ON elp.LocationId = tree.Ancestor
    INNER JOIN Locations loc ON loc.Id = elp.LocationId
    INNER JOIN Profiles p ON elp.ProfileId = p.ID

UNION

  SELECT
       tree.Descendant
       ,eg.EmployeeId
       ,p.Name
       ,g.Name
  FROM LocationsClosure tree
       INNER JOIN Groups_Locations_Profiles glp ON tree.Ancestor = glp.LocationId
       INNER JOIN Employees_Groups eg ON eg.GroupId = glp.GroupId
       INNER JOIN Groups g ON eg.GroupId = g.Id
       INNER JOIN Profiles p ON p.ID = glp.ProfileId
) all_profiles ON all_profiles.Descendant = stl.ID
INNER JOIN Employees e ON e.ID = all_profiles.EmployeeId
            ";
        }

        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<System.Data.Common.DbParameter> parameters)
        {
            string locParamName = "@where_currentlocationid";
            // The same parameter backs tree.Ancestor, so only devices whose inventory location
            // descends from the current location are kept.
            parameters.Add(DalFactory.GetDbParameter(locParamName, System.Data.SqlDbType.Int, mRequest.CurrentLocationId));

            List<string> clauses = new List<string> {
                    "tree.Ancestor = " + locParamName,
                    "stl.Deactivated = 0"
                };
            return clauses.Concat(base.BuildWhereList(headers, parameters));
        }

        protected override IEnumerable<string> BuildOrderByList()
        {
            // Sorting by location ID first keeps each device location's employees together, and
            // employee ID then fixes their order within it.
            return new List<string>() { "stl.ID", "e.ID" };
        }
    }
}
