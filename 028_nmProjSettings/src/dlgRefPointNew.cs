/*
 * Shows a reference point, which is a string in the template text of an nmTextViewer plus which of
 * its occurrences is meant. It lets the user step through the occurrences of that string and
 * confirm one. The caller must call Init to hand over the viewer and data file info before
 * assigning RefPoint, because the setter reads the viewer's text. Back and Next move the viewer's
 * selection and the 1-based number shown in dfRefPointTimesBefore, which the RefPoint getter turns
 * back into a 0-based Index. OK closes the dialog only if the chosen occurrence does not intersect
 * another element's position.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmTextView;
using nmProjInfo;
using nmShared;
using nmWinControls;

namespace nmProjSettings
{
	public class dlgRefPointNew : nmForm
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Label lblRefPointName;
		private System.Windows.Forms.TextBox dfRefPointName;
		private System.Windows.Forms.Label lblRefPointTimesBefore;
		private System.Windows.Forms.TextBox dfRefPointTimesBefore;
		private System.Windows.Forms.Button pbBack;
		private System.Windows.Forms.Button pbNext;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		public dlgRefPointNew()
		{
			// The designer controls must exist before the localized captions and help strings from
			// nmMUI overwrite the hard-coded ones set in InitializeComponent.
			InitializeComponent();
			InitTextValuesnmProjSettingsdlgRefPointNew();
			InitHelpTextValuesnmProjSettingsdlgRefPointNew();
		}
		public dlgRefPointNew( nmProjInfo.nmProjInfoCls projInfo, bool readOnly ):this()
		{
			// ReadOnly is stored after this() has built the controls. It is applied to the buttons
			// in Init, and it decides whether Back and Next may re-enable each other.
			ReadOnly = readOnly;
		}
		#region nmMUISupport
		private void InitHelpTextValuesnmProjSettingsdlgRefPointNew()
		{
			helpProvider.HelpNamespace=nmMUI.nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbCancel,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbCancel,nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbCancel_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbOk,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbOk,nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbOk_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfRefPointName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_TextBox_dfRefPointName_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfRefPointName,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfRefPointName,nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_TextBox_dfRefPointName_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfRefPointTimesBefore, nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_TextBox_dfRefPointTimesBefore_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfRefPointTimesBefore,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfRefPointTimesBefore,nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_TextBox_dfRefPointTimesBefore_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbBack, nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbBack_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbBack,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbBack,nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbBack_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbNext, nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbNext_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbNext,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbNext,nmMUI.nmMUISupportHelp.nmProjSettings_dlgRefPointNew_Button_pbNext_helpProvider_HelpKeyword);
		}
		private void InitTextValuesnmProjSettingsdlgRefPointNew()
		{
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgRefPointNew_Button_pbCancel_Text;
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgRefPointNew_Button_pbOk_Text;
			lblRefPointName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgRefPointNew_Label_lblRefPointName_Text;
			lblRefPointTimesBefore.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgRefPointNew_Label_lblRefPointTimesBefore_Text;
			pbBack.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgRefPointNew_Button_pbBack_Text;
			pbNext.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgRefPointNew_Button_pbNext_Text;
		}
		#endregion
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.dfRefPointName = new System.Windows.Forms.TextBox();
			this.lblRefPointName = new System.Windows.Forms.Label();
			this.lblRefPointTimesBefore = new System.Windows.Forms.Label();
			this.dfRefPointTimesBefore = new System.Windows.Forms.TextBox();
			this.pbBack = new System.Windows.Forms.Button();
			this.pbNext = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(288, 83);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(75, 24);
			this.pbCancel.TabIndex = 5;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// pbOk
			// 
			this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(208, 83);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(75, 24);
			this.pbOk.TabIndex = 4;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// dfRefPointName
			// 
			this.helpProvider.SetHelpKeyword(this.dfRefPointName, "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm");
			this.helpProvider.SetHelpNavigator(this.dfRefPointName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfRefPointName, "Последовательность символов, которую Вы хотите назначить ссылочной строкой. Предвари" +
		"тельно следует выделить данную последовательность символов в шаблоне соответствую" +
		"щего файла.");
			this.dfRefPointName.Location = new System.Drawing.Point(147, 8);
			this.dfRefPointName.Name = "dfRefPointName";
			this.dfRefPointName.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.dfRefPointName, true);
			this.dfRefPointName.Size = new System.Drawing.Size(213, 20);
			this.dfRefPointName.TabIndex = 29;
			this.dfRefPointName.Text = "dfRefPointName";
			// 
			// lblRefPointName
			// 
			this.lblRefPointName.Location = new System.Drawing.Point(8, 8);
			this.lblRefPointName.Name = "lblRefPointName";
			this.helpProvider.SetShowHelp(this.lblRefPointName, false);
			this.lblRefPointName.Size = new System.Drawing.Size(179, 20);
			this.lblRefPointName.TabIndex = 28;
			this.lblRefPointName.Text = "Ссылочная строка:";
			// 
			// lblRefPointTimesBefore
			// 
			this.lblRefPointTimesBefore.Location = new System.Drawing.Point(8, 40);
			this.lblRefPointTimesBefore.Name = "lblRefPointTimesBefore";
			this.helpProvider.SetShowHelp(this.lblRefPointTimesBefore, false);
			this.lblRefPointTimesBefore.Size = new System.Drawing.Size(145, 16);
			this.lblRefPointTimesBefore.TabIndex = 30;
			this.lblRefPointTimesBefore.Text = "Times before:";
			// 
			// dfRefPointTimesBefore
			// 
			this.helpProvider.SetHelpKeyword(this.dfRefPointTimesBefore, "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm");
			this.helpProvider.SetHelpNavigator(this.dfRefPointTimesBefore, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfRefPointTimesBefore, "Количество копий выделенной последовательности символов встречающихся в шаблоне фа" +
		"йла от его начала до текущего выделения.");
			this.dfRefPointTimesBefore.Location = new System.Drawing.Point(147, 40);
			this.dfRefPointTimesBefore.Name = "dfRefPointTimesBefore";
			this.dfRefPointTimesBefore.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.dfRefPointTimesBefore, true);
			this.dfRefPointTimesBefore.Size = new System.Drawing.Size(48, 20);
			this.dfRefPointTimesBefore.TabIndex = 31;
			this.dfRefPointTimesBefore.Text = "dfRefPointTimesBefore";
			// 
			// pbBack
			// 
			this.helpProvider.SetHelpKeyword(this.pbBack, "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm");
			this.helpProvider.SetHelpNavigator(this.pbBack, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbBack, "Перемещение к копии, выделенной последовательности символов встречающихся в шаблоне" +
		" файла от его начала до текущего выделения.");
			this.pbBack.Location = new System.Drawing.Point(208, 40);
			this.pbBack.Name = "pbBack";
			this.helpProvider.SetShowHelp(this.pbBack, true);
			this.pbBack.Size = new System.Drawing.Size(72, 24);
			this.pbBack.TabIndex = 32;
			this.pbBack.Text = "Назад";
			this.pbBack.Click += new System.EventHandler(this.pbBack_Click);
			// 
			// pbNext
			// 
			this.helpProvider.SetHelpKeyword(this.pbNext, "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm");
			this.helpProvider.SetHelpNavigator(this.pbNext, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbNext, "Перемещение к копии, выделенной последовательности символов встречающихся в шаблоне" +
		" файла от текущего выделения до его окончания.");
			this.pbNext.Location = new System.Drawing.Point(288, 40);
			this.pbNext.Name = "pbNext";
			this.helpProvider.SetShowHelp(this.pbNext, true);
			this.pbNext.Size = new System.Drawing.Size(72, 24);
			this.pbNext.TabIndex = 33;
			this.pbNext.Text = "Вперед";
			this.pbNext.Click += new System.EventHandler(this.pbNext_Click);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(8, 72);
			this.panel1.Name = "panel1";
			this.helpProvider.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(352, 1);
			this.panel1.TabIndex = 34;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// dlgRefPointNew
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(373, 121);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pbNext);
			this.Controls.Add(this.pbBack);
			this.Controls.Add(this.dfRefPointTimesBefore);
			this.Controls.Add(this.dfRefPointName);
			this.Controls.Add(this.lblRefPointTimesBefore);
			this.Controls.Add(this.lblRefPointName);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgRefPointNew";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reference point properties";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The RefPoint getter first copies the shown name and number into m_RefPoint, and then
		/// that occurrence is looked up in the viewer's cached text. If it is not found or the name
		/// is empty, the dialog silently stays open. pbOk has no DialogResult of its own, so the
		/// form closes only through the assignment at the end.
		/// </summary>
		private void pbOk_Click(object sender, EventArgs e)
		{
			nmRefPoint refPoint = RefPoint;
			int iRefPointLenght = refPoint.Name.Length;
			TemplateLinesCash templateCash = nmRichEditHelper.GetLinesCash( m_RichTextBox );
			int iPos = templateCash.RefPointsCashe.GetRefPointPos(templateCash.Text ,refPoint.Name, refPoint.Index);
			if( iPos < 0 || iRefPointLenght <= 0 )
				return;

			nmElemTextPos txtPos =  new nmElemTextPos();
			txtPos.iRefIndex = m_RefPoint.Index;
			txtPos.iStart = iPos;
			txtPos.iLen = iRefPointLenght;
			txtPos.iSelStart = txtPos.iStart;
			txtPos.iSelLen = txtPos.iLen;
			txtPos.clrForeColor = nmMUI.nmMUISupport.clrForeColorRefPoint;
			txtPos.clrBackColor = nmMUI.nmMUISupport.clrBackColorRefPoint;
			// A non-null result means the span intersects another element's position in
			// m_nmdfiCur. The error is shown and the dialog stays open so the user can pick
			// another occurrence.
			if( nmRichEditHelper.ParamPosIntersectCln(m_RichTextBox, m_nmdfiCur, txtPos, txtPos.iRefIndex, true) != null )
			{
				nmMessageBox.Show( this, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorText, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			DialogResult = DialogResult.OK;
		}
		private void pbCancel_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
		}
		
		/// <summary>
		/// A missing viewer, a negative start (as returned for an occurrence that is not found) or
		/// an empty length leaves the selection unchanged.
		/// </summary>
		private void HighlightRefPoint(int iBeginPos, int iLength)
		{
			if( m_RichTextBox == null )
				return;

			if( iBeginPos < 0 || iLength <= 0 )
				return;

			m_RichTextBox.Select( iBeginPos, iLength );
		}

		/// <summary>
		/// The local starts as the current 0-based index, and the lookup asks for the occurrence
		/// before it. On success it is bumped so that it minus one equals the new shown number.
		/// Example: from shown 2 (index 1), occurrence 0 is found, the local becomes 2, 1 is shown,
		/// and Back is disabled because the first occurrence is reached.
		/// </summary>
		private void pbBack_Click(object sender, EventArgs e)
		{
			int refPointTimesBefore = Int32.Parse(dfRefPointTimesBefore.Text)-1;
			int position = nmRichEditHelper.GetLinesCash(m_RichTextBox).RefPointsCashe.GetRefPointPos(m_RichTextBox.Text, dfRefPointName.Text, refPointTimesBefore-1);
			if( position >= 0 )
			{
				refPointTimesBefore++;
				HighlightRefPoint( position, dfRefPointName.Text.Length );
				dfRefPointTimesBefore.Text = (refPointTimesBefore-1).ToString();
				// A later occurrence now exists, so Next is re-enabled unless the dialog is
				// read-only.
				if (pbNext.Enabled == false)
					nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbNext, ReadOnly == false);
			}
			if( (refPointTimesBefore - 1) == 1 )
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbBack, false);
		}
		/// <summary>
		/// This mirrors pbBack_Click, but the lookup asks for the occurrence after the current
		/// index. Example: with 3 occurrences and 2 shown (index 1), index 2 is found and 3 is
		/// shown. Next is then disabled because 3 reaches the count.
		/// </summary>
		private void pbNext_Click(object sender, EventArgs e)
		{
			int refPointTimesBefore = Int32.Parse(dfRefPointTimesBefore.Text)-1;
			TemplateLinesCash templateCash = nmRichEditHelper.GetLinesCash(m_RichTextBox);
			int position = templateCash.RefPointsCashe.GetRefPointPos(m_RichTextBox.Text, dfRefPointName.Text, refPointTimesBefore+1);
			if( position >= 0 )
			{
				refPointTimesBefore++;
				HighlightRefPoint( position, dfRefPointName.Text.Length );
				dfRefPointTimesBefore.Text = (refPointTimesBefore+1).ToString();
				if (pbBack.Enabled == false)
					nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbBack, ReadOnly == false);
			}
			if( refPointTimesBefore + 1 >= templateCash.RefPointsCashe.GetRefPointPosCount(m_RichTextBox.Text, dfRefPointName.Text) )
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbNext, false);
		}

		public nmRefPoint RefPoint
		{
			// Reading the property writes the displayed name and number back into m_RefPoint,
			// converting the 1-based display to a 0-based Index.
			get{
               if(m_RefPoint==null)
					return null;
				m_RefPoint.Index=Int32.Parse(dfRefPointTimesBefore.Text)-1;
                m_RefPoint.Name=dfRefPointName.Text;
				return m_RefPoint;
			}
			// A negative Index stores the value and returns without touching the fields. Otherwise
			// the occurrence is located and selected. If it is missing, an error is shown and
			// nothing is selected, but the name is still displayed.
			set{
				m_RefPoint= value;
				TemplateLinesCash templateCash = nmRichEditHelper.GetLinesCash(m_RichTextBox);
				if( value.Index >= 0 )
				{
					int position = templateCash.RefPointsCashe.GetRefPointPos(m_RichTextBox.Text, value.Name, value.Index );
					if( position < 0 )
					{
						nmMessageBox.Show( Form.ActiveForm, nmMUI.nmMUISupport.dlgRefPointNewRefPntNotFoundText, 
											nmMUI.nmMUISupport.dlgRefPointNewRefPntNotFoundCaption, 
											MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
					HighlightRefPoint(position, value.Name.Length);
					dfRefPointName.Text = value.Name;
				}
				else
					return;
				if( value.Index == 0 )
					nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbBack, false);

				// This counts occurrences of the viewer's current selection, which the highlight
				// above has set to the name when the occurrence was found. Next is disabled when
				// Index is the last occurrence, for example Index 2 of 3.
				if( (value.Index+1) == templateCash.RefPointsCashe.GetRefPointPosCount(m_RichTextBox.Text, m_RichTextBox.SelectedText) )
					nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbNext, false);

				// Index 0 appears as 1, matching the minus one in the getter and in the Back and
				// Next handlers.
				dfRefPointTimesBefore.Text=(value.Index+1).ToString();


			}
		}

		protected nmProjInfo.nmRefPoint m_RefPoint=new nmRefPoint();

		private bool ReadOnly = false;

		protected nmDataFileInfo m_nmdfiCur = null;
		protected nmTextViewer m_RichTextBox=null;
		/// <summary>
		/// Sets =index of char that was before refpoint highlighting
		/// </summary>
		protected int m_iBeginPos=0;
		/// <summary>
		/// Intializes dialog box fields and properties.
		/// </summary>
		/// <param name="dfRichTextBox">RichEdit control</param>
		/// <param name="nmdfi">data file info</param>
		public void Init(nmTextViewer dfRichTextBox, nmProjInfo.nmDataFileInfo nmdfi)
		{
			m_RichTextBox=dfRichTextBox;
			m_nmdfiCur = nmdfi;
			// In read-only mode the user can see the occurrence but can neither step through
			// occurrences nor confirm.
			pbBack.Enabled = pbNext.Enabled = pbOk.Enabled = (ReadOnly == false);
		}
	}
}
