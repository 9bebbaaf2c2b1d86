namespace GrapeCityInterface
{
    /// <summary>
    /// A column of a section report.
    /// </summary>
    public interface IReportHeaderInfo
    {
        float Width { get; set; }
        string StaticName { get; }
        bool ReportHideColumn { get; set; }
        string GetLocalizedName();
    }
}
