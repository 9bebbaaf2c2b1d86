/*
 * Reads each employee's id and display name from Employees, sorted by display name, over a
 * connection the caller supplies and must already have opened.
 */
using System.Collections.Generic;
using System.Data.Common;
using ToolControlSystem.Wcf;

namespace ToolControlDatabase
{
    public class EmployeeDb
    {
        readonly DbConnection mConnection;

        public EmployeeDb(DbConnection connection)
        {
            mConnection = connection;
        }

        public List<WcfEmployee> GetListOfAll()
        {
            var employees = new List<WcfEmployee>();
            using (DbCommand command = DalFactory.GetDbCommand("SELECT ID, DisplayName FROM Employees ORDER BY DisplayName", mConnection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    employees.Add(new WcfEmployee { Id = reader.GetInt32(0), DisplayName = reader[1] as string });
            }
            return employees;
        }
    }
}
