using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using System.Runtime.Serialization.Formatters;

using System.IO.Ports;
using nmTextView;

using System.Linq;
using System.Runtime.Serialization.Formatters.Soap;
using nmProjInfo;

using nmMUI;
using nmOptimizerLib;
using nmWinControls;
using nmShared;
using nmSharedConst;
using static nmMUI.nmMUISupport;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
#if false // these members are built from their series A version (in nmProjSettingsAuto.FileParamAdd.cs); only the ones outside #if false are built
		/// <summary>
		/// Removes a data file from its model and the tree. It returns false, with nothing changed,
		/// when the user declines the formula prompt, when CheckBeforeChangeProjSettings refuses,
		/// when a transfer link refers to the file, or when the user cancels the confirmation.
		/// </summary>
		protected bool DataFileRemove(TreeNode nd, bool bSuspendWarningMsg = false, bool projInfoUpdate = true, bool bDoSelectNode = true)
		{
			nmModelInfo ndParentMdl = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent);
			nmDataFileInfo ndFileMdl = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
			// Runs before every other check, so the user may be asked about formulas even when a
			// later check refuses the removal.
			if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, m_ProjInfo, nmFrmlHelper.FindParamsInFormulas(m_ProjInfo, ndFileMdl)))
				return false;
			if (!CheckBeforeChangeProjSettings(true)) return false;
			// A file that a transfer link refers to by ID cannot be removed. The check after this
			// one refuses the same for transfer parameters inside the file.
			if (m_ProjInfo.IdTransferFileExistsRef(ndFileMdl.ID))
			{
				nmMessageBox.Show(this, 
					string.Format(cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveDataFileBecauseTransferLinkExists_Message, ndFileMdl.Name),
					cs_nmProjSettings_nmProjSettingsAuto_RemoveDataFile_Caption,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if (m_ProjInfo.CheckDataFileInfoForTransferParamExists(ndFileMdl))
			{
				nmMessageBox.Show(this,
					string.Format(cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveDataFileBecauseTransferLinkExists_Message2, ndFileMdl.Name),
					cs_nmProjSettings_nmProjSettingsAuto_RemoveDataFile_Caption,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// Callers that remove several files at once can pass bSuspendWarningMsg to skip this
			// prompt.
			if (!bSuspendWarningMsg)
			{
				if (DialogResult.OK != nmMessageBox.Show(this,
						string.Format(nmProjSettingsAutoDataFileRemoveText, ndFileMdl.Name, ndFileMdl.LocalPath),
						nmProjSettingsAutoDataFileRemoveCaption,
						MessageBoxButtons.OKCancel, MessageBoxIcon.Question)) return false;
			}
			try
			{
				// Transfer files are kept in InFiles with the input data files. If the file is not
				// in the list, IndexOf gives -1, RemoveAt throws, and the exception is logged and
				// rethrown wrapped.
				if (nd.IsFileDatIn() || nd.IsTransferFile())
					ndParentMdl.InFiles.RemoveAt(ndParentMdl.InFiles.IndexOf(ndFileMdl));
				else if (nd.IsFileDatOut())
					ndParentMdl.OutFiles.RemoveAt(ndParentMdl.OutFiles.IndexOf(ndFileMdl));
			}
			catch (Exception exc)
			{
				nmProjInfoCls.AddToLog("nmProjSettingsAuto.DataFileRemove", exc);
				throw new Exception(exc.Message, exc);
			}
			// The tree node is removed only after the model list has been updated.
			TvNodeRemove(trvMain, nd, bDoSelectNode);
			if (projInfoUpdate)
				ProjInfoUpdateControls(true);
			nmProjInfoCls.DoAutosaveIfNeed();
			return true;
		}

		/// <summary>
		/// Resets every listed field to a new-parameter state. Each call takes a fresh ID from
		/// IdNew.
		/// </summary>
		protected void FileParamInfoInit(nmFileParamInfo nmfpi)
		{
			nmfpi.PosType = nmFileParamPosType.Unknown;
			nmfpi.Format.FormatType = nmFileParamFormatType.SingleDouble;
			nmfpi.Format.LeadingPlus = false;
			nmfpi.Format.LeftJustify = false;
			nmfpi.Format.Length = 0;
			nmfpi.Format.Precision = 0;
			nmfpi.ID = m_ProjInfo.IdNew();
			nmfpi.RefID = 0;
			nmfpi.LineNumber = 0;
			nmfpi.Type = nmFileParamType.Undefined;
			nmfpi.Name = "";
			nmfpi.RefPointID = 0;
			nmfpi.Separator = nmProjSettingsDefaultParamSeparator;
			nmfpi.TrimField = true;
			nmfpi.FieldNumber = 0;
			nmfpi.StartColumn = 0;
			nmfpi.LinkType = nmFileParamLinkType.TextValue;
		}

		protected nmFileParamInfo FileParamInfoDefault()
		{
			nmFileParamInfo nmfpi = new nmFileParamInfo();
			FileParamInfoInit(nmfpi);
			return nmfpi;
		}

		/// <summary>
		/// Adds a parameter to an XML data file. Output parameters go to FileOutParamXMLAdd, which
		/// is reached only after the check below has passed.
		/// </summary>
		protected void XMLFileParamAdd(TreeNode ndParent, nmFileParamInfo nmfParamInfo)
		{
			if (!CheckBeforeChangeProjSettings(true)) return;
			if (nmfParamInfo != null)
			{
				if (nmfParamInfo.Type == nmFileParamType.OutParam)
				{
					FileOutParamXMLAdd(ndParent, nmfParamInfo);
					return;
				}
			}
			if (nmfParamInfo == null)
				nmfParamInfo = FileParamInfoDefault();
			using (dlgParamXML dlg = new dlgParamXML(m_ProjInfo))
			{
				dlg.CheckBeforeChangeProjSettings += dlg_CheckBeforeChangeProjSettings;
				nmDataFileInfo fdOut = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

				dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), fdOut, nmfParamInfo, this.ImageListMain, this.XMLTreeEditor);
				dlgParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);
				// Cancelling also clears the selection made in the XML tree editor.
				if (DialogResult.OK != dlg.ShowDialog(this))
				{
					XMLTreeEditor.ClearSelect(true);
					return;
				}
				try
				{
					int imgix = nmTvMainHelper.ParamImageIndexFromInfo((uint)dlg.ParamID, (nmFileParamType)dlg.ParamType, dlg.ParamTypeFormat);
					if (nmfParamInfo == null)
						nmfParamInfo = new nmFileParamInfo();
					nmfParamInfo.Name = dlg.ParamName;
					nmfParamInfo.Description = dlg.ParamDesc;
					nmfParamInfo.ID = (uint)dlg.ParamID;
					nmfParamInfo.RefID = (uint)dlg.ParamRefID;
					nmfParamInfo.Type = (nmFileParamType)dlg.ParamType;
					nmfParamInfo.Separator = dlg.XPath;

					var strDisplayName = m_ProjInfo.ParamGetName(nmfParamInfo);
					TreeNode nd = null;
					// Input parameters are added without a name check. Other kinds use
					// AddChildUnique, which gives null when the name is already taken.
					if (nmFileParamType.InParam == dlg.ParamType)
						nd = nmTvMainHelper.AddChild(ndParent, strDisplayName, imgix, nmfParamInfo.ID, nmProjInfoElemType.ModelFileInParameter);
					else
						nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strDisplayName, nmProjInfoElemType.ModelFileOutParameter, imgix, nmfParamInfo.ID);
					if (nd == null)
					{
						var dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strDisplayName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if (DialogResult.Cancel == dlgRes) return;
						// On OK the node is added anyway. Its text may differ from strDisplayName,
						// so it is copied back into the dialog before dlgParamPropsToInfo is given
						// the dialog.
						nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strDisplayName, nmProjInfoElemType.ModelFileOutParameter, imgix, nmfParamInfo.ID);
						dlg.ParamName = nd.Text;
						dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					// The parameter joins the file before the dialog's properties are written into
					// it.
					m_ProjInfo.AddFileParam(fdOut, nmfParamInfo);
					XMLTreeEditor.AddPaintedElemToDictionary(nmfParamInfo);
					dlgParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

					nd.Tag = nmfParamInfo.ID;
					trvMain.SelectedNode = nd;
					ProjInfoUpdateControls(true);
					nmProjInfoCls.DoAutosaveIfNeed();
				}
				catch (Exception exc)
				{
					nmProjInfoCls.AddToLog("nmProjSettingsAuto.XMLFileParamAdd", exc);
					throw new Exception(exc.Message, exc);
				}
			}
		}

		/// <summary>
		/// Adds a parameter to a text data file. Output parameters go to FileOutParamAdd. An
		/// Undefined type with SingleText format goes to FileTextParamAdd. Both are called only
		/// after CheckBeforeChangeProjSettings has passed here.
		/// </summary>
		protected void FileParamAdd(TreeNode ndParent, nmFileParamInfo nmfParamInfo)
		{
			if (!CheckBeforeChangeProjSettings(true)) return;
			if (nmfParamInfo != null)
			{
				if(nmfParamInfo.Type == nmFileParamType.OutParam)
				{
					FileOutParamAdd(ndParent, nmfParamInfo);
					return;
				}
				else if (nmfParamInfo.Type == nmFileParamType.Undefined && nmfParamInfo.Format.FormatType == nmFileParamFormatType.SingleText)
				{
					FileTextParamAdd(ndParent, nmfParamInfo);
					return;
				}
			}
			try
			{
				if (nmfParamInfo == null)
					nmfParamInfo = FileParamInfoDefault();
				using (dlgParamNew dlg = new dlgParamNew(m_ProjInfo))
				{
					dlg.CheckBeforeChangeProjSettings += dlg_CheckBeforeChangeProjSettings;
					nmDataFileInfo fd = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);
					dlg.ParamRefPointsUpdate(fd.RefPoints);


					dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), fd, nmfParamInfo, this.ImageListMain, this.dfFileText);
					dlgParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);
					dlg.ParamRefPointArrIndex = -1;
					if (DialogResult.OK != dlg.ShowDialog(this)) return;
					int imgix = nmTvMainHelper.ParamImageIndexFromInfo((uint)dlg.ParamID, (nmFileParamType)dlg.ParamType, dlg.ParamTypeFormat);
					if (nmfParamInfo == null)
						nmfParamInfo = new nmFileParamInfo();
					nmfParamInfo.Name = dlg.ParamName;
					nmfParamInfo.Description = dlg.ParamDesc;
					nmfParamInfo.ID = (uint)dlg.ParamID;
					nmfParamInfo.RefID = (uint)dlg.ParamRefID;
					nmfParamInfo.Type = (nmFileParamType)dlg.ParamType;
					// Only the text-file dialog supplies a link type; the XML path leaves LinkType
					// as it was.
					nmfParamInfo.LinkType = (nmFileParamLinkType)dlg.ParamLinkType;

					var strDisplayName = m_ProjInfo.ParamGetName(nmfParamInfo);
					TreeNode nd = null;
					if (nmFileParamType.InParam == dlg.ParamType)
						nd = nmTvMainHelper.AddChild(ndParent, strDisplayName, imgix, nmfParamInfo.ID, nmProjInfoElemType.ModelFileInParameter);
					else
						nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strDisplayName, nmProjInfoElemType.ModelFileOutParameter, imgix, nmfParamInfo.ID);
					if (nd == null)
					{
						var dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strDisplayName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if (DialogResult.Cancel == dlgRes) return;
						nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strDisplayName, nmProjInfoElemType.ModelFileOutParameter, imgix, nmfParamInfo.ID);
						dlg.ParamName = nd.Text;
						dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					m_ProjInfo.AddFileParam(fd, nmfParamInfo);
					dlgParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

					nd.Tag = nmfParamInfo.ID;
					trvMain.SelectedNode = nd;
					ProjInfoUpdateControls(true);
					nmProjInfoCls.DoAutosaveIfNeed();
				}
			}
			catch (Exception exc)
			{
				nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamAdd", exc);
				throw new Exception(exc.Message, exc);
			}
		}
		/// <summary>
		/// Does not call CheckBeforeChangeProjSettings itself. When reached through
		/// XMLFileParamAdd, that check has already passed.
		/// </summary>
		protected void FileOutParamXMLAdd(TreeNode ndParent, nmFileParamInfo nmfParamInfo)
		{
			try
			{

				if (nmfParamInfo == null)
					nmfParamInfo = FileParamInfoDefault();
				using (dlgOutParamXML dlg = new dlgOutParamXML(m_ProjInfo))
				{
					nmDataFileInfo fd = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

					dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), fd, nmfParamInfo, this.ImageListMain, this.XMLTreeEditor);
					dlgOutXMLParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);

					// Cancelling clears the XML tree editor selection, as in XMLFileParamAdd.
					if (DialogResult.OK != dlg.ShowDialog(this))
					{
						XMLTreeEditor.ClearSelect(true);
						return;
					}
					int imgix = nmTvMainHelper.ParamImageIndexFromInfo((uint)dlg.ParamID, (nmFileParamType)dlg.ParamType, dlg.ParamTypeFormat);
					nmfParamInfo.Name = dlg.ParamName;
					nmfParamInfo.Description = dlg.ParamDesc;
					nmfParamInfo.ID = (uint)dlg.ParamID;
					nmfParamInfo.Separator = dlg.XPath;

					var strDisplayName = m_ProjInfo.ParamGetName(nmfParamInfo);
					TreeNode nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strDisplayName, nmProjInfoElemType.ModelOutFileParameter, imgix, nmfParamInfo.ID);

					if (nd == null)
					{
						var dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strDisplayName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if (DialogResult.Cancel == dlgRes) return;
						nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strDisplayName, nmProjInfoElemType.ModelOutFileParameter, imgix, nmfParamInfo.ID);
						dlg.ParamName = nd.Text;
						dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					m_ProjInfo.AddFileParam(fd, nmfParamInfo);
					dlgOutXMLParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

					nd.Tag = nmfParamInfo.ID;
					trvMain.SelectedNode = nd;
					ProjInfoUpdateControls(true);
					nmProjInfoCls.DoAutosaveIfNeed();
				}
			}
			catch (Exception exc)
			{
				nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileOutParamXMLAdd", exc);
				throw new Exception(exc.Message, exc);
			}
		}

		/// <summary>
		/// Does not call CheckBeforeChangeProjSettings itself. When reached through FileParamAdd,
		/// that check has already passed.
		/// </summary>
		protected void FileOutParamAdd(TreeNode ndParent, nmFileParamInfo nmfParamInfo)
		{
			try
			{

				if (nmfParamInfo == null)
					nmfParamInfo = FileParamInfoDefault();
				using (dlgOutParamNew dlg = new dlgOutParamNew(m_ProjInfo))
				{
					nmDataFileInfo fdOut = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

					dlg.ParamRefPointsUpdate(fdOut.RefPoints);
					dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), fdOut, nmfParamInfo, this.ImageListMain, this.dfFileText);
					dlgOutParamPropsFromInfo(fdOut, nmfParamInfo.Type, nmfParamInfo, dlg);

					dlg.ParamRefPointArrIndex = -1;
					if (DialogResult.OK != dlg.ShowDialog(this))
						return;
					int imgix = nmTvMainHelper.ParamImageIndexFromInfo((uint)dlg.ParamID, (nmFileParamType)dlg.ParamType, dlg.ParamTypeFormat);
					nmfParamInfo.Name = dlg.ParamName;
					nmfParamInfo.Description = dlg.ParamDesc;
					nmfParamInfo.ID = (uint)dlg.ParamID;

					var nmt = fdOut;
					// arrIX is the tree index of the node keyed by the file's first array, or -1
					// when the file has no arrays. It is passed to both node-adding calls below.
					int arrIX = nmt.Arrays.Count == 0 ? -1 : ndParent.Nodes.Find(nmt.Arrays.ToArray()[0].Key).Index;
					var strDisplayName = m_ProjInfo.ParamGetName(nmfParamInfo);
					TreeNode nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strDisplayName, nmProjInfoElemType.ModelOutFileParameter, imgix, nmfParamInfo.ID, arrIX);
					if (nd == null)
					{
						var dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strDisplayName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if (DialogResult.Cancel == dlgRes) return;
						nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strDisplayName, nmProjInfoElemType.ModelOutFileParameter, imgix, nmfParamInfo.ID, arrIX);
						dlg.ParamName = nd.Text;
						dlgRes = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					m_ProjInfo.AddFileParam(fdOut, nmfParamInfo);
					dlgOutParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

					nd.Tag = nmfParamInfo.ID;
					trvMain.SelectedNode = nd;
					ProjInfoUpdateControls(true);
					nmProjInfoCls.DoAutosaveIfNeed();
				}
			}
			catch (Exception exc)
			{
				nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileOutParamAdd", exc);
				throw new Exception(exc.Message, exc);
			}
		}
