/*
 * Wraps the library Excel exporter, which is exposed raw for property editing; a few layout
 * options are set through write-only properties, and the file format can be read. Export writes a
 * SectionDocument's inner document to a file path, and Dispose releases the exporter and clears
 * the field.
 */
using System;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class XlsExport : IExport, IDisposable
  {
    private GrapeCity.ActiveReports.Export.Excel.Section.XlsExport _export;

    public XlsExport()
    {
      _export = new GrapeCity.ActiveReports.Export.Excel.Section.XlsExport();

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

    //https://helpcentral.componentone.com/nethelp/ar10/Net/WebHelp/O_C1_ActiveReports_Export_Excel_Section_XlsExport_RemoveVerticalSpace.htm
    public bool RemoveVerticalSpace 
    { 
      set
      {
        _export.RemoveVerticalSpace = value;
      } 
    }

    public bool AutoRowHeight
    {
      set
      {
        _export.AutoRowHeight = value;
      }
    }

    public bool UseCellMerging
    {
      set
      {
        _export.UseCellMerging = value;
      }
    }

    public GrapeCity.ActiveReports.Export.Excel.Section.FileFormat FileFormat
    {
      // Read-only here; a different format can only be set on the exporter itself, for example
      // through PropertyGridObject.
      get
      {
        return _export.FileFormat;
      }
    }
  }
}
