// A plain stand-in for the reporting library: the report designer control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Model = GrapeCity.ActiveReports.SectionReportModel;

namespace GrapeCity.ActiveReports.Design
{
  public enum MeasurementUnits { Inches = 0 }

  public enum DesignerReportType { Section = 0 }

  public enum DesignerToolStrips { All = 0, Menu = 1, Report = 2, Edit = 3, Undo = 4, Zoom = 5, Format = 6, Layout = 7, Borders = 8 }

  public enum DesignerAction
  {
    /// <summary>
    /// The stub defines only these actions, and QueryActionEnabled returns false for any other
    /// value; the library's enum has many more, such as those for formatting and alignment.
    /// </summary>
    EditCut = 3, EditPaste = 4, EditCopy = 5, EditUndo = 6, EditDelete = 8, ToggleViewGrid = 15, NewReport = 71, SelectAll = 72
  }

  public delegate void SelectionChangedEventHandler();

  public delegate void ContextMenuOpenEventHandler(object sender, ContextMenuOpenArgs e);

  public delegate void LayoutChangedEventHandler(object sender, LayoutChangedArgs e);

  public delegate void EditModeExitEventHandler(object sender, EditModeExitEventArgs e);

  public class ContextMenuOpenArgs : EventArgs
  {
    public bool Cancel { get; set; }
  }

  public class LayoutChangedArgs : EventArgs { }

  public class EditModeExitEventArgs : EventArgs { }

  /// <summary>The steps that take back each change, newest on top.</summary>
  public sealed class UndoManager
  {
    internal readonly Stack<Action> Steps = new Stack<Action>();

    public void Clear() { Steps.Clear(); }
  }

  /// <summary>
  /// Paints each section as a band and each control as a box; a click selects, a double-click edits
  /// a text box in place, a right-click opens the edit menu unless ContextMenuOpen cancels it.
  /// </summary>
  public class Designer : UserControl
  {
    private const float Dpi = 96f;
    private const int Caption = 16;
    /// <summary>
    /// Menu, Zoom, Format and Borders have no entry here, so in this stub CreateToolStrips gives
    /// them empty strips, while the library's designer fills every strip it creates with its
    /// buttons.
    /// </summary>
    private static readonly Dictionary<DesignerToolStrips, DesignerAction[]> StripActions = new Dictionary<DesignerToolStrips, DesignerAction[]>
    {
      { DesignerToolStrips.Report, new[] { DesignerAction.NewReport } },
      { DesignerToolStrips.Edit, new[] { DesignerAction.EditCut, DesignerAction.EditCopy, DesignerAction.EditPaste, DesignerAction.EditDelete, DesignerAction.SelectAll } },
      { DesignerToolStrips.Undo, new[] { DesignerAction.EditUndo } },
      { DesignerToolStrips.Layout, new[] { DesignerAction.ToggleViewGrid } },
    };

    private readonly Panel _surface = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.AppWorkspace };
    private readonly ListBox _fields = new ListBox { Dock = DockStyle.Right, Width = 120 };
    private readonly List<ToolStripItem> _buttons = new List<ToolStripItem>();
    private readonly List<object> _selection = new List<object>();
    private SectionReport _report = SectionReport.CreateDefault();
    private List<XElement> _clipboard;
    private System.Windows.Forms.TextBox _editor;
    private bool _drawGrid = true;

    public Designer()
    {
      Controls.Add(_surface);
      Controls.Add(_fields);
      _surface.Paint += (s, e) => PaintSurface(e.Graphics);
      _surface.MouseDown += OnSurfaceMouseDown;
      _surface.MouseDoubleClick += (s, e) => BeginEdit(HitTest(e.Location) as Model.TextBox);
      _fields.SelectedIndexChanged += (s, e) => { if (_fields.SelectedItem != null) Select(_fields.SelectedItem); };
      _surface.ContextMenuStrip = new ContextMenuStrip();
      foreach (var action in StripActions[DesignerToolStrips.Edit].Concat(StripActions[DesignerToolStrips.Undo]))
        _surface.ContextMenuStrip.Items.Add(Button(new ToolStripMenuItem(action.ToString()), action));
      _surface.ContextMenuStrip.Opening += (s, e) =>
      {
        var args = new ContextMenuOpenArgs();
        ContextMenuOpen?.Invoke(this, args);
        e.Cancel = args.Cancel;
      };
      ShowReport();
    }

