/*
 * Wraps a library data field with a write-only Value: a Bitmap is saved into memory in its own raw
 * format and reloaded as a library image, and any other value is assigned as is.
 */
using System.Drawing;
using System.IO;
using System.Runtime.Versioning;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class Field
  {
    private readonly GrapeCity.ActiveReports.Data.Field _f;

    public Field(GrapeCity.ActiveReports.Data.Field f)
    {
      _f = f;
    }

    [SupportedOSPlatform("windows")]
    public object Value
    {
      set
      {
        if (value is Bitmap bm)
        {
          var ms = new MemoryStream();
          bm.Save(ms, bm.RawFormat);
          // Rewound after Save, so FromStream reads the image from its start.
          ms.Position = 0;
          _f.Value = GrapeCity.ActiveReports.Document.Drawing.Image.FromStream(ms);
        }
        else
        {
          _f.Value = value;
        }
      }
    }
  }
}
