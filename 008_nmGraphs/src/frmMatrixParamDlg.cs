/*
 * A modal dialog in which the user chooses which parameters appear on a matrix plot. The caller
 * fills the public name and index arrays, and may set the check flag, before showing it. Load
 * snapshots both arrays and fills the checked list, ticking each entry whose position appears in
 * the index array. On OK, Closing rebuilds the index array from the ticked positions and keeps the
 * dialog open if too few or too many are ticked. Cancel restores the snapshots and refills the
 * list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using nmMUI;
using nmWinControls;

namespace nmGraphs
{
	/// <summary>
	/// Summary description for frmMatrixParamDlg.
	/// </summary>
	public class frmMatrixParamDlg : nmForm
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button pbSelectAll;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbUnselectAll;
		private System.Windows.Forms.Button pbOk;

		private System.Windows.Forms.CheckedListBox clbParamList;
		private System.Windows.Forms.HelpProvider helpProvider;

		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// When true, Load shows the over-limit error once the list is filled; it does not change
        /// any checks itself.
        /// </summary>
        public bool _bCheckParamNumAfterLoad;

		/// <summary>
		/// Names shown in the list in this order, so an item's position in the list equals its
		/// position here.
		/// </summary>
		public object[] m_arrMatrixSelectedParamNames;
		/// <summary>
		/// Positions in the name array that are checked: read by Load to set the initial ticks, and
		/// rewritten by Closing when OK is pressed.
		/// </summary>
		public int[] m_arriMatrixSelectedParamIndexes;
		/// <summary>
		/// Copies taken in Load and put back by pbCancel_Click; they stay unassigned when Load
		/// returns early.
		/// </summary>
		public object[] m_arrMatrixParamNamesCancel;
		public int[] m_arriMatrixParamIndexesCancel;

		public frmMatrixParamDlg()
		{
            //
			// Required for Windows Form Designer support
            //
			InitializeComponent();

			// Runs after InitializeComponent because it sets text on controls created there,
			// replacing the designer strings with localized ones.
			InitTextValuesnmGraphsfrmMatrixParamDlg();
			InitHelpTextValuesnmGraphsfrmMatrixParamDlg();
		}

		private void InitTextValuesnmGraphsfrmMatrixParamDlg()
		{
			//
			//frmMatrixParamDlg
			//
			this.Text 			= nmMUISupportForm.nmGraphs_frmMatrixParamDlg_Text;

			pbSelectAll.Text	= nmMUISupportForm.nmGraphs_frmMatrixParamDlg_Button_pbSelectAll_Text;
			pbCancel.Text		= nmMUISupportForm.nmGraphs_frmMatrixParamDlg_Button_pbCancel_Text;
			pbUnselectAll.Text	= nmMUISupportForm.nmGraphs_frmMatrixParamDlg_Button_pbUnselectAll_Text;
			pbOk.Text			= nmMUISupportForm.nmGraphs_frmMatrixParamDlg_Button_pbOk_Text;
		}

		private void InitHelpTextValuesnmGraphsfrmMatrixParamDlg()
		{
			// Replaces the help file set in the designer with the one for the current language.
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

			helpProvider.SetHelpString(clbParamList, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_CheckedListBox_clbParamList_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(clbParamList, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(clbParamList, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_CheckedListBox_clbParamList_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbSelectAll, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbSelectAll_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbSelectAll, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbSelectAll, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbSelectAll_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbUnselectAll, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbUnselectAll_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbUnselectAll, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbUnselectAll, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbUnselectAll_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbOk, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbOk, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbOk_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.nmGraphs_frmHistPlotPropDlg_Button_pbCancel_helpProvider_HelpKeyword);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.pbUnselectAll = new System.Windows.Forms.Button();
			this.pbSelectAll = new System.Windows.Forms.Button();
			this.clbParamList = new System.Windows.Forms.CheckedListBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.clbParamList);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(295, 232);
			this.panel1.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.pbUnselectAll);
			this.panel3.Controls.Add(this.pbSelectAll);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(192, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(103, 232);
			this.panel3.TabIndex = 2;
			// 
			// pbUnselectAll
			// 
			this.helpProvider.SetHelpKeyword(this.pbUnselectAll, "Tabl_and_graphics/Graphics/matrix_plot.htm");
			this.helpProvider.SetHelpNavigator(this.pbUnselectAll, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbUnselectAll, "Отказ от выбора всех параметров, представленных в списке.");
			this.pbUnselectAll.Location = new System.Drawing.Point(8, 40);
			this.pbUnselectAll.Name = "pbUnselectAll";
			this.helpProvider.SetShowHelp(this.pbUnselectAll, true);
			this.pbUnselectAll.Size = new System.Drawing.Size(88, 24);
			this.pbUnselectAll.TabIndex = 3;
			this.pbUnselectAll.Text = "Убрать все";
			this.pbUnselectAll.Click += new System.EventHandler(this.pbUnselectAll_Click);
			// 
			// pbSelectAll
			// 
			this.helpProvider.SetHelpKeyword(this.pbSelectAll, "Tabl_and_graphics/Graphics/matrix_plot.htm");
			this.helpProvider.SetHelpNavigator(this.pbSelectAll, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbSelectAll, "Выбор всех параметров, представленных в списке.");
			this.pbSelectAll.Location = new System.Drawing.Point(8, 8);
			this.pbSelectAll.Name = "pbSelectAll";
			this.helpProvider.SetShowHelp(this.pbSelectAll, true);
			this.pbSelectAll.Size = new System.Drawing.Size(88, 24);
			this.pbSelectAll.TabIndex = 2;
			this.pbSelectAll.Text = "Выбрать все";
			this.pbSelectAll.Click += new System.EventHandler(this.pbSelectAll_Click);
			// 
			// clbParamList
			// 
			this.clbParamList.CheckOnClick = true;
			this.clbParamList.Dock = System.Windows.Forms.DockStyle.Left;
			this.helpProvider.SetHelpKeyword(this.clbParamList, "Tabl_and_graphics/Graphics/matrix_plot.htm");
			this.helpProvider.SetHelpNavigator(this.clbParamList, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.clbParamList, "Список параметров, отображаемых на матрице.");
			this.clbParamList.Location = new System.Drawing.Point(0, 0);
			this.clbParamList.Name = "clbParamList";
			this.helpProvider.SetShowHelp(this.clbParamList, true);
			this.clbParamList.Size = new System.Drawing.Size(192, 232);
			this.clbParamList.TabIndex = 1;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.pbOk);
			this.panel2.Controls.Add(this.pbCancel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 232);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(295, 39);
			this.panel2.TabIndex = 2;
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpKeyword(this.pbOk, "Tabl_and_graphics/Graphics/matrix_plot.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(152, 8);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(64, 24);
			this.pbOk.TabIndex = 4;
			this.pbOk.Text = "ОК";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Tabl_and_graphics/Graphics/matrix_plot.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений.");
			this.pbCancel.Location = new System.Drawing.Point(224, 8);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(64, 24);
			this.pbCancel.TabIndex = 5;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// frmMatrixParamDlg
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(295, 271);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMatrixParamDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Параметры на матрице";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMatrixParamDlg_Closing);
			this.Load += new System.EventHandler(this.frmMatrixParamDlg_Load);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Linear scan of the index array. For example, with indexes {0,2}, an argument of 2
		/// returns true and 1 returns false; a null or empty array gives false.
		/// </summary>
		private bool SearchCheckStatus(int iIndex)
		{
			if (m_arriMatrixSelectedParamIndexes == null || m_arriMatrixSelectedParamIndexes.GetLength(0) == 0)
			{
				return false;
			}
			for (int i = 0; i < m_arriMatrixSelectedParamIndexes.Length; i ++)
			{
				if(m_arriMatrixSelectedParamIndexes[i] == iIndex)
				{
					return true;
				}
			}
			return false;
		}

		private void frmMatrixParamDlg_Load(object sender, System.EventArgs e)
		{
			// With no names, the list stays empty and neither snapshot is made.
			if (m_arrMatrixSelectedParamNames == null || m_arrMatrixSelectedParamNames.GetLength(0) == 0)
			{
				return;
			}

			//объявляем массив для хранения первоначальных значений матрицы (на случай кнопки отмена)
			m_arrMatrixParamNamesCancel = new object[m_arrMatrixSelectedParamNames.Length];

			//заполняем его
			m_arrMatrixSelectedParamNames.CopyTo(m_arrMatrixParamNamesCancel,0);

			//объявим массив для хранения первоначальных значений индексов выбранных параметров матрицы (на случай кнопки отмена)
			if (m_arriMatrixSelectedParamIndexes != null && m_arriMatrixSelectedParamIndexes.Length!=0)
			{
				// The index snapshot is taken only when there are indexes; otherwise the cancel
				// copy keeps its earlier value, which is null on a new form.
				m_arriMatrixParamIndexesCancel = new int[m_arriMatrixSelectedParamIndexes.Length];
		
				//заполняем его
				m_arriMatrixSelectedParamIndexes.CopyTo(m_arriMatrixParamIndexesCancel, 0);
			}

			for(int i1 = 0; i1 < m_arrMatrixSelectedParamNames.Length; i1 ++)
			{
				// Adding in array order keeps list position i1 equal to the name index, which
				// Closing relies on when it stores positions.
				clbParamList.Items.Add(m_arrMatrixSelectedParamNames[i1], SearchCheckStatus(i1));
			}

			//если нужно проверить кол-во колонок, выделенных в массиве, и сообщить пользователю, если и так их было больше допустимого значения
			if (_bCheckParamNumAfterLoad)
			{
                // Only a warning; the over-limit checks stay ticked, and the limit is enforced in
                // Closing when OK is pressed.
                nmMessageBox.Show(this, string.Format(nmMUISupport.frmMatrixParamDlgErr2, nmMUISupport.iMaxMatrixParamNum), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Empty; the button's DialogResult of OK closes the form, and validation happens in
		/// Closing.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			
		}

		private void pbSelectAll_Click(object sender, System.EventArgs e)
		{
			for(int i1 = 0; i1 < clbParamList.Items.Count; i1 ++)
			{
				clbParamList.SetItemChecked(i1, true);
			}
		}

		private void pbUnselectAll_Click(object sender, System.EventArgs e)
		{
			for (int i1 = 0; i1 < clbParamList.Items.Count; i1++)
			{
				clbParamList.SetItemChecked(i1, false);
			}
		}

		private void frmMatrixParamDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing runs for every close, but only an OK result is validated; Cancel or the
			// title-bar close leaves the arrays untouched here.
			if (DialogResult != DialogResult.OK)
			{
				return;
			}

			// calculate the number of checked items
			int nNumCheckedNum = 0;

			for (int i = 0; i < clbParamList.Items.Count; i++)
			{
				if (clbParamList.GetItemChecked(i) == true)
				{
					nNumCheckedNum++;
				}
			}

			// Counting first sizes the array exactly. For example, ticks at 0, 3 and 4 give
			// {0,3,4}.
			m_arriMatrixSelectedParamIndexes = new int[nNumCheckedNum];

			// fill in the Index Array
			int j = 0;
			for (int i = 0; i < clbParamList.Items.Count; i++)
			{
				if (clbParamList.GetItemChecked(i) == true)
				{
					m_arriMatrixSelectedParamIndexes[j] = i;
					j++;
				}

			}
			// сообщаем, если выбрано слишком малео или слишком много параметров
			// и отменяем закрытие диалога
			if (nNumCheckedNum < 2 && m_arriMatrixSelectedParamIndexes != null)
			{
				e.Cancel = true;
				nmMessageBox.Show(this, nmMUISupport.frmMatrixParamDlgErr1, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			else if (nNumCheckedNum > nmMUISupport.iMaxMatrixParamNum)
			{
				// More ticks than nmMUISupport.iMaxMatrixParamNum also keeps the dialog open.
				e.Cancel = true;
                nmMessageBox.Show(this, string.Format(nmMUISupport.frmMatrixParamDlgErr2, nmMUISupport.iMaxMatrixParamNum), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			//присваиваем глобальным переменным  старые значения матрицы
			m_arrMatrixSelectedParamNames = m_arrMatrixParamNamesCancel;
			// Puts back the arrays captured in Load, discarding any rebuild done by a refused OK.
			m_arriMatrixSelectedParamIndexes = m_arriMatrixParamIndexesCancel;

			//очищаем список параметров
			clbParamList.Items.Clear();

			// Null when Load returned early, so the list stays empty.
			if (m_arrMatrixSelectedParamNames == null)
			{
				return;
			}

			//Заполняем список параметров
			for(int i1 = 0; i1 < m_arrMatrixSelectedParamNames.Length; i1 ++)
			{
				clbParamList.Items.Add(m_arrMatrixSelectedParamNames[i1], SearchCheckStatus(i1));
			}
		}
	}
}
