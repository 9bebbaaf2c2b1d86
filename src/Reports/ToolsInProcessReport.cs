/*
 * Produces a report of tools-in-process records, where each record can point at a regular tool, a
 * personal tool or neither. The constructor builds the default column tree as a new collection and
 * assigns it to RootNode.Children, unless a tree is supplied. The joins reach the tool side and
 * the personal-tool side with LEFT JOINs, so either kind of record survives. Status comes from
 * ToolStatus rows for regular tools and from a StatusFlags bitmask for personal tools, restricted
 * to process statuses. The WHERE list keeps rows whose tool home or TIP location is under the
 * current location and that have a matching status.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlReports.Reports;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Reports
{
    public class ToolsInProcessReport : AbstractReport
    {
        #region Public Properties

        /// <summary>
        /// The report type is fixed and does not depend on the request.
        /// </summary>
        public override ReportTypes ReportType { get; } = ReportTypes.ToolsInProcess;

        #endregion

        #region CTORs

        public ToolsInProcessReport(WcfReportRequestData request, ReportTreeNode rootNode 
            ) : base(request)
        {
            Description = GUIStrings.ToolsInProcessReportDescription;
            // A supplied rootNode is kept as is. Otherwise RootNode.Children is replaced, not
            // appended to, so any children already present are discarded.
            if (rootNode != null)
                RootNode = rootNode;
            else
            {
                ObservableCollectionRange<ReportTreeNode> nodes = new ObservableCollectionRange<ReportTreeNode>();
                nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.TIP_ID, true, 1f,
                    new ReportListFilter(ReportHeadersEnum.TIP_ID, request)));
                nodes.Add(new ToolLocationNode(RootNode, true));
                nodes.Add(new DeviceLocationNode(RootNode, false, null, request));
                nodes.Add(new ToolTreeNode(RootNode, true,null,request,true));
                nodes.Add(new PersonalToolNode(RootNode,true, null, request,true));
                nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.TIP_CreatedDateTime, true, 1.6f,
                    new ReportDateTimeFilter()));
                nodes.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.TIP_CalibrationStatus, false, 1f,
                    new ReportStringFilter()));
                nodes.Add(new EmployeeTIPOriginatorNode(RootNode, false, null, request));
                nodes.Add(new EmployeeTIPResponsibleNode(RootNode, true, null, request));
                nodes.Add(new TipLocationNode(RootNode, true, null, request));
                nodes.Add(new TipDestEmployeeNode(RootNode, true, null, request));
                nodes.Add(new TipDestLocationNode(RootNode, true, null, request));
                RootNode.Children = nodes;
            }
        }

        #endregion




        #region Methods

        /// <summary>
        /// The alias tip is the anchor for every join and filter below.
        /// </summary>
        protected override string GetQueryFromClause(List<DbParameter> parameters)
        {
            return @"ToolsInProcess tip";
        }

       

        /// <summary>
        /// The joins to tools, master tools, locations, pockets, devices and parents are LEFT, so a
        /// record without a ToolID, such as a personal tool record, is kept with NULLs in those
        /// columns. The originator, responsible employee and TIP location joins are INNER, so
        /// records lacking any of them are dropped.
        /// </summary>
        protected override string GetQueryTableJoinsClause(List<DbParameter> parameters)
        {
            // For personal tools, bit st.ID of StatusFlags is tested: st.ID 3 gives mask 8, and
            // StatusFlags 10 (binary 1010) AND 8 gives 8, so it matches. StatusFlags 4 gives 0, so
            // it does not. Casting 2 to bigint makes POWER return bigint, so ids above 30 do not
            // overflow int. The second condition is built in C# from every ToolStatuses value
            // where IsToolProcessStatus is true, rendered as "st.ID = n" terms joined by OR.
            return $@"
                LEFT JOIN Tools t ON t.ID = tip.ToolID
                LEFT JOIN MasterTools AS mt ON t.MasterToolID = mt.ID
                LEFT JOIN Locations AS tl ON t.HomeLocationID = tl.ID
                LEFT JOIN Pockets AS p ON p.ID = t.PocketID
                LEFT JOIN Locations AS stl ON t.DeviceLocationID = stl.ID
                LEFT JOIN Devices AS d ON stl.ID = d.InventoryLocationID
                LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
                LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
                LEFT JOIN Tags as tag ON t.ID = tag.ToolID
                LEFT JOIN
                ( 
                    {ToolLocationNode.StorageLocationNamesQuery()}
                ) AS ln ON ln.locID = t.HomeLocationID
                LEFT JOIN
                (
                    {ToolParentNode.ToolParentQuery}
                ) AS parent ON t.ID = ChildId

                LEFT JOIN PersonalTools pt ON pt.ID = tip.PersonalToolID
                LEFT JOIN Employees pto ON pto.ID = pt.OwnerID

                LEFT JOIN Tags trTag ON trTag.TrackingID = tip.TrackingID
                INNER JOIN Employees tipoe ON tipoe.ID = tip.OriginatorID
                INNER JOIN Employees tipre ON tipre.ID = tip.RespEmpID
                INNER JOIN Locations tiploc ON tiploc.ID = tip.LocationID
                LEFT JOIN Employees tipdestemp ON tipdestemp.ID = tip.DestEmpId
                LEFT JOIN Locations tipdestloc ON tipdestloc.ID = tip.DestLocationId
                /* The following joins are used to get the status related to a tool in process.  For normal ATC tools it comes from the tool status table.
                   For personal tools there is a flagged enumeration, StatusFlags, that is anded with 2 ^ the value of the status id and checked for a non 0 value.
                   It is also filtered so that only tool in process statuses are a match.
                    */
                LEFT JOIN ToolStatus ts ON ts.ToolID = t.ID
                LEFT JOIN StatusTypes st ON (ts.StatusID = st.ID OR (pt.StatusFlags & POWER(CAST(2 as bigint), st.ID) <> 0))  
                    AND ({string.Join(" OR ", EnumHelpers.ValuesWhereTrue<ToolStatuses>(ts => ts.IsToolProcessStatus()).Cast<int>().Select(id => $"st.ID = {id}"))})
                LEFT JOIN CustomText as ct ON st.NameTextID = ct.ID
            ";
        }

        /// <summary>
        /// The OR lets a row pass through either location. A personal-tool record with a NULL
        /// t.HomeLocationID can still qualify through tip.LocationID. Both subqueries share the
        /// single parameter added here.
        /// </summary>
        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            string locParamName = "@where_currentlocationid";
            parameters.Add(DalFactory.GetDbParameter(locParamName, SqlDbType.Int, mRequest.CurrentLocationId));
            var conditions =  new List<string>
            {
                $@"
                        (
                            t.HomeLocationID IN
                            (
                                SELECT Descendant
                                FROM LocationsClosure tree
                                WHERE tree.Ancestor = {locParamName}
                            )

                            OR

                            tip.LocationID IN
                            (
                                SELECT Descendant
                                FROM LocationsClosure tree
                                WHERE tree.Ancestor = {locParamName}
                            )
                        )",
                "st.ID IS NOT NULL"
            };
           
            // The base class's header filters are appended after the location and status
            // conditions.
            return conditions
                .Concat(base.BuildWhereList(headers, parameters));
        }

        #endregion
    }
}
