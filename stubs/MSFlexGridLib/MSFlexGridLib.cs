// Stand-in for the type library interop of the MSFlexGrid ActiveX control (MSFLXGRD.OCX, MSFlexGridLib):
// only the enums that the project's code names, with the control's documented values.
namespace MSFlexGridLib
{
    public enum AlignmentSettings
    {
        flexAlignLeftTop = 0,
        flexAlignLeftCenter = 1,
        flexAlignLeftBottom = 2,
        flexAlignCenterTop = 3,
        flexAlignCenterCenter = 4,
        flexAlignCenterBottom = 5,
        flexAlignRightTop = 6,
        flexAlignRightCenter = 7,
        flexAlignRightBottom = 8,
        flexAlignGeneral = 9,
    }

    public enum PictureAlignmentSettings
    {
        flexAlignLeftTop = 0,
        flexAlignLeftCenter = 1,
        flexAlignLeftBottom = 2,
        flexAlignCenterTop = 3,
        flexAlignCenterCenter = 4,
        flexAlignCenterBottom = 5,
        flexAlignRightTop = 6,
        flexAlignRightCenter = 7,
        flexAlignRightBottom = 8,
    }

    public enum BorderStyleSettings
    {
        flexBorderNone = 0,
        flexBorderSingle = 1,
    }

    public enum AllowUserResizeSettings
    {
        flexResizeNone = 0,
        flexResizeColumns = 1,
        flexResizeRows = 2,
        flexResizeBoth = 3,
    }

    public enum FillStyleSettings
    {
        flexFillSingle = 0,
        flexFillRepeat = 1,
    }

    public enum ScrollBarsSettings
    {
        flexScrollBarNone = 0,
        flexScrollBarHorizontal = 1,
        flexScrollBarVertical = 2,
        flexScrollBarBoth = 3,
    }

    public enum HighLightSettings
    {
        flexHighlightNever = 0,
        flexHighlightAlways = 1,
        flexHighlightWithFocus = 2,
    }

    public enum FocusRectSettings
    {
        flexFocusNone = 0,
        flexFocusLight = 1,
        flexFocusHeavy = 2,
    }

    public enum MousePointerSettings
    {
        flexDefault = 0,
        flexArrow = 1,
        flexCross = 2,
        flexIBeam = 3,
        flexSizeNS = 7,
        flexSizeEW = 9,
    }
}
