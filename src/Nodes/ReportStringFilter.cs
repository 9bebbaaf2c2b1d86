/*
 * Filters report rows to those whose column contains FilterValue. It builds a display text, a SQL
 * LIKE condition and the parameter that fills it. All three return null while the value is null or
 * empty. Changes to the value raise PropertyChanged.
 */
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
    /// Keeps the rows whose column contains the text.
    /// </summary>
    [DataContract]
    public class ReportStringFilter : ReportFilterInfo, INotifyPropertyChanged
    {
        string mFilterValue;
        [DataMember]
        public string FilterValue
        {
            get
            {
                return mFilterValue;
            }
            set
            {
                // Setting the same text again raises no notification.
                if (value != mFilterValue)
                {
                    mFilterValue = value;
                    OnPropertyChanged("FilterValue");
                }
            }
        }

        public override string GetFilterByString(string columnDisplayName)
        {
            // No text means no filter, so no display text is produced.
            if (string.IsNullOrEmpty(FilterValue))
                return null;

            // For example, column "Serial" and value "AB1" give "Serial = *AB1*"; the asterisks
            // only show a contains match to the reader.
            return string.Format("{0} = *{1}*", columnDisplayName, FilterValue);
        }

        public override string GetSqlFilterString(string sqlColumnName, string sqlParamBaseName,
                                                  Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            if (string.IsNullOrEmpty(FilterValue))
                return null;

            // The text is bound through "@" plus the base name and never appears in the SQL text.
            return sqlColumnName + " LIKE @" + sqlParamBaseName;
        }

        public override List<DbParameter> GetFilterParameters(string sqlParamBaseName)
        {
            if (string.IsNullOrEmpty(FilterValue))
                return null;

            // The % on both sides lets LIKE match the text anywhere in the column, so "AB1" binds
            // "%AB1%". Pass the same base name given to GetSqlFilterString so this parameter fills
            // that placeholder.
            return new List<DbParameter>
                   {
                        DalFactory.GetDbParameter("@" + sqlParamBaseName, SqlDbType.NVarChar, "%" + FilterValue + "%")
                   };
        }

        /// <summary>
        /// Clearing goes through the property setter, so listeners are told, and afterwards every
        /// builder returns null.
        /// </summary>
        public override void ClearFilter()
        {
            FilterValue = string.Empty;
        }

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Keeps subscribed handlers out of serialization along with the filter.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
