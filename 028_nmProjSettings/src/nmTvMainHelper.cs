using nmProjInfo;
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using nmShared2;
using System.Drawing;
using nmNetworkTools;
using nmShared;
using static nmSharedConst.nmTvModelIcon;

namespace nmProjSettings
{
    /// <summary>
    /// Вспомогательный класс для работы с деревом
    /// </summary>
    public partial class nmTvMainHelper
    {
#if false // repeat of nmTvMainHelper.TreeNodes.cs (AddChildUnique, AddChild, AddFileElems/AddParamChildNode there as AddFileParams, IsGeometryFile with its extensions, in the built version's form)
        /// <summary>
        /// Корень - это первый элемент дерева.
        /// </summary>
        /// <param name="trvMain"></param>
        /// <returns></returns>
        public static TreeNode GetRoot(TreeView trvMain)
        {
            // The tree must hold at least one node; the root is the first top-level node.
            return trvMain.Nodes[0];
        }

        /// <summary>
        /// Возвращает корень "Безопасные файлы"
        /// </summary>
        /// <param name="trvMain"></param>
        /// <returns></returns>
        public static TreeNode GetSafeFilesRoot(TreeView trvMain)
        {
            // Looks only at direct children of the root. It finds a group only when safe files
            // were added under the root itself, as in the single-model row template.
            TreeNode rootTreeNode = GetRoot(trvMain);
            foreach (TreeNode tn in rootTreeNode.Nodes)
            {
                if (IsSafeFilesRoot(tn))
                {
                    return tn;
                }
            }
            return null;
        }

        /// <summary>
        /// Очищает дерево, создает корневой элемент
        /// </summary>
        public static TreeNode Init(TreeView trvMain)
        {
            trvMain.Nodes.Clear();
            trvMain.Nodes.Add(nmMUI.nmMUISupport.nmTvMainHelperModels);
            TreeNode ndRoot = GetRoot(trvMain);
            ndRoot.ImageIndex = nmTvModelIcon.ciImgIndexRoot;
            ndRoot.SelectedImageIndex = ndRoot.ImageIndex;
            // The root carries ID 0, the same as executable and safe-files group nodes.
            ndRoot.Tag = 0U;
            return ndRoot;
        }

        /// <summary>
        /// Добавляет дочерний элемент ТОЛЬКО если в ndParent еще нет элемента того же типа с таким текстом
        /// </summary>
        public static TreeNode AddChildUnique(nmProjInfo.nmProjInfoCls nmpi, TreeNode ndParent, string sText
                                            , nmProjInfoElemType nmpietElemType, int iImageIndex, uint uiID, int indexInsert = -1)
        {
            // Names are compared case-insensitively, so "Data.txt" and "DATA.TXT" match. Returns
            // null when a duplicate exists.
            string sTextUy = sText.ToUpper();
            foreach (TreeNode nd in ndParent.Nodes)
            {
                // Duplicates are looked for only among children of the same element type. SafeFile
                // children never count as duplicates, so several safe files with the same file
                // name can be added.
                if (nmpi.IdToIndex(Convert.ToUInt32(nd.Tag)).Type== nmpietElemType && (nmpietElemType != nmProjInfoElemType.SafeFile))
                {
                    if (sTextUy.Equals(nd.Text.ToUpper()))
                        return null;
                }
            }
            TreeNode np = AddChild(ndParent, sText, iImageIndex, uiID, nmpietElemType, indexInsert);
            return np;
        }

        /// <param name="ndParent"></param>
        /// <param name="sText"></param>
        /// <param name="iImageIndex"></param>
        /// <param name="uiID"></param>
        /// <returns></returns>
        public static TreeNode AddChild(TreeNode ndParent, string sText, int iImageIndex, uint uiID, nmProjInfoElemType nmpietElemType = nmProjInfoElemType.nmpietUnknow, int insertIndex = -1)
        {
            var np = AddChild(ndParent.Nodes, sText, iImageIndex, uiID, nmpietElemType, insertIndex);
            ndParent.Expand();
            return np;
        }

        public static TreeNode AddChild(IList nodes, string sText, int iImageIndex, uint uiID, nmProjInfoElemType nmpietElemType = nmProjInfoElemType.nmpietUnknow, int insertIndex = -1)
        {
            TreeNode np = new TreeNode(sText);
            // A negative index appends; any other index must lie in 0..Count.
            if (insertIndex < 0)
            {
                nodes.Add(np);
            }
            else
            {
                nodes.Insert(insertIndex, np);
            }
            np.ImageIndex = iImageIndex;
            np.SelectedImageIndex = np.ImageIndex;
            // Tag always holds the element ID as uint, and the lookup, filter and move methods
            // cast it back with (uint). Name holds the same ID as text.
            np.Tag = uiID;
            np.Name = uiID.ToString();

            // With no type given, the type is resolved from the ID through the active project.
            // With no active project, the node gets no type-specific font or color.
            if (nmpietElemType == nmProjInfoElemType.nmpietUnknow)
            {
                if (nmProjInfoCls.ActiveProject != null)
                {
                    nmpietElemType = nmProjInfoCls.ActiveProject.IdToElemType(uiID);
                }
            }
            
            if (nmpietElemType == nmProjInfoElemType.nmpietFileDataIn || nmpietElemType == nmProjInfoElemType.nmpietFileDataOut || nmpietElemType == nmProjInfoElemType.nmpietFileExe)
            {
                np.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            }
            else if (nmProjInfoElemType.nmpietParamIn == nmpietElemType || nmProjInfoElemType.nmpietParamOut == nmpietElemType)
            {
                // TreeView is null when the node was added to a plain list rather than a tree
                // collection, so a default font is used as the base.
                Font not = np.TreeView != null ? np.TreeView.Font : new Font("Segoe UI", 8.25f);
                np.NodeFont = new Font(not, FontStyle.Italic);
            }

            switch (nmpietElemType)
            {
                case nmProjInfoElemType.nmpietFileDataIn: //- ячейка входных параметров;
                case nmProjInfoElemType.nmpietFileDataOut://- ячейка выходных параметров;
                    np.ForeColor = Color.FromArgb(63, 63, 63);
                    break;
                case nmProjInfoElemType.nmpietParamIn:// - входной параметр
                    np.ForeColor = Color.FromArgb(55, 86, 35);
                    break;
                case nmProjInfoElemType.nmpietParamOut://- выходной параметр.
                    np.ForeColor = Color.FromArgb(30, 78, 121);
                    break;
                default:
                    break;
            }
            return np;
        }

        public static void AddFileParams(nmProjInfoCls nmpiProj, TreeNode ndModel, nmDataFileInfo nmdfi, nmProjInfoElemType nmpietElemType, bool showStringId = false)
        {
            AddFileElems(nmpiProj, ndModel, nmdfi, nmpietElemType, true, lornetroProjTemplateType.Simple, showStringId, true, true, false);
        }

