/*
 * Edits a project's calculation-protocol filter in a dialog that works on a private copy of the
 * filter settings, kept in m_nmFps. Setting ProjInfo stores the project and, the first time,
 * copies its filter settings into that copy. The embedded filter control then raises events asking
 * for its grid to be filled, for one bound to be cleared or set, or for all bounds to be cleared.
 * Each edit handler changes only m_nmFps, then redraws the grid and recounts how many protocol
 * points fall inside the bounds. OK and Apply copy m_nmFps back into the project and raise
 * OnApplyChanges; Cancel closes without writing anything back.
 */
using nmFilters;
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmWinControls;

namespace nmProtocol
{
	/// <summary>
	/// Summary description for nmProtocolFilterDlg.
	/// </summary>
	public class nmProtocolFilterDlg : nmForm
    {
        #region Windows Form
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Button pbApply;
        private System.Windows.Forms.Button pbCancel;
        private nmFilters.nmFilterCtrl nmFilterCtrl1;
        private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;

		private System.ComponentModel.IContainer components;
        #endregion Windows Form

        #region Events
        /// <summary>
        /// Backing delegate for OnApplyChanges; the explicit add/remove accessors combine
        /// subscribers into this one field.
        /// </summary>
        private nmEventHandler_OnApplyChanges hOnApplyChanges = null;
        public event nmEventHandler_OnApplyChanges OnApplyChanges
        {
            add { hOnApplyChanges += value; }
            remove { hOnApplyChanges -= value; }
        }
        /// <summary>
        /// Raises OnApplyChanges with this dialog as the argument; the null check skips the call
        /// when nobody has subscribed.
        /// </summary>
        protected void FireOnApplyChanges()
        {
            if (hOnApplyChanges != null)
            {
                hOnApplyChanges(this);
            }
        }
        #endregion

        /// <summary>
        /// Project whose protocol filter is edited; UpdateGrid returns early while it is null, but
        /// GetNumPnt reads it without a check.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo = null;
        /// <summary>
        /// Working copy of the filter settings that all edit handlers change; the project's own
        /// settings change only when ApplyData copies this back.
        /// </summary>
        protected nmFilterParamSettings m_nmFps = null;
        /// <summary>
        /// Set once UpdateGrid has applied the header orientation, so later grid refreshes leave it
        /// as it is.
        /// </summary>
        protected bool m_bFilterGridInited = false;

        public nmProtocolFilterDlg()
		{
			// InitializeComponent must run first, because the text, help and event-wiring steps
			// below all touch controls it creates.
			InitializeComponent();
			InitTextValuesnmProtocolnmProtocolFilterDlg();
            InitHelpTextValuesnmProtocolnmProtocolFilterDlg();
            // The filter control drives the dialog through these four events; each handler edits
            // m_nmFps and then calls back into the control to redraw.
            nmFilterCtrl1.UpdateGrid += new nmFilters.nmEventHandlerUpdateGrid(UpdateGrid);
            nmFilterCtrl1.SetToNull += new nmFilters.nmEventHandlerSetToNull(SetToNull);
            nmFilterCtrl1.CustomValue += new nmFilters.nmEventHandlerCustomValue(SetCustomValue);
            nmFilterCtrl1.SetAllToNull += new nmFilters.nmEventHandlerSetAllToNull(SetAllToNull);
		}

