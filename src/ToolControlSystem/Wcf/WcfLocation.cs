/*
 * Plain data holder for a location: Id, Name, DisplayName and LocationType.
 */
using ToolControlSystem.Enums;

namespace ToolControlSystem.Wcf
{
    public class WcfLocation
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public LocationType LocationType { get; set; }
    }
}
