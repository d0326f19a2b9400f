/*
 * A modal dialog for editing one parameter that is bound to an XML element through an XPath
 * expression, with the element highlighted in a shared XML tree editor. The caller constructs the
 * dialog, passes the model, data file, parameter and tree editor to ParamsForTransferLinkUpdate,
 * sets ParamType and shows the dialog. On Load, selection is switched on and the parameter is
 * selected in the tree. Each edit of the XPath box looks the node up again. OK fills the parameter
 * from the form, validates and repaints it, and hands the snapshot back to nmFileParamInfo.CopyTo.
 * Cancel repaints the element at the parameter's stored XPath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings
{
    public class dlgOutParamXML : nmForm
    {
        private Button pbCancel;
        private Button pbOk;
        private Label lblParamName;
        private TextBox dfParamName;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        IContainer components;
        private GroupBox groupBox1;
        private CheckBox cbEnableXPathEditor;
        private TextBox tbXPathExp;
        private TextBox dfParamDesc;
        private Label lblParamDesc;

        /// <summary>
        /// Supplied by ParamsForTransferLinkUpdate. Load, OK, Cancel and XPath edits call it
        /// directly, so it must be set before the form is shown.
        /// </summary>
        protected nmXMLTreeViewEditor m_XMLTreeEditor = null;

        /// <summary>
        /// Chooses the caption in ReInitDialogControls and is written to the parameter's Type on
        /// OK.
        /// </summary>
        protected nmFileParamType m_ParamType = nmFileParamType.nmFileParamTypeInCal;
        protected nmModelInfo m_nmmiCur = null;
        protected nmDataFileInfo m_nmdfiCur = null;
        protected nmFileParamInfo m_nmfpiCur = null;
        protected nmProjInfoCls m_ProjInfo = null;
        protected ImageList m_imgListMain = null;
        protected UInt32 m_ParamID = 0;
        private nmNumericUpDownPatchList m_nudPatchList = new nmNumericUpDownPatchList();
        protected String m_SeparatorOther = nmSeparatorConst.csSeparatorDefault;
        protected bool m_bSelectedIndexChangedEventHandlerEnabled = true;
        protected int m_iRefPointIndexOld = -1;
        /// <summary>
        /// Gates SelectParamInternal. It is false until Load runs, and it is held false while
        /// Select runs, so a nested call made during that time returns at once.
        /// </summary>
        protected bool m_bSelectParamEnabled = false;
        protected bool m_bFreezeEvents = false;

        /// <summary>
        /// m_ProjInfo stays null here, and BeforeEndDialogOk calls it when OK is pressed.
        /// </summary>
        public dlgOutParamXML() : base()
        {
            Init();
        }

        public dlgOutParamXML(nmProjInfoCls nmpiProjInfo)
        {
            m_ProjInfo = nmpiProjInfo;
            Init();
        }

        /// <summary>
        /// InitializeComponent must run first because the text setters below touch the controls it
        /// creates. The designer placeholder text in the description box is then cleared.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            InitTextValuesnmProjSettingsdlgOutParamNew();
            InitHelpTextValuesnmProjSettingsdlgOutParamNew();
            dfParamDesc.Text = "";
        }

        /// <summary>
        /// Replaces the designer's help file with the path for the current language before the
        /// per-control help strings are assigned.
        /// </summary>
        private void InitHelpTextValuesnmProjSettingsdlgOutParamNew()
        {
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbOk, nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(dfParamName, nmMUISupportHelp.nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(dfParamName, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(dfParamName, nmMUISupportHelp.nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpKeyword);
        }

        private void InitTextValuesnmProjSettingsdlgOutParamNew()
        {
            pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgOutParamNew_Button_pbCancel_Text;
            pbOk.Text = nmMUISupportForm.nmProjSettings_dlgOutParamNew_Button_pbOk_Text;
            lblParamName.Text = nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblParamName_Text;
            groupBox1.Text = nmMUISupportForm.nmProjSettings_dlgParamNewXML_groupBox1_Text;
            cbEnableXPathEditor.Text = nmMUISupportForm.nmProjSettings_dlgParamNewXML_cbEnableXPathEditor_Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.lblParamName = new System.Windows.Forms.Label();
            this.dfParamName = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbEnableXPathEditor = new System.Windows.Forms.CheckBox();
            this.tbXPathExp = new System.Windows.Forms.TextBox();
            this.dfParamDesc = new System.Windows.Forms.TextBox();
            this.lblParamDesc = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(308, 245);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 28);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(204, 245);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 28);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lblParamName
            // 
            this.lblParamName.Location = new System.Drawing.Point(10, 9);
            this.lblParamName.Name = "lblParamName";
            this.helpProvider.SetShowHelp(this.lblParamName, false);
            this.lblParamName.Size = new System.Drawing.Size(174, 22);
            this.lblParamName.TabIndex = 4;
            this.lblParamName.Text = "Название параметра:";
            // 
            // dfParamName
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamName, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.dfParamName, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamName, "Поле ввода имени параметра.");
            this.dfParamName.Location = new System.Drawing.Point(184, 9);
            this.dfParamName.Name = "dfParamName";
            this.helpProvider.SetShowHelp(this.dfParamName, true);
            this.dfParamName.Size = new System.Drawing.Size(214, 22);
            this.dfParamName.TabIndex = 5;
            this.dfParamName.Text = "dfParamName";
            this.dfParamName.TextChanged += new System.EventHandler(this.dfParamName_TextChanged);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbEnableXPathEditor);
            this.groupBox1.Controls.Add(this.tbXPathExp);
            this.groupBox1.Location = new System.Drawing.Point(13, 118);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(385, 120);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "XPath выражение:";
            // 
            // cbEnableXPathEditor
            // 
            this.cbEnableXPathEditor.AutoSize = true;
            this.cbEnableXPathEditor.Location = new System.Drawing.Point(8, 22);
            this.cbEnableXPathEditor.Name = "cbEnableXPathEditor";
            this.cbEnableXPathEditor.Size = new System.Drawing.Size(388, 21);
            this.cbEnableXPathEditor.TabIndex = 21;
            this.cbEnableXPathEditor.Text = "Редактировать вручную(для опытных пользователей)";
            this.cbEnableXPathEditor.UseVisualStyleBackColor = true;
            this.cbEnableXPathEditor.CheckedChanged += new System.EventHandler(this.cbEnableXPathEditor_CheckedChanged);
            // 
            // tbXPathExp
            // 
            this.tbXPathExp.Location = new System.Drawing.Point(8, 48);
            this.tbXPathExp.Multiline = true;
            this.tbXPathExp.Name = "tbXPathExp";
            this.tbXPathExp.ReadOnly = true;
            this.tbXPathExp.Size = new System.Drawing.Size(354, 65);
            this.tbXPathExp.TabIndex = 19;
            this.tbXPathExp.TextChanged += new System.EventHandler(this.tbXPathExp_TextChanged);
            // 
            // dfParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.dfParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamDesc, "Поле ввода имени параметра.");
            this.dfParamDesc.Location = new System.Drawing.Point(184, 45);
            this.dfParamDesc.Multiline = true;
            this.dfParamDesc.Name = "dfParamDesc";
            this.helpProvider.SetShowHelp(this.dfParamDesc, true);
            this.dfParamDesc.Size = new System.Drawing.Size(214, 67);
            this.dfParamDesc.TabIndex = 28;
            this.dfParamDesc.Text = "dfParamDesc";
            // 
            // lblParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.lblParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.lblParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.lblParamDesc.Location = new System.Drawing.Point(10, 45);
            this.lblParamDesc.Name = "lblParamDesc";
            this.helpProvider.SetShowHelp(this.lblParamDesc, false);
            this.lblParamDesc.Size = new System.Drawing.Size(158, 22);
            this.lblParamDesc.TabIndex = 27;
            this.lblParamDesc.Text = "Описание параметра:";
            // 
            // dlgOutParamXML
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(414, 286);
            this.Controls.Add(this.dfParamDesc);
            this.Controls.Add(this.lblParamDesc);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dfParamName);
            this.Controls.Add(this.lblParamName);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgOutParamXML";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Param specifications";
            this.Load += new System.EventHandler(this.dlgOutParamNew_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// OK is enabled only if the trimmed name is non-empty, so "  " disables it and " a "
        /// enables it.
        /// </summary>
        protected void ResetButtonsEnabled()
        {
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, (dfParamName.Text.Trim().Length > 0));
        }

        /// <summary>
        /// Only OutCal changes the caption; InCal and any other type keep it. The return value is
        /// false only when the selection threw and an error box was shown.
        /// </summary>
        protected bool ReInitDialogControls()
        {
            switch (m_ParamType)
            {
                case nmFileParamType.nmFileParamTypeInCal:
                    break;
                case nmFileParamType.nmFileParamTypeOutCal:
                    Text = nmMUISupport.dlgParamOutputCaption;
                    break;
            }

            ResetButtonsEnabled();

            return SelectParam();
        }

        /// <summary>
        /// Returns without writing anything when no current parameter is set, even if nmfpi is a
        /// different object. The XPath goes into Separator. The format fields come from fixed
        /// properties: float, precision 0, no justify, no plus. RefID is always 0, and the
        /// description is not copied.
        /// </summary>
        protected void ParamInfoFill(nmFileParamInfo nmfpi)
        {
            if (m_nmfpiCur == null) return;
            nmfpi.Name = ParamName;
            nmfpi.Separator = tbXPathExp.Text;
            nmfpi.Format.FormatType = ParamTypeFormat;
            nmfpi.Format.LeadingPlus = ParamTypeFormatLeadingPlus;
            nmfpi.Format.LeftJustify = ParamTypeFormatLeftJustify;
            nmfpi.Format.Precision = ParamTypeFormatPrecision;
            nmfpi.ID = ParamID;
            nmfpi.Type = ParamType;
            nmfpi.RefID = ParamRefID;
        }

        protected nmFileParamInfo ParamInfoFillNew()
        {
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            ParamInfoFill(nmfpi);
            return nmfpi;
        }

        /// <summary>
        /// A name rejected by the project info returns false before the tree is touched. Otherwise
        /// the colour is chosen by type: InCal gets the fixed input colour, OutCal gets the fixed
        /// output colour, and anything else gets the transfer colour. The parameter is registered
        /// with the editor, its XPath element is painted, and the element is selected again.
        /// </summary>
        protected bool BeforeEndDialogOk(nmFileParamInfo nmfpi)
        {
            if (!m_ProjInfo.CheckNewParamName(this, nmfpi)) return false;

            m_XMLTreeEditor.ClearSelect(false);
            var color = m_nmfpiCur.Type == nmFileParamType.nmFileParamTypeInCal ?
                nmMUISupport.clrBackColorParamInFixed : m_nmfpiCur.Type == nmFileParamType.nmFileParamTypeOutCal ?
                nmMUISupport.clrBackColorParamOutFixed : nmMUISupport.clrBackColorParamTransfer;
            m_XMLTreeEditor.AddPaintedElemToDictionary(m_nmfpiCur);
            m_XMLTreeEditor.SetColorToElemByXPath(XPath, color, false);

            SelectParam();

            return true;
        }

        /// <summary>
        /// Turns any selection failure into a stop-icon message box and a false result.
        /// </summary>
        protected bool SelectParam()
        {
            try
            {
                SelectParamInternal();
                return true;
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(ex.Message, nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

        protected void SelectParamInternal()
        {
            if (!m_bSelectParamEnabled) return;
            if ((m_XMLTreeEditor == null) || (m_nmdfiCur == null))
                return;
            try
            {
                m_bSelectParamEnabled = false;
                m_XMLTreeEditor.Select(XPath);
            }
            catch (Exception ex)
            {
                // Rethrows with only the text that CrashInfoMsgExtract pulls from the original
                // message.
                throw (new Exception(nmProjInfoHelper.CrashInfoMsgExtract(ex.Message)));
            }
            finally
            {
                m_bSelectParamEnabled = true;
            }
        }

        /// <summary>
        /// The snapshot is taken before ParamInfoFill overwrites the parameter. It goes to CopyTo
        /// in finally, so that call runs whether validation returns or throws.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            var nmfpiCopy = nmFileParamInfo.CopyToNew(m_nmfpiCur);
            ParamInfoFill(m_nmfpiCur);
            var bBeforeEndDialogOk = false;
            try
            {
                bBeforeEndDialogOk = BeforeEndDialogOk(m_nmfpiCur);
            }
            finally
            {
                nmFileParamInfo.CopyTo(nmfpiCopy, m_nmfpiCur);
                // When validation fails, DialogResult is left unset and the dialog stays open for
                // correction.
                if (bBeforeEndDialogOk)
                    DialogResult = DialogResult.OK;
            }
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            // A parameter that is not yet in the data file's Params list is new, so only the
            // selection is cleared.
            if (m_nmdfiCur.Params.IndexOf(m_nmfpiCur) == -1)
                m_XMLTreeEditor.ClearSelect(true);
            else
            {
                // Passes false to ClearSelect when the XPath box still equals the stored XPath.
                // The element at the stored XPath is then repainted in the colour for its type and
                // selected again.
                m_XMLTreeEditor.ClearSelect(m_nmfpiCur.Separator == XPath ? false : true);
                var color = m_nmfpiCur.Type == nmFileParamType.nmFileParamTypeInCal ?
                    nmMUISupport.clrBackColorParamInFixed : m_nmfpiCur.Type == nmFileParamType.nmFileParamTypeOutCal ?
                    nmMUISupport.clrBackColorParamOutFixed : nmMUISupport.clrBackColorParamTransfer;
                m_XMLTreeEditor.AddPaintedElemToDictionary(m_nmfpiCur);
                m_XMLTreeEditor.SetColorToElemByXPath(m_nmfpiCur.Separator, color, false);
                m_XMLTreeEditor.Select(m_nmfpiCur.Separator);
            }
            DialogResult = DialogResult.Cancel;
        }

        private void dfParamName_TextChanged(object sender, EventArgs e)
        {
            ResetButtonsEnabled();
        }

        #region ParamInfoProperties

        public String ParamName
        {
            get { return dfParamName.Text; }
            set { dfParamName.Text = value; }
        }

        public String ParamDesc
        {
            get { return dfParamDesc.Text; }
            set { dfParamDesc.Text = value; }
        }

        /// <summary>
        /// The getter is fixed and the setter ignores its value, so every saved parameter gets the
        /// float format.
        /// </summary>
        public nmFileParamFormatType ParamTypeFormat
        {
            get { return nmFileParamFormatType.nmParamFormatFloat; }
            set { }
        }

        public Int32 ParamTypeFormatPrecision
        {
            get { return 0; }
            set { }
        }

        public bool ParamTypeFormatLeftJustify
        {
            get { return false; }
            set { }
        }

        public bool ParamTypeFormatLeadingPlus
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Setting this calls ReInitDialogControls and discards its result. Before Load,
        /// m_bSelectParamEnabled is false, so only the caption and OK button are updated.
        /// </summary>
        public nmFileParamType ParamType
        {
            get
            {
                return m_ParamType;
            }
            set
            {
                m_ParamType = value;
                ReInitDialogControls();
            }
        }

        public UInt32 ParamID
        {
            get { return m_ParamID; }
            set { m_ParamID = value; }
        }

        /// <summary>
        /// Always 0, so ParamInfoFill writes RefID 0.
        /// </summary>
        public UInt32 ParamRefID
        {
            get { return 0; }
            set { }
        }

        #endregion ParamInfoProperties

        /// <summary>
        /// Stores references only. This must be called before the form loads, because Load and the
        /// button handlers use these fields without null checks.
        /// </summary>
        public void ParamsForTransferLinkUpdate(nmModelInfo nmmiCur, nmDataFileInfo nmdfiCur, nmFileParamInfo nmfpiCur, ImageList imgListMain, nmXMLTreeViewEditor rtbRichTextBox)
        {
            m_nmmiCur = nmmiCur;
            m_nmdfiCur = nmdfiCur;
            m_nmfpiCur = nmfpiCur;
            m_imgListMain = imgListMain;
            m_XMLTreeEditor = rtbRichTextBox;
        }

        /// <summary>
        /// Selection is switched on here first; otherwise SelectParamInternal would return without
        /// selecting. An existing parameter has its element's colour cleared before the element is
        /// selected.
        /// </summary>
        private void dlgOutParamNew_Load(object sender, EventArgs e)
        {
            m_bSelectParamEnabled = true;
            if (m_nmdfiCur.Params.IndexOf(m_nmfpiCur) != -1)
            {
                m_XMLTreeEditor.ClearColorToElemByXp(XPath, true);
            }
            SelectParam();
        }

        /// <summary>
        /// Setting this fires tbXPathExp_TextChanged, so assigning an XPath also looks the node up
        /// and recolours the box.
        /// </summary>
        public string XPath { set { tbXPathExp.Text = value; } get { return tbXPathExp.Text; } }

        /// <summary>
        /// The box is read-only while the checkbox is unchecked, so the XPath can be typed only
        /// after opting in.
        /// </summary>
        private void cbEnableXPathEditor_CheckedChanged(object sender, EventArgs e)
        {
            tbXPathExp.ReadOnly = !cbEnableXPathEditor.Checked;
        }

        /// <summary>
        /// Any exception from the lookup is swallowed and handled like a missing node. A missing
        /// node clears the tree selection and turns the text red. A found node is selected and the
        /// text is turned black again.
        /// </summary>
        private void tbXPathExp_TextChanged(object sender, EventArgs e)
        {
            nmXMLTreeNode nmxtn = null;
            try
            {
                nmxtn = m_XMLTreeEditor.GetXmlTreeNodeByXPath(tbXPathExp.Text);
            }
            catch
            {
            }
            if (nmxtn == null)
            {
                m_XMLTreeEditor.ClearSelect(true);
                tbXPathExp.ForeColor = Color.Red;
                return;
            }
            SelectParam();
            tbXPathExp.ForeColor = Color.Black;
        }
    }
}
