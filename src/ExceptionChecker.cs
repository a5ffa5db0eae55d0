/*
 * Tells whether an exception is the reporting library's ReportException or a subclass.
 */
using System;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class ExceptionChecker
  {
    public static bool IsReportException(Exception e)
    {
      return e is GrapeCity.ActiveReports.ReportException;
    }
  }
}
