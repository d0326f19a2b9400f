/*
 * Lets the user pick a CAD part or assembly file for the current model, load its parameter tree,
 * and choose which parameters become model inputs and outputs. Pressing Load starts a worker
 * thread. The worker runs an integration module through _pluginCore and gets back an XML
 * description of the project. The UI thread then checks which stored parameters still exist,
 * creates or relocates the "in", "out" and "in_outparams" data files of _mi, and redraws the tree
 * and both lists. Parameters are kept as '|'-separated template lines (type|name|value) in the
 * data files' FileTempate text, together with ref points and nmFileParamInfo entries that must
 * stay in step with those lines. Every change is announced to the host through the
 * hBefore…/hAfter… events, and several of the Before events can veto it. FillUI must be called
 * with a model and ProjInfoUpdate with the project before any button handler runs, because nearly
 * every method dereferences _mi, _projInfo and _nmdfiIn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using nmSharedConst;
using nmWinControls;
using nmShared;
using nmMUI;
using nmProjInfo;
using nmNetworkTools;
using Newtonsoft.Json;

namespace nmProjSettings.plugins.NX
{
    public partial class nmNXModel : UserControl
    {
        
        /// <summary>
        /// Builds the designer controls, replaces their texts with localized strings, hooks the
        /// plugin core callbacks and creates the redraw driver used to batch list and tree updates.
        /// </summary>
        public nmNXModel()
        {
            InitializeComponent();
            InitTextValues();
            // _pluginCore is set by its field initializer, which runs before this constructor
            // body, so it already exists when these handlers are attached.
            _pluginCore.Started += _pluginCore_Started;
            _pluginCore.CheckStatusError += _pluginCore_CheckStatusError;
            // m_RedrawDriver wraps the whole control; FillUI, pbDeleteParams_Click and
            // RemoveParamsByFileParamsInfo turn redraw off and back on in finally blocks so a
            // throw never leaves painting disabled.
            m_RedrawDriver = new nmRedrawDriver(this);
        }

        #region UI methods

        /// <summary>
        /// Overwrites the designer's hard-coded captions with strings from nmMUISupportForm, so the
        /// designer text only shows until the constructor runs.
        /// </summary>
        private void InitTextValues()
        {
            pbLoad.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Button_pbLoad_Text;
            this.label3.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Label_label3_Text;

            this.pbParams.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Button_pbParams_Text;
            this.label2.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Label_label2_Text;

            this.clUse.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_ColumnHeader_clUse_Text;

            this.clType.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_ColumnHeader_clType_Text;

            this.clValue.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_ColumnHeader_clValue_Text;

            this.label1.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Label_label1_Text;

            this.columnHeader1.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader1_Text;

            this.columnHeader2.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader2_Text;

            this.columnHeader3.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_ColumnHeader_columnHeader3_Text;

            this.pbDeleteParams.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;


            label4.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Label_label4_Text;

            label5.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Label_label5_Text;
            // The context-menu item and the delete button run the same handler, so they are given
            // the same caption.
            this.tsbDeleteParams.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Button_pbDeleteParams_Text;

            this.tsbShowDim.Text = nmMUI.nmMUISupportForm.
                                     nmProjSettings_dlgCreoModel_Label_tsbShowDim_Text;




        }

        #endregion

        #region Plugin core
        /// <summary>
        /// The plugin core carries out the remote work: installing the integration module, running
        /// it and collecting its status, log and template files.
        /// </summary>
        private readonly iosoPluginCore _pluginCore = new iosoPluginCore("NXModel");

        /// <summary>
        /// Always lets the plugin core continue once it has started; no client-specific setup is
        /// done here.
        /// </summary>
        private bool _pluginCore_Started(object sender, nmNetworkTools.nmNtwrkClient client)
        {
            return true;
        }

        private bool _pluginCore_CheckStatusError(object sender, string statusFileText, string logFileText)
        {
            return CheckStatusError(statusFileText, logFileText);
        }

        /// <summary>
        /// Reads the module's status-file text. An empty or missing status text reports the core's
        /// last error code and fails. A status of exactly "0" (surrounding whitespace allowed)
        /// counts as success. Any other status counts as failure: the log text is shown if there is
        /// one, otherwise the core's error code is reported.
        /// </summary>
        private bool CheckStatusError(string statusFileText, string logFileText)
        {
            if (null == statusFileText || statusFileText.Length <= 0)
            {
                nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "status-file loading", null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }
            // Trim lets "0\r\n" as read from the file still count as success.
            if ("0" == statusFileText.Trim())
            {
                return true;
            }
            if (null == logFileText || logFileText.Length <= 0)
            {
                nmMessageBox.ShowError(this, nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)_pluginCore.Core.Info.ErrorInfo.ErrCode, "log-file loading", null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }
            // The log content is appended to the error prefix and shown through ShowMessageBox, so
            // the user sees the module's own messages.
            ShowMessageBox(nmMUI.nmMUISupport.csIntegrModuleError + logFileText, nmMUI.nmMUISupport.csIntegrModuleErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);

            return false;
        }

        /// <summary>
        /// Signature used to pass ShowMessageBoxSafe through nmShared.MTDelegate.Invoke as a typed
        /// delegate.
        /// </summary>
        public delegate DialogResult ShowMessageBoxSafe_Delegate(string sMessage, string sCaption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon);

        /// <summary>
        /// Hands ShowMessageBoxSafe to MTDelegate.Invoke with the arguments packed in parameter
        /// order and casts the boxed result back to DialogResult.
        /// </summary>
        private System.Windows.Forms.DialogResult ShowMessageBox(string sMessage, string sCaption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            return (System.Windows.Forms.DialogResult)nmShared.MTDelegate.Invoke(new  ShowMessageBoxSafe_Delegate(ShowMessageBoxSafe),  new  object[] { sMessage,sCaption, buttons, icon});
        }

        /// <summary>
        /// Performs the actual display, owned by this control.
        /// </summary>
        private DialogResult ShowMessageBoxSafe(string sMessage, string sCaption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            return nmMessageBox.Show(this, sMessage, sCaption, buttons, icon);
        } 

        #endregion

        #region Data Members

        /// <summary>
        /// Project-level settings set by ProjInfoUpdate; used for new IDs (IdNew) and for
        /// RunConditions.IgnoreSchedule in every remote call.
        /// </summary>
        private nmProjInfo.nmProjInfoCls _projInfo; 
        /// <summary>
        /// Local port handed to dlgNXParams so the dialog can receive answers from the network
        /// side.
        /// </summary>
        private readonly int iGuiRecivePort = nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort;
        /// <summary>
        /// The model's "in" data file. Besides input parameter lines, its template holds the
        /// FILE/SAVE_PROJECT/IGES/PARASOLID/STLbinary/SCREENSHOOT header lines and the "OUT|"
        /// copies of output lines.
        /// </summary>
        private nmDataFileInfo _nmdfiIn;
        /// <summary>
        /// The "in_outparams" data file; its template is the raw XML returned by the loader, from
        /// which the tree is rebuilt.
        /// </summary>
        private nmDataFileInfo _nmdfiInOut;
        /// <summary>
        /// The "out" data file holding output parameter lines.
        /// </summary>
        private nmDataFileInfo _nmdfiOut;
        /// <summary>
        /// XML text produced by the worker thread; written only under _loadLock by the current
        /// loader and read by pbLoad_Click after the wait dialog closes.
        /// </summary>
        private string _sTemplateText = "";
        /// <summary>
        /// Modal wait dialog shown during loading; the worker closes it with DialogResult.OK and
        /// the user can cancel it.
        /// </summary>
        private frmWaitLoadingDlg _Dlg = new frmWaitLoadingDlg();
        /// <summary>
        /// Guards _thLoadThread, _sTemplateText and _bThreadingFuncRetVal between the UI thread and
        /// the loader thread.
        /// </summary>
        private readonly object _loadLock = new object();
        /// <summary>
        /// Identity of the loader whose results are still wanted; setting it to null on cancel
        /// makes a late-finishing worker drop its results.
        /// </summary>
        private System.Threading.Thread _thLoadThread;


        protected nmRedrawDriver m_RedrawDriver;
        /// <summary>
        /// Result of GetInOutFile from the last accepted worker run.
        /// </summary>
        private bool _bThreadingFuncRetVal = true;

        /// <summary>
        /// Model currently shown; FillUI compares against it to decide whether to reload the "in"
        /// file and the additional parameters.
        /// </summary>
        private nmModelInfo _mi;

        /// <summary>
        /// Parsed form of the in_outparams XML, filled lazily by GetCashedContent; it must be set
        /// to null whenever the underlying text changes, otherwise the old tree is reused.
        /// </summary>
        private XDocument _docContent;

        /// <summary>
        /// When true, pbLoad_Click skips asking _projInfo to refresh its watched-files list; reset
        /// to false after each load.
        /// </summary>
        private bool _bSuspendUpdateFileControll = false;

        /// <summary>
        /// Geometry format requested by UpdateModelByFilePoject; passed to
        /// GetNewAdditionalParamsData to choose default export switches and whether to show the
        /// settings dialog.
        /// </summary>
        geometry_formats _required_format = 0;
        /// <summary>
        /// Reentrancy flag for pbLoad_Click, set for the whole run of the handler.
        /// </summary>
        private bool _pbLoad_Click = false;
        /// <summary>
        /// Stores the caller's project object; the ref parameter is only read, never reassigned.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj)
        {
            this._projInfo = nmpiProj;
        }

        /// <summary>
        /// Full path of the selected project file, taken from the text box when loading starts and
        /// from the XML root attribute in FillUI.
        /// </summary>
        string _sProjectPath   = "";
        /// <summary>
        /// Additional parameters as last read from the "in" template; UpdateGeometryFiles uses them
        /// to work out the previous screenshot path, and WriteAdditionalParamsData hands them to
        /// RemoveGeometryFilesIfNeed.
        /// </summary>
        AdditParams _prevAddParam;
        /// <summary>
        /// Additional parameters chosen for the current load by GetNewAdditionalParamsData (or
        /// GetOldAdditionalParamsData); pbLoad_Click writes them into the "in" template.
        /// </summary>
        AdditParams _apNewParams;

        /// <summary>
        /// Node colors used by AddElem2Tree: assemblies, parts, dimension groups, user-expression
        /// group, mass-property group, and leaves whose value comes from a formula.
        /// </summary>
        private Color _clrAssembly   = Color.FromArgb(0,   112, 192);
        private Color _clrPart       = Color.FromArgb(68,  114, 196);
        private Color _clrDimens     = Color.FromArgb(83,  129, 53);
        private Color _clrUserExp    = Color.FromArgb(89,  89,  89);
        private Color _clrMassProp   = Color.FromArgb(64,  64,  64);
        private Color _clrFormula    = Color.FromArgb(128, 128, 128);

    #endregion

        #region Parameters handling

        #region Additional Data structure
        /// <summary>
        /// XML element names compared with XElement.Name in AddElem2Tree; the comparison works
        /// through XName's implicit conversion from string.
        /// </summary>
        public class NXXMLNameConst
        {
            public const string AssemblyName    = "assembly";
            public const string PartName        = "part";
            public const string DimensionsName  = "dimensions";
            public const string FeatureName     = "feature";
            public const string DimensionName   = "dimension";
            public const string PropertiesName  = "Properties";
            public const string PropertyName    = "Property";
            public const string massPropertiesName = "massProperties";
            public const string massPropertyName = "MProperty";
            public const string ProjectName     = "Project";
            public const string EmptyStringMark = "IOSO_EMPTY_STRING_MARK";
        }
         
        /// <summary>
        /// Data carried by a tree leaf and by a drag operation: sName is the element's full "name"
        /// attribute and sTemplate its "in_outform" template line, left empty for formula-driven
        /// values so that AddParameter refuses them.
        /// </summary>
        private struct ParamDesc
        {
            public string sName;
            public string sTemplate;
        }

        public event BeforeAddParamEventHandler hBeforeAddParam;

        /// <summary>
        /// Each Raise… method below invokes its event through nmShared.MTDelegate.Invoke and, for
        /// the Before/check variants, returns the handler's bool. With no subscriber, adding and
        /// removing parameters is allowed by default (true).
        /// </summary>
        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (this.hBeforeAddParam != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeAddParam, new object[] { nmdfi, fpiNew });
            }

            return true;
        }

        public event AfterAddParamEventHandler hAfterAddParam;

        /// <summary>
        /// Notifies the host after a parameter has been added to nmdfi.Params.
        /// </summary>
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (this.hAfterAddParam != null)
            {
                nmShared.MTDelegate.Invoke(hAfterAddParam, new object[] { nmdfi, fpiNew });
            }
        }

        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;

        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            if (this.hBeforeRemoveParams != null)
            {
                return (bool)(nmShared.MTDelegate.Invoke(hBeforeRemoveParams, new object[] { nmdfi }));
            }

            return true;
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;

        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            if (this.hBeforeAddParams != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeAddParams, new object[] { nmdfi });
            }

            return true;
        }

        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;

        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            if (this.hBeforeRemoveParam != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });
            }

            return true;
        }

        public event AfterRemoveParamEventHandler hAfterRemoveParam;

        /// <summary>
        /// bSkipUpdate is passed through to the host unchanged; callers here pass a null parameter
        /// and false after a batch of removals.
        /// </summary>
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (this.hAfterRemoveParam != null)
            {
                nmShared.MTDelegate.Invoke(hAfterRemoveParam, new object[] { nmdfi, fpiRemove, bSkipUpdate });
            }
        }

        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        
        /// <summary>
        /// bIsInFile tells the host whether nmdfi went into InFiles (true) or OutFiles (false).
        /// </summary>
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            if (this.hAfterAddDataFile != null)
            {
                nmShared.MTDelegate.Invoke(hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
            }
        }

        public event AfterAddParamsEventHandler hAfterAddParams;

        public bool RaiseAfterAddParams(nmDataFileInfo nmdfi)
        {
            if (this.hAfterAddParams != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(hAfterAddParams, new object[] { nmdfi });
            }

            return true;
        }

        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;

        /// <summary>
        /// Unlike the parameter events, this one returns false when nobody subscribes, so
        /// pbLoad_Click stops the load and restores the old project name unless a host handler
        /// approves it.
        /// </summary>
        public bool RaiseBeforeAddDataFile(nmModelInfo mi, object oParamNames)
        {
            if (this.hBeforeAddDataFile != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(hBeforeAddDataFile, new object[] { mi, oParamNames });
            }

            return false;
        }

        public event DoRemoveDataFileDelegate hDoRemoveOutDataFile;

        /// <summary>
        /// Passed as a callback into IntegratorSafeFileHelper.RemoveGeometryFilesIfNeed; with no
        /// subscriber it reports false.
        /// </summary>
        public bool RaiseDoRemoveOutDataFile(nmModelInfo mi, nmDataFileInfo nmdfi, bool bDoSelectNode)
        {
            if (this.hDoRemoveOutDataFile != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(this.hDoRemoveOutDataFile, new object[] { mi, nmdfi, bDoSelectNode });
            }
            return false;
        }


        public event CheckBeforeChangeProjSettings hCheckBeforeChangeProjSettings;

        /// <summary>
        /// Also handed to RemoveGeometryFilesIfNeed; returns false when nobody subscribes.
        /// </summary>
        public bool RaiseCheckBeforeChangeProjSettings(bool bCritical)
        {
            if (this.hCheckBeforeChangeProjSettings != null)
            {
                return (bool)nmShared.MTDelegate.Invoke(this.hCheckBeforeChangeProjSettings, new object[] { bCritical });
            }
            return false;
        } 
        #endregion

        /// <summary>
        /// Reverses a backslash-separated path into dot-separated form for display. Example
        /// "a\b\c": i=0 gives "a", i=1 gives "b.a", i=2 gives "c.b.a". Empty segments are dropped
        /// by RemoveEmptyEntries, and an empty input yields "".
        /// </summary>
        private String GetReverseName(String sTemplate)
        {
            String[] saInTemplateName = sTemplate.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            String sRev = "";
            for (int i = 0; i < saInTemplateName.Length; i++)
            {
                if (i == 0)
                {
                    sRev = saInTemplateName[i];

                }
                else
                {
                    String sTemp = sRev;
                    sRev = saInTemplateName[i] +"."+sTemp;
                }
            }
            return sRev;
        }

        /// <summary>
        /// Adds one template line as a list row: the reversed name, the type code and the value,
        /// with the full line kept in Tag for later lookups and removal.
        /// </summary>
        private void AddParamToLv(String sParamTemplate, ListView lv)
        {
            String[] saParameters = sParamTemplate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // Header and output-marker lines of the "in" template are configuration, not
            // parameters, so they never get a row.
            if (saParameters[0] == "FILE" ||
                saParameters[0] == "OUT"  ||
                saParameters[0] == "OUTPUT FILE" ||
                saParameters[0] == "SAVE_PROJECT" ||
                saParameters[0] == "VRML" ||
                saParameters[0] == "IGES" ||
                saParameters[0] == "PARASOLID" ||
                saParameters[0] == "STLtext" ||
                saParameters[0] == "STLbinary" ||
                saParameters[0] == "SCREENSHOOT"
                )
            {
                return; 
            }
            // Fields are read by position after RemoveEmptyEntries, so a parameter line must carry
            // three non-empty fields: type, name and value.
            String sType          = saParameters[0];
            String sNameTemplate  = GetReverseName(saParameters[1]);
            String sValue = saParameters[2];

            ListViewItem li = lv.Items.Add(sNameTemplate);
            li.SubItems.Add(sType);
            li.SubItems.Add(sValue);
            // The untrimmed line is stored; when templates joined with "\r\n" are split on '\n'
            // only, it may keep a trailing '\r', which SelectParamInTreeByListView trims away.
            li.Tag = sParamTemplate;

            if (sType == "P")
                li.ToolTipText = "User expression (P)";
            if (sType == "D")
                li.ToolTipText = "Dimension (D)";
            if (sType == "MP")
                li.ToolTipText = "Mass property (MP)";
        }

        /// <summary>
        /// Replaces the list contents with one row per non-empty line of the template; EndUpdate
        /// sits in finally so a throw from AddParamToLv doesn't leave the list frozen.
        /// </summary>
        private void FillParamsListView(String sFileTemplates, ListView lv)
        {
            try
            {
                lv.BeginUpdate();
                lv.Items.Clear();
                String[] saTemplates = sFileTemplates.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < saTemplates.Length; i++)
                {
                    AddParamToLv(saTemplates[i], lv);
                }
            }
            finally
            {
                lv.EndUpdate();
            }
        }

        /// <summary>
        /// Drops template lines whose parameter no longer exists in nmdfi.Params, keeping
        /// header/output-marker lines and lines with a live parameter. For each dropped line the
        /// orphaned ref point is removed, and when nmdfi is the "out" file the matching "OUT|" copy
        /// is also cut out of the "in" template.
        /// </summary>
        private void RebuildDataFileIfNeed(nmDataFileInfo nmdfi)
        {
            String sNewTemplate = "";
            String[] saParams  = nmdfi.FileTempate.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<String> lsOutTemplateAdd = new List<String>();

            for (int i = 0; i < saParams.Length; i++)
            {
                String sTemplate = saParams[i];
                String[] saParameters = sTemplate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than two fields are neither kept nor checked, so they disappear
                // from the rebuilt template.
                if (saParameters.Length < 2)
                {
                    continue;
                }
                // Configuration lines are kept without a parameter check because they have no ref
                // point.
                if (saParameters[0] == "OUT" ||
                    saParameters[0] == "FILE" ||
                    saParameters[0] == "OUTPUT FILE" ||                                                                                        
                    saParameters[0] == "SAVE_PROJECT" ||
                    saParameters[0] == "VRML" ||
                    saParameters[0] == "IGES" ||
                    saParameters[0] == "PARASOLID" ||
                    saParameters[0] == "STLtext" ||
                    saParameters[0] == "STLbinary" ||
                    saParameters[0] == "SCREENSHOOT"
                    )
                {
                    if (sNewTemplate == "")
                    {
                        sNewTemplate = sTemplate;
                    }
                    else
                    {
                        sNewTemplate = sNewTemplate + "\n" + sTemplate;
                    }
                    continue;
                }
                String sParameterTemplateName = saParameters[1];
                // A line stays only if its name resolves to a ref point and some parameter still
                // points at that ref point.
                nmFileParamInfo fpiParamExist = FindParameterByRefPointString(sParameterTemplateName, nmdfi);
                if (null != fpiParamExist)
                {
                    if (sNewTemplate == "")
                    {
                        sNewTemplate = sTemplate;
                    }
                    else
                    {
                        sNewTemplate = sNewTemplate + "\n" + sTemplate;
                    }
                }
                else
                {//exemplar is absent
                    // The name may still have a ref point with no parameter; that ref point is
                    // removed so AddParameter can later create it again.
                    nmRefPoint rp = nmdfi.RefPoints.Item(sParameterTemplateName, 0);
                    if (null != rp)
                    {
                        nmdfi.RefPoints.RemoveAt(nmdfi.RefPoints.IndexOf(rp));
                    }
                    // Output lines were mirrored into the "in" template with an "OUT|" prefix by
                    // AddParameter, so that copy is queued for removal.
                    if (nmdfi == this._nmdfiOut)
                    {
                        lsOutTemplateAdd.Add("OUT|" + sTemplate);
                    }
                }
            }

            // Kept lines are re-joined with '\n' and still contain any '\r', so an unchanged
            // template rebuilds to the same length. Example: "P|len|5\nP|w|3" with only len still
            // bound gives "P|len|5", 7 characters against 15, so the template is rewritten.
            if (sNewTemplate.Length == nmdfi.FileTempate.Length)
            {
                return; 
            }
            nmdfi.FileTempate = sNewTemplate;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);

            // The "in" template changes only after the "out" template has been rewritten, and its
            // lines cache is refreshed so ReadAdditionalParamsData and WriteAdditionalParamsData
            // see the new text.
            if (lsOutTemplateAdd.Count > 0)
            {
                for (int j = 0; j < lsOutTemplateAdd.Count; j++)
                {
                    String sTemplateToRemove = lsOutTemplateAdd[j];
                    this._nmdfiIn.FileTempate = this._nmdfiIn.FileTempate.Replace(sTemplateToRemove, "");
                }
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(this._nmdfiIn);
            }

        }

        /// <summary>
        /// Avoids a full refresh when the same model is selected again.
        /// </summary>
        public void FillUIifNeed(nmModelInfo mi)
        {
            if (_mi == mi)
            {
                return;
            }
            FillUI(mi);
        }

        /// <summary>
        /// Redraws the whole control from the model's data files. On a model change it also
        /// re-reads the "in" file and the saved additional parameters, then rebuilds the tree from
        /// in_outparams, cleans and refills both parameter lists, sets button states and refreshes
        /// the preview. A null model is ignored.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            if (null == mi)
            {
                return;
            }
            try
            {
                m_RedrawDriver.SetRedraw(false);
                // _nmdfiIn is only looked up when the model changes; for the same model the
                // existing reference is kept, and pbLoad_Click refreshes it itself.
                if (_mi != mi)
                {
                    _mi         = mi;
                    _nmdfiIn    = mi.InFiles.GetItem("in");
                    // Saved export settings are only readable when an "in" file exists; otherwise
                    // _prevAddParam gets its default value.
                    _prevAddParam = ((null != _nmdfiIn) ? ReadAdditionalParamsData() : default(AdditParams));
                    _docContent = null;
                }
                // in_outparams and "out" are re-fetched on every call because pbLoad_Click may
                // have just created them.
                _nmdfiInOut = mi.InFiles.GetItem("in_outparams");
                if (null != this._nmdfiInOut)
                {
                    // The cache is cleared so the tree is always parsed from the file's current
                    // template; BuildTree and GetFullProjectName then share that single parse.
                    _docContent = null;

                    BuildTree(GetCashedContent(_nmdfiInOut.FileTempate), tvNXProjectTree);
                    this.tbProjectName.Text = this._sProjectPath = GetFullProjectName(GetCashedContent(_nmdfiInOut.FileTempate));
                }
                else
                {
                    tvNXProjectTree.Nodes.Clear();
                    this.tbProjectName.Text = "";
                }

                // The "in" list is filled before the "out" file is rebuilt. That rebuild can only
                // strip "OUT|" lines from the "in" template, which AddParamToLv skips anyway, so
                // the list is unaffected.
                if (null != this._nmdfiIn)
                {
                    this.RebuildDataFileIfNeed(this._nmdfiIn);
                    FillParamsListView(this._nmdfiIn.FileTempate, this.lvFoundInParams);
                }
                else
                {
                    this.lvFoundInParams.Items.Clear();
                }
                _nmdfiOut = mi.OutFiles.GetItem("out");
                if (null != this._nmdfiOut)
                {
                    this.RebuildDataFileIfNeed(this._nmdfiOut);
                    FillParamsListView(this._nmdfiOut.FileTempate, this.lvFoundOutParams);
                }
                else
                {
                    this.lvFoundOutParams.Items.Clear();
                }

                // Extra settings can only be edited once the "in" file has a template to store
                // them in.
                pbParams.Enabled   = ((null != _nmdfiIn) && (null != _nmdfiIn.FileTempate) && (0 < _nmdfiIn.FileTempate.Length));
                EnableButtonsInGUI();

                UpdatePreview();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }

        }

        /// <summary>
        /// Clears the preview when no "in" file exists; otherwise asks the preview control to show
        /// the project picture for this model and connection. _mi and _projInfo must be set for the
        /// second branch.
        /// </summary>
        private void UpdatePreview()
        {

            if (null == _nmdfiIn)
            {
                nmNetPicPreview.ClearPreview();
                return;
            }
            //+++ Update Preview
            nmNetPicPreview.UpdatePreview(
                tbProjectName.Text,
                _mi.ID,
                _mi.connectionSettingsUID,
                true,
                _projInfo.RunConditions.IgnoreSchedule
                );
        }

        /// <summary>
        /// Returns the projectFullPath attribute of the XML root, or "" when no model or
        /// in_outparams template is present. A missing attribute makes .Value throw on null; that
        /// is caught, the message is shown, and "" is returned.
        /// </summary>
        private string GetFullProjectName(XDocument docContent)
        {
            if ((null == this._mi) || (null == this._nmdfiInOut) || (null == this._nmdfiInOut.FileTempate) ||
                (0 >= this._nmdfiInOut.FileTempate.Length))
            {
                return "";
            }
            try
            {
                return docContent.Root.Attribute("projectFullPath").Value;
            }
            catch (Exception e)
            {
                nmMessageBox.Show(this, e.Message);
            }
            return "";
        }

        /// <summary>
        /// Linear search for the row whose Tag has a second '|' field equal to the given ref-point
        /// name; returns null when no row matches.
        /// </summary>
        private ListViewItem FindItemByParamTemplate(string sParamTemplate4Find, ListView lv)
        {
            for (int i = 0; i < lv.Items.Count; i++)
            {
                string sParamTemplate = (string)lv.Items[i].Tag;
                string[] saParameters = sParamTemplate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                string sName = saParameters[1];
                if (sParamTemplate4Find == sName)
                {
                    return lv.Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Lets the host highlight, in the input list, the row that belongs to a parameter selected
        /// elsewhere. It goes from the parameter to its ref point to the row and does nothing if
        /// any link is missing.
        /// </summary>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            if ((null == _nmdfiIn) || (null == selectedParam))
            {
                return;
            }
            nmRefPoint nmrp = _nmdfiIn.RefPoints.Item(selectedParam.RefPointID);
            if (null == nmrp)
            {
                return;
            }
            ListViewItem lvi = FindItemByParamTemplate(nmrp.Name, lvFoundInParams);
            if (null == lvi)
            {
                return;
            }
            lvFoundInParams.SelectedItems.Clear();
            lvi.Selected = true;
            lvi.EnsureVisible();
        }

        /// <summary>
        /// Output-list counterpart of ShowInParams, resolving through the "out" file's ref points.
        /// </summary>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            if ((null == _nmdfiOut) || (null == selectedParam))
            {
                return;
            }
            nmRefPoint nmrp = _nmdfiOut.RefPoints.Item(selectedParam.RefPointID);
            if (null == nmrp)
            {
                return;
            }
            ListViewItem lvi = FindItemByParamTemplate(nmrp.Name, lvFoundOutParams);
            if (null == lvi)
            {
                return;
            }
            lvFoundOutParams.SelectedItems.Clear();
            lvi.Selected = true;
            lvi.EnsureVisible();

        }

        public void ShowAllUI()
        {
        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Worker-thread body started by pbLoad_Click. It runs the slow remote load, then publishes
        /// the results only if it is still the current loader, so a cancelled run can't overwrite
        /// newer state.
        /// </summary>
        protected void StartCalcThreadFunc()
        {
            string sTemplateText = "";
            bool bRetVal = GetInOutFile(ref sTemplateText);
            lock (_loadLock)
            {
                // On cancel pbLoad_Click sets _thLoadThread to null under the same lock, so a
                // finished but abandoned worker exits here without touching shared fields.
                if (System.Threading.Thread.CurrentThread != this._thLoadThread)
                {
                    return;
                }
                this._sTemplateText = sTemplateText;
                this._bThreadingFuncRetVal = bRetVal;
                // BeginInvoke only posts the close request and returns, so holding _loadLock here
                // can't block against the UI thread, which takes the same lock.
                this.BeginInvoke(new MethodInvoker(delegate { this._Dlg.DialogResult = System.Windows.Forms.DialogResult.OK; }));
            }
        }

        //+++ solve the problem of model location
        //---
        private bool CheckProjectAndModulPath(ref nmModelInfo nmi,
                                              ref nmNetworkTools.nmNtwrkClient nClnt,
                                              out string sErrMessage)
        {
            // Makes sure the module executable sits in the project's folder. If the folders differ
            // (compared in lower case), it asks the network client to copy the exe there and
            // points nmi.LocalPath at the copy. On a copy error it returns false with a message
            // naming both paths.
            sErrMessage = "";
            string sProjPath = Path.GetDirectoryName(_sProjectPath).ToLower();
            string sExePath  = Path.GetDirectoryName(nmi.LocalPath).ToLower();
            if (sProjPath == sExePath) return true;

            String src = sExePath  + "\\"   + nmMUI.nmMUISupport.cs_sNXModelExeFileName;
            String dst = sProjPath + "\\" + nmMUI.nmMUISupport.cs_sNXModelExeFileName;

            // Counted as a failure when the call returns false or when the client records a
            // non-zero error code.
            if (!nClnt.CopyFile(1, src, dst) || 0 != nClnt.LastErrorInfo.ErrCode)
            {
                sErrMessage = nmMUI.nmMUISupport.cs_sCheckProjectAndModulPathErrorCopyFileMSG + src + nmMUI.nmMUISupport.cs_sCheckProjectAndModulPathToTheNewPathMSG + dst;
                return false;
            }
            nmi.LocalPath = dst;
            return true;
        }
        
        /// <summary>
        /// Runs on the loader thread. It resolves the model's remote path, installs the integration
        /// module next to the project, runs it with project and export switches, and returns the
        /// XML template text through sTemplateText. Any failed step returns false, and the caller
        /// then ignores sTemplateText.
        /// </summary>
        private bool GetInOutFile(ref String sTemplateText)
        {
            nmNetworkTools.PathRecordAnswerPacket prap;
            // The reply's FilePath becomes the model's LocalPath; a null or error reply stops the
            // load, and only a timeout error is shown to the user.
            prap = nmNetworkTools.udpRequestHelper.RecordRequest(this._mi.ModelTypeGuid, this._mi.IP, 20022, 20023, 500);
            if (null != prap && !prap.IsErrorPacket)
            {
                this._mi.LocalPath = prap.FilePath;
            }
            else
            {
                if (null != prap)
                {
                    if (nmNetworkTools.nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT == prap.ErrorCode)
                    {
                        nmWinControls.nmMessageBox.ShowError(this, nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, nmSharedConst.nmNetworkLibErrCodes.errUDPReadTimeOut, nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef, null), nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef);
                    }
                }
                return false;                
            }

            // Resets the core's status/log/template file names so files left from an earlier run
            // aren't picked up.
            _pluginCore.ResetFileNamesToDefault();

            string sParamsString = " /instl=\"" + this._sProjectPath + "\"";
            // Installs the module into the project's folder (/instl switch with the full project
            // path).
            if (!_pluginCore.InstallIntegrationModule(_mi, _sProjectPath, sParamsString,
                                            nmMUI.nmMUISupport.cs_sNXModelExeFileName, _projInfo.RunConditions.IgnoreSchedule))
            {
                return false;
            }
            //+++ fix local exe path
            this._mi.LocalPath = Path.GetDirectoryName(this._sProjectPath) +
              "\\" + nmMUI.nmMUISupport.cs_sNXModelExeFileName;
            

            Dictionary<String, String> dicChangedFiles   = new Dictionary<String, String>();
            Dictionary<String, String> dicChangedContent = new Dictionary<String, String>();

            // The run command line is the model's own run keys plus /prj with only the file name,
            // because the module now runs in the project's folder.
            sParamsString =  this._mi.RunKeys + 
                            " /prj=\"" + Path.GetFileName(this._sProjectPath) + "\"";

            String sProjectDir = Path.GetDirectoryName(this._sProjectPath) + "\\";

            // Entries are keyed by full path with empty values; after the run the Template entry
            // is read back under the same key, so both must use sProjectDir.
            dicChangedContent.Add(sProjectDir + iosoPluginCore.FileNameCurrenName.Template, "");
            dicChangedContent.Add(sProjectDir + iosoPluginCore.FileNameCurrenName.Log, "");
            dicChangedContent.Add(sProjectDir + iosoPluginCore.FileNameCurrenName.Status, "");



            // Control.Invoke runs GetNewAdditionalParamsData on the UI thread, because it reads
            // tbProjectName and may show a dialog. The first argument tells it whether saved
            // settings exist to start from, and a null result means the user cancelled.
            string sSWNewParams = (string)this.Invoke(new Func<bool, geometry_formats, string>(GetNewAdditionalParamsData), null != _nmdfiIn, _required_format);
            if (null == sSWNewParams) 
            {
                return false;
            }

            sParamsString += sSWNewParams;

            bool bGUIShow = this._mi.ShowGUI;
            // The run is forced to show its interface; the model's own setting is put back right
            // after the call.
            this._mi.ShowGUI = true;
            
            bool bRetVal = _pluginCore.GetInOutFile(_mi,
                                        _sProjectPath,
                                        sParamsString,
                                        nmMUI.nmMUISupport.cs_sNXModelExeFileName,
                                        dicChangedFiles,
                                        dicChangedContent,
                                        "",
                                        nmFileEncoding.UTF_8,
                                        this._projInfo.RunConditions.IgnoreSchedule);
            this._mi.ShowGUI = bGUIShow;

           
            // The template file's content as collected by the plugin core; it becomes
            // _sTemplateText.
            sTemplateText = dicChangedContent[sProjectDir + iosoPluginCore.FileNameCurrenName.Template];

            return bRetVal;
        }


        /// <summary>
        /// Parses the text only when nothing is cached. Once _docContent is set, the argument is
        /// ignored, so callers clear _docContent before passing different text.
        /// </summary>
        private XDocument GetCashedContent(string sTreeRawContent)
        {
            if (_docContent == null)
            {
                _docContent = XDocument.Parse(sTreeRawContent);
            }
            return _docContent;
        }

        /// <summary>
        /// With bIsTestCall false, refills the tree from the XML root and expands it. With
        /// bIsTestCall true, the tree is left untouched and only the parameter names from the
        /// templates are collected. Returns those names, or null after showing the message of any
        /// exception.
        /// </summary>
        private string[] BuildTree(XDocument docContent, TreeView trwTree2Fill, bool bIsTestCall = false)
        {
            try
            {
                // Test calls come from pbLoad_Click before the user has accepted the new project,
                // so they must not disturb the visible tree.
                if (!bIsTestCall)
                {
                    trwTree2Fill.BeginUpdate();
                    trwTree2Fill.Nodes.Clear();
                }
                // The root itself gets no node; its children become top-level nodes.
                string[] sa = AddElem2Tree(docContent.Root, null, trwTree2Fill, bIsTestCall);
                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                    trwTree2Fill.ExpandAll();
                }
                return sa;
            }
            catch (Exception e)
            {
                if (!bIsTestCall)
                {
                    trwTree2Fill.EndUpdate();
                }
                nmMessageBox.Show(this, e.Message);
            }
            return null;
        }

        /// <summary>
        /// Walks the children of elemCur recursively. Leaf elements (dimension, Property,
        /// MProperty) become tagged nodes, or names in test mode; container elements become
        /// labelled nodes whose children are added beneath them. Project elements are skipped
        /// together with their subtree. A container that gets no node (hidden, or of an unlisted
        /// name) passes null down, so its children go to the tree's top level.
        /// </summary>
        private string[] AddElem2Tree(XElement elemCur, TreeNode parentNode, 
                                      TreeView trwTree2Fill, bool bIsTestCall)
        {
            var names = new List<string>();

            IEnumerable<XElement> elChildren = elemCur.Elements();

            // A null parent means the tree's own root collection.
            TreeNodeCollection treeChildren = (null == parentNode) ? trwTree2Fill.Nodes : parentNode.Nodes;

            foreach (var elChild in elChildren)
            {
                TreeNode tnChild = null;

                string[] sa;

                // Leaf kinds: only these carry name/value/in_outform attributes.
                if (elChild.Name == NXXMLNameConst.DimensionName ||
                    elChild.Name == NXXMLNameConst.PropertyName ||
                    elChild.Name == NXXMLNameConst.massPropertyName
                    )
                {
                    // Dimensions are hidden unless the toolbar toggle is on, but test calls still
                    // collect them so the compatibility check sees every parameter in the project.
                    if(elChild.Name == NXXMLNameConst.DimensionName && !tsbShowDim.Checked && !bIsTestCall)
                    {
                        continue;
                    }
                    string sName  = elChild.Attribute("name").Value;
                    // The label uses the part of the name before the first '.', so every leaf name
                    // must contain a '.'. Example: name "length.p1" with value "25" and no formula
                    // shows as "length = 25".
                    string sPrNam = sName.Substring(0, sName.IndexOf('.'));
                    if (!bIsTestCall)
                    {
                        string sFormula = (null != elChild.Attribute("formula")) ? elChild.Attribute("formula").Value : "";
                        string sValue   = elChild.Attribute("value").Value;
                        string sDesc    = (null != elChild.Attribute("desc")) ? elChild.Attribute("desc").Value : "";
                        // When a formula exists, it is shown in place of the value and the node is
                        // drawn in the formula color.
                        if (sFormula != "")
                        {
                            sPrNam = sPrNam + " = " + sFormula;
                        }
                        else
                        {
                            sPrNam = sPrNam + " = " + sValue;
                        }

                        ParamDesc pdColTag;
                        pdColTag.sName 
                            = elChild.Attribute("name").Value;
                        // Formula-driven leaves get an empty template, which AddParameter rejects
                        // with a message, so only free values can be dragged into the lists.
                        pdColTag.sTemplate = (sFormula != "") ? "" 
                                                : elChild.Attribute("in_outform").Value;

                        tnChild = treeChildren.Add(sPrNam);
                        tnChild.ToolTipText = sDesc;
                        if (sFormula != "")
                        {
                            tnChild.ForeColor = _clrFormula;
                        }
                        tnChild.Tag = pdColTag;
                    }
                    else
                    {
                        // In test mode the second '|' field of in_outform is the name that later
                        // matches ref-point names in GetOutOfDateParametersList.
                        string[] Template = elChild.Attribute("in_outform").Value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        names.Add(Template[1]);
                    }
                }
                else  if (elChild.Name == NXXMLNameConst.ProjectName)
                {

                }
                else
                {
                    if (!bIsTestCall)
                    {
                        // Assembly and part nodes show the element name followed by its kind in
                        // brackets.
                        if (elChild.Name == NXXMLNameConst.AssemblyName)
                        {
                            tnChild = treeChildren.Add(elChild.Attribute("name").Value + " [assembly]");
                            tnChild.ForeColor = _clrAssembly;
                        }
                        else if (elChild.Name == NXXMLNameConst.PartName)
                        {
                            tnChild = treeChildren.Add(elChild.Attribute("name").Value + " [part]");
                            tnChild.ForeColor = _clrPart;                            
                        }//"dimensions"
                        else if (elChild.Name == NXXMLNameConst.DimensionsName)
                        {
                            // Dimension groups and features are shown only with the dimension
                            // toggle on, so with it off their contents have no parent node here.
                            if (tsbShowDim.Checked)
                            {
                                tnChild = treeChildren.Add("Dimensions");
                                tnChild.ForeColor = _clrDimens;
                            }
                        }
                        else if (elChild.Name == NXXMLNameConst.FeatureName)
                        {
                            if (tsbShowDim.Checked)
                            {
                                tnChild = treeChildren.Add(elChild.Attribute("name").Value);
                            }
                        }//Properties
                        else if (elChild.Name == NXXMLNameConst.PropertiesName)
                        {
                            tnChild = treeChildren.Add("User expressions");
                            tnChild.NodeFont = new Font(tvNXProjectTree.Font, FontStyle.Bold);
                            tnChild.ForeColor = _clrUserExp;
                             
                        }
                        else if (elChild.Name == NXXMLNameConst.massPropertiesName)
                        {
                            tnChild = treeChildren.Add("Mass Properties");
                            tnChild.ForeColor = _clrMassProp;
                        }
                    }
                     
                    // Recursion runs for every non-leaf, non-Project child in both modes, so names
                    // deep in the hierarchy reach the top-level result.
                    sa = 
                        AddElem2Tree(elChild, tnChild, trwTree2Fill, bIsTestCall);
                    if (null != sa)
                    {
                        names.AddRange(sa); 
                    }

                }
            }
            return names.ToArray();
        }
        #endregion

        #region GUI working
        /// <summary>
        /// Entry point for the host to reload from a project file without a click. bFull false with
        /// a non-empty project_name skips the file dialog and reuses that name, and required_format
        /// picks the default export and whether the settings dialog appears. The flags apply to
        /// this one load, since pbLoad_Click's finally block resets them.
        /// </summary>
        public void UpdateModelByFilePoject(bool bFull, 
                                            bool bSuspendUpdateFileControll,
                                            string project_name,
                                            geometry_formats required_format = 0)
        {
            _bFullUpate = bFull;
            _bSuspendUpdateFileControll = bSuspendUpdateFileControll;

            if (!string.IsNullOrEmpty(project_name))
            {
                this.tbProjectName.Text = project_name;
            }
            this._required_format = required_format;
            // Runs the same handler as the button, passing no event args.
            pbLoad_Click(this, null);
        }

        /// <summary>
        /// When false and a project name is already in the box, loading skips file selection; it is
        /// reset to true after each load.
        /// </summary>
        private bool _bFullUpate = true;

        /// <summary>
        /// Full load sequence on the UI thread. The user chooses a file (local dialog or remote
        /// browser), a worker produces the project XML while a wait dialog is shown, and the names
        /// in it are checked against existing parameters with the host's approval. The data files
        /// are then created or relocated, the raw XML and the export settings are saved, outdated
        /// parameters are removed, and the UI is refreshed. A rejection or cancel at any step puts
        /// the previous project name back.
        /// </summary>
        private void pbLoad_Click(object sender, EventArgs e)
        {
            // This is to avoid endless recursion
            if (_pbLoad_Click)
            {
                return;
            }
            try
            {
                _pbLoad_Click = true;
                // Kept so every rejection branch can put the previous name back into the text box.
                string sProjectPathPrev = this.tbProjectName.Text;
                
                if (this._bFullUpate || (this.tbProjectName.Text == ""))
                {
                    // A local connection uses the standard file dialog; otherwise the remote file
                    // browser is used with the model's stored connection.
                    if (nmShared.lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
                    {
                        using (OpenFileDialog dlg = new OpenFileDialog())
                        {
                            dlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                            dlg.CheckPathExists = true;
                            dlg.CheckFileExists = true;
                            dlg.RestoreDirectory = true;
                            if (tbProjectName.Text.Length > 0)
                            {
                                dlg.InitialDirectory = Path.GetDirectoryName(tbProjectName.Text);
                                dlg.FileName = Path.GetFileName(tbProjectName.Text);
                            }
                            dlg.Filter = "NX parametric part files(*.prt)|*.prt|NX parametric assembly files(*.asm)|*.asm";
                            dlg.FilterIndex = 1;
                            if (DialogResult.OK != dlg.ShowDialog(this))
                            {
                                return;
                            }
                            this.tbProjectName.Text = dlg.FileName;
                        }
                    }
                    else
                    {
                        // If a remote browser instance already exists, no second one is opened and
                        // the load ends.
                        if (nmNetworkTools.nmNetFileBrowser.Singleton != null)
                        {
                            return;
                        }

                        using (nmNetFileBrowser nfsBrowser = new nmNetFileBrowser(this._projInfo.RunConditions.IgnoreSchedule))
                        {
                            nfsBrowser.Connection   = nmShared.lornetroConnectionInfoHelper.LoadConnection(this._mi.connectionSettingsUID);
                            nfsBrowser.RemoteFullFileName = tbProjectName.Text;
                            if (DialogResult.OK != nfsBrowser.ShowDialog(this))
                            {
                                return;
                            }
                            this.tbProjectName.Text = nfsBrowser.RemoteFullFileName;
                        }
                    }
                }
                _Dlg.DlgText      = nmMUI.nmMUISupportForm.nmProjSettings_frmWaitLoadingDlg_Label_label1_Text;
                this._sProjectPath = this.tbProjectName.Text;
                // The worker runs GetInOutFile; it is registered as current under the lock before
                // it starts, so its identity check in StartCalcThreadFunc always sees a value.
                System.Threading.Thread thLoadThread = new System.Threading.Thread(this.StartCalcThreadFunc);
                thLoadThread.Name = "NX Getparams thread";
                lock (_loadLock) { this._thLoadThread = thLoadThread; }

                CultureInfo saveThreadCulture = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();

                saveThreadCulture.NumberFormat.NumberDecimalSeparator = ".";//note: _pluginCore.GetInOutFile(_mi, ... use here invariant culture
                thLoadThread.CurrentCulture = saveThreadCulture;
                
                thLoadThread.Start();

                // Cancelling clears the current-loader marker so the worker, whenever it ends,
                // discards its results.
                if (System.Windows.Forms.DialogResult.Cancel == this._Dlg.ShowDialog(this))
                {
                    lock (_loadLock) { this._thLoadThread = null; }
                    return;
                }
                if (!this._bThreadingFuncRetVal)
                {
                    return;
                }
                if (this._sTemplateText.Length <= 0)
                {
                    return;
                }
                // The worker returned text, so it is parsed here; malformed XML throws out of this
                // handler, though the finally block still resets the flags.
                XDocument docTree = XDocument.Parse(this._sTemplateText);
                // Test mode collects every parameter name in the new project without touching the
                // tree.
                string[] saOutAndIn = this.BuildTree(docTree, this.tvNXProjectTree, true);

                // The host sees the collected names and must approve; with no subscriber this
                // returns false and the load stops.
                if (!RaiseBeforeAddDataFile(_mi, saOutAndIn))
                {
                    this.tbProjectName.Text = sProjectPathPrev;
                    return;
                }

                // Both files are re-fetched because the host's handler may have changed them; a
                // missing file passes the compatibility check.
                _nmdfiIn = _mi.InFiles.GetItem("in");
                List<nmFileParamInfo> outOfDateParameters;
                if (!CheckParamsCompatibility(saOutAndIn, _nmdfiIn, lvFoundInParams, out outOfDateParameters))
                {
                    this.tbProjectName.Text = sProjectPathPrev;
                    return;
                }

                _nmdfiOut = _mi.OutFiles.GetItem("out");
                List<nmFileParamInfo> outOfDateParameters_Out;
                if (!CheckParamsCompatibility(saOutAndIn, _nmdfiOut,  lvFoundOutParams, out outOfDateParameters_Out))
                {
                    this.tbProjectName.Text = sProjectPathPrev;
                    return;
                }

                // Removal is announced and may be vetoed before anything is written, so a veto
                // leaves the model unchanged.
                if (null != outOfDateParameters && outOfDateParameters.Count > 0)
                {
                    if (!RaiseBeforeRemoveParams(_nmdfiIn))
                    {
                        this.tbProjectName.Text = sProjectPathPrev;
                        return;
                    }
                }
                if (null != outOfDateParameters_Out && outOfDateParameters_Out.Count > 0)
                {
                    if (!RaiseBeforeRemoveParams(_nmdfiOut))
                    {
                        this.tbProjectName.Text = sProjectPathPrev;
                        return;
                    }
                }

                //+++ Load preview. Before project files loading.
                nmNetPicPreview.LoadPreviewFromProject(tbProjectName.Text,
                                                            _mi.ID,
                                                            _mi.connectionSettingsUID,
                                                            _projInfo.RunConditions.IgnoreSchedule);

                // The tree cache now holds the new document, so later GetCashedContent calls use
                // it without re-parsing.
                _docContent       = docTree;
                // Each data file is created if missing, with the host told before it is added to
                // the model's collection; an existing file is just moved next to the model
                // executable.
                if (null == _nmdfiIn)
                {
                    _nmdfiIn      = CreateDataFile("in", "in.dat");

                    RaiseAfterAddDataFile(this._mi, true, _nmdfiIn);

                    _mi.InFiles.Add(_nmdfiIn);
                }
                else
                {
                    _nmdfiIn.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\in.dat";
                }

                if (null == _nmdfiOut)
                {
                    _nmdfiOut = CreateDataFile("out", "out.dat");
                    RaiseAfterAddDataFile(this._mi, false, _nmdfiOut);
                    _mi.OutFiles.Add(_nmdfiOut);
                    // A new "out" file starts with the output-file marker line, which AddParamToLv
                    // and RebuildDataFileIfNeed treat as configuration.
                    _nmdfiOut.FileTempate = "OUTPUT FILE|1";
                }
                else
                {
                    _nmdfiOut.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\out.dat";
                }

                _nmdfiInOut = _mi.InFiles.GetItem("in_outparams");
                if (null == _nmdfiInOut)
                {
                    _nmdfiInOut = CreateDataFile("in_outparams", "in_out.dat");
                    // The XML is stored as text in this file's template, so it uses UTF-8 rather
                    // than the ANSI default from CreateDataFile.
                    _nmdfiInOut.Encoding = nmFileEncoding.UTF_8;

                    RaiseAfterAddDataFile(this._mi, true, _nmdfiInOut);

                    _mi.InFiles.Add(_nmdfiInOut);
                }
                else
                {
                    _nmdfiInOut.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\in_out.dat";
                }

                //+++ save project file and file list into the ini file
                _apNewParams.sProjectFileName = Path.GetFileName(this._sProjectPath);
                //---
                WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, _apNewParams);
                // Lines caches are refreshed after the template writes, because
                // ReadAdditionalParamsData and WriteAdditionalParamsData read LinesCash rather
                // than the template text.
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiOut);                

                // Storing the raw XML here lets FillUI rebuild the tree later without running the
                // module again.
                this._nmdfiInOut.FileTempate = this._sTemplateText;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiInOut);

                // The previous name is passed so the old screenshot path can be worked out from
                // the old project folder.
                UpdateGeometryFiles(sProjectPathPrev);
                                
                // When outdated parameters were removed, the UI is not refilled here; only the
                // After-remove notification is raised.
                bool bUpdateUI = true;
                if (null != outOfDateParameters && outOfDateParameters.Count > 0)
                {
                    RemoveParamsByFileParamsInfo(outOfDateParameters, _nmdfiIn);
                    bUpdateUI = false;
                }
                if (null != outOfDateParameters_Out && outOfDateParameters_Out.Count > 0)
                {
                    RemoveParamsByFileParamsInfo(outOfDateParameters_Out, _nmdfiOut);
                    bUpdateUI = false;
                }

                if(bUpdateUI)
                {
                    FillUI(_mi);
                }

                // The host's list of watched files is refreshed unless the caller asked to suspend
                // it.
                if(!this._bSuspendUpdateFileControll)
                {
                    _projInfo.RaiseOnNeedUpdateWatchFilesList();
                }
            }
            finally
            {
                // All one-shot flags go back to their defaults on every exit path, including early
                // returns and exceptions.
                _pbLoad_Click = false;
                _bFullUpate = true;
                _bSuspendUpdateFileControll = false;
            }

        }

        /// <summary>
        /// Returns true when dfi is null or every parameter still exists. Otherwise it lists the
        /// missing ones and asks the user: Yes returns true with those parameters in
        /// outOfDateParameters for removal, No returns false so the load is abandoned. lv is not
        /// used.
        /// </summary>
        private bool CheckParamsCompatibility(string[] sParams, nmDataFileInfo dfi, ListView lv, out List<nmFileParamInfo> outOfDateParameters)
        {
            outOfDateParameters = null;
            if (dfi == null)
            {
                return true;
            }
            // Matching is by ref-point name against the names collected from the new project's
            // templates.
            List<nmFileParamInfo> outOfDateParameters_In = GetOutOfDateParametersList(dfi, sParams);
            if (outOfDateParameters_In.Count > 0)
            {
                string sMsg = "";
                foreach (nmFileParamInfo nmfpi in outOfDateParameters_In)
                {
                    sMsg += nmfpi.Name + "\n";
                }
                if (System.Windows.Forms.MessageBox.Show(this, "В загружаемом проекте NX не найдены параметры данной модели:\n"
                                                             + sMsg
                                                             + "Можно: удалить эти параметры из дерева проектной информации (Да), прервать загрузку проекта NX(Нет)",
                        "Несовместимые параметры",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    // The list is only handed back after the user agrees; the caller does the
                    // removal after saving.
                    outOfDateParameters = outOfDateParameters_In;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For each parameter, finds the first list row whose text equals the parameter's ref-point
        /// name (trimmed, '=' removed) and records its index in index2remove.
        /// </summary>
        private void RemoveIOSOParamsByList(nmDataFileInfo file, List<nmFileParamInfo> params2Remove, ListView lv)
        {
            List<int> index2remove = new List<int>();
            for (int i = 0; i < params2Remove.Count; i++)
            {
                string sSWParamName = SWParamNameByIOSOParam(file, params2Remove[i]);
                for (int kk = 0; kk < lv.Items.Count; kk++)
                {
                    if (sSWParamName == lv.Items[kk].Text)
                    {
                        index2remove.Add(kk);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ref-point name of the parameter, trimmed and with every '=' removed; e.g. " len= "
        /// becomes "len". The ref point must exist, since its Name is read directly.
        /// </summary>
        private string SWParamNameByIOSOParam(nmDataFileInfo dfi, nmFileParamInfo selectedParam)
        {
            return dfi.RefPoints.Item(selectedParam.RefPointID).Name.Trim().Replace("=", "");
        }



        /// <summary>
        /// Returns every parameter of oldFile whose cleaned ref-point name is missing from
        /// sSWNewParams, compared case-insensitively. With a null or empty name array, all
        /// parameters are returned. Example: params bound to "Len" and "w" against names {"len"}
        /// gives only the "w" parameter.
        /// </summary>
        private List<nmFileParamInfo> GetOutOfDateParametersList(nmDataFileInfo oldFile, string[] sSWNewParams)
        {
            List<nmFileParamInfo> outOfData = new List<nmFileParamInfo>();
            foreach (nmFileParamInfo nmfpi in oldFile.Params)
            {
                string sParamName = SWParamNameByIOSOParam(oldFile, nmfpi);
                bool bFound = false;
                if (sSWNewParams != null && sSWNewParams.Length > 0)
                {
                    for (int i = 0; i < sSWNewParams.Length; i++)
                    {
                        if (sSWNewParams[i].ToLower() == sParamName.ToLower())
                        {
                            bFound = true;
                            break;
                        }
                    }
                }
                if (!bFound)
                {
                    outOfData.Add(nmfpi);
                }
            }
            return outOfData;
        }



        /// <summary>
        /// New data file with ANSI encoding, a fresh project ID, an empty template and a path in
        /// the model executable's folder; _mi.LocalPath must already point at that executable.
        /// </summary>
        private nmDataFileInfo CreateDataFile(string sName, string sFileName)
        {
            nmDataFileInfo newFile = new nmDataFileInfo();
            newFile.Encoding = nmFileEncoding.ANSI;
            newFile.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
            newFile.Name = sName;
            newFile.ID = this._projInfo.IdNew();
            newFile.FileTempate = "";
            return newFile;
        }

        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared by both lists: only a ParamDesc dragged from the tree is accepted, as a copy.
        /// </summary>
        private void lvFoundInParams_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ParamDesc)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Group nodes carry no Tag and cannot be dragged; leaves start a copy drag carrying their
        /// ParamDesc.
        /// </summary>
        private void tvNXProjectTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode tn = e.Item as TreeNode;
            if (null == tn.Tag)
            {
                return;
            }
            ParamDesc pd = (ParamDesc)tn.Tag;
            this.DoDragDrop(pd, DragDropEffects.Copy);
        }

        /// <summary>
        /// Looks up the ref point named sRefPointString (index 0) and returns the first parameter
        /// bound to its ID, or null when either is missing.
        /// </summary>
        private nmFileParamInfo FindParameterByRefPointString(string sRefPointString, nmDataFileInfo nmdfi)
        {
            nmRefPoint rp = nmdfi.RefPoints.Item(sRefPointString, 0);
            if (null == rp)
            {
                return null;
            }
            for (int i = 0; i < nmdfi.Params.Count; i++)
            {
                if (nmdfi.Params.GetItem(i).RefPointID == rp.ID )
                {
                    return nmdfi.Params.GetItem(i);
                }
            }
            return null;
        }

        /// <summary>
        /// Turns a dragged tree leaf into a model parameter of nmdfi. It rejects formula values
        /// (empty template), names already used as an input or an output, and mass properties as
        /// inputs. Otherwise it appends the template line, creates the ref point and parameter,
        /// asks the host, and adds the list row. Both _nmdfiIn and _nmdfiOut must exist because
        /// both are searched.
        /// </summary>
        private void AddParameter(string sParamName, string sParamTemplate, nmDataFileInfo nmdfi, ListView lv)
        {
            // The tree gives formula leaves an empty template, so this branch explains why they
            // can't be added.
            if ("" == sParamTemplate)
            {
                nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg4, 
                                                      sParamName,
                                                      sParamName),
                    nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            String[] saParameters = sParamTemplate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            String sParameterType = saParameters[0];
            String sParameterTemplateName = saParameters[1];
            String sParamValue = saParameters[2];
            // Duplicates are checked in both files whatever the target, so a name can belong to at
            // most one side.
            nmFileParamInfo prevParamWithThisName = FindParameterByRefPointString(sParameterTemplateName, _nmdfiIn);
            if (null != prevParamWithThisName)
            {
                nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg1, 
                                                      sParamName, 
                                                      prevParamWithThisName.Name),
                                nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            prevParamWithThisName = FindParameterByRefPointString(sParameterTemplateName, _nmdfiOut);
            if (null != prevParamWithThisName)
            {
                nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg2, 
                                                      sParamName, 
                                                      prevParamWithThisName.Name),
                                nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            // Mass properties are results and may only be outputs.
            if ("MP" == sParameterType && nmdfi == _nmdfiIn)
            {
                nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrMsg3, 
                                                      sParamName),
                                  nmMUI.nmMUISupport.cs_nmProjSettings_Plugins_CreoModel_AddParameter_ErrCaption);
                return;
            }
            //add template to special field
            if (nmdfi.FileTempate == "")
            {
                // Lines are appended with "\r\n"; readers split on '\n' and tolerate the leftover
                // '\r'.
                nmdfi.FileTempate = sParamTemplate;
            }
            else
            {
                nmdfi.FileTempate = nmdfi.FileTempate + "\r\n" + sParamTemplate;
            }
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);

            // Output lines are mirrored into the "in" template with an "OUT|" prefix, and
            // RebuildDataFileIfNeed later strips them when the output goes away; an empty "in"
            // template receives the plain line instead.
            if (nmdfi == _nmdfiOut)
            {
                if (_nmdfiIn.FileTempate == "")
                {
                    _nmdfiIn.FileTempate = sParamTemplate;
                }
                else
                {
                    _nmdfiIn.FileTempate = _nmdfiIn.FileTempate + "\r\nOUT|" + sParamTemplate;
                }
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            }

            // The value is classified in the invariant culture, since the loaded values use "." as
            // the decimal separator, as the loading thread does. Anything not recognized is treated
            // as a number.
            nmFileParamFormatType fpType = nmFileTypeDetector.FileParamTypeDetect(sParamValue, CultureInfo.InvariantCulture);
            
            // Example: a value "abc" may be detected as String, while a value the detector can't
            // classify is stored as Number.
            if (fpType == nmFileParamFormatType.Unknown)
            {
                fpType = nmFileParamFormatType.Number;
            }

            ParsedParam pp = new ParsedParam();
            pp.sRefPointName = sParameterTemplateName;
            pp.FormatType = fpType;
            pp.sName = sParamName;
            pp.sValue = sParamValue;
            pp.sDesc = "";

            // Which file is the target decides the parameter direction.
            pp.ParamType = (nmdfi == _nmdfiIn) ? nmFileParamType.ioso_in : nmFileParamType.ioso_out;
            // AddParam already adds the ref point to nmdfi, while the parameter itself only joins
            // nmdfi.Params after the host approves below.
            nmFileParamInfo nmfpi = AddParam(nmdfi, pp);
            // A host veto stops the parameter and the list row; the template line and ref point
            // written above stay in place.
            if (!RaiseBeforeAddParam(nmdfi, nmfpi))
            {
                return;
            }

            nmdfi.Params.Add(nmfpi);

            RaiseAfterAddParam(nmdfi, nmfpi);

            AddParamToLv(sParamTemplate, lv);
        }


        /// <summary>
        /// Creates a ref point named after the template name with a fresh ID, registers it in
        /// nmdfi, and builds a free-field parameter bound to it. The parameter is returned but not
        /// added to nmdfi.Params.
        /// </summary>
        private nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {

            nmRefPoint newRef = new nmRefPoint();
            newRef.Name = param.sRefPointName;
            newRef.Index = 0;
            newRef.ID = this._projInfo.IdNew();

            nmdfi.RefPoints.Add(newRef);

            // Starts from the defaults in FileParamInfoInit (fresh ID, trimmed field), then
            // overrides position, format and separator for '|'-separated template lines.
            nmFileParamInfo nmfpi = this.FileParamInfoDefault();
            nmfpi.PosType = nmFileParamPosType.FreeField;
            nmfpi.Format.FormatType = param.FormatType;
            nmfpi.Format.Length = 9;
            nmfpi.Format.Precision = 4;
            nmfpi.RefPointID = newRef.ID;
            nmfpi.LineNumber = -1;
            nmfpi.FieldNumber = 2;
            nmfpi.StartColumn = 0;
            nmfpi.Separator = "|"; 
            nmfpi.Type = param.ParamType; 
            // String inputs keep the loaded value as their predefined value; numeric inputs don't.
            if ((nmFileParamType.ioso_in == nmfpi.Type) && (nmFileParamFormatType.String == param.FormatType))
            {
                nmfpi.PredefinedValue = param.sValue;
            }

            nmfpi.Name = param.sName;
            nmfpi.Description = param.sDesc;
            return nmfpi;
        }

        /// <summary>
        /// Resets a parameter to a fixed-field number input with zero sizes, a fresh project ID and
        /// the application's default separator.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType                    = nmFileParamPosType.FixedField;
            nmfpi.Format.FormatType          = nmFileParamFormatType.Number;
            nmfpi.Format.LeadingPlus         = false;
            nmfpi.Format.LeftJustify         = false;
            nmfpi.Format.Length              = 0;
            nmfpi.Format.Precision           = 0;
            nmfpi.ID = this._projInfo.IdNew();
            nmfpi.RefID                      = 0;
            nmfpi.LineNumber                 = 0;
            nmfpi.Type                       = nmFileParamType.ioso_in;
            nmfpi.Name                       = "";
            nmfpi.RefPointID                 = 0;
            nmfpi.Separator                  = nmMUI.nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField                  = true;
            nmfpi.FieldNumber                = 0;
            nmfpi.StartColumn                = 0;
        }

        /// <summary>
        /// New parameter already initialized by FileParamInfoInit.
        /// </summary>
        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo rv = new nmFileParamInfo();

            this.FileParamInfoInit(rv);

            return rv;
        }

        /// <summary>
        /// Both lists use this handler; sender decides whether the parameter goes to the input or
        /// the output file. The delete button state is refreshed either way.
        /// </summary>
        private void lvFoundInParams_DragDrop(object sender, DragEventArgs e)
        {
            ParamDesc pd = (ParamDesc)e.Data.GetData(typeof(ParamDesc));
            
            if (sender == lvFoundInParams)
            {
                AddParameter(pd.sName, pd.sTemplate, _nmdfiIn, lvFoundInParams);
            }
            if (sender == lvFoundOutParams)
            {
                AddParameter(pd.sName, pd.sTemplate, _nmdfiOut, lvFoundOutParams);
            }
            EnableButtonsInGUI();
        }

        /// <summary>
        /// Opens the export-settings dialog. It needs a model and a non-empty "in" template because
        /// the settings are read from and written back into that template. On OK it stores the
        /// settings, syncs the geometry output files and refills the UI.
        /// </summary>
        private void pbParams_Click(object sender, EventArgs e)
        {
            if (null == _mi)
            {
                return;
            }
            if (null == _nmdfiIn)
            {
                return;
            }
            if (null == _nmdfiIn.FileTempate || _nmdfiIn.FileTempate.Length <= 0)
            {
                return;
            }
            dlgNXParams frmPrms = new dlgNXParams();


            // Re-read right before the dialog so UpdateGeometryFiles can compare against the
            // settings that were current before editing.
            this._prevAddParam          = ReadAdditionalParamsData();

            frmPrms.Params              = this._prevAddParam;
            frmPrms.Model               = this._mi;
            frmPrms.GuiRecivePort       = this.iGuiRecivePort;

            if (System.Windows.Forms.DialogResult.OK !=  frmPrms.ShowDialog(this))
            {
                return;
            }

            // Rewrites the header lines and keeps the parameter lines; the cache refresh after it
            // is needed before UpdateGeometryFiles reads the settings back.
            WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, frmPrms.Params);
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);

            UpdateGeometryFiles(this.tbProjectName.Text);

            FillUI(_mi);
        }

        /// <summary>
        /// Reads the stored settings back and makes sure each enabled geometry export has an output
        /// data file. It also updates the screenshot entry through IntegratorSafeFileHelper and
        /// then records the settings as the new _prevAddParam.
        /// </summary>
        private void UpdateGeometryFiles(string sOldProjectName)
        {
            AdditParams swapParams = ReadAdditionalParamsData();
            if (swapParams.bSaveIGES_mode)
            {
                UpdateGeometryFile("NX IGES output", swapParams.sIGESFilePath);
            }

            if (swapParams.bSaveParaSolid_mode)
            {
                UpdateGeometryFile("NX ParaSolid output", swapParams.sParasolidFilePath);
            }

            if (swapParams.bSaveSTLBinary_mode)
            {
                // The STLbinary slot carries the STEP export (".stp" in
                // GetNewAdditionalParamsData), hence this name.
                UpdateGeometryFile("NX STEP output", swapParams.sSTLBinaryFilePath);
            }

            // Example: project "C:\w\proj\a.prt" with screenshot "a.png" gives the full path
            // "C:\w\proj\a.png" and the preview path "proj\a.png" (parent folder name plus file).
            // An empty screenshot name makes all three paths "".
            string sScreenShoot        = string.IsNullOrWhiteSpace(swapParams.sScreenShootFileName) ? "" : Path.GetDirectoryName(this.tbProjectName.Text) + "\\" + swapParams.sScreenShootFileName;
            string sScreenShootPreview = string.IsNullOrWhiteSpace(swapParams.sScreenShootFileName) ? "" : Path.Combine(Path.GetFileName(Path.GetDirectoryName(sScreenShoot)), swapParams.sScreenShootFileName);

            string sScreenShootOld     = string.IsNullOrWhiteSpace(this._prevAddParam.sScreenShootFileName) ? "" : Path.GetDirectoryName(sOldProjectName) + "\\" + this._prevAddParam.sScreenShootFileName;

            // The old path comes from the previous project folder and the previous settings, so
            // the helper can tell a moved or renamed screenshot from an unchanged one.
            IntegratorSafeFileHelper.UpdateSafeFile(_mi, swapParams.bSaveScreenShoot, sScreenShoot, sScreenShootPreview, sScreenShootOld);

            _prevAddParam = swapParams;
        }

        /// <summary>
        /// Returns the model's output data file for the requested format, found by the path stored
        /// in the current settings; STEP maps to the STLbinary slot, and other formats return null.
        /// </summary>
        public nmDataFileInfo GetGeometryFile(geometry_formats format)
        {
            AdditParams swapParams = ReadAdditionalParamsData();

            if (format == geometry_formats.iges)
            {
                return IntegratorSafeFileHelper.FindGeometryFile(_mi, swapParams.sIGESFilePath);
            }

            if (format == geometry_formats.step)
            {
                return IntegratorSafeFileHelper.FindGeometryFile(_mi, swapParams.sSTLBinaryFilePath);
            }

            if (format == geometry_formats.parasolid)
            {
                return IntegratorSafeFileHelper.FindGeometryFile(_mi, swapParams.sParasolidFilePath);
            }
            return null;
        }

        /// <summary>
        /// Finds the output data file whose path matches sRealPath. If none exists it creates one
        /// under sIOSOName, adds it to OutFiles and then notifies the host; otherwise it moves the
        /// existing one next to the model executable.
        /// </summary>
        private void UpdateGeometryFile(string sIOSOName, string sRealPath)
        {
            nmDataFileInfo nmdfiIGES 
                = IntegratorSafeFileHelper.FindGeometryFile(_mi, sRealPath);
            if (null == nmdfiIGES)
            {
                nmdfiIGES = CreateOutGeometryDataFile(sIOSOName, sRealPath);

                _mi.OutFiles.Add(nmdfiIGES);

                RaiseAfterAddDataFile(this._mi, false, nmdfiIGES);
            }
            else
            {
                nmdfiIGES.LocalPath = Path.GetDirectoryName(this._mi.LocalPath) + "\\" + sRealPath;
            }
        }

        /// <summary>
        /// Same as CreateDataFile but with INTERGRAPH_TEXT encoding, for geometry outputs.
        /// </summary>
        private nmDataFileInfo CreateOutGeometryDataFile(string sName, string sFileName)
        {
            nmDataFileInfo newFile = new nmDataFileInfo();
            newFile.Encoding = nmFileEncoding.INTERGRAPH_TEXT;
            newFile.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
            newFile.Name = sName;
            newFile.ID = this._projInfo.IdNew();
            newFile.FileTempate = "";
            return newFile;
        }

        /// <summary>
        /// Parses the header lines of the "in" file's lines cache into settings. A flag field of
        /// "0" means off and anything else means on; the third field is the file name. Needs a
        /// non-null _nmdfiIn, and every IGES/PARASOLID/STLbinary/SCREENSHOOT line must have three
        /// fields, which WriteAdditionalParamsData always writes.
        /// </summary>
        AdditParams ReadAdditionalParamsData()
        {
            AdditParams swParams = new AdditParams();
            char[] cSpName = { '|' };
            Int32 iSzInFile = _nmdfiIn.LinesCash.Lines.Count;
            for (int i = 0; i < iSzInFile; i++)
            {
                String sLine = _nmdfiIn.LinesCash.Lines.Line(i);
                // Split keeps empty fields, so "IGES|0|" yields an empty third field instead of a
                // missing one.
                string[] saPrms = sLine.Split(cSpName);
                if (saPrms.Length <= 1)
                {
                    continue;
                }
                // Lines with other prefixes (parameters, OUT copies) are ignored here.
                if      ("FILE"               == saPrms[0]) swParams.sProjectFileName     = saPrms[1];
                else if ("SAVE_PROJECT"       == saPrms[0]) swParams.bUseSaveProject_mode = ("0" == saPrms[1] ? false : true);
                else if ("IGES"               == saPrms[0]) { swParams.bSaveIGES_mode = ("0" == saPrms[1] ? false : true);
                                                              swParams.sIGESFilePath  = saPrms[2]; }
                else if ("PARASOLID"          == saPrms[0]) { swParams.bSaveParaSolid_mode   = ("0" == saPrms[1] ? false : true);  
                                                              swParams.sParasolidFilePath  = saPrms[2]; }
                else if ("STLbinary"          == saPrms[0]) { swParams.bSaveSTLBinary_mode   = ("0" == saPrms[1] ? false : true);  
                                                              swParams.sSTLBinaryFilePath  = saPrms[2]; }
                else if ("SCREENSHOOT"        == saPrms[0]) { swParams.bSaveScreenShoot      = ("0" == saPrms[1] ? false : true);  
                                                              swParams.sScreenShootFileName= saPrms[2]; }
            }
            swParams.bIsInited = true;
            return swParams;
        }

        /// <summary>
        /// Returns the trimmed string, or, when it is blank, the model folder joined directly with
        /// sDefFileName, which therefore has to start with its own separator.
        /// </summary>
        private String GetPathFromAddPAram(String sInitialString, String sDefFileName)
        {
            String sProcessString = sInitialString.Trim();

            if (0 >= sProcessString.Length)
            {
                return Path.GetDirectoryName(_mi.LocalPath) + sDefFileName;
            }
            return sProcessString;
        }

        /// <summary>
        /// Rebuilds a template from the settings: six header lines first, then the existing OUT, D,
        /// P and MP lines copied from the "in" lines cache. Lines with unknown prefixes and the old
        /// header lines are dropped. Before that it lets the helper remove geometry outputs that
        /// are no longer enabled, with the host events as callbacks.
        /// </summary>
        private void WriteAdditionalParamsData(ref string sFileTemplate, AdditParams swParams)
        {
            // Runs first so outputs turned off by the new settings are removed, with host
            // approval, before the new header is written.
            IntegratorSafeFileHelper.RemoveGeometryFilesIfNeed(this._mi, ref swParams, ref this._prevAddParam, RaiseDoRemoveOutDataFile, RaiseCheckBeforeChangeProjSettings);

            String sText = "";

            // Example for a.prt with only IGES and the screenshot on: "FILE|a.prt",
            // "SAVE_PROJECT|0", "IGES|1|a.igs", "PARASOLID|0|", "STLbinary|0|",
            // "SCREENSHOOT|1|a.png", each ending in '\n'.
            sText += "FILE|"               + swParams.sProjectFileName   + "\n";
            sText += "SAVE_PROJECT|"       + (swParams.bUseSaveProject_mode ? "1\n" : "0\n");
            sText += "IGES|"               + (swParams.bSaveIGES_mode ? "1" : "0") + "|" + (swParams.bSaveIGES_mode ? swParams.sIGESFilePath : "")       + "\n";
            sText += "PARASOLID|"          + (swParams.bSaveParaSolid_mode ? "1" : "0") + "|" + (swParams.bSaveParaSolid_mode ? swParams.sParasolidFilePath : "")+ "\n";
            sText += "STLbinary|"          + (swParams.bSaveSTLBinary_mode ? "1" : "0") + "|" + (swParams.bSaveSTLBinary_mode ? swParams.sSTLBinaryFilePath : "")+ "\n";
            sText += "SCREENSHOOT|"        + (swParams.bSaveScreenShoot ? "1" : "0") + "|" + (swParams.bSaveScreenShoot ? swParams.sScreenShootFileName : "")+ "\n";

            char[] cSpName = { '|' };
            StringBuilder stFile = new StringBuilder(sText);
            // A freshly created "in" file may have no cache yet; then only the header is written.
            Int32 iSzInFile = _nmdfiIn.LinesCash == null || _nmdfiIn.LinesCash.Lines == null ? 0 : _nmdfiIn.LinesCash.Lines.Count;
            for (int i = 0; i < iSzInFile; i++)
            {
                String sLine = _nmdfiIn.LinesCash.Lines.Line(i);
                string[] saPrms = sLine.Split(cSpName, StringSplitOptions.RemoveEmptyEntries);
                if (saPrms.Length <= 1)
                {
                    continue;
                }

                // True only when the prefix is one of the known keywords; of those, just the
                // parameter kinds and OUT copies are carried over, because the header is
                // regenerated above.
                if (!("FILE" != saPrms[0] && "OUT" != saPrms[0] && "D" != saPrms[0] && "P" != saPrms[0]
                    && "MP" != saPrms[0] && "SAVE_PROJECT" != saPrms[0] && "VRML" != saPrms[0] && "IGES" != saPrms[0]
                    && "PARASOLID" != saPrms[0] && "STLtext" != saPrms[0] && "STLbinary" != saPrms[0] && "SCREENSHOOT" != saPrms[0]))
                {
                    if ("OUT" == saPrms[0] || "D" == saPrms[0] || "P" == saPrms[0] || "MP" == saPrms[0])
                    {
                        stFile.AppendLine(sLine);
                    }
                }
            }

            // Written through ref, so the caller's template field changes at once; the caller must
            // still refresh LinesCash.
            sFileTemplate = stFile.ToString();

        }

        /// <summary>
        /// Runs on the UI thread via Invoke. It decides export settings for the new project and
        /// turns them into command-line switches. With saved settings it keeps each enabled flag
        /// and renames the file after the new project. Without them it picks defaults from
        /// required_format. For not_used it shows the settings dialog, and cancelling returns null.
        /// It also stores the chosen settings in _apNewParams.
        /// </summary>
        private String GetNewAdditionalParamsData(bool bIsOldParamPresent, geometry_formats required_format)
        {
            if (null == this._mi)
            {
                return null;
            }

            AdditParams newParams = new AdditParams();
            // Only the enabled flags carry over; file names are always rebuilt from the new
            // project's base name with fixed extensions.
            if (bIsOldParamPresent)
            {
                AdditParams oldParam = ReadAdditionalParamsData();

                string sFileName = Path.GetFileNameWithoutExtension(this.tbProjectName.Text);

                newParams.sProjectFileName = this.tbProjectName.Text;
                newParams.bUseSaveProject_mode = false;

                newParams.bSaveParaSolid_mode = oldParam.bSaveParaSolid_mode;
                newParams.sParasolidFilePath = oldParam.bSaveParaSolid_mode ? sFileName + ".x_t" : "";

                newParams.bSaveIGES_mode = oldParam.bSaveIGES_mode;
                newParams.sIGESFilePath = oldParam.bSaveIGES_mode ? sFileName + ".igs" : "";

                newParams.bSaveSTLText_mode = oldParam.bSaveSTLText_mode;
                newParams.sSTLTextFilePath = oldParam.bSaveSTLText_mode ? sFileName + ".stl" : "";

                newParams.bUseDesignTable = false;

                newParams.bSaveScreenShoot = oldParam.bSaveScreenShoot;
                newParams.sScreenShootFileName = oldParam.bSaveScreenShoot ? sFileName + ".png" : "";

                newParams.bSaveSTLBinary_mode = oldParam.bSaveSTLBinary_mode;
                newParams.sSTLBinaryFilePath = oldParam.bSaveSTLBinary_mode ? sFileName + ".stp" : "";

                newParams.bIsInited = true;
            }
            else
            {
                string sFileName = Path.GetFileNameWithoutExtension(this.tbProjectName.Text);
                newParams.sProjectFileName = this.tbProjectName.Text;
                newParams.bUseSaveProject_mode = false;

                // IGES is the default export both when it is requested and when no format is
                // given.
                if (required_format == geometry_formats.iges 
                    || required_format == geometry_formats.not_used)
                {
                    newParams.bSaveIGES_mode = true;
                    newParams.sIGESFilePath = sFileName + ".igs";
                }
                else
                {
                    newParams.bSaveIGES_mode = false;
                    newParams.sIGESFilePath = "";
                }
                newParams.bSaveParaSolid_mode = required_format == geometry_formats.parasolid;
                newParams.sParasolidFilePath = newParams.bSaveParaSolid_mode ? sFileName + ".x_t" : "";

                newParams.bSaveSTLBinary_mode = false; // нету смысла использовать не stp
                newParams.sSTLBinaryFilePath = "";

                newParams.bSaveSTLBinary_mode = required_format == geometry_formats.step;
                newParams.sSTLBinaryFilePath = newParams.bSaveSTLBinary_mode ? sFileName + ".stp" : "";

                newParams.bUseDesignTable = true;
                // A screenshot is always requested for a project without saved settings.
                newParams.bSaveScreenShoot = true;
                newParams.sScreenShootFileName = sFileName + ".png";
                newParams.bIsInited = true;
            }

            // Only an interactive load (no required format) asks the user; host-driven loads use
            // the computed settings directly.
            if (required_format == geometry_formats.not_used)
            {
                dlgNXParams frmPrms = new dlgNXParams();

                frmPrms.Params = newParams;
                frmPrms.Model = this._mi;
                frmPrms.GuiRecivePort = this.iGuiRecivePort;

                if (DialogResult.OK != frmPrms.ShowDialog(this))
                {
                    return null;
                }

                this._apNewParams = frmPrms.Params;
            }
            else
            {
                this._apNewParams = newParams;
            }

            // Example: project "C:\p\bracket.prt" with no saved settings, format not_used and the
            // dialog accepted unchanged gives ' /IGES="bracket.igs" /IMG="bracket.png"'.
            string sNLPRms = "";
            if (_apNewParams.bSaveIGES_mode)
            {
                sNLPRms += " /" + "IGES" + "=\"" + _apNewParams.sIGESFilePath + "\"";
            }
            if (_apNewParams.bSaveParaSolid_mode)
            {
                sNLPRms += " /" + "PSLD" + "=\"" + _apNewParams.sParasolidFilePath + "\"";
            }
            if (_apNewParams.bSaveSTLBinary_mode)
            {
                sNLPRms += " /" + "STP" + "=\"" + _apNewParams.sSTLBinaryFilePath + "\"";
            }
            if (_apNewParams.bSaveScreenShoot)
            {
                sNLPRms += " /" + "IMG" + "=\"" + _apNewParams.sScreenShootFileName + "\"";
            }

            return sNLPRms;
        }
      
        

        /// <summary>
        /// Builds the same switch string from the settings currently stored in the "in" template
        /// and records those settings in _apNewParams; returns null without a model.
        /// </summary>
        private String GetOldAdditionalParamsData()
        {
            if (null == this._mi)
            {
                return null;
            }

            AdditParams sp = ReadAdditionalParamsData();
            AdditParams swapParams = sp;
            //+++
            this._apNewParams = sp;

            //+++
            swapParams.sProjectFileName = this.tbProjectName.Text;

            string sNLPRms  = "";

            if (swapParams.bSaveIGES_mode)
            {
                sNLPRms += " /" + "IGES" + "=\"" + swapParams.sIGESFilePath + "\"";
            }
            if (swapParams.bSaveParaSolid_mode)
            {
                sNLPRms += " /" + "PSLD" + "=\"" + swapParams.sParasolidFilePath + "\"";
            }
            if (swapParams.bSaveSTLBinary_mode)
            {
                sNLPRms += " /" + "STP" + "=\"" + swapParams.sSTLBinaryFilePath + "\"";
            }
            if (swapParams.bSaveScreenShoot)
            {
                sNLPRms += " /" + "IMG" + "=\"" + swapParams.sScreenShootFileName + "\"";
            }
            return sNLPRms;
        }

        #endregion


        /// <summary>
        /// Removes the parameters selected in both lists from their data files, then raises one
        /// After-remove notification per file with a null parameter; this runs even for a list with
        /// no selection.
        /// </summary>
        private void pbDeleteParams_Click(object sender, EventArgs e)
        {
            try
            {
                m_RedrawDriver.SetRedraw(false);

                // Templates are gathered from both selections before any removal starts.
                List<String> lsInSelected = new List<string>();
                if (0 < lvFoundInParams.SelectedItems.Count)
                {
                    for (int i = 0; i < lvFoundInParams.SelectedItems.Count; i++)
                    {
                        String sParamTemplate = (String)lvFoundInParams.SelectedItems[i].Tag; 

                        lsInSelected.Add(sParamTemplate);
                    }
                }

                List<String> lsOutSelected = new List<string>();
                if (0 < lvFoundOutParams.SelectedItems.Count)
                {
                    for (int i = 0; i < lvFoundOutParams.SelectedItems.Count; i++)
                    {
                        String sParamTemplate = (String)lvFoundOutParams.SelectedItems[i].Tag;

                        lsOutSelected.Add(sParamTemplate);
                    }
                }

                for (int i = 0; i < lsInSelected.Count; i++)
                {
                    RemoveParam(lsInSelected[i], _nmdfiIn);
                }

                // The host is told about the "in" removals before the "out" ones are processed.
                RaiseAfterRemoveParam(this._nmdfiIn, null, false);

                for (int i = 0; i < lsOutSelected.Count; i++)
                {
                    RemoveParam(lsOutSelected[i], _nmdfiOut);
                }
                RaiseAfterRemoveParam(this._nmdfiOut, null, false);

                EnableButtonsInGUI();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
        }

        /// <summary>
        /// Delete is enabled while at least one row is selected in either list.
        /// </summary>
        private void EnableButtonsInGUI()
        {
            pbDeleteParams.Enabled = lvFoundInParams.SelectedIndices.Count > 0
                                  || lvFoundOutParams.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// The second '|' field of the row's template is the ref-point name.
        /// </summary>
        private void RemoveParam(string sParamTemplate, nmDataFileInfo nmdfi)
        {
            String[] saParameters = sParamTemplate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            String sName = saParameters[1];

            RemoveParamByRefPointName(sName, nmdfi);
        }

        private void RemoveParamByRefPointName(string sRefPointName, nmDataFileInfo nmdfi)
        {
            nmFileParamInfo par2Remove = FindParameterByRefPointString(sRefPointName, nmdfi);
            RemoveParamByFileParamInfo(par2Remove, nmdfi);
        }
        /// <summary>
        /// Asks the host, then removes the parameter and its ref point. The parameter must exist
        /// and its ref point must be present, because the ref point's index is used for RemoveAt.
        /// </summary>
        private void RemoveParamByFileParamInfo(nmFileParamInfo param, nmDataFileInfo nmdfi)
        {
            if (!RaiseBeforeRemoveParam(nmdfi, param))
            {
                return;
            }

            // The parameter is removed before its ref point, so host handlers running afterwards
            // never see a parameter without a ref point.
            nmdfi.Params.Remove(param);

            nmRefPoint rp = nmdfi.RefPoints.Item(param.RefPointID);
            int iNumInArray = nmdfi.RefPoints.IndexOf(rp);
            nmdfi.RefPoints.RemoveAt(iNumInArray);
        }

        /// <summary>
        /// Batch removal with redraw off and a single After-remove notification at the end; returns
        /// true whenever it finishes.
        /// </summary>
        private bool RemoveParamsByFileParamsInfo(List<nmFileParamInfo> fpis, nmDataFileInfo nmdfi)
        {
            try
            {
                m_RedrawDriver.SetRedraw(false);
                for (int j = 0; j < fpis.Count; j++)
                {
                    RemoveParamByFileParamInfo(fpis[j], nmdfi);
                }

                RaiseAfterRemoveParam(nmdfi, null, false);
              
                EnableButtonsInGUI();
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
            }
            return true;
        }

        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            

        }

        /// <summary>
        /// Expands every node of the project tree.
        /// </summary>
        private void tsbExpandAll_Click(object sender, EventArgs e)
        {
            tvNXProjectTree.ExpandAll();
        }

        /// <summary>
        /// Collapses every node of the project tree.
        /// </summary>
        private void tsbCollapseAll_Click(object sender, EventArgs e)
        {
            tvNXProjectTree.CollapseAll();
        }

        /// <summary>
        /// Flips the dimension toggle itself, then rebuilds the tree from the cached document so
        /// dimensions appear or disappear without re-parsing or reloading.
        /// </summary>
        private void tsbShowDim_Click(object sender, EventArgs e)
        {
            tsbShowDim.Checked = !tsbShowDim.Checked;
            if (null != this._nmdfiInOut)
            {
                BuildTree(GetCashedContent(_nmdfiInOut.FileTempate), tvNXProjectTree);
                this.tbProjectName.Text = GetFullProjectName(GetCashedContent(_nmdfiInOut.FileTempate));
            }
        }

        /// <summary>
        /// Keeps the delete button in step with the selection; with exactly one row selected, the
        /// matching tree leaf is selected too.
        /// </summary>
        private void lvFoundInParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();
            if (lvFoundInParams.SelectedItems.Count != 1)
            {
                return;
            }
            SelectParamInTreeByListView(lvFoundInParams);
        }

        /// <summary>
        /// Finds the tree leaf whose template equals the row's trimmed template, then scrolls to it
        /// and selects it; nothing happens if none matches.
        /// </summary>
        private void SelectParamInTreeByListView(ListView lv)
        {
            string sParamTemplate = (string)lv.SelectedItems[0].Tag;
            TreeNode tn = FindTreeNodeByParamTemplate(sParamTemplate.Trim(), tvNXProjectTree.Nodes);
            if (null == tn)
            {
                return;
            }
            tn.EnsureVisible();
            tvNXProjectTree.SelectedNode = tn;

        }

        /// <summary>
        /// Depth-first search in node order that returns the first node whose ParamDesc template
        /// matches; untagged group nodes are searched through but never returned.
        /// </summary>
        private TreeNode FindTreeNodeByParamTemplate(string sparamTemplate, TreeNodeCollection Nodes)
        {


            foreach (TreeNode tn in Nodes)
            {
                if (tn.Tag != null && ((ParamDesc)tn.Tag).sTemplate == sparamTemplate)
                {
                    return tn;
                }
                TreeNode tnSearch = FindTreeNodeByParamTemplate(sparamTemplate, tn.Nodes);
                if (tnSearch != null)
                {
                    return tnSearch;
                }
            }
            return null;

        }

        /// <summary>
        /// Output-list counterpart of lvFoundInParams_ItemSelectionChanged.
        /// </summary>
        private void lvFoundOutParams_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableButtonsInGUI();
            if (lvFoundOutParams.SelectedItems.Count != 1)
            {
                return;
            }
            SelectParamInTreeByListView(lvFoundOutParams);
        }

        private void lvFoundInParams_Click(object sender, EventArgs e)
        {

        }

        private void pnlProjectSettings_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
