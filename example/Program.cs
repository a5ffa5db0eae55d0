/*
 * Loads the sales layout that sits beside the program, binds it to the sales records in an XML
 * file, runs it once, and writes the run document in six formats into the folder named by the
 * first argument (or "exports" under the working directory), printing each file's path. It then
 * opens a window with the toolbox at the left, the designer on a second reading of the layout, and
 * the viewer on the document already run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Autodesk.RenreDex.ReportControls;

namespace ReportControls.Example
{
  /// <summary>
  /// Runs the sales report over its XML data, writes it through each export into the folder named
  /// on the command line, then shows the toolbox, the designer with the layout and the viewer.
  /// </summary>
  internal static class Program
  {
    [STAThread]
    private static void Main(string[] args)
    {
      var here = AppDomain.CurrentDomain.BaseDirectory;
      var layout = Path.Combine(here, "sales.xml");
      // CreateDirectory returns the folder whether or not it already existed, and FullName makes
      // the printed paths absolute.
      var output = Directory.CreateDirectory(args.Length > 0 ? args[0] : "exports").FullName;

      var report = new SectionReport();
      using (var reader = XmlReader.Create(layout))
        report.LoadLayout(reader);
      report.DataSource = new XMLDataSource { FileURL = Path.Combine(here, "sales-data.xml"), RecordsetPattern = "//sale" };
      report.Run(false);

      var exports = new IExport[] { new HtmlExport(), new PdfExport(), new RtfExport(), new TiffExport(), new XlsExport(), new TextExport() };
      // Each name belongs to the export at the same index, so the two arrays must keep the same
      // length and order.
      var names = new[] { "sales.html", "sales.pdf", "sales.rtf", "sales.tiff", "sales.xls", "sales.txt" };
      for (int i = 0; i < exports.Length; i++)
      {
        exports[i].Export(report.Document, Path.Combine(output, names[i]));
        ((IDisposable)exports[i]).Dispose();
        Console.WriteLine(Path.Combine(output, names[i]));
      }

      Application.EnableVisualStyles();
      var form = new Form { Text = "Report controls", Width = 1200, Height = 800 };
      var split = new SplitContainer { Dock = DockStyle.Fill };
      var toolbox = new Toolbox { Dock = DockStyle.Left, Width = 120 };
      var designer = new Designer { Dock = DockStyle.Fill };
      var viewer = new Viewer { Dock = DockStyle.Fill };
      split.Panel1.Controls.Add(designer);
      split.Panel2.Controls.Add(viewer);
      form.Controls.Add(split);
      form.Controls.Add(toolbox);
      split.SplitterDistance = 620;
      toolbox.EnsureCategories();
      designer.Toolbox = toolbox;
      using (var reader = XmlReader.Create(layout))
        designer.LoadReport(reader, DesignerReportType.Section);
      viewer.Document = report.Document;
      viewer.TableOfContents.Text = "Pages";
      Application.Run(form);
    }
  }
}
