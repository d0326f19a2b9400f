/*
 * Keeps the main toolbar and the project-settings buttons in step with the application state: the
 * navigation state shown by the detail control, whether a project is loaded, and which element and
 * tab the settings control has selected. InitToolBarButtons ties each main button to a main verb
 * through its Tag and sets image keys. ResetToolBarButtonsEnable then enables each tagged button
 * from MainVerbEnabled, sets checked states, decides visibility from the same enabled flags, and
 * finally hides separators that would stand alone. Project-settings buttons are enabled from
 * ProjectVerbEnabled, and their clicks are routed to the settings control through ProjectVerb.
 * Both refresh methods do nothing until ParentInitFinished has run, or while a project open or a
 * navigation-panel press is in progress. RegSaveSettings writes the navigation panel's layout and
 * hands nested registry keys to the panel and detail controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Pipes;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace nmMain
{
    public partial class nmMainCtl : System.Windows.Forms.UserControl
    {
        #region SetAndGetVerbs

        /// <summary>
        /// Опустить видимость или бездействие кнопки
        /// </summary>
        private bool getUsed(System.Windows.Forms.ToolStripItem tbb)
        {
            // Reports only Enabled and ignores whether the button is shown, so callers such as
            // ResetGraphPushButtonStatus treat a hidden but enabled button as used.
            return tbb.Enabled;
        }
        /// <summary>
        /// Опустить видимость или бездействие кнопки
        /// </summary>
        private void setUsed(System.Windows.Forms.ToolStripItem tbb, bool used)
        {
            // Enabled always follows used, and visibility then depends on
            // _disabledToolbarButtonsVisible. With the flag set, a disabled button stays on the
            // bar greyed out. Without it, visibility equals used, so used=false hides the button
            // and used=true shows it.
            tbb.Enabled = used;
            if (_disabledToolbarButtonsVisible)
            {
                // In this branch the flag can only show a button, never hide it; the check avoids
                // writing Visible when it already reads true.
                if (!tbb.Visible) tbb.Visible = true;
            }
            else tbb.Visible = used;
        }

        /// <summary>
        /// Скрыть видимость ненужных разделителей
        /// </summary>
        protected void ResetToolBarButtonsSeparatorsVisible(System.Windows.Forms.ToolStrip toolBar)
        {
            // bLastVisible is true once a visible non-separator item has been seen since the
            // previous separator or the start of the bar. Each separator is shown exactly when it
            // is true, then the flag is cleared. Example: [A shown, S1, B hidden, S2, C shown, S3]
            // leaves S1 shown, S2 hidden (only hidden B before it) and S3 shown. A leading
            // separator, or one directly after another, ends hidden.
            bool bLastVisible = false;
            foreach (System.Windows.Forms.ToolStripItem item in toolBar.Items)
            {
                if (item is System.Windows.Forms.ToolStripSeparator)
                {
                    // Visible is written only when it disagrees with the wanted state, so
                    // separators that are already right are not touched.
                    if (item.Visible && (!bLastVisible))
                        item.Visible = false;
                    else if ((!item.Visible) && bLastVisible)
                        item.Visible = true;

                    bLastVisible = false;
                }
                else
                {
                    // Once a visible item is found, later hidden items in the same run cannot
                    // clear the flag.
                    if (!bLastVisible)
                        bLastVisible = item.Visible;
                }
            }
        }

        /// <summary>
        /// Показать кнопку, если доступна
        /// </summary>
        private void ResetToolBarButtonVisible(System.Windows.Forms.ToolStripItem tbb, bool groupVisible)
        {
            // A button is shown only if its group is shown and the button is either enabled or
            // disabled buttons are kept visible. Example: groupVisible false hides even an enabled
            // button, while groupVisible true with Enabled false shows it only when
            // _disabledToolbarButtonsVisible is set. Enabled itself is not changed, so this has to
            // run after enabled states are set.
            tbb.Visible = groupVisible && (getUsed(tbb) ||
              _disabledToolbarButtonsVisible
              );
        }

        /// <summary>
        /// Сбросить состояния кнопок
        /// </summary>
        protected void ResetToolBarButtonsVisible()
        {
            //---
            btrPlm.Visible = nmShared.SharedData.IsPlm;

            // In XML API view mode every toolbar item is hidden first. The group calls that follow
            // still run and can show their buttons again; for example, btrPathReplacer is passed
            // true.
            if (this._bIsXMLApiViewMode == true)
            {
                foreach (System.Object i_ToolBarItem in this.tbrToolBar.Items)
                    ((ToolStripItem)i_ToolBarItem).Visible = false;
            }
            //Группа кнопок "Вид". Работа с графиками
            {
                // b is true in the four scatter and radar navigation states and gates the zoom,
                // graph-type, initial-point and graph-mode buttons. btrBtnRadar uses a narrower
                // test of two states, and btrBtnFilters is also allowed in WrkGridOpti.
                bool b = (nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokaz == nmDetailCtl1.CurrentNvgStatus) ||
                  (nmSharedConst.nmNvgState.RadarnayaDiagrammaPokaz == nmDetailCtl1.CurrentNvgStatus) ||
                  (nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokazFormilki == nmDetailCtl1.CurrentNvgStatus) ||
                  (nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokazFormilkiv2 == nmDetailCtl1.CurrentNvgStatus);

                ResetToolBarButtonVisible(btrBtnZoomIn, b);
                ResetToolBarButtonVisible(btrBtnZoomOut, b);
                ResetToolBarButtonVisible(btrBtnZoomReset, b);

                ResetToolBarButtonVisible(btrBtnXY, b);
                ResetToolBarButtonVisible(btrBtnHist, b);
                ResetToolBarButtonVisible(btrBtnCriteria, b);
                ResetToolBarButtonVisible(btrBtnMatrix, b);
                ResetToolBarButtonVisible(btrBtnPicture, b);
                ResetToolBarButtonVisible(btrBtnRadar, (nmSharedConst.nmNvgState.RadarnayaDiagrammaPokaz == nmDetailCtl1.CurrentNvgStatus)||
                                                       (nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokazFormilkiv2 == nmDetailCtl1.CurrentNvgStatus));
                ResetToolBarButtonVisible(btrBtnAddInitialPoint, b);
                ResetToolBarButtonVisible(tbbGraphMode1, b);
                ResetToolBarButtonVisible(tbbGraphMode2, b);
                ResetToolBarButtonVisible(tbbGraphMode3, b);
                ResetToolBarButtonVisible(tbbGraphMode4, b);
                ResetToolBarButtonVisible(tbbGraphMode6, b);
                ResetToolBarButtonVisible(btrBtnFilters, b || (nmSharedConst.nmNvgState.WrkGridOpti == nmDetailCtl1.CurrentNvgStatus));
                // btrPathReplacer is tied to no navigation state. It shows whenever it is enabled
                // or disabled buttons are kept visible.
                ResetToolBarButtonVisible(btrPathReplacer, true);
            }
            //---
            ResetToolBarButtonVisible(tbrBtnParametricStudioRun, false);
            // Группа - combobox выбора задачи
            {
                // The task list is rebuilt on every refresh. It is cleared, then refilled from the
                // project's tasks only when a project with at least one task is loaded. With no
                // project or no tasks, the combo box stays empty.
                this.cmbSelectTask.Items.Clear();
                if ((m_ProjInfo != null) && (m_ProjInfo.Tasks != null) && (m_ProjInfo.Tasks.Count > 0))
                {
                    this.cmbSelectTask.Items.AddRange(m_ProjInfo.Tasks.ToArray(0));
                    // A selection is restored only when the task collection reports one; otherwise
                    // the refilled list is left with no selected item.
                    if (m_ProjInfo.Tasks.SelectedExists)
                        this.cmbSelectTask.SelectedIndex = m_ProjInfo.Tasks.Selected;
                }
                // The task selector panel is shown in DiagrannaRasseyanmiyaPokazFormilkiv2, or in
                // Optimiz when the status control reports isOptimGUI. Its visibility does not
                // depend on whether the list above was filled.
                pnlSelectTask.Visible = (this.nmDetailCtl1.CurrentNvgStatus == nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokazFormilkiv2) ||
                                        (this.nmDetailCtl1.CurrentNvgStatus == nmSharedConst.nmNvgState.Optimiz && this.nmDetailCtl1.GetStatusCtl.isOptimGUI);
            }
            //---

        }

        #endregion //SetAndGetVerbs

        #region MainResetToolBar

        /// <summary>
        /// Сбросить состояния кнопок всей панели инструментов
        /// </summary>
        public void ParentInitFinished()
        {
            // The flag is set before the refresh, because ResetToolBarButtonsEnable and
            // ResetToolBar2ButtonsEnable return at once while it is false.
            _parentInitFinished = true;
            // An exception from the caption update or the refresh is caught and ignored, so the
            // toolbar is still made visible below. An exception in the caption update also skips
            // the refresh.
            try
            {
                ProjTypeCaptionUpdate();
                ResetToolBarButtonsEnable();
            }
            catch (Exception)
            { }
            tbrToolBar.Visible = true;
        }
        /// <summary>
        /// Main toolbar refresh. It returns without changes while a main verb or a project open
        /// runs, while a navigation-panel press is handled, or before ParentInitFinished, so a
        /// later call is needed once those flags clear. The steps keep a fixed order: enabled
        /// states first, then checked states and visibility that read Enabled back through getUsed,
        /// then separators once every item's visibility is final.
        /// </summary>
        public void ResetToolBarButtonsEnable()
        {
            if (_doMainVerb) return;
            if (m_bDoVerbProjOpen) return;
            if (_nmNvgPnlButtonPress) return;

            if (!_parentInitFinished) return;

            try
            {
                //Группа - кнопка "Запустить оптимизацию"
                {
                    // The run button is repurposed per navigation state. Its Tag selects the verb
                    // it sends, so the Tag loop below enables it through MainVerbEnabled for that
                    // verb. In any other state the Tag is cleared, which takes the button out of
                    // that loop, and the button is hidden.
                    if (nmSharedConst.nmNvgStateExtensions.IsTask(this.nmDetailCtl1.CurrentNvgStatus))
                    {
                        //Запуск/продолжение
                        this.tbrBtnTaskRun.ImageKey = (m_ProjInfo != null) && m_ProjInfo.Tasks.SelectedExists
                                                      && (m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0)
                                ? "run_optimization" : "continue_optimization";
                        this.tbrBtnTaskRun.Image = (m_ProjInfo != null) && m_ProjInfo.Tasks.SelectedExists
                                                   && (m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0)
                            ? nmMain.Properties.Resources._10 : nmMain.Properties.Resources._11;

                        this.tbrBtnTaskRun.Tag = nmSharedConst.nmMainVerbs.TasksRunRequest;
                        this.tbrBtnTaskRun.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnTaskRun_ToolTipText;
                    }
                    else if (nmSharedConst.nmNvgStateExtensions.IsParametric(this.nmDetailCtl1.CurrentNvgStatus))
                    {
                        this.tbrBtnTaskRun.ImageKey = "run_parametric";
                        this.tbrBtnTaskRun.Tag = nmSharedConst.nmMainVerbs.ParametricStudiesRun;
                        this.tbrBtnTaskRun.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnParametricStudioRun_ToolTipText;
                    }
                    else if (nmSharedConst.nmNvgStateExtensions.IsSingleCall(this.nmDetailCtl1.CurrentNvgStatus))
                    {
                        this.tbrBtnTaskRun.ImageKey = "run_optimization";
                        this.tbrBtnTaskRun.Tag = nmSharedConst.nmMainVerbs.SingleCallRequest;
                        this.tbrBtnTaskRun.ToolTipText = "Запустить выборочный расчет";
                    }
                    else
                    {
                        this.tbrBtnTaskRun.Tag = null;
                        this.tbrBtnTaskRun.Visible = false;
                    }
                }
                //Кнопки, значения Enabled зависящие от Tag
                foreach (ToolStripItem item in this.tbrToolBar.Items)
                    if (item.Tag != null)
                    {
                        // Every non-null Tag on a tbrToolBar item must be an nmMainVerbs value.
                        // Any other object makes this cast throw; the outer catch then ends the
                        // refresh and the remaining groups are left unchanged. setUsed also sets
                        // the button's visibility from the result.
                        nmSharedConst.nmMainVerbs verb = (nmSharedConst.nmMainVerbs)item.Tag;
                        this.setUsed(item, MainVerbEnabled(verb));
                    }
                //Группа "печать", Кнопка "Экспорт проекта в Word"
                {
                    // This button and tsbSendToServer below need only a loaded project. Enabled is
                    // set directly rather than through setUsed, so their visibility is left as it
                    // was.
                    tsbSaveReport.Enabled = (null != m_ProjInfo);
                }
                //Группа - кнопки ToolBar2
                {
                    tsbSendToServer.Enabled = (null != m_ProjInfo);
                }
                //Группа - кнопки вида графиков
                {
                    // Runs after the Tag loop because each checked state is combined with the
                    // Enabled value that loop has just set.
                    ResetGraphPushButtonStatus();
                }
                //Группа - режимы отображения графиков
                {
                    ResetViewTypePushButtonStatus();
                }
                //Группа - режимы отображения объединенного плота графиков
                {
                    ResetGraphUnionModePushButtonStatus();
                }

                // Группа - кнопки семейства "использовать уже посчитанные точки"
                if (m_ProjInfo != null)
                {
                    // Checked mirrors the project's flag and the image is swapped to match. With
                    // no project loaded, both are left as they were.
                    this.btrUseAlreadyCountedPoints.Checked = m_ProjInfo._bUseAlreadyCountedPoints;
                    this.btrUseAlreadyCountedPoints.Image = this.btrUseAlreadyCountedPoints.Checked ? nmMain.Properties.Resources._43_v2 : nmMain.Properties.Resources._43_v2_off;
                }

                //Group - Кнопки вывода на отображение
                ResetToolBarButtonsVisible();
                // ResetToolBarButtonsVisible, called just above, reads Enabled back, so it has to
                // follow the Tag loop. The project-settings buttons are refreshed next, and
                // separators are recomputed only after all visibility is settled.
                ResetToolBar2ButtonsEnable();
                ResetToolBarButtonsSeparatorsVisible(this.tbrToolBar);
                this.InitToolBarAdditionalImages();
            }
            catch (Exception)
            { }
        }

        private void ResetGraphPushButtonStatus()
        {
            // A graph-type button is checked only when it is enabled and its graph type is the
            // active one, so a disabled button always ends unchecked.
            btrBtnXY.Checked = getUsed(btrBtnXY) && IsXYGraph();
            btrBtnHist.Checked = getUsed(btrBtnHist) && IsHistogrammaGraph();
            btrBtnCriteria.Checked = getUsed(btrBtnCriteria) && IsCriteriaGraph();
            btrBtnMatrix.Checked = getUsed(btrBtnMatrix) && IsMatrixGraph();
            btrBtnPicture.Checked = getUsed(btrBtnPicture) && IsPictureGraph();
            btrBtnRadar.Checked = getUsed(btrBtnRadar) && IsRadarGraph();
        }

        private void ResetViewTypePushButtonStatus()
        {
        }

        private void ResetGraphUnionModePushButtonStatus()
        {
            // The union-mode buttons reflect the mode held by the control shown for the current
            // navigation state.
            nmGraphs.iosoGraphUnionCtl.Mode md;

            if ((nmSharedConst.nmNvgState.RadarnayaDiagrammaPokaz == nmDetailCtl1.CurrentNvgStatus)
                || (nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokazFormilki == nmDetailCtl1.CurrentNvgStatus)
                || (nmSharedConst.nmNvgState.DiagrannaRasseyanmiyaPokazFormilkiv2 == nmDetailCtl1.CurrentNvgStatus)
            )
            {
                // The control returned for the current state must implement IiosoDataViewSupport;
                // otherwise the cast throws and the caller's catch stops the rest of the refresh.
                // Example: with mode Mode3 and all mode buttons enabled, only tbbGraphMode3 is
                // checked.
                md = ((nmGraphs.IiosoDataViewSupport)nmDetailCtl1.ControlByIndex(nmDetailCtl1.CurrentNvgStatus)).GraphUnionMode;
                tbbGraphMode1.Checked = getUsed(tbbGraphMode1) && md == nmGraphs.iosoGraphUnionCtl.Mode.Mode1;
                tbbGraphMode2.Checked = getUsed(tbbGraphMode2) && md == nmGraphs.iosoGraphUnionCtl.Mode.Mode2;
                tbbGraphMode3.Checked = getUsed(tbbGraphMode3) && md == nmGraphs.iosoGraphUnionCtl.Mode.Mode3;
                tbbGraphMode4.Checked = getUsed(tbbGraphMode4) && md == nmGraphs.iosoGraphUnionCtl.Mode.Mode4;
                tbbGraphMode6.Checked = getUsed(tbbGraphMode6) && md == nmGraphs.iosoGraphUnionCtl.Mode.Mode6;
            }
            else
            {
                // In every other state, DiagrannaRasseyanmiyaPokaz included, all mode buttons are
                // unchecked.
                tbbGraphMode1.Checked = false;
                tbbGraphMode2.Checked = false;
                tbbGraphMode3.Checked = false;
                tbbGraphMode4.Checked = false;
                tbbGraphMode6.Checked = false;
            }
        }

        #endregion //MainResetToolBar

        //===
        //ToolBar2
        //===
        public bool ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs verb)
        {
            // Every project-settings verb is disabled unless a project is loaded, its exchange
            // type is OMO and the detail control is showing ProjSettingsShow.
            if (m_ProjInfo == null || m_ProjInfo.Type != nmProjInfo.nmProjDataExchangeType.OMO || this.nmDetailCtl1.CurrentNvgStatus != nmSharedConst.nmNvgState.ProjSettingsShow)
                return false;

            nmProjSettings.nmProjSettingsCtl ctl = (nmProjSettings.nmProjSettingsCtl)this.nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.ProjSettingsShow);
            nmProjInfo.nmProjInfoElemIndex idx = ctl != null ? ctl.SelectedElem() : null;
            // If the settings control is absent, idx stays null and tabIndex is -1, which fails
            // every tab comparison below.
            int tabIndex = ctl != null ? ctl.SelectedTabIndex : -1;

            //---
            bool bIdxDefined = (idx != null);

            switch (verb)
            {
                // ConnectionEditor is never enabled by this method.
                case nmSharedConst.nmProjSettingsAutoVerbs.ConnectionEditor:
                    return false;

                case nmSharedConst.nmProjSettingsAutoVerbs.AddModel:
                    return bIdxDefined && (idx.Type == nmProjInfo.nmProjInfoElemType.Model);

                // The three file verbs share one rule: a ModFile element must be selected.
                case nmSharedConst.nmProjSettingsAutoVerbs.AddFileTransit:
                case nmSharedConst.nmProjSettingsAutoVerbs.AddFileIn:
                case nmSharedConst.nmProjSettingsAutoVerbs.AddFileOut:
                    return (bIdxDefined && (idx.Type == nmProjInfo.nmProjInfoElemType.ModFile));

                // Both parameter verbs need a PrgRun or PrgDllRun element with the Params tab
                // open; any other element type falls through to false. Example: PrgRun selected
                // with tabIndex equal to TabIndexes.Params enables both AddParamIn and
                // AddParamTransit.
                case nmSharedConst.nmProjSettingsAutoVerbs.AddParamIn:
                case nmSharedConst.nmProjSettingsAutoVerbs.AddParamTransit:
                    if (bIdxDefined)
                        switch (idx.Type)
                        {
                            case nmProjInfo.nmProjInfoElemType.PrgRun:
                            case nmProjInfo.nmProjInfoElemType.PrgDllRun:
                                return (tabIndex == ((int)nmProjSettings.nmProjSettingsCtl.TabIndexes.Params));
                        }
                    return false;

                // Same rule as AddParamIn, except that a Python model also disables it.
                case nmSharedConst.nmProjSettingsAutoVerbs.AddParamText:
                    if (bIdxDefined)
                        switch (idx.Type)
                        {
                            case nmProjInfo.nmProjInfoElemType.PrgRun:
                            case nmProjInfo.nmProjInfoElemType.PrgDllRun:
                                return (!ctl.IsPythonModel()) && (tabIndex == ((int)nmProjSettings.nmProjSettingsCtl.TabIndexes.Params));
                        }
                    return false;

                // Output parameters need a LevelModel or LevelModelAnalysis element, again only on
                // the Params tab.
                case nmSharedConst.nmProjSettingsAutoVerbs.AddParamOut:
                    if (bIdxDefined)
                        switch (idx.Type)
                        {
                            case nmProjInfo.nmProjInfoElemType.LevelModel:
                            case nmProjInfo.nmProjInfoElemType.LevelModelAnalysis:
                                return (tabIndex == ((int)nmProjSettings.nmProjSettingsCtl.TabIndexes.Params));
                        }
                    return false;

                // A selected element that is not a ModFile is required. The rest of the answer
                // comes from the settings control: MoveDown asks GetUpStatus and MoveUp asks
                // GetDownStatus.
                case nmSharedConst.nmProjSettingsAutoVerbs.MoveDown:
                    return (bIdxDefined && (idx.Type != nmProjInfo.nmProjInfoElemType.ModFile) && ctl.GetUpStatus());

                case nmSharedConst.nmProjSettingsAutoVerbs.MoveUp:
                    return (bIdxDefined && (idx.Type != nmProjInfo.nmProjInfoElemType.ModFile) && ctl.GetDownStatus());

                // Find and AddReferencePoint share one rule: a program, script or level element on
                // the Params tab, with no Python model.
                case nmSharedConst.nmProjSettingsAutoVerbs.Find:
                case nmSharedConst.nmProjSettingsAutoVerbs.AddReferencePoint:
                    if (bIdxDefined)
                        switch (idx.Type)
                        {
                            case nmProjInfo.nmProjInfoElemType.PrgRun:
                            case nmProjInfo.nmProjInfoElemType.PrgDllRun:
                            case nmProjInfo.nmProjInfoElemType.PrgScriptRun:
                            case nmProjInfo.nmProjInfoElemType.LevelModel:
                            case nmProjInfo.nmProjInfoElemType.LevelModelAnalysis:
                                return (!ctl.IsPythonModel()) && (tabIndex == ((int)nmProjSettings.nmProjSettingsCtl.TabIndexes.Params));
                        }
                    return false;

                // SafeFiles ignores the selection. It needs at least one model and no Python
                // model, and it calls ctl without a null test, so the settings control is expected
                // to exist in this state.
                case nmSharedConst.nmProjSettingsAutoVerbs.SafeFiles:
                    return (m_ProjInfo.Models.Count > 0 && !ctl.IsPythonModel() && !(m_ProjInfo.Type == nmProjInfo.nmProjDataExchangeType.PLM));
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Holds the flag that decides whether ResetToolBar2ButtonsEnable shows the
        /// project-settings buttons. Setting it triggers no refresh, so that method has to be
        /// called afterwards for the change to appear.
        /// </summary>
        private bool ToolBar2Visible
        {
            get {return _toolBar2Visible; }
            set
            {
                    if (_toolBar2Visible == value) return;

                    _toolBar2Visible = value;
            }
        }

        protected void ResetToolBar2ButtonsEnable()
        {

            // Unlike ResetToolBarButtonsEnable, this refresh does not wait for _doMainVerb. It
            // stops only during a project open, during a navigation-panel press, or before
            // ParentInitFinished.
            if (m_bDoVerbProjOpen) return;
            if (_nmNvgPnlButtonPress) return;

            if (!_parentInitFinished) return;

            try
            {
                // tbr2BtnAddParamTransfer is hidden and disabled on each refresh. In the visible
                // branch, setUsed with false shows it again, greyed out, when disabled buttons are
                // kept visible.
                tbr2BtnAddParamTransfer.Visible = false;
                tbr2BtnAddParamTransfer.Enabled = false;
                if (ToolBar2Visible)
                {
                    // When disabled buttons are kept visible, all these buttons are shown first,
                    // so the setUsed calls below only change their Enabled state.
                    if (_disabledToolbarButtonsVisible)
                    {
                        tbr2BtnSafeFiles.Visible = tbr2BtnAddModel.Visible = tbr2BtnAddReferencePoint.Visible = tbr2BtnFind.Visible = tbr2BtnMoveUp.Visible = tbr2BtnMoveDown.Visible = tbr2BtnAddParamOut.Visible = tbr2BtnAddParamText.Visible = tbr2BtnAddParamIn.Visible = tbr2BtnAddFileOut.Visible = tbr2BtnAddFileIn.Visible = tbr2BtnAddFileTransfer.Visible = btrConnectionEditor.Visible = true;

                    }

                    setUsed(btrConnectionEditor, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.ConnectionEditor));

                    setUsed(tbr2BtnAddModel, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.AddModel));

                    // One answer drives all three file buttons. It is computed for AddFileTransit,
                    // and ProjectVerbEnabled gives AddFileIn and AddFileOut the same result.
                    bool fl = ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.AddFileTransit);
                    setUsed(tbr2BtnAddFileTransfer, fl);
                    setUsed(tbr2BtnAddFileIn, fl);
                    setUsed(tbr2BtnAddFileOut, fl);

                    fl = ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.AddParamIn);
                    setUsed(tbr2BtnAddParamIn, fl);
                    setUsed(tbr2BtnAddParamTransfer, false);
                    setUsed(tbr2BtnAddParamText, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.AddParamText));
                    setUsed(tbr2BtnAddParamOut, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.AddParamOut));

                    setUsed(tbr2BtnMoveDown, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.MoveDown));
                    setUsed(tbr2BtnMoveUp, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.MoveUp));

                    // Find and AddReferencePoint share a rule in ProjectVerbEnabled, so one call
                    // sets both buttons.
                    fl = ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.Find);
                    setUsed(tbr2BtnFind, fl);
                    setUsed(tbr2BtnAddReferencePoint, fl);
                    setUsed(tbr2BtnSafeFiles, ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.SafeFiles));
                }
                else
                {
                    // With the project-settings bar off, every button is hidden, and all except
                    // btrConnectionEditor are disabled as well.
                    tbr2BtnSafeFiles.Visible = tbr2BtnAddModel.Visible = tbr2BtnAddReferencePoint.Visible = tbr2BtnFind.Visible = tbr2BtnMoveUp.Visible = tbr2BtnMoveDown.Visible = tbr2BtnAddParamOut.Visible = tbr2BtnAddParamText.Visible = tbr2BtnAddParamIn.Visible = tbr2BtnAddFileOut.Visible = tbr2BtnAddFileIn.Visible = tbr2BtnAddFileTransfer.Visible = btrConnectionEditor.Visible = false;

                    tbr2BtnAddModel.Enabled = tbr2BtnSafeFiles.Enabled = tbr2BtnAddReferencePoint.Enabled = tbr2BtnFind.Enabled = tbr2BtnMoveUp.Enabled = tbr2BtnMoveDown.Enabled = tbr2BtnAddParamOut.Enabled = tbr2BtnAddParamText.Enabled = tbr2BtnAddParamIn.Enabled = tbr2BtnAddFileOut.Enabled = tbr2BtnAddFileIn.Enabled = tbr2BtnAddFileTransfer.Enabled = false;
                }

                // Separators are recomputed because these buttons' visibility has just changed.
                this.ResetToolBarButtonsSeparatorsVisible(this.tbrToolBar);
            }
            catch (Exception)
            { }
            // Runs outside the try, so an exception here reaches the caller, unless the call came
            // through ResetToolBarButtonsEnable, whose own catch covers it.
            this.InitToolBarAdditionalImages();
        }

        public void ProjectVerb(nmSharedConst.nmProjSettingsAutoVerbs verb)
        {
            // Sends the verb to the project-settings control without checking ProjectVerbEnabled;
            // if that control is not available, nothing happens.
            nmProjSettings.nmProjSettingsCtl ctlProjSettings = (nmProjSettings.nmProjSettingsCtl)this.nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.ProjSettingsShow);
            if (ctlProjSettings != null)
                ctlProjSettings.DoMainVerb(verb);
        }

        /// <summary>
        /// Выполнить действие по нажатию на кнопку панели "Проект"
        /// </summary>
        /// <param name="btn">Нажатая кнопка панели инструментов</param>
        /// <returns>Обработано ли нажатие. Если false, обработать как кнопку главной панели инструментов</returns>
        private bool OnToolBar2ButtonClick(ToolStripItem btn)
        {
            // Find is only a starting value. Each matched button overwrites it, and an unmatched
            // button returns false before it is used. Buttons are compared by reference.
            nmSharedConst.nmProjSettingsAutoVerbs verb = nmSharedConst.nmProjSettingsAutoVerbs.Find;

            if (btn == btrConnectionEditor) verb = nmSharedConst.nmProjSettingsAutoVerbs.ConnectionEditor;
            else if (btn == tbr2BtnAddModel) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddModel;
            else if (btn == tbr2BtnAddFileIn) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddFileIn;
            else if (btn == tbr2BtnAddFileOut) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddFileOut;
            else if (btn == tbr2BtnAddParamIn) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddParamIn;
            else if (btn == tbr2BtnAddParamTransfer) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddParamTransit;
            else if (btn == tbr2BtnAddParamText) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddParamText;
            else if (btn == tbr2BtnAddParamOut) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddParamOut;
            else if (btn == tbr2BtnFind) verb = nmSharedConst.nmProjSettingsAutoVerbs.Find;
            else if (btn == tbr2BtnMoveUp) verb = nmSharedConst.nmProjSettingsAutoVerbs.MoveUp;
            else if (btn == tbr2BtnMoveDown) verb = nmSharedConst.nmProjSettingsAutoVerbs.MoveDown;
            else if (btn == tbr2BtnAddFileTransfer) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddFileTransit;
            else if (btn == tbr2BtnAddReferencePoint) verb = nmSharedConst.nmProjSettingsAutoVerbs.AddReferencePoint;
            else if (btn == tbr2BtnSafeFiles) verb = nmSharedConst.nmProjSettingsAutoVerbs.SafeFiles;
            else
                return false;

            // A recognised button is always reported as handled, whatever the settings control
            // does with the verb.
            ProjectVerb(verb);

            return true;
        }
        //===
        //ToolBar2
        //===

        #region MenuResetVerbs

        protected void InitToolBarButtons()
        {
            //Группа - файловые операции и цикл исследований
            {
                // ResetToolBarButtonsEnable reads the Tags set here and enables each button
                // through MainVerbEnabled, so this method has to run before a refresh can enable
                // them. Buttons given no Tag here, such as btrPlm and btrPathReplacer, are skipped
                // by that loop.
                this.tbrBntProjClose.Tag = nmSharedConst.nmMainVerbs.FileClose;

                this.tbrBntProjNew.Tag = nmSharedConst.nmMainVerbs.FileNew;
                this.tbrBntProjOpen.Tag = nmSharedConst.nmMainVerbs.FileOpen;
                this.tbrBtnProjSave.Tag = nmSharedConst.nmMainVerbs.FileSave;

                // TasksRunRequest is only the first verb for this button;
                // ResetToolBarButtonsEnable replaces the Tag according to the navigation state.
                this.tbrBtnTaskRun.Tag = nmSharedConst.nmMainVerbs.TasksRunRequest;
                this.tbrBtnBreak.Tag = nmSharedConst.nmMainVerbs.Break;

                this.tbrBtnPrint.Tag = nmSharedConst.nmMainVerbs.FilePrint;
            }
            //Группа - правка таблицы
            {
                this.tbrBtnCut.Tag = nmSharedConst.nmMainVerbs.EditCut;
                this.tbrBtnCopy.Tag = nmSharedConst.nmMainVerbs.EditCopy;

                this.tbrBtnInsert.Tag = nmSharedConst.nmMainVerbs.InsertColumn;
                this.tbrBtnDelete.Tag = nmSharedConst.nmMainVerbs.DeleteColumn;
                btrBtnSortAsc.Tag = nmSharedConst.nmMainVerbs.ColumnSortAsc;
                btrBtnSortDesc.Tag = nmSharedConst.nmMainVerbs.ColumnSortDesc;
                btrBtnMoveLeft.Tag = nmSharedConst.nmMainVerbs.ColumnMoveLeft;
                btrBtnMoveRight.Tag = nmSharedConst.nmMainVerbs.ColumnMoveRigth;
                btrBtnWidthLess.Tag = nmSharedConst.nmMainVerbs.ColumnWidthLess;
                btrBtnWidthMore.Tag = nmSharedConst.nmMainVerbs.ColumnWidthMore;
                btrBtnHeightLess.Tag = nmSharedConst.nmMainVerbs.RowHeightLess;
                btrBtnHeightMore.Tag = nmSharedConst.nmMainVerbs.RowHeightMore;
                this.btrBtnNumersMore.Tag = nmSharedConst.nmMainVerbs.ColumnNumersMore;
                this.btrBtnNumersLess.Tag = nmSharedConst.nmMainVerbs.ColumnNumersLess;
                this.btrBtnAddRow.Tag = nmSharedConst.nmMainVerbs.AddRow;
            }
            //Группа - вид
			{
                this.btrBtnZoomIn.Tag = nmSharedConst.nmMainVerbs.PlotZoomIn;
                this.btrBtnZoomOut.Tag = nmSharedConst.nmMainVerbs.PlotZoomOut;
                this.btrBtnZoomReset.Tag = nmSharedConst.nmMainVerbs.PlotZoomReset;
                this.btrBtnXY.Tag = nmSharedConst.nmMainVerbs.DiagramXY;
                this.btrBtnHist.Tag = nmSharedConst.nmMainVerbs.DiagramHystogram;
                this.btrBtnCriteria.Tag = nmSharedConst.nmMainVerbs.DiagramR;
                this.btrBtnMatrix.Tag = nmSharedConst.nmMainVerbs.DiagramM;
                this.btrBtnPicture.Tag = nmSharedConst.nmMainVerbs.DiagramPicture;
                this.btrBtnRadar.Tag = nmSharedConst.nmMainVerbs.DiagramRadar;
                this.btrBtnAddInitialPoint.Tag = nmSharedConst.nmMainVerbs.ViewInitialPoint;
                this.btrBtnFilters.Tag = nmSharedConst.nmMainVerbs.ConditionEditor;
                this.btrBtnHelp.Tag = nmSharedConst.nmMainVerbs.Help;
            }
            // Режимы объединения/разделения данных
            this.tbbGraphMode1.Tag = nmSharedConst.nmMainVerbs.OneWindow;
            // The graph-mode buttons map to window-count verbs, and
            // ResetGraphUnionModePushButtonStatus sets their checked state separately.
            this.tbbGraphMode2.Tag = nmSharedConst.nmMainVerbs.TwoWindows;
            this.tbbGraphMode3.Tag = nmSharedConst.nmMainVerbs.ThreeWindows;
            this.tbbGraphMode4.Tag = nmSharedConst.nmMainVerbs.FourWindows;
            this.tbbGraphMode6.Tag = nmSharedConst.nmMainVerbs.SixWindows;

            // Кнопки "очистить все протоколы" и "использовать уже посчитанные расчетные точки"
            this.btrClearAllProtocols.Tag = nmSharedConst.nmMainVerbs.ClearAllProtocols;
            this.btrUseAlreadyCountedPoints.Tag = nmSharedConst.nmMainVerbs.UseAlreadyCountedPoints;


            // Image keys are set after the Tags are in place.
            this.InitMenuImageKeys();
        }

        private void InitMenuImageKeys()
        {
            //Группа - файловые операции и цикл исследований
            {
                // These keys must match entries in the toolbar's image list.
                this.tbrBntProjClose.ImageKey = "ProjClose";

                this.tbrBntProjNew.ImageKey = "ProjNew";
                this.tbrBntProjOpen.ImageKey = "ProjOpen";
                this.tbrBtnProjSave.ImageKey = "ProjSave";

                // run_optimization is only the initial key; ResetToolBarButtonsEnable changes it
                // for task, parametric and single-call states.
                this.tbrBtnTaskRun.ImageKey = "run_optimization";
                this.tbrBtnBreak.ImageKey = "Stop";

                this.tbrBtnPrint.ImageKey = "Print";
            }
            //Группа - правка таблицы
            {
                this.tbrBtnCut.ImageKey = "Cut";
                this.tbrBtnCopy.ImageKey = "Copy";

                this.tbrBtnInsert.ImageKey = "Insert";
                this.tbrBtnDelete.ImageKey = "Delete";
                this.btrBtnSortAsc.ImageKey = "GridSortAsc";
                this.btrBtnSortDesc.ImageKey = "GridSortDesc";
                this.btrBtnMoveLeft.ImageKey = "MoveLeft";
                this.btrBtnMoveRight.ImageKey = "MoveRight";
                this.btrBtnWidthLess.ImageKey = "GridWidthLess";
                this.btrBtnWidthMore.ImageKey = "GridWidthMore";
                this.btrBtnHeightLess.ImageKey = "GridHeightLess";
                this.btrBtnHeightMore.ImageKey = "GridHeightMore";
                this.btrBtnNumersMore.ImageKey = "MoreDecimalDigits";
                this.btrBtnNumersLess.ImageKey = "LessDecimalDigits";
                this.btrBtnAddRow.ImageKey = "Add";
            }
            //Группа - вид
            {
                this.btrBtnZoomIn.ImageKey = "ZoomIn";
                this.btrBtnZoomOut.ImageKey = "ZoomOut";
                this.btrBtnZoomReset.ImageKey = "ZoomReset";
                this.btrBtnXY.ImageKey = "GraphXY";
                this.btrBtnHist.ImageKey = "GraphHistogram";
                this.btrBtnCriteria.ImageKey = "GraphCriteria";
                this.btrBtnMatrix.ImageKey = "GraphMatrix";
                this.btrBtnPicture.ImageKey = "GraphPicture";
                this.btrBtnRadar.ImageKey = "Radar";
                this.btrBtnFilters.ImageKey = "Filter";
                this.btrBtnHelp.ImageKey = "Help";
                // btrPlm and btrPathReplacer get image keys here, although InitToolBarButtons
                // gives them no Tag.
                this.btrPlm.ImageKey = "Plm";
                this.btrPathReplacer.ImageKey = "PathReplace";
               
            }
            // Режимы объединения/разделения данных
            this.tbbGraphMode1.ImageKey = "GraphN1";
            this.tbbGraphMode2.ImageKey = "GraphN2";
            this.tbbGraphMode3.ImageKey = "GraphN3";
            this.tbbGraphMode4.ImageKey = "GraphN4";
            this.tbbGraphMode6.ImageKey = "GraphN6";

            // Кнопки "очистить все протоколы" и "использовать уже посчитанные расчетные точки"
            this.btrClearAllProtocols.ImageKey = "ClearAllProtocols";
            this.btrUseAlreadyCountedPoints.ImageKey = "UseAlreadyCountedPoints";
        }

        #endregion //MenuResetVerbs

        #region RegSaveFunctions

        /// <summary>
        /// Saves the layout of the navigation panel and the detail control under regKey; a null key
        /// saves nothing.
        /// </summary>
        public void RegSaveSettings(RegistryKey regKey)
        {
            if (regKey == null)
                return;
            // The reopen-file list is written directly under regKey, before the child keys are
            // created.
            RegSaveSettingsReopenFileList(regKey);
            // CreateSubKey opens the key if it already exists, so each save overwrites the
            // previous values rather than adding new ones.
            RegistryKey regChildKey = regKey.CreateSubKey(this.nmNvgPnlCtl1.Name);
            // SetValue stores the int Width as a DWORD and the bool Visible as the string "True"
            // or "False", so code reading these values must parse the text. The panel's Visible is
            // read only while this control is shown (in a hidden window, as /EXPORT: runs, it reads
            // false and the next start had no navigation panel).
            regChildKey.SetValue("Width", this.nmNvgPnlCtl1.Width);
            if (this.Visible) regChildKey.SetValue("Visible", this.nmNvgPnlCtl1.Visible);
            // The navigation panel then writes its own settings into the same child key, next to
            // Width and Visible.
            this.nmNvgPnlCtl1.RegSaveSettings(regChildKey);
            // The detail control gets a separate child key named after that control.
            this.nmDetailCtl1.RegSaveSettings(regKey.CreateSubKey(this.nmDetailCtl1.Name));
            return;
        }


        #endregion //RegSaveFunctions

    }
}
