/*
 * Lets the user choose a data source file, either by browsing or by clicking one of the recently
 * opened paths, and reports the chosen path, the IOSO load mode, the checked models and two option
 * flags to the caller. Any change to the path runs ResetControlsEnabled, which enables the
 * IOSO-only controls by file extension and enables OK only for an existing file. SourcePathChanged
 * does the actual project load and selects all models. The fields _projInfo and _checkedIosoModels
 * are shared state that UpdateSrcIosoModelsView renders and that the IosoProjSrcType getter
 * depends on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using nmProjInfo;
using nmSharedConst;
using System.Linq;
using nmMUI;

namespace SelteRex
{
	public partial class dlgSelectDataSource : Form
	{
		// проекты, открывавшиеся ранее
		public List<string> Reopens = new List<string>(); 
		/// <summary>
		/// One instance is kept for the life of this dialog, so its checked state and manual
		/// position carry over between clicks.
		/// </summary>
		private readonly dlgSelectSrcIosoModels _dlgSelectSrcIosoModels = new dlgSelectSrcIosoModels();
		#region ctor

		public dlgSelectDataSource()
		{
			InitializeComponent();

			// Localized strings replace the designer texts; a failure here is swallowed and the
			// designer defaults remain.
			try { InitTextValues(); }
			catch (Exception) {}
			// No project is loaded yet, so this clears the combo text; the getter keeps returning
			// Undefined until _projInfo is set.
			IosoProjSrcType = IosoProjSrcTypes.Undefined;
		}

		private void InitTextValues()
		{
			Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_Text;
			lblProjPath.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_lblProjPath_Text;
			lblIosoLoadDataMode.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_lblIosoLoadDataMode_Text;
			lblIosoModelsSelected.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_lblIosoModelsSelected_Text;
			dfIosoModelsSelected.Text = "";
			lblLastOpenedFiles.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_lblLastOpenedFiles_Text;
			pbOk.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_pbOk_Text;
			pbCancel.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_pbCancel_Text;

			// The item order must match the getter's index switch: 0 parametric, 1 current task, 2
			// full protocol.
			cmbIosoLoadDataMode.Items.Clear();
			cmbIosoLoadDataMode.Items.AddRange(
				new[]
					{
						nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_Item_ParamProtocol,
						nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_Item_CurTaskProtocol,
						nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_Item_FullProtocol
					});

			toolTip.SetToolTip(pbSelectFile, nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_pbSelectFile_ToolTip);
			toolTip.SetToolTip(cmbIosoLoadDataMode, nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_ToolTip);
			toolTip.SetToolTip(pbSelectSrcIosoModels, nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_pbSelectSrcIosoModels_ToolTip);
		}

		private void AddReloadLastOpenedFileLabel(string path)
		{
			// Blue marks a path that still exists and red one that is missing; red paths are still
			// clickable.
			var lbl = new Label
				{
					AutoSize = true,
					Text = path,
					ForeColor = (File.Exists(path) ? Color.Blue : Color.Red),
					Font = Font,
					Cursor = Cursors.Hand
				};
			lbl.Click += lblLastOpenedFile_Click;
			lbl.Parent = pnlLastOpenedFiles;
			pnlLastOpenedFiles.Controls.Add(lbl);
			// Count already includes this label, so the first sits at y=2 and, with height 17, the
			// third at 2+2*19=40.
			lbl.Location = new Point(0, 2 + (pnlLastOpenedFiles.Controls.Count - 1) * (lbl.Height + 2));
		}

		private void ReloadLastOpenedFiles()
		{
			// Positions derive from Controls.Count, so the panel must be emptied before re-adding.
			pnlLastOpenedFiles.Controls.Clear();
			foreach (string path in Reopens)
				AddReloadLastOpenedFileLabel(path);
		}
		#endregion

		#region interface

		public string SourcePath
		{
			get
			{
				return dfProjPath.Text;
			}
			set
			{
				dfProjPath.Text = value;
				// Only refreshes enabled states; loading the project is left to SourcePathChanged.
				ResetControlsEnabled();
			}
		}

		public IosoProjSrcTypes IosoProjSrcType
		{
			get
			{
				if (_projInfo == null)
					return IosoProjSrcTypes.Undefined;

				switch (cmbIosoLoadDataMode.SelectedIndex)
				{
					case 0: return IosoProjSrcTypes.Parametric;
					case 1: return IosoProjSrcTypes.CurrentTask;
					case 2: return IosoProjSrcTypes.FullProtocol;
				}
				return IosoProjSrcTypes.Undefined;
			}
			set
			{
				// The combo is selected by matching item text, so these strings must equal the
				// ones added in InitTextValues.
				switch (value)
				{
					case IosoProjSrcTypes.Parametric:
						cmbIosoLoadDataMode.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_Item_ParamProtocol;
						break;
					case IosoProjSrcTypes.CurrentTask:
						cmbIosoLoadDataMode.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_Item_CurTaskProtocol;
						break;
					case IosoProjSrcTypes.FullProtocol:
						cmbIosoLoadDataMode.Text = nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_cmbIosoLoadDataMode_Item_FullProtocol;
						break;
					default:
						cmbIosoLoadDataMode.Text = "";
						break;
				}
			}
		}

		nmProjInfoCls _projInfo;
		public nmProjInfoCls ProjInfo
		{
			get
			{
				return _projInfo;
			}
			set
			{
				_projInfo = value;
				// Goes through the property setter so the models field is redrawn for the new
				// project.
				CheckedIosoModels = null;
			}
		}

		nmModelInfo[] _checkedIosoModels;
		public nmModelInfo[] CheckedIosoModels
		{
			get
			{
				return _checkedIosoModels;
			}
			set
			{
				_checkedIosoModels = value;
				UpdateSrcIosoModelsView();
			}
		}

		#endregion

		#region private
		private void ResetControlsEnabled()
		{
			string fName = SourcePath;
			var ext = Path.GetExtension(fName.Trim());
			bool bIosoProj = Utils.IsIosoProjFile(ext);
			// One IOSO-extension test drives all five model and mode controls through the chained
			// assignment.
			bool bSelectModels = pbSelectSrcIosoModels.Enabled = lblIosoModelsSelected.Enabled =
			                                                     dfIosoModelsSelected.Enabled =
			                                                     lblIosoLoadDataMode.Enabled = cmbIosoLoadDataMode.Enabled =
			                                                                                   bIosoProj;
			// The two checkboxes apply only to the current-task mode of an IOSO project.
			cbxUseOnlyOptimizedParams.Enabled = cbxUseSyntetics.Enabled =
			                                    bSelectModels && IosoProjSrcTypes.CurrentTask == IosoProjSrcType;
			pbReloadFile.Enabled = !string.IsNullOrWhiteSpace(fName);

			// OK needs an existing file, while reload only needs a non-blank path.
			pbOk.Enabled = File.Exists(fName);
		}

		void SourcePathChanged()
		{
			try
			{
				// State is cleared first so a failed or null load leaves no stale project; a null
				// load returns before the view and enabled states refresh.
				_projInfo = null;
				_checkedIosoModels = null;

				string fName = SourcePath;
				var ext = Path.GetExtension(fName.Trim());
				bool bIosoProj = Utils.IsIosoProjFile(ext);
				if (bIosoProj)
				{
					_projInfo = Utils.iosoLoadProject(fName, true);
					if (null == _projInfo)
						return;

					// A mode is defaulted only when none is selected, so a reload keeps the user's
					// choice.
					if (IosoProjSrcTypes.Undefined == IosoProjSrcType)
						IosoProjSrcType = IosoProjSrcTypes.FullProtocol;
					// All models start checked, so the counts match and the view shows the "all
					// models" text.
					_checkedIosoModels = _projInfo.SortModels().Values.ToArray();
				}

				UpdateSrcIosoModelsView();
				ResetControlsEnabled();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// создавать ли в таблице синтетические параметры
		/// </summary>
		public bool UseSyntetics
		{
			// A disabled checkbox reads as false even if it is ticked.
			get { return cbxUseSyntetics.Enabled && cbxUseSyntetics.Checked; }
			set { cbxUseSyntetics.Checked = value; }
		}

		/// <summary>
		/// должны ли быть в таблице только параметры, активные в ПИОСО (для оптимизации)
		/// </summary>
		public bool UseOnlyOptimizedParams
		{
			get { return cbxUseOnlyOptimizedParams.Enabled && cbxUseOnlyOptimizedParams.Checked; }
			set { cbxUseOnlyOptimizedParams.Checked = value; }
		}

		#endregion

		#region on events handlers

		private void lblLastOpenedFile_Click(object sender, EventArgs e)
		{
			// The path is set before loading so SourcePathChanged reads the clicked path.
			SourcePath = ((Label) sender).Text;
			SourcePathChanged();
			string ext = Path.GetExtension(SourcePath);
			// An IOSO project keeps the dialog open for choosing the mode and models; any other
			// file closes it at once with OK.
			if (Utils.IsIosoProjFile(ext))
				return;

			DialogResult = DialogResult.OK;
		}

		private void pbSelectFile_Click(object sender, EventArgs e)
		{
			try
			{
				using (var openFileDialog = new OpenFileDialog
							{
								Title = nmMUISupport.Approximator.SelectFile_Dlg_Caption,
								Multiselect = false,
								CheckFileExists = true,
								CheckPathExists = true,
								RestoreDirectory = true
							})
				{
					// Browsing starts in the folder of the current path when there is one.
					if (dfProjPath.TextLength > 0)
						openFileDialog.InitialDirectory = Path.GetDirectoryName(dfProjPath.Text);
					openFileDialog.Filter = nmMUISupport.Approximator.SelectFile_Dlg_Filter;
					// The filter index is 1-based and follows the current extension, e.g. ".opmx"
					// gives 2; an empty path gives 4 and an unknown extension gives 5.
					switch (Path.GetExtension(dfProjPath.Text).ToLower())
					{
						case ".csv":
							openFileDialog.FilterIndex = 1; break;
						case ".opm":
						case ".popm":
						case ".opmx":
							openFileDialog.FilterIndex = 2; break;
						case ".exe":
							openFileDialog.FilterIndex = 3; break;
						case ".apr":
							openFileDialog.FilterIndex = 4; break;
						default:
							openFileDialog.FilterIndex =
								string.IsNullOrEmpty(dfProjPath.Text) ? 4 : 5;
							break;
					}

					// Cancelling returns from the method, so no reload happens.
					if (DialogResult.OK != openFileDialog.ShowDialog(this))
						return;

					SourcePath = openFileDialog.FileName;
				}

			}
			catch (Exception) { }

			// Also runs after a swallowed exception.
			SourcePathChanged();
		}

		void UpdateSrcIosoModelsView()
		{
			if (null == _projInfo || null == _checkedIosoModels)
			{
				dfIosoModelsSelected.Text = "";
				return;
			}

			// The single and multiple cases append to the existing text, so callers that redraw
			// must clear the field first.
			if (_projInfo.Models.Count == _checkedIosoModels.Length)
				dfIosoModelsSelected.Text =
					nmMUI.nmMUISupport.Approximator.dlgSelectDataSource_dfIosoModelsSelected_Text;
			else if (1 == _checkedIosoModels.Length)
				dfIosoModelsSelected.Text += _checkedIosoModels[0].Name;
			else
				foreach (var m in _checkedIosoModels)
					dfIosoModelsSelected.Text += m.Name + "; ";
		}

		private void pbSelectSrcIosoModels_Click(object sender, EventArgs e)
		{
			if (null == _projInfo)
				return;

			_dlgSelectSrcIosoModels.ProjInfo = _projInfo;
			_dlgSelectSrcIosoModels.CheckedModels = _checkedIosoModels;
			var dlgRes = _dlgSelectSrcIosoModels.ShowDialog(this);
			// The first show uses the designer start position; later shows keep wherever the child
			// dialog was left.
			_dlgSelectSrcIosoModels.StartPosition = FormStartPosition.Manual;
			if (DialogResult.OK != dlgRes)
				return;

			// Cleared because UpdateSrcIosoModelsView appends names.
			dfIosoModelsSelected.Clear();
			_checkedIosoModels = _dlgSelectSrcIosoModels.CheckedModels;
			UpdateSrcIosoModelsView();
		}

		private void dlgSelectDataSource_VisibleChanged(object sender, EventArgs e)
		{
			if (!Visible)
				return;
			// Rebuilt on every show so changes made to Reopens between shows appear.
			ReloadLastOpenedFiles();
		}

		private void cmbIosoLoadDataMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A mode change toggles the two checkboxes.
			ResetControlsEnabled();
		}
		private void pbReloadFile_Click(object sender, EventArgs e)
		{
			SourcePathChanged();
		}

		private void dfProjPath_TextChanged(object sender, EventArgs e)
		{
			ResetControlsEnabled();
		}

		#endregion
	}
}
