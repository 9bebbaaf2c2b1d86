/*
 * GetAll and GetByPrimaryKey share one query. It joins each field to its CustomText name in the UI
 * culture's language column and skips rows flagged Deleted. Passing an id adds a parameter-bound
 * equality condition. Results come back in id order over the caller's open connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControlDatabase.Getters
{
    /// <summary>
    /// The user-defined fields that are not deleted, named in the UI culture's language.
    /// </summary>
    public class WcfUserDefinedFieldGetter
    {
        readonly DbConnection mConnection;

        public WcfUserDefinedFieldGetter(DbConnection connection)
        {
            mConnection = connection;
        }

        public List<WcfUserDefinedField> GetAll()
        {
            return Read(null);
        }

        /// <summary>
        /// The field, or null when it is deleted or never was.
        /// </summary>
        public WcfUserDefinedField GetByPrimaryKey(int id)
        {
            // FirstOrDefault gives the first row read, or null when none matched.
            return Read(id).FirstOrDefault();
        }

        List<WcfUserDefinedField> Read(int? id)
        {
            string language = CustomTextLanguage.Column;
            var fields = new List<WcfUserDefinedField>();
            // The language column is spliced into the SQL text because a column name cannot be a
            // parameter. The id condition is added only when an id is given, so Read(7) adds "AND
            // udf.ID = @id".
            using (DbCommand command = DalFactory.GetDbCommand($@"SELECT udf.ID, udf.DataType, ct.{language}, udf.TargetTable
                FROM UserDefinedFields AS udf LEFT JOIN CustomText AS ct ON ct.ID = udf.NameTextID
                WHERE udf.Deleted = 0 {(id == null ? "" : "AND udf.ID = @id")} ORDER BY udf.ID", mConnection))
            {
                // The parameter is added under the same condition that put @id into the text, so
                // placeholder and parameter always appear together.
                if (id != null)
                    command.Parameters.Add(DalFactory.GetDbParameter("@id", SqlDbType.Int, id));
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        fields.Add(new WcfUserDefinedField
                        {
                            ID = Convert.ToInt32(reader[0]),
                            DataType = (UserDefinedFieldDataTypes)Convert.ToInt32(reader[1]),
                            NameText = reader[2] as string,
                            TargetTable = (UserDefinedFieldTargets)Convert.ToInt32(reader[3])
                        });
                    }
                }
            }
            return fields;
        }
    }
}
