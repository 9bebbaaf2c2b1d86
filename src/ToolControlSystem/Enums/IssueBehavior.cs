namespace ToolControlSystem.Enums
{
    /// <summary>
    /// How a master tool's tools are issued; stored as an int in MasterTools.IssueBehavior.
    /// </summary>
    public enum IssueBehavior
    {
        Single = 0,
        Consumable = 1,
        Bulk = 2,
        BulkNotRequireIssuing = 3
    }
}
