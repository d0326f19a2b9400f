/*
 * Binds one model to a project description and lets the user pick which description parameters the
 * model reads and writes. pbLoad_Click chooses a file, then runs StartCalcThreadFunc on a worker
 * thread behind a wait dialog; that thread loads or generates the description XML and stores it in
 * the model's custom properties. Back on the UI thread, pbLoad_Click checks profiles and older
 * parameters, creates or retargets the input and output data files, and calls FillUI. FillUI
 * rebuilds the parameter tree, the default-value cache and both parameter lists from that stored
 * state. Adding a parameter appends a template line, a ref point and a parameter record; removing
 * one drops the record and ref point, and the next FillUI prunes the template. ProjInfoUpdate must
 * be called before loading or adding parameters, because _projInfo supplies new IDs, file loading
 * and the model list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using nmProjInfo;
using nmNetworkTools;
using System.Threading;
using nmMUI;
using nmSharedConst;
using nmShared;

namespace nmProjSettings.plugins.ModelConnectionAPI
{
    public partial class nmConnectionAPIModel : UserControl
    {
        /// <summary>
        /// Plugin core for this model type. The constructor subscribes to its Started and
        /// CheckStatusError events. InstallAndGenDesc and Install_CMD_File use it to run the
        /// external tools and to reset its file names before each run.
        /// </summary>
        private iosoPluginCore _pluginCore = new iosoPluginCore("ConnectionAPIModel");
        /// <summary>
        /// Set only through ProjInfoUpdate. It supplies new IDs, file loading, the model list, run
        /// conditions and model synchronization, so every load or add path depends on it being set
        /// first.
        /// </summary>
        private nmProjInfoCls _projInfo;
        private int iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;
        /// <summary>
        /// Created in the constructor for this control. Bulk updates call SetRedraw(false) inside
        /// try and SetRedraw(true) in finally, so painting resumes even when the update throws.
        /// </summary>
        protected nmRedrawDriver m_RedrawDriver;

        private System.Drawing.Color _clrAssembly = System.Drawing.Color.FromArgb(0, 112, 192);
        private System.Drawing.Color _clrPart = System.Drawing.Color.FromArgb(68, 114, 196);
        private System.Drawing.Color _clrDimens = System.Drawing.Color.FromArgb(83, 129, 53);
        private System.Drawing.Color _clrUserExp = System.Drawing.Color.FromArgb(89, 89, 89);
        private System.Drawing.Color _clrMassProp = System.Drawing.Color.FromArgb(64, 64, 64);
        private System.Drawing.Color _clrFormula = System.Drawing.Color.FromArgb(128, 128, 128);

        public class NXXMLNameConst
        {
            public const string AssemblyName = "assembly";
            public const string PartName = "part";
            public const string DimensionsName = "dimensions";
            public const string FeatureName = "feature";
            public const string DimensionName = "dimension";
            public const string PropertiesName = "Properties";
            public const string PropertyName = "Property";
            public const string massPropertiesName = "massProperties";
            public const string massPropertyName = "MProperty";
            public const string ProjectName = "Project";
            public const string EmptyStringMark = "IOSO_EMPTY_STRING_MARK";
        }

        /// <summary>
        /// InitializeComponent has to run first, because InitTextValues writes to controls that it
        /// creates. The plugin core handlers and the redraw driver are attached before any load can
        /// happen.
        /// </summary>
        public nmConnectionAPIModel()
        {
            InitializeComponent();
            InitTextValues();
            _pluginCore.Started += new iosoCalcModelTransactionStarted(_pluginCore_Started);
            _pluginCore.CheckStatusError += new CheckStatusErrorEventHandler(_pluginCore_CheckStatusError);
            m_RedrawDriver = new nmRedrawDriver(this);
        }

        /// <summary>
        /// Replaces the designer's fixed captions with localized strings. The context-menu delete
        /// item reuses the delete button's text, so both stay the same in every language.
        /// </summary>
        private void InitTextValues()
        {
            pbLoad.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbLoad_Text;
            label3.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label3_Text;
            pbParams.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbParams_Text;
            label2.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label2_Text;
            clUse.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clUse_Text;
            clValue.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_clValue_Text;
            label1.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label1_Text;
            columnHeader1.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader1_Text;
            columnHeader3.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader3_Text;
            pbDeleteParams.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;
            label4.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label4_Text;
            label5.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Label_label5_Text;
            tsbDeleteParams.Text = nmMUISupportForm.nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;
        }

        /// <summary>
        /// Shows the message through MTDelegate.Invoke with the delegate below instead of calling
        /// the box directly, and casts the returned object back to DialogResult. CheckStatusError
        /// uses it for the integration error text that comes from the plugin core.
        /// </summary>
        private DialogResult ShowMessageBox(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return (DialogResult)MTDelegate.Invoke(new ShowMessageBoxSafe_Delegate(this.ShowMessageBoxSafe), new object[] { sMessage, sCaption, buttons, icon });
        }

        /// <summary>
        /// Delegate type that matches ShowMessageBoxSafe, so the method can be handed to
        /// MTDelegate.Invoke with its four arguments packed into an object array.
        /// </summary>
        public delegate DialogResult ShowMessageBoxSafe_Delegate(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// Does the actual display, with this control as the owner window.
        /// </summary>
        private DialogResult ShowMessageBoxSafe(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return nmWinControls.nmMessageBox.Show(this, sMessage, sCaption, buttons, icon);
        }

        #region Template parameters events

        #region Events

        /// <summary>
        /// Host veto before a single parameter is stored. It shares the pattern of this region:
        /// with no subscriber the Raise method returns true and allows the action, otherwise the
        /// handler's result, invoked through MTDelegate.Invoke, decides.
        /// </summary>
        public event BeforeAddParamEventHandler hBeforeAddParam;

        /// <summary>
        /// Called by AddParameter after the template line and the ref point have already been
        /// written to the file. Returning false only skips adding the parameter record, the
        /// after-event and the list row.
        /// </summary>
        public Boolean RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hBeforeAddParam == null)
                return true;

            return (bool)MTDelegate.Invoke(hBeforeAddParam, new object[] { nmdfi, fpiNew });
        }

        /// <summary>
        /// Notification after a parameter record has been added to the data file's Params
        /// collection.
        /// </summary>
        public event AfterAddParamEventHandler hAfterAddParam;

        /// <summary>
        /// Fires after nmdfi.Params.Add, with the same file and record that were passed to the
        /// before-event.
        /// </summary>
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
                MTDelegate.Invoke(hAfterAddParam, new object[] { nmdfi, fpiNew });
        }

        /// <summary>
        /// Host veto before a group removal from one data file.
        /// </summary>
        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;

        /// <summary>
        /// Used by RemoveParams before it clears a whole list, and by pbLoad_Click before it drops
        /// outdated parameters. A false result aborts the removal; in pbLoad_Click it also rolls
        /// the whole load back.
        /// </summary>
        public Boolean RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            if (hBeforeRemoveParams == null)
                return true;

            return (bool)MTDelegate.Invoke(hBeforeRemoveParams, new object[] { nmdfi });
        }

        /// <summary>
        /// Host veto before one or more parameters are added from the add buttons.
        /// </summary>
        public event BeforeAddParamsEventHandler hBeforeAddParams;

        /// <summary>
        /// The add paths call it inside try. When it returns false they return early, but their
        /// finally blocks still run EndUpdate and RaiseAfterAddParams.
        /// </summary>
        public Boolean RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            if (hBeforeAddParams == null)
                return true;

            return (bool)MTDelegate.Invoke(hBeforeAddParams, new object[] { nmdfi });
        }


        /// <summary>
        /// Per-parameter host veto before a removal.
        /// </summary>
        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;

        /// <summary>
        /// Checked by RemoveParamByFileParamInfo before anything is removed. With false, the
        /// parameter record and its ref point stay in the file.
        /// </summary>
        public Boolean RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove )
        {
            if (hBeforeRemoveParam == null)
                return true;

            return (bool)MTDelegate.Invoke(hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });
        }

        /// <summary>
        /// Notification after removals. Every call shown here passes a null parameter and
        /// bSkipUpdate false, meaning a batch or list has changed.
        /// </summary>
        public event AfterRemoveParamEventHandler hAfterRemoveParam;

        /// <summary>
        /// RemoveParam(ListView) raises this once per batch, while RemoveParams raises it after
        /// each single removal.
        /// </summary>
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove , bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
                MTDelegate.Invoke(hAfterRemoveParam, new object[] { nmdfi, fpiRemove, bSkipUpdate });
        }

        /// <summary>
        /// Notification that a data file was created for the model. bIsInFile tells the host
        /// whether it is an input.
        /// </summary>
        public event AfterAddDataFileEventHandler hAfterAddDataFile;

        /// <summary>
        /// In pbLoad_Click and UpdateAttitionalDataFiles this fires before the file is added to the
        /// model's collection; in UpdateGeometryFile it fires after the add.
        /// </summary>
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi )
        {
            if (hAfterAddDataFile != null)
                MTDelegate.Invoke(hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
        }

        /// <summary>
        /// Notification after an add batch. It is raised from finally blocks, so it also fires when
        /// the before-event vetoed the batch.
        /// </summary>
        public event AfterAddParamsEventHandler hAfterAddParams;

        /// <summary>
        /// Returns true with no subscriber. The callers shown here ignore the result.
        /// </summary>
        public bool RaiseAfterAddParams(nmDataFileInfo nmdfi)
        {
            if (hAfterAddParams == null)
                return true;

            return (bool)MTDelegate.Invoke(hAfterAddParams, new object[] { nmdfi });
        }
        #endregion Events
        #endregion


        #region OLD SoldeLinOptPlugIn on event processing

        /// <summary>
        /// Host approval of a newly loaded description and its parameter names.
        /// </summary>
        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;

        /// <summary>
        /// Unlike the template events above, this one returns false when nothing is subscribed, so
        /// pbLoad_Click rolls the load back unless a host handler approves it.
        /// </summary>
        public Boolean RaiseBeforeAddDataFile(nmModelInfo mi, object oParamNames)
        {
            if (hBeforeAddDataFile == null)
                return false;

            return (bool)MTDelegate.Invoke(hBeforeAddDataFile, new object[] { mi, oParamNames });
        }

        /// <summary>
        /// Host-side removal of a data file from the model.
        /// </summary>
        public event DoRemoveDataFileDelegate hDoRemoveDataFile;

        /// <summary>
        /// Returns false without a subscriber. UpdateAttitionalDataFiles treats false as a stop and
        /// leaves the remaining files unprocessed.
        /// </summary>
        public Boolean RaiseDoRemoveDataFile(nmModelInfo mi, nmDataFileInfo nmdfi, Boolean bDoSelectNode)
        {
            if (hDoRemoveDataFile == null)
                return false;

            return (bool)MTDelegate.Invoke(hDoRemoveDataFile, new object[] { mi, nmdfi, bDoSelectNode });
        }

        /// <summary>
        /// Host confirmation before project settings change, for example before an extra data file
        /// is removed.
        /// </summary>
        public event CheckBeforeChangeProjSettings hCheckBeforeChangeProjSettings;

        /// <summary>
        /// Returns false without a subscriber, which also stops file removal. bCritical is passed
        /// through unchanged from _bCritical.
        /// </summary>
        public Boolean RaiseCheckBeforeChangeProjSettings(Boolean bCritical)
        {
            if (hCheckBeforeChangeProjSettings == null)
                return false;

            return (bool)MTDelegate.Invoke(hCheckBeforeChangeProjSettings, new object[] { bCritical });
        }

        /// <summary>
        /// Tells the host which parameter record was picked in a list.
        /// </summary>
        public event OnParamSelectEventHandler hOnParamSelect;

        /// <summary>
        /// fpi can be null when the selected row's template has no matching ref point or parameter
        /// record.
        /// </summary>
        public void RaiseOnParamSelect(nmFileParamInfo fpi)
        {
            if (hOnParamSelect != null)
                MTDelegate.Invoke(hOnParamSelect, new object[] { fpi });
        }


        #endregion OLD SoldeLinOptPlugIn on event processing

        #region New SoldeLinOptPlugIn on event processing

        /// <summary>
        /// Accepts every start of a plugin-core transaction without further checks.
        /// </summary>
        private bool _pluginCore_Started(object sender, nmNtwrkClient client)
        {
            return true;
        }

        /// <summary>
        /// Forwards the core's status and log texts to CheckStatusError, whose bool becomes the
        /// core's verdict.
        /// </summary>
        private bool _pluginCore_CheckStatusError(object sender, string statusFileText, string logFileText)
        {
            return CheckStatusError(statusFileText, logFileText);
        }


        #endregion New SoldeLinOptPlugIn on event processing

        #region Execute and CMD file


        /// <summary>
        /// Reads the external tool's status file. Empty text is treated as a load failure and
        /// reported from the core's error code. Text that trims to "0" means success. Anything else
        /// is a tool error, shown together with the log text. Example: status " 0\n" returns true;
        /// status "3" with log "bad input" shows the integration error followed by "bad input" and
        /// returns false.
        /// </summary>
        private bool CheckStatusError(string statusFileText, string logFileText)
        {
            // A null or empty status text means the status file could not be read, so the network
            // error text for the core's current error code is shown.
            if ((statusFileText == null) || (statusFileText.Length <= 0))
            {
                nmWinControls.nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "status-file loading", null), nmMUISupport.csErrCaptCalcNodeNotDef);

                return false;
            }
            // Surrounding whitespace and newlines are ignored, so "0\r\n" also counts as success.
            if ("0" == statusFileText.Trim())
                return true;

            // For a failure status the log text is needed to explain it; if the log is missing
            // too, its loading error is reported instead.
            if ((logFileText == null) || (logFileText.Length <= 0))
            {
                nmWinControls.nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "log-file loading", null), nmMUISupport.csErrCaptCalcNodeNotDef);

                return false;
            }
            // Goes through ShowMessageBox, the MTDelegate path, unlike the two direct error boxes
            // above.
            ShowMessageBox(nmMUISupport.csIntegrModuleError + logFileText, nmMUISupport.csIntegrModuleErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            
            return false;
        }

        #endregion Execute and CMD file

        #region ProjInfo update

        /// <summary>
        /// _sTemplateText holds the raw description XML produced by the worker thread.
        /// _sProjectPath is the selected project path that the worker reads.
        /// </summary>
        private string _sTemplateText = "";
        private string _sProjectPath = "";


        /// <summary>
        /// Only stores the reference; the ref modifier is not used to write anything back.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
        }
        /// <summary>
        /// Splits the path on backslashes, skipping empty pieces, and joins the pieces in reverse
        /// order with dots. Example: "a\b\c" gives "c.b.a", "\a\" gives "a", and an empty string
        /// gives "".
        /// </summary>
        private string GetReverseName(string sTemplate)
        {
            String[] fields = sTemplate.Split(new Char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            String revName = "";
            for (int i = 0; i < fields.Length; i++)
            {
                if (i == 0)
                    revName = fields[i];
                else
                    revName = fields[i] + "." + revName;
            }

            return revName;
        }

        /// <summary>
        /// Adds one list row from a template line of the form "id=value". The row's text is the
        /// display name, its second column is the value, and its Tag keeps the whole line so later
        /// code can recover the id.
        /// </summary>
        private void AddParamToLv(String name, String sParamTemplate, ListView lv)
        {
            // Empty pieces are dropped, so "x=" yields a single field and indexing fields[1]
            // throws IndexOutOfRangeException. "a=b=c" shows "b" as the value.
            String[] fields = sParamTemplate.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

            String sValue = fields[1];

            ListViewItem lvi = lv.Items.Add(name);
            lvi.SubItems.Add(sValue);
            // Other methods split this Tag on '=' and use its first field plus "=" as the ref
            // point name.
            lvi.Tag = sParamTemplate;
        }

        /// <summary>
        /// Rebuilds a list from a data file's template. Each line's id, the text before the first
        /// '=', is looked up in the description, and lines whose id is unknown are not shown.
        /// Example: template "x=1\ny=2" where the description only has x gives one row. EndUpdate
        /// runs in finally, so the list repaints even when parsing throws.
        /// </summary>
        private void FillParamsListView(DescData desc, nmDataFileInfo file, ListView lv)
        {
            try
            {
                lv.BeginUpdate();
                lv.Items.Clear();

                // Splits only on '\n'. Lines that AddParameter joined with "\r\n" therefore keep a
                // trailing carriage return in their value text.
                String[] lines = file.FileTempate.Split(new Char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lines.Length; i++)
                {
                    #region Проверям текущую строку
                    //проверяем, если выбранный параметр в списке уже есть
                    String[] line_fields = lines[i].Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    // The description must be non-null here. FillUI only calls this when the data
                    // file was found through a description.
                    DescParameter param = desc.GetParameterByID(line_fields[0]);
                    if (param != null)
                        AddParamToLv(param.name, lines[i], lv);
                    #endregion Проверям текущую строку

                }
            }
            finally
            {
                lv.EndUpdate();
            }
        }

        /// <summary>
        /// Rewrites a data file's template so that it matches the current parameters and
        /// description defaults. Lines whose parameter record is gone are dropped, together with
        /// any ref point left for them. For the output file, those dropped lines are also removed
        /// from the input template. Values that differ from the cached description default are
        /// replaced by that default. Nothing is written when the result equals the old template.
        /// </summary>
        private void RebuildDataFileIfNeed(nmDataFileInfo nmdfi)
        {
            String sNewFileTempate = "";
            String[] lines = nmdfi.FileTempate.Split(new Char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> params_of_out_file_as_input = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {

                var line = lines[i];
                var line_fields = line.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than two non-empty pieces, such as "x=", are skipped and so are
                // left out of the rebuilt template.
                if(line_fields.Length < 2)
                    continue;
                // Ref point names are stored as the id followed by "=", so "len=5" is looked up as
                // "len=".
                string line_param_id = line_fields[0] + "=";// нужно добавить еще одно = в конце как в файле проекта
                nmFileParamInfo param_info = FindParameterByRefPointString(line_param_id, nmdfi);
                // No parameter record for this line: its parameter was removed, so the line is
                // dropped instead of being copied into the new template.
                if (param_info == null)
                {
                    // Looks the ref point up by name at index 0, as AddParam creates it. The ref
                    // point is removed here so it does not outlive the parameter.
                    nmRefPoint data_file_ref_point = nmdfi.RefPoints.Item(line_param_id, 0);
                    if (data_file_ref_point != null)
                    {
                        nmdfi.RefPoints.RemoveAt(nmdfi.RefPoints.IndexOf(data_file_ref_point));
                    }
                    // Это скорее всего выходной параметр, для которого изменился способ связи
                    if(nmdfi == _nmdfiOut)
                        params_of_out_file_as_input.Add(line);
                    continue;
                }

                string line_param_value;

                // The cache is filled by BuildTree from the description. Ids missing from it keep
                // their current template value.
                if (_param_default_value_cache.TryGetValue(line_fields[0], out line_param_value))
                {
                    // Example: the cache has "w" -> "2.5" and the line is "w=2": the line becomes
                    // "w=2.5" and the record's defaultValue becomes 2.5.
                    if (!line_param_value.Equals(line_fields[1]))
                    {
                        line_fields[1] = line_param_value;
                        // The line is rejoined from the non-empty pieces only, so separators
                        // around empty pieces are not kept.
                        line = string.Join("=", line_fields);

                        // Обновляем параметр, если значения не совпали.
                        double value_double;
                        // The default is read with a dot as decimal separator, as AddParam reads it.
                        if (double.TryParse(line_param_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value_double))
                        {
                            // defaultValue changes only when the cached text parses as a number;
                            // otherwise only the template text is updated.
                            param_info.defaultValue = value_double;
                        }
                    }
                }

                // The rebuilt template joins lines with '\n', even when the original used "\r\n".
                if (sNewFileTempate == "")
                    sNewFileTempate = line;
                else
                    sNewFileTempate = sNewFileTempate + "\n" + line;
            }
            // The early return means an unchanged file causes no write and no line-cache refresh.
            if (sNewFileTempate.Equals(nmdfi.FileTempate))
                return;
            nmdfi.FileTempate = sNewFileTempate;
            // Refreshes the helper's cached lines after the template text changes. The template
            // changes in this file are followed by the same call.
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
            // Each remembered output line is removed from the input template by exact text
            // replacement, and the input file's line cache is refreshed once afterwards.
            if (params_of_out_file_as_input.Count > 0)
            {
                foreach (var param in params_of_out_file_as_input)
                {
                    // удалим этот параметр из входного файла
                    _nmdfiIn.FileTempate = _nmdfiIn.FileTempate.Replace(param, "");
                }
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            }
        }

        /// <summary>
        /// The model's input data file whose file name matches the description's input file name.
        /// It is null when there is no description or no such file, and it is set in FillUI and
        /// pbLoad_Click.
        /// </summary>
        private nmDataFileInfo _nmdfiIn = null;
        /// <summary>
        /// The output counterpart of _nmdfiIn, matched by the description's output file name.
        /// </summary>
        private nmDataFileInfo _nmdfiOut = null;

        /// <summary>
        /// The model shown in this control. FillUI clears the backup snapshot whenever a different
        /// model object arrives.
        /// </summary>
        private nmModelInfo _mi = null;



        /// <summary>
        /// Compares object references only, so calling it again with the same model skips the
        /// refill even if the model's content changed. Call FillUI directly to force a refresh.
        /// </summary>
        public void FillUIifNeed(nmModelInfo mi)
        {
            if (!Object.ReferenceEquals(_mi, mi))
            {
                FillUI(mi);
            }
        }

        /// <summary>
        /// Обновляем информацию по метке plugin, дата, имя, ICO и т.п. из desc файла 
        /// </summary>
        private void UpdateProjectInfoFromDesc()
        {
            if (_mi == null)
                return;
            // The model type's library description gives the icon, software name and help text.
            // The project-level description from GetFromModel, read below, gives the description
            // text and version.
            DescData desc = iosoCAPIModelLibrary.IsCAPIModel(_mi.ModelTypeGuid) ? iosoCAPIModelLibrary.GetDescData(_mi.ModelTypeGuid) : null;

            lblModelContent.Text = "";
            lblOpenHelp.Text = "";
            if (desc != null)
            {
                picBoxSoftICO.Image = desc.GetICO();
                lblModelContent.Text = desc.SoftName;
                lblOpenHelp.Text = desc.Project_File_Open_Help;
            }
            else
            {
                picBoxSoftICO.Image = picBoxSoftICO.InitialImage;
            }

            // Without a stored project description, the description and version labels are hidden
            // and nothing else here changes.
            DescData descFile = GetFromModel();
            if (descFile == null)
            {
                lblDescContent.Visible = lblVersionContent.Visible = lblVersionCaption.Visible = false;
                return;
            }

            // Each label is shown only when its text is non-empty. The version caption follows the
            // version value.
            lblDescContent.Visible = (!string.IsNullOrEmpty(descFile.ProjectDesc));
            lblVersionCaption.Visible = lblVersionContent.Visible = (!string.IsNullOrEmpty(descFile.SoftVersion));

            lblDescContent.Text = descFile.ProjectDesc;
            lblVersionContent.Text = descFile.SoftVersion;

        }


        /// <summary>
        /// Raised once at the end of a successful pbLoad_Click, after FillUI and the watch-list
        /// request.
        /// </summary>
        public event EventHandler ProjInfoChanged;
        private void FireProjInfoChanged()
        {
            if (ProjInfoChanged != null)
            {
                ProjInfoChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// True while the profile combo is being filled. It guards FillProfilesCB against reentry,
        /// and tssbProfiles_SelectedIndexChanged reads it to ignore the index changes made while
        /// filling.
        /// </summary>
        private bool _FillProfilesCB = false;
        /// <summary>
        /// Refills the profile combo from the description and selects the profile whose Id equals
        /// Cur_profile_id, or the first profile otherwise. The returns inside try still run
        /// finally, so with no description or no profiles the combo and its label are left empty
        /// and hidden.
        /// </summary>
        private void FillProfilesCB(DescData desc)
        {
            if (_FillProfilesCB)
                return;
            _FillProfilesCB = true;
            tssbProfiles.BeginUpdate();
            tssbProfiles.Items.Clear();
            try
            {
                if(desc == null)
                    return;
                if (desc.Profiles == null)
                    return;
                // -1 means the current profile id matched none of the added profiles.
                int profile_to_select = -1;
                foreach (var profile in desc.Profiles)
                {
                    int profile_index = tssbProfiles.Items.Add(profile);
                    if (profile.Id == desc.Cur_profile_id)
                        profile_to_select = profile_index;
                }
                if (profile_to_select != -1)
                    tssbProfiles.SelectedIndex = profile_to_select;
                if ((profile_to_select == -1) && (desc.Profiles.Count > 0))
                    tssbProfiles.SelectedIndex = 0;
            }
            finally
            {
                // Label and combo are visible only when at least one profile was added. The flag
                // is cleared only after EndUpdate.
                toolStripLabel1.Visible = tssbProfiles.Visible = (tssbProfiles.Items.Count > 0);
                tssbProfiles.EndUpdate();
                _FillProfilesCB = false;
            }
        }

        /// <summary>
        /// Rebuilds the whole view from the model. The order matters: data files are resolved
        /// first, BuildTree fills the default-value cache, RebuildDataFileIfNeed uses that cache,
        /// and only then are the lists filled. A null model returns at once; redraw is suspended
        /// for the rest of the method and restored in finally.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            if (mi == null)
                return;
            try
            {
                m_RedrawDriver.SetRedraw(false);
                // A different model object means the backup snapshot belongs to the old model, so
                // it is cleared before switching.
                if (!Object.ReferenceEquals(_mi, mi))
                {
                    ClearModelContext();
                    _mi = mi; 
                }

                // Reads the description stored on the model by the last load, or null if there is
                // none.
                DescData desc = GetFromModel();
                // Called before the data files are resolved, so the combo shows the description's
                // current profile.
                FillProfilesCB(desc);

                if (desc != null)
                {
                    // Matches on file name only; the directory part of the description path is
                    // ignored.
                    _nmdfiIn = mi.InFiles.GetItemByFileName(Path.GetFileName(desc.input_file_name));
                    _nmdfiOut = mi.OutFiles.GetItemByFileName(Path.GetFileName(desc.output_file_name));
                }
                else
                {
                    _nmdfiIn = null;
                    _nmdfiOut = null;
                }

                UpdateProjectInfoFromDesc();

                // Parses the description XML stored on the model. XDocument.Parse throws on
                // malformed text, and FillUI does not catch that.
                XDocument description = GetCashedContent();
                if (description != null)
                {
                    // The project path field and _sProjectPath are both set to the stored
                    // description path, so the next load dialog starts from it.
                    tbProjectName.Text = _sProjectPath = GetFullProjectName();
                    BuildTree(tvProjectTree);
                }
                else
                {
                    tvProjectTree.Nodes.Clear(); 
                    tbProjectName.Text = "";
                }


                // Rebuilding before filling makes the list show values that have already been
                // synced with the cached defaults.
                if (_nmdfiIn != null)
                {
                    // Пересоздадим файл, если параметры были изменены
                    RebuildDataFileIfNeed(_nmdfiIn);

                    FillParamsListView(desc, _nmdfiIn, lvFoundInParams);
                }
                else
                {
                    lvFoundInParams.Items.Clear();
                }

                if (_nmdfiOut != null)
                {
                    // Пересоздадим файл, если параметры были изменены
                    RebuildDataFileIfNeed(_nmdfiOut);
                    FillParamsListView(desc, _nmdfiOut, lvFoundOutParams);
                }
                else
                {
                    lvFoundOutParams.Items.Clear();
                }

                // Main property panel shown above the tree, driven by the same properties_desc.
                UpdateMainPropCtrl(desc);

                // The extra-settings button needs a description that has a properties section.
                pbParams.Enabled = ((desc != null) && (!String.IsNullOrEmpty(desc.properties_desc)));

                EnableButtonsInGUI();
                UpdatePreview();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        /// <summary>
        /// Shows the description's main properties in the panel. The values come from the model's
        /// saved property text, or from the defaults generated from properties_desc when none are
        /// saved. ValuePropertyHelper picks the main subset, and the panel is hidden when it finds
        /// none or when there is no properties section.
        /// </summary>
        private void UpdateMainPropCtrl(DescData desc)
        {
            if ((desc != null) && (!String.IsNullOrEmpty(desc.properties_desc)))
            {
                nmCAPIPropertiesDescriptor descriptor = new nmCAPIPropertiesDescriptor();
                descriptor.InitFromDesc(desc.properties_desc);

                // Saved text has one name=value pair per line, in the format written by
                // pbParams_Click and main_properties_ctrl_OnAlgPropertyChange.
                string sCustomAlgProperties = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
                // "{0}={1}\n" produces one name=value pair per line, for example
                // "stp=false\nigs=true\n".
                string generated_properties = descriptor.GetProperties("{0}={1}\n");
                if (string.IsNullOrEmpty(sCustomAlgProperties))
                    sCustomAlgProperties = generated_properties;

                string main_desc;
                string main_values;
                // get_main_desc_and_value reports through its bool whether a main subset exists,
                // returning its description and values through the out parameters.
                if (new nmProjInfo.ValuePropertyHelper(desc.properties_desc, sCustomAlgProperties, generated_properties).get_main_desc_and_value(out main_desc, out main_values))
                {
                    nmCAPIPropertiesDescriptor main_descriptor = new nmCAPIPropertiesDescriptor();
                    main_descriptor.InitFromDesc(main_desc);
                    main_descriptor.SetProperties(main_values);
                    main_properties_ctrl.Description = main_descriptor;
                    if (!main_properties_ctrl.Visible)
                        main_properties_ctrl.Visible = true;
                }
                else
                {
                    main_properties_ctrl.Visible = false;
                }
            }
            else
            {
                main_properties_ctrl.Visible = false;
            }
        }

        /// <summary>
        /// Инициализация превью картинки модели
        /// </summary>
        private void UpdatePreview()
        {
            // Clears the preview when there is no description or it names no preview file.
            DescData desc = GetFromModel();
            DescFile file_preview = (desc != null) ? desc.GetPreview() : null;
            if (file_preview == null)
            {
                nmNetPicPreview.ClearPreview();
                return;
            }

            // Обновляем изображение,если необходимо
            string sRealFullFilePath = desc.GetRelativePRJFilePath(file_preview.name);
            // The path is resolved relative to the description's project, and the load honours the
            // project's ignore-schedule run condition.
            nmNetPicPreview.UpdatePreview(sRealFullFilePath, _mi.ID, _mi.connectionSettingsUID, false, _projInfo.RunConditions.IgnoreSchedule);

        }

        /// <summary>
        /// Returns the stored description path, or "" when there is no model or no path. An
        /// exception from reading the property is shown and also gives "".
        /// </summary>
        private string GetFullProjectName()
        {
            if (_mi == null)
                return "";
            try
            {
                string path = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath);

                if (string.IsNullOrEmpty(path))
                    return "";

                return path;
            }
            catch (Exception ex)
            {
                nmWinControls.nmMessageBox.Show(this, ex.Message);
            }
            return "";
        }

        /// <summary>
        /// Finds a list row by ref point name. Each row's Tag ("id=value") is reduced to "id=" and
        /// compared exactly. Example: Tag "len=5" matches "len=" but not "len =". Returns null when
        /// no row matches.
        /// </summary>
        private ListViewItem FindItemByParamTemplate(String sParamTemplate4Find,  ListView lv)
        {
            for (int i = 0; i < lv.Items.Count; i++)
            {
                #region Выясняем текущий шаблон
                String sTemplate = (String)lv.Items[i].Tag;
                String[] line_fields = sTemplate.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // Rows are compared by ref point name, not by value.
                String line_param_id = line_fields[0] + "=";// нужно добавить еще одно = в конце как в файле проекта
                #endregion Выясняем текущий шаблон

                if (sParamTemplate4Find == line_param_id)
                {
                    return lv.Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the list row for an input parameter record: record, then ref point, then row.
        /// Nothing happens when the file, the record, the ref point or the row is missing.
        /// </summary>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            if ((_nmdfiIn == null) || (selectedParam == null))
                return;

            nmRefPoint rp = _nmdfiIn.RefPoints.Item(selectedParam.RefPointID);
            if (rp == null)
                return;

            // The ref point name is already in "id=" form, the form FindItemByParamTemplate
            // compares against.
            ListViewItem lvi = FindItemByParamTemplate(rp.Name, lvFoundInParams);
            if (lvi == null)
                return;
            // Clears other rows first so exactly one row is selected. Setting Selected then raises
            // the list's ItemSelectionChanged handler, which syncs the tree and raises
            // hOnParamSelect.
            lvFoundInParams.SelectedItems.Clear(); 
            lvi.Selected = true;
            lvi.EnsureVisible();
        }

        /// <summary>
        /// Output-side twin of ShowInParams, working on _nmdfiOut and the output list.
        /// </summary>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            if ((_nmdfiOut == null) || (selectedParam == null))
                return;

            nmRefPoint rp = _nmdfiOut.RefPoints.Item(selectedParam.RefPointID);
            if (rp == null)
                return;

            ListViewItem lvi = FindItemByParamTemplate(rp.Name, lvFoundOutParams);
            if (lvi == null)
                return;
            lvFoundOutParams.SelectedItems.Clear();
            lvi.Selected = true;
            lvi.EnsureVisible();
        }

        public void ShowAllUI()
        {
        }

#endregion ProjInfo update

#region Control callback's

        private void label6_Click(object sender, EventArgs e)
        {

        }

#endregion Control callback's

#region GUI

        /// <summary>
        /// Returns the stored description XML parsed into a document, or null when the property is
        /// empty.
        /// </summary>
        private XDocument GetCashedContent()
        {
               string customProp = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDesc);

            if (!string.IsNullOrEmpty(customProp))
                return XDocument.Parse(customProp);
           
            return null;
        }

        /// <summary>
        /// Fills the tree with the description's flat default node set and rebuilds the
        /// id-to-default cache from GetTreeNodes. With bIsTestCall, the BeginUpdate, Clear,
        /// EndUpdate and ExpandAll calls are skipped. Any exception is shown as a message after
        /// EndUpdate, so a failure can leave the tree and cache partly filled.
        /// </summary>
        private void BuildTree(TreeView trwTree2Fill, Boolean bIsTestCall = false)
        {
            try
            {
                if (!bIsTestCall)
                {
                    trwTree2Fill.BeginUpdate();
                    trwTree2Fill.Nodes.Clear();
                }

                // Cleared first so defaults from an earlier description do not survive.
                // Dictionary.Add throws on a repeated id, and that exception ends up in the catch
                // below.
                _param_default_value_cache.Clear();
                DescData desc = GetFromModel();
                // The visible tree and the cache come from two different node sets:
                // GetTreeNodesDefaultFlat for display and GetTreeNodes for defaults.
                trwTree2Fill.Nodes.AddRange(desc.GetTreeNodesDefaultFlat(trwTree2Fill));
                TreeNode[] nodes = desc.GetTreeNodes();

                foreach (var node in nodes)
                {
                    DescParameter param = (DescParameter)node.Tag;
                    // Every node from GetTreeNodes is expected to carry a DescParameter in its
                    // Tag; the cast throws otherwise.
                    _param_default_value_cache.Add(param.id, param.default_value);
                }

                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                    trwTree2Fill.ExpandAll();
                }

            }
            catch (Exception ex)
            {
                // EndUpdate is repeated here because an exception skips the one in the try block.
                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                }
                nmWinControls.nmMessageBox.Show(this, ex.Message);
            }
        }

        #endregion GUI

        /// <summary>
        /// Options for the next pbLoad_Click, set by UpdateModelByFilePoject. _bFullUpate and
        /// _bSuspendUpdateFileControll return to their defaults in pbLoad_Click's finally.
        /// _bCritical goes back to true after each host check in UpdateAttitionalDataFiles.
        /// _required_format keeps its last value.
        /// </summary>
        private bool _bFullUpate = true;
        private bool _bSuspendUpdateFileControll = false;
        private geometry_formats _required_format =  geometry_formats.not_used;
        private bool _bCritical = true;

        /// <summary>
        /// Starts a load from code. When bFull is false and a project name is given, pbLoad_Click
        /// skips the file dialog and loads that path directly. A required format forces its export
        /// flag to true in the default property values.
        /// </summary>
        public void UpdateModelByFilePoject(bool bFull, bool bSuspendUpdateFileControll, string project_name, geometry_formats required_format = geometry_formats.not_used, Boolean bCritical = true)
        {
            _bFullUpate = bFull;
            _bSuspendUpdateFileControll = bSuspendUpdateFileControll;
            if (!string.IsNullOrEmpty(project_name))
            {
                tbProjectName.Text = project_name;
            }
            _required_format = required_format;
            _bCritical = bCritical;

            // Runs the same path as the button, with a null EventArgs.
            pbLoad_Click(this, null);
        }

        /// <summary>
        /// Runs on the worker thread. It asks for the local install path of this model type on the
        /// model's host, runs the installer in generate mode through the plugin core, and returns
        /// the text of the resulting status file, which is the description XML. It returns "" when
        /// the path request fails. LocalPath then points into the project directory, or goes back
        /// to its old value when only_gen_desc is set.
        /// </summary>
        private string InstallAndGenDesc(DescData default_desc, string software_project_path, bool only_gen_desc = false)
        {
            string backup_model_path = _mi.LocalPath;
            // The numeric arguments are passed to RecordRequest unchanged. A non-error answer
            // supplies the path used as the model's LocalPath for the installer run.
            PathRecordAnswerPacket answerPacket = udpRequestHelper.RecordRequest(_mi.ModelTypeGuid, _mi.IP, 20022, 20023, 500);
            if ((answerPacket != null) && (!answerPacket.IsErrorPacket))
            {
                _mi.LocalPath = answerPacket.FilePath;
            }
            else
            {
                // Only a timeout produces a message. Other failures return "" silently, and the
                // caller then stops because the text is empty.
                if (answerPacket != null && (answerPacket.ErrorCode == nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT))
                {
                    nmWinControls.nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, nmNetworkLibErrCodes.nmErrUDPAnswerTimeout1, nmMUISupport.csErrCaptCalcNodeNotDef, null), nmMUISupport.csErrCaptCalcNodeNotDef);
                }
                return "";
            }

            // Clears file names left from an earlier core run before new ones are set.
            _pluginCore.ResetFileNamesToDefault();
            // The status file is the generated description next to the project file. Example:
            // project "C:\p\m.prt" gives "C:\p\m.prt.desc" when desc_full_name is set, otherwise
            // "C:\p\m.desc".
            string status_file_name = Path.Combine(Path.GetDirectoryName(software_project_path), default_desc.desc_full_name ? Path.GetFileName(software_project_path) + ".desc" : Path.GetFileNameWithoutExtension(software_project_path) + ".desc");
            var input_files = new Dictionary<string, string>();
            var out_files = new Dictionary<string, string>();

            // The log sits next to the installed executable, because LocalPath was just set from
            // the answer packet. Without SoftLogs, no log file is requested.
            string log_file_name = default_desc.SoftLogs != null ? Path.Combine( Path.GetDirectoryName(_mi.LocalPath), default_desc.SoftLogs) : "";
            out_files.Add(status_file_name, "");
            if(default_desc.SoftLogs != null)
                out_files.Add(log_file_name, "");
            _pluginCore.LogFileName = default_desc.SoftLogs;

            // The tool runs with its GUI turned off, and the model's previous setting is restored
            // right after.
            bool backup_show_gui = _mi.ShowGUI;
            _mi.ShowGUI = false;
            // out_files maps each requested output file to "". GetInOutFile is expected to put the
            // fetched file contents into that dictionary.
            bool bRes = _pluginCore.GetInOutFile(_mi, _sProjectPath, default_desc.GetInstallCMDLineArguments(software_project_path), Path.GetFileName(_mi.LocalPath),
                input_files, out_files, default_desc.SoftLogs != null ? "log_file_paths=" + default_desc.SoftLogs : "", nmFileEncoding.feUTF8, _projInfo.RunConditions.IgnoreSchedule);
            _mi.ShowGUI = backup_show_gui;

            // После установки скрипта сменим путь к стартовому cmd файлу 
            if (bRes && (!only_gen_desc))
            {
                // After a successful install, LocalPath moves to the project directory and keeps
                // the executable's file name.
                _mi.LocalPath = Path.Combine(Path.GetDirectoryName(software_project_path), Path.GetFileName(_mi.LocalPath));
            }
            // In generate-only mode the model keeps the path it had before this call.
            if (only_gen_desc)
            {
                _mi.LocalPath = backup_model_path;
            }

            // The status file's entry holds the description text, or stays "" when nothing was
            // fetched.
            return out_files[status_file_name];
        }

        /// <summary>
        /// Installs the integration module for the description and points the model at the start
        /// script it produces. Example: path_base_desc "D:\w\a.desc" with ProjectFile "model.prt"
        /// gives LocalPath "D:\w\model_strt.cmd". Returns false on a failed path request or a
        /// failed install; LocalPath may already be changed then, which RestoreModelContext undoes.
        /// </summary>
        private bool Install_CMD_File(DescData desc)
        {
            #region Проверка установки целевой программы
            string sInstallationPath = "";
            // This request uses this plugin's own model type guid, not the model's ModelTypeGuid.
            PathRecordAnswerPacket answerPacket = udpRequestHelper.RecordRequest(nmModelTypeGuides.ConnectionAPIModel, _mi.IP, 20022, 20023, 500);  // сопоставлеем общее имя с локальным компьютером
            if ((answerPacket != null) && (!answerPacket.IsErrorPacket))
            {
                sInstallationPath = answerPacket.FilePath;
            }
            else
            {
                if (answerPacket != null && (answerPacket.ErrorCode == nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT))
                {
                    nmWinControls.nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, nmNetworkLibErrCodes.nmErrUDPAnswerTimeout1, nmMUISupport.csErrCaptCalcNodeNotDef, null), nmMUISupport.csErrCaptCalcNodeNotDef);
                }
                return false;
            }
            #endregion Проверка установки целевой программы

            _pluginCore.ResetFileNamesToDefault();
            // The install runs from the reported installation path.
            _mi.LocalPath = sInstallationPath;
            // The description path is passed to the installer inside quotes, so paths with spaces
            // survive.
            string sCMDLineArguments = " /instl=\"" + desc.path_base_desc + "\"";

            _pluginCore.LogFileName = "logIntModule.dat";
            // The installer runs under the project's ignore-schedule run condition; its log goes
            // to the file name set just above.
            if (!_pluginCore.InstallIntegrationModule(_mi, desc.path_base_desc, sCMDLineArguments, "ValbeVo.exe", _projInfo.RunConditions.IgnoreSchedule))
            {
                nmWinControls.nmMessageBox.ShowError(this, "Cannot install the IOSO integrator for Connection API.");
                return false;
            }

            // On success the model runs the generated start script with its GUI shown.
            _mi.LocalPath = Path.Combine(Path.GetDirectoryName(desc.path_base_desc), Path.GetFileNameWithoutExtension(desc.ProjectFile) + "_strt.cmd");
            _mi.ShowGUI = true;
            return true;

        }

        /// <summary>
        /// Snapshot of the model taken at the start of each worker run. RestoreModelContext writes
        /// it back when a load fails or is refused, and ClearModelContext empties it when FillUI
        /// switches models.
        /// </summary>
        private string _backup_desc = "";
        private string _backup_param_values = "";
        private string _backup_moldel_local_path = "";
        private string _backup_moldel_arguments = "";
        private string _backup_infile_name = "";
        private string _backup_outfile_name = "";

        /// <summary>
        /// Stores the description, parameter values, run path, run keys and data file paths of the
        /// current model. With no model it does nothing.
        /// </summary>
        private void BackupModelContext()
        {
            if (_mi == null)
                return;
            _backup_desc = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDesc);
            _backup_param_values = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
            _backup_moldel_local_path = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath);
            // The value kept is the model's LocalPath. RestoreModelContext writes it back, and
            // pbLoad_Click takes the old working directory for report files from it.
            _backup_moldel_local_path = _mi.LocalPath;
            _backup_moldel_arguments = _mi.RunKeys;
            // An empty string stands for a missing data file, and RestoreModelContext skips it.
            _backup_infile_name = _nmdfiIn != null ? _nmdfiIn.LocalPath : "";
            _backup_outfile_name = _nmdfiOut != null ? _nmdfiOut.LocalPath : "";
        }

        /// <summary>
        /// Writes the snapshot back into the model. A data file's path is restored only when both
        /// the file and its backed-up path exist. Requires a non-null model.
        /// </summary>
        private void RestoreModelContext()
        {
            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIDesc, _backup_desc);
            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues, _backup_param_values);
            _mi.LocalPath = _backup_moldel_local_path;
            _mi.RunKeys = _backup_moldel_arguments;
            if (_nmdfiIn != null && !string.IsNullOrEmpty(_backup_infile_name))
                _nmdfiIn.LocalPath = _backup_infile_name;
            if (_nmdfiOut != null && !string.IsNullOrEmpty(_backup_outfile_name))
                _nmdfiOut.LocalPath = _backup_outfile_name;
        }
        /// <summary>
        /// Empties the snapshot, so GetBackUpDesc returns null and RestoreModelContext would write
        /// empty values.
        /// </summary>
        private void ClearModelContext()
        {
            _backup_desc = "";
            _backup_param_values = "";
            _backup_moldel_local_path = "";
            _backup_moldel_local_path = "";
            _backup_moldel_arguments = "";
            _backup_infile_name = "";
            _backup_outfile_name = "";

        }
        /// <summary>
        /// Parses the description from the snapshot, using the backed-up run path as its base path.
        /// Returns null when either value is empty. pbLoad_Click reads a non-null result as a sign
        /// that the model had a description before this load.
        /// </summary>
        private nmProjInfo.DescData GetBackUpDesc()
        {
            if (string.IsNullOrEmpty(_backup_desc))
                return null;
            // XDocument.Parse throws on malformed backup text.
            if (!string.IsNullOrEmpty(_backup_desc) && !string.IsNullOrEmpty(_backup_moldel_local_path))
                return DescData.Parse(_backup_moldel_local_path, XDocument.Parse(_backup_desc));
            return null;
        }

        /// <summary>
        /// A single wait dialog, reused for every load. The worker closes it by setting its
        /// DialogResult through BeginInvoke.
        /// </summary>
        private nmNetworkTools.frmWaitLoadingDlg _Dlg = new nmNetworkTools.frmWaitLoadingDlg();

        /// <summary>
        /// Written by the worker thread and read by pbLoad_Click after Join has confirmed the
        /// worker ended.
        /// </summary>
        private bool _load_project_status = false;

        /// <summary>
        /// Maps description parameter ids to their default value text. BuildTree fills it and
        /// RebuildDataFileIfNeed reads it.
        /// </summary>
        private Dictionary<string, string> _param_default_value_cache = new Dictionary<string, string>();

        /// <summary>
        /// Инициализация CMD-файла
        /// </summary>
        /// <param name="o_def_desc"></param>
        protected void StartCalcThreadFunc(Object o_def_desc)
        {
            // Taken before anything changes, so a failed or refused load can be undone by
            // RestoreModelContext.
            BackupModelContext();
            _load_project_status = false;
            try
            {
                Boolean bAllowLoadFile = true;
                string sProject_path = _sProjectPath;
                DescData default_desc = null;
                // The thread argument is the model type's library description, or null for a model
                // type outside the library.
                if (o_def_desc != null)
                {
                    default_desc = (DescData)o_def_desc;
                    // For installer-based types the description text comes straight from
                    // InstallAndGenDesc, and the project file is not read as a description.
                    if (default_desc.install_integrator)
                    {
                        _sTemplateText = InstallAndGenDesc(default_desc, sProject_path, default_desc.only_gen_desc);
                        bAllowLoadFile = false;
                    }
                }

                // Otherwise the selected file itself is read as UTF-8 description text. A failed
                // read ends the run with status false.
                if (bAllowLoadFile && !_projInfo.FileLoad(_mi, sProject_path, nmFileEncoding.feUTF8, this, out _sTemplateText, true))
                    return;


                // Empty text, for example from a failed install, ends the run quietly with status
                // false.
                if (_sTemplateText.Length <= 0)
                    return;

                // Removes a leading or trailing byte order mark (U+FEFF) and zero-width space
                // (U+200B), which XDocument.Parse would reject before the root element.
                _sTemplateText = _sTemplateText.Trim(new Char[] { '\uFEFF', '\u200B' });

                XDocument desc = XDocument.Parse(_sTemplateText);
                // In generate-only mode the description's base path is the generated .desc file,
                // named by the same rule as in InstallAndGenDesc.
                if (default_desc != null && default_desc.only_gen_desc)
                {
                    sProject_path = Path.Combine(Path.GetDirectoryName(_sProjectPath), default_desc.desc_full_name ? Path.GetFileName(_sProjectPath) + ".desc" : Path.GetFileNameWithoutExtension(_sProjectPath) + ".desc");
                }
                // The base path passed here is later used to resolve relative files such as the
                // preview.
                DescData model = DescData.Parse(sProject_path, desc);
                // The loaded project must come from the same software as the model type; otherwise
                // an error naming both versions is shown and the load stops.
                if (default_desc != null && default_desc.SoftID != model.SoftID)
                {
                    nmWinControls.nmMessageBox.ShowError(this, "Данная модель " + default_desc.SoftName + " (ver: " + default_desc.SoftVersion + ") не совместима с указанным файлом проекта (" + model.SoftName + " ver: " + model.SoftVersion + ").");
                    return;
                }
                // Default name=value lines from the loaded description, used below for run keys
                // and saved values.
                string sPropFileValues = model.GetDefaultPropertyValues();

                // Example: defaults "stp=false\nigs=false" with step required become
                // "stp=true\nigs=false". A key missing from the defaults is added.
                if (_required_format != geometry_formats.not_used)
                {
                    Dictionary<string, string> alg_properties = nmCAPIPropertiesDescriptor.ParseAlgProperties(sPropFileValues);
                    if (_required_format == geometry_formats.step)
                        alg_properties["stp"] = "true";
                    if (_required_format == geometry_formats.iges)
                        alg_properties["igs"] = "true";
                    if (_required_format == geometry_formats.stl)
                        alg_properties["stl"] = "true";
                    if (_required_format == geometry_formats.vrlm)
                        alg_properties["vrml"] = "true";
                    if (_required_format == geometry_formats.parasolid)
                        alg_properties["prsld"] = "true";

                    // Rejoined into the same line format, so later code handles it like the
                    // untouched defaults.
                    sPropFileValues = nmCAPIPropertiesDescriptor.JoinAlgProperties(alg_properties);
                }

                //записываем файл CMD
                if ((default_desc == null) || ((default_desc != null) && (!default_desc.install_integrator) || ((default_desc != null) && (default_desc.only_gen_desc))))
                {
                    // Taken when there is no library description, when the type does not use an
                    // installer, or in generate-only mode. A failed install ends the run.
                    if (!Install_CMD_File(model))
                    {
                        return;
                    }
                }
                else
                {
                    // Installer types in full mode keep the path InstallAndGenDesc set and only
                    // get their command-line keys here.
                    _mi.RunKeys = model.GetCMDLineArguments(sPropFileValues);
                }

                // The description text and its path are stored only after every check has passed;
                // FillUI and GetFromModel read them later.
                _mi.ShowGUI = true;
                _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIDesc, _sTemplateText);
                _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath, sProject_path);

                // Values the user had saved before take priority over defaults, so a reload keeps
                // earlier settings. In that case the forced format flags reach only the run keys.
                if (!string.IsNullOrEmpty(_backup_param_values))
                {
                    _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues, _backup_param_values);
                }
                else if (!string.IsNullOrEmpty(sPropFileValues))
                {
                    _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues, sPropFileValues);
                }
                // Set only on this path. Every early return leaves the status false, and
                // pbLoad_Click then restores the snapshot.
                _load_project_status = true;
            }
            catch (Exception ex)
            {
                // Any exception is shown with its stack trace and counts as a failed load; finally
                // still closes the wait dialog.
                MessageBox.Show(this, ex.Message + "\n\rStack: " + ex.StackTrace);
                _load_project_status = false;
            }
            finally
            {
                // Закрываем окно
                BeginInvoke(new MethodInvoker(() => _Dlg.DialogResult = DialogResult.OK));
            }
        }

        /// <summary>
        /// Loads a project for the model. It picks the file, rejects a file already used by another
        /// model of this kind, runs the worker, and then applies profile, compatibility and
        /// data-file changes. A refusal at any step after the worker restores the snapshot and the
        /// previous path text. The flag check makes reentry from the dialog loop a no-op, and
        /// finally resets the flag and the one-shot options.
        /// </summary>
        private void pbLoad_Click(object sender, EventArgs e)
        {
            if (_pbLoad_Click)
                return;
            try
            {
                _pbLoad_Click = true;

                // Default filter for description files. Installer-based types use their own
                // project file filter instead.
                string desc_project_filter = "IOSO ConnectionAPI files (*.desc)|*.desc";
                DescData software_desc = iosoCAPIModelLibrary.IsCAPIModel(_mi.ModelTypeGuid) ? iosoCAPIModelLibrary.GetDescData(_mi.ModelTypeGuid) : null;
                if (software_desc != null)
                    if (software_desc.install_integrator)
                        desc_project_filter = software_desc.install_prj_format;

                // Restored into the text box whenever the load is refused or fails.
                string backup_project_path = tbProjectName.Text;

                #region Выбираем .desc файл
                // The chooser is skipped only for a programmatic load that already supplied a
                // path.
                if (_bFullUpate || String.IsNullOrEmpty(tbProjectName.Text))
                {
                    // Local hosts use the standard file dialog; remote hosts use the network
                    // browser over the model's stored connection.
                    if (nmShared.lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
                    {
                        using (OpenFileDialog fo = new OpenFileDialog())
                        {
                            fo.Title = nmWinControls.nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
                            fo.CheckPathExists = true;
                            fo.CheckFileExists = true;
                            fo.RestoreDirectory = true;
                            if (tbProjectName.Text.Length > 0)
                            {
                                fo.InitialDirectory = Path.GetDirectoryName(tbProjectName.Text);
                                fo.FileName = Path.GetFileName(tbProjectName.Text);
                            }
                            fo.Filter = desc_project_filter;
                            fo.FilterIndex = 1;

                            if (fo.ShowDialog(this) != DialogResult.OK)
                                return;

                            tbProjectName.Text = fo.FileName;
                        }
                    }
                    else
                    {

                        // A non-null Singleton means a network browser is already open, so this
                        // call returns without loading.
                        if (nmNetFileBrowser.Singleton != null)
                        {
                            // окно выбора файла уже открыто
                            return;
                        }

                        using (nmNetFileBrowser nfb = new nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
                        {
                            nfb.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
                            nfb.RemoteFullFileName = tbProjectName.Text;
                            nfb.ExtFilter = desc_project_filter;
                            if (DialogResult.OK != nfb.ShowDialog(this))
                            {
                                return;
                            }
                            tbProjectName.Text = nfb.RemoteFullFileName;
                        }
                    }
                }
                #endregion Выбираем .desc файл


                #region Проверяем, что модель с таким именем файла уже используется
                // Only other models of the same library kind with a non-empty project path are
                // compared. The comparison is exact and case-sensitive, so differently spelled
                // paths to the same file pass.
                foreach (nmModelInfo eMi in _projInfo.Models)
                {
                    if (eMi.ID != _mi.ID)
                    {
                        if(!nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(eMi.ModelTypeGuid))
                            continue;
                        string sEMiPath = eMi.GetModelProjectPath();
                        if (string.IsNullOrEmpty(sEMiPath))
                            continue;
                        if (String.Compare(sEMiPath, tbProjectName.Text) == 0)
                        {
                            nmWinControls.nmMessageBox.Show(this, "Загружаемый проект " + tbProjectName.Text + " уже используется для другой модели " + eMi.Name + ". Выберите другой проект для загрузки.", "Отмена загрузки",
                                                                                                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            tbProjectName.Text = backup_project_path;
                            return;
                        }
                    }
                }
                #endregion Проверяем, что модель с таким именем файла уже используется

                // Set only after the checks, because the worker thread reads this field.
                _sProjectPath = tbProjectName.Text;

                #region Install CMD file and assigne CMD template
                // Text for the wait dialog; the flag is passed to it for the time the worker runs.
                _Dlg.IsNeedStopNwrkClient = true;
                _Dlg.DlgText = "Подготовка модели...";

                // The worker does the network and file work while the UI thread shows the modal
                // wait dialog.
                Thread t = new Thread(new ParameterizedThreadStart(StartCalcThreadFunc));
                t.Name = "ConnectionAPI init CMD thread";
                // Copies the UI culture but forces '.' as the decimal separator, so numbers
                // formatted or parsed with the worker's current culture read like "1.5" rather
                // than "1,5".
                CultureInfo ci = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                ci.NumberFormat.NumberDecimalSeparator = ".";
                t.CurrentCulture = ci;
                t.Start(software_desc);

                // Blocks until the worker's finally sets the dialog's DialogResult.
                _Dlg.ShowDialog(this);

                // The worker may still be finishing after the dialog closes, so Join polls every
                // 250 ms while pumping messages.
                while (!t.Join(250))
                {
                    Application.DoEvents();
                }
                #endregion Install CMD file and assigne CMD template

                // A failed worker run undoes its model changes and the path text.
                if (!_load_project_status)
                {
                    RestoreModelContext();
                    tbProjectName.Text = backup_project_path;
                    return;
                }
                // The description just stored by the worker.
                DescData file_desc = GetFromModel();
                // Profile rules when the description has no current profile: with no saved profile
                // id, a preferred id is used if the description has it, otherwise the first
                // profile, and that choice is saved. A saved id missing from the new project
                // refuses the load.
                if (file_desc.GetCurrentProfile() == null)
                {
                    string profile_id = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescProfileID);
                    if (string.IsNullOrEmpty(profile_id))
                    {
                        if ((file_desc.Profiles != null) && (file_desc.Profiles.Count > 0))
                        {
                            if (file_desc.GetProfileByID("prf_sс") != null)
                                profile_id = "prf_sс";
                            else
                                profile_id = file_desc.Profiles[0].Id;
                            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescProfileID, profile_id);
                            file_desc.SetCurrentProfile(profile_id);
                        }
                    }
                    else
                    {
                        nmWinControls.nmMessageBox.Show(this, "Загружаемый проект " + tbProjectName.Text + " не содержит ранее используемый профиль " + profile_id + ". Выберите другой проект для загрузки.", "Отмена загрузки",
                                                                                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        RestoreModelContext();
                        tbProjectName.Text = backup_project_path;
                        return;
                    }
                }

                string[] sNewParamsNames = file_desc.ParamsNames.ToArray();
                if (sNewParamsNames == null)
                {
                    RestoreModelContext();
                    tbProjectName.Text = backup_project_path;
                    return;
                }

                // The host approves the new parameter names; with no handler subscribed this
                // returns false and the load is rolled back.
                if (!RaiseBeforeAddDataFile(_mi, sNewParamsNames))
                {
                    RestoreModelContext();
                    tbProjectName.Text = backup_project_path;
                    return;
                }

                // A non-null backup means the model had a description before. Its existing data
                // files are then renamed to the new description's file names, so the name lookups
                // below find them instead of creating new ones.
                DescData backup_desc = GetBackUpDesc();
                if (backup_desc != null)
                {
                    if (_nmdfiIn != null)
                        _nmdfiIn.LocalPath = file_desc.input_file_name;
                    if (_nmdfiOut != null)
                        _nmdfiOut.LocalPath = file_desc.output_file_name;
                }
                // Parameter nodes of the new description, used to find older parameters that no
                // longer exist.
                TreeNode[] test_nodes = file_desc.GetTreeNodes();
                // Null when the model has no input file of that name yet; CheckParamsCompatibility
                // then reports no conflicts.
                _nmdfiIn = _mi.InFiles.GetItemByFileName(Path.GetFileName(file_desc.input_file_name));
                List<nmFileParamInfo> outOfDateParametersIn;
                // May ask the user. Answering No rolls the load back; Yes returns the parameters
                // to remove later.
                if (!CheckParamsCompatibility(file_desc.SoftName, test_nodes, _nmdfiIn, lvFoundInParams, out outOfDateParametersIn))
                {
                    RestoreModelContext();
                    tbProjectName.Text = backup_project_path;
                    return;
                }
                _nmdfiOut = _mi.OutFiles.GetItemByFileName(Path.GetFileName(file_desc.output_file_name));
                List<nmFileParamInfo> outOfDateParametersOut;
                if (!CheckParamsCompatibility(file_desc.SoftName, test_nodes, _nmdfiOut, lvFoundOutParams, out outOfDateParametersOut))
                {
                    RestoreModelContext();
                    tbProjectName.Text = backup_project_path;
                    return;
                }

                // The host may still veto removing the outdated parameters, which also rolls the
                // load back.
                if ((outOfDateParametersIn != null) && (outOfDateParametersIn.Count > 0))
                {
                    if (!RaiseBeforeRemoveParams(_nmdfiIn))
                    {
                        RestoreModelContext();
                        tbProjectName.Text = backup_project_path;
                        return;
                    }
                }

                if ((outOfDateParametersOut != null) && (outOfDateParametersOut.Count > 0))
                {
                    if (!RaiseBeforeRemoveParams(_nmdfiOut))
                    {
                        RestoreModelContext();
                        tbProjectName.Text = backup_project_path;
                        return;
                    }
                }

                // The old preview is cleared before the new description's preview, if any, is
                // loaded.
                nmNetPicPreview.ClearPreview();


                DescFile file_preview = file_desc.GetPreview();
                if (file_preview != null)
                {
                    string prev_path = file_desc.GetRelativePRJFilePath(file_preview.name);
                    nmNetPicPreview.LoadPreview(prev_path, _mi.ID, _mi.connectionSettingsUID, _projInfo.RunConditions.IgnoreSchedule);
                }

                // A missing input file is created with an empty template. The host is notified
                // before the file joins the model's input collection.
                if ((_nmdfiIn == null))
                {
                    _nmdfiIn = CreateDataFile("Input Data", file_desc.input_file_name);
                    RaiseAfterAddDataFile(_mi, true, _nmdfiIn);
                    _mi.InFiles.Add(_nmdfiIn);
                    _nmdfiIn.FileTempate = "";
                }
                else
                {
                    _nmdfiIn.LocalPath = file_desc.input_file_name;
                }

                if ((_nmdfiOut == null))
                {
                    _nmdfiOut = CreateDataFile("Output Data", file_desc.output_file_name);
                    RaiseAfterAddDataFile(_mi, false, _nmdfiOut);
                    
                    _mi.OutFiles.Add(_nmdfiOut);
                    _nmdfiOut.FileTempate = "";
                }else
                {
                    _nmdfiOut.LocalPath = file_desc.output_file_name;
                }

                // Refreshes the line caches of both files, whether new or just retargeted.
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(this._nmdfiIn);
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(this._nmdfiOut);

                // The old working directory comes from the backed-up run path. An empty string
                // means there was none, and report-file cleanup is skipped.
                UpdateAdditionalDataFiles(file_desc, string.IsNullOrEmpty(this._backup_moldel_local_path) ? "": Path.GetDirectoryName( this._backup_moldel_local_path));

                // Outdated parameters are removed only after the data files exist under their new
                // names.
                if ((outOfDateParametersIn != null) && (outOfDateParametersIn.Count > 0))
                {
                    RemoveParamsByFileParamsInfo(outOfDateParametersIn, _nmdfiIn);
                }

                if ((outOfDateParametersOut != null) && (outOfDateParametersOut.Count > 0))
                {
                    RemoveParamsByFileParamsInfo(outOfDateParametersOut, _nmdfiOut);
                }

                // Rebuilds the tree and lists from the new state; this also prunes template lines
                // of removed parameters.
                FillUI(_mi);

                // A programmatic load can ask to skip the watch-list update request.
                if (!_bSuspendUpdateFileControll)
                    _projInfo.RaiseOnNeedUpdateWatchFilesList();
                FireProjInfoChanged();
            }
            finally
            {
                // The one-shot options return to their defaults, even when the load failed.
                _pbLoad_Click = false;
                _bFullUpate = true;
                _bSuspendUpdateFileControll = false;
            }
        }

        /// <summary>
        /// Adds, removes or moves the extra data files that the description lists, and updates
        /// report files. Whether a file is wanted depends on the boolean property it is linked to,
        /// evaluated from the saved values with generated defaults as fallback. Every extra file
        /// lives in the directory of the description's base path.
        /// </summary>
        private void UpdateAdditionalDataFiles(DescData model, string old_work_path)
        {
            // Saved name=value lines. An empty value means only the generated defaults are used.
            string sPropFileValues = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
            // Сначала разберомся должны ли мы подключать дополнительные файлы
            // Для этого сначала разберем файл desc
            nmCAPIPropertiesDescriptor nmDesc = new nmCAPIPropertiesDescriptor();
            nmDesc.InitFromDesc(model.properties_desc);

            // Теперь нам нужны значения свойств по умолчанию,загруженные из модели
            string generated_properties =  nmDesc.GetProperties("{0}={1}\n");


            // An empty or null saved text is passed as "", so the helper falls back to the
            // generated defaults.
            ValuePropertyHelper ph = new ValuePropertyHelper(model.properties_desc,
                                                             string.IsNullOrEmpty(sPropFileValues) ? "" : sPropFileValues,
                                                             generated_properties);
            string path = Path.GetDirectoryName(model.path_base_desc);
            // false asks for the current profile's files; true, passed below, asks for all files
            // the description knows.
            List<DescFile> files_desc = model.GetInputFiles(false);
            // удаляем ненужные входные файлы
            UpdateAttitionalDataFiles(path, files_desc, model.GetInputFiles(true), _mi.InFiles, ph);

            files_desc = model.GetOutputFiles(false);
            // удаляем ненужные выходные файлы
            UpdateAttitionalDataFiles(path, files_desc, model.GetOutputFiles(true), _mi.OutFiles, ph);

            // Report files go through the safe-file helper instead of the data file collections.
            files_desc = model.GetReportFiles(false);
            UpdateReportFiles(path, files_desc, ph, old_work_path);
        }

        /// <summary>
        /// Returns the first file whose name, compared case-insensitively without its directory,
        /// equals sFileName, or null if none does.
        /// </summary>
        nmDataFileInfo FindDataFile(nmDataFileInfoCln files, string sFileName)
        {

            foreach (nmDataFileInfo file_info in files)
            {
                if (System.IO.Path.GetFileName(file_info.LocalPath).ToLower() == sFileName.ToLower())
                {
                    return file_info;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs in two passes. First, each file of the current profile is created when it is wanted
        /// and missing, removed when present but not wanted, or moved into work_path when present
        /// in another directory. Second, files known to the description but outside the profile are
        /// removed. A host refusal returns at once, leaving the remaining files as they are.
        /// </summary>
        private void UpdateAttitionalDataFiles(string work_path, List<DescFile> profile_files_desc, List<DescFile> all_files_desc, nmDataFileInfoCln files_collection, nmProjInfo.ValuePropertyHelper ph)
        {
            // удаляем ненужные входные файлы
            
            foreach (DescFile file_desc in profile_files_desc)
            {
                // A file with no linked property is always wanted.
                bool bAllowAdditionalFile = true;
                if (!string.IsNullOrEmpty(file_desc.property_link_id))
                {
                    bAllowAdditionalFile = ph.GetValueAsBool(file_desc.property_link_id);
                }

                var file = FindDataFile(files_collection, file_desc.name);
                // New extra files are binary data files placed in work_path.
                if (file == null && bAllowAdditionalFile)
                {
                    file = CreateDataFile(file_desc.name, Path.Combine(work_path, file_desc.name), true, false);
                    
                    RaiseAfterAddDataFile(_mi, file_desc.type == object_type.level_0, file);
                    files_collection.Add(file);
                }
                else if (file != null && !bAllowAdditionalFile)
                {
                    // Нужно удалить этот файл

                    try
                    {
                        // Only the first check after a load sees the caller's _bCritical value;
                        // the finally resets it to true for later checks.
                        if (!RaiseCheckBeforeChangeProjSettings(_bCritical))
                            return;
                    }
                    finally
                    {
                        _bCritical = true;
                    }

                    // The host performs the removal; false stops the whole update.
                    if (!RaiseDoRemoveDataFile(_mi, file, false))
                        return;
                }
                else if (file != null && bAllowAdditionalFile && string.Compare(Path.GetDirectoryName(file.LocalPath), work_path, true) != 0)
                {
                    // The directory comparison ignores case, so "C:\W" and "c:\w" count as the
                    // same.
                    file.LocalPath = Path.Combine(work_path, Path.GetFileName(file.LocalPath));
                }
            }
            // Without the full file list, files outside the profile are left alone.
            if (all_files_desc == null)
                return;
            // Files are matched between the two lists by id, not by name.
            var rest_files = all_files_desc.Where( x => !profile_files_desc.Any( y => y.id == x.id)).ToList();
            foreach (var file_info in rest_files)
            {
                // Files outside the current profile are never wanted, so every one still present
                // is removed.
                bool bAllowAdditionalFile = false;
                var file = FindDataFile(files_collection, file_info.name);

                if (file != null && !bAllowAdditionalFile)
                {
                    // Нужно удалить этот файл

                    try
                    {
                        if (!RaiseCheckBeforeChangeProjSettings(_bCritical))
                            return;
                    }
                    finally
                    {
                        _bCritical = true;
                    }

                    if (!RaiseDoRemoveDataFile(_mi, file, false))
                        return;
                }
            }
        }

        /// <summary>
        /// Registers each report file through the safe-file helper, under a folder named after the
        /// model with invalid path characters replaced by "_". When the working directory changed,
        /// the entry for the old path is removed first. UpdateSafeFile receives whether the file is
        /// wanted, from its linked property.
        /// </summary>
        private void UpdateReportFiles(string work_path, List<DescFile> files_desc, nmProjInfo.ValuePropertyHelper ph, string old_work_path)
        {
            foreach (DescFile file_desc in files_desc)
            {
                bool bAllowAdditionalFile = true;
                if (!string.IsNullOrEmpty(file_desc.property_link_id))
                {
                    bAllowAdditionalFile = ph.GetValueAsBool(file_desc.property_link_id);
                }

                string path = Path.Combine(work_path, file_desc.name);
                string safe_path = Path.Combine(nmShared2.nmFileHelper.RemoveInvalidFilePathCharacters(_mi.Name, "_"), file_desc.name);

                // The directory comparison here is case-sensitive. An empty old path means no
                // cleanup.
                if (!string.IsNullOrEmpty(old_work_path) && string.Compare(old_work_path, work_path) != 0)
                {
                    // Работа была переключена - очищаем старый файл.
                    string oldfile_path = Path.Combine(old_work_path, file_desc.name);
                    var old_safefile = IntegratorSafeFileHelper.FindSafeFile(_mi, oldfile_path);

                    if (old_safefile != null)
                    {
                        IntegratorSafeFileHelper.RemoveSafeFile(_mi, old_safefile);
                    }
                }

                // Called for every report file; whether it is added or dropped is decided by the
                // flag passed in.
                IntegratorSafeFileHelper.UpdateSafeFile(_mi, bAllowAdditionalFile, path, safe_path );

            }
        }
        /// <summary>
        /// Maps each export format to a fixed file name and looks that file up among the model's
        /// geometry files. not_used or any unmapped format gives null, and so does any exception
        /// from the lookup.
        /// </summary>
        public nmDataFileInfo GetGeometryFile(geometry_formats format)
        {
            try
            {
                if (format == geometry_formats.vrlm)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, "test.wrl");
                }
                else if (format == geometry_formats.iges)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, "test.igs");
                }
                else if (format == geometry_formats.step)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, "test.stp");
                }
                else if (format == geometry_formats.stl)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, "test.stl");
                }
                else if (format == geometry_formats.parasolid)
                {
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, "test.x_t");
                }
            }
            catch (System.Exception)
            {

            }
            return null;
        }





        /// <summary>
        /// Reentry guard for pbLoad_Click, which is set at its start and cleared in its finally.
        /// </summary>
        private bool _pbLoad_Click = false;
        /// <summary>
        /// Lets the user edit the description's properties, seeded with saved values. OK saves the
        /// new values and returns the command line built from them. No description, no properties
        /// section, or Cancel returns "" and changes nothing.
        /// </summary>
        private string GetActualCMDLineArguments(DescData desc)
        {
            if (desc == null)
                return "";
            if (string.IsNullOrEmpty(desc.properties_desc))
                return "";

            nmCAPIPropertiesDescriptor nmDesc = new nmCAPIPropertiesDescriptor();
            nmDesc.InitFromDesc(desc.properties_desc);
            string sPropFileValues = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
            if (!String.IsNullOrEmpty(sPropFileValues))
            {
                nmDesc.SetProperties(sPropFileValues);
            }

            frmPropertySettings f = new frmPropertySettings();
            f.Description = nmDesc;
            if (DialogResult.OK !=
                f.ShowDialog(this))
            {
                return "";
            }


            // Written back in the same one-pair-per-line format that the rest of the control
            // reads.
            sPropFileValues = nmDesc.GetProperties("{0}={1}\n");
            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues, sPropFileValues);
            return desc.GetCMDLineArguments(sPropFileValues);
        }

        /// <summary>
        /// Returns the description the model parsed from its stored properties, or null without a
        /// model.
        /// </summary>
        private DescData GetFromModel()
        {
            if (_mi != null)
                return _mi.GetCommonAPIDesc();
            return null;
        }

        /// <summary>
        /// With no existing data file there is nothing to compare, so it returns true and a null
        /// list. Otherwise it lists parameters whose ref points match no node in the new
        /// description and asks the user: Yes returns them for removal, No returns false so the
        /// load is cancelled.
        /// </summary>
        private bool CheckParamsCompatibility(string sw_name, TreeNode[] test_nodes, nmDataFileInfo dfi, ListView lv, out List<nmFileParamInfo> outOfDateParameters)
        {
            outOfDateParameters = null;
            if (dfi == null)
                return true;
            List<nmFileParamInfo> oldparams = GetOutOfDateParametersList(dfi, test_nodes);

            if (oldparams.Count > 0)
            {
                string ar = "";
                foreach (nmFileParamInfo fpi in oldparams)
                {
                    ar += fpi.Name + "\n";
                }

                // The list of outdated names is built into the warning text, one name per line.
                if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show(this, "В загружаемом проекте " + sw_name + " не найдены ранее настроенные параметры:\n" + ar +
                    "Можно: удалить эти параметры из дерева проектной информации (Да), прервать загрузку проекта (Нет)", "Несовместимые параметры", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    outOfDateParameters = oldparams;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Turns a parameter's ref point name into its bare id, e.g. " len= " gives "len".
        /// </summary>
        private string SWParamNameByIOSOParam(nmDataFileInfo dfi, nmFileParamInfo selectedParam)
        {
            return dfi.RefPoints.Item(selectedParam.RefPointID).Name.Trim().Replace("=", "");
        }

        /// <summary>
        /// A parameter is outdated when no node's id plus "=" equals its ref point name with
        /// surrounding spaces trimmed. Example: ref point "len=" survives when some node has id
        /// "len". With no nodes every parameter is outdated.
        /// </summary>
        private List<nmFileParamInfo> GetOutOfDateParametersList(nmDataFileInfo oldFile, TreeNode[] test_nodes)
        {
            List<nmFileParamInfo> vsOOdated = new List<nmFileParamInfo>();
            foreach (nmFileParamInfo fpi in oldFile.Params)
            {
                bool bExists = false;
                for (int i = 0; i < test_nodes.Length; i++)
                {
                    DescParameter ttag = (DescParameter)test_nodes[i].Tag;
                    nmRefPoint rp = oldFile.RefPoints.Item(fpi.RefPointID);
                    // The comparison is ordinal-culture-free of case folding: String.Compare here
                    // is case-sensitive, so "Len=" does not match id "len".
                    if (String.Compare(ttag.id + "=", rp.Name.Trim()) == 0)
                    {
                        bExists = true;
                        break;
                    }
                }

                if (!bExists)
                {
                    vsOOdated.Add(fpi);
                }
            }

            return vsOOdated;

        }
        #region Template parameters functions
        /// <summary>
        /// Shortcut for a text (UTF-8) data file.
        /// </summary>
        nmDataFileInfo CreateDataFile( string sName, string sFileName)
        {
            return CreateDataFile(sName, sFileName, false, true);
        }
        /// <summary>
        /// bBinary selects the encoding. Each call takes a new project ID, and the template starts
        /// empty.
        /// </summary>
        nmDataFileInfo CreateDataFile(string sName, string sFileName, bool bBinary = false, bool bAllowZeroFileLen = true)
        {
            nmDataFileInfo NmdfiOut = new nmDataFileInfo()
            {
                Encoding = bBinary ? nmFileEncoding.feBIN : nmFileEncoding.feUTF8,
                LocalPath = sFileName,
                Name = sName,
                ID = _projInfo.IdNew(),
                FileTempate = "",
                FileFormat = nmDataFileFormat.fm_project,
                bAllowZeroFileLen = true
            };

            return NmdfiOut;
        }
        #endregion Template parameters functions

        #region Drag & drop of template parameters

        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared by both lists. Only a dragged DescParameter is accepted, as a copy.
        /// </summary>
        private void lvFoundInParams_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DescParameter)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Starts dragging the node's DescParameter. Nodes without a Tag, such as grouping nodes,
        /// do not start a drag.
        /// </summary>
        private void tvNXProjectTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode tn = (e.Item as TreeNode);
            if (tn.Tag == null)
                return;

            DescParameter tag = (DescParameter)(tn).Tag;            
            
            // DoDragDrop returns only after the drop ends, so the add has finished by the time it
            // returns.
            DoDragDrop(tag, DragDropEffects.Copy);
        }

        /// <summary>
        /// Resolves a ref point name such as "len=" to its ref point at index 0, then to the first
        /// parameter record that points to it. Returns null if either step finds nothing.
        /// </summary>
        nmFileParamInfo FindParameterByRefPointString( string sRefPointString, nmDataFileInfo nmdfi)
        {
            #region Ищем номер текущего входного входного параметра по его шаблону
            nmRefPoint rp = nmdfi.RefPoints.Item(sRefPointString, 0);
            if (rp == null)
                return null;

            for (int i = 0; i < nmdfi.Params.Count; i++)
            {
                if (nmdfi.Params.GetItem(i).RefPointID == rp.ID)
                {
                    return nmdfi.Params.GetItem(i);
                }
            }
            return null;
            #endregion Ищем номер текущего входного входного параметра по его шаблону
        }

        /// <summary>
        /// Adds one description parameter to a data file and its list. A parameter without a
        /// template is refused, and so is one that is already in either file, so a parameter can be
        /// an input or an output but not both. Then the template line is appended, the ref point
        /// and record are created, the host can veto the record, and the row is added.
        /// </summary>
        private void AddParameter(DescParameter parameter, nmDataFileInfo nmdfi, ListView lv)
        {
            #region Анализ параметра и добавление его в LV

            #region проверки
            if ("" == parameter.template)
            {
                nmWinControls.nmMessageBox.Show(this, string.Format(nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg4, parameter.name, parameter.name), nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }

            // Ref point names carry a trailing "=", matching the template lines.
            string sRefPointString = parameter.id + "=";// нужно добавить еще одно = в конце как в файле проекта
            string default_value = parameter.default_value;

            #region Ищем д.б. удаляемый параметр в списке входных параметров
            nmFileParamInfo fpi = FindParameterByRefPointString(sRefPointString, _nmdfiIn);

            if (fpi != null)
            {
                nmWinControls.nmMessageBox.Show(this, string.Format(nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg1, parameter.name, fpi.Name),
                                                        nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            #endregion Ищем д.б. удаляемый параметр в списке входных параметров

            #region Ищем д.б. удаляемый параметр в списке выходных параметров
            fpi = FindParameterByRefPointString(sRefPointString, _nmdfiOut);

            if (fpi != null)
            {
                nmWinControls.nmMessageBox.Show(this, string.Format(nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg2, parameter.name, fpi.Name),
                                                        nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            #endregion Ищем д.б. удаляемый параметр в списке выходных параметров
            #endregion проверки




            #region Обновление файла шаблона
            // The first line has no separator; later lines are joined with "\r\n".
            if (nmdfi.FileTempate == "")
            {
                nmdfi.FileTempate = parameter.template;
            }
            else
            {
                nmdfi.FileTempate = nmdfi.FileTempate + "\r\n" + parameter.template;
            }
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
            #endregion Обновление файла шаблона

            #region Определение формата данных и добавление параметра



            // The type is detected from the default text in the invariant culture, in which the
            // default value is also parsed below. An unrecognized type becomes real. data_type
            // tb_none forces tpJuliDateTime regardless of the text.
            nmFileParamFormatType FormatType = nmFileTypeDetector.FileParamTypeDetect(default_value, CultureInfo.InvariantCulture);
            if (FormatType == nmFileParamFormatType.tpNone) FormatType = nmFileParamFormatType.tpReal;
            if (parameter.data_type == data_format.tb_none) FormatType = nmFileParamFormatType.tpJuliDateTime;
            // Carries the parsed values into AddParam, which builds the ref point and the record.
            ParsedParam pp = new ParsedParam();
            pp.sRefPointName = sRefPointString;
            pp.FormatType = FormatType;
            pp.sName = parameter.name;
            pp.sValue = parameter.default_value;
            pp.sDesc = parameter.desc;
            // The direction follows reference identity with the current input file.
            pp.ParamType = (nmdfi == _nmdfiIn) ? nmFileParamType.fptInput : nmFileParamType.fptOutput;

            // AddParam already adds the ref point to the file, before the host veto below.
            nmFileParamInfo nmfpiTmp = AddParam(nmdfi, pp);


            // A veto leaves out the record and the list row only.
            if (!RaiseBeforeAddParam(nmdfi, nmfpiTmp))
            {
                return;
            }

            nmdfi.Params.Add(nmfpiTmp);
            RaiseAfterAddParam(nmdfi, nmfpiTmp);

            // The row's Tag is the bare template, so its value column shows the template's own
            // value.
            AddParamToLv(parameter.name, parameter.template, lv);
            #endregion Определение формата данных и добавление параметра

            #endregion Анализ параметра и добавление его в LV
        }

        #region Добавление параметра по результатам парсинга ParsedParam
        /// <summary>
        /// Creates the ref point "id=" at index 0 with a new ID and adds it to the file. It then
        /// returns a new record that reads the value after "=" from a table position, length 9 and
        /// precision 4. The default parses with the invariant culture and allows thousands
        /// separators: "1,234.5" gives 1234.5, and unparsable text leaves the default that
        /// FileParamInfoInit set.
        /// </summary>
        private nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {
            nmRefPoint rp = new nmRefPoint();

            // FindParameterByRefPointString later looks records up by exactly this name.
            rp.Name = param.sRefPointName;
            rp.Index = 0;
            rp.ID = _projInfo.IdNew();

            nmdfi.RefPoints.Add(rp);


            nmFileParamInfo nmfpiNew = FileParamInfoDefault();

            nmfpiNew.PosType = nmFileParamPosType.fppTable;
            nmfpiNew.Format.FormatType = param.FormatType;
            // Fixed width and precision for every parameter added here.
            nmfpiNew.Format.Length = 9;
            nmfpiNew.Format.Precision = 4;
            nmfpiNew.RefPointID = rp.ID;
            nmfpiNew.LineNumber = -1; //это признак того, что параметр извлекается при помощи регулярных выражений!
            nmfpiNew.FieldNumber = 1; // в данном случае это не используется
            nmfpiNew.StartColumn = 0; //то же
            nmfpiNew.Separator = "=";
            // The direction decided by AddParameter; other fields keep the values from
            // FileParamInfoDefault.
            nmfpiNew.Type = param.ParamType;

            double temp_val;
            if (double.TryParse(param.sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp_val))
                nmfpiNew.defaultValue = temp_val;

            nmfpiNew.Name = param.sName;
            nmfpiNew.Description = param.sDesc;

            return nmfpiNew;
        }
        #endregion Добавление параметра по результатам парсинга ParsedParam

        #region Методы уменьшения числа хот параметров метода FileParamInfoDefault

        /// <summary>
        /// Baseline values for a new parameter record; AddParam overrides position type, format,
        /// ref point, line and separator. Each call takes a new project ID.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.fppLine;
            nmfpi.Format.FormatType = nmFileParamFormatType.tpReal;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 0;
            nmfpi.ID = _projInfo.IdNew();
            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.fptInput;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;
            nmfpi.Separator = nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;
        }

        /// <summary>
        /// Returns a new record initialized by FileParamInfoInit.
        /// </summary>
        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            FileParamInfoInit(nmfpi);

            return nmfpi;
        }
        #endregion Методы уменьшения числа хот параметров метода FileParamInfoDefault

        /// <summary>
        /// Handles drops on both lists. The sender decides which data file receives the parameter,
        /// and the buttons are refreshed afterwards.
        /// </summary>
        private void lvFoundInParams_DragDrop(object sender, DragEventArgs e)
        {
            DescParameter parameter = (DescParameter)e.Data.GetData(typeof(DescParameter));

            if (sender == lvFoundInParams)
            {
                AddParameter(parameter, _nmdfiIn, lvFoundInParams);
            }

            if (sender == lvFoundOutParams)
            {
                AddParameter(parameter, _nmdfiOut, lvFoundOutParams);
            }

            EnableButtonsInGUI();
        }

        #endregion Drag & drop of template parameters

        /// <summary>
        /// Edits the description's extra properties. It needs a model, an input file, a description
        /// and a properties section. OK saves the values, rebuilds the run keys, updates the extra
        /// data files and refreshes the main property panel; Cancel changes nothing.
        /// </summary>
        private void pbParams_Click(object sender, EventArgs e)
        {
            if (_mi == null)
                return;
            if (this._nmdfiIn == null)
                return;

            DescData desc = GetFromModel(); 
            if (desc == null)
                return;
            if (string.IsNullOrEmpty(desc.properties_desc))
                return;

            // The dialog starts from the saved values, or from the descriptor's defaults when none
            // are saved.
            nmCAPIPropertiesDescriptor nmDesc = new nmCAPIPropertiesDescriptor();
            nmDesc.InitFromDesc(desc.properties_desc);
            string sPropFileValues = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
            if (!String.IsNullOrEmpty(sPropFileValues))
            {
                nmDesc.SetProperties(sPropFileValues);
            }

            frmPropertySettings f = new frmPropertySettings();
            f.Description = nmDesc;
            if (DialogResult.OK !=
                f.ShowDialog(this))
            {
                return;
            }

            sPropFileValues = nmDesc.GetProperties("{0}={1}\n");
            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues, sPropFileValues);

            // Run keys are rebuilt from the new values, so the next run uses them.
            _mi.RunKeys = desc.GetCMDLineArguments(sPropFileValues);
            // "" as the old working path means no report-file cleanup.
            UpdateAdditionalDataFiles(desc, "");

            UpdateMainPropCtrl(desc);
        }

        /// <summary>
        /// обновление файла геометрии точно так же, как и приэтом создании профиля 
        /// 
        /// </summary>
        private void UpdateGeometryFile(string sIOSOName, string sRealPath)
        {
            // Looks for the file by its relative name among the model's geometry files.
            nmDataFileInfo fle = IntegratorSafeFileHelper.FindGeometryFile(_mi, sRealPath);

            // A missing file is created as a binary output in the model's run directory, added,
            // and then announced to the host.
            if (fle == null)
            {
                fle = CreateOutGeometryDataFile(sIOSOName, sRealPath);
                _mi.OutFiles.Add(fle);
                RaiseAfterAddDataFile(_mi, false, fle);
            }
            else
            {
                // An existing file is repointed to the model's run directory.
                fle.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sRealPath;
            }
        }

        /// <summary>
        /// Binary output file placed in the directory of the model's run path, with a new ID and an
        /// empty template.
        /// </summary>
        private nmDataFileInfo CreateOutGeometryDataFile(string sName, string sFileName)
        {
            nmDataFileInfo NmdfiOut = new nmDataFileInfo()
            {
                Encoding = nmFileEncoding.feBIN,
                LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName,
                Name = sName,
                ID = _projInfo.IdNew(),
                FileTempate = ""
            };

            return NmdfiOut;
        }

        /// <summary>
        /// Returns the trimmed text, or the model's run directory with sDefFileName appended when
        /// the text is blank.
        /// </summary>
        private string GetPathFromAddPAram(string sInitialString, string sDefFileName)
        {
            String trimpedStr = sInitialString.Trim();
            if (trimpedStr.Length <= 0)
            {
                // Plain concatenation: sDefFileName must start with a separator to land inside the
                // directory, e.g. "\out.dat".
                return Path.GetDirectoryName(_mi.LocalPath) + sDefFileName;
            }
            return trimpedStr;
        }

        #region Удаление параметров

        /// <summary>
        /// Removes the selected rows' parameters from one file. The templates are copied first,
        /// then each record and its ref point is removed, then one after-event is raised for the
        /// batch. The template text is not changed here; the following FillUI prunes it.
        /// </summary>
        private void RemoveParam(ListView cuurentLV, nmDataFileInfo dataFile)
        {
            List<string> sParameters2Remove = new List<string>();


            // Each selected row's Tag holds its template line.
            if (cuurentLV.SelectedItems.Count > 0)
            {
                for (int i = 0; i < cuurentLV.SelectedItems.Count; i++)
                {
                    #region Выясняем текущий шаблон
                    String sTemplate = (String)cuurentLV.SelectedItems[i].Tag;
                    sParameters2Remove.Add(sTemplate);
                    #endregion Выясняем текущий шаблон
                }
            }

            // Vetoed removals keep their records; the batch continues with the next one.
            for (int i = 0; i < sParameters2Remove.Count; i++)
            {
                RemoveParam(sParameters2Remove[i], dataFile);
            }


            // Raised once per batch with a null parameter.
            RaiseAfterRemoveParam(dataFile, null, false);
        }

        /// <summary>
        /// Removes selected rows from both lists; the context-menu item uses this handler too.
        /// FillUI then prunes template lines whose records are gone, and for output lines it also
        /// strips those lines from the input template.
        /// </summary>
        private void pbDeleteParams_Click(object sender, EventArgs e)
        {
            try
            {
                m_RedrawDriver.SetRedraw(false);
                if (lvFoundInParams.SelectedItems.Count > 0)
                {
                    RemoveParam(lvFoundInParams, _nmdfiIn);
                }

                if (lvFoundOutParams.SelectedItems.Count > 0)
                {
                    RemoveParam(lvFoundOutParams, _nmdfiOut);
                }

                EnableButtonsInGUI();

                // The lists are rebuilt from the pruned templates, not edited row by row.
                FillUI(_mi);
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        /// <summary>
        /// Delete needs a selected row in either list, and remove-all needs at least one row. The
        /// add buttons are on only when the selected tree node holds a level_0 (input) or level_1
        /// (output) parameter that is not yet in its file.
        /// </summary>
        private void EnableButtonsInGUI()
        {
            pbDeleteParams.Enabled = (lvFoundInParams.SelectedIndices.Count > 0) || (lvFoundOutParams.SelectedIndices.Count > 0);
            pbInputRemoveAll.Enabled = lvFoundInParams.Items.Count > 0;
            pbOutputRemoveAll.Enabled = lvFoundOutParams.Items.Count > 0;
            // Both add buttons start disabled; the checks below enable at most one.
            pbAddInput.Enabled = pbAddOutput.Enabled = false;
            TreeNode tn = tvProjectTree.SelectedNode;
            if (tn == null)
                return;
            if (tn.Tag == null)
                return;
            if (tn.Tag == null)
                return;
            if ((tn.Tag is DescParameter) == false)
                return;
            DescParameter parameter = (DescParameter)tn.Tag;

            if ((parameter.type != object_type.level_0) && (parameter.type != object_type.level_1))
                return;

            // level_0 parameters go to the input file, level_1 to the output file.
            nmDataFileInfo nmdfi = (parameter.type == object_type.level_0) ? _nmdfiIn : _nmdfiOut;

            string sRefPointString = parameter.id + "=";

            // An already added parameter leaves its add button disabled.
            if (FindParameterByRefPointString(sRefPointString, nmdfi) != null)
                return;

            if (parameter.type == object_type.level_0)
            {
                pbAddInput.Enabled = true;
                return;
            }
            pbAddOutput.Enabled = true;

        }

        /// <summary>
        /// Reduces a template line to its ref point name, e.g. "len=5" to "len=", and removes that
        /// parameter.
        /// </summary>
        private void RemoveParam(String sParamTemplate, nmDataFileInfo nmdfi)
        {
            
            #region Выясняем текущий шаблон

            String[] line_fields = sParamTemplate.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            String sRefPointString = line_fields[0] + "=";// нужно добавить еще одно = в конце как в
            #endregion Выясняем текущий шаблон
            
            
            
            RemoveParamByRefPointName(sRefPointString, nmdfi);
            
        }


        /// <summary>
        /// Удаляем параметр из файла
        /// </summary>
        private void RemoveParamByRefPointName(String sRefPointName, nmDataFileInfo nmdfi)
        {
            // Finds the record that is linked to this ref point name.
            nmFileParamInfo param = FindParameterByRefPointString(sRefPointName, nmdfi);
            RemoveParamByFileParamInfo(param, nmdfi);
        }

        /// <summary>
        /// Removes one record and then its ref point, after the host's per-parameter veto.
        /// </summary>
        private void RemoveParamByFileParamInfo(nmFileParamInfo param, nmDataFileInfo nmdfi)
        {
            // On veto both the record and its ref point stay.
            if (!RaiseBeforeRemoveParam(nmdfi, param))
            {
                return;
            }
            nmdfi.Params.Remove(param);

            // The ref point is found by the record's RefPointID and removed by position.
            nmRefPoint rp = nmdfi.RefPoints.Item(param.RefPointID);
            int iCurrentFileIndex = nmdfi.RefPoints.IndexOf(rp);
            nmdfi.RefPoints.RemoveAt(iCurrentFileIndex);
        }

        /// <summary>
        /// Removes the given records from one file with redraw suspended, raises one after-event
        /// and refreshes the buttons. It returns true in every case, even when the host vetoed some
        /// removals.
        /// </summary>
        bool RemoveParamsByFileParamsInfo(List<nmFileParamInfo> fpis, nmDataFileInfo nmdfi)
        {
            try
            {
                m_RedrawDriver.SetRedraw(false);

                for (int i = 0; i < fpis.Count; i++)
                {
                    RemoveParamByFileParamInfo(fpis[i], nmdfi);
                }


                // One notification for the whole batch, with a null parameter.
                RaiseAfterRemoveParam(nmdfi, null, false);

                EnableButtonsInGUI();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
            return true;
        }

        #endregion Удаление параметров

        #region lv List events

        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {

        }
        #endregion lv List events

        #region tv Tree events
        private void tsbExpandAll_Click(object sender, EventArgs e)
        {
            tvProjectTree.ExpandAll();
        }

        private void tsbCollapseAll_Click(object sender, EventArgs e)
        {
            tvProjectTree.CollapseAll();
        }
        #endregion tv Tree events


        private void tsbShowDim_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Buttons are refreshed on every selection change, while tree sync and the host
        /// notification happen only when exactly one row is selected.
        /// </summary>
        private void lvFoundInParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();

            #region Функция работает для выбора только одного параметра
            if (lvFoundInParams.SelectedItems.Count != 1)
                return;
            #endregion Функция работает для выбора только одного параметра

            // Selects the tree node whose template matches the row, then reports the record to the
            // host.
            SelectParamInTreeByListView(lvFoundInParams);
            String sParamTemplate = (String)lvFoundInParams.SelectedItems[0].Tag;
            SelectParamInProjectTree(sParamTemplate, _nmdfiIn);
        }

        /// <summary>
        /// Reduces the template to its ref point name, looks up the record in the given file, and
        /// raises hOnParamSelect with it, which may be null.
        /// </summary>
        private void SelectParamInProjectTree(string sParamTemplate, nmDataFileInfo file)
        {
            
            #region Выясняем текущий шаблон

            String[] line_fields = sParamTemplate.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            String sRefPointString = line_fields[0] + "=";// нужно добавить еще одно = в конце как в файле проекта
            #endregion Выясняем текущий шаблон

            nmFileParamInfo tagSelected = FindParameterByRefPointString(sRefPointString, file);
            RaiseOnParamSelect(tagSelected);

        }

        /// <summary>
        /// Selects the tree node whose description template equals the selected row's Tag with
        /// surrounding whitespace trimmed, and scrolls it into view. Nothing happens when no node
        /// matches.
        /// </summary>
        private void SelectParamInTreeByListView(ListView lv)
        {
            String sParamTemplate = (String)lv.SelectedItems[0].Tag;
            TreeNode tn = FindTreeNodeByParamTemplate(sParamTemplate.Trim(), tvProjectTree.Nodes);
            if (tn == null) return;
            tn.EnsureVisible();
            tvProjectTree.SelectedNode = tn;

        }

        /// <summary>
        /// Depth-first search that returns the first node in tree order whose DescParameter
        /// template equals the text exactly.
        /// </summary>
        private TreeNode FindTreeNodeByParamTemplate(string sparamTemplate, TreeNodeCollection Nodes)
        {
            foreach (TreeNode node in Nodes)
            {
                // Nodes that have a Tag are assumed to hold a DescParameter.
                if (node.Tag != null && ((DescParameter)node.Tag).template == sparamTemplate)
                {
                    return node;
                }

                TreeNode tn = FindTreeNodeByParamTemplate(sparamTemplate, node.Nodes);
                if (tn != null)
                {
                    return tn;
                }

            }
            return null;
        }

        private void lvFoundOutParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();

            #region Функция работает для выбора только одного параметра
            if (lvFoundOutParams.SelectedItems.Count != 1)
                return;
            #endregion Функция работает для выбора только одного параметра


            SelectParamInTreeByListView(lvFoundOutParams);
            String sParamTemplate = (String)lvFoundOutParams.SelectedItems[0].Tag;
            SelectParamInProjectTree(sParamTemplate, _nmdfiOut);

        }

        private void lvFoundInParams_Click(object sender, EventArgs e)
        {

        }

        private void panel8_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Collects the parameter nodes of one type that are not yet in the file, searching
        /// depth-first and listing each node's descendants before the node itself.
        /// </summary>
        private List<TreeNode> GetNodesFreeForAdd(object_type type, TreeNodeCollection cur_nodes, ListView lv, nmDataFileInfo file)
        {
            List<TreeNode> vOutList = new List<TreeNode>();
            foreach (TreeNode node in cur_nodes)
            {
                vOutList.AddRange(GetNodesFreeForAdd(type, node.Nodes, lv, file));
                if (node.Tag == null)
                    continue;
                if (node.Tag == null)
                    continue;
                if ((node.Tag is DescParameter) == false)
                    continue;
                DescParameter parameter = (DescParameter)node.Tag;

                // level_0 for inputs, level_1 for outputs.
                if (parameter.type != type)
                    continue;
                string sRefPointString = parameter.id + "=";
                // A parameter that already has a record in the file is skipped.
                if (FindParameterByRefPointString(sRefPointString, file) != null)
                    continue;
                vOutList.Add(node);
            }
            return vOutList;
        }

        /// <summary>
        /// Adds every free input parameter from the tree. The host approves the batch once, and
        /// each AddParameter still checks its own conditions and per-parameter veto.
        /// </summary>
        private void pbInputAddAll_Click(object sender, EventArgs e)
        {
            List<TreeNode> vNodesFree = GetNodesFreeForAdd(object_type.level_0, tvProjectTree.Nodes, lvFoundInParams, _nmdfiIn);

            try
            {
                // A veto returns early, but the finally still ends the list update and raises the
                // after-batch event.
                if (!RaiseBeforeAddParams(_nmdfiIn))
                    return;
                lvFoundInParams.BeginUpdate();
                foreach (TreeNode node in vNodesFree)
                {
                    DescParameter parameter = (DescParameter)node.Tag;
                    AddParameter(parameter, _nmdfiIn, lvFoundInParams);
                }
            }
            finally
            {
                lvFoundInParams.EndUpdate();
                RaiseAfterAddParams(_nmdfiIn);
            }

            EnableButtonsInGUI();
        }

        /// <summary>
        /// Output twin of pbInputAddAll_Click, using level_1 nodes and the output file.
        /// </summary>
        private void pbOutputAddAll_Click(object sender, EventArgs e)
        {
            List<TreeNode> vNodesFree = GetNodesFreeForAdd(object_type.level_1, tvProjectTree.Nodes, lvFoundOutParams, _nmdfiOut);

            try
            {
                if (!RaiseBeforeAddParams(_nmdfiOut))
                    return;
                lvFoundOutParams.BeginUpdate();
                foreach (TreeNode node in vNodesFree)
                {
                    DescParameter parameter = (DescParameter)node.Tag;
                    AddParameter(parameter, _nmdfiOut, lvFoundOutParams);
                }
            }
            finally
            {
                lvFoundOutParams.EndUpdate();
                RaiseAfterAddParams(_nmdfiOut);
            }

            EnableButtonsInGUI();
        }

        /// <summary>
        /// Removes every parameter listed for one file after a single host approval. Each removal
        /// is followed by a model synchronization and an after-event, and FillUI then rebuilds the
        /// lists and prunes the template.
        /// </summary>
        private void RemoveParams(ListView cuurentLV, nmDataFileInfo dataFile)
        {
            if (!RaiseBeforeRemoveParams(dataFile))
                return;

            try
            {
                m_RedrawDriver.SetRedraw(false);
                List<string> sParameters2Remove = new List<string>();
                // Templates are copied before any removal starts.
                for (int i = 0; i < cuurentLV.Items.Count; i++)
                {
                    #region Выясняем текущий шаблон
                    String sTemplate = (String)cuurentLV.Items[i].Tag;
                    sParameters2Remove.Add(sTemplate);
                    #endregion Выясняем текущий шаблон
                }

                for (int i = 0; i < sParameters2Remove.Count; i++)
                {
                    RemoveParam(sParameters2Remove[i], dataFile);

                    //это нужно для того, чтобы на группу были опубликованы результаты!
                    _projInfo.SynchronizeModels();
                    // Unlike RemoveParam(ListView), this raises the after-event once per removed
                    // parameter.
                    RaiseAfterRemoveParam(dataFile, null, false);
                }

                EnableButtonsInGUI();

                // FillUI prunes the template lines whose records were removed.
                FillUI(_mi);
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        private void pbInputRemoveAll_Click(object sender, EventArgs e)
        {
            RemoveParams(lvFoundInParams, _nmdfiIn);
        }

        private void pbOutputRemoveAll_Click(object sender, EventArgs e)
        {
            RemoveParams(lvFoundOutParams, _nmdfiOut);
        }

        /// <summary>
        /// Adds the selected tree node's parameter when its type fits the target list and it is not
        /// already in the file, after the host approves the batch. Selection then moves to the next
        /// sibling, which is null after the last one; that raises AfterSelect and so refreshes the
        /// buttons, letting the user press add repeatedly.
        /// </summary>
        private void AddNodeToList(object_type type, ListView lv, nmDataFileInfo file)
        {
            TreeNode tn = tvProjectTree.SelectedNode;
            if (tn == null)
                return;
            if (tn.Tag == null)
                return;
            if (tn.Tag == null)
                return;
            if ((tn.Tag is DescParameter) == false)
                return;
            DescParameter parameter = (DescParameter)tn.Tag;
            
            if (parameter.type != type)
                return;
            
            string sRefPointString = parameter.id + "=";

            if (FindParameterByRefPointString(sRefPointString, file) != null)
                return;

            try
            {
                // A veto returns early; the finally still ends the list update and raises the
                // after-batch event.
                if (!RaiseBeforeAddParams(file))
                    return;
                lv.BeginUpdate();
                DescParameter tag = (DescParameter)(tn).Tag;
                AddParameter(tag, file, lv);
            }
            finally
            {
                lv.EndUpdate();
                RaiseAfterAddParams(file);
            }

            // NextNode is a sibling only, so selection does not step into a child node or up to
            // the parent.
            tvProjectTree.SelectedNode = tn.NextNode;

            EnableButtonsInGUI();
        }

        private void pbAddInput_Click(object sender, EventArgs e)
        {
            AddNodeToList(object_type.level_0, lvFoundInParams, _nmdfiIn);
        }

        private void pbAddOutput_Click(object sender, EventArgs e)
        {
            AddNodeToList(object_type.level_1, lvFoundOutParams, _nmdfiOut);
        }

        private void tvProjectTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            EnableButtonsInGUI();
        }

        private void pnlProjectSettings_Paint(object sender, PaintEventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Replaces the value of one property in the saved name=value lines, keeping the others
        /// unchanged and in order. Nothing is saved when no values are stored yet. Example:
        /// "a=1\nb=2" with b set to 5 becomes "a=1\nb=5".
        /// </summary>
        private void main_properties_ctrl_OnAlgPropertyChange(string sPropertyName, object oValue)
        {
            // Запишем изменение свойства в параметры алгоритма.

            string sPropFileValues = _mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
            if (string.IsNullOrEmpty(sPropFileValues))
            {
                return;
            }
            string[] propertiesList = sPropFileValues.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<String> properties = new List<string>();
            foreach (string sProp in propertiesList)
            {
                if (string.IsNullOrWhiteSpace(sProp))
                    continue;
                // Splits at the first '=' only, so values that contain '=' stay whole.
                string[] sNameValue = sProp.Split(new char[] { '=' }, 2);
                if (sNameValue.Length == 2 && sNameValue[0].Trim() == sPropertyName)
                {
                    // oValue is formatted with the current culture; a name with no matching line
                    // is not added.
                    properties.Add(string.Format("{0}={1}", sNameValue[0].Trim(), oValue));
                }
                else
                {
                    properties.Add(sProp);
                }
            }
            // The lines are saved joined with '\n', and blank lines are dropped.
            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues, string.Join("\n", properties)); //пересохраняем файл

        }

        private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
        {

        }

        private void tssbProfiles_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switches the model to the chosen profile and refreshes the whole view and its extra data
        /// files. Index changes made while FillProfilesCB fills the combo are ignored through the
        /// _FillProfilesCB flag.
        /// </summary>
        private void tssbProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(_FillProfilesCB)
                return;
            if (tssbProfiles.SelectedItem == null)
                return;
            DescData.ProfileInfo profile = (DescData.ProfileInfo)tssbProfiles.SelectedItem;
            // The saved profile id is what the description reads as its current profile when
            // FillUI runs.
            _mi.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescProfileID, profile.Id);
            // FillUI refills the combo too; the flag set by FillProfilesCB keeps that from calling
            // this handler again.
            FillUI(_mi);
            DescData desc = GetFromModel();
            // Extra files follow the new profile. "" as the old working path means no report-file
            // cleanup.
            UpdateAdditionalDataFiles(desc, "");
        }
    }
}
