/*
 * Turns a stored integer into the display text of an IssueBehavior value, using that enum's
 * TypeConverter under the current UI culture. The converter is looked up on first use and cached
 * for the life of the instance.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using GrapeCityInterface;
using ToolControlSystem.Enums;

namespace ToolControlReports
{
    [DataContract]
    public class IssueBehaviorReportDataConverter : IConvertReportData
    {
        private TypeConverter mIssueBehaviorConverter;
        public string ConvertReportData(object data, TimeZoneInfo timeZone)
        {
            // The data must be convertible to Int32; the cast to IssueBehavior does not check that
            // the number is a defined member.
            return IssueBehaviorConverter.ConvertToString(null, System.Globalization.CultureInfo.CurrentUICulture, (IssueBehavior)Convert.ToInt32(data));
        }

        public TypeConverter IssueBehaviorConverter
        {
            get
            {
                if (mIssueBehaviorConverter == null)
                {
                    mIssueBehaviorConverter = TypeDescriptor.GetConverter(typeof(IssueBehavior));
                }
                return mIssueBehaviorConverter;
            }
        }
    }
}
