/*
 * Moves parameter settings between parameter-info objects and their editing dialogs, and adds or
 * edits models in the project tree of a WinForms settings control. Each FromInfo method fills a
 * dialog either with fresh defaults (a new project ID and a generated name) or with an existing
 * info's values, and each ToInfo method copies the edited values back, turning a reference-point
 * array index into an ID through the data file node. ModelAdd and ModelProperties first pass
 * CheckBeforeChangeProjSettings. They then reshow a modal dlgModelNew until its input passes the
 * port and duplicate checks, write the result into an nmModelInfo and adjust the tree nodes. Both
 * turn the locator off at the start and turn it back on in finally, but only when the CPU tab is
 * selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;

using nmShared;
using nmSharedConst;
using nmGrid;
using nmProjInfo;
using nmProjSettings.plm;
using nmProjSettings.plugins.PYTHON;
using nmTextView;
using System.Windows.Controls;
using System.Xml.Linq;
using iosoLog;
using nmNetworkTools;
using nmMUI;
using nmWinControls;


namespace nmProjSettings
{
	public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, IDetailControl
    {
        public ImageList ImageListMain
        {
            get { return imgListMain; }
        }

        public nmTextViewer FileText 
        {
            get { return dfFileText;  } 
        }
		 
        /// <summary>
        /// Fills the XML output-parameter dialog. A null info gives defaults: a new project ID,
        /// float format, a name generated for that type and format, an empty description and XPath,
        /// and RefID 0. Otherwise the values are copied from the info, and mnfpType is not read.
        /// </summary>
        protected void dlgOutXMLParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgOutParamXML dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.fptFloat;                
                // ParamNameNew receives dlg.ParamTypeFormat, so the format must be set on the line
                // above before the name is generated.
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.XPath = "";
                dlg.ParamType = mnfpType;

                dlg.ParamTypeFormatLeadingPlus = false;
                dlg.ParamTypeFormatLeftJustify = false;
                dlg.ParamTypeFormatPrecision = 0;
            }
            else
            {
                dlg.ParamType = nmfpi.Type;

                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;

                // The name is read through m_ProjInfo.ParamGetName rather than straight from
                // nmfpi.Name.
                dlg.ParamName = m_ProjInfo.ParamGetName(nmfpi);
                dlg.ParamDesc = nmfpi.Description;
                // For XML parameters the XPath is kept in the info's Separator field.
                dlg.XPath = nmfpi.Separator;
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;

                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
            }
        }
        /// <summary>
        /// Copies every edited field of an output-parameter dialog into nmfpi. A null dlg leaves
        /// the info untouched, and nmfpi must be non-null whenever dlg is not. mnfpType is not
        /// read.
        /// </summary>
        protected void dlgOutParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgOutParamNew dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {		
   
                nmfpi.FieldNumber = dlg.ParamFieldNumber;
                
                nmfpi.LineNumber = dlg.ParamLineNumber;
                
                nmfpi.Name = dlg.ParamName;
                
                nmfpi.Description = dlg.ParamDesc;
                
                nmfpi.PosType = dlg.ParamPosType;

                // The reference point is looked up in the file info of ndDataFile by the dialog's
                // array index; when the lookup yields null, RefPointID becomes 0.
                nmRefPoint refPoint = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile).RefPoints.Item(dlg.ParamRefPointArrIndex);
                nmfpi.RefPointID = refPoint == null ? 0 : refPoint.ID;

                nmfpi.Separator = dlg.ParamSeparator;
                nmfpi.TrimField = dlg.ParamTrimField;

                nmfpi.StartColumn = dlg.ParamStartColumn;
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;

                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Length = dlg.ParamTypeFormatLength;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;

                // ID, Type and RefID come back from the dialog, which received them in FromInfo:
                // either a new ID or the existing one.
                nmfpi.ID = dlg.ParamID;
                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;

                // The default value is taken from the dialog into the info, and only when it
                // is a double or a string.
                if (dlg.InitValue != null)
                {
                    // Any other type leaves nmfpi.defaultValue as it was.
                    if ((dlg.InitValue is double) || (dlg.InitValue is string))
                    {
                        nmfpi.defaultValue = dlg.InitValue;
                    }
                }
            }
        }
        public void dlgOutParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgOutParamNew dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamFieldNumber = 0;
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamLineNumber = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.fptFloat;                
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.ParamPosType = nmFileParamPosType.fppRefPoint;
                dlg.ParamRefPointArrIndex = -1;
                dlg.ParamSeparator = "";
                dlg.ParamTrimField = true;
                dlg.ParamStartColumn = 0;
                dlg.ParamType = mnfpType;

                dlg.ParamTypeFormatLeadingPlus = false;
                dlg.ParamTypeFormatLeftJustify = false;
                dlg.ParamTypeFormatLength = 4;
                dlg.ParamTypeFormatPrecision = 0;
                // An empty string counts as a string, so dlgOutParamPropsToInfo will store it as
                // the default value.
                dlg.InitValue = "";
            }
            else
            {
                dlg.ParamType = nmfpi.Type;
                         
                dlg.ParamFieldNumber = nmfpi.FieldNumber;

                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;

                dlg.ParamLineNumber = nmfpi.LineNumber;
                dlg.ParamName = m_ProjInfo.ParamGetName(nmfpi);
                dlg.ParamDesc = nmfpi.Description;
                dlg.ParamPosType = nmfpi.PosType;
                dlg.ParamSeparator = nmfpi.Separator;
                dlg.ParamTrimField = nmfpi.TrimField;
                dlg.ParamStartColumn = nmfpi.StartColumn;
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;

                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatLength = nmfpi.Format.Length;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;

                dlg.InitValue = nmfpi.defaultValue;
            }
        }
        /// <summary>
        /// Same copy as dlgOutParamPropsToInfo but for text parameters. There is no TrimField or
        /// defaultValue here; PredefinedValue is copied instead. Name and description are written
        /// last, and a null dlg changes nothing.
        /// </summary>
        protected void dlgTextParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgTextParamNew dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                
                nmfpi.FieldNumber = dlg.ParamFieldNumber;
                
                nmfpi.LineNumber = dlg.ParamLineNumber;
                
                nmfpi.PosType = dlg.ParamPosType;

				nmRefPoint refPoint = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile).RefPoints.Item(dlg.ParamRefPointArrIndex);
				nmfpi.RefPointID	= refPoint == null ? 0 : refPoint.ID;
                nmfpi.Separator = dlg.ParamSeparator;
                
                nmfpi.StartColumn = dlg.ParamStartColumn;
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;

                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Length = dlg.ParamTypeFormatLength;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;

                nmfpi.ID = dlg.ParamID;
                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
                nmfpi.PredefinedValue = dlg.ParamPredefinedValue;

                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
            }
        }
        /// <summary>
        /// Fills a text-parameter dialog. The defaults use text format, reference-point positioning
        /// with index -1 and an empty predefined value, and no format length is set. Otherwise the
        /// values are copied from the info, with the name taken through ParamGetName.
        /// </summary>
        public void dlgTextParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgTextParamNew dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamFieldNumber = 0;
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;

                dlg.ParamLineNumber = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.fptText;
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.ParamPosType = nmFileParamPosType.fppRefPoint;
                dlg.ParamRefPointArrIndex = -1;
                dlg.ParamSeparator = "";
                dlg.ParamStartColumn = 0;
                dlg.ParamType = mnfpType;

                dlg.ParamTypeFormatLeadingPlus = false;
                dlg.ParamTypeFormatLeftJustify = false;
                dlg.ParamTypeFormatPrecision = 0;

                dlg.ParamPredefinedValue = "";
            }
            else
            {
                dlg.ParamType = nmfpi.Type;

                dlg.ParamFieldNumber = nmfpi.FieldNumber;

                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;

                dlg.ParamLineNumber = nmfpi.LineNumber;
                dlg.ParamName = m_ProjInfo.ParamGetName(nmfpi);
                dlg.ParamDesc = nmfpi.Description;
                dlg.ParamPosType = nmfpi.PosType;
                dlg.ParamSeparator = nmfpi.Separator;
                dlg.ParamStartColumn = nmfpi.StartColumn;
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;

                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;

                dlg.ParamPredefinedValue = nmfpi.PredefinedValue;
            }
        }

        /// <summary>
        /// Returns whether a settings change may go ahead. Password protection returns true at
        /// once, skipping the helper and the change notification. Otherwise the helper is asked
        /// with file saving on, and bCritical forces it to ignore the ability-to-change flag. On
        /// success a critical change also drops the current point of any open PLM table dialog,
        /// then ProjInfoChangedInternal is raised. bFileChanged is not used.
        /// </summary>
        protected bool	CheckBeforeChangeProjSettings(bool bCritical)
        {
            if (PasswordProtected)
            {
                return true;
            }
            bool bFileChanged;
            bool b = nmProjInfoHelper.CheckBeforeChangeProjSettings(m_ProjInfo, /*bWithFileSave: */ true, /*bForceIgnoreAbilityToChange: */ bCritical, out bFileChanged);
            if (b)
            {
                if (bCritical)
                {
                    // ActiveDialog is read through the type, not an instance, and is null when no
                    // PLM table dialog is open.
                    if (PlmTableDlg.ActiveDialog != null)
                    {
                        PlmTableDlg.ActiveDialog.DropCurrentPoint();
                    }
                }
                ProjInfoChangedInternal();
			}
			return b;
		}

        // **************************************************
        protected bool	ModelAdd(TreeNode	nd, nmModelInfo baseModel = null)
        {
			// Adds a model under nd, prefilled from baseModel through dlgModelPropsFromInfo. It
			// returns false when the check fails, the dialog is not confirmed with OK, the user
			// declines a question or AddModel refuses. An exception caught by the outer catch is
			// logged, and the method then still returns true.
			if (!CheckBeforeChangeProjSettings(true))
            {
				return false;
            }
            
            // Paired with LocatorOn in finally, which runs only when the CPU tab is selected.
            LocatorOff();
            // Stays 0 until the new model is registered; finally selects the node with this ID if
            // one is found.
            uint selectID = 0;
            try
            {
                trvMain.BeginUpdate(); // Чтобы предотвратить частые перерасчёты отображения узлов
                
                // The dialog shares _tcpAsyncRequest, whose requests are stopped after every
                // showing in the inner finally.
                using (var dlg = new dlgModelNew(_tcpAsyncRequest))
				{
					dlg.Text					= nmMUISupport.nmProjSettingsAutoModelProperties;
					dlg.ImageList				= imageListBig;
					dlg.ShowModelTypeSelectUI	= true;
					dlg.NonSTDModelPResent		= m_ProjInfo.Models.IsNonSTDModelPresent;
                    dlgModelPropsFromInfo(baseModel, dlg);

                    // Reshown until the port and duplicate checks below leave bEnd true.
                    bool bEnd = false;
					while (!bEnd)
                    {
                        try
                        {
                            DialogResult DlgRes = dlg.ShowDialog(this);
                            // Retry opens the connection editor, reloads connection names from the
                            // saved list and refreshes the CPU list. Because Retry is not OK, the
                            // check that follows then ends the method with false.
                            if (DialogResult.Retry == DlgRes)
                            {
                                new nmConnectionEditor().ShowDialog(this);
                                m_ProjInfo.ModelsProcesses.UpdateConnectionNames(lornetroConnectionInfoHelper.LoadList());
                                FillCpuListIfSelected();
                            }
                            if (DialogResult.OK != DlgRes)
                            {
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            // A dialog failure is reported to the user as an internal error, and
                            // the add is abandoned.
                            nmMessageBox.ShowError(this, nmMUISupport.csErrInternal, nmMUISupport.csErrInternalCaption);
                            return false;
                        }
                        finally
                        {
                            _tcpAsyncRequest.StopRequestsAndClearAllData();
                        }
                        // An .mxml or .acfg local path, in any letter case, means import instead
                        // of add. Its result is returned directly, while the outer finally still
                        // rebuilds the tree.
                        if (String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".mxml", true) == 0 ||
                            String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".acfg", true) == 0)
                        {

                            return ImportModelFromXml(dlg.ModelLocalPath);
                        }
                        bEnd = true;
						string errNameStr = "";
						// The model port must not clash with the GUI receive port or the default
						// CPU slave port; a clash shows the message and reshows the dialog.
						if (!nmMultiCPUHelper.IsNoIPConflictGUIModel(m_ProjInfo.iGUIRecivePort, dlg.ModelPort, m_ProjInfo.CPUSlaveNodeDefPortVal, out errNameStr))
						{
                            nmMessageBox.Show(this, errNameStr, nmMUISupport.csErrCaptionBadPortAlrUsed2, MessageBoxButtons.OK, MessageBoxIcon.Error);
							bEnd = false;
						}
                        else if (dlg.ModelType != nmModelTypeGuides.Loop)
                        {
  					        // Loop models skip this scan. A standard model whose local path
  					        // (case-insensitive) and IP match an existing model gets a warning; No
  					        // reopens the dialog, and Yes goes on to the remaining models, which
  					        // may ask again.
  					        foreach (nmModelInfo nmmiTemp in (CollectionBase)m_ProjInfo.Models)
                            {
                                if (String.Compare(nmmiTemp.LocalPath, dlg.ModelLocalPath, true) == 0)
								{
                                    if (nmmiTemp.IP == dlg.ModelIP)
                                    {
                                        if (dlg.ModelType != nmModelTypeGuides.IronPYTHONModel)
                                        {
                                            if (dlg.ModelType == nmModelTypeGuides.standartModel)
                                            {
                                                if (nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoModelАlreadyExistOnThisIP, nmmiTemp.IP, nmmiTemp.LocalPath, nmmiTemp.Name), nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                                {
                                                    bEnd = false;
													break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // These defaults stay as they are unless the model type is PYTHONModel.
                    string sSrcPython = "";

                    TypePythonCreation tcPython = TypePythonCreation.tpcLoadExist;
                    if (dlg.ModelType == nmModelTypeGuides.PYTHONModel)
                    {
                        // The Python file dialog repeats until SearchSrcUsage returns true. When
                        // it returns false, the user is told the source is already used: Yes asks
                        // for a file again, while No or Cancel end the add with false.
                        dlgGetPythonFileName dlgGetPython = new dlgGetPythonFileName();
                        dlgGetPython.ConnectionSettingUID = dlg.ModelConnectionInfo.GetUniqID();
                        dlgGetPython.IP = dlg.ModelIP;
                        bool bLoop = true;
                        while (bLoop)
                        {
                            if (dlgGetPython.ShowDialog(this) == DialogResult.Cancel)
                            {
                                return false;
                            }
                            else
                            {
                                if (nmPythonEditor.SearchSrcUsage(m_ProjInfo, 0, dlgGetPython.Path2Src))
                                {
                                    bLoop = false;
                                }
                                else
                                {
                                    if (nmMessageBox.Show(this, nmMUISupport.nmProjSettingsAutoModelSrcFileAlrUsed, nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        return false;
                                    }
                                }

                            }
                        }
                        tcPython = dlgGetPython.CreationType;
                        sSrcPython = dlgGetPython.Path2Src;
                    }
                    // The index chooses the node icon and, below, tells loop models apart.
                    int imageIndex = nmModelInfo.getModelImageIndex(dlg.ModelType);

					// AddChildUnique gives null when the name is taken. The user may then cancel,
					// or accept a node from TvNodeAddChild, whose text is copied back into
					// dlg.ModelName so the model info gets the same name.
					TreeNode ndModel = nmTvMainHelper.AddChildUnique(m_ProjInfo, nd, dlg.ModelName, nmProjInfoElemType.petModel, imageIndex);
					if (ndModel == null)
					{
						DialogResult DlgRes = nmMessageBox.Show(this,
							string.Format(nmMUISupport.nmProjSettingsAutoModelАlreadyExist, dlg.ModelName),
                            nmMUISupport.nmProjSettingsAutoModelAddCaption, 
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Question
							);
						if (DialogResult.Cancel == DlgRes)
						{
							return false;
						}
						else
						{
							ndModel = TvNodeAddChild(m_ProjInfo, trvMain, nd, dlg.ModelName, nmProjInfoElemType.petModel, imageIndex);
							dlg.ModelName = ndModel.Text;
							DlgRes = nmMessageBox.Show(this, 
                                string.Format(nmMUISupport.nmProjSettingsAutoModelIsAdded, ndModel.Text), 
                                nmMUISupport.nmProjSettingsAutoModelAddCaption, 
                                MessageBoxButtons.OK, MessageBoxIcon.Information
								);
						}
					}

                    // An exe child node is added except for ANSYS Linux models and loop icons. A
                    // bash model takes the pipeline name from its SSH task XML, or an empty name
                    // when that property is absent; every other type uses the file name of the
                    // local path.
                    if (dlg.ModelType != nmModelTypeGuides.ANSYSModelL64 &&
                        nmTvModelIcon.ciImgIndexLoop != imageIndex &&
                        nmTvModelIcon.ciImgIndexLoopBackAncor != imageIndex)
                    {
                        string sNoPathModelName = "";
                        if (dlg.ModelType == nmModelTypeGuides.bashModel)
                        {
                            nmModelInfo.CustomProperty appendData;
                            if (dlg.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out appendData))
                            {
                                var pippeline = sshScriptPippeline.CreateFromXmlString(appendData.value);
                                sNoPathModelName = pippeline.Name;
                            }
                        }
                        else
                        {
                            sNoPathModelName = Path.GetFileName(dlg.ModelLocalPath);
                        }
                        nmTvMainHelper.AddChildUnique(m_ProjInfo, ndModel, sNoPathModelName, nmProjInfoElemType.petDataFile, nmTvModelIcon.ciImgIndexFileExe);
                    }

                    ndModel.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Bold);
					
					// The new info gets a fresh project ID before the dialog values are written
					// into it.
					nmModelInfo nmmi = new nmModelInfo();
					nmmi.ID = m_ProjInfo.IdNew();
					dlgModelPropsToInfo(dlg, nmmi);
					
					// When the project refuses the model, the node just added is removed; finally
					// still rebuilds the tree.
					if (!m_ProjInfo.AddModel(nmmi))
					{
						ndModel.Remove();

						return false;
					}
					// The Tag ID links the tree node to its model info and is what finally uses to
					// reselect the node.
					ndModel.Tag = nmmi.ID;
					selectID = nmmi.ID;

                    // ANSYS Linux models get their children from the helper instead of the exe
                    // node skipped above.
                    if (dlg.ModelType == nmModelTypeGuides.ANSYSModelL64)
                    {
                        nmTvMainHelper.AddModelAnsysLinuxModel(m_ProjInfo, nmmi, ndModel);
                    }

                    // Approximation settings are applied first; the two standard data files are
                    // then added for IronPYTHON models only.
                    dlgModelApproximationPropsToInfo(dlg, nmmi, ndModel);
					AddStandartPythonDataFiles(nmmi, ndModel);
					
					// The source is loaded or created according to the creation type chosen in the
					// Python dialog; any other type does neither.
					if (dlg.ModelType == nmModelTypeGuides.PYTHONModel)
					{
						if (tcPython == TypePythonCreation.tpcLoadExist)
						{
							PythonEditor.LoadSource(sSrcPython, nmmi);
						}
						if (tcPython == TypePythonCreation.tpcCreateAndSaveNew)
						{
							PythonEditor.CreateSource(sSrcPython, nmmi);
						}
					}

					// DeployFilesBySSH returns at once unless the connection is remote.
					if (dlg.CopyLocal2Remote)
					{
						DeployFilesBySSH(dlg.ModelConnectionInfo, nmmi);
					}

					ProjInfoUpdateControls(true);
                }
            }
            catch (Exception ex)
            {
                // Logged, after which finally runs and the method returns true.
                SharedLog.AddToLog("nmProjSettingsAuto.ModelAdd", ex, true);
            }
            finally
            {                
                // Runs after every return above as well: the whole tree is reinitialised and
                // refilled, the BeginUpdate batch is closed, the new node is reselected and an
                // autosave is done if one is due.
                nmTvMainHelper.Init(trvMain);
                nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true);
                trvMain.EndUpdate();
                TreeNode nodeToSel = nmTvMainHelper.Find(trvMain.Nodes, selectID);
                if (nodeToSel != null)
                {
                    trvMain.SelectedNode = nodeToSel;
                }

                nmProjInfoCls.DoAutosaveIfNeed();

                if (tabMain.SelectedTab == tbpCPU)
                {
                    LocatorOn();
                }
            }
            return true;
        }


        /// <summary>
        /// Builds a blank UTF-8 iosoXML data file with a fresh ID, the given name, and no local
        /// path or template.
        /// </summary>
        private nmDataFileInfo CreateIronPytonDataFile(string sName)
        {
            nmDataFileInfo newAddedFile = new nmDataFileInfo();
            newAddedFile.Encoding = nmFileEncoding.UTF8;
            newAddedFile.FileFormat = nmDataFileFormat.iosoXML;
            newAddedFile.LocalPath = "";
            newAddedFile.Name = sName;
            newAddedFile.ID = m_ProjInfo.IdNew();
            newAddedFile.FileTempate = "";

            return newAddedFile;
        }

        /// <summary>
        /// Only IronPYTHON models get the "Input Data" and "Output Data" files under their node;
        /// for any other type this does nothing.
        /// </summary>
        private void AddStandartPythonDataFiles(nmModelInfo nmmi, TreeNode nodeModel)
        {
            if (nmmi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
            {
                DataFileAdd(nodeModel, CreateIronPytonDataFile("Input Data"), nmFileType.vtIn, "Input Data", nmDataFileFormat.iosoXML, false);
                DataFileAdd(nodeModel, CreateIronPytonDataFile("Output Data"), nmFileType.vtOut, "Output Data", nmDataFileFormat.iosoXML, false);
            }
        }

        /// <summary>
        /// For remote connections only, reads the local and remote work paths from the model's
        /// custom properties and shows the SSH deploy dialog modally; its result is not used.
        /// </summary>
        private void DeployFilesBySSH(IConnectionInfo ci, nmModelInfo mi)
		{
			if (ci.ConnectionMode != nmShared.IosoConnectionModes.Remote)
				return;

			string  fromFolder = "";
			fromFolder = mi.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
			string toFolder = "";
            toFolder = mi.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
			dlgSSHDeploy dlg = new dlgSSHDeploy();
			dlg.Connection = ci;
			dlg.FromFolder = fromFolder;
			dlg.ToFolder = toFolder;
			dlg.ShowDialog(this);
		}

        // ----------------------
        protected void ModelProperties(TreeNode nd)
        {
			// The check is not critical here, so an open PLM table dialog keeps its current point.
			if (!CheckBeforeChangeProjSettings(false))
            {
                return;
            }
            LocatorOff();
            
            nmModelInfo nmmi;
			try
			{
				// The dialog gets the password state, and the type selector is hidden below, so
				// the model type stays fixed.
				using (var dlg = new dlgModelNew(PasswordProtected, _tcpAsyncRequest))
				{
					dlg.ImageList = imageListBig;

					nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
					dlg.Text = nmMUISupport.nmProjSettingsAutoModelProperties;

					dlgModelPropsFromInfo(nmmi, dlg);
                    dlg.ShowModelTypeSelectUI = false;
					bool bEnd = false;
					while (!bEnd)
					{
                        try
                        {
                            DialogResult DlgRes = dlg.ShowDialog(this);
                            // Retry behaves as in ModelAdd: connections are edited and reloaded,
                            // then the method returns.
                            if (DialogResult.Retry == DlgRes)
                            {
                                new nmConnectionEditor().ShowDialog(this);
                                m_ProjInfo.ModelsProcesses.UpdateConnectionNames(lornetroConnectionInfoHelper.LoadList());
                                FillCpuListIfSelected();
                            }
                            if (DialogResult.OK != DlgRes)
                            {
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged, then rethrown wrapped; the outer catch logs them
                            // again.
                            nmProjInfoCls.AddToLog("nmProjSettingsAuto.ModelProperties", ex, true);
                            throw new Exception(ex.Message, ex);
                        }
                        finally
                        {
                            _tcpAsyncRequest.StopRequestsAndClearAllData();
                        }
                        if (String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".mxml", true) == 0 ||
                            String.Compare(Path.GetExtension(dlg.ModelLocalPath), ".acfg", true) == 0)
                        {
                            // In the properties dialog, choosing an .mxml or .acfg path replaces
                            // the model: the new one is imported, then the old one is removed
                            // (its node is found again, since the import rebuilds the tree); a
                            // refused question or failed import reopens the dialog with the old
                            // model still in the project.
                            if (DialogResult.Yes != nmMessageBox.ShowQuestionYesNo(nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ImportReplaceModelPropertiesDlgQuestion))
                                continue;
                            if (!ImportModelFromXml(dlg.ModelLocalPath))
                                continue;
                            ModelRemove(nmTvMainHelper.FindModel(m_ProjInfo, trvMain, nmmi.ID));
                            return;
                        }
                        bEnd = true;

						// Name and path are compared in upper case against every other model.
						string sname = dlg.ModelName;
						string sNameUpper = dlg.ModelName.ToUpper();
						string spathUpper = dlg.ModelLocalPath.ToUpper();

                        foreach (nmModelInfo nmmiTemp in (CollectionBase)m_ProjInfo.Models)
						{
							// Reference equality excludes the edited model itself, and IronPYTHON
							// models are not compared.
							if (!ReferenceEquals(nmmiTemp, nmmi))
							{
                                if (nmmiTemp.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel)
                                {
                                    // A duplicate name cannot be confirmed: an error is shown and
                                    // the dialog reopens.
                                    if (nmmiTemp.Name.ToUpper().Equals(sNameUpper))
                                    {
                                        nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoModelАlreadyExist, sname), nmMUISupport.nmProjSettingsAutoModelPropertiesCaption, MessageBoxButtons.OK, MessageBoxIcon.Error); ;
                                        bEnd = false;
                                        break;
                                    }
                                    // A matching path and IP only warns, and only unless both
                                    // models are CAPI models. The IP compared is the one already
                                    // stored in nmmi; No reopens the dialog.
                                    if (nmmi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel && nmmiTemp.LocalPath.ToUpper().Equals(spathUpper) && nmmiTemp.IP == nmmi.IP)
                                    {
                                        if (!iosoCAPIModelLibrary.IsCAPIModel(nmmi.ModelTypeGuid) || !iosoCAPIModelLibrary.IsCAPIModel(nmmiTemp.ModelTypeGuid))
                                        {
                                            if (nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoModelАlreadyExistOnThisIP, nmmiTemp.IP, nmmiTemp.LocalPath, nmmiTemp.Name), nmMUISupport.nmProjSettingsAutoModelAddCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                            {
                                                bEnd = false;
                                                break;
                                            }
                                        }
                                    }
                                }
							}
						}

						// Renaming runs only when the checks passed and the name changed.
						// Safe-file destinations that start with the old name have it replaced;
						// Cancel on the question reopens the dialog.
						if (bEnd && sname != nmmi.Name)
						{
							if (nmmi.SafeFiles != null && nmmi.SafeFiles.Length > 0)
							{
								bEnd = DialogResult.OK == nmMessageBox.ShowQuestionOkCancel("Обнаружены сохраняемые файлы для этой модели. В путь хранения входит имя модели. Заменить новым или отказаться от изменения имени модели?");
								if (bEnd)
								{
									foreach (nmModelSafeFileInfo item in nmmi.SafeFiles)
									{
										if (item.Destination.StartsWith(nmmi.Name, true, Thread.CurrentThread.CurrentCulture))
										{
                                            // With old name "M1" and new "M2", "M1\out.dat"
                                            // becomes "M2\out.dat"; the prefix match ignores case.
                                            item.Destination = sname + item.Destination.Substring(nmmi.Name.Length);
										}
									}
									nmModelSafeFileInfo.RenameModelSafeFiles(nmmi.Name, dlg.ModelName);
								}
							}
							// Crash-info entries are renamed whether or not the model has safe
							// files; this match is exact.
							foreach (nmCrashInfo item in m_ProjInfo.CrashInfoSettings.InfoList)
							{
								if (item.ModelName == nmmi.Name)
								{
									item.ModelName = sname;
								}
							}
                        }

					}

					// The values are written only after the loop has ended with bEnd true.
					dlgModelPropsToInfo(dlg, nmmi);
					dlgModelApproximationPropsToInfo(dlg, nmmi, nd);
					// The process entry is looked up by using the model's ID as a list index.
					m_ProjInfo.UpdateModelProcessBaseConnection(m_ProjInfo.ModelsProcesses.List[(int)nmmi.ID]);
					nd.Text = nmmi.Name;

                    // Loop models have no exe child. If no exe child is found, ndExe stays the
                    // model node itself, so the text set below lands on it.
                    if (nmTvModelIcon.ciImgIndexLoop != nd.ImageIndex && nmTvModelIcon.ciImgIndexLoopBackAncor != nd.ImageIndex)
                    {
                        TreeNode ndExe = nd;
                        foreach (TreeNode ndChild in nd.Nodes)
                        {
                            if (nmTvMainHelper.IsFileExe(ndChild))
                            {
                                ndExe = ndChild;
                                break;
                            }
                        }

                        if (dlg.ModelType == nmModelTypeGuides.bashModel)
                        {
                            nmModelInfo.CustomProperty xmlxCP;
                            if (dlg.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out xmlxCP))
                            {
                                var pippeline = sshScriptPippeline.CreateFromXmlString(xmlxCP.value);
                                ndExe.Text = pippeline.Name;
                            }
                        }
                        else
                        {
                            // ANSYS Linux nodes keep their text.
                            if (dlg.ModelType != nmModelTypeGuides.ANSYSModelL64)
                            {
                                ndExe.Text = Path.GetFileName(nmmi.LocalPath);
                            }
                        }
                        RefreshTemplateFileTextView(ndExe);
                    }

                    // When the dialog reports a changed local folder, every occurrence of the old
                    // local path is replaced by the new work path, case-sensitively. With old
                    // "C:\a" and new "D:\b", "C:\a\in.txt" becomes "D:\b\in.txt".
                    if (dlg.UpdateFilePathByLocalFolderNeed)
                    {
                        string localWorkPath = nmmi.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
                        string lastLocalPath = dlg.OldLocalPAth;
                        foreach (nmDataFileInfo file in nmmi.InFiles)
                        {
                            file.LocalPath = file.LocalPath.Replace(lastLocalPath, localWorkPath);
                        }
                        foreach (nmDataFileInfo file in nmmi.OutFiles)
                        {
                            file.LocalPath = file.LocalPath.Replace(lastLocalPath, localWorkPath);
                        }
                        foreach (nmModelSafeFileInfo file in nmmi.SafeFiles)
                        {
                            file.Source = file.Source.Replace(lastLocalPath, localWorkPath);
                        }
                    }

					// Unlike ModelAdd, the tree is not rebuilt here, and autosave runs only on
					// success.
					ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();

				}

				return;
            }
            catch (Exception ex)
            {
                // Logged only; finally still restores the locator.
                SharedLog.AddToLog("nmProjSettingsAuto.ModelProperties", ex, true);
			}
            finally
            {
                if (tabMain.SelectedTab == tbpCPU)
                {
                    LocatorOn();
                }
            }
        }
	}
}
