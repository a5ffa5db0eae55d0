/*
 * Runs section reports built from small XML layouts and checks the rendered text, feeding data
 * either through FetchData as an unbound host does or through an XMLDataSource over a temporary
 * file. Feed registers fields in DataInitialize and fills them one row per FetchData call. This
 * lets the other tests concentrate on grouping, running and group totals, culture-aware
 * formatting, pictures and the library's error type.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace Autodesk.RenreDex.ReportControls.Tests
{
  public class ReportTests
  {
    /// <summary>Feeds the rows through FetchData, as an unbound host does.</summary>
    private static void Feed(SectionReport rpt, params object[][] rows)
    {
      // Field names follow the first row's width, f0, f1 and so on; every row must have at least
      // that many values.
      var names = rows[0].Select((v, i) => "f" + i).ToArray();
      int next = 0;
      // next is reset at each DataInitialize so that a second Run of the same report feeds the
      // rows again from the start.
      rpt.DataInitialize += (s, e) => { next = 0; Array.ForEach(names, rpt.AddField); };
      rpt.FetchData += (s, e) =>
      {
        // Each call arrives with EOF already true; the handler clears it only after supplying a
        // row, so returning early ends the data.
        Assert.True(e.EOF);
        if (next == rows.Length)
          return;
        for (int i = 0; i < names.Length; i++)
          rpt.GetField(names[i]).Value = rows[next][i];
        next++;
        e.EOF = false;
      };
    }

    [Fact]
    public void UnboundReportPrintsTheValuesFedIn()
    {
      using var rpt = Helpers.Load("<Section Type=\"PageHeader\"><TextBox Text=\"Fruit\"/></Section>"
        + "<Section Type=\"Detail\"><TextBox DataField=\"f0\"/><TextBox DataField=\"f1\" Left=\"2\"/></Section>", "Orientation=\"Landscape\"");
      var events = "";
      rpt.ReportStart += (s, e) => events += "start ";
      rpt.DataInitialize += (s, e) => events += "init";
      Feed(rpt, new object[] { "apple", 3 }, new object[] { "pear", 5 });
      // A4 in landscape gives an 11.69 x 8.27 inch page.
      rpt.PageSettings.PaperKind = PaperKind.A4;
      rpt.PageSettings.Margins.Left = 0.5f;
      rpt.PrintWidth = 7;
      rpt.Run(false);

      // ReportStart fires before DataInitialize, each exactly once.
      Assert.Equal("start init", events);
      Assert.Equal(PageOrientation.Landscape, rpt.PageSettings.Orientation);
      var page = rpt.Document.Pages.Single();
      Assert.Equal(new[] { 11.69f, 8.27f }, new[] { page.Width, page.Height });
      // Each detail prints its two boxes on one text line, joined by a comma.
      Assert.Equal(new[] { "Fruit", "apple,3", "pear,5" }, Helpers.Texts(rpt.Document));
    }

    private static string DataFile()
    {
      var path = Path.GetTempFileName();
      // Two orders: the first has id 1, a name element and two tag children; the second has id 2
      // and no tags.
      File.WriteAllText(path, "<orders><order id=\"1\"><name>apple</name><tag/><tag/></order><order id=\"2\"><name>pear</name></order></orders>");
      return path;
    }

    [Fact]
    public void XmlBoundReportPrintsOneDetailPerRecord()
    {
      using var rpt = Helpers.Load("<Section Type=\"Detail\"><TextBox DataField=\"name\"/><TextBox DataField=\"id\" Left=\"2\"/></Section>");
      var source = new XMLDataSource { FileURL = DataFile(), RecordsetPattern = "//order" };
      rpt.DataSource = source;
      var seen = "";
      rpt.FetchData += (s, e) =>
      {
        // With a bound source, EOF arrives false for each record, and the source's position, node
        // list, fields and document can be read inside the handler.
        Assert.False(e.EOF);
        var ds = rpt.DataSource;
        seen += ds.CurrentPosition + "/" + ds.NodeList.Count + ":" + ds.Field("name", false) + ":"
          + ((XmlNodeList)ds.Field("tag", true)).Count + ":" + ds.Document.DocumentElement.Name + " ";
      };
      rpt.Run(false);

      // Positions are zero-based; name is an element and id an attribute, and Field finds both;
      // tag with asNodeList counts child elements, 2 then 0.
      Assert.Equal("0/2:apple:2:orders 1/2:pear:0:orders ", seen);
      Assert.Equal(new[] { "apple,1", "pear,2" }, Helpers.Texts(rpt.Document));
    }

    [Fact]
    public void FetchDataEofIsCopiedBackBothWays()
    {
      using var bound = Helpers.Load("<Section Type=\"Detail\"><TextBox DataField=\"name\"/></Section>");
      bound.DataSource = new XMLDataSource { FileURL = DataFile(), RecordsetPattern = "//order" };
      // Setting EOF true in a bound report stops it before any detail prints.
      bound.FetchData += (s, e) => e.EOF = true;
      bound.Run(false);
      using var unbound = Helpers.Load("<Section Type=\"Detail\"><TextBox Text=\"row\"/></Section>");
      // With no data source and no FetchData handler, no detail prints even though its box has
      // fixed text.
      unbound.Run(false);

      Assert.Empty(Helpers.Texts(bound.Document));
      Assert.Empty(Helpers.Texts(unbound.Document));
    }

    [Fact]
    public void SectionsAndControlsGroupAndTotal()
    {
      using var rpt = Helpers.Load("<Section Type=\"GroupHeader\" Name=\"GH\"><TextBox DataField=\"f0\"/></Section>"
        + "<Section Type=\"Detail\" Name=\"Detail\"><TextBox Name=\"item\" DataField=\"f1\"/><TextBox DataField=\"f2\" Left=\"2\"/>"
        + "<TextBox Name=\"running\" Left=\"4\"/><Picture Left=\"6\"/></Section>"
        + "<Section Type=\"GroupFooter\" Name=\"GF\"><TextBox Name=\"sub\" DataField=\"f2\" SummaryType=\"SubTotal\"/></Section>"
        + "<Section Type=\"ReportFooter\" Name=\"RF\"><TextBox DataField=\"f2\" SummaryType=\"GrandTotal\"/></Section>");
      // The rows form two groups: north with a 1 and b 2, and south with c 4.
      Feed(rpt, new object[] { "north", "a", 1 }, new object[] { "north", "b", 2 }, new object[] { "south", "c", 4 });
      var sections = rpt.Sections;
      var detail = sections[1];
      ((GroupHeader)sections[0]).DataField = "f0";
      var running = (TextBox)detail.Controls[2];
      running.DataField = "f2";
      running.SummaryType = SummaryType.GrandTotal;
      // The running grand total on the detail prints 1, 3, 7; the footer subtotal resets per
      // group, giving 3 then 4; the report footer totals 7. The empty Picture leaves the trailing
      // comma on each detail line.
      running.SummaryRunning = SummaryRunning.All;
      rpt.Run(false);

      Assert.Equal(new[] { "north", "a,1,1,", "b,2,3,", "3", "south", "c,4,7,", "4", "7" }, Helpers.Texts(rpt.Document));
      Assert.Equal(new[] { "GH", "Detail", "GF", "RF" }, sections.Select(s => s.Name));
      Assert.Equal(SectionType.Detail, detail.Type);
      Assert.True(sections.Contains(detail));
      Assert.Equal(1, sections.IndexOf(detail));
      Assert.Equal("Detail", detail.Controls[0].ParentSection.Name);
      Assert.Equal("f1", detail.Controls[0].DataField);
      // These wrapper casts yield null on a type mismatch instead of throwing, unlike the
      // GroupHeader cast below, which throws InvalidCastException.
      Assert.Null((Picture)detail.Controls[0]);
      Assert.Null((TextBox)detail.Controls[3]);
      // TryCast wraps a library object of the matching type and returns null for another type or
      // for null.
      var section = new GrapeCity.ActiveReports.SectionReportModel.Section(GrapeCity.ActiveReports.Document.Section.SectionType.Detail);
      Assert.NotNull(Section.TryCast(section));
      Assert.Null(Section.TryCast(new GrapeCity.ActiveReports.SectionReportModel.Picture()));
      Assert.NotNull(Picture.TryCast(new GrapeCity.ActiveReports.SectionReportModel.Picture()));
      Assert.Null(Picture.TryCast(new GrapeCity.ActiveReports.SectionReportModel.TextBox()));
      Assert.Null(ARControl.TryCast(section));
      Assert.Null(TextBox.TryCast(null));
      Assert.Throws<InvalidCastException>(() => (GroupHeader)detail);

      // The Sections collection reflects the report, so removing and clearing change the report's
      // own sections.
      sections.RemoveAt(0);
      Assert.Equal(3, sections.Count);
      Assert.Equal("Detail", sections[0].Name);
      sections.Clear();
      Assert.Empty(sections);
    }

    [Fact]
    public void FormatHandlersRunThenNumbersTakeTheCultureSeparators()
    {
      // Three rows in 4-inch details make two pages; the footer's PageCount prints as a plain 2
      // despite the format.
      using var rpt = Helpers.Load("<Section Type=\"Detail\" Height=\"4\"><TextBox DataField=\"f0\" OutputFormat=\"#,##0.00\"/></Section>"
        + "<Section Type=\"PageFooter\"><TextBox SummaryType=\"PageCount\" OutputFormat=\"#,##0.00\"/></Section>");
      Feed(rpt, new object[] { 1234.5 }, new object[] { 2.0 }, new object[] { 1e6 });
      // A cloned de-DE culture with an apostrophe group separator shows that formatting follows
      // the current culture: 1234.5 prints 1'234,50.
      var culture = (CultureInfo)CultureInfo.GetCultureInfo("de-DE").Clone();
      culture.NumberFormat.NumberGroupSeparator = "'";
      var saved = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = culture;
      try
      {
        int formats = 0;
        EventHandler count = (s, e) => formats++;
        rpt.Sections[0].Format += count;
        // The three details raise the detail section's Format three times; after the handler is
        // removed, a second run adds none.
        rpt.Sections[1].Format += (s, e) => { };
        rpt.Run(false);
        Assert.Equal(new[] { "1'234,50", "2,00", "2", "1'000'000,00", "2" }, Helpers.Texts(rpt.Document));
        Assert.Equal(3, formats);

        rpt.Sections[0].Format -= count;
        rpt.Run(false);
        Assert.Equal(3, formats);
        Assert.Equal("1.234,50", Helpers.Texts(rpt.Document)[0]);
      }
      finally
      {
        // Restored in finally so that a failing assertion cannot leave the culture changed for
        // other tests.
        Thread.CurrentThread.CurrentCulture = saved;
      }
    }

    [Fact]
    public void BitmapFieldValueLandsInPicture()
    {
      using var rpt = Helpers.Load("<Section Type=\"Detail\"><Picture/><TextBox DataField=\"f1\" Left=\"2\"/></Section>");
      var png = new MemoryStream();
      using (var drawn = new Bitmap(3, 2))
        drawn.Save(png, System.Drawing.Imaging.ImageFormat.Png);
      ((Picture)rpt.Sections[0].Controls[0]).DataField = "f0";
      Feed(rpt, new object[] { new Bitmap(png), 42 });
      rpt.Run(false);
      var html = Path.GetTempFileName();
      new HtmlExport().Export(rpt.Document, html);

      // The HTML export embeds the picture as a PNG data URI.
      Assert.Contains("src=\"data:image/png;base64,", File.ReadAllText(html));
      Assert.Contains(">42<", File.ReadAllText(html));
    }

    [Fact]
    public void ReportErrorsAreTheLibrarysOwn()
    {
      // Record.Exception returns the exception thrown, or null if none was thrown.
      Exception Error(Action action) => Record.Exception(action);
      var missingFile = Helpers.Load("<Section Type=\"Detail\"/>");
      missingFile.DataSource = new XMLDataSource { FileURL = "/nonexistent/data.xml", RecordsetPattern = "//r" };

      // An unknown section type, malformed XML, an unknown element and an unreadable data file all
      // surface as the library's ReportException; the data file error arises on Run, not when the
      // source is assigned.
      Assert.True(ExceptionChecker.IsReportException(Error(() => Helpers.Load("<Section Type=\"Nowhere\"/>"))));
      Assert.True(ExceptionChecker.IsReportException(Error(() => Helpers.Load("<Section"))));
      Assert.True(ExceptionChecker.IsReportException(Error(() => Helpers.Load("<Chart/>"))));
      Assert.True(ExceptionChecker.IsReportException(Error(() => missingFile.Run(false))));
      Assert.False(ExceptionChecker.IsReportException(new InvalidOperationException()));
    }
  }
}
