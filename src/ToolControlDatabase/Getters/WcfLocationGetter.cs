/*
 * Loads all locations in id order, giving each WcfLocation the raw Name as its DisplayName. It
 * reads over an open connection the caller owns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlDatabase.Getters
{
    public class WcfLocationGetter
    {
        readonly DbConnection mConnection;

        public WcfLocationGetter(DbConnection connection)
        {
            mConnection = connection;
        }

        public List<WcfLocation> GetAll()
        {
            var locations = new List<WcfLocation>();
            using (DbCommand command = DalFactory.GetDbCommand("SELECT ID, Name, LocationType FROM Locations ORDER BY ID", mConnection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader[1] as string;
                    // Convert.ToInt32 accepts whichever integer type the engine reads the columns
                    // as, for example Int64 or Int32.
                    locations.Add(new WcfLocation { Id = Convert.ToInt32(reader[0]), Name = name, DisplayName = name, LocationType = (LocationType)Convert.ToInt32(reader[2]) });
                }
            }
            return locations;
        }
    }
}
