/*
 * Contract for exporters that write a SectionDocument to a file.
 */
using GrapeCity.ActiveReports;

namespace Autodesk.RenreDex.ReportControls
{
    public interface IExport
    {
        object PropertyGridObject { get; }
        void Export(SectionDocument document, string filePath);
    }
}
