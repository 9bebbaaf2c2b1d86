/*
 * Describes a failure as a code, a location and a user-facing message, bundled in ConditionInfo.
 * ToolControlException carries that bundle, and its Message is the condition's message. Each enum
 * here holds a single value.
 */
using System;

namespace ToolControlSystem
{
    public enum ConditionCodes
    {
        BadReportHeaders
    }

    public enum ConditionLocations
    {
        ReportsAndQueries
    }

    /// <summary>
    /// What went wrong, where, and the message for the user.
    /// </summary>
    public class ConditionInfo
    {
        public ConditionCodes Code { get; }
        public ConditionLocations Location { get; }
        public string Message { get; }

        public ConditionInfo(ConditionCodes code, ConditionLocations location, string message)
        {
            Code = code;
            Location = location;
            Message = message;
        }
    }

    public class ToolControlException : Exception
    {
        public ConditionInfo Condition { get; }

        /// <summary>
        /// The condition must not be null: its Message is read while the base constructor is
        /// called, so a null condition throws NullReferenceException.
        /// </summary>
        public ToolControlException(ConditionInfo condition) : base(condition.Message)
        {
            Condition = condition;
        }
    }
}
