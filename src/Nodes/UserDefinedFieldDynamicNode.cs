/*
 * Defines a report column for a user-defined field identified by database ID, rather than by a
 * fixed header. The field's data type picks both the column header type and the filter type. Only
 * UdfId is a data member, so after deserialization RestoreDataFromSerialization reloads the field
 * definition and display name from the database. If the field no longer exists, the column is
 * turned into a NotFound column. The report header is built from the loaded field info, the
 * display name and the width.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.Serialization;
using ToolControlDatabase.Getters;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes {
    [DataContract]
    public class UserDefinedFieldDynamicNode : ReportTreeNode {
        [NonSerialized]
        WcfUserDefinedField mUserDefinedFieldInfo;
        [NonSerialized]
        string mDisplayName;
        
        /// <summary>
        /// This ID is all that is kept through serialization; everything else is rebuilt from it.
        /// </summary>
        [DataMember]
        public int UdfId{ get; set; }

        /// <summary>
        /// The field's own name is shown when one is known; otherwise the base header text is used.
        /// </summary>
        public override string DisplayName {
            get {
                if (!string.IsNullOrEmpty(mDisplayName))
                    return mDisplayName;

                return base.DisplayName;
            }
        }

        UserDefinedFieldDynamicNode() {}

        /// <summary>
        /// The base call runs before the fields are set. An unsupported data type therefore throws
        /// in GetReportFilterInfo, and no node is created. A null NameText leaves the display name
        /// null, so DisplayName falls back to the base text.
        /// </summary>
        public UserDefinedFieldDynamicNode(ReportTreeNode parent, WcfUserDefinedField userDefinedFieldInfo, bool isSelected = false) :
            base(parent, userDefinedFieldInfo.DataType.GetReportHeaderType(), isSelected, 1F, GetReportFilterInfo(userDefinedFieldInfo.DataType)) {
            mDisplayName = userDefinedFieldInfo.NameText?.ToString();
            mUserDefinedFieldInfo = userDefinedFieldInfo;
            UdfId = userDefinedFieldInfo.ID;
        }

        /// <summary>
        /// Opens a connection from the request and looks up the field by UdfId. This step must run
        /// before the base restore, so that the header and filter changes below are in place when
        /// the base logic runs.
        /// </summary>
        public override void RestoreDataFromSerialization(ToolControlSystem.Wcf.WcfReportRequestData request) {
            using (DbConnection connection = ToolControlDatabase.DalFactory.GetDbConnection(request.DbConnectionString)) {
                connection.Open();

                mUserDefinedFieldInfo = new WcfUserDefinedFieldGetter(connection).GetByPrimaryKey(UdfId);
            }

            if (mUserDefinedFieldInfo == null) {
                // A missing field keeps the node but marks it NotFound and removes its filter.
                ColumnHeader = ReportHeadersEnum.NotFound;
                mDisplayName = GUIStrings.NotFound;
                FilterInfo = null;
            } else {
                mDisplayName = mUserDefinedFieldInfo?.NameText?.ToString();
            }

            base.RestoreDataFromSerialization(request);
        }

        /// <summary>
        /// The header carries the field info as loaded. After a failed restore, that info is null.
        /// </summary>
        public override ReportHeader GetReportHeader(bool supportHotLinks, Dictionary<ReportHeadersEnum, string> columnStringsDictionary) {
            ReportHeader retVal = new ReportHeaderUdf(mUserDefinedFieldInfo, mDisplayName, Width);
            AddFilterInfoToReportHeader(retVal, supportHotLinks, columnStringsDictionary);

            return retVal;
        }

        /// <summary>
        /// Maps Decimal to a float filter, Text and ListValue to a string filter, DateTime to a
        /// date-time filter, and Int to an int filter. Any other value throws with the type's name.
        /// </summary>
        internal static ReportFilterInfo GetReportFilterInfo(UserDefinedFieldDataTypes dataType) {
            switch (dataType) {
                case UserDefinedFieldDataTypes.Decimal:
                    return new ReportFloatFilter();
                case UserDefinedFieldDataTypes.Text:
                case UserDefinedFieldDataTypes.ListValue:
                    return new ReportStringFilter();
                case UserDefinedFieldDataTypes.DateTime:
                    return new ReportDateTimeFilter(true, false);
                case UserDefinedFieldDataTypes.Int:
                    return new ReportIntFilter();
                default:
                    throw new NotImplementedException(dataType.ToString());
            }
        }

        /// <summary>
        /// Only another UserDefinedFieldDynamicNode with the same UdfId counts as equivalent. Every
        /// other node returns false.
        /// </summary>
        public override bool IsEquivalentNode(ReportTreeNode otherNode) {
            if (otherNode.ColumnHeader == otherNode.ColumnHeader) {
                UserDefinedFieldDynamicNode typedSource = otherNode as UserDefinedFieldDynamicNode;

                if (typedSource != null) {
                    return (typedSource.UdfId == UdfId);
                }
            }

            return false;
        }
    }
}
