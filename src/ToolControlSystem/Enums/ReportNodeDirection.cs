/*
 * Names the two directions, up and down, for a report node.
 */
namespace ToolControlSystem.Enums
{
    public enum ReportNodeDirection
    {
        Up,
        Down
    }
}
