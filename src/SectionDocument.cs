/*
 * Wraps a library section document, exposing its pages as a cached list of Page wrappers, along
 * with file load and save and its printer settings. The page cache is cleared whenever the
 * library's page collection changes and rebuilt on the next Pages read. Printer reads through the
 * parent's current inner document on every access, so it never holds its own copy of the settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.Versioning;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class SectionDocument : IDisposable
  {
    internal GrapeCity.ActiveReports.Document.SectionDocument _document;
    List<Page> _pages;

    public _InternalPrinter Printer;

    public SectionDocument(string name)
    {
      Printer = new _InternalPrinter(this);
      _document = new GrapeCity.ActiveReports.Document.SectionDocument(name);
      _document.Pages.Changed += OnDocumentPagesChanged;
    }

    internal SectionDocument(GrapeCity.ActiveReports.Document.SectionDocument document)
    {
      Printer = new _InternalPrinter(this);
      _document = document;
      _document.Pages.Changed += OnDocumentPagesChanged;
    }

    void OnDocumentPagesChanged(object sender, EventArgs e)
    {
      _pages = null;
    }

    public List<Page> Pages
    {
      get
      {
        // Each element is a new Page wrapper; the list is reused until a page change clears it.
        return _pages ?? (_pages = _document.Pages.Cast<GrapeCity.ActiveReports.Core.Document.Page>().Select(e => (Page)e).ToList());
      }
    }

    public void Load(string fileName)
    {
      _document.Load(fileName);
    }

    public void Save(string fileName, GrapeCity.ActiveReports.Interfaces.Export.RdfFormat fmt)
    {
      _document.Save(fileName, fmt);
    }

    public void Dispose()
    {
      _document.Dispose();
      _document = null;
    }

    [Obsolete("Internal class, use the SectionDocument.Printer field to access printer data instead")]
    public sealed class _InternalPrinter
    {
      SectionDocument _parent;
      /// <summary>
      /// The private constructor keeps code from building a printer without a parent document.
      /// </summary>
      private _InternalPrinter()
      {
      }

      internal _InternalPrinter(SectionDocument parent)
      {
        _parent = parent;
      }

      public string PrinterName
      {
        get
        {
          return _parent._document.Printer.PrinterName;
        }
        set
        {
          _parent._document.Printer.PrinterName = value;
        }
      }

      public PaperKind PaperKind
      {
        get
        {
          return _parent._document.Printer.PaperKind;
        }
        set
        {
          _parent._document.Printer.PaperKind = value;
        }
      }

      [SupportedOSPlatform("windows")]
      public PaperSize PaperSize
      {
        get
        {
          // Returns a new System.Drawing.Printing.PaperSize built from the library's name, width
          // and height, so changing it does not reach the document; assign it back through the
          // setter instead.
          return new PaperSize(_parent._document.Printer.PaperSize.PaperName, _parent._document.Printer.PaperSize.Width, _parent._document.Printer.PaperSize.Height);
        }
        set
        {
          // The value's name, width and height are copied into a new library paper size, and the
          // object passed in is not kept.
          _parent._document.Printer.PaperSize = new GrapeCity.ActiveReports.Printing.PaperSize(value.PaperName, value.Width, value.Height);
        }
      }
    }
  }
}
