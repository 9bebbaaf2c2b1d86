/*
 * The file formats a report attachment can take.
 */
namespace ToolControlSystem.Enums
{
    public enum ReportAttachmentTypes
    {
        Excel,
        Rtf,
        Html,
        Tiff,
        Txt,
        Pdf
    }
}
