using System;
using System.Linq;
using ToolControlSystem.Enums;

namespace ToolControlDatabase.Update
{
    public static class LocationTreeDb
    {
        /// <summary>
        /// A condition that holds where the location under that alias is a device, e.g.
        /// "aLoc.LocationType IN (3, 4, 5)".
        /// </summary>
        public static string GenerateToolStorageQueryFilterLocationTypes(string alias)
        {
            var deviceTypes = Enum.GetValues(typeof(LocationType)).Cast<LocationType>().Where(t => t.IsDevice()).Select(t => ((int)t).ToString());
            return $"{alias}.LocationType IN ({string.Join(", ", deviceTypes)})";
        }
    }
}
