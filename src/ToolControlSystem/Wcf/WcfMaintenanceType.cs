/*
 * Plain data holder pairing a maintenance type's Id with its DisplayName.
 */
namespace ToolControlSystem.Wcf
{
    public class WcfMaintenanceType
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
    }
}
