/*
 * Wraps a library picture control, reached either from an ARControl wrapper or from a raw object,
 * and forwards its DataField.
 */
namespace Autodesk.RenreDex.ReportControls
{
  public sealed class Picture
  {
    private readonly GrapeCity.ActiveReports.SectionReportModel.Picture _pict;

    private Picture(GrapeCity.ActiveReports.SectionReportModel.Picture picture)
    {
      _pict = picture;
    }

    public static explicit operator Picture(ARControl other)
    {
      // Returns null, not an exception, when the wrapped control is of another type.
      if (other._ctrl is not GrapeCity.ActiveReports.SectionReportModel.Picture pict)
        return null;
      return new Picture(pict);
    }

    public static Picture TryCast(object o)
    {
      // Null or any object that is not a library picture gives null.
      var ctrl = o as GrapeCity.ActiveReports.SectionReportModel.Picture;
      if (ctrl == null)
        return null;
      return new Picture(ctrl);
    }

    public string DataField
    {
      get
      {
        return _pict.DataField;
      }
      set
      {
        _pict.DataField = value;
      }
    }
  }
}
