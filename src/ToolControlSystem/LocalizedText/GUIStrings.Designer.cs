// Strongly typed access to GUIStrings.resx, in the form the resource designer writes.
namespace ToolControlSystem.LocalizedText {
    using System.Globalization;
    using System.Resources;

    public class GUIStrings {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("ToolControlSystem.LocalizedText.GUIStrings", typeof(GUIStrings).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AccessSummaryDescription {
            get { return ResourceManager.GetString("AccessSummaryDescription", resourceCulture); }
        }

        public static string DeletedItemsShow {
            get { return ResourceManager.GetString("DeletedItemsShow", resourceCulture); }
        }

        public static string DeviceAccessDescription {
            get { return ResourceManager.GetString("DeviceAccessDescription", resourceCulture); }
        }

        public static string DeviceMaintenanceDescription {
            get { return ResourceManager.GetString("DeviceMaintenanceDescription", resourceCulture); }
        }

        public static string Drawer {
            get { return ResourceManager.GetString("Drawer", resourceCulture); }
        }

        public static string EventHistoryDescription {
            get { return ResourceManager.GetString("EventHistoryDescription", resourceCulture); }
        }

        public static string False {
            get { return ResourceManager.GetString("False", resourceCulture); }
        }

        public static string FilteredBy {
            get { return ResourceManager.GetString("FilteredBy", resourceCulture); }
        }

        public static string Location {
            get { return ResourceManager.GetString("Location", resourceCulture); }
        }

        public static string NotFound {
            get { return ResourceManager.GetString("NotFound", resourceCulture); }
        }

        public static string Parent {
            get { return ResourceManager.GetString("Parent", resourceCulture); }
        }

        public static string ReportGroupingTotal {
            get { return ResourceManager.GetString("ReportGroupingTotal", resourceCulture); }
        }

        public static string ReportNoHeadersError {
            get { return ResourceManager.GetString("ReportNoHeadersError", resourceCulture); }
        }

        public static string ReportsNoHeaders {
            get { return ResourceManager.GetString("ReportsNoHeaders", resourceCulture); }
        }

        public static string RunTime {
            get { return ResourceManager.GetString("RunTime", resourceCulture); }
        }

        public static string ToolInventoryDescription {
            get { return ResourceManager.GetString("ToolInventoryDescription", resourceCulture); }
        }

        public static string ToolMaintenanceDescription {
            get { return ResourceManager.GetString("ToolMaintenanceDescription", resourceCulture); }
        }

        public static string ToolQuantityMonitorReorderReportDesc {
            get { return ResourceManager.GetString("ToolQuantityMonitorReorderReportDesc", resourceCulture); }
        }

        public static string ToolQuantityMonitorRestockReportDesc {
            get { return ResourceManager.GetString("ToolQuantityMonitorRestockReportDesc", resourceCulture); }
        }

        public static string ToolStatusDescription {
            get { return ResourceManager.GetString("ToolStatusDescription", resourceCulture); }
        }

        public static string ToolUsageDescription {
            get { return ResourceManager.GetString("ToolUsageDescription", resourceCulture); }
        }

        public static string ToolsInProcessReportDescription {
            get { return ResourceManager.GetString("ToolsInProcessReportDescription", resourceCulture); }
        }

        public static string ToolsIssuedDescription {
            get { return ResourceManager.GetString("ToolsIssuedDescription", resourceCulture); }
        }

        public static string True {
            get { return ResourceManager.GetString("True", resourceCulture); }
        }
    }
}
