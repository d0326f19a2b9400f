/*
 * A modal dialog for viewing and editing a project's name, description, data exchange type
 * (automatic or manual), project mode and a TCP port value. The caller fills it through the public
 * properties, whose setters check the matching radio buttons. The Closing handler copies the radio
 * state back into the ProjType and ProjMode fields when the result is OK. The OK button is enabled
 * only while the name is non-blank and one exchange type is checked. Setting RegInfo can lock the
 * project mode group to a fixed choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using nmPrintSupport;
using nmWinControls;
using nmProjInfo;
using nmStatus;
using nmGrid;
using nmResult;
using nmChart;
using nmGraphs;
using nmParamStudies;
using nmDetail;
using norteNo;
using nmShared;
using nmProtocol;
using nmSharedConst;
using Windows7.DesktopIntegration;
using nmMUI;

namespace nmMain
{
	/// <summary>
	/// Summary description for dlgProjSettings.
	/// </summary>
	public class dlgProjSettings : nmForm
	{
		private Button pbOk;
		private Button pbCancel;
		private Label lblProjName;
		private Label lblProjDesc;
		private TextBox dfProjName;
		private TextBox dfProjDesc;
		private HelpProvider helpProvider;
		private ToolTip toolTip;
		private Label lblGUIPort;
		private NumericUpDown nudGUIRecivePort;
		private Label lblAdditionalInfo;
		private GroupBox gbxProjectMode;
		private RadioButton rbProjectModeParallel;
		private RadioButton rbProjectModeSoldeLin;
		private Panel pnlGroupBoxes;
		private GroupBox gbxDataExchange;
		private RadioButton rbProjManual;
		private RadioButton rbProjAuto;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds the exchange type last set through ProjType; it is set again from the radio
		/// buttons only when the dialog closes with OK.
		/// </summary>
		protected nmProjDataExchangeType m_nmProjType;
		/// <summary>
		/// Starts as EnumPMSoldeLin, matching the radio button that the designer code checks by
		/// default.
		/// </summary>
		protected nmProjectMode m_nmProjMode = nmProjectMode.EnumPMSoldeLin;
		protected nmRegInfo m_RegInfo;
		private bool _isNew;
		private nmProjInfoCls _ProjInfo;
		/// <summary>
		/// Port value captured on each name edit and written back by Cancel, so a cancelled dialog
		/// leaves GUIRecivePort at its earlier value.
		/// </summary>
		private int _iStartPortValue;


		private bool m_bLogIsLocked;




		/////////////////////////////////////////////////////////////
		/////////////////////////////////////////////////////////////

		public dlgProjSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, because it writes to controls that
			// InitializeComponent creates; it replaces the designer's fixed texts with localized
			// strings.
			InitTextValuesnmMaindlgProjNew();
			InitHelpTextValuesnmMaindlgProjNew();
		}

		#region Additional text values initializations
		private void InitTextValuesnmMaindlgProjNew()
		{
			this.Text = nmMUISupportForm.nmMain_dlgProjNew_Text;
			pbOk.Text = nmMUISupportForm.nmMain_dlgProjNew_Button_pbOk_Text;
			pbCancel.Text = nmMUISupportForm.nmMain_dlgProjNew_Button_pbCancel_Text;
			lblProjName.Text = nmMUISupportForm.nmMain_dlgProjNew_Label_lblProjName_Text;
			lblProjDesc.Text = nmMUISupportForm.nmMain_dlgProjNew_Label_lblProjDesc_Text;
			gbxDataExchange.Text = nmMUISupportForm.nmMain_dlgProjNew_GroupBox_gbxDataExchange_Text;
			gbxProjectMode.Text = nmMUISupportForm.nmMain_dlgProjNew_GroupBox_gbxProjectMode_Text;
			rbProjAuto.Text = nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjAuto_Text;
			rbProjManual.Text = nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjManual_Text;
			rbProjectModeSoldeLin.Text = nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_Text;
			rbProjectModeParallel.Text = nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_Text;
			lblGUIPort.Text =nmMUISupportForm.nmMain_dlgProjNew_Label_lblGUIPort_Text;
			nudGUIRecivePort.Text=nmMUISupportForm.nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_Text;
		}

		private void InitHelpTextValuesnmMaindlgProjNew()
		{
			// Points help at the current language's help file in place of the designer's fixed
			// file name, so F1 and "?" help follow the chosen language.
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbOk, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbOk, nmMUISupportHelp.nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfProjName, nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfProjName, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfProjName, nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfProjDesc, nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfProjDesc, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfProjDesc, nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbProjAuto, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbProjAuto, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbProjAuto, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbProjManual, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbProjManual, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbProjManual, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbProjectModeSoldeLin, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbProjectModeSoldeLin, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbProjectModeSoldeLin, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbProjectModeParallel, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbProjectModeParallel, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbProjectModeParallel, nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(nudGUIRecivePort, nmMUISupportHelp.nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(nudGUIRecivePort, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(nudGUIRecivePort, nmMUISupportHelp.nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpKeyword);				
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container owns the ToolTip, so disposing it also frees that component.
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.lblProjName = new System.Windows.Forms.Label();
			this.lblProjDesc = new System.Windows.Forms.Label();
			this.dfProjName = new System.Windows.Forms.TextBox();
			this.dfProjDesc = new System.Windows.Forms.TextBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.nudGUIRecivePort = new System.Windows.Forms.NumericUpDown();
			this.lblGUIPort = new System.Windows.Forms.Label();
			this.rbProjectModeParallel = new System.Windows.Forms.RadioButton();
			this.rbProjectModeSoldeLin = new System.Windows.Forms.RadioButton();
			this.rbProjManual = new System.Windows.Forms.RadioButton();
			this.rbProjAuto = new System.Windows.Forms.RadioButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblAdditionalInfo = new System.Windows.Forms.Label();
			this.gbxProjectMode = new System.Windows.Forms.GroupBox();
			this.pnlGroupBoxes = new System.Windows.Forms.Panel();
			this.gbxDataExchange = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.nudGUIRecivePort)).BeginInit();
			this.gbxProjectMode.SuspendLayout();
			this.pnlGroupBoxes.SuspendLayout();
			this.gbxDataExchange.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpKeyword(this.pbOk, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(358, 374);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(120, 34);
			this.pbOk.TabIndex = 0;
			this.pbOk.Text = "OK";
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(486, 374);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(120, 34);
			this.pbCancel.TabIndex = 1;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// lblProjName
			// 
			this.helpProvider.SetHelpNavigator(this.lblProjName, System.Windows.Forms.HelpNavigator.Topic);
			this.lblProjName.Location = new System.Drawing.Point(13, 12);
			this.lblProjName.Name = "lblProjName";
			this.helpProvider.SetShowHelp(this.lblProjName, false);
			this.lblProjName.Size = new System.Drawing.Size(589, 20);
			this.lblProjName.TabIndex = 2;
			this.lblProjName.Text = "Название проекта:";
			// 
			// lblProjDesc
			// 
			this.helpProvider.SetHelpNavigator(this.lblProjDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.lblProjDesc.Location = new System.Drawing.Point(13, 82);
			this.lblProjDesc.Name = "lblProjDesc";
			this.helpProvider.SetShowHelp(this.lblProjDesc, false);
			this.lblProjDesc.Size = new System.Drawing.Size(589, 20);
			this.lblProjDesc.TabIndex = 3;
			this.lblProjDesc.Text = "Описание проекта:";
			// 
			// dfProjName
			// 
			this.helpProvider.SetHelpKeyword(this.dfProjName, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.dfProjName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfProjName, "Поле ввода названия проекта");
			this.dfProjName.Location = new System.Drawing.Point(13, 35);
			this.dfProjName.Name = "dfProjName";
			this.helpProvider.SetShowHelp(this.dfProjName, true);
			this.dfProjName.Size = new System.Drawing.Size(589, 26);
			this.dfProjName.TabIndex = 4;
			this.dfProjName.Text = "dfProjName";
			this.dfProjName.TextChanged += new System.EventHandler(this.dfProjName_TextChanged);
			// 
			// dfProjDesc
			// 
			this.helpProvider.SetHelpKeyword(this.dfProjDesc, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.dfProjDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfProjDesc, "Поле ввода краткого описания проекта");
			this.dfProjDesc.Location = new System.Drawing.Point(13, 105);
			this.dfProjDesc.Multiline = true;
			this.dfProjDesc.Name = "dfProjDesc";
			this.helpProvider.SetShowHelp(this.dfProjDesc, true);
			this.dfProjDesc.Size = new System.Drawing.Size(589, 59);
			this.dfProjDesc.TabIndex = 5;
			this.dfProjDesc.Text = "dfProjDesc";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// nudGUIRecivePort
			// 
			this.helpProvider.SetHelpKeyword(this.nudGUIRecivePort, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.nudGUIRecivePort, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudGUIRecivePort, "Порт главного модуля пакета, через который осуществляется обмен данными с  расчет" +
        "ными модулями. ");
			this.nudGUIRecivePort.Location = new System.Drawing.Point(384, 292);
			this.nudGUIRecivePort.Maximum = new decimal(new int[] {
            32000,
            0,
            0,
            0});
			this.nudGUIRecivePort.Name = "nudGUIRecivePort";
			this.helpProvider.SetShowHelp(this.nudGUIRecivePort, true);
			this.nudGUIRecivePort.Size = new System.Drawing.Size(218, 26);
			this.nudGUIRecivePort.TabIndex = 10;
			this.nudGUIRecivePort.Visible = false;
			// 
			// lblGUIPort
			// 
			this.lblGUIPort.Location = new System.Drawing.Point(13, 292);
			this.lblGUIPort.Name = "lblGUIPort";
			this.helpProvider.SetShowHelp(this.lblGUIPort, false);
			this.lblGUIPort.Size = new System.Drawing.Size(358, 28);
			this.lblGUIPort.TabIndex = 8;
			this.lblGUIPort.Text = "Значение TCP порта главного модуля:";
			this.lblGUIPort.UseMnemonic = false;
			this.lblGUIPort.Visible = false;
			// 
			// rbProjectModeParallel
			// 
			this.helpProvider.SetHelpKeyword(this.rbProjectModeParallel, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjectModeParallel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjectModeParallel, "Вектора расчитываются параллельно, все модели вектора на одном IP с совпадающим" +
        " локальным путем.");
			this.rbProjectModeParallel.Location = new System.Drawing.Point(13, 58);
			this.rbProjectModeParallel.Name = "rbProjectModeParallel";
			this.helpProvider.SetShowHelp(this.rbProjectModeParallel, true);
			this.rbProjectModeParallel.Size = new System.Drawing.Size(269, 36);
			this.rbProjectModeParallel.TabIndex = 7;
			this.rbProjectModeParallel.Text = "Параллель";
			this.rbProjectModeParallel.CheckedChanged += new System.EventHandler(this.rbProjectModeParallel_CheckedChanged);
			// 
			// rbProjectModeSoldeLin
			// 
			this.rbProjectModeSoldeLin.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbProjectModeSoldeLin, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjectModeSoldeLin, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjectModeSoldeLin, "Модели могут быть на разных IP, вектора расчитываются последовательно.");
			this.rbProjectModeSoldeLin.Location = new System.Drawing.Point(13, 23);
			this.rbProjectModeSoldeLin.Name = "rbProjectModeSoldeLin";
			this.helpProvider.SetShowHelp(this.rbProjectModeSoldeLin, true);
			this.rbProjectModeSoldeLin.Size = new System.Drawing.Size(269, 35);
			this.rbProjectModeSoldeLin.TabIndex = 6;
			this.rbProjectModeSoldeLin.TabStop = true;
			this.rbProjectModeSoldeLin.Text = "LORNETRO NM";
			// 
			// rbProjManual
			// 
			this.helpProvider.SetHelpKeyword(this.rbProjManual, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjManual, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjManual, "Ручной обмен данными между пакетом и исполняемым файлом математической модели. В э" +
        "том случае ввод и считывание данных осуществляется пользователем.");
			this.rbProjManual.Location = new System.Drawing.Point(13, 58);
			this.rbProjManual.Name = "rbProjManual";
			this.helpProvider.SetShowHelp(this.rbProjManual, true);
			this.rbProjManual.Size = new System.Drawing.Size(256, 36);
			this.rbProjManual.TabIndex = 7;
			this.rbProjManual.Text = "Ручной";
			this.rbProjManual.CheckedChanged += new System.EventHandler(this.rbProjManual_CheckedChanged);
			// 
			// rbProjAuto
			// 
			this.rbProjAuto.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbProjAuto, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjAuto, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjAuto, "Автоматический обмен данными между пакетом и исполняемым файлом математической м" +
        "одели через текстовые файлы ввода и вывода данных. ");
			this.rbProjAuto.Location = new System.Drawing.Point(13, 23);
			this.rbProjAuto.Name = "rbProjAuto";
			this.helpProvider.SetShowHelp(this.rbProjAuto, true);
			this.rbProjAuto.Size = new System.Drawing.Size(256, 35);
			this.rbProjAuto.TabIndex = 6;
			this.rbProjAuto.TabStop = true;
			this.rbProjAuto.Text = "Автоматический";
			this.rbProjAuto.CheckedChanged += new System.EventHandler(this.rbProjAuto_CheckedChanged);
			// 
			// lblAdditionalInfo
			// 
			this.lblAdditionalInfo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblAdditionalInfo.Location = new System.Drawing.Point(13, 339);
			this.lblAdditionalInfo.Name = "lblAdditionalInfo";
			this.lblAdditionalInfo.Size = new System.Drawing.Size(589, 35);
			this.lblAdditionalInfo.TabIndex = 11;
			this.lblAdditionalInfo.Text = "Проект сохранен версией LORNETRO NM 1.0.0";
			// 
			// gbxProjectMode
			// 
			this.gbxProjectMode.Controls.Add(this.rbProjectModeParallel);
			this.gbxProjectMode.Controls.Add(this.rbProjectModeSoldeLin);
			this.gbxProjectMode.Location = new System.Drawing.Point(38, 374);
			this.gbxProjectMode.Name = "gbxProjectMode";
			this.gbxProjectMode.Size = new System.Drawing.Size(295, 105);
			this.gbxProjectMode.TabIndex = 13;
			this.gbxProjectMode.TabStop = false;
			this.gbxProjectMode.Text = "Режим работы:";
			this.gbxProjectMode.Visible = false;
			// 
			// pnlGroupBoxes
			// 
			this.pnlGroupBoxes.Controls.Add(this.gbxDataExchange);
			this.pnlGroupBoxes.Location = new System.Drawing.Point(13, 164);
			this.pnlGroupBoxes.Name = "pnlGroupBoxes";
			this.pnlGroupBoxes.Size = new System.Drawing.Size(589, 117);
			this.pnlGroupBoxes.TabIndex = 14;
			// 
			// gbxDataExchange
			// 
			this.gbxDataExchange.Controls.Add(this.rbProjManual);
			this.gbxDataExchange.Controls.Add(this.rbProjAuto);
			this.gbxDataExchange.Location = new System.Drawing.Point(0, 12);
			this.gbxDataExchange.Name = "gbxDataExchange";
			this.gbxDataExchange.Size = new System.Drawing.Size(589, 105);
			this.gbxDataExchange.TabIndex = 12;
			this.gbxDataExchange.TabStop = false;
			this.gbxDataExchange.Text = "Обмен данными:";
			// 
			// dlgProjNew
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(615, 416);
			this.Controls.Add(this.lblAdditionalInfo);
			this.Controls.Add(this.nudGUIRecivePort);
			this.Controls.Add(this.lblGUIPort);
			this.Controls.Add(this.dfProjDesc);
			this.Controls.Add(this.dfProjName);
			this.Controls.Add(this.lblProjDesc);
			this.Controls.Add(this.lblProjName);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.pnlGroupBoxes);
			this.Controls.Add(this.gbxProjectMode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgProjNew";
			this.helpProvider.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Свойства проекта";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgProjNew_Closing);
			this.Load += new System.EventHandler(this.dlgProjNew_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudGUIRecivePort)).EndInit();
			this.gbxProjectMode.ResumeLayout(false);
			this.pnlGroupBoxes.ResumeLayout(false);
			this.gbxDataExchange.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public nmRegInfo RegInfo
		{
			get { return m_RegInfo; }
			set
			{
				m_RegInfo = value;
				// The access level from the registration info decides whether the user may choose
				// the mode: a fixed level forces the matching radio button and disables the group,
				// and any other level leaves the group enabled.
				nmProjectMode access = m_RegInfo.RegInfo.ProjectModeUserAccess;
				switch (access)
				{
					case nmProjectModeUserAccess.EnumPMSoldeLin:
						gbxProjectMode.Enabled = false;
						rbProjectModeSoldeLin.Checked = true;
						break;

					case nmProjectModeUserAccess.EnumPMParallel:
						gbxProjectMode.Enabled = false;
						rbProjectModeParallel.Checked = true;
						break;

					default:
						gbxProjectMode.Enabled = true;
						break;
				}
			}

		}

		public string ProjName
		{
			get { return dfProjName.Text; }
			set { dfProjName.Text = value; }
		}
		public string ProjDescription
		{
			get { return dfProjDesc.Text; }
			set { dfProjDesc.Text = value; }
		}
		public string AdditionalInfo
		{
			get { return lblAdditionalInfo.Text; }
			set { lblAdditionalInfo.Text = value; }
		}

		public int GUIRecivePort
		{
			// Convert.ToInt32 rounds the decimal, but the control holds whole numbers from 0 to
			// 32000, so the value passes through unchanged.
			get { return Convert.ToInt32(nudGUIRecivePort.Value); }
			// NumericUpDown throws ArgumentOutOfRangeException for values outside its 0..32000
			// range, so callers must pass a port within it.
			set { nudGUIRecivePort.Value = (decimal)value; }
		}

		public nmProjDataExchangeType ProjType
		{
			get { return m_nmProjType; }
			set
			{
				m_nmProjType = value;
				switch (m_nmProjType)
				{
					case nmProjDataExchangeType.EnumDEAutomatic: rbProjAuto.Checked = true; break;
					case nmProjDataExchangeType.EnumDEManual: rbProjManual.Checked = true; break;
					// An unknown type unchecks both radio buttons; their CheckedChanged handlers
					// then disable OK until the user picks one.
					default:
						rbProjAuto.Checked = false;
						rbProjManual.Checked = false;
						break;
				}
			}
		}
		public nmProjectMode ProjMode
		{
			get { return m_nmProjMode; }
			set
			{
				m_nmProjMode = value;
				switch (m_nmProjMode)
				{
					case nmProjectMode.EnumPMSoldeLin:
						rbProjectModeSoldeLin.Checked = true;
						// Restores the description box to end at the panel's top: 164 - 105 = 59,
						// its designer height.
						dfProjDesc.Height = pnlGroupBoxes.Top - dfProjDesc.Top;
						gbxDataExchange.Visible = true;
						break;

					case nmProjectMode.EnumPMParallel:
						rbProjectModeParallel.Checked = true;
						// Stretches the description box over the hidden exchange panel: 117 + 59 =
						// 176 from the designer heights.
						dfProjDesc.Height = pnlGroupBoxes.Height + dfProjDesc.Height;
						gbxDataExchange.Visible = false;
						break;


					// An unknown mode unchecks both mode buttons, and the Closing handler then
					// leaves the stored mode unchanged.
					default:
						rbProjectModeParallel.Checked = false;
						rbProjectModeSoldeLin.Checked = false;
						break;
				}
			}
		}

		protected void EnableButtons()
		{
			// Whitespace does not count as a name: "  " trims to length 0, so OK stays disabled.
			bool bAllow = ((dfProjName.Text.Trim().Length > 0)
				&& (rbProjAuto.Checked || rbProjManual.Checked));

			// Enables or disables OK through the shared help helper, which also receives the help
			// provider.
			nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, bAllow);
		}


		public nmProjInfoCls ProjInfo { set { _ProjInfo = value; } }

		private void pbCancel_Click(object sender, EventArgs e)
		{
			// Puts back the port captured at the last name edit before closing with Cancel.
			GUIRecivePort = _iStartPortValue;
			DialogResult = DialogResult.Cancel;
		}
		private void dfProjName_TextChanged(object sender, EventArgs e)
		{
			// Records the port each time the name changes, including when the caller sets
			// ProjName, so Cancel can restore it.
			_iStartPortValue = GUIRecivePort;
			EnableButtons();
		}

		private void dlgProjNew_Load(object sender, EventArgs e)
		{
			// Sets the OK state for the values the caller filled in before the dialog is shown.
			EnableButtons();
		}

		private void rbProjAuto_CheckedChanged(object sender, EventArgs e)
		{
			EnableButtons();
		}

		private void rbProjManual_CheckedChanged(object sender, EventArgs e)
		{
			EnableButtons();
		}

		public bool LogIsLocked { get { return m_bLogIsLocked; } set { m_bLogIsLocked = value; } }

		private void dlgProjNew_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Only an OK close writes the radio choices back; Cancel keeps the values the
				// caller set.
				if (DialogResult.OK == DialogResult)
				{
					ProjName = dfProjName.Text;
					ProjDescription = dfProjDesc.Text;
					if (rbProjAuto.Checked)
					{
						ProjType = nmProjDataExchangeType.EnumDEAutomatic;
					}
					else if (rbProjManual.Checked)
					{
						ProjType = nmProjDataExchangeType.EnumDEManual;
					}
					else
					{
						// With no exchange type checked, the handler leaves here, so the project
						// mode is not copied either.
						return;
					}
					if (rbProjectModeSoldeLin.Checked)
					{
						ProjMode = nmProjectMode.EnumPMSoldeLin;
					}
					else if (rbProjectModeParallel.Checked)
					{
						ProjMode = nmProjectMode.EnumPMParallel;
					}
				}
			}
			catch (Exception ex) 
			{
				// The error is shown, but e.Cancel is not set, so the dialog still closes.
				nmMessageBox.Show(this,ex.Message,Text,MessageBoxButtons.OK,MessageBoxIcon.Hand);
			}
		}

		private void rbProjectModeParallel_CheckedChanged(object sender, EventArgs e)
		{
			// Only new projects tie the exchange type to the mode; for an existing project,
			// switching mode leaves both exchange buttons as they are.
			if (!IsNew)
			{
				return;
			}

			// Parallel mode allows only automatic exchange: manual is disabled, and the next step
			// forces automatic so OK stays valid.
			rbProjManual.Enabled = !rbProjectModeParallel.Checked;
			
			if (!rbProjManual.Enabled)
			{
				rbProjAuto.Checked = true;
			}
		}
		public bool ProjTypeChangingEnabled
		{
			set
			{
				// Both exchange buttons go through the help helper so their enabled state and help
				// stay in step.
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, rbProjAuto, value);
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, rbProjManual, value);
			}
			get
			{
				// Reports true only when both buttons are enabled; Parallel mode disables Manual
				// on a new project, so it then reads false.
				return rbProjAuto.Enabled && rbProjManual.Enabled;
			}
		}
		public bool IsNew
		{
			set
			{
				
				// Must be set before the user changes the mode, because
				// rbProjectModeParallel_CheckedChanged checks it each time it runs.
				_isNew = value;
			}
			get { return _isNew; }
		}


    
	}
}
