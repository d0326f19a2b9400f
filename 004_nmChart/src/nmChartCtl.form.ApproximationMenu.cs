/*
 * Drives the chart's context menu, including the approximation items for the model element under
 * the cursor. cmsMenu_Opening finds the visible chart element under the mouse and keeps it in
 * _currentChartElemForMenu. It then sets each item's Visible, Enabled and Checked state from that
 * model, and sizes the menu from the items whose Tag is null or true. The other handlers act on
 * that stored element: they edit its ApproximationModel, copy accepted changes to the active
 * project's model with the same ID, refresh the element's view and raise change events. Guard
 * flags stop CheckedChanged handlers from reacting to changes made in code. RunApproximizer
 * launches the approximation editor and attaches its result by reading a log file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using nmMUI;
using nmProjInfo;
using nmShared;
using ProjStorage;
using nmSimul;
using nmWinControls;
using nmSharedConst;

namespace nmChart
{
    public partial class nmChartCtl
    {
        /// <summary>
        /// Сброс меню в начальное состояние
        /// </summary>
        /// <param name="visible"></param>
        /// <param name="m"></param>
        private void ApproximationMenuItemResetDisplayMode(bool visible, nmModelInfo m)
        {
            // Visible and Tag both follow the flag. The Tag decides later which items count when
            // cmsMenu_Opening sizes the menu. mniApproximationCalcMode gets a Tag but no Visible
            // change here.
            mniApproximationSeparator.Visible = mniApproximationActivate.Visible =
                mniApproximationChangeModel.Visible = mniApproximationOpenProj.Visible =
                mniApproximationOpenModel.Visible = mniApproximationUpdate.Visible =
                mniApproximationShowCompareDialog.Visible = mniApproximationAutoUpdateSettings.Visible =
                mniApproximationDisconnect.Visible = visible;

            mniApproximationActivate.Tag =
                mniApproximationChangeModel.Tag = mniApproximationOpenModel.Tag =
                mniApproximationOpenProj.Tag = mniApproximationUpdate.Tag =
                mniApproximationSeparator.Tag = mniApproximationShowCompareDialog.Tag =
                mniApproximationAutoUpdateSettings.Tag = mniApproximationDisconnect.Tag =
                mniApproximationCalcMode.Tag = visible;

            // Items are enabled only for a non-null model that is not a loop, and only while the
            // chart is not running. When m is null, the short-circuit keeps the ModelTypeGuid
            // check below from reading it.
            var modelEnable = (m != null) && !m.isLoop && !IsRunning;
            mniApproximationActivate.Enabled = mniApproximationActivate.Enabled =
                mniApproximationChangeModel.Enabled = mniApproximationOpenModel.Enabled =
                mniApproximationOpenProj.Enabled = mniApproximationUpdate.Enabled =
                mniApproximationShowCompareDialog.Enabled = mniApproximationAutoUpdateSettings.Enabled =
                mniApproximationDisconnect.Enabled =
                modelEnable;

            // Calculation mode is also disabled for IronPython models.
            mniApproximationCalcMode.Enabled = modelEnable && (m.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel); 
            // Disabled items show the shared explanatory tooltip, and enabled items get an empty
            // tooltip.
            mniApproximationActivate.ToolTipText = mniApproximationActivate.ToolTipText =
                mniApproximationChangeModel.ToolTipText =
                (mniApproximationOpenModel.ToolTipText = mniApproximationOpenProj.ToolTipText =
                    mniApproximationUpdate.ToolTipText = modelEnable ? "" : nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximation_ToolTipText);
            // The compare item is set again by its own rule: it needs an existing approximation
            // model and ignores IsRunning. This replaces the value assigned above.
            mniApproximationShowCompareDialog.Enabled = ((m != null) && !m.isLoop && m.ApproximationModel.Exists());
        }


        private void cmsMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stays true for the whole handler, so mniApproximationActivate_CheckedChanged ignores
            // the Checked changes made below. The finally block clears it even if an exception
            // escapes.
            _cmsMenu_Opening_Called = true;
            try
            {
                // Everything starts hidden and cleared. Only a model element found under the
                // cursor makes the approximation items visible again.
                ApproximationMenuItemResetDisplayMode(false, null);
                _currentChartElemForMenu = null;
                // Cursor.Position is in screen coordinates, so each element's display rectangle is
                // converted to screen space before the hit test. Points on the edges count as
                // inside.
                Point mousePoint = Cursor.Position;
                foreach (Control c in pnlMain.Controls)
                {
                    if (c is nmChartElemCtl && c.Visible)
                    {
                        Rectangle Extent = c.RectangleToScreen(c.DisplayRectangle);
                        if (Extent.Left <= mousePoint.X && Extent.Right >= mousePoint.X
                            && Extent.Top <= mousePoint.Y && Extent.Bottom >= mousePoint.Y)
                        {
                            _currentChartElemForMenu = (nmChartElemCtl)c;
                            // ElemFromIndex may return an element that is not a model. Only
                            // nmModelInfo gets model menu state; anything else falls through to
                            // hiding the approximation items.
                            var m = m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
                            if (m is nmModelInfo)
                            {
                                nmModelInfo mi = (nmModelInfo)m;
                                var modelEnable = !mi.isLoop && !IsRunning;

                                mniOpenModel.Enabled = modelEnable && mi.CanOpen();
                                mniCalcModel.Enabled = modelEnable;
                                mniShowLocation.Enabled = !mi.isLoop && !mi.isEmbedded;
                                mniShowModelGUI.Enabled = !mi.isLoop && !mi.isEmbedded;
                                // The approximation items become visible only when
                                // lornetroSettings reports approximation as available. The Enabled
                                // values set there are refined below for a usable model.
                                ApproximationMenuItemResetDisplayMode(lornetroSettings.ApproximationIsAvailable, mi);
                                if (modelEnable)
                                {
                                    mniApproximationChangeModel.Enabled = true;
                                    // For an enabled model, changing the approximation model is
                                    // always allowed. Activate, open-model and update also need an
                                    // approximation model that exists.
                                    mniApproximationActivate.Enabled = mniApproximationOpenModel.Enabled = mniApproximationUpdate.Enabled = mi.ApproximationModel.Exists();
                                    mniApproximationCalcMode.Enabled = mi.ApproximationModel.Exists() && (mi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel);
                                    // Checked mirrors whether the stored calc mode is Calc.
                                    mniApproximationCalcMode.Checked = (iosoApproximationModelClient.CalcModes.Calc == mi.ApproximationModel.CalcMode);
                                    mniApproximationDisconnect.Enabled = !String.IsNullOrWhiteSpace(mi.ApproximationModel.ModelPath);
                                    // Checked is written only when it differs, so an unchanged
                                    // state raises no CheckedChanged. Any change that is raised is
                                    // ignored through _cmsMenu_Opening_Called.
                                    if (mniApproximationActivate.Checked != mi.ApproximationModel.Use)
                                    {
                                        mniApproximationActivate.Checked = mi.ApproximationModel.Use;
                                    }
                                }

                                // For embedded models, mniShowModelGUI's Checked state is left
                                // untouched.
                                if (mi.isEmbedded)
                                    break;

                                // The GUI item is checked only when ShowGUI is set and the UI mode
                                // is not None.
                                mniShowModelGUI.Checked = (mi.ShowGUI && (nmModelInfo.UIModeEnum.None != mi.UiMode));
                                break;
                            }
                            // The element under the cursor is not a model, so the approximation
                            // items are hidden. In either case the loop stops at the first element
                            // hit.
                            ApproximationMenuItemResetDisplayMode(false, null);
                            break;
                        }
                    }
                }

                // AutoSize is turned off so that the Size set at the end is kept.
                if (cmsMenu.AutoSize) cmsMenu.AutoSize = false;
                int nWidth = 0;
                int nHeight = 0;
                foreach (ToolStripItem itm in cmsMenu.Items)
                {
                    // Only items with no Tag or a true bool Tag are measured, so items tagged
                    // false add no space. Example: three counted items 22 px tall give 3 × (2 +
                    // 22) = 72 px of height.
                    if (itm.Tag == null || (itm.Tag is bool && ((bool)itm.Tag)))
                    {
                        nHeight += 2 + itm.Height;
                        using (var gr = cmsMenu.CreateGraphics())
                        {
                            // Width is the item's text width plus the image list's icon width plus
                            // 50 px. For example, 120 px of text with 16 px icons gives 186 px.
                            // The widest item sets the menu width.
                            int si = (int)gr.MeasureString(itm.Text, itm.Font).Width + ((cmsMenu.ImageList != null) ? cmsMenu.ImageList.ImageSize.Width : 0) + 50;
                            if (nWidth < si)
                                nWidth = si;
                        }
                    }
                }
                cmsMenu.Size = new Size(nWidth, nHeight);
            }
            finally
            {
                _cmsMenu_Opening_Called = false;
            }
        }

        /// <summary>
        /// Переключение Активности/доступности аппроксимации для модели
        /// </summary>
        private void mniApproximationActivate_CheckedChanged(object sender, System.EventArgs e)
        {
            // Changes made in code while the menu is being prepared are ignored.
            if (_cmsMenu_Opening_Called) return;
            if (_currentChartElemForMenu == null) return;
            // The property-changed event is raised only when SetAproximationChecked returns true,
            // with 0 as the second argument.
            if (_currentChartElemForMenu.SetAproximationChecked(mniApproximationActivate.Checked, true))
                RaiseElemPropertyChanged((uint)_currentChartElemForMenu.ElemID, 0);
        }

        /// <summary>
        /// Выбор для аппроксимации другой динамической модели
        /// </summary>
        private void mniApproximationChangeModel_Click(object sender, EventArgs e)
        {
            if (_currentChartElemForMenu == null) return;
            // Two model objects are involved: the one from this chart's m_ProjInfo and the active
            // project's model with the same ID. The change is made on the first and copied to the
            // second only when it is compatible.
            var modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
            var modelInfoAct = nmProjInfoCls.ActiveProject.Models[modelInfo.ID];
            // A null or blank result leaves the model unchanged, but the element's view is still
            // refreshed at the end.
            var fileName = ChooseApproximationModel(modelInfo);
            if (!String.IsNullOrWhiteSpace(fileName))
            {
                var oldModelPath = modelInfo.ApproximationModel.ModelPath;
                // The new path is assigned first and checked in place. If CheckCompatible fails,
                // the old path is put back, so the model does not keep a rejected path.
                modelInfo.ApproximationModel.ModelPath = fileName;
                if (modelInfo.ApproximationModel.CheckCompatible(modelInfo, true))
                {
                    modelInfo.ApproximationModel.CopyTo(modelInfoAct.ApproximationModel, true);
                    RaiseProjInfoChanged();
                }
                else
                {
                    modelInfo.ApproximationModel.ModelPath = oldModelPath;
                }
            }
            _currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
        }

        /// <summary>
        /// Обновить данные апроксимации для указанной модели
        /// </summary>
        /// <param name="modelId">ID модели</param>
        /// <param name="showOkMsg">Показать сообщение о том, что всё прошло успешно</param>
        /// <param name="isOptimCurrentTaskData">Предварительно выполнить расчёт текущего кадра</param>
        public void ApproximationModelUpdate(uint modelId, bool showOkMsg, bool isOptimCurrentTaskData)
        {
            // The model is looked up by ID in the active project.
            var proj = nmProjInfoCls.ActiveProject;
            var modelInfo = proj.Models[modelId];
            // Collects the data for the update, optionally calculating the current frame first. A
            // null result means there is nothing to update with, so the user gets a warning and
            // nothing changes.
            var data = proj.ApproximationModelCollectData(modelInfo, isOptimCurrentTaskData);
            if (data == null)
            {
                nmMessageBox.ShowWarning(nmMUI.nmMUISupport.cs_nmChart_Approximator_Msg_Caption, nmMUI.nmMUISupport.cs_nmChart_ApprModelNoDataForUpdate);
                return;
            }
            var chartElem = FindElem(modelInfo.ID);
            // The callback may run on another thread, so the refresh of the element found by
            // FindElem goes through Invoke when needed. ApproximationModelUpdated is raised
            // afterwards with the element's ID.
            modelInfo.ApproximationModel.UpdateData(data, false, (object obj) =>
            {
                if (InvokeRequired)
                {
                    Invoke(new System.Windows.Forms.MethodInvoker(chartElem.UpdateApproximationViewFromBaseModel));
                }
                else
                {
                    chartElem.UpdateApproximationViewFromBaseModel();
                }
                RaiseApproximationModelUpdated(chartElem.ElemID);
            }, showOkMsg);
        }

        /// <summary>
        /// Обновить данные апроксимации
        /// </summary>
        private void mniApproximationUpdate_Click(object sender, EventArgs e)
        {
            if (_currentChartElemForMenu == null) return;
            // This handler does not update the data itself; it only raises
            // NeedUpdateApproximationModel for the element's ID.
            RaiseNeedUpdateApproximationModel(_currentChartElemForMenu.ElemID);
        }

        /// <summary>
        /// Appends a log-file argument to runKeys. The log file's name is a new GUID in N format
        /// (32 hex digits, no dashes) plus .log, and it lives in ApproximatorFolder.
        /// </summary>
        private void RunApproximizer(string runKeys)
        {
            if (_currentChartElemForMenu == null) return;
            // The element is copied to a local because the callback runs later. By then
            // _currentChartElemForMenu may refer to another element or be null.
            var chartElemForMenu = _currentChartElemForMenu;
            try
            {
                // Only the file name goes on the command line. The callback reads the full path
                // built from ApproximatorFolder.
                var logFileName = Guid.NewGuid().ToString("N") + ".log";
                string apprLogFilePath = Path.Combine(iosoApproximationModelClient.ApproximatorFolder, logFileName);
                // Запустить редактор аппроксимации с моделью
                nmProjInfoCls.ActiveProject.RaiseNeedRunApproximizer(this,
                    new nmProjInfoCls.NeedRunApproximizerEventArgs(
                        runKeys + String.Format(
                        " -{0}:{1}", iosoApproximationModelClient.CommandLineArgument_logfile, logFileName),
                        true,
                        new nmSharedConst.SimpleCallBack((obj) =>
                        {
                            // With no log file, the callback returns without touching the model or
                            // deleting anything.
                            if (!File.Exists(apprLogFilePath)) return;
                            try
                            {
                                string dllPath = null;
                                const string Caption = "Внутренняя ошибка при работе с аппроксимацией. Обратитесь к разработчику.";
                                // Еще раз нормально выписать путь к апму, т.к. переименование могло изметь имя апмода
                                var logData = File.ReadAllLines(apprLogFilePath, Encoding.Default);
                                // The created model's path is the line right after the
                                // ModelCreated marker. A marker on the last line is ignored, which
                                // leaves dllPath empty.
                                for (int i = 0; i < logData.Length; ++i)
                                {
                                    if (nmMUI.nmMUISupport.Approximator.Log_Msg_ModelCreated == logData[i] && (i + 1 < logData.Length))
                                    {
                                        dllPath = logData[i + 1];
                                        break;
                                    }
                                }
                                if (String.IsNullOrWhiteSpace(dllPath)) return;
                                var ext = Path.GetExtension(dllPath);
                                // An .acfg path is replaced by the .exe with the same name in the
                                // same folder, e.g. dir\m.acfg becomes dir\m.exe.
                                if (ext.Equals(".acfg", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    ext = ".exe";
                                    var dir = Path.GetDirectoryName(dllPath);
                                    var moduleName = Path.GetFileNameWithoutExtension(dllPath);
                                    dllPath = Path.Combine(dir, moduleName) + ext;
                                }
                                // Only .exe or .amdl paths are accepted, compared
                                // case-insensitively. Any other extension reports error code 1,
                                // and a missing file reports code 2.
                                if ((0 != String.Compare(ext, ".exe", true))
                                    && (0 != String.Compare(ext, ".amdl", true)))
                                {
                                    nmMessageBox.ShowError(this, Caption + " Код: 1.");
                                    return;
                                }
                                if (!File.Exists(dllPath))
                                {
                                    nmMessageBox.ShowError(this, Caption + " Код: 2.");
                                    return;
                                }

                                // Подцепить длл
                                var modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(chartElemForMenu.ElemIndex);
                                var modelInfoAct = nmProjInfoCls.ActiveProject.Models[modelInfo.ID];
                                // Follows the same pattern as changing the model by hand. The path
                                // is set and checked, then copied to the active project's model on
                                // success, or cleared to an empty string on failure.
                                modelInfo.ApproximationModel.ModelPath = dllPath;
                                if (modelInfo.ApproximationModel.CheckCompatible(modelInfo, true))
                                {
                                    modelInfo.ApproximationModel.CopyTo(modelInfoAct.ApproximationModel, true);
                                    // The thread the callback runs on is not known here, so the
                                    // element's view is refreshed through Invoke when needed.
                                    if (chartElemForMenu.InvokeRequired)
                                    {
                                        chartElemForMenu.Invoke(new MethodInvoker(chartElemForMenu.UpdateApproximationViewFromBaseModel));
                                    }
                                    else
                                    {
                                        chartElemForMenu.UpdateApproximationViewFromBaseModel();
                                    }
                                }
                                else
                                {
                                    modelInfo.ApproximationModel.ModelPath = "";
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception while reading the log or attaching the model is
                                // shown as error code 3, together with its message.
                                nmMessageBox.ShowError(this, "Внутренняя ошибка при работе с аппроксимацией. Обратитесь к разработчику. Код: 3." + "\r\nСообщение: " + ex.Message);
                            }
                            finally
                            {
                                try
                                {
                                    // Once the log file exists, it is deleted whatever the
                                    // outcome. A failed delete is ignored.
                                    File.Delete(apprLogFilePath);
                                }
                                catch (Exception) { }
                            }
                        })));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Закрыть текущий макет и открыть его заново через редактор аппроксимации
        /// </summary>
        private void mniApproximationOpenProj_Click(object sender, EventArgs e)
        {
            // Passes the current command-line arguments plus the model argument. That argument
            // carries the element ID and the quoted project file path.
            RunApproximizer(iosoApproximationModelClient.CurrentCommandLineArguments
                + String.Format(" -{0}:{1} \"{2}\"",
                    iosoApproximationModelClient.CommandLineArgument_model ,
                    _currentChartElemForMenu.ElemID,
                    ProjInfo.ProjFilePath));
            // Raised as soon as the launch request is made, without waiting for the callback.
            RaiseProjInfoChanged();
        }

        /// <summary>
        /// Запустить редактор аппроксимации с выбранной моделью
        /// </summary>
        private void mniApproximationOpenModel_Click(object sender, EventArgs e)
        {
            if (_currentChartElemForMenu == null) return;
            var modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
            // Nothing is launched unless the approximation model exists. The quoted model path is
            // the only argument besides the log file.
            if (!modelInfo.ApproximationModel.Exists()) return;
            RunApproximizer(String.Format(" \"{0}\"", modelInfo.ApproximationModel.ModelPath));
            RaiseProjInfoChanged();
        }

        /// <summary>
        /// Показать диалог сравнения
        /// </summary>
        private void mniApproximationShowCompareDialog_Click(object sender, EventArgs e)
        {
            if (_currentChartElemForMenu == null) return;
            var modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
            // Passes verb 3 for the model to the element-verb event, then refreshes the element's
            // view.
            RaiseElemVerb(modelInfo.ID, 3);
            _currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
        }

        /// <summary>
        /// Настройки автоматического обновления данных аппроксимации
        /// </summary>
        private void mniApproximationAutoUpdateSettings_Click(object sender, EventArgs e)
        {
            if (_currentChartElemForMenu == null) return;
            var modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
            // Works like the compare item, but with verb 4.
            RaiseElemVerb(modelInfo.ID, 4);
            _currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
        }

        /// <summary>
        /// Отключить аппроксиматор
        /// </summary>
        private void mniApproximationDisconnect_Click(object sender, EventArgs e)
        {
            if (_currentChartElemForMenu == null) return;
            // Edits the active project's model directly rather than m_ProjInfo's, and does not go
            // through CheckCompatible.
            var modelInfo = (nmModelInfo)nmProjInfoCls.ActiveProject.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
            modelInfo.ApproximationModel.ModelPath = "";
            modelInfo.ApproximationModel.Data = new List<List<Double>>();
            modelInfo.ApproximationModel.DateExe = modelInfo.ApproximationModel.DateAmdl = new DateTime();
            modelInfo.ApproximationModel.InParamsCount =
                modelInfo.ApproximationModel.OutParamsCount =
                    modelInfo.ApproximationModel.PointsCount = 0;
            modelInfo.ApproximationModel.Parameters = null;
            modelInfo.ApproximationModel.Use = false;
            modelInfo.ApproximationModel.AutoUpdate.Use = false;
            // If the element still shows approximation as checked, it is unchecked through
            // SetAproximationChecked. Otherwise only the view is refreshed from the reset model.
            if (_currentChartElemForMenu.AproximationChecked)
            {
                _currentChartElemForMenu.SetAproximationChecked(false, true);
            }
            else
            {
                _currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
            }
            RaiseProjInfoChanged();
        }

        /// <summary>
        /// Расчетная модель для апроксимации
        /// </summary>
        private void mniApproximationCalcMode_CheckedChanged(object sender, EventArgs e)
        {
            // Reentry guard: unchecking the item below raises this handler again, and the flag
            // makes that nested call return at once.
            if (mniApproximationCalcMode_CheckedChanged_called) return;
            mniApproximationCalcMode_CheckedChanged_called = true;
            try
            {
                if (_currentChartElemForMenu == null) return;
                // Acts only when the item is both visible and enabled. Checks changed while the
                // item is hidden or disabled leave the model unchanged.
                if (!mniApproximationCalcMode.Visible || !mniApproximationCalcMode.Enabled) return;
                var modelInfo = (nmModelInfo)nmProjInfoCls.ActiveProject.ElemFromIndex(_currentChartElemForMenu.ElemIndex);
                if (mniApproximationCalcMode.Checked
                    && mniApproximationCalcMode.Enabled
                    )
                {
                    // Calc mode needs the model file on disk. If the file is missing, the check is
                    // undone and the mode stays as it was.
                    if (!File.Exists(modelInfo.ApproximationModel.ModelPath))
                    {
                        mniApproximationCalcMode.Checked = false;
                        return;
                    }
                    // A file over 2097152 bytes only triggers a warning; the mode is still
                    // switched.
                    if (new FileInfo(modelInfo.ApproximationModel.ModelPath).Length > 2097152L)
                    {
                        nmMessageBox.ShowWarning(nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationCalcMode_ToolTipText);
                    }
                }
                // Checked selects Calc and unchecked selects Sumulate. The project is then marked
                // dirty for models.
                modelInfo.ApproximationModel.CalcMode = mniApproximationCalcMode.Checked ?
                    iosoApproximationModelClient.CalcModes.Calc : iosoApproximationModelClient.CalcModes.Sumulate;
                _currentChartElemForMenu.UpdateApproximationViewFromBaseModel();
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Model;
            }
            catch(Exception)
            {
            }
            finally
            {
                mniApproximationCalcMode_CheckedChanged_called = false;
            }
        }

        /// <summary>
        /// Показ GUI модели
        /// </summary>
        private void mniShowModelGUI_CheckedChanged(object sender, EventArgs e)
        {
            // Reentry guard, as in the calc-mode handler. Exceptions are logged rather than shown.
            if (_mniShowModelGUI_CheckedChanged_called) return;
            _mniShowModelGUI_CheckedChanged_called = true;
            try
            {
                if (_currentChartElemForMenu == null) return;
                ChangeModelShowGui(_currentChartElemForMenu, mniShowModelGUI.Checked);
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmChartCtl.mniShowModelGUI_CheckedChanged", ex, true);
            }
            finally
            {
                _mniShowModelGUI_CheckedChanged_called = false;
            }
        }
    }
}
