/*
 * Presents grouped checkable items in a dialog with OK and Cancel buttons, plus two buttons that
 * set every item checked or unchecked through the embedded check list control. The Groups passed
 * to the constructor go straight into that control, and callers read the resulting state back
 * through Groups and Items. Localized captions replace the designer defaults when they load; a
 * failed lookup leaves the defaults in place.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using nmMUI;

namespace SelteRex
{
	public class dlgCheckItems : Form
	{
		private Button pbOk;

		private Button pbCancel;

		private Button pbCheckAll;

		private System.ComponentModel.IContainer components;

		private HelpProvider helpProvider;

		private iosoCheckListCtl checkList;

		private Button pbUncheckAll;

		private ToolTip toolTip;

		public dlgCheckItems()
            : this(null)
        {
        }

        private System.Collections.Generic.Dictionary<Object, bool> _checkedList = new System.Collections.Generic.Dictionary<object, bool>();

        public dlgCheckItems(iosoCheckListCtl.Group[] groups)
		{
            // InitializeComponent has to run first, because InitTextValues,
            // iosoBorderHelper.Attach and the Groups setter all use the controls it creates.
            this.InitializeComponent();
			// A failed caption lookup is swallowed so that the dialog still opens with the
			// designer's built-in texts.
			try
			{
				this.InitTextValues();
			}
			catch (Exception)
			{
			}
			try
			{
				this.InitHelpTextValues();
			}
			catch (Exception)
			{
			}
			iosoBorderHelper.Attach(this.checkList);
			// Runs last, so it replaces the empty Group array that InitializeComponent assigned;
			// the parameterless constructor passes null here.
			this.Groups = groups;
		}

		private void InitHelpTextValues()
		{
		}

		private void InitTextValues()
		{
			// UI. Таблицы. Диалог отображения скрытых столбцов.

			this.Text = nmMUISupportForm.nmGrid_dlgUnhideColumn_Text;
			this.pbOk.Text = nmMUISupportForm.nmGrid_dlgUnhideColumn_Button_pbOk_Text;
			this.pbCancel.Text = nmMUISupportForm.nmGrid_dlgUnhideColumn_Button_pbCancel_Text;
			this.pbCheckAll.Text = nmMUISupport.Approximator.dlgCheckItems_pbCheckAll_Text;
			this.pbUncheckAll.Text = nmMUISupport.Approximator.dlgCheckItems_pbUncheckAll_Text;

		}

		protected override void Dispose(bool disposing)
		{
			// The components container owns the ToolTip, so it is released only on an explicit
			// dispose (disposing is true).
			if (disposing  &&  this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(dlgCheckItems));
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbCheckAll = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.checkList = new SelteRex.iosoCheckListCtl();
            this.pbUncheckAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pbOk.DialogResult = DialogResult.OK;
            this.helpProvider.SetHelpString(this.pbOk, "Выделение всех скрытых столбцов таблицы представленных в списке.");
            this.pbOk.Location = new System.Drawing.Point(188, 336);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(105, 28);
            this.pbOk.TabIndex = 0;
            this.pbOk.Text = "OK";
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pbCancel.DialogResult = DialogResult.Cancel;
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(302, 336);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(105, 28);
            this.pbCancel.TabIndex = 1;
            this.pbCancel.Text = "Отмена";
            // 
            // pbCheckAll
            // 
            this.pbCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.pbCheckAll, "Выделение всех скрытых столбцов таблицы представленных в списке.");
            this.pbCheckAll.Location = new System.Drawing.Point(269, 8);
            this.pbCheckAll.Name = "pbCheckAll";
            this.helpProvider.SetShowHelp(this.pbCheckAll, true);
            this.pbCheckAll.Size = new System.Drawing.Size(138, 28);
            this.pbCheckAll.TabIndex = 2;
            this.pbCheckAll.Text = "Включить все";
            this.pbCheckAll.Click += new System.EventHandler(this.pbCheckAll_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // checkList
            // 
            this.checkList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkList.AutoScroll = true;
            this.checkList.BorderStyle = BorderStyle.FixedSingle;
            this.checkList.Groups = new SelteRex.iosoCheckListCtl.Group[0];
            this.checkList.Location = new System.Drawing.Point(8, 8);
            this.checkList.Name = "checkList";
            this.checkList.Size = new System.Drawing.Size(255, 313);
            this.checkList.TabIndex = 24;
            // 
            // pbUncheckAll
            // 
            this.pbUncheckAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.pbUncheckAll, "Выделение всех скрытых столбцов таблицы представленных в списке.");
            this.pbUncheckAll.Location = new System.Drawing.Point(269, 42);
            this.pbUncheckAll.Name = "pbUncheckAll";
            this.helpProvider.SetShowHelp(this.pbUncheckAll, true);
            this.pbUncheckAll.Size = new System.Drawing.Size(138, 28);
            this.pbUncheckAll.TabIndex = 25;
            this.pbUncheckAll.Text = "Выключить все";
            this.pbUncheckAll.Click += new System.EventHandler(this.pbUncheckAll_Click);
            // 
            // dlgCheckItems
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(415, 372);
            this.Controls.Add(this.pbUncheckAll);
            this.Controls.Add(this.checkList);
            this.Controls.Add(this.pbCheckAll);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(251, 170);
            this.Name = "dlgCheckItems";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Показать элементы";
            this.ResumeLayout(false);
        }

		public iosoCheckListCtl.Group.Item[] Items => checkList.Items;

        public iosoCheckListCtl.Group[] Groups
		{
			get
			{
				return this.checkList.Groups;
			}
			set
			{
				this.checkList.Groups = value;
			}
		}

		private void pbCheckAll_Click(object sender, System.EventArgs e)
		{
			this.checkList.CheckAll(true);
		}

		private void pbUncheckAll_Click(object sender, System.EventArgs e)
		{
			this.checkList.CheckAll(false);
		}
	}
}
