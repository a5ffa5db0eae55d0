/*
 * Wraps a library section report: page settings, sections, data source, fields, layout loading and
 * running, with the rendered document exposed as a SectionDocument. At construction each wrapper
 * subscribes to the library FetchData event and relays it through its own FetchData with wrapper
 * event data, copying EOF in both directions. TryCast keeps one wrapper per library report in a
 * weak table, so repeated casts share the same FetchData subscription and Document cache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class FetchEventArgs : EventArgs
  {
    public FetchEventArgs(bool eof)
    {
      EOF = eof;
    }

    /// <summary>
    /// Handlers set this to true to signal that no more rows follow; the value is copied back into
    /// the library event data.
    /// </summary>
    public bool EOF { get; set; }

  }

  public sealed class SectionReport: IDisposable
  {
    private readonly GrapeCity.ActiveReports.SectionReport _rpt;
    private readonly PageSettings _ps;
    private readonly WrappedSectionCollection _sections;
    // One wrapper a library report, so that casting it again does not subscribe to FetchData again.
    private static readonly ConditionalWeakTable<GrapeCity.ActiveReports.SectionReport, SectionReport> _wrappers = new ConditionalWeakTable<GrapeCity.ActiveReports.SectionReport, SectionReport>();
    private SectionDocument _doc;
    public event FetchEventHandler FetchData;
  
    public SectionReport()
    {
      _rpt = new GrapeCity.ActiveReports.SectionReport();
      _ps = new PageSettings(_rpt);
      _rpt.FetchData += OnARSectionFetchData;
      _sections = new WrappedSectionCollection(_rpt);
    }

    internal SectionReport(GrapeCity.ActiveReports.SectionReport rpt)
    {
      _rpt = rpt;
      _ps = new PageSettings(_rpt);
      _rpt.FetchData += OnARSectionFetchData;
      _sections = new WrappedSectionCollection(_rpt);
    }

    void OnARSectionFetchData(object sender, GrapeCity.ActiveReports.SectionReport.FetchEventArgs eArgs)
    {
      // Handlers see the library's EOF value; with no handlers the value is copied back unchanged.
      var e = new FetchEventArgs(eArgs.EOF);
      FetchData?.Invoke(sender, e);
      eArgs.EOF = e.EOF;
    }

    public void Dispose()
    {
      // The section collection is disposed before the report it was built from.
      _sections.Dispose();
      _rpt.Dispose();
    }

    public System.Collections.Generic.IList<Section> Sections
    {
      get
      {
        return _sections; 
      }
    }

    /// <summary>
    /// Tries to cast the parameter object to SectionReport
    /// </summary>
    /// <param name="o">The object to cast</param>
    /// <returns>On success - the object cast. On failure - null.</returns>
    public static SectionReport TryCast(object o)
    {
      var rpt = o as GrapeCity.ActiveReports.SectionReport;
      if (rpt == null)
        return null;
      // The same library report gives back the same wrapper.
      return _wrappers.GetValue(rpt, r => new SectionReport(r));
    }

    public SectionDocument Document
    {
      get
      {
        // One document wrapper, and so one page-change subscription, until the document changes
        // or the wrapper is disposed.
        if (_doc?._document != _rpt.Document)
          _doc = new SectionDocument(_rpt.Document);
        return _doc;
      }
    }

    public XMLDataSource DataSource
    {
      get
      {
        // Any data source that is not a library XML data source reaches the conversion as null.
        return (XMLDataSource)(_rpt.DataSource as GrapeCity.ActiveReports.Data.XMLDataSource);
      }
      set
      {
        // Stores the inner library data source held by the wrapper passed in.
        _rpt.DataSource = value._xlds;
      }
    }

    public PageSettings PageSettings
    {
      get
      {
        return _ps;
      }
    }
    public float PrintWidth
    {
      get
      {
        return _rpt.PrintWidth;
      }
      set
      {
        _rpt.PrintWidth = value;
      }
    }   

    public event EventHandler DataInitialize
    {
      add
      {
        _rpt.DataInitialize += value;
      }
      remove
      {
        _rpt.DataInitialize -= value;
      }
    }

    public event EventHandler ReportStart
    {
      add
      {
        _rpt.ReportStart += value;
      }
      remove
      {
        _rpt.ReportStart -= value;
      }
    }

    public void LoadLayout(XmlReader reader) 
    {
      _rpt.LoadLayout(reader);
    }

    public void Run(bool syncDocument)
    {
      _rpt.Run(syncDocument);
    }

    public void AddField(string fieldName) 
    {
      _rpt.Fields.Add(fieldName);
    }

    public Field GetField(string fieldName)
    {
      var f = _rpt.Fields[fieldName];
      // A name that the library field collection resolves to null gives null rather than a
      // wrapper.
      if (f == null)
        return null;
      return new Field(f);
    }
  }
}
