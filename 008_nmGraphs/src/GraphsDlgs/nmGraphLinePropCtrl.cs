/*
 * Provides a WinForms user control for editing one line's type, width and color, with a live
 * preview of the result. A caller assigns a line through LineToSet, and the control copies that
 * line's color, width and type into its editors. Reading LineToSet writes the editors' current
 * state back into the same object and returns it. Choosing a type, leaving or clicking the width
 * box, releasing a key in it, or picking a color writes the values back, repaints the preview and
 * raises AfterLinePropUpdated. Painting and write-back do nothing while no line is held.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using nmWinControls;
using nmProjInfo;
using nmGlobals;
using nmMUI;

namespace nmGraphs.GraphsDlgs
{
	public class nmGraphLinePropCtrl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.GroupBox gbMain;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel pnlLineProp;
		private System.Windows.Forms.NumericUpDown tbSize;
		private nmWinControls.nmButton pbColor;
		private System.Windows.Forms.Button pbColorClick;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbLineType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.GroupBox gbLinePreview;
		private System.Windows.Forms.Label lblPreview;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The line being edited, held by reference, so SetInnerVals changes the caller's object in
		/// place; null means nothing to edit, and most methods then return early.
		/// </summary>
		private nmLine m_lAxis;

		public nmGraphLinePropCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent so the localized texts replace the ones the designer
			// set.
			InitTextValuesFrmnmGraphsDlgsnmGraphLinePropCtrl();
			InitHelpTextValuesFrmnmGraphsGraphsDlgsnmGraphLinePropCtrl();

			// The six items must stay in this order: SetTypeRb and SetInnerVals both map index 0
			// to Solid, 1 Clear, 2 Dotted, 3 Dashed, 4 FineDashed and 5 FineDotted, so any change
			// here must be matched in both switches.
			cbLineType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmGraphLinePropCtrl_cbLineType_Item0);
			cbLineType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmGraphLinePropCtrl_cbLineType_Item1);
			cbLineType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmGraphLinePropCtrl_cbLineType_Item2);
			cbLineType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmGraphLinePropCtrl_cbLineType_Item3);
			cbLineType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmGraphLinePropCtrl_cbLineType_Item4);
			cbLineType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmGraphLinePropCtrl_cbLineType_Item5);
			
			// --------------------------------
			// Line Sample
	
			lblPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.PicPaintEventHandler);
		}

		private void InitTextValuesFrmnmGraphsDlgsnmGraphLinePropCtrl()
		{
			gbMain.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_GroupBox_groupBox2_Text;
			tbSize.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_NumericUpDown_tbSize_Text;
			label3.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Label_label3_Text;
			label1.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Label_label1_Text;
			label2.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Label_label2_Text;
			gbLinePreview.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_GroupBox_gbLinePreview_Text;
		}

		private void InitHelpTextValuesFrmnmGraphsGraphsDlgsnmGraphLinePropCtrl()
		{
			// Replaces the help file path set by the designer with the one for the current
			// language.
			helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

			helpProvider.SetHelpString(tbSize, nmMUI.nmMUISupportHelp.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_NumericUpDown_tbSize_helpProvider_HelpString);
			helpProvider.SetHelpString(pbColorClick,nmMUI.nmMUISupportHelp.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Button_pbColorClick_helpProvider_HelpString);
			helpProvider.SetHelpString(cbLineType,nmMUI.nmMUISupportHelp.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_ComboBox_cbLineType_helpProvider_HelpString);
			helpProvider.SetHelpString(lblPreview, nmMUI.nmMUISupportHelp.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Label_lblPreview_helpProvider_HelpString);
		}

		public void PicPaintEventHandler( object sender, System.Windows.Forms.PaintEventArgs e )
		{
			if (m_lAxis==null) return;
			
			Graphics g = e.Graphics;

			// Draws a horizontal line through the label's vertical middle, inset by 10% of the
			// width at each end; for a 324x302 label that is x from 32.4 to 291.6 at y 151,
			// because the integer height is halved with integer division.
			m_lAxis.DrawLine(g, lblPreview.Width*0.1, lblPreview.Height/2, lblPreview.Width-lblPreview.Width*0.1, lblPreview.Height/2);
		}
		

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.gbLinePreview = new System.Windows.Forms.GroupBox();
			this.lblPreview = new System.Windows.Forms.Label();
			this.tbSize = new System.Windows.Forms.NumericUpDown();
			this.pbColorClick = new System.Windows.Forms.Button();
			this.cbLineType = new System.Windows.Forms.ComboBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.gbMain = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlLineProp = new System.Windows.Forms.Panel();
			this.pbColor = new nmWinControls.nmButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.gbLinePreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbSize)).BeginInit();
			this.gbMain.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.pnlLineProp.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// gbLinePreview
			// 
			this.gbLinePreview.Controls.Add(this.lblPreview);
			this.gbLinePreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbLinePreview.Location = new System.Drawing.Point(0, 0);
			this.gbLinePreview.Name = "gbLinePreview";
			this.helpProvider.SetShowHelp(this.gbLinePreview, false);
			this.gbLinePreview.Size = new System.Drawing.Size(330, 323);
			this.gbLinePreview.TabIndex = 27;
			this.gbLinePreview.TabStop = false;
			this.gbLinePreview.Text = "Пример линии";
			// 
			// lblPreview
			// 
			this.lblPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpProvider.SetHelpNavigator(this.lblPreview, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.lblPreview, "Отображение образца линии с выбранными параметрами.");
			this.lblPreview.Location = new System.Drawing.Point(3, 18);
			this.lblPreview.Name = "lblPreview";
			this.helpProvider.SetShowHelp(this.lblPreview, true);
			this.lblPreview.Size = new System.Drawing.Size(324, 302);
			this.lblPreview.TabIndex = 0;
			// 
			// tbSize
			// 
			this.helpProvider.SetHelpNavigator(this.tbSize, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.tbSize, "Выбор толщины линии ");
			this.tbSize.Location = new System.Drawing.Point(80, 36);
			this.tbSize.Maximum = new System.Decimal(new int[] {
            20,
            0,
            0,
            0});
			this.tbSize.Minimum = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
			this.tbSize.Name = "tbSize";
			this.helpProvider.SetShowHelp(this.tbSize, true);
			this.tbSize.Size = new System.Drawing.Size(64, 22);
			this.tbSize.TabIndex = 2;
			this.tbSize.Value = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
			this.tbSize.ValueChanged += new System.EventHandler(this.tbSize_TextChanged);
			this.tbSize.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSize_KeyUp);
			this.tbSize.Leave += new System.EventHandler(this.tbSize_Leave);
			this.tbSize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbSize_MouseDown);
			// 
			// pbColorClick
			// 
			this.helpProvider.SetHelpNavigator(this.pbColorClick, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbColorClick, "Открывает диалоговое окно для выбора цвета линии ");
			this.pbColorClick.Location = new System.Drawing.Point(79, 64);
			this.pbColorClick.Name = "pbColorClick";
			this.helpProvider.SetShowHelp(this.pbColorClick, true);
			this.pbColorClick.Size = new System.Drawing.Size(66, 26);
			this.pbColorClick.TabIndex = 3;
			this.pbColorClick.Click += new System.EventHandler(this.pbColorClick_Click);
			// 
			// cbLineType
			// 
			this.cbLineType.DropDownWidth = 165;
			this.helpProvider.SetHelpNavigator(this.cbLineType, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cbLineType, "Выбор типа линии ");
			this.cbLineType.ItemHeight = 16;
			this.cbLineType.Location = new System.Drawing.Point(80, 8);
			this.cbLineType.Name = "cbLineType";
			this.helpProvider.SetShowHelp(this.cbLineType, true);
			this.cbLineType.Size = new System.Drawing.Size(160, 24);
			this.cbLineType.TabIndex = 1;
			this.cbLineType.SelectedIndexChanged += new System.EventHandler(this.cbLineType_SelectedIndexChanged);
			// 
			// gbMain
			// 
			this.gbMain.Controls.Add(this.panel2);
			this.gbMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbMain.Location = new System.Drawing.Point(0, 0);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(592, 352);
			this.gbMain.TabIndex = 23;
			this.gbMain.TabStop = false;
			this.gbMain.Text = "ЛиниR";
			this.gbMain.Enter += new System.EventHandler(this.groupBox2_Enter);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.panel1);
			this.panel2.Controls.Add(this.pnlLineProp);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(3, 18);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(586, 331);
			this.panel2.TabIndex = 25;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.gbLinePreview);
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(248, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(330, 331);
			this.panel3.TabIndex = 28;
			// 
			// panel4
			// 
			this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel4.Location = new System.Drawing.Point(0, 323);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(330, 8);
			this.panel4.TabIndex = 28;
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(578, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(8, 331);
			this.panel1.TabIndex = 27;
			// 
			// pnlLineProp
			// 
			this.pnlLineProp.Controls.Add(this.tbSize);
			this.pnlLineProp.Controls.Add(this.pbColor);
			this.pnlLineProp.Controls.Add(this.pbColorClick);
			this.pnlLineProp.Controls.Add(this.cbLineType);
			this.pnlLineProp.Controls.Add(this.label2);
			this.pnlLineProp.Controls.Add(this.label1);
			this.pnlLineProp.Controls.Add(this.label3);
			this.pnlLineProp.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLineProp.Location = new System.Drawing.Point(0, 0);
			this.pnlLineProp.Name = "pnlLineProp";
			this.pnlLineProp.Size = new System.Drawing.Size(248, 331);
			this.pnlLineProp.TabIndex = 24;
			// 
			// pbColor
			// 
			this.pbColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbColor.Location = new System.Drawing.Point(88, 69);
			this.pbColor.Name = "pbColor";
			this.pbColor.Size = new System.Drawing.Size(48, 16);
			this.pbColor.TabIndex = 3;
			this.pbColor.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 66);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 24;
			this.label2.Text = "Цвет:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 25;
			this.label1.Text = "Толщина:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 28;
			this.label3.Text = "Тип:";
			// 
			// nmGraphLinePropCtrl
			// 
			this.Controls.Add(this.gbMain);
			this.Name = "nmGraphLinePropCtrl";
			this.Size = new System.Drawing.Size(592, 352);
			this.Load += new System.EventHandler(this.nmGraphLinePropCtrl_Load);
			this.gbLinePreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbSize)).EndInit();
			this.gbMain.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.pnlLineProp.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void nmGraphLinePropCtrl_Load(object sender, System.EventArgs e)
		{
			if(m_lAxis==null)return;
		}
		//--------------------------------------------
		private int GetClrByChckStatus()
		{
			// Returns -1 when nothing is selected, which matches no case in SetInnerVals and so
			// leaves the line's type unchanged.
			return cbLineType.SelectedIndex;
		}
		//--------except Color && Size
		private void SetTypeRb(nmProjInfo.nmLineType ltTypeToSet)
		{
			// A type outside the six listed leaves the current selection as it is.
			switch (ltTypeToSet)
			{
				case nmProjInfo.nmLineType.Solid:
					cbLineType.SelectedIndex = 0;
					break;
				case nmProjInfo.nmLineType.Clear:
					cbLineType.SelectedIndex = 1;
					break;
				case nmProjInfo.nmLineType.Dotted:
					cbLineType.SelectedIndex = 2;
					break;
				case nmProjInfo.nmLineType.Dashed:
					cbLineType.SelectedIndex = 3;
					break;
				case nmProjInfo.nmLineType.FineDashed:
					cbLineType.SelectedIndex = 4;
					break;
				case nmProjInfo.nmLineType.FineDotted:
					cbLineType.SelectedIndex = 5;
					break;
			}
		}
		
		//--------------------------------------
		private bool SetInnerVals()
		{
			// Returns false only when no line is held; callers here ignore the result.
			if(m_lAxis==null)	return false;

			int nSelClr = GetClrByChckStatus();
			switch(nSelClr)
			{
				case 0: m_lAxis.Type = nmProjInfo.nmLineType.Solid;	break;
				case 1: m_lAxis.Type = nmProjInfo.nmLineType.Clear;	break;
				case 2: m_lAxis.Type = nmProjInfo.nmLineType.Dotted;	break;
				case 3: m_lAxis.Type = nmProjInfo.nmLineType.Dashed;	break;
				case 4: m_lAxis.Type = nmProjInfo.nmLineType.FineDashed;	break;
				case 5: m_lAxis.Type = nmProjInfo.nmLineType.FineDotted;	break;
			}
			// The swatch button's background is the color store, which SetUI and
			// pbColorClick_Click keep in step with the line.
			m_lAxis.Color = pbColor.BackColor;
			try
			{
				// The designer limits the box to 1..20, so the cast yields a whole width in that
				// range.
				m_lAxis.Size.Width = (int)tbSize.Value;
			}
			catch
			{
				m_lAxis.Size.Width = 0;
				return true;
			}
			return true;
		}
		//---------------------------------
		private void SetUI()
		{
			if(m_lAxis==null)return;
			// Color and width are set before the type on purpose: changing the type selection
			// raises SelectedIndexChanged, which runs SetInnerVals and reads the swatch and width
			// box back into the line, so the old control values would otherwise overwrite the new
			// line's color and width.
			pbColor.BackColor=m_lAxis.Color;
			// NumericUpDown throws if the width falls outside its 1..20 range; the assignment also
			// raises ValueChanged, which only runs CheckVals.
			tbSize.Value = m_lAxis.Size.Width;
			SetTypeRb(m_lAxis.Type);
		}

		public bool CheckVals()
		{
			// With no line held there is nothing to check, so the values count as valid.
			if (m_lAxis == null) return true;
			try 
			{
				if ((int)tbSize.Value <= 0)
				{
					nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.frmLinePropDlgErr1, nmMUI.nmMUISupport.frmLinePropDlgErrCaption, 
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return false;
				}
				return true;
			}
			catch 
			{
				nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.frmLinePropDlgErr2, nmMUI.nmMUISupport.frmLinePropDlgErrCaption, 
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}
		}

		// Свойства.
		
		public nmProjInfo.nmLine LineToSet
		{
			get
			{
				// The getter has a side effect: it pushes the editors' state into the held line
				// first, and it returns null when no line is held.
				SetInnerVals();
				return m_lAxis;
			}
			set
			{
				// Stores the reference before filling the editors, because the handlers that
				// filling triggers write back into m_lAxis.
				m_lAxis = value;
				SetUI();
			}
		}

		public event nmEventHandlerAfterLinePropUpdated AfterLinePropUpdated;

		private void FireAfterLinePropUpdated()
		{
			// Writes back before repainting, so the preview and subscribers both see the new
			// values; Refresh repaints at once through PicPaintEventHandler.
			SetInnerVals();
			lblPreview.Refresh();

			// Raised even when no line is held, since the result of SetInnerVals is not checked.
			if(AfterLinePropUpdated!=null)
				AfterLinePropUpdated(this);
		}

		//---------------- события (events) -----------
		
		private void cbLineType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FireAfterLinePropUpdated();
		}

		private void tbSize_Leave(object sender, System.EventArgs e)
		{
			FireAfterLinePropUpdated();
		}

		private void tbSize_TextChanged(object sender, System.EventArgs e)
		{
			// A value change only validates; the line is updated on Leave, KeyUp and MouseDown.
			CheckVals();
		}

		private void pbColorClick_Click(object sender, System.EventArgs e)
		{	

			// The dialog opens on the current swatch color; cancelling changes nothing and raises
			// no event.
			colorDialog.Color = pbColor.BackColor;
			if(DialogResult.OK!=colorDialog.ShowDialog(this))
				return;
	
			pbColor.BackColor = colorDialog.Color;
			FireAfterLinePropUpdated();
		}

		private void groupBox2_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void tbSize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			FireAfterLinePropUpdated();
		}

		private void tbSize_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			FireAfterLinePropUpdated();
		}

		[System.ComponentModel.Category("Appearance")]
		public bool ShowPreview
		{
			get{return m_bShowPreview;}
			set
			{
				m_bShowPreview = value;
				// Only the preview group box is hidden; the editors stay visible.
				gbLinePreview.Visible = m_bShowPreview;
			}
		}
		bool m_bShowPreview = true;
		

		//*****************************************************************
		[System.ComponentModel.Category("Appearance")]
		public string Caption
		{
			get{return gbMain.Text;}
			set{gbMain.Text = value;}
		}

		public void SetHelpProviderKeyword(string strValue)
		{
			// The same keyword is applied to all five help-enabled controls, so F1 on any of them
			// opens the same topic.
			helpProvider.SetHelpKeyword(lblPreview,  strValue);
			helpProvider.SetHelpKeyword(tbSize,  strValue);
			helpProvider.SetHelpKeyword(pbColor,  strValue);
			helpProvider.SetHelpKeyword(pbColorClick,  strValue);
			helpProvider.SetHelpKeyword(cbLineType,  strValue);
		}
	}

}
