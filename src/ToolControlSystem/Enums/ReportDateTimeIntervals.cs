namespace ToolControlSystem.Enums
{
    /// <summary>
    /// Days: within the last N days. OlderThanDays: more than N days ago.
    /// </summary>
    public enum ReportDateTimeIntervals
    {
        Days = 1,
        OlderThanDays = 2
    }
}