        // инициализация подсказок
        private void InitHelpTextValuesnmProtocolnmProtocolFilterDlg()
        {
            // Replaces the help file name set in InitializeComponent with the path for the current
            // language, so help opens in that language.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

            helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmProtocol_nmProtocolFilterDlg_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbOk, nmMUISupportHelp.nmProtocol_nmProtocolFilterDlg_Button_pbOk_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(pbApply, nmMUISupportHelp.nmProtocol_nmProtocolFilterDlg_Button_pbApply_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbApply, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbApply, nmMUISupportHelp.nmProtocol_nmProtocolFilterDlg_Button_pbApply_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmProtocol_nmProtocolFilterDlg_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.nmProtocol_nmProtocolFilterDlg_Button_pbCancel_helpProvider_HelpKeyword);
        }
		private void InitTextValuesnmProtocolnmProtocolFilterDlg()
		{
			// Replaces the designer's fixed captions with the texts for the current language; it
			// runs after InitializeComponent, so these values win.
			this.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterDlg_Text ;
				pbOk.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterDlg_Button_pbOk_Text ;
				pbApply.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterDlg_Button_pbApply_Text ;
				pbCancel.Text = nmMUI.nmMUISupportForm.nmProtocol_nmProtocolFilterDlg_Button_pbCancel_Text ;
		}	
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public nmProjInfoCls ProjInfo
        {
            // Takes the settings copy only while m_nmFps is null, so setting ProjInfo again keeps
            // edits already made; the point count is refreshed on every set.
            set
            {
                m_ProjInfo = value;
                if (m_nmFps == null)
                {
                    m_nmFps = CopyFromCol(m_ProjInfo.CalcProtocolFilter.m_FilterSettings);
                }

                GetNumPnt();
            }
            get { return m_ProjInfo; }
        }
        /// <summary>
        /// Builds a new settings object field by field, covering both the extra bounds in
        /// arrAddParam and every per-parameter setting with its RefID. Editing the result therefore
        /// leaves the source collection unchanged. It returns null when the source or its
        /// arrAddParam array is null.
        /// </summary>
        private nmFilterParamSettings CopyFromCol( nmFilterParamSettings colToCopyFrom )
        {
            if( colToCopyFrom == null || colToCopyFrom.arrAddParam == null )
                return null ;

            nmFilterParamSettings colCopyTo = new nmFilterParamSettings();
            colCopyTo.arrAddParam = new AdditionalParam[colToCopyFrom.arrAddParam.Length];
            for (int i = 0; i < colToCopyFrom.arrAddParam.Length; i++)
            {
                colCopyTo.arrAddParam[i].bLimitLower = colToCopyFrom.arrAddParam[i].bLimitLower;
                colCopyTo.arrAddParam[i].bLimitUpper = colToCopyFrom.arrAddParam[i].bLimitUpper;
                colCopyTo.arrAddParam[i].dLimitLower = colToCopyFrom.arrAddParam[i].dLimitLower;
                colCopyTo.arrAddParam[i].dLimitUpper = colToCopyFrom.arrAddParam[i].dLimitUpper;
            }
            for( int i = 0 ; i < colToCopyFrom.Count ; i++ )
            {
                nmFilterParamSetting fps = colCopyTo.AddNew() ;
                fps.RefID = colToCopyFrom[i].RefID ;
                fps.bLimitLower = colToCopyFrom[i].bLimitLower ;
                fps.bLimitUpper = colToCopyFrom[i].bLimitUpper ;
                fps.dLimitLower = colToCopyFrom[i].dLimitLower ;
                fps.dLimitUpper = colToCopyFrom[i].dLimitUpper ;
            }

            return colCopyTo ;
        }
        /// <summary>
        /// Fills the filter control's grid: it takes the project's grid columns, relabels the four
        /// leading data columns, and appends a lower-bound row and an upper-bound row. It also tags
        /// each column so later edit events can tell which bound was clicked.
        /// </summary>
        private void UpdateGrid(object oSednder, object oGrd)
        {
            if (m_ProjInfo == null)
                return;

            nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)oGrd;
            // Redraw is switched off while the grid is rebuilt, and the finally block restores the
            // caller's setting even when an exception is thrown.
            bool bRedrawSav = grd.Redraw;
            grd.Redraw = false;
            try
            {
                object[,] valArr = nmProjGridHelper.GetGridColumn(m_ProjInfo,
                    true, true, 5, false);
                if (valArr == null)
                    return;

                grd.ValueArr = valArr ;

                // Column 0 is the row-label column, so columns 1 to 4 are the task, time,
                // iteration-count and calculation-count bounds held in arrAddParam.
                valArr[0, 1] = nmMUISupport.nmProtocolFilterDlgTask;
                valArr[0, 2] = nmMUISupport.nmProtocolFilterDlgTime;
                valArr[0, 3] = nmMUISupport.nmProtocolFilterDlgNIter;
                valArr[0, 4] = nmMUISupport.nmProtocolFilterDlgNCalc;

                grd.ValueArr = valArr;

                // Row 0 of the added block holds lower bounds and row 1 holds upper bounds,
                // matching the labels written into column 0 below.
                const int numRows = 2;

                int numCols = valArr.GetLength(1);

                if (numRows <= 0)
                    return;

                object[,] valArrAdd = new object[numRows, numCols];

                valArrAdd[0, 0] = nmMUISupport.nmProtocolFilterDlgLower;
                valArrAdd[1, 0] = nmMUISupport.nmProtocolFilterDlgUpper;

                // Creates an empty filter when the project has none, and initialises one with no
                // settings through InitToNoneByModelInfo, so m_nmFps is copied from a populated
                // collection.
                if (m_ProjInfo.CalcProtocolFilter == null)
                    m_ProjInfo.CalcProtocolFilter = new nmFilter();

                if (m_ProjInfo.CalcProtocolFilter.m_FilterSettings.Count == 0)
                {
                    m_ProjInfo.CalcProtocolFilter.InitToNoneByModelInfo(m_ProjInfo);
                }

                if (m_nmFps == null)
                {
                    m_nmFps = CopyFromCol(m_ProjInfo.CalcProtocolFilter.m_FilterSettings);
                }
                // One tag per data column: four for the extra bounds plus one per filter setting.
                int[] iTag = new int[m_nmFps.Count + 4];

                if (m_nmFps.arrAddParam != null)
                {
                    for (int i = 0; i < m_nmFps.arrAddParam.Length; i++)
                    {
                        // A bound that is not enabled is shown as the "none" text rather than its
                        // stored number, which SetToNull leaves at zero.
                        if (!m_nmFps.arrAddParam[i].bLimitLower)
                            valArrAdd[0, i + 1] = nmMUISupport.csProjectProtocolFilter_Value_None;
                        else
                            valArrAdd[0, i + 1] = m_nmFps.arrAddParam[i].dLimitLower;

                        if (!m_nmFps.arrAddParam[i].bLimitUpper)
                            valArrAdd[1, i + 1] = nmMUISupport.csProjectProtocolFilter_Value_None;
                        else
                            valArrAdd[1, i + 1] = m_nmFps.arrAddParam[i].dLimitUpper;

                        // Extra bounds are tagged -1 to -4; for example arrAddParam[2], shown in
                        // grid column 3, gets tag -3. SetToNull and SetCustomValue decode these
                        // tags.
                        iTag[i] = (-(i + 1));
                    }
                }

                // Per-parameter settings follow the extra bounds. With four extra bounds, setting
                // i sits in grid column i + 5 and tag slot i + 4, and is tagged with its RefID.
                for (int i = 0; i < m_nmFps.Count; i++)
                {
                    if (!m_nmFps[i].bLimitLower)
                        valArrAdd[0, i + m_nmFps.arrAddParam.Length + 1] = nmMUISupport.csProjectProtocolFilter_Value_None;
                    else
                        valArrAdd[0, i + m_nmFps.arrAddParam.Length + 1] = m_nmFps[i].dLimitLower;

                    if (!m_nmFps[i].bLimitUpper)
                        valArrAdd[1, i + m_nmFps.arrAddParam.Length + 1] = nmMUISupport.csProjectProtocolFilter_Value_None;
                    else
                        valArrAdd[1, i + m_nmFps.arrAddParam.Length + 1] = m_nmFps[i].dLimitUpper;
                    iTag[i + m_nmFps.arrAddParam.Length] = (int)m_nmFps[i].RefID;
                }

                grd.Tag = iTag;
                // The bound rows are added only after Tag is set, so the grid already holds the
                // tags when it displays the new rows.
                grd.ValueArrAddRange(valArrAdd);

                if (!m_bFilterGridInited)
                {
                    grd.HeaderOrientation = nmGridHeaderOrientation.BackToFront;
                    m_bFilterGridInited = true;
                }

                return;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                grd.Redraw = bRedrawSav;
            }
        }
        private void SetToNullTask(object sender, int RefID, bool bIsLower)
        {
        }
        /// <summary>
        /// Clears one bound and zeroes its value. A negative RefID selects arrAddParam[-RefID - 1],
        /// so -1 clears the task bound at index 0 and -4 clears index 3. Other values index the
        /// settings collection. The grid and the point count are then refreshed.
        /// </summary>
        private void SetToNull( object sender, int RefID, bool bIsLower )
        {
            if (RefID < 0)
            {
                if (bIsLower)
                {
                    m_nmFps.arrAddParam[-RefID - 1].bLimitLower = false;
                    m_nmFps.arrAddParam[-RefID - 1].dLimitLower = 0;
                }
                else
                {
                    m_nmFps.arrAddParam[-RefID - 1].bLimitUpper = false;
                    m_nmFps.arrAddParam[-RefID - 1].dLimitUpper = 0;
                }
            }
            else
                if (bIsLower)
                {
                    m_nmFps[(uint)RefID].bLimitLower = false;
                    m_nmFps[(uint)RefID].dLimitLower = 0.0;
                }
                else
                {
                    m_nmFps[(uint)RefID].bLimitUpper = false;
                    m_nmFps[(uint)RefID].dLimitUpper = 0.0;
                }
            nmFilterCtrl1.DoUpdateGrid();

            GetNumPnt();
        }
        /// <summary>
        /// Edits the task bound, arrAddParam[0], in a task-value dialog that also receives the
        /// project. The dialog is pre-filled with the bound being edited when that bound is
        /// enabled, and is given the opposite bound through SetAdditionalValue when that one is
        /// enabled.
        /// </summary>
        private void SetTaskValue(object sender, int RefID, bool bIsLower)
        {
            nmProtocolFilterTaskValDlg p = new nmProtocolFilterTaskValDlg();
            p.ProjInfo = m_ProjInfo;

            if (bIsLower && m_nmFps.arrAddParam[0].bLimitLower)
            {
                p.Value = (string)m_nmFps.arrAddParam[0].dLimitLower;
            }
            else if (!bIsLower && m_nmFps.arrAddParam[0].bLimitUpper)
            {
                p.Value = (string)m_nmFps.arrAddParam[0].dLimitUpper;
            }

            if (bIsLower && m_nmFps.arrAddParam[0].bLimitUpper)
            {
                p.SetAdditionalValue(!bIsLower, (string)m_nmFps.arrAddParam[0].dLimitUpper);
            }
            else if (!bIsLower && m_nmFps.arrAddParam[0].bLimitLower)
            {
                p.SetAdditionalValue(!bIsLower, (string)m_nmFps.arrAddParam[0].dLimitLower);
            }

            // Anything but OK leaves m_nmFps unchanged; on OK the chosen bound is enabled and
            // stored.
            if (DialogResult.OK != p.ShowDialog(this))
                return;

            if (bIsLower)
            {
                m_nmFps.arrAddParam[0].bLimitLower = true;
                m_nmFps.arrAddParam[0].dLimitLower = p.Value;
            }
            else
            {
                m_nmFps.arrAddParam[0].bLimitUpper = true;
                m_nmFps.arrAddParam[0].dLimitUpper = p.Value;
            }
            GetNumPnt();

            nmFilterCtrl1.DoUpdateGrid();
        }
        /// <summary>
        /// Edits the time bound, arrAddParam[1]. It follows the same steps as SetTaskValue, but
        /// when the edited bound is not enabled the dialog starts from NowUTC() instead.
        /// </summary>
        private void SetTimeValue(object sender, int RefID, bool bIsLower)
        {
            nmProtocolFilterTimeValDlg p = new nmProtocolFilterTimeValDlg();

            if (bIsLower && m_nmFps.arrAddParam[1].bLimitLower)
            {
                p.Value = (DateTime)m_nmFps.arrAddParam[1].dLimitLower;
            }
            else if (!bIsLower && m_nmFps.arrAddParam[1].bLimitUpper)
            {
                p.Value = (DateTime)m_nmFps.arrAddParam[1].dLimitUpper;
            }
            else
            {
                p.Value = new DateTime().NowUTC();
            }

            if (bIsLower && m_nmFps.arrAddParam[1].bLimitUpper)
            {
                p.SetAdditionalValue(!bIsLower, (DateTime)m_nmFps.arrAddParam[1].dLimitUpper);
            }
            else if (!bIsLower && m_nmFps.arrAddParam[1].bLimitLower)
            {
                p.SetAdditionalValue(!bIsLower, (DateTime)m_nmFps.arrAddParam[1].dLimitLower);
            }

            if (DialogResult.OK != p.ShowDialog(this))
                return;

            if (bIsLower)
            {
                m_nmFps.arrAddParam[1].bLimitLower = true;
                m_nmFps.arrAddParam[1].dLimitLower = p.Value;
            }
            else
            {
                m_nmFps.arrAddParam[1].bLimitUpper = true;
                m_nmFps.arrAddParam[1].dLimitUpper = p.Value;
            }
            GetNumPnt();

            nmFilterCtrl1.DoUpdateGrid();
        }
        /// <summary>
        /// Edits the iteration or calculation bound. Tag -3 maps to arrAddParam[2] and any other
        /// tag maps to index 3, which the dispatcher only ever passes as -4. An unset bound starts
        /// at 0 in the dialog.
        /// </summary>
        private void SetCustomValueAddPar(object sender, int RefID, bool bIsLower)
        {
            int num = (RefID == -3) ? 2 : 3;
            using (nmProtocolFilterCustomValDlg p = new nmProtocolFilterCustomValDlg())
            {
                double dVal = 0;

                if (bIsLower && m_nmFps.arrAddParam[num].bLimitLower)
                {
                    p.Value = (double)m_nmFps.arrAddParam[num].dLimitLower;
                }
                else if (!bIsLower && m_nmFps.arrAddParam[num].bLimitUpper)
                {
                    p.Value = (double)m_nmFps.arrAddParam[num].dLimitUpper;
                }
                else
                {
                    p.Value = dVal;
                }

                if (bIsLower && m_nmFps.arrAddParam[num].bLimitUpper)
                {
                    p.SetAdditionalValue(!bIsLower, (double)m_nmFps.arrAddParam[num].dLimitUpper);
                }
                else if (!bIsLower && m_nmFps.arrAddParam[num].bLimitLower)
                {
                    p.SetAdditionalValue(!bIsLower, (double)m_nmFps.arrAddParam[num].dLimitLower);
                }

                if (DialogResult.OK != p.ShowDialog(this))
                    return;

                if (bIsLower)
                {
                    m_nmFps.arrAddParam[num].bLimitLower = true;
                    m_nmFps.arrAddParam[num].dLimitLower = p.Value;
                }
                else
                {
                    m_nmFps.arrAddParam[num].bLimitUpper = true;
                    m_nmFps.arrAddParam[num].dLimitUpper = p.Value;
                }
                GetNumPnt();

                nmFilterCtrl1.DoUpdateGrid();
            }
        }
        /// <summary>
        /// Edits the bound of one per-parameter setting, chosen by this unsigned overload. It
        /// starts from 0 when the edited bound is unset, shows the opposite bound when that one is
        /// set, and writes back only on OK.
        /// </summary>
        private void SetCustomValue( object sender, uint RefID, bool bIsLower )
        {
            using ( nmProtocolFilterCustomValDlg p = new nmProtocolFilterCustomValDlg() )
            {
                double dVal = 0 ;

                if ( bIsLower && m_nmFps[RefID].bLimitLower )
                {
                    p.Value = m_nmFps[RefID].dLimitLower ;
                }
                else if ( !bIsLower && m_nmFps[RefID].bLimitUpper )
                {
                    p.Value = m_nmFps[RefID].dLimitUpper ;
                }
                else
                {
                    p.Value = dVal ;
                }

                if (bIsLower && m_nmFps[RefID].bLimitUpper)
                {
                    p.SetAdditionalValue(!bIsLower, m_nmFps[RefID].dLimitUpper);
                }
                else if (!bIsLower && m_nmFps[RefID].bLimitLower)
                {
                    p.SetAdditionalValue(!bIsLower, m_nmFps[RefID].dLimitLower);
                }

                if ( DialogResult.OK != p.ShowDialog(this) )
                    return ;

                if ( bIsLower )
                {
                    m_nmFps[RefID].bLimitLower = true ;
                    m_nmFps[RefID].dLimitLower = p.Value ;
                }
                else
                {
                    m_nmFps[RefID].bLimitUpper = true ;
                    m_nmFps[RefID].dLimitUpper = p.Value ;
                }
                GetNumPnt();

                nmFilterCtrl1.DoUpdateGrid();
            }
        }

