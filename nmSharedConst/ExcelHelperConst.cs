// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    /// <summary>The helper program that the grids start to write their exported text into an Excel file.</summary>
    public static class ExcelHelperConst
    {
        public const string ExeName = "\\ExcelHelper.exe";
    }
}
