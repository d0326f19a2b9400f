/*
 * Drives part of the new-model dialog: it fills in defaults when a model sub-type is picked, keeps
 * the run keys in step with the run method, saves and loads settings as line-based profile files,
 * and manages the network address, approximation-model and model-manager controls. Several event
 * handlers set a private bool flag on entry and clear it on exit, so that a nested call arriving
 * while the flag is set returns at once. The profile writer and reader depend on the same fixed
 * line order, so any new setting must be added at the same position in both. Selections in the
 * model-manager combo box go through the ModelManager property. That property reuses an existing
 * combo item with the same name instead of adding a duplicate.
 */
using System;
using System.Windows.Forms;
using nmShared;
using nmSharedConst;
using nmNetworkTools;
using nmProjInfo;
using nmTextView;
using nmOptimizerLib;
using nmWinControls;
using nmMUI;
using System.IO;
using System.Linq;

namespace nmProjSettings
{
	public partial class dlgModelNew : nmForm
	{
        /// <summary>
        /// Applies the defaults for the chosen sub-type: description, name, run method LocalFile,
        /// run keys "/rfc", and a local path when one can be found. It runs only when the type list
        /// is visible and has a selection, the sub-type combo is visible and has a non-null item,
        /// and no earlier call is still in progress.
        /// </summary>
        private void cbModelSubType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means the selection was cleared, so there is nothing to apply.
            if (-1 == cbModelSubType.SelectedIndex)
            {
                return;
            }

            // With the type list hidden, the dialog is used as a property editor, and the sub-type
            // is handled by SetSubTypeForPropertyDlgMode instead of by the defaults below.
            if(!lvModelTypes.Visible)
            {
                SetSubTypeForPropertyDlgMode();
                return;
            }

            if ( 0 >= lvModelTypes.SelectedItems.Count )
                return;

            if (!cbModelSubType.Visible)
                return;

            if (cbModelSubType.SelectedItem == null)
                return;

            // Re-entry guard: the assignments below go through properties and controls, and any
            // call that arrives while the flag is set leaves here without changing anything.
            if (_bcbModelSubType_SelectedIndexChanged)
            {
                return;
            }

            _bcbModelSubType_SelectedIndexChanged = true;

            // Only the Guid of the selected nmModelType decides the branch. A Guid that matches
            // none of the branches applies nothing, and only the guard flag is set and cleared.
            Guid newModelTypeGuid = ((nmModelType)this.cbModelSubType.SelectedItem).ModelTypeGuid;

