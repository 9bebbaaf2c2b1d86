/*
 * Defines a report column for one of two fixed user-defined tool fields, for either the tool or
 * its parent. The column always uses a string filter. The column title is read from the database
 * through ServiceParametersDb, both at construction and again in RestoreDataFromSerialization,
 * because the title is not serialized. Each lookup opens and closes its own connection.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;
using System.Runtime.Serialization;
using ToolControlDatabase.Update;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes {
    [DataContract]
    public class UserDefinedFieldNode : ReportTreeNode {
        [NonSerialized]
        string mDisplayName;
        public override string DisplayName {
            get {
                if (!string.IsNullOrEmpty(mDisplayName))
                    return mDisplayName;

                return base.DisplayName;
            }
        }

        public UserDefinedFieldNode(ReportTreeNode parent, ReportHeadersEnum columnHeader, bool isSelected, WcfReportRequestData request) :
            base(parent, columnHeader, isSelected, 1F, new ReportStringFilter()) {
            mDisplayName = GetUserDefinedFieldTitle(columnHeader, request.DbConnectionString);
        }

        /// <summary>
        /// ToolUser01 and ParentToolUser01New read the first title. Every other header reads the
        /// second, so the array needs at least two entries. A blank title falls back to the enum's
        /// localized text. For parent headers, the title is prefixed with the localized word for
        /// parent and a space, so a title "Calibration" becomes that word followed by "
        /// Calibration".
        /// </summary>
        static string GetUserDefinedFieldTitle(ReportHeadersEnum columnHeader, DbConnectionStringBuilder dbConnectionString) {
            bool isUserDefinedField0 = columnHeader == ReportHeadersEnum.ToolUser01 || columnHeader == ReportHeadersEnum.ParentToolUser01New;

            using (DbConnection connection = ToolControlDatabase.DalFactory.GetDbConnection(dbConnectionString)) {
                connection.Open();
                string[] udfTitles = new ServiceParametersDb(connection).GetUserDefinedFieldTitles();
                string title = isUserDefinedField0 ? udfTitles[0] : udfTitles[1];

                if (string.IsNullOrWhiteSpace(title)) {
                    return TypeDescriptor.GetConverter(typeof(ReportHeadersEnum)).ConvertToString(null, CultureInfo.CurrentUICulture, columnHeader);
                } else {
                    if (columnHeader == ReportHeadersEnum.ParentToolUser01New || columnHeader == ReportHeadersEnum.ParentToolUser02New)
                        return GUIStrings.Parent + " " + title;
                    else
                        return title;
                }
            }
        }

        UserDefinedFieldNode() {
        }
        /// <summary>
        /// The title is looked up again from the current ColumnHeader before the base restore runs.
        /// </summary>
        public override void RestoreDataFromSerialization(ToolControlSystem.Wcf.WcfReportRequestData request) {
            mDisplayName = GetUserDefinedFieldTitle(ColumnHeader, request.DbConnectionString);

            base.RestoreDataFromSerialization(request);
        }

    }
}
