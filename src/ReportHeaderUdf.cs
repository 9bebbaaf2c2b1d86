/*
 * Represents a report column backed by a user-defined field. Both the header type and the value
 * converter are derived from the field's data type; a null field falls back to UserDefinedData
 * with no converter. The SQL column is read directly from the field's target table prefix and
 * column name instead of from the shared column map.
 */
using System;
using System.Collections.Generic;
using GrapeCityInterface;
using ToolControlDatabase.UserDefinedFields;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlReports
{
    internal class ReportHeaderUdf : ReportHeader
    {
        private readonly WcfUserDefinedField mUserDefinedFieldInfo;
        internal ReportHeaderUdf(WcfUserDefinedField userDefinedFieldInfo, string displayName, float width) 
            : base(userDefinedFieldInfo != null ? userDefinedFieldInfo.DataType.GetReportHeaderType() : ReportHeadersEnum.UserDefinedData, displayName, width, false, userDefinedFieldInfo == null ? null : GetReportDataConverter(userDefinedFieldInfo.DataType))
        {
            mUserDefinedFieldInfo = userDefinedFieldInfo;
        }

        public override string StaticName
        {
            // Appends the field ID so that several user-defined columns with the same header type
            // still get distinct names.
            get { return String.Format("{0}{1}", Name, mUserDefinedFieldInfo?.ID); }
        }

        public override string GetSqlColumnSelectString(Dictionary<ReportHeadersEnum, string> columnStrings)
        {
            // Unlike the base, no alias is added; the bare table-qualified column is selected.
            return GetSqlQueryColumnName(columnStrings);
        }

        public override string GetSqlQueryColumnName(Dictionary<ReportHeadersEnum, string> columnStrings)
        {
            // The result is the prefix, a dot and the column name; with a null field both parts
            // format as empty, leaving just ".".
            return String.Format("{0}.{1}", mUserDefinedFieldInfo?.TargetTable.GetUdfTargetTablePrefix(), mUserDefinedFieldInfo?.GetUserDefinedColumnName());
        }

        /// <summary>
        /// Date fields get a date-only converter with no time-zone shift, and the four text-like
        /// types are shown through Convert.ToString. Any other type throws NotImplementedException
        /// naming it, which makes the constructor that calls this fail.
        /// </summary>
        internal static IConvertReportData GetReportDataConverter(UserDefinedFieldDataTypes dataType)
        {
            switch (dataType)
            {
                case UserDefinedFieldDataTypes.Date:
                    return new DateTimeReportDataConverter
                    {
                        DateOnly = true
                    };

                case UserDefinedFieldDataTypes.Text:
                case UserDefinedFieldDataTypes.SmallText:
                case UserDefinedFieldDataTypes.List:
                case UserDefinedFieldDataTypes.Bool:
                    return new StringReportDataConverter();
            }
            throw new NotImplementedException(dataType.ToString());
        }
    }
}
