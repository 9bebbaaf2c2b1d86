/*
 * Plain data holder pairing a status type's Id with its DisplayName.
 */
namespace ToolControlSystem.Wcf
{
    public class WcfStatusType
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
    }
}
