/*
 * Wraps a library document page, exposing its width and height and drawing it onto a Graphics
 * within given bounds.
 */
using System.Drawing;
using GrapeCity.ActiveReports.Document.Section;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class Page
  {
    private GrapeCity.ActiveReports.Core.Document.Page _pg;

    private Page(GrapeCity.ActiveReports.Core.Document.Page page)
    {
      _pg = page;
    }

    public static explicit operator Page(GrapeCity.ActiveReports.Core.Document.Page page)
    {
      // A null library page converts to null, so a list of converted pages keeps null entries as
      // null.
      if (page == null)
        return null;
      return new Page(page);
    }

    public float Width
    {
      get
      {
        return _pg.Width;
      }
    }

    public float Height
    {
      get
      {
        return _pg.Height;
      }
    }

    public void Draw(System.Drawing.Graphics graphics, System.Drawing.RectangleF bounds)
    {
      _pg.Draw(graphics, bounds);
    }
  }
}
