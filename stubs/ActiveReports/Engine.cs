// A plain stand-in for the reporting library: the run that prints a report's sections onto pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GrapeCity.ActiveReports.Core.Document;
using GrapeCity.ActiveReports.Data;
using GrapeCity.ActiveReports.Document.Section;
using GrapeCity.ActiveReports.SectionReportModel;

namespace GrapeCity.ActiveReports
{
  /// <summary>
  /// One run: report header once, page header at the top of each page, group headers when their
  /// field changes (the group footers close the group before), a detail per record, page footer at
  /// the bottom of each page, report footer at the end.
  /// </summary>
  internal sealed class Engine
  {
    private enum Scope { Report, Group, Page }

    private readonly SectionReport _rpt;
    private readonly List<GroupHeader> _headers;
    private readonly List<SectionReportModel.Section> _footers;
    private readonly List<TextBox> _summaries;
    private readonly Dictionary<TextBox, double> _sums = new Dictionary<TextBox, double>();
    private readonly List<Tuple<PageItem, string>> _pageCounts = new List<Tuple<PageItem, string>>();
    private Dictionary<string, object> _values = new Dictionary<string, object>();
    private Page _page;
    private float _y;

    public Engine(SectionReport rpt)
    {
      _rpt = rpt;
      _headers = Of(SectionType.GroupHeader).Cast<GroupHeader>().ToList();
      _footers = Of(SectionType.GroupFooter).ToList();
      _summaries = rpt.Sections.SelectMany(s => s.Controls.OfType<TextBox>())
        .Where(t => t.SummaryType != SummaryType.None && t.SummaryType != SummaryType.PageCount).ToList();
    }

    private IEnumerable<SectionReportModel.Section> Of(SectionType type)
    {
      return _rpt.Sections.Where(s => s.Type == type);
    }

    public void Run()
    {
      _rpt.Document.Pages.Clear();
      // Only an XMLDataSource is read in this stub; any other DataSource, such as a DataTable, is
      // ignored and the run fetches unbound through FetchData, unlike the library, which binds
      // those sources as well.
      var xml = _rpt.DataSource as XMLDataSource;
      xml?.Open();
      var keys = new Dictionary<GroupHeader, object>();
      bool first = true;
      NewPage();
      PrintAll(SectionType.ReportHeader);
      while (xml != null ? xml.MoveNext() && ReadRecord(xml) : _rpt.Fetch(true))
      {
        var values = _rpt.Fields.ToDictionary(f => f.Name, f => f.Value);
        int level = first ? 0 : _headers.FindIndex(h => !Equals(Get(values, h.DataField), keys[h]));
        if (level >= 0 && !first)
          CloseGroups(level);
        _values = values;
        for (int i = level; level >= 0 && i < _headers.Count; i++)
        {
          keys[_headers[i]] = Get(values, _headers[i].DataField);
          Reset(t => ScopeOf(t) == Scope.Group && LevelOf(t) >= i);
          Print(_headers[i]);
        }
        foreach (var t in _summaries)
          _sums[t] = Sum(t) + ToNumber(Get(values, t.DataField));
        PrintAll(SectionType.Detail);
        first = false;
      }
      if (!first)
        CloseGroups(0);
      PrintAll(SectionType.ReportFooter);
      EndPage();
      int count = _rpt.Document.Pages.Count;
      foreach (var pageCount in _pageCounts)
        pageCount.Item1.Text = count.ToString(pageCount.Item2, CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name));
    }

    /// <summary>Sets each field from the current XML record, then raises FetchData with EOF false.</summary>
    private bool ReadRecord(XMLDataSource xml)
    {
      foreach (var field in _rpt.Fields)
        field.Value = xml.Field(field.Name, false);
      return _rpt.Fetch(false);
    }

    private void CloseGroups(int level)
    {
      for (int i = _headers.Count - 1; i >= level; i--)
      {
        int footer = _footers.Count - 1 - i;
        if (footer >= 0)
          Print(_footers[footer]);
      }
    }

    private void PrintAll(SectionType type)
    {
      foreach (var section in Of(type).ToList())
        Print(section);
    }