        public static TreeNode AddFileElems(nmProjInfoCls nmpiProj, TreeNode ndModel, nmDataFileInfo nmdfi, nmProjInfoElemType nmpietElemType, bool bAddElems, lornetroProjTemplateType rootType, bool showStringId = false, bool showTransfers = true, bool showTextParams = true, bool showDefaultValues = false)
        {
            TreeNode ndRes = null;
            int iImageIndex = GetImageIndexByDataFile(nmdfi, nmpietElemType);
            // For Key and Article templates the model node itself is renamed and re-iconed as the
            // file node instead of getting a child.
            if (lornetroProjTemplateType.Key == rootType || lornetroProjTemplateType.Article == rootType)
            {
                ndRes = ndModel;
                ndRes.Text = nmdfi.Name;
                ndRes.ImageIndex = ndRes.SelectedImageIndex = iImageIndex;
            }
            else
            {
                // Transfer files skip the duplicate check, so two transfer files with the same
                // name both appear.
                ndRes = nmdfi.nmdfiTransferFile == null ? AddChildUnique(nmpiProj, ndModel, nmdfi.Name, nmpietElemType, iImageIndex, nmdfi.ID) : AddChild(ndModel, nmdfi.Name, iImageIndex, nmdfi.ID, nmpietElemType);
            }
            if (bAddElems && ndRes != null)
            {
                foreach (nmFileParamInfo fpi in nmdfi.Params)
                {
                    // Parameters with a non-zero DataSource are never shown, whatever the display
                    // flags.
                    if (fpi.DataSource != 0U)
                        continue;
                    if (!showTransfers && fpi.RefID != 0U)
                    {
                        continue;
                    }
                    if (!showTextParams && nmFileParamFormatType.Text == fpi.Format.FormatType)
                    {
                        continue;
                    }
                    AddParamChildNode(nmpiProj, showStringId, showDefaultValues, ndRes, fpi);
                }

                //Вывод массивов из параметров
                foreach (var ntv_arr in nmdfi.Arrays)
                {
                    var nma = ntv_arr.Value;
                    AddParamChildNode(nmpiProj, showStringId, showDefaultValues, ndRes, nma);
                    // A non-zero value picks the statistic parameter shown right after its array;
                    // zero means none.
                    if (nma.StandardDeviationChecked != 0)
                    {
                        AddParamChildNode(nmpiProj, showStringId, showDefaultValues, ndRes, nmdfi.Params[nma.StandardDeviationChecked]);
                    }
                    if (nma.AverageChecked != 0)
                    {
                        AddParamChildNode(nmpiProj, showStringId, showDefaultValues, ndRes, nmdfi.Params[nma.AverageChecked]);
                    }
                    if (nma.MinChecked != 0)
                    {
                        AddParamChildNode(nmpiProj, showStringId, showDefaultValues, ndRes, nmdfi.Params[nma.MinChecked]);
                    }
                    if (nma.MaxChecked != 0)
                    {
                        AddParamChildNode(nmpiProj, showStringId, showDefaultValues, ndRes, nmdfi.Params[nma.MaxChecked]);
                    }
                }
            }

            return ndRes;
        }

        /// <summary>
        /// Добавление дочернего эелемента дерева для переданного в elem объекта
        /// </summary>
        /// <param name="nmpiProj"></param>
        /// <param name="showStringId"></param>
        /// <param name="showDefaultValues"></param>
        /// <param name="ndFile"></param>
        /// <param name="elem"></param>
        private static void AddParamChildNode(nmProjInfoCls nmpiProj, bool showStringId, bool showDefaultValues, TreeNode ndFile, object elem)
        {
            nmFileParamInfo fpi = elem as nmFileParamInfo;
            nmArrayInfo nma = elem as nmArrayInfo;
            if (fpi == null && nma == null)
            {
                SharedLog.AddToLogAssert($"{nameof(nmTvMainHelper)}.{nameof(AddParamChildNode)}. Объект не удалось привести к ожидаемому типу, elem: '{elem}'");
                return;
            }
            uint id = fpi != null ? fpi.ID : nma != null ? nma.ID : 0;
            object def = fpi?.defaultValue;

            string sParamName = nmpiProj.ElemGetDisplayName(elem, _transferSourceCashe.IndexOf(id) != -1);
            if (showStringId)
            {
                // The string ID prefix is left out only for text parameters. For arrays fpi is
                // null, the comparison is true, and the prefix is always added.
                if (fpi?.Format.FormatType != nmFileParamFormatType.Text || nma != null)
                {
                    sParamName = nmpiProj.GetStringID(id) + ": " + sParamName;
                }
            }
            if (showDefaultValues)
            {
                // Only parameters have a default value; for arrays def is null.
                sParamName += " = " + (nmConverter.DefaultValueIsEmpty(def) ? "" : def);
            }
            // Arrays always get the output-array icon; parameters get theirs from
            // ParamImageIndexFromInfo.
            nmTvMainHelper.AddChild(ndFile, sParamName, fpi != null ? nmTvMainHelper.ParamImageIndexFromInfo(id, fpi.Type, fpi.Format.FormatType, nmpiProj, fpi) : ciImgIndexArrayOut, id);
        }

        public static TreeNode AddModel(nmProjInfoCls nmpiProj, nmModelInfo nmmi, TreeNode ndRoot,
                                        bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams, 
                                        bool showStringId = false, bool showTransfers = true, bool showTextParams = true)
        {
            return AddModel(nmpiProj, nmmi, ndRoot, bShowInFiles, bShowOutFiles, bShowExeFiles, bShowParams, lornetroProjTemplateType.Simple, showStringId, showTransfers, showTextParams);
        }

        public static TreeNode AddModelAnsysLinuxModel(nmProjInfoCls nmpiProj, nmModelInfo nmmi, TreeNode ndRoot)
        {
            // Returns null for every other model type.
            if (nmmi.ModelTypeGuid != nmModelTypeGuides.ANSYSModelL64)
            {
                return null;
            }
            TreeNode ndCurrent = ndRoot;

            string mainElemName = "ZennoBex";
            // The main node has ID 0; the script node under it carries the model ID.
            TreeNode ndMain = AddChildUnique(nmpiProj, ndCurrent, mainElemName, nmProjInfoElemType.nmpietFileExe, ciImgIndexFileExe, 0);
            string taskName = mainElemName;
            nmModelInfo.CustomProperty prop;
            if (nmmi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out prop))
            {
                // The task name from the SSH XML property replaces the default label when present.
                taskName = sshScriptPippeline.CreateFromXmlString(prop.value).Name;
            }
            var ndBash = AddChildUnique(nmpiProj, ndMain, taskName, nmProjInfoElemType.nmpietFileExe, ciImgIndexBash, nmmi.ID);
            return ndMain;
        }


