namespace ToolControlSystem.Enums
{
    /// <summary>
    /// The table a user-defined field belongs to.
    /// </summary>
    public enum UserDefinedFieldTargets
    {
        Tools = 0,
        ToolLocation = 1,
        Employees = 2,
        MasterTools = 3
    }
}
