// Namespaces and the static class that 010 (nmResultCtl.10.cs) and 028 (nmProjSettingsAuto.14/.19/.20.cs)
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