        public static TreeNode AddModel(nmProjInfoCls nmpiProj, nmModelInfo nmmi, TreeNode ndRoot,
                                        bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams, 
                                        lornetroProjTemplateType rootType,
                                        bool showStringId = false, bool showTransfers = true, bool showTextParams = true,
                                        bool showSafeFiles = true,
                                        bool showDefaultValues = false)
        {
            var img = nmmi.ModelImageIndex;
            TreeNode ndCurrent = ndRoot;

            switch (rootType)
            {
                case lornetroProjTemplateType.Simple://Обычный
                    ndCurrent = AddChildUnique(nmpiProj, ndRoot, nmmi.Name, nmProjInfoElemType.nmpietModel, img, nmmi.ID);
                    if (ndCurrent == null)
                    {
                        return null;
                    }
                    ndCurrent.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                    break;
                case lornetroProjTemplateType.ParametrizationDpsRow://параметризация ДПС Строками
                    // With a single model the root stands for the model, and files are added
                    // directly under the root.
                    if (nmpiProj.Models.Count > 1)
                    {
                        ndCurrent = AddChildUnique(nmpiProj, ndRoot, nmmi.Name, nmProjInfoElemType.nmpietModel, img, nmmi.ID);
                        if (ndCurrent == null)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        ndRoot.Text = nmmi.Name;
                        ndRoot.ImageIndex = ndRoot.SelectedImageIndex = img;
                    }
                    break;
                default:
                    break;
            }
            if (nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor == nmmi.ModelImageIndex || nmSharedConst.nmTvModelIcon.ciImgIndexLoop == nmmi.ModelImageIndex)
            {
                ndCurrent.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                ndCurrent.ForeColor = Color.Sienna;
            }
            // Loop models get no file, executable or safe-file children.
            if (nmModelTypeGuides.Loop == nmmi.ModelTypeGuid)
            {
                return ndCurrent;
            }

            // Child order is input files, one executable node, output files, then the safe-files
            // group. Find by index depends on this order.
            if (bShowInFiles)
            {
                foreach (nmDataFileInfo dfi in nmmi.InFiles)
                {
                    TreeNode ndInFile = AddFileElems(nmpiProj, ndCurrent, dfi, nmProjInfoElemType.nmpietFileDataIn, bShowParams, rootType, showStringId, showTransfers, showTextParams, showDefaultValues);
                }
            }

            if (bShowExeFiles)
            {
                if (lornetroProjTemplateType.ParametrizationDpsColumn == rootType)
                {
                    // In the column template the root stands for the model and no executable node
                    // is added.
                    ndRoot.Text = nmmi.Name;
                    ndRoot.ImageIndex = ndRoot.SelectedImageIndex = img;
                }
                else
                {
                    if (nmmi.ModelTypeGuid == nmModelTypeGuides.ANSYSModelL64)
                    {
                        AddModelAnsysLinuxModel(nmpiProj, nmmi, ndCurrent);
                    }
                    else
                    {
                        string childElementName = "";
                        if (nmmi.ModelTypeGuid == nmModelTypeGuides.bashModel)
                        {
                            nmModelInfo.CustomProperty prop;
                            if (nmmi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out prop))
                            {
                                childElementName = sshScriptPippeline.CreateFromXmlString(prop.value).Name;
                            }

                        }
                        else if (nmmi.ModelTypeGuid == nmModelTypeGuides.standartModel)
                        {
                            childElementName = "Model (" + Path.GetFileName(nmmi.LocalPath) + ")";
                        }
                        else
                        {
                            childElementName = "Integration module";
                        }
                        // The executable node carries ID 0, so it maps to no project element.
                        AddChildUnique(nmpiProj, ndCurrent, childElementName, nmProjInfoElemType.nmpietFileExe, ciImgIndexFileExe, 0U);
                    }
                }
            }

