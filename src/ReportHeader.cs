/*
 * Describes one report column: its enum identity, width, localized display name, hide flags, an
 * optional converter for each database value, and its filter SQL with parameters. The SQL select
 * expression comes from a caller-supplied map of column expressions keyed by the enum.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using GrapeCityInterface;
using ToolControlSystem.Enums;

namespace ToolControlReports
{
    public class ReportHeader : IReportHeaderInfo
    {
        public bool ReportHideColumn { get; set; }

        #region IReportHeaderInfo

        public float Width { get; set; }

        public virtual string StaticName
        {
            // The base version is just the enum member name; subclasses override it when several
            // columns share one enum value.
            get { return Name.ToString(); }
        }

        #endregion

        private readonly string mDisplayName;
        public ReportHeadersEnum Name;
        public string Filter;
        public List<DbParameter> FilterParameters;
        public bool NotForDisplay;
        
        public IConvertReportData DbDataConverter;

        internal ReportHeader(ReportHeadersEnum columnType, string displayName, float width, bool hideInDisplay, IConvertReportData converter, bool reportHideColumn = false)
        {
            Name = columnType;
            Width = width;
            NotForDisplay = hideInDisplay;
            DbDataConverter = converter;
            mDisplayName = displayName;
            ReportHideColumn = reportHideColumn;
        }

        public string GetLocalizedName()
        {
            return mDisplayName;
        }

        public virtual string GetSqlColumnSelectString(Dictionary<ReportHeadersEnum, string> columnStrings)
        {
            // If the map gives e.FirstName for Name, the result is "e.FirstName AS FirstName",
            // with the enum member name as the alias.
            return String.Format("{0} AS {1}", GetSqlQueryColumnName(columnStrings), Name);
        }

        public virtual string GetSqlQueryColumnName(Dictionary<ReportHeadersEnum, string> columnStrings)
        {
            // Throws KeyNotFoundException when the map has no entry for this header.
            return columnStrings[Name];
        }
    }
}