#endif

		/// <summary>
		/// Defines an output array at the caret line of the text view and adds any statistics
		/// parameters the user ticks. XML and JSON files are left untouched.
		/// </summary>
		protected void FileOutArrayAdd()
        {
			try
			{
				TreeNode ndFileDatOut = TvNodeChainToFileFromSelectedNode();
				nmDataFileInfo curDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndFileDatOut);
				if (null == curDataFileInfo)
					return;
				if (curDataFileInfo.FileFormat != nmDataFileFormat.XML && curDataFileInfo.FileFormat != nmDataFileFormat.JSON)
				{
					System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
					nmModelInfo mdlInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndFileDatOut.Parent);
					if (mdlInfo.ModelTypeGuid == nmModelTypeGuides.standartModel && mdlInfo.DividerType != nmModelDividerType.Fixed)
					{
						// The thread culture is cloned so that setting the comma separator does
						// not change the thread's own culture. The Comma branch never runs on the
						// CurrentUICulture object.
						cultureInfo = mdlInfo.DividerType == nmModelDividerType.CurrentSystem ? System.Globalization.CultureInfo.CurrentUICulture : (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
						if (mdlInfo.DividerType == nmModelDividerType.Comma)
						{
							cultureInfo.NumberFormat.NumberDecimalSeparator = ",";
						}
					}
					int TempOutputsDataLineCounter = 0, arrAddCount = 0, TempParamsLineCounter = 0;
					List<ArrayRowRange> TempRowRanges = new List<ArrayRowRange>();
					nmArrayInfo ai = new nmArrayInfo();
					ai.StartingLineNumber = dfFileText.SelectionStart.Y;
					ai.Name = "Массив";
					(arrAddCount, TempRowRanges, TempOutputsDataLineCounter, TempParamsLineCounter) = ai.AnalyzeArray(dfFileText.Lines, -1);
					// Analysis that finds no elements or no row ranges ends the command silently.
					if (arrAddCount == 0 || TempRowRanges.Count == 0)
					{
						return;
					}
					(int SelectedTextStart, int SelectedTextLength) beforeSelect = (dfFileText.SelectedTextStart, dfFileText.SelectedTextLength);

					using (dlgOutParamArrayNew dlg = new dlgOutParamArrayNew(dfFileText, m_ProjInfo, curDataFileInfo, ai, TempRowRanges.Count, arrAddCount, true, true))
					{
                        dlg.SelectArray();
						dlg.ShowDialog(this);
						if (System.Windows.Forms.DialogResult.OK != dlg.DialogResult)
                        {
							// Cancel removes the array's marks from the text view. No array is
							// added to the project.
							dfFileText.RemoveElems(ai);
							dfFileText.Select(beforeSelect.SelectedTextStart, beforeSelect.SelectedTextLength);
							dfFileText.Refresh();
							return;
                        }
						// The array must be in the file before the statistics parameters refer to
						// it.
						m_ProjInfo.AddFileArray(curDataFileInfo, ai);
						nmTvMainHelper.AddChildUnique(m_ProjInfo, ndFileDatOut, ai.DisplayName, nmProjInfoElemType.ModelArray, nmTvModelIcon.ciImgIndexArrayOut, ai.ID);
						int lastChecked = -1;
						// Statistics parameters are handled in a fixed order: standard deviation,
						// average, min, max.
						lastChecked = AddArrParamIfChecked(dlg.ArrayStandardDeviationChecked, dlg, ndFileDatOut, curDataFileInfo, ai, 
							dlgOutParamArrayNew_StandardDeviationName, dlgOutParamArrayNew_StandardDeviationDesc, dlg.ArrayStandardDeviation, 
							ref ai.StandardDeviationChecked, lastChecked);
						lastChecked = AddArrParamIfChecked(dlg.ArrayAverageChecked, dlg, ndFileDatOut, curDataFileInfo, ai,
							dlgOutParamArrayNew_AverageName, dlgOutParamArrayNew_AverageDesc, dlg.ArrayAverage,
							ref ai.AverageChecked, lastChecked);
						lastChecked = AddArrParamIfChecked(dlg.ArrayMinChecked, dlg, ndFileDatOut, curDataFileInfo, ai,
							dlgOutParamArrayNew_MinName, dlgOutParamArrayNew_MinDesc, dlg.ArrayMin,
							ref ai.MinChecked, lastChecked);
						lastChecked = AddArrParamIfChecked(dlg.ArrayMaxChecked, dlg, ndFileDatOut, curDataFileInfo, ai,
							dlgOutParamArrayNew_MaxName, dlgOutParamArrayNew_MaxDesc, dlg.ArrayMax,
							ref ai.MaxChecked, lastChecked);
					}
					// Runs after all additions, so the new array and its parameters are included.
					m_ProjInfo.SynchFileParamStringID();
					UpdateTree(trvMain, true, ai.ID);
					ProjInfoUpdateControls(true);
					nmProjInfoCls.DoAutosaveIfNeed();
				}
			}
			catch (Exception exc)
			{
                // Unlike the other add methods, errors here are logged and shown, not rethrown.
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniFtAddArray_Click", exc);
				nmWinControls.nmMessageBox.ShowError(exc.Message);
			}
		}
		/// <summary>
		/// Handles one array statistic. An idChecked of 0 means the statistic has no parameter yet.
		/// A new parameter is created, and its ID is written back through the ref into the array's
		/// field. A nonzero ID reuses the existing parameter, and only its default value is
		/// updated.
		/// </summary>
		int AddArrParamIfChecked(bool checkedVal, dlgOutParamArrayNew dlg, TreeNode ndFile, nmDataFileInfo dfi, nmArrayInfo ai, 
			string name, string desc, double defaultVal, ref uint idChecked, int curIndex = -1)
		{
			// When the box is unticked nothing changes, and an existing parameter is kept.
			if (checkedVal)
			{
				nmFileParamInfo fpInfo;
				if (idChecked != 0)
					fpInfo = m_ProjInfo.IdToFileParam(idChecked);
				else
				{
					// The position advances only when curIndex is already 0 or more. Otherwise -1
					// is passed and returned unchanged.
					fpInfo = AddArrParam(dfi, ai, ndFile, name, desc, true, curIndex >= 0 ? ++curIndex : -1);
					idChecked = fpInfo.ID;
				}
				fpInfo.defaultValue = defaultVal;
			}
			return curIndex;
		}
    }
}
