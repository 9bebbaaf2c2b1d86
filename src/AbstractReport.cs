/*
 * Builds and runs a report's SQL query from a tree of selectable columns, then turns each result
 * row into display strings. The constructor stores the request and fills ColumnStrings, which maps
 * each header enum value to a SQL fragment in the request's language. That map must be complete
 * before any header or query is built. GetReportHeaders walks the RootNode tree depth-first to
 * collect the leaf columns to show and checks them. GetReportData then assembles SELECT, FROM,
 * joins, WHERE and ORDER BY; subclasses supply or override the last four pieces and may all append
 * to one shared list of DbParameter. The node tree can be saved to and restored from a UTF-8 XML
 * string with DataContractSerializer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using GrapeCityInterface;
using Common;	
using ToolControlDatabase;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;
using System.Globalization;
using ToolControlSystem.LocalizedText;
using ToolControlReports.Nodes;
using System.Resources;

namespace ToolControlReports
{
    /// <summary>
    /// A class containing the nessecary information for running a report.
    /// </summary>
    public abstract class AbstractReport : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Backing field for Description, written only through its setter so that the change
        /// notification fires.
        /// </summary>
        private string mDescription;

        /// <summary>
        /// Each concrete report names its kind here; nothing in this class reads it.
        /// </summary>
        public abstract ReportTypes ReportType { get; }
        /// <summary>
        /// Maps each header enum value to the SQL expression selected for it, and is filled once by
        /// LoadColumnDictionary in the constructor. Keys are unique, because Dictionary.Add throws
        /// ArgumentException on a repeated key, but many keys share one expression. The map is
        /// passed to node.GetReportHeader when headers are built and to GetSqlColumnSelectString
        /// when the SELECT list is built.
        /// </summary>
        public Dictionary<ReportHeadersEnum, String> ColumnStrings = new Dictionary<ReportHeadersEnum, string>();

        /// <summary>
        /// Starts as an empty root node tagged RootObject, and subclasses replace it through the
        /// protected RootNode setter. GetNodeHeaders walks only the root's children, so the root
        /// itself never yields a column.
        /// </summary>
        private ReportTreeNode mRootNode = new ReportTreeNode(null, ReportHeadersEnum.RootObject, false, 1, null, false, null);
        /// <summary>
        /// Set in the constructor before LoadColumnDictionary runs, because that method reads the
        /// language from it.
        /// </summary>
        protected WcfReportRequestData mRequest;

        /// <summary>
        /// A comma. As a public const, its value is compiled into any code that refers to it, so a
        /// change reaches that code only after it is rebuilt.
        /// </summary>
        public const char TOOL_STATUSES_GROUPING_DELIMITER = ',';

        public AbstractReport(WcfReportRequestData request)
        {
            // Order matters here: LoadColumnDictionary reads mRequest.TwoLetterLanguage, so
            // swapping these two lines would throw NullReferenceException.
            mRequest = request;
            LoadColumnDictionary();
        }

        /// <summary>
        /// Returns a localized error text when there is nothing to display, otherwise null. When
        /// the check passes, it also clamps the column widths in place as a side effect.
        /// </summary>
        private String ValidateReportData(List<ReportHeader> headers)
        {
            // Only headers meant for display count; hidden filter or hotlink helpers do not. A
            // list holding only such helpers, or an empty list, fails here and returns before any
            // width is touched.
            if (headers.Where(x => x.NotForDisplay == false).Count() == 0)
            {
                return GUIStrings.ReportNoHeadersError;
            }

            // Every header is clamped into the range 0.2 to 10, hidden ones included. For example,
            // a width of 0.1 becomes 0.2, 12 becomes 10, and 3.5 stays as it is.
            foreach (ReportHeader header in headers)
            {
                if (header.Width < .2F)
                    header.Width = .2F;
                else if (header.Width > 10F)
                    header.Width = 10F;
            }
            // Null tells GetReportHeaders' caller, through conditionMessage, that the headers are
            // usable.
            return null;
        }

        /// <summary>
        /// A plain auto-property: unlike Description, setting it raises no PropertyChanged.
        /// </summary>
        public string Name { get; set; }

        public string Description
        {
            get { return mDescription; }
            // Raises PropertyChanged only on a real change; assigning the same text again does
            // nothing.
            set { if (value != mDescription) { mDescription = value; OnPropertyChanged("Description"); } }
        }

        /// <summary>
        /// Gets a list of all selected columns
        /// </summary>
        /// <param name="limb">The list of nodes in which to search</param>
        /// <param name="headers">The list in which to put the headers</param>
        private void GetNodeHeaders(ObservableCollectionRange<ReportTreeNode> limb, List<ReportHeader> headers, bool excludeFilteringOnlyColumns, bool supportHotlinks)
        {
            // Recurses depth-first in collection order. The order of headers in the list, and
            // therefore the order of SELECT columns, follows the order of leaves in the tree.
            foreach (ReportTreeNode node in limb)
            {
                // A node with children acts only as a grouping: it never contributes its own
                // header, only its descendant leaves do.
                if (node.Children.Count > 0)
                {
                    GetNodeHeaders(node.Children, headers, excludeFilteringOnlyColumns, supportHotlinks);
                }
                else
                {
                    // A leaf is taken when the user selected it. It is also taken when it is a
                    // required hotlink column and the caller supports hotlinks. A required,
                    // unselected leaf that is not a hotlink is skipped.
                    if (node.ColumnSelected || (node.ColumnRequired && supportHotlinks && node.ColumnHeader.IsHotlink()))
                    {
                        // The header is built before the two checks below, so it is created even
                        // when it is then discarded.
                        ReportHeader header = node.GetReportHeader(supportHotlinks, ColumnStrings);
                        // With excludeFilteringOnlyColumns set, leaves whose UsableInReport is
                        // false are dropped; with it clear, every taken leaf is kept.
                        if (!excludeFilteringOnlyColumns || node.UsableInReport)
                        {
                            // Unsupported leaves are kept out of the list even when selected.
                            if (node.ColumnHeader != ReportHeadersEnum.Unsupported)
                                headers.Add(header);
                        }
                    }
                }
            }
        }

        public ReportTreeNode RootNode
        {
            get { return mRootNode; }
            // Only this class or a subclass can swap the tree, and the event fires only when a
            // different node object is assigned.
            protected set { if (value != mRootNode) { mRootNode = value; OnPropertyChanged("RootNode"); } }
        }

        /// <summary>
        /// Gets the headers selected for the report
        /// </summary>
        public List<ReportHeader> GetReportHeaders(bool excludeFilteringOnlyColumns, bool supportHotlinks, out string conditionMessage)
        {
            // Headers are collected into this list. If the walk throws partway, the headers
            // gathered before the failure are still returned.
            List<ReportHeader> headers = new List<ReportHeader>();
            try
            {
                // The walk starts from the root's children, not the root node itself.
                GetNodeHeaders(RootNode.Children, headers, excludeFilteringOnlyColumns, supportHotlinks);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed rather than passed to the caller. The
                // partial or empty list then goes on to validation.
                Log.Write(e);
            }
            // A non-null message means the report should not run. The list is returned either way,
            // with widths clamped only when the message is null.
            conditionMessage = ValidateReportData(headers);
            return headers;
        }

        /// <summary>
        /// Retreive the ORDER BY clause
        /// </summary>
        protected virtual IEnumerable<string> BuildOrderByList()
        {
            // By default there is no ORDER BY. GetReportData treats null and an empty sequence
            // alike and leaves the clause out.
            return null;
        }
        
        /// <summary>
        /// Retreive the FROM clause for the report
        /// </summary>
        protected abstract string GetQueryFromClause(List<DbParameter> parameters);

        /// <summary>
        /// Retreive the table join / join command text for the report
        /// </summary>
        protected abstract string GetQueryTableJoinsClause(List<DbParameter> parameters);    

        /// <summary>
        /// Gets report data
        /// </summary>
        /// <param name="headers">The headers for the report</param>
        public List<string[]> GetReportData(List<ReportHeader> headers, WcfReportRequestData request, DbConnection dbConnection)
        {
            // Holds one string array per result row, in the order the reader returns the rows.
            List<string[]> results = new List<string[]>();
            // Resolved before the try block, so an unknown time zone id throws
            // TimeZoneNotFoundException without the query text being logged.
            TimeZoneInfo requestTimeZone = TimeZoneInfo.FindSystemTimeZoneById(request.TimeZoneString);

            //these will be treated as the columns, while the rest are extra columns from the UI which only contain things necessary for filtering.
            //skip over those.
            List<ReportHeader> columnHeaders = headers
                .Where(x => !x.NotForDisplay || request.SupportHotLinks && ReportHeadersExtensionMethods.IsHotlink(x.Name))
                .ToList();

            // One list is shared by every clause builder. BuildWhereList runs first. Then, as the
            // command text is interpolated left to right, GetQueryFromClause runs, followed by
            // GetQueryTableJoinsClause. Each may append the parameters its SQL refers to.
            List<DbParameter> parameters = new List<DbParameter>();
            // Drops only headers that are both hidden and hotlinks when the request does not
            // support hotlinks. Every other header, hidden filter helpers included, can contribute
            // a condition. ToList enumerates BuildWhereList at once, so an override's parameter
            // side effects happen before the FROM and join builders run.
            List<string> whereList = BuildWhereList(headers.Where(x => request.SupportHotLinks || !x.NotForDisplay || !ReportHeadersExtensionMethods.IsHotlink(x.Name)).ToList(), parameters).ToList();
            // The null-conditional turns an override's null into a null list here, and the ORDER
            // BY test below handles that null.
            List<string> orderBy = BuildOrderByList()?.ToList();

            // Column i of the SELECT list comes from columnHeaders[i], which lets the read loop
            // pair reader[i] with columnHeaders[i]. When the request supports hotlinks, hidden
            // hotlink headers are selected too. Conditions are joined with AND, so "x = 1" and "y
            // = 2" give WHERE x = 1 AND y = 2. With no conditions or no ordering, the WHERE or
            // ORDER BY keyword is left out entirely.
            string commandText = $@"
                SELECT {string.Join(", ", columnHeaders.Select(h => h.GetSqlColumnSelectString(ColumnStrings)))} 
                FROM {GetQueryFromClause(parameters)} 
                {GetQueryTableJoinsClause(parameters)}
                {((whereList != null && whereList.Count() > 0) ? $"WHERE {string.Join(" AND ", whereList)}" : string.Empty)}
                {(orderBy?.Count > 0 ? $"ORDER BY {string.Join(", ", orderBy)}" : string.Empty)}
                ";

            try
            {
                // The using blocks dispose the command and the reader even when reading throws.
                using (DbCommand command = DalFactory.GetDbCommand(commandText, dbConnection))
                {
                    // Parameters gathered by the clause builders are added first, then those
                    // carried on the headers.
                    command.Parameters.AddRange(parameters.ToArray());
                    // AddParams works on the full headers list, not on the filtered list passed to
                    // BuildWhereList.
                    AddParams(command, headers);
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The loop relies on the reader's field count matching
                            // columnHeaders.Count, which holds because the SELECT list is built
                            // from columnHeaders alone.
                            string[] row = new string[reader.FieldCount];
                            for (int i = 0; i < row.Length; i++)
                            {
                                // A DBNull stays a null entry in the row instead of going to the
                                // converter, so converters only receive non-null values.
                                if (!Convert.IsDBNull(reader[i]))
                                {
                                    // Each column's own converter formats the value, and is given
                                    // the time zone resolved from the request.
                                    row[i] = columnHeaders[i].DbDataConverter.ConvertReportData(reader[i], requestTimeZone);
                                }
                                else
                                {
                                    row[i] = null;
                                }
                            }
                            results.Add(row);
                        }
                    }
                }

            }
            catch (Exception)
            {
                // The full SQL text is logged first; throw; then passes on the original exception
                // with its stack trace intact.
                Log.Write($"Failed Query = {commandText}");
                throw;
            }
            return results;
        }
        
        /// <summary>
        /// Opens a connection from the request's connection string and disposes it once the rows
        /// are read. This works because the other overload reads every row into its list before
        /// returning.
        /// </summary>
        public List<string[]> GetReportData(List<ReportHeader> headers, WcfReportRequestData request)
        {
            using (DbConnection dbConnection = DalFactory.GetDbConnection(request.DbConnectionString))
            {
                dbConnection.Open();
                return GetReportData(headers, request, dbConnection);
            }
        }
       
        /// <summary>
        /// Adds each filtered header's own parameter objects to the command. Headers whose Filter
        /// is null, empty or whitespace add none.
        /// </summary>
        private void AddParams(DbCommand command,List<ReportHeader> headers)
        {
            foreach (var header in headers.Where(h => !string.IsNullOrWhiteSpace(h.Filter)))
            {
                command.Parameters.AddRange(header.FilterParameters.ToArray());
            }
        }

        /// <summary>
        /// constructs the where list
        /// </summary>
        /// <param name="headers"></param>
        protected virtual IEnumerable<String> BuildWhereList(List<ReportHeader> headers, List<DbParameter> parameters)
        {
            // By default, each header's non-blank Filter string becomes one condition as written,
            // and parameters is left untouched. The result is deferred until enumerated, which
            // GetReportData forces with ToList.
            return headers.Select(h => h.Filter).Where(f => !string.IsNullOrWhiteSpace(f));
        }

        /// <summary>
        /// Serializes using the runtime type of RootNode, so a subclass of ReportTreeNode is
        /// written as that subclass. The memory stream's bytes are then decoded as UTF-8 into the
        /// returned string.
        /// </summary>
        public string DataContractSerializeReportNodes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(RootNode.GetType());
                serializer.WriteObject(stream, RootNode);
                return UTF8Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The reverse of DataContractSerializeReportNodes: the string is encoded back to UTF-8
        /// bytes and read through XmlReaderSafe.GetReader, with ReportTreeNode as the expected root
        /// type. It is static, so a tree can be restored without a report instance.
        /// </summary>
        public static ReportTreeNode DataContractDeserializeReportNodes(string reportNodesString)
        {
            using (MemoryStream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(reportNodesString)))
            {
                using (XmlReader reader = XmlReaderSafe.GetReader(stream))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(ReportTreeNode));
                    return (ReportTreeNode)serializer.ReadObject(reader);
                }
            }
        }

        /// <summary>
        /// Fills ColumnStrings with one SQL expression per header. Each string is pasted into the
        /// SELECT list, so the table alias it names (it, e, t, mt, ct and others) must exist in the
        /// FROM and join clauses of any report that selects it. Each key may be added only once,
        /// because Add throws on a repeat, but one expression may serve several keys.
        /// </summary>
        private void LoadColumnDictionary()
        {
            // Used twice. Its two-letter name picks a per-language column: for "de", ct.{name}
            // becomes ct.de. The culture itself also selects the resource string for the drawer
            // label further down.
            CultureInfo culture = new CultureInfo(mRequest.TwoLetterLanguage);
            // The resource manager behind GUIStrings, queried below with this culture rather than
            // the current thread's culture.
            ResourceManager resManager = GUIStrings.ResourceManager;

            //Use the "it." to reference the "IssuedTool" table alias so subqueries work correctly.
            ColumnStrings.Add(ReportHeadersEnum.IssuedWorkOrder, "it.WorkOrder");
            ColumnStrings.Add(ReportHeadersEnum.IssuedTime, "it.IssuedTime");
            ColumnStrings.Add(ReportHeadersEnum.IssuedQuantity, "it.Quantity");

            // Employee fields come from alias e. The ae, re, tipre, tipoe, pto and tipdestemp
            // groups further down repeat a similar column set under their own aliases.
            ColumnStrings.Add(ReportHeadersEnum.EmployeeID, "e.ID");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeDisplayName, "e.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeFirstName, "e.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeLastName, "e.LastName");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeMiddleInitial, "e.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeTitle, "e.Title");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeCustomerID, "e.CustomerID");

            ColumnStrings.Add(ReportHeadersEnum.ToolCustomerID, "t.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.ToolSerialNumber, "t.SerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.ToolUser01, "t.User01");
            ColumnStrings.Add(ReportHeadersEnum.ToolUser02, "t.User02");
            // Uses the tool's own drawer and falls back to parent.Drawer when that is NULL; if
            // both are NULL, the result is NULL.
            ColumnStrings.Add(ReportHeadersEnum.ToolDrawer, "COALESCE(p.Drawer, parent.Drawer)");
            ColumnStrings.Add(ReportHeadersEnum.ToolColor, "t.ColorTag");
            // A missing quantity reads as 0 instead of NULL.
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantity, "COALESCE(t.Quantity, 0)");
            // Example: Quantity 10 and AffectedIssuedQuantity 3 give 7. When no itq row joins, the
            // subtraction is NULL, so the full quantity of 10 is shown.
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityAvailable, "COALESCE(t.Quantity - itq.AffectedIssuedQuantity, t.Quantity)");
            // When no itq row joins, the issued count is 0 instead of NULL.
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityIssued, "COALESCE(itq.TotalIssuedQuantity, 0)");
            ColumnStrings.Add(ReportHeadersEnum.ToolPartNumber, "mt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.ToolID, "t.ID");
            ColumnStrings.Add(ReportHeadersEnum.ToolDescription, "mt.Description");
            ColumnStrings.Add(ReportHeadersEnum.ToolIssueBehavior, "mt.IssueBehavior");
            // Category names are stored in one column per language, so the column name comes from
            // the culture; English, for example, reads ct.en.
            ColumnStrings.Add(ReportHeadersEnum.ToolCategoryName, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationStorageCustomerId, "stl.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationStorageName, "stl.Name");
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationStorageNotes, "stl.Notes");
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationCustomerID, "tl.CustomerID");
            // Reads thePath through alias ln, which the report's joins must supply.
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationChildPath, "ln.thePath");
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationNotes, "tl.Notes");

            // Same expression as ToolLocationStorageName; separate keys may share one column.
            ColumnStrings.Add(ReportHeadersEnum.LocationName, "stl.Name");
            ColumnStrings.Add(ReportHeadersEnum.LocationGroupName, "lg.Name");

            ColumnStrings.Add(ReportHeadersEnum.EventLogEventTime, "el.EventTime");
            // Event text is also stored per language, under alias ela.
            ColumnStrings.Add(ReportHeadersEnum.EventLogEventData, $"ela.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.EventLogDrawer, "el.Drawer");
            ColumnStrings.Add(ReportHeadersEnum.EventLogWorkOrder, "el.WorkOrder");
            ColumnStrings.Add(ReportHeadersEnum.EventLogDataType, "el.DataType");
            ColumnStrings.Add(ReportHeadersEnum.EventLogDataIDWas, "el.DataIDWas");
            ColumnStrings.Add(ReportHeadersEnum.EventLogDataIDIs, "el.DataIDIs");
            ColumnStrings.Add(ReportHeadersEnum.EventLogData, "el.Data");
            // Per-language category names again, read through alias st_ct rather than ct.
            ColumnStrings.Add(ReportHeadersEnum.EventLogStorageToolCategoryName, $"st_ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.EventLogProcessID, "el.ProcessID");

            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeID, "ae.ID");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeDisplayName, "ae.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeFirstName, "ae.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeLastName, "ae.LastName");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeMiddleInitial, "ae.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeTitle, "ae.Title");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeCustomerID, "ae.CustomerID");

            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeID, "re.ID");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeDisplayName, "re.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeFirstName, "re.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeLastName, "re.LastName");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeMiddleInitial, "re.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeTitle, "re.Title");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeCustomerID, "re.CustomerID");

            ColumnStrings.Add(ReportHeadersEnum.PermissionSetsName, "psl.Name");
            ColumnStrings.Add(ReportHeadersEnum.SecuredAreasName, "sl.Name");
            ColumnStrings.Add(ReportHeadersEnum.PortDirectionsName, "pdl.Name");
            ColumnStrings.Add(ReportHeadersEnum.DevicePortsName, "dl.Name");
            // Same lg.Name expression as LocationGroupName.
            ColumnStrings.Add(ReportHeadersEnum.LocationGroupModeName, "lg.Name");
            ColumnStrings.Add(ReportHeadersEnum.PartAccessLevelsName, "pael.Name");
            ColumnStrings.Add(ReportHeadersEnum.PermissionGroupsName, "pgl.Name");
            ColumnStrings.Add(ReportHeadersEnum.AdgroupsName, "g.Name");
            // access.cnt comes from a source aliased access, which the report's query must define.
            ColumnStrings.Add(ReportHeadersEnum.AssociatedAdusersCount, "access.cnt");
            ColumnStrings.Add(ReportHeadersEnum.DevicesSerialNumber, "d.SerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.ActiveDirectoryProfileName, "all_profiles.ProfileName");
            ColumnStrings.Add(ReportHeadersEnum.ActiveDirectoryProfileSourceName, "all_profiles.SourceName");

            // Same per-language ct column as ToolCategoryName; the table that ct refers to depends
            // on the report's joins.
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceCategoryName, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceMaintenanceTypeId, "mm.MaintenanceTypeID");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceLastMaintenance, "tm.DateLastMaintenance");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceCylces, "tm.Cycles");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceUses, "tm.Uses");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceIssues, "tm.Issues");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceMaintenanceDueDate, "tm.DueDate");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceWarningCycles, "mm.WarningMaintCycles");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceWarningUses, "mm.WarningUses");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceWarningIssues, "mm.WarningIssues");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceWarningDays, "mm.WarningDays");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceOverdueCycles, "mm.OverdueMaintCycles");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceOverdueUses, "mm.OverdueUses");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceOverdueIssues, "mm.OverdueIssues");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceOverdueDays, "mm.OverdueDays");

            ColumnStrings.Add(ReportHeadersEnum.MasterToolsId, "mt.ID");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsReaderName, "vr.Name");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsIndexerName, "vi.Name");
            // These three carry no table alias, so TotalQuantity, AvailableQuantity and
            // TotalIssuedQuantity must resolve unqualified in the report's query. NULL becomes 0
            // in each.
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsTotalQuantity, "COALESCE(TotalQuantity, 0)");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsAvailableQuantity, "COALESCE(AvailableQuantity, 0)");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsIssuedQuantity, "COALESCE(TotalIssuedQuantity, 0)");

            ColumnStrings.Add(ReportHeadersEnum.StatusDateApplied, "ts.DateApplied");
            ColumnStrings.Add(ReportHeadersEnum.StatusCategoryName, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.StatusGenerateWarning, "st.GenerateWarning");
            ColumnStrings.Add(ReportHeadersEnum.StatusGenerateAlert, "st.GenerateAlert");
            ColumnStrings.Add(ReportHeadersEnum.StatusHideIssuedTool, "st.HideIssuedTool");
            ColumnStrings.Add(ReportHeadersEnum.StatusID, "st.ID");

            ColumnStrings.Add(ReportHeadersEnum.IssuedCount, "cnt.IssuedCount");
            ColumnStrings.Add(ReportHeadersEnum.EventLogQuantity, "el.Quantity");
            ColumnStrings.Add(ReportHeadersEnum.IssuedCountQuantity, "cnt.Quantity");
            ColumnStrings.Add(ReportHeadersEnum.ToolTag, "tag.Tag");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolTag, "mastertag.Tag");
            ColumnStrings.Add(ReportHeadersEnum.ToolStatusID, "ts.StatusID");

            ColumnStrings.Add(ReportHeadersEnum.IssuedToolID, "it.ToolID");
            
            ColumnStrings.Add(ReportHeadersEnum.DevicesTolerance, "d.DetectionTolerance");
            ColumnStrings.Add(ReportHeadersEnum.PcInfo, "d.PcInfo");
            ColumnStrings.Add(ReportHeadersEnum.OsVersion, "d.OsVersion");
            ColumnStrings.Add(ReportHeadersEnum.HwInfo, "d.HwInfo");
            ColumnStrings.Add(ReportHeadersEnum.TerminalSoftwareVersion, "d.SoftwareVersion");
            ColumnStrings.Add(ReportHeadersEnum.DevicesLastConnect, "d.LastConnect");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsDefaultTolerance, "mt.DefaultTolerance");
            ColumnStrings.Add(ReportHeadersEnum.ToolsTolerance, "p.Tolerance");
            // Minimum, maximum and reorder values come from tqm, while the summed quantity comes
            // from tqm_q.
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityMinimum, "tqm.Minimum");
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityMaximum, "tqm.Maximum");
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityMasterToolQuantity, "tqm_q.Quantity");
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityReorderPoint, "tqm.ReorderPoint");
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityReorderQuantity, "tqm.ReorderQuantity");

            // dummy column headers (grouping and nestedness data) for report, must be last to maintain contiguity
            ColumnStrings.Add(ReportHeadersEnum.RootObject, "RootObject");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeObject, "EmployeeObject");
            ColumnStrings.Add(ReportHeadersEnum.ToolObject, "ToolObject");
            ColumnStrings.Add(ReportHeadersEnum.StorageLocationObject, "StorageLocationObject");
            ColumnStrings.Add(ReportHeadersEnum.ToolLocationObject, "ToolLocationObject");
            ColumnStrings.Add(ReportHeadersEnum.IssuedQuantityObject, "IssuedQuantityObject");
            ColumnStrings.Add(ReportHeadersEnum.ToolQuantityObject, "ToolQuantityObject");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeObject, "AffectedEmployeeObject");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleEmployeeObject, "ResponsibleEmployeeObject");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceObject, "MaintenanceObject");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolQuantityObject, "MasterToolQuantityObject");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolObject, "MasterToolObject");

            //Should never be added to any lists so data value should never be reached. Associates header details with a string so it may be properly handled.
            ColumnStrings.Add(ReportHeadersEnum.Unsupported, "Unsupported");

            // Personal Tool Cabinet (PTC) Report Columns

                //Tools that belong to PTC Owners
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerUser01, "t.User01");
            // The same t.User01 and t.User02 columns that ToolUser01 and ToolUser02 read.
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerUser02, "t.User02");

                //Tool Parent Information
            ColumnStrings.Add(ReportHeadersEnum.ParentPartNumber, "ParentPartNumber");
            // The parent values are bare names with no alias, so the report's query must expose
            // columns with exactly these names.
            ColumnStrings.Add(ReportHeadersEnum.ParentDescription, "ParentDescription");
            ColumnStrings.Add(ReportHeadersEnum.ParentCustomerID, "ParentCustomerID");
            ColumnStrings.Add(ReportHeadersEnum.ParentSerialNumber, "ParentSerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolID, "ParentToolID");
            ColumnStrings.Add(ReportHeadersEnum.ParentTag, "ParentTag");
            ColumnStrings.Add(ReportHeadersEnum.ParentUser01New, "ParentUser01New");
            ColumnStrings.Add(ReportHeadersEnum.ParentUser02New, "ParentUser02New");
            ColumnStrings.Add(ReportHeadersEnum.ParentLocation, "ParentLocation");

                //Group By Object
            ColumnStrings.Add(ReportHeadersEnum.GroupByObject, "GroupByObject");
            // Like the Object entries, the GroupBy entries map to their own bare names.
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentToolPartNumber, "GroupByParentToolPartNumber");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentToolDescription, "GroupByParentToolDescription");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentToolCustomerID, "GroupByParentToolCustomerID");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentSerialNumber, "GroupByParentSerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentToolID, "GroupByParentToolID");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentUser01, "GroupByParentUser01");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentUser02, "GroupByParentUser02");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentTag, "GroupByParentTag");

            // The label is looked up in the request culture. ResourceManager.GetString returns
            // null when the resource is missing, and the string concatenation below turns that
            // null into an empty quoted label ''.
            string drawerText = resManager.GetString("Drawer", culture);
            // The label is wrapped in single quotes as a SQL literal and joined to the drawer with
            // DalFactory.CONCAT. The CASE returns NULL when neither the tool nor its parent has a
            // drawer, so the label never appears on its own.
            ColumnStrings.Add(ReportHeadersEnum.ParentChildDrawer, "CASE WHEN COALESCE(p.Drawer, parent.Drawer) IS NOT NULL THEN " + DalFactory.CONCAT("'" + drawerText + "'", "COALESCE(p.Drawer, parent.Drawer)") + " ELSE NULL END");
            ColumnStrings.Add(ReportHeadersEnum.ParentChildLocation, "ln.thePath");
            ColumnStrings.Add(ReportHeadersEnum.ParentChildLocationCustomerID, "tl.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.GroupByParentChildLocation, "GroupByParentChildLocation");
            ColumnStrings.Add(ReportHeadersEnum.ToolParentObject, "ToolParentObject");

            //Employee Table that records TIP Responsible Employee
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeObject, "TipResponsibleEmployeeObject");
            // The tipre and tipoe groups read the same employee fields as e, through their own
            // aliases.
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeID, "tipre.ID");
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeDisplayName, "tipre.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeFirstName, "tipre.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeLastName, "tipre.LastName");
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeMiddleInitial, "tipre.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeTitle, "tipre.Title");
            ColumnStrings.Add(ReportHeadersEnum.TipResponsibleEmployeeCustomerID, "tipre.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeObject, "TipOriginatorEmployeeObject");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeID, "tipoe.ID");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeDisplayName, "tipoe.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeFirstName, "tipoe.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeLastName, "tipoe.LastName");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeMiddleInitial, "tipoe.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeTitle, "tipoe.Title");
            ColumnStrings.Add(ReportHeadersEnum.TipOriginatorEmployeeCustomerID, "tipoe.CustomerID");

            ColumnStrings.Add(ReportHeadersEnum.TipStartTime, "tip.StartTime");
            ColumnStrings.Add(ReportHeadersEnum.TipEstCompletionTime, "tip.EstCompletionTime");

            ColumnStrings.Add(ReportHeadersEnum.PersonalToolsObject, "PersonalToolsObject");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerObject, "PersonalToolOwnerObject");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerID, "pto.ID");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerDisplayName, "pto.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerFirstName, "pto.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerLastName, "pto.LastName");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerMiddleInitial, "pto.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerTitle, "pto.Title");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerCustomerID, "pto.CustomerID");

            ColumnStrings.Add(ReportHeadersEnum.PersonalToolPartNumber, "pt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolDescription, "pt.Description");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolNotes, "pt.Notes");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolId, "pt.ID");

            ColumnStrings.Add(ReportHeadersEnum.TipLocationObject, "TipLocationObject");
            ColumnStrings.Add(ReportHeadersEnum.TipLocationName, "tiploc.Name");
            ColumnStrings.Add(ReportHeadersEnum.TipLocationCustomerID, "tiploc.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.TipLocationNotes, "tiploc.Notes");


            ColumnStrings.Add(ReportHeadersEnum.TrackedToolTag, "trTag.Tag");

            // Gives 1 when a hideIssuedTool row was joined for the tool and 0 otherwise; the
            // report's joins must define hideIssuedTool.
            ColumnStrings.Add(ReportHeadersEnum.IssueQuery, "(CASE WHEN hideIssuedTool.ToolID IS NULL THEN 0 ELSE 1 END)");

            ColumnStrings.Add(ReportHeadersEnum.ToolHomeLocation, "t.HomeLocationID");

            //MT Alerts Tab
            ColumnStrings.Add(ReportHeadersEnum.MasterToolsAlertOnChildEventRecorded, "mt.RecordChildEvents");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolAlertOnProfileMismatch, "mt.StatusOnTemplateMismatch");

            ColumnStrings.Add(ReportHeadersEnum.StorageLocationID, "stl.ID");
            ColumnStrings.Add(ReportHeadersEnum.StorageLocationName, "stl.Name");
            
            ColumnStrings.Add(ReportHeadersEnum.TipDestLocationObject, "TipDestLocationObject");
            ColumnStrings.Add(ReportHeadersEnum.TipDestLocationName, "tipdestloc.Name");
            ColumnStrings.Add(ReportHeadersEnum.TipDestLocationCustomerID, "tipdestloc.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.TipDestLocationNotes, "tipdestloc.Notes");

            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeObject, "TipDestEmployeeObject");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeID, "tipdestemp.ID");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeDisplayName, "tipdestemp.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeFirstName, "tipdestemp.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeLastName, "tipdestemp.LastName");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeMiddleInitial, "tipdestemp.MiddleInitial");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeTitle, "tipdestemp.Title");
            ColumnStrings.Add(ReportHeadersEnum.TipDestEmployeeCustomerID, "tipdestemp.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.ToolTypeCategoryName, $"ct.{culture.TwoLetterISOLanguageName}");
            // The user-defined field keys map to bare column names with no alias.
            ColumnStrings.Add(ReportHeadersEnum.UserDefinedFieldB, "udfb");
            ColumnStrings.Add(ReportHeadersEnum.UserDefinedFieldD, "udfd");
            ColumnStrings.Add(ReportHeadersEnum.UserDefinedFieldS, "udfs");
            ColumnStrings.Add(ReportHeadersEnum.UserDefinedFieldI, "udfi");
            ColumnStrings.Add(ReportHeadersEnum.UserDefinedFieldDec, "udfdec");
            ColumnStrings.Add(ReportHeadersEnum.EventLogActionID, "el.ActionID");
            ColumnStrings.Add(ReportHeadersEnum.ToolsDeactivated, "t.Deactivated");

            // StatusIdList is read from a source aliased ts_Grp.
            ColumnStrings.Add(ReportHeadersEnum.GroupedTipStatusList, "ts_Grp.StatusIdList");

            // A constant 0 column, so every row carries the same value.
            ColumnStrings.Add(ReportHeadersEnum.ToolStatusGroupingListString, "0");

            // Employee, affected employee and device contact columns of the report trees
            ColumnStrings.Add(ReportHeadersEnum.EmployeeNumber, "e.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeName, "e.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeBadge, "e.Badge");
            // A correlated subquery that returns the employee's smallest group name by the
            // database's ordering, or NULL when the employee is in no group. Because only one
            // value comes back, an employee in several groups still yields one row rather than one
            // row per group.
            ColumnStrings.Add(ReportHeadersEnum.EmployeeGroup, "(SELECT MIN(g1.Name) FROM Employees_Groups eg1 INNER JOIN Groups g1 ON g1.ID = eg1.GroupId WHERE eg1.EmployeeId = e.ID)");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeShift, "e.Shift");
            ColumnStrings.Add(ReportHeadersEnum.EmployeeTag, "e.Tag");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeNumber, "ae.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeName, "ae.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeBadge, "ae.Badge");
            // The same subquery, keyed on ae.ID instead of e.ID.
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeGroup, "(SELECT MIN(g1.Name) FROM Employees_Groups eg1 INNER JOIN Groups g1 ON g1.ID = eg1.GroupId WHERE eg1.EmployeeId = ae.ID)");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeShift, "ae.Shift");
            ColumnStrings.Add(ReportHeadersEnum.AffectedEmployeeTag, "ae.Tag");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleTypeTkz, "re.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleUserID, "re.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleName, "re.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleFamily, "re.LastName");
            // The department ID and name are read from re as well.
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleDepID, "re.DepartmentID");
            ColumnStrings.Add(ReportHeadersEnum.ResponsibleDepName, "re.DepartmentName");

            // Tools in process: destination employee, originator, responsible employee, personal tool owner, places
            ColumnStrings.Add(ReportHeadersEnum.TipDestResponsibleTypeTkz, "tipdestemp.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.TipDestResponsibleUserID, "tipdestemp.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.TipDestResponsibleName, "tipdestemp.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.TipDestResponsibleFamily, "tipdestemp.LastName");
            ColumnStrings.Add(ReportHeadersEnum.TipDestResponsibleDepID, "tipdestemp.DepartmentID");
            ColumnStrings.Add(ReportHeadersEnum.TipDestResponsibleDepName, "tipdestemp.DepartmentName");
            ColumnStrings.Add(ReportHeadersEnum.TIPOriginatorFullName, "tipoe.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.TIPOriginatorId, "tipoe.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.TIPOriginatorEmail, "tipoe.Email");
            ColumnStrings.Add(ReportHeadersEnum.TIPOriginatorWorkPhone, "tipoe.WorkPhone");
            ColumnStrings.Add(ReportHeadersEnum.TIPOriginatorMobilePhone, "tipoe.MobilePhone");
            ColumnStrings.Add(ReportHeadersEnum.TIPOriginatorFirstName, "tipoe.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.TIPResponsibleFullName, "tipre.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.TIPResponsibleId, "tipre.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.TIPResponsibleEmail, "tipre.Email");
            ColumnStrings.Add(ReportHeadersEnum.TIPResponsibleWorkPhone, "tipre.WorkPhone");
            ColumnStrings.Add(ReportHeadersEnum.TIPResponsibleMobilePhone, "tipre.MobilePhone");
            ColumnStrings.Add(ReportHeadersEnum.TIPResponsibleFirstName, "tipre.FirstName");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerFullName, "pto.DisplayName");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerId, "pto.CustomerID");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerEmail, "pto.Email");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerWorkPhone, "pto.WorkPhone");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolOwnerMobilePhone, "pto.MobilePhone");
            ColumnStrings.Add(ReportHeadersEnum.TipPlaceStateTkz, "tiploc.Name");
            ColumnStrings.Add(ReportHeadersEnum.TipPlaceCardType, "tiploc.CardType");
            ColumnStrings.Add(ReportHeadersEnum.TipPlaceFacil, "tiploc.Facility");
            ColumnStrings.Add(ReportHeadersEnum.TipDestPlaceStateTkz, "tipdestloc.Name");
            ColumnStrings.Add(ReportHeadersEnum.TipDestPlaceCardType, "tipdestloc.CardType");
            ColumnStrings.Add(ReportHeadersEnum.TipDestPlaceFacil, "tipdestloc.Facility");
            // Maps to the per-language ct column of the request culture.
            ColumnStrings.Add(ReportHeadersEnum.TIP_ID, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.TIP_CreatedDateTime, "tip.StartTime");
            ColumnStrings.Add(ReportHeadersEnum.TIP_CalibrationStatus, "tip.CalibrationStatus");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolNameStd, "pt.Description");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolStdNo, "pt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolCustomName, "pt.CustomName");
            ColumnStrings.Add(ReportHeadersEnum.PersonalToolCustomStdNo, "pt.CustomPartNumber");

            // Device location and tool storage location
            ColumnStrings.Add(ReportHeadersEnum.LocationState, "stl.ID");
            ColumnStrings.Add(ReportHeadersEnum.LocationCardType, "stl.CardType");
            ColumnStrings.Add(ReportHeadersEnum.LocationFacil, "stl.Facility");
            ColumnStrings.Add(ReportHeadersEnum.LocationPlace, "stl.Place");
            ColumnStrings.Add(ReportHeadersEnum.LocationWarhouseID, "stl.WarehouseID");
            ColumnStrings.Add(ReportHeadersEnum.LocationWarhouseName, "stl.WarehouseName");
            ColumnStrings.Add(ReportHeadersEnum.LocationDestFacility, "stl.DestFacility");
            ColumnStrings.Add(ReportHeadersEnum.LocationSourceFacility, "stl.SourceFacility");
            ColumnStrings.Add(ReportHeadersEnum.LocationSourcePlace, "stl.SourcePlace");
            ColumnStrings.Add(ReportHeadersEnum.LocationCreationDate, "stl.CreationDate");
            ColumnStrings.Add(ReportHeadersEnum.ToolStorageLocationName, "tl.Name");
            ColumnStrings.Add(ReportHeadersEnum.ToolStorageLocationType, "tl.LocationType");
            ColumnStrings.Add(ReportHeadersEnum.ToolStorageLocationNumber, "tl.CustomerID");

            // Tool, its parent and its quantities
            ColumnStrings.Add(ReportHeadersEnum.SerialNumber, "t.SerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.MP, "mt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.ToolName, "t.Name");
            ColumnStrings.Add(ReportHeadersEnum.DateCreated, "t.DateCreated");
            ColumnStrings.Add(ReportHeadersEnum.DateModified, "t.DateModified");
            ColumnStrings.Add(ReportHeadersEnum.IssueBehavior, "mt.IssueBehavior");
            // Status and IssueBehavior both read mt.IssueBehavior.
            ColumnStrings.Add(ReportHeadersEnum.Status, "mt.IssueBehavior");
            // Reads the same tag.Tag column as ToolTag.
            ColumnStrings.Add(ReportHeadersEnum.SequentialCheckoutId, "tag.Tag");
            ColumnStrings.Add(ReportHeadersEnum.ToolCertifiedPartNumber, "t.CertifiedPartNumber");
            ColumnStrings.Add(ReportHeadersEnum.ToolItemsAffectedMax, "t.ItemsAffectedMax");
            ColumnStrings.Add(ReportHeadersEnum.ToolItemsAffectedCount, "t.ItemsAffectedCount");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolPartNumber, "ParentPartNumber");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolDescription, "ParentDescription");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolCustomerID, "ParentCustomerID");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolSerialNumber, "ParentSerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolDatabaseID, "ParentToolID");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolUser01New, "ParentUser01New");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolUser02New, "ParentUser02New");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolTag, "ParentTag");
            ColumnStrings.Add(ReportHeadersEnum.ParentToolLocation, "ParentLocation");
            // These three reuse the expressions of ToolQuantity, ToolQuantityIssued and
            // ToolQuantityAvailable, with the same NULL handling.
            ColumnStrings.Add(ReportHeadersEnum.PermanentAssignment, "COALESCE(t.Quantity, 0)");
            ColumnStrings.Add(ReportHeadersEnum.ReservedQuantity, "COALESCE(itq.TotalIssuedQuantity, 0)");
            ColumnStrings.Add(ReportHeadersEnum.MinimumQuantity, "COALESCE(t.Quantity - itq.AffectedIssuedQuantity, t.Quantity)");

            // Master tool and its quantities
            ColumnStrings.Add(ReportHeadersEnum.MasterToolNameStd, "mt.ID");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolStdNo, "mt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolNameFromArchive, "mt.Description");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolIssueBehavior, "mt.IssueBehavior");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolStockgroup, "mt.StockGroup");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolToolclass, "mt.ToolClass");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolTooltype, "mt.ToolType");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolStdStorePlace, "mt.StdStorePlace");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolWarhouseID, "mt.WarehouseID");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolWarhouseName, "mt.WarehouseName");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolPrice, "mt.Price");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolMinquant, "mt.MinQuantity");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolMaxquant, "mt.MaxQuantity");
            // Per-language ct column, as for the other category-style keys.
            ColumnStrings.Add(ReportHeadersEnum.MasterToolUnit, $"ct.{culture.TwoLetterISOLanguageName}");

            // Maintenance (DeviceMaintenance joins no t or mt, so tool data comes through tm.ToolID)
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceStatus, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.MaintTypeId, "mm.MaintenanceTypeID");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceScheduledDate, "tm.DueDate");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceLastCompletionDate, "tm.DateLastMaintenance");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceRecordID, "tm.ID");
            // Each correlated subquery looks up one value per maintenance row and yields NULL when
            // no matching tool or master tool exists.
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceMasterPartNumber, "(SELECT m1.PartNumber FROM Tools t1 INNER JOIN MasterTools m1 ON m1.ID = t1.MasterToolID WHERE t1.ID = tm.ToolID)");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceMasterDescription, "(SELECT m1.Description FROM Tools t1 INNER JOIN MasterTools m1 ON m1.ID = t1.MasterToolID WHERE t1.ID = tm.ToolID)");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceToolSerialNumber, "(SELECT t1.SerialNumber FROM Tools t1 WHERE t1.ID = tm.ToolID)");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceToolLocationSet, "mm.SetsToolLocation");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceToolLocation, "mm.ToolLocationID");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceToolStatusSet, "mm.SetsToolStatus");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceToolStatus, "mm.ToolStatusID");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceOwnerSet, "mm.SetsOwner");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceLastCompletedBy, "tm.LastCompletedBy");
            ColumnStrings.Add(ReportHeadersEnum.MaintenanceLastResult, "tm.LastResult");

            // Tool status
            ColumnStrings.Add(ReportHeadersEnum.TOOL_HIGHEST_CONDITION, "t.HighestCondition");
            // Reads the per-language ct column of the request culture.
            ColumnStrings.Add(ReportHeadersEnum.TOOL_STATUSID, $"ct.{culture.TwoLetterISOLanguageName}");
            // Reads st.ID directly.
            ColumnStrings.Add(ReportHeadersEnum.StatusChangeType, "st.ID");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_STATUS_DATE_APPLIED, "ts.DateApplied");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_STATUS_TRAVELER, "ts.TravelerID");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_STATUS_FROM_STATION, "ts.FromLocationID");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_STATUS_TO_STATION, "ts.ToLocationID");

            // Tools issued, tool usage, access summary
            ColumnStrings.Add(ReportHeadersEnum.CheckoutTime, "it.IssuedTime");
            ColumnStrings.Add(ReportHeadersEnum.CheckoutQty, "it.Quantity");
            ColumnStrings.Add(ReportHeadersEnum.CheckoutUnit, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.Storage, "stl.Name");
            ColumnStrings.Add(ReportHeadersEnum.IssueLocation, "l.Name");
            ColumnStrings.Add(ReportHeadersEnum.IssueGeneric, "lg.Name");
            // The same CASE expression as IssueQuery.
            ColumnStrings.Add(ReportHeadersEnum.CheckoutGroupOrder, "(CASE WHEN hideIssuedTool.ToolID IS NULL THEN 0 ELSE 1 END)");
            ColumnStrings.Add(ReportHeadersEnum.Date, "el.EventTime");
            ColumnStrings.Add(ReportHeadersEnum.PartNumber, "mt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.Description, "mt.Description");
            ColumnStrings.Add(ReportHeadersEnum.OnHand, "cnt.IssuedCount");
            ColumnStrings.Add(ReportHeadersEnum.IssueUnit, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.MasterToolID, "mt.ID");
            ColumnStrings.Add(ReportHeadersEnum.DateTime, "el.EventTime");
            ColumnStrings.Add(ReportHeadersEnum.EventCount, "access.cnt");

            // Tool quantity monitors
            ColumnStrings.Add(ReportHeadersEnum.TOOL_QUANTITY_MONITOR_SUM_QUANTITY, "tqm_q.Quantity");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_QUANTITY_MONITOR_MIN, "tqm.Minimum");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_QUANTITY_MONITOR_MAX, "tqm.Maximum");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_QUANTITY_MONITOR_REORDER_POINT, "tqm.ReorderPoint");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_QUANTITY_MONITOR_REORDER_QUANTITY, "tqm.ReorderQuantity");
            ColumnStrings.Add(ReportHeadersEnum.TOOL_ISSUE_UNIT, $"ct.{culture.TwoLetterISOLanguageName}");

            // Tool inventory: deleted items, status list and group-by columns
            ColumnStrings.Add(ReportHeadersEnum.DeleteItemsShow, "t.Deactivated");
            ColumnStrings.Add(ReportHeadersEnum.StatusNames, "ts_Grp.StatusIdList");
            // Grouping uses the same path expression as ToolLocationChildPath.
            ColumnStrings.Add(ReportHeadersEnum.GroupByLocationName, "ln.thePath");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolNumber, "t.SerialNumber");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolDescription, "mt.Description");
            // The tool's smallest status id across its ToolStatus rows, or NULL when it has none.
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolStatus, "(SELECT MIN(ts1.StatusID) FROM ToolStatus ts1 WHERE ts1.ToolID = t.ID)");
            // Looked up by it.EmployeeID, so the it alias must be present; when no employee
            // matches, the result is NULL.
            ColumnStrings.Add(ReportHeadersEnum.GroupByEmployeeFirstName, "(SELECT FirstName FROM Employees WHERE ID = it.EmployeeID)");
            ColumnStrings.Add(ReportHeadersEnum.GroupByEmployeeLastName, "(SELECT LastName FROM Employees WHERE ID = it.EmployeeID)");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolMasterNumber, "mt.PartNumber");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolMasterDescription, "mt.Description");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolMasterFavoriteNumber, "mt.FavoriteNumber");
            // Per-language ct column, as for ToolCategoryName.
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolMasterCategory, $"ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolManufacturer, "mt.Manufacturer");
            ColumnStrings.Add(ReportHeadersEnum.GroupByToolModel, "mt.Model");

            // Event history
            ColumnStrings.Add(ReportHeadersEnum.r001, "el.EventTime");
            // Per-language event text through ela, the same as EventLogEventData.
            ColumnStrings.Add(ReportHeadersEnum.r002, $"ela.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.LogDetailsActionId, "el.ActionID");
            ColumnStrings.Add(ReportHeadersEnum.r012, "el.WorkOrder");
            ColumnStrings.Add(ReportHeadersEnum.r013, "psl.Name");
            ColumnStrings.Add(ReportHeadersEnum.r014, "pdl.Name");
            ColumnStrings.Add(ReportHeadersEnum.r015, "sl.Name");
            ColumnStrings.Add(ReportHeadersEnum.r017, "pael.Name");
            ColumnStrings.Add(ReportHeadersEnum.r025, "g.Name");
            ColumnStrings.Add(ReportHeadersEnum.r027, "dl.Name");
            // Per-language name through st_ct, the same as EventLogStorageToolCategoryName.
            ColumnStrings.Add(ReportHeadersEnum.r119, $"st_ct.{culture.TwoLetterISOLanguageName}");
            ColumnStrings.Add(ReportHeadersEnum.LocationToGroupId, "pgl.Name");
            ColumnStrings.Add(ReportHeadersEnum.CabinetShelfId, "el.Drawer");
            ColumnStrings.Add(ReportHeadersEnum.ToolWeight, "el.ToolWeight");
            ColumnStrings.Add(ReportHeadersEnum.EmployeesAffected, "el.EmployeesAffected");
            ColumnStrings.Add(ReportHeadersEnum.ItemsAffected, "el.ItemsAffected");
            ColumnStrings.Add(ReportHeadersEnum.NoteToLocationId, "el.NoteToLocationID");
            // Reads the same el.Data column as EventLogData; this is the last entry added.
            ColumnStrings.Add(ReportHeadersEnum.EventText, "el.Data");
        }
    }
}
