using System;
using System.Collections.Generic;  // Dictionary
using System.Windows.Forms;
using nmMUI;
using nmGrid;
using nmGridProtocol;
using nmGraphs;
using nmProjInfo;
using nmProjSettings;  // plm-table-dialog
using nmShared;
using nmSharedConst;
using nmTaskSetting;

namespace nmResult
{
    /// <summary>
    /// Steuerung für die Einstellung der Texte der Klassen bzw. Funktionen
    /// </summary>
    public partial class nmResultCtl : System.Windows.Forms.UserControl, IDetailControl, IiosoDataViewSupport
    {
        protected static int ciGridColWidth_0 = nmSharedConst.nmGridConst.ciMinColWidth * 4;

        /// <summary>Result of a check of the parameter passed via nmProjInfoUpdate()</summary>
        private enum CheckParamResult
        {
            /// <summary>Update was successful, return to calling function</summary>
            cprReturn,
            /// <summary>Continue with ChangeUse()</summary>
            cprContinueUpdate,
            /// <summary>No further checks in ChangeUse() needed, full update has been applied</summary>
            cprFullUpdate
        }
        
        /// <summary>Value for enum nmGridCriteriaImageIndexes indicating that the nmGridCtl's criteria area is closed</summary>
        private enum nmGridCriteriaImageIndexes
        {
            /// <summary>
            /// -1 marks the criteria area as closed; Maximized follows Minimized and takes the
            /// value 2.
            /// </summary>
            None = -1,
            Minimized = 1,
            Maximized
        }

        private delegate void SetIsTaskRunStatusDelegate(bool IsTaskRun);

        private void pbChangeSpeed_Click(object sender, System.EventArgs e)
        {
            // Cycles the speed 1 -> 5 -> 10 -> 1 and keeps the button text matching it; any other
            // interval value is left unchanged, so the button then does nothing.
            if (this._iIntervalValue == 1)
            {
                this._iIntervalValue = 5;
                this.pbChangeSpeed.Text = "5x";
            }
            else if (this._iIntervalValue == 5)
            {
                this._iIntervalValue = 10;
                this.pbChangeSpeed.Text = "10x";
            }
            else if (this._iIntervalValue == 10)
            {
                this._iIntervalValue = 1;
                this.pbChangeSpeed.Text = "1x";
            }
        }
        
        /// <summary>Update-Methode, falls das modale nmTableDialog angezeigt ist</summary>
        /// <param name="onlyIfVisible">Update, wenn Dialog sichtbar ist</param>
        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            // Daten zusammenstellen
            nmProjInfo.iosoProjectDataPoint pt = null;
            // Any exception while resolving the grid point is swallowed, so the dialog is still
            // updated, with pt left null instead of a point.
            try
            {
                pt = CurrentGridPoint();
            }
            catch (System.Exception) { }

            // ActiveDialog is used directly; with onlyIfVisible true the update is meant to apply
            // only while the dialog is shown.
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.UpdateData(m_ProjInfo, nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIosoVals, nmProjInfo.PlmTableModes.RawData, pt, onlyIfVisible);
        }
        
        /// <summary>Get the current point of the grid</summary>
        /// <remarks>This implementation does not take into consideration time adjustment etc.
        /// </remarks>
        /// <returns>iosoProjectDataPoint for the point at the current row index (i. e. time-point) of the current grid</returns>
        private nmProjInfo.iosoProjectDataPoint CurrentGridPoint()
        {
            nmProjInfo.nmCalcProtocolPoint p = null;
            int currentRowIndex = SelectedGrid.CurrentRowIndex;
            // Row 0 is never used, so the first row's point is never looked up here; an empty or
            // missing CalcProtocol also leaves p null and the method returns null.
            if (currentRowIndex > 0
                && m_ProjInfo.Tasks.SelectedTask.CalcProtocol != null && m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0)
            {
                // Column 0 of the row holds a 1-based protocol number, so subtracting 1 gives the
                // list index; a value of 7 selects CalcProtocol[6].
                int idx = Convert.ToInt32(((object[,])SelectedGrid.ValueArr)[currentRowIndex, 0]) - 1;
                p = m_ProjInfo.Tasks.SelectedTask.CalcProtocol[idx];
            }
            if (p != null)
                return new nmProjInfo.iosoProjectDataPoint(iosoProjectDataPoint.SrcTypes.Calc, m_ProjInfo.Tasks.SelectedTask.ID, p.CallIndex, p.Protocol);
            else
                return null;
        }

        private void lblHideVertexDiagrams_Click(object sender, System.EventArgs e)
        {
            // Clicking the label only ever switches the track view off; it never turns it back on.
            if (tsbViewModeTracks.Checked)
                tsbViewModeTracks.Checked = false;
        }

    }
    /// <summary>
    /// Method type for the event OnStarParametricRecalcProcessInvited
    /// </summary>
    public delegate void OnStarParametricRecalcProcessInvitedEventHandler();

    /// <summary>nmProjInfoUpdateDelegate is the eventhandler for data update request for stand-alone nmResult DLL.</summary>
    public delegate void ProjInfoUpdateDelegate(nmProjInfoCls nmpiProjInfo, nmSharedConst.nmNvgState newNvgState, bool waitActivateControl);

    /// <summary>Event-handler for the SendProtocolPoint event, fired if the 3D-Control requests to display data signals.</summary>
    /// <param name="sender">The object which sends the event (i. e. 3D-Control)</param>
    /// <param name="p">The <see cref="nmProjInfo.nmProtocolPoint"/> requested</param>
    /// <param name="callIndex">The index of the protocol point requested</param>
    public delegate void SendProtocolPointEventHandler(object sender, nmProjInfo.nmProtocolPoint p, int callIndex);
}