            // The base solidworksModel sub-type builds its path from the local additional folder.
            // The versioned sub-types below ask RecordRequest for a path instead.
            if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworksModel)
            {
                this.ModelDescription = _sSWDesc;
                this.ModelName = nmMUISupport.cs_sSWDefaultModelName;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                // Run keys are fixed at "/rfc" for these sub-types, so the field is locked. The
                // run-method combo stays editable, and changing it resets the keys through
                // cmbModelExeRunType_SelectedIndexChanged.
                this.dfModelRunKeys.Enabled = false;

                // The path is only built when the IP text equals the local-machine constant. For
                // any other address, ModelLocalPath keeps its current value.
                if (dfModelIP.Text == nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP)
                {
                    //если модель локальная, то проверим, есть ли у нас каталог \additional, может модель с интеграцией хочет работать
					string sPathToIntegrationFile = nmGetAdditionalFilePath.GetAdditionalFilePath();
					// A null or empty additional folder leaves ModelLocalPath unchanged rather
					// than producing a path that starts with a backslash.
					if ( null != sPathToIntegrationFile && sPathToIntegrationFile.Length > 0 )
                    {
                        // The result is the additional folder, the fixed Integration subpath, and
                        // then the _sSWModelExeFileName file name, joined with backslashes.
                        this.ModelLocalPath = sPathToIntegrationFile + "\\Integration\\Windows\\SolidWorks2009\\" + this._sSWModelExeFileName;
                    }
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2010Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2010;
                this.ModelName = nmMUISupport.csModelNewSW2010ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                // RecordRequest is given the sub-type Guid and the current ModelIP. Its answer
                // packet carries the file path for that sub-type on that machine.
                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2010Model, ModelIP);

                // A missing or error packet is ignored and the previous ModelLocalPath is kept.
                // The name, description and run settings above are still applied.
                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2012Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2012;
                this.ModelName = nmMUISupport.csModelNewSW2012ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2012Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2013Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2013;
                this.ModelName = nmMUISupport.csModelNewSW2013ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2013Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if ( newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2014Model )
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2014;
                this.ModelName = nmMUISupport.csModelNewSW2014ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2014Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2015Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2015;
                this.ModelName = nmMUISupport.csModelNewSW2015ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2015Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if ( newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2016Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2016;
                this.ModelName = nmMUISupport.csModelNewSW2016ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2016Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2017Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2017;
                this.ModelName = nmMUISupport.csModelNewSW2017ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2017Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2018Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2018;
                this.ModelName = nmMUISupport.csModelNewSW2018ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2018Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2019Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2019;
                this.ModelName = nmMUISupport.csModelNewSW2019ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2019Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2023Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2023;
                this.ModelName = nmMUISupport.csModelNewSW2023ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2023Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }
            else if (newModelTypeGuid == nmProjInfo.nmModelTypeGuides.solidworks2025Model)
            {
                this.ModelDescription = nmMUISupport.cs_sSWDesc2025;
                this.ModelName = nmMUISupport.csModelNewSW2025ModelCaption;
                this.ModelExeRunType = nmFileExeRunType.LocalFile;
                this.ModelRunKeys = "/rfc";

                this.cmbModelExeRunType.Enabled = true;
                this.dfModelRunKeys.Enabled = false;

                nmNetworkTools.PathRecordAnswerPacket pathPckt = RecordRequest(nmProjInfo.nmModelTypeGuides.solidworks2025Model, ModelIP);

                if (null != pathPckt && !pathPckt.IsErrorPacket)
                {
                    ModelLocalPath = pathPckt.FilePath;
                }
            }

            // Clearing the guard here lets the next user selection be handled. An exception thrown
            // by one of the branches above would leave it set, because there is no finally.
            _bcbModelSubType_SelectedIndexChanged = false;
        }

