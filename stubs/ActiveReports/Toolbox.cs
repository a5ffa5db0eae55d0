// A plain stand-in for the reporting library: the toolbox that lists the control kinds to add.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GrapeCity.ActiveReports.Design.Toolbox
{
  public class Toolbox : UserControl, ISupportInitialize
  {
    private readonly Dictionary<string, List<string>> _categories = new Dictionary<string, List<string>>();
    private readonly ListBox _items = new ListBox { Dock = DockStyle.Fill };
    private readonly Label _title = new Label { Dock = DockStyle.Top };
    private string _category;
    private bool _initializing;

    public Toolbox()
    {
      Controls.Add(_items);
      Controls.Add(_title);
    }

    /// <summary>Shows that category's items.</summary>
    public string SelectedCategory
    {
      get { return _category; }
      set { _category = value; Refresh(); }
    }

    /// <summary>Makes the default category, with the control kinds, when none exists.</summary>
    public void EnsureCategories()
    {
      if (_categories.Count == 0)
      {
        _categories["Default"] = new List<string> { "TextBox", "Picture" };
        _category = _category ?? "Default";
      }
      Refresh();
    }

    /// <summary>Sorts the items by name for the designer given.</summary>
    public void Reorder(Designer designer)
    {
      foreach (var items in _categories.Values)
        items.Sort();
      Refresh();
    }

    /// <summary>Lists the selected category's items, unless between BeginInit and EndInit.</summary>
    public override void Refresh()
    {
      if (!_initializing)
      {
        _title.Text = _category;
        _items.Items.Clear();
        if (_category != null && _categories.TryGetValue(_category, out var items))
          _items.Items.AddRange(items.ToArray());
      }
      base.Refresh();
    }

    public void BeginInit() { _initializing = true; }

    public void EndInit()
    {
      _initializing = false;
      Refresh();
    }

    /// <summary>The control kind picked, which the designer adds where a section is clicked.</summary>
    internal string SelectedItem { get { return _items.SelectedItem as string; } }

    internal void ClearSelection() { _items.ClearSelected(); }
  }
}
