/*
 * Shows the extensions and viewer programs stored under the "ModelSafeFileRegAppList" registry
 * subkey as a tree, lets the user remove entries, and writes the tree back when Ok is pressed. The
 * registry key passed to the constructor is kept in _regKey, read into the tree by Init and reused
 * by pbOk_Click. The tree has four levels: one root (level 0), extension nodes (level 1),
 * application nodes (level 2), and two leaves under each application. The first leaf holds the
 * command line and the second holds the exe path. pbOk_Click reads these leaves by position, so
 * their order matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using nmWinControls;
using nmShared;

using Microsoft.Win32;

namespace nmProjSettings
{
    public class dlgModelSafeFileRegAppList : nmForm
    {
        private Panel panel1;
        private Button pbCancel;
        private Button pbOk;
        private Button pbChange;
        private Button pbRemove;
        private Button pbAdd;
        private TreeView tvMain;
        private ToolTip toolTip;
        private HelpProvider helpProvider;
        private TextBox dfInfo;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Parent key given to the constructor; pbOk_Click writes the edited list back under the
        /// same subkey.
        /// </summary>
        RegistryKey _regKey;

        public dlgModelSafeFileRegAppList(RegistryKey regKey)
        {
            InitializeComponent();


            Init(regKey);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbChange = new System.Windows.Forms.Button();
            this.pbRemove = new System.Windows.Forms.Button();
            this.pbAdd = new System.Windows.Forms.Button();
            this.dfInfo = new System.Windows.Forms.TextBox();
            this.tvMain = new nmWinControls.nmTreeView();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.pbCancel);
            this.panel1.Controls.Add(this.pbOk);
            this.panel1.Controls.Add(this.pbChange);
            this.panel1.Controls.Add(this.pbRemove);
            this.panel1.Controls.Add(this.pbAdd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 453);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(504, 48);
            this.panel1.TabIndex = 2;
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(416, 16);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.TabIndex = 4;
            this.pbCancel.Text = "Отмена";
            this.pbOk.Location = new System.Drawing.Point(336, 16);
            this.pbOk.Name = "pbOk";
            this.pbOk.TabIndex = 3;
            this.pbOk.Text = "Ok";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            this.pbChange.Location = new System.Drawing.Point(168, 16);
            this.pbChange.Name = "pbChange";
            this.pbChange.TabIndex = 2;
            this.pbChange.Text = "Изменить";
            this.pbChange.Click += new System.EventHandler(this.pbChange_Click);
            this.pbRemove.Location = new System.Drawing.Point(88, 16);
            this.pbRemove.Name = "pbRemove";
            this.pbRemove.TabIndex = 1;
            this.pbRemove.Text = "Удалить";
            this.pbRemove.Click += new System.EventHandler(this.pbRemove_Click);
            this.pbAdd.Location = new System.Drawing.Point(8, 16);
            this.pbAdd.Name = "pbAdd";
            this.pbAdd.TabIndex = 0;
            this.pbAdd.Text = "Добавить";
            this.pbAdd.Click += new System.EventHandler(this.pbAdd_Click);
            this.dfInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dfInfo.Location = new System.Drawing.Point(0, 433);
            this.dfInfo.Name = "dfInfo";
            this.dfInfo.ReadOnly = true;
            this.dfInfo.Size = new System.Drawing.Size(504, 20);
            this.dfInfo.TabIndex = 4;
            this.dfInfo.Text = "dfInfo";
            this.tvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvMain.HideSelection = false;
            this.tvMain.ImageIndex = -1;
            this.tvMain.Location = new System.Drawing.Point(0, 0);
            this.tvMain.Name = "tvMain";
            this.tvMain.SelectedImageIndex = -1;
            this.tvMain.Size = new System.Drawing.Size(504, 453);
            this.tvMain.TabIndex = 3;
            this.tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(504, 501);
            this.Controls.Add(this.dfInfo);
            this.Controls.Add(this.tvMain);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgModelSafeFileRegAppList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Список зарегестрированных просмотрщиков для хранимых файлов";
            this.Load += new System.EventHandler(this.dlgModelSafeFileRegAppList_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region event procedures

        /// <summary>
        /// CreateSubKey opens or creates each key, so a missing subkey shows an empty list rather
        /// than failing. Values absent from an application key appear as "{0}" and "notepad.exe".
        /// </summary>
        void Init(RegistryKey regKey)
        {
            _regKey = regKey;

            // Init Ext TreeView
            
            tvMain.Nodes.Clear();


            TreeNode ndExt = tvMain.Nodes.Add("Зарегистрированные расширения хранимых файлов");
            RegistryKey OpenExt = regKey.CreateSubKey("ModelSafeFileRegAppList");

            foreach (string extName in OpenExt.GetSubKeyNames())
            {
                TreeNode ndAppList = ndExt.Nodes.Add(extName);

                RegistryKey regAppList = OpenExt.CreateSubKey(extName);

                foreach (string appName in regAppList.GetSubKeyNames())
                {
                    RegistryKey regApp = regAppList.CreateSubKey(appName);

                    AddAppNode(ndAppList,
                        appName, 
                        (string)regApp.GetValue("CommandLine", "{0}"),
                        (string)regApp.GetValue("ExePath", "notepad.exe")
                              );
                }
                
            }


        }

        /// <summary>
        /// Children must be added in this order: Nodes[0] is the command line and Nodes[1] is the
        /// exe path, as pbOk_Click expects.
        /// </summary>
        void AddAppNode(TreeNode ndExt, string appName, string CommandLine, string exePath)
        {

            TreeNode ndAppName = new TreeNode(appName);

            ndAppName.Nodes.Add(CommandLine);
            ndAppName.Nodes.Add(exePath);
            
            ndExt.Nodes.Add(ndAppName);
        }


        #endregion event procedures

        private void tvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        void AddAppDlg( TreeNode ndExt)
        {
        }

        private void pbAdd_Click(object sender, EventArgs e)
        {
            TreeNode ndExt = tvMain.SelectedNode;
            if (ndExt == null || ndExt.Parent == null)
                return;
            // Only an application node passes this test. For root → ".txt" → "App", selecting
            // "App" calls AddAppDlg, while selecting ".txt" does nothing because its grandparent
            // is null.
            if (ndExt.Parent.Parent != null && ndExt.Parent.Parent.Parent == null)
                AddAppDlg(ndExt);
        }

        private void pbRemove_Click(object sender, EventArgs e)
        {
            // Only extension nodes (level 1) and application nodes (level 2) can be removed. The
            // root and the value leaves stay, so every application keeps both leaves that Ok reads
            // by index.
            if (tvMain.SelectedNode == null || tvMain.SelectedNode.Parent == null || tvMain.SelectedNode.Level > 2)
                return;
            if (DialogResult.Yes == nmMessageBox.Show(
                    this,
                    "Вы уверены, что хотите удалить этот элемент из списка?",
                    "Запрос на удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                tvMain.SelectedNode.Parent.Nodes.Remove(tvMain.SelectedNode);
            }
        }

        private void pbChange_Click(object sender, EventArgs e)
        {
        }

        private void pbOk_Click(object sender, EventArgs e)
        {
            // Every existing extension subkey is deleted before the tree is written. Anything
            // removed from the tree is therefore gone from the registry too.
            RegistryKey OpenExt = _regKey.CreateSubKey("ModelSafeFileRegAppList");
            foreach (string oldExtName in OpenExt.GetSubKeyNames())
                OpenExt.DeleteSubKeyTree(oldExtName);

            foreach (TreeNode ndExt in tvMain.Nodes[0].Nodes)
            {
                RegistryKey regAppList = OpenExt.CreateSubKey(ndExt.Text);

                foreach (TreeNode ndAppList in ndExt.Nodes)
                {
                    RegistryKey regApp = regAppList.CreateSubKey(ndAppList.Text);

                    regApp.SetValue("CommandLine", ndAppList.Nodes[0].Text);
                    regApp.SetValue("ExePath", ndAppList.Nodes[1].Text);
                }
            }
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void dlgModelSafeFileRegAppList_Load(object sender, EventArgs e)
        {

        }
    }
}
