/*
 * Lets the user link the transfer-file source TransferSrcID to destinations in a project tree
 * filtered down to free destinations and those already linked to this source. Load calls
 * ReInitDialogControls, which rebuilds and filters the tree, shades linked files and selects the
 * file whose transfer file is the source. A mouse press over a node opens a context menu. Its
 * items raise LinkCreated or LinkRemoved, leaving the actual change to the subscribers, then
 * rebuild the tree and restore the selection by node name. ProjInfo, TransferSrcID, ShowStringID
 * and ImageList are read on every rebuild, so values set before Load take effect on the first one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;
using nmMUI;
using nmGrid;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings
{
    public class dlgFileTransferSelectDestinations : System.Windows.Forms.Form
	{
        /// <summary>
        /// Драйвер управления перерисовкой дерева.
        /// </summary>
        private nmRedrawDriver _redrawDriver;

        /// <summary>
        /// ID объекта-источника трансфер-файла.
        /// </summary>
        public uint TransferSrcID = 0;

        /// <summary>
        /// Показывать идентификаторы объектов при строковых ID.
        /// </summary>
        public bool ShowStringID = false;

        /// <summary>
        /// Image list of the control.
        /// </summary>
        public ImageList ImageList
        {
            get { return trvMain.ImageList; }
            set { trvMain.ImageList = value; }
        }

        /// <summary>
        /// Корневой элемент, с которым работает диалог.
        /// </summary>
        public nmProjInfoCls ProjInfo = nmProjInfoCls.ActiveProject;

        /// <summary>
        /// The redraw driver is built after the controls exist; the menu handlers reach it through
        /// SetRedraw.
        /// </summary>
        public dlgFileTransferSelectDestinations()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitTextValues();

            //
            // Init Helpers
            //
            _redrawDriver = new nmRedrawDriver(this);
        }

        void InitTextValues()
        {
            this.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_Text;

            mniLink.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_mniLink_Text;
            mniUnlink.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_mniUnlink_Text;
            mniUnlinkAll.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelectDestinations_mniUnlinkAll_Text;
        }

        /// <summary>
        /// Выкл/вкл перерисовку динамических компонентов формы.
        /// </summary>
        /// <param name="bRedraw">Отобразить/запретить перерисовку.</param>
        protected void SetRedraw(bool bRedraw)
        {
            // Each menu handler calls this with false before its work and with true in a finally
            // block, so redrawing is switched back even when the action throws.
            _redrawDriver.SetRedraw(bRedraw);
        }

        /// <summary>
        /// Перегрузка дерева.
        /// </summary>
        public void ReInitDialogControls()
        {
            //** 1: Обновим дерево:
            nmTvMainHelper.Update
                (
                trvMain,
                ProjInfo,
                true,
                true,
                false,
                true,
                null,
                iosoProjTemplateType.Default,
                true,
                true,
                ShowStringID,
                true,
                true,
                true,
                false
                );

            //** 2: Выбираем узлы, описывающие список файлов
            //**    свободных & привязанных к текущему источнику:
            HashSet<int> freeFileIDs;
            HashSet<int> linkedFileIDs;
            // TransferSrcID is cast to int here, and the project fills two ID sets: free
            // destinations, and destinations already linked to this source.
            ProjInfo.CollectFreeAndExistsTransferDestinations((int)TransferSrcID, out freeFileIDs, out linkedFileIDs);

            //** 3: Собираем полный список всех узлов моделей, в которых
            //**    выбранные узлы находятся:
            HashSet<uint> myIDs = new HashSet<uint>();
            // free:
            foreach (int idCur in freeFileIDs)
            {
                // AppendNodesChain adds the file's chain of node IDs to myIDs, so the Keep filter
                // below retains each wanted file together with the nodes it lies in.
                ProjInfo.AppendNodesChain(myIDs, idCur);
            }
            // linked:
            foreach (int idCur in linkedFileIDs)
            {
                ProjInfo.AppendNodesChain(myIDs, idCur);
            }

            //** 4: Фильтруем список, оставляя только те узлы, чьи ID
            //**    присутствуют в myIDs:
            nmTvMainHelper.Filter(trvMain, myIDs, nmTvMainHelper.FilterModes.Keep);

            //** 5: Проходим все устройства и отмечаем файлы,
            //**    указанные в linkedFileIDs.
            foreach (TreeNode nmModel in nmTvMainHelper.GetRoot(trvMain).Nodes)
            {
                // Only direct children of each model are examined; non-file nodes and files
                // without a transfer file are skipped.
                foreach (TreeNode nmDataFile in nmModel.Nodes)
                {
                    // Проверим, что узел - файл:
                    if (!nmTvMainHelper.IsFileDat(nmDataFile))
                        continue;

                    nmDataFileInfo nmdfiCur = nmTvMainHelper.ToFileInfo(ProjInfo, nmDataFile);
                    if (nmdfiCur.nmdfiTransferFile == null)
                        continue;

                    // Проверим, указан ли файл в списке привязанных:
                    if (linkedFileIDs.Contains((int)nmdfiCur.nmdfiTransferFile.ID))
                    {
                        // Pale green marks a file whose transfer file ID is among the linked IDs.
                        nmDataFile.BackColor = Color.PaleGreen;
                    }

                    // A file whose transfer file ID equals TransferSrcID becomes the selection,
                    // and if several match, the last in tree order wins. The inequality check
                    // avoids reassigning a node that is already selected.
                    if (nmdfiCur.nmdfiTransferFile.ID == TransferSrcID)
                    {
                        if (trvMain.SelectedNode != nmDataFile)
                        {
                            trvMain.SelectedNode = nmDataFile;
                        }
                    }

                }
            }
        }

        void SelectNode(string key)
        {
            // Find searches node Name keys through all levels, and the first match is selected; no
            // match leaves the selection unchanged. After a rebuild the handlers locate the
            // previous node by its saved Name rather than by reference.
            TreeNode[] tnds = this.trvMain.Nodes.Find(key, true);
            if (tnds.Length > 0)
            {
                this.trvMain.SelectedNode = tnds[0];
            }
        }

        void ShowContextMenu(TreeNode nd)
        {
            //** 1: Настройка меню:
            // Модель:
            bool bIsModel = nmTvMainHelper.IsModel(nd);
            // Non-model nodes get null here, and the bIsModel guard below keeps that null from
            // being dereferenced.
            nmModelInfo nmmiTarget = (bIsModel) ? nmTvMainHelper.ToModelInfo(ProjInfo, nd) : null;

            // Возможно, интересующую нас устройство не поддерживает механизм
            // ТФ (в случае, если в проекте присутствует пункт, привязанный 
            // к устройству с ошибкой агента).
            if (bIsModel && !(nmmiTarget.FileTransferSupported))
                return;

            // A model that does not support file transfer has already returned above, so no menu
            // appears for it. Link is offered only on model nodes.
            this.mniLink.Enabled = bIsModel;

            // Файл:
            nmDataFileInfo nmdfiTarget = nmTvMainHelper.ToFileInfo(ProjInfo, nd);

            // Unlink is offered only on a file whose transfer file is the current source.
            // ToFileInfo is also called on model nodes, and the null checks cover both a null
            // result and a file without a transfer file. Unlink all is never disabled here.
            this.mniUnlink.Enabled = (nmdfiTarget != null) && (nmdfiTarget.nmdfiTransferFile != null) && nmdfiTarget.nmdfiTransferFile.ID == TransferSrcID;


            //** 2: Отображаем меню:
            this.contextMenu.Show(Cursor.Position);
        }


        /// <summary>
        /// Handlers get the source and destination IDs and return a bool; with several subscribers,
        /// invoking the delegate yields only the last handler's result.
        /// </summary>
        public delegate bool EventHandlerLinkCreated(object sender, int idSrc, int idDst);
        /// <summary>
        /// Возникает при создании пользователем привязки.
        /// </summary>
        public event EventHandlerLinkCreated LinkCreated = null;
        /// <summary>
        /// Вызывает обработчики события EventHandlerLinkCreated.
        /// </summary>
        private bool RaiseLinkCreated(int idSrc, int idDst)
        {
            // With no subscriber the link counts as accepted and true is returned; the menu
            // handlers below ignore the result either way.
            if (LinkCreated == null)
                return true;

            return LinkCreated(this, idSrc, idDst);
        }

        public delegate bool EventHandlerLinkRemoved(object sender, int idSrc, int idDst);
        /// <summary>
        /// Возникает при удалении пользователем привязки.
        /// </summary>
        public event EventHandlerLinkRemoved LinkRemoved = null;
        /// <summary>
        /// Вызывает обработчики события EventHandlerLinkRemoved.
        /// </summary>
        private bool RaiseLinkRemoved(int idSrc, int idDst)
        {
            if (LinkRemoved == null)
                return true;

            return LinkRemoved(this, idSrc, idDst);
        }

        public event EventHandler FileLinkChoose = null;
        /// <summary>
        /// Вызывает FileLinkChoose.
        /// </summary>
        private void RaiseFileLinkChoose()
        {
            if (FileLinkChoose == null)
                return;

            FileLinkChoose(this, new EventArgs());
        }


        #region --- Обработчики из области "Устройства" ---
        private void dlgFileTransferSelectDestinations_Load(object sender, EventArgs e)
        {
            // The tree is first filled on Load rather than in the constructor, so properties set
            // between construction and showing are used.
            ReInitDialogControls();
        }
        #endregion


        #region --- Обработчики из области "Контекстное меню" ---
        private void mniLink_Click(object sender, System.EventArgs e)
        {
            // The handler saves the selected node's Name, raises LinkCreated with the source and
            // the selected model's ID, then rebuilds and reselects by that Name. Any exception,
            // including the one from a null SelectedNode, ends the click silently.
            SetRedraw(false);
            try
            {
                // сохраняем выделенный узел:
                string strSelectedNodeKey = this.trvMain.SelectedNode.Name;

                // Выбираем модель:
                nmModelInfo nmmiTarget = nmTvMainHelper.ToModelInfo(ProjInfo, this.trvMain.SelectedNode);

                // The destination passed is the model's ID; the menu enables Link only for model
                // nodes.
                RaiseLinkCreated((int)TransferSrcID, (int)nmmiTarget.ID);

                ReInitDialogControls();

                SelectNode(strSelectedNodeKey);
                return;
            }
            catch (Exception) { return; }
            finally
            {
                SetRedraw(true);
            }
        }

        private void mniUnlink_Click(object sender, System.EventArgs e)
        {
            SetRedraw(false);
            try
            {
                // сохраняем выделенный узел:
                string strSelectedNodeKey = this.trvMain.SelectedNode.Name;

                // Выбираем файл:
                nmDataFileInfo nmdfiTarget = nmTvMainHelper.ToFileInfo(ProjInfo, this.trvMain.SelectedNode);

                // Here the destination is the selected file's own ID, whereas the check that
                // enabled Unlink compared its transfer file's ID.
                RaiseLinkRemoved((int)TransferSrcID, (int)nmdfiTarget.ID);

                ReInitDialogControls();

                SelectNode(strSelectedNodeKey);
                return;
            }
            catch (Exception) { return; }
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
                // сохраняем выделенный узел:
                string strSelectedNodeKey = this.trvMain.SelectedNode.Name;

                // Список всех существующих связей
                List<int> lstTransferLinks = ProjInfo.CollectExistsTransferDestinations((int)TransferSrcID);
                // Each existing link of the source is removed through its own LinkRemoved call, in
                // list order, before a single rebuild.
                foreach (int idCur in lstTransferLinks)
                {
                    RaiseLinkRemoved((int)TransferSrcID, idCur);
                }

                ReInitDialogControls();

                SelectNode(strSelectedNodeKey);

                return;
            }
            catch (Exception) { return; }
            finally
            {
                SetRedraw(true);
            }
        }
        #endregion

        private void trvMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any mouse button selects the node under the pointer, or clears the selection when
            // there is none. The menu opens only when X lies strictly inside the node's bounds, so
            // a press on the indent or expand box to the left only selects.
            TreeNode nd = this.trvMain.GetNodeAt(e.X, e.Y);
            if (this.trvMain.SelectedNode != nd)
            {
                this.trvMain.SelectedNode = nd;
            }
            if (this.trvMain.SelectedNode != null)
            {
                if (e.X > nd.Bounds.X && e.X < nd.Bounds.Right)
                {
                    ShowContextMenu(this.trvMain.SelectedNode);
                }
            }
        }


        #region --- Код из областей, генерируемый конструктором ---

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            this.trvMain = new nmTreeView();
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
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("trvMain")});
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

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Declared as TreeView; InitializeComponent creates an nmTreeView.
        /// </summary>
        private TreeView trvMain;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem mniLink;
        private ToolStripMenuItem mniUnlink;
        private ToolStripMenuItem mniUnlinkAll;
        #endregion

		#endregion
    }
}
