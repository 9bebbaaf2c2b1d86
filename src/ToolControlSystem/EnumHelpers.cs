using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolControlSystem
{
    public static class EnumHelpers
    {
        /// <summary>
        /// The values of the enum for which the predicate holds.
        /// </summary>
        public static IEnumerable<T> ValuesWhereTrue<T>(Func<T, bool> predicate) where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Where(predicate);
        }
    }
}