    public object ToolBoxItem { get; set; }
    public IList<object> Selection { get { return _selection.AsReadOnly(); } }
    public bool DrawGrid { get { return _drawGrid; } set { _drawGrid = value; _surface.Invalidate(); } }
    /// <summary>
    /// In this stub EnableScripting, ReportTabsVisible, ShowDataSourceIcon, DesignerUnits and
    /// EnablePreview are only stored and change nothing, unlike the library's designer, where they
    /// change what the designer shows or allows.
    /// </summary>
    public bool EnableScripting { get; set; }
    public bool LockControls { get; set; }
    public bool ReportTabsVisible { get; set; }
    public bool ShowDataSourceIcon { get; set; }
    public Toolbox.Toolbox Toolbox { get; set; }
    public PropertyGrid PropertyGrid { get; set; }
    public MeasurementUnits DesignerUnits { get; set; }
    public object Report { get { return _report; } }
    public bool EnablePreview { get; set; }
    public bool IsDirty { get; set; }
    public UndoManager UndoManager { get; } = new UndoManager();

    public event SelectionChangedEventHandler SelectionChanged;
    public event ContextMenuOpenEventHandler ContextMenuOpen;
    public event LayoutChangedEventHandler LayoutChanged;
    public event EditModeExitEventHandler EditModeExit;

    public void NewReport()
    {
      SetReport(SectionReport.CreateDefault());
    }

    /// <summary>Reads a section layout; other report types throw ReportException.</summary>
    public void LoadReport(XmlReader reader, DesignerReportType type)
    {
      if (type != DesignerReportType.Section)
        throw new ReportException("Only section reports can be designed: " + type);
      var report = new SectionReport();
      IO.Layout.Read(reader, report);
      SetReport(report);
    }

    public void SaveReport(XmlWriter writer)
    {
      IO.Layout.Write(writer, _report);
      IsDirty = false;
    }

    public bool QueryActionEnabled(DesignerAction action)
    {
      bool control = _selection.OfType<Model.ARControl>().Any();
      switch (action)
      {
        case DesignerAction.NewReport:
        case DesignerAction.SelectAll:
        case DesignerAction.ToggleViewGrid:
          return true;
        case DesignerAction.EditCopy:
          return control;
        case DesignerAction.EditCut:
        case DesignerAction.EditDelete:
          return control && !LockControls;
        case DesignerAction.EditPaste:
          return _clipboard != null && !LockControls;
        case DesignerAction.EditUndo:
          return UndoManager.Steps.Count > 0 && !LockControls;
        default:
          return false;
      }
    }

    /// <summary>Does what the action names when QueryActionEnabled allows it.</summary>
    public void ExecuteAction(DesignerAction action)
    {
      if (!QueryActionEnabled(action))
        return;
      var controls = _selection.OfType<Model.ARControl>().ToList();
      switch (action)
      {
        case DesignerAction.NewReport:
          NewReport();
          break;
        case DesignerAction.SelectAll:
          Select(_report.Sections.SelectMany(s => s.Controls).ToArray());
          break;
        case DesignerAction.ToggleViewGrid:
          DrawGrid = !DrawGrid;
          break;
        case DesignerAction.EditCopy:
        case DesignerAction.EditCut:
          _clipboard = controls.Select(IO.Layout.WriteControl).ToList();
          if (action == DesignerAction.EditCut)
            goto case DesignerAction.EditDelete;
          UpdateButtons();
          break;
        case DesignerAction.EditDelete:
          Change(() => controls.ForEach(c => ((Model.Section)c.Parent).Controls.Remove(c)));
          Select();
          break;
        case DesignerAction.EditPaste:
          var target = _selection.OfType<Model.Section>().FirstOrDefault() ?? controls.Select(c => (Model.Section)c.Parent).FirstOrDefault()
            ?? _report.Sections.First(s => s.Type == Document.Section.SectionType.Detail);
          var pasted = _clipboard.Select(IO.Layout.ReadControl).ToList();
          Change(() => pasted.ForEach(c => { c.Name = UniqueName(c.GetType().Name); target.Controls.Add(c); }));
          Select(pasted.ToArray());
          break;
        case DesignerAction.EditUndo:
          UndoManager.Steps.Pop()();
          Changed();
          Select();
          break;
      }
    }

