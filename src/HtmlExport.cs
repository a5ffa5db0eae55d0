/*
 * Wraps the library HTML exporter, which the wrapper owns until Dispose, exposes raw for property
 * editing, and uses to write a SectionDocument's inner document to a file path.
 */
using System;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class HtmlExport : IExport, IDisposable
  {
    private GrapeCity.ActiveReports.Export.Html.Section.HtmlExport _export = null;

    public HtmlExport()
    {
      _export = new GrapeCity.ActiveReports.Export.Html.Section.HtmlExport();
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
