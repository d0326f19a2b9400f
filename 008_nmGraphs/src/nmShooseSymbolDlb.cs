/*
 * A topmost tool window lists the characters of a point marker's font so the user can pick one as
 * the marker symbol. Setting PointMarker fills the list from the marker's font and preselects its
 * current symbol, and each later selection writes the chosen character straight back to the
 * marker. Activating an item raises BeforeClose with bIsCancel false and hides the window. Losing
 * focus or deactivating raises it with bIsCancel true and hides the window, unless an activation
 * is already under way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmGraphs
{
	/// <summary>
	/// Tool window for choosing a point marker symbol.
	/// </summary>
	public class nmShooseSymbolDlb : nmWinControls.nmForm
	{
		private System.Windows.Forms.ListView lvSymbols;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		public nmShooseSymbolDlb()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		// Does not need to be public...made it anyway..can be useful
		private nmProjInfo.nmPointMarker m_PointMarker = null;
		public nmProjInfo.nmPointMarker PointMarker
		{
			get
			{
				return m_PointMarker;
			} 
			set
			{
				m_PointMarker = value;
				// The setter uses value at once, so it must be a non-null marker with a font; each
				// set rebuilds the whole list.
				LoadFont(m_PointMarker.MarkerFont.GetNetFont(),
					m_PointMarker.sMarkSymbol);
			}
		}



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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lvSymbols = new System.Windows.Forms.ListView();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lvSymbols
			// 
			this.lvSymbols.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvSymbols.HideSelection = false;
			this.lvSymbols.LabelWrap = false;
			this.lvSymbols.Location = new System.Drawing.Point(0, 0);
			this.lvSymbols.MultiSelect = false;
			this.lvSymbols.Name = "lvSymbols";
			this.lvSymbols.Size = new System.Drawing.Size(312, 232);
			this.lvSymbols.TabIndex = 7;
			this.lvSymbols.UseCompatibleStateImageBehavior = false;
			this.lvSymbols.ItemActivate += new System.EventHandler(this.lvSymbols_ItemActivate);
			this.lvSymbols.SelectedIndexChanged += new System.EventHandler(this.lvSymbols_SelectedIndexChanged);
			this.lvSymbols.Leave += new System.EventHandler(this.nmShooseSymbolDlb_Leave);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// nmShooseSymbolDlb
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 232);
			this.ControlBox = false;
			this.Controls.Add(this.lvSymbols);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "nmShooseSymbolDlb";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Deactivate += new System.EventHandler(this.nmShooseSymbolDlb_Leave);
			this.Load += new System.EventHandler(this.nmShooseSymbolDlb_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#region LoadFile
		private void LoadFont(Font font,string selSymb)
		{
			COMNtwrkHlprLibLib.FontCOMHelperClass fontHlpr = new
				COMNtwrkHlprLibLib.FontCOMHelperClass();
			IntPtr hFont=font.ToHfont ();
			int iMin,iMax;
			// GetFontInfo reports the lowest and highest character codes of the font; an empty or
			// inverted range leaves the list as it was.
			fontHlpr.GetFontInfo (hFont.ToInt32 (),out iMin,out iMax);
			if( iMin >=iMax )
				return;
			//Make sure some subnormal character's extracted
			//This value include: '<space>', '!', '"', '#', ... 
			if( iMin <32 )
				iMin=32;

			lvSymbols.BeginUpdate ();
			// Must deselct all first
			if(lvSymbols.Items.Count>0 )
				lvSymbols.Items[0].Selected=true;
			lvSymbols.Items.Clear ();

			lvSymbols.Font = new Font(font.Name,12);

			ListViewItem litem;
			// With iMin raised to 32, a font reporting 0..255 yields 224 items, codes 32 through
			// 255 inclusive.
			for(int i=iMin;i<=iMax;i++)
			{
				String str=((char)i).ToString ();
				// Hard code the 32...'<space>' character for the symbol font
				if(32==i && font.Name .ToUpper () =="Lornetro Symbols".ToUpper ())
					str=((char)1).ToString ();
				litem=lvSymbols.Items.Add (str);
				// Items are matched by text, and selecting one here can raise
				// SelectedIndexChanged, which writes the same symbol back to the marker.
				if(str==selSymb)
					litem.Selected=true;
			}
			lvSymbols.EndUpdate ();

		}
		#endregion

		#region Events
		private bool m_bClosingOnActivate = false;
		private void lvSymbols_ItemActivate(object sender, System.EventArgs e)
		{
			// The flag keeps the Leave/Deactivate handler from raising a second, cancelling
			// BeforeClose when Hide takes focus away; finally clears it even if a listener throws.
			m_bClosingOnActivate = true;
			try
			{
				FireBeforeClose();
				this.Hide ();
			}
			finally
			{
				m_bClosingOnActivate = false;
			}
		}

		private void lvSymbols_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListViewItem lvItem=GetSelectedItem ();
			if(null==lvItem)
				return;
			// Only a selected item updates the marker; an emptied selection keeps the previous
			// symbol.
			PointMarker.sMarkSymbol =lvItem.Text;
		}

		public ListViewItem GetSelectedItem()
		{
			// MultiSelect is off, so the first selected item found is the only one; an empty list
			// returns null.
			long lnCount = this.lvSymbols.Items.Count;
			for(long i=0;i<lnCount;i++)
			{
				ListViewItem  lvItem=lvSymbols.Items[(int)i];
				if(lvItem.Selected)
					return lvItem;
			}
			return null;
		}

		private void nmShooseSymbolDlb_Leave(object sender, System.EventArgs e)
		{
			if(m_bClosingOnActivate)
				return;
			// Passes true as bIsCancel, unlike item activation, which passes false.
			FireBeforeClose(true);
			this.Hide ();
		}
		#endregion

		#region Event declarations
		public event nmEventHandlerBeforeClose BeforeClose;
		private void FireBeforeClose()
		{
			FireBeforeClose(false);
		}
		#endregion

		private void nmShooseSymbolDlb_Load(object sender, System.EventArgs e)
		{
		}

		private void FireBeforeClose(bool bIsCancel)
		{
			// With no subscribers the window simply hides without notice.
			if(BeforeClose != null)
				BeforeClose(this,bIsCancel);
		}
	}
}
