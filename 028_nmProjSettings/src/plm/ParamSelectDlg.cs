/*
 * Shows a dialog for picking one parameter from the project tree. On Load, ReInitDialogControls
 * fills trvMain from ProjInfo using the public Show* and sort flags and ExcludingElemList, then
 * reselects the node whose parameter ID equals SelectedID, so the caller must set these before
 * showing the form. Each selection change writes SelectedID back and enables OK only for parameter
 * nodes. Double-clicking a parameter's label closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings.plm
{
	public partial class ParamSelectDlg : nmWinControls.nmForm
	{
		/// <summary>
		/// Created in the constructor for this form; SetRedraw only forwards to it.
		/// </summary>
		nmShared.nmRedrawDriver _redrawDriver = null;
		public nmProjInfo.nmProjInfoCls ProjInfo = nmProjInfo.nmProjInfoCls.ActiveProject;
		public bool ShowInFiles = true;
		public bool ShowOutFiles = true;
		public bool ShowExeFiles = true;
		public bool ShowParams = true;
		public bool SortModels = true;
		public bool SelectRootNode = true;
		public bool ShowStringID = false;
		public bool ShowTransfers = true;
		public bool ShowTextParams = true;
		public bool ShowDefaultValues = true;
		public HashSet<uint> ExcludingElemList = new HashSet<uint>();

		public ImageList ImageList
		{
			get
			{
				return trvMain.ImageList;
			}
			set
			{
				trvMain.ImageList = value;
			}
		}

		/// <summary>
		/// Both an input, the ID to preselect on Load, and the result; it is 0 when the selected
		/// node's Tag is not a uint.
		/// </summary>
		public uint SelectedID;

		public ParamSelectDlg()
			: base()
		{
			InitializeComponent();
			// Runs after InitializeComponent so these texts replace the designer ones; the search
			// box starts empty instead of holding placeholder text.
			InitTextValues();
			_redrawDriver = new nmShared.nmRedrawDriver(this);
		}

		void InitTextValues()
		{
			this.pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgFileNew_Button_pbOk_Text;
			this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgFileNew_Button_pbCancel_Text;

			lblSearch.Text = "Найти:";
			pbSearchNext.Text = "Вперед";
			pbSearchPrev.Text = "Назад";
			dfSearch.Text = "";
		}

		void SetRedraw(bool bRedraw)
		{
			_redrawDriver.SetRedraw(bRedraw);
		}

		public void ReInitDialogControls()
		{
			{
				nmTvMainHelper.Update(trvMain, this.ProjInfo
					, ShowInFiles, ShowOutFiles, ShowExeFiles, ShowParams, null, nmProjInfo.iosoProjTemplateType.plm, SortModels, SelectRootNode, ShowStringID, ShowTransfers, ShowTextParams, false, ShowDefaultValues);
				nmTvMainHelper.Filter(trvMain, ExcludingElemList, nmTvMainHelper.FilterModes.Exclude);
			}
			// With no match below, the dialog opens with nothing selected.
			trvMain.SelectedNode = null;

			var rootNode = nmTvMainHelper.GetRoot(trvMain);

			// Only three levels are scanned: root, its children, then parameters directly under
			// nodes that IsFileDat accepts. If several parameters carry the same ID, the last one
			// met stays selected.
			foreach (TreeNode tn in rootNode.Nodes)
			{
				foreach (TreeNode fileNode in tn.Nodes)
				{
					if (nmTvMainHelper.IsFileDat(fileNode))
						foreach (TreeNode paramNode in fileNode.Nodes)
						{
							if (nmTvMainHelper.IsParam(paramNode))
							{
								var param = nmTvMainHelper.ToParamInfo(ProjInfo, paramNode);
								if (this.SelectedID == param.ID && paramNode != trvMain.SelectedNode)
								{
									trvMain.SelectedNode = paramNode;
								}
							}
						}
				}
			}
		}

		void SelectNode(string key)
		{
			// Searches every level by node Name and selects the first hit; does nothing when there
			// is none.
			var nodes = trvMain.Nodes.Find(key, true);
			if (nodes.Length > 0)
				trvMain.SelectedNode = nodes[0];
		}


		private void ParamSelectDlg_Load(object sender, EventArgs e)
		{
			ReInitDialogControls();
		}

		private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				SelectedID = (trvMain.SelectedNode != null && trvMain.SelectedNode.Tag is uint)
					? (uint)trvMain.SelectedNode.Tag : 0;
				pbOk.Enabled = nmTvMainHelper.IsParam(trvMain.SelectedNode);

			}
			catch (Exception exc)
			{
				// Logged and swallowed so a failure here does not close the dialog.
				nmShared.SharedLog.AddToLog("ParamSelectDlg.trvMain_AfterSelect", exc, true);
			}
		}


		private void trvMain_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// GetNodeAt gives null for a click on empty space, which clears the selection and
			// stops the checks below.
			var treeNode = trvMain.GetNodeAt(new Point(e.X, e.Y));
			if (trvMain.SelectedNode != treeNode)
				trvMain.SelectedNode = treeNode;

			if (trvMain.SelectedNode != null)
				if (e.X > treeNode.Bounds.X)
					if (e.X < treeNode.Bounds.Right
						&& nmTvMainHelper.IsParam(trvMain.SelectedNode))
						this.DialogResult = System.Windows.Forms.DialogResult.OK;

		}

		private void pbSearchNext_Click(object sender, EventArgs e)
		{
			trvMain.FindNext(dfSearch.Text, true, true);
		}

		private void pbSearchPrev_Click(object sender, EventArgs e)
		{
			trvMain.FindPrevious(dfSearch.Text, true, true);
		}
	}
}
