using ToolControlSystem.Enums;

namespace ToolControlSystem.Wcf
{
    /// <summary>
    /// A user-defined field: its data type, its name and the table it belongs to.
    /// </summary>
    public class WcfUserDefinedField
    {
        public int ID { get; set; }
        public UserDefinedFieldDataTypes DataType { get; set; }
        public string NameText { get; set; }
        public UserDefinedFieldTargets TargetTable { get; set; }

        /// <summary>
        /// The target table's column that holds this field, e.g. "Udf3".
        /// </summary>
        public string GetUserDefinedColumnName()
        {
            return "Udf" + ID;
        }
    }
}
