/*
 * Keeps small up/down arrow pictures over two parameter grids, one per output parameter of the
 * selected task in grdOutput and one per synthetic parameter in grdSynthetic. ParamArrowsRecreate
 * rebuilds both lists, ParamArrowsUpdate picks each arrow's image and visibility from its
 * parameter's type, and ParamArrowsMove positions the arrows over grid cells through
 * ParamArrowMove. Arrows are matched to parameters by list position, so the lists must be rebuilt
 * whenever the task's parameter collections change. Update and Move recover from any exception by
 * rebuilding the arrows without updating them.
 */
using nmGrid;
using nmProjInfo;
using nmShared;
using nmTaskSetting.Properties;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : UserControl, IDetailControl
    {
        /// <summary>
        /// In standard view mode this is the project's selected task; in any other mode it is the
        /// shared synchronized task. It is null while no project is loaded.
        /// </summary>
        public nmTaskInfo SelectedTask => m_ProjInfo is null ? null : ViewMode == nmParameters.ViewModes.modeStandard ? m_ProjInfo.Tasks.SelectedTask : (nmTaskInfo)m_ProjInfo.SharedSynchronizedTask; // Выделенный в настоящее время тест в дереве тестов 
        public bool SelectedTaskExists => SelectedTask is not null;


        #region Работа со стрелками-индикаторами в Grid-ах элементов сложения объедиения

        private void ParamArrowsRecreate(bool update)
        {

            // Both grids are cleared before the guards, so the old arrows are removed even when no
            // task remains selected.
            ParamArrowsClear(grdOutput);
            ParamArrowsClear(grdSynthetic);

            if (m_ProjInfo is null) return;
            if (!SelectedTaskExists) return;

            nmTaskInfo task = SelectedTask;

            if (task.OutParams is not null)
                foreach (nmOutTaskParamInfo par in task.OutParams)
                    ParamArrowCreate(grdOutput, _arrowsOut);

            if (task.SyntheticParams is not null)
                foreach (nmSyntheticTaskParamInfo par in task.SyntheticParams)
                    ParamArrowCreate(grdSynthetic, _arrowsSyn);

            if (update)
                ParamArrowsUpdate();
        }
        /// <summary>
        /// The arrow starts hidden, with the grid's background colour. It is brought to the front
        /// so it stays above the grid content. Its position in the list is the index of the
        /// parameter it belongs to.
        /// </summary>
        private void ParamArrowCreate(nmGridCtl grid, List<nmPictureBox> list)
        {
            nmPictureBox? pic = new()
            {
                SizeMode = PictureBoxSizeMode.StretchImage,
                Visible = false,
                BackColor = grid.GridBackColor
            };
            grid.Controls.Add(pic);
            pic.Parent = grid;
            pic.BringToFront();
            list.Add(pic);
        }
        private void ParamArrowsUpdate()
        {
            if (m_ProjInfo is null) return;
            if (!SelectedTaskExists) return;

            try
            {
                // Установка параметров (значков) положения в Grid-е точки выхода 
                nmTaskInfo task = SelectedTask;
                // Arrow i shows parameter i. Start types get the up image, every other existing
                // type gets the down image, and non-existent parameters are hidden.
                for (int i = 0; i < _arrowsOut.Count; i++)
                {
                    PictureBox pic = _arrowsOut[i];
                    nmOutTaskParamInfo par = task.OutParams.Item(i);

                    pic.Visible = par.Type != nmOutTaskParamType.tqOutNotExist;
                    if (par.Type == nmOutTaskParamType.tqOutNotExist)
                    { pic.Image = null; continue; }

                    pic.Image = par.Type == nmOutTaskParamType.tqOutStart ? Resources.up_6282 : Resources.down_6282;
                }

                for (int i = 0; i < _arrowsSyn.Count; i++)
                {
                    PictureBox pic = _arrowsSyn[i];
                    nmSyntheticTaskParamInfo par = task.SyntheticParams.Item(i);

                    pic.Visible = par.Type != nmSyntheticTaskParamType.stqNotExist;
                    if (par.Type == nmSyntheticTaskParamType.stqNotExist)
                    { pic.Image = null; continue; }

                    pic.Image = par.Type == nmSyntheticTaskParamType.stqStart ? Resources.up_6282 : Resources.down_6282;
                }

                ParamArrowsMove();
            }
            catch (Exception)
            {
                // Passing false rebuilds the arrows hidden instead of calling this method again,
                // so a repeated failure cannot recurse.
                ParamArrowsRecreate(false);
            }
        }

        private void ParamArrowsMove()
        {
            if (m_ProjInfo is null) return;
            if (!SelectedTaskExists) return;

            try
            {
                int index = -1;

                // Row 0 is skipped, so arrows are placed only when every row after the first has
                // an arrow. Column 0 holds a 1-based parameter number, so arrows follow their
                // parameters after reordering. For example, a row showing 1 gets _arrowsOut[0].
                if (grdOutput.RowCount - 1 == _arrowsOut.Count)
                    for (int i = 1; i < grdOutput.RowCount; i++)
                    {
                        index = (int)grdOutput.ValueFromCell(i, 0) - 1; // значение в индексе в текущем представлении                    
                        ParamArrowMove(_arrowsOut[index], grdOutput, i, grdOutput.ColumnArr[5].GridIndex);
                    }

                if (grdSynthetic.RowCount - 1 != _arrowsSyn.Count) return;
                index = -1;

                if (grdSynthetic.RowCount == _arrowsSyn.Count + 1)
                    for (int i = 1; i < grdSynthetic.RowCount; i++)
                    {
                        index = (int)grdSynthetic.ValueFromCell(i, 0) - 1; // значение в индексе в текущем представлении                    
                        ParamArrowMove(_arrowsSyn[index], grdSynthetic, i, grdSynthetic.ColumnArr[4].GridIndex);
                    }
            }
            catch (Exception)
            {
                ParamArrowsRecreate(false);
            }
        }
        /// <summary>
        /// The arrow is 16 px unless the cell is smaller than 18 px in that direction, in which
        /// case it takes the cell size. It is right-aligned with a 2 px margin and centred
        /// vertically. For example, with a left of 100, a width of 60, a top of 40 and a height of
        /// 20, the arrow is a 16x16 box at (142, 42).
        /// </summary>
        private void ParamArrowMove(PictureBox pic, nmGridCtl grid, int rowIndex, int colIndex)
        {
            int colInedx = grid.GridToVisibleColIndex(colIndex);
            int colWidth = grid.GridGetColWidth(colInedx);
            int cellLeft = grid.GridGetColLeft(colInedx);

            int rowHeight = grid.GridGetRowHeight(rowIndex);
            int rowTop = grid.GridGetRowTop(rowIndex);

            int arrowWidth = colWidth < 18 ? colWidth : 16;
            int arrowHeight = rowHeight < 18 ? rowHeight : 16;

            pic.SetBounds(cellLeft + colWidth - arrowWidth - 2, rowTop + (rowHeight - arrowHeight) / 2, arrowWidth, arrowHeight);
        }

        #endregion
        /// <summary>
        /// The object reached through nmParameters and the components container are released only
        /// on explicit disposal. The base class is called in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                nmParameters.Dispose();
                if (components is not null) components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
