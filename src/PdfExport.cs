/*
 * Wraps the library PDF exporter, exposing it raw for property editing and writing a
 * SectionDocument's inner document to a file; Dispose releases the exporter and clears the field.
 */
using System;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class PdfExport : IExport, IDisposable
  {
    private GrapeCity.ActiveReports.Export.Pdf.Section.PdfExport _export = null;
    
    public PdfExport()
    {
      _export = new GrapeCity.ActiveReports.Export.Pdf.Section.PdfExport();
    }

    public object PropertyGridObject {   get {  return _export;  } }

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
