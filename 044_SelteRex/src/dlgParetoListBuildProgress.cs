/*
 * Shows a fixed dialog that builds each task's Pareto list once it is on screen, advancing a
 * progress bar with every point reported. The Shown handler sizes the bar from the total count of
 * calculation protocol entries over all tasks, then calls Collect on each task's Pareto list in
 * turn. A progress callback moves the bar, pumps messages so Cancel can be clicked, and tells
 * Collect whether to go on. Setting DialogResult ends the modal dialog with OK when every list is
 * built, or Cancel when any Collect returns false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using nmWinControls;
using nmProjInfo;

namespace SelteRex
{
	/// <summary>
	/// Progress dialog for the initial building of the Pareto lists.
	/// </summary>
	public class dlgParetoListBuildProgress : System.Windows.Forms.Form
	{
		/// <summary>
		/// Project whose tasks are processed; it must be set before the dialog is shown, because
		/// the Shown handler reads its Tasks without a null check.
		/// </summary>
		public nmProjInfoCls ProjInfo = null;
		/// <summary>
		/// Set by the Cancel button and returned, negated, from each progress callback so the
		/// running Collect can stop.
		/// </summary>
		protected bool _stop = false;

		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label lblInfo2;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Label lblInfo1;
		private System.ComponentModel.Container components = null;

		public dlgParetoListBuildProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitTextValues();
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pbCancel = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lblInfo2 = new System.Windows.Forms.Label();
			this.lblProgress = new System.Windows.Forms.Label();
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.Location = new System.Drawing.Point(169, 139);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(73, 23);
			this.pbCancel.TabIndex = 0;
			this.pbCancel.Text = "Cancel";
			this.pbCancel.UseVisualStyleBackColor = true;
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 100);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(392, 23);
			this.progressBar.Step = 1;
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar.TabIndex = 1;
			// 
			// lblInfo2
			// 
			this.lblInfo2.Location = new System.Drawing.Point(12, 43);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(392, 31);
			this.lblInfo2.TabIndex = 2;
			this.lblInfo2.Text = "Пожалуйста, подождите, пересчет может занять несколько минут...";
			this.lblInfo2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(12, 74);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(392, 23);
			this.lblProgress.TabIndex = 3;
			this.lblProgress.Text = "0 ... 0";
			this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblInfo1
			// 
			this.lblInfo1.Location = new System.Drawing.Point(9, -1);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(395, 44);
			this.lblInfo1.TabIndex = 4;
			this.lblInfo1.Text = "Файл со списком точек Парето не найден. Рекомендуется сохранить проект после зав" +
    "ершения этого диалога.";
			this.lblInfo1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dlgParetoListBuildProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(414, 197);
			this.ControlBox = false;
			this.Controls.Add(this.lblInfo1);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.lblInfo2);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.pbCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgParetoListBuildProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Первичное построение множества Парето";
			this.Shown += new System.EventHandler(this.dlgParetoListBuildProgress_Shown);
			this.ResumeLayout(false);

		}
		#endregion

		//
		//=======================
		// EVENT(handler) FUNCTIONS
		//=======================
		//
		private void InitTextValues()
		{
			this.Text = nmMUI.nmMUISupportForm.nmMain_dlgParetoListBuildProgress_Text; 
			this.lblInfo1.Text = nmMUI.nmMUISupportForm.nmMain_dlgParetoListBuildProgress_lblInfo1_Text;
			this.lblInfo2.Text = nmMUI.nmMUISupportForm.nmMain_dlgParetoListBuildProgress_lblInfo2_Text; 
		}

		private void LabelProgress()
		{
			// The bar starts at 1 and its maximum is one above the point count, so subtracting 1
			// from both shows points done over points total.
			lblProgress.Text = (progressBar.Value - 1).ToString() + " ... " + (progressBar.Maximum - 1).ToString();
			lblProgress.Refresh();
		}

		private void dlgParetoListBuildProgress_Shown(object sender, System.EventArgs e)
		{
			int cnt = 0;
			foreach (nmTaskInfo task in ProjInfo.Tasks)
				cnt += task.CalcProtocol.Count;

			progressBar.Minimum = 0;
			// With tasks of 3 and 4 protocol entries, cnt is 7, Maximum is 8 and Value starts at
			// 1, so the label reads "0 ... 7" and then "7 ... 7" after seven callbacks.
			progressBar.Maximum = cnt + 1;
			progressBar.Value = 1;
			LabelProgress();

			foreach (nmTaskInfo ti in ProjInfo.Tasks)
			{
				// The handler is attached only for this task's Collect and detached afterwards, so
				// each list reports to this dialog only while it is being built.
				ti.ParetoDynamicList.hParetoListBuildProgress += new ParetoListBuildProgress(ParetoDynamicList_hParetoListBuildProgress);
				bool ret = ti.ParetoDynamicList.Collect();
				ti.ParetoDynamicList.hParetoListBuildProgress -= new ParetoListBuildProgress(ParetoDynamicList_hParetoListBuildProgress);
				// A false result ends the loop at once; tasks after this one are not collected,
				// and the dialog closes with Cancel.
				if (!ret)
				{
					this.DialogResult = DialogResult.Cancel;
					return;
				}
			}
			this.DialogResult = DialogResult.OK;
		}

		private bool ParetoDynamicList_hParetoListBuildProgress(object sender)
		{
			progressBar.Value = progressBar.Value + 1;
			progressBar.Refresh();
			LabelProgress();
			// Collect runs on the UI thread, so pumping messages here lets the Cancel click be
			// handled while the build runs.
			Application.DoEvents();
			return !_stop;
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			// Asks for confirmation first; only an OK answer sets the stop flag, which the next
			// progress callback returns to Collect.
			if (DialogResult.OK != nmMessageBox.Show(this, 
				nmMUI.nmMUISupport.csParetoDynamicListLoadCancel_Msg,
				this.Text,
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Question)) 
				return;

			_stop = true;
		}
	}
}
