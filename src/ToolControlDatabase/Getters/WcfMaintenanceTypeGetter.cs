/*
 * Lists maintenance types in id order. Each is named by the CustomText entry its CustomTextID
 * points to, in the UI culture's language column; a missing entry leaves DisplayName null.
 */
using System.Collections.Generic;
using System.Data.Common;
using ToolControlSystem.Wcf;

namespace ToolControlDatabase.Getters
{
    public class WcfMaintenanceTypeGetter : CustomTextGetter<WcfMaintenanceType>
    {
        public WcfMaintenanceTypeGetter(DbConnection connection) : base(connection)
        {
        }

        public List<WcfMaintenanceType> GetAll()
        {
            return Read("MaintenanceTypes", "CustomTextID", (id, name) => new WcfMaintenanceType { Id = id, DisplayName = name });
        }
    }
}
