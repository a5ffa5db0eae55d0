using System.IO;
using System.Xml;

namespace Autodesk.RenreDex.ReportControls.Tests
{
  /// <summary>Layouts in the stand-in's XML, and a document's text as a host reads it back.</summary>
  internal static class Helpers
  {
    public static XmlReader Layout(string body, string report = "")
    {
      return XmlReader.Create(new StringReader("<Report Name=\"Sales\" " + report + ">" + body + "</Report>"));
    }

    public static SectionReport Load(string body, string report = "")
    {
      var rpt = new SectionReport();
      rpt.LoadLayout(Layout(body, report));
      return rpt;
    }

    /// <summary>The document's lines through src's TextExport.</summary>
    public static string[] Texts(SectionDocument document)
    {
      var path = Path.GetTempFileName();
      using (var export = new TextExport())
        export.Export(document, path);
      return File.ReadAllLines(path);
    }
  }
}
