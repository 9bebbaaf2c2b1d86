using System;

namespace GrapeCityInterface
{
    /// <summary>
    /// Turns a value read from the database into the text a report cell shows.
    /// </summary>
    public interface IConvertReportData
    {
        string ConvertReportData(object data, TimeZoneInfo timeZone);
    }
}
