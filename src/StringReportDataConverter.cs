/*
 * Renders any report value through Convert.ToString, so null becomes an empty string.
 */
using System;
using System.Runtime.Serialization;
using GrapeCityInterface;

namespace ToolControlReports
{
	[DataContract]
	public class StringReportDataConverter : IConvertReportData
	{
		public string ConvertReportData(object data, TimeZoneInfo timeZone)
		{
			return Convert.ToString(data);
		}
	}
}
