// A plain stand-in for the reporting library: the viewer control that shows a document's pages.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GrapeCity.ActiveReports.Document;
using GrapeCity.Viewer.Common.Model;

namespace GrapeCity.Viewer.Common.Model
{
  public enum ViewType { SinglePage = 0, MultiPage = 1, Continuous = 2 }
}

namespace GrapeCity.ActiveReports.Viewer.Win
{
  /// <summary>The panel at the side listing the pages; a click goes to that page.</summary>
  public class TocPanel : Panel
  {
    private readonly Label _title = new Label { Dock = DockStyle.Top };
    internal readonly ListBox Pages = new ListBox { Dock = DockStyle.Fill };

    internal TocPanel()
    {
      Controls.Add(Pages);
      Controls.Add(_title);
    }

    public override string Text
    {
      get { return _title.Text; }
      set { _title.Text = value; }
    }
  }

  public class Viewer : UserControl
  {
    private const int Gap = 8;
    private readonly Panel _surface = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
    private readonly ToolStripDropDownButton _annotations = new ToolStripDropDownButton("Annotations");
    private SectionDocument _document;
    private int _currentPage = 1, _cols = 2, _rows = 1;
    private ViewType _viewType;

    public Viewer()
    {
      TableOfContents = new TocPanel { Dock = DockStyle.Left, Width = 100 };
      Toolbar = new ToolStrip { Dock = DockStyle.Top };
      Toolbar.Items.Add("Previous", null, (s, e) => CurrentPage--);
      Toolbar.Items.Add("Next", null, (s, e) => CurrentPage++);
      Toolbar.Items.Add(_annotations);
      Controls.Add(_surface);
      Controls.Add(TableOfContents);
      Controls.Add(Toolbar);
      _surface.Paint += (s, e) => PaintPages(e.Graphics);
      _surface.Resize += (s, e) => _surface.Invalidate();
      TableOfContents.Pages.SelectedIndexChanged += (s, e) => CurrentPage = TableOfContents.Pages.SelectedIndex + 1;
    }

    public SectionDocument Document
    {
      get { return _document; }
      set
      {
        if (_document != null)
          _document.Pages.Changed -= OnPagesChanged;
        _document = value;
        if (_document != null)
          _document.Pages.Changed += OnPagesChanged;
        _currentPage = 1;
        OnPagesChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>The viewer itself.</summary>
    public Viewer ReportViewer { get { return this; } }
    public TocPanel TableOfContents { get; }
    public ToolStrip Toolbar { get; }
    public bool AnnotationDropDownVisible { get { return _annotations.Available; } set { _annotations.Available = value; } }

    /// <summary>1-based, kept within the page count.</summary>
    public int CurrentPage
    {
      get { return _currentPage; }
      set
      {
        _currentPage = Math.Max(1, Math.Min(value, PageCount));
        if (TableOfContents.Pages.Items.Count >= _currentPage)
          TableOfContents.Pages.SelectedIndex = _currentPage - 1;
        _surface.Invalidate();
      }
    }

    public int MultiplePageCols { get { return _cols; } set { _cols = Math.Max(1, value); _surface.Invalidate(); } }
    public int MultiplePageRows { get { return _rows; } set { _rows = Math.Max(1, value); _surface.Invalidate(); } }
    public ViewType ViewType { get { return _viewType; } set { _viewType = value; _surface.Invalidate(); } }

    private int PageCount { get { return _document?.Pages.Count ?? 0; } }

    private void OnPagesChanged(object sender, EventArgs e)
    {
      TableOfContents.Pages.Items.Clear();
      // This stub fills the table of contents with one "Page n" entry per page, where the
      // library's panel lists the document's bookmarks.
      TableOfContents.Pages.Items.AddRange(Enumerable.Range(1, PageCount).Select(i => (object)("Page " + i)).ToArray());
      CurrentPage = _currentPage;
    }

    /// <summary>
    /// SinglePage: the current page; MultiPage: rows by columns of pages from it; Continuous: every
    /// page, one under another, as wide as the viewer.
    /// </summary>
    private void PaintPages(Graphics g)
    {
      var pages = _document?.Pages.ToList();
      var area = _surface.ClientRectangle;
      var scroll = Size.Empty;
      if (pages != null && ViewType == ViewType.Continuous)
      {
        float width = area.Width - 2 * Gap, y = Gap + _surface.AutoScrollPosition.Y;
        foreach (var page in pages)
        {
          float height = width * page.Height / page.Width;
          Fit(g, page, new RectangleF(Gap, y, width, height));
          y += height + Gap;
        }
        scroll = new Size(0, (int)(y - _surface.AutoScrollPosition.Y));
      }
      if (_surface.AutoScrollMinSize != scroll)
        _surface.AutoScrollMinSize = scroll;
      if (pages == null || ViewType == ViewType.Continuous)
        return;
      int cols = ViewType == ViewType.MultiPage ? _cols : 1, rows = ViewType == ViewType.MultiPage ? _rows : 1;
      float cellWidth = (float)area.Width / cols, cellHeight = (float)area.Height / rows;
      for (int i = 0; i < cols * rows && _currentPage - 1 + i < pages.Count; i++)
        Fit(g, pages[_currentPage - 1 + i], new RectangleF(i % cols * cellWidth + Gap, i / cols * cellHeight + Gap, cellWidth - 2 * Gap, cellHeight - 2 * Gap));
    }

    /// <summary>Draws the page as large as fits in the cell, centred.</summary>
    private static void Fit(Graphics g, Core.Document.Page page, RectangleF cell)
    {
      float scale = Math.Min(cell.Width / page.Width, cell.Height / page.Height);
      if (scale <= 0)
        return;
      var bounds = new RectangleF(cell.X + (cell.Width - page.Width * scale) / 2, cell.Y + (cell.Height - page.Height * scale) / 2,
        page.Width * scale, page.Height * scale);
      page.Draw(g, bounds);
      g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }
  }
}
