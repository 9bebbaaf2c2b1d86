/*
 * Numeric filter for float report columns that does three jobs. It builds a readable description,
 * builds a SQL comparison with a named parameter, and supplies that parameter's value. The
 * comparator is stored as an int and cast to ReportComparatorOptions to get its comparison text.
 * Setters raise PropertyChanged and call OnIsChangedCallback so bound views and the owner learn of
 * edits.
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
    public class ReportFloatFilter : ReportFilterInfo, INotifyPropertyChanged
    {
        int mReportComparator;
        [DataMember]
        public int ReportComparator
        {
            get
            {
                return mReportComparator;
            }
            // A comparator change only reports the filter as changed when a value is set, because
            // a comparator with no value filters nothing. PropertyChanged is raised either way.
            set
            {
                if (value != mReportComparator)
                {
                    mReportComparator = value;
                    OnPropertyChanged("ReportComparator");

                    if(FilterValue != null)
                        OnIsChangedCallback?.Invoke(true);
                }
            }
        }

        float? mFilterValue;
        [DataMember]
        public float? FilterValue
        {
            get
            {
                return mFilterValue;
            }
            // Any real change, including clearing to null, raises both PropertyChanged and the
            // change callback. Assigning the same value does neither.
            set
            {
                if (value != mFilterValue)
                {
                    mFilterValue = value;
                    OnPropertyChanged("FilterValue");
                    OnIsChangedCallback?.Invoke(true);
                }
            }
        }

        public ReportFloatFilter()
            : base()
        {
        }

        public override string GetFilterByString(string columnDisplayName)
        {
            if (FilterValue == null)
                return null;

            // Gives null when no value is set. Otherwise, for column Price and value 2.5 it gives
            // "Price", the comparator text and 2.5, joined by spaces. The number is formatted with
            // the current culture.
            return $"{columnDisplayName} {((ReportComparatorOptions)ReportComparator).CompareString()} {FilterValue}";
        }

        public override string GetSqlFilterString(string sqlColumnName, string sqlParamBaseName, 
                                                  Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            // Always returns a comparison, even with no value. For column t.Price and base name p3
            // it gives "t.Price", the comparator text and "@p3". GetFilterParameters prefixes the
            // same base name with "@", which keeps the placeholder and the parameter name in step.
            return sqlColumnName + " " + ((ReportComparatorOptions)ReportComparator).CompareString() + " @" + sqlParamBaseName;
        }

        public override List<DbParameter> GetFilterParameters(string sqlParamBaseName)
        {
            // Returns exactly one parameter typed SqlDbType.Float and carrying FilterValue as it
            // stands, including when it is null.
            return new List<DbParameter>
                   {
                        DalFactory.GetDbParameter("@" + sqlParamBaseName, SqlDbType.Float, FilterValue),
                   };
        }

        public override void ClearFilter()
        {
            // Going through the property raises PropertyChanged and the change callback if a value
            // was set.
            FilterValue = null;
        }

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// The event's backing field is marked NonSerialized so subscribers stay out of serialized
        /// state.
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