    private void NewPage()
    {
      _page = new Page(_rpt.PageSettings.PageWidth, _rpt.PageSettings.PageHeight);
      _y = _rpt.PageSettings.Margins.Top;
      Reset(t => ScopeOf(t) == Scope.Page);
      foreach (var section in Of(SectionType.PageHeader))
        Place(section);
    }

    private void EndPage()
    {
      _y = _page.Height - _rpt.PageSettings.Margins.Bottom - FooterHeight;
      foreach (var section in Of(SectionType.PageFooter))
        Place(section);
      _rpt.Document.Pages.Add(_page);
    }

    private float FooterHeight { get { return Of(SectionType.PageFooter).Sum(s => s.Height); } }

    private void Print(SectionReportModel.Section section)
    {
      if (_y + section.Height > _page.Height - _rpt.PageSettings.Margins.Bottom - FooterHeight && _page.Items.Count > 0)
      {
        EndPage();
        NewPage();
      }
      Place(section);
    }

    /// <summary>Binds the section's controls, raises its Format, then copies them onto the page.</summary>
    private void Place(SectionReportModel.Section section)
    {
      foreach (var ctrl in section.Controls)
      {
        var textBox = ctrl as TextBox;
        if (textBox != null && _summaries.Contains(textBox))
          textBox.Value = Sum(textBox);
        else if (textBox != null && !string.IsNullOrEmpty(ctrl.DataField))
          textBox.Value = Get(_values, ctrl.DataField);
        else if (ctrl is Picture picture && !string.IsNullOrEmpty(ctrl.DataField))
          picture.Image = Get(_values, ctrl.DataField) as Document.Drawing.Image;
      }
      section.OnFormat();
      foreach (var ctrl in section.Controls)
      {
        var item = new PageItem
        {
          Left = _rpt.PageSettings.Margins.Left + ctrl.Left, Top = _y + ctrl.Top, Width = ctrl.Width, Height = ctrl.Height,
          Text = (ctrl as TextBox)?.Text, Image = (ctrl as Picture)?.Image?.Data
        };
        if (ctrl is TextBox textBox && textBox.SummaryType == SummaryType.PageCount)
          _pageCounts.Add(Tuple.Create(item, textBox.OutputFormat));
        _page.Items.Add(item);
      }
      // Each section takes exactly its design height in this stub, and text that needs more room
      // is not grown to fit, unlike the library, where CanGrow lets a section and its text boxes
      // grow.
      _y += section.Height;
    }

    private static Scope ScopeOf(TextBox t)
    {
      if (t.SummaryRunning == SummaryRunning.Group || t.SummaryRunning == SummaryRunning.None && t.SummaryType == SummaryType.SubTotal)
        return Scope.Group;
      if (t.SummaryRunning == SummaryRunning.None && t.SummaryType == SummaryType.PageTotal)
        return Scope.Page;
      return Scope.Report;
    }

    /// <summary>The group a summary belongs to: that of its header or footer, else the innermost.</summary>
    private int LevelOf(TextBox t)
    {
      int header = _headers.IndexOf(t.Parent as GroupHeader);
      if (header >= 0)
        return header;
      int footer = _footers.IndexOf(t.Parent as SectionReportModel.Section);
      return footer >= 0 ? _footers.Count - 1 - footer : _headers.Count - 1;
    }

    private void Reset(Func<TextBox, bool> which)
    {
      foreach (var t in _summaries.Where(which))
        _sums[t] = 0;
    }

    private double Sum(TextBox t)
    {
      return _sums.TryGetValue(t, out double sum) ? sum : 0;
    }

    private static object Get(Dictionary<string, object> values, string name)
    {
      return name != null && values.TryGetValue(name, out object value) ? value : null;
    }

    private static double ToNumber(object value)
    {
      if (value is string s)
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
      try
      {
        return Convert.ToDouble(value, CultureInfo.InvariantCulture);
      }
      catch (Exception e) when (e is InvalidCastException || e is FormatException)
      {
        return 0;
      }
    }
  }
}
