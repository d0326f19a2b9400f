/*
 * Hosts two research tabs, one for extrema of approximation functions and one for Pareto points,
 * with shared Reset, Search and Close buttons. SetData passes inputs to both embedded controls and
 * then chooses a usable tab, and the Selecting handler blocks any switch to a tab whose data is
 * not usable. Search runs the research on whichever tab is selected. A control's Researched result
 * goes to this dialog's own event, and the dialog closes with OK only when a subscriber returns
 * true. Reset only raises NeedReset, so clearing data is up to the subscriber.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmWinControls;
using nmProjInfo;

namespace SelteRex
{
	/// <summary>
	/// Summary description for dlgResearching.
	/// </summary>
	public class dlgResearching : System.Windows.Forms.Form
	{
		//
		// B E G I N  :  NOT DESIGN MODE MEMBERS
		//

		#region Инициализация формы
		//=======================
		// INIT
		//=======================
		//
		// КОНСТРУКТОР 
		//
		public dlgResearching()
			: this(null, -1, null, null)
		{
		}

		/// <summary>
		/// Fills both tabs right after building the controls; the Boolean result of SetData is
		/// ignored here.
		/// </summary>
		public dlgResearching(
			List<lornetroResearchExtremaCtl.Parameter> modelParams, int outParamIndex,
			nmProjInfoCls projModel, nmProjInfoCls projAnalysis)
		{
			InitializeComponent();
			InitTextValues();
			SetData(modelParams, outParamIndex, projModel, projAnalysis);
		}

		private void InitTextValues()
		{
			this.Text = nmMUI.nmMUISupport.Approximator.dlgResearching.Text;
			this.pbReset.Text = nmMUI.nmMUISupport.Approximator.dlgResearching.pbReset_Text;
			this.pbSearch.Text = nmMUI.nmMUISupport.Approximator.dlgResearching.pbSearch_Text;
			this.pbClose.Text = nmMUI.nmMUISupport.Approximator.dlgResearching.pbClose_Text;
			this.pageExprema.Text = nmMUI.nmMUISupport.Approximator.dlgResearching.pageExprema_Text;
			this.pagePareto.Text = nmMUI.nmMUISupport.Approximator.dlgResearching.pagePareto_Text;
		}
		#endregion

		#region Внешние управление данными
		//=======================
		// METHODS
		//=======================
		//
		public bool SetData(
			List<lornetroResearchExtremaCtl.Parameter> inParams, int selectedOutParamIndex,
			nmProjInfoCls projModel, nmProjInfoCls projAnalysis)
		{
			SetExtremaData(inParams, selectedOutParamIndex);
			SetParetoData(projModel, projAnalysis);
			// Returns false when neither tab can be used; the selected tab is then left as it is.
			if (!this.pageExtremaEnabled && !this.pageParetoEnabled)
				return false;

			// Moves the selection off a tab that cannot be used, but only when the other tab can
			// be used.
			if (this.tabMain.SelectedTab == this.pageExprema && !this.pageExtremaEnabled && this.pageParetoEnabled)
				this.tabMain.SelectedTab = this.pagePareto;
			else if (this.tabMain.SelectedTab == this.pagePareto && !this.pageParetoEnabled && this.pageExtremaEnabled)
				this.tabMain.SelectedTab = this.pageExprema;

			return true;
		}

		public void SetExtremaData(List<lornetroResearchExtremaCtl.Parameter> inParams, int selectedOutParamIndex)
		{
			this.ctlResearchExtrema.SetData(inParams, selectedOutParamIndex);
		}

		public void SetParetoData(nmProjInfoCls projModel, nmProjInfoCls projAnalysis)
		{
			this.ctlResearchPareto.SetData(projModel, projAnalysis);
		}

		public int ExtremaOutParamIndex { get { return this.ctlResearchExtrema.OutParamIndex; } }
		public List<lornetroResearchExtremaCtl.Parameter> ExtremaInParams { get { return this.ctlResearchExtrema.InParams; } }
		public nmProjInfoCls ParetoProjModel { get { return this.ctlResearchPareto.ProjModel; } }
		public nmProjInfoCls ParetoProjAnalysis { get { return this.ctlResearchPareto.ProjAnalysis; } }

		public void ClearData()
		{
			this.ctlResearchExtrema.ClearData();
			this.ctlResearchPareto.ClearData();
		}

		//=================================
		// PROPS
		//=================================
		//
		private bool pageExtremaEnabled { get { return this.ctlResearchExtrema.Enabled; } }
		/// <summary>
		/// The Pareto tab is usable only when the model's selected task has at least two output
		/// parameters; a missing model, task or output list also makes it unusable.
		/// </summary>
		private bool pageParetoEnabled 
		{ 
			get 
			{
				return
					ctlResearchPareto.ProjModel != null &&
					ctlResearchPareto.ProjModel.Tasks.SelectedTask != null &&
					ctlResearchPareto.ProjModel.Tasks.SelectedTask.OutParams != null &&
					ctlResearchPareto.ProjModel.Tasks.SelectedTask.OutParams.Count > 1;
			} 
		}
		/// <summary>
		/// Any selection other than the extrema tab is reported as Pareto.
		/// </summary>
		public Pages CurrentPage { get { return this.tabMain.SelectedTab == this.pageExprema ? Pages.Extrema : Pages.Pareto; } }

		//=================================
		// EVENTS
		//=================================
		//
		// NeedReset
		public event EventHandler NeedReset;
		private void RaiseNeedReset()
		{
			if (this.NeedReset == null)
				return;
			this.NeedReset(this, EventArgs.Empty);
		}

		// ResearchedExtremaEventHandler
		public delegate bool ResearchedExtremaEventHandler(object sender, List<lornetroResearchExtremaCtl.AlgResult> result);
		public event ResearchedExtremaEventHandler ResearchedExtrema;
		/// <summary>
		/// With no subscribers this returns false, so the dialog stays open after a search.
		/// </summary>
		private bool RaiseResearchedExtrema(List<lornetroResearchExtremaCtl.AlgResult> result)
		{
			if (this.ResearchedExtrema == null)
				return false;
			return this.ResearchedExtrema(this, result);
		}

		// ResearchedParetoEventHandler
		public delegate bool ResearchedParetoEventHandler(object sender, string algKey, List<nmCalcProtocolPoint> result);
		public event ResearchedParetoEventHandler ResearchedPareto;
		private bool RaiseResearchedPareto(string algKey, List<nmCalcProtocolPoint> result)
		{
			if (this.ResearchedPareto == null)
				return false;
			return this.ResearchedPareto(this, algKey, result);
		}

		//=================================
		// INTERNAL EVENT HANDLERS
		//=================================
		//
		private void pbReset_Click(object sender, EventArgs e)
		{
			this.RaiseNeedReset();
		}

		private void pbSearch_Click(object sender, EventArgs e)
		{
			if (this.pageExprema == this.tabMain.SelectedTab)
			{
				// The extrema control is called with -1; the Pareto control is used for any other
				// selected tab.
				this.ctlResearchExtrema.Research(-1);
				return;
			}

			this.ctlResearchPareto.Research();
		}

		private void pbClose_Click(object sender, EventArgs e)
		{
			// The designer also sets this button's DialogResult to OK, so the dialog closes with
			// OK either way.
			this.DialogResult = DialogResult.OK;
		}

		private void ctlResearchExtrema_Researched(object sender, List<lornetroResearchExtremaCtl.AlgResult> result)
		{
			// The dialog closes only when a subscriber accepts the result by returning true;
			// otherwise it stays open for another search.
			if (!this.RaiseResearchedExtrema(result))
				return;
			this.DialogResult = DialogResult.OK;
		}

		private void ctlResearchPareto_Researched(object sender, string algKey, List<nmCalcProtocolPoint> result)
		{
			if (!this.RaiseResearchedPareto(algKey, result))
				return;
			this.DialogResult = DialogResult.OK;
		}

		//
		// End INTERNAL EVENT HANDLERS
		//

		private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reset and Search are disabled only while the extrema tab is shown and its control is
			// disabled; the Pareto tab always enables them.
			this.pbReset.Enabled = this.pbSearch.Enabled = this.tabMain.SelectedTab != this.pageExprema || this.ctlResearchExtrema.Enabled;
		}

		private void tabMain_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// The assignment sets e.Cancel and tests it at once, so choosing a disabled extrema
			// tab is cancelled and a warning is shown.
			if (e.Cancel = e.TabPage == this.pageExprema && !this.pageExtremaEnabled)
			{
				nmWinControls.nmMessageBox.ShowWarning(nmMUI.nmMUISupport.Approximator.ResearchExtremaDisabled_Msg);
				return;
			}

			// Same pattern for the Pareto tab: the switch is cancelled and a warning shown when it
			// cannot be used.
			if (e.Cancel = e.TabPage == this.pagePareto && !this.pageParetoEnabled)
				nmWinControls.nmMessageBox.ShowWarning(nmMUI.nmMUISupport.Approximator.ResearchParetoDisabled_Msg);
		}
		#endregion

		//
		// E N D  :  NOT DESIGN MODE MEMBERS
		//

		#region описатели функции-исследователя
		public enum Pages { Extrema, Pareto }
		#endregion

		//
		// B E G I N  :  DESIGN MODE MEMBERS
		//
		#region Windows.Forms designer members
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button pbSearch;
		private System.Windows.Forms.Button pbClose;
		private System.Windows.Forms.Button pbReset;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage pageExprema;
		private System.Windows.Forms.TabPage pagePareto;
		private System.Windows.Forms.ToolTip toolTip;
		private lornetroResearchExtremaCtl ctlResearchExtrema;
		private lornetroResearchParetoCtl ctlResearchPareto;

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
			this.components = new System.ComponentModel.Container();
			this.pbSearch = new System.Windows.Forms.Button();
			this.pbClose = new System.Windows.Forms.Button();
			this.pbReset = new System.Windows.Forms.Button();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.pageExprema = new System.Windows.Forms.TabPage();
			this.ctlResearchExtrema = new SelteRex.lornetroResearchExtremaCtl();
			this.pagePareto = new System.Windows.Forms.TabPage();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.ctlResearchPareto = new SelteRex.lornetroResearchParetoCtl();
			this.tabMain.SuspendLayout();
			this.pageExprema.SuspendLayout();
			this.pagePareto.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbSearch
			// 
			this.pbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbSearch.Location = new System.Drawing.Point(508, 406);
			this.pbSearch.Margin = new System.Windows.Forms.Padding(4);
			this.pbSearch.Name = "pbSearch";
			this.pbSearch.Size = new System.Drawing.Size(101, 27);
			this.pbSearch.TabIndex = 9;
			this.pbSearch.Text = "Найти";
			this.pbSearch.Click += new System.EventHandler(this.pbSearch_Click);
			// 
			// pbClose
			// 
			this.pbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbClose.Location = new System.Drawing.Point(616, 406);
			this.pbClose.Margin = new System.Windows.Forms.Padding(4);
			this.pbClose.Name = "pbClose";
			this.pbClose.Size = new System.Drawing.Size(101, 27);
			this.pbClose.TabIndex = 10;
			this.pbClose.Text = "Закрыть";
			this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
			// 
			// pbReset
			// 
			this.pbReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbReset.Location = new System.Drawing.Point(13, 406);
			this.pbReset.Margin = new System.Windows.Forms.Padding(4);
			this.pbReset.Name = "pbReset";
			this.pbReset.Size = new System.Drawing.Size(112, 27);
			this.pbReset.TabIndex = 8;
			this.pbReset.Text = "Очистить";
			this.pbReset.Click += new System.EventHandler(this.pbReset_Click);
			// 
			// tabMain
			// 
			this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabMain.Controls.Add(this.pageExprema);
			this.tabMain.Controls.Add(this.pagePareto);
			this.tabMain.Location = new System.Drawing.Point(12, 12);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(710, 387);
			this.tabMain.TabIndex = 11;
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			this.tabMain.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabMain_Selecting);
			// 
			// pageExprema
			// 
			this.pageExprema.Controls.Add(this.ctlResearchExtrema);
			this.pageExprema.Location = new System.Drawing.Point(4, 25);
			this.pageExprema.Name = "pageExprema";
			this.pageExprema.Padding = new System.Windows.Forms.Padding(3);
			this.pageExprema.Size = new System.Drawing.Size(702, 358);
			this.pageExprema.TabIndex = 0;
			this.pageExprema.Text = "Экстремумы";
			this.pageExprema.UseVisualStyleBackColor = true;
			// 
			// ctlResearchExtrema
			// 
			this.ctlResearchExtrema.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlResearchExtrema.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.ctlResearchExtrema.Location = new System.Drawing.Point(3, 3);
			this.ctlResearchExtrema.Name = "ctlResearchExtrema";
			this.ctlResearchExtrema.Size = new System.Drawing.Size(696, 352);
			this.ctlResearchExtrema.TabIndex = 0;
			this.ctlResearchExtrema.Researched += new SelteRex.lornetroResearchExtremaCtl.ResearchedExtremaEventHandler(this.ctlResearchExtrema_Researched);
			// 
			// pagePareto
			// 
			this.pagePareto.Controls.Add(this.ctlResearchPareto);
			this.pagePareto.Location = new System.Drawing.Point(3, 25);
			this.pagePareto.Name = "pagePareto";
			this.pagePareto.Padding = new System.Windows.Forms.Padding(3);
			this.pagePareto.Size = new System.Drawing.Size(702, 358);
			this.pagePareto.TabIndex = 1;
			this.pagePareto.Text = "Парето";
			this.pagePareto.UseVisualStyleBackColor = true;
			// 
			// ctlResearchPareto
			// 
			this.ctlResearchPareto.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlResearchPareto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.ctlResearchPareto.Location = new System.Drawing.Point(3, 3);
			this.ctlResearchPareto.Name = "ctlResearchPareto";
			this.ctlResearchPareto.Size = new System.Drawing.Size(571, 307);
			this.ctlResearchPareto.TabIndex = 0;
			this.ctlResearchPareto.Researched += new SelteRex.lornetroResearchParetoCtl.ResearchedParetoEventHandler(this.ctlResearchPareto_Researched);
			// 
			// dlgResearching
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(734, 446);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.pbSearch);
			this.Controls.Add(this.pbClose);
			this.Controls.Add(this.pbReset);
			this.MinimumSize = new System.Drawing.Size(400, 400);
			this.Name = "dlgResearching";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Поиск экстремумов функций аппроксимации";
			this.tabMain.ResumeLayout(false);
			this.pageExprema.ResumeLayout(false);
			this.pagePareto.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		//
		// E N D  :  DESIGN MODE MEMBERS
		//
	}
}
