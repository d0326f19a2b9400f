/*
 * Shows the PARAMETER entries of a data file's XML template as a checklist and keeps the file's
 * parameter collection in step with which rows are ticked. FillUI parses the template into rows
 * (name, type, value, description, grouped by Block). It then ticks the rows whose XML ID matches
 * the name of an existing parameter's reference point, and selects the requested one. Ticking a
 * row builds a reference point and a parameter and adds them once the hBeforeAddParam handlers
 * agree; unticking removes both once hBeforeRemoveParam agrees, and the After events report each
 * change. The flag _blvFoundInParams_ItemCheck is shared by these paths so that ticks set by code
 * are not taken as user edits. ProjInfoUpdate and FillUI must have run before a row is ticked,
 * because new IDs come from _ProjInfo and changes go into _nmdfi.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for nmF3DXMLParamsList.
	/// </summary>
	public class nmF3DXMLParamsList : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader clDesc;
		private System.Windows.Forms.ColumnHeader clValue;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ListView lvFoundInParams;
		private System.Windows.Forms.ColumnHeader clUse;
		private System.Windows.Forms.ColumnHeader clType;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel pnlInParams;
		private System.Windows.Forms.Panel pnlParams;
		private System.Windows.Forms.Panel pnlInSearch;
		private System.Windows.Forms.TextBox tbFilterVal;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.PictureBox pictureBox1;
		private CheckBox cbSelectBox;
		private System.Windows.Forms.Label label1;
		private Panel panel9;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Project that hands out new IDs for reference points and parameters; set only by
        /// ProjInfoUpdate.
        /// </summary>
        nmProjInfo.nmProjInfoCls _ProjInfo;
        /// <summary>
        /// Model whose InFiles decide whether _nmdfi is an input file, and whose LocalPath gives
        /// the folder in CreateDataFile; set by FillUI.
        /// </summary>
        nmProjInfo.nmModelInfo _mi;
        /// <summary>
        /// Data file whose template fills the list and whose Params and RefPoints are edited by row
        /// ticks; stays null until FillUI gets a non-null file.
        /// </summary>
        nmProjInfo.nmDataFileInfo _nmdfi;
        /// <summary>
        /// True while ticks are set by code or a tick change is being processed;
        /// lvFoundInParams_ItemCheck and FillUI return early while it is set.
        /// </summary>
        bool _blvFoundInParams_ItemCheck;
        /// <summary>
        /// True while EnableButtonsInGUI sets cbSelectBox, so that cbSelectBox_CheckedChanged
        /// doesn't take this as a request to add or remove all rows.
        /// </summary>
        bool _EnableButtonsInGUI;

        /// <summary>
        /// Whether _nmdfi is among the model's input files; picks the header text and whether new
        /// parameters are input or output average scalar ones.
        /// </summary>
        bool _bIsInFile = true;
        /// <summary>
        /// Localised placeholder shown in tbFilterVal while it is empty and unfocused;
        /// IsFilterReady never treats it as a filter.
        /// </summary>
        string _sFilterText = nmMUI.nmMUISupportForm.nmProjSettings_tbFilterVal_Text;

        public nmF3DXMLParamsList()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Replaces the designer's column captions with localised strings.
            InitTextValuesnmProjSettingsnmFVXMLParamsList();

            SetHelpProviderKeyword("Integration/FLOW3D_integration.htm");

            // Setting Text raises TextChanged, which calls FillUI with a null model and file, so
            // the list starts cleared and the select-all box disabled.
            tbFilterVal.Text = _sFilterText;
            tbFilterVal.ForeColor = SystemColors.GrayText;
            tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Italic);

            // 0000000281 - подключает двойную буферизацию для всего control.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // UserPaint and AllPaintingInWmPaint go with OptimizedDoubleBuffer so that painting
            // happens in one buffered pass; ResizeRedraw repaints the whole control on resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

		void InitTextValuesnmProjSettingsnmFVXMLParamsList()
		{
			 clDesc.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clDesc_Text;
			 clValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clValue_Text;
			 clUse.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clUse_Text;
			 clType.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clType_Text;
		}
		
		/// <summary>
		/// Устанавливает ключевое слово в провайдере помощи
		/// </summary>
		void SetHelpProviderKeyword(string strValue)
		{
			// The help file comes from the current language's path, replacing the designer value,
			// and the keyword is attached to the list only.
			helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpKeyword(lvFoundInParams, strValue);
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
	        if( disposing )
	        {
		        // Components such as the tooltip are owned by components and are disposed with it
		        // only on an explicit dispose.
		        if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmF3DXMLParamsList));
            this.clDesc = new System.Windows.Forms.ColumnHeader();
            this.clValue = new System.Windows.Forms.ColumnHeader();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lvFoundInParams = new System.Windows.Forms.ListView();
            this.clUse = new System.Windows.Forms.ColumnHeader();
            this.clType = new System.Windows.Forms.ColumnHeader();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlInParams = new System.Windows.Forms.Panel();
            this.pnlInSearch = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tbFilterVal = new System.Windows.Forms.TextBox();
            this.cbSelectBox = new System.Windows.Forms.CheckBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.pnlParams = new System.Windows.Forms.Panel();
            this.pnlInParams.SuspendLayout();
            this.pnlInSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // clDesc
            // 
            this.clDesc.Text = "Описание";
            this.clDesc.Width = 650;
            // 
            // clValue
            // 
            this.clValue.Text = "Значение";
            this.clValue.Width = 133;
            // 
            // richTextBox
            // 
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Location = new System.Drawing.Point(8, 616);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(104, 32);
            this.richTextBox.TabIndex = 16;
            this.richTextBox.Text = "richTextBox1";
            this.richTextBox.Visible = false;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // lvFoundInParams
            // 
            this.lvFoundInParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundInParams.CheckBoxes = true;
            this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clUse,
            this.clType,
            this.clValue,
            this.clDesc});
            this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundInParams.FullRowSelect = true;
            this.lvFoundInParams.GridLines = true;
            this.helpProvider.SetHelpKeyword(this.lvFoundInParams, "Module_PRB/Setting_PRB/Servise_function/Example_files.htm");
            this.helpProvider.SetHelpNavigator(this.lvFoundInParams, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lvFoundInParams, resources.GetString("lvFoundInParams.HelpString"));
            this.lvFoundInParams.HideSelection = false;
            this.lvFoundInParams.LabelEdit = true;
            this.lvFoundInParams.Location = new System.Drawing.Point(0, 24);
            this.lvFoundInParams.MultiSelect = false;
            this.lvFoundInParams.Name = "lvFoundInParams";
            this.helpProvider.SetShowHelp(this.lvFoundInParams, true);
            this.lvFoundInParams.Size = new System.Drawing.Size(1104, 666);
            this.lvFoundInParams.TabIndex = 13;
            this.lvFoundInParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundInParams.View = System.Windows.Forms.View.Details;
            this.lvFoundInParams.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvFoundInParams_ColumnWidthChanged);
            this.lvFoundInParams.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFoundInParams_ItemCheck);
            this.lvFoundInParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
            // 
            // clUse
            // 
            this.clUse.Text = "Имя";
            this.clUse.Width = 100;
            // 
            // clType
            // 
            this.clType.Text = "Тип";
            this.clType.Width = 72;
            // 
            // pnlInParams
            // 
            this.pnlInParams.Controls.Add(this.lvFoundInParams);
            this.pnlInParams.Controls.Add(this.pnlInSearch);
            this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInParams.Location = new System.Drawing.Point(0, 0);
            this.pnlInParams.Name = "pnlInParams";
            this.pnlInParams.Size = new System.Drawing.Size(1104, 690);
            this.pnlInParams.TabIndex = 20;
            // 
            // pnlInSearch
            // 
            this.pnlInSearch.Controls.Add(this.label1);
            this.pnlInSearch.Controls.Add(this.pictureBox1);
            this.pnlInSearch.Controls.Add(this.panel4);
            this.pnlInSearch.Controls.Add(this.tbFilterVal);
            this.pnlInSearch.Controls.Add(this.cbSelectBox);
            this.pnlInSearch.Controls.Add(this.panel9);
            this.pnlInSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInSearch.Location = new System.Drawing.Point(0, 0);
            this.pnlInSearch.Name = "pnlInSearch";
            this.pnlInSearch.Size = new System.Drawing.Size(1104, 24);
            this.pnlInSearch.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(128, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(976, 24);
            this.label1.TabIndex = 15;
            this.label1.Text = "Список входных параметров";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::nmProjSettings.Properties.Resources.search;
            this.pictureBox1.Location = new System.Drawing.Point(107, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(21, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(99, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(8, 24);
            this.panel4.TabIndex = 5;
            // 
            // tbFilterVal
            // 
            this.tbFilterVal.Dock = System.Windows.Forms.DockStyle.Left;
            this.tbFilterVal.Location = new System.Drawing.Point(21, 0);
            this.tbFilterVal.Name = "tbFilterVal";
            this.tbFilterVal.Size = new System.Drawing.Size(78, 20);
            this.tbFilterVal.TabIndex = 4;
            this.tbFilterVal.TextChanged += new System.EventHandler(this.tbFilterVal_TextChanged);
            this.tbFilterVal.Enter += new System.EventHandler(this.tbFilterVal_Enter);
            this.tbFilterVal.Leave += new System.EventHandler(this.tbFilterVal_Leave);
            // 
            // cbSelectBox
            // 
            this.cbSelectBox.AutoSize = true;
            this.cbSelectBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbSelectBox.Location = new System.Drawing.Point(6, 0);
            this.cbSelectBox.Name = "cbSelectBox";
            this.cbSelectBox.Size = new System.Drawing.Size(15, 24);
            this.cbSelectBox.TabIndex = 7;
            this.cbSelectBox.UseVisualStyleBackColor = true;
            this.cbSelectBox.CheckedChanged += new System.EventHandler(this.cbSelectBox_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(6, 24);
            this.panel9.TabIndex = 16;
            // 
            // pnlParams
            // 
            this.pnlParams.Controls.Add(this.pnlInParams);
            this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParams.Location = new System.Drawing.Point(0, 0);
            this.pnlParams.Name = "pnlParams";
            this.pnlParams.Size = new System.Drawing.Size(1104, 690);
            this.pnlParams.TabIndex = 23;
            this.pnlParams.SizeChanged += new System.EventHandler(this.pnlParams_SizeChanged);
            // 
            // nmF3DXMLParamsList
            // 
            this.Controls.Add(this.pnlParams);
            this.Controls.Add(this.richTextBox);
            this.Name = "nmF3DXMLParamsList";
            this.Size = new System.Drawing.Size(1104, 690);
            this.pnlInParams.ResumeLayout(false);
            this.pnlInSearch.ResumeLayout(false);
            this.pnlInSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlParams.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion

		public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj)
        {
            // Only keeps the reference; it must be called before any row is ticked, since AddParam
            // and FileParamInfoInit call _ProjInfo.IdNew.
            _ProjInfo = nmpiProj;                
        }
		
		/// <summary>
		/// Write-only; FillUI overwrites label1 on each call with a non-null file, so a value set
		/// here lasts only until then.
		/// </summary>
		public string SetHeaderText 
		{
			set
			{
				label1.Text = value;
			}
		}

        public void FillUI(nmProjInfo.nmModelInfo mi, nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo selectedParam)
        {
            // Ignored while a tick change or synchronisation is under way, so the list isn't
            // cleared and rebuilt beneath it.
            if (_blvFoundInParams_ItemCheck) return;

            // With no file the list is emptied and the select-all box disabled; _mi and _nmdfi
            // keep their previous values.
            if (nmdfi == null)
            {
                lvFoundInParams.Items.Clear();
                cbSelectBox.Enabled = false;
                return;
            }

            _mi = mi;
            _nmdfi = nmdfi;

            // A file found in the model's InFiles by its ID counts as an input file; otherwise it
            // is treated as an output file.
            _bIsInFile = _mi.InFiles.GetItem(nmdfi.ID) != null;

            label1.Text = _bIsInFile ?
                    nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text :
                    nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;

            if (_nmdfi != null)
            {
                // Order matters: rows are rebuilt unticked first, then ticked from the stored
                // parameters, then the selection is set, and only then is the select-all box
                // enabled for a non-empty list.
                FindParams(_nmdfi.FileTempate, lvFoundInParams, IsFilterReady() ? tbFilterVal.Text : "");
                SynchronizeParamsUseCheck(_nmdfi.Params, lvFoundInParams);
                SelectParam(selectedParam, lvFoundInParams);
                cbSelectBox.Enabled = lvFoundInParams.Items.Count > 0;
            }

            // Brings the select-all box's tick in line with the rebuilt rows.
            EnableButtonsInGUI();
        }

        public void SelectParam(nmProjInfo.nmFileParamInfo selectedParam)
        {
            SelectParam(selectedParam, lvFoundInParams);
        }

        private void SelectParam(nmProjInfo.nmFileParamInfo selectedParam, ListView lv)
        {
            // A null selection leaves the current selection as it is.
            if (selectedParam == null) return;

            for (int i = 0; i < lv.Items.Count; i++)
            {
                ParsedParam prm = (ParsedParam)lv.Items[i].Tag;

                // A row matches when its XML ID equals the name of the reference point that the
                // selected parameter points to; every other row is deselected.
                if (_nmdfi.RefPoints.Item(selectedParam.RefPointID).Name == prm.sRefPointName)
                {
                    lv.Items[i].Selected = true;
                    lv.Items[i].EnsureVisible();
                }
                else
                    lv.Items[i].Selected = false;
            }
        }

        /// <summary>
        /// Проверяет наличие таких же параметров модели в списке допустимых
        /// параметров для выбранной параметрами
        /// </summary>
        private void SynchronizeParamsUseCheck(nmProjInfo.nmFileParamInfoCln Params, ListView lv)
        {
            // Set before rows are ticked so that lvFoundInParams_ItemCheck ignores these ticks and
            // adds no parameter again; the finally clears it even on the early return for null
            // Params.
            _blvFoundInParams_ItemCheck = true;

            try
            {
                if(Params == null)
                    return;

                for (int i = 0; i < Params.Count; i++)
                {
                    nmProjInfo.nmFileParamInfo prm = Params[i];

                    // Запись имеет метку, что она есть в базе.
                    // Необходимо проверить, есть ли такой параметр в выделенном файле.
                    for (int j = 0; j < lv.Items.Count; j++)
                    {
                        ParsedParam prmFont = (ParsedParam)lv.Items[j].Tag;

                        // A stored parameter is linked to a row through its reference point's
                        // name, which holds the row's XML ID; the row is ticked and its name cell
                        // takes the stored name, which can differ after a label edit.
                        if (_nmdfi.RefPoints.Item(prm.RefPointID).Name == prmFont.sRefPointName)
                        {
                            lv.Items[j].Checked = true;

                            if(lv.Items[j].SubItems[0].Text != prm.Name)
                                lv.Items[j].SubItems[0].Text = prm.Name;
                        }
                    }
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
            }
        }

        /// <summary>
        /// Overload used by FillUI: it fills lv and always returns null.
        /// </summary>
        private string[] FindParams(string sFileText, ListView lv, string sFilter)
        {
            return FindParams(sFileText, lv, sFilter, false);
        }

        /// <summary>
        /// Test call: returns the Name attributes of all PARAMETER nodes, or null when there are
        /// none, without touching the list; the filter passed in is not applied in this mode.
        /// </summary>
        public string[] FindParams(string sFileText)
        {
            return FindParams(sFileText, lvFoundInParams, IsFilterReady() ? tbFilterVal.Text : "", true);
        }

        /// <summary>
        /// Если bIsTestCall = true, просто тестовый запрос. Изменения в lv вносится не будут.
        /// </summary>
        private string[] FindParams(string sFileText, ListView lv, string sFilter, bool bIsTestCall)
        {
            try
            {
                if (!bIsTestCall)
                {
                    // BeginUpdate pairs with EndUpdate in the finally, so the list is redrawn once
                    // even if parsing throws.
                    lv.BeginUpdate();
                    lv.Items.Clear();
                }

                XmlDocument xmdoc = new XmlDocument();
					 
					 try
					 {
                    // Invalid XML is swallowed; the document then stays empty and SelectNodes
                    // finds no nodes, giving an empty list or a null result.
                    xmdoc.LoadXml(sFileText);
					 }
					 catch (Exception)
					 {
					 }

                // Only PARAMETER elements under BODY/PARAMETERTABLE at the document root are read.
                XmlNodeList xmnl = xmdoc.SelectNodes("BODY/PARAMETERTABLE/PARAMETER");

                if (xmnl == null)
                    return null;

                ArrayList outAl = new ArrayList();

                for (int i = 0; i < xmnl.Count; i++)
                {
                    XmlNode xmn = xmnl[i];

                    string sName = "";
                    // A missing Name attribute gives an empty name, which no non-empty filter
                    // matches.
                    XmlAttribute xa = xmn.Attributes["Name"];

                    if (xa != null)
                        sName = xa.Value;

                    if (!bIsTestCall)
                    {
                        ParamPos mtch = new ParamPos();
						 
                        // ID, Value, Comment, Block and Type are read without null checks, so each
                        // PARAMETER node is expected to carry all of them.
                        string sRefPointName = xmn.Attributes["ID"].Value;
                        string sValue = xmn.Attributes["Value"].Value;
                        string sDesc = xmn.Attributes["Comment"].Value;
                        string sBlock = xmn.Attributes["Block"].Value;
                        XmlAttribute xaType = xmn.Attributes["Type"];

                        // Filtering is a case-insensitive substring test on the name; for example,
                        // the filter "temp" keeps "InletTemp". The two conditions exclude each
                        // other, so each node is added at most once.
                        if (sFilter != "" && sName.ToLower().IndexOf(sFilter.ToLower()) >= 0)
                            AddCorrectParam(lv, sName, sRefPointName, sValue, xaType.Value, mtch, sDesc, sBlock);

                        if (sFilter == "")
                            AddCorrectParam(lv, sName, sRefPointName, sValue, xaType.Value, mtch, sDesc, sBlock);
                    }
                    else
                        outAl.Add(sName);
                }

                // An empty result gives null rather than an empty array.
                if (bIsTestCall && outAl.Count > 0)
                {
                    return (string[])outAl.ToArray(typeof(string));
                }

            }
            finally
            {
                if (!bIsTestCall)
                {
                    lv.EndUpdate();
                }
            }

            return null;
        }

        private void AddCorrectParam(ListView lv, string sName, string sRefPointName, string sValue, string sType, ParamPos mtch, string sDesc, string sBlock)
        {
            // Rows start unticked; SynchronizeParamsUseCheck ticks them afterwards.
            ListViewItem lvi = lv.Items.Add(sName);
            lvi.Checked = false;

            // A row with a Block name goes into a group keyed and titled by that name, created on
            // first use; an empty Block leaves the row ungrouped.
            if (sBlock != null && sBlock != "")
            {
                ListViewGroup lvg = lv.Groups[sBlock];

                if (lvg == null)
                    lvg = lv.Groups.Add(sBlock, sBlock);

                lvi.Group = lvg;
            }

            // Exactly one type label is added, since FileParamTypeDetect returns one of three
            // types; this keeps the value and the description at sub-item indexes 2 and 3, which
            // lvFoundInParams_ItemCheck reads.
            nmProjInfo.nmFileParamFormatType prmType = FileParamTypeDetect(sType);

            if (nmProjInfo.nmFileParamFormatType.nmFPFT_Real == prmType)
                lvi.SubItems.Add(nmMUI.nmMUISupport.csSWErrParsedTypeReal);

            if (nmProjInfo.nmFileParamFormatType.nmFPFT_Int == prmType)
                lvi.SubItems.Add(nmMUI.nmMUISupport.csSWErrParsedTypeInteger);

            if (nmProjInfo.nmFileParamFormatType.nmFPFT_String == prmType)
                lvi.SubItems.Add(nmMUI.nmMUISupport.csSWErrParsedTypeString);

            lvi.SubItems.Add(sValue);

            sDesc = sDesc.Trim();

            // The Tag carries what is needed later: the XML ID that links the row to a reference
            // point, the position and the format type.
            ParsedParam prm = new ParsedParam();
            prm.sRefPointName = sRefPointName;
            prm.pos = mtch;
            prm.FormatType = prmType;

            lvi.SubItems.Add(sDesc);
            lvi.Tag = prm;
        }

        protected nmProjInfo.nmFileParamFormatType FileParamTypeDetect(string sVal)
        {
            // Only the exact, case-sensitive strings "double" and "int" are recognised; any other
            // type, "Double" included, is treated as a string.
            if (sVal == "double")
                return nmProjInfo.nmFileParamFormatType.nmFPFT_Real;

            if (sVal == "int")
                return nmProjInfo.nmFileParamFormatType.nmFPFT_Int;

            return nmProjInfo.nmFileParamFormatType.nmFPFT_String;
        }

        protected void FileParamInfoInit(nmProjInfo.nmFileParamInfo nmfpi)
        {
            // Defaults for a new parameter: placed by position, real with precision 10 and no
            // fixed length, input type, unnamed and without a reference point; AddParam overrides
            // several of these.
            nmfpi.PosType = nmProjInfo.nmFileParamPosType.nmFPPT_ByPosition;
            nmfpi.Format.FormatType = nmProjInfo.nmFileParamFormatType.nmFPFT_Real;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            // Точность.
            nmfpi.Format.Precision = 10;

            // Draws a fresh ID from _ProjInfo, so ProjInfoUpdate must have been called first.
            nmfpi.ID = _ProjInfo.IdNew();
            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmProjInfo.nmFileParamType.nmInputParam;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;

            nmfpi.Separator = nmMUI.nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;
        }

        protected nmProjInfo.nmFileParamInfo FileParamInfoDefault()
        {
            nmProjInfo.nmFileParamInfo prm = new nmProjInfo.nmFileParamInfo();
            FileParamInfoInit(prm);
            return prm;
        }

        private void lvFoundInParams_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Events that don't change the state, and ticks set by code while the flag is set, are
            // ignored.
            if (e.NewValue == e.CurrentValue) return;
            if (_blvFoundInParams_ItemCheck) return;

            _blvFoundInParams_ItemCheck = true;

            try
            {
                // Найти элемент из правого списка
                ParsedParam prm = (ParsedParam)lvFoundInParams.Items[e.Index].Tag;
                // Name, value and description are read from the row at this point, so a name
                // edited in the list is used instead of the XML one.
                prm.sName = lvFoundInParams.Items[e.Index].Text;
                prm.sValue = lvFoundInParams.Items[e.Index].SubItems[2].Text;
                prm.sDesc = lvFoundInParams.Items[e.Index].SubItems[3].Text;

                // Input files get input parameters; other files get output average scalar
                // parameters.
                prm.ParamType = _bIsInFile ? nmProjInfo.nmFileParamType.nmInputParam : nmProjInfo.nmFileParamType.nmOutputAvgScalarParam;

                if (CheckState.Checked == e.NewValue)
                {
                    // AddParam already adds the reference point to _nmdfi; the parameter itself is
                    // added only after the handlers agree.
                    nmProjInfo.nmFileParamInfo fpiNew = AddParam(_nmdfi, prm);

                    if (!RaiseBeforeAddParam(_nmdfi, fpiNew))
                    {
                        // A veto keeps the old tick state by restoring NewValue, and takes back
                        // the reference point that AddParam added.
                        e.NewValue = e.CurrentValue;
                        _nmdfi.RefPoints.RemoveAt(_nmdfi.RefPoints.IndexOf(_nmdfi.RefPoints.Item(fpiNew.RefPointID)));
                        return;
                    }

                    _nmdfi.Params.Add(fpiNew);
                    RaiseAfterAddParam(_nmdfi, fpiNew);
                }

                if (e.NewValue == CheckState.Unchecked)
                {
                    // The parameter to remove is looked up by its reference point, which holds the
                    // row's XML ID, because the name cell can be edited.
                    nmProjInfo.nmFileParamInfo fpiRemove = null;
                    for (int i = 0; i < _nmdfi.Params.Count && fpiRemove == null; i++)
                        if (_nmdfi.RefPoints.Item(_nmdfi.Params[i].RefPointID).Name == prm.sRefPointName)
                            fpiRemove = _nmdfi.Params[i];

                    // A true Tag, set by RemoveAllElems, marks a removal in a batch whose
                    // follow-up update can be skipped; it is passed on through hAfterRemoveParam.
                    bool bSkipUpdate = lvFoundInParams.Tag != null && (bool)lvFoundInParams.Tag;

                    if (!RaiseBeforeRemoveParam(_nmdfi, fpiRemove))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }                    
                            
                    // The parameter is removed first, then its reference point, both from _nmdfi.
                    _nmdfi.Params.Remove(fpiRemove);

                    nmProjInfo.nmRefPoint rp = _nmdfi.RefPoints.Item(fpiRemove.RefPointID);
                    int idxRP = _nmdfi.RefPoints.IndexOf(rp);
                    _nmdfi.RefPoints.RemoveAt(idxRP);

                    RaiseAfterRemoveParam(_nmdfi, fpiRemove, bSkipUpdate);
                }
            }
            finally
            {
                // The re-entry flag and the batch marker are both cleared after each handled
                // change, so a Tag of true applies to one removal only.
                _blvFoundInParams_ItemCheck = false;
                lvFoundInParams.Tag = null;
            }
        }

        private nmProjInfo.nmFileParamInfo AddParam(nmProjInfo.nmDataFileInfo nmdfi, ParsedParam param)
        {
            // The reference point is named by the row's XML ID, which is how SelectParam and
            // SynchronizeParamsUseCheck find the row again later.
            nmProjInfo.nmRefPoint rp = new nmProjInfo.nmRefPoint();
            rp.Name = param.sRefPointName;
            rp.Index = 0;
            rp.ID = _ProjInfo.IdNew();
            nmdfi.RefPoints.Add(rp);

            nmProjInfo.nmFileParamInfo prm = FileParamInfoDefault();

            // Parameters from this list are located by name rather than by position, so no line
            // number applies (-1).
            prm.PosType = nmProjInfo.nmFileParamPosType.nmFPPT_ByName;

            prm.LineNumber = -1;
            prm.Format.FormatType = param.FormatType;
            prm.Format.Length = param.pos.iLen;
            prm.RefPointID = rp.ID;

            prm.Type = param.ParamType;

            // Only string input parameters keep the XML value as their predefined value.
            if (prm.Type == nmProjInfo.nmFileParamType.nmInputParam &&
                 nmProjInfo.nmFileParamFormatType.nmFPFT_String == param.FormatType)
                prm.PredefinedValue = param.sValue;

            prm.Name = param.sName;
            prm.Description = param.sDesc;

            return prm;
        }

        // Событие осуществляет запрос на возможность добавления параметра в список.
        public event BeforeAddParamEventHandler hBeforeAddParam;

        /// <summary>
        /// значение true вернется вызывающему объекту, если обработчик не подписан на событие
        /// </summary>
        public bool RaiseBeforeAddParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiNew)
        {
            // The handler's result is cast to bool; false vetoes the change in
            // lvFoundInParams_ItemCheck.
            return hBeforeAddParam == null || (bool)nmShared.MTDelegate.Invoke(hBeforeAddParam, nmdfi, fpiNew);
        }

        // Событие, оповещающее внешний объект об окончательном добавлении параметра.
        public event AfterAddParamEventHandler hAfterAddParam;

        public void RaiseAfterAddParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
            {
                nmShared.MTDelegate.Invoke(hAfterAddParam, nmdfi, fpiNew);                            
            }
        }

        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;

        /// <summary>
        /// значение true вернется вызывающему объекту, если обработчик не подписан на событие
        /// </summary>
        public bool RaiseBeforeRemoveParams(nmProjInfo.nmDataFileInfo nmdfi)
        {
            // Lets pbInRemoveAll_Click veto removing all rows at once, before any single removal
            // is asked about.
            return hBeforeRemoveParams == null || (bool)nmShared.MTDelegate.Invoke(hBeforeRemoveParams, nmdfi);
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;

        /// <summary>
        /// значение true вернется вызывающему объекту, если обработчик не подписан на событие
        /// </summary>
        public bool RaiseBeforeAddParams(nmProjInfo.nmDataFileInfo nmdfi)
        {
            // Lets pbInAddAll_Click veto adding all rows at once, before any single addition is
            // asked about.
            return hBeforeAddParams == null || (bool)nmShared.MTDelegate.Invoke(hBeforeAddParams, nmdfi);
        }
		  
        // Событие осуществляет запрос на возможность удаления параметра из списка.
        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;

        /// <summary>
        /// значение true вернется вызывающему объекту, если обработчик не подписан на событие
        /// </summary>
        public bool RaiseBeforeRemoveParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiRemove)
        {
            return hBeforeRemoveParam == null || (bool)nmShared.MTDelegate.Invoke(hBeforeRemoveParam, nmdfi, fpiRemove);
        }

        // Событие, оповещающее внешний объект об окончательном удалении параметра.
        public event AfterRemoveParamEventHandler hAfterRemoveParam;

        public void RaiseAfterRemoveParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
            {
                // bSkipUpdate tells the handlers whether another removal of the same batch follows
                // this one.
                nmShared.MTDelegate.Invoke(hAfterRemoveParam, nmdfi, fpiRemove, bSkipUpdate);
            }
        }

		/// <summary>
		/// The new file lies in the same folder as the model file, so _mi must be set; it has an
		/// empty template and unknown encoding.
		/// </summary>
		nmProjInfo.nmDataFileInfo CreateDataFile(string sName, string sFileName)
		{
			return new nmProjInfo.nmDataFileInfo()
			  { 
				  Encoding = nmSharedConst.nmFileEncoding.nmEncodingUnknown,
				  LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName, 
				  Name = sName, ID = _ProjInfo.IdNew(), 
				  FileTempate = "" 
			  };
		}

        private void pbInAddAll_Click(object sender, System.EventArgs e)
        {
            // The bulk veto comes first; each row then ticked still passes through
            // lvFoundInParams_ItemCheck and its per-parameter veto, so some rows may stay
            // unticked.
            if (!RaiseBeforeAddParams(_nmdfi))
                return;

            for (int i = 0; i < lvFoundInParams.Items.Count; i++)
            {
                if (!lvFoundInParams.Items[i].Checked)
                    lvFoundInParams.Items[i].Checked = true;
            }
        }

        private void pbInRemoveAll_Click(object sender, System.EventArgs e)
        {
            if (!RaiseBeforeRemoveParams(_nmdfi))
                return;

            RemoveAllElems(lvFoundInParams);
        }

        private void RemoveAllElems(ListView lv)
        {
            // Collects the indexes of ticked rows, then unticks them from last to first; every
            // untick but the final one carries lv.Tag = true, so only the final removal reports
            // bSkipUpdate as false. For ticked rows 1, 4 and 7, rows 7 and 4 are removed with the
            // skip and row 1 without it.
            List<int> elems = new List<int>();
            
            for (int i = 0; i < lv.Items.Count; i++)
            {
                if (lv.Items[i].Checked)
                    elems.Add(i);
            }

            // Необходимо удалить все, кроме последнего.
            while (elems.Count > 1)
            {
                int pos = elems.Last();
                elems.RemoveAt(elems.Count - 1);

                // Избавляемся от оповещений
                lv.Tag = true;
                // lvFoundInParams_ItemCheck resets Tag to null in its finally, so Tag must be set
                // again before each untick.
                lv.Items[pos].Checked = false;
            }

            if (elems.Count > 0)
                lv.Items[elems.Last()].Checked = false;
        }

        private void tbFilterVal_TextChanged(object sender, EventArgs e)
        {
            // Each change of the filter text rebuilds the list from the template, including when
            // the placeholder is set or cleared.
            FillUI(_mi, _nmdfi, null);
        }

        public void AddAllParamsSafe()
        {
            pbInAddAll_Click(null, null);
        }

        public void AddAllParams()
        {            
            // Invoke runs AddAllParamsSafe on the control's UI thread and waits for it, so this
            // can be called from another thread once the handle exists.
            this.Invoke(new MethodInvoker(AddAllParamsSafe));
        }

        void EnableButtonsInGUI()
        {
            _EnableButtonsInGUI = true;

            // Ticked only when the list is non-empty and every row is ticked; for example, 3 rows
            // with 2 ticked leave it unticked.
            cbSelectBox.Checked =
                    lvFoundInParams.Items.Count > 0 &&
                    lvFoundInParams.CheckedItems.Count == lvFoundInParams.Items.Count;

            _EnableButtonsInGUI = false;
        }

        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableButtonsInGUI();
        }

        private void lvFoundInParams_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (e.ColumnIndex != 0) return;

            // Keeps the filter box as wide as the name column minus the select-all box beside it;
            // for example, a 100-pixel column and a 15-pixel checkbox give 85.
            tbFilterVal.Width = lvFoundInParams.Columns[0].Width - cbSelectBox.Width;            
        }

        private void cbSelectBox_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made by EnableButtonsInGUI are ignored; a user tick adds all rows and an
            // untick removes all.
            if (_EnableButtonsInGUI) return;

            if(cbSelectBox.Checked)
                pbInAddAll_Click(null, null);
            else
                pbInRemoveAll_Click(null, null);
        }

        bool IsFilterReady()
        {
            // The placeholder text is never used as a filter.
            return tbFilterVal.Text.Length > 0 && tbFilterVal.Text != _sFilterText;
        }

        private void tbFilterVal_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder on focus and switches to the normal style; clearing raises
            // TextChanged and rebuilds the list unfiltered.
            if (tbFilterVal.Text == _sFilterText)
            {
                tbFilterVal.Text = "";
                tbFilterVal.ForeColor = SystemColors.WindowText;
                tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Regular);
            }
        }

        private void tbFilterVal_Leave(object sender, EventArgs e)
        {
            // The placeholder comes back only if the box is left empty, is enabled and has really
            // lost focus.
            if (tbFilterVal.Text == "" && tbFilterVal.Enabled && !tbFilterVal.Focused)
            {
                tbFilterVal.Text = _sFilterText;
                tbFilterVal.ForeColor = SystemColors.GrayText;
                tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Italic);
            }
        }

        private void pnlParams_SizeChanged(object sender, EventArgs e)
        {
        }
    }
}
