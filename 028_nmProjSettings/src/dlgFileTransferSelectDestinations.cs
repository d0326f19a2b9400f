/*
 * Lets the user link and unlink destinations for one transfer source, given by TransferSrcID, on a
 * tree of the project in ProjInfo. ReInitDialogControls rebuilds the tree, keeps only the
 * candidate destinations with their node chains, tints some file nodes and selects the source's
 * node. Load calls it, so TransferSrcID, ShowStringID and ProjInfo must be set before the form
 * loads. Menu commands do no linking themselves: they raise LinkCreated or LinkRemoved for
 * subscribers to apply, then rebuild the tree and reselect the previous node by name, with
 * painting suspended around the work.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using nmWinControls;
using nmShared;
using nmSharedConst;
using nmProjInfo;
using nmMUI;

namespace nmProjSettings
{
    public class dlgFileTransferSelectDestinations : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// Turns painting off and on for this form through SetRedraw while menu commands run.
        /// </summary>
        private nmRedrawDriver _redrawDriver;
        public uint TransferSrcID;
        public bool ShowStringID;

        #endregion

        #region Windows Components Region
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView trvMain;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem mniLink;
        private System.Windows.Forms.ToolStripMenuItem mniUnlink;
        private System.Windows.Forms.ToolStripMenuItem mniUnlinkAll;
        #endregion

        #region Properties
        public ImageList ImageList 
        {
            get
            {
                return trvMain.ImageList;
            }
            set
            {
                trvMain.ImageList = value;
            }
        }

        /// <summary>
        /// Defaults to the active project at the moment the form is created; callers may replace it
        /// before Load.
        /// </summary>
        public nmProjInfoCls ProjInfo = nmProjInfoCls.ActiveProject;
        #endregion

        #region UIEvents handlers region

        public delegate bool EventHandlerLinkCreated(object sender, int idSrc, int idDst);
        public event EventHandlerLinkCreated LinkCreated;
        /// <summary>
        /// Returns true when nobody subscribes, and otherwise the subscriber's answer;
        /// RaiseLinkRemoved works the same way.
        /// </summary>
        private bool RaiseLinkCreated(int idSrc, int idDst)
        {
            return LinkCreated == null
                ? true
                : LinkCreated(this, idSrc, idDst);
        }

        public delegate bool EventHandlerLinkRemoved(object sender, int idSrc, int idDst);
        public event EventHandlerLinkRemoved LinkRemoved;
        private bool RaiseLinkRemoved(int idSrc, int idDst)
        {
            return LinkRemoved == null
                ? true
                : LinkRemoved(this, idSrc, idDst);
        }

        public event EventHandler FileLinkChoose;
        private void RaiseFileLinkChoose()
        {
            if(FileLinkChoose != null) 
                FileLinkChoose(this, System.EventArgs.Empty);
        }
        #endregion

        public dlgFileTransferSelectDestinations()
        {
            InitializeComponent();
            InitTextValues();
            _redrawDriver = new nmRedrawDriver(this);
        }

        private void InitTextValues()
        {
            Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_Text;
            this.mniLink.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_mniLink_Text;
            this.mniUnlink.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_mniUnlink_Text;
            this.mniUnlinkAll.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_mniUnlinkAll_Text;
        }

        protected void SetRedraw(bool bRedraw)
        {
            _redrawDriver.SetRedraw(bRedraw);
        }


        public void ReInitDialogControls()
        {
            nmTvMainHelper.Update(trvMain, ProjInfo,
                true,
                true,
                false,
                true,
                null,
                iosoProjTemplateType.prjTemplateTypeAgent,
                true, 
                true, 
                ShowStringID, 
                true, 
                true,
                true,
                false);

            HashSet<int> idsFiles, idsModels;
            // Gets the candidate file IDs and model IDs for the source as two separate sets.
            ProjInfo.CollectFreeAndExistsTransferDestinations((int)TransferSrcID, out idsFiles, out idsModels);

            // AppendNodesChain adds each candidate's node chain to one uint set, which the Keep
            // filter then uses as the list of nodes to retain.
            HashSet<uint> idsForFilter = new HashSet<uint>();
            foreach (var idFile in idsFiles)
            {
                ProjInfo.AppendNodesChain(idsForFilter, idFile);
            }

            foreach (var idModel in idsModels)
            {
                ProjInfo.AppendNodesChain(idsForFilter, idModel);
            }

            nmTvMainHelper.Filter(trvMain, idsForFilter, nmTvMainHelper.FilterModes.Keep);

            // Only the two levels below the root are visited, so file nodes deeper in the tree are
            // neither tinted nor selected.
            foreach (TreeNode ndRoot in nmTvMainHelper.GetRoot(trvMain).Nodes)
            {
                foreach (TreeNode nd in ndRoot.Nodes)
                {
                    if (nmTvMainHelper.IsFileDat(nd))
                    {
                        var fileInfo = nmTvMainHelper.ToFileInfo(ProjInfo, nd);
                        if (fileInfo.nmdfiTransferFile != null)
                        {
                            // A file whose transfer file ID is among the candidate model IDs gets
                            // a pale green background.
                            if (idsModels.Contains((int)fileInfo.nmdfiTransferFile.ID))
                            {
                                nd.BackColor = Color.PaleGreen;
                            }

                            // The file bound to this source becomes the selection; the guard skips
                            // the assignment when that node is already selected.
                            if (fileInfo.nmdfiTransferFile.ID == TransferSrcID
                                && trvMain.SelectedNode != nd)
                            {
                                trvMain.SelectedNode = nd;
                            }
                        }
                    }
                }
            }
        }

        // ================== Helpers ==================

        private void SelectNode(string key)
        {
            // Find matches node Name against the key at any depth; the first hit wins, and no hit
            // leaves the selection unchanged.
            var nodes = trvMain.Nodes.Find(key, true);
            if(nodes.Length > 0)
            {
                trvMain.SelectedNode = nodes[0];
            }
        }

        private void ShowContextMenu(TreeNode nd)
        {
            bool isModel = nmTvMainHelper.IsModel(nd);
            var model = isModel ? nmTvMainHelper.ToModelInfo(ProjInfo, nd) : null;
            // Model nodes without file transfer support get no menu at all.
            if(isModel && !model.FileTransferSupported)
                return;

            // Link is offered only on model nodes, and Unlink only on a file whose transfer file
            // ID equals the source. Unlink all is never disabled here.
            mniLink.Enabled = isModel;

            var file = nmTvMainHelper.ToFileInfo(ProjInfo, nd);
            mniUnlink.Enabled = (file != null)
                && (file.nmdfiTransferFile != null)
                && (file.nmdfiTransferFile.ID == TransferSrcID);

            contextMenu.Show(Cursor.Position);
        }

        private void dlgFileTransferSelectDestinations_Load(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }

        private void mniLink_Click(object sender, EventArgs e)
        {
            SetRedraw(false);

            try
            {
                // The name is captured before the rebuild because ReInitDialogControls replaces
                // the nodes, and SelectNode finds the new node by it. Any exception, such as one
                // from a null selection, is swallowed, and the finally block still restores
                // painting.
                string selName = trvMain.SelectedNode.Name;
                var model = nmTvMainHelper.ToModelInfo(ProjInfo, trvMain.SelectedNode);
                RaiseLinkCreated((int)TransferSrcID, (int)model.ID);
                ReInitDialogControls();
                SelectNode(selName);
            }
            catch (Exception)
            {
                
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void mniUnlink_Click(object sender, EventArgs e)
        {
            SetRedraw(false);

            try
            {
                string selName = trvMain.SelectedNode.Name;
                var fInfo = nmTvMainHelper.ToFileInfo(ProjInfo, trvMain.SelectedNode);
                // The destination passed is the file's own ID, whereas Link passes the model ID.
                RaiseLinkRemoved((int)TransferSrcID, (int)fInfo.ID);
                ReInitDialogControls();
                SelectNode(selName);
            }
            catch (Exception)
            {
                
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void mniUnlinkAll_Click(object sender, EventArgs e)
        {
            SetRedraw(false);

            try
            {
                string selName = trvMain.SelectedNode.Name;
                // One LinkRemoved is raised for each existing destination ID, and the tree is
                // rebuilt only once afterwards.
                var ids = ProjInfo.CollectExistsTransferDestinations((int)TransferSrcID);
                foreach (var id in ids)
                {
                    RaiseLinkRemoved((int)TransferSrcID, id);
                }
                ReInitDialogControls();
                SelectNode(selName);
            }
            catch (Exception)
            {
                
            }
            finally
            {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Any mouse button selects the node under the pointer, or clears the selection over empty
        /// space. The menu opens only when the pointer's X lies strictly inside the node's bounds.
        /// </summary>
        private void trvMain_MouseDown(object sender, MouseEventArgs e)
        {
            var nd = trvMain.GetNodeAt(e.X, e.Y);
            if(trvMain.SelectedNode != nd)
                trvMain.SelectedNode = nd;

            if(trvMain.SelectedNode != null
                && e.X > nd.Bounds.X && e.X < nd.Bounds.Right)
            {
                ShowContextMenu(trvMain.SelectedNode);
            }
        }

        /// <summary>
        /// Before form is fully closed, clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("trvMain");
            this.trvMain = new nmWinControls.nmTreeView();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniLink = new System.Windows.Forms.ToolStripMenuItem();
            this.mniUnlink = new System.Windows.Forms.ToolStripMenuItem();
            this.mniUnlinkAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // trvMain
            // 
            this.trvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvMain.HideSelection = false;
            this.trvMain.Location = new System.Drawing.Point(0, 0);
            this.trvMain.Name = "trvMain";
            treeNode1.Name = "";
            treeNode1.Text = "trvMain";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.trvMain.Size = new System.Drawing.Size(407, 309);
            this.trvMain.TabIndex = 10;
            this.trvMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseDown);
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniLink,
            this.mniUnlink,
            this.mniUnlinkAll});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(211, 104);
            // 
            // mniLink
            // 
            this.mniLink.Name = "mniLink";
            this.mniLink.Size = new System.Drawing.Size(210, 24);
            this.mniLink.Text = "Привязать";
            this.mniLink.Click += new System.EventHandler(this.mniLink_Click);
            // 
            // mniUnlink
            // 
            this.mniUnlink.Name = "mniUnlink";
            this.mniUnlink.Size = new System.Drawing.Size(210, 24);
            this.mniUnlink.Text = "Отвязать";
            this.mniUnlink.Click += new System.EventHandler(this.mniUnlink_Click);
            // 
            // mniUnlinkAll
            // 
            this.mniUnlinkAll.Name = "mniUnlinkAll";
            this.mniUnlinkAll.Size = new System.Drawing.Size(210, 24);
            this.mniUnlinkAll.Text = "Отвязать все";
            this.mniUnlinkAll.Click += new System.EventHandler(this.mniUnlinkAll_Click);
            // 
            // dlgFileTransferSelectDestinations
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(407, 309);
            this.Controls.Add(this.trvMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgFileTransferSelectDestinations";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Получатели трансфер-файла";
            this.Load += new System.EventHandler(this.dlgFileTransferSelectDestinations_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
    }
}
