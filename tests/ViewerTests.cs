/*
 * Shows a three-page document in a Viewer on a form and checks that page navigation clamps, that
 * single, multi-page and continuous views and the back color each change the rendered image, and
 * that viewer settings reach its inner controls.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.RenreDex.ReportControls.Tests
{
  public class ViewerTests
  {
    [Fact]
    public void ViewerShowsTheDocumentAsItsSettingsSay()
    {
      using var rpt = Helpers.Load("<Section Type=\"Detail\" Height=\"6\"><TextBox Text=\"Page\"/></Section>");
      int rows = 0;
      // EOF is true on the fourth call, so three 6-inch details print, one per page.
      rpt.FetchData += (s, e) => e.EOF = rows++ == 3;
      rpt.Run(false);
      using var form = new Form { Width = 600, Height = 500 };
      var viewer = new Viewer { Dock = DockStyle.Fill };
      form.Controls.Add(viewer);
      form.Show();
      viewer.Document = rpt.Document;
      var inner = viewer.Controls[0];
      var shown = inner.Controls[0];
      // Captures the page display as a base64 PNG string so that views can be compared for
      // equality.
      string Shot()
      {
        using var bitmap = new Bitmap(shown.Width, shown.Height);
        shown.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
        var png = new MemoryStream();
        bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
        return System.Convert.ToBase64String(png.ToArray());
      }
      var report = viewer.ReportViewer;

      Assert.Equal(3, viewer.Document.Pages.Count);
      // Setting a page past the end clamps to the last page, 3.
      report.CurrentPage = 5;
      Assert.Equal(3, report.CurrentPage);
      report.CurrentPage = 1;
      var single = Shot();
      report.ViewType = ViewType.MultiPage;
      report.MultiplePageCols = 2;
      report.MultiplePageRows = 1;
      var multi = Shot();
      report.ViewType = ViewType.Continuous;
      var continuous = Shot();
      Assert.Equal(3, new[] { single, multi, continuous }.Distinct().Count());
      report.BackColor = Color.Navy;
      Assert.NotEqual(continuous, Shot());

      viewer.TableOfContents.Text = "Pages";
      viewer.TableOfContents.Width = 140;
      viewer.ToolbarFont = new Font(FontFamily.GenericSerif, 14);
      viewer.BackColor = Color.Gray;
      // The inner control's children are read by position: the second is the table of contents and
      // the third the toolbar.
      Assert.Equal(new object[] { "Pages", 140, 14f, Color.Gray }, new object[] { inner.Controls[1].Text, inner.Controls[1].Width,
        inner.Controls[2].Font.Size, inner.BackColor });
    }
  }
}
