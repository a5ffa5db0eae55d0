/*
 * Names the seven kinds of report section, from ReportHeader to ReportFooter.
 */
namespace Autodesk.RenreDex.ReportControls
{
    public enum SectionType
    {
        ReportHeader = 0,
        PageHeader = 1,
        GroupHeader = 2,
        Detail = 3,
        GroupFooter = 4,
        PageFooter = 5,
        ReportFooter = 6
    }
}
