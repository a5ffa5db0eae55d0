/*
 * Exposes a few properties of the library's WinForms viewer and forwards every get and set
 * straight to the wrapped control, so the wrapper itself holds no state.
 */
using System.Drawing;
using GrapeCity.ActiveReports.Viewer.Win;

namespace Autodesk.RenreDex.ReportControls
{
    public enum ViewType
    {
        SinglePage = 0,
        MultiPage = 1,
        Continuous = 2
    }

    public sealed class ReportViewer
    {
        /// <summary>
        /// Internal, so only this assembly can wrap a viewer.
        /// </summary>
        internal ReportViewer(GrapeCity.ActiveReports.Viewer.Win.Viewer viewer)
        {
            _viewer = viewer;
        }

        internal GrapeCity.ActiveReports.Viewer.Win.Viewer _viewer = null;

        public Color BackColor { get { return _viewer.BackColor; } set { _viewer.BackColor = value; } }

        public int CurrentPage { get { return _viewer.CurrentPage; } set { _viewer.CurrentPage = value; } }

        public int MultiplePageCols { get { return _viewer.MultiplePageCols; } set { _viewer.MultiplePageCols = value; } }

        public int MultiplePageRows { get { return _viewer.MultiplePageRows; } set { _viewer.MultiplePageRows = value; } }

        /// <summary>
        /// Converted by numeric cast in both directions, so SinglePage, MultiPage and Continuous
        /// must keep the numbers the library's ViewType uses.
        /// </summary>
        public ViewType ViewType { get { return (ViewType)_viewer.ViewType; } set { _viewer.ViewType = (GrapeCity.Viewer.Common.Model.ViewType)value; } }
    }
}
