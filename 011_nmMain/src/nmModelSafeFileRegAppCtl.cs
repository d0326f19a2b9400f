/*
 * Edits the list of external result viewers as a two-level tree: under a fixed root, each child
 * node stands for a file extension and carries that extension string in Tag, and each grandchild
 * stands for one viewer and carries an iosoResultViewerInfo. SetResultViewers builds the tree from
 * copies of a list, and GetResultViewers flattens it back. In between, selecting a node fills the
 * right-hand panel through trvMain_AfterSelect, and the field change handlers write each edit
 * straight into the selected node's Tag. Validity is held in IsReady, which those handlers
 * recompute and which raises IsReadyChanged; while it is false, BeforeSelect keeps the current
 * node selected and the Add menu items stay disabled. UpdateMenuEnabled recomputes the menu state
 * after each change of selection or data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmWinControls;
using nmProjInfo;
using nmMUI;
using System.Drawing;

namespace nmMain
{
    /// <summary>
    /// Управляющий элемент для функциональности " внешний визуализатор результатов" .
    /// </summary>
    public partial class nmModelSafeFileRegAppCtl : UserControl
    {
        /// Инициализация пройдена?
        private bool _inited;
        #region Init texts

        // ************************************************************************
        // Установка текста
        // ************************************************************************
        private void InitTextValues()
        {
            // The first node is the root created by the designer; the guard avoids indexing an
            // empty Nodes collection.
            if (trvMain.Nodes.Count > 0)
                trvMain.Nodes[0].Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_TreeNode_trvMain_Nodes_0_Text; 
            cbUseViewer.Text =  nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_CheckBox_cbUseViewer_Text;
            gbViewerSettings.Text =  nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_GroupBox_gbViewerSettings_Text;
            lblExePath.Text =  nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_Label_lblExePath_Text;
            lblDisplayName.Text =  nmMUISupportForm.nmMain_nmModelSafeFileRegAppCt_Labell_lblDisplayName_Text; 
            lblCommandLine.Text =  nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_Label_lblCommandLine_Text; 
            mniAdd.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_MenuItem_mniAdd_Text;
            mniAddExt.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_MenuItem_mniAddExt_Text;
            mniAddViewer.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_MenuItem_mniAddViewer_Text;
            mniRemove.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_MenuItem_mniRemove_Text;
            mniRemoveExt.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_MenuItem_mniRemoveExt_Text;
            mniRemoveViewer.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_MenuItem_mniRemoveViewer_Text;
            // dfName's TextChanged handler fires here but returns early, because _inited is still
            // false until the constructor finishes.
            dfName.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_TextBox_dfName_Text;
            lblName.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_Label_lblName_Text;
            lblExtDesc.Text = nmMUISupportForm.nmMain_nmModelSafeFileRegAppCtl_Label_lblExtDesc_Text;  
        }

        #endregion

        #region Init

        // ************************************************************************
        // Конструктор
        // ************************************************************************
        public nmModelSafeFileRegAppCtl()
        {
            InitializeComponent(); 
            
            // Установка пользовательского интерфейска
            InitTextValues(); 
             // Set only after the designer and localization text assignments, so the change
             // handlers that test _inited ignore those assignments instead of writing them into a
             // viewer.
             _inited = true;
        }
        #endregion

        /// <summary>
        /// Level of a node in trvMain: the root, an extension under it, or a viewer under an
        /// extension; Undefined stands for no node at all.
        /// </summary>
        private enum ViewerNodeType
        {
            Undefined,
            Root,
            Extension,
            Viewer,
        }
        
        private ViewerNodeType GetNodeType(TreeNode nd)
        {
            if (nd == null)
                return ViewerNodeType.Undefined;
            if (nd.Parent == null)
                return ViewerNodeType.Root;
            // Any node two or more levels below the root counts as Viewer; the code here only adds
            // nodes under the root or under extension nodes, so the tree never goes deeper.
            return nd.Parent.Parent == null ? ViewerNodeType.Extension : ViewerNodeType.Viewer;
        }

        // ************************************************************************
        // Нажатие на кнопку "Файл запуска"
        // ************************************************************************
        private void pbExePath_Click(object sender, EventArgs e)
        {
            // The filter is set on each click, and the chosen path replaces dfExePath, whose
            // TextChanged handler stores it in the selected viewer; Cancel leaves the field as it
            // was.
            openFileDialog.Filter = nmMUISupport.cs_nmProjSettings_ProjModelExeFileFilter_ChangeModel;

            if (DialogResult.Cancel == openFileDialog.ShowDialog(this))
                return;

            dfExePath.Text = openFileDialog.FileName;
        }

        //***********************************************************
        // Доступ к текущему объекту iosoResultViewerInfo (может вернуть null)
        //***********************************************************
        private iosoResultViewerInfo SelectedViewer
        {
            get
            {
                // Only viewer nodes carry a iosoResultViewerInfo. Extension nodes hold a
                // string, and the root holds nothing.
                if (trvMain.SelectedNode == null || !(trvMain.SelectedNode.Tag is iosoResultViewerInfo))
                    return null; 
                return (iosoResultViewerInfo)trvMain.SelectedNode.Tag; 
            }
        }

        // ************************************************************************
        // Поменялся чек использования секции Viewer
        // ************************************************************************
        private void cbUseViewer_CheckedChanged(object sender, EventArgs e)
        {
            // The settings group is editable only while the viewer is marked used, and unused
            // viewers are drawn gray in the tree, the same rule SetResultViewers applies.
            gbViewerSettings.Enabled = cbUseViewer.Checked;
            if (trvMain.SelectedNode != null)
            {
                trvMain.SelectedNode.ForeColor = cbUseViewer.Checked ? SystemColors.ControlText : Color.Gray;
                SelectedViewer.Used = cbUseViewer.Checked; 
            }
            // Re-evaluates IsReady: unchecking makes the data valid whatever the other fields
            // hold.
            PrepareSampleAndSetOkStatus();
        }

        private void PrepareSampleAndSetOkStatus()
        {
            // The check is kept apart from the IsReady update so that trvMain_AfterSelect can
            // refresh the sample text without changing IsReady.
            IsReady = PrepareSampleAndSetOkStatusInternal();
        }

        //***********************************************************
        // Метод решает, можно ли переключить текущую ноду (false - нельзя) 
        //***********************************************************
        private bool PrepareSampleAndSetOkStatusInternal()
        {
            // Checks run in order and stop at the first failure, whose message replaces the sample
            // text; an unused viewer is valid and its sample text is left unchanged.
            if(!cbUseViewer.Checked) 
                return true; 
            if (string.IsNullOrWhiteSpace(dfExePath.Text))
            {
                tbSample.Text = nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_ViewerFileNotSpecified_Err_Msg; 
                return false;
            }

            if (string.IsNullOrWhiteSpace(dfCommandLine.Text))
            {
                tbSample.Text = nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_ViewerTemplateNotSpecified_Err_Msg; 
                return false; 
            }

            // The test looks for the exact text "{0}", so a template whose only item is "{0,5}"
            // fails here.
            if (dfCommandLine.Text.IndexOf("{0}") == -1)
            {
                tbSample.Text = nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_ViewerTemplatePlacaholderNotSpecified_Err_Msg;
                return false; 
            }

            // For example, "Notepad.exe", template "/p {0}" and ExtName "txt" give "Notepad.exe /p
            // sample.txt". A template that the viewer's start cannot format, such as "/p {0} {1}",
            // shows the error instead.
            try
            {
                // Format errors are caught so that a malformed template shows as a message in the
                // sample box and marks the data invalid instead of escaping the event handler.
                tbSample.Text = dfExePath.Text + " " +
                                    string.Format(dfCommandLine.Text, "sample." + SelectedViewer.ExtName);
            }
            catch (FormatException ex)
            {
                tbSample.Text = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Caption for a viewer with neither a name nor an executable, read once when the control
        /// is created; mniAddViewer_Click also uses it for new nodes.
        /// </summary>
        readonly string csViewerExeNameIsEmpty_NodeText = nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_ViewerExeNameIsEmpty_NodeText;

        /// <summary>
        /// Сформировать строку к отображению для ноды viewer'а
        /// </summary>
        /// <param name="viewer">Визуализатор</param>
        /// <returns>Строка подписи</returns>
        string GenerateCaption(iosoResultViewerInfo viewer)
        {
            // Prefers the alias, then the executable path; for example, Name "" and ExeName
            // "Notepad.exe" give "Notepad.exe".
            if (!string.IsNullOrWhiteSpace(viewer.Name))
                return viewer.Name; 
            else if (!string.IsNullOrWhiteSpace(viewer.ExeName))
                return viewer.ExeName;

            return csViewerExeNameIsEmpty_NodeText; 
        }

        // ************************************************************************
        // Изменилось поле "Имя" - для отображения примера
        // ************************************************************************
        private void dfExePath_TextChanged(object sender, EventArgs e)
        {
            if (!_inited) return; 

            iosoResultViewerInfo currentViewer = SelectedViewer; 
            if (currentViewer != null)
            {
                // Writes the edit straight into the viewer held by the node, then renames the
                // node, because the caption falls back to ExeName when no alias is set.
                currentViewer.ExeName = dfExePath.Text;
                trvMain.SelectedNode.Text = GenerateCaption(currentViewer); 
            }

            // Both calls follow every keystroke, so clearing the path sets IsReady to false at
            // once and disables the Add items.
            PrepareSampleAndSetOkStatus();
            UpdateMenuEnabled();
        }

        private void dfName_TextChanged(object sender, EventArgs e)
        {
            if (!_inited) return;

            iosoResultViewerInfo currentViewer = SelectedViewer;
            if (currentViewer != null)
            {
                currentViewer.Name = dfName.Text;
                // Unlike GenerateCaption, no placeholder is used here: with a blank alias the node
                // shows the path, even when the path is blank too.
                trvMain.SelectedNode.Text = string.IsNullOrWhiteSpace(currentViewer.Name)? currentViewer.ExeName : currentViewer.Name;
            }
        }

        // ************************************************************************
        // Изменилось поле расширения имени файла
        // ************************************************************************
        private void dfExtName_TextChanged(object sender, EventArgs e)
        {
            // Marks the text invalid when another extension node already has it, compared ignoring
            // case; with "*.txt" present, typing "TXT" in a second node turns the field red and
            // sets IsReady to false.
            bool isInputValid = true; 
            if(isInputValid)
            {
                foreach (TreeNode nd in trvMain.Nodes[0].Nodes)
                {
                    if (nd != trvMain.SelectedNode && string.Compare((string)nd.Tag, dfExtName.Text, true) == 0)
                    {
                        isInputValid = false; 
                        break; 
                    }
                }
                dfExtName.ForeColor = isInputValid ? SystemColors.ControlText : Color.Red;
            }

            // The caption follows the typed text even when it is invalid, while Tag and the child
            // viewers' ExtName change only when the value passed the check.
            trvMain.SelectedNode.Text = "*." + dfExtName.Text;
            if(isInputValid)
            {
                // Each child viewer copies the extension, keeping it equal to the parent Tag,
                // which SetResultViewers groups by and the sample text uses.
                trvMain.SelectedNode.Tag = dfExtName.Text;
                // also change ext names in child nodes
                foreach (TreeNode nd in trvMain.SelectedNode.Nodes) 
                {
                    ((iosoResultViewerInfo)nd.Tag).ExtName = dfExtName.Text;
                }
            }
            // Validity here depends only on uniqueness, and it replaces whatever IsReady the
            // viewer checks set last.
            IsReady = isInputValid;
            UpdateMenuEnabled();
        }

        // ************************************************************************
        // Изменилось поле "CommandLine" -для отображения примера
        // ************************************************************************
        private void dfCommandLine_TextChanged(object sender, EventArgs e)
        {
            iosoResultViewerInfo currentViewer = SelectedViewer; 
            if (currentViewer != null)
            {
                // Stored even when invalid; validity is reported through IsReady and the sample
                // box, not by rejecting the text.
                currentViewer.ParamString = dfCommandLine.Text; 
            }
            PrepareSampleAndSetOkStatus();
            UpdateMenuEnabled();
        }

        /// <summary>
        /// Walks the extension nodes in tree order and collects the viewer objects from their
        /// children; an extension node without viewers adds nothing.
        /// </summary>
        public List<iosoResultViewerInfo> GetResultViewers()
        {
            List<iosoResultViewerInfo> viewers = new List<iosoResultViewerInfo>(); 
            foreach (TreeNode nd in trvMain.Nodes[0].Nodes)
            {
                foreach(TreeNode nd_1 in nd.Nodes)
                {
                    viewers.Add((iosoResultViewerInfo)nd_1.Tag); 
                }
            }
            return viewers; 
        }

        public void SetResultViewers(List<iosoResultViewerInfo> viewers)
        {
            var tmp = viewers; 
            viewers = new List<iosoResultViewerInfo> ();
            foreach (iosoResultViewerInfo vi in tmp)
            {
                // Builds new objects from each entry's fields, so edits in the control go into
                // these objects and not into the caller's.
                viewers.Add(new iosoResultViewerInfo(vi.Used, vi.ExeName, vi.ExtName, vi.ParamString, vi.Name));
            }

            TreeNode rootNode = trvMain.Nodes[0];
            // Previous content is discarded; the root node itself stays.
            rootNode.Nodes.Clear(); 
            if (viewers != null)
            {
                foreach (iosoResultViewerInfo v in viewers)
                {
                    // проверим, есть ли узел этого расширения
                    TreeNode extNode = null; 
                    foreach (TreeNode nd in rootNode.Nodes)
                    {
                        // A "*" viewer joins the existing "*.*" node, or creates "*.*" if there
                        // is none yet. This comparison is case-sensitive, so "TXT" and
                        // "txt" get separate nodes.
                        if(string.Compare(v.ExtName, (string) nd.Tag) == 0)
                        {
                            extNode = nd; 
                            break; 
                        }
                    }
                    if (extNode == null)
                    {
                        // Text and Tag take the same form that dfExtName_TextChanged uses: the
                        // caption is "*." plus the extension, and Tag is the bare extension.
                        extNode = rootNode.Nodes.Add("*." + v.ExtName);
                        extNode.Tag = v.ExtName;
                    }

                    // Есть extNode - добавим дочерний узел
                    TreeNode viewerNode = extNode.Nodes.Add(GenerateCaption(v));
                    viewerNode.Tag = v;
                    viewerNode.ForeColor = v.Used ? SystemColors.ControlText : Color.Gray; 
                }
                trvMain.ExpandAll();
            }

            // Выберем первую ноду
            TreeNode nodeToSelect = rootNode; 
            // Selects the first viewer of the first extension, else the first extension, else the
            // root; for example, viewers (txt, A), (log, B), (txt, C) give "*.txt" holding A and C
            // and "*.log" holding B, and A is selected.
            if(rootNode.Nodes.Count > 0)
            {
                nodeToSelect = rootNode.Nodes[0]; 
                if(nodeToSelect.Nodes.Count > 0)
                {
                    nodeToSelect = nodeToSelect.Nodes[0]; 
                }
            }
            trvMain.SelectedNode = nodeToSelect;
            // The handler is called directly so the panels match the chosen node even when no
            // AfterSelect follows the assignment.
            trvMain_AfterSelect(trvMain, new TreeViewEventArgs(nodeToSelect)); 
            UpdateMenuEnabled();
            if(trvMain.Visible)
                trvMain.Focus();
        }

        /// <summary>
        /// Starts true, matching an empty tree with nothing to check.
        /// </summary>
        private bool _isReady = true; 
        /// <summary>
        /// Данные о визуализаторе считаются корректными
        /// </summary>
        public bool IsReady
        {
            get { return _isReady; }
            protected set
            {
                // Returning on an unchanged value limits IsReadyChanged to real transitions.
                if (_isReady == value) return;
                _isReady = value; 
                // Becoming false disables both Add items at once; becoming true re-enables nothing
                // here, which is why callers follow with UpdateMenuEnabled.
                if(!_isReady)
                {
                    mniAddExt.Enabled = mniAddViewer.Enabled = false; 
                }
                RaiseOnReadyStatusChanged();
            }
        }

        /// <summary>
        /// Raised after each change of IsReady; the new value can already be read from the
        /// property.
        /// </summary>
        public event EventHandler IsReadyChanged;

        private void RaiseOnReadyStatusChanged()
        {
            if (IsReadyChanged != null)
                IsReadyChanged(this, new System.EventArgs());
        }

        private void mniAddExt_Click(object sender, EventArgs e)
        {
            string newExt = "*"; 
            // The new node is selected first so the following dfExtName assignment reaches it: the
            // TextChanged handler sets its caption to "*.*" and its Tag to "*", and checks it
            // against the other extensions.
            trvMain.SelectedNode = trvMain.Nodes[0].Nodes.Add("Да что угодно"); 
            dfExtName.Text = newExt; 
            trvMain.Nodes[0].Expand();

            UpdateMenuEnabled(); 
            
            // Откроем панель 'Добавить Visualyzer'
            mniAddViewer_Click(mniAddViewer, e);
        }

        private void mniAddViewer_Click(object sender, EventArgs e)
        {
            TreeNode parentNode = trvMain.SelectedNode; 
            ViewerNodeType type = GetNodeType(parentNode);
            // A selected viewer stands for its extension, so the new viewer becomes its sibling;
            // with the root or nothing selected, nothing is added.
            if(type != ViewerNodeType.Extension)
            {
                if (type == ViewerNodeType.Viewer)
                    parentNode = parentNode.Parent;
                else
                    return;
            }

            TreeNode viewerNode = parentNode.Nodes.Add(csViewerExeNameIsEmpty_NodeText); 
            // Starts as used, with no executable, the parent's extension and the bare "{0}"
            // template, so it stays invalid until a path is entered.
            viewerNode.Tag = new iosoResultViewerInfo(true, null, (string)parentNode.Tag, "{0}", null); 
            parentNode.Expand();
            trvMain.SelectedNode = viewerNode;
            dfExePath.Focus();

            mniAdd.Enabled = false;
            // Marking the data unready locks the selection in BeforeSelect and keeps the Add items
            // off until the path is filled in.
            IsReady = false;
            UpdateMenuEnabled();
        }

        private void mniRemoveExt_Click(object sender, EventArgs e)
        {
            TreeNode parentNode = trvMain.SelectedNode;
            ViewerNodeType type = GetNodeType(parentNode);
            if (type != ViewerNodeType.Extension)
            {
                if (type == ViewerNodeType.Viewer)
                    parentNode = parentNode.Parent;
                else
                    return;
            }

            // The node to select next is taken before Remove, while the node is still in the tree;
            // for the first extension it is the root.
            TreeNode ndToSelect = parentNode.PrevVisibleNode; 
            // Confirmation is asked only when viewers would be lost; an extension without viewers
            // is removed at once.
            if(parentNode.Nodes.Count > 0 && 
                DialogResult.Yes != nmMessageBox.Show(this, 
                    nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_DeleteAll_Quest_Msg, 
                    nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_DeleteAll_Quest_Caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return; 
            }
            parentNode.Remove();
            
            trvMain.SelectedNode = ndToSelect;
            // The node that may have been invalid is gone, so the data counts as valid again.
            IsReady = true; 
            UpdateMenuEnabled();
        }

        /// <summary>
        /// Asks first; UpdateMenuEnabled enables this item only while a viewer node is selected, so
        /// the current node has a parent.
        /// </summary>
        private void mniRemoveViewer_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == nmMessageBox.Show(this,
                    nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_DeleteViewer_Quest_Msg,
                    nmMUISupport.nmMain_nmModelSafeFileRegAppCtl_DeleteViewer_Quest_Caption, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                TreeNode cur = trvMain.SelectedNode;
                // Removing the only viewer takes its extension node with it, so this path leaves
                // no empty extension behind.
                if (cur.Parent.Nodes.Count == 1)
                {
                    // Remove Extension node also
                    cur = cur.Parent; 
                }

                TreeNode ndToSelect = cur.PrevVisibleNode; 
                cur.Remove();
                trvMain.SelectedNode = ndToSelect; 
                IsReady = true; 
                UpdateMenuEnabled();
            }
        }

        /// <summary>
        /// Switches the right-hand panel to match the selected node and loads that node's data into
        /// the fields.
        /// </summary>
        private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            switch (GetNodeType(trvMain.SelectedNode))
            {
                case ViewerNodeType.Extension:
                {
                    // Assigning dfExtName re-runs the uniqueness check for this node, which also
                    // sets IsReady.
                    dfExtName.Text = (string)trvMain.SelectedNode.Tag; 

                    pnlViewerSettings.Visible = false;
                    pnlExtSettings.Visible = true; 
                    break; 
                }
                case ViewerNodeType.Viewer:
                {
                    iosoResultViewerInfo currentViewer = SelectedViewer; 
                    // Where a value differs from the field, the field's change handler fires,
                    // writes the same value back into this viewer and re-evaluates IsReady.
                    cbUseViewer.Checked = currentViewer.Used; 
                    dfExePath.Text = currentViewer.ExeName; 
                    dfName.Text = currentViewer.Name;
                    dfCommandLine.Text = currentViewer.ParamString;
                    // A field that already equals the previous viewer's value raises no event, so
                    // the sample is rebuilt here for this viewer's extension; the result is
                    // discarded, and IsReady is left to the handlers.
                    PrepareSampleAndSetOkStatusInternal(); 

                    pnlViewerSettings.Visible = true; 
                    pnlExtSettings.Visible = false; 
                    break; 
                }
                default:
                {
                    // root node is selected
                    pnlViewerSettings.Visible = false; 
                    pnlExtSettings.Visible = false; 
                    break;
                }
            }

            UpdateMenuEnabled(); 
        }

        /// <summary>
        /// Cancels a selection change that would leave invalid data behind.
        /// </summary>
        private void trvMain_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (trvMain.SelectedNode == null)
                return; 

            switch (GetNodeType(trvMain.SelectedNode))
            {
                case ViewerNodeType.Extension:
                {
                    break; 
                }
                case ViewerNodeType.Viewer:
                {
                    // Leaving a viewer is refused while its executable is blank, even when the
                    // viewer is unused.
                    e.Cancel = string.IsNullOrWhiteSpace(((iosoResultViewerInfo) trvMain.SelectedNode.Tag).ExeName); 
                    break; 
                }
                default:
                {
                    break;
                }
            }

            // Any pending invalid state, such as a duplicate extension, also holds the current
            // selection.
            if (!e.Cancel && !IsReady) e.Cancel = true; 
        }

        //*****************************************************************
        // Устанавливает поля Enabled для меню mnuMain
        //*****************************************************************
        private void UpdateMenuEnabled()
        {
            ViewerNodeType te = GetNodeType(trvMain.SelectedNode); 
            // Adding a viewer needs an extension or viewer node and adding an extension needs any
            // node, both only while IsReady; removing ignores IsReady, so an invalid node can
            // still be deleted. With the root selected and the data ready, only Add > extension is
            // enabled.
            mniAddViewer.Enabled = IsReady && (te == ViewerNodeType.Extension || te == ViewerNodeType.Viewer); 
            mniAddExt.Enabled = IsReady && te != ViewerNodeType.Undefined; 
            mniAdd.Enabled = mniAddViewer.Enabled || mniAddExt.Enabled; 

            mniRemoveViewer.Enabled = (te == ViewerNodeType.Viewer); 
            mniRemoveExt.Enabled = (te == ViewerNodeType.Extension) || (te == ViewerNodeType.Viewer); 
            mniRemove.Enabled = mniRemoveViewer.Enabled || mniRemoveExt.Enabled; 
        }

        private void trvMain_VisibleChanged(object sender, EventArgs e)
        {
            if (trvMain.Visible)
            {
                // Gives the tree keyboard focus each time it becomes visible.
                trvMain.Focus(); 
            }    
        }
    }

}
