using System.Data;
using System.Data.Common;

namespace ToolControlDatabase.Update
{
    public class ServiceParametersDb
    {
        readonly DbConnection mConnection;

        public ServiceParametersDb(DbConnection connection)
        {
            mConnection = connection;
        }

        /// <summary>
        /// The titles configured for the tools' two fixed user-defined fields (User01, User02);
        /// null where none is set.
        /// </summary>
        public string[] GetUserDefinedFieldTitles()
        {
            return new[] { GetValue("UserDefinedField1Title"), GetValue("UserDefinedField2Title") };
        }

        string GetValue(string name)
        {
            using (DbCommand command = DalFactory.GetDbCommand("SELECT Value FROM ServiceParameters WHERE Name = @name", mConnection))
            {
                command.Parameters.Add(DalFactory.GetDbParameter("@name", SqlDbType.NVarChar, name));
                return command.ExecuteScalar() as string;
            }
        }
    }
}
