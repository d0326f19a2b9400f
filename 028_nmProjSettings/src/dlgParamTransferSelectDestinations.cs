/*
 * A dialog for managing the destinations of one transfer parameter, identified by TransferSrcID.
 * The caller sets ProjInfo, TransferSrcID, ShowStringID and ImageList before showing it; Load then
 * calls ReInitDialogControls. That method builds the tree, keeps only free and already linked
 * destinations, and highlights the linked ones. A mouse-down on a node opens a menu to link,
 * unlink or unlink all. Each action raises LinkCreated or LinkRemoved for the owner to change the
 * project, then rebuilds the tree and reselects the node by name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using nmSharedConst;

namespace nmProjSettings
{
    /// <summary>
    /// Summary description for dlgParamTransferSelectDestinations.
    /// </summary>
    public class dlgParamTransferSelectDestinations : nmWinControls.nmForm
    {
        private nmShared.nmRedrawDriver _redrawDriver;

        public System.Windows.Forms.ImageList ImageList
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
        /// Defaults to the project that is active when the dialog is constructed.
        /// </summary>
        public nmProjInfo.nmProjInfoCls ProjInfo = nmProjInfo.nmProjInfoCls.ActiveProject;
        /// <summary>
        /// The source parameter ID; a parameter whose RefID equals it counts as linked to this
        /// source.
        /// </summary>
        public uint TransferSrcID;
        public bool ShowStringID;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView trvMain;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem mniLink;
        private System.Windows.Forms.ToolStripMenuItem mniUnlink;
        private System.Windows.Forms.ToolStripMenuItem mniUnlinkAll;

        /// <summary>
        /// Handlers return bool; the Raise methods pass that value back, but the menu handlers do
        /// not read it.
        /// </summary>
        public delegate bool EventHandlerLinkCreated(object sender, int idSrc, int idDst);
        public delegate bool EventHandlerLinkRemoved(object sender, int idSrc, int idDst);

        public dlgParamTransferSelectDestinations()
        {
            InitializeComponent();
            this.InitTextValues();
            // The redraw driver wraps this form; the menu handlers switch drawing off and back on
            // through SetRedraw.
            _redrawDriver = new nmShared.nmRedrawDriver(this);
        }

        private void InitTextValues()
        {
            //++++++========== SupportTestRes.ini in section [nmProjSettings_dlgParamTransferSelectDestinations] ==========================
            this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelectDestinations_Text;
            mniLink.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelectDestinations_mniLink_Text;
            mniUnlink.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelectDestinations_mniUnlink_Text;
            mniUnlinkAll.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelectDestinations_mniUnlinkAll_Text;
        }

        protected void SetRedraw(bool bRedraw)
        {
            _redrawDriver.SetRedraw(bRedraw);
        }

        public void ReInitDialogControls()
        {
            nmTvMainHelper.Update(
                trvMain,
                ProjInfo,
                true,
                true,
                false,
                true,
                null,
                nmProjInfo.iosoProjTemplateType.nmptxtMixed,
                true,
                true,
                ShowStringID);
            //
            System.Collections.Generic.HashSet<int> free;
            System.Collections.Generic.HashSet<int> existing;
            // existing holds destinations already linked to the source, and free holds those that
            // could be linked; both are int IDs.
            ProjInfo.CollectFreeAndExistsTransferDestinations((int)TransferSrcID, out free, out existing);
            System.Collections.Generic.HashSet<uint> nodesToKeep = new System.Collections.Generic.HashSet<uint>();
            foreach (var i in free)
            {
                // Gathers IDs from AppendNodesChain for every free or existing destination, so
                // Filter in Keep mode is given one set.
                ProjInfo.AppendNodesChain(nodesToKeep, i);
            }
            foreach (var i in existing)
            {
                ProjInfo.AppendNodesChain(nodesToKeep, i);
            }
            nmTvMainHelper.Filter(trvMain, nodesToKeep, nmTvMainHelper.FilterModes.Keep);

            foreach (System.Windows.Forms.TreeNode i1 in nmTvMainHelper.GetRoot(trvMain).Nodes) // models
            {
                foreach (System.Windows.Forms.TreeNode i2 in i1.Nodes) // files and loops
                {
                    if (!nmTvMainHelper.IsFileDat(i2))
                    {
                        continue; // параметры оставляем только в файлах
                    }
                    foreach (System.Windows.Forms.TreeNode i3 in i2.Nodes)
                    {
                        if (!nmTvMainHelper.IsParam(i3))
                        {
                            continue;
                        }
                        nmProjInfo.nmFileParamInfo curParam = nmTvMainHelper.ToParamInfo(ProjInfo, i3);
                        // Linked destinations are shaded PaleGreen; free ones keep the default
                        // color.
                        if (existing.Contains((int)curParam.ID))
                        {
                            i3.BackColor = System.Drawing.Color.PaleGreen;
                            // Selects the destination whose RefID is this source, and skips the
                            // assignment when that node is already selected.
                            if (TransferSrcID == curParam.RefID &&
                                (!object.ReferenceEquals(i3, trvMain.SelectedNode)))
                            {
                                trvMain.SelectedNode = i3;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches all levels by node Name and selects the first match; when nothing matches, the
        /// selection is left as it is.
        /// </summary>
        private void SelectNode(string key)
        {
            System.Windows.Forms.TreeNode[] tns = trvMain.Nodes.Find(key, true);
            if (tns.Length != 0)
            {
                trvMain.SelectedNode = tns[0];
            }
        }

        /// <summary>
        /// Link is enabled only for a parameter not yet referring to this source, and Unlink only
        /// for one that does. A node that maps to no parameter leaves both disabled, while Unlink
        /// all stays enabled.
        /// </summary>
        private void ShowContextMenu(System.Windows.Forms.TreeNode nd)
        {
            nmProjInfo.nmFileParamInfo curParam = nmTvMainHelper.ToParamInfo(ProjInfo, nd);
            mniLink.Enabled = null != curParam && (!curParam.RefID.Equals(TransferSrcID));
            mniUnlink.Enabled = null != curParam && curParam.RefID.Equals(TransferSrcID);
            contextMenu.Show(System.Windows.Forms.Cursor.Position);
        }

        public event EventHandlerLinkCreated LinkCreated;
        /// <summary>
        /// With no subscriber the link counts as accepted (true); with several subscribers, the
        /// last handler's result is returned.
        /// </summary>
        private bool RaiseLinkCreated(int idSrc, int idDst)
        {
            if (LinkCreated == null)
            {
                return true;
            }
            return LinkCreated(this, idSrc, idDst);
        }

        public event EventHandlerLinkRemoved LinkRemoved;
        private bool RaiseLinkRemoved(int idSrc, int idDst)
        {
            if (LinkRemoved == null)
            {
                return true;
            }
            return LinkRemoved(this, idSrc, idDst);
        }

        private void dlgParamTransferSelectDestinations_Load(object sender, System.EventArgs e)
        {
            this.ReInitDialogControls();
        }

        /// <summary>
        /// The node's Name is saved before the rebuild, because ReInitDialogControls creates new
        /// nodes and SelectNode can find the old position only by name.
        /// </summary>
        private void mniLink_Click(object sender, System.EventArgs e)
        {
            SetRedraw(false);
            try
            {
                string node4sel = trvMain.SelectedNode.Name;
                nmProjInfo.nmFileParamInfo curParam = nmTvMainHelper.ToParamInfo(ProjInfo, trvMain.SelectedNode);
                RaiseLinkCreated((int)TransferSrcID, (int)curParam.ID);
                this.ReInitDialogControls();
                SelectNode(node4sel);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even when an exception was swallowed above, so the tree is never left with
                // redraw off.
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Mirrors mniLink_Click, but asks the owner to remove the link between the source and the
        /// selected parameter.
        /// </summary>
        private void mniUnlink_Click(object sender, System.EventArgs e)
        {
            SetRedraw(false);
            try
            {
                string node4sel = trvMain.SelectedNode.Name;
                nmProjInfo.nmFileParamInfo curParam = nmTvMainHelper.ToParamInfo(ProjInfo, trvMain.SelectedNode);
                RaiseLinkRemoved((int)TransferSrcID, (int)curParam.ID);
                this.ReInitDialogControls();
                SelectNode(node4sel);
            }
            catch (Exception)
            {
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void mniUnlinkAll_Click(object sender, System.EventArgs e)
        {
            SetRedraw(false);
            try
            {
                //
                string node4sel = trvMain.SelectedNode.Name;
                // The linked destinations are read once from the project before any removal, then
                // a removal is raised for each one.
                var existing = ProjInfo.CollectExistsTransferDestinations((int)TransferSrcID);
                foreach (var i in existing)
                {
                    RaiseLinkRemoved((int)TransferSrcID, i);
                }
                this.ReInitDialogControls();
                SelectNode(node4sel);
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
        /// Runs for any mouse button. The node under the pointer becomes the selection, and
        /// clicking empty space clears it.
        /// </summary>
        private void trvMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.TreeNode curNode = trvMain.GetNodeAt(e.X, e.Y);
            if (trvMain.SelectedNode != curNode)
            {
                trvMain.SelectedNode = curNode;
            }
            if (null != trvMain.SelectedNode)
            {
                // The menu opens only when X lies strictly inside the node's bounds, so clicks to
                // the left of the node, such as on the expand glyph, only select.
                if (e.X > curNode.Bounds.X && e.X < curNode.Bounds.Right)
                {
                    ShowContextMenu(trvMain.SelectedNode);
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The components container owns the context menu, so disposing it releases the menu too.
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
            this.trvMain.Size = new System.Drawing.Size(403, 302);
            this.trvMain.TabIndex = 9;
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
            this.contextMenu.Size = new System.Drawing.Size(168, 76);
            // 
            // mniLink
            // 
            this.mniLink.Name = "mniLink";
            this.mniLink.Size = new System.Drawing.Size(167, 24);
            this.mniLink.Text = "Привязать";
            this.mniLink.Click += new System.EventHandler(this.mniLink_Click);
            // 
            // mniUnlink
            // 
            this.mniUnlink.Name = "mniUnlink";
            this.mniUnlink.Size = new System.Drawing.Size(167, 24);
            this.mniUnlink.Text = "Отвязать";
            this.mniUnlink.Click += new System.EventHandler(this.mniUnlink_Click);
            // 
            // mniUnlinkAll
            // 
            this.mniUnlinkAll.Name = "mniUnlinkAll";
            this.mniUnlinkAll.Size = new System.Drawing.Size(167, 24);
            this.mniUnlinkAll.Text = "Отвязать все";
            this.mniUnlinkAll.Click += new System.EventHandler(this.mniUnlinkAll_Click);
            // 
            // dlgParamTransferSelectDestinations
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(403, 302);
            this.Controls.Add(this.trvMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgParamTransferSelectDestinations";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Получатели трансфер-параметра";
            this.Load += new System.EventHandler(this.dlgParamTransferSelectDestinations_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
