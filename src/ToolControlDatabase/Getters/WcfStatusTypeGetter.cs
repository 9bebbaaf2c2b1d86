/*
 * Lists status types in id order, named through their NameTextID entry in CustomText for the UI
 * language; a row without an entry keeps a null DisplayName.
 */
using System.Collections.Generic;
using System.Data.Common;
using ToolControlSystem.Wcf;

namespace ToolControlDatabase.Getters
{
    public class WcfStatusTypeGetter : CustomTextGetter<WcfStatusType>
    {
        public WcfStatusTypeGetter(DbConnection connection) : base(connection)
        {
        }

        public List<WcfStatusType> GetAll()
        {
            return Read("StatusTypes", "NameTextID", (id, name) => new WcfStatusType { Id = id, DisplayName = name });
        }
    }
}
