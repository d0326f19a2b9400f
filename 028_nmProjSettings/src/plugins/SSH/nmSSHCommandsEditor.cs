/*
 * Edits an SSH scenario held in a model's custom properties: a name, a description, an ordered
 * list of steps (scripts or file transfers) and a dictionary of common variables. FillUI loads or
 * creates the pipeline object, then rebuilds the variables list and one tab per step; every later
 * handler edits that same pipeline object and its tabs together, so that tab index N always shows
 * StepsList[N]. Each tab's Tag holds its step editor control, and the handlers reach the step
 * through it. DoSerialize writes the pipeline back to the model as an XML string. ProjInfoUpdate
 * must come before FillUI when the model has no stored scenario, and FillUI must come before
 * DoSerialize or any toolbar action.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmShared;
using nmProjInfo;
using nmMUI;
using nmSharedConst;

namespace nmProjSettings.plugins.SSH
{
    public partial class nmSSHCommandsEditor : UserControl
    {
        /// <summary>
        /// Project info passed in by ProjInfoUpdate; FillUI reads its Connections only when it has
        /// to build a new pipeline.
        /// </summary>
        nmProjInfoCls _ProjInfo;

        // Скрипт ssh
        nmShared.sshScriptPippeline _scriptPippeline;

        /// <summary>
        /// Model whose custom properties supply the stored scenario and work paths, and receive the
        /// XML again in DoSerialize; null until FillUI gets a non-null model.
        /// </summary>
        nmModelInfo _mi;

        /// <summary>
        /// The order matters: InitTextValuesnmProjSettings writes to controls that only exist after
        /// InitializeComponent has run.
        /// </summary>
        public nmSSHCommandsEditor()
        {
            InitializeComponent();
            InitTextValuesnmProjSettings();
        }

        /// <summary>
        /// Replaces the designer's fixed captions and tooltips with the localized strings from
        /// nmMUISupportForm, control by control.
        /// </summary>
        private void InitTextValuesnmProjSettings()
        {
            label4.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_Label_label4_Text;
            label1.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_Label_label1_Text;

            label3.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_Label_label3_Text;
            label2.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_Label_label2_Text;

            tsbDeleteStep.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbDeleteStep_Text;
            tsbDeleteStep.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbDeleteStep_ToolTipText;

            tsbHelpStep.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbHelpStep_Text;
            tsbHelpStep.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbHelpStep_ToolTipText;

            chName.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ColumnHeader_chName_Text;
            chDefaultVal.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ColumnHeader_chDefaultVal_Text;

            tsbAddVar.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbAddVar_Text;
            tsbAddVar.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbAddVar_ToolTipText;

            tsbDeleteVar.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbDeleteVar_Text;
            tsbDeleteVar.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbDeleteVar_ToolTipText;

            tsbHelpVaR.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbHelpVaR_Text;
            tsbHelpVaR.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbHelpVaR_ToolTipText;

            tsbAddScript.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripDropDownButton_tsbAddScript_Text;
            tsbAddScript.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripDropDownButton_tsbAddScript_ToolTipText;
            commonToolStripMenuItem.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_commonToolStripMenuItem_Text;
            commonToolStripMenuItem.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_commonToolStripMenuItem_ToolTipText;
            statusToolStripMenuItem.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_statusToolStripMenuItem_Text;
            statusToolStripMenuItem.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_statusToolStripMenuItem_ToolTipText;
            terminateToolStripMenuItem.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_terminateToolStripMenuItem_Text;
            terminateToolStripMenuItem.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_terminateToolStripMenuItem_ToolTipText;

            tsbSettings.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbSettings_Text;
            tsbSettings.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbSettings_ToolTipText;

            uploadToolStripMenuItem.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_uploadToolStripMenuItem_Text;
            uploadToolStripMenuItem.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_uploadToolStripMenuItem_ToolTipText;
            downloadToolStripMenuItem.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_downloadToolStripMenuItem_Text;
            downloadToolStripMenuItem.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripMenuItem_downloadToolStripMenuItem_ToolTipText;

            tsbVarProp.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbVarProp_Text;
            tsbVarProp.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbVarProp_ToolTipText;

            tsbMoveLeft.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbMoveLeft_Text;
            tsbMoveLeft.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbMoveLeft_ToolTipText;
            tsbMoveRight.Text = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbMoveRight_Text;
            tsbMoveRight.ToolTipText = nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_ToolStripButton_tsbMoveRight_ToolTipText;

        }

        /// <summary>
        /// Shows the help text for the steps area in a modal information box owned by this control.
        /// </summary>
        private void tsbHelpStep_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_help1, nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_help1_caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows the help text for the common variables area in the same way.
        /// </summary>
        private void tsbHelpVaR_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_help2, nmMUISupportForm.nmProjSettings_plugins_SSH_nmSSHCommandsEditor_help2_caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


        /// <summary>
        /// Only keeps the reference; the ref parameter is read and never reassigned.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _ProjInfo = nmpiProj;
        }
        /// <summary>
        /// Saves only the editor on the selected tab, and only when that tab holds a script editor;
        /// file tabs are skipped. The count check first returns when there are no tabs, so
        /// SelectedTab is not read on an empty control.
        /// </summary>
        public void Save()
        {
            if (tabSSHSteps.TabCount <= 0)
                return;

            if(tabSSHSteps.SelectedTab.Tag is nmSSHScriptEditor)
            {
                ((nmSSHScriptEditor)(tabSSHSteps.SelectedTab.Tag)).Save();
            }
        }
        /// <summary>
        /// Like Save, but walks all tabs; tabs whose Tag is not a script editor are passed over.
        /// </summary>
        public void SaveAll()
        {
            if (tabSSHSteps.TabCount <= 0)
                return;

            foreach (TabPage tab in tabSSHSteps.TabPages)
            {
                if (tab.Tag is nmSSHScriptEditor)
                {
                    ((nmSSHScriptEditor)(tab.Tag)).Save();
                }
            }
        }
        /// <summary>
        /// Gives true when there are no tabs or every script editor reports that it is saved, and
        /// false at the first one that is not; file tabs never affect the result.
        /// </summary>
        public bool IsAllScriptSaved()
        {
            if (tabSSHSteps.TabCount <= 0)
                return true;

            foreach (TabPage tab in tabSSHSteps.TabPages)
            {
                if (tab.Tag is nmSSHScriptEditor && !((nmSSHScriptEditor)(tab.Tag)).IsScriptSaved())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null model leaves all state as it was. When the model holds stored XML the pipeline is
        /// parsed from it; otherwise a new pipeline is built from the model's connection entry in
        /// _ProjInfo, which needs ProjInfoUpdate to have run first.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            if (mi == null)
                return;
            _mi = mi;

            // сценарий
            if (_mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out nmModelInfo.CustomProperty prop))
            {
                // prop.value is the XML string that DoSerialize stores under the same key.
                _scriptPippeline = sshScriptPippeline.CreateFromXmlString(prop.value);
            }
            else
            {
                // The connection entry must be a lornetroSSHCommandConnectionInfo, or the cast
                // throws InvalidCastException.
                nmShared.lornetroSSHCommandConnectionInfo sshcci = (lornetroSSHCommandConnectionInfo)_ProjInfo.Connections[_mi.connectionSettingsUID];

                // A new pipeline starts from the connection settings alone; name, description and
                // steps come later from the user.
                _scriptPippeline = new nmShared.sshScriptPippeline(sshcci); 
            }
            // System variables are created first and the two work paths are then written over
            // them, so both values come from the model on every load, including pipelines parsed
            // from XML.
            sshScriptPippeline.CreateSystemVariables(_scriptPippeline);
            _scriptPippeline.CommonVariables[nmCustomPropertiesNames.csRemoteWorkPath] = _mi.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
            _scriptPippeline.CommonVariables[nmCustomPropertiesNames.csLocalWorkPath] = _mi.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
            // общие переменные


            tbScenarioName.Text = _scriptPippeline.Name;
            // The two text boxes are read back only in DoSerialize, so edits there stay outside
            // the pipeline until then.
            tbScenarioDesc.Text = _scriptPippeline.Desc;
            // Variables are drawn before steps; at this point the old tabs may still exist and get
            // recolored, and UpdateStepsGUI then replaces them.
            UpdateCommonVarGui();
            // Rebuilding tabs selects each new tab in turn, so the last step ends up selected; the
            // next lines move the selection back to the first step.
            UpdateStepsGUI();
            if (tabSSHSteps.TabCount>0)
                tabSSHSteps.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies the name and description from the text boxes into the pipeline, then stores the
        /// whole pipeline as XML text in the model. The existing entry's value is overwritten;
        /// otherwise a new entry is added with false as its first argument.
        /// </summary>
        public void DoSerialize()
        {
            _scriptPippeline.Name = tbScenarioName.Text;
            _scriptPippeline.Desc = tbScenarioDesc.Text;

            if (_mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csSSHXMLTask))
            {
                _mi.CustomProperties[nmCustomPropertiesNames.csSSHXMLTask].value = _scriptPippeline.WriteToXElement().ToString();
            }
            else
            {
                _mi.CustomProperties.Add(nmCustomPropertiesNames.csSSHXMLTask, new nmModelInfo.CustomProperty(false, _scriptPippeline.WriteToXElement().ToString()));
            }

        }

        /// <summary>
        /// A cancelled dialog changes nothing.
        /// </summary>
        private void tsbAddVar_Click(object sender, EventArgs e)
        {
            nmVariableEdit varDlg = new nmVariableEdit();
            if (DialogResult.OK != varDlg.ShowDialog(this))
                return;

            // A name that is already in the dictionary, system or user, is dropped without any
            // message, so an existing value is never replaced here; tsbVarProp is the way to
            // change a value.
            if (_scriptPippeline.CommonVariables.ContainsKey(varDlg.VarName))
                return;
            _scriptPippeline.CommonVariables.Add(varDlg.VarName, varDlg.VarValue);
            UpdateCommonVarGui();
        }

        private void tsbDeleteVar_Click(object sender, EventArgs e)
        {
            // Names are gathered from the selection before anything is removed, and the list is
            // redrawn once after all removals.
            List<string> sel = new List<string>();
            foreach (ListViewItem item in lvCommonVariables.SelectedItems)
            {
                sel.Add(item.Text);
            }

            foreach (var se in sel)
            {
                _scriptPippeline.CommonVariables.Remove(se);
            }
            UpdateCommonVarGui();
        }
        /// <summary>
        /// Redraws the variable list from the dictionary, one row per entry: the name in dark
        /// green, the value bold in dim gray. Each row's Tag keeps its KeyValuePair, which the
        /// edit, drag and double-click handlers read back.
        /// </summary>
        private void UpdateCommonVarGui()
        {
            lvCommonVariables.BeginUpdate();
            // Clearing drops the selection too, so the button check below disables the edit and
            // delete buttons after each redraw.
            lvCommonVariables.Items.Clear();

            Color vald = Color.DarkGreen;
            foreach (KeyValuePair<string,string> val in _scriptPippeline.CommonVariables)
            {
                var item = lvCommonVariables.Items.Add(val.Key);
                item.ForeColor = vald;
                item.Tag = val;
                // Without this the value cell would take the row's green color and font instead of
                // its own.
                item.UseItemStyleForSubItems = false;
                // Groups[0] and Groups[1] are the Systems and Users groups in the order the
                // designer adds them.
                if (sshScriptPippeline.IsSystemVariable(val.Key))
                    item.Group = lvCommonVariables.Groups[0];
                else
                    item.Group = lvCommonVariables.Groups[1];
                var sub = item.SubItems.Add(val.Value);
                sub.ForeColor = Color.DimGray;
                sub.Font = new Font(sub.Font, FontStyle.Bold);
            }
            lvCommonVariables.EndUpdate();
            ReEnabledDeleteVarButton();

            // After the list, every open script editor is told to recolor its variables, so a
            // change here shows in the scripts as well; file tabs are skipped.
            if(tabSSHSteps.TabCount == 0 )
            { 
                return;
            }  
            foreach (TabPage tab in tabSSHSteps.TabPages)
            {
                if (tab.Tag is nmSSHScriptEditor)
                {
                    ((nmSSHScriptEditor)(tab.Tag)).RecolorVars();
                }
            }
        }





        /// <summary>
        /// Makes the tab for a script step with a new script editor, stores the editor in the tab's
        /// Tag for the other handlers, hands it the step and the shared pipeline, and appends the
        /// tab so it sits at the same index as the step in StepsList.
        /// </summary>
        private void AddScriptTab(sshScript script)
        {
            TabPage newTab = new TabPage(script.StepName);
            nmSSHScriptEditor uc = new nmSSHScriptEditor();
            newTab.Tag = uc;
            uc.Dock = DockStyle.Fill;
            newTab.Controls.Add(uc);
            uc.Script = script;
            uc.Engine = this._scriptPippeline;
            tabSSHSteps.SuspendLayout();
            tabSSHSteps.TabPages.Add(newTab);
            tabSSHSteps.ResumeLayout();
            // Selecting the tab raises SelectedIndexChanged, which updates the move buttons.
            tabSSHSteps.SelectTab(newTab);
            uc.RecolorVars();
            // With at least one tab there is always a step to rename or delete, so both buttons
            // are enabled.
            tsbSettings.Enabled = tsbDeleteStep.Enabled = tabSSHSteps.TabCount > 0;
        }


        /// <summary>
        /// Asks for a name and description, builds a script step and appends it to the end of
        /// StepsList and to the end of the tabs, keeping both in the same order. bIsStatus sets
        /// checkReturnValue and bIsTerminate sets runIfCloseApp; the menu handlers below pass at
        /// most one of them as true.
        /// </summary>
        private void AddScript(bool bIsStatus, bool bIsTerminate)
        {
            nmInputName newName = new nmInputName();
            newName.UseTypeName = nmMUISupportForm.nmProjSettings_plugins_SSH_nmInputName_script;
            if (DialogResult.OK != newName.ShowDialog(this))
            {
                // A cancelled dialog adds nothing.
                return;
            }

            sshScript script = new sshScript();
            script.StepName = newName.StepName;
            script.StepDesc = newName.StepDesc;
            script.checkReturnValue = bIsStatus;
            script.repeatReturnValue = "";
            script.runIfCloseApp = bIsTerminate;

            _scriptPippeline.StepsList.Add(script);

            AddScriptTab(script);
        }

        /// <summary>
        /// Drops all tabs and makes one for each step in list order: StepType "script" gives a
        /// script editor tab and "file" gives a file tab. The casts rely on those two strings
        /// matching the concrete types sshScript and sftpFileClient.
        /// </summary>
        private void UpdateStepsGUI()
        {
            tabSSHSteps.TabPages.Clear();
            foreach (nmShared.IScriptPippelineStep step in _scriptPippeline.StepsList)
            {
                if (step.StepType == "script")
                {
                    nmShared.sshScript script = (nmShared.sshScript)step;
                    AddScriptTab(script);
                }

                if (step.StepType == "file")
                {
                    nmShared.sftpFileClient file = (nmShared.sftpFileClient)step;
                    FileWorksAddTab(file);
                }

            }
        }

        /// <summary>
        /// Removes the selected step from StepsList and its tab from the control. The button is
        /// enabled only while there is at least one tab, so a selected tab is there to delete.
        /// </summary>
        private void tsbDeleteStep_Click(object sender, EventArgs e)
        {
            if (tabSSHSteps.SelectedTab.Tag is nmSSHScriptEditor)
            {
                 nmSSHScriptEditor se = (nmSSHScriptEditor)tabSSHSteps.SelectedTab.Tag;
                 _scriptPippeline.StepsList.Remove(se.Script);
            }
            if (tabSSHSteps.SelectedTab.Tag is nmSSHFile)
            {
                 nmSSHFile sf = (nmSSHFile)tabSSHSteps.SelectedTab.Tag;
                _scriptPippeline.StepsList.Remove(sf.File);
            }
            tabSSHSteps.SuspendLayout();
            tabSSHSteps.TabPages.Remove(tabSSHSteps.SelectedTab);
            tabSSHSteps.ResumeLayout();
            // Deleting the last tab disables rename and delete again.
            tsbSettings.Enabled = tsbDeleteStep.Enabled = tabSSHSteps.TabCount > 0;

        }

        /// <summary>
        /// Same as AddScriptTab but for a file step; a file tab gets no pipeline reference and no
        /// recoloring.
        /// </summary>
        private void FileWorksAddTab(sftpFileClient file)
        {
            TabPage newTab = new TabPage(file.StepName);
            nmSSHFile uc = new nmSSHFile();
            newTab.Tag = uc;
            uc.Dock = DockStyle.Fill;
            newTab.Controls.Add(uc);
            uc.File = file;
            tabSSHSteps.SuspendLayout();
            tabSSHSteps.TabPages.Add(newTab);
            tabSSHSteps.ResumeLayout();
            tabSSHSteps.SelectTab(newTab);

            tsbSettings.Enabled = tsbDeleteStep.Enabled = tabSSHSteps.TabCount > 0;
        }

        /// <summary>
        /// Asks for a name and description and appends a file step with the given direction to the
        /// end of both StepsList and the tabs. The menu handlers pass 0 for upload and 1 for
        /// download.
        /// </summary>
        private void FileWorks(int iDirection)
        {
            nmInputName newName = new nmInputName();
            newName.UseTypeName = nmMUISupportForm.nmProjSettings_plugins_SSH_nmInputName_stage;
            if (DialogResult.OK != newName.ShowDialog(this))
            {
                return;
            }

            sftpFileClient file = new sftpFileClient();
            file.StepName = newName.StepName;
            file.StepDesc = newName.StepDesc;
            file.direction = iDirection;

            _scriptPippeline.StepsList.Add(file);

            FileWorksAddTab(file);
        }

        private void commonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddScript(false, false);
        }

        private void statusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddScript(true, false);
        }

        private void terminateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddScript(false, true);
        }



        private void uploadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileWorks(0);
        }

        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileWorks(1);
        }

        /// <summary>
        /// Opens the name dialog filled with the selected step's name and description; on OK it
        /// writes both back and sets the tab caption to the new name, and on cancel it leaves
        /// everything unchanged. Reassigning Script or File to itself runs the editor's property
        /// setter again with the changed step.
        /// </summary>
        private void tsbSettings_Click(object sender, EventArgs e)
        {
            nmInputName newName = new nmInputName();
            if (tabSSHSteps.SelectedTab.Tag is nmSSHScriptEditor)
            {
                nmSSHScriptEditor se = (nmSSHScriptEditor)tabSSHSteps.SelectedTab.Tag;
                newName.UseTypeName = nmMUISupportForm.nmProjSettings_plugins_SSH_nmInputName_script;
                newName.StepName = se.Script.StepName; 
                newName.StepDesc = se.Script.StepDesc;
                if (DialogResult.OK != newName.ShowDialog(this))
                {
                    return;
                }
                tabSSHSteps.SelectedTab.Text = se.Script.StepName = newName.StepName;
                se.Script.StepDesc = newName.StepDesc;
                se.Script = se.Script;
            }
            if (tabSSHSteps.SelectedTab.Tag is nmSSHFile)
            {
                nmSSHFile sf = (nmSSHFile)tabSSHSteps.SelectedTab.Tag;
                newName.UseTypeName = nmMUISupportForm.nmProjSettings_plugins_SSH_nmInputName_stage;
                newName.StepName = sf.File.StepName;
                newName.StepDesc = sf.File.StepDesc;
                if (DialogResult.OK != newName.ShowDialog(this))
                {
                    return;
                }
                tabSSHSteps.SelectedTab.Text = sf.File.StepName = newName.StepName;
                sf.File.StepDesc = newName.StepDesc;
                sf.File = sf.File;
            }
        }

        /// <summary>
        /// Edit and delete are enabled only when something is selected and the first selected row
        /// is not a system variable. For example, with only a row from the Systems group selected
        /// both stay disabled, and with a Users row selected both are enabled.
        /// </summary>
        private void ReEnabledDeleteVarButton()
        {
            tsbVarProp.Enabled = tsbDeleteVar.Enabled = lvCommonVariables.SelectedItems != null && lvCommonVariables.SelectedItems.Count > 0
                && !nmShared.sshScriptPippeline.IsSystemVariable(lvCommonVariables.SelectedItems[0].Text);
        }

        private void lvCommonVariables_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ReEnabledDeleteVarButton();
        }

        private void lvCommonVariables_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Edits the first selected row. The button is enabled only when a non-system row is
        /// selected, so SelectedItems[0] exists. The dialog is put in change mode with the current
        /// name and value, and on OK only the value in the dictionary is replaced.
        /// </summary>
        private void tsbVarProp_Click(object sender, EventArgs e)
        {
            KeyValuePair<string, string> inVal = (KeyValuePair<string, string>)lvCommonVariables.SelectedItems[0].Tag;
            nmVariableEdit varDlg = new nmVariableEdit();
            varDlg.IsChangeValue = true;
            varDlg.VarName = inVal.Key;
            varDlg.VarValue = inVal.Value;
            if (DialogResult.OK != varDlg.ShowDialog(this))
                return;

            _scriptPippeline.CommonVariables[inVal.Key] = varDlg.VarValue;
            UpdateCommonVarGui();
        }

        private void tsbAddScript_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Swaps the selected step with the one before it in StepsList and in the tabs, so both
        /// lists keep the same order. For example, with SelectedIndex 2, StepsList[2] and
        /// StepsList[1] trade places, the same two tabs trade places, and the selection moves to
        /// index 1. An index of 0 or -1 returns at once.
        /// </summary>
        private void tsbMoveLeft_Click(object sender, EventArgs e)
        {
            int iSel = tabSSHSteps.SelectedIndex;
            if (iSel <= 0)
                return;

            nmShared.IScriptPippelineStep tmp = _scriptPippeline.StepsList[iSel];
            _scriptPippeline.StepsList[iSel] = _scriptPippeline.StepsList[iSel - 1];
            _scriptPippeline.StepsList[iSel - 1] = tmp;

            tabSSHSteps.SuspendLayout();
            TabPage tmp1 = tabSSHSteps.TabPages[iSel];
            tabSSHSteps.TabPages[iSel] = tabSSHSteps.TabPages[iSel - 1];
            tabSSHSteps.TabPages[iSel - 1] = tmp1;
            tabSSHSteps.ResumeLayout();
            // Refresh repaints the tab headers right away after the swap.
            tabSSHSteps.Refresh();
            tabSSHSteps.SelectedIndex = iSel - 1;


            ReenableMoveButtons();
        }

        /// <summary>
        /// Mirror of tsbMoveLeft: with four tabs and SelectedIndex 1, steps and tabs 1 and 2 trade
        /// places and the selection moves to 2. The last index, or -1 when nothing is selected,
        /// returns at once.
        /// </summary>
        private void tsbMoveRight_Click(object sender, EventArgs e)
        {
            int iSel = tabSSHSteps.SelectedIndex;
            if (iSel < 0 || iSel >= tabSSHSteps.TabCount - 1)
                return;

            nmShared.IScriptPippelineStep tmp = _scriptPippeline.StepsList[iSel];
            _scriptPippeline.StepsList[iSel] = _scriptPippeline.StepsList[iSel + 1];
            _scriptPippeline.StepsList[iSel + 1] = tmp;

            tabSSHSteps.SuspendLayout();
            TabPage tmp1 = tabSSHSteps.TabPages[iSel];
            tabSSHSteps.TabPages[iSel] = tabSSHSteps.TabPages[iSel + 1];
            tabSSHSteps.TabPages[iSel + 1] = tmp1;
            tabSSHSteps.ResumeLayout();
            tabSSHSteps.Refresh();
            tabSSHSteps.SelectedIndex = iSel + 1;


            ReenableMoveButtons();
        }

        /// <summary>
        /// Left is disabled only on the first tab and right only on the last one. With no tabs
        /// SelectedIndex is -1 and TabCount - 1 is -1, so left stays enabled and right is disabled;
        /// the left handler's own index check then does nothing.
        /// </summary>
        private void ReenableMoveButtons()
        {
            int si = tabSSHSteps.SelectedIndex;
            tsbMoveLeft.Enabled = si != 0;
            tsbMoveRight.Enabled = si != tabSSHSteps.TabCount - 1;
        }

        private void tabSSHSteps_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReenableMoveButtons();
        }

        /// <summary>
        /// The drag carries just the variable's name as a string and allows only a copy.
        /// </summary>
        private void lvCommonVariables_ItemDrag(object sender, ItemDragEventArgs e)
        {
            KeyValuePair<string, string> inVal = (KeyValuePair<string, string>)((ListViewItem)e.Item).Tag;
            DoDragDrop(inVal.Key, DragDropEffects.Copy);
        }

        /// <summary>
        /// Double-click sends the first selected variable's name to the current step's editor
        /// through AddVariable, for either a script tab or a file tab. Nothing happens when no row
        /// or no tab is selected.
        /// </summary>
        private void lvCommonVariables_DoubleClick(object sender, EventArgs e)
        {
            if (lvCommonVariables.SelectedItems == null || lvCommonVariables.SelectedItems.Count <= 0)
                return;

            if (tabSSHSteps.SelectedTab == null)
                return;

            KeyValuePair<string, string> inVal = (KeyValuePair<string, string>)lvCommonVariables.SelectedItems[0].Tag;

            if (tabSSHSteps.SelectedTab.Tag is nmSSHScriptEditor)
            {
                ((nmSSHScriptEditor)(tabSSHSteps.SelectedTab.Tag)).AddVariable(inVal.Key);
            }
            if (tabSSHSteps.SelectedTab.Tag is nmSSHFile)
            {
                ((nmSSHFile)(tabSSHSteps.SelectedTab.Tag)).AddVariable(inVal.Key);
            }
        }
    }
}
