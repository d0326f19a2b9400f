/*
 * A user control that shows filter settings in a grid, with a side panel of buttons, and passes
 * every user action on to its host through events. The host fills the grid through UpdateGrid,
 * which is raised on Load and by DoUpdateGrid. The control then gives every column one shared
 * two-item combo editor and puts the previous cursor back. The buttons and combo choices turn the
 * current cell into a reference ID and a lower/upper flag and raise SetToNull or CustomValue;
 * SetAllToNull needs no cell. The host reports the passing point count back through
 * SetColsPntInFltrBnds.
 */
namespace nmFilters
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using nmShared;

	public class nmFilterCtrl: UserControl
	{
		private Panel panel2;
		private nmGrid.nmGridCtl nmGridCtl1;
		private Label label2;
		private Panel pnl;
		private TextBox ebFilteredPntNum;
		private Button pbClearAll;
		private Button pbNone;
		private Button pbCustomVal;
		private IContainer components;

		private HelpProvider helpProvider;
		private ToolTip toolTip;
		/// <summary>
		/// Created on the first update that has an UpdateGrid subscriber, added to Controls once,
		/// and then reused by every column on each later rebuild.
		/// </summary>
		private nmGridEditors.nmComboBoxEditor m_CBEditor;

		public nmFilterCtrl()
		{
			// InitializeComponent must run first, because both Init methods write to controls it
			// creates. They replace the designer's literal texts and help settings with localized
			// ones.
			InitializeComponent();

			InitTextValuesnmFiltersnmFilterCtrl();
			InitHelpTextValuesnmFiltersnmFilterCtrl();
		}

		private void InitTextValuesnmFiltersnmFilterCtrl()
		{
			this.label2.Text = nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Label_label2_Text;
			this.pbClearAll.Text = nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Button_pbClearAll_Text;
			this.pbNone.Text = nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Button_pbNone_Text;
			this.pbCustomVal.Text = nmMUI.nmMUISupportForm.nmFilters_nmFilterCtrl_Button_pbCustomVal_Text;
		}

		private void InitHelpTextValuesnmFiltersnmFilterCtrl()
		{
            // Replaces the help file set in InitializeComponent with the path for the current
            // language.
            this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            helpProvider.SetHelpString((System.Windows.Forms.Control)this.nmGridCtl1, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_nmGridCtl_nmGridCtl1_helpProvider_HelpString);
            helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.nmGridCtl1, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.nmGridCtl1, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_nmGridCtl_nmGridCtl1_helpProvider_HelpKeyword);

            helpProvider.SetHelpString((System.Windows.Forms.Control)this.ebFilteredPntNum, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_TextBox_ebFilteredPntNum_helpProvider_HelpString);
            helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.ebFilteredPntNum, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.ebFilteredPntNum, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_TextBox_ebFilteredPntNum_helpProvider_HelpKeyword);


            helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbClearAll, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_Button_pbClearAll_helpProvider_HelpString);
            helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbClearAll, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbClearAll, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_Button_pbClearAll_helpProvider_HelpKeyword);


            helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbNone, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_Button_pbNone_helpProvider_HelpString);
            helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbNone, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbNone, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_Button_pbNone_helpProvider_HelpKeyword);

            helpProvider.SetHelpString((System.Windows.Forms.Control)this.pbCustomVal, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_Button_pbCustomVal_helpProvider_HelpString);
            helpProvider.SetHelpNavigator((System.Windows.Forms.Control)this.pbCustomVal, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword((System.Windows.Forms.Control)this.pbCustomVal, nmMUI.nmMUISupportHelp.nmFilters_nmFilterCtrl_Button_pbCustomVal_helpProvider_HelpKeyword);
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

		/// <summary>
		///  Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panel2 = new System.Windows.Forms.Panel();
			nmGridCtl1 = new nmGrid.nmGridCtl();
			pnl = new System.Windows.Forms.Panel();
			pbCustomVal = new System.Windows.Forms.Button();
			pbNone = new System.Windows.Forms.Button();
			ebFilteredPntNum = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			pbClearAll = new System.Windows.Forms.Button();
			helpProvider = new System.Windows.Forms.HelpProvider();
			toolTip = new System.Windows.Forms.ToolTip(this.components);
			panel2.SuspendLayout();
			pnl.SuspendLayout();
			SuspendLayout();
			// 
			// panel2
			// 
			panel2.Controls.Add((Control)nmGridCtl1);
			panel2.Controls.Add((Control)pnl);
			panel2.Dock = DockStyle.Fill;
			panel2.Location = new Point(0, 0);
			panel2.Name = "panel2";
			helpProvider.SetShowHelp((Control)panel2, false);
			panel2.Size = new Size(520, 272);
			panel2.TabIndex = 2;
			// 
			// nmGridCtl1
			// 
			nmGridCtl1.BorderStyle = BorderStyle.Fixed3D;
			nmGridCtl1.CellAutoWidth = false;
			nmGridCtl1.ColumnArr = null;
			nmGridCtl1.FlagsOfUserOperationsEnabled = 20;
			nmGridCtl1.FormatsArr = null;
			nmGridCtl1.GridBackColor = SystemColors.Window;
			nmGridCtl1.GridBackColorBkg = Color.Gray;
			nmGridCtl1.GridBackColorFixed = SystemColors.Control;
			nmGridCtl1.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
			nmGridCtl1.GridFont = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			nmGridCtl1.GridForeColor = SystemColors.WindowText;
			nmGridCtl1.GridForeColorFixed = SystemColors.ControlText;
			nmGridCtl1.HeaderOrientation = nmGridHeaderOrientation.Vertical;
			nmGridCtl1.HeaderStyle = nmGridHeaderStyle.Both;
			nmGridCtl1.Location = new Point(8, 8);
			nmGridCtl1.Name = "nmGridCtl1";
			nmGridCtl1.Redraw = true;
			nmGridCtl1.ScrollPosH = 0;
			nmGridCtl1.ScrollPosV = 0;
			helpProvider.SetShowHelp((Control)nmGridCtl1, true);
			nmGridCtl1.Size = new Size(344, 248);
			nmGridCtl1.SortColumnIndex = -1;
			nmGridCtl1.SortDirection = nmGridSortDirection.Ascendent;
			nmGridCtl1.TabIndex = 1;
			nmGridCtl1.TextCaption = "";
			nmGridCtl1.TextVisible = false;
			nmGridCtl1.ValueArr = null;
			nmGridCtl1.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.nmGridCtl1_BeforeRowEditEnd);
			nmGridCtl1.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.nmGridCtl1_BeforeRowEditBegin);
			// 
			// pnl
			// 
			pnl.Controls.Add((Control)pbCustomVal);
			pnl.Controls.Add((Control)pbNone);
			pnl.Controls.Add((Control)ebFilteredPntNum);
			pnl.Controls.Add((Control)label2);
			pnl.Controls.Add((Control)pbClearAll);
			pnl.Dock = DockStyle.Right;
			pnl.Location = new Point(368, 0);
			pnl.Name = "pnl";
			helpProvider.SetShowHelp((Control)pnl, false);
			pnl.Size = new Size(152, 272);
			pnl.TabIndex = 2;
			// 
			// pbCustomVal
			// 
			pbCustomVal.FlatStyle = FlatStyle.System;
			helpProvider.SetHelpKeyword((Control)pbCustomVal, "Minutes/Filter_minutes.htm");
			helpProvider.SetHelpNavigator((Control)pbCustomVal, HelpNavigator.Topic);
			helpProvider.SetHelpString((Control)pbCustomVal, "Открывает диалоговое окно, в котором можно изменить требуемое значение.");
			pbCustomVal.Location = new Point(8, 200);
			pbCustomVal.Name = "pbCustomVal";
			helpProvider.SetShowHelp((Control)pbCustomVal, true);
			pbCustomVal.Size = new Size(136, 24);
			pbCustomVal.TabIndex = 5;
			pbCustomVal.Text = "Задать значение";
			pbCustomVal.Click += new EventHandler(this.pbCustomVal_Click);
			// 
			// pbNone
			// 
			pbNone.FlatStyle = FlatStyle.System;
			helpProvider.SetHelpKeyword((Control)pbNone, "Minutes/Filter_minutes.htm");
			helpProvider.SetHelpNavigator((Control)pbNone, HelpNavigator.Topic);
			helpProvider.SetHelpString((Control)pbNone, "Удаление настроек фильтра для выделенной ячейки таблицы, в которой представлены" + 
        " параметры, значения которых фильтруются.");
			pbNone.Location = new Point(8, 232);
			pbNone.Name = "pbNone";
			helpProvider.SetShowHelp((Control)pbNone, true);
			pbNone.Size = new Size(136, 24);
			pbNone.TabIndex = 4;
			pbNone.Text = "Очистить";
			pbNone.Click += new EventHandler(this.pbNone_Click);
			// 
			// ebFilteredPntNum
			// 
			helpProvider.SetHelpKeyword((Control)ebFilteredPntNum, "Minutes/Filter_minutes.htm");
			helpProvider.SetHelpNavigator((Control)ebFilteredPntNum, HelpNavigator.Topic);
			helpProvider.SetHelpString((Control)ebFilteredPntNum, "Окно вывода информации о количестве точек удовлетворяющих настройкам фильтра.");
			ebFilteredPntNum.Location = new Point(8, 112);
			ebFilteredPntNum.Name = "ebFilteredPntNum";
			ebFilteredPntNum.ReadOnly = true;
			helpProvider.SetShowHelp((Control)ebFilteredPntNum, true);
			ebFilteredPntNum.Size = new Size(136, 20);
			ebFilteredPntNum.TabIndex = 3;
			ebFilteredPntNum.Text = "";
			// 
			// label2
			// 
			label2.FlatStyle = FlatStyle.System;
			label2.Location = new Point(8, 80);
			label2.Name = "label2";
			helpProvider.SetShowHelp((Control)label2, false);
			label2.Size = new Size(136, 32);
			label2.TabIndex = 2;
			label2.Text = "Количество точек, прошедших фильтр:";
			// 
			// pbClearAll
			// 
			pbClearAll.FlatStyle = FlatStyle.System;
			helpProvider.SetHelpKeyword((Control)pbClearAll, "Minutes/Filter_minutes.htm");
			helpProvider.SetHelpNavigator((Control)pbClearAll, HelpNavigator.Topic);
			helpProvider.SetHelpString((Control)pbClearAll, "Удаление настроек фильтра для всех параметров проекта.");
			pbClearAll.Location = new Point(8, 8);
			pbClearAll.Name = "pbClearAll";
			helpProvider.SetShowHelp((Control)pbClearAll, true);
			pbClearAll.Size = new Size(136, 24);
			pbClearAll.TabIndex = 0;
			pbClearAll.Text = "Очистить все";
			pbClearAll.Click += new EventHandler(this.pbClearAll_Click);
			// 
			// helpProvider
			// 
			helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// nmFilterCtrl
			// 
			Controls.Add((Control)panel2);
			Name = "nmFilterCtrl";
			Size = new Size(520, 272);
			Load += new EventHandler(this.nmFilterCtrl_Load);
			panel2.ResumeLayout(false);
			pnl.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// The handler gets the grid as an Object and is expected to fill its rows, columns and
		/// Tag.
		/// </summary>
		public event nmEventHandlerUpdateGrid UpdateGrid;
		private void CBSelectedIndexChanged(object sender, EventArgs e)
		{
			// Ends the edit as soon as a combo item is picked, so the choice takes effect without
			// the user leaving the cell.
			nmGridCtl1.EditEnd(false);
		}

		private nmGrid.nmGridCtl RaiseUpdateGrid()
		{
			// Redraw stays off during the rebuild; the finally block restores it and refreshes,
			// even on the early return or an exception.
			bool bRedrawOrg = nmGridCtl1.Redraw;
			nmGridCtl1.Redraw = false;
			try
			{
				// The cursor and scroll position are saved before the handler runs, because the
				// handler may change the grid's size.
				int iRowOrg = nmGridCtl1.Grid.Row;
				int iTopRowOrg = nmGridCtl1.Grid.TopRow;
				int iColOrg = nmGridCtl1.Grid.Col;
				int iLeftColOrg = nmGridCtl1.Grid.LeftCol;

				// Old column settings are dropped so they never apply to a layout the handler has
				// changed.
				nmGridCtl1.ColumnArr = null;
				if (UpdateGrid != null)
				{
					UpdateGrid(this, (nmGrid.nmGridCtl)nmGridCtl1);
				}
				else
				{
					// With no subscriber the grid keeps ColumnArr null, has no editor, and
					// InitGrid is skipped.
					return nmGridCtl1;
				}

				nmGridEditors.nmComboBoxEditor CB = m_CBEditor;
				if (CB == null)
				{
					CB = new nmGridEditors.nmComboBoxEditor();
					CB.DropDownStyle = ComboBoxStyle.DropDownList;
					this.Controls.Add(CB);
					CB.Items.AddRange(new Object[] {      nmMUI.nmMUISupport.csProjectProtocolFilter_Combo_Value_None,     nmMUI.nmMUISupport.csProjectProtocolFilter_Combo_Value_Custom});
					CB.SelectedIndexChanged += new EventHandler(CBSelectedIndexChanged);
					m_CBEditor = CB;
				}

				// One entry per column, all writable, all with format "g", and all sharing the
				// same combo instance.
				nmGridColumnInfo[] ColumnArr = new nmGridColumnInfo[nmGridCtl1.ColCount];

				for(int i=0; i<nmGridCtl1.ColCount; i++)
				{
					nmGridCtl1.GridSetRowHeight(i,20);
				}

				for(int i=0; i<nmGridCtl1.ColCount; i++)
				{
					ColumnArr[i] = new nmGridColumnInfo(false);
					ColumnArr[i].ReadOnly = false;
					ColumnArr[i].Editor = CB;
					ColumnArr[i].Format = "g";
				}
				nmGridCtl1.ColumnArr = ColumnArr;

				// Row and column 0 are excluded, so the saved values are clamped to 1..count-1.
				// For example, a saved Row 5 in a grid that now has 3 rows becomes 2, and a saved
				// 0 becomes 1.
				if (nmGridCtl1.Grid.Cols > 1 && nmGridCtl1.Grid.Rows > 1)
				{
					if (iColOrg >= nmGridCtl1.Grid.Cols) iColOrg = nmGridCtl1.Grid.Cols - 1;
					if (iColOrg < 1) iColOrg = 1;
					if (iLeftColOrg >= nmGridCtl1.Grid.Cols) iLeftColOrg = nmGridCtl1.Grid.Cols - 1;
					if (iLeftColOrg < 1) iLeftColOrg = 1;
					if (iRowOrg >= nmGridCtl1.Grid.Rows) iRowOrg = nmGridCtl1.Grid.Rows - 1;
					if (iRowOrg < 1) iRowOrg = 1;
					if (iTopRowOrg >= nmGridCtl1.Grid.Rows) iTopRowOrg = nmGridCtl1.Grid.Rows - 1;
					if (iTopRowOrg < 1) iTopRowOrg = 1;
					nmGridCtl1.Grid.Col = iColOrg;
					nmGridCtl1.Grid.LeftCol = iLeftColOrg;
					nmGridCtl1.Grid.Row = iRowOrg;
					nmGridCtl1.Grid.TopRow = iTopRowOrg;
				}
				// Runs only after ColumnArr is assigned, so the grid is set up with the new
				// editors.
				nmGridCtl1.InitGrid();
				return nmGridCtl1;
			}
			catch(Exception exc)
			{
				throw(exc);
			}
			finally
			{
				nmGridCtl1.Redraw = bRedrawOrg;
				nmGridCtl1.Refresh();
			}

		}

		public event nmEventHandlerSetToNull SetToNull;
		private void RaiseSetToNull(Int32 RefID, bool bIsLower)
		{
			if (SetToNull != null)
			{
				SetToNull(this, RefID, bIsLower);
			}
		}

		/// <summary>
		/// The grid's Tag holds one reference ID per data column, so column c maps to aRefId[c-1].
		/// Only rows 1 and 2 count, and row 1 means lower. For example, column 3 on row 2 raises
		/// aRefId[2] with bIsLower false. If Tag is null or the cell is out of range, the method
		/// returns without raising anything.
		/// </summary>
		private void pbNone_Click(object sender, EventArgs e)
		    {
			    Int32[] aRefId = (Int32[])((Control)nmGridCtl1).Tag;
			    if (aRefId == null)
				    return;

			    if (nmGridCtl1.CurrentRowIndex < 1 || nmGridCtl1.CurrentRowIndex > 2)
				    return;

			    if (nmGridCtl1.CurrentColumnIndex < 1 || nmGridCtl1.CurrentColumnIndex > aRefId.Length)
				    return;

			    RaiseSetToNull(aRefId[nmGridCtl1.CurrentColumnIndex - 1], nmGridCtl1.CurrentRowIndex == 1);
		     }

		/// <summary>
		/// Lets the host rebuild the grid after it changes the filter data.
		/// </summary>
		public nmGrid.nmGridCtl DoUpdateGrid()
		{
			return RaiseUpdateGrid();
		}
	
		public event nmEventHandlerCustomValue CustomValue;

		private void RaiseCustomValue(Int32 RefID, bool bIsLower)
		{
			if (CustomValue != null)
			{
				CustomValue(this, RefID, bIsLower);
			}
		}


		/// <summary>
		/// Maps the cell to an ID and flag exactly as pbNone_Click does, then raises CustomValue.
		/// </summary>
		private void pbCustomVal_Click(object sender, EventArgs e)
		{
            Int32[] aRefId = (Int32[])((Control)nmGridCtl1).Tag;
            if (aRefId == null)
                return;

            if (nmGridCtl1.CurrentRowIndex < 1 || nmGridCtl1.CurrentRowIndex > 2)
                return;

            if (nmGridCtl1.CurrentColumnIndex < 1 || nmGridCtl1.CurrentColumnIndex > aRefId.Length)
                return;

            RaiseCustomValue(aRefId[nmGridCtl1.CurrentColumnIndex - 1], nmGridCtl1.CurrentRowIndex == 1);
		}

		private void pbGetFromTask_Click(object sender, EventArgs e)
		{
					
		}

		public event nmEventHandlerSetAllToNull SetAllToNull;

		private void RaiseSetAllToNull()
		{
			if (SetAllToNull != null)
			{
				SetAllToNull(this);
			}
		}

		/// <summary>
		/// Needs no selected cell and no Tag.
		/// </summary>
		private void pbClearAll_Click(object sender, EventArgs e)
		{
			RaiseSetAllToNull();
		}


        /// <summary>
        /// Shows the count in the read-only box as plain decimal text.
        /// </summary>
        public void SetColsPntInFltrBnds(long iNumPnt)
        {
            this.ebFilteredPntNum.Text = iNumPnt.ToString();
        }


        /// <summary>
        /// The first fill of the grid happens here, once the control loads.
        /// </summary>
        private void nmFilterCtrl_Load(object sender, EventArgs e)
        {
            RaiseUpdateGrid();
        }

        /// <summary>
        /// Turns the stored cell value into a combo item before editing starts: only a value equal
        /// to the none text becomes the None item, and any other value becomes Custom. If ColumnArr
        /// is null or the index is out of range, the empty catch leaves nmCB null and the value
        /// unchanged. Editing is always allowed.
        /// </summary>
        private bool nmGridCtl1_BeforeRowEditBegin(object sender, int iRowIndex, int iColIndex, ref object objValOld)
        {
            if (nmGridCtl1.ColCount > 0 && iColIndex >= 0)
            {
                nmGridEditors.nmComboBoxEditor nmCB = null;
                try
                {
                    nmCB = (nmGridEditors.nmComboBoxEditor)nmGridCtl1.ColumnArr[iColIndex].Editor;
                }
                catch
                {
                }

                if (nmCB != null)
                {
                    objValOld = objValOld.ToString() == nmMUI.nmMUISupport.csProjectProtocolFilter_Value_None ? nmMUI.nmMUISupport.csProjectProtocolFilter_Combo_Value_None : nmMUI.nmMUISupport.csProjectProtocolFilter_Combo_Value_Custom;
                }

            }
            return true;
        }

        /// <summary>
        /// Returns false on every path. When the text is unchanged, nothing else happens.
        /// </summary>
        private bool nmGridCtl1_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
        {
            if (objValOld.ToString() == objValNew.ToString())
                return false;

            Control CurEditor = nmGridCtl1.CurrentEditor;
            if (CurEditor != null)
            {
                // The editor is hidden before the events are raised, so it does not stay over the
                // grid while the host reacts.
                if (CurEditor.Visible) CurEditor.Visible = false;
            }

            bool bRedrawOrg = nmGridCtl1.Redraw;
            nmGridCtl1.Redraw = false;

            try
            {
                // The button handlers are reused so that a combo choice and a button press map the
                // current cell in the same way. A value that matches neither item does nothing.
                if (objValNew.ToString() == nmMUI.nmMUISupport.csProjectProtocolFilter_Combo_Value_None)
                {
                    EventArgs EA = new EventArgs();
                    pbNone_Click(this, EA);
                }
                else if (objValNew.ToString() == nmMUI.nmMUISupport.csProjectProtocolFilter_Combo_Value_Custom)
                {
                    EventArgs EA = new EventArgs();
                    pbCustomVal_Click(this, EA);
                }
            }
            catch (Exception exc)
            {
                throw (exc);
            }
            finally
            {
                // Only Redraw is restored here; unlike RaiseUpdateGrid, no Refresh follows.
                nmGridCtl1.Redraw = bRedrawOrg;
            }

            return false;
        }

	}

	/// <summary>
	/// grd carries the filter grid itself, passed as an Object.
	/// </summary>
	public delegate void nmEventHandlerUpdateGrid           (Object sender, Object grd);
	public delegate void nmEventHandlerSetToNull            (Object sender, Int32 RefID, bool bIsLower);
	public delegate void nmEventHandlerCustomValue          (Object sender, Int32 RefID, bool bIsLower);
	public delegate void nmEventHandlerSetAllToNull         (Object sender);
}