    /// <summary>A strip for each one asked for (All: every strip), a button for each of its actions.</summary>
    public ToolStrip[] CreateToolStrips(DesignerToolStrips[] strips)
    {
      var kinds = strips.Contains(DesignerToolStrips.All)
        ? Enum.GetValues(typeof(DesignerToolStrips)).Cast<DesignerToolStrips>().Where(k => k != DesignerToolStrips.All) : strips;
      return kinds.Select(kind =>
      {
        var strip = new ToolStrip { Name = kind.ToString() };
        if (StripActions.TryGetValue(kind, out var actions))
          foreach (var action in actions)
            strip.Items.Add(Button(new ToolStripButton(action.ToString()), action));
        return strip;
      }).ToArray();
    }

    private ToolStripItem Button(ToolStripItem button, DesignerAction action)
    {
      button.Tag = action;
      button.Enabled = QueryActionEnabled(action);
      button.Click += (s, e) => ExecuteAction(action);
      _buttons.Add(button);
      return button;
    }

    private void UpdateButtons()
    {
      foreach (var button in _buttons)
        button.Enabled = QueryActionEnabled((DesignerAction)button.Tag);
    }

    private void SetReport(SectionReport report)
    {
      _report = report;
      UndoManager.Clear();
      IsDirty = false;
      ShowReport();
      Select();
    }

    private void ShowReport()
    {
      _fields.Items.Clear();
      _fields.Items.AddRange(_report.Fields.Cast<object>().Concat(_report.Parameters).ToArray());
      _surface.AutoScrollMinSize = new Size((int)(_report.PrintWidth * Dpi) + 1, Bands().Select(b => b.Item2.Bottom).DefaultIfEmpty(0).Max() + 1);
      _surface.Invalidate();
    }

    private void Select(params object[] items)
    {
      _selection.Clear();
      _selection.AddRange(items);
      if (PropertyGrid != null)
        PropertyGrid.SelectedObject = _selection.FirstOrDefault();
      UpdateButtons();
      _surface.Invalidate();
      SelectionChanged?.Invoke();
    }

    /// <summary>
    /// Keeps an undo step that puts back each section's controls and their texts, makes the change,
    /// then marks the layout changed.
    /// </summary>
    private void Change(Action change)
    {
      var sections = _report.Sections.Select(s => Tuple.Create(s, s.Controls.ToList())).ToList();
      var texts = sections.SelectMany(s => s.Item2).OfType<Model.TextBox>().Select(t => Tuple.Create(t, t.Text)).ToList();
      UndoManager.Steps.Push(() =>
      {
        foreach (var section in sections)
        {
          section.Item1.Controls.Clear();
          section.Item2.ForEach(section.Item1.Controls.Add);
        }
        texts.ForEach(t => t.Item1.Text = t.Item2);
      });
      change();
      Changed();
    }

    private void Changed()
    {
      IsDirty = true;
      ShowReport();
      LayoutChanged?.Invoke(this, new LayoutChangedArgs());
    }

    private string UniqueName(string kind)
    {
      var names = new HashSet<string>(_report.Sections.SelectMany(s => s.Controls).Select(c => c.Name));
      return Enumerable.Range(1, names.Count + 1).Select(i => kind + i).First(n => !names.Contains(n));
    }

    /// <summary>Each section's caption and body, in pixels on the surface.</summary>
    private IEnumerable<Tuple<Model.Section, Rectangle, Rectangle>> Bands()
    {
      int y = _surface.AutoScrollPosition.Y, width = (int)(_report.PrintWidth * Dpi);
      foreach (var section in _report.Sections)
      {
        var caption = new Rectangle(_surface.AutoScrollPosition.X, y, width, Caption);
        var body = new Rectangle(caption.X, caption.Bottom, width, (int)(section.Height * Dpi));
        yield return Tuple.Create(section, caption, body);
        y = body.Bottom;
      }
    }

