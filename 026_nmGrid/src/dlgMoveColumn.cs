/*
 * A modal dialog that moves the grid's current column to another visible position. The grid-taking
 * constructor records the column's starting visible position as the Cancel target and shows it in
 * dfIndex. The left, right and Apply buttons go through MoveToIndex, which asks the grid to move
 * the column and writes the position the grid reports back into dfIndex. OK applies the typed
 * position, then notifies the grid and re-sorts it. Cancel moves the column back to the recorded
 * target. Apply is enabled only while the typed number differs from that target.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmShared;
using nmWinControls;
using MSFlexGridLib;


namespace nmGrid
{
	/// <summary>
	/// Dialog for moving the current grid column to another position.
	/// </summary>
	public class dlgMoveColumn : nmForm		
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbCancel;
		/// <summary>
		/// The text box is the working copy of the column's position: MoveLeft, MoveRight, Cancel
		/// and Apply all parse their starting value from it.
		/// </summary>
		private System.Windows.Forms.TextBox dfIndex;
		private System.Windows.Forms.Button pbMoveLeft;
		private System.Windows.Forms.Button pbMoveRight;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button pbSetNewIndex;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only by the grid-taking constructor; the parameterless constructor leaves it null
		/// and does not call UpdateControls.
		/// </summary>
		private nmGridCtl	m_grd;
		/// <summary>
		/// Visible position the column returns to on Cancel; it stays -1 until UpdateControls runs,
		/// and each Apply moves it to the column's current position.
		/// </summary>
		private	int			m_iCancelVisibleGridColIndex = -1;
		public  int			m_iRetIndex = -1;
				
		#region Constructor - Destructor

		public dlgMoveColumn()
		{			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//********
			InitTextValuesnmGriddlgMoveColumn();  
			InitHelpTextValuesnmGriddlgMoveColumn();

		}

		/// <summary>
		/// Texts and help are loaded before m_grd is assigned, and m_grd must be set before
		/// UpdateControls, which reads the grid.
		/// </summary>
		public dlgMoveColumn(nmGridCtl grd)
		{
			//
			// Required for Windows Form Designer support
			//			
			InitializeComponent();
			//********
			InitTextValuesnmGriddlgMoveColumn();  
			InitHelpTextValuesnmGriddlgMoveColumn();

			m_grd = grd;
			// Setting dfIndex.Text here raises TextChanged after the Cancel target is stored. For
			// a column at position 3, the target is 3 and the text is "3", so Apply starts
			// disabled.
			UpdateControls();
		}
	
		#endregion

		#region  Initialisation help texts for controls (controls.HelpString property)

		/// <summary>
		/// Runs after InitializeComponent, so these language-specific help strings and namespace
		/// replace the values set by the designer.
		/// </summary>
		private void InitHelpTextValuesnmGriddlgMoveColumn()
		{
			//***** Controls HelpString properties
			helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang(); 

			helpProvider.SetHelpString(this.pbOk,
						nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbOk,
				HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbOk,
				nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbOk_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(this.pbCancel,
						nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbCancel,
				HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbCancel,
				nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbCancel_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(this.dfIndex,
						nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_TextBox_dfIndex_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.dfIndex,
				HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.dfIndex,
				nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_TextBox_dfIndex_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(this.pbMoveLeft,
						nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbMoveLeft_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbMoveLeft,
				HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbMoveLeft,
				nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbMoveLeft_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(this.pbMoveRight,
						nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbMoveRight_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbMoveRight,
				HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbMoveRight,
				nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbMoveRight_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(this.pbSetNewIndex,
						nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbSetNewIndex_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(this.pbSetNewIndex,
				HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this.pbSetNewIndex,
				nmMUI.nmMUISupportHelp.nmGrid_dlgMoveColumn_Button_pbSetNewIndex_helpProvider_HelpKeyword);

			//****** Controls HelpString properties end
		}

		#endregion
		
		#region Initialisation text values for controls (controls.Text property)

		/// <summary>
		/// Runs after InitializeComponent, so these localized texts replace the designer's texts.
		/// </summary>
		private void InitTextValuesnmGriddlgMoveColumn()
		{
			//***** Controls Text property
			this.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Text;
			label1.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Label_label1_Text;
			
			

			
			pbOk.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Button_pbOk_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Button_pbCancel_Text;
			pbMoveLeft.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Button_pbMoveLeft_Text;
			pbMoveRight.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Button_pbMoveRight_Text;
			groupBox1.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_GroupBox_groupBox1_Text;
			
			pbSetNewIndex.Text = nmMUI.nmMUISupportForm.nmGrid_dlgMoveColumn_Button_pbSetNewIndex_Text;
			//***** Controls Text property end
		}

		#endregion

		#region Code generated by the Windows Forms Designer


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.label1 = new System.Windows.Forms.Label();
			this.dfIndex = new System.Windows.Forms.TextBox();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbMoveLeft = new System.Windows.Forms.Button();
			this.pbMoveRight = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pbSetNewIndex = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(19, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(173, 19);
			this.label1.TabIndex = 0;
			this.label1.Text = "Порядковый номер:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dfIndex
			// 
			this.helpProvider.SetHelpString(this.dfIndex, "Поле ввода нового порядкового номера столбца.");
			this.dfIndex.Location = new System.Drawing.Point(200, 18);
			this.dfIndex.Name = "dfIndex";
			this.helpProvider.SetShowHelp(this.dfIndex, true);
			this.dfIndex.Size = new System.Drawing.Size(76, 22);
			this.dfIndex.TabIndex = 1;
			this.dfIndex.Text = "dfIndex";
			this.dfIndex.TextChanged += new System.EventHandler(this.dfIndex_TextChanged);
			// 
			// pbOk
			// 
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(8, 102);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(88, 27);
			this.pbOk.TabIndex = 2;
			this.pbOk.Text = "OК";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(208, 102);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(96, 27);
			this.pbCancel.TabIndex = 3;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// pbMoveLeft
			// 
			this.helpProvider.SetHelpString(this.pbMoveLeft, "Перемещение столбца на один столбец левее.");
			this.pbMoveLeft.Location = new System.Drawing.Point(112, 56);
			this.pbMoveLeft.Name = "pbMoveLeft";
			this.helpProvider.SetShowHelp(this.pbMoveLeft, true);
			this.pbMoveLeft.Size = new System.Drawing.Size(88, 28);
			this.pbMoveLeft.TabIndex = 4;
			this.pbMoveLeft.Text = "<< Влево";
			this.pbMoveLeft.Click += new System.EventHandler(this.pbMoveLeft_Click);
			// 
			// pbMoveRight
			// 
			this.helpProvider.SetHelpString(this.pbMoveRight, "Перемещение столбца на один столбец правее.");
			this.pbMoveRight.Location = new System.Drawing.Point(208, 56);
			this.pbMoveRight.Name = "pbMoveRight";
			this.helpProvider.SetShowHelp(this.pbMoveRight, true);
			this.pbMoveRight.Size = new System.Drawing.Size(88, 28);
			this.pbMoveRight.TabIndex = 5;
			this.pbMoveRight.Text = "Вправо >>";
			this.pbMoveRight.Click += new System.EventHandler(this.pbMoveRight_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(10, 0);
			this.groupBox1.Name = "groupBox1";
			this.helpProvider.SetShowHelp(this.groupBox1, false);
			this.groupBox1.Size = new System.Drawing.Size(294, 92);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Положение столбца:";
			// 
			// pbSetNewIndex
			// 
			this.helpProvider.SetHelpString(this.pbSetNewIndex, "Сохранение всех измененных значений параметров, не закрывая диалогового окна.");
			this.pbSetNewIndex.Location = new System.Drawing.Point(104, 102);
			this.pbSetNewIndex.Name = "pbSetNewIndex";
			this.helpProvider.SetShowHelp(this.pbSetNewIndex, true);
			this.pbSetNewIndex.Size = new System.Drawing.Size(96, 27);
			this.pbSetNewIndex.TabIndex = 0;
			this.pbSetNewIndex.Text = "Применить";
			this.pbSetNewIndex.Click += new System.EventHandler(this.pbSetNewIndex_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// dlgMoveColumn
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(314, 136);
			this.Controls.Add(this.pbMoveRight);
			this.Controls.Add(this.pbMoveLeft);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.dfIndex);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pbSetNewIndex);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgMoveColumn";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Перемещение столбцов";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion		

		#region dlgMoveColumn class methods

		protected void UpdateControls()
		{
			// The current column's grid index is converted to its visible position. A negative
			// result means the column is not among the visible ones, and the dialog refuses to
			// open.
			m_iCancelVisibleGridColIndex = m_grd.GridToVisibleColIndex(m_grd.ColumnArr[m_grd.CurrentColumnIndex].GridIndex);
			if(m_iCancelVisibleGridColIndex < 0)
				throw new Exception(nmMUI.nmMUISupport.dlgMoveColumnUpdateControlsExcpt);
			dfIndex.Text = m_iCancelVisibleGridColIndex.ToString();
		}

		private void pbOk_Click(object sender, System.EventArgs e)
		{					
			// Applies the typed position first. A failure there is only reported in a message box
			// and does not stop the notify, re-sort and close that follow.
			pbSetNewIndex_Click(null, null);
			m_grd.FireColumnInfoChange();
			m_grd.Resort();
			DialogResult = DialogResult.OK;
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Unparsable text is swallowed by the catch below, so the column is not moved
				// back.
				int iIndex = int.Parse(dfIndex.Text);
				// Returns before assigning DialogResult. The button's designer DialogResult of
				// Cancel still closes the dialog.
				if(m_iCancelVisibleGridColIndex == iIndex)
					return;
				MoveToIndex(m_iCancelVisibleGridColIndex);						
				DialogResult = DialogResult.Cancel;
			}
			catch(Exception)
			{
			}
		}

		public int MoveToIndex(int iNewIndex)
		{					
			// The grid's return value is the position it actually used. A negative value leaves
			// the text unchanged, and the result is re-parsed from the text. For example, at
			// position 0 MoveLeft requests -1; if the grid returns a negative value, the text
			// stays "0" and 0 is returned. Updating the text also re-runs the Apply enable check.
			int iRetIndex = m_grd.MoveColumnToIndex(iNewIndex);
			if(iRetIndex >= 0)
				dfIndex.Text = iRetIndex.ToString();					
			return int.Parse(dfIndex.Text);
		}

		private void pbMoveLeft_Click(object sender, System.EventArgs e)
		{
			MoveLeft();		
		}

		private void pbMoveRight_Click(object sender, System.EventArgs e)
		{
			MoveRight();		
		}

		public int MoveLeft()
		{
			try
			{
				// The step is taken from the displayed value, not from the grid. Unparsable text
				// returns 0 without moving anything.
				int iIndex = int.Parse(dfIndex.Text);				
				return MoveToIndex(iIndex-1);
			}
			catch(Exception)
			{
				return 0;
			}
		}

		public int MoveRight()
		{
			try
			{
				int iIndex = int.Parse(dfIndex.Text);
				return MoveToIndex(iIndex+1);			
			}
			catch(Exception)
			{
				return 0;
			}
		}

		private void pbSetNewIndex_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iIndex = int.Parse(dfIndex.Text);
				// Compares with the grid's live position, not the Cancel target. A position
				// already reached with the arrow buttons skips the move but still becomes the new
				// target.
				if(iIndex != m_grd.GridToVisibleColIndex(m_grd.ColumnArr[m_grd.CurrentColumnIndex].GridIndex))
					MoveToIndex(iIndex);
				// The position the column actually holds becomes the Cancel target, so a later Cancel returns here.
				m_iCancelVisibleGridColIndex = m_grd.GridToVisibleColIndex(m_grd.ColumnArr[m_grd.CurrentColumnIndex].GridIndex);
				// Re-runs the enable check, so Apply is disabled now that the text equals the new
				// target.
				this.dfIndex_TextChanged(null, null);
			}
			catch(Exception ex)
			{
				// Parse errors and exceptions from the grid are shown here, and the Cancel target
				// is left unchanged.
				nmMessageBox.Show(this,ex.Message,nmMUI.nmMUISupport.dlgMoveColumnMoveColumnCaption
												 ,MessageBoxButtons.OK, MessageBoxIcon.Stop);	
			}
		}

		private void dfIndex_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				int iIndex = int.Parse(dfIndex.Text);
				// Apply is enabled only while the typed value differs from the Cancel target.
				// Unparsable text leaves the button as it was.
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider,pbSetNewIndex,iIndex != m_iCancelVisibleGridColIndex); 
			}
			catch(Exception)
			{
			}		
		}
		#endregion
	}
}
