/*
 * Forwards a report's page settings: orientation is read-only, paper kind is write-only, paper
 * height and width are read-write, and the left and right margins go through a nested margins
 * object. Every property reads or writes the report's live settings, so no values are copied.
 */
using System;
using System.Drawing.Printing;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class PageSettings
  {
    private readonly GrapeCity.ActiveReports.SectionReport _rpt;
    public _InternalMargins Margins;

    internal PageSettings(GrapeCity.ActiveReports.SectionReport rpt)
    {
      Margins = new _InternalMargins(rpt);
      _rpt = rpt;
    }

    /// <summary>
    /// The library orientation is cast to PageOrientation by its underlying value.
    /// </summary>
    public PageOrientation Orientation { get { return (PageOrientation)_rpt.PageSettings.Orientation; } }

    public PaperKind PaperKind { set { _rpt.PageSettings.PaperKind = value; } }

    public float PaperHeight { get { return _rpt.PageSettings.PaperHeight; } set { _rpt.PageSettings.PaperHeight = value; } }
    public float PaperWidth { get { return _rpt.PageSettings.PaperWidth; } set { _rpt.PageSettings.PaperWidth = value; } }

    [Obsolete("Internal class, use the PageSettings.Margins field to access margins instead")]
    public sealed class _InternalMargins
    {
      private readonly GrapeCity.ActiveReports.SectionReport _rpt;
      /// <summary>
      /// Private, so a margins object can only exist bound to a report.
      /// </summary>
      private _InternalMargins()
      {
      }

      internal _InternalMargins(GrapeCity.ActiveReports.SectionReport rpt)
      {
        _rpt = rpt;
      }

      public float Left { get { return _rpt.PageSettings.Margins.Left; } set { _rpt.PageSettings.Margins.Left = value; } }
      public float Right { get { return _rpt.PageSettings.Margins.Right; } set { _rpt.PageSettings.Margins.Right = value; } }
    }
  }
}
