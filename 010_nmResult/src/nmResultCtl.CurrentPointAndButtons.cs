using System;
using System.Windows.Forms;
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmResult.Properties;
using nmShared;
using nmSharedConst;

namespace nmResult
{
    public partial class nmResultCtl : UserControl, IDetailControl, nmGraphs.IiosoDataViewSupport
    {
        //Const
        // support for grid field width constants
        protected static int ciGridColWidth_0 = nmGridConst.ciMinColWidth * 4;
        // check param routine returns mode of update to point
        private enum CheckParamResult
        {
            cprReturn,             //just return from cmdl routine call
            cprContinueUpdate,     //update cmdl data, and continue run update procedure
            cprFullUpdate          //clear all grid fields and update all data from current state
        };
        // sets IsTaskRun temp property in cmdl object
        private delegate void SetIsTaskRunStatusDelegate(bool IsTaskRun);

        private enum nmGridCriteriaImageIndexes
        {
            None = -1,
            Minimized = 1,
            Maximized = 2
        };

        #region Property

        /// <summary>
        /// Returns null when there is no project or no selected task, or when the grid's current
        /// row index is 0 or less. Otherwise it returns the point built from the current row.
        /// </summary>
        public iosoProjectDataPoint CurrentPoint
        {
            get
            {
                if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists ||
                    SelectedGrid.CurrentRowIndex <= 0)
                {
                    return null;
                }

                return CurrentGridPoint();

            }
        }
        #endregion Property

        #region Button"
        private void pbPlayMove_Click(object sender, EventArgs e)
        {
            // Toggles playback, so a second click stops the timer.
            timerMovieEnabled = !timerMovieEnabled;
        }



        /// <summary>
        /// тик для кнопки (тоесть по нажатиии расчет идет по определенному шагу)
        /// 
        /// </summary>
        private void timerMovie_Tick(object sender, EventArgs e)
        {
            // Skips the tick while the track bar is being synced below.
            if (_ignoreChangeIterIndex) return;
            // Steps forward by the 1x/5x/10x interval, clamped to the maximum. At value 97 with
            // step 5 and maximum 100, the next value is 100, and the tick after that stops
            // playback.
            if (nudIterIndexValue < Convert.ToInt32(nudIterIndex.Maximum))
            {
                if (nudIterIndexValue + _iIntervalValue > Convert.ToInt32(nudIterIndex.Maximum))
                {
                    nudIterIndexValue = Convert.ToInt32(nudIterIndex.Maximum);
                }
                else
                {
                    nudIterIndexValue = nudIterIndexValue + _iIntervalValue;
                }
            }
            else
            {
                timerMovieEnabled = false;
                return;
            }

            // The flag stays raised while the track bar is set to the same value, so code that
            // checks it skips that change. The iteration change then runs once below.
            _ignoreChangeIterIndex = true;
            tbarIterValue = nudIterIndexValue;
            _ignoreChangeIterIndex = false;

            ChangeIterIndex(nudIterIndexValue);
        }

        /// <summary>
        /// Измемение масштаба шага кнопки
        /// </summary>
        private void pbChangeSpeed_Click(object sender, EventArgs e)
        {
            // Cycles 1, 5, 10 and back to 1. Any other interval value is left unchanged.
            if (_iIntervalValue == 1)
            {
                _iIntervalValue = 5;
                this.pbChangeSpeed.Text = "5x";
            }
            else if (_iIntervalValue == 5)
            {
                _iIntervalValue = 10;
                this.pbChangeSpeed.Text = "10x";
            }
            else if (_iIntervalValue == 10)
            {
                _iIntervalValue = 1;
                this.pbChangeSpeed.Text = "1x";
            }
        }


        #endregion Button

        #region methods
        /// <summary>
        /// Обновление окна с таблицей PLMы
        /// </summary>
        /// <param name="onlyIfVisible"></param>
        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            // не всегда есть дэта (на случай параметрических модулей - такой вызов перестает работать и вылетает)
            //добавил из-за ошибки при расечтае параметров - не заполнялась таблица PLM
            iosoProjectDataPoint currentPoint = null;
            // Any failure while reading the row leaves the point null, and the dialog is still
            // updated with no point.
            try
            {
                currentPoint = CurrentGridPoint();
            }
            catch (Exception)
            {

            }
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.UpdateData(
                      m_ProjInfo,
                      nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIosoVals,
                      nmProjInfo.PlmTableModes.PlmIosoVals,
                      currentPoint,
                      onlyIfVisible);
        }

        private iosoProjectDataPoint CurrentGridPoint()
        {
            nmCalcProtocolPoint calcProtocolPoint = null;

            int iRow = SelectedGrid.CurrentRowIndex;
            // Row 0 and an empty or missing calculation protocol give no point.
            if (iRow > 0 && m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists &&
                m_ProjInfo.Tasks.SelectedTask.CalcProtocol != null &&
                m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count != 0)
            {
                // Column 0 holds the 1-based point number, so a cell value of 3 selects
                // CalcProtocol[2].
                int iPointIndex = Convert.ToInt32(((object[,])SelectedGrid.ValueArr)[iRow, 0]) - 1;
                calcProtocolPoint = m_ProjInfo.Tasks.SelectedTask.CalcProtocol[iPointIndex];
            }

            if (calcProtocolPoint != null)
            {
                return new iosoProjectDataPoint(iosoProjectDataPoint.SrcTypes.Optimization,
                    m_ProjInfo.Tasks.SelectedTask.ID, calcProtocolPoint.CallIndex, calcProtocolPoint.Protocol);
            }

            return null;
        }
        #endregion methods
        private void lblHideVertexDiagrams_Click(object sender, EventArgs e)
        {
            // Only switches the track view off. It is never switched back on here.
            if (tsbViewModeTracks.Checked)
            {
                tsbViewModeTracks.Checked = false;
            }
        }
    }
}
