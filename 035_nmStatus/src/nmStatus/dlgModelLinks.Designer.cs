using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using nmProjInfo;
using nmWinControls;
using nmGrid;
using nmGridProtocol;
using nmCore;

namespace nmStatus
{
    public class dlgModelLinks : nmForm
    {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private nmProjSettings.iosoModelLinksWithBtnsCtl modelLinks;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.modelLinks = new nmProjSettings.iosoModelLinksWithBtnsCtl();
            this.SuspendLayout();
            // 
            // modelLinks
            // 
            this.modelLinks.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinks.CurrentItemId = ((uint)(0u));
            this.modelLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinks.Location = new System.Drawing.Point(0, 0);
            this.modelLinks.Name = "modelLinks";
            this.modelLinks.Padding = new System.Windows.Forms.Padding(4);
            this.modelLinks.ProjInfo = null;
            this.modelLinks.ReadOnlyProjSettings = true;
            this.modelLinks.Size = new System.Drawing.Size(1061, 419);
            this.modelLinks.TabIndex = 2;
            this.modelLinks.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.modelLinks_ProjParamCalcNeed);
            this.modelLinks.AfterProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerAfterProjParamCalc(this.modelLinks_AfterProjParamCalc);
            // 
            // dlgModelLinks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1061, 419);
            this.Controls.Add(this.modelLinks);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgModelLinks";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Calculation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgModelLinks_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        public dlgModelLinks()
        {
            InitializeComponent();
        }
        public nmProjInfoCls ProjInfo
        {
            get
            {
                return this.modelLinks.ProjInfo;
            }
            set
            {
                this.modelLinks.ProjInfo = value;
            }
        }
        public nmModelInfo Model
        {
            get
            {
                return this.modelLinks.Model;
            }
        }
        public void SetData(nmModelInfo m)
        {
            this.modelLinks.SetData(m);
        }
        public void SetData(nmModelInfo m, bool dropCachedValues)
        {
            this.modelLinks.SetData(m, dropCachedValues);
        }
        public void SetData(nmProjSettings.iosoModelDataTableCtl.Modes mode, nmModelInfo m, bool dropCachedValues)
        {
            this.modelLinks.SetData(mode, m, dropCachedValues);
        }
        public Dictionary<uint, object> CachedValues
        {
            get
            {
                return this.modelLinks.CachedValues;
            }
        }
        public void SetCachedValues(Dictionary<uint, object> values)
        {
            this.modelLinks.SetCachedValues(values, true);
        }
        public void ClearValues(bool clearCachedValues = false)
        {
            this.modelLinks.ClearValues(clearCachedValues);
        }
        public event nmProjSettings.EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;
        protected nmProjSettings.RunCoreResults RaiseProjParamCalcNeed(nmProjInfoCls projForParamCalc, out List<String> currentPointFilesTmpDirs)
        {
            currentPointFilesTmpDirs = null;
            if (ProjParamCalcNeed != null)
                return ProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
            else
                return nmProjSettings.RunCoreResults.Unexpected;
        }
        public event nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerAfterProjParamCalc AfterProjParamCalc;
        private void RaiseAfterProjParamCalc(nmProjInfoCls proj, bool success)
        {
            if (AfterProjParamCalc != null)
                AfterProjParamCalc(this, proj, success);
        }
        private void modelLinks_AfterProjParamCalc(object sender, nmProjInfoCls proj, bool success)
        {
            this.RaiseAfterProjParamCalc(proj, success);
        }
        private nmProjSettings.RunCoreResults modelLinks_ProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            return this.RaiseProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }
        private void dlgModelLinks_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (nmProjSettings.iosoModelLinksWithBtnsCtl.CalculateIsRunning)
            {
                nmMessageBox.ShowWarning("Еще идет расчет, передача файлов или освобождение ресурсов.");
                e.Cancel = true;
            }
        }
    }
}
