/*
 * Adds models to the open project and offers the tree, list and panel actions of the settings
 * control that edit it. The public add methods run their work on the UI thread through Invoke.
 * Each builds a model, registers its TCP connection once per unique ID, adds the model and
 * rebuilds the main tree between BeginUpdate and EndUpdate, then fills in files and parameters.
 * The other handlers refresh file templates, save and load the CPU node list with SOAP, and link
 * XML editor elements to parameters by their Separator. Right-button drags from the trees and list
 * are armed on mouse down and cleared on mouse up.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;

using Newtonsoft.Json;
using nmShared;
using nmProjInfo;
using lornetroProjTemplateType = nmProjInfo.iosoProjTemplateType;
using lornetroProjTemplateTreeNodeTag = nmProjSettings.nmProjSettingsAuto.iosoProjTemplateTreeNodeTag;
using lornetroProjTemplateHelper = nmProjInfo.iosoProjTemplateHelper;
using nmSharedConst;
using nmWinControls;
using nmTextView;
using nmGrid;
using nmMUI;
using ScintillaNET;
using nmProjSettings.plugins.FlowVision;
using nmOptimizerLib;
using System.Collections.Concurrent;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, IDetailControl
	{
        /// <summary>
        /// Builds a FlowVision model that starts from the given start file and uses a default TCP
        /// connection. It adds the model to the project, rebuilds the tree, then hands the model
        /// and the project path to FVXMLParamsList. The result is false only when
        /// AddFVlFilesAndParams fails. By then the model is already in the project.
        /// </summary>
        public bool AddFVModelFilesAndParamsSafe(string sPathToFVProject, string sPathToFVStartFile)
        {
            nmModelInfo nm = new nmModelInfo();
            nm.Name = nmMUI.nmMUISupport.csModelNewFlowVisionCaption;
            nm.Description = nmMUI.nmMUISupport.cs_sFVDesc;
            nm.ModelTypeGuid = nmModelTypeGuides.flowVisionModel;
            // Takes a fresh project-wide ID, the same source that CreateDataFileByXmlAPI uses for
            // file IDs.
            nm.ID = m_ProjInfo.IdNew();
            lornetroTCPConnectionInfo tcpArg = lornetroTCPConnectionInfo.CreateDefault();
            // The connection's unique ID is both the model's reference and the key in
            // m_ProjInfo.Connections, so the two must come from the same tcpArg.
            nm.connectionSettingsUID = tcpArg.GetUniqID();
            nm.IP = tcpArg.IP;
            nm.Port = tcpArg.Port;
            nm.LocalPath = sPathToFVStartFile;
            nm.RunKeys = "";
            nm.ExeRunType = nmFileExeRunType.Local;
            nm.ShowGUI = false;
            nm.bTimeCalcTopLimit = false;

            InitDefaultModelTimeLimit(nm);

            nm.Completion = new nmModelCompletion();
            nm.Completion.Sign = nmModelCompletionSign.ContinuationIfMessage;

            // A connection already stored under this UID is reused, so models with equal
            // connection settings share one entry instead of adding a duplicate key.
            if (!m_ProjInfo.Connections.ContainsKey(nm.connectionSettingsUID))
            {
                m_ProjInfo.Connections.Add(nm.connectionSettingsUID, tcpArg);
            }
            m_ProjInfo.AddModel(nm, null);
            ProjInfoUpdateControls(true);
            // Stops tree repainting during the rebuild; the finally block below always calls the
            // matching EndUpdate.
            trvMain.BeginUpdate();

            nmTvMainHelper.Init(trvMain);
            nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true);

            // The try/finally makes EndUpdate run on the early false return and on any exception
            // from the parameter import.
            try
            {
                // The UI is bound to the new model before the files and parameters are read from
                // the FlowVision project.
                FVXMLParamsList.FillUI(nm);
                if (!FVXMLParamsList.AddFVlFilesAndParams(sPathToFVProject))
                {
                    return false;
                }
            }
            finally
            {
                trvMain.EndUpdate();
            }

            return true;
        }
        /// <summary>
        /// Builds a standard console-IO model for an optimizer task that is described through the
        /// XML API. The model points at the given folder and at the local machine on the project's
        /// default CPU master port. It then creates one input and one output data file, with a
        /// parameter per task input and per response. The result comes from AddDataFilesByXmlAPI,
        /// which always returns true, so the method returns true unless an exception is thrown.
        /// </summary>
        public bool AddModelAndParamsByXmlApiFilesSafe(string sPathToApiIOFolder, nmOptimizerLib.OptDataIn odiTask)
        {
            nmModelInfo nm = new nmModelInfo();
            nm.Name = "Model";
            nm.Description = "";
            nm.ModelTypeGuid = nmModelTypeGuides.standartModel;
            nm.ID = m_ProjInfo.IdNew();
            nm.IP = nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP;
            nm.Port = m_ProjInfo.CPUMasterNodeDefPortVal;
            nm.LocalPath = sPathToApiIOFolder;
            nm.RunKeys = "";
            nm.ExeRunType = nmFileExeRunType.CosoleIO;
            nm.ShowGUI = false;
            nm.bTimeCalcTopLimit = false;

            InitDefaultModelTimeLimit(nm);

            nm.Completion = new nmModelCompletion();
            // The connection is built from the model's own IP and port rather than the defaults.
            // Every model added this way on the same port therefore gets the same UID and shares
            // one connection entry.
            lornetroTCPConnectionInfo tcpArg = new lornetroTCPConnectionInfo();
            tcpArg.IP = nm.IP;
            tcpArg.Port = nm.Port;

            nm.connectionSettingsUID = tcpArg.GetUniqID();
            if (!m_ProjInfo.Connections.ContainsKey(nm.connectionSettingsUID))
            {
                m_ProjInfo.Connections.Add(nm.connectionSettingsUID, tcpArg);
            }
            m_ProjInfo.AddModel(nm, null);
            ProjInfoUpdateControls(true);
            trvMain.BeginUpdate();

            nmTvMainHelper.Init(trvMain);
            nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true);

            try
            {
                if (!AddDataFilesByXmlAPI(odiTask, nm))
                {
                    return false;
                }
            }
            finally
            {
                trvMain.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Creates data files named "in" (In.dat) and "out" (Out.dat). Each template has one
        /// placeholder number per line, one line per task input or response. It then adds a
        /// line-addressed parameter for each line. Each file goes through
        /// SWEditor_hAfterAddDataFile before it joins the model's InFiles or OutFiles list.
        /// </summary>
        private bool AddDataFilesByXmlAPI(nmOptimizerLib.OptDataIn odiTask, nmModelInfo nmmi)
        {
            nmDataFileInfo inFile = null;
            nmDataFileInfo outFile = null;

            inFile = CreateDataFileByXmlAPI("in", "In.dat");
            SWEditor_hAfterAddDataFile(nmmi, true, inFile);
            nmmi.InFiles.Add(inFile);

            outFile = CreateDataFileByXmlAPI("out", "Out.dat");
            SWEditor_hAfterAddDataFile(nmmi, false, outFile);
            nmmi.OutFiles.Add(outFile);


            string sInText;
            string sOutText;
            sInText = "";
            for (int i = 0; i < odiTask.arrAnalysisInputs.Length; i++)
            {
                sInText += "123.1234\r\n";
            }

            inFile.FileTempate = sInText;
            // Rebuilds the file's line cache from the new template before any parameter is added
            // against those lines.
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(inFile);

            for (int i = 0; i < odiTask.arrAnalysisInputs.Length; i++)
            {
                // Parameter i reads field 0 at column 0 of line i, in flexible format with length
                // 10 and precision 6.
                nmFileParamInfo fileParam = FileParamInfoDefault();

                fileParam.PosType = nmFileParamPosType.SpecifyLineNum;
                fileParam.Format.FormatType = nmFileParamFormatType.Flexible;
                fileParam.Format.Length = 10;
                fileParam.Format.Precision = 6;
                fileParam.LineNumber = i;
                fileParam.FieldNumber = 0;
                fileParam.StartColumn = 0;
                fileParam.Separator = "[|#=";
                // Start marks the value as an input that is written into the file before a run.
                fileParam.Type = nmFileParamType.Start;
                // arrAnalysisInputNames is indexed in step with arrAnalysisInputs, so it needs at
                // least as many entries or an IndexOutOfRangeException is thrown.
                fileParam.Name = odiTask.arrAnalysisInputNames[i];
                // The starting value is the input's lower bound, formatted with the current
                // culture by ToString.
                fileParam.PredefinedValue = odiTask.arrAnalysisInputs[i].dLower.ToString();

                m_ProjInfo.AddFileParam(inFile, fileParam);
            }


           
            sOutText = "";
            // Same layout for responses: one placeholder line per response, and parameter i reads
            // line i.
            for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
            {
                sOutText += "123.1234\r\n";
            }



            outFile.FileTempate = sOutText;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(outFile);

            for (int i = 0; i < odiTask.arrAnalysisResponses.Length; i++)
            {
                nmFileParamInfo fileParamOut = FileParamInfoDefault();

                fileParamOut.PosType = nmFileParamPosType.SpecifyLineNum;
                fileParamOut.Format.FormatType = nmFileParamFormatType.Flexible;
                fileParamOut.Format.Length = 10;
                fileParamOut.Format.Precision = 6;
                fileParamOut.LineNumber = i;
                fileParamOut.FieldNumber = 0;
                fileParamOut.StartColumn = 0;
                fileParamOut.Separator = "[|#=";
                // Response parameters are read back from the output file, so unlike inputs they
                // get no predefined value.
                fileParamOut.Type = nmFileParamType.Responce; ;
                fileParamOut.Name = odiTask.arrAnalysisResponseNames[i];
                m_ProjInfo.AddFileParam(outFile, fileParamOut);
            }

            return true;
        }

        /// <summary>
        /// Returns an ANSI, ASCII-format data file with a fresh project ID and an empty template.
        /// LocalPath is the bare file name as passed; the caller fills the template.
        /// </summary>
        private nmDataFileInfo CreateDataFileByXmlAPI(string sName, string sFullFileName)
        {
            nmDataFileInfo df = new nmDataFileInfo();
            df.Encoding = nmFileEncoding.ANSI;
            df.LocalPath = sFullFileName;
            df.Name = sName;
            df.FileFormat = nmDataFileFormat.Ascii;
            df.ID = m_ProjInfo.IdNew();
            df.FileTempate = "";
            return df;
        }


        /// <summary>
        /// Callable from any thread. Control.Invoke runs the Safe method on the control's UI
        /// thread, blocks until it finishes and unboxes its bool result.
        /// </summary>
        public bool AddModelAndParamsByXmlApiFiles(string sPathToApiIOFolder, nmOptimizerLib.OptDataIn odiTask)
        {
            object[] vArg = { sPathToApiIOFolder, odiTask };
            return (bool)this.Invoke(new AddModelAndParamsByXmlApiFilesDelegate(AddModelAndParamsByXmlApiFilesSafe), vArg);
        }
        /// <summary>
        /// Thread-marshalling wrapper for the FlowVision import, the same as the XML API wrapper
        /// above.
        /// </summary>
        public bool AddFVModelFilesAndParams(string sPathToFVProject, string sPathToFVStartFile)
        {
            object[] vArg = { sPathToFVProject, sPathToFVStartFile };
            return (bool)this.Invoke(new AddFVModelFilesAndParamsDelegate(AddFVModelFilesAndParamsSafe), vArg);
        }
        /// <summary>
        /// Re-reads the selected data file through m_ProjInfo.FileLoad and checks the new content
        /// against the file's existing parameters. Only if the check passes does the content become
        /// the file's template. The selected node's parent is the model node, and its Tag holds the
        /// file ID as a uint.
        /// </summary>
        private void mniTvNodeUpdateTempateContent_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = trvMain.SelectedNode;

                string sContent = "";
                nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, node.Parent);

                // Input files and transfer files live in InFiles; every other file node is looked
                // up in OutFiles.
                nmDataFileInfo di = (nmTvMainHelper.IsFileDatIn(node) || nmTvMainHelper.IsTransferFile(node) ? nmmi.InFiles : nmmi.OutFiles).GetItem((uint)node.Tag);

                bool bVPOpenOK = m_ProjInfo.FileLoad(nmmi, di, this, out sContent);

                bool bGoodTemplate = false;

                // Only ASCII and XML files are checked. Any other format leaves bGoodTemplate
                // false, so the template is left unchanged.
                if (bVPOpenOK && di.FileFormat == nmDataFileFormat.Ascii)
                {
                    bGoodTemplate = m_ProjInfo.ParamsFromFileTextCheck(nmmi, di, sContent);
                }
                if (bVPOpenOK && di.FileFormat == nmDataFileFormat.Xml)
                {
                    bGoodTemplate = m_ProjInfo.ParamsFromFileXMLTextCheck(nmmi, di, sContent);
                }

                // On success the template is replaced and the line cache is rebuilt before the
                // tree is redrawn and the change is reported.
                if (bGoodTemplate)
                {
                    di.FileTempate = sContent;
                    nmProjInfoHelper.UpdateDataFileInfoLinesCash(di);
                    UpdateTree(trvMain, true);
                    ProjInfoChangedInternal();
                }

            }
            catch (Exception Ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeUpdateTempateContent_Click", Ex, true); }
        }

        private void trvMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ShowCurrentProjElemProps();
        }


        /// <summary>
        /// Writes the project's CPU node list (_alCPUArr) to a user-chosen file with SoapFormatter.
        /// The dialog starts in the local node presets folder. Cancel does nothing, and I/O or
        /// serialization errors are shown in a message box.
        /// </summary>
        private void pbSaveCPUProfile_Click(object sender, EventArgs e)
        {
            saveFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_NodesProfileFileFilter;
            saveFileDialog.InitialDirectory = nmGetAdditionalFilePath.GetLocalCalcNodePresetsFolder();

	        if(DialogResult.OK != saveFileDialog.ShowDialog(this))
	        {
		        return;
	        }

	        try
	        {
		        using (Stream stream = File.Create(saveFileDialog.FileName))
		        {
			        SoapFormatter sfSoapFormatter = new SoapFormatter();

			        sfSoapFormatter.Serialize(stream, m_ProjInfo._alCPUArr);

			        stream.Flush();
			        stream.Close();
		        }
	        }
	        catch(Exception ex)
	        {
		        nmMessageBox.ShowError(this, ex.Message);
	        }	
        }

        /// <summary>
        /// Replaces _alCPUArr entirely with the list read from a chosen SOAP file, then refreshes
        /// the CPU list view. CpuProfileBinder is set as the formatter's Binder, which decides the
        /// types that names in the file resolve to. A file whose root is not an ArrayList throws an
        /// InvalidCastException, which is shown as an error.
        /// </summary>
        private void pbLoadCPUProfile_Click(object sender, EventArgs e)
        {
            openFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_NodesProfileFileFilter;
            openFileDialog.InitialDirectory = nmGetAdditionalFilePath.GetLocalCalcNodePresetsFolder();

	        if(DialogResult.OK != openFileDialog.ShowDialog(this))
	        {
		        return;
	        }

	        try
	        {
		        using(Stream stream = File.OpenRead(openFileDialog.FileName))
		        {
			        stream.Position = 0;
			        SoapFormatter sfSoapFormatter = new SoapFormatter();
			        sfSoapFormatter.Binder = new CpuProfileBinder();

			        m_ProjInfo._alCPUArr = (ArrayList)sfSoapFormatter.Deserialize(stream);

			        stream.Close();
		        }

		        FillCpuListIfSelected();
	        }
	        catch(Exception ex)
	        {
		        nmMessageBox.ShowError(this, ex.Message);
	        }	
        }

        /// <summary>
        /// Shows the login dialog modally and ignores its result.
        /// </summary>
        private void pbAgentSettingsChangePassword_Click(object sender, EventArgs e)
        {
            using(dlgLogin dlg = new dlgLogin())
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the model import form with the current project as its target, after
        /// CheckBeforeChangeProjSettings(false) allows the change. Controls and the tree are
        /// refreshed only when the form returns OK. Refresh failures are logged under the " 1" tag
        /// and all other failures under " 2".
        /// </summary>
        private void mniTvNodeModelImport_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CheckBeforeChangeProjSettings(false)) return;

                frmModelImport fMod = new frmModelImport();
                fMod.Imglist = this.ImageListMain;
                fMod.ProjInfoTarget = m_ProjInfo;

                if (System.Windows.Forms.DialogResult.OK != fMod.ShowDialog(this))
                {
                    return;
                }
                try
                {
                    ProjInfoUpdateControls(true);
                    nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true);
                }
                catch (Exception ex1)
                {
                    nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelImport_Click 1", ex1, true);
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelImport_Click 2", ex, true);
            }
        }

        /// <summary>
        /// Test-runs the model of the selected node. ToModelInfo returns null for a node that is
        /// not a model, and then nothing happens.
        /// </summary>
        private void mniTvNodeModelRun_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = trvMain.SelectedNode;

                nmModelInfo nm = nmTvMainHelper.ToModelInfo(m_ProjInfo, node);
                if (nm == null) return;

                nm.TestRun(null, true, false);
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelRun_Click", ex, true);
            }
        }

        /// <summary>
        /// Called when a parameter is created from an XML element in the tree editor. It goes up
        /// from the selected node to its file and ignores files that are not in XML format.
        /// Parameters in input files become Start parameters; all others become Responce
        /// parameters.
        /// </summary>
        private void XMLTreeEditor_OnCreateXMLParam(
            string sParamName,
            string sXPathExpr,
            string sSampleValue)
        {
            TreeNode tn = TvNodeChainToFileFromSelectedNode();
            nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, tn);
            if (fileInfo == null) return;

            if (fileInfo.FileFormat != nmDataFileFormat.Xml) return;

            // The format is guessed from the sample value under the current culture. For example,
            // a date-like sample detected as DateTime is stored as UnicodeString instead.
            nmFileParamFormatType defaultFormat = nmFileTypeDetector.FileParamTypeDetect(sSampleValue, System.Globalization.CultureInfo.CurrentCulture);
            if (nmFileParamFormatType.DateTime == defaultFormat)
                defaultFormat = nmFileParamFormatType.UnicodeString; // XML Date only to UnicodeString conversion

	        this.FtAddXMLParam(
                nmTvMainHelper.IsFileDatIn(tn) ? nmFileParamType.Start : nmFileParamType.Responce,
                defaultFormat,
                sParamName,
                sXPathExpr,
                sSampleValue
                );
        }

        /// <summary>
        /// Fills the current-element labels for an XML parameter, adding its Separator in
        /// parentheses. A null parameter switches the labels to the no-selection state.
        /// </summary>
        private void lblFileTemplateCurElemInfoSetTextForXml(nmFileParamInfo p)
        {
            if (p == null)
            {
                this.lblFileTemplateCurElemUpdate_NoItemSelected();
                return;
            }
            this.lblFileTemplateCurElemName.Text = m_ProjInfo.ParamGetDisplayName(p);
            this.lblFileTemplateCurElemInfo.Text = getFileTemplateCurElemInfoParamString(null, p) + " (" + p.Separator + ")";
        }

        /// <summary>
        /// On hover, searches the selected file's parameters in order for the first whose Separator
        /// equals the hovered element string and shows it. A null element, a node that is not a
        /// file, or no match all show the no-selection state.
        /// </summary>
        private void XMLTreeEditor_MouseGoingThroughElem(object sender, string selectedElem)
        {
            if (selectedElem != null)
            {
                nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, trvMain.SelectedNode);
                if (fileInfo != null)
                {
                    foreach (nmFileParamInfo p in fileInfo.Params)
                    {
                        if (p.Separator == selectedElem)
                        {
                            lblFileTemplateCurElemInfoSetTextForXml(p);
                            return;
                        }
                    }
                }
            }
            this.lblFileTemplateCurElemUpdate_NoItemSelected();
        }

        /// <summary>
        /// Selects the tree node of the first parameter whose Separator matches the element chosen
        /// in the XML editor. If nothing matches, the tree is left as it is.
        /// </summary>
        private void XMLTreeEditor_SelectionChanged(object sender, string selectedElem)
        {
            // XMLTreeEditor_SelectionChanged_InProcess is raised around the tree selection change
            // below, so this handler does nothing if it is re-entered while that change runs.
            if (XMLTreeEditor_SelectionChanged_InProcess) return;

            if (selectedElem != null)
            {
                nmDataFileInfo fileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, trvMain.SelectedNode);
                if (fileInfo != null)
                {
                    foreach (nmFileParamInfo p in fileInfo.Params)
                    {
                        if (p.Separator == selectedElem)
                        {
                            XMLTreeEditor_SelectionChanged_InProcess = true;
                            trvMain.SelectedNode = nmTvMainHelper.Find(m_ProjInfo, trvMain, p);
                            XMLTreeEditor_SelectionChanged_InProcess = false;
                            // The view-changed notice is fired only when no wait dialog is open.
                            if (this.m_waitDlg == null)
                            {
                                this.FireProjViewChanged();
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the free templates tree by resizing pnlTemplates and trvMain. Hiding
        /// stores the tree's height in _elemHeight2, and showing gives that height back. For
        /// example, with a 20 px header and a 120 px tree, hiding sets the panel to 20 and grows
        /// trvMain by 120; showing sets the panel to 140 and shrinks trvMain by 120.
        /// </summary>
        private void TemplatesVisible(bool show)
        {
            Control ctrlVisible = this.trvTemplates;
            PictureBox picFT = this.picFreeTemplatesShowHide;
            _visibleTemplates = ctrlVisible.Visible = show;
            // The splitter between the two template areas works only while both this tree and the
            // model types list are visible.
            this.splitterModelTemplates.Enabled = (show && this.lvModelTypes.Visible);

            if (show)
            {
                picFT.Image = Properties.Resources.up; 
                this.pnlTemplates.Height = this.pnlTemplatesShowHide.Height + _elemHeight2;
                this.trvMain.Height = this.trvMain.Height - _elemHeight2;
            }
            else
            {
                picFT.Image = Properties.Resources.down !=null ? Properties.Resources.down : null;
                _elemHeight2 = ctrlVisible.Height;
                this.pnlTemplates.Height = this.pnlTemplatesShowHide.Height;
                this.trvMain.Height = this.trvMain.Height + ctrlVisible.Height;
            }
            this.splitterTrMainAndTemplates.Enabled = (this.lvModelTypes.Visible || this.trvTemplates.Visible);
        }

        /// <summary>
        /// Shows or hides the model types list by moving _elemHeight1 between it and
        /// pnlTrMainTrTemplates. Showing shrinks the panel by that amount and hiding grows it.
        /// </summary>
        private void ModelTemplatesVisible(bool show)
        {
            Control ctrlVisible = this.lvModelTypes;
            PictureBox picMT = this.picModelTemplatesShowHide;

            _visibleModelTypes = ctrlVisible.Visible = show;
            this.splitterModelTemplates.Enabled = show;

            if (show)
            {
                picMT.Image = Properties.Resources.up; 
                this.pnlTrMainTrTemplates.Height = this.pnlTrMainTrTemplates.Height - _elemHeight1;
            }
            else
            {
                picMT.Image = Properties.Resources.down != null ? Properties.Resources.down : null;
                // The height is saved only when it is positive, so hiding a list that has already
                // collapsed keeps the last real height for the next show.
                if (ctrlVisible.Height > 0)
                {
                    _elemHeight1 = ctrlVisible.Height;
                }
                this.pnlTrMainTrTemplates.Height = this.pnlTrMainTrTemplates.Height + _elemHeight1;
            }

            this.splitterTrMainAndTemplates.Enabled = (this.lvModelTypes.Visible || this.trvTemplates.Visible);
        }


        private void picFreeTemplatesShowHide_Click(object sender, EventArgs e)
        {
            this.TemplatesVisible(!trvTemplates.Visible);
        }

        private void picModelTemplatesShowHide_Click(object sender, EventArgs e)
        {
            this.ModelTemplatesVisible(!lvModelTypes.Visible);
        }

        /// <summary>
        /// While the templates tree is hidden, the panel height is rebuilt from the mouse Y
        /// recorded during the move, plus the splitter height, the header height and 1. For
        /// example, Y 300 with a 3 px splitter and a 20 px header gives 324. The templates panel
        /// stays collapsed to its header.
        /// </summary>
        private void splitterTrMainAndTemplates_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (!this.trvTemplates.Visible)
            {
                this.pnlTrMainTrTemplates.Height = _splitPos2 + splitterTrMainAndTemplates.Height + this.pnlTemplatesShowHide.Height+1;
                this.pnlTemplates.Height = this.pnlTemplatesShowHide.Height;
            }
            _splitPos = splitterTrMainAndTemplates.SplitPosition;
        }

        private void splitterTrMainAndTemplates_SplitterMoving(object sender, SplitterEventArgs e)
        {
            // Records the drag position relative to pnlTrMainTrTemplates for the SplitterMoved
            // handler to use.
            _splitPos2 = this.pnlTrMainTrTemplates.PointToClient(Control.MousePosition).Y;
        }


        /// <summary>
        /// Any click on a node selects it, but only a right-button press arms that node for
        /// dragging. The field is cleared first, so a click on empty space or with the left button
        /// disarms it.
        /// </summary>
        void trvTemplates_MouseDown(object sender, MouseEventArgs e)
        {
            this._curDragNode_trvTemplates = null;
            TreeViewHitTestInfo hitTestInfo = trvTemplates.HitTest(new Point(e.X, e.Y));
            if (hitTestInfo.Node == null) return;

            trvTemplates.SelectedNode = hitTestInfo.Node;

            if ((e.Button & MouseButtons.Right) != MouseButtons.Right) return;

            this._curDragNode_trvTemplates = hitTestInfo.Node;
        }
        void trvTemplates_MouseUp(object sender, MouseEventArgs e)
        {
            // Disarms the drag so that moving the mouse after the button is released starts
            // nothing.
            this._curDragNode_trvTemplates = null;
        }


        /// <summary>
        /// Starts a right-button drag from the main tree, once a drag node has been armed. The drag
        /// payload is a template built from copies of the selected item. The root gives a copy of
        /// the whole project. A model gives that model with its connection, and an exe node gives
        /// its model with no data files, named after the exe file. A data file gives that file
        /// inside a new empty model. Any other node starts no drag.
        /// </summary>
        void trvMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._curDragNode_trvMain == null || ((e.Button & MouseButtons.Right) != MouseButtons.Right)) return;

            nmProjInfo.iosoProjTemplateData prj = new nmProjInfo.iosoProjTemplateData();
            prj.Source = "trvMain";

            TreeNode curNode = trvMain.SelectedNode;
            trvMain.SelectedNode = curNode;

            if (nmTvMainHelper.IsRoot(curNode))
            {
                prj.Type = lornetroProjTemplateType.frmNuMetaDox;
                prj.Project = m_ProjInfo.CreateCopy();
            }
            else if (nmTvMainHelper.IsModel(curNode))
            {
                prj.Type = lornetroProjTemplateType.nmModelInfo;
                nmModelInfo modelForTemplate = nmTvMainHelper.ToModelInfo(m_ProjInfo, curNode).CreateCopy(null);
                prj.Project.Name = modelForTemplate.Name;
                prj.Project.Description = modelForTemplate.Description;
                // The connection is passed only when the template project does not already hold
                // that UID. The lookup in m_ProjInfo.Connections expects the UID to exist there.
                prj.Project.AddModel(modelForTemplate, prj.Project.Connections.ContainsKey(modelForTemplate.connectionSettingsUID) ? null : m_ProjInfo.Connections[modelForTemplate.connectionSettingsUID]);
                // For Python models, each parameter ID is mapped to a string ID in
                // _stringIDStorage. Inputs are resolved through their transfer base source and
                // outputs through the parameter itself. Variable inputs take their current
                // predefined value, looked up by RefID, as defaultValue on the copy.
                if (modelForTemplate.ModelTypeGuid == nmModelTypeGuides.PYTHONModel || modelForTemplate.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                {
                    // this one is for python
                    nmTmpProjInfo tempPrms = m_ProjInfo.GetPredefinedValues(true);
                    // change ids to strings from parameters infos
                    foreach (nmDataFileInfo fileInfo in modelForTemplate.InFiles)
                    {
                        foreach (nmFileParamInfo param in fileInfo.Params)
                        {
                            string strID = m_ProjInfo.GetStringID(m_ProjInfo.getTransferBaseSource(param));
                            prj.Project._stringIDStorage.Add(param.ID, strID);
                            if (param.Type == nmFileParamType.Variable)
                                param.defaultValue = nmProjInfoCls.GetParamValueByID(tempPrms, param.RefID);
                        }
                    }
                    foreach (nmDataFileInfo fileInfo in modelForTemplate.OutFiles)
                    {
                        foreach (nmFileParamInfo param in fileInfo.Params)
                        {
                            string strID = m_ProjInfo.GetStringID(param);
                            prj.Project._stringIDStorage.Add(param.ID, strID);
                        }
                    }
                }
            }
            else if (nmTvMainHelper.IsFileExe(curNode))
            {
                prj.Type = lornetroProjTemplateType.nmFileExeInfo;
                nmModelInfo modelForTemplate = nmTvMainHelper.ToModelInfo(m_ProjInfo, curNode).CreateCopy(null);
                modelForTemplate.InFiles.Clear();
                modelForTemplate.OutFiles.Clear();

                prj.Project.Name = Path.GetFileName(modelForTemplate.LocalPath);
                prj.Project.Description = modelForTemplate.Description;
                prj.Project.AddModel(modelForTemplate, prj.Project.Connections.ContainsKey(modelForTemplate.connectionSettingsUID) ? null : m_ProjInfo.Connections[modelForTemplate.connectionSettingsUID]);
            }
            else if (nmTvMainHelper.IsFileDatIn(curNode))
            {
                prj.Type = lornetroProjTemplateType.nmDataFileInfoDatIn;
                nmDataFileInfo fileForTemplate = nmTvMainHelper.ToFileInfo(m_ProjInfo, curNode).CreateCopy();
                prj.Project.Name = fileForTemplate.Name;
                prj.Project.Description = fileForTemplate.LocalPath;
                nmModelInfo modelForFile = prj.Project.Models.AddNew();
                modelForFile.InFiles.Add(fileForTemplate);
            }
            else if (nmTvMainHelper.IsFileDatOut(curNode))
            {
                prj.Type = lornetroProjTemplateType.nmDataFileInfoDatOut;
                nmDataFileInfo fileForTemplate = nmTvMainHelper.ToFileInfo(m_ProjInfo, curNode).CreateCopy();
                prj.Project.Name = fileForTemplate.Name;
                prj.Project.Description = fileForTemplate.LocalPath;
                nmModelInfo modelForFile = prj.Project.Models.AddNew();
                modelForFile.OutFiles.Add(fileForTemplate);
            }
            else
            {
                return;
            }

            // The drop side has to ask for the same format name. DoDragDrop blocks until the drop
            // ends, and the armed node is then cleared so that later moves do not drag again.
            DataObject dragData = new DataObject("LORNETRO_Proj_Template", prj);
            trvMain.DoDragDrop(dragData, DragDropEffects.All);

            _curDragNode_trvMain = null;
        }

        /// <summary>
        /// Starts a right-button drag from the templates tree. A node with a null Tag is dragged
        /// with empty template data. A Tag of another type, or one with an empty DataLocation,
        /// starts no drag.
        /// </summary>
        void trvTemplates_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) != MouseButtons.Right) return;
            if (_curDragNode_trvTemplates == null) return;

            nmProjInfo.iosoProjTemplateData prj = new nmProjInfo.iosoProjTemplateData();
            prj.Source = "trvTemplates";

            if (_curDragNode_trvTemplates.Tag != null)
            {
                if (!(_curDragNode_trvTemplates.Tag is lornetroProjTemplateTreeNodeTag)) return;
            
                lornetroProjTemplateTreeNodeTag templateTag = (lornetroProjTemplateTreeNodeTag)_curDragNode_trvTemplates.Tag;
                if (String.IsNullOrEmpty(templateTag.Info.DataLocation))
                {
                    // drag and drop simple node
                    return;
                }

                prj.Type = templateTag.Info.Type;
                // For types other than lornetroProject, the template project is loaded from
                // DataLocation when the tag has none or the cached one has no models, and it is
                // cached in the tag. A failed load cancels the drag.
                if (templateTag.Info.Type != lornetroProjTemplateType.lornetroProject)
                {
                    // drag and drop project or model
                    if (templateTag.Project == null || templateTag.Project.Models.Count == 0)
                    {
                        templateTag.Project = lornetroProjTemplateHelper.LoadTemplateProject(templateTag.Info.Type, templateTag.Info.DataLocation);
                        if (templateTag.Project == null)
                        {
                            // drag and drop template project info not supported
                            return;
                        }
                    }
                }
                // prj.Project is the project cached in the tag, so the new name and the cleared
                // SafeFiles lists also remain on the cached project.
                prj.Project = templateTag.Project;
                prj.Project.Name = _curDragNode_trvTemplates.Text;

                foreach (nmModelInfo m in prj.Project.Models)
                {
                    m.SafeFiles = new nmModelSafeFileInfo[0];
                }
            }

            DataObject dragData = new DataObject("LORNETRO_Proj_Template", prj);
            trvTemplates.DoDragDrop(dragData, DragDropEffects.All);

            _curDragNode_trvTemplates = null;
        }

        /// <summary>
        /// Same arming rule as the templates tree: any click selects the item, but only a
        /// right-button press records it for dragging.
        /// </summary>
        void lvModelTypes_MouseDown(object sender, MouseEventArgs e)
        {
            this._curDragItem_lvModelTypes = null;
            ListViewHitTestInfo info = lvModelTypes.HitTest(new Point(e.X, e.Y));
            if (info.Item == null) return;

            info.Item.Selected = true;

            if ((e.Button & MouseButtons.Right) != MouseButtons.Right) return;

            this._curDragItem_lvModelTypes = info.Item;
        }
        /// <summary>
        /// Disarms the list item drag when the button is released.
        /// </summary>
        void lvModelTypes_MouseUp(object sender, MouseEventArgs e)
        {
            this._curDragItem_lvModelTypes = null;
        }
    }
}