        /// <summary>
        /// Routes a grid click by column tag. -1 goes to the task editor, -2 to the time editor, -3
        /// and -4 to the count editor, and positive tags go to the per-setting overload. A tag of 0
        /// or below -4 matches no branch and does nothing.
        /// </summary>
        private void SetCustomValue( object sender, int RefID, bool bIsLower )
        {
            if (RefID == -1) // task
            {
                SetTaskValue(sender, RefID, bIsLower);
            }
            if (RefID == -2) // time
            {
                SetTimeValue(sender, RefID, bIsLower);
            }
            if ((RefID == -3) || (RefID == -4)) // numiter, numcalc
            {
                SetCustomValueAddPar(sender, RefID, bIsLower);
            }
            if (RefID > 0)
            {
                SetCustomValue(sender, (uint)RefID, bIsLower);
            }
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
			this.pbOk = new System.Windows.Forms.Button();
			this.pbApply = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.nmFilterCtrl1 = new nmFilters.nmFilterCtrl();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pbOk);
			this.panel1.Controls.Add(this.pbApply);
			this.panel1.Controls.Add(this.pbCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 298);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(601, 46);
			this.panel1.TabIndex = 2;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(259, 9);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(106, 28);
			this.pbOk.TabIndex = 2;
			this.pbOk.Text = "ОК";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// pbApply
			// 
			this.helpProvider.SetHelpKeyword(this.pbApply, "Minutes/Filter_minutes.htm");
			this.helpProvider.SetHelpNavigator(this.pbApply, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbApply, "Сохранение всех измененных значений параметров, не  закрывая диалогового окна.");
			this.pbApply.Location = new System.Drawing.Point(374, 9);
			this.pbApply.Name = "pbApply";
			this.helpProvider.SetShowHelp(this.pbApply, true);
			this.pbApply.Size = new System.Drawing.Size(106, 28);
			this.pbApply.TabIndex = 0;
			this.pbApply.Text = "Применить";
			this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Minutes/Filter_minutes.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(490, 9);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(105, 28);
			this.pbCancel.TabIndex = 1;
			this.pbCancel.Text = "Отменить";
			// 
			// nmFilterCtrl1
			// 
			this.nmFilterCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nmFilterCtrl1.Location = new System.Drawing.Point(0, 0);
			this.nmFilterCtrl1.Name = "nmFilterCtrl1";
			this.helpProvider.SetShowHelp(this.nmFilterCtrl1, false);
			this.nmFilterCtrl1.Size = new System.Drawing.Size(601, 298);
			this.nmFilterCtrl1.TabIndex = 3;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// nmProtocolFilterDlg
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(601, 344);
			this.Controls.Add(this.nmFilterCtrl1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "nmProtocolFilterDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Фильтр протокола";
			this.Load += new System.EventHandler(this.nmProtocolFilterDlg_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// pbOk also has DialogResult.OK, so after ApplyData runs the dialog closes.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
            ApplyData();
        }

        private void ApplyData()
        {
            // Stores a fresh copy rather than m_nmFps itself, so edits made after an Apply do not
            // reach the project until the next Apply or OK.
            m_ProjInfo.CalcProtocolFilter.m_FilterSettings = CopyFromCol(m_nmFps) ;

            FireOnApplyChanges();
        }

        private void pbApply_Click(object sender, System.EventArgs e)
		{
            ApplyData();
        }

        /// <summary>
        /// Discards every edit by rebuilding m_nmFps from a new filter initialised to no bounds for
        /// this project; the project's own filter is untouched until ApplyData.
        /// </summary>
        private void SetAllToNull(object Sender)
        {
            nmFilter protFltr = new nmFilter();
            protFltr.InitToNoneByModelInfo(m_ProjInfo);
            m_nmFps = CopyFromCol(protFltr.m_FilterSettings);
            nmFilterCtrl1.DoUpdateGrid();
            GetNumPnt();
        }

        /// <summary>
        /// Wraps the working settings in a temporary filter and counts the points of the project's
        /// CalcProtocol that fall within the bounds. The counts are passed to the filter control
        /// for display. m_nmFps is assigned directly rather than copied, because the count only
        /// reads it.
        /// </summary>
        private void GetNumPnt()
        {
            nmFilter protFltr = new nmFilter();
            protFltr.m_FilterSettings = m_nmFps;

            nmFilterCtrl1.SetColsPntInFltrBnds(protFltr.GetNumPntsInFltrBnds(m_ProjInfo, m_ProjInfo.CalcProtocol));
        }

        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        private void nmProtocolFilterDlg_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Lets callers force a grid rebuild; it returns whatever grid control the filter control's
        /// DoUpdateGrid returns.
        /// </summary>
        public nmGrid.nmGridCtl DoUpdateGrid()
        {
            return nmFilterCtrl1.DoUpdateGrid();
        }
    }
}
