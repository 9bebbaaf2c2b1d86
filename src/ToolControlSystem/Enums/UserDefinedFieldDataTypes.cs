namespace ToolControlSystem.Enums
{
    /// <summary>
    /// The data type of a user-defined field; List and Date name the same types as ListValue and DateTime.
    /// </summary>
    public enum UserDefinedFieldDataTypes
    {
        Text = 0,
        SmallText = 1,
        ListValue = 2,
        Bool = 3,
        DateTime = 4,
        Decimal = 5,
        Int = 6,

        List = ListValue,
        Date = DateTime
    }

    public static class UserDefinedFieldDataTypesExtensionMethods
    {
        /// <summary>
        /// The report column type that holds a field of this data type.
        /// </summary>
        public static ReportHeadersEnum GetReportHeaderType(this UserDefinedFieldDataTypes dataType)
        {
            switch (dataType)
            {
                case UserDefinedFieldDataTypes.Bool: return ReportHeadersEnum.UserDefinedFieldB;
                case UserDefinedFieldDataTypes.Date: return ReportHeadersEnum.UserDefinedFieldD;
                case UserDefinedFieldDataTypes.Int: return ReportHeadersEnum.UserDefinedFieldI;
                case UserDefinedFieldDataTypes.Decimal: return ReportHeadersEnum.UserDefinedFieldDec;
                default: return ReportHeadersEnum.UserDefinedFieldS;
            }
        }
    }
}
