namespace ToolControlSystem.Enums
{
    /// <summary>
    /// The tool status ids that StatusTypes holds.
    /// </summary>
    public enum ToolStatuses
    {
        Available = 1,
        Damaged = 2,
        Lost = 3,
        InCalibration = 4,
        InRepair = 5,
        InTransit = 6
    }

    public static class ToolStatusesExtensionMethods
    {
        /// <summary>
        /// True for the statuses a tool holds while it is in process (Tools In Process).
        /// </summary>
        public static bool IsToolProcessStatus(this ToolStatuses status)
        {
            return status == ToolStatuses.InCalibration || status == ToolStatuses.InRepair || status == ToolStatuses.InTransit;
        }
    }
}
