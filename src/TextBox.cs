/*
 * Holds a library TextBox and exposes a few of its properties, forwarding each get and set to it.
 * It can be built only from an ARControl wrapper or from a raw object. Each conversion creates a
 * new wrapper, so two wrappers over the same control are different objects that share one
 * underlying state.
 */
namespace Autodesk.RenreDex.ReportControls
{
    public sealed class TextBox
    {
        private readonly GrapeCity.ActiveReports.SectionReportModel.TextBox _ctrl;

        private TextBox(GrapeCity.ActiveReports.SectionReportModel.TextBox text)
        {
            _ctrl = text;
        }

        /// <summary>
        /// Reads the control held by the ARControl, so other must not be null; if that control is
        /// some other kind, such as a label, the result is null.
        /// </summary>
        public static explicit operator TextBox(ARControl other)
        {
            GrapeCity.ActiveReports.SectionReportModel.TextBox text = other._ctrl as GrapeCity.ActiveReports.SectionReportModel.TextBox;

            if (text == null)
            { return null; }

            return new TextBox(text);
        }

        /// <summary>
        /// Takes the raw library object rather than a wrapper; for null or for any other type it
        /// returns null instead of throwing.
        /// </summary>
        public static TextBox TryCast(object o)
        {
            GrapeCity.ActiveReports.SectionReportModel.TextBox text = o as GrapeCity.ActiveReports.SectionReportModel.TextBox;

            if (text == null)
            { return null; }

            return new TextBox(text);
        }

        public string DataField { get { return _ctrl.DataField; } set { _ctrl.DataField = value; } }
        /// <summary>
        /// Both directions are plain numeric casts against the library's SummaryType and
        /// SummaryRunning, which is why those local enums must keep the same numbers.
        /// </summary>
        public SummaryType SummaryType { get { return (SummaryType)_ctrl.SummaryType; } set { _ctrl.SummaryType = (GrapeCity.ActiveReports.SectionReportModel.SummaryType)value; } }
        public SummaryRunning SummaryRunning { get { return (SummaryRunning)_ctrl.SummaryRunning; } set { _ctrl.SummaryRunning = (GrapeCity.ActiveReports.SectionReportModel.SummaryRunning)value; } }
        public string Text { get { return _ctrl.Text; } set { _ctrl.Text = value; } }
        public object Value { get { return _ctrl.Value; } set { _ctrl.Value = value; } }
        public string OutputFormat { get { return _ctrl.OutputFormat; } set { _ctrl.OutputFormat = value; } }

    }
}
