/*
 * Lists the saved connections and lets the user add, edit or remove them. Each change loads the
 * stored list afresh, alters it, saves all its values back and then rebuilds the list view from
 * storage. Each row carries its connection object in Tag, which the edit and remove handlers read
 * back. Row colours set SSH tunnels apart from local and remote direct connections. The legend
 * panels at the bottom use the same dlgConnectionNew colours. Edit and remove are enabled only
 * while a row is selected.
 */
namespace nmProjSettings
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Linq;
	using nmShared;
	using nmMUI ;
    public class nmConnectionEditor : nmWinControls.nmForm
	{
		/// <summary>
		/// Default local connections, built once per form and handed to every add or edit dialog;
		/// they are not written to storage here.
		/// </summary>
		Dictionary<string, IConnectionInfo> _LocalConnections;
		private System.Windows.Forms.Panel pnlConnectionList;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ListView lvConfiguration;
		private System.Windows.Forms.ColumnHeader colLvConfigurationName;
		private System.Windows.Forms.ColumnHeader colLvConfigurationAddress;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel pnlRemoteColor;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel pnlSSHColor;
		private System.Windows.Forms.Panel pnlLocalColor;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbRemoveConnection;
		private System.Windows.Forms.Button pbEditConnection;
		private System.Windows.Forms.Button pbAddConnection;
		public nmConnectionEditor()
		{
			InitializeComponent();

			InitTextValuesnmConnectionEditor();

			_LocalConnections = lornetroConnectionInfoHelper.CreateDefaultLocalList();            

			// Clears the designer's two sample rows and replaces them with the stored connections.
			RefreshConnections();
 
			pnlLocalColor.BackColor  = dlgConnectionNew.clrLocal;
			pnlRemoteColor.BackColor = dlgConnectionNew.clrRemote;
			pnlSSHColor.BackColor    = dlgConnectionNew.clrSSH;
		}

		private void InitTextValuesnmConnectionEditor()
		{
			this.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Text;
			label5.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Label_label5_Text;
			label11.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Label_label11_Text;
			label9.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Label_label9_Text;
			label8.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Label_label8_Text;
			label10.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Label_label10_Text;
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Button_pbOk_Text;
			pbRemoveConnection.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Button_pbRemoveConnection_Text;
			pbEditConnection.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Button_pbEditConnection_Text;
			pbAddConnection.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmConnectionEditor_Button_pbAddConnection_Text;
			colLvConfigurationName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_colLvConfigurationName_Text;
			colLvConfigurationAddress.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_colLvConfigurationAddress_Text;
		}

		/// <summary>
		/// Builds the rows from LoadList rather than from a cached list, so the view matches what
		/// was last saved. Clearing the items drops the selection, so the first row is selected
		/// whenever one exists. That fires SelectedIndexChanged, which enables the edit and remove
		/// buttons.
		/// </summary>
		private void RefreshConnections()
		{
			lvConfiguration.Items.Clear();

			foreach (IConnectionInfo connection in lornetroConnectionInfoHelper.LoadList().Values)
			{                
				lvConfigurationItemsAdd(connection);
			}

			if (lvConfiguration.SelectedItems.Count == 0 && lvConfiguration.Items.Count > 0)
			{
				lvConfiguration.Items[0].Selected = true;
			}
		}

		private void lvConfigurationItemsAdd(IConnectionInfo connection)
		{

			ListViewItem item   = new ListViewItem();
			item.Text           = connection.ToString();
			item.Tag            = connection;
			ListViewItem.ListViewSubItem subitem = new ListViewItem.ListViewSubItem();
			// For an SSH tunnel the address column shows IP and SSH port, e.g. IP "h" with SshPort
			// 22 gives "h:22"; every other mode shows the connection's unique ID.
			subitem.Text        = connection.ConnectionMode == IosoConnectionModes.SshTunnel 
								? ((lornetroNetworkConnectionInfo)(lornetroSSHCommandConnectionInfo)connection).IP + ":" + ((lornetroSSHCommandConnectionInfo)connection).SshPort.ToString()
								: connection.GetUniqID();
			item.SubItems.Add(subitem);  
			// Modes other than SshTunnel and Direct keep the list's default text colour.
			if(connection.ConnectionMode == IosoConnectionModes.SshTunnel )
			{
				item.ForeColor = dlgConnectionNew.clrSSH;
			}
			if(connection.ConnectionMode == IosoConnectionModes.Direct)
			{
				if(lornetroConnectionInfoHelper.IsLocalConnection(connection))
				{
					item.ForeColor = dlgConnectionNew.clrLocal;
				}
				else
				{
					item.ForeColor = dlgConnectionNew.clrRemote;
				}
			}
			lvConfiguration.Items.Add(item);
		}

		/// <summary>
		/// Works on a freshly loaded list and keys the new connection by its unique ID; on Cancel
		/// nothing is saved.
		/// </summary>
		private void pbAddConnection_Click(object sender, System.EventArgs e)
		{
			var listConnections = lornetroConnectionInfoHelper.LoadList();

			var dlg = new dlgConnectionNew(_LocalConnections, listConnections, true);

			if (DialogResult.OK != dlg.ShowDialog(this))
			{
				return;
			}

			IConnectionInfo cnnInfo = dlg.ConnectionInfo;                                

			listConnections.Add(dlg.ConnectionInfo.GetUniqID(), cnnInfo);			
			lornetroConnectionInfoHelper.SaveList(listConnections.Values.ToList());			
			RefreshConnections();
		}

		private void pbEditConnection_Click(object sender, System.EventArgs e)
		{
			ListViewItem item = lvConfiguration.SelectedItems[0];
			if (item == null) return;
			int editedItemIndex = item.Index;
			IConnectionInfo selectedConn = (IConnectionInfo)item.Tag;
			
			var listConnections = lornetroConnectionInfoHelper.LoadList();
			listConnections.Remove(selectedConn.GetUniqID()); // Уберем текущее соединение из списка, так как его нужно поменять местами с редактируемым			

			var dlg = new dlgConnectionNew(_LocalConnections ,listConnections, false);
			// The dialog edits a copy, so the object in the row's Tag stays unchanged if the user
			// cancels.
			dlg.ConnectionInfo = selectedConn.CreateCopy();

			if (DialogResult.OK != dlg.ShowDialog(this))
			{
				return;
			}

			IConnectionInfo cnnInfo = dlg.ConnectionInfo;

			// The result is stored under the old ID, even if editing changed the connection's ID;
			// only the values go to SaveList, so this call does not save the keys.
			listConnections[selectedConn.GetUniqID()] = cnnInfo;
			lornetroConnectionInfoHelper.SaveList(listConnections.Values.ToList());
			RefreshConnections();
			// RefreshConnections has already selected the first row; with MultiSelect off,
			// selecting the former index moves the selection back to the edited row's position,
			// and Focus returns the keyboard to the list.
			if (editedItemIndex < lvConfiguration.Items.Count && editedItemIndex >= 0)
			{
				lvConfiguration.Items[editedItemIndex].Selected = true;
			}
			lvConfiguration.Focus();
		}

		private void pbRemoveConnection_Click(object sender, System.EventArgs e)
		{
			ListViewItem item = lvConfiguration.SelectedItems[0];
			if (item == null) return;
			int removedItemIndex = item.Index;

			IConnectionInfo cnnInfo = (IConnectionInfo)item.Tag;

			var listConnections = lornetroConnectionInfoHelper.LoadList();
			listConnections.Remove(cnnInfo.GetUniqID());
			lornetroConnectionInfoHelper.SaveList(listConnections.Values.ToList());			
			RefreshConnections();

			// Selects whatever row now sits at the removed index, which is the next entry; e.g.
			// removing row 2 of 3 leaves 2 rows, 2 < 2 fails, and row 0 chosen by
			// RefreshConnections stays selected.
			if (lvConfiguration.Items.Count > 0 && removedItemIndex < lvConfiguration.Items.Count && removedItemIndex >= 0)
			{
				lvConfiguration.Items[removedItemIndex].Selected = true;
			}
		}

		/// <summary>
		/// Edit and remove start disabled in the designer and follow the selection from here on.
		/// </summary>
		private void lvConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pbEditConnection.Enabled = pbRemoveConnection.Enabled = lvConfiguration.SelectedItems != null && lvConfiguration.SelectedItems.Count > 0;
		}

		private void lvConfiguration_DoubleClick(object sender, System.EventArgs e)
		{
			pbEditConnection.Enabled = pbRemoveConnection.Enabled = lvConfiguration.SelectedItems != null && lvConfiguration.SelectedItems.Count > 0;

			if (pbEditConnection.Enabled)
			{
				// Passes a null sender and null args; the edit handler uses neither.
				pbEditConnection_Click(null, null);
			}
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

		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Соединение 1",
            "test:666"}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Соединение 2",
            "localpots:1234"}, -1);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmConnectionEditor));
			this.pnlConnectionList = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lvConfiguration = new System.Windows.Forms.ListView();
			this.colLvConfigurationName = new System.Windows.Forms.ColumnHeader();
			this.colLvConfigurationAddress = new System.Windows.Forms.ColumnHeader();
			this.label5 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.pnlRemoteColor = new System.Windows.Forms.Panel();
			this.label11 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.pnlSSHColor = new System.Windows.Forms.Panel();
			this.pnlLocalColor = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.panel7 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbRemoveConnection = new System.Windows.Forms.Button();
			this.pbEditConnection = new System.Windows.Forms.Button();
			this.pbAddConnection = new System.Windows.Forms.Button();
			this.pnlConnectionList.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlConnectionList
			// 
			this.pnlConnectionList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pnlConnectionList.Controls.Add(this.panel1);
			this.pnlConnectionList.Controls.Add(this.panel4);
			this.pnlConnectionList.Controls.Add(this.panel7);
			this.pnlConnectionList.Location = new System.Drawing.Point(8, 8);
			this.pnlConnectionList.Name = "pnlConnectionList";
			this.pnlConnectionList.Size = new System.Drawing.Size(449, 498);
			this.pnlConnectionList.TabIndex = 14;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.lvConfiguration);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Location = new System.Drawing.Point(0, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(449, 427);
			this.panel1.TabIndex = 84;
			// 
			// lvConfiguration
			// 
			this.lvConfiguration.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.lvConfiguration.AutoArrange = false;
			this.lvConfiguration.BackColor = System.Drawing.Color.White;
			this.lvConfiguration.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lvConfiguration.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLvConfigurationName,
            this.colLvConfigurationAddress});
			this.lvConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvConfiguration.FullRowSelect = true;
			this.lvConfiguration.HideSelection = false;
			this.lvConfiguration.HoverSelection = true;
			this.lvConfiguration.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
			this.lvConfiguration.LabelWrap = false;
			this.lvConfiguration.Location = new System.Drawing.Point(0, 19);
			this.lvConfiguration.MultiSelect = false;
			this.lvConfiguration.Name = "lvConfiguration";
			this.lvConfiguration.ShowItemToolTips = true;
			this.lvConfiguration.Size = new System.Drawing.Size(447, 406);
			this.lvConfiguration.TabIndex = 0;
			this.lvConfiguration.TileSize = new System.Drawing.Size(168, 30);
			this.lvConfiguration.UseCompatibleStateImageBehavior = false;
			this.lvConfiguration.View = System.Windows.Forms.View.Details;
			this.lvConfiguration.SelectedIndexChanged += new System.EventHandler(this.lvConfiguration_SelectedIndexChanged);
			this.lvConfiguration.DoubleClick += new System.EventHandler(this.lvConfiguration_DoubleClick);
			// 
			// colLvConfigurationName
			// 
			this.colLvConfigurationName.Text = "Name";
			this.colLvConfigurationName.Width = 211;
			// 
			// colLvConfigurationAddress
			// 
			this.colLvConfigurationAddress.Text = "Сетевое имя/IP адрес:порт (сокет):";
			this.colLvConfigurationAddress.Width = 218;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.SystemColors.ControlLight;
			this.label5.Dock = System.Windows.Forms.DockStyle.Top;
			this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label5.Location = new System.Drawing.Point(0, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(447, 19);
			this.label5.TabIndex = 83;
			this.label5.Text = " Cоединения: Настроенные ";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.pnlRemoteColor);
			this.panel4.Controls.Add(this.label11);
			this.panel4.Controls.Add(this.label9);
			this.panel4.Controls.Add(this.pnlSSHColor);
			this.panel4.Controls.Add(this.pnlLocalColor);
			this.panel4.Controls.Add(this.label8);
			this.panel4.Controls.Add(this.label10);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel4.Location = new System.Drawing.Point(0, 432);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(449, 66);
			this.panel4.TabIndex = 85;
			// 
			// pnlRemoteColor
			// 
			this.pnlRemoteColor.ForeColor = System.Drawing.SystemColors.Control;
			this.pnlRemoteColor.Location = new System.Drawing.Point(82, 25);
			this.pnlRemoteColor.Name = "pnlRemoteColor";
			this.pnlRemoteColor.Size = new System.Drawing.Size(16, 13);
			this.pnlRemoteColor.TabIndex = 91;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(104, 44);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(104, 13);
			this.label11.TabIndex = 94;
			this.label11.Text = "через SSH туннель";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(104, 25);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(62, 13);
			this.label9.TabIndex = 92;
			this.label9.Text = "удаленные";
			// 
			// pnlSSHColor
			// 
			this.pnlSSHColor.ForeColor = System.Drawing.SystemColors.Control;
			this.pnlSSHColor.Location = new System.Drawing.Point(82, 44);
			this.pnlSSHColor.Name = "pnlSSHColor";
			this.pnlSSHColor.Size = new System.Drawing.Size(16, 13);
			this.pnlSSHColor.TabIndex = 93;
			// 
			// pnlLocalColor
			// 
			this.pnlLocalColor.ForeColor = System.Drawing.SystemColors.Control;
			this.pnlLocalColor.Location = new System.Drawing.Point(82, 6);
			this.pnlLocalColor.Name = "pnlLocalColor";
			this.pnlLocalColor.Size = new System.Drawing.Size(16, 13);
			this.pnlLocalColor.TabIndex = 89;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(4, 6);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(77, 13);
			this.label8.TabIndex = 86;
			this.label8.Text = "Обозначения:";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(104, 6);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(63, 13);
			this.label10.TabIndex = 90;
			this.label10.Text = "локальные";
			// 
			// panel7
			// 
			this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel7.Location = new System.Drawing.Point(0, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(449, 5);
			this.panel7.TabIndex = 86;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.pbOk);
			this.panel2.Controls.Add(this.pbRemoveConnection);
			this.panel2.Controls.Add(this.pbEditConnection);
			this.panel2.Controls.Add(this.pbAddConnection);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 511);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(469, 50);
			this.panel2.TabIndex = 15;
			// 
			// pbOk
			// 
			this.pbOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(350, 15);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(106, 23);
			this.pbOk.TabIndex = 3;
			this.pbOk.Text = "Ок";
			this.pbOk.UseVisualStyleBackColor = true;
			// 
			// pbRemoveConnection
			// 
			this.pbRemoveConnection.Enabled = false;
			this.pbRemoveConnection.Location = new System.Drawing.Point(232, 15);
			this.pbRemoveConnection.Name = "pbRemoveConnection";
			this.pbRemoveConnection.Size = new System.Drawing.Size(106, 23);
			this.pbRemoveConnection.TabIndex = 2;
			this.pbRemoveConnection.Text = "Удалить";
			this.pbRemoveConnection.UseVisualStyleBackColor = true;
			this.pbRemoveConnection.Click += new System.EventHandler(this.pbRemoveConnection_Click);
			// 
			// pbEditConnection
			// 
			this.pbEditConnection.Enabled = false;
			this.pbEditConnection.Location = new System.Drawing.Point(120, 15);
			this.pbEditConnection.Name = "pbEditConnection";
			this.pbEditConnection.Size = new System.Drawing.Size(106, 23);
			this.pbEditConnection.TabIndex = 1;
			this.pbEditConnection.Text = "Редактировать...";
			this.pbEditConnection.UseVisualStyleBackColor = true;
			this.pbEditConnection.Click += new System.EventHandler(this.pbEditConnection_Click);
			// 
			// pbAddConnection
			// 
			this.pbAddConnection.Location = new System.Drawing.Point(8, 15);
			this.pbAddConnection.Name = "pbAddConnection";
			this.pbAddConnection.Size = new System.Drawing.Size(106, 23);
			this.pbAddConnection.TabIndex = 0;
			this.pbAddConnection.Text = "Добавить...";
			this.pbAddConnection.UseVisualStyleBackColor = true;
			this.pbAddConnection.Click += new System.EventHandler(this.pbAddConnection_Click);
			// 
			// nmConnectionEditor
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(469, 561);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.pnlConnectionList);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(800, 600);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(485, 415);
			this.Name = "nmConnectionEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Редактор соединений";
			this.pnlConnectionList.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
