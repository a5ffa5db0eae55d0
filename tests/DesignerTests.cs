/*
 * Exercises the Designer control hosted in a shown form next to a Toolbox, driving it mostly
 * through simulated mouse events on its design surface. The constructor loads the same small
 * layout before each test and counts DesignerLoad raises, so every test starts from one loaded
 * report with a page header and a detail. The tests check four things: saving and rerunning the
 * layout through a SectionReport, action enabling against selection, lock and undo, events
 * reaching the host, and placing a control picked in the toolbox.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Autodesk.RenreDex.ReportControls.Tests
{
  /// <summary>
  /// A designer in a shown form, with this layout: the page header's "title" box at pixels 0-96 x
  /// 16-35, the detail's caption at 40-56 and its "amount" box at 96-192 x 56-75.
  /// </summary>
  public class DesignerTests : IDisposable
  {
    /// <summary>
    /// xUnit creates a new instance per test, so each test gets its own form, designer and toolbox.
    /// </summary>
    private readonly Form _form = new Form { Width = 800, Height = 600 };
    private readonly Designer _designer = new Designer();
    private readonly Toolbox _toolbox = new Toolbox();
    /// <summary>
    /// Counts DesignerLoad raises; the first test expects exactly one, from the constructor's
    /// LoadReport.
    /// </summary>
    private int _loads;

    public DesignerTests()
    {
      // Subscribed before LoadReport so that the constructor's own load is counted.
      _designer.DesignerLoad += (s, e) => _loads++;
      _form.Controls.Add(_designer);
      _form.Controls.Add(_toolbox);
      _form.Show();
      // Declares one field and one parameter besides the two sections; the field list in the
      // events test lists them in that order, amount then region.
      _designer.LoadReport(Helpers.Layout("<Field Name=\"amount\"/><Parameter Key=\"region\"/>"
        + "<Section Type=\"PageHeader\" Name=\"PH\"><TextBox Name=\"title\" Text=\"Sales\"/></Section>"
        + "<Section Type=\"Detail\" Name=\"Detail\" Height=\"1\"><TextBox Name=\"amount\" DataField=\"amount\" Left=\"1\"/></Section>"),
        DesignerReportType.Section);
    }

    public void Dispose() { _form.Dispose(); }

    /// <summary>
    /// Depends on the designer's control tree: its first child holds the design surface as its own
    /// first child and the field list as its second.
    /// </summary>
    private Control Surface { get { return _designer.Controls[0].Controls[0]; } }

    private static void Raise(Control control, string name, EventArgs e)
    {
      // Control's On* methods are protected, so reflection invokes them, which raises the public
      // event as real input would.
      typeof(Control).GetMethod("On" + name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }

    private void Click(int x, int y, string name = "MouseDown", MouseButtons button = MouseButtons.Left)
    {
      // The click count is 1 for MouseDown and 2 for any other name, so a MouseDoubleClick arrives
      // as a double click; x and y are surface pixels.
      Raise(Surface, name, new MouseEventArgs(button, name == "MouseDown" ? 1 : 2, x, y, 0));
    }

    [Fact]
    public void DesignerLoadsShowsAndSavesALayout()
    {
      var grid = new PropertyGrid();
      _designer.PropertyGrid = grid;
      _designer.Name = "Main";
      _designer.DrawGrid = false;
      _designer.LockControls = _designer.EnableScripting = _designer.ReportTabsVisible = _designer.ShowDataSourceIcon = _designer.EnablePreview = true;
      _designer.DesignerUnits = MeasurementUnits.Metric;
      // Point (100, 60) falls inside the amount box at 96-192 x 56-75, selecting it, which puts
      // that control in the assigned PropertyGrid.
      Click(100, 60);
      var saved = new StringWriter();
      // The saved XML is loaded into a new SectionReport and run, showing that the designer's
      // output is a runnable layout.
      using (var writer = XmlWriter.Create(saved))
        _designer.SaveReport(writer);
      var rpt = new SectionReport();
      rpt.LoadLayout(XmlReader.Create(new StringReader(saved.ToString())));
      int rows = 0;
      // FetchData sets amount on every call; EOF is false on the first call (rows 0) and true on
      // the second, so exactly one detail prints 7.
      rpt.FetchData += (s, e) => { rpt.GetField("amount").Value = 7; e.EOF = rows++ > 0; };
      rpt.Run(false);

      Assert.Equal(1, _loads);
      Assert.Equal("Main", _designer.Name);
      // IsDirty stays false: setting designer properties and selecting a control are not edits.
      Assert.Equal(new[] { false, true, true, true, true, true, false }, new[] { _designer.DrawGrid, _designer.LockControls, _designer.EnableScripting,
        _designer.ReportTabsVisible, _designer.ShowDataSourceIcon, _designer.EnablePreview, _designer.IsDirty });
      Assert.Equal("amount", ((GrapeCity.ActiveReports.SectionReportModel.ARControl)grid.SelectedObject).Name);
      Assert.Equal(new[] { "PH", "Detail" }, _designer.Report.Sections.Select(s => s.Name));
      Assert.Equal(new[] { "Sales", "7" }, Helpers.Texts(rpt.Document));
      // NewReport replaces the loaded layout with a blank report of page header, detail and page
      // footer.
      _designer.NewReport();
      Assert.Equal(new[] { SectionType.PageHeader, SectionType.Detail, SectionType.PageFooter }, _designer.Report.Sections.Select(s => s.Type).ToArray());
      // Loading as Rdl must fail with the library's ReportException, not another exception type.
      Assert.Throws<GrapeCity.ActiveReports.ReportException>(() => _designer.LoadReport(Helpers.Layout(""), DesignerReportType.Rdl));
    }

    [Fact]
    public void ActionsFollowTheSelectionLockAndUndoHistory()
    {
      // Sections[1] is the detail, holding only the amount box.
      var detail = _designer.Report.Sections[1];
      // With nothing selected, copy and alignment actions are disabled.
      Assert.False(_designer.QueryActionEnabled(DesignerAction.EditCopy));
      Assert.False(_designer.QueryActionEnabled(DesignerAction.FormatAlignLeft));
      _designer.ExecuteAction(DesignerAction.SelectAll);
      Assert.True(_designer.QueryActionEnabled(DesignerAction.EditDelete));
      // Locking controls disables delete, and executing delete anyway leaves the box in place.
      _designer.LockControls = true;
      Assert.False(_designer.QueryActionEnabled(DesignerAction.EditDelete));
      _designer.ExecuteAction(DesignerAction.EditDelete);
      Assert.Single(detail.Controls);
      _designer.LockControls = false;
      // Cut removes the box and empties the selection; undo then restores it and is itself an edit
      // history step.
      _designer.ExecuteAction(DesignerAction.EditCut);
      Assert.Empty(detail.Controls);
      Assert.Empty(_designer.SelectionItems);
      Assert.True(_designer.IsDirty);
      _designer.ExecuteAction(DesignerAction.EditUndo);
      Assert.Single(detail.Controls);
      // Clicking the detail caption makes the detail the paste target; the paste leaves two new
      // boxes, TextBox1 and TextBox2, selected beside the restored one, three in all.
      Click(10, 45);
      _designer.ExecuteAction(DesignerAction.EditPaste);
      Assert.Equal(new[] { "TextBox1", "TextBox2" }, _designer.SelectionItems);
      Assert.Equal(3, detail.Controls.Count);
      // Clearing the undo history disables undo.
      _designer.UndoManagerClear();
      Assert.False(_designer.QueryActionEnabled(DesignerAction.EditUndo));
      // The toggle turns DrawGrid off from its initial value in this fixture.
      _designer.ExecuteAction(DesignerAction.ToggleViewGrid);
      Assert.False(_designer.DrawGrid);

      // The Edit and Undo strips carry 5 and 1 items, and the lone undo item is disabled because
      // the history was just cleared; All yields 8 strips and no argument yields none.
      var strips = _designer.CreateToolStrips(DesignerToolStrips.Edit, DesignerToolStrips.Undo);
      Assert.Equal(new[] { 5, 1 }, strips.Select(s => s.Items.Count));
      Assert.False(strips[1].Items[0].Enabled);
      Assert.Equal(8, _designer.CreateToolStrips(DesignerToolStrips.All).Length);
      Assert.Empty(_designer.CreateToolStrips());
    }

    [Fact]
    public void SelectionAndEventsReachTheHost()
    {
      // SelectionChanged must fire once for each of the 5 selection changes below, and
      // DesignerMouseDown once for each of the 3 MouseDown clicks.
      int changes = 0, downs = 0, layouts = 0, exits = 0;
      _designer.SelectionChanged += (s, e) => changes++;
      _designer.DesignerMouseDown += (s, e) => downs++;
      _designer.LayoutChanged += (s, e) => layouts++;
      _designer.EditModeExit += (s, e) => exits++;
      var fields = (ListBox)_designer.Controls[0].Controls[1];
      // Gives the selected names and the selection count, for example "title/1".
      string Selected() => string.Join(",", _designer.SelectionItems) + "/" + _designer.Selection.Count;

      // Clicks at y 20, 45 and 400 hit the title box, the detail caption and empty surface; empty
      // space selects the report itself, named Sales by Helpers.Layout.
      Click(10, 20);
      Assert.Equal("title/1", Selected());
      Click(10, 45);
      Assert.Equal("Detail/1", Selected());
      Click(10, 400);
      Assert.Equal("Sales/1", Selected());
      // Picking a row in the field list selects that field or parameter: index 0 is amount, 1 is
      // region.
      fields.SelectedIndex = 0;
      Assert.Equal("amount/1", Selected());
      fields.SelectedIndex = 1;
      Assert.Equal("region/1", Selected());
      Assert.Equal(new[] { 5, 3 }, new[] { changes, downs });

      // A double click on the title opens an inline WinForms TextBox on the surface; Enter commits
      // its text to the report control and raises LayoutChanged and EditModeExit once each.
      Click(10, 20, "MouseDoubleClick");
      var editor = Surface.Controls.OfType<System.Windows.Forms.TextBox>().Single();
      editor.Text = "Revenue";
      Raise(editor, "KeyDown", new KeyEventArgs(Keys.Enter));
      Assert.Equal(new[] { 1, 1 }, new[] { layouts, exits });
      Assert.Equal("Revenue", ((TextBox)_designer.Report.Sections[0].Controls[0]).Text);

      // The context menu shows normally, but once a ContextMenuOpen handler sets Cancel it stays
      // hidden.
      var menu = Surface.ContextMenuStrip;
      menu.Show(Surface, 10, 10);
      Assert.True(menu.Visible);
      menu.Close();
      _designer.ContextMenuOpen += (s, e) => e.Cancel = true;
      menu.Show(Surface, 10, 10);
      Assert.False(menu.Visible);
    }

    [Fact]
    public void ControlPickedInTheToolboxIsAddedToTheReport()
    {
      // Linking the toolbox to the designer lets a picked item be placed by the next surface
      // click.
      _designer.Toolbox = _toolbox;
      var items = (ListBox)_toolbox.Controls[0].Controls[0];
      _toolbox.Name = "Tools";
      // Between BeginInit and EndInit the item list stays empty even after EnsureCategories;
      // EndInit fills it with TextBox and Picture.
      _toolbox.BeginInit();
      _toolbox.EnsureCategories();
      Assert.Empty(items.Items);
      _toolbox.EndInit();
      Assert.Equal(new[] { "TextBox", "Picture" }, items.Items.Cast<string>());
      // Reorder against the designer gives the order Picture, TextBox, so index 0 below picks
      // Picture.
      _toolbox.Reorder(_designer);
      _toolbox.SelectedCategory = "Default";
      _toolbox.Refresh();
      items.SelectedIndex = 0;
      // The surface click places Picture1 in the detail, selects it and clears the toolbox pick.
      Click(300, 100);

      Assert.Equal("Tools", _toolbox.Name);
      Assert.Equal(new[] { "Picture", "TextBox" }, items.Items.Cast<string>());
      Assert.Equal(new[] { "Picture1" }, _designer.SelectionItems);
      Assert.NotNull((Picture)_designer.Report.Sections[1].Controls[1]);
      Assert.Null(items.SelectedItem);
    }
  }
}
