/*
 * Shows one model's SSH script pipeline in a WinForms control: its name and description, an HTML
 * rendering in an embedded browser, and a grouped list of common variables. ProjInfoUpdate must be
 * called before FillUI, because when the model stores no XML task the pipeline is built from a
 * connection looked up in the project info. FillUI rebuilds the pipeline, adds system variables,
 * then refreshes the text boxes, the browser and the variable list. The edit button runs an editor
 * dialog, reloads after it serializes and raises ProjInfoChanged; the template button writes the
 * pipeline XML to a file.
 */
using iosoLog;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmShared2;
using nmWinControls;
using Renci.SshNet;
using Renci.SshNet.Common;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace nmProjSettings.plugins.SSH
{
    public class nmSSHBaseControl : UserControl
    {
        private nmProjInfoCls _ProjInfo = null;
        private nmModelInfo _mi = null;
        /// <summary>
        /// Replaced on every reload, either parsed from the model's stored XML or created fresh
        /// from the model's connection.
        /// </summary>
        private sshScriptPippeline _scriptPippeline = null;
        /// <summary>
        /// Set when HTML is handed to the browser and cleared on DocumentCompleted; while it is
        /// set, ReinitWebControlContent returns early, so a reload during navigation keeps the
        /// earlier document.
        /// </summary>
        private bool _IsLoading = false;

        private IContainer components = null;
        private Button pbEditScript;
        private Button pbSave2Template;
        private SaveFileDialog saveFileDialog;
        private Panel pnlWebBrowserPanel;
        private Panel panel1;
        private GroupBox groupBox1;
        private WebBrowser webBrowser;
        private Panel panel2;
        private ListView lvCommonVariables;
        private ColumnHeader chName;
        private ColumnHeader chDefaultVal;
        private Label label1;
        private TextBox tbScenarioDesc;
        private Label label2;
        private Label label3;
        private TextBox tbScenarioName;

        public nmSSHBaseControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized strings replace the designer's
            // default texts.
            InitTextValuesnmProjSettings();
        }

        #region Init textvalues via global file TextValuesnmProjSettings_nm.cs
        private void InitTextValuesnmProjSettings()
        {
            this.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_Text;
            this.pbEditScript.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_Button_pbEditScript_Text;
            this.pbSave2Template.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_Button_pbSave2Template_Text;
            this.groupBox1.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_GroupBox_groupBox1_Text;
            this.lvCommonVariables.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_ListView_lvCommonVariables_Text;
            this.label1.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_Label_label1_Text;
            this.chName.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_ColumnHeader_chName_Text;
            this.chDefaultVal.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHBaseControl_ColumnHeader_chDefaultVal_Text;
        }
        #endregion Init textvalues via global file TextValuesnmProjSettings_nm.cs

        /// <summary>
        /// Only the reference is stored; pbEdit_Click passes this same object on to the editor
        /// dialog.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _ProjInfo = nmpiProj;
        }

        public void FillUI(nmModelInfo mi)
        {
            _mi = mi;
            ReloadPipellineFromProject();
        }

        private void ReloadPipellineFromProject()
        {
            //try to load command from nmModelInfo
            //if no, create new one
            _scriptPippeline = null;
            // If the property is missing or CreateFromXmlString yields null, the block below
            // builds a default pipeline instead.
            if (_mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out nmModelInfo.CustomProperty cp))
            {
                _scriptPippeline = sshScriptPippeline.CreateFromXmlString(cp.value);
            }

            //may be we create pipelne starting from xml or creating from default settings
            if (_scriptPippeline == null)
            {
                // The model's connection must be an lornetroSSHCommandConnectionInfo, otherwise the
                // cast throws.
                var c = (lornetroSSHCommandConnectionInfo)_ProjInfo.Connections[_mi.connectionSettingsUID];
                _scriptPippeline = new sshScriptPippeline(c);
            }

            //update sytemvars in every case
            sshScriptPippeline.CreateSystemVariables(_scriptPippeline);

            tbScenarioName.Text = _scriptPippeline.Name;
            tbScenarioDesc.Text = _scriptPippeline.Desc;

            ReinitWebControlContent();

            UpdateCommonVarGui();
        }

        private void ReinitWebControlContent()
        {
            if (_IsLoading)
                return;
            _IsLoading = true;

            // Setting DocumentText starts an asynchronous navigation, and
            // webBrowser_DocumentCompleted later clears the flag.
            webBrowser.DocumentText = _scriptPippeline.WriteAsHTML();
        }

        private void UpdateCommonVarGui()
        {
            // Each refresh copies the model's remote and local work paths into the pipeline's
            // variables, overwriting any values the pipeline held for those keys.
            _scriptPippeline.CommonVariables[nmCustomPropertiesNames.csRemoteWorkPath] = _mi.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
            _scriptPippeline.CommonVariables[nmCustomPropertiesNames.csLocalWorkPath] = _mi.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;

            lvCommonVariables.BeginUpdate();
            lvCommonVariables.Items.Clear();
            foreach (var pair in _scriptPippeline.CommonVariables)
            {
                var item = lvCommonVariables.Items.Add(pair.Key);
                // The Tag keeps the whole key/value pair, so the row can be mapped back to its
                // variable.
                item.Tag = pair;
                if (sshScriptPippeline.IsSystemVariable(pair.Key))
                {
                    // Group 0 is "Systems" and group 1 is "Users", following the order they are
                    // added in InitializeComponent.
                    item.Group = lvCommonVariables.Groups[0];
                }
                else
                {
                    item.Group = lvCommonVariables.Groups[1];
                }
                item.SubItems.Add(pair.Value);
            }
            lvCommonVariables.EndUpdate();
        }

        private void pbEdit_Click(object sender, EventArgs e)
        {
            dlgCommandsEditorHost dlg = new dlgCommandsEditorHost();

            dlg.ProjInfoUpdate(ref _ProjInfo);

            dlg.FillUI(_mi);
            // Any result other than OK leaves the model and the pipeline untouched.
            if (DialogResult.OK != dlg.ShowDialog(this))
                return;

            try
            {
                // The reload reads the pipeline back from the model after the dialog serializes.
                // If either step throws, the message is shown and ProjInfoChanged is not raised.
                dlg.DoSerialize();
                ReloadPipellineFromProject();
                FireProjInfoChanged();
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(ex.Message);
            }
        }

        public event EventHandler ProjInfoChanged;

        /// <summary>
        /// The sender passed to handlers is the model info, not this control.
        /// </summary>
        private void FireProjInfoChanged()
        {
            if (ProjInfoChanged != null)
                ProjInfoChanged(_mi, new EventArgs());
        }
        #region Сохранить как шаблон
        private void pbSave2Template_Click(object sender, EventArgs e)
        {
            saveFileDialog.Filter               = nmMUISupportForm.nmProjSettings_dlgModelNew_SSHScenarioProfileFileFilter;
            saveFileDialog.InitialDirectory     = nmGetAdditionalFilePath.GetLocalSSHScriptsPresetsFolder();
            // For example, a pipeline named "deploy" is offered as "deploy.sshs" in the presets
            // folder.
            saveFileDialog.FileName             = _scriptPippeline.Name + ".sshs";
            if (DialogResult.OK != saveFileDialog.ShowDialog(this))
                return;
            // File.WriteAllText replaces any existing file at the chosen path.
            File.WriteAllText(saveFileDialog.FileName, _scriptPippeline.WriteToXElement().ToString());
        }
        #endregion Сохранить как шаблон

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Re-enables ReinitWebControlContent once the browser has finished loading the current
            // HTML.
            _IsLoading = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Russian and English texts set here are defaults; InitTextValuesnmProjSettings
        /// overrides most of them in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(nmSSHBaseControl));
            ListViewGroup listViewGroup1 = new ListViewGroup("Systems", HorizontalAlignment.Left);
            ListViewGroup listViewGroup2 = new ListViewGroup("Users", HorizontalAlignment.Left);
            this.pbEditScript = new Button();
            this.pbSave2Template = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.pnlWebBrowserPanel = new Panel();
            this.webBrowser = new WebBrowser();
            this.panel2 = new Panel();
            this.lvCommonVariables = new ListView();
            this.chName = new ColumnHeader();
            this.chDefaultVal = new ColumnHeader();
            this.label1 = new Label();
            this.panel1 = new Panel();
            this.groupBox1 = new GroupBox();
            this.tbScenarioDesc = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.tbScenarioName = new TextBox();
            this.pnlWebBrowserPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbEditScript
            // 
            this.pbEditScript.Image = ((Image)(resources.GetObject("pbEditScript.Image")));
            this.pbEditScript.Location = new Point(9, 100);
            this.pbEditScript.Margin = new Padding(4, 5, 4, 5);
            this.pbEditScript.Name = "pbEditScript";
            this.pbEditScript.Size = new Size(204, 43);
            this.pbEditScript.TabIndex = 0;
            this.pbEditScript.Text = "Редактировать ...";
            this.pbEditScript.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.pbEditScript.UseVisualStyleBackColor = true;
            this.pbEditScript.Click += new EventHandler(this.pbEdit_Click);
            // 
            // pbSave2Template
            // 
            this.pbSave2Template.Image = ((Image)(resources.GetObject("pbSave2Template.Image")));
            this.pbSave2Template.Location = new Point(222, 100);
            this.pbSave2Template.Margin = new Padding(4, 5, 4, 5);
            this.pbSave2Template.Name = "pbSave2Template";
            this.pbSave2Template.Size = new Size(258, 43);
            this.pbSave2Template.TabIndex = 3;
            this.pbSave2Template.Text = "Сохранить как шаблон...";
            this.pbSave2Template.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.pbSave2Template.UseVisualStyleBackColor = true;
            this.pbSave2Template.Click += new EventHandler(this.pbSave2Template_Click);
            // 
            // pnlWebBrowserPanel
            // 
            this.pnlWebBrowserPanel.Controls.Add(this.webBrowser);
            this.pnlWebBrowserPanel.Controls.Add(this.panel2);
            this.pnlWebBrowserPanel.Dock = DockStyle.Fill;
            this.pnlWebBrowserPanel.Location = new Point(0, 152);
            this.pnlWebBrowserPanel.Margin = new Padding(4, 5, 4, 5);
            this.pnlWebBrowserPanel.Name = "pnlWebBrowserPanel";
            this.pnlWebBrowserPanel.Size = new Size(1008, 734);
            this.pnlWebBrowserPanel.TabIndex = 5;
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.Margin = new Padding(4, 5, 4, 5);
            this.webBrowser.MinimumSize = new Size(30, 31);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(458, 734);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvCommonVariables);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new Point(458, 0);
            this.panel2.Margin = new Padding(4, 5, 4, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(550, 734);
            this.panel2.TabIndex = 2;
            // 
            // lvCommonVariables
            // 
            this.lvCommonVariables.Columns.AddRange(new ColumnHeader[] {
            this.chName,
            this.chDefaultVal});
            this.lvCommonVariables.Dock = DockStyle.Fill;
            this.lvCommonVariables.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvCommonVariables.FullRowSelect = true;
            listViewGroup1.Header = "Systems";
            listViewGroup1.Name = "lvgSystemVars";
            listViewGroup2.Header = "Users";
            listViewGroup2.Name = "lvgUserVars";
            this.lvCommonVariables.Groups.AddRange(new ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.lvCommonVariables.Location = new Point(0, 48);
            this.lvCommonVariables.Margin = new Padding(4, 5, 4, 5);
            this.lvCommonVariables.Name = "lvCommonVariables";
            this.lvCommonVariables.Size = new Size(550, 686);
            this.lvCommonVariables.TabIndex = 5;
            this.lvCommonVariables.UseCompatibleStateImageBehavior = false;
            this.lvCommonVariables.View = View.Details;
            // 
            // chName
            // 
            this.chName.Text = "Имя";
            this.chName.Width = 184;
            // 
            // chDefaultVal
            // 
            this.chDefaultVal.Text = "Значение";
            this.chDefaultVal.Width = 156;
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Top;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = SystemColors.ControlDarkDark;
            this.label1.Location = new Point(0, 0);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(550, 48);
            this.label1.TabIndex = 4;
            this.label1.Text = "Общие переменные";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1008, 152);
            this.panel1.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbScenarioDesc);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbScenarioName);
            this.groupBox1.Controls.Add(this.pbEditScript);
            this.groupBox1.Controls.Add(this.pbSave2Template);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Margin = new Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(4, 5, 4, 5);
            this.groupBox1.Size = new Size(1008, 152);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Сценарий SSH";
            // 
            // tbScenarioDesc
            // 
            this.tbScenarioDesc.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tbScenarioDesc.BackColor = Color.WhiteSmoke;
            this.tbScenarioDesc.BorderStyle = BorderStyle.FixedSingle;
            this.tbScenarioDesc.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.tbScenarioDesc.ForeColor = Color.DimGray;
            this.tbScenarioDesc.Location = new Point(342, 29);
            this.tbScenarioDesc.Margin = new Padding(4, 5, 4, 5);
            this.tbScenarioDesc.Multiline = true;
            this.tbScenarioDesc.Name = "tbScenarioDesc";
            this.tbScenarioDesc.Size = new Size(656, 60);
            this.tbScenarioDesc.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.label2.ForeColor = Color.Gray;
            this.label2.Location = new Point(8, 34);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 23);
            this.label2.TabIndex = 8;
            this.label2.Text = "Name:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.label3.ForeColor = Color.Gray;
            this.label3.Location = new Point(237, 34);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(100, 23);
            this.label3.TabIndex = 10;
            this.label3.Text = "Description:";
            // 
            // tbScenarioName
            // 
            this.tbScenarioName.BackColor = Color.WhiteSmoke;
            this.tbScenarioName.BorderStyle = BorderStyle.None;
            this.tbScenarioName.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.tbScenarioName.ForeColor = Color.DimGray;
            this.tbScenarioName.Location = new Point(64, 29);
            this.tbScenarioName.Margin = new Padding(4, 5, 4, 5);
            this.tbScenarioName.Name = "tbScenarioName";
            this.tbScenarioName.ReadOnly = true;
            this.tbScenarioName.Size = new Size(175, 26);
            this.tbScenarioName.TabIndex = 9;
            // 
            // nmSSHBaseControl
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlWebBrowserPanel);
            this.Controls.Add(this.panel1);
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "nmSSHBaseControl";
            this.Size = new Size(1008, 886);
            this.pnlWebBrowserPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