            if (bShowOutFiles)
            {
                foreach (nmDataFileInfo dfi in nmmi.OutFiles)
                {
                    TreeNode ndOutFile = AddFileElems(nmpiProj, ndCurrent, dfi, nmProjInfoElemType.nmpietFileDataOut, bShowParams, rootType, showStringId, showTransfers, showTextParams,showDefaultValues);
                }
            }
            if (showSafeFiles)
            {
                if (nmmi.SafeFiles != null && nmmi.SafeFiles.Length > 0)
                {
                    // The group node has ID 0 and no type; its children carry the safe-file IDs.
                    TreeNode ndSafeFiles = AddChildUnique(nmpiProj, ndCurrent, nmMUI.nmMUISupportForm.nmProjSettings_lornetroModelDataTableCtl_dgParams_colValue_SafeFiles, nmProjInfoElemType.nmpietUnknow, ciImgIndexRootSafeFiles, 0U);
                    foreach (nmModelSafeFileInfo safeFile in nmmi.SafeFiles)
                    {
                        string name = Path.GetFileName(safeFile.Destination);
                        TreeNode ndSafeFile = AddChildUnique(nmpiProj, ndSafeFiles, name, nmProjInfoElemType.SafeFile, ciImgIndexDataFileSafe, safeFile.ID);
                    }
                }
            }
            return ndCurrent;
        }

        /// <summary>
        /// Перемещает элемент в дереве по заданным индексам только в самом дереве.
        /// Что бы переместить модели со всеми дочерними эелементами надо перемещать в nmProjInfo
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="iIndexOld"></param>
        /// <param name="iIndexNew"></param>
        /// <returns></returns>
        public static bool MoveNodeOnly(IList nodes, int iIndexOld, int iIndexNew)
        {
            // No tree is passed, so the selection is never changed.
            return MoveNodeOnly(null, nodes, iIndexOld, iIndexNew, false);
        }

        public static bool MoveNodeOnly(TreeView trvMain, IList nodes, TreeNode nd, int iIndexNew, bool bSelectNode)
        {
            return MoveNodeOnly(trvMain, nodes, nd.Index, iIndexNew, bSelectNode);
        }

        static object _MoveNodeOnly_LockObject = new object();
        static bool _MoveNodeOnly_Called = false;
        public static bool MoveNodeOnly(TreeView trvMain, IList nodes, int iIndexOld, int iIndexNew, bool bSelectNode)
        {
            lock (_MoveNodeOnly_LockObject)
            {
                if ((trvMain == null && bSelectNode) || nodes == null || iIndexOld < 0 || iIndexNew < 0 || nodes.Count <= iIndexNew)
                {
                    return false;
                }
                if (iIndexOld == iIndexNew)
                {
                    return false;
                }
                // LoopBackAncorElemMove does nothing while this flag is set, so a move in progress
                // does not start anchor repositioning.
                _MoveNodeOnly_Called = true;
                try
                {
                    TreeNode nd = (TreeNode)nodes[iIndexOld];
                    // Remove-then-insert stays in range. iIndexNew is below the count before
                    // removal, so it is at most the count after it. Moving from 0 to 2 among 3
                    // nodes puts the node last.
                    nodes.Remove(nd);
                    nodes.Insert(iIndexNew, nd);
                    if (bSelectNode)
                        trvMain.SelectedNode = nd;
                }
                catch (Exception exc)
                {
                }
                _MoveNodeOnly_Called = false;
                return true;
            }
        }

        /// <summary>
        /// Перемещает элемент в дереве и в проекте на заданный индекс.
        /// </summary>
        /// <param name="nmProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="nd"></param>
        /// <param name="iIndexNew"></param>
        /// <returns></returns>
        public static bool Move(nmProjInfoCls nmProjInfo, TreeView trvMain, TreeNode nd, int iIndexNew)
        {
            // The project order is changed first, and the tree only if that succeeds, so both keep
            // the same order.
            if (nmProjInfo == null || trvMain == null || nd == null || iIndexNew < 0)
            {
                return false;
            }
            if (nd.Index == iIndexNew)
            {
                return false;
            }
            TreeNodeCollection nodes = nd.Parent == null ? trvMain.Nodes : nd.Parent.Nodes;
            if (nodes.Count <= iIndexNew)
            {
                return false;
            }

            nmModelInfo nmFilePath = null;
            nmDataFileInfo nmdfiFilePath = null;
            bool bResultNmpi = true;

            nmProjInfoElemType nmpietType = nmProjInfo.IdToElemType(nd.Tag);
            switch(nmpietType)
            {
                case nmProjInfoElemType.nmpietModel:
                    // Top-level tree indexes can differ from list indexes because loop anchor
                    // nodes sit among the models. The target list index is therefore taken from
                    // the model that now holds the target tree position.
                    int newIndex = nmProjInfo.Models.IndexOf((uint)nd.Parent.Nodes[iIndexNew].Tag);
                    bResultNmpi = nmProjInfo.Models.Move(ToModelInfo(nmProjInfo, nd), newIndex);
                    break;
                case nmProjInfoElemType.nmpietFileDataIn://- ячейка входных параметров;
                    nmFilePath = ToModelInfo(nmProjInfo, nd.Parent);
                    // Input files are the first children of a model node, so their tree index
                    // equals their list index.
                    bResultNmpi = nmFilePath.InFiles.Move(ToFileInfo(nmProjInfo, nd), iIndexNew);
                    break;
                case nmProjInfoElemType.nmpietFileDataOut://- ячейка выходных параметров;
                    nmFilePath = ToModelInfo(nmProjInfo, nd.Parent);
                    nmdfiFilePath = ToFileInfo(nmProjInfo, nd);
                    // Turns the tree target into a list target by applying the same shift to the
                    // file's list position. A node at child 4 that is OutFiles[1], moved to child
                    // 5, goes to OutFiles[2].
                    bResultNmpi = nmFilePath.OutFiles.Move(nmdfiFilePath, iIndexNew - nd.Index + nmFilePath.OutFiles.IndexOf(nmdfiFilePath));
                    break;
                case nmProjInfoElemType.nmpietParamIn:// - входной параметр
                case nmProjInfoElemType.nmpietParamOut://- выходной параметр.
                    nmdfiFilePath = ToFileInfo(nmProjInfo, nd.Parent);
                    // Tree indexes differ from list indexes, because parameters with a data source
                    // are not shown and arrays are. The target list index is therefore taken from
                    // the parameter that now holds the target tree position.
                    bResultNmpi = nmdfiFilePath.Params.Move(ToParamInfo(nmProjInfo, nd), nmdfiFilePath.Params.IndexOf((uint)nodes[iIndexNew].Tag));
                    break;
                // Other element types, such as executables, arrays and safe files, cannot be
                // moved.
                default:
                    bResultNmpi = false;
                    break;
            }
            if (!bResultNmpi)
            {
                return false;
            }
            return MoveNodeOnly(trvMain, nodes, nd, iIndexNew, true);
        }

        /// <summary>
        /// Обновляет корневой элемент дерева. Если его нет, то создает 
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="nmpiProj"></param>
        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles)
        {
            Update(trvMain, nmpiProj, bShowInFiles, bShowOutFiles, bShowExeFiles, true);
        }

        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams)
        {
            Update(trvMain, nmpiProj, bShowInFiles, bShowOutFiles, bShowExeFiles, bShowParams, null, lornetroProjTemplateType.Simple, true);
        }

        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams, TreeNode ndRoot, lornetroProjTemplateType type, bool sortModels, bool bSelectNode = true, bool showStringId = false, bool showTransfers = true, bool showTextParams = true, bool showSafeFiles=true, bool showDefaultValues = false)
        {
            // Without a given root the tree is cleared and a new root is created. With one, models
            // are added beside its existing children, and AddChildUnique skips names already
            // present.
            if (ndRoot == null)
            {
                ndRoot = Init(trvMain);//тут проводиться добавление корневого элемента в дерево
            }

            // Rebuilt on every update, before any model node is added, so transfer-source icons
            // and names match the current transfers.
            _transferSourceCashe = new List<uint>();
            var pm = nmProjInfoHelper.GetParams(nmpiProj, true, true, false, false);
            _transferSourceCashe.Clear();
            foreach (nmFileParamInfo param in pm)
            {
                if (param.RefID != 0U)
                {
                    _transferSourceCashe.Add(param.RefID);
                }
            }

            //Обработка всех выбранных элементов
            if (nmpiProj == null)
            {
                return;
            }
            foreach (nmModelInfo nmmi in nmpiProj.Models)
            {
                AddModel(nmpiProj, nmmi, ndRoot, bShowInFiles, bShowOutFiles, bShowExeFiles, bShowParams, type, showStringId, showTransfers, showTextParams, showSafeFiles, showDefaultValues);
            }
            if (sortModels)
            {
                SortModels(trvMain, nmpiProj);
            }
        }

        /// <summary>
        /// Возвращает True, если нод не должен остаться после фильтра
        /// </summary>
        /// <param name="nd">Нод модели/файла/параметра</param>
        /// <param name="filterElemList">Id элементом для условия</param>
        /// <param name="mode">Режим фильтрации</param>
        /// <returns></returns>
        static private bool FilterNode(TreeNode nd, HashSet<uint> filterElemList, FilterModes mode)
        {
            object tag = nd.Tag;
            // Nodes whose Tag is not a number are always removed.
            bool toRemove = tag == null || (!(tag is uint) && !(tag is int));
            if (!toRemove)
            {
                bool conditionResult = filterElemList.Contains((uint)tag);
                switch (mode)
                {
                    // Exclude removes the listed IDs. Keep removes all others, so in Keep mode a
                    // file goes with its model when the model's ID is not in the set.
                    case FilterModes.Exclude:
                        toRemove = conditionResult;
                        break;
                    case FilterModes.Keep:
                        toRemove = !conditionResult;
                        break;
                    default:
                        break;
                }
            }
            if (toRemove)
            {
                // Removes the node from its parent's collection, so callers must walk that
                // collection backwards.
                nd.Parent.Nodes.RemoveAt(nd.Index);
            }
            return toRemove;
        }
        static public void Filter(TreeView trvMain, HashSet<uint> filterElemList, FilterModes mode)
        {
            nmTreeNodeCln nodesList = new nmTreeNodeCln();

            TreeNode rootNode = GetRoot(trvMain);
            // Walks backwards at each level because FilterNode removes from the collection being
            // walked. Children of a removed node are not visited, and only three levels (model,
            // file, parameter) are filtered.
            for (int modelIndex = rootNode.Nodes.Count - 1; modelIndex >= 0; modelIndex--)
            {
                TreeNode modelNode = rootNode.Nodes[modelIndex];
                if (FilterNode(modelNode, filterElemList, mode))
                {
                    continue;
                };
                for (int fileIndex = modelNode.Nodes.Count - 1; fileIndex >= 0; fileIndex--)
                {
                    TreeNode fileNode = modelNode.Nodes[fileIndex];
                    if (FilterNode(fileNode, filterElemList, mode))
                    {
                        continue;
                    };

                    for (int paramTreeNode = fileNode.Nodes.Count - 1; paramTreeNode >= 0; paramTreeNode--)
                    {
                        TreeNode paramNode = fileNode.Nodes[paramTreeNode];
                        FilterNode(paramNode, filterElemList, mode);
                    }
                }
            }
        }

        public static void SortModels(TreeView trvMain, nmProjInfoCls projInfo)
        {
            var projSortedModels = projInfo.SortModels();
            var rootTreeNode = GetRoot(trvMain);
            var nodes = rootTreeNode.Nodes;
            var nda = new List<TreeNode>();
            // Builds the new top-level order from the project's sorted models. Tree nodes whose ID
            // is not among them are left out of the rebuilt list.
            foreach (var item in projSortedModels)
            {
                var model = item.Value;
                foreach (TreeNode nd in nodes)
                {
                    // An anchor node carries its loop's ID as Tag. It is skipped so the model node
                    // is matched rather than the anchor. Anchors are placed afterwards by
                    // LoopBackAncorElemMove.
                    if (nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor == nd.ImageIndex)
                    {
                        continue;
                    }
                    if ((uint)nd.Tag != model.ID)
                    {
                        continue;
                    }
                    nda.Add(nd);
                    break;
                }
            }
            foreach (nmModelInfo item in projInfo.Models)
            {
                if (item.ModelTypeGuid != nmModelTypeGuides.Loop)
                {
                    continue;
                }
                LoopBackAncorElemMove(nda, projInfo, item);
            }
            // Rebuilds only when the count or order differs, so the collection is not cleared on
            // every update.
            bool hasToRearrange = nda.Count != nodes.Count;
            for (int i = 0; !hasToRearrange && i < nda.Count; i++)
            {
                hasToRearrange = (uint)nda[i].Tag != (uint)nodes[i].Tag;
            }
            if (hasToRearrange)
            {
                trvMain.BeginUpdate();
                try
                {
                    // Clearing the collection drops the selection, so the selected node is kept
                    // and set again.
                    TreeNode currentNode = trvMain.SelectedNode;
                    rootTreeNode.Nodes.Clear();
                    rootTreeNode.Nodes.AddRange(nda.ToArray());
                    trvMain.SelectedNode = currentNode;
                }
                catch (Exception exc)
                {
                }
                trvMain.EndUpdate();
            }
        }

        private static void LoopBackAncorElemMove(TreeView trvMain, nmProjInfoCls projInfo)
        {
            var rootTreeNode = GetRoot(trvMain);
            var nodes = rootTreeNode.Nodes;
            foreach (TreeNode item in nodes)
            {
                uint idModel = (uint)item.Tag;
                if (nmSharedConst.nmTvModelIcon.ciImgIndexLoop == item.ImageIndex)
                {
                    var model = projInfo.IdToModel(idModel);
                    LoopBackAncorElemMove(trvMain, projInfo, model);
                }
            }
        }

        private static void LoopBackAncorElemMove(TreeView trvMain, nmProjInfoCls projInfo, nmModelInfo loopElem)
        {
            LoopBackAncorElemMove(GetRoot(trvMain).Nodes, projInfo, loopElem);
        }

        static object _LoopBackAncorElemMove_LockObject = new object();
        static bool _LoopBackAncorElemMove_Called = false;
        private static void LoopBackAncorElemMove(IList nodes, nmProjInfoCls projInfo, nmModelInfo loopElem)
        {
            lock (_LoopBackAncorElemMove_LockObject)
            {
                // The lock is reentrant on the same thread, so these flags are what stop a nested
                // call while this method or MoveNodeOnly is running.
                if (_LoopBackAncorElemMove_Called || _MoveNodeOnly_Called)
                {
                    return;
                }
                _LoopBackAncorElemMove_Called = true;
                try
                {
                    var loopModels = projInfo.CollectLoopModels(loopElem);

                    if (nodes.Count == 0)
                    {
                        return;
                    }

                    int beginLoopIndex = -1;
                    int endLoopIndex = -1;
                    // Scans for this loop's anchor (anchor icon with the loop's ID) and for the
                    // first node that is a loop member or the loop node itself. Nodes whose ID
                    // resolves to no model are skipped.
                    for (int itemIndex = 0; itemIndex < nodes.Count; itemIndex++)
                    {
                        TreeNode nd = (TreeNode)nodes[itemIndex];
                        uint ndId = (uint)nd.Tag;
                        if (ndId == 0U)
                        {
                            continue;
                        }
                        var itemModel = projInfo.IdToModel(ndId);
                        if (itemModel == null)
                        {
                            continue;
                        }
                        if (nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor == nd.ImageIndex && ndId == loopElem.ID)
                        {
                            beginLoopIndex = itemIndex;
                        }
                        else if (endLoopIndex < 0)
                        {
                            if (loopModels.ContainsKey(ndId) || (nmSharedConst.nmTvModelIcon.ciImgIndexLoop == nd.ImageIndex && ndId == loopElem.ID))
                            {
                                endLoopIndex = itemIndex;
                            }
                        }
                        if (beginLoopIndex >= 0 && endLoopIndex >= 0)
                        {
                            break;
                        }
                    }
                    // With no anchor found, a new one is appended at the end and then moved in
                    // front of the loop's first member.
                    if (beginLoopIndex <= 0)
                    {
                        var ndAncor = AddChild(nodes, nmMUI.nmMUISupport.csModelNewLoopBeginCaption, nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor, loopElem.ID);
                        ndAncor.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        ndAncor.ForeColor = nmSharedConst.lornetroColor.ForeParamLoop;
                        beginLoopIndex = nodes.Count - 1;
                    }
                    if (beginLoopIndex != endLoopIndex - 1)
                    {
                        // When the anchor comes before the loop's first member, removing it shifts
                        // that member down by one, so the anchor is reinserted at endLoopIndex -
                        // 1. With the anchor at 1 and the member at 5, the member drops to 4 after
                        // removal, the anchor goes to 4 and the member ends at 5.
                        MoveNodeOnly(nodes, beginLoopIndex, beginLoopIndex < endLoopIndex ? endLoopIndex - 1 : endLoopIndex);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Reset in finally so an exception or early return cannot leave later calls
                    // blocked.
                    _LoopBackAncorElemMove_Called = false;
                }
            }
        }

        public static bool IsRoot(TreeNode nd)
        {
            return nd != null && nmTvModelIcon.ciImgIndexRoot == nd.ImageIndex;
        }

        public static bool IsModel(TreeNode nd)
        {
            // Models are recognised by icon index alone. The range check depends on the icon
            // constants from SolidWorks to Flow3D being contiguous. Loop anchors also count as
            // models.
            return nd != null &&
                (nmTvModelIcon.ciImgIndexModel == nd.ImageIndex ||
                ((nd.ImageIndex >= nmTvModelIcon.ciImgIndexModelSolidWorks && nd.ImageIndex <= nmTvModelIcon.ciImgIndexModelFlow3D) ||
                nmTvModelIcon.ciImgIndexCreoParametric == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexNX == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexKOMPAS3D == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexIronPython == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexPython == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexMathcad == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexMATLAB == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexLoop == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexLoopBackAncor == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexBash == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexModelANSYSLinux == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexModelANSYS == nd.ImageIndex ||
                nmTvModelIcon.ciImgIndexConnectionAPI == nd.ImageIndex ||
                nmProjInfo.lornetroCAPIModelLibrary.IsCAPIModelMainIndex(nd.ImageIndex)

               ));
        }

        public static int GetImageIndexByDataFile(nmDataFileInfo file, nmProjInfoCls projInfo)
        {
            var elemType = projInfo.IdToElemType(file.ID);
            return GetImageIndexByDataFile(file, elemType);
        }

        public static bool IsGeometryFile(nmDataFileInfo file)
        {
            if (string.IsNullOrEmpty(file.LocalPath))
            {
                return false;
            }
            return IsGeometryFile(Path.GetExtension(file.LocalPath).ToLower());
        }

        static string[] _geometryFileExtensions = { ".igs", ".stl", ".stp", ".c3d", ".wrl", ".x_t" };
        public static bool IsGeometryFile(string file_ext)
        {
            if (string.IsNullOrEmpty(file_ext))
            {
                return false;
            }
            foreach (string sExt in _geometryFileExtensions)
            {
                // The comparison is case-sensitive, so this overload expects a lowercase extension
                // with its dot, such as ".stp".
                if (0 == string.Compare(sExt, file_ext))
                {
                    return true;
                }
            }
            return false;
        }

        public static int GetImageIndexByDataFile(nmDataFileInfo file, nmProjInfoElemType nmpietElemType)
        {
            if (IsGeometryFile(file))
            {
                // Only input files can get a transfer icon; output files never do.
                if (nmProjInfoElemType.nmpietFileDataIn != nmpietElemType)
                {
                    return ciImgIndexDataFileGeomOut;
                }
                return file.nmdfiTransferFile == null ? ciImgIndexDataFileGeomIn : ciImgIndexDataFileGeomTransfer;
            }
            if (nmProjInfoElemType.nmpietFileDataIn != nmpietElemType)
            {
                return ciImgIndexFileDatOut;
            }
            return file.nmdfiTransferFile == null ? ciImgIndexFileDatIn : ciImgIndexFileTransfer;
        }

        public static bool IsFileExe(TreeNode nd)
        {
            return nd != null && nmTvModelIcon.ciImgIndexFileExe == nd.ImageIndex;
        }

        public static bool IsFileDatIn(TreeNode nd)
        {
            return nd != null && (nmTvModelIcon.ciImgIndexFileDatIn == nd.ImageIndex || nmTvModelIcon.ciImgIndexDataFileGeomIn == nd.ImageIndex);
        }

        public static bool IsFileDatOut(TreeNode nd)
        {
            return nd != null && (nmTvModelIcon.ciImgIndexFileDatOut == nd.ImageIndex || nmTvModelIcon.ciImgIndexDataFileGeomOut == nd.ImageIndex);
        }

        public static bool IsScript(TreeNode nd)
        {
            return nd != null && (nmTvModelIcon.ciImgIndexBash == nd.ImageIndex);
        }

        public static bool IsFileDat(TreeNode nd)
        {
            return IsFileDatIn(nd) || IsFileDatOut(nd) || IsTransferFile(nd);
        }

        public static bool IsTransferFile(TreeNode nd)
        {
            return nd != null && (nmTvModelIcon.ciImgIndexFileTransfer == nd.ImageIndex || nmTvModelIcon.ciImgIndexDataFileGeomTransfer == nd.ImageIndex);
        }

        /// <summary>
        /// Элемент - входной параметр
        /// </summary>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static bool IsParamIn(TreeNode nd)
        {
            return nd != null && (nmTvModelIcon.ciImgIndexParamIn == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamInText == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamTransferFromOut == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamTransferFromIn == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamInTransferSource == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamTransferFromArrayOut == nd.ImageIndex);
        }

        /// <summary>
        /// Элемент - выходной параметр
        /// </summary>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static bool IsParamOut(TreeNode nd)
        {
            return nd != null && (nmTvModelIcon.ciImgIndexParamOut == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamOutTransferSource == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamOutText == nd.ImageIndex);
        }

        /// <summary>
        /// Элемент - входной или выходной параметр
        /// </summary>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static bool IsParam(TreeNode nd)
        {
            return IsParamIn(nd) || IsParamOut(nd);
        }

        public static bool IsInput(TreeNode nd)
        {
            return IsFileDatIn(nd) || IsTransferFile(nd) || IsParamIn(nd);
        }

        public static bool IsOutput(TreeNode nd)
        {
            return IsFileDatOut(nd) || IsParamOut(nd) || IsArrayOut(nd);
        }
        public static bool IsSafeFiles(TreeNode nd)
        {
            return IsSafeFile(nd) || IsSafeFilesRoot(nd);
        }

        public static bool IsSafeFile(TreeNode nd)
        {
            return nd!=null && nmTvModelIcon.ciImgIndexDataFileSafe == nd.ImageIndex;
        }
        public static bool IsSafeFilesRoot(TreeNode nd)
        {
            return nd != null && nmTvModelIcon.ciImgIndexRootSafeFiles == nd.ImageIndex;
        }
#endif

        public static bool IsArrayOut(TreeNode nd)
        {
            return nd != null && nmTvModelIcon.ciImgIndexArrayOut == nd.ImageIndex;
        }

#if false // repeat of nmTvMainHelper.TreeNodes.cs
        /// <summary>
        /// Переданным ноду определяет и возвращает модель
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static nmModelInfo ToModelInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if ((nmpiProjInfo == null) || nd == null)
            {
                return null;
            }
            if (IsSafeFilesRoot(nd))
            {
                return ToModelInfo(nmpiProjInfo, nd.Parent);
            }
            // A safe file sits under a group node under the model, hence the grandparent.
            if (IsSafeFile(nd))
            {
                return ToModelInfo(nmpiProjInfo, nd.Parent.Parent);
            }
            if (IsFileDat(nd))
            {
                var dfi1 = (nmDataFileInfo)nmpiProjInfo.ElemFromID((uint)(nd.Tag));
                return nmpiProjInfo.DataFileInfoToModelInfo(dfi1);
            }
            if (IsParam(nd))
            {
                nmDataFileInfo dfi;
                nmModelInfo nmmi;
                nmpiProjInfo.IdToFileParam((uint)nd.Tag, out nmmi, out dfi);
                return nmpiProjInfo.DataFileInfoToModelInfo(dfi);
            }
            if (IsArrayOut(nd))
            {
                nmDataFileInfo dfi;
                nmModelInfo nmmi;
                nmpiProjInfo.IdToArray((uint)nd.Tag, out nmmi, out dfi);
                return nmpiProjInfo.DataFileInfoToModelInfo(dfi);
            }
            // The executable node has ID 0, so its model comes from the parent.
            if (IsFileExe(nd))
            {
                return nmpiProjInfo.Models.GetItem((uint)nd.Parent.Tag);
            } 
            if (IsModel(nd))
            {
                return nmpiProjInfo.Models.GetItem((uint)nd.Tag);
            }
            return null;
        }

        /// <summary>
        /// Переданным ноду определяет и возвращает файл
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static nmDataFileInfo ToFileInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if (nd == null || nmpiProjInfo == null)
            {
                return null;
            }

            // The parent must resolve to a model. A parameter's parent is a file node, which
            // resolves through its own ID.
            nmModelInfo nmmi = ToModelInfo(nmpiProjInfo, nd.Parent);
            if (nmmi == null)
            {
                return null;
            }

            if (IsParam(nd))
            {
                nmModelInfo nmmi1;
                nmDataFileInfo nmdfi;
                nmpiProjInfo.IdToFileParam((uint)nd.Tag, out nmmi1, out nmdfi);
                return nmdfi;
            }
            if (IsFileDatIn(nd) || IsTransferFile(nd))
            {
                return nmmi.InFiles.GetItem((uint)nd.Tag);
            }
            // Any node that is not a parameter, input file or transfer file is looked up among
            // output files.
            return nmmi.OutFiles.GetItem((uint)nd.Tag);
        }
