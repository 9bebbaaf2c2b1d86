/*
 * Plain data holder pairing an employee's Id with its DisplayName.
 */
namespace ToolControlSystem.Wcf
{
    public class WcfEmployee
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
    }
}
