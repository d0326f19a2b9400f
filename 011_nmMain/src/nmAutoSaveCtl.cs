/*
 * Presents autosave settings as a user control: a check box that switches two numeric fields, a
 * count and a delay. The constructor builds the controls, then attaches context help strings and
 * keywords to the count field and the check box, and then replaces the designer captions with
 * localized texts. Toggling the check box, whether by the user or through AutoSave, runs
 * UpdateCtrls, which enables or disables both numeric fields together. Host code reads and writes
 * the settings only through EveryNum, Delay and AutoSave, and the numeric setters clamp low values
 * before they reach the controls.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using nmMUI;
using nmShared;

#endregion

namespace nmMain
{
    public class nmAutoSaveCtl : UserControl
    {
        #region Constructors

        public nmAutoSaveCtl()
        {
            InitializeComponent();

            InitTextValues();
            InitHelpTextValues();
        }
        #endregion


        private void InitTextValues()
        {
            // Help lookups resolve against the current language's path, which replaces the file
            // name the designer assigned to HelpNamespace.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

            helpProvider.SetHelpString(nudEveryVal, nmMUISupportHelp.nmMain_dlgAutoSave_NumericUpDown_nudEveryVal_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(nudEveryVal, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudEveryVal, nmMUISupportHelp.nmMain_dlgAutoSave_GroupBox_nudEveryVal_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(chbAutoSave, nmMUISupportHelp.nmMain_dlgAutoSave_CheckBox_chbAutoSave_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(chbAutoSave, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(chbAutoSave, nmMUISupportHelp.nmMain_dlgAutoSave_GroupBox_chbAutoSave_helpProvider_HelpKeyword);

        }

        private void InitHelpTextValues()
        {
            label1.Text = nmMUISupportForm.nmMain_dlgAutoSave_Label_label1_Text;
            nudEveryVal.Text = nmMUISupportForm.nmMain_dlgAutoSave_NumericUpDown_nudEveryVal_Text;
            chbAutoSave.Text = nmMUISupportForm.nmMain_dlgAutoSave_CheckBox_chbAutoSave_Text;
            label2.Text = nmMUISupportForm.nmMain_dlgAutoSave_Label_label2_Text;
            label3.Text = nmMUISupportForm.nmMain_dlgAutoSave_Label_label3_Text;

        }



        private void chbAutoSave_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCtrls();
        }

        private void UpdateCtrls()
        {
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudEveryVal, chbAutoSave.Checked);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudDelay, chbAutoSave.Checked);
        }


        #region Properties

        public int EveryNum
        {
            get => (int)nudEveryVal.Value;
            // Values of 1 or less become 1, matching the designer Minimum of 1, so 0 or -5 both
            // store 1. Values above the designer Maximum of 100000000 are not clamped here, and
            // NumericUpDown rejects them with ArgumentOutOfRangeException.
            set => nudEveryVal.Value = value <= 1 ? 1 : value;
        }


        public int Delay
        {
            get => (int)nudDelay.Value;
            // Negative values become 0, the control's default Minimum: -3 stores 0, while 15
            // passes through unchanged.
            set => nudDelay.Value = value <= 0 ? 0 : value;
        }

        public bool AutoSave
        {
            get => chbAutoSave.Checked;
            set
            {
                chbAutoSave.Checked = value;
                // UpdateCtrls is called directly because CheckedChanged does not fire when the new
                // value equals the current one. Nothing in the constructor applies the check box
                // state, so until this setter or a toggle runs, both fields stay enabled although
                // the box is unchecked.
                UpdateCtrls();
            }
        }

        #endregion



        #region Events

        #endregion

        #region Event handlers

        #endregion

        #region Overrides
        #endregion

        #region Designer stuff

        Label label3;
        Label label2;
        NumericUpDown nudDelay;
        Label label1;
        CheckBox chbAutoSave;
        NumericUpDown nudEveryVal;


        private IContainer components = null;
        private ToolTip toolTip;
        private HelpProvider helpProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.nudDelay = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chbAutoSave = new System.Windows.Forms.CheckBox();
            this.nudEveryVal = new System.Windows.Forms.NumericUpDown();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEveryVal)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(322, 71);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 30);
            this.label3.TabIndex = 14;
            this.label3.Text = "минут";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 71);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(247, 30);
            this.label2.TabIndex = 13;
            this.label2.Text = "но не ранее, чем через каждые:";
            // 
            // nudDelay
            // 
            this.nudDelay.Location = new System.Drawing.Point(255, 69);
            this.nudDelay.Margin = new System.Windows.Forms.Padding(4);
            this.nudDelay.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.Size = new System.Drawing.Size(59, 22);
            this.nudDelay.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(65, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(256, 30);
            this.label1.TabIndex = 11;
            this.label1.Text = "обращений к блоку моделей";
            // 
            // chbAutoSave
            // 
            this.chbAutoSave.Location = new System.Drawing.Point(0, 0);
            this.chbAutoSave.Margin = new System.Windows.Forms.Padding(4);
            this.chbAutoSave.Name = "chbAutoSave";
            this.chbAutoSave.Size = new System.Drawing.Size(416, 20);
            this.chbAutoSave.TabIndex = 9;
            this.chbAutoSave.Text = "Автосохранение в процессе счета через каждые:";
            this.chbAutoSave.CheckedChanged += new System.EventHandler(this.chbAutoSave_CheckedChanged);
            // 
            // nudEveryVal
            // 
            this.nudEveryVal.Location = new System.Drawing.Point(0, 32);
            this.nudEveryVal.Margin = new System.Windows.Forms.Padding(4);
            this.nudEveryVal.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudEveryVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudEveryVal.Name = "nudEveryVal";
            this.nudEveryVal.Size = new System.Drawing.Size(57, 22);
            this.nudEveryVal.TabIndex = 10;
            this.nudEveryVal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // nmAutoSaveCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudDelay);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chbAutoSave);
            this.Controls.Add(this.nudEveryVal);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmAutoSaveCtl";
            this.Size = new System.Drawing.Size(384, 112);
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEveryVal)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
