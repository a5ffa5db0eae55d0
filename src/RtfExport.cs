/*
 * Wraps the library RTF exporter, exposing it raw for property editing and writing a
 * SectionDocument's inner document to a file path; Dispose releases the exporter and clears the
 * field.
 */
using System;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class RtfExport : IExport, IDisposable
  {
    private GrapeCity.ActiveReports.Export.Word.Section.RtfExport _export;

    public RtfExport()
    {
      _export = new GrapeCity.ActiveReports.Export.Word.Section.RtfExport();
    }

    public object PropertyGridObject 
    { 
      get 
      {
        return _export;
      } 
    }

    public void Dispose()
    {
      _export.Dispose();
      _export = null;
    }

    public void Export(SectionDocument document, string filePath)
    {
      _export.Export(document._document, filePath);
    }
  }
}
