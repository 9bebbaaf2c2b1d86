/*
 * Builds report objects from a report request, merges newer default columns into saved column
 * trees, fetches report rows and exports finished reports to files. CreateReport picks the
 * concrete report class from the request's report type. When a saved tree is passed, it also
 * builds a throwaway copy with the default tree, so that columns missing from the saved tree can
 * be added unselected before saved data is restored. GetReportData uses CreateReport through
 * DeserializeReportRequest when no report is given, asks the report for headers and rows, and runs
 * under the request's culture. CreateStandardSectionReport and ExportReport then turn those
 * headers and rows into a section report and write it in the chosen format.
 */
using System.Threading;
using System.Data.Common;
using Common;
using System.Linq;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;
using GrapeCityInterface;
using GrapeCityInterface.LocalizedText;
using ToolControlDatabase;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;
using ToolControlSystem;
using ToolControlReports.Nodes;
using ToolControlReports.Reports;

namespace ToolControlReports
{
    public static class ReportFactory
    {
        /// <summary>
        /// A null rootNode means the report builds its default column tree. A non-null one is a
        /// saved tree: the same class is also built with null to serve as the template for
        /// ForwardCompatibalizeNodes, and afterwards the saved data is restored onto the root. Any
        /// report type without a case throws NotImplementedException.
        /// </summary>
        public static AbstractReport CreateReport(WcfReportRequestData request, ReportTreeNode rootNode = null)
        {
            AbstractReport templateReport = null;
            // The type converter for ReportTypes supplies the report's display name in the current
            // UI culture.
            var converter = TypeDescriptor.GetConverter(typeof(ReportTypes));
            // True when no saved tree was passed, meaning the report builds its own default tree.
            bool buildsDefaultTree = rootNode == null;
            AbstractReport report;
            switch (request.ReportType)
            {
                case ReportTypes.AccessSummaryReport:
                    report = new AccessSummaryReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new AccessSummaryReport(request, null);
                    }
                    break;
                case ReportTypes.DeviceAccessReport:
                    report = new DeviceAccessReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new DeviceAccessReport(request, null);
                    }
                    break;
                case ReportTypes.DeviceMaintenanceReport:
                    report = new DeviceMaintenanceReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new DeviceMaintenanceReport(request, null);
                    }
                    break;
                case ReportTypes.EventHistoryReport:
                    report = new EventHistoryReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new EventHistoryReport(request, null);
                    }
                    break;
                case ReportTypes.MasterToolInventoryReport:
                    report = new MasterToolInventoryReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new MasterToolInventoryReport(request, null);
                    }
                    break;
                case ReportTypes.ToolInventoryReport:
                    report = new ToolInventoryReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolInventoryReport(request, null);
                    }

                    break;
                case ReportTypes.ToolMaintenanceReport:
                    report = new ToolMaintenanceReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolMaintenanceReport(request, null);
                    }
                    break;
                case ReportTypes.ToolStatusReport:
                    report = new ToolStatusReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolStatusReport(request, null);
                    }
                    break;
                case ReportTypes.ToolUsageReport:
                    report = new ToolUsageReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolUsageReport(request, null);
                    }
                    break;
                case ReportTypes.ToolsIssuedReport:
                    report = new ToolsIssuedReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolsIssuedReport(request, null);
                    }
                    break;
                case ReportTypes.ToolQuantityMonitorRestockReport:
                    report = new ToolQuantityMonitorRestockReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolQuantityMonitorRestockReport(request, null);
                    }
                    break;
                case ReportTypes.ToolQuantityMonitorReorderReport:
                    report = new ToolQuantityMonitorReorderReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolQuantityMonitorReorderReport(request, null);
                    }
                    break;
                case ReportTypes.ToolsInProcessReport:
                    report = new ToolsInProcessReport(request, rootNode);
                    if (!buildsDefaultTree)
                    {
                        templateReport = new ToolsInProcessReport(request, null);
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
            // Template merging and hotlink marking happen before RestoreDataFromSerialization, so
            // columns added from the template already sit in the tree when the saved data is
            // restored.
            if (report != null)
            {
                report.Name = converter.ConvertToString(null, CultureInfo.CurrentUICulture, request.ReportType);
                ForwardCompatibalizeNodes(request, report, templateReport);
            }
            if (!buildsDefaultTree)
            {
                report.RootNode.RestoreDataFromSerialization(request);
            }
            return report;
        }

        /// <summary>
        /// Wraps headers and rows into a StandardSectionReport. Each header that is a group-by
        /// header is hidden and counted. For example, two group-by headers among eight give
        /// GroupingCount 2, with those two columns marked ReportHideColumn. The headers passed in
        /// are changed in place.
        /// </summary>
        public static StandardSectionReport CreateStandardSectionReport(AbstractReport report,
            List<ReportHeader> reportHeaders, List<String[]> reportData, CultureInfo reportCulture,
            TimeZoneInfo timeZoneInfo, WcfLocation targetLocation, bool runReport = false)
        {
            var groupingCount = 0;
            foreach (var h in reportHeaders)
            {
                if (h.Name.IsGroupByHeader())
                {
                    h.ReportHideColumn = true;
                    groupingCount++;
                }
            }

			// The formatted run time and "filtered by" text are derived from the raw values, so
			// the raw and formatted fields of the section data describe the same values.
			var runTime = FormatHelper.RunTimeGetter( timeZoneInfo: timeZoneInfo );
		    var filteredBy = FormatHelper.FilteredByGetter( targetLocation, report.RootNode );
            var ssReport = new StandardSectionReport(
                new SectionReportData()
                {
                    ReportTitle = report.Name,
                    Headers = reportHeaders,
                    Data = reportData,
					FilteredBy = filteredBy,
					FilteredByFormatted = FormatHelper.FilteredByFormattedGetter(filteredBy),
					RunTime = runTime,
					RunTimeFormatted = FormatHelper.RunTimeFormattedGetter( runTime ),
                    Culture = reportCulture,
                    TimeZone = timeZoneInfo,
                    GroupingCount = groupingCount,
                    GroupingTotalLabel = GUIStrings.ReportGroupingTotal
                },
				runReport);
            return ssReport;
        }


        /// <summary>
        /// Writes the report in the requested format and returns its extension. The extension is
        /// returned even when addExtension is false and filePath is used as it is. Pdf and any
        /// value without its own case both produce a PDF. Only the Excel and PDF paths pass
        /// openFileIfSupported on.
        /// </summary>
        public static string ExportReport(StandardSectionReport ssReport, ReportAttachmentTypes attachmentType, string filePath, bool addExtension, bool openFileIfSupported = false) 
        {
            string ext, fullPath;
            switch (attachmentType)
            {
                case ReportAttachmentTypes.Excel:
                    ext = ".xlsx";
                    fullPath = addExtension ? filePath + ext : filePath;
                    ExcelExport(ssReport.ReportData, fullPath, openFileIfSupported);
                    break;
                case ReportAttachmentTypes.Rtf:
                    ext = ".rtf";
                    fullPath = addExtension ? filePath + ext : filePath;
                    ReportExporter.ExportToRtf(ssReport, fullPath);
                    break;
                case ReportAttachmentTypes.Html:
                    ext = ".html";
                    fullPath = addExtension ? filePath + ext : filePath;
                    ReportExporter.ExportToHtml(ssReport, fullPath);
                    break;
                case ReportAttachmentTypes.Tiff:
                    ext = ".tiff";
                    fullPath = addExtension ? filePath + ext : filePath;
                    ReportExporter.ExportToTiff(ssReport, fullPath);
                    break;
                case ReportAttachmentTypes.Txt:
                    ext = ".txt";
                    fullPath = addExtension ? filePath + ext : filePath;
                    ReportExporter.ExportToTxt(ssReport, fullPath);
                    break;
                case ReportAttachmentTypes.Pdf:
                default:
                    ext = ".pdf";
                    fullPath = addExtension ? filePath + ext : filePath;
                    // Header widths are measured at size 12. Data widths are then measured at size
                    // 10, starting from the header widths, so each column is at least as wide as
                    // its header. The PDF column list covers every header, hidden ones included,
                    // and carries their hide flags.
                    var hdrWidths = GetTextWidths(12, ssReport.ReportData.Headers.Select(h => h.GetLocalizedName()).ToArray());
                    var dataWidths = GetTextWidths(10, ssReport.ReportData.Data, hdrWidths);
                    new PdfExporter(ssReport.ReportData.ReportTitle,
                        new List<(string,string)>() {(FormatHelper.FilteredByLabel, ssReport.ReportData.FilteredBy), (FormatHelper.RunTimeLabel, ssReport.ReportData.RunTime) },
                        ssReport.ReportData.Headers.Select((h, idx) => (h.GetLocalizedName(), dataWidths[idx], h.ReportHideColumn)).ToList(), ssReport.ReportData.Data,
                        GUIStrings.ReportGroupingTotal).Execute(fullPath, openFileIfSupported);
                    break;
            }
            return ext;
        }

        /// <summary>
        /// Wraps a single row as a one-row list so that it can share the multi-row measurement.
        /// </summary>
        private static float[] GetTextWidths(int fontSize, string[] texts, float[] maxWidths = null)
        {
            return GetTextWidths(fontSize, new List<string[]>() {texts}, maxWidths);
        }

        /// <summary>
        /// Returns, for each column index, the widest measured pixel width of any text in that
        /// column, in bold Segoe UI at fontSize pixels. When startingMaxWidths is given, that same
        /// array is updated and returned, so the caller's array changes too. Without it, the column
        /// count comes from the first row, so texts must not be empty.
        /// </summary>
        private static float[] GetTextWidths(int fontSize, List<string[]> texts, float[] startingMaxWidths = null)
        {
            // OK to use System.Windows.Forms classes here, just for size calc.
            using var label = new System.Windows.Forms.Label();
            using var g = label.CreateGraphics();

            g.PageUnit = GraphicsUnit.Pixel;
            using var fontFamily = new FontFamily("Segoe UI");
            using Font theFont = new Font(fontFamily, fontSize, FontStyle.Bold, GraphicsUnit.Pixel);
            var maxWidths = startingMaxWidths ?? new float[texts[0].Length];
            texts.ForEach(row =>
            {
                for (var i = 0; i < row.Length; i++)
                {
                    // A running maximum per column. For example, widths 40 and 55 seen in column 2
                    // leave 55.
                    maxWidths[i] = Math.Max(maxWidths[i], g.MeasureString(row[i], theFont).Width);
                }
            });
            return maxWidths;
        }

        /// <summary>
        /// Exports only the columns not marked ReportHideColumn. Each kept header remembers its
        /// original index so that row cells can be picked out of the full-width data rows.
        /// </summary>
        private static void ExcelExport(SectionReportData reportData, string filename, bool openFile)
        {
            var visibleHeaders = reportData.Headers.Select((h, idx) => (h, idx)).Where(x => !x.h.ReportHideColumn).ToList();
            // don't take into account column width of the "grouping by" column which is dynamic, but 
            // do take into account the column header width
            var hdrWidths = GetTextWidths(12, visibleHeaders.Select(vh => vh.h.GetLocalizedName()).ToArray());

            List<string[]> data;
            float[] maxWidths;
            // With no rows, a single row is written whose first cell holds the "no data" text, and
            // the header widths alone size the columns.
            if (reportData.Data.Count == 0)
            {
                var noDataRow = new string[visibleHeaders.Count];
                noDataRow[0] = LocalStrings.ReportHadNoData;
                data = new List<string[]>()
                {
                    noDataRow
                };
                maxWidths = hdrWidths;
            }
            else
            {
                // Each row is cut down to the visible columns in header order. Data is measured at
                // size 10, starting from the header widths.
                data = reportData.Data.Select(row => visibleHeaders.Select(vh => row[vh.idx]).ToArray()).ToList();
                maxWidths = GetTextWidths(10, data, hdrWidths);
            }
            new ExcelExporter(reportData.ReportTitle,
                new List<string>() {reportData.FilteredByFormatted, reportData.RunTimeFormatted},
                visibleHeaders.Select((vh, idx) => (vh.h.GetLocalizedName(), maxWidths[idx] * 1.5)).ToList(),
                data).Execute(filename, openFile);

        }

        /// <summary>
        /// Turns the request's serialized node XML back into a tree and builds the report on it, so
        /// the saved-tree path of CreateReport is taken.
        /// </summary>
        private static AbstractReport DeserializeReportRequest(WcfReportRequestData request)
        {
            ReportTreeNode rootNode = AbstractReport.DataContractDeserializeReportNodes( request.ReportXmlString );
            return CreateReport(request, rootNode);
        }

        /// <summary>
        /// Produces the report's rows. When no report is given, one is rebuilt from the request and
        /// a log line is written. A non-null errorField from the header build aborts with a
        /// ToolControlException. The supplied dbConnection is used only when it is not null.
        /// </summary>
        public static List<string[]> GetReportData(WcfReportRequestData request, AbstractReport report = null, DbConnection dbConnection = null)
        { 
            var savedCulture = Thread.CurrentThread.CurrentCulture;
            // The thread culture is switched to the request's culture for building and querying.
            // The finally block restores the saved culture even when an exception is thrown.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(request.Culture);
            List<string[]> retData = null;
            try
            {
                if (report == null)
                {
                    report = DeserializeReportRequest(request);
                    Log.Write(String.Format("Built report. {0} {1}", request.ReportType, request.ReportId));
                }

                string errorField;
                var headers = report.GetReportHeaders(false, request.SupportHotLinks, out errorField);
                if (errorField != null)
                {
                    throw new ToolControlException( new ConditionInfo( ConditionCodes.BadReportHeaders, ConditionLocations.ReportsAndQueries, GUIStrings.ReportsNoHeaders ) );
                }
                retData = dbConnection == null ? report.GetReportData(headers, request) : report.GetReportData(headers, request, dbConnection);
            }
            finally
            {
                // Restore the locale that the website is running under.
                Thread.CurrentThread.CurrentCulture = savedCulture;
            }

            return retData;
        }

        /// <summary>
        /// Adds missing template columns when a template exists, then always marks hotlink columns.
        /// </summary>
        private static void ForwardCompatibalizeNodes(WcfReportRequestData request, AbstractReport report, AbstractReport template)
        {
            if (template != null)
            {
                CompareNodes(report.RootNode, template.RootNode);
            }

            UpdateNodes(request, report.RootNode);
        }

        /// <summary>
        /// Walks the template tree level by level. Each template child without an equivalent child
        /// in the saved tree is unselected and appended to the saved node. Matching children that
        /// have children of their own are compared again one level down.
        /// </summary>
        private static void CompareNodes(ReportTreeNode reportNode, ReportTreeNode templateNode)
        {
            var trimmedNodesToMerge = new List<ReportTreeNode>();
            var nodesToDig = new List<ReportTreeNode>();
            // The children are taken as a snapshot before appending, so nodes added from the
            // template are not searched or descended into.
            var reportNodeChildrenList = reportNode.Children.ToList();

            foreach (var node in templateNode.Children)
            {
                if (!reportNodeChildrenList.Any(x => x.IsEquivalentNode(node)))
                {
                    Unselect(node);
                    trimmedNodesToMerge.Add(node);
                }
                else if (node.Children.Count > 0)
                {
                    nodesToDig.Add(node);
                }
            }

            reportNode.Children.AddRange(trimmedNodesToMerge, false);

            nodesToDig.ForEach(node =>
            {
                // The matching saved child is looked up by ColumnHeader here, not by
                // IsEquivalentNode. First throws if no child with that header exists.
                var reportChildNode = reportNodeChildrenList.First(x => x.ColumnHeader == node.ColumnHeader);
                CompareNodes(reportChildNode, node);
            });
        }

        /// <summary>
        /// Unselects the node and every column below it.
        /// </summary>
        private static void Unselect(ReportTreeNode node)
        {
            node.ColumnSelected = false;
            foreach (var child in node.Children)
            {
                Unselect(child);
            }
        }

        /// <summary>
        /// When the request supports hotlinks, every hotlink column at any depth becomes
        /// ColumnRequired. Other nodes are left unchanged, so nothing is ever set back to false
        /// here.
        /// </summary>
        private static void UpdateNodes(WcfReportRequestData request, ReportTreeNode rootNode)
        {
            foreach(var node in rootNode.Children)
            {
                if (request.SupportHotLinks && node.ColumnHeader.IsHotlink())
                {
                    node.ColumnRequired = true;
                }

                if (node.Children.Count > 0)
                {
                    UpdateNodes(request, node);
                }
            }
        }
    }

}
