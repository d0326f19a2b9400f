/*
 * Manages the user's template library tree (trvTemplates) and several other handlers of the
 * project-settings control. Projects and models dropped or imported into the library are saved as
 * template files through iosoProjTemplateHelper and shown as tagged nodes. The whole tree is
 * converted to an iosoProjTemplateTreeNode hierarchy and saved after each edit, expand, collapse
 * or delete, and rebuilt from that hierarchy on load; two flags stop saving and loading from
 * running inside each other. Python models taken from templates are corrected in two calls:
 * CorrectTemplatePythonModelsBefore records old file IDs, and CorrectTemplatePythonModelsAfter
 * rewrites them in the stored code once new IDs exist. The remaining handlers cover first-show
 * layout, CPU load mode, the main tree's toolbar, parameter reset and syncing the parameter grid
 * with trvMain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using nmWorkspaceLib;
using nmMUI;

using nmShared;
using nmMGridLib;
using ioso.CommonIO;
using nmProjInfo;
using nmWinControls;
using nmInterfaces.ComponentModel2;

using nmSharedConst;

using nmInterfaces.Grid;
using nmInterfaces.Forms;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, IDetailControl
    {
    #region Корректировка ID файлов питона для моделей из шаблонов
        /// <summary>
        /// Returns false only when the user cancels the source-path dialog, and oldIDs may then be
        /// incomplete. Otherwise it fills oldIDs with the current string ID of every input and
        /// output parameter of each Python or IronPython model in proj. It also fills pyt_models
        /// with those same models, so CorrectTemplatePythonModelsAfter can look up every parameter
        /// it visits.
        /// </summary>
        private bool CorrectTemplatePythonModelsBefore(bool bIsNewModel, nmProjInfoCls proj, out Dictionary<nmFileParamInfo, string> oldIDs, out List<nmModelInfo> pyt_models)
        {
            oldIDs = new Dictionary<nmFileParamInfo, string>();
            pyt_models = new List<nmModelInfo>();

            //Ищем модели - шаблоны с кодом на питоне
            foreach (nmModelInfo mi in proj.Models)
            {
                // This first pass covers only PYTHONModel models, because only they carry a
                // separate source file; IronPython models join in the second pass.
                if (mi.ModelTypeGuid != nmModelTypeGuides.PYTHONModel) continue;

                nmModelInfo.CustomProperty cp;
                // The path is asked for when the source-file property is missing or when
                // SearchSrcUsage does not accept its value. Short-circuit evaluation keeps
                // cp.value from being read when TryGetValue fails.
                if (!mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out cp)
                    || !plugins.PYTHON.nmPythonEditor.SearchSrcUsage(m_ProjInfo, 0, cp.value))
                {
                    // For a new model the path is not corrected here.
                    if (!bIsNewModel)
                    {
                        // Корректируем имя файла исходника
                        // Запрашиваем у пользователя корректное имя
                        string src_name = cp != null ? cp.value : null;
                        bool bCorrectSrc = true;
                        // The dialog repeats until SearchSrcUsage accepts the chosen path. Each
                        // rejected choice becomes the starting name for the next round.
                        while (bCorrectSrc)
                        {
                            SaveFileDialog saveDialog = new SaveFileDialog();
                            saveDialog.Title = "Python source file path";
                            saveDialog.CheckPathExists = true;
                            saveDialog.RestoreDirectory = true;
                            saveDialog.DefaultExt = ".py";
                            saveDialog.InitialDirectory = System.IO.Path.GetDirectoryName(src_name);
                            saveDialog.FileName = System.IO.Path.GetFileName(src_name);
                            saveDialog.Filter = "Python source files (*.py)|*.py|All files (*.*)|*.*";
                            saveDialog.FilterIndex = 1;

                            // Cancelling at any round aborts the whole correction, and the caller
                            // receives false.
                            if (DialogResult.Cancel == saveDialog.ShowDialog(this)) return false;

                            if (plugins.PYTHON.nmPythonEditor.SearchSrcUsage(m_ProjInfo, 0, saveDialog.FileName))
                            {
                                bCorrectSrc = false;
                            }

                            src_name = saveDialog.FileName;
                        }

                        //Сохраняем код в новый файл
                        PythonEditor.CreateSource(src_name, mi, false, true);
                    }
                }
            }

            // Second pass: IDs are recorded for PYTHONModel and IronPYTHONModel models alike,
            // whether or not their source was corrected above.
            foreach (nmModelInfo mi in proj.Models)
            {
                //Заменяем идентификаторы файлов в коде на новые, назначенные при копировании в проект
                if (!(mi.ModelTypeGuid == nmModelTypeGuides.PYTHONModel || mi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)) continue;

                // Запоминаем старые идентификаторы файлов
                foreach (nmDataFileInfo df in mi.InFiles)
                    foreach (nmFileParamInfo fpi in df.Params)
                        oldIDs.Add(fpi, proj.GetStringID(proj.getTransferBaseSource(fpi)));
                // Output parameters are keyed by their own ID, while inputs above use the ID of
                // getTransferBaseSource(fpi). CorrectTemplatePythonModelsAfter must compute new
                // IDs the same way for the pairs to match. Dictionary.Add throws if the same
                // parameter object is recorded twice.
                foreach (nmDataFileInfo df in mi.OutFiles)
                    foreach (nmFileParamInfo fpi in df.Params)
                        oldIDs.Add(fpi, proj.GetStringID(fpi));

                pyt_models.Add(mi);
            }
            return true;
        }

        /// <summary>
        /// Runs after the models are in m_ProjInfo. For each recorded model that holds its code in
        /// the csPythonSourceCode property, it maps each changed old ID to its new one. It then
        /// lets ReplaceIDInPythonSRC rewrite the code text. Models without that property are
        /// skipped.
        /// </summary>
        private void CorrectTemplatePythonModelsAfter(Dictionary<nmFileParamInfo, string> oldIDs, List<nmModelInfo> pyt_models)
        {
            foreach (nmModelInfo mi in pyt_models)
            {
                //Заменяем идентификаторы файлов в коде на новые, назначенные при копировании в проект

                nmModelInfo.CustomProperty cp;
                if (!mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceCode, out cp)) continue;

                // Only changed IDs go into the map: an input whose ID moved from "5" to "12" adds
                // "5" -> "12", and an unchanged one adds nothing.
                var id2id = new Dictionary<string, string>();

                // Сопоставляем старые идентификаторы файлов с новыми идентификаторами
                // и заменяем их в тексте исходника
                foreach (nmDataFileInfo df in mi.InFiles)
                    foreach (nmFileParamInfo fpi in df.Params)
                    {
                        //Заменяем старые идентификаторы файлов на новые
                        string newID = m_ProjInfo.GetStringID(m_ProjInfo.getTransferBaseSource(fpi));
                        // The indexer throws KeyNotFoundException if this parameter was not
                        // recorded by CorrectTemplatePythonModelsBefore, so both calls must see
                        // the same parameter objects.
                        string oldID = oldIDs[fpi];
                        if (!string.Equals(oldID, newID)) id2id.Add(oldID, newID);
                    }

                foreach (nmDataFileInfo df in mi.OutFiles)
                    foreach (nmFileParamInfo fpi in df.Params)
                    {
                        //Заменяем старые идентификаторы файлов на новые
                        string newID = m_ProjInfo.GetStringID(fpi);
                        string oldID = oldIDs[fpi];
                        if (!string.Equals(oldID, newID)) id2id.Add(oldID, newID);
                    }

                // The rewritten text replaces the property value in place, so the model itself
                // carries the corrected code.
                cp.value = m_ProjInfo.ReplaceIDInPythonSRC(cp.value, id2id);
            }
        }
        #endregion

    #region Обработка драг-н-дропа в дерево
        /// <summary>
        /// Accepts only data in the "IOSO_Proj_Template" format. A node dragged inside trvTemplates
        /// is moved. Data from any source other than trvTemplates and lvModelTypes carries a
        /// project that is saved as a new template node. The node is then placed relative to the
        /// node under the cursor.
        /// </summary>
        private void trvTemplates_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("IOSO_Proj_Template"))
                return;

            //Получаем данные шаблона, либо модели
            TreeNode node = null;
            iosoProjTemplateData Data = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");

            // Moving within the tree: the cached drag node is detached first and reinserted at the
            // drop point. It already has its children, so no sub-nodes are rebuilt for it.
            if ("trvTemplates" == Data.Source)
            {
                node = _curDragNode_trvTemplates;
                _curDragNode_trvTemplates.Remove();
                _curDragNode_trvTemplates = null;
            }
            else if ("lvModelTypes" != Data.Source)
            {
                // A plain untagged node remains when Type is eptNone. For that case the switch
                // below falls to default and marks the node "ERROR".
                node = new TreeNode();

                nmProjInfoCls proj = Data.Project;
                // Dropping a project with no models does nothing; this also guarantees that
                // Models[0] below exists.
                if (proj.Models.Count <= 0) return;

                if (iosoProjTemplateType.eptNone != Data.Type)
                {
                    // A null result means saving failed or a template with the same info already
                    // exists, and the drop is abandoned.
                    node = CreateTemplateProjectNode(proj, Data.Type);
                    if (node == null) return;
                }

                nmModelInfo mi = proj.Models[0];
                switch (Data.Type)
                {
                    case iosoProjTemplateType.eptProj:
                        node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexRoot;
                        break;
                    case iosoProjTemplateType.eptModel:
                        // A model template shows the icon of the project's first model; other
                        // types use fixed icons.
                        node.SelectedImageIndex = node.ImageIndex = mi.ModelImageIndex;
                        break;
                    case iosoProjTemplateType.eptInfile:
                        node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexFileExe;
                        break;
                    case iosoProjTemplateType.eptDatIn:
                        node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexFileDatIn;
                        break;
                    case iosoProjTemplateType.eptDatOut:
                        node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexFileDatOut;
                        break;
                    default:
                        node.Text = "ERROR";
                        node.ToolTipText = "Unknown ioso drag type: " + Data.Type.ToString();
                        break;
                }
            }

            // e.X and e.Y are screen coordinates, so they are converted to tree client coordinates
            // before the hit test. Empty space yields a null node, and the new node then goes to
            // the top level.
            System.Windows.Forms.TreeViewHitTestInfo hitTestInfo = trvTemplates.HitTest(trvTemplates.PointToClient(new Point(e.X, e.Y)));
            // Sub-nodes are built only for nodes arriving from outside the tree; a moved node
            // keeps its existing children.
            trvTemplatesInsertNode(hitTestInfo.Node, node, "trvTemplates" != Data.Source, Data.Type);

            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Saves proj as a template file and returns a tagged node whose Info holds the returned
        /// data location and type. Returns null when nothing was saved. It also returns null when
        /// FindTemplateProject finds a matching template; in that case the just-saved file is
        /// deleted through DeleteTemplateFiles and a warning is shown.
        /// </summary>
        private TreeNode CreateTemplateProjectNode(nmProjInfoCls proj, iosoProjTemplateType type)
        {
            TreeNode node = new TreeNode();
            iosoProjTemplateTreeNodeTag tag = new iosoProjTemplateTreeNodeTag();
            tag.Project = proj;
            string TemplateName = iosoProjTemplateHelper.SaveTemplateProject(type, proj);
            if (TemplateName != null)
            {
                tag.Info.DataLocation = TemplateName;
            }
            else
            {
                return null;
            }
            tag.Info.Type = type;
            node.Tag = tag;
            node.ToolTipText = proj.Description;
            node.Text = proj.Name;
            //После того, как копию модели в шаблоны перенесли, 
            //нужно проверить, что имя не совпадает с уже существующей
            if (iosoProjTemplateHelper.FindTemplateProject(tag.Info) != null)
            {
                //Пройти по дереву, убить соответствующие файлики
                DeleteTemplateFiles(node);
                //Сообщить, что Шаблон с таким именем уже существует
                nmMessageBox.ShowWarning(this, nmMUISupport.csTemplateAlreadyExists);
                return null;
            }
            return node;
        }

        /// <summary>
        /// Inserts without building sub-nodes, as used for plain group nodes.
        /// </summary>
        private void trvTemplatesInsertNode(System.Windows.Forms.TreeNode nodeTarget, System.Windows.Forms.TreeNode node)
        {
            trvTemplatesInsertNode(nodeTarget, node, false, iosoProjTemplateType.eptNone);
        }

        /// <summary>
        /// When asked, first fills a tagged node with the contents of its project through
        /// nmTvMainHelper.Update. Data-file templates are not expanded. Then it finds where the
        /// node goes, selects it and saves the tree.
        /// </summary>
        private void trvTemplatesInsertNode(System.Windows.Forms.TreeNode nodeTarget, System.Windows.Forms.TreeNode node, bool createSubNodes, iosoProjTemplateType type)
        {
            TreeNode nextNode = null;
            if (node.Tag is iosoProjTemplateTreeNodeTag && createSubNodes)
            {
                //Пополнить этот узел содержимым
                iosoProjTemplateTreeNodeTag tag = (iosoProjTemplateTreeNodeTag)node.Tag;
                bool expand = 
                    iosoProjTemplateType.eptDatIn != type &&
                    iosoProjTemplateType.eptDatOut != type;

                nmTvMainHelper.Update(trvTemplates, tag.Project, true, true, expand, true, node, type, false, true, false, true, true, true, false);
            }

            // Climbs from the target while nodes carry a Tag, stopping at the nearest untagged
            // group or above the top. For example, dropping on a file inside model template M in
            // group G climbs file -> M -> G. That leaves nodeTarget = G and nextNode = M, so the
            // node lands in G just before M.
            while (nodeTarget != null && nodeTarget.Tag != null)
            {
                nextNode = nodeTarget;
                nodeTarget = nodeTarget.Parent;
            }

            // Dropping directly on a group skips the climb, and the node is appended to that
            // group. A null target, or a chain that is tagged all the way up, places the node at
            // the tree's top level.
            TreeNodeCollection nodes = (nodeTarget != null) ? nodeTarget.Nodes : trvTemplates.Nodes;

            if (nextNode != null)
                nodes.Insert(nextNode.Index, node);
            else
                nodes.Add(node);

            trvTemplates.SelectedNode = node;
            SaveTemplates();
        }

        /// <summary>
        /// Project and model templates fit anywhere and eptNone fits nowhere. Input-file and
        /// data-file templates fit only on a node that nmTvMainHelper.IsModel accepts. Unlisted
        /// types are accepted.
        /// </summary>
        private bool trvMainIsValidTargetNode(TreeNode nodeTarget, iosoProjTemplateType type)
        {
            switch (type)
            {
                case iosoProjTemplateType.eptNone:
                    return false;
                case iosoProjTemplateType.eptProj:
                case iosoProjTemplateType.eptModel:
                    return true;
                case iosoProjTemplateType.eptInfile:
                case iosoProjTemplateType.eptDatIn:
                case iosoProjTemplateType.eptDatOut:
                    return nmTvMainHelper.IsModel(nodeTarget);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Walks up from nodeTarget to the first node that accepts the given type, or returns null
        /// if no ancestor does. For eptDatIn dropped on a node inside a model, the walk stops at
        /// the first ancestor IsModel accepts.
        /// </summary>
        private TreeNode trvMainGetValidTargetNode(TreeNode nodeTarget, iosoProjTemplateType type)
        {
            for (; nodeTarget != null && !trvMainIsValidTargetNode(nodeTarget, type); nodeTarget = nodeTarget.Parent)
            { }
            return nodeTarget;
        }
        #endregion

        #region Сохранение-загрузка шаблонов
        private string GenerateUniqueName(string baseName, Dictionary<string, string> names)
        {
            return nmProjInfoCls.GenerateUniqueName(baseName, names);
        }

        /// <summary>
        /// Recursively appends a serializable copy of each tree node to pttnParent and returns
        /// pttnParent. Tagged nodes copy their Info, including the data location. Untagged nodes,
        /// which are groups and the generated contents of templates, get a type inferred from their
        /// icon index.
        /// </summary>
        private iosoProjTemplateTreeNode TemplatesFromTree(iosoProjTemplateTreeNode pttnParent, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                iosoProjTemplateTreeNode pttn = new iosoProjTemplateTreeNode();
                if (node.Tag is iosoProjTemplateTreeNodeTag)
                {
                    iosoProjTemplateTreeNodeTag tag = (iosoProjTemplateTreeNodeTag)node.Tag;
                    pttn.Info = tag.Info;
                }
                else
                {
                    // Icon-to-type mapping: the root icon means project, any model icon means
                    // model, and the exe icon means input file. Data or geometry icons map to data
                    // in/out. Anything else, including -1 for plain folders, is eptNone.
                    int idx = node.ImageIndex;
                    if (nmTvModelIcon.ciImgIndexRoot == idx)
                    {
                        pttn.Info.Type = iosoProjTemplateType.eptProj;
                    }
                    else if (
                         nmTvModelIcon.ciImgIndexModel == idx ||
                         nmTvModelIcon.ciImgIndexModelANSYS == idx ||
                         nmTvModelIcon.ciImgIndexModelANSYSLinux == idx ||
                         nmTvModelIcon.ciImgIndexModelFlow3D == idx ||
                         nmTvModelIcon.ciImgIndexModelFlowVision == idx ||
                         nmTvModelIcon.ciImgIndexModelMicrosoftExcel == idx ||
                         nmTvModelIcon.ciImgIndexModelSolidWorks == idx ||
                         nmTvModelIcon.ciImgIndexCreoParametric == idx ||
                         nmTvModelIcon.ciImgIndexNX == idx ||
                         nmTvModelIcon.ciImgIndexKOMPAS3D == idx ||
                         nmTvModelIcon.ciImgIndexIronPython == idx ||
                         nmTvModelIcon.ciImgIndexMathcad == idx ||
                         nmTvModelIcon.ciImgIndexMATLAB == idx ||
                         nmTvModelIcon.ciImgIndexLoop == idx ||
                         nmTvModelIcon.ciImgIndexLoopBackAncor == idx ||
                         nmTvModelIcon.ciImgIndexBash == idx ||
                         nmTvModelIcon.ciImgIndexPython == idx ||
                         nmTvModelIcon.ciImgIndexConnectionAPI == idx ||
                         iosoCAPIModelLibrary.IsCAPIModelMainIndex(idx)
                    )
                    {
                        pttn.Info.Type = iosoProjTemplateType.eptModel;
                    }
                    else if (
                         nmTvModelIcon.ciImgIndexFileExe == idx
                         )
                    {
                        pttn.Info.Type = iosoProjTemplateType.eptInfile;
                    }
                    else if (
                         nmTvModelIcon.ciImgIndexFileDatIn == idx ||
                         nmTvModelIcon.ciImgIndexDataFileGeomIn == idx
                         )
                    {
                        pttn.Info.Type = iosoProjTemplateType.eptDatIn;
                    }
                    else if (
                         nmTvModelIcon.ciImgIndexFileDatOut == idx ||
                         nmTvModelIcon.ciImgIndexDataFileGeomOut == idx
                         )
                    {
                        pttn.Info.Type = iosoProjTemplateType.eptDatOut;
                    }
                    else
                    {
                        pttn.Info.Type = iosoProjTemplateType.eptNone;
                    }
                }
                pttn.Name = node.Text;
                pttn.Description = node.ToolTipText;
                pttn.ImageIndex = node.ImageIndex;
                pttn.Expanded = node.IsExpanded;
                if (node.Nodes.Count > 0)
                    TemplatesFromTree(pttn, node.Nodes);

                pttnParent.Nodes.Add(pttn);
            }
            return pttnParent;
        }

        /// <summary>
        /// The returned root is a container that is never shown; only its children correspond to
        /// top-level tree nodes.
        /// </summary>
        private iosoProjTemplateTreeNode TemplatesFromTree()
        {
            iosoProjTemplateTreeNode root = new iosoProjTemplateTreeNode();
            root.Description = nmMUISupport.csTemplateRootFictionGroupDescription;
            TemplatesFromTree(root, trvTemplates.Nodes);
            return root;
        }

        /// <summary>
        /// Inverse of TemplatesFromTree for one node and its subtree. Every node whose stored type
        /// is not eptNone gets a tag carrying its Info. After a reload, generated content nodes
        /// therefore carry tags too, although they had none before saving.
        /// </summary>
        private void TemplatesToTree(iosoProjTemplateTreeNode pttn, TreeNodeCollection nodes)
        {
            TreeNode node = new TreeNode();
            node.Text = pttn.Name;
            node.ToolTipText = pttn.Description;
            node.SelectedImageIndex = node.ImageIndex = pttn.ImageIndex;
            if (pttn.Info.Type != iosoProjTemplateType.eptNone)
            {
                iosoProjTemplateTreeNodeTag tag = new iosoProjTemplateTreeNodeTag();
                tag.Info = pttn.Info;
                node.Tag = tag;
            }
            nodes.Add(node);

            foreach (iosoProjTemplateTreeNode pttn2 in pttn.Nodes)
                TemplatesToTree(pttn2, node.Nodes);

            // Expansion is restored only for eptNone nodes, after their children exist; template
            // nodes always load collapsed.
            if (pttn.Expanded && pttn.Info.Type == iosoProjTemplateType.eptNone)
                node.Expand();
        }

        private void TemplatesToTree(iosoProjTemplateTreeNode pttnRoot)
        {
            // Clears the tree first; the fields of pttnRoot itself are not applied to any node.
            trvTemplates.Nodes.Clear();

            foreach (iosoProjTemplateTreeNode pttn2 in pttnRoot.Nodes)
                TemplatesToTree(pttn2, trvTemplates.Nodes);
        }

        /// <summary>
        /// A group is an untagged node with the root icon or no icon at all. A node made with new
        /// TreeNode(text) has ImageIndex -1, so new folders qualify.
        /// </summary>
        private bool isGroupNode(TreeNode node)
        {
            return node != null && node.Tag == null && (nmTvModelIcon.ciImgIndexRoot == node.ImageIndex || -1 == node.ImageIndex);
        }

        /// <summary>
        /// Only these nodes have a template file on disk, located by their non-empty DataLocation.
        /// </summary>
        private bool isProjTemplateNode(TreeNode node)
        {
            return node != null && node.Tag != null && node.Tag is iosoProjTemplateTreeNodeTag &&
                !string.IsNullOrEmpty(((iosoProjTemplateTreeNodeTag)node.Tag).Info.DataLocation);
        }

        /// <summary>
        /// Nodes that are neither groups nor template roots are contents generated under a
        /// template. Renaming and deleting are refused for them, but a null node counts as not
        /// internal.
        /// </summary>
        private bool isInternalTemplateNode(TreeNode node)
        {
            if (node == null) return false;
            return (!isGroupNode(node) && !isProjTemplateNode(node));
        }

        /// <summary>
        /// Skipped while loading: rebuilding the tree calls Expand, whose AfterExpand handler would
        /// otherwise save a half-built tree. Skipped while already saving, to stop re-entry. The
        /// finally block clears the flag even if saving throws.
        /// </summary>
        private void SaveTemplates()
        {
            if (_ISLoadTemplates) return;
            if (_IsSaveTemplates) return;
            try
            {
                _IsSaveTemplates = true;
                iosoProjTemplateHelper.SaveTemplates(TemplatesFromTree());
            }
            finally
            {
                _IsSaveTemplates = false;
            }
        }

        private void LoadTemplates()
        {
            if (_ISLoadTemplates) return;
            if (_IsSaveTemplates) return;
            try
            {
                _ISLoadTemplates = true;

                // With no registered template directory the tree is emptied and disabled. The
                // early return still passes through finally, which resets the flag.
                if (string.IsNullOrEmpty(iosoProjTemplateHelper.RegTemplateDir))
                {
                    trvTemplates.Nodes.Clear();
                    trvTemplates.Enabled = false;
                    return;
                }

                trvTemplates.Enabled = true;
                iosoProjTemplateTreeNode pttn = iosoProjTemplateHelper.LoadTemplates();

                // The free-templates label tooltip shows its caption followed by the template file
                // name without extension.
                toolTip.SetToolTip(lblFreeTemplates, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblFreeTemplates_Text + " " + System.IO.Path.GetFileNameWithoutExtension(iosoProjTemplateHelper.RegTemplateFile));
                TemplatesToTree(pttn);
            }
            finally
            {
                _ISLoadTemplates = false;
            }
        }

        /// <summary>
        /// An empty label, or a null one when nothing was typed, cancels the edit and keeps the old
        /// text. Node.Text is set explicitly because the tree commits the label only after this
        /// event, and SaveTemplates must read the new name. LabelEdit is switched off again so that
        /// labels can be edited only through the Rename command.
        /// </summary>
        private void trvTemplates_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
            }
            else
            {
                e.Node.Text = e.Label;
                SaveTemplates();
            }
            trvTemplates.LabelEdit = false;
        }

        /// <summary>
        /// Saving here keeps the stored Expanded flag of each node in step with the tree.
        /// </summary>
        private void trvTemplates_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            SaveTemplates();
        }

        private void trvTemplates_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            SaveTemplates();
        }

        private void trvTemplates_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = isInternalTemplateNode(e.Node);
        }

        /// <summary>
        /// Delete is disabled for generated template contents; Rename needs a selection.
        /// </summary>
        private void mnuTemplates_Popup(object sender, System.EventArgs e)
        {
            nmiTemplatesDelete.Enabled = !isInternalTemplateNode(trvTemplates.SelectedNode);
            mniRename.Enabled = trvTemplates.SelectedNode != null;
        }

        private void nmiTemplatesAddFolder_Click(object sender, System.EventArgs e)
        {
            // Adds a new untagged, icon-less node, which counts as a group, at the position
            // trvTemplatesInsertNode chooses for the current selection.
            trvTemplatesInsertNode(trvTemplates.SelectedNode, new TreeNode(nmMUISupport.csProjSetttingsTemplates_trvTemplatesNewGroupName));
            SaveTemplates();
        }

        /// <summary>
        /// A template root loses its single file, at RegTemplateDataDir + DataLocation + "." + the
        /// type's extension. For example, location "T1" with extension "ext" gives
        /// RegTemplateDataDir + "T1.ext". A group recurses into its children. Other nodes are
        /// ignored, and so is a file that no longer exists.
        /// </summary>
        private void DeleteTemplateFiles(TreeNode node)
        {
            if (isProjTemplateNode(node))
            {
                iosoProjTemplateTreeNodeTag tag = (iosoProjTemplateTreeNodeTag)node.Tag;
                string loc = tag.Info.DataLocation;
                string fn = iosoProjTemplateHelper.RegTemplateDataDir + loc
                    + "." + iosoProjTemplateHelper.TemplateProjectExtension(tag.Info.Type);
                if (System.IO.File.Exists(fn))
                {
                    System.IO.File.Delete(fn);
                }
            }
            else if (isGroupNode(node))
            {
                foreach (TreeNode n in node.Nodes)
                {
                    DeleteTemplateFiles(n);
                }
            }
        }

        private void nmiTemplatesDelete_Click(object sender, System.EventArgs e)
        {
            TreeNode node = trvTemplates.SelectedNode;
            if (node == null) return;
            // Confirmation is asked only for an untagged node with children, meaning a non-empty
            // group. Tagged nodes and empty nodes are deleted at once.
            bool bDelete = (node.Tag != null || node.Nodes.Count == 0);
            if (!bDelete)
            {
                if (DialogResult.OK == nmMessageBox.ShowQuestionOkCancel("Группа не пустая. Вы уверены, что хотите удалить ее и все ее содержимое?", MessageBoxDefaultButton.Button1))
                    bDelete = true;
            }
            if (bDelete)
            {
                DeleteTemplateFiles(node);
                node.Remove();
                SaveTemplates();
            }
        }

        private void nmiTemplatesClear_Click(object sender, System.EventArgs e)
        {
            // After confirmation, the files of every top-level group and template are deleted,
            // then the tree is emptied and the empty tree is saved.
            if (DialogResult.OK == nmMessageBox.ShowQuestionOkCancel(nmMUISupport.csTemplateDeleteAllGroupsQuestion, MessageBoxDefaultButton.Button1))
            {
                foreach (TreeNode node in trvTemplates.Nodes)
                {
                    DeleteTemplateFiles(node);
                }
                trvTemplates.Nodes.Clear();
                SaveTemplates();
            }
        }

        private void nmiTemplatesProperties_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Lets frmModelImport fill a fresh project, then saves it as a template. A single model
        /// becomes a model template named after that model. Any other count, including zero,
        /// becomes a project template with a name prefix. Exceptions after the dialog are
        /// swallowed, so a failed import only leaves the tree without the new node.
        /// </summary>
        private void nmiTemplatesImportModels_Click(object sender, System.EventArgs e)
        {
            nmProjInfoCls projInfo = new nmProjInfoCls();
            frmModelImport frm = new frmModelImport();
            frm.Imglist = ImageListMain;
            frm.ProjInfoTarget = projInfo;
            if (DialogResult.OK != frm.ShowDialog(this))
                return;

            //Формируем набор узлов шаблонов из того,
            //что получилось в результате извлечения из внешнего проекта
            try
            {
                TreeNode node = null;
                iosoProjTemplateType type = iosoProjTemplateType.eptNone;

                if (1 == projInfo.Models.Count)
                {
                    type = iosoProjTemplateType.eptModel;
                    nmModelInfo mi = projInfo.Models[0];
                    projInfo.Name = mi.Name;
                    node = CreateTemplateProjectNode(projInfo, type);
                    if (node == null) return;
                    projInfo.Description = mi.Description;
                    node.SelectedImageIndex = node.ImageIndex = mi.ModelImageIndex;
                }
                else
                {
                    type = iosoProjTemplateType.eptProj;

                    projInfo.Name = nmMUISupport.csTemplateProjNamePrefix + projInfo.Name;
                    node = CreateTemplateProjectNode(projInfo, type);
                    if (node == null) return;
                    node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexRoot;
                }

                // Sub-nodes are built from the imported project before the node is inserted near
                // the current selection.
                trvTemplatesInsertNode(trvTemplates.SelectedNode, node, true, type);
            }
            catch (System.Exception)
            {
            }
        }

        private void nmiTemplatesSelect_Click(object sender, System.EventArgs e)
        {
        }

        private void nmiTemplatesImport_Click(object sender, System.EventArgs e)
        {
            // Import may change the stored templates, so the tree is rebuilt from them afterwards;
            // Export changes nothing and needs no reload.
            iosoProjTemplate.Import();
            LoadTemplates();
        }

        private void nmiTemplatesExport_Click(object sender, System.EventArgs e)
        {
            iosoProjTemplate.Export();
        }
        #endregion

        /// <summary>
        /// Focus entering either template list hides the data-file detail panel.
        /// </summary>
        void trvTemplates_Enter(object sender, System.EventArgs e)
        {
            pnlDataFileDetail.Visible = false;
        }

        void lvModelTypes_Enter(object sender, System.EventArgs e)
        {
            pnlDataFileDetail.Visible = false;
        }

        #region Инициализация видимых для пользователя компонентов
        /// <summary>
        /// Runs its body once, the first time the control becomes visible while no project is
        /// closing. It records the left panel's height, restores the cached splitter position and
        /// re-applies the visibility of both lists.
        /// </summary>
        private void nmProjSettingsAuto_VisibleChanged(object sender, System.EventArgs e)
        {
            if (nmProjInfo.nmProjInfoCls.ProjClosing)
                return;

            if (!this.Visible)
                return;

            //Однократная инициализация на первом входе
            if (!_visibleInited)
            {
                _visibleInited = true;
            }
            else return;

            _pnlMainLeftOldHeight = pnlMainLeft.Height;

            spltTemplatesBase.SplitPosition = _spltTemplatesBase_SplitPosition_cached;

            trvTemplates.Visible = _visibleTemplates;
            {
                // TemplatesVisible(false) is called first and the cached height is put back before
                // showing again. The show call then uses the height cached earlier rather than
                // whatever the hide left in _elemHeight2.
                int old_elemHeight_2 = _elemHeight2;
                bool visible = _visibleTemplates;
                TemplatesVisible(false);
                _elemHeight2 = old_elemHeight_2;
                if (visible)
                    TemplatesVisible(true);
            }

            lvModelTypes.Visible = _visibleModelTypes;
            {
                int old_elemHeight_1 = _elemHeight1;
                bool visible = _visibleModelTypes;
                ModelTemplatesVisible(false);
                _elemHeight1 = old_elemHeight_1;
                if (visible)
                    ModelTemplatesVisible(true);
            }
        }

        private void pnlMainLeft_Resize(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Moves the splitter by the change in the panel's height, so growing from 400 to 500
        /// pixels adds 100 to SplitPosition. The new height then becomes the baseline for the next
        /// change.
        /// </summary>
        private void pnlMainLeft_SizeChanged(object sender, System.EventArgs e)
        {
            if (nmShared.iosoExternalManagement.IsApplicationExiting)
                return;
            splitterModelTemplates.SplitPosition += pnlMainLeft.Height - _pnlMainLeftOldHeight;
            _pnlMainLeftOldHeight = pnlMainLeft.Height;
        }
        #endregion

    #region Установка CPU

        private void cbxCoreLoadModeAdaptive_CheckedChanged(object sender, System.EventArgs e)
        {
            // Ignored while _projInfoUpdateLoaded is set; otherwise the checkbox picks Adaptive or
            // Fixed, the model data is marked dirty and listeners are notified.
            if (_projInfoUpdateLoaded) return;
            m_ProjInfo.CoresLoadMode = cbxCoreLoadModeAdaptive.Checked ?
                CoresLoadModes.Adaptive : CoresLoadModes.Fixed;
            SetDirty(nmProjInfoCls.DirtyFlags.Model);
            FireProjInfoChanged();
        }
    #endregion

        public void ShowCPUSettingsPage()
        {
            tabMain.SelectedTab = tbpCPU;
            // Switches to the CPU tab and fills the CPU list for it.
            FillCpuListIfSelected();
        }

    #region Кнопочки Развернуть-Свернуть
        private void tsbCollapseAll_Click(object sender, System.EventArgs e)
        {
            trvMain.CollapseAll();
            // Re-expanding the root after collapsing keeps the first level of the main tree
            // visible.
            nmTvMainHelper.GetRoot(trvMain).Expand();
        }

        private void tsbExpandAll_Click(object sender, System.EventArgs e)
        {
            trvMain.ExpandAll();
        }

        /// <summary>
        /// Opens the main tree's context menu from the toolbar. With no selection, the root is
        /// focused, selected and scrolled into view first. The menu's enabled states are refreshed
        /// for that node, and the menu opens at the node's centre; bounds of (10, 20, 80, 16) give
        /// the point (50, 28).
        /// </summary>
        private void tsbMenu_Click(object sender, System.EventArgs e)
        {
            TreeNode node = trvMain.SelectedNode;
            if (node == null)
            {
                node = nmTvMainHelper.GetRoot(trvMain);
                trvMain.Focus();
                trvMain.SelectedNode = node;
                node.EnsureVisible();
            }
            trvMainMenuEnabledReset(node);
            Rectangle r = node.Bounds;
            trvMain.ContextMenuStrip.Show(trvMain, new Point(r.Left + r.Width / 2, r.Top + r.Height / 2));
        }
        #endregion

        private void mniCompressStringID_Click(object sender, System.EventArgs e)
        {
            m_ProjInfo.CompressStringID();

            // After compacting the string IDs, the control refreshes through
            // ProjInfoChangedInternal; the Python editor is also refreshed if it was the last
            // editor shown.
            ProjInfoChangedInternal();

            if (_previousEditor == PythonEditor)
                PythonEditor.UpdateUI();
        }

        private void mniResetParamsFromDefault_Click(object sender, System.EventArgs e)
        {
            modelLinks.ClearCachedValues();
            // Logs an assertion when modelLinks.SetDefaultValues is off, which this command
            // expects to be on.
            nmShared.SharedLog.AddToLogAssertIf("nmProjSettingsAuto.mniResetParamsFromDefault_Click: предполагается, что включено свойство LoadDefaultValues.", !modelLinks.SetDefaultValues);
            // Redraw stays off while every model is processed; the finally block turns it back on
            // even after an error.
            SetRedraw(false);
            try
            {
                nmModelInfo model = modelLinks.Model;

                //Сначала делаем эту команду для всех моделей
                foreach (nmModelInfo mi in m_ProjInfo.Models)
                {
                    modelLinksSetData(modelLinks.Mode, mi);
                }
                //Затем восстанавливаем последнюю выделенную модель,
                //чтоб она была выделенной и при возвращении к ней
                modelLinksSetData(modelLinks.Mode, model);
                RaiseNeedResetParamsFromDefault();
            }
            catch (Exception ex)
            {
                // Any failure is logged and the event for listeners is not raised.
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniResetParamsFromDefault_Click", ex, true);
            }
            finally
            {
                SetRedraw(true);
            }
        }

        #region Работа с кнопкой "Переименовать" в дереве шаблонов
        private void mniRename_Click(object sender, EventArgs e)
        {
            if (trvTemplates.SelectedNode == null) return;
            // Label editing is enabled only for this one edit; AfterLabelEdit turns it off again.
            trvTemplates.LabelEdit = true;
            trvTemplates.SelectedNode.BeginEdit();
        }
        #endregion

        /// <summary>
        /// Selects the trvMain node of the parameter that became current in the grid.
        /// _grdAllParams_IgnoreUpdating is raised during the change and then restored to its
        /// previous value rather than cleared, so an outer caller's setting survives. Lookup errors
        /// are swallowed, so the restore always runs.
        /// </summary>
        private void grdAllParams_CurrentParamChanged(object sender, nmProjInfo.nmFileParamInfo oldParam, nmProjInfo.nmFileParamInfo newParam)
        {
            bool tmp = _grdAllParams_IgnoreUpdating;
            _grdAllParams_IgnoreUpdating = true;
            try
            {
                TreeNode node = nmTvMainHelper.Find(m_ProjInfo, trvMain, newParam);
                if (node != null)
                    trvMain.SelectedNode = node;
            }
            catch (Exception)
            { }
            _grdAllParams_IgnoreUpdating = tmp;
        }

        private void grdAllParams_CurrentParamDataChanged(object sender, EventArgs e)
        {
            bool tmp = _grdAllParams_IgnoreUpdating;
            _grdAllParams_IgnoreUpdating = true;
            try
            {
                // The tree is refreshed and the change announced only when the grid's current
                // parameter has a node in trvMain.
                TreeNode node = nmTvMainHelper.Find(m_ProjInfo, trvMain, grdAllParams.CurrentParam);
                if (node != null)
                {
                    UpdateTree(trvMain, true, 0);
                    ProjInfoChangedInternal();
                }
            }
            catch (Exception)
            { }
            _grdAllParams_IgnoreUpdating = tmp;
        }
    }
}
