/*
 * Runs a two-page section report and checks its document: saving and reloading with printer
 * settings and drawing a page, the output of each export format, the Excel exporter's gap rows,
 * and the text exporter's decoding and encoding.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Autodesk.RenreDex.ReportControls.Tests
{
  public class DocumentTests
  {
    /// <summary>Two pages: a title and a value on each.</summary>
    private static SectionReport Run(string value = "1,5")
    {
      // The detail is 6 inches tall, so each printed row takes its own letter page, with Fruit at
      // the top and the value one inch lower.
      var rpt = Helpers.Load("<Section Type=\"Detail\" Height=\"6\"><TextBox Text=\"Fruit\"/><TextBox Text=\"" + value + "\" Top=\"1\"/></Section>");
      int rows = 0;
      // EOF is false for rows 0 and 1 and true on the third call, so two details print.
      rpt.FetchData += (s, e) => e.EOF = rows++ == 2;
      rpt.Run(false);
      return rpt;
    }

    [Fact]
    public void SavedDocumentLoadsBackWithItsPages()
    {
      using var rpt = Run();
      var file = Path.GetTempFileName();
      rpt.Document.Save(file, GrapeCity.ActiveReports.Interfaces.Export.RdfFormat.ARNet);
      using var loaded = new SectionDocument("copy");
      // Read before Load to show that a new document's page list is empty rather than null.
      var empty = loaded.Pages;
      loaded.Load(file);
      loaded.Printer.PrinterName = "Office";
      loaded.Printer.PaperKind = PaperKind.A4;
      loaded.Printer.PaperSize = new PaperSize("Card", 400, 600);

      Assert.Empty(empty);
      Assert.Equal(2, loaded.Pages.Count);
      // Pages are letter size in inches, 8.5 by 11.
      Assert.Equal(new[] { 8.5f, 11f }, new[] { loaded.Pages[1].Width, loaded.Pages[1].Height });
      Assert.Equal(Helpers.Texts(rpt.Document), Helpers.Texts(loaded));
      Assert.Equal(new object[] { "Office", PaperKind.A4, "Card", 400, 600 }, new object[] { loaded.Printer.PrinterName,
        loaded.Printer.PaperKind, loaded.Printer.PaperSize.PaperName, loaded.Printer.PaperSize.Width, loaded.Printer.PaperSize.Height });
      using var bitmap = new Bitmap(425, 550);
      using (var g = Graphics.FromImage(bitmap))
        loaded.Pages[0].Draw(g, new RectangleF(0, 0, 425, 550));
      Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(424, 549).ToArgb());
      Assert.Contains(Enumerable.Range(50, 50).SelectMany(x => Enumerable.Range(25, 10).Select(y => bitmap.GetPixel(x, y))), c => c.R < 128);
    }

    [Fact]
    public void EachExportWritesTheDocumentsContent()
    {
      using var rpt = Run();
      // These flags change the XLS output; the gap-row test shows that with defaults a blank row
      // appears for each vertical gap.
      var xls = new XlsExport { RemoveVerticalSpace = true, AutoRowHeight = true, UseCellMerging = false };
      IExport[] exports = { new HtmlExport(), new PdfExport(), new RtfExport(), new TiffExport(), xls, new TextExport() };
      var files = exports.Select(export =>
      {
        var file = Path.GetTempFileName();
        export.Export(rpt.Document, file);
        Assert.NotNull(export.PropertyGridObject);
        ((IDisposable)export).Dispose();
        // After Dispose, each export must throw NullReferenceException when reused.
        Assert.Throws<NullReferenceException>(() => export.Export(rpt.Document, file));
        return file;
      }).ToArray();

      // The HTML export places the value box absolutely, in inches, 1.5 in from the top.
      Assert.Contains("<div style=\"position:absolute;left:1in;top:1.5in;width:1in;height:0.2in\">1,5</div>", File.ReadAllText(files[0]));
      // The PDF text is read back with the external pdftotext tool, and its whitespace is
      // collapsed so layout spacing does not matter.
      var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", files[1] + " -") { RedirectStandardOutput = true, UseShellExecute = false });
      Assert.Equal("Fruit 1,5 Fruit 1,5", string.Join(" ", pdftotext.StandardOutput.ReadToEnd().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
      Assert.Contains("Fruit\\par\n1,5\\par\n\\page\nFruit", File.ReadAllText(files[2]));
      using (var tiff = Image.FromFile(files[3]))
        Assert.Equal(2, tiff.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page));
      // With RemoveVerticalSpace set, no blank rows separate Fruit from its value.
      Assert.Equal(new[] { "Fruit", "1,5", "Fruit", "1,5" }, Rows(files[4]));
      // The text export ends lines with a bare \n.
      Assert.Equal("Fruit\n1,5\nFruit\n1,5\n", File.ReadAllText(files[5]));
    }

    private static string[] Rows(string file)
    {
      return System.Xml.Linq.XDocument.Load(file).Descendants().Where(e => e.Name.LocalName == "Row").Select(e => e.Value).ToArray();
    }

    [Fact]
    public void XlsKeepsAnEmptyRowForEachGapUnlessRemoved()
    {
      using var rpt = Run();
      var file = Path.GetTempFileName();
      new XlsExport().Export(rpt.Document, file);

      // Default XLS settings keep one empty row for the gap between Fruit and the value an inch
      // below it.
      Assert.Equal(new[] { "Fruit", "", "1,5", "Fruit", "", "1,5" }, Rows(file));
    }

    [Fact]
    public void TextExportDecodesAndWritesWithItsEncodingAndLeavesNoCarriageReturn()
    {
      // The value holds an HTML entity and non-ASCII letters; the text export must decode &quot;
      // to a quote and write the letters in the chosen UTF-16 encoding.
      using var rpt = Run("Grüße, &quot;x&quot;");
      var file = Path.GetTempFileName();
      new TextExport { Encoding = Encoding.Unicode }.Export(rpt.Document, file);

      Assert.Equal("Fruit\nGrüße, \"x\"\nFruit\nGrüße, \"x\"\n", File.ReadAllText(file, Encoding.Unicode));
    }
  }
}
