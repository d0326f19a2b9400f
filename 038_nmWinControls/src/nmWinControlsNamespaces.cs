// Namespaces and the static class that 010 (nmResultCtl.Init.Alternative.cs) and 028
// (nmProjSettingsAuto.MenuAndTabEvents.Alternative.cs, .SafeFileList.cs, .Fields.Alternative.cs)
// import from nmWinControls; no member of them is used in the tree.
namespace nmWinControls
{
    public static class nmComboBoxUtils
    {
    }
}

namespace nmWinControls.Helpers
{
    internal static class HelpersNamespace
    {
    }
}

namespace nmWinControls.SearchReplaceTextBox
{
    internal static class SearchReplaceTextBoxNamespace
    {
    }
}

namespace nmWinControls.Utils
{
    internal static class UtilsNamespace
    {
    }
}

namespace nmWinControls.nmTrackBar
{
    internal static class nmTrackBarNamespace
    {
    }
}

