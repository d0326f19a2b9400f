using System.Windows.Forms;
using nmCore;
using nmWinControls;
using nmProjInfo;
using iosoLog;



namespace nmMain
{
	partial class dlgConfirmAbnormalPoint : nmForm {
		private System.Windows.Forms.Button pbYes;
		private System.Windows.Forms.Button pbNo;
		private System.Windows.Forms.CheckBox cbxDontConfirmAgain;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.PictureBox picbWarningImg;
		private System.Windows.Forms.Label lblWrningMessage;
		private AxSHDocVw.AxWebBrowser wbMsg;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel pnlCbxBase;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.Panel panel10;
		private System.Windows.Forms.Panel pnlButtonsBase;
		private System.Windows.Forms.Panel panel12;
		private System.Windows.Forms.Panel panel13;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.Panel panel16;
		private System.Windows.Forms.Panel panel17;
		private System.Windows.Forms.Panel panel18;
		private System.Windows.Forms.Button pbRetry;
		private Panel panel19;
		private System.ComponentModel.IContainer components;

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgConfirmAbnormalPoint));
			this.pbYes = new System.Windows.Forms.Button();
			this.pbNo = new System.Windows.Forms.Button();
			this.cbxDontConfirmAgain = new System.Windows.Forms.CheckBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.wbMsg = new AxSHDocVw.AxWebBrowser();
			this.pbRetry = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.picbWarningImg = new System.Windows.Forms.PictureBox();
			this.lblWrningMessage = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.pnlCbxBase = new System.Windows.Forms.Panel();
			this.panel10 = new System.Windows.Forms.Panel();
			this.panel9 = new System.Windows.Forms.Panel();
			this.pnlButtonsBase = new System.Windows.Forms.Panel();
			this.panel16 = new System.Windows.Forms.Panel();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.panel15 = new System.Windows.Forms.Panel();
			this.panel19 = new System.Windows.Forms.Panel();
			this.panel13 = new System.Windows.Forms.Panel();
			this.panel12 = new System.Windows.Forms.Panel();
			this.panel17 = new System.Windows.Forms.Panel();
			this.panel18 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.wbMsg)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picbWarningImg)).BeginInit();
			this.panel1.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.panel5.SuspendLayout();
			this.pnlCbxBase.SuspendLayout();
			this.pnlButtonsBase.SuspendLayout();
			this.panel16.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbYes
			// 
			this.pbYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.pbYes.Dock = System.Windows.Forms.DockStyle.Right;
			this.helpProvider.SetHelpKeyword(this.pbYes, "Run_process/Crash_inform.htm");
			this.helpProvider.SetHelpNavigator(this.pbYes, System.Windows.Forms.HelpNavigator.Topic);
			this.pbYes.Location = new System.Drawing.Point(776, 0);
			this.pbYes.Name = "pbYes";
			this.helpProvider.SetShowHelp(this.pbYes, true);
			this.pbYes.Size = new System.Drawing.Size(106, 33);
			this.pbYes.TabIndex = 1;
			this.pbYes.Text = "Да";
			// 
			// pbNo
			// 
			this.pbNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.pbNo.Dock = System.Windows.Forms.DockStyle.Right;
			this.helpProvider.SetHelpKeyword(this.pbNo, "Run_process/Crash_inform.htm");
			this.helpProvider.SetHelpNavigator(this.pbNo, System.Windows.Forms.HelpNavigator.Topic);
			this.pbNo.Location = new System.Drawing.Point(1004, 0);
			this.pbNo.Name = "pbNo";
			this.helpProvider.SetShowHelp(this.pbNo, true);
			this.pbNo.Size = new System.Drawing.Size(106, 33);
			this.pbNo.TabIndex = 2;
			this.pbNo.Text = "Нет";
			// 
			// cbxDontConfirmAgain
			// 
			this.cbxDontConfirmAgain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpProvider.SetHelpKeyword(this.cbxDontConfirmAgain, "Run_process/Crash_inform.htm");
			this.helpProvider.SetHelpNavigator(this.cbxDontConfirmAgain, System.Windows.Forms.HelpNavigator.Topic);
			this.cbxDontConfirmAgain.Location = new System.Drawing.Point(8, 0);
			this.cbxDontConfirmAgain.Name = "cbxDontConfirmAgain";
			this.helpProvider.SetShowHelp(this.cbxDontConfirmAgain, true);
			this.cbxDontConfirmAgain.Size = new System.Drawing.Size(1110, 24);
			this.cbxDontConfirmAgain.TabIndex = 3;
			this.cbxDontConfirmAgain.Text = "Больше не задавать этот вопрос";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// wbMsg
			// 
			this.wbMsg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wbMsg.Enabled = true;
			this.helpProvider.SetHelpKeyword(this.wbMsg, "Run_process/Crash_inform.htm");
			this.helpProvider.SetHelpNavigator(this.wbMsg, System.Windows.Forms.HelpNavigator.Topic);
			this.wbMsg.Location = new System.Drawing.Point(8, 0);
			this.wbMsg.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wbMsg.OcxState")));
			this.helpProvider.SetShowHelp(this.wbMsg, true);
			this.wbMsg.Size = new System.Drawing.Size(1110, 402);
			this.wbMsg.TabIndex = 6;
			// 
			// pbRetry
			// 
			this.pbRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.pbRetry.Dock = System.Windows.Forms.DockStyle.Right;
			this.helpProvider.SetHelpKeyword(this.pbRetry, "Run_process/Crash_inform.htm");
			this.helpProvider.SetHelpNavigator(this.pbRetry, System.Windows.Forms.HelpNavigator.Topic);
			this.pbRetry.Location = new System.Drawing.Point(890, 0);
			this.pbRetry.Name = "pbRetry";
			this.helpProvider.SetShowHelp(this.pbRetry, true);
			this.pbRetry.Size = new System.Drawing.Size(106, 33);
			this.pbRetry.TabIndex = 4;
			this.pbRetry.Text = "Повтор";
			// 
			// picbWarningImg
			// 
			this.picbWarningImg.Dock = System.Windows.Forms.DockStyle.Left;
			this.picbWarningImg.Image = ((System.Drawing.Image)(resources.GetObject("picbWarningImg.Image")));
			this.picbWarningImg.Location = new System.Drawing.Point(0, 0);
			this.picbWarningImg.Name = "picbWarningImg";
			this.picbWarningImg.Size = new System.Drawing.Size(38, 32);
			this.picbWarningImg.TabIndex = 4;
			this.picbWarningImg.TabStop = false;
			// 
			// lblWrningMessage
			// 
			this.lblWrningMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWrningMessage.Location = new System.Drawing.Point(38, 0);
			this.lblWrningMessage.Name = "lblWrningMessage";
			this.lblWrningMessage.Size = new System.Drawing.Size(1072, 32);
			this.lblWrningMessage.TabIndex = 5;
			this.lblWrningMessage.Text = "Пометить точку как \"невычисляемая\" и перейти к следующему обращению (Да) или прер" +
    "вать процесс (Нет)?";
			this.lblWrningMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblWrningMessage);
			this.panel1.Controls.Add(this.picbWarningImg);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(8, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1110, 32);
			this.panel1.TabIndex = 7;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.panel1);
			this.pnlTop.Controls.Add(this.panel3);
			this.pnlTop.Controls.Add(this.panel4);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "panel2";
			this.pnlTop.Size = new System.Drawing.Size(1125, 32);
			this.pnlTop.TabIndex = 8;
			// 
			// panel3
			// 
			this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(8, 32);
			this.panel3.TabIndex = 0;
			// 
			// panel4
			// 
			this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel4.Location = new System.Drawing.Point(1118, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(7, 32);
			this.panel4.TabIndex = 1;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.wbMsg);
			this.panel5.Controls.Add(this.panel7);
			this.panel5.Controls.Add(this.panel6);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Location = new System.Drawing.Point(0, 40);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(1125, 402);
			this.panel5.TabIndex = 9;
			// 
			// panel7
			// 
			this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel7.Location = new System.Drawing.Point(1118, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(7, 402);
			this.panel7.TabIndex = 1;
			// 
			// panel6
			// 
			this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel6.Location = new System.Drawing.Point(0, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(8, 402);
			this.panel6.TabIndex = 0;
			// 
			// pnlCbxBase
			// 
			this.pnlCbxBase.Controls.Add(this.cbxDontConfirmAgain);
			this.pnlCbxBase.Controls.Add(this.panel10);
			this.pnlCbxBase.Controls.Add(this.panel9);
			this.pnlCbxBase.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlCbxBase.Location = new System.Drawing.Point(0, 442);
			this.pnlCbxBase.Name = "pnlCbxBase";
			this.pnlCbxBase.Size = new System.Drawing.Size(1125, 24);
			this.pnlCbxBase.TabIndex = 10;
			// 
			// panel10
			// 
			this.panel10.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel10.Location = new System.Drawing.Point(1118, 0);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(7, 24);
			this.panel10.TabIndex = 4;
			// 
			// panel9
			// 
			this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel9.Location = new System.Drawing.Point(0, 0);
			this.panel9.Name = "panel9";
			this.panel9.Size = new System.Drawing.Size(8, 24);
			this.panel9.TabIndex = 0;
			// 
			// pnlButtonsBase
			// 
			this.pnlButtonsBase.Controls.Add(this.panel16);
			this.pnlButtonsBase.Controls.Add(this.panel13);
			this.pnlButtonsBase.Controls.Add(this.panel12);
			this.pnlButtonsBase.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtonsBase.Location = new System.Drawing.Point(0, 466);
			this.pnlButtonsBase.Name = "pnlButtonsBase";
			this.pnlButtonsBase.Size = new System.Drawing.Size(1125, 32);
			this.pnlButtonsBase.TabIndex = 11;
			// 
			// panel16
			// 
			this.panel16.Controls.Add(this.pnlButtons);
			this.panel16.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel16.Location = new System.Drawing.Point(8, 0);
			this.panel16.Name = "panel16";
			this.panel16.Size = new System.Drawing.Size(1110, 32);
			this.panel16.TabIndex = 3;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.pbYes);
			this.pnlButtons.Controls.Add(this.panel15);
			this.pnlButtons.Controls.Add(this.pbRetry);
			this.pnlButtons.Controls.Add(this.panel19);
			this.pnlButtons.Controls.Add(this.pbNo);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, -1);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(1110, 33);
			this.pnlButtons.TabIndex = 2;
			// 
			// panel15
			// 
			this.panel15.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel15.Location = new System.Drawing.Point(882, 0);
			this.panel15.Name = "panel15";
			this.panel15.Size = new System.Drawing.Size(8, 33);
			this.panel15.TabIndex = 3;
			// 
			// panel19
			// 
			this.panel19.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel19.Location = new System.Drawing.Point(996, 0);
			this.panel19.Name = "panel19";
			this.panel19.Size = new System.Drawing.Size(8, 33);
			this.panel19.TabIndex = 5;
			// 
			// panel13
			// 
			this.panel13.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel13.Location = new System.Drawing.Point(1118, 0);
			this.panel13.Name = "panel13";
			this.panel13.Size = new System.Drawing.Size(7, 32);
			this.panel13.TabIndex = 1;
			// 
			// panel12
			// 
			this.panel12.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel12.Location = new System.Drawing.Point(0, 0);
			this.panel12.Name = "panel12";
			this.panel12.Size = new System.Drawing.Size(8, 32);
			this.panel12.TabIndex = 0;
			// 
			// panel17
			// 
			this.panel17.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel17.Location = new System.Drawing.Point(0, 498);
			this.panel17.Name = "panel17";
			this.panel17.Size = new System.Drawing.Size(1125, 8);
			this.panel17.TabIndex = 12;
			// 
			// panel18
			// 
			this.panel18.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel18.Location = new System.Drawing.Point(0, 32);
			this.panel18.Name = "panel18";
			this.panel18.Size = new System.Drawing.Size(1125, 8);
			this.panel18.TabIndex = 13;
			// 
			// dlgConfirmAbnormalPoint
			// 
			this.AcceptButton = this.pbYes;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbNo;
			this.ClientSize = new System.Drawing.Size(1125, 506);
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.panel18);
			this.Controls.Add(this.pnlCbxBase);
			this.Controls.Add(this.pnlTop);
			this.Controls.Add(this.pnlButtonsBase);
			this.Controls.Add(this.panel17);
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgConfirmAbnormalPoint";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "dlgConfirmAbnormalPoint";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dlgConfirmAbnormalPoint_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.wbMsg)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picbWarningImg)).EndInit();
			this.panel1.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.pnlCbxBase.ResumeLayout(false);
			this.pnlButtonsBase.ResumeLayout(false);
			this.panel16.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void InitTextValuesnmMaindlgConfirmAbnormalPoint() {
			this.pbYes.Text = nmMUI.nmMUISupportForm.nmMain_dlgConfirmAbnormalPoint_Button_pbYes_Text;
			this.pbRetry.Text = nmMUI.nmMUISupportForm.nmMain_dlgConfirmAbnormalPoint_Button_pbRetry_Text;
			this.pbNo.Text = nmMUI.nmMUISupportForm.nmMain_dlgConfirmAbnormalPoint_Button_pbNo_Text;
			this.cbxDontConfirmAgain.Text = nmMUI.nmMUISupportForm.nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_Text;
			this.lblWrningMessage.Text = nmMUI.nmMUISupportForm.nmMain_dlgConfirmAbnormalPoint_Label_lblWrningMessage_Text;
		}

        private void InitHelpTextValuesnmMaindlgConfirmAbnormalPoint() {
			this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			this.helpProvider.SetHelpString((System.Windows.Forms.Control)pbYes, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)pbYes, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)pbYes, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString((System.Windows.Forms.Control)pbNo, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_Button_pbNo_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)pbNo, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)pbNo, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_Button_pbNo_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString((System.Windows.Forms.Control)cbxDontConfirmAgain, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)cbxDontConfirmAgain, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)cbxDontConfirmAgain, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString((System.Windows.Forms.Control)wbMsg, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_AxWebBrowser_wbMsg_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator((System.Windows.Forms.Control)wbMsg, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword((System.Windows.Forms.Control)wbMsg, nmMUI.nmMUISupportHelp.nmMain_dlgConfirmAbnormalPoint_AxWebBrowser_wbMsg_helpProvider_HelpKeyword);
		}
    }
}
