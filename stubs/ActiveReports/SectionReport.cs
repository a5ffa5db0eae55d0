// A plain stand-in for the reporting library: the section report, its page settings and errors.
using System;
using System.Drawing.Printing;
using System.Xml;
using GrapeCity.ActiveReports.Data;
using GrapeCity.ActiveReports.Document.Section;
using GrapeCity.ActiveReports.SectionReportModel;

namespace GrapeCity.ActiveReports
{
  public class ReportException : Exception
  {
    public ReportException(string message, Exception inner = null) : base(message, inner) { }
  }

  public enum PageOrientation { Default = -1, Portrait = 1, Landscape = 2 }

  /// <summary>Sizes in inches.</summary>
  public sealed class PageSettings
  {
    public PageOrientation Orientation { get; set; } = PageOrientation.Default;
    public float PaperWidth { get; set; } = 8.5f;
    public float PaperHeight { get; set; } = 11f;
    public PageMargins Margins { get; } = new PageMargins();

    /// <summary>Sets the paper's width and height for the kinds it knows.</summary>
    public PaperKind PaperKind
    {
      get { return _paperKind; }
      set
      {
        _paperKind = value;
        switch (value)
        {
          case PaperKind.Letter: PaperWidth = 8.5f; PaperHeight = 11f; break;
          case PaperKind.Legal: PaperWidth = 8.5f; PaperHeight = 14f; break;
          case PaperKind.A4: PaperWidth = 8.27f; PaperHeight = 11.69f; break;
          case PaperKind.A3: PaperWidth = 11.69f; PaperHeight = 16.54f; break;
        }
      }
    }
    private PaperKind _paperKind = PaperKind.Letter;

    internal float PageWidth { get { return Orientation == PageOrientation.Landscape ? PaperHeight : PaperWidth; } }
    internal float PageHeight { get { return Orientation == PageOrientation.Landscape ? PaperWidth : PaperHeight; } }
  }

  public sealed class PageMargins
  {
    public float Left { get; set; } = 1f;
    public float Right { get; set; } = 1f;
    public float Top { get; set; } = 0.5f;
    public float Bottom { get; set; } = 0.5f;
  }

  public class SectionReport : IDisposable
  {
    public sealed class FetchEventArgs : EventArgs
    {
      public bool EOF { get; set; }
    }

    public delegate void FetchEventHandler(object sender, FetchEventArgs eArgs);

    public SectionReport()
    {
      Document = new Document.SectionDocument("Report");
    }

    public event FetchEventHandler FetchData;
    public event EventHandler ReportStart;
    public event EventHandler DataInitialize;

    public ChangeList<SectionReportModel.Section> Sections { get; } = new ChangeList<SectionReportModel.Section>();
    public FieldCollection Fields { get; } = new FieldCollection();
    public ChangeList<Parameter> Parameters { get; } = new ChangeList<Parameter>();
    public object DataSource { get; set; }
    public PageSettings PageSettings { get; } = new PageSettings();
    /// <summary>In inches.</summary>
    public float PrintWidth { get; set; } = 6.5f;
    public Document.SectionDocument Document { get; }

    /// <summary>Replaces the layout with the one read; throws ReportException for one it cannot read.</summary>
    public void LoadLayout(XmlReader reader)
    {
      // This stub reads only its own Report XML, through Layout.Read, while the library's
      // LoadLayout reads RPX layout files.
      IO.Layout.Read(reader, this);
    }

    public void Run(bool syncDocument)
    {
      ReportStart?.Invoke(this, EventArgs.Empty);
      DataInitialize?.Invoke(this, EventArgs.Empty);
      foreach (var section in Sections)
      {
        foreach (var ctrl in section.Controls)
          AddMissingField(ctrl.DataField);
        AddMissingField((section as GroupHeader)?.DataField);
      }
      new Engine(this).Run();
    }

    private void AddMissingField(string name)
    {
      if (!string.IsNullOrEmpty(name) && Fields[name] == null)
        Fields.Add(name);
    }

    /// <summary>Raises FetchData and answers whether a record was fetched.</summary>
    internal bool Fetch(bool eof)
    {
      var args = new FetchEventArgs { EOF = eof };
      FetchData?.Invoke(this, args);
      return !args.EOF;
    }

    public void Dispose()
    {
      foreach (var section in Sections)
        section.Dispose();
      Document.Dispose();
    }

    /// <summary>A new report has a page header, a detail and a page footer.</summary>
    internal static SectionReport CreateDefault()
    {
      var report = new SectionReport();
      report.Sections.Add(new SectionReportModel.Section(SectionType.PageHeader) { Name = "PageHeader" });
      report.Sections.Add(new SectionReportModel.Section(SectionType.Detail) { Name = "Detail", Height = 1f });
      report.Sections.Add(new SectionReportModel.Section(SectionType.PageFooter) { Name = "PageFooter" });
      return report;
    }
  }
}
