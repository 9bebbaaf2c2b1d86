/*
 * Formats a report value as uppercase hexadecimal with no prefix or padding, so 255 becomes FF.
 */
using System;
using System.Runtime.Serialization;
using GrapeCityInterface;

namespace ToolControlReports
{
	[DataContract]
	public class HexStringReportDataConverter : IConvertReportData
	{
		public string ConvertReportData(object data, TimeZoneInfo timeZone)
		{
			return Convert.ToInt32(data).ToString("X");
		}
	}
}
