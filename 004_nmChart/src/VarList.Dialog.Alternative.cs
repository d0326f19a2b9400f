/*
 * Dialog showing a list of name/description rows below a source label, an arrow label and a
 * destination label. Callers fill it through the write-only Title, Source, Destination and Arrow
 * properties and through Clear and AddVariable before showing it. On load the description column
 * is widened to fill the list, and Enter or Escape closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmWinControls;
using nmMUI;
using nmHelp;
using nmFileIO;
using nmShared;
using nmProjInfo;

namespace nmChart
{
	public class VarList : nmForm
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ListView list;
		private System.Windows.Forms.ColumnHeader clnHeader1;
		private System.Windows.Forms.ColumnHeader clnHeader2;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.Label lblDest;
		private System.Windows.Forms.Label lblArrow;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The resource setup must follow InitializeComponent, because it overwrites the designer's
		/// column captions and help settings, including the "Ioso.chm" help namespace.
		/// </summary>
		public VarList()
		{
			InitializeComponent();
			InitTextValuesnmChartVarList();
			InitHelpTextValuesnmChartVarList();
		}
		private void InitHelpTextValuesnmChartVarList()
		{
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpString(list, nmMUISupportForm.nmChart_VarList_ListView_list_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(list, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(list, nmMUISupportHelp.nmChart_VarList_ListView_list_helpProvider_HelpKeyword);
		}
		private void InitTextValuesnmChartVarList()
		{
			clnHeader1.Text = nmMUISupportForm.nmChart_VarList_ColumnHeader_clnHeader1_Text;
			clnHeader2.Text = nmMUISupportForm.nmChart_VarList_ColumnHeader_clnHeader2_Text;
		}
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
			this.lblTitle = new Label();
			this.list = new ListView();
			this.clnHeader1 = new ColumnHeader();
			this.clnHeader2 = new ColumnHeader();
			this.lblSource = new Label();
			this.lblDest = new Label();
			this.lblArrow = new Label();
			this.helpProvider = new HelpProvider();
			SuspendLayout();
			//
			// lblTitle
			//
			this.lblTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.lblTitle.Location = new Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.helpProvider.SetShowHelp(this.lblTitle, false);
			this.lblTitle.Size = new Size(645, 21);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
			//
			// list
			//
			this.list.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
				| (AnchorStyles.Left | AnchorStyles.Right));
			this.list.AutoArrange = false;
			this.list.Columns.AddRange(new ColumnHeader[] {
															  this.clnHeader1,
															  this.clnHeader2});
			this.list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.helpProvider.SetHelpKeyword(this.list, "Setting_project/Auto/Links.htm");
			this.helpProvider.SetHelpNavigator(this.list, HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.list, "Список параметров");
			this.list.Location = new Point(0, 78);
			this.list.MultiSelect = false;
			this.list.Name = "list";
			this.helpProvider.SetShowHelp(this.list, true);
			this.list.Size = new Size(643, 241);
			this.list.TabIndex = 1;
			this.list.UseCompatibleStateImageBehavior = false;
			this.list.View = View.Details;
			//
			// clnHeader1
			//
			this.clnHeader1.Text = "Name";
			this.clnHeader1.Width = 274;
			//
			// clnHeader2
			//
			this.clnHeader2.Text = "Description";
			this.clnHeader2.TextAlign = HorizontalAlignment.Center;
			this.clnHeader2.Width = 363;
			//
			// lblSource
			//
			this.lblSource.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.lblSource.BackColor = SystemColors.Control;
			this.lblSource.Location = new Point(0, 30);
			this.lblSource.Name = "lblSource";
			this.helpProvider.SetShowHelp(this.lblSource, false);
			this.lblSource.Size = new Size(451, 48);
			this.lblSource.TabIndex = 2;
			this.lblSource.TextAlign = ContentAlignment.TopRight;
			//
			// lblDest
			//
			this.lblDest.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.lblDest.BackColor = SystemColors.Control;
			this.lblDest.Location = new Point(483, 30);
			this.lblDest.Name = "lblDest";
			this.helpProvider.SetShowHelp(this.lblDest, false);
			this.lblDest.Size = new Size(160, 48);
			this.lblDest.TabIndex = 3;
			//
			// lblArrow
			//
			this.lblArrow.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.lblArrow.Font = new Font("Symbol", 10.2F, FontStyle.Bold, 
				GraphicsUnit.Point, ((Byte)(2)));
			this.lblArrow.Location = new Point(455, 27);
			this.lblArrow.Name = "lblArrow";
			this.lblArrow.Size = new Size(24, 47);
			this.lblArrow.TabIndex = 4;
			this.lblArrow.Text = "Ы";
			this.lblArrow.TextAlign = ContentAlignment.TopCenter;
			//
			// helpProvider
			//
			this.helpProvider.HelpNamespace = "Ioso.chm";
			//
			// VarList
			//
			this.AutoScaleBaseSize = new Size(6, 15);
			ClientSize = new Size(641, 318);
			this.Controls.AddRange(new Control[] {
													 this.lblArrow,
													 this.lblDest,
													 this.lblSource,
													 this.list,
													 this.lblTitle});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			HelpButton = true;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(300, 300);
			Name = "VarList";
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Список параметров узла";
			Load += new EventHandler(this.VarList_Load);
			KeyDown += new KeyEventHandler(this.VarList_KeyDown);
			ResumeLayout(false);
		}
		#endregion

		public string Title
		{
			set { this.lblTitle.Text = value; }
		}

		public string Source
		{
			set { this.lblSource.Text = value; }
		}

		public string Destination
		{
			set { this.lblDest.Text = value; }
		}

		/// <summary>
		/// LeftArrow picks one character and any other value picks the designer default; both are
		/// drawn in lblArrow's Symbol font.
		/// </summary>
		public ArrowType Arrow
		{
			set
			{
				if( value == ArrowType.LeftArrow )
					this.lblArrow.Text = "Ю";
				else
					this.lblArrow.Text = "Ы";
			}
		}

		public void Clear()
		{
			this.list.Items.Clear();
		}

		public void AddVariable(string varName, string varDescription)
		{
			ListViewItem item = new ListViewItem(varName);
			item.SubItems.Add(varDescription);
			this.list.Items.Add(item);
		}

		private void VarList_Load(object sender, EventArgs e)
		{
			// Gives column two whatever width column one leaves; for example, a client width of
			// 639 gives 639 − 274 = 365.
			this.clnHeader2.Width = this.list.ClientRectangle.Width - this.clnHeader1.Width;
		}

		private void VarList_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview lets the form see keys before the list, and a held Alt, Control or Shift
			// leaves the dialog open.
			if(!e.Alt && !e.Control && !e.Shift)
			{
				switch(e.KeyCode)
				{
					case Keys.Return:
					case Keys.Escape:
						this.Close();
						break;
				}
			}
		}
	}
}
