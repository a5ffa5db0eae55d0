/*
 * Wraps a library report control to expose its data field binding and parent section; the inner
 * control stays internal so other wrappers, such as Picture, can test its type.
 */
namespace Autodesk.RenreDex.ReportControls
{
  public sealed class ARControl
  {
    internal GrapeCity.ActiveReports.SectionReportModel.ARControl _ctrl;

    internal ARControl(GrapeCity.ActiveReports.SectionReportModel.ARControl ctrl)
    {
      _ctrl = ctrl;
    }

    /// <summary>
    /// A null library control converts to null rather than to an empty wrapper.
    /// </summary>
    public static explicit operator ARControl(GrapeCity.ActiveReports.SectionReportModel.ARControl ctrl)
    {
      if (ctrl == null)
        return null;
      return new ARControl(ctrl);
    }

    public static ARControl TryCast(object o)
    {
      var ctrl = o as GrapeCity.ActiveReports.SectionReportModel.ARControl;
      if (ctrl == null)
        return null;
      return new ARControl(ctrl);
    }

    public string DataField
    {
      get
      {
        return _ctrl.DataField;
      }
      set
      {
        _ctrl.DataField = value;
      }
    }

    public Section ParentSection
    {
      get
      {
        // Each call builds a new Section wrapper, which subscribes its own handlers on the library
        // section.
        return new Section(_ctrl.Parent as GrapeCity.ActiveReports.SectionReportModel.Section);
      }
    }
  }
}
