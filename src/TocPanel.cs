/*
 * Lets callers read and set the caption and width of the viewer's table-of-contents panel.
 */
using GrapeCity.ActiveReports.Viewer.Win;

namespace Autodesk.RenreDex.ReportControls
{
    public sealed class TocPanel
    {
        internal TocPanel(GrapeCity.ActiveReports.Viewer.Win.TocPanel panel)
        {
            _panel = panel;
        }

        internal GrapeCity.ActiveReports.Viewer.Win.TocPanel _panel = null;

        public string Text { get { return _panel.Text; } set { _panel.Text = value; } }

        public int Width { get { return _panel.Width; } set { _panel.Width = value; } }
    }
}
