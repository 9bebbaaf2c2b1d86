/*
 * Builds an access summary report that counts device-access events per employee and source
 * location under the requester's current location, listing the busiest pairs first. The
 * constructor either takes a supplied node tree or builds a default one: a last-seven-days date
 * filter, a location rollup with the contact person column, an employee node and an event count
 * node. The overridden query pieces work together. The FROM clause is a grouped subquery that
 * already applies the date filter. The joins attach employee, location, device and contact
 * details. BuildWhereList removes the date header so the date is not filtered a second time, and
 * the rows are ordered by count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ToolControlDatabase;
using ToolControlReports.Nodes;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports
{
    public class AccessSummaryReport : AbstractReport
    {

        public override ReportTypes ReportType
        {
            get
            {
                return ReportTypes.AccessSummary;
            }
        }

        /// <summary>
        /// A non-null rootNode replaces the whole tree as given; the default filter and column
        /// nodes are built only when it is null.
        /// </summary>
        public AccessSummaryReport(WcfReportRequestData request, ReportTreeNode rootNode)
            : base(request)
        {
            Description = GUIStrings.AccessSummaryDescription;

            if (rootNode != null)
            {
                RootNode = rootNode;
            }
            else
            {
                // build default filters
                var dateTimeFilter = new ReportDateTimeFilter(false, true) { ReportInterval = (int) ReportDateTimeIntervals.Days, Days = 7.ToString() };
                // Default date filter of the last seven days.
                var dateTimeNode = new ReportTreeNode(RootNode, ReportHeadersEnum.DateTime, true, 1.6f, dateTimeFilter, false, null, true, null, true, null, false, true);
                var locationRollupNode = new DeviceLocationNode(RootNode, true, null, request);
                // First throws InvalidOperationException if the location node has no
                // LocationContactPerson child; the line turns that column on by default.
                locationRollupNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.LocationContactPerson).ColumnSelected = true;
                var childList = new List<ReportTreeNode>
                {
                    dateTimeNode, 
                    locationRollupNode,
                    new EmployeeTreeNode(RootNode, true, null, request)
                };

                // add access count node and set selection values
                childList.Add(new ReportTreeNode(RootNode, ReportHeadersEnum.EventCount, true, 1.5f, new ReportIntFilter(), true, null, true, null, null, null, false, false));

                // The four default children replace RootNode.Children in a single assignment, made
                // through the UI-thread helper rather than directly on the calling thread.
                BaseThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(() => RootNode.Children = new ObservableCollectionRange<ReportTreeNode>(childList));
            }
        }

        /// <summary>
        /// The date filter goes inside the subquery so COUNT(*) counts only in-range events. An
        /// event qualifies when any of its six location columns is a descendant of the current
        /// location in LocationsClosure, and EXISTS counts it once even when several of those
        /// columns match.
        /// </summary>
        protected override string GetQueryFromClause(List<DbParameter> parameters)
        {
            // since we are using the Nodes filter for everything we need to get just the date time filter
            var filterString = RootNode.Children.First(x => x.ColumnHeader == ReportHeadersEnum.DateTime).GetSqlFilterStringDirectly(ColumnStrings) ?? String.Empty;

            // A non-empty filter such as X becomes AND X so it chains after the ActionId test; an
            // empty one leaves the WHERE ending at that test.
            if (!String.IsNullOrEmpty(filterString))
            {
                filterString = "AND " + filterString;
            }

            // Only the parameter name goes into the SQL text; the current location ID travels
            // separately as an Int parameter.
            string fromCurrentLocationIdParameterString = "@from_currentlocationid";
            parameters.Add(DalFactory.GetDbParameter(fromCurrentLocationIdParameterString, System.Data.SqlDbType.Int,
                mRequest.CurrentLocationId));

            // left join actually slows the SP down because were doing sum and group by
            return
                $@"
            (SELECT
                el.LocationSourceID,
                el.EmployeeID,
                COUNT(*) AS cnt
            FROM EventLog AS el
            WHERE
                EXISTS
                  (
                  SELECT 1 FROM LocationsClosure tree
                  WHERE
                    tree.Ancestor = {fromCurrentLocationIdParameterString} AND
                    (
                    tree.Descendant = el.ParentAffEmpID OR
	                tree.Descendant = el.ParentSourceID OR
	                tree.Descendant = el.ParentDestID OR
                    tree.Descendant = el.ParentGroupID OR 
                    tree.Descendant = el.LocationDestID OR 
                    tree.Descendant = el.LocationSourceID
                    )
                  )
            AND (el.ActionId = {(int) ActionType.DeviceAccess}) {filterString}
            GROUP BY el.LocationSourceID, el.EmployeeID) access";
        }

        protected override string GetQueryTableJoinsClause(List<DbParameter> parameters)
        {
            // Inner joins drop groups whose employee or source location is missing, or whose
            // location is no device's inventory location. A location with several contacts yields
            // one row per contact, and one with no contact still appears with empty contact
            // columns.
            return @" 
            INNER JOIN Employees AS e ON access.EmployeeID = e.ID
            INNER JOIN Locations AS stl ON access.LocationSourceID = stl.ID
            INNER JOIN Devices AS d ON stl.ID = d.InventoryLocationID
            LEFT JOIN LocationsContacts AS lc ON d.InventoryLocationID = lc.LocationID
            LEFT JOIN Employees AS re ON lc.EmployeeID = re.ID
            ";
        }

        /// <summary>
        /// If DateTime were not removed here, it would also reach the outer WHERE, even though the
        /// subquery has already applied it.
        /// </summary>
        protected override IEnumerable<string> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            // remove the date time header from the list because we added it elsewhere
            var newHeaders = headers.Where(x => x.Name != ReportHeadersEnum.DateTime).ToList();
            return base.BuildWhereList(newHeaders, parameters);
        }

        protected override IEnumerable<string> BuildOrderByList()
        {
            // Employee and location pairs with the most accesses come first; ties have no defined
            // order.
            return new List<string> { "access.cnt DESC" };
        }
    }
}
