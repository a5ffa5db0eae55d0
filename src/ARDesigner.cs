/*
 * Delegates and enums that make up the public surface of the report-control wrappers. Several
 * enums are converted to and from their library counterparts by a plain numeric cast, as TextBox
 * and ReportViewer do, so the numbers matter more than the names.
 */
using System.Windows.Forms;

namespace Autodesk.RenreDex.ReportControls
{
    public delegate void ContextMenuOpenEventHandler(object sender, ContextMenuOpenArgs e);

    public delegate void FetchEventHandler(object sender, FetchEventArgs eArgs);

    public enum MeasurementUnits
    {
        Inches = 0,
        Metric = 1,
        System = 2,
        Point = 3
    }

    public enum DesignerToolStrips
    {
        All = 0,
        Menu = 1,
        Report = 2,
        Edit = 3,
        Undo = 4,
        Zoom = 5,
        Format = 6,
        Layout = 7,
        Borders = 8
    }

    public enum DesignerReportType
    {
        Section = 0,
        Page = 1,
        Rdl = 2,
        RdlMultiSection = 3,
        RdlDashboard = 4
    }

    /// <summary>
    /// No member has the value 0, so a default PageOrientation field holds a value that matches no
    /// name here.
    /// </summary>
    public enum PageOrientation
    {
        Default = -1,
        Portrait = 1,
        Landscape = 2
    }

    /// <summary>
    /// TextBox converts this to the library's SummaryRunning by numeric value, so each number must
    /// equal the library member of the same meaning.
    /// </summary>
    public enum SummaryRunning
    {
        None = 0,
        Group = 1,
        All = 2
    }

    /// <summary>
    /// Also cast by number in TextBox to the library's SummaryType, so renumbering any member
    /// changes which summary the report computes.
    /// </summary>
    public enum SummaryType
    {
        None = 0,
        GrandTotal = 1,
        PageTotal = 2,
        SubTotal = 3,
        PageCount = 4
    }

    public enum RdfFormat
    {
        AR20 = 0,
        ARNet = 1
    }

    /// <summary>
    /// Every member has an explicit value and the values do not follow the declaration order, so
    /// code should compare by value and never rely on position or on consecutive numbers.
    /// </summary>
    public enum DesignerAction
    {
        FileOpen = 0,
        FileSave = 1,
        ReportSettings = 2,
        EditCut = 3,
        EditPaste = 4,
        EditCopy = 5,
        EditUndo = 6,
        EditRedo = 7,
        EditDelete = 8,
        InsertReportHF = 9,
        InsertPageHF = 10,
        InsertGroupHF = 11,
        ReorderGroups = 12,
        InsertRTFField = 13,
        DataSourceSetup = 14,
        ToggleViewGrid = 15,
        GridMode = 16,
        ToggleDimensionLines = 17,
        EditScript = 18,
        ToggleSnapToGrid = 19,
        ToggleSnapToLines = 20,
        FormatAlignLeft = 21,
        FormatAlignRight = 22,
        FormatAlignCenter = 23,
        FormatAlignTop = 24,
        FormatAlignMiddle = 25,
        FormatAlignBottom = 26,
        FormatAlignToGrid = 27,
        FormatCenterHorizontally = 28,
        FormatCenterVertically = 29,
        FormatSizeSameWidth = 30,
        FormatSizeSameHeight = 31,
        FormatSizeBoth = 32,
        /// <summary>
        /// Declared with the other size actions but numbered 70, after OpenOutputFormatDialog; the
        /// next value, 71, belongs to NewReport.
        /// </summary>
        FormatSizeToGrid = 70,
        FormatSpaceEquallyVertical = 33,
        FormatSpaceIncreaseVertical = 34,
        FormatSpaceDecreaseVertical = 35,
        FormatSpaceEquallyHorizontal = 36,
        FormatSpaceIncreaseHorizontal = 37,
        FormatSpaceDecreaseHorizontal = 38,
        FormatSpaceRemoveHorizontal = 39,
        FormatSpaceRemoveVertical = 40,
        FormatOrderBringToFront = 41,
        FormatOrderSendToBack = 42,
        FormatLockControls = 43,
        FormatStyle = 44,
        FormatFontName = 45,
        FormatFontSize = 46,
        FormatFontBold = 47,
        FormatFontItalic = 48,
        FormatFontUnderline = 49,
        FormatTextAlignLeft = 50,
        FormatTextAlignCenter = 51,
        FormatTextAlignRight = 52,
        FormatTextAlignJustify = 53,
        FormatTextAlignTop = 54,
        FormatTextAlignMiddle = 55,
        FormatTextAlignBottom = 56,
        FormatForeColor = 57,
        FormatBackColor = 58,
        FormatLineStyle = 59,
        FormatLineColor = 60,
        FormatBorder = 61,
        FormatRTFBullets = 62,
        FormatRTFIndent = 63,
        FormatRTFOutdent = 64,
        EditOleObject = 65,
        EnableChartWizard = 66,
        EditDesigner = 67,
        EditPreview = 68,
        OpenOutputFormatDialog = 69,
        NewReport = 71,
        SelectAll = 72,
        ZoomIn = 73,
        ZoomOut = 74,
        ZoomActual = 75,
        ZoomValue = 76,
        BordersNone = 77,
        BordersAll = 78,
        BorderTop = 79,
        BorderBottom = 80,
        BorderLeft = 81,
        BorderRight = 82,
        FormatBringToFront = 83,
        FormatSendToBack = 84,
        ReportParams = 85,
        ReportSlicers = 86,
        ReportImages = 87,
        ReportProperties = 88,
        SetMasterReport = 89,
        PageHeader = 91,
        PageFooter = 92,
        ReportSection = 93,
        ConvertToMaster = 94,
        ConvertToMultiSection = 95,
        MouseModeSelect = 96,
        MouseModePan = 97,
        ForeColorDlg = 98,
        BackColorDlg = 99,
        HeadingLevel = 100,
        AddLayer = 101,
        DeleteLayer = 102,
        LayerSendToBack = 103,
        LayerBringToFront = 104,
        LayerSetActive = 105,
        StyleSheetEditor = 106,
        OpenChartCustomize = 107,
        OpenChartWizard = 108
    }

    public enum FileFormat
    {
        Xls97Plus = 0,
        Xls95 = 1,
        Xlsx = 2
    }
}
