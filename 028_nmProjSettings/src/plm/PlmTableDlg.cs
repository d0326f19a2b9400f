/*
 * Runs a dialog that wraps a PlmTableCtl table and forwards almost all state (project, PLM
 * parameters, PLM–IOSO links, disabled and favorite sets, current point, mode) to that control, so
 * the table is the single holder of the data. The exchange-file paths come from AdditionalSettings
 * when the dialog is built; reload, save and "to PLM" use them through the table's LoadPlm,
 * SavePlm and SavePlmRet. The Mode setter decides which button panels and tool buttons are shown,
 * and the table's events are re-raised to the dialog's own subscribers. A visible modeless
 * instance hides instead of closing, so the static ActiveDialog instance can be reused. The edit
 * button opens a second, lazily created instance in PlmIosoValsEdit mode and copies its links and
 * favorites back when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings.plm
{
    public partial class PlmTableDlg : nmForm
    {
        #region fields

        // Текущий тип требований PLM.
        public PlmTypes PlmType;

        // Пути к каталогам с файлами обмена.
        private string _pathPlm;
        /// <summary>
        /// Read from the "plm_json_file_ret" settings key and left null when the key is absent;
        /// pbToPlm_Click writes there only when SharedData.IsPlm is true.
        /// </summary>
        private string _pathPlmRet;

        // Отображение шрифтом активного надписей.
        private Font _fontActiveLabel = null;
        /// <summary>
        /// Both fonts are created on the first ActivateLabel call from the font of the label passed
        /// at that moment, and are then reused for lblAll and lblSelected alike.
        /// </summary>
        private Font _fontInactiveLabel = null;

        /// <summary>
        /// Shared instance of the dialog.
        /// </summary>
        public static PlmTableDlg ActiveDialog = new PlmTableDlg();
        /// <summary>
        /// Child editing dialog, created on the first pbEdit click and reused by every later click;
        /// Dispose releases it before the designer components.
        /// </summary>
        private PlmTableDlg _dlgPlmTableEdit = null;
        #endregion

        #region delegates

        // Сообщение с предложением применить диапазоны из требований PLM в фильтры IOSO.
        public delegate void NeedUpdateFiltersEventHandlers(object sender, nmFilterParamSetting[] filters);
        // Сообщение с предложением применить требования PLM в качестве значений по умолчанию.
        public delegate void NeedApplyParamValuesEventHandler(object sender);
        #endregion

        #region construction

        /// <summary>
        /// The order matters: controls must exist before InitTextValues and the color copy touch
        /// them. The constructor does not call ResetControlsEnabled; the PlmPath setter and the
        /// Mode setter do.
        /// </summary>
        public PlmTableDlg()
        {
            InitializeComponent();
            // Replaces the texts set in the designer with localized strings, so it has to run
            // after InitializeComponent.
            InitTextValues();
            // Both header labels take the table's IOSO/PLM part color, which overrides the color
            // set in the designer.
            lblPLM.ForeColor = lblIOSO.ForeColor = plmTable.IosoPlmPartColor;
            Dictionary<string, object> jsonSettings = AdditionalSettings.Load();

            // A missing key leaves the path null; a later LoadPlm() on that path finds
            // File.Exists(null) false and just returns the current list.
            _pathPlm = jsonSettings.ContainsKey("plm_json_file")
                ? jsonSettings["plm_json_file"].ToString()
                : null;
            _pathPlmRet = jsonSettings.ContainsKey("plm_json_file_ret")
                ? jsonSettings["plm_json_file_ret"].ToString()
                : null;
        }

        /// <summary>
        /// lblCurrentPoint starts empty and is filled only by plmTable_CurrentPointUpdated.
        /// </summary>
        private void InitTextValues()
        {
            this.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text;
            pbReload.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbReload_Text;
            pbLoad.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbLoad_Text;
            pbSave.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbSave_Text;
            pbToFilter.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbToFilter_Text;
            pbToPlm.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbToPlm_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbCancel_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_pbOk_Text;
            lblCurrentPoint.Text = "";
        }

        /// <summary>
        /// Пути к каталогам с файлами обмена.
        /// </summary>
        public string PlmPath
        {
            get { return _pathPlm; }
            // Setting the path also refreshes button availability through ResetControlsEnabled;
            // the PlmRetPath setter does not do this.
            set
            {
                _pathPlm = value;
                ResetControlsEnabled();
            }
        }

        /// <summary>
        /// Пути к каталогам с файлами обмена.
        /// </summary>
        public string PlmRetPath
        {
            get { return _pathPlmRet; }
            set { _pathPlmRet = value; }
        }

        /// <summary>
        /// Текущий проект.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public nmProjInfoCls ProjInfo
        {
            get { return plmTable.ProjInfo; }
            set { plmTable.ProjInfo = value; }
        }

        /// <summary>
        /// Список параметров PLM.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PlmParameter> PlmParams
        {
            get { return plmTable.PlmParams; }
            set { plmTable.PlmParams = value; }
        }

        /// <summary>
        /// Every null argument means "keep what the table already has": null links, disabled or
        /// favorite sets fall back to the table's own collections, so SetData re-applies the
        /// current data. Any exception inside is swallowed, so a failed refresh leaves the table as
        /// it was at the point of failure.
        /// </summary>
        public void UpdateData(nmProjInfoCls projInfo, string caption = null, PlmParamLinkList plmParamLinks = null, HashSet<int> plmDisabledParams = null, HashSet<int> plmFavoriteParams = null,
            PlmTableModes mode = default(PlmTableModes), iosoProjectDataPoint currentPoint = null, bool onlyIfVisible = true)
        {
            try
            {
                // In this overload onlyIfVisible defaults to true, so a hidden dialog is not
                // refreshed; the shorter overload defaults it to false.
                if (!Visible && onlyIfVisible) return;

                if (projInfo != null) ProjInfo = projInfo;
                if (caption != null) Text = caption;
                // A mode equal to default(PlmTableModes) is treated as "no change", so that value
                // cannot be requested through this parameter.
                if (mode != default(PlmTableModes)) Mode = mode;
                if (plmParamLinks == null) plmParamLinks = PlmParamLinks;
                if (plmDisabledParams == null) plmDisabledParams = PlmDisabledParams;
                if (plmFavoriteParams == null) plmFavoriteParams = PlmFavoriteParams;

                SetData(plmParamLinks, plmDisabledParams, plmFavoriteParams);

                // Without an explicit point the table recomputes its current point itself, after
                // SetData has rebuilt the rows.
                if (currentPoint != null) CurrentPoint = currentPoint;
                else plmTable.UpdateCurrentPoint();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Passes null for links and both sets, so the table's current collections are re-applied;
        /// by default it refreshes even a hidden dialog.
        /// </summary>
        public void UpdateData(nmProjInfoCls projInfo = null, string caption = null, 
            PlmTableModes mode = default(PlmTableModes), iosoProjectDataPoint currentPoint = null, bool onlyIfVisible = false)
        {
            UpdateData(projInfo, caption, null, null, null, mode, currentPoint, onlyIfVisible);
        }


        /// <summary>
        /// Задать данные для таблицы.
        /// </summary>
        /// <param name="plmParamLinks">Список связок параметров PLM.</param>
        public void SetData(PlmParamLinkList plmParamLinks, HashSet<int> plmDisabledParams = null, HashSet<int> pmlFavoriteParams = null)
        {
            plmTable.SetData(plmParamLinks, plmDisabledParams, pmlFavoriteParams);
        }

        /// <summary>
        /// Задать данные для таблицы.
        /// </summary>
        /// <param name="plmParams">Список параметров PLM.</param>
        public void SetData(List<PlmParameter> plmParams, bool isSharedPlmParams = false, HashSet<int> plmDisabledParams = null, HashSet<int> pmlFavoriteParams = null)
        {
            plmTable.SetData(plmParams, isSharedPlmParams, plmDisabledParams, pmlFavoriteParams);
        }

        /// <summary>
        /// Сбросить все данные к пустым значениям.
        /// </summary>
        public void ClearData()
        {
            // Order: detach the project, drop the point without generating a default one, then
            // empty the table with the shared-params flag set.
            ProjInfo = null;
            DropCurrentPoint();
            SetData(plmParams: null, isSharedPlmParams: true);
        }

        /// <summary>
        /// Сбросить текущую выбранную точку (без иницации новой точки по умолчанию).
        /// </summary>
        public void DropCurrentPoint()
        {
            // The flag is switched off only for the assignment, so setting null leaves the point
            // null; the previous flag value is then restored.
            bool attrib = TryGenerateDefaultCurrentPointIfNull;
            TryGenerateDefaultCurrentPointIfNull = false;
            CurrentPoint = null;
            TryGenerateDefaultCurrentPointIfNull = attrib;
        }

        /// <summary>
        /// Сбросить привязки параметров к параметрам IOSO.
        /// </summary>
        public void ClearLinkedParameters()
        {
            DropCurrentPoint();
            // Clears the table's own link list in place, because PlmParamLinks returns the table's
            // collection; SetData then rebuilds the rows from the parameters.
            PlmParamLinks.Clear();
            SetData(PlmParams, true, PlmDisabledParams, PlmFavoriteParams);
        }

        /// <summary>
        /// Синхронизировать привязанные параметры PLM и IOSO в соответствии с их текущими видами.
        /// </summary>
        public void SynchronizeLinkedParameters(nmProjInfoCls projInfo)
        {
            // Does nothing while the dialog has no project; a null new project removes all links.
            // Each linked IOSO parameter is looked up by ID in the new project and kept only if
            // the type still matches. Example: a link to ID 5 whose new parameter 5 has another
            // type gets IosoParam = null, and the current point is dropped.
            if (ProjInfo == null) return;

            if (projInfo == null)
            {
                ClearLinkedParameters();
                return;
            }

            bool currentPointDrop = false;
            foreach (PlmParamLink link in PlmParamLinks)
            {
                if (link.IosoParam != null)
                {
                    nmFileParamInfo param = projInfo.IdToFileParam(link.IosoParam.ID);
                    if (param != null &&
                        param.Type != link.IosoParam.Type)
                        param = null;

                    // Accumulates over all links, so a single lost parameter is enough to drop the
                    // current point.
                    currentPointDrop |= (param == null);
                    link.IosoParam = param;
                }
            }
            if (currentPointDrop) DropCurrentPoint();
            SetData(PlmParamLinks, PlmDisabledParams, PlmFavoriteParams);
            // Sends null through the table's setter again, this time with
            // TryGenerateDefaultCurrentPointIfNull unchanged, unlike the DropCurrentPoint call
            // above.
            if (CurrentPoint == null) CurrentPoint = null;
        }

        /// <summary>
        /// Centers lblPLM between the left edge and lblAll, and lblIOSO between lblSelected and
        /// pbDeletePlm. With the designer sizes: 365/2 − 51/2 = 182 − 25 = 157; and 500 + (773 −
        /// 500)/2 − 60/2 = 500 + 136 − 30 = 606, using integer division.
        /// </summary>
        private void RepositionLabals()
        {
            lblPLM.Left = lblAll.Left / 2 - lblPLM.Width / 2;
            lblIOSO.Left = lblSelected.Right +
                (pbDeletePlm.Left - lblSelected.Right) / 2 - lblIOSO.Width / 2;
        }

        /// <summary>
        /// Сбросить доступность кнопок в соответствии с режимом работы.
        /// </summary>
        public void ResetControlsEnabled()
        {
            // Reload needs both a writable application and a PLM launch; "to PLM" only needs a
            // writable application. Save and Load are hidden whenever this runs.
            bool bIsPlm = SharedData.IsPlm;
            pbReload.Enabled = !SharedData.ReadOnlyApp && bIsPlm;
            pbToPlm.Enabled = !SharedData.ReadOnlyApp;
            pbSave.Visible = false;
            pbLoad.Visible = false;
        }

        /// <summary>
        /// Режим работы таблицы параметров PLM.
        /// </summary>
        public PlmTableModes Mode
        {
            get { return plmTable.Mode; }
            set
            {
                // The table's mode is set first, because the lines below read it back through the
                // Mode getter.
                plmTable.Mode = value;
                // Plm shows the bottom panel with OK/Cancel, and PlmIosoVals shows the filter/PLM
                // panel; any other mode, for example PlmIosoValsEdit, hides both.
                pnlButtonsModePlm.Visible = (PlmTableModes.Plm == Mode);
                pnlButtonsModePlmIosoVals.Visible = (PlmTableModes.PlmIosoVals == Mode);

                lblSelected.Text = PlmTableModes.Plm == Mode
                    ? "Свободные"
                    : "Избранные";
                // The two tool buttons are shown only in PlmIosoVals mode.
                pbEditVals.Visible = pbEdit.Visible = (PlmTableModes.PlmIosoVals == Mode);

                ResetControlsEnabled();
            }
        }

        /// <summary>
        /// Returns the table's live set, so callers who add or remove IDs change what the table
        /// uses directly.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HashSet<int> PlmDisabledParams { get { return plmTable.PlmDisabledParams; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HashSet<int> PlmFavoriteParams { get { return plmTable.PlmFavoriteParams; }
            set { plmTable.PlmFavoriteParams = value; }
        }

        /// <summary>
        /// Параметр PLM, связанный с текущей строкой таблицы.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PlmParameter PlmCurrentParam
        {
            get { return plmTable.PlmCurrentParam; }
        }

        /// <summary>
        /// Текущая активная связка параметров PLM и IOSO.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PlmParamLink PlmCurrentParamLink
        {
            get { return plmTable.PlmCurrentParamLink; }
        }

        /// <summary>
        /// Выбранные параметры-пары IOSO и параметры требований PLM.
        /// Если параметр из PLM не обеспечен данными из IOSO, то IosoParam = null.
        /// Если параметр из IOSO не обеспечен данными из PLM, то PlmParam = null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PlmParamLinkList PlmParamLinks
        {
            get { return plmTable.PlmParamLinks; }
        }

        /// <summary>
        /// Управляет набором параметров (измеряемых, вариьуемых проекта) в текущей строке.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public iosoProjectDataPoint CurrentPoint
        {
            get { return plmTable.CurrentPoint; }
            set { plmTable.CurrentPoint = value; }
        }
        /// <summary>
        /// Forwarded to the table; DropCurrentPoint switches it off for a moment to assign null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TryGenerateDefaultCurrentPointIfNull
        {
            get { return plmTable.TryGenerateDefaultCurrentPointIfNull; }
            set { plmTable.TryGenerateDefaultCurrentPointIfNull = value; }
        }

        /// <summary>
        /// Загрузить таблицу данных из формата PLM в каталоге 'PlmPath'.
        /// </summary>
        public List<PlmParameter> LoadPlm(bool setData = true)
        {
            return LoadPlm(_pathPlm, setData);
        }

        /// <summary>
        /// Загрузить таблицу данных из формата PLM из файла 'path'.
        /// </summary>
        public List<PlmParameter> LoadPlm(string path, bool setData = true)
        {
            // With setData and a non-empty table the user must confirm; answering no returns null,
            // which differs from the unchanged list returned for a missing file.
            if (setData)
            {
                if (plmTable.PlmParams.Count > 0 && DialogResult.Yes != nmMessageBox.ShowQuestionYesNo(nmMUI.nmMUISupport.nmMainCtlPlmParamsAlreadyExists))
                    return null;
                // OK stays disabled until a row change re-enables it through
                // plmTable_PlmCurrentRowChanged.
                pbOk.Enabled = false;
            }

            // A missing file, or a null path, returns the current list and does not mark the
            // project dirty.
            if (!File.Exists(path))
                return plmTable.PlmParams;

            var lstPlmParams = plmTable.LoadPlm(PlmType, path, setData);
            if (setData)
            {
                // The loaded list is pushed into the table with isSharedPlmParams set to true.
                SetData(lstPlmParams, true);
            }
            // The project is marked dirty even when setData is false and the table was not
            // changed.
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.DirtyOverall;
            return lstPlmParams;
        }

        /// <summary>
        /// Сохранить таблицу данных в формате PLM в папке 'PlmPath'.
        /// </summary>
        private void SavePlm()
        {
            SavePlm(_pathPlm);
        }

        /// <summary>
        /// Сохранить таблицу данных в формате PLM в файле 'path'.
        /// </summary>
        private void SavePlm(string path)
        {
            plmTable.SavePlm(path);
        }

        /// <summary>
        /// Сохранить таблицу данных в формате PLM в папке 'PlmPath'.
        /// </summary>
        private void SavePlmRet()
        {
            SavePlmRet(_pathPlmRet);
        }

        /// <summary>
        /// Сохранить таблицу данных в формате PLM в файла 'path'.
        /// </summary>
        private void SavePlmRet(string path)
        {
            plmTable.SavePlmRet(path);
        }

        /// <summary>
        /// Обновить данные из проекта.
        /// </summary>
        public void LoadFromProjInfo()
        {
            plmTable.LoadFromProjInfo();
        }

        /// <summary>
        /// Сохранить параметры в текущем проекте.
        /// </summary>
        public void SaveToProjInfo()
        {
            plmTable.SaveToProjInfo();
        }
        #endregion

        #region private - general

        /// <summary>
        /// Сделать надпись активной.
        /// </summary>
        private void ActivateLabel(Label lbl, bool active)
        {
            // Active means blue and underlined, inactive means black and regular; both fonts come
            // from the cached fields.
            lbl.ForeColor = active ? Color.Blue : iosoColor.Black;
            if (_fontActiveLabel == null)
                _fontActiveLabel = new Font(lbl.Font, FontStyle.Underline);
            if (_fontInactiveLabel == null)
                _fontInactiveLabel = new Font(lbl.Font, FontStyle.Regular);
            lbl.Font = active ? _fontActiveLabel : _fontInactiveLabel;
        }
        #endregion

        #region events and raiseing

        public event NeedUpdateFiltersEventHandlers NeedUpdateFilters;
        /// <summary>
        /// Raise helpers check for subscribers first, so firing an event nobody listens to is a
        /// no-op.
        /// </summary>
        private void RaiseNeedUpdateFilters(nmFilterParamSetting[] filters)
        {
            if (NeedUpdateFilters != null)
                NeedUpdateFilters(this, filters);
        }

        public event NeedApplyParamValuesEventHandler NeedApplyParamValues;
        private void RaiseNeedApplyParamValues()
        {
            if (NeedApplyParamValues != null)
                NeedApplyParamValues(this);
        }

        public event PlmTableCtl.QueryProjChartImageEventHandler QueryProjChartImage;
        /// <summary>
        /// Returns null when no one is subscribed; otherwise returns the subscriber's bitmap to the
        /// table.
        /// </summary>
        private Bitmap RaiseQueryProjChartImage()
        {
            if (QueryProjChartImage == null)
                return null;
            return QueryProjChartImage(this);
        }

        public event PlmTableCtl.NeedSaveProjectEventHandler NeedSaveProject;
        /// <summary>
        /// Returns true when no one is subscribed, so the table receives a positive answer by
        /// default.
        /// </summary>
        private bool RaiseNeedSaveProject(string message)
        {
            if (NeedSaveProject == null)
                return true;
            return NeedSaveProject(this, message);
        }
        #endregion

        #region events handlers

        /// <summary>
        /// Reloads from the PlmPath file; any exception becomes an error message box.
        /// </summary>
        private void pbReload_Click(object sender, EventArgs e)
        {
            try { LoadPlm(); }
            catch (Exception ex) { nmMessageBox.ShowError(ex.Message); }
        }

        private void pbLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlgOpenFileDialog = new OpenFileDialog())
            {
                dlgOpenFileDialog.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                // The proposed file name is the project file's name without extension, so ProjInfo
                // must be set.
                dlgOpenFileDialog.FileName = Path.GetFileNameWithoutExtension(ProjInfo.ProjFilePath);
                dlgOpenFileDialog.AddExtension = true;
                dlgOpenFileDialog.Filter =
                    "Задание от ЛОЦМАН:PLM (*.lout)|*.lout" +
                    "|Все файлы (*.*)|*.*";
                dlgOpenFileDialog.FilterIndex = 1;

                if (DialogResult.OK == dlgOpenFileDialog.ShowDialog(this))
                    LoadPlm(dlgOpenFileDialog.FileName);
            }
        }

        private void pbSave_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog dlgSaveFileDialog = new SaveFileDialog())
                {
                    dlgSaveFileDialog.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_SaveFileAsDialog_Caption);
                    dlgSaveFileDialog.FileName = Path.GetFileNameWithoutExtension(ProjInfo.ProjFilePath);
                    dlgSaveFileDialog.AddExtension = true;
                    dlgSaveFileDialog.Filter =
                              "Задание от ЛОЦМАН:PLM (*.lout)|*.lout"
                        + "|Результат для ЛОЦМАН:PLM (*.loin)|*.loin";
                    dlgSaveFileDialog.FilterIndex = 1;

                    if (DialogResult.OK == dlgSaveFileDialog.ShowDialog(this))
                    {
                        string path = dlgSaveFileDialog.FileName;
                        // The chosen extension decides the format, ignoring case: "a.LOUT" goes to
                        // SavePlm, while "a.loin" or any other extension goes to SavePlmRet.
                        if (Path.GetExtension(path).ToLowerInvariant().Equals(".lout")) SavePlm(path);
                        else SavePlmRet(path);
                    }
                }
            }
            catch (Exception ex) { nmMessageBox.ShowError(ex.Message); }
        }

        /// <summary>
        /// В режиме PlmOnly двойной щелчок по строке действем как нажатие ОК.
        /// </summary>
        private void plmTable_PlmRowDoubleClick(object sender, EventArgs e)
        {
            // A double click accepts only in Plm mode and only while OK is enabled.
            if (PlmTableModes.Plm == Mode && pbOk.Enabled)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// IOSO-параметр, выбранный для связи с текущим PLM-параметром, поменялся.
        /// </summary>
        private void plmTable_PlmCurrentRowChanged(object sender, PlmParamLink link)
        {
            // OK is enabled for a row with a link whose PLM parameter ID is not in the disabled
            // set; link.PlmParam is read without a null check.
            pbOk.Enabled = link != null && !plmTable.PlmDisabledParams.Contains(link.PlmParam.ID);
        }

        private void plmTable_CurrentPointUpdated(object sender, iosoProjectDataPoint currentPoint)
        {
            // Cleared when either the project or the point is missing; otherwise the point's
            // description is shown with a localized prefix.
            lblCurrentPoint.Text = (ProjInfo == null || currentPoint == null)
                ? ""
                : nmMUI.nmMUISupport.iosoProjectDataPointDlgPrefix + currentPoint.GetDefinition(ProjInfo);
        }

        private Bitmap plmTable_QueryProjChartImage(object sender)
        {
            return RaiseQueryProjChartImage();
        }

        private bool plmTable_NeedSaveProject(object sender, string message)
        {
            return RaiseNeedSaveProject(message);
        }

        /// <summary>
        /// Removes the filter that matches the mode: the enabled-only filter in Plm, the
        /// favorites-only filter in both IOSO value modes; other modes only restyle the labels.
        /// </summary>
        private void lblAll_Click(object sender, EventArgs e)
        {
            ActivateLabel(lblAll, true);
            ActivateLabel(lblSelected, false);
            switch (Mode)
            {
                case PlmTableModes.Plm:
                    plmTable.PlmOnlyEnabledParamsVisible = false;
                    break;
                case PlmTableModes.PlmIosoVals:
                case PlmTableModes.PlmIosoValsEdit:
                    plmTable.PlmOnlyFavoritedParamsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Mirror of lblAll_Click: it turns on the filter that matches the mode.
        /// </summary>
        private void lblSelected_Click(object sender, EventArgs e)
        {
            ActivateLabel(lblAll, false);
            ActivateLabel(lblSelected, true);
            switch (Mode)
            {
                case PlmTableModes.Plm:
                    plmTable.PlmOnlyEnabledParamsVisible = true;
                    break;
                case PlmTableModes.PlmIosoVals:
                case PlmTableModes.PlmIosoValsEdit:
                    plmTable.PlmOnlyFavoritedParamsVisible = true;
                    break;
            }
        }

        private void pbEdit_Click(object sender, EventArgs e)
        {
            // Reuses the cached child dialog, creating it on first use.
            PlmTableDlg dlg = _dlgPlmTableEdit != null
                ? _dlgPlmTableEdit
                : _dlgPlmTableEdit = new PlmTableDlg();
            dlg.PlmType = PlmType;
            dlg.PlmPath = PlmPath;
            dlg.PlmRetPath = PlmRetPath;
            dlg.PlmParams = PlmParams;
            // onlyIfVisible is false because the child is not shown yet; the disabled set is null,
            // so the child keeps its own.
            dlg.UpdateData(ProjInfo, nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIoso,
                PlmParamLinks, null, PlmFavoriteParams, PlmTableModes.PlmIosoValsEdit, null, false);
            dlg.CurrentPoint = CurrentPoint;
            dlg.ShowDialog(this);
            // Set after the first modal showing, so later openings of the reused child keep its
            // last location instead of CenterScreen.
            dlg.StartPosition = FormStartPosition.Manual;
            // Copies the child's links and favorites back; this overload requires this dialog to
            // be visible, which holds while its button is being clicked.
            UpdateData(null, null, dlg.PlmParamLinks, null, dlg.PlmFavoriteParams);
        }

        private void pbEditVals_Click(object sender, EventArgs e)
        {
            // The border width of pbEdit holds the edit state: 1 means editable and 0 means
            // read-only, and each click toggles it.
            if (pbEdit.FlatAppearance.BorderSize == 0)
                pbEdit.FlatAppearance.BorderSize = 1;
            else
                pbEdit.FlatAppearance.BorderSize = 0;
            plmTable.ReadOnly = pbEdit.FlatAppearance.BorderSize == 0;
            plmTable.Focus();
        }

        private void pbDeletePlm_Click(object sender, EventArgs e)
        {
            // After confirmation, empties the table and removes the three PLM keys from the
            // project's extended properties; ProjInfo must be non-null here.
            if (nmMessageBox.ShowQuestionOkCancel(this,
                        "Будут удалены все требования PLM.",
                        "Удаление требований PLM") != DialogResult.OK)
                return;
            SetData(plmParams: null, isSharedPlmParams: true);
            if (ProjInfo.ExProperties.ContainsKey("plm_param_links"))
                ProjInfo.ExProperties.Remove("plm_param_links");
            if (ProjInfo.ExProperties.ContainsKey("plm_favorite_params"))
                ProjInfo.ExProperties.Remove("plm_favorite_params");

            if (ProjInfo.ExProperties.ContainsKey("plm_params"))
                ProjInfo.ExProperties.Remove("plm_params");


            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.DirtyOverall;
        }

        private void PlmTableDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Modal or disposed instances close normally; a visible modeless instance is hidden
            // and the close is cancelled, so the object survives for reuse.
            if (Modal || this.IsDisposed) return;

            if (Visible)
            {
                Hide();
                e.Cancel = true;
            }
            else return;
        }

        private void pbToFilter_Click(object sender, EventArgs e)
        {
            List<nmFilterParamSetting> filters = new List<nmFilterParamSetting>();

            foreach (PlmParamLink link in PlmParamLinks)
            {
                // Only links with both an IOSO and a PLM side produce a filter; if none qualify,
                // an empty array is still raised.
                if (link.IosoParam == null || link.PlmParam == null) continue;

                nmFilterParamSetting filter = new nmFilterParamSetting();
                filter.RefID = link.IosoParam.ID;
                filter.bLimitLower = link.PlmParam.MinValExists;
                filter.bLimitUpper = link.PlmParam.MaxValExists;

                // The limit values include the PLM deviation, while the existence flags above
                // decide whether each bound is active.
                filter.dLimitLower = link.PlmParam.MinValWithDeviation;
                filter.dLimitUpper = link.PlmParam.MaxValWithDeviation;

                filters.Add(filter);
            }

            RaiseNeedUpdateFilters(filters.ToArray());
        }

        private void pbToPlm_Click(object sender, EventArgs e)
        {
            // Results are written to PlmRetPath only for a PLM launch; otherwise a warning is
            // shown and nothing is saved.
            if (SharedData.IsPlm)
            {
                SavePlmRet(_pathPlmRet);
                return;
            }

            nmMessageBox.ShowWarning("IOSO запущен не из-под PLM-системы.\r\nНевозможно определить путь для выгрузки результатов для PLM.");
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void pbCurrentPointShow_Click(object sender, EventArgs e)
        {

        }

        private void pbApplyParamValues_Click(object sender, EventArgs e)
        {
            // Works on nmProjInfoCls.ActiveProject, not on ProjInfo. Input parameters of Variable
            // type are skipped, and all output parameters are included. When several links match
            // one ID, the last one in the list sets the value.
            foreach (nmModelInfo model in nmProjInfoCls.ActiveProject.Models)
            {
                foreach (nmDataFileInfo inFile in model.InFiles)
                {
                    foreach (nmFileParamInfo param in inFile.Params)
                    {
                        if (nmFileParamType.Variable != param.Type)
                        {
                            foreach (PlmParamLink link in PlmParamLinks)
                            {
                                if (link.IosoParam != null && link.IosoParam.ID == param.ID)
                                {
                                    param.defaultValue = link.PlmParam.DefaultValue;
                                }
                            }
                        }
                    }
                }

                foreach (nmDataFileInfo outFile in model.OutFiles)
                {
                    foreach (nmFileParamInfo param in outFile.Params)
                    {
                        foreach (PlmParamLink link in PlmParamLinks)
                        {
                            if (link.IosoParam != null && link.IosoParam.ID == param.ID)
                            {
                                param.defaultValue = link.PlmParam.DefaultValue;
                            }
                        }
                    }
                }
            }
            // Subscribers are notified after all default values have been written.
            this.RaiseNeedApplyParamValues();
        }

        private void pnlTools_Resize(object sender, EventArgs e)
        {
            // Recenters the header labels after the toolbar panel changes size, since lblAll and
            // lblSelected move with it.
            RepositionLabals();
        }
        private void PlmTableDlg_Load(object sender, EventArgs e)
        {
            RepositionLabals();
        }
        #endregion
    }
}
