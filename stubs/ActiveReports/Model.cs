// A plain stand-in for the reporting library: sections, controls and fields of a section report.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using GrapeCity.ActiveReports.Document.Section;

namespace GrapeCity.ActiveReports.Document.Section
{
  public enum SectionType { ReportHeader = 0, PageHeader = 1, GroupHeader = 2, Detail = 3, GroupFooter = 4, PageFooter = 5, ReportFooter = 6 }
}

namespace GrapeCity.ActiveReports
{
  /// <summary>A list that raises Changed after every insert, removal, replacement or clear.</summary>
  public class ChangeList<T> : Collection<T>
  {
    public event EventHandler Changed;

    protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
    protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
    protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
    protected override void ClearItems() { base.ClearItems(); OnChanged(); }
    protected virtual void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
  }
}

namespace GrapeCity.ActiveReports.Data
{
  public sealed class Field
  {
    public string Name { get; set; }
    public object Value { get; set; }

    public override string ToString() { return Name; }
  }

  public sealed class FieldCollection : ChangeList<Field>
  {
    /// <summary>Adds a field of that name, unless there is one already.</summary>
    public Field Add(string name)
    {
      if (this[name] != null)
        return this[name];
      var field = new Field { Name = name };
      Add(field);
      return field;
    }

    public Field this[string name] { get { return this.FirstOrDefault(f => f.Name == name); } }
  }
}

namespace GrapeCity.ActiveReports.SectionReportModel
{
  public enum SummaryType { None = 0, GrandTotal = 1, PageTotal = 2, SubTotal = 3, PageCount = 4 }

  public enum SummaryRunning { None = 0, Group = 1, All = 2 }

  public sealed class Parameter
  {
    public string Key { get; set; }

    public override string ToString() { return Key; }
  }

  public class Section : Component
  {
    public Section(SectionType type)
    {
      Type = type;
      Controls = new ControlCollection(this);
    }

    public string Name { get; set; }
    public SectionType Type { get; }
    /// <summary>In inches.</summary>
    public float Height { get; set; } = 0.25f;
    [Browsable(false)]
    public ControlCollection Controls { get; }

    public event EventHandler Format;

    internal void OnFormat() { Format?.Invoke(this, EventArgs.Empty); }
  }

  public sealed class GroupHeader : Section
  {
    public GroupHeader() : base(SectionType.GroupHeader) { }

    public string DataField { get; set; }
  }

  public sealed class ControlCollection : ChangeList<ARControl>
  {
    private readonly Section _parent;

    internal ControlCollection(Section parent) { _parent = parent; }

    protected override void InsertItem(int index, ARControl item)
    {
      item.Parent = _parent;
      base.InsertItem(index, item);
    }
  }

  public abstract class ARControl
  {
    public string Name { get; set; }
    public string DataField { get; set; }
    [Browsable(false)]
    public object Parent { get; internal set; }
    /// <summary>Place and size in inches, from the section's top left corner.</summary>
    public float Left { get; set; }
    public float Top { get; set; }
    public float Width { get; set; } = 1f;
    public float Height { get; set; } = 0.2f;
  }

  public sealed class TextBox : ARControl
  {
    private object _value;

    public string Text { get; set; }
    public string OutputFormat { get; set; }
    public SummaryType SummaryType { get; set; }
    public SummaryRunning SummaryRunning { get; set; }

    /// <summary>
    /// Setting Value sets Text to the value formatted with OutputFormat in the current culture's own
    /// number format, without user overrides. A string that reads as an invariant number is taken
    /// as that number when there is an OutputFormat.
    /// </summary>
    [Browsable(false)]
    public object Value
    {
      get { return _value; }
      set
      {
        _value = value;
        var culture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
        if (!string.IsNullOrEmpty(OutputFormat) && value is string s
          && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
          value = number;
        if (value is IFormattable formattable && !string.IsNullOrEmpty(OutputFormat))
          Text = formattable.ToString(OutputFormat, culture);
        else
          Text = Convert.ToString(value, culture);
      }
    }
  }

  public sealed class Picture : ARControl
  {
    [Browsable(false)]
    public Document.Drawing.Image Image { get; set; }
  }
}
