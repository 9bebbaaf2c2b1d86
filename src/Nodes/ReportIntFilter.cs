/*
 * Numeric filter for integer report columns. It builds a readable description and a SQL comparison
 * with one named parameter of type Int. The comparator is stored as an int and cast to
 * ReportComparatorOptions for its comparison text. Unlike the float filter, its setters raise only
 * PropertyChanged and never call OnIsChangedCallback.
 */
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
    [DataContract]
    public class ReportIntFilter : ReportFilterInfo, INotifyPropertyChanged
    {
        int mReportComparator;
        [DataMember]
        public int ReportComparator
        {
            get
            {
                return mReportComparator;
            }
            // Raises PropertyChanged only when the comparator actually changes. This holds whether
            // or not a value is set.
            set
            {
                if (value != mReportComparator)
                {
                    mReportComparator = value;
                    OnPropertyChanged("ReportComparator");
                }
            }
        }

        int? mFilterValue;
        [DataMember]
        public int? FilterValue
        {
            get
            {
                return mFilterValue;
            }
            // Raises PropertyChanged only on a real change. Setting the current value, or null
            // when already null, does nothing.
            set
            {
                if (value != mFilterValue)
                {
                    mFilterValue = value;
                    OnPropertyChanged("FilterValue");
                }
            }
        }

        public ReportIntFilter()
            : base()
        {
        }

        public override string GetFilterByString(string columnDisplayName)
        {
            if (FilterValue == null)
                return null;

            // Gives null when no value is set. Otherwise, for column Count, value 5 and the
            // comparator's text, it gives the three parts joined by single spaces.
            return string.Format("{0} {1} {2}", columnDisplayName, ((ReportComparatorOptions)ReportComparator).CompareString(), FilterValue);
        }


        public override string GetSqlFilterString(string sqlColumnName, string sqlParamBaseName, 
                                                  Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            // For column t.Qty and base name p1 it yields "t.Qty", the comparator text and "@p1".
            // The parameter from GetFilterParameters uses the same "@" plus base name.
            return sqlColumnName + " " + ((ReportComparatorOptions)ReportComparator).CompareString() + " @" + sqlParamBaseName;
        }

        public override List<DbParameter> GetFilterParameters(string sqlParamBaseName)
        {
            // Returns one parameter of SqlDbType.Int holding FilterValue, which may be null.
            return new List<DbParameter>
                   {
                        DalFactory.GetDbParameter("@" + sqlParamBaseName, SqlDbType.Int, FilterValue)
                   };
        }

        public override void ClearFilter()
        {
            // Setting through the property raises PropertyChanged when a value was present.
            FilterValue = null;
        }

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// NonSerialized on the event's backing field keeps handlers out of serialized state.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
