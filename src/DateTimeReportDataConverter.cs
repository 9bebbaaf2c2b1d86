using System;
using System.Runtime.Serialization;
using GrapeCityInterface;

namespace ToolControlReports
{
	/// <summary>
	/// This class is used convert UTC date times into date times for display in reports
	/// </summary>
	[DataContract]
	public class DateTimeReportDataConverter : IConvertReportData
	{
		[DataMember]
		public bool DateOnly { get; set; }

		public string ConvertReportData(object data, TimeZoneInfo timeZone)
		{
			DateTime dateTime = Convert.ToDateTime(data);

			// Date-only values are shown without a time-zone shift, so a stored date never moves
			// to the previous or next day.
			if (DateOnly)
			{
				return dateTime.ToString("d");
			}
			// The value is treated as UTC, and a DateTime of Local kind makes ConvertTimeFromUtc
			// throw. Both branches format with the current culture.
			return TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZone).ToString("G");
		}
	}
}
