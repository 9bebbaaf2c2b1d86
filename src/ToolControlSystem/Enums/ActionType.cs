namespace ToolControlSystem.Enums
{
    /// <summary>
    /// Event log actions; the values are EventLog.ActionID and EventLogActions.ActionID.
    /// </summary>
    public enum ActionType
    {
        IssuedTo = 1,
        ReturnedFrom = 2,
        StatusApplied = 3,
        DeviceAccess = 2099
    }
}
