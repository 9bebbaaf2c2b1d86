using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ToolControlDatabase;
using ToolControlSystem.Enums;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Keeps the rows whose time lies within the last Days days (ReportInterval Days) or more than
    /// Days days ago (OlderThanDays).
    /// </summary>
    [DataContract]
    public class ReportDateTimeFilter : ReportFilterInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Without time, the limit is cut to the start of its day (UTC).
        /// </summary>
        [DataMember]
        public bool ContainTime { get; set; }

        [DataMember]
        public bool HourIntervals { get; set; }

        int mReportInterval = (int)ReportDateTimeIntervals.Days;
        [DataMember]
        public int ReportInterval
        {
            get
            {
                return mReportInterval;
            }
            set
            {
                if (value != mReportInterval)
                {
                    mReportInterval = value;
                    OnPropertyChanged("ReportInterval");
                }
            }
        }

        string mDays;
        [DataMember]
        public string Days
        {
            get
            {
                return mDays;
            }
            set
            {
                if (value != mDays)
                {
                    mDays = value;
                    OnPropertyChanged("Days");
                }
            }
        }

        public ReportDateTimeFilter(bool containTime = true, bool hourIntervals = false)
        {
            ContainTime = containTime;
            HourIntervals = hourIntervals;
        }

        bool OlderThan => ReportInterval == (int)ReportDateTimeIntervals.OlderThanDays;

        public override string GetFilterByString(string columnDisplayName)
        {
            // No day count means no filter, so no display text is produced.
            if (string.IsNullOrWhiteSpace(Days))
                return null;

            return string.Format("{0} {1} {2}", columnDisplayName, OlderThan ? "<" : ">=", GetLimit().ToString(ContainTime ? "g" : "d"));
        }

        public override string GetSqlFilterString(string sqlColumnName, string sqlParamBaseName,
                                                  Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            if (string.IsNullOrWhiteSpace(Days))
                return null;

            // The limit is bound through "@" plus the base name and never appears in the SQL text.
            return sqlColumnName + (OlderThan ? " < @" : " >= @") + sqlParamBaseName;
        }

        public override List<DbParameter> GetFilterParameters(string sqlParamBaseName)
        {
            if (string.IsNullOrWhiteSpace(Days))
                return null;

            return new List<DbParameter>
                   {
                        DalFactory.GetDbParameter("@" + sqlParamBaseName, SqlDbType.DateTime, GetLimit())
                   };
        }

        /// <summary>
        /// Now (UTC) less the day count.
        /// </summary>
        DateTime GetLimit()
        {
            DateTime limit = DateTime.UtcNow.AddDays(-int.Parse(Days));
            return ContainTime ? limit : limit.Date;
        }

        public override void ClearFilter()
        {
            Days = string.Empty;
        }

        #region INotifyPropertyChanged implementation

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
