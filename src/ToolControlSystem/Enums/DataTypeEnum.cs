namespace ToolControlSystem.Enums
{
    /// <summary>
    /// What EventLog.DataIDWas and DataIDIs refer to; stored in EventLog.DataType.
    /// </summary>
    public enum DataTypeEnum
    {
        None = 0,
        StatusType = 1
    }
}
