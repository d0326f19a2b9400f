/*
 * Shows an image button that opens a dialog of calculation-node statistics for the current task or
 * parametric study. Init stores the project, the mode and a starting call index. Each click hands
 * them to a dialog that is kept for reuse. When that dialog closes with OK, the call index it
 * reports is raised through CurrentCallIndexChanged.
 */
using nmMUI;
using nmProjInfo;
using System;
using System.Windows.Forms;

namespace nmGridProtocol {
    public class iosoCalcNodesInfoButton : UserControl {
        private int _currentCallIndex = -1;
        private dlgCalcNodesInfo _dlgCalcNodesInfo = null;
        private nmProjInfoCls _projInfo;
        private bool _isTask;
        private System.ComponentModel.IContainer components;
        private Button pbShow;
        private ToolTip toolTip;

        public iosoCalcNodesInfoButton() : base() {
            this.InitializeComponent();

            toolTip.SetToolTip(
                this.pbShow, nmMUISupportForm.nmGridProtocol_iosoCalcNodesInfoButton_pbShow_ToolTipText
            );
        }

        /// <summary>
        /// Инициализация для вызова диалогового окна статистики расчетных узлов
        /// </summary>
        /// <param name="projInfo">Информация о проекте</param>
        /// <param name="isTask">Задача True/Параметрика False</param>
        public void Init(nmProjInfoCls projInfo, bool isTask, int currentCallIndex) {
            // Init must run before the first click, because the click handler dereferences the
            // project stored here.
            _projInfo = projInfo;                
            _isTask = isTask;
            _currentCallIndex = currentCallIndex;
        }

        public int CurrentCallIndex {
            get { return _currentCallIndex; }
            set { _currentCallIndex = value; }
        }

        private void pbShow_Click(object sender, EventArgs e) {
            // The dialog is created on the first click and then reused, so its state and position
            // carry over between openings.
            if (null == _dlgCalcNodesInfo) 
                _dlgCalcNodesInfo = new dlgCalcNodesInfo();

            // In task mode the dialog gets the selected task's ID, or 0 when no task is selected.
            // Otherwise it gets the current parametric task ID.
            _dlgCalcNodesInfo.Init(
                _projInfo,
                _isTask ? 
                    (_projInfo.Tasks.SelectedExists ? _projInfo.Tasks.SelectedTask.ID : 0) :
                    _projInfo.idCurrentParamTask,
                _currentCallIndex,
                true
            );
            // Only an OK result raises the event, so a cancelled dialog leaves the owner's call
            // index untouched.
            if (DialogResult.OK == _dlgCalcNodesInfo.ShowDialog(this))
                RaiseCurrentCallIndexChanged(_dlgCalcNodesInfo.CurrentCallIndex);                
            // With a manual start position, later showings of the reused dialog use the location
            // it had when it was last closed instead of its initial placement.
            _dlgCalcNodesInfo.StartPosition = FormStartPosition.Manual;
        }

        public event CurrentCallIndexChangedEventHandler CurrentCallIndexChanged;
        private void RaiseCurrentCallIndexChanged(int callIndex) {
            if (null != CurrentCallIndexChanged)
                CurrentCallIndexChanged(this, callIndex);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (null != this.components))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pbShow = new Button();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // pbShow
            // 
            this.pbShow.Cursor = Cursors.Hand;
            this.pbShow.Dock = DockStyle.Fill;
            this.pbShow.FlatAppearance.BorderSize = 0;
            this.pbShow.FlatStyle = FlatStyle.Flat;
            this.pbShow.Image = Properties.Resources.statistic24;
            this.pbShow.Location = new System.Drawing.Point(0, 0);
            this.pbShow.Name = "pbShow";
            this.pbShow.Size = new System.Drawing.Size(25, 25);
            this.pbShow.TabIndex = 3;
            this.toolTip.SetToolTip(this.pbShow, "Показать статистику");
            this.pbShow.UseVisualStyleBackColor = true;
            this.pbShow.Click += new EventHandler(this.pbShow_Click);
            // 
            // iosoCalcNodesInfoButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pbShow);
            this.MaximumSize = new System.Drawing.Size(23, 23);
            this.MinimumSize = new System.Drawing.Size(25, 25);
            this.Name = "iosoCalcNodesInfoButton";
            this.Size = new System.Drawing.Size(25, 25);
            this.ResumeLayout(false);
        }
    }
}
