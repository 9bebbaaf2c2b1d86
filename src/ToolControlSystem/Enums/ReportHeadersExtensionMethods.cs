/*
 * Classifies report columns. Two fixed sets mark the date-time and hotlink columns, a name prefix
 * marks group-by columns, and two maintenance dates are flagged date-only. The sets are built once
 * and only read afterwards.
 */
using System;
using System.Collections.Generic;

namespace ToolControlSystem.Enums
{
    public static class ReportHeadersExtensionMethods
    {
        /// <summary>
        /// Membership in this set is the only way GetColumnDataType returns DateTime; a date column
        /// left out is typed as string.
        /// </summary>
        static readonly HashSet<ReportHeadersEnum> DateTimeColumns = new HashSet<ReportHeadersEnum>
        {
            ReportHeadersEnum.r001, ReportHeadersEnum.DateTime, ReportHeadersEnum.Date, ReportHeadersEnum.CheckoutTime,
            ReportHeadersEnum.TOOL_STATUS_DATE_APPLIED, ReportHeadersEnum.TIP_CreatedDateTime, ReportHeadersEnum.LocationCreationDate,
            ReportHeadersEnum.MaintenanceScheduledDate, ReportHeadersEnum.MaintenanceLastCompletionDate,
            ReportHeadersEnum.DateCreated, ReportHeadersEnum.DateModified,
            ReportHeadersEnum.IssuedTime, ReportHeadersEnum.EventLogEventTime, ReportHeadersEnum.StatusDateApplied,
            ReportHeadersEnum.MaintenanceLastMaintenance, ReportHeadersEnum.MaintenanceMaintenanceDueDate,
            ReportHeadersEnum.DevicesLastConnect, ReportHeadersEnum.TipStartTime, ReportHeadersEnum.TipEstCompletionTime
        };

        static readonly HashSet<ReportHeadersEnum> HotlinkColumns = new HashSet<ReportHeadersEnum>
        {
            ReportHeadersEnum.SerialNumber, ReportHeadersEnum.EmployeeNumber, ReportHeadersEnum.MasterToolID
        };

        /// <summary>
        /// Columns a client opens an item from: a tool, an employee or a master tool.
        /// </summary>
        public static bool IsHotlink(this ReportHeadersEnum header)
        {
            return HotlinkColumns.Contains(header);
        }

        /// <summary>
        /// Columns a report can be grouped by; the group nodes themselves are not.
        /// </summary>
        public static bool IsGroupByHeader(this ReportHeadersEnum header)
        {
            // The test looks at the enum member's name, so any member starting with "GroupBy"
            // counts except the two excluded ones. The ordinal comparison makes the prefix
            // case-sensitive; GroupByTool has the prefix but still returns false.
            return header != ReportHeadersEnum.GroupByTool && header != ReportHeadersEnum.GroupByObject
                && header.ToString().StartsWith("GroupBy", StringComparison.Ordinal);
        }

        public static Type GetColumnDataType(this ReportHeadersEnum header)
        {
            // Every column outside DateTimeColumns is reported as string.
            return DateTimeColumns.Contains(header) ? typeof(DateTime) : typeof(string);
        }

        /// <summary>
        /// Date columns shown without their time and without a time-zone shift.
        /// </summary>
        public static bool DisplayDateOnly(this ReportHeadersEnum header)
        {
            // Both of these dates are also in DateTimeColumns, so they are typed DateTime and
            // differ from other date columns only in how they are shown.
            return header == ReportHeadersEnum.MaintenanceScheduledDate || header == ReportHeadersEnum.MaintenanceLastCompletionDate;
        }
    }
}
