/*
 * Bundles the data for a PLM table dialog update: the project, a caption, a table mode, the
 * current data point and an OnlyIfVisible flag. The constructor only copies them into public
 * fields.
 */
namespace nmProjInfo
{
    public class PlmTableDlgUpdateEventArg
    {
        public nmProjInfoCls ProjInfo;
        public string Caption;
        public PlmTableModes Mode;
        public iosoProjectDataPoint CurrentPoint;
        public bool OnlyIfVisible;

        public PlmTableDlgUpdateEventArg() { }
        public PlmTableDlgUpdateEventArg(nmProjInfoCls projInfo, string caption, PlmTableModes mode, iosoProjectDataPoint currentPoint, bool onlyIfVisible)
        {
            ProjInfo = projInfo;
            Caption = caption;
            Mode = mode;
            CurrentPoint = currentPoint;
            OnlyIfVisible = onlyIfVisible;
        }
    }
}
