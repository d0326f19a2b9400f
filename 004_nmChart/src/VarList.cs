using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using nmWinControls;

namespace nmChart {
	/// <summary>
	/// Список входов/выходов присоединенных к элементу (дуге или модели).
	/// </summary>
	public class VarList : nmForm {
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ListView list;
		private System.Windows.Forms.ColumnHeader clnHeader1;
		private System.Windows.Forms.ColumnHeader clnHeader2;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.Label lblDest;
		private System.Windows.Forms.Label lblArrow;
		private System.Windows.Forms.HelpProvider helpProvider;
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public VarList() {
			//
			// Требуется для поддержки конструктора Windows.Forms
			//
			InitializeComponent();

			// Localised texts must be set after InitializeComponent, since they overwrite the
			// designer defaults.
			InitTextValuesnmChartVarList();
			InitHelpTextValuesnmChartVarList();

		}

		private void InitHelpTextValuesnmChartVarList() {
			// Replaces the designer's help file with the current-language path.
			helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

						helpProvider.SetHelpString(list, nmMUI.nmMUISupportForm.nmChart_VarList_ListView_list_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(list, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(list, nmMUI.nmMUISupportHelp.nmChart_VarList_ListView_list_helpProvider_HelpKeyword);
		}
		private void InitTextValuesnmChartVarList() {
			clnHeader1.Text = nmMUI.nmMUISupportForm.nmChart_VarList_ColumnHeader_clnHeader1_Text;
			clnHeader2.Text = nmMUI.nmMUISupportForm.nmChart_VarList_ColumnHeader_clnHeader2_Text;
		}
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Требуемый метод для поддержки конструктора (не изменяйте 
		/// содержимое этого метода с помощью редактора кода).
		/// </summary>
		private void InitializeComponent() {
			this.lblTitle = new System.Windows.Forms.Label();
			this.list = new System.Windows.Forms.ListView();
			this.clnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.clnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.lblSource = new System.Windows.Forms.Label();
			this.lblDest = new System.Windows.Forms.Label();
			this.lblArrow = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.helpProvider.SetShowHelp(this.lblTitle, false);
			this.lblTitle.Size = new System.Drawing.Size(645, 21);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// list
			// 
			this.list.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.list.AutoArrange = false;
			this.list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clnHeader1,
            this.clnHeader2});
			this.list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProvider.SetHelpKeyword(this.list, "Setting_project/Auto/Links.htm");
			this.helpProvider.SetHelpNavigator(this.list, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.list, "Список параметров");
			this.list.Location = new System.Drawing.Point(0, 78);
			this.list.MultiSelect = false;
			this.list.Name = "list";
			this.helpProvider.SetShowHelp(this.list, true);
			this.list.Size = new System.Drawing.Size(643, 241);
			this.list.TabIndex = 1;
			this.list.UseCompatibleStateImageBehavior = false;
			this.list.View = System.Windows.Forms.View.Details;
			// 
			// clnHeader1
			// 
			this.clnHeader1.Text = "Name";
			this.clnHeader1.Width = 274;
			// 
			// clnHeader2
			// 
			this.clnHeader2.Text = "Description";
			this.clnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.clnHeader2.Width = 363;
			// 
			// lblSource
			// 
			this.lblSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSource.BackColor = System.Drawing.SystemColors.Control;
			this.lblSource.Location = new System.Drawing.Point(0, 30);
			this.lblSource.Name = "lblSource";
			this.helpProvider.SetShowHelp(this.lblSource, false);
			this.lblSource.Size = new System.Drawing.Size(451, 48);
			this.lblSource.TabIndex = 2;
			this.lblSource.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDest
			// 
			this.lblDest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDest.BackColor = System.Drawing.SystemColors.Control;
			this.lblDest.Location = new System.Drawing.Point(483, 30);
			this.lblDest.Name = "lblDest";
			this.helpProvider.SetShowHelp(this.lblDest, false);
			this.lblDest.Size = new System.Drawing.Size(160, 48);
			this.lblDest.TabIndex = 3;
			// 
			// lblArrow
			// 
			this.lblArrow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblArrow.Font = new System.Drawing.Font("Symbol", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.lblArrow.Location = new System.Drawing.Point(455, 27);
			this.lblArrow.Name = "lblArrow";
			this.lblArrow.Size = new System.Drawing.Size(24, 47);
			this.lblArrow.TabIndex = 4;
			this.lblArrow.Text = "Ы";
			this.lblArrow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// VarList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(641, 318);
			this.Controls.Add(this.lblArrow);
			this.Controls.Add(this.lblDest);
			this.Controls.Add(this.lblSource);
			this.Controls.Add(this.list);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 300);
			this.Name = "VarList";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Список параметров узла";
			this.Load += new System.EventHandler(this.VarList_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VarList_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Заголовок на форме.
		/// </summary>
		public string Title {
			set { lblTitle.Text = value; }
		}

		/// <summary>
		/// Источник связи (входящие).
		/// </summary>
		public string Source {
			set { lblSource.Text = value; }
		}

		/// <summary>
		/// Приемник связи (исходящие).
		/// </summary>
		public string Destination {
			set { lblDest.Text = value; }
		}

		/// <summary>
		/// Вид дуг связи.
		/// </summary>
		public ArrowType Arrow {
			set {
				// These characters are meant to be shown in the Symbol font set on lblArrow.
				// LeftArrow gets one glyph; DoubleArrow and any other value get the designer's
				// default glyph.
				if (value == ArrowType.LeftArrow)
					lblArrow.Text = "Ю";
				else
					lblArrow.Text = "Ы";
			}
		}

		/// <summary>
		/// Очищает список.
		/// </summary>
		public void Clear() {
			list.Items.Clear();
		}

		/// <summary>
		/// Добавляет параметр в список.
		/// </summary>
		/// <param name="varName">Имя параметра.</param>
		/// <param name="varDescription">Описание параметра.</param>
		public void AddVariable(string varName, string varDescription) {
			ListViewItem lvi = new ListViewItem(varName);
			lvi.SubItems.Add(varDescription);
			list.Items.Add(lvi);
		}

		/// <summary>
		/// События формы: Загрузка.
		/// </summary>
		private void VarList_Load(object sender, EventArgs e) {
			// Устанавливаем ширину последней колонки.
			clnHeader2.Width = list.ClientRectangle.Width - clnHeader1.Width;
		}

		
		/// <summary>
		/// KeyPreview lets the form see keys before the list does. Escape and Return close the
		/// dialog only when no modifier key is held.
		/// </summary>
		private void VarList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (!e.Alt && !e.Control && !e.Shift) {
				switch (e.KeyCode) {
					case Keys.Escape:
						Close();
						break;

					case Keys.Return:
						Close();
						break;

					default:

						break;
				}
			}
		}		
	}

#if false // repeat of ArrowType.cs, which is built
	/// <summary>
	/// Тип дуги.
	/// </summary>
	public enum ArrowType : byte { DoubleArrow, LeftArrow }
#endif

}
