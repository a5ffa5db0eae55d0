/*
 * Wraps a library report section, caching its controls as ARControl wrappers and relaying its
 * Format event. At construction the wrapper subscribes to the section's control-change and
 * disposal events. A control change drops the cache so that the next Controls read rebuilds it,
 * and disposal removes every handler and clears both fields. The library Format event stays
 * subscribed only while at least one outside handler is attached. On each format pass those
 * handlers run first, and then every text box's text is reformatted.
 */
using GrapeCity.ActiveReports.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class Section
  {
    internal GrapeCity.ActiveReports.SectionReportModel.Section _section;
    List<ARControl> _controls = null;
    /// <summary>
    /// Outside Format handlers; OnSectionFormat is attached to the library event only while this is
    /// non-null.
    /// </summary>
    private EventHandler _sectionFormat;

    internal Section(GrapeCity.ActiveReports.SectionReportModel.Section section)
    {
      _section = section;
      _section.Controls.Changed += OnSectionControlsChanged;
      _section.Disposed += OnSectionDisposed;
    }

    void OnSectionDisposed(object sender, EventArgs e)
    {
      _section.Controls.Changed -= OnSectionControlsChanged;
      _section.Format -= OnSectionFormat;
      _section.Disposed -= OnSectionDisposed;

      _controls = null;
      _section = null;
    }

    void OnSectionFormat(object sender, EventArgs e)
    {
      var section = sender as GrapeCity.ActiveReports.SectionReportModel.Section;
      // Runs only for this wrapper's own section and only with at least one handler; a null
      // handler list yields a null length, so the comparison is false.
      if (section == _section && _sectionFormat?.GetInvocationList().Length > 0)
      {
        // Handlers run before the text box pass, so any text they set is what gets parsed and
        // reformatted.
        _sectionFormat(sender, e);
        //Always keep in mind that dot(.) and comma(,) meaning is reversed for different cultures
        foreach (var ctrlObj in section.Controls)
        {
          var textboxCtrl = ctrlObj as GrapeCity.ActiveReports.SectionReportModel.TextBox;
          if (textboxCtrl != null)
          {
            CheckAndSetNumberValueForOutputFormat(textboxCtrl);
          }
        }
      }
    }

    /// <summary>
    /// A page-count box always gets the format "0". Any other box with text and an OutputFormat is
    /// parsed as a number using the current culture's stock settings. On success the number is
    /// assigned as Value, and the separators in the resulting text are mapped to the thread
    /// culture's own separators, which differ when user overrides are set.
    /// </summary>
    void CheckAndSetNumberValueForOutputFormat(GrapeCity.ActiveReports.SectionReportModel.TextBox textBoxCtrl)
    {
      if (textBoxCtrl.SummaryType == GrapeCity.ActiveReports.SectionReportModel.SummaryType.PageCount)
      {//Page count output format always "0"
        textBoxCtrl.OutputFormat = "0";
        return;
      }

      var text = textBoxCtrl.Text;
      if (string.IsNullOrEmpty(text))
        return;

      if (!string.IsNullOrEmpty(textBoxCtrl.OutputFormat))
      {
        // GetCultureInfo returns the culture's stock, read-only settings, ignoring user overrides
        // on the current thread culture.
        var numberFormatProvider = CultureInfo.GetCultureInfo(Thread.CurrentThread.CurrentCulture.Name).NumberFormat;
        if (double.TryParse(text, NumberStyles.Number, numberFormatProvider, out double value))
        {
          textBoxCtrl.Value = value;
          var formattedText = textBoxCtrl.Text;
          // The carriage return holds the decimal separators aside so the group replacement cannot
          // touch them: stock "1.234,5" with an overridden decimal "." and group "," becomes
          // "1,234\r5" and then "1,234.5".
          formattedText = formattedText.Replace(numberFormatProvider.NumberDecimalSeparator, "\r");
          formattedText = formattedText.Replace(numberFormatProvider.NumberGroupSeparator, Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator);
          formattedText = formattedText.Replace("\r", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
          textBoxCtrl.Text = formattedText;
        }
      }
    }

    /// <summary>
    /// Each conversion builds a new wrapper with its own subscriptions, so two wrappers of one
    /// section keep separate control caches.
    /// </summary>
    public static explicit operator Section(GrapeCity.ActiveReports.SectionReportModel.Section section)
    {
      return new Section(section);
    }

    /// <summary>
    /// Tries to cast the parameter object to Section
    /// </summary>
    /// <param name="o">The object to cast</param>
    /// <returns>On success - the object cast. On failure - null.</returns>
    public static Section TryCast(object o)
    {
      var section = o as GrapeCity.ActiveReports.SectionReportModel.Section;
      if (section == null)
        return null;
      return new Section(section);
    }

    void OnSectionControlsChanged(object sender, EventArgs e)
    {
      _controls = null;
    }

    public SectionType Type { get { return (SectionType)_section.Type; } }

    public List<ARControl> Controls
    {
      get
      {
        // Built once from the library controls and reused until a control change clears it; each
        // element is a new ARControl wrapper.
        return _controls ?? (_controls = _section.Controls.Cast<GrapeCity.ActiveReports.SectionReportModel.ARControl>().Select(e => (ARControl)e).ToList());
      }
    }

    public event EventHandler Format
    {
      add
      {
        _sectionFormat += value;
        // A length of one means this is the first handler, so the library event is subscribed only
        // once.
        if (_sectionFormat.GetInvocationList().Length == 1)
        {
          _section.Format += OnSectionFormat;
        }
      }
      remove
      {
        _sectionFormat -= value;
        // Once the last handler is removed the delegate is null, and the library subscription is
        // dropped.
        if (_sectionFormat == null)
        {
          _section.Format -= OnSectionFormat;
        }
      }
    }
    public string Name { get { return _section.Name; } }

    public float Height { set { _section.Height = value; } }
  }
}
