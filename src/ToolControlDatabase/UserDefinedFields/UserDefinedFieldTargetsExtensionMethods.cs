using System;
using ToolControlSystem.Enums;

namespace ToolControlDatabase.UserDefinedFields
{
    public static class UserDefinedFieldTargetsExtensionMethods
    {
        /// <summary>
        /// The alias the reports give the target table: "t" for Tools, "tl" for the tool's home location.
        /// </summary>
        public static string GetUdfTargetTablePrefix(this UserDefinedFieldTargets target)
        {
            switch (target)
            {
                case UserDefinedFieldTargets.Tools:
                    return "t";
                case UserDefinedFieldTargets.ToolLocation:
                    return "tl";
                default:
                    throw new NotSupportedException(target.ToString());
            }
        }
    }
}
