using System;
using System.Drawing;
using System.Timers;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace nmTextView
{
    public partial class nmTextViewer : System.Windows.Forms.UserControl, IMessageFilter
    {
        private Panel pnlMain;
        private HScrollBar scrollH;
        private VScrollBar scrollV;
        private Panel pnlCorner;
        private System.Timers.Timer timerMouse;
        private nmTextViewerPanel pnlText;
        private nmTextViewerPanel pnlLineNumbers;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.scrollH = new System.Windows.Forms.HScrollBar();
            this.scrollV = new System.Windows.Forms.VScrollBar();
            this.pnlCorner = new System.Windows.Forms.Panel();
            this.pnlText = new nmTextView.nmTextViewerPanel();
            this.timerMouse = new System.Timers.Timer();
            this.pnlLineNumbers = new nmTextView.nmTextViewerPanel();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerMouse)).BeginInit();
            this.SuspendLayout();
            //
            // pnlMain
            //
            this.pnlMain.Controls.Add(this.scrollH);
            this.pnlMain.Controls.Add(this.scrollV);
            this.pnlMain.Controls.Add(this.pnlCorner);
            this.pnlMain.Controls.Add(this.pnlText);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(42, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(377, 338);
            this.pnlMain.TabIndex = 0;
            //
            // scrollH
            //
            this.scrollH.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.scrollH.Enabled = false;
            this.scrollH.Location = new System.Drawing.Point(0, 320);
            this.scrollH.Name = "scrollH";
            this.scrollH.Size = new System.Drawing.Size(358, 18);
            this.scrollH.TabIndex = 5;
            this.scrollH.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollH_Scroll);
            //
            // scrollV
            //
            this.scrollV.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.scrollV.Enabled = false;
            this.scrollV.Location = new System.Drawing.Point(359, 0);
            this.scrollV.Name = "scrollV";
            this.scrollV.Size = new System.Drawing.Size(18, 319);
            this.scrollV.TabIndex = 4;
            this.scrollV.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollV_Scroll);
            //
            // pnlCorner
            //
            this.pnlCorner.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.pnlCorner.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCorner.Location = new System.Drawing.Point(359, 320);
            this.pnlCorner.Name = "pnlCorner";
            this.pnlCorner.Size = new System.Drawing.Size(18, 18);
            this.pnlCorner.TabIndex = 7;
            //
            // pnlText
            //
            this.pnlText.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.pnlText.BackColor = System.Drawing.SystemColors.Window;
            this.pnlText.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.pnlText.Location = new System.Drawing.Point(8, 0);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(351, 320);
            this.pnlText.TabIndex = 6;
            this.pnlText.VisibleChanged += new System.EventHandler(this.pnlText_VisibleChanged);
            this.pnlText.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlText_Paint);
            this.pnlText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlText_MouseDown);
            this.pnlText.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlText_MouseMove);
            this.pnlText.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlText_MouseUp);
            //
            // timerMouse
            //
            this.timerMouse.SynchronizingObject = this;
            this.timerMouse.Elapsed += new System.Timers.ElapsedEventHandler(this.timerMouse_Elapsed);
            //
            // pnlLineNumbers
            //
            this.pnlLineNumbers.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLineNumbers.Location = new System.Drawing.Point(0, 0);
            this.pnlLineNumbers.Name = "pnlLineNumbers";
            this.pnlLineNumbers.Size = new System.Drawing.Size(42, 338);
            this.pnlLineNumbers.TabIndex = 1;
            //
            // nmTextViewer
            //
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlLineNumbers);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "nmTextViewer";
            this.Size = new System.Drawing.Size(419, 338);
            this.Load += new System.EventHandler(this.nmTextViewer_Load);
            this.Enter += new System.EventHandler(this.nmTextViewer_Enter);
            this.Resize += new System.EventHandler(this.nmTextViewer_Resize);
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timerMouse)).EndInit();
            this.ResumeLayout(false);
        }        
    }
}
