/*
 * Removes file parameters, output arrays and saved-file entries from the project tree and the
 * project data, and rebuilds the file template view when the tree selection changes.
 * FileParamRemove detaches a parameter from the array statistic that produced it, drops it from
 * its file, clears its text highlight, removes its tree node and refills the editor for the
 * model's type. ArrayRemove first checks every statistic parameter of an array, then deletes each
 * through FileParamRemove with its own checks and refreshes turned off.
 * RefreshTemplateFileTextView shows an XML tree, the highlighted template text, an SSH command
 * editor or a script listing. While it loads, a helper thread shares
 * m_bRefreshTemplateFileTextView and m_waitDlg with it to decide whether to show a wait dialog.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using nmChart;
using nmGrid;
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmProjSettings.plugins.ANSYS;
using nmProjSettings.plugins.ComPackage;
using nmProjSettings.plugins.Creo_Parametric;
using nmProjSettings.plugins.Flow3D;
using nmProjSettings.plugins.FlowVision;
using nmProjSettings.plugins.Mathcad;
using nmProjSettings.plugins.MATLAB;
using nmProjSettings.plugins.ModelConnectionAPI;
using nmProjSettings.plugins.NX;
using nmProjSettings.plugins.PYTHON;
using nmProjSettings.plugins.SSH;
using nmProjSettings.plugins.КОМПАС3D;
using nmProjSettings.Properties;
using nmShared;
using nmSharedConst;
using nmTaskSetting;
using nmTextView;
using iosoLog;
using nmTreeViewEditor;
using nmWinControls;
using nmXMLProcesser;
using ScintillaNET;

namespace nmProjSettings
{
	public partial class nmProjSettingsAuto : UserControl, IDetailControl
	{
		/// <summary>
		/// Expects nd to be a parameter node whose parent is the file node and whose grandparent is
		/// the model node. Returns false only when the removal check rejects the parameter. Any
		/// other exception is logged, and the method still returns true.
		/// </summary>
		protected bool FileParamRemove(TreeNode nd, bool bSuspendWarningMsg = false, bool redraw = true, bool projInfoUpdate = true, bool test = true)
		{
			nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
			nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd.Parent);
			nmFileParamInfo nmFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
			// With test false the check is skipped. ArrayRemove passes false because it has
			// already checked every parameter it removes.
			if (test && !TestFileParam4Remove(nmFileParamInfo, bSuspendWarningMsg))
			{
				return false;
			}
			try
			{
				// A DataSource of 0 means no source element. Otherwise the id is resolved to an
				// element, and only an nmArrayInfo source is expected.
				if (nmFileParamInfo.DataSource != 0)
				{
					nmProjInfoElemIndex proj_Elem_Index = m_ProjInfo.IdToIndex(nmFileParamInfo.DataSource);
					object obj = m_ProjInfo.ElemFromIndex(proj_Elem_Index);
					if (obj == null)
					{
						SharedLog.AddToLogAssert(string.Format("nmProjSettingsAuto.FileParamRemove. Параметр '{0}' (id:{1} ссылается на DataSource c id:{2}, но такого объекта нет в проекте)", nmFileParamInfo.Name, nmFileParamInfo.ID, nmFileParamInfo.DataSource));
					}
					else if (nmProjInfoElemType.nmPiArrayInfo == proj_Elem_Index.Type)
					{
						nmArrayInfo nmArrayInfo = (nmArrayInfo)obj;
						// Only the first slot that holds this parameter's id is reset to 0. If no
						// slot matches, an assert is logged and removal still goes on.
						if (nmArrayInfo.StandardDeviationChecked == nmFileParamInfo.ID)
						{
							nmArrayInfo.StandardDeviationChecked = 0u;
						}
						else if (nmArrayInfo.AverageChecked == nmFileParamInfo.ID)
						{
							nmArrayInfo.AverageChecked = 0u;
						}
						else if (nmArrayInfo.MaxChecked == nmFileParamInfo.ID)
						{
							nmArrayInfo.MaxChecked = 0u;
						}
						else if (nmArrayInfo.MinChecked == nmFileParamInfo.ID)
						{
							nmArrayInfo.MinChecked = 0u;
						}
						else
						{
							SharedLog.AddToLogAssert(string.Format("nmProjSettingsAuto.FileParamRemove. Параметр '{0}' (id:{1} ссылается на DataSource nmArrayInfo '{2}' (id:{3}, но не отмечен в нем.)", nmFileParamInfo.Name, nmFileParamInfo.ID, nmArrayInfo.Name, nmFileParamInfo.DataSource));
						}
					}
					else
					{
						SharedLog.AddToLogAssert(string.Format("nmProjSettingsAuto.FileParamRemove. Параметр '{0}' (id:{1} ссылается на DataSource '{2}' (id:{3}), но этот объект не ожидается в качестве источника данных параметра.)", nmFileParamInfo.Name, nmFileParamInfo.ID, obj, nmFileParamInfo.DataSource));
					}
				}
				// The parameter leaves the file's Params before its text span is looked up and
				// recoloured, and before its tree node is removed.
				nmDataFileInfo.Params.Remove(nmFileParamInfo);
				if (redraw)
				{
					try
					{
						// Recolouring with bSelect false takes the highlight off the parameter's
						// text. A null position or a negative start or length skips this. A
						// failure here is logged and does not stop the removal.
						nmElemTextPos nmElemTextPos = nmRichEditHelper.ParamPosGet(dfFileText, nmDataFileInfo, nmFileParamInfo);
						if (nmElemTextPos != null && nmElemTextPos.iStart >= 0 && nmElemTextPos.iLen >= 0)
						{
							nmRichEditHelper.ToColorParam(dfFileText, nmElemTextPos, bSelect: false, nmFileParamInfo);
						}
					}
					catch (Exception e)
					{
						SharedLog.AddToLog("nmProjSettingsAuto.FileParamRemove. Deselecting param", e, bSendMsgToPrimaryServer: true);
					}
				}
				TvNodeRemove(trvMain, nd);
				// Each of these blocks refills the parameter UI of the editor that matches the
				// model type GUID, so the removed parameter disappears there too. The FlowVision
				// and Flow3D editors are refilled only when the file's format matches.
				if (nmModelTypeGuides.solidworksModel == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2010Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2013Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2014Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2015Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2016Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2017Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2018Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2019Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2023Model == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.solidworks2025Model == nmModelInfo.ModelTypeGuid)
				{
					SWEditor.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.ANSYSModelW32 == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL32 == nmModelInfo.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == nmModelInfo.ModelTypeGuid)
				{
					ANSYSeditor.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.mcrsftExcelModel == nmModelInfo.ModelTypeGuid)
				{
					ExcelEditor.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.creo2Model == nmModelInfo.ModelTypeGuid)
				{
					nmCreoModel.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.SiemensNXModel == nmModelInfo.ModelTypeGuid)
				{
					NXEditor.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.KOMPAS3DModel == nmModelInfo.ModelTypeGuid)
				{
					KOMPASEditor.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.ConnectionAPIModel == nmModelInfo.ModelTypeGuid || iosoCAPIModelLibrary.IsCAPIModel(nmModelInfo.ModelTypeGuid))
				{
					ConnectionAPIEditor.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.IronPYTHONModel == nmModelInfo.ModelTypeGuid)
				{
					PythonEditor.FillUI(nmModelInfo, bPython3: false);
				}
				if (nmModelTypeGuides.PYTHONModel == nmModelInfo.ModelTypeGuid)
				{
					PythonEditor.FillUI(nmModelInfo, bPython3: true);
				}
				if (nmModelTypeGuides.MathcadModel == nmModelInfo.ModelTypeGuid)
				{
					nmMathcadParamsCtl.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.MATLABModel == nmModelInfo.ModelTypeGuid)
				{
					nmMATLABctl.FillUI(nmModelInfo);
				}
				if (nmModelTypeGuides.flowVisionModel == nmModelInfo.ModelTypeGuid && nmDataFileInfo.FileFormat == nmDataFileFormat.nmFileFormatFlowVision)
				{
					FVXMLParamsList.FillUI(nmModelInfo, nmDataFileInfo, null);
				}
				if (nmModelTypeGuides.Flow3DModel == nmModelInfo.ModelTypeGuid && nmDataFileInfo.FileFormat == nmDataFileFormat.nmFileFormatF3D)
				{
					Flow3DEditor.FillUI(nmModelInfo, nmDataFileInfo, null);
				}
				// Callers that remove several parameters in a row pass false so the controls are
				// updated only once.
				if (projInfoUpdate)
				{
					ProjInfoUpdateControls(true);
				}
				return true;
			}
			catch (Exception e2)
			{
				SharedLog.AddToLog("nmProjSettingsAuto.FileParamRemove", e2, bSendMsgToPrimaryServer: true);
				return true;
			}
		}

		/// <summary>
		/// nd is an array node under a file node. Returns false if any of the array's statistic
		/// parameters fails the removal check, or if a transfer destination still uses the array.
		/// Exceptions are logged and return true.
		/// </summary>
		private bool ArrayRemove(TreeNode nd, bool redraw = true)
		{
			nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
			nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd.Parent);
			nmArrayInfo nmArrayInfo = nmTvMainHelper.ToArrayInfo(m_ProjInfo, nd);
			try
			{
				// Collects the sibling nodes of the up to four statistic parameters (standard
				// deviation, average, min, max) whose ids the array holds. A slot of 0 is skipped.
				List<TreeNode> list = new List<TreeNode>();
				if (nmArrayInfo.StandardDeviationChecked != 0)
				{
					list.Add(nmTvMainHelper.Find(nd.Parent.Nodes, nmArrayInfo.StandardDeviationChecked));
				}
				if (nmArrayInfo.AverageChecked != 0)
				{
					list.Add(nmTvMainHelper.Find(nd.Parent.Nodes, nmArrayInfo.AverageChecked));
				}
				if (nmArrayInfo.MinChecked != 0)
				{
					list.Add(nmTvMainHelper.Find(nd.Parent.Nodes, nmArrayInfo.MinChecked));
				}
				if (nmArrayInfo.MaxChecked != 0)
				{
					list.Add(nmTvMainHelper.Find(nd.Parent.Nodes, nmArrayInfo.MaxChecked));
				}
				// All collected parameters are checked before any is removed, so one refusal
				// leaves the array and its parameters as they were.
				foreach (TreeNode item in list)
				{
					if (!TestFileParam4Remove(nmTvMainHelper.ToParamInfo(m_ProjInfo, item), false))
					{
						return false;
					}
				}
				if (m_ProjInfo.TransferDestinationExistsForSource(nmArrayInfo.ID))
				{
					nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoArrayRemoveTransferParamExist, nmArrayInfo.DisplayName), nmMUISupport.nmProjSettingsAutoArrayRemoveCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				// Warnings, per-parameter redraw, control updates and the check are all turned
				// off, because the loop above has already checked every parameter.
				foreach (TreeNode item2 in list)
				{
					FileParamRemove(item2, bSuspendWarningMsg: true, redraw: false, projInfoUpdate: false, test: false);
				}
				// The array is removed from the file by id, and its elements are dropped from the
				// text viewer. The single Refresh below then replaces the per-parameter redraws
				// skipped above.
				nmDataFileInfo.Arrays.Remove(nmArrayInfo.ID);
				dfFileText.RemoveElems(nmArrayInfo);
				if (redraw)
				{
					try
					{
						dfFileText.Refresh();
					}
					catch (Exception e)
					{
						SharedLog.AddToLog("nmProjSettingsAuto.ArrayRemove. Deselecting array", e, bSendMsgToPrimaryServer: true);
					}
				}
				TvNodeRemove(trvMain, nd);
				return true;
			}
			catch (Exception e2)
			{
				SharedLog.AddToLog("nmProjSettingsAuto.ArrayRemove", e2, bSendMsgToPrimaryServer: true);
				return true;
			}
		}

		/// <summary>
		/// Tree redraw is turned off for the whole removal and turned back on in finally, even when
		/// an exception is logged.
		/// </summary>
		protected void SafeFileRemove(TreeNode nd)
		{
			SetRedraw(bSet: false);
			try
			{
				SharedLog.AddToLogAssertIf("SafeFileRemove. Нет проекта.", m_ProjInfo == null);
				SharedLog.AddToLogAssertIf("SafeFileRemove. Не указан узел.", nd == null);
				SharedLog.AddToLogAssertIf("SafeFileRemove. Это не узел сохраняемого файла: " + nd.Text, !nmTvMainHelper.IsSafeFile(nd));
				SharedLog.AddToLogAssertIf("SafeFileRemove. В тэге узла должен быть id: " + nd.Text, nd.Tag == null || !(nd.Tag is uint));
				// If Tag is not a uint, this cast throws. The exception is caught below, so
				// nothing is removed.
				uint iD = (uint)nd.Tag;
				object obj = m_ProjInfo.ElemFromID(iD);
				SharedLog.AddToLogAssertIf("SafeFileRemove. Не найден объект (ожидался сохраняемый файл) с ID = " + iD, obj == null);
				SharedLog.AddToLogAssertIf("SafeFileRemove. Не сохраняемый файл, а другой объект найден по ID = " + iD, !(obj is nmModelSafeFileInfo));
				nmModelSafeFileInfo nmModelSafeFileInfo = (nmModelSafeFileInfo)obj;
				SharedLog.AddToLogAssertIf("SafeFileRemove. Нет информации о сохраняемом файле в узле: " + nd.Text, nmModelSafeFileInfo == null);
				nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
				SharedLog.AddToLogAssertIf("SafeFileRemove. Не удалось узнать модель по узлу: " + nd.Text, nmModelInfo == null);
				// SafeFiles is an array, so it is copied to a list, the entry is removed and the
				// result is written back. List.Remove drops only the first matching entry.
				List<nmModelSafeFileInfo> list = new List<nmModelSafeFileInfo>(nmModelInfo.SafeFiles);
				list.Remove(nmModelSafeFileInfo);
				nmModelInfo.SafeFiles = list.ToArray();
				nd.Remove();
				// After the node is removed, the list is refreshed for whichever node is now
				// selected, with id 0 when there is none or its Tag is null.
				nd = trvMain.SelectedNode;
				UpdateModelSafeFileList((nd == null || nd.Tag == null) ? 0u : ((uint)nd.Tag), nmModelInfo.ID);
			}
			catch (Exception e)
			{
				SharedLog.AddToLog("nmProjSettingsAuto.SafeFileRemove", e, bSendMsgToPrimaryServer: true);
			}
			finally
			{
				SetRedraw(bSet: true);
			}
		}

		/// <summary>
		/// Password protection turns everything off except Copy. flag is true when the selection
		/// spans more than one line, flag2 when a parameter tab is shown, and flag3 when the file
		/// is an input file.
		/// </summary>
		protected void FtMenuItemsEnable(nmFileType nmfType, bool bEnabled)
		{
			bEnabled = !PasswordProtected && bEnabled;
			// Properties is offered only when the selected text element is a parameter or a
			// reference point. While it is enabled, every Add item is disabled.
			mniFtProperties.Enabled = (bEnabled && dfFileText.SelectedElem != null && (dfFileText.SelectedElem.Tag is nmFileParamInfo || dfFileText.SelectedElem.Tag is nmRefPoint));
			bool flag = dfFileText.SelectionLineIndex != dfFileText.CurrentLineIndex;
			bool flag2 = tbpDataExchangeFile == tabMain.SelectedTab || tbpAllParams == tabMain.SelectedTab;
			bool flag3 = nmfType == nmFileType.nmFileDataIn;
			nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, trvMain.SelectedNode);
			// Arrays can be added only to output files of models with standard file exchange.
			// Transfer parameters and reference points also need a single-line selection.
			mniFtAddArray.Enabled = (bEnabled && !flag3 && flag2 && !mniFtProperties.Enabled && nmModelInfo != null && nmModelInfo.isStandardFileExchange);
			mniFtAddParamIn.Enabled = (bEnabled && flag3 && flag2 && !mniFtProperties.Enabled);
			mniFtAddParamTransfer.Enabled = (bEnabled && flag3 && flag2 && !flag && !mniFtProperties.Enabled);
			mniFtAddParamOut.Enabled = (bEnabled && !flag3 && flag2 && !mniFtProperties.Enabled);
			mniFtAddRefPoint.Enabled = (bEnabled && flag2 && !flag && !mniFtProperties.Enabled);
			mniFtAddText.Enabled = (bEnabled && flag3 && flag2 && !mniFtProperties.Enabled);
			mniFtCopy.Enabled = (dfFileText.TextLength > 0);
			// The Add item that applies to the current file type is shown in bold.
			mniFtAddParamIn.Font = new Font(mniFtAddParamIn.Font, mniFtAddParamIn.Enabled ? FontStyle.Bold : FontStyle.Regular);
			mniFtAddParamOut.Font = new Font(mniFtAddParamIn.Font, mniFtAddParamOut.Enabled ? FontStyle.Bold : FontStyle.Regular);
		}

		public bool IsPythonModel()
		{
			TreeNode selectedNode = trvMain.SelectedNode;
			bool result = false;
			if (selectedNode != null)
			{
				nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, selectedNode);
				if (nmModelInfo != null)
				{
					// True only for the IronPython model type. The PYTHON model type gives false.
					result = (nmModelInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel);
				}
			}
			return result;
		}

		protected void RplMenuItemsEnable(bool bEnabled)
		{
			// Properties stays available in password-protected projects. Remove and Clear do not.
			bool flag = bEnabled && lstRefPoint.Items.Count > 0 && tbpDataExchangeFile == tabMain.SelectedTab;
			mniLvRemove.Enabled = (!PasswordProtected && flag);
			mniLvProps.Enabled = flag;
			mniLvClear.Enabled = (!PasswordProtected && flag);
		}

		/// <summary>
		/// These four helpers pass dfFileText to the matching nmRichEditHelper colouring call.
		/// bSelect true highlights the elements, false clears them.
		/// </summary>
		protected void ToColorParams(nmDataFileInfo nmdfi, bool bSelect)
		{
			nmRichEditHelper.ToColorParams(dfFileText, nmdfi, bSelect);
		}

		protected void ToColorArrays(nmDataFileInfo nmdfi, bool bSelect)
		{
			nmRichEditHelper.ToColorArrays(dfFileText, nmdfi, bSelect);
		}

		protected void ToColorRefPoints(nmDataFileInfo nmdfi, bool bSelect)
		{
			nmRichEditHelper.ToColorRefPoints(dfFileText, nmdfi.RefPoints, bSelect);
		}

		protected void ToColorRefPointsIntersected(nmRefPointCln nmrpRefPoints, nmRefPoint nmrp, bool bSelect)
		{
			nmRichEditHelper.ToColorRefPointsIntersected(dfFileText, nmrpRefPoints, nmrp, bSelect);
		}

		protected void RefreshTemplateFileTextView_SetText(nmTextViewer dfFileText, TreeNode nd, nmDataFileInfo dfi)
		{
			// Files with an undefined binary encoding show no text and keep no line cache in Tag.
			if (dfi.Encoding == nmFileEncoding.nmFileEncodingNonDefinedBin)
			{
				dfFileText.Text = "";
				dfFileText.Tag = null;
			}
			else
			{
				// The return value of FileGetText is not used here. The text shown and kept in Tag
				// comes from dfi.LinesCash after the call.
				nmProjInfoHelper.FileGetText(m_ProjInfo, nmTvMainHelper.ToModelInfo(m_ProjInfo, nd), dfi, false, this, false);
				dfFileText.Text = dfi.LinesCash.Lines.Text;
				dfFileText.Tag = dfi.LinesCash;
			}
		}

		protected void RefreshTemplateFileTextView(TreeNode nd)
		{
			// The lock makes refreshes run one at a time. Redraw of the text viewer is off until
			// the finally block.
			lock (_oRefreshTemplateFileTextView)
			{
				nmRichEditHelper.SetRedraw(dfFileText, bSet: false);
				try
				{
					// Every view is cleared first, so a node that matches no branch leaves an
					// empty view.
					FireProjViewChanged();
					lstRefPoint.Items.Clear();
					dfFileText.Text = "";
					XMLTreeEditor.ClearTree();
					pnlFileTextEditor.SendToBack();
					pnlFileTemplateCurElemInfo.Visible = false;
					lblFileTemplateCurElemUpdate_NoItemSelected();
					if (nd != null && (nmTvMainHelper.IsFileDatIn(nd) || nmTvMainHelper.IsFileDatOut(nd) || nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd)))
					{
						// Parameter and array nodes show their parent file. treeNode is always a
						// file node from here on.
						TreeNode treeNode = (nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd)) ? nd.Parent : nd;
						nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, treeNode);
						try
						{
							// The flag is set before the helper thread starts, so the thread sees
							// loading as in progress while it polls.
							m_bRefreshTemplateFileTextView = true;
							new Thread(WaitThreadFnc)
							{
								Priority = ThreadPriority.AboveNormal
							}.Start();
							if (nmDataFileInfo.FileFormat == nmDataFileFormat.nmFileFormatXML)
							{
								XMLTreeEditor.BringToFront();
								_previousEditor = XMLTreeEditor;
								XMLTreeEditor.Visible = true;
								// The file text is turned back into bytes with the file's own
								// encoding and parsed for XPath navigation in the XML tree editor.
								XPathDocument doc = new XPathDocument(new MemoryStream(nmDataConvert.StringToByteArray(nmProjInfoHelper.FileGetText(m_ProjInfo, nmTvMainHelper.ToModelInfo(m_ProjInfo, nd), nmDataFileInfo, false, this, false), nmDataFileInfo.Encoding)));
								XMLTreeEditor.InitTree(doc.CreateNavigator(), nmDataFileInfo);
							}
							else if (nmDataFileInfo.FileFormat != nmDataFileFormat.nmFileFormatUnknown)
							{
								dfFileText.BringToFront();
								// treeNode.Parent is the model node, which the text loader needs
								// to find the model.
								RefreshTemplateFileTextView_SetText(dfFileText, treeNode.Parent, nmDataFileInfo);
								foreach (nmRefPoint refPoint in nmDataFileInfo.RefPoints)
								{
									lstRefPoint.Items.Add(refPoint);
								}
								// Reference points are coloured first, then arrays, then
								// parameters. The selection is then reset to the start of the
								// text.
								ToColorRefPoints(nmDataFileInfo, bSelect: true);
								ToColorArrays(nmDataFileInfo, bSelect: true);
								ToColorParams(nmDataFileInfo, bSelect: true);
								dfFileText.Select(0, 0, false, false, nmTextViewer.TextSelectMode.Text);
								pnlFileTemplateCurElemInfo.Visible = true;
							}
						}
						catch (Exception)
						{
						}
						m_bRefreshTemplateFileTextView = false;
						// If the wait dialog exists, the code waits until it is shown, keeps it up
						// for one more second, then closes it through Invoke on the dialog's own
						// thread.
						if (m_waitDlg != null)
						{
							WaitStartDlg(50L);
							nmThreadHlpr.WaitMSec(1000, true);
							m_waitDlg.Invoke(new CloseDialog_Delegate(CloseDialog_Safe));
						}
						// The menu is enabled for the file type taken from the file node's element
						// type.
						FtMenuItemsEnable(FileTypeFromElemType(m_ProjInfo.IdToElemType(treeNode.Tag)), bEnabled: true);
						FireProjViewChanged();
						return;
					}
					else if (nd != null && (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd)))
					{
						nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nmTvMainHelper.IsModel(nd) ? nd : nd.Parent);
						// Models with a Clouds connection show the SSH command editor instead of
						// file text.
						if (m_ProjInfo.Connections[nmModelInfo.connectionSettingsUID].ConnectionMode == IosoConnectionModes.Clouds)
						{
							nmSSHCommandsEditor.FillUI(nmModelInfo);
							nmSSHCommandsEditor.BringToFront();
							nmSSHCommandsEditor.Visible = true;
							_previousEditor = nmSSHCommandsEditor;
							nmSSHCommandsEditor.Refresh();
						}
						else if (nmModelInfo.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel)
						{
							lblFileTemplateCurElemUpdate_NoItemSelected();
							// Quotes and spaces are stripped before the extension test, so a
							// quoted path such as "run.bat" still matches. The same test also sets
							// whether the tree node edit item is enabled.
							string text = nmModelInfo.LocalPath.Replace("\"", "").Replace(" ", "");
							if ((mniTvNodeEdit.Enabled = (text.EndsWith(".cmd") || text.EndsWith(".bat"))))
							{
								pnlFileTextEditorButtons.Visible = false;
								pnlFileTextEditor.BringToFront();
								pnlFileTextEditor.Refresh();
								dfFileTextEditor.ReadOnly = true;
								nmFileEncoding fileEncoding = default(nmFileEncoding);
								try
								{
									// The script is shown read-only, and the detected encoding is
									// kept in Tag. On failure the exception message is shown in
									// place of the text.
									dfFileTextEditor.Text = nmNtwrkFileHelper.GetTextAutodetectEncoding(lornetroConnectionInfoHelper.LoadConnection(nmModelInfo.connectionSettingsUID), nmModelInfo.LocalPath, m_ProjInfo.RunConditions.IgnoreSchedule, ref fileEncoding);
									dfFileTextEditor.Tag = fileEncoding;
								}
								catch (Exception ex)
								{
									dfFileTextEditor.Text = ex.Message;
								}
							}
							nmSSHCommandsEditor.Visible = false;
							XMLTreeEditor.Visible = false;
						}
					}
					else if (nd == null || nmTvMainHelper.IsRoot(nd))
					{
						nmSSHCommandsEditor.Visible = false;
						XMLTreeEditor.Visible = false;
					}
					// Every branch that does not show a data file reaches this line, and leaves
					// the file text menu items disabled.
					FtMenuItemsEnable(nmFileType.nmFileDataIn, bEnabled: false);
					return;
				}
				finally
				{
					nmRichEditHelper.SetRedraw(dfFileText, bSet: true);
				}
			}
		}

		private void CloseDialog_Safe()
		{
			if (m_waitDlg != null)
			{
				m_waitDlg.Close();
			}
		}

		/// <summary>
		/// Polls up to 30 times at 50 ms each, about 1.5 s. If loading is still in progress after
		/// that, it shows the modal wait dialog on this thread and clears m_waitDlg once it closes.
		/// </summary>
		private void WaitThreadFnc()
		{
			for (long num = 30L; m_bRefreshTemplateFileTextView && num > 0; num--)
			{
				nmThreadHlpr.WaitMSec(50, true);
			}
			if (m_bRefreshTemplateFileTextView)
			{
				m_waitDlg = new frmPleaseWaitDlg();
				m_waitDlg.ShowDialog();
				m_waitDlg = null;
			}
			Application.ExitThread();
		}

		/// <summary>
		/// Sleeps iTimeOut ms per round until the dialog exists, has a handle and is visible. There
		/// is no upper bound on the wait.
		/// </summary>
		private void WaitStartDlg(long iTimeOut)
		{
			while (m_waitDlg == null || !m_waitDlg.IsHandleCreated || !m_waitDlg.Visible)
			{
				nmThreadHlpr.WaitMSec(iTimeOut);
			}
		}

		/// <summary>
		/// sXPathExpr is stored in the parameter's Separator field. The parameter is added to the
		/// file that the selected tree node leads to, and nothing happens if no file is found.
		/// </summary>
		protected void FtAddXMLParam(nmFileParamType nmfpType, nmFileParamFormatType nmfpFormatType, string sName, string sXPathExpr, string sSampleVal)
		{
			TreeNode treeNode = TvNodeChainToFileFromSelectedNode();
			nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, treeNode);
			if (nmDataFileInfo == null)
			{
				return;
			}
			// Standard models with a non-invariant divider use the UI culture, or a copy of the
			// thread culture whose decimal separator is set to "," for the comma divider.
			// Otherwise the thread culture is used.
			CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
			nmModelInfo nmModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, treeNode.Parent);
			if (nmModelInfo.ModelTypeGuid == nmModelTypeGuides.standartModel && nmModelInfo.DividerType != nmModelDividerType.nmModelDividerTypeInvariant)
			{
				if (nmModelInfo.DividerType == nmModelDividerType.nmModelDividerTypeCurrentUICulture)
				{
					cultureInfo = CultureInfo.CurrentUICulture;
				}
				else
				{
					cultureInfo = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
					if (nmModelInfo.DividerType == nmModelDividerType.nmModelDividerTypeComma)
					{
						cultureInfo.NumberFormat.NumberDecimalSeparator = ",";
					}
				}
			}
			// Width is the sample's length: a sample of "3,14" gives 4. Precision is detected from
			// the sample using the first character of the chosen decimal separator.
			int length = sSampleVal.Length;
			nmFileParamInfo nmFileParamInfo = FileParamInfoDefault();
			nmFileParamInfo.Format.FormatType = nmfpFormatType;
			nmFileParamInfo.Format.Length = length;
			nmFileParamInfo.Format.Precision = nmRichEditHelper.PrecisionLenAutoDetect(nmfpFormatType, sSampleVal, cultureInfo.NumberFormat.NumberDecimalSeparator[0]);
			nmFileParamInfo.Type = nmfpType;
			if (nmfpType == nmFileParamType.nmFileParamTypeData && nmFileParamFormatType.nmFileParamFormatTypeString == nmfpFormatType)
			{
				// String data parameters take their predefined value from the text currently
				// selected in the viewer.
				nmFileParamInfo.PredefinedValue = dfFileText.SelectedText;
			}
			// An empty name is replaced with a newly generated project parameter name.
			nmFileParamInfo.Name = (("" == sName) ? m_ProjInfo.ParamNameNew(nmfpType, nmfpFormatType, "") : sName);
			nmFileParamInfo.Separator = sXPathExpr;
			XMLFileParamAdd(treeNode, nmFileParamInfo);
		}

		/// <summary>
		/// Simple parameters are linked to the current row and column, with a default width of 6
		/// and precision of 4.
		/// </summary>
		protected void FtAddSimpleParam(nmFileParamType nmfpType, nmFileParamFormatType nmfpFormatType, string sName)
		{
			TreeNode treeNode = TvNodeChainToFileFromSelectedNode();
			nmDataFileInfo nmDataFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, treeNode);
			if (nmDataFileInfo == null)
			{
				return;
			}
			nmFileParamInfo nmFileParamInfo = FileParamInfoDefault();
			nmFileParamInfo.Format.FormatType = nmfpFormatType;
			nmFileParamInfo.Type = nmfpType;
			nmFileParamInfo.LinkType = nmFileParamLinkType.nmFileParamLinkTypeCurrentRowCol;
			nmFileParamInfo.Name = (("" == sName) ? m_ProjInfo.ParamNameNew(nmfpType, nmfpFormatType, "") : sName);
			nmFileParamInfo.Format.Length = 6;
			nmFileParamInfo.Format.Precision = 4;
			SimpleParamAdd(treeNode, nmFileParamInfo, false);
		}
	}
}
