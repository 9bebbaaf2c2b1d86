using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace ToolControlDatabase.Getters
{
    /// <summary>
    /// Reads rows of a table whose name is a CustomText entry (its id in column textIdColumn), with
    /// the text in the UI culture's language column.
    /// </summary>
    public abstract class CustomTextGetter<T>
    {
        readonly DbConnection mConnection;

        protected CustomTextGetter(DbConnection connection)
        {
            mConnection = connection;
        }

        protected List<T> Read(string table, string textIdColumn, Func<int, string, T> create)
        {
            string language = CustomTextLanguage.Column;
            var rows = new List<T>();
            using (DbCommand command = DalFactory.GetDbCommand($"SELECT x.ID, ct.{language} FROM {table} AS x LEFT JOIN CustomText AS ct ON ct.ID = x.{textIdColumn} ORDER BY x.ID", mConnection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    rows.Add(create(Convert.ToInt32(reader[0]), reader[1] as string));
            }
            return rows;
        }
    }

    public static class CustomTextLanguage
    {
        /// <summary>
        /// The CustomText column of the UI culture's language; "en" under the invariant culture,
        /// which has no column.
        /// </summary>
        public static string Column
        {
            get
            {
                string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return language == CultureInfo.InvariantCulture.TwoLetterISOLanguageName ? "en" : language;
            }
        }
    }
}
