namespace ToolControlSystem.Enums
{
    /// <summary>
    /// The kinds of location that Locations.LocationType holds.
    /// </summary>
    public enum LocationType
    {
        Root = 0,
        Site = 1,
        Area = 2,
        Cabinet = 3,
        Crib = 4,
        Locker = 5,
        Drawer = 6
    }

    public static class LocationTypeExtensionMethods
    {
        /// <summary>
        /// True for the kinds of location that are devices (cabinets, cribs and lockers).
        /// </summary>
        public static bool IsDevice(this LocationType locationType)
        {
            return locationType == LocationType.Cabinet || locationType == LocationType.Crib || locationType == LocationType.Locker;
        }
    }
}
