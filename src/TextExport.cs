using System;
using System.IO;

namespace Autodesk.RenreDex.ReportControls
{
  /// <summary>
  /// Plain text export that rewrites line endings to the platform convention before writing the
  /// file.
  /// </summary>
  public sealed class TextExport : IExport, IDisposable
  {
    private GrapeCity.ActiveReports.Export.Xml.Section.TextExport _export;

    public TextExport()
    {
      _export = new GrapeCity.ActiveReports.Export.Xml.Section.TextExport();
      // The carriage return serves as the quote symbol so it can be stripped afterwards, leaving
      // unquoted fields without empty quote pairs.
      _export.QuotationMode = GrapeCity.ActiveReports.Export.Text.Page.QuotationMode.AutoQuote;
      _export.QuotationSymbol = '\r'; //Dummy, to prevent empty braces in output for no qouting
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
      using MemoryStream strm = new MemoryStream();

      // The export goes to memory first so the text can be post-processed before it reaches disk.
      _export.Export(document._document, strm);
      string text = _export.Encoding.GetString(strm.ToArray());
      // Removing every carriage return drops the quote symbols and also the CR half of any CRLF,
      // leaving bare LF line ends.
      text = text.Replace("\r", string.Empty);
      // On Windows each LF is restored to CRLF, so "a\r\n" becomes "a\n" and then "a\r\n" again.
      if (Environment.NewLine == "\r\n")
      {
        text = text.Replace("\n", "\r\n");
      }
      // Written back in the Encoding set on the exporter.
      File.WriteAllText(filePath, text, _export.Encoding);
    }
    
    /// <summary>
    /// Write-only; this controls how the exported bytes are decoded into text and how the file is
    /// written.
    /// </summary>
    public System.Text.Encoding Encoding
    {
      set
      {
        _export.Encoding = value;
      }
    }
  }
}