    private static Rectangle Box(Model.ARControl c, Rectangle body)
    {
      return new Rectangle(body.X + (int)(c.Left * Dpi), body.Y + (int)(c.Top * Dpi), (int)(c.Width * Dpi), (int)(c.Height * Dpi));
    }

    /// <summary>The control under the point, else its section, else the report.</summary>
    private object HitTest(Point point)
    {
      foreach (var band in Bands())
      {
        if (!band.Item2.Contains(point) && !band.Item3.Contains(point))
          continue;
        return band.Item1.Controls.LastOrDefault(c => Box(c, band.Item3).Contains(point)) ?? (object)band.Item1;
      }
      return _report;
    }

    private void PaintSurface(Graphics g)
    {
      foreach (var band in Bands())
      {
        bool selected = _selection.Contains(band.Item1);
        g.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Control, band.Item2);
        g.DrawString(band.Item1.Name ?? band.Item1.Type.ToString(), Font, selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText, band.Item2);
        g.FillRectangle(Brushes.White, band.Item3);
        for (int x = band.Item3.X; DrawGrid && x < band.Item3.Right; x += (int)(Dpi / 4))
          for (int y = band.Item3.Y; y < band.Item3.Bottom; y += (int)(Dpi / 4))
            g.FillRectangle(Brushes.Gray, x, y, 1, 1);
        foreach (var c in band.Item1.Controls)
        {
          var box = Box(c, band.Item3);
          var text = c is Model.TextBox t ? t.Text ?? "[" + t.DataField + "]" : "Picture " + c.DataField;
          g.DrawString(text, Font, Brushes.Black, box);
          g.DrawRectangle(_selection.Contains(c) ? new Pen(SystemColors.Highlight, 2) : Pens.DarkGray, box);
        }
      }
    }

    /// <summary>
    /// Raises the designer's MouseDown; the left button adds the control picked in the toolbox where
    /// a section is clicked, else selects what is under the point.
    /// </summary>
    private void OnSurfaceMouseDown(object sender, MouseEventArgs e)
    {
      OnMouseDown(e);
      // In this stub a click only places or selects one item; controls cannot be dragged, resized
      // or selected several at once with the mouse, as they can be in the library's designer.
      if (e.Button != MouseButtons.Left)
        return;
      var hit = HitTest(e.Location);
      var band = Bands().FirstOrDefault(b => b.Item3.Contains(e.Location));
      var kind = Toolbox?.SelectedItem;
      if (kind != null && band != null && !LockControls)
      {
        // Only the name Picture gives a picture; any other toolbox name gives a text box that
        // shows that name, unlike the library, which adds the kind of control picked, such as a
        // label, a line or a check box.
        Model.ARControl ctrl = kind == "Picture" ? new Model.Picture() : (Model.ARControl)new Model.TextBox { Text = kind };
        ctrl.Name = UniqueName(kind);
        ctrl.Left = (e.X - band.Item3.X) / Dpi;
        ctrl.Top = (e.Y - band.Item3.Y) / Dpi;
        Change(() => band.Item1.Controls.Add(ctrl));
        Toolbox.ClearSelection();
        Select(ctrl);
      }
      else
        Select(hit);
    }

    private void BeginEdit(Model.TextBox textBox)
    {
      if (textBox == null || LockControls)
        return;
      var band = Bands().First(b => b.Item1 == textBox.Parent);
      _editor = new System.Windows.Forms.TextBox { Bounds = Box(textBox, band.Item3), Text = textBox.Text };
      _editor.Leave += (s, e) => EndEdit(textBox);
      _editor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) EndEdit(textBox); };
      _surface.Controls.Add(_editor);
      _editor.Focus();
    }

    private void EndEdit(Model.TextBox textBox)
    {
      var editor = _editor;
      if (editor == null)
        return;
      _editor = null;
      if (editor.Text != textBox.Text)
        Change(() => textBox.Text = editor.Text);
      _surface.Controls.Remove(editor);
      editor.Dispose();
      EditModeExit?.Invoke(this, new EditModeExitEventArgs());
    }
  }
}
