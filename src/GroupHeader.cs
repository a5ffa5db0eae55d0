/*
 * Wraps a library group header reached from a Section wrapper and forwards its DataField.
 */
namespace Autodesk.RenreDex.ReportControls
{
  public sealed class GroupHeader
  {
    private GrapeCity.ActiveReports.SectionReportModel.GroupHeader _header;

    private GroupHeader(GrapeCity.ActiveReports.SectionReportModel.GroupHeader header)
    {
      _header = header;
    }

    public static explicit operator GroupHeader(Section section)
    {
      // The direct cast throws InvalidCastException when the section is not a group header.
      return new GroupHeader((GrapeCity.ActiveReports.SectionReportModel.GroupHeader)section._section);
    }

    public string DataField
    {
      get
      {
        return _header.DataField;
      }
      set
      {
        _header.DataField = value;
      }
    }
  }
}
