/*
 * Comparison choices for report filters, each turned into its SQL operator by CompareString.
 */
namespace ToolControlSystem.Enums
{
    public enum ReportComparatorOptions
    {
        Equal = 0,
        NotEqual,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual
    }

    public static class ReportComparatorOptionsExtensionMethods
    {
        /// <summary>
        /// The SQL operator of the comparator.
        /// </summary>
        public static string CompareString(this ReportComparatorOptions option)
        {
            // Equal falls to the default branch, as does any undefined value, so both yield "=".
            // For example, GreaterThanOrEqual gives ">=", while (ReportComparatorOptions)9 gives
            // "=".
            switch (option)
            {
                case ReportComparatorOptions.NotEqual: return "<>";
                case ReportComparatorOptions.LessThan: return "<";
                case ReportComparatorOptions.LessThanOrEqual: return "<=";
                case ReportComparatorOptions.GreaterThan: return ">";
                case ReportComparatorOptions.GreaterThanOrEqual: return ">=";
                default: return "=";
            }
        }
    }
}
