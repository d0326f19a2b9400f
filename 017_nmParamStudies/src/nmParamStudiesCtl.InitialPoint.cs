using System;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmShared;

namespace nmParamStudies
{
    /// <summary>
    /// "Copy to initial points" of the protocol grid, beside "Copy to status": the host (nmDetailCtl)
    /// hands the point of the current row to the task settings as an initial point.
    /// </summary>
    public partial class nmParamStudiesCtl
    {
        public event nmResult.SendProtocolPointEventHandler NeedCopyPointToInitialPoint;

        private void InitCopyPointToInitialPointMenuItem(ToolStripItem mniCopyPointToStatus)
        {
            ToolStripMenuItem mniCopyToInitialPoints = new ToolStripMenuItem(
                nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_MenuItem_mniCopyToInitialPoints_Text,
                null,
                new EventHandler(grds_PointToInitialPoint)
            );
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(mniCopyPointToStatus) + 1,
                mniCopyToInitialPoints
            );
        }

        private void grds_PointToInitialPoint(object sender, EventArgs e)
        {
            if (null == m_ProjInfo || null == NeedCopyPointToInitialPoint)
                return;
            m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (   null == grdsProtocol.InParamsGrid.ValueArr
                    || grdsProtocol.InParamsGrid.RowCount <= 0
                    || grdsProtocol.InParamsGrid.CurrentRowIndex <= 0
                )
                    return;

                int ind = (int)grdsProtocol.InParamsGrid.ValueArr[grdsProtocol.InParamsGrid.CurrentRowIndex, 0] - 1;
                if (ind < 0 || ind >= m_ProjInfo.ParamStudioProtocol.Count)
                    return;
                MTDelegate.Invoke((Delegate)this.NeedCopyPointToInitialPoint, new object[] { this, m_ProjInfo.ParamStudioProtocol[ind], ind + 1 });
            } finally {
                m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
    }
}
