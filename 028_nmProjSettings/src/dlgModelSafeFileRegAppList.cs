/*
 * Edits a registry list of viewer applications grouped by stored-file extension. Init reads the
 * ModelSafeFileRegAppList subkey into a tree with three levels: a root node, one node per
 * extension, and app nodes that each hold two leaves for the command line and the exe path. Remove
 * deletes a chosen extension or app node after confirmation. OK then deletes every extension
 * subkey and rewrites them all from the tree, so the tree holds the complete state that gets
 * saved.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// Сводное описание для dlgModelSafeFileRegAppList.
    /// </summary>
    public class dlgModelSafeFileRegAppList : nmWinControls.nmForm
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Button pbChange;
        private System.Windows.Forms.Button pbRemove;
        private System.Windows.Forms.Button pbAdd;
        private System.Windows.Forms.TreeView tvMain;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.TextBox dfInfo;
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Kept from the constructor so that pbOk_Click writes back under the same key that Init
        /// read from.
        /// </summary>
        private Microsoft.Win32.RegistryKey _regKey;
        public dlgModelSafeFileRegAppList(Microsoft.Win32.RegistryKey regKey)
        {
            //
            // Требуется для поддержки конструктора форм Windows
            //
            InitializeComponent();
            Init(regKey);
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows
        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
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
            // 
            // panel1
            // 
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
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(416, 16);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.TabIndex = 4;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(336, 16);
            this.pbOk.Name = "pbOk";
            this.pbOk.TabIndex = 3;
            this.pbOk.Text = "Ok";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbChange
            // 
            this.pbChange.Location = new System.Drawing.Point(168, 16);
            this.pbChange.Name = "pbChange";
            this.pbChange.TabIndex = 2;
            this.pbChange.Text = "Изменить";
            this.pbChange.Click += new System.EventHandler(this.pbChange_Click);
            // 
            // pbRemove
            // 
            this.pbRemove.Location = new System.Drawing.Point(88, 16);
            this.pbRemove.Name = "pbRemove";
            this.pbRemove.TabIndex = 1;
            this.pbRemove.Text = "Удалить";
            this.pbRemove.Click += new System.EventHandler(this.pbRemove_Click);
            // 
            // pbAdd
            // 
            this.pbAdd.Location = new System.Drawing.Point(8, 16);
            this.pbAdd.Name = "pbAdd";
            this.pbAdd.TabIndex = 0;
            this.pbAdd.Text = "Добавить";
            this.pbAdd.Click += new System.EventHandler(this.pbAdd_Click);
            // 
            // dfInfo
            // 
            this.dfInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dfInfo.Location = new System.Drawing.Point(0, 433);
            this.dfInfo.Name = "dfInfo";
            this.dfInfo.ReadOnly = true;
            this.dfInfo.Size = new System.Drawing.Size(504, 20);
            this.dfInfo.TabIndex = 4;
            this.dfInfo.Text = "dfInfo";
            // 
            // tvMain
            // 
            this.tvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvMain.HideSelection = false;
            this.tvMain.ImageIndex = -1;
            this.tvMain.Location = new System.Drawing.Point(0, 0);
            this.tvMain.Name = "tvMain";
            this.tvMain.SelectedImageIndex = -1;
            this.tvMain.Size = new System.Drawing.Size(504, 453);
            this.tvMain.TabIndex = 3;
            this.tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // dlgModelSafeFileRegAppList
            // 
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
        private void Init(Microsoft.Win32.RegistryKey regKey)
        {
            _regKey = regKey;
            tvMain.Nodes.Clear();
            TreeNode ndMain = tvMain.Nodes.Add("Зарегистрированные расширения хранимых файлов");
            // CreateSubKey opens the key or creates it if it is missing, so a first run gives an
            // empty list under the root node.
            Microsoft.Win32.RegistryKey regSource = regKey.CreateSubKey("ModelSafeFileRegAppList");
            foreach (string extName in regSource.GetSubKeyNames())
            {
                TreeNode ndExt = ndMain.Nodes.Add(extName);
                Microsoft.Win32.RegistryKey regExt = regSource.CreateSubKey(extName);
                foreach (string appName in regExt.GetSubKeyNames())
                {
                    Microsoft.Win32.RegistryKey regApp = regExt.CreateSubKey(appName);
                    // A missing CommandLine value falls back to "{0}" and a missing ExePath value
                    // falls back to "notepad.exe". Each value is cast to string.
                    AddAppNode(ndExt, appName, (string)regApp.GetValue("CommandLine", "{0}"), (string)regApp.GetValue("ExePath", "notepad.exe"));
                }
            }

        }

        /// <summary>
        /// The leaf order matters: CommandLine goes at index 0 and ExePath at index 1, and
        /// pbOk_Click reads the leaves back by those positions.
        /// </summary>
        private void AddAppNode(TreeNode ndExt, string appName, string CommandLine, string exePath)
        {
            TreeNode nd = new TreeNode(appName);
            nd.Nodes.Add(CommandLine);
            nd.Nodes.Add(exePath);
            ndExt.Nodes.Add(nd);
        }

        private void tvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {

        }
        private void AddAppDlg(TreeNode ndExt)
        {
        }
        private void pbAdd_Click(object sender, System.EventArgs e)
        {
            TreeNode ndSelected = tvMain.SelectedNode;
            // This passes only when the selected node is at depth 2, which means it has a
            // grandparent that is the root, so the node is an app node.
            if (ndSelected != null && ndSelected.Parent != null && ndSelected.Parent.Parent != null)
                if (ndSelected.Parent.Parent.Parent == null)
                {
                    AddAppDlg(ndSelected);
                }

        }

        private void pbRemove_Click(object sender, System.EventArgs e)
        {
            // Nothing happens when no node is selected, when the root is selected, or when a leaf
            // at level 3 is selected, so only extension and app nodes can be removed. Removing an
            // extension also removes its apps.
            if (tvMain.SelectedNode == null || tvMain.SelectedNode.Parent == null || tvMain.SelectedNode.Level > 2)
                return;
            if (DialogResult.Yes == nmWinControls.nmMessageBox.Show(this, "Вы уверены, что хотите удалить этот элемент из списка?", "Запрос на удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                tvMain.SelectedNode.Parent.Nodes.Remove(tvMain.SelectedNode);
            }
        }

        private void pbChange_Click(object sender, System.EventArgs e)
        {
        }

        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // All old extension subkeys are deleted first so that extensions removed from the tree
            // also disappear from the registry. DeleteSubKeyTree removes the app subkeys beneath
            // them as well.
            Microsoft.Win32.RegistryKey regAppSet = _regKey.CreateSubKey("ModelSafeFileRegAppList");
            foreach (string oldExtName in regAppSet.GetSubKeyNames())
                regAppSet.DeleteSubKeyTree(oldExtName);
            // Nodes[0] is the single root node built by Init, and its children are the extension
            // nodes.
            foreach (TreeNode ndExt in tvMain.Nodes[0].Nodes)
            {
                Microsoft.Win32.RegistryKey regExtSet = regAppSet.CreateSubKey(ndExt.Text);
                foreach (TreeNode ndApp in ndExt.Nodes)
                {
                    Microsoft.Win32.RegistryKey regAppName = regExtSet.CreateSubKey(ndApp.Text);
                    regAppName.SetValue("CommandLine", ndApp.Nodes[0].Text);
                    regAppName.SetValue("ExePath", ndApp.Nodes[1].Text);
                }
            }
            // This is reached only after every registry write succeeds. An exception thrown
            // earlier leaves the dialog open and the key possibly half rewritten.
            this.DialogResult = DialogResult.OK;
        }

        private void dlgModelSafeFileRegAppList_Load(object sender, System.EventArgs e)
        {

        }
    }
}