#endif

        /// <summary>
        /// Переданным ноду определяет и возвращает массив
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static nmArrayInfo ToArrayInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if (nd == null || nmpiProjInfo == null)
            {
                return null;
            }

            nmDataFileInfo nmdfi = ToFileInfo(nmpiProjInfo, nd.Parent);
            if (nmdfi == null)
            {
                return null;
            }
            // Arrays are looked up by the node's ID.
            return nmdfi.Arrays[(uint)nd.Tag];
        }

#if false // repeat of nmTvMainHelper.TreeNodes.cs
        public static nmFileParamInfo ToParamInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if (nd == null || nmpiProjInfo == null)
            {
                return null;
            }

            nmDataFileInfo nmdfi = ToFileInfo(nmpiProjInfo, nd.Parent);
            if (nmdfi == null)
            {
                return null;
            }
            return nmdfi.Params.GetItem((uint)nd.Tag);
        }

        public static int ParamImageIndexFromInfo(uint id, nmProjInfo.nmFileParamType enmParamType,
            nmProjInfo.nmFileParamFormatType enmFormatType)
        {
            return ParamImageIndexFromInfo(id, enmParamType, enmFormatType, null, null);
        }

        public static int ParamImageIndexFromInfo(uint id, nmProjInfo.nmFileParamType enmParamType,
            nmProjInfo.nmFileParamFormatType enmFormatType, nmProjInfoCls nmpiProjInfo, nmProjInfo.nmFileParamInfo fpi)
        {
            bool isTransferSource = _transferSourceCashe.IndexOf(id) != -1;

            int res;
            // Icon priority: transfer-source parameter type, then output, then text, then plain
            // input.
            if (nmProjInfo.nmFileParamType.nmfptTransferSource == enmParamType)
                res = nmTvModelIcon.ciImgIndexParamTransferFromOut;
            else if (nmProjInfo.nmFileParamType.nmfptOutput == enmParamType)
                res = nmTvModelIcon.ciImgIndexParamOut;
            else if (nmProjInfo.nmFileParamFormatType.Text == enmFormatType)
                res = nmTvModelIcon.ciImgIndexParamInText;
            else res = nmTvModelIcon.ciImgIndexParamIn;

            // Output text parameters keep the text icon even when they are transfer sources.
            if (enmParamType == nmProjInfo.nmFileParamType.nmfptOutput && enmFormatType == nmProjInfo.nmFileParamFormatType.Text)
            {
                return nmTvModelIcon.ciImgIndexParamOutText;
            }

            // Only non-text parameters get the transfer-source icon; input text parameters keep
            // the text icon.
            if (res == nmTvModelIcon.ciImgIndexParamOut && isTransferSource)
                return nmTvModelIcon.ciImgIndexParamOutTransferSource;

            if (res == nmTvModelIcon.ciImgIndexParamIn && isTransferSource)
                return nmTvModelIcon.ciImgIndexParamInTransferSource;

            // A transfer's icon follows what it reads from: an input parameter, an array, or else
            // the default transfer icon.
            if (res == nmTvModelIcon.ciImgIndexParamTransferFromOut && fpi != null && nmpiProjInfo != null)
            {
                var elem = nmpiProjInfo.ElemFromID(fpi.RefID);
                if (elem == null)
                {
                    SharedLog.AddToLogAssert($"{nameof(ParamImageIndexFromInfo)}. В проекте не найден элемент по RefID: {fpi.RefID} от параметра '{fpi.Name}' (id: {fpi.ID}).");
                    return res;
                }
                if (elem is nmFileParamInfo otherParam && otherParam.Type == nmFileParamType.nmfptInput)
                {
                    return nmTvModelIcon.ciImgIndexParamTransferFromIn;
                }
                if (elem is nmArrayInfo)
                {
                    return nmTvModelIcon.ciImgIndexParamTransferFromArrayOut;
                }
            }

            return res;
        }

        /// <summary>
        /// Поиск элемта по заданному id
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static TreeNode Find(TreeNodeCollection nodes, uint id)
        {
            foreach (TreeNode nd in nodes)
            {
                // Depth-first search. A node whose Tag is not uint is skipped together with its
                // subtree. The first match wins, so an anchor placed before its loop node is
                // returned for the loop's ID, and ID 0 matches the root.
                if (nd.Tag == null)
                {
                    continue;
                }
                if (!(nd.Tag is uint))
                {
                    continue;
                }
                if ((uint)nd.Tag == id)
                {
                    return nd;
                }
                TreeNode ndInChild = Find(nd.Nodes, id);
                if (ndInChild != null)
                {
                    return ndInChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Поиск файла в страндартное области дерева файлов по файлу!
        /// Метод проверят все дочернии узлы в переданном
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="dfi"></param>
        /// <returns></returns>
        public static TreeNode Find(nmProjInfoCls nmpiProjInfo, TreeView trvMain, nmDataFileInfo dfi)
        {
            TreeNode ndCurrent = GetRoot(trvMain);
            for (int i = 0; i < ndCurrent.Nodes.Count; i++)
            {
                TreeNode ndRes = null;
                ndRes = FindDataFileNode(nmpiProjInfo, ndCurrent.Nodes[i], dfi);
                if (ndRes != null)
                {
                    return ndRes;
                }
            }
            return null;
        }

        /// <summary>
        /// Метод проверят все дочернии узлы в переданном
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <param name="dfi"></param>
        /// <returns></returns>
        private static TreeNode FindDataFileNode(nmProjInfoCls nmpiProjInfo, TreeNode nd, nmDataFileInfo dfi)
        {
            if (nd == null || nmpiProjInfo == null)
            {
                return null;
            }
            // Descends only through model nodes. A data-file node is compared by ID, and its
            // children are not searched.
            if (IsModel(nd))
            {
                for (int i = 0; i < nd.Nodes.Count; i++)
                {
                    TreeNode ndRes = null;
                    ndRes = FindDataFileNode(nmpiProjInfo, nd.Nodes[i], dfi);
                    if (ndRes != null)
                    {
                        return ndRes;
                    }
                }
            }
            if (IsFileDat(nd))
            {
                if (ToFileInfo(nmpiProjInfo, nd).ID == dfi.ID)
                {
                    return nd;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Поиск параметра в страндартное области дерева файлов
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="fpi"></param>
        /// <returns></returns>
        public static TreeNode Find(nmProjInfoCls nmpiProjInfo, TreeView trvMain, nmFileParamInfo fpi)
        {
            TreeNode ndCurrent = GetRoot(trvMain);
            for (int i = 0; i < ndCurrent.Nodes.Count; i++)
            {
                TreeNode ndRes = null;
                ndRes = FindParamNode(nmpiProjInfo, ndCurrent.Nodes[i], fpi);
                if (ndRes != null)
                {
                    return ndRes;
                }
            }
            return null;
        }

        private static TreeNode FindParamNode(nmProjInfoCls nmpiProjInfo, TreeNode nd, nmFileParamInfo fpi)
        {
            if (nd == null || nmpiProjInfo == null)
            {
                return null;
            }
            // Descends through model and data-file nodes only, so parameters under any other node
            // are not found.
            if (IsModel(nd))
            {
                for (int i = 0; i < nd.Nodes.Count; i++)
                {
                    TreeNode ndRes = null;
                    ndRes = FindParamNode(nmpiProjInfo, nd.Nodes[i], fpi);
                    if (ndRes != null)
                    {
                        return ndRes;
                    }
                }
            }
            if (IsFileDat(nd))
            {
                for (int i = 0; i < nd.Nodes.Count; i++)
                {
                    TreeNode ndRes = null;
                    ndRes = FindParamNode(nmpiProjInfo, nd.Nodes[i], fpi);
                    if (ndRes != null)
                    {
                        return ndRes;
                    }
                }
            }
            if (IsParam(nd))
            {
                var fTemp = ToParamInfo(nmpiProjInfo, nd);
                if (fTemp == null)
                {
                    return null;
                }
                if (fTemp.ID == fpi.ID)
                {
                    return nd;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Поиск модели в дереве по заданному id
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="uiIdModel"></param>
        /// <returns></returns>
        public static TreeNode FindModel(nmProjInfoCls nmpiProjInfo, TreeView trvMain, uint uiIdModel)
        {
            TreeNode ndCurrent = GetRoot(trvMain);
            // Checks top-level nodes only, skipping those that map to no model.
            for (int i = 0; i < ndCurrent.Nodes.Count; i++)
            {
                var mm = ToModelInfo(nmpiProjInfo, ndCurrent.Nodes[i]);
                if (mm != null && uiIdModel == mm.ID)
                {
                    return ndCurrent.Nodes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Поиск элемта в дереве по индексу
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static TreeNode Find(nmProjInfoCls nmpiProjInfo, TreeView trvMain, nmProjInfoElemIndex index)
        {
            TreeNode nd = null;
            try
            {
                nd = GetRoot(trvMain);
                // A negative index at a level stops the descent there. Exceptions such as an index
                // past the end are swallowed, and the node reached so far is returned.
                if (nd != null && index.Indexes[0] >= 0)
                {
                    nd = FindModel(nmpiProjInfo, trvMain, nmpiProjInfo.Models[index.Indexes[0]].ID);
                }
                if (nd != null && nd.Nodes.Count > 0 && index.Indexes[1] >= 0)
                {
                    if ((nmProjInfoElemType.nmpietFileDataOut == index.Type) || (nmProjInfoElemType.nmpietParamOut == index.Type) || (nmProjInfoElemType.nmpietVirtualFile == index.Type))
                    {
                        var mi = ToModelInfo(nmpiProjInfo, nd);
                        // Output files come after every input file and after the one executable
                        // node that AddModel puts between them. So the tree position is the file
                        // index plus the input-file count plus one. With 2 input files, output
                        // file 0 is child 3.
                        nd = nd.Nodes[index.Indexes[1] + mi.InFiles.Count + 1];
                    }
                    else
                    {
                        nd = nd.Nodes[index.Indexes[1]];
                    }
                }
                if (nd != null && index.Indexes[2] >= 0)
                {
                    // The third level is matched by element ID, not by position.
                    uint id = nmpiProjInfo.IdFromIndex(index);
                    foreach (TreeNode ndii in nd.Nodes)
                    {
                        if (ndii.Tag != null && ndii.Tag is uint && (uint)ndii.Tag == id)
                        {
                            nd = ndii;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return nd;
        }

        public enum FilterModes
        {
            Exclude,
            Keep,
        }

        /// <summary>
        /// Holds the RefIDs of all parameters, that is, the IDs of elements other parameters take
        /// values from. Update fills it, and AddParamChildNode and ParamImageIndexFromInfo read it,
        /// so Update must run before them.
        /// </summary>
        private static List<uint> _transferSourceCashe = null;
#endif
    }
}
