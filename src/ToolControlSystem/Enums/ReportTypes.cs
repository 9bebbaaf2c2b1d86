namespace ToolControlSystem.Enums
{
    /// <summary>
    /// The thirteen reports. The short names are aliases that some reports use for their own type.
    /// </summary>
    public enum ReportTypes
    {
        AccessSummaryReport = 1,
        DeviceAccessReport,
        DeviceMaintenanceReport,
        EventHistoryReport,
        MasterToolInventoryReport,
        ToolInventoryReport,
        ToolMaintenanceReport,
        ToolStatusReport,
        ToolUsageReport,
        ToolsIssuedReport,
        ToolQuantityMonitorRestockReport,
        ToolQuantityMonitorReorderReport,
        ToolsInProcessReport,

        AccessSummary = AccessSummaryReport,
        MasterTool = MasterToolInventoryReport,
        ToolStatus = ToolStatusReport,
        ToolsInProcess = ToolsInProcessReport,
        ToolQuantityMonitorRestock = ToolQuantityMonitorRestockReport,
        ToolQuantityMonitorReorder = ToolQuantityMonitorReorderReport
    }
}