        /// <summary>
        /// Recomputes the run keys whenever the run method changes, but only for the model types
        /// listed below. All other types keep whatever keys the user entered.
        /// </summary>
        private void cmbModelExeRunType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Microsoft EXCEL
            //Matlab
            //Siemens NX
            //SolidWorks
            if (ModelType == nmProjInfo.nmModelTypeGuides.mcrsftExcelModel
                || ModelType == nmProjInfo.nmModelTypeGuides.MATLABModel                
                || ModelType == nmProjInfo.nmModelTypeGuides.SiemensNXModel
                || ModelType == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworksModel
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2010Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2012Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2013Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2014Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2015Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2016Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2017Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2018Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2019Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2023Model
                || ModelType == nmProjInfo.nmModelTypeGuides.solidworks2025Model
                 )
            {
                // LocalFile restores the "/rfc" default. Any other run method clears the keys to
                // an empty string. For example, switching a solidworks2018Model from LocalFile to
                // another method turns "/rfc" into "".
                if (ModelExeRunType == nmFileExeRunType.LocalFile)
                {
                    this.ModelRunKeys = "/rfc";
                }
                else
                {
                    this.ModelRunKeys = "";
                }
            }
        }

        #region Profiles

        /// <summary>
        /// Opens a profile file, starting in the local model presets folder. Cancelling the dialog
        /// loads nothing.
        /// </summary>
        private void pbLoadProfile_Click(object sender, EventArgs e)
        {            
            this.openFileDialog.Filter = nmMUISupportForm.nmProjSettings_dlgModelNew_ModelProfileFileFilter;
            // The folder is read again on every click, so a change to the presets location is
            // picked up without reopening the dialog.
            this.openFileDialog.InitialDirectory = nmShared.nmGetAdditionalFilePath.GetLocalModelPresetsFolder();

            if (DialogResult.OK != this.openFileDialog.ShowDialog(this))
            {
                return;
            }
            LoadFromProfile(this.openFileDialog.FileName);
        }

        /// <summary>
        /// Asks for a target file, starting in the presets folder, with "modelsettings.mdl" offered
        /// as the name. Writing happens only after OK.
        /// </summary>
        private void pbSaveProfile_Click(object sender, EventArgs e)
        {            
            this.saveFileDialog.Filter = nmMUISupportForm.nmProjSettings_dlgModelNew_ModelProfileFileFilter;
            this.saveFileDialog.InitialDirectory = nmShared.nmGetAdditionalFilePath.GetLocalModelPresetsFolder();

            this.saveFileDialog.FileName = "modelsettings.mdl";

            if (DialogResult.OK != this.saveFileDialog.ShowDialog(this))
            {
                return;
            }

            SaveToProfile(this.saveFileDialog.FileName);
        }

        /// <summary>
        /// Writes the current settings as one value per line in a fixed order: type Guid (0), name
        /// (1), description (2), IP (3), port (4), local path (5), run keys (6), run method as int
        /// (7), show GUI (8), two constant lines (9, 10), time-limit flag (11), days through
        /// seconds (12 to 15), completion delay, IsDelay and Sign (16 to 18), and the approximation
        /// flag, path and mode (19 to 21).
        /// </summary>
        private void SaveToProfile(string sProfileFileName)
        {
            // Values are joined with "\r\n", so a name, description or path that itself contains a
            // line break would shift every later line when the file is read back.
            string sDataToSave = "";
            //моделька
            sDataToSave += ModelType.ToString() + "\r\n";
            //имя модели на необходимом языке
            sDataToSave += ModelName + "\r\n";
            //описание модели на необходимом языке
            sDataToSave += ModelDescription + "\r\n";
            //IP модели
            sDataToSave += ModelIP + "\r\n";
            //порт модели
            sDataToSave += ModelPort.ToString() + "\r\n";
            //путь к модели
            sDataToSave += ModelLocalPath + "\r\n";
            //Параметры запуска модели
            sDataToSave += ModelRunKeys + "\r\n";
            //Способ запуска модели
            sDataToSave += ((int)ModelExeRunType).ToString() + "\r\n";
            //показывать GUI
            sDataToSave += ModelShowGUI.ToString() + "\r\n";
            // These two literal lines are always written as True and False. They hold positions 9
            // and 10, so every later line's position depends on them.
            sDataToSave += (true).ToString() + "\r\n";
            sDataToSave += (false).ToString() + "\r\n";
            //сколько лимит
            sDataToSave += TimeCalcTopLimit.ToString() + "\r\n";
            //дни
            sDataToSave += TimeCalcTopLimitValueDays.ToString() + "\r\n";
            //часы
            sDataToSave += TimeCalcTopLimitValueHours.ToString() + "\r\n";
            //минуты
            sDataToSave += TimeCalcTopLimitValueMinutes.ToString() + "\r\n";
            //секунды
            sDataToSave += TimeCalcTopLimitValueSec.ToString() + "\r\n";

            sDataToSave += Completion.Delay.ToString() + "\r\n";
            sDataToSave += Completion.IsDelay.ToString() + "\r\n";
            // Enums such as Sign and ApproximationModelMode are stored as their integer values,
            // and the reader casts them back from int.
            sDataToSave += ((int)Completion.Sign).ToString() + "\r\n";

            sDataToSave += UseApproximationModel.ToString() + "\r\n";
            sDataToSave += ApproximationModelPath + "\r\n";
            // The last value gets no trailing line break, so ReadAllLines on a complete file
            // returns exactly 22 lines.
            sDataToSave += ((int)ApproximationModelMode).ToString();
            // сохраняем в файл данные...
            System.IO.File.WriteAllText(sProfileFileName, sDataToSave);
        }

        /// <summary>
        /// Maps a model type Guid to its display caption by testing each known Guid in turn. If
        /// none matches, it asks iosoCAPIModelLibrary, and if that library does not recognise the
        /// Guid either, it returns a fixed fallback text.
        /// </summary>
        private String ModelNameByModelType(Guid gdModelType)
        {
            if (gdModelType == nmProjInfo.nmModelTypeGuides.standartModel)
                return nmMUISupport.csModelNewStandartModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworksModel)
                return nmMUISupport.csModelNewSWModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.mcrsftExcelModel)
                return nmMUISupport.csModelNewExcelModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.flowVisionModel)
                return nmMUISupport.csModelNewFlowVisionCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2010Model)
                return nmMUISupport.csModelNewSW2010ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2012Model)
                return nmMUISupport.csModelNewSW2012ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2013Model)
                return nmMUISupport.csModelNewSW2013ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2014Model)
                return nmMUISupport.csModelNewSW2014ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2015Model)
                return nmMUISupport.csModelNewSW2015ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2016Model)
                return nmMUISupport.csModelNewSW2016ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2017Model)
                return nmMUISupport.csModelNewSW2017ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2018Model)
                return nmMUISupport.csModelNewSW2018ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2019Model)
                return nmMUISupport.csModelNewSW2019ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2023Model)
                return nmMUISupport.csModelNewSW2023ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.solidworks2025Model)
                return nmMUISupport.csModelNewSW2025ModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelW32)
                return nmMUISupport.csModelNewANSYSCaptionW32;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelW64)
                return nmMUISupport.csModelNewANSYSCaptionW64;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelL32)
                return nmMUISupport.csModelNewANSYSCaptionL32;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelL64)
                return nmMUISupport.csModelNewANSYSCaptionL64;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.Flow3DModel)
                return nmMUISupport.csModelNewFlow3DCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.creo2Model)
                return nmMUISupport.csModelNewCreoCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.SiemensNXModel)
                return nmMUISupport.csModelNewNXCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel)
                return nmMUISupport.csModelNewKOMPASCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
                return nmMUISupport.csModelNewIronPythonCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.PYTHONModel)
                return nmMUISupport.csModelNewPythonCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.MathcadModel)
                return nmMUISupport.csModelNewMathcadCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.MATLABModel)
                return nmMUISupport.csModelNewMATLABCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.Loop)
                return nmMUISupport.csModelNewLoopCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.bashModel)
                return nmMUISupport.csModelNewBashModelCaption;
            if (gdModelType == nmProjInfo.nmModelTypeGuides.ConnectionAPIModel)
                return nmMUISupport.csModelNewConnectionAPICaption;
            // CAPI models are recognised at run time by the library rather than by a fixed Guid,
            // so this check has to come after all the fixed comparisons.
            if (nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(gdModelType))
                return nmProjInfo.iosoCAPIModelLibrary.GetCaption(gdModelType);

            return "неизвестная модель";
        }

        /// <summary>
        /// Restores settings from a profile written by SaveToProfile. Any exception, such as a
        /// missing file, too few lines, or text that does not parse, is caught and reported in one
        /// generic error box.
        /// </summary>
        private void LoadFromProfile(string sProfileFileName)
        {
            try
            {
                // Lines are taken by position, so the reader must match the writer's order
                // exactly. A file with fewer than 19 lines fails at the first missing index.
                string[] sProfileSettingsStrArray = System.IO.File.ReadAllLines(sProfileFileName);

                //прочитали Тип
                Guid gdModelType = Guid.Parse(sProfileSettingsStrArray[0]);

                //вернули название типа модели
                string sModelTypeName = ModelNameByModelType(gdModelType);

                //и теперь, если тип модельки загруженного профиля не равен тому типу модели, которая создаётся, то предупредим об этом...
                if (gdModelType != ModelType)
                {
                    nmMessageBox.Show(this, string.Format(nmMUISupportForm.nmProjSettings_dlgModelNew_LoadProfileUncomtibleError, sModelTypeName, ModelName),
                        nmMUISupportForm.nmProjSettings_dlgModelNew_LoadProfileUncomtibleErrorCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // From here on, properties are assigned one by one. If a later line fails to
                // parse, the values already assigned stay in effect and are not rolled back.
                ModelName = sProfileSettingsStrArray[1];
                ModelDescription = sProfileSettingsStrArray[2];
                ModelIP = sProfileSettingsStrArray[3];
                ModelPort = Convert.ToInt32(sProfileSettingsStrArray[4]);
                ModelLocalPath = sProfileSettingsStrArray[5];
                ModelRunKeys = sProfileSettingsStrArray[6];
                ModelExeRunType = (nmFileExeRunType)Convert.ToInt32(sProfileSettingsStrArray[7]);
                ModelShowGUI = bool.Parse(sProfileSettingsStrArray[8]);
                // The time-limit and completion-delay values are read at the positions held in the
                // indx_ fields, while IsDelay and Sign are read at the literal positions 17 and
                // 18.
                TimeCalcTopLimit = bool.Parse(sProfileSettingsStrArray[indx_Mathcad]);
                TimeCalcTopLimitValueDays = Convert.ToInt32(sProfileSettingsStrArray[indx_Matlab]);
                TimeCalcTopLimitValueHours = Convert.ToInt32(sProfileSettingsStrArray[indx_Loop]);
                TimeCalcTopLimitValueMinutes = Convert.ToInt32(sProfileSettingsStrArray[indx_IronPython]);
                TimeCalcTopLimitValueSec = Convert.ToInt32(sProfileSettingsStrArray[indx_Python]);
                Completion.Delay = Convert.ToDouble(sProfileSettingsStrArray[indx_ConnectionAPI]);
                Completion.IsDelay = bool.Parse(sProfileSettingsStrArray[17]);
                Completion.Sign = (nmModelCompletionSign)Convert.ToInt32(sProfileSettingsStrArray[18]);

                // The approximation-model values are optional. A file with 19, 20 or 21 lines
                // leaves the properties that are not present unchanged. For example, a 20-line
                // file sets only UseApproximationModel.
                if (sProfileSettingsStrArray.Length > 19)
                {
                    UseApproximationModel = bool.Parse(sProfileSettingsStrArray[19]);
                }
                if (sProfileSettingsStrArray.Length > 20)
                {
                    ApproximationModelPath = sProfileSettingsStrArray[20];
                }
                if (sProfileSettingsStrArray.Length > 21)
                {
                    ApproximationModelMode = (iosoApproximationModelClient.CalcModes)Convert.ToInt32(sProfileSettingsStrArray[21]);
                }
            }
            catch (Exception)
            {
                nmMessageBox.Show(this, nmMUISupportForm.nmProjSettings_dlgModelNew_LoadProfileError, nmMUISupportForm.nmProjSettings_dlgModelNew_LoadProfileErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion


        #region dialogbutton        

        /// <summary>
        /// Lets the user pick a computer from the system network browser and puts its display name
        /// into ModelIP.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The browser is created lazily on first use and then reused for later clicks.
            if (this.netFolderBrowser == null)
            {
                this.netFolderBrowser = new nmWinControls.NetFolderBrowser();
            }
            // The flag limits the browser to selecting computers rather than folders.
            this.netFolderBrowser.Flags = BrowseFlags.BIF_BROWSEFORCOMPUTER;   
            if (this.netFolderBrowser.ShowDialog(this.Handle) != DialogResult.OK)
            {
                return;
            }
            string name = this.netFolderBrowser.DisplayName;
            this.ModelIP = name;
        }

        /// <summary>
        /// Routes the network-settings button to one of three pickers, according to the checked
        /// radio button. With none of the three checked, it does nothing.
        /// </summary>
        private void pbModelManualNetSettings_Click(object sender, EventArgs e)
        {
            if (this.rbManual.Checked)
            {
                dlgManualSetIPorHost manualIPorHostDlg = new dlgManualSetIPorHost();

                // The dialog is pre-filled with the current host and the port text. The port is
                // passed as text and written back into dfModelPort as text without being parsed
                // here.
                manualIPorHostDlg.IPorHostName = this.ModelIP;
                manualIPorHostDlg.PortValue = this.dfModelPort.Text;
                if (DialogResult.OK != manualIPorHostDlg.ShowDialog(this))
                {
                    return;
                }
                this.dfModelPort.Text = manualIPorHostDlg.PortValue;
                this.ModelIP = manualIPorHostDlg.IPorHostName;
            }
            else if (this.rbLocator.Checked)
            {
                // The other two modes reuse the existing click handlers and pass null for the
                // sender and the event arguments.
                pbBrowseFromNet_Click(null, null);
            }
            else if (this.rbOs.Checked)
            {
                button1_Click(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the model type list when the filter checkbox changes. The guard flag skips
        /// nested calls made while the list is being rebuilt.
        /// </summary>
        private void cbShowOnlyAvailable_CheckedChanged(object sender, EventArgs e)
        {
            if (_bcbShowOnlyAvailable_CheckedChanged)
            {
                return;
            }
            _bcbShowOnlyAvailable_CheckedChanged = true;

            try
            {
                // Exceptions from the rebuild are discarded, so a failed refresh leaves the list
                // as it was without any message. The finally block still clears the guard.
                UpdateModelTypesListView();
            }
            catch (Exception)
            {   }
            finally
            {
                _bcbShowOnlyAvailable_CheckedChanged = false;
            }
        }
        #endregion

        #region ApproximationModel
        /// <summary>
        /// The approximation path, its browse button and the mode checkbox are enabled only when
        /// the approximation option is checked. The mode checkbox also stays disabled for
        /// IronPYTHONModel.
        /// </summary>
        private void rbUseApproximationModel_CheckedChanged(object sender, EventArgs e)
        {
            this.dfApproximationModel.Enabled = this.pbSelectApproximationModel.Enabled = this.rbUseApproximationModel.Checked;
            chbxApproximationModelMode.Enabled = dfApproximationModel.Enabled && ModelType != nmProjInfo.nmModelTypeGuides.IronPYTHONModel;

            // The local path, run keys and run-method controls are enabled exactly when the
            // approximation option is unchecked. This re-enables dfModelRunKeys even after a
            // sub-type choice has locked it.
            this.dfModelLocalPath.Enabled = this.dfModelRunKeys.Enabled = this.cmbModelExeRunType.Enabled = !this.rbUseApproximationModel.Checked;
            // EnableControls runs last, so it sees the enabled states set just above.
            this.EnableControls();
        }

        private void dfApproximationModel_TextChanged(object sender, EventArgs e)
        {
            this.EnableControls();
        }

        /// <summary>
        /// Lets the user choose the approximation model file, either locally or on the remote
        /// machine. The result goes into dfApproximationModel.
        /// </summary>
        private void pbSelectApproximationModel_Click(object sender, EventArgs e)
        {
            // The guard blocks a second dialog while one is open. It is cleared in the finally
            // block, which also runs on every early return below.
            if (this._bpbSelectApproximationModel_Click)
                return;
            try
            {
                this._bpbSelectApproximationModel_Click = true;

                // Any connected asynchronous request is stopped and its connections are closed
                // before a dialog is shown.
                if (this._tcpAsyncRequest.IsConnected())
                {
                    this._tcpAsyncRequest.StopRequestsAndClearAllData();
                    this._tcpAsyncRequest.CloseConnections();
                }

                // A local address gets the standard file dialog. Any other address gets the remote
                // file browser.
                if (lornetroConnectionInfoHelper.IsLocalConnection(this.dfModelIP.Text))
                {
                    using (OpenFileDialog fileDlg = new OpenFileDialog())
                    {
                        fileDlg.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
                        fileDlg.CheckPathExists = true;
                        fileDlg.CheckFileExists = true;
                        fileDlg.RestoreDirectory = false;

                        var fullFileName = this.dfApproximationModel.Text;

                        fileDlg.Filter = nmMUISupport.cs_nmChart_ApprModelOpenDlgFilter;
                        try
                        {
                            // An empty path starts the dialog on filter 1 with ".exe" as the
                            // default. Otherwise the dialog opens at the current file's folder and
                            // name.
                            if (string.IsNullOrEmpty(fullFileName))
                            {
                                fileDlg.DefaultExt = ".exe";
                                fileDlg.FilterIndex = 1;
                            }
                            else
                            {
                                fileDlg.DefaultExt = "." + Path.GetExtension(fullFileName);
                                fileDlg.InitialDirectory = Path.GetDirectoryName(fullFileName);
                                fileDlg.FileName = Path.GetFileName(fullFileName);

                                var fileExt = Path.GetExtension(fullFileName).ToLower();
                                // Only a ".exe" extension, compared case-insensitively, selects
                                // filter 1. For example, "model.EXE" gives filter 1 and
                                // "model.dll" gives filter 2.
                                fileDlg.FilterIndex = (".exe" == fileExt) ? 1 : 2;
                            }
                        }
                        catch
                        {
                            // Path methods throw on text that is not a valid path, and in that
                            // case the dialog falls back to filter 2 without a preset folder or
                            // name.
                            fileDlg.FilterIndex = 2;
                        }

                        try
                        {
                            if (fileDlg.ShowDialog(this) != DialogResult.OK)
                                return;

                            this.dfApproximationModel.Text = fileDlg.FileName;
                            return;
                        }
                        catch (Exception ex)
                        {
                            // A failure while showing the dialog is reported as a warning that
                            // includes the exception text. The path field is left unchanged.
                            nmMessageBox.Show(this, nmMUISupport.cs_LocalPathError_Msg + ex.Message, nmMUISupport.cs_LocalPathError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                else if (nmNetFileBrowser.Singleton != null)
                {
                    return;
                }
                else
                {
                    using (nmNetFileBrowser netFileDlg = new nmNetFileBrowser())
                    {
                        // The remote browser uses the dialog's current connection and starts from
                        // the text already in the path field. The filter is set to an empty
                        // string.
                        netFileDlg.Connection = this._connectionInfo;
                        netFileDlg.RemoteFullFileName = this.dfApproximationModel.Text;
                        netFileDlg.FileFilter = "";

                        if (DialogResult.OK != netFileDlg.ShowDialog(this))
                            return;

                        this.dfApproximationModel.Text = netFileDlg.RemoteFullFileName;
                    }
                }
            }
            finally
            {
                this.EnableControls();
                this._bpbSelectApproximationModel_Click = false;
            }
        }
#endregion

        /// <summary>
        /// The work path field and its button are enabled only while this option is checked.
        /// </summary>
        private void rbWorkPath_CheckedChanged(object sender, EventArgs e)
        {
            this.dfWorkPath.Enabled = this.pbWorkPath.Enabled = this.rbWorkPath.Checked;
        }

        private void pbWorkPath_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setting this property selects a manager in the combo box. If an item with the same name
        /// already exists, case-insensitively, that item is reused and the incoming Properties and
        /// Locales are copied into it. Otherwise the value is added as a new item. The value must
        /// not be null, because its Name is read.
        /// </summary>
        public nmProjInfo.iosoAgentModelManagerInfo ModelManager
        {
            get
            {
                return this._modelManager;
            }
            set
            {
                // The same-reference check ends the loop that selecting an item would start:
                // SelectedIndexChanged calls this setter again with the item that is already
                // stored.
                if (this._modelManager == value)
                    return;

                this._modelManager = value;
                foreach (nmProjInfo.iosoAgentModelManagerInfo modelManager in this.cmbModelManagement.Items)
                {
                    if (string.Compare(this._modelManager.Name, modelManager.Name, true) == 0)
                    {                        
                        if (modelManager != this._modelManager)
                        {
                            modelManager.Properties = this._modelManager.Properties;

                            // The locales are cleared before being copied, so keys that appear in
                            // both objects do not cause duplicate-key errors on Add.
                            modelManager.Locales.Clear();
                            foreach (var lcl in this._modelManager.Locales)
                            {
                                modelManager.Locales.Add(lcl.Key, lcl.Value);
                            }
                            // The existing item is stored before SelectedItem is set. That way the
                            // selection-change event finds the same reference and returns at once.
                            this._modelManager = modelManager;
                        }
                        this.cmbModelManagement.SelectedItem = modelManager;
                        return;
                    }
                }
                // _modelManager was already assigned above, so the selection event raised by this
                // line also returns early.
                this.cmbModelManagement.Items.Add(this._modelManager);
                this.cmbModelManagement.SelectedItem = this._modelManager ;
            }
        }


        /// <summary>
        /// Stores the connection. The type list and the manager combo are refreshed only once the
        /// form has loaded, so setting it earlier only stores the value.
        /// </summary>
        public nmShared.IConnectionInfo ModelConnectionInfo
        {
            set
            {
                this._connectionInfo = value;
                if (this._bIsLoaded)
                {
                    this.UpdateModelTypesListView();
                    this.UpdateModelManagementComboBox();
                }
            }
            get
            {
                return this._connectionInfo;
            }
        }


        /// <summary>
        /// Selects the item whose name matches, case-insensitively, copies only Properties into it,
        /// and returns it. Unlike the ModelManager setter, it does not copy locales, and it returns
        /// null without adding anything when no name matches.
        /// </summary>
        private nmProjInfo.iosoAgentModelManagerInfo cmbModelManagementSelect(nmProjInfo.iosoAgentModelManagerInfo modelManager)
        {
            foreach (nmProjInfo.iosoAgentModelManagerInfo mm in this.cmbModelManagement.Items)
            {
                if (string.Compare(modelManager.Name, mm.Name, true) == 0)
                {
                    mm.Properties = modelManager.Properties;
                    this.cmbModelManagement.SelectedItem = mm;
                    return mm;
                }
            }
            return null;
        }

        /// <summary>
        /// Every selection goes through the ModelManager setter. The settings button is disabled
        /// only for the manager named exactly "General", and this comparison is case-sensitive.
        /// </summary>
        private void cmbModelManagement_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ModelManager = (nmProjInfo.iosoAgentModelManagerInfo)this.cmbModelManagement.SelectedItem;
            this.pbModelManagement.Enabled = this.ModelManager.Name != "General";
        }

        /// <summary>
        /// Edits the selected manager's properties through a settings form that is built from the
        /// template of its current locale. Without a locale or template, nothing happens.
        /// </summary>
        private void pbModelManagement_Click(object sender, EventArgs e)
        {
            nmProjInfo.iosoAgentModelManagerInfo modelManager = (nmProjInfo.iosoAgentModelManagerInfo)this.cmbModelManagement.SelectedItem;
            nmProjInfo.iosoAgentModelManagerInfo.Locale lcl = modelManager.CurrentLocale;
            if (null == lcl || string.IsNullOrWhiteSpace(lcl.Template))
                return;

            nmProjInfo.nmDynamicObject algorithm = new nmProjInfo.nmDynamicObject();
            algorithm.LoadPropertiesFromLORNETROOptDescString(lcl.Template);
            // Empty properties are first filled with the template's defaults as "name=value"
            // lines. This default stays stored even if the form below is cancelled.
            if (string.IsNullOrWhiteSpace(modelManager.Properties))
            {
                modelManager.Properties = algorithm.GetAlgProperties("{0}={1}\n");
            }
            algorithm.SetAlgProperties(modelManager.Properties);
            nmProjInfo.frmThirdPartyAlgSettings frmAlgSettings = new nmProjInfo.frmThirdPartyAlgSettings();
            frmAlgSettings.CurrentAlgorithm2 = algorithm;
            if (DialogResult.OK != frmAlgSettings.ShowDialog(this))
                return;

            // Only OK writes the edited values back, in the same "{0}={1}\n" format that
            // SetAlgProperties was given.
            modelManager.Properties = algorithm.GetAlgProperties("{0}={1}\n");
        }

        /// <summary>
        /// Selects the connection whose GetUniqID equals the given id. An empty id, or no match,
        /// leaves the current selection as it is.
        /// </summary>
        private void cmbConnectionSelect(string connectionInfoUID)
        {
            if (string.IsNullOrEmpty(connectionInfoUID)) return;
            foreach (object cnt in this.cmbConnection.Items)
            {
                if (((nmShared.IConnectionInfo)cnt).GetUniqID() == connectionInfoUID)
                {
                    this.cmbConnection.SelectedIndex = this.cmbConnection.Items.IndexOf(cnt);
                    return;
                }
            }
        }
    }
}
