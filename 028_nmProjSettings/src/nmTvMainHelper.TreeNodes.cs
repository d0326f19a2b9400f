/*
 * Builds and keeps in step a WinForms TreeView that mirrors a project: one root node, then model
 * nodes, and under them input files, an executable or script node, output files, a safe-files
 * group, and parameter nodes under each file. Every node's Tag holds the project element id as a
 * boxed uint, and the node's kind is later inferred almost entirely from its ImageIndex. The full
 * Update path runs Init, fills the static transfer-source cache, calls AddModel for each model
 * (which calls AddFileParams and AddChild), and then calls SortModels to reorder models and place
 * loop-back anchor nodes. Move changes the project lists first and reorders the tree nodes only if
 * that succeeds. MoveNodeOnly and LoopBackAncorElemMove share static flags so that an anchor
 * placement is not started while a node move is in progress.
 */
using nmMUI;
using nmProjInfo;
using lornetroProjTemplateType = nmProjInfo.iosoProjTemplateType;
using nmShared;
using nmSharedConst;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace nmProjSettings
{
    public partial class nmTvMainHelper
    {
        /// <summary>
        /// Список id параметров в FilePath, отмеченных как трансфер
        /// </summary>
        static List<uint> _transferSourceCashe = null;

        #region ROOT

        public static TreeNode GetRoot(TreeView trvMain)
        {
            // Expects at least one top-level node, which Init guarantees. On an empty tree the
            // collection indexer throws ArgumentOutOfRangeException.
            return trvMain.Nodes[0];
        }
        public static TreeNode GetSafeFilesRoot(TreeView trvMain)
        {
            TreeNode rootND = GetRoot(trvMain);
            // Looks only at the root's direct children. The group is a direct child of the root
            // only when AddModel used the root itself as the model node (standard2 with a single
            // model, OptiSpace and other templates). Under the standart template the group sits
            // one level lower and this returns null.
            foreach (TreeNode nd in rootND.Nodes)
            {
                if (IsSafeFilesRoot(nd))
                {
                    return nd;
                }
            }
            return null;
        }

        /// <summary>
        /// Инициализация дерева. Создает корневой узел с текущей схемой и возвращает его.
        /// </summary>
        /// <param name="trvMain"></param>
        /// <returns></returns>
        public static TreeNode Init(TreeView trvMain)
        {

            //очищаем дерево
            trvMain.Nodes.Clear();
            // Clear above removes every node, so the node added here becomes index 0, which is the
            // node GetRoot returns.
            trvMain.Nodes.Add(nmMUISupport.nmTvMainHelperModels);
            //получение корневого узла
            TreeNode ndRoot = GetRoot(trvMain);
            //prepare
            ndRoot.ImageIndex = nmTvModelIcon.ciImgIndexRoot;
            ndRoot.SelectedImageIndex = ndRoot.ImageIndex;
            // Id 0 marks the root. LoopBackAncorElemMove skips nodes with id 0. The value must be
            // a boxed uint, because other code unboxes Tag with (uint), and unboxing a boxed int
            // that way throws InvalidCastException.
            ndRoot.Tag = (uint)0;

            return ndRoot;
        }

        #endregion ROOT

        #region ADD

        #region AddChild

        /// <summary>
        /// Добавляет потомка к ndParent c проверкой, чтобы в одном родительском узле был только один потомок с определенным названием и типом
        /// </summary>
        /// <param name="ndParent"></param>
        /// <param name="sText"></param>
        /// <param name="nmpietElemType"></param>
        /// <param name="iImageIndex"></param>
        /// <param name="uiID">id объекта nmProjInfoCls</param>
        /// <returns></returns>
        public static TreeNode AddChildUnique(nmProjInfoCls nmpi, TreeNode ndParent, string sText, nmProjInfoElemType nmpietElemType, int iImageIndex, uint uiID = 0)
        {
            // The name check ignores case. For example, "Model" and "MODEL" count as the same
            // name.
            string sTextUpper = sText.ToUpper();
            foreach (TreeNode nd in ndParent.Nodes)
            {
                // A child blocks the insert only when all three hold: its element type, resolved
                // from its Tag through IdToIndex, equals the requested type; the requested type is
                // not a safe data file (safe files are never rejected); and the upper-cased texts
                // match. Convert.ToUInt32 is used, so it also accepts an int Tag.
                if (nmpi.IdToIndex(Convert.ToUInt32(nd.Tag)).Type == nmpietElemType && nmpietElemType != nmProjInfoElemType.nmProjInfoDataFileSafe && sTextUpper.Equals(nd.Text.ToUpper()))
                {
                    // A null return means the name was already present. Callers that use the
                    // result directly must allow for a null result.
                    return null;
                }
            }
            // No clash was found, so the node is created through the normal AddChild path, which
            // also expands the parent.
            return AddChild(ndParent, sText, iImageIndex, uiID, nmpietElemType);
        }

        public static TreeNode AddChild(TreeNode ndParent, string sText, int iImageIndex, uint uiID, nmProjInfoElemType nmpietElemType = nmProjInfoElemType.Unknown)
        {
            // After adding, the parent is expanded so the new child is visible at once.
            TreeNode ndNew = AddChild(ndParent.Nodes, sText, iImageIndex, uiID, nmpietElemType);
            ndParent.Expand();
            return ndNew;
        }



        /// <summary>
        /// Добавляет новый элемент в дерево
        /// </summary>
        /// <param name="nodes">Список нод, куда добавить новый элемент </param>
        /// <param name="sText">Текст элемента</param>
        /// <param name="iImageIndex"></param>
        /// <param name="uiID">id объекта nmProjInfoCls</param>
        /// <param name="nmpietElemType">тип элемента</param>
        /// <returns></returns>
        public static TreeNode AddChild(IList nodes, string sText, int iImageIndex, uint uiID, nmProjInfoElemType nmpietElemType = nmProjInfoElemType.Unknown)
        {
            // IList.Add returns the index of the new item, and that index is used to read the node
            // back. This works both for a TreeNodeCollection and for a plain List of TreeNode,
            // which SortModels passes in through LoopBackAncorElemMove.
            TreeNode nd = (TreeNode)nodes[nodes.Add(new TreeNode(sText))];
            nd.ImageIndex = iImageIndex;
            nd.SelectedImageIndex = nd.ImageIndex;
            // Tag keeps the id as a boxed uint for the (uint) unboxing used throughout. Name keeps
            // the same id as text, so a TreeNodeCollection key lookup by Name can find the node.
            nd.Tag = uiID;
            nd.Name = uiID.ToString();
            // When no type is passed, it is resolved from the static ActiveProject, not from a
            // project argument. Without an active project the type stays Unknown and the font and
            // colour steps below do nothing.
            if (nmpietElemType == nmProjInfoElemType.Unknown && nmProjInfoCls.ActiveProject != null)
            {
                nmpietElemType = nmProjInfoCls.ActiveProject.IdToElemType(uiID);
            }
            if (nmpietElemType == nmProjInfoElemType.nmProjInfoFileExe || nmpietElemType == nmProjInfoElemType.nmProjInfoDataFileIn || nmpietElemType == nmProjInfoElemType.nmProjInfoDataFileOut)
            {
                // Executables and in/out data files get the regular font. Model nodes are restyled
                // separately in AddModel.
                nd.NodeFont = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            }
            else if (nmProjInfoElemType.nmProjInfoParamIn == nmpietElemType || nmProjInfoElemType.nmProjInfoParamOut == nmpietElemType)
            {
                // A node just added to a plain list is not yet in a TreeView. In that case the
                // italic font is built from a fallback font instead of the tree's font.
                Font baseFont = nd.TreeView != null ? nd.TreeView.Font : new Font("Segoe UI", 8.25f);
                nd.NodeFont = new Font(baseFont, FontStyle.Italic);
            }
            // Only data files and in/out parameters get a custom colour. Every other type keeps
            // the default colour.
            switch (nmpietElemType)
            {
                case nmProjInfoElemType.nmProjInfoDataFileIn:
                case nmProjInfoElemType.nmProjInfoDataFileOut:
                    nd.ForeColor = Color.FromArgb(0x3f, 0x3f, 0x3f);
                    break;
                case nmProjInfoElemType.nmProjInfoParamIn:
                    nd.ForeColor = Color.FromArgb(0x37, 0x56, 0x23);
                    break;
                case nmProjInfoElemType.nmProjInfoParamOut:
                    nd.ForeColor = Color.FromArgb(0x1E, 0x4E, 0x79);
                    break;
            }

            return nd;
        }

        #endregion AddChild

        #region AddFileParams

        /// <summary>
        /// Добавить чайлда с параметрами файла (универсальная проца)
        /// </summary>
        /// <param name="nmpiProj"></param>
        /// <param name="ndModel"></param>
        /// <param name="nmdfi"></param>
        public static void AddFileParams(nmProjInfoCls nmpiProj, TreeNode ndModel, nmDataFileInfo nmdfi, nmProjInfoElemType nmpietElemType, bool showStringId = false)
        {
            // This shorthand uses the standart template, always adds parameters, shows transfers
            // and text parameters, and hides default values. The created node is discarded.
            AddFileParams(nmpiProj, ndModel, nmdfi, nmpietElemType, true, lornetroProjTemplateType.standart, showStringId, true, true, false);
        }
        public static TreeNode AddFileParams(nmProjInfoCls nmpiProj, TreeNode ndModel, nmDataFileInfo nmdfi, nmProjInfoElemType nmpietElemType, bool bAddParams, lornetroProjTemplateType rootType, bool showStringId = false, bool showTransfers = true, bool showTextParams = true, bool showDefaultValues = false)
        {
            TreeNode ndFile = null;
            int iImageIndexTypeFile = GetImageIndexByDataFile(nmdfi, nmpietElemType);
            // The CAEOne and OptiSpace templates create no file node. The passed node itself is
            // renamed and re-iconed, so when several files go through here the last one processed
            // sets the node's text and icon.
            if (rootType == lornetroProjTemplateType.CAEOne || rootType == lornetroProjTemplateType.OptiSpace)
            {
                ndFile = ndModel;
                ndFile.Text = nmdfi.Name;
                ndFile.ImageIndex = ndFile.SelectedImageIndex = iImageIndexTypeFile;
            }
            else
            {
                // A file fed by a transfer is always added, even under a duplicate name. Any other
                // file goes through the duplicate-name check, and for a repeated name the result
                // is null.
                ndFile = nmdfi.nmdfiTransferFile != null ? AddChild(ndModel, nmdfi.Name, iImageIndexTypeFile, nmdfi.ID, nmpietElemType) : AddChildUnique(nmpiProj, ndModel, nmdfi.Name, nmpietElemType, iImageIndexTypeFile, nmdfi.ID);
            }

            if (bAddParams && ndFile != null)
            {
                foreach (nmFileParamInfo fpi in nmdfi.Params)
                {
                    // Parameters with a non-zero RefID are transfers and are skipped when
                    // showTransfers is false. Text-format parameters are skipped when
                    // showTextParams is false.
                    if (showTransfers || fpi.RefID == 0)
                    {
                        if (showTextParams || nmFileParamFormatType.Dat_FormatType_Text != fpi.Format.FormatType)
                        {
                            // The second argument says whether this parameter is some transfer's
                            // source, judged by the static cache that Update builds.
                            String displayName = nmpiProj.ParamGetDisplayName(fpi, _transferSourceCashe.IndexOf((uint)fpi.ID) != -1);
                            if (showStringId && fpi.Format.FormatType != nmFileParamFormatType.Dat_FormatType_Text)
                            {
                                // Text-format parameters never get the id prefix. For example, if
                                // GetStringID returns "p3" and the name is "Length", the text
                                // becomes "p3: Length".
                                displayName = nmpiProj.GetStringID(fpi.ID) + ": " + displayName;
                            }
                            if (showDefaultValues)
                            {
                                // An empty default still adds the separator. For example, "Length"
                                // becomes "Length = ", and with default 5 it becomes "Length = 5".
                                displayName = displayName + " = " + (nmConverter.DefaultValueIsEmpty(fpi.defaultValue) ? "" : fpi.defaultValue);
                            }
                            // The type is passed as Unknown, so AddChild styles the node using
                            // ActiveProject's element type for that id. The icon comes from
                            // ParamImageIndexFromInfo, which also reads the transfer cache.
                            AddChild(ndFile, displayName, ParamImageIndexFromInfo(fpi.ID, fpi.Type, fpi.Format.FormatType, nmpiProj, fpi), (uint)fpi.ID, nmProjInfoElemType.Unknown);
                        }
                    }
                }
            }
            // May be null when AddChildUnique rejected a duplicate file name; its parameters are
            // then not added.
            return ndFile;
        }

        #endregion AddFileParams

        #region AddModel

        /// <summary>
        /// Добавленяет модель на основе информации из nmModelInfo
        /// </summary>
        /// <param name="nmpiProj"></param>
        /// <param name="nmmi"></param>
        /// <param name="ndRoot"></param>
        /// <param name="bShowParams"></param>
        public static TreeNode AddModel(nmProjInfoCls nmpiProj, nmModelInfo nmmi, TreeNode ndRoot, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams, bool showStringId = false, bool showTransfers = true, bool showTextParams = true)
        {
            // This shorthand uses the standart template with safe files shown and default values
            // hidden.
            return AddModel(nmpiProj, nmmi, ndRoot, bShowInFiles, bShowOutFiles, bShowExeFiles, bShowParams, lornetroProjTemplateType.standart, showStringId, showTransfers, showTextParams, true);
        }
        public static TreeNode AddModelAnsysLinuxModel(nmProjInfoCls nmpiProj, nmModelInfo nmmi, TreeNode ndRoot)
        {
            // Only ANSYS Linux models are handled. Any other model type returns null and adds
            // nothing.
            if(nmmi.ModelTypeGuid != nmModelTypeGuides.ANSYSModelL64)
            {
                return null;
            }
            TreeNode ndItem = ndRoot;
            // This literal is the outer node's text. It is also the inner node's text when the
            // model has no SSH task property.
            String sItemName = "ZennoBex";
            // The outer node carries id 0, like other exe nodes, so ToModelInfo resolves it
            // through its parent.
            TreeNode ndInt = AddChildUnique(nmpiProj, ndItem, sItemName, nmProjInfoElemType.nmProjInfoFileExe, nmTvModelIcon.ciImgIndexFileExe, 0);
            // The custom property holds an XML task. It is parsed with sshScriptPippeline only to
            // take its Name as the inner node's text.
            if (nmmi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out nmModelInfo.CustomProperty customProperty))
            {
                sItemName = sshScriptPippeline.CreateFromXmlString(customProperty.value).Name;
            }
            // The inner node carries the model's id and the script icon, so IsScript recognises it
            // and IsFileExe does not.
            AddChildUnique(nmpiProj, ndInt, sItemName, nmProjInfoElemType.nmProjInfoFileExe, nmTvModelIcon.ciImgIndexBash, nmmi.ID);
            return ndInt;
        }
        /// <summary>
        /// Добавленяет модель на основе информации из nmModelInfo
        /// </summary>
        /// <param name="nmpiProj"></param>
        /// <param name="nmmi"></param>
        /// <param name="ndRoot"></param>
        /// <param name="bShowParams"></param>
        public static TreeNode AddModel(nmProjInfoCls nmpiProj, nmModelInfo nmmi, TreeNode ndRoot, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams,
            lornetroProjTemplateType rootType, bool showStringId = false, bool showTransfers = true, bool showTextParams = true, bool showSafeFiles = true, bool showDefaultValues = false)
        {
            // The model's own icon is used for its node. The loop icon checks below also compare
            // against this value.
            int iImageIndexTypeModel = nmmi.ModelImageIndex;
            TreeNode ndMod = ndRoot;

            // The template decides where the model's children go. Standart always creates a model
            // child. Standard2 creates one only when the project has more than one model, and
            // otherwise reuses the root. OptiSpace and all other types leave ndMod as the root, so
            // files are added straight under it.
            switch (rootType)
            {
                case lornetroProjTemplateType.standart:
                    // AddChildUnique returns null when a model of that name already exists, and
                    // the fallback AddChild then adds it anyway. So two models with the same name
                    // both get nodes, and ndMod is never null here.
                    ndMod = AddChildUnique(nmpiProj, ndRoot, nmmi.Name, nmProjInfoElemType.nmProjInfoModel, iImageIndexTypeModel, nmmi.ID)
                        ?? AddChild(ndRoot, nmmi.Name, iImageIndexTypeModel, nmmi.ID, nmProjInfoElemType.nmProjInfoModel);
                    ndMod.NodeFont = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
                    break;
                case lornetroProjTemplateType.standard2:
                    if (nmpiProj.Models.Count > 1)
                    {
                        ndMod = AddChildUnique(nmpiProj, ndRoot, nmmi.Name, nmProjInfoElemType.nmProjInfoModel, iImageIndexTypeModel, nmmi.ID)
                            ?? AddChild(ndRoot, nmmi.Name, iImageIndexTypeModel, nmmi.ID, nmProjInfoElemType.nmProjInfoModel);
                    }
                    else
                    {
                        // With a single model, the root itself takes the model's name and icon
                        // instead of gaining a child.
                        ndRoot.Text = nmmi.Name;
                        ndRoot.SelectedImageIndex = ndRoot.ImageIndex = iImageIndexTypeModel;
                    }
                    break;
                case lornetroProjTemplateType.OptiSpace:
                    break;
                default:
                    break;
            }
            // Loop and loop-back models are drawn bold in sienna. This applies to whatever ndMod
            // is, including the root when it was reused.
            if (nmTvModelIcon.ciImgIndexLoopBackAncor == nmmi.ModelImageIndex || nmTvModelIcon.ciImgIndexLoop == nmmi.ModelImageIndex)
            {
                ndMod.NodeFont = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
                ndMod.ForeColor = Color.Sienna;
            }

            // Loop models get no file, exe or safe-file children.
            if (nmModelTypeGuides.Loop == nmmi.ModelTypeGuid)
            {
                return ndMod;
            }
            // The children are added in a fixed order: input files, then one exe/script node, then
            // output files, then the safe-files group. Find by nmProjInfoElemIndex relies on this
            // order when it skips the input files and the one exe node to reach an output file.
            if (bShowInFiles)
            {
                //потоки IN
                foreach (nmDataFileInfo file in nmmi.InFiles)
                {
                    AddFileParams(nmpiProj, ndMod, file, nmProjInfoElemType.nmProjInfoDataFileIn, bShowParams, rootType, showStringId, showTransfers, showTextParams, showDefaultValues);
                }
            }

            //скрипты старта
            if (bShowExeFiles)
            {
                // Standard2MultiSolve adds no exe node. Instead the root is renamed to each model
                // in turn, so the last model processed sets its text and icon.
                if (lornetroProjTemplateType.standard2MultiSolve == rootType)
                {
                    ndRoot.Text = nmmi.Name;
                    ndRoot.SelectedImageIndex = ndRoot.ImageIndex = iImageIndexTypeModel;
                }
                else
                {
                    if (nmmi.ModelTypeGuid == nmModelTypeGuides.ANSYSModelL64)
                    {
                        AddModelAnsysLinuxModel(nmpiProj, nmmi, ndMod);
                    }
                    else
                    {
                        // Choosing the label: bash models use the SSH task name, or stay empty
                        // without the property. Standard models show the file name, for example a
                        // LocalPath ending in "a.exe" gives "Model (a.exe)". Every other type gets
                        // the generic label.
                        String itemName = "";
                        if (nmmi.ModelTypeGuid == nmModelTypeGuides.bashModel)
                        {
                            if (nmmi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out nmModelInfo.CustomProperty customProperty))
                            {
                                itemName = sshScriptPippeline.CreateFromXmlString(customProperty.value).Name;
                            }
                        }
                        else if (nmmi.ModelTypeGuid == nmModelTypeGuides.standartModel)
                        {
                            itemName = "Model (" + Path.GetFileName(nmmi.LocalPath) + ")";
                        }
                        else
                        {
                            itemName = "Integration module";
                        }
                        // The exe node has id 0 and always uses the exe icon. ToModelInfo maps it
                        // back to the model through its parent's Tag.
                        AddChildUnique(nmpiProj, ndMod, itemName, nmProjInfoElemType.nmProjInfoFileExe, nmTvModelIcon.ciImgIndexFileExe, 0);
                    }
                }
            }

            //потоки OUT
            if (bShowOutFiles)
            {
                foreach (nmDataFileInfo file in nmmi.OutFiles)
                {
                    AddFileParams(nmpiProj, ndMod, file, nmProjInfoElemType.nmProjInfoDataFileOut, bShowParams, rootType, showStringId, showTransfers, showTextParams, showDefaultValues);
                }
            }

            if (showSafeFiles)
            {
                // The group is created only when the model has at least one safe file, so no empty
                // group node appears.
                if (nmmi.SafeFiles != null && nmmi.SafeFiles.Length > 0)
                {
                    // The group node has id 0 and type Unknown. IsSafeFilesRoot recognises it by
                    // its icon alone.
                    var nodeSafeFiles = AddChildUnique(nmpiProj, ndMod, nmMUISupportForm.nmProjSettings_lornetroModelDataTableCtl_dgParams_colValue_SafeFiles, nmProjInfoElemType.Unknown, nmTvModelIcon.ciImgIndexRootSafeFiles, 0);
                    foreach (var sf in nmmi.SafeFiles)
                    {
                        // Each safe file is named by the file-name part of its destination. The
                        // safe-file type skips the duplicate check in AddChildUnique, so equal
                        // names still get separate nodes.
                        AddChildUnique(nmpiProj, nodeSafeFiles, Path.GetFileName(sf.Destination), nmProjInfoElemType.nmProjInfoDataFileSafe, nmTvModelIcon.ciImgIndexDataFileSafe, sf.ID);
                    }
                }                
            }
            return ndMod;
        }

        #endregion AddModel

        #endregion ADD
        #region MOVE

        /// <summary>
        /// Выполняет только перемещение элемента в списке
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="iIndexOld"></param>
        /// <param name="iIndexNew"></param>
        /// <returns></returns>
        public static bool MoveNodeOnly(IList nodes, int iIndexOld, int iIndexNew)
        {
            // This overload has no tree and no selection. LoopBackAncorElemMove uses it on a plain
            // node list.
            return MoveNodeOnly((TreeView)null, nodes, iIndexOld, iIndexNew, false);
        }
        /// <summary>
        /// Вызывает только перемещение элемента, но не данных
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="nd"></param>
        /// <param name="iIndexNew"></param>
        /// <returns></returns>
        public static bool MoveNodeOnly(TreeView trvMain, IList nodes, TreeNode nd, int iIndexNew, bool bSelectNode)
        {

            // The node's current index in its collection is taken as the old index.
            return MoveNodeOnly(trvMain, nodes, nd.Index, iIndexNew, bSelectNode);
        }

        /// <summary>
        /// MoveNodeOnly uses this lock object and flag. While the flag is true,
        /// LoopBackAncorElemMove returns at once without changing anything.
        /// </summary>
        static object _MoveNodeOnly_LockObject = new object();
        static bool _MoveNodeOnly_Called = false;
        /// <summary>
        /// Вызывает только перемещение элемента, но не данных
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="iIndexOld"></param>
        /// <param name="iIndexNew"></param>
        /// <returns></returns>
        public static bool MoveNodeOnly(TreeView trvMain, IList nodes, int iIndexOld, int iIndexNew, bool bSelectNode)
        {
            lock (_MoveNodeOnly_LockObject)
            {
                // False is returned for a selection request without a tree, a null list, negative
                // indexes, a target past the end, or old and new indexes that are equal. The old
                // index is not checked against Count here.
                if ((null == trvMain & bSelectNode) || (null == nodes) || iIndexOld < 0 || (iIndexNew < 0))
                {
                    return false;
                }
                if (nodes.Count <= iIndexNew)
                {
                    return false;
                }
                if (iIndexOld == iIndexNew)
                {
                    return false;
                }
                // The flag is set before the list changes, so anchor placement triggered while the
                // move is under way is skipped.
                _MoveNodeOnly_Called = true;
                try
                {
                    TreeNode ndOld = (TreeNode)nodes[iIndexOld];
                    // Insert works on the list after the removal. For example, moving index 0 to 2
                    // in [A,B,C,D] gives [B,C,D] after the removal and then [B,C,A,D].
                    nodes.Remove(ndOld);
                    nodes.Insert(iIndexNew, ndOld);

                    if (bSelectNode)
                    {
                        // The moved node is re-selected so the user's selection follows it.
                        trvMain.SelectedNode = ndOld;
                    }
                }
                catch (Exception)
                {
                }
                // The flag is cleared after the try/catch, so an exception during the move does
                // not leave it set. Once the checks pass, the method returns true whatever
                // happened inside.
                _MoveNodeOnly_Called = false;
            }
            return true;
        }

        public static bool Move(nmProjInfoCls nmProjInfo, TreeView trvMain, TreeNode nd, int iIndexNew)
        {
            // The project data is moved first and the tree only after that, so a rejected data
            // move leaves the tree unchanged.
            if (null == nmProjInfo || null == trvMain || null == nd || iIndexNew < 0)
            {
                return false;
            }
            if (nd.Index == iIndexNew)
            {
                return false;
            }
            // A top-level node moves within the tree's own collection, and any other node within
            // its parent's children.
            TreeNodeCollection nodes = (null == nd.Parent) ? trvMain.Nodes : nd.Parent.Nodes;
            if (nodes.Count <= iIndexNew)
            {
                return false;
            }
            nmModelInfo nmModel = null;
            nmDataFileInfo nmFile = null;
            bool tmpRes = true;
            nmProjInfoElemType type = nmProjInfo.IdToElemType(nd.Tag);
            switch (type)
            {
                case nmProjInfoElemType.nmProjInfoModel:
                    // The target position in the Models list is taken from the id of the node now
                    // sitting at the destination, because tree order and Models order can differ
                    // after SortModels.
                    int iIndexModel = nmProjInfo.Models.IndexOf((uint)nd.Parent.Nodes[iIndexNew].Tag);
                    tmpRes = nmProjInfo.Models.Move(ToModelInfo(nmProjInfo, nd), iIndexModel);
                    break;
                case nmProjInfoElemType.nmProjInfoDataFileIn:
                    nmModel = ToModelInfo(nmProjInfo, nd.Parent);
                    // Input file nodes come first under a model, so the node index is used as the
                    // InFiles index.
                    tmpRes = nmModel.InFiles.Move(ToFileInfo(nmProjInfo, nd), iIndexNew);
                    break;
                case nmProjInfoElemType.nmProjInfoDataFileOut:
                    nmModel = ToModelInfo(nmProjInfo, nd.Parent);
                    nmFile = ToFileInfo(nmProjInfo, nd);
                    // Output file nodes follow the input files and the exe node, so the list index
                    // is shifted by the gap between node index and list index. For example, with 2
                    // input files and 1 exe node, output 0 sits at node 3, and moving it to node 4
                    // gives 4 - 3 + 0 = 1.
                    tmpRes = nmModel.OutFiles.Move(nmFile, iIndexNew - nd.Index + nmModel.OutFiles.IndexOf(nmFile));
                    break;
                case nmProjInfoElemType.nmProjInfoParamIn:
                    nmFile = ToFileInfo(nmProjInfo, nd.Parent);
                    // For parameters, the node index is used directly as the index in the file's
                    // Params list.
                    tmpRes = nmFile.Params.Move(ToParamInfo(nmProjInfo, nd), iIndexNew);
                    break;
                case nmProjInfoElemType.nmProjInfoParamOut:
                    nmFile = ToFileInfo(nmProjInfo, nd.Parent);
                    tmpRes = nmFile.Params.Move(ToParamInfo(nmProjInfo, nd), iIndexNew);
                    break;
                default:
                    tmpRes = false;
                    break;
            }
            // If the data move fails, or the node is of an unsupported kind, nothing in the tree
            // changes.
            if (!tmpRes)
            {
                return false;
            }
            return MoveNodeOnly(trvMain, nodes, nd, iIndexNew, true);
        }

        #endregion MOVE

        #region UPDATE
        /// <summary>
        /// Обновление главного дерева
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="nmpiProj"></param>
        /// <param name="bShowInFiles"></param>
        /// <param name="bShowOutFiles"></param>
        /// <param name="bShowExeFiles"></param>
        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles)
        {
            // This shorthand also shows parameters, builds a fresh root, and sorts models.
            Update(trvMain, nmpiProj, bShowInFiles, bShowOutFiles, bShowExeFiles, true);
        }

        /// <summary>
        /// Rebuilds the tree with every element shown; bDoSort sorts the models, bExpandAll expands
        /// every node afterwards.
        /// </summary>
        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bExpandAll, bool bDoSort)
        {
            // Passing a null root makes the full overload clear and rebuild the tree. ExpandAll
            // runs only after the rebuild and sort are done.
            Update(trvMain, nmpiProj, true, true, true, true, null, lornetroProjTemplateType.standart, bDoSort);
            if (bExpandAll)
                trvMain.ExpandAll();
        }

        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams)
        {
            // This overload rebuilds from a fresh root with the standart template and sorts
            // models.
            Update(trvMain, nmpiProj, bShowInFiles, bShowOutFiles, bShowExeFiles, bShowParams, null, lornetroProjTemplateType.standart, true);
        }
        public static void Update(TreeView trvMain, nmProjInfoCls nmpiProj, bool bShowInFiles, bool bShowOutFiles, bool bShowExeFiles, bool bShowParams, TreeNode ndRoot, lornetroProjTemplateType type, bool sortModels, bool bSelectNode = true, bool showStringId = false, bool showTransfers = true, bool showTextParams = true, bool showSafeFiles = true, bool showDefaultValues = false)
        {
            // Without a root, Init clears the whole tree. When a root is passed, nodes are
            // appended to it and nothing is cleared.
            if (ndRoot == null)
            {
                ndRoot = Init(trvMain);
            }
            // Формирование кэша id параметров-трансферов
            _transferSourceCashe = new List<uint>();
            nmFileParamInfoCln transferParams = nmProjInfoHelper.GetParams(nmpiProj, true/*in*/, true/*out*/, false, false/*transfers*/, null, false);
            _transferSourceCashe.Clear();
            foreach (nmFileParamInfo param in transferParams)
            {
                // A non-zero RefID marks a transfer. The id it points to is stored, which marks
                // that referenced parameter as a transfer source.
                if (param.RefID != 0)
                {
                    _transferSourceCashe.Add(param.RefID);
                }
            }
            // With no project, the tree keeps only what Init left, such as the bare root.
            if (null == nmpiProj)
            {
                return;
            }
            // Добавление узлов
            foreach (nmModelInfo nmmi in nmpiProj.Models)
            {
                AddModel(nmpiProj, nmmi, ndRoot, bShowInFiles, bShowOutFiles, bShowExeFiles, bShowParams, type, showStringId, showTransfers, showTextParams, showSafeFiles, showDefaultValues);
            }
            // Сортировка петель и петель-обратных ветвей
            if (sortModels)
            {
                // Sorting works on the tree's root, not on ndRoot, and it is also where loop-back
                // anchor nodes are created and placed.
                SortModels(trvMain, nmpiProj);
            }
        }



        /// <summary>
        /// With Exclude, nodes whose ids are in the set are removed. With Keep, nodes whose ids are
        /// not in the set are removed.
        /// </summary>
        public enum FilterModes { Exclude, Keep };

        private static bool FilterNode(TreeNode nd, HashSet<uint> filterElemList, FilterModes mode)
        {
            object tag = nd.Tag;
            // A node whose Tag is null or not an integer is always removed, whatever the mode.
            bool filter = tag == null || !(tag is uint || tag is int);
            if (!filter)
            {
                bool inFilter = filterElemList.Contains((uint)tag);
                switch (mode)
                {
                    case FilterModes.Exclude:
                        filter = inFilter;
                        break;
                    case FilterModes.Keep:
                        filter = !inFilter;
                        break;
                    default:
                        break;
                }
            }

            // A removed node takes its whole subtree with it, and a true result tells Filter not
            // to descend into it. The node must have a parent, so this is only called below the
            // root.
            if (filter)
            {
                nd.Parent.Nodes.RemoveAt(nd.Index);
            }
            return filter;
        }

        public static void Filter(TreeView trvMain, HashSet<uint> filterElemList, FilterModes mode)
        {
            new nmTreeNodeCln();

            TreeNode rootND = GetRoot(trvMain);
            // Each level is walked from the end because RemoveAt shifts later siblings down, and a
            // backward walk keeps the remaining indexes valid.
            for (int iModel = rootND.Nodes.Count - 1; iModel >= 0; iModel--)
            {
                // Only three levels below the root are filtered: models, their elements, and the
                // elements' children. In Keep mode a child is examined only if its parents stayed.
                // For example, Keep {5, 9} keeps model 5 but removes its file 7 together with
                // param 9 underneath it.
                TreeNode modelND = rootND.Nodes[iModel];
                if (FilterNode(modelND, filterElemList, mode))
                {
                    continue;
                }

                for (int iElement = modelND.Nodes.Count - 1; iElement >= 0; iElement--)
                {
                    TreeNode elementND = modelND.Nodes[iElement];
                    if (FilterNode(elementND, filterElemList, mode))
                    {
                        continue;
                    }
                    for (int iParam = elementND.Nodes.Count - 1; iParam >= 0; iParam--)
                    {
                        TreeNode paramND = elementND.Nodes[iParam];
                        FilterNode(paramND, filterElemList, mode);
                    }
                }
            }
        }
        #endregion UPDATE
        /// <summary>
        /// Сортировка моделей дерева в порядке, заданном проектом, с размещением петель-обратных ветвей
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="projInfo"></param>
        public static void SortModels(TreeView trvMain, nmProjInfoCls projInfo)
        {
            // The returned dictionary is walked in the order the project gives, and that sequence
            // sets the new order of model nodes.
            Dictionary<uint, nmModelInfo> imModels = projInfo.SortModels();

            //получаем корень
            TreeNode rootND = GetRoot(trvMain);
            TreeNodeCollection ndList = rootND.Nodes;
            List<TreeNode> ndNewList = new List<TreeNode>();
            //заполняем новый список
            foreach (KeyValuePair<uint, nmModelInfo> kv in imModels)
            {
                nmModelInfo mi = kv.Value;
                foreach (TreeNode nd in ndList)
                {
                    //если модель
                    if (nmTvModelIcon.ciImgIndexLoopBackAncor != nd.ImageIndex && (uint)nd.Tag == mi.ID)
                    {
                        // Top-level nodes whose ids match no model, including old anchors, are
                        // left out of the new list.
                        ndNewList.Add(nd);
                        //выходим
                        break;
                    }
                }
            }

            foreach (nmModelInfo mi in projInfo.Models)
            {
                if (nmModelTypeGuides.Loop != mi.ModelTypeGuid)
                {
                    continue;
                }
                // An anchor is placed for every Loop model. When the rebuilt list has none,
                // LoopBackAncorElemMove appends a new one and then moves it in front of the loop's
                // first element.
                LoopBackAncorElemMove(ndNewList, projInfo, mi);
            }

            // The lists are compared by count and then by id at each position. The tree is rebuilt
            // only when something differs, which avoids a needless redraw.
            bool bNotEqual = (ndNewList.Count != ndList.Count);
            for (int i = 0; !bNotEqual && i < ndNewList.Count; i++)
            {
                bNotEqual = ((uint)ndNewList[i].Tag != (uint)ndList[i].Tag);
            }
            if (bNotEqual)
            {
                // BeginUpdate and EndUpdate suppress redraws while the nodes are swapped.
                // EndUpdate is called after the catch, so it runs even if the swap throws.
                trvMain.BeginUpdate();
                try
                {
                    TreeNode ndSelectedOld = trvMain.SelectedNode;
                    // Clearing drops the selection, so the previously selected node is restored
                    // once the new order is in.
                    rootND.Nodes.Clear();
                    rootND.Nodes.AddRange(ndNewList.ToArray());
                    trvMain.SelectedNode = ndSelectedOld;
                }
                catch
                {
                }
                trvMain.EndUpdate();
            }
        }

        /// <summary>
        /// Перемещает петли-обратные ветви так, чтобы они шли только следом за своими петлями
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="projInfo"></param>
        private static void LoopBackAncorElemMove(TreeView trvMain, nmProjInfoCls projInfo)
        {
            TreeNode rootND = GetRoot(trvMain);
            // Every top-level node with the loop icon has its anchor placed, using the model
            // looked up from its id.
            foreach (TreeNode nd in rootND.Nodes)
            {
                uint uiID = (uint)nd.Tag;
                if (nmTvModelIcon.ciImgIndexLoop == nd.ImageIndex)
                {
                    nmModelInfo mi = projInfo.IdToModel(uiID);
                    LoopBackAncorElemMove(trvMain, projInfo, mi);
                }
            }
        }
        /// <summary>
        /// Вызывает собственно перемещение петель обратных ветвей 
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="projInfo"></param>
        /// <param name="loopElem"></param>
        private static void LoopBackAncorElemMove(TreeView trvMain, nmProjInfoCls projInfo, nmModelInfo loopElem)
        {
            TreeNode rootND = GetRoot(trvMain);
            // The tree-based overload simply forwards to the list version with the root's
            // children.
            LoopBackAncorElemMove(rootND.Nodes, projInfo, loopElem);
        }

        /// <summary>
        /// This lock object and flag guard LoopBackAncorElemMove against re-entry. The method
        /// returns at once while it is already running or while a MoveNodeOnly is in progress.
        /// </summary>
        static object _LoopBackAncorElemMove_LockObject = new object();
        static bool _LoopBackAncorElemMove_Called = false;
        /// <summary>
        /// Собственно перемещение петель обратных ветвей
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="projInfo"></param>
        /// <param name="loopElem"></param>
        private static void LoopBackAncorElemMove(IList nodes, nmProjInfoCls projInfo, nmModelInfo loopElem)
        {
            lock (_LoopBackAncorElemMove_LockObject)
            {
                if (_LoopBackAncorElemMove_Called || _MoveNodeOnly_Called)
                {
                    return;
                }
                _LoopBackAncorElemMove_Called = true;
                try
                {
                    // This map holds the models that belong to this loop, keyed by id. It is used
                    // to spot the loop's first element in the list.
                    Dictionary<uint, nmModelInfo> MapModelsofLoop = projInfo.CollectLoopModels(loopElem);
                    if (nodes.Count == 0)
                    {
                        return;
                    }
                    int iIndexLoopBackAncor = -1;
                    int iLastElemIndex = -1;
                    // One pass finds two positions: this loop's anchor (anchor icon with the
                    // loop's id) and the first node that is a loop member or the loop node itself.
                    // The root (id 0) and ids that match no model are skipped. The loop stops once
                    // both positions are known.
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        TreeNode nd = (TreeNode)nodes[i];
                        uint ndID = (uint)nd.Tag;
                        //пропускаем корень
                        if (0 == ndID)
                        {
                            continue;
                        }
                        nmModelInfo mi = projInfo.IdToModel(ndID);
                        if (null == mi)
                        {
                            continue;
                        }

                        if (nmTvModelIcon.ciImgIndexLoopBackAncor == nd.ImageIndex && ndID == loopElem.ID)
                        {
                            iIndexLoopBackAncor = i;
                        }
                        else if (iLastElemIndex < 0)
                        {
                            if (MapModelsofLoop.ContainsKey(ndID) || (nmTvModelIcon.ciImgIndexLoop == nd.ImageIndex && ndID == loopElem.ID))
                            {
                                iLastElemIndex = i;
                            }
                        }
                        if (iIndexLoopBackAncor >= 0 && iLastElemIndex >= 0)
                        {
                            break;
                        }
                    }

                    // When the scan found no anchor for this loop, a new one is appended at the
                    // end with the loop's id, the caption and loop styling, and its index becomes
                    // the last position.
                    if (iIndexLoopBackAncor <= 0)
                    {
                        TreeNode nd = AddChild(nodes, nmMUISupport.csModelNewLoopBeginCaption, nmTvModelIcon.ciImgIndexLoopBackAncor, loopElem.ID);
                        nd.NodeFont = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
                        nd.ForeColor = lornetroColor.ForeParamLoop;
                        iIndexLoopBackAncor = nodes.Count - 1;
                    }

                    // The anchor must sit directly before the first loop element. If it is before
                    // that element, removing it shifts the element left, so the target is
                    // iLastElemIndex - 1; otherwise the target is iLastElemIndex. For example, in
                    // [L,M1,M2,A] with A at 3 and L at 0, A moves to 0.
                    if (iIndexLoopBackAncor != iLastElemIndex - 1)
                    {
                        // When no loop element was found, iLastElemIndex is -1, the target is -1,
                        // and MoveNodeOnly rejects it, so nothing moves.
                        MoveNodeOnly(nodes, iIndexLoopBackAncor, iIndexLoopBackAncor < iLastElemIndex ? iLastElemIndex - 1 : iLastElemIndex);
                    }
                }
                catch (Exception)
                {
                }
                _LoopBackAncorElemMove_Called = false;
            }

        }

        #region IS

        /// <summary>
        /// Node kinds are recognised only by ImageIndex, so changing an icon assignment changes how
        /// nodes are classified everywhere in this class.
        /// </summary>
        public static bool IsRoot(TreeNode nd)
        {
            return null != nd && nmTvModelIcon.ciImgIndexRoot == nd.ImageIndex;
        }
        public static bool IsModel(TreeNode nd)
        {
            if (null != nd)
            {
                // The SolidWorks-to-Flow3D test is a numeric range, so any icon index between
                // those two constants counts as a model. Loop and loop-back anchor icons also
                // count as models, as do the main CAPI library model icons.
                if ((nmTvModelIcon.ciImgIndexModel == nd.ImageIndex)
                    || (nmTvModelIcon.ciImgIndexModelSolidWorks <= nd.ImageIndex
                    && nmTvModelIcon.ciImgIndexModelFlow3D >= nd.ImageIndex)
                    || nmTvModelIcon.ciImgIndexCreoParametric == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexNX == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexKOMPAS3D == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexIronPython == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexPython == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexMathcad == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexMATLAB == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexLoop == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexLoopBackAncor == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexBash == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexModelANSYSLinux == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexModelANSYS == nd.ImageIndex
                    || nmTvModelIcon.ciImgIndexConnectionAPI == nd.ImageIndex
                    || nmProjInfo.iosoCAPIModelLibrary.IsCAPIModelMainIndex(nd.ImageIndex)
                    )
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Получает идекс изображения на основе анализа файла данных
        /// </summary>
        /// <param name="file"></param>
        /// <param name="projInfo"></param>
        /// <returns></returns>
        public static int GetImageIndexByDataFile(nmDataFileInfo file, nmProjInfoCls projInfo)
        {
            // The element type is resolved from the file's id, and the icon is then chosen by the
            // type-based overload.
            nmProjInfoElemType nmpietElemType = projInfo.IdToElemType(file.ID);
            return GetImageIndexByDataFile(file, nmpietElemType);
        }

        public static bool IsGeometryFile(nmDataFileInfo file)
        {
            if (string.IsNullOrEmpty(file.LocalPath))
            {
                return false;
            }
            // The extension is lower-cased first. For example, "part.STP" gives ".stp", which
            // matches. A file with no LocalPath is never treated as geometry.
            return IsGeometryFile(Path.GetExtension(file.LocalPath).ToLower());
        }

        public static bool IsGeometryFile(string file_ext)
        {
            if (string.IsNullOrEmpty(file_ext))
            {
                return false;
            }
            // Entries include the leading dot, because Path.GetExtension returns the extension
            // with its dot. The comparison is case-sensitive, which is why the caller lower-cases
            // first.
            string[] geomExt = {
                    ".igs",
                    ".stl",
                    ".stp",
                    ".c3d",
                    ".wrl",
                    ".x_t",
                };
            foreach (string ext in geomExt)
            {
                if (0 == string.Compare(ext, file_ext))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Получает идекс изображения на основе анализа файла данных
        /// </summary>
        /// <param name="file"></param>
        /// <param name="nmpietElemType"></param>
        /// <returns></returns>
        public static int GetImageIndexByDataFile(nmDataFileInfo file, nmProjInfoElemType nmpietElemType)
        {
            // The icon depends on three things: geometry or data, input or not (any type other
            // than input counts as output), and for inputs whether a transfer feeds the file. For
            // example, an input "a.stl" fed by a transfer gets the geometry transfer icon, and an
            // output "b.dat" gets the data-out icon.
            if (IsGeometryFile(file))
            {
                if (nmProjInfoElemType.nmProjInfoDataFileIn != nmpietElemType)
                {
                    return nmTvModelIcon.ciImgIndexDataFileGeomOut;
                }
                else if (file.nmdfiTransferFile == null)
                {
                    return nmTvModelIcon.ciImgIndexDataFileGeomIn;
                }
                return nmTvModelIcon.ciImgIndexDataFileGeomTransfer;
            }
            else if (nmProjInfoElemType.nmProjInfoDataFileIn != nmpietElemType)
            {
                return nmTvModelIcon.ciImgIndexFileDatOut;
            }
            else if (file.nmdfiTransferFile == null)
            {
                return nmTvModelIcon.ciImgIndexFileDatIn;
            }
            return nmTvModelIcon.ciImgIndexFileTransfer;
        }

        public static bool IsFileExe(TreeNode nd)
        {
            return null != nd && nmTvModelIcon.ciImgIndexFileExe == nd.ImageIndex;
        }

        public static bool IsFileDatIn(TreeNode nd)
        {
            return null != nd && (nmTvModelIcon.ciImgIndexFileDatIn == nd.ImageIndex || nmTvModelIcon.ciImgIndexDataFileGeomIn == nd.ImageIndex);
        }
        public static bool IsFileDatOut(TreeNode nd)
        {
            return null != nd && (nmTvModelIcon.ciImgIndexFileDatOut == nd.ImageIndex || nmTvModelIcon.ciImgIndexDataFileGeomOut == nd.ImageIndex);
        }
        public static bool IsScript(TreeNode nd)
        {
            return null != nd && (nmTvModelIcon.ciImgIndexBash == nd.ImageIndex);
        }

        public static bool IsFileDat(TreeNode nd)
        {
            // Transfer-fed input files have their own icons, so they are checked separately from
            // plain input and output files.
            return IsFileDatIn(nd) || IsFileDatOut(nd) || IsTransferFile(nd);
        }

        public static bool IsTransferFile(TreeNode nd)
        {
            return null != nd && (nmTvModelIcon.ciImgIndexFileTransfer == nd.ImageIndex || nmTvModelIcon.ciImgIndexDataFileGeomTransfer == nd.ImageIndex);
        }

        public static bool IsParamIn(TreeNode nd)
        {
            // Inbound transfer icons and text-parameter icons also count as input parameters.
            return null != nd && (nmTvModelIcon.ciImgIndexParamIn == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamInText == nd.ImageIndex
                || nmTvModelIcon.ciImgIndexParamTransferFromOut == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamTransferFromIn == nd.ImageIndex
                || nmTvModelIcon.ciImgIndexParamInTransferSource == nd.ImageIndex);
        }

        public static bool IsParamOut(TreeNode nd)
        {
            return null != nd && (nmTvModelIcon.ciImgIndexParamOut == nd.ImageIndex || nmTvModelIcon.ciImgIndexParamOutTransferSource == nd.ImageIndex);
        }

        public static bool IsParam(TreeNode nd)
        {
            return IsParamIn(nd) || IsParamOut(nd);
        }

        public static bool IsInput(TreeNode nd)
        {
            // Transfer files count as inputs, and no transfer icon counts as an output.
            return IsFileDatIn(nd) || IsTransferFile(nd) || IsParamIn(nd);
        }

        public static bool IsOutput(TreeNode nd)
        {
            return IsFileDatOut(nd) || IsParamOut(nd);
        }

        public static bool IsSafeFiles(TreeNode nd)
        {
            // Both the group node and the individual safe files match.
            return IsSafeFile(nd) || IsSafeFilesRoot(nd);
        }
        public static bool IsSafeFile(TreeNode nd)
        {
            return null != nd && nmTvModelIcon.ciImgIndexDataFileSafe == nd.ImageIndex;
        }
        public static bool IsSafeFilesRoot(TreeNode nd)
        {
            return null != nd && nmTvModelIcon.ciImgIndexRootSafeFiles == nd.ImageIndex;
        }
        #endregion IS

        /// <summary>
        /// Вернуть nmModelInfo по ноде
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static nmModelInfo ToModelInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if (null == nd)
                return null;

            // Safe files are resolved before data files. The group's parent is the model node, and
            // a safe file's model is two levels up.
            if (IsSafeFilesRoot(nd))
            {
                return ToModelInfo(nmpiProjInfo, nd.Parent);
            }
            if (IsSafeFile(nd))
            {
                return ToModelInfo(nmpiProjInfo, nd.Parent.Parent);
            }

            if (IsFileDat(nd))
            {
                // The data file is looked up by its id, and the project then maps it to the model
                // that owns it.
                nmDataFileInfo dfiCurent = (nmDataFileInfo)nmpiProjInfo.ElemFromID((uint)nd.Tag);
                return nmpiProjInfo.DataFileInfoToModelInfo(dfiCurent);
            }
            if (IsParam(nd))
            {

                nmModelInfo nmModel = null;
                nmDataFileInfo nmFile = null;
                // The model returned by IdToFileParam is ignored. The owning model is derived
                // again from the parameter's file.
                nmpiProjInfo.IdToFileParam((uint)nd.Tag, out nmModel, out nmFile);
                return nmpiProjInfo.DataFileInfoToModelInfo(nmFile);
            }

            if (IsFileExe(nd))
            {
                // Exe nodes carry id 0, so the model is taken from the parent node's id.
                return nmpiProjInfo.Models.GetItem((uint)nd.Parent.Tag);
            }

            if (IsModel(nd))
            {
                return nmpiProjInfo.Models.GetItem((uint)nd.Tag);
            }

            // Null is returned for the root, the safe-files group's unrecognised neighbours and
            // any other node kind.
            return null;
        }

        /// <summary>
        /// Вернуть nmDataFileInfo по ноде (параметры или файлы IN или OUT)
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static nmDataFileInfo ToFileInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if (null == nd || null == nmpiProjInfo)
                return null;

            // The parent must resolve to a model, or the result is null. For a file node the
            // parent is its model, and for a parameter node the parent is its file, which
            // ToModelInfo also maps to a model.
            nmModelInfo nmModel = ToModelInfo(nmpiProjInfo, nd.Parent);
            if (null == nmModel)
                return null;

            if (IsParam(nd))
            {
                nmDataFileInfo nmFile;
                nmModelInfo nmModelTemp;
                nmpiProjInfo.IdToFileParam((uint)nd.Tag, out nmModelTemp, out nmFile);
                return nmFile;
            }
            // Input and transfer files are looked up in InFiles. Every other node kind is looked
            // up by its id in OutFiles.
            if (IsFileDatIn(nd) || IsTransferFile(nd))
            {
                return nmModel.InFiles.GetItem((uint)nd.Tag);
            }
            return nmModel.OutFiles.GetItem((uint)nd.Tag);
        }

        /// <summary>
        /// Вернуть nmFileParamInfo по ноде
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public static nmFileParamInfo ToParamInfo(nmProjInfoCls nmpiProjInfo, TreeNode nd)
        {
            if (null == nd || null == nmpiProjInfo)
                return null;
            // The file is resolved from the parent node, and the parameter is then looked up by
            // this node's id in that file's Params.
            nmDataFileInfo nmFile = ToFileInfo(nmpiProjInfo, nd.Parent);
            if (null == nmFile)
                return null;
            return nmFile.Params.GetItem((uint)nd.Tag);
        }

        /// <summary>
        /// Находит индекс изображения на основе id параметра, его типа (in/out), а также флага текстового параметра 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="enmParamType"></param>
        /// <param name="enmFormatType"></param>
        /// <returns></returns>
        public static int ParamImageIndexFromInfo(uint id, nmFileParamType enmParamType, nmFileParamFormatType enmFormatType)
        {
            // Without a project or parameter info, the inbound-transfer refinement below can never
            // apply.
            return ParamImageIndexFromInfo(id, enmParamType, enmFormatType, null, null);
        }
        /// <summary>
        /// Находит индекс изображения на основе id параметра, его типа (in/out), а также флага текстового параметра 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="enmParamType"></param>
        /// <param name="enmFormatType"></param>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="fpi"></param>
        /// <returns></returns>
        public static int ParamImageIndexFromInfo(uint id, nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, nmProjInfoCls nmpiProjInfo, nmFileParamInfo fpi)
        {
            // This reads the static cache that Update builds, so it relies on Update having run
            // first.
            bool bIsTransferSource = _transferSourceCashe.IndexOf(id) != -1;
            // The base icon is chosen in order: TRANSFER first, then OUT, then text format, else
            // plain IN. So an OUT parameter in text format still gets the plain output icon.
            int iImageIndex = (nmFileParamType.TRANSFER == enmParamType) ? nmTvModelIcon.ciImgIndexParamTransferFromOut :
                              (nmFileParamType.OUT == enmParamType) ? nmTvModelIcon.ciImgIndexParamOut :
                              (nmFileParamFormatType.Dat_FormatType_Text == enmFormatType) ? nmTvModelIcon.ciImgIndexParamInText :
                                                                                             nmTvModelIcon.ciImgIndexParamIn;
            // Only plain output and plain input icons get the transfer-source variant. For
            // example, an OUT parameter whose id is in the cache gets the output transfer-source
            // icon. Text parameters and transfers keep their base icon.
            if (nmTvModelIcon.ciImgIndexParamOut == iImageIndex && bIsTransferSource)
            {
                return nmTvModelIcon.ciImgIndexParamOutTransferSource;
            }
            else if (nmTvModelIcon.ciImgIndexParamIn == iImageIndex && bIsTransferSource)
            {
                return nmTvModelIcon.ciImgIndexParamInTransferSource;
            }
            //если узел полученный трансфер из другого потока, то узлу ставится иконка из nmTvModelIcon.ciImgIndexParamTransferFromIn
            if (nmTvModelIcon.ciImgIndexParamTransferFromOut == iImageIndex && null != fpi && null != nmpiProjInfo)
            {
                // The parameter the transfer points at is looked up. If it is an input, the icon
                // changes; otherwise the transfer keeps the from-output icon.
                nmFileParamInfo fpiFromFile = nmpiProjInfo.IdToFileParam(fpi.RefID);
                if (null != fpiFromFile && nmFileParamType.IN == fpiFromFile.Type)
                {
                    return nmTvModelIcon.ciImgIndexParamTransferFromIn;
                }
            }
            return iImageIndex;
        }

        /// <summary>
        /// Рекурсивный поиск узла дерева по id
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static TreeNode Find(TreeNodeCollection nodes, uint id)
        {
            // The search is depth-first in tree order and returns the first match. A node without
            // a uint Tag is skipped together with its whole subtree. Ids shared by nodes, such as
            // 0 on the root and exe nodes, or a loop and its anchor, return whichever comes first.
            foreach (TreeNode nd in nodes)
            {
                if (null == nd.Tag || false == (nd.Tag is uint))
                {
                    continue;
                }
                if ((uint)nd.Tag == id)
                {
                    return nd;
                }
                TreeNode ndRez = Find(nd.Nodes, id);
                if (null != ndRez)
                {
                    return ndRez;
                }
            }
            return null;
        }

        /// <summary>
        /// Нахождение ноды по nmDataFileInfo
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="dfi"></param>
        /// <returns></returns>
        public static TreeNode Find(nmProjInfoCls nmpiProjInfo, TreeView trvMain, nmDataFileInfo dfi)
        {
            TreeNode ndRoot = GetRoot(trvMain);
            // Each top-level node is searched in turn, and the first hit is returned.
            for (int iModelInd = 0; iModelInd < ndRoot.Nodes.Count; iModelInd++)
            {
                TreeNode ndResult = null;
                //ищем файлы
                ndResult = FindDataFileNode(nmpiProjInfo, ndRoot.Nodes[iModelInd], dfi);
                if (null != ndResult)
                {
                    return ndResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Нахождение ноды по nmDataFileInfo
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <param name="dfi"></param>
        /// <returns></returns>
        private static TreeNode FindDataFileNode(nmProjInfoCls nmpiProjInfo, TreeNode nd, nmDataFileInfo dfi)
        {
            if (null == nd || null == nmpiProjInfo)
            {
                return null;
            }
            // Only model nodes are descended into, so the search goes just one level below the
            // top.
            if (IsModel(nd))
            {
                for (int iIndex = 0; iIndex < nd.Nodes.Count; iIndex++)
                {
                    TreeNode ndResult = null;
                    ndResult = FindDataFileNode(nmpiProjInfo, nd.Nodes[iIndex], dfi);
                    if (null != ndResult)
                    {
                        return ndResult;
                    }
                }
            }
            if (IsFileDat(nd))
            {
                // The match compares the id of the resolved file info rather than the Tag, so it
                // follows what ToFileInfo returns for the node.
                if (ToFileInfo(nmpiProjInfo, nd).ID == dfi.ID)
                {
                    return nd;
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Нахождение ноды по nmFileParamInfo
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="trvMain"></param>
        /// <param name="fpi"></param>
        /// <returns></returns>
        public static TreeNode Find(nmProjInfoCls nmpiProjInfo, TreeView trvMain, nmFileParamInfo fpi)
        {
            TreeNode ndRoot = GetRoot(trvMain);
            for (int iModelInd = 0; iModelInd < ndRoot.Nodes.Count; iModelInd++)
            {
                TreeNode ndResult = null;
                //ищем параметры
                ndResult = FindParamNode(nmpiProjInfo, ndRoot.Nodes[iModelInd], fpi);
                if (null != ndResult)
                {
                    return ndResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Нахождение ноды по nmFileParamInfo
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        /// <param name="nd"></param>
        /// <param name="fpi"></param>
        /// <returns></returns>
        private static TreeNode FindParamNode(nmProjInfoCls nmpiProjInfo, TreeNode nd, nmFileParamInfo fpi)
        {
            if (null == nd || null == nmpiProjInfo)
            {
                return null;
            }
            // The search descends model to file to parameter. Any other node kind yields null.
            if (IsModel(nd))
            {
                for (int iIndex = 0; iIndex < nd.Nodes.Count; iIndex++)
                {
                    TreeNode ndResult = null;
                    ndResult = FindParamNode(nmpiProjInfo, nd.Nodes[iIndex], fpi);
                    if (null != ndResult)
                    {
                        return ndResult;
                    }
                }
            }
            if (IsFileDat(nd))
            {
                for (int iIndex = 0; iIndex < nd.Nodes.Count; iIndex++)
                {
                    TreeNode ndResult = null;
                    ndResult = FindParamNode(nmpiProjInfo, nd.Nodes[iIndex], fpi);
                    if (null != ndResult)
                    {
                        return ndResult;
                    }
                }
            }
            if (IsParam(nd))
            {
                // A parameter node whose info cannot be resolved does not match.
                nmFileParamInfo fpiTemp = ToParamInfo(nmpiProjInfo, nd);
                if (null == fpiTemp)
                {
                    return null;
                }
                if (fpiTemp.ID == fpi.ID)
                {
                    return nd;
                }
                return null;
            }

            return null;
        }
        /// <summary>
        /// Нахождение ноды по id модели с идентификатором uiIdModel
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="uiIdModel"></param>
        /// <returns></returns>
        public static TreeNode FindModel(nmProjInfoCls nmpiProjInfo, TreeView trvMain, uint uiIdModel)
        {
            TreeNode ndRoot = GetRoot(trvMain);
            for (int iModelInd = 0; iModelInd < ndRoot.Nodes.Count; iModelInd++)
            {
                // A loop-back anchor also resolves to its loop model, because it has a model icon
                // and the loop's id, so whichever of the two comes first is returned.
                nmModelInfo nmmiTemp = ToModelInfo(nmpiProjInfo, ndRoot.Nodes[iModelInd]);
                if (null != nmmiTemp && uiIdModel == nmmiTemp.ID)
                {
                    return ndRoot.Nodes[iModelInd];
                }
            }
            return null;
        }

        /// <summary>
        /// Нахождение ноды по его nmProjInfoElemIndex
        /// </summary>
        /// <param name="trvMain"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static TreeNode Find(nmProjInfoCls nmpiProjInfo, TreeView trvMain, nmProjInfoElemIndex index)
        {
            // The index is a path of up to three positions: model, element and sub-element. A
            // negative value stops the descent at that level. Any exception, such as an index past
            // the end, is swallowed, and the deepest node reached so far is returned.
            TreeNode node = null;
            try
            {
                node = GetRoot(trvMain); // root
                if (null != node && index.Indexes[0] >= 0)
                {
                    // The first position is an index into the project's Models list, not into the
                    // tree, so it is turned into a node through FindModel by id. FindModel can
                    // return null.
                    node = FindModel(nmpiProjInfo, trvMain, nmpiProjInfo.Models[index.Indexes[0]].ID);
                }

                if (null != node && node.Nodes.Count > 0 && index.Indexes[1] >= 0)
                {
                    // Output files and parameters are counted from the first output file. The
                    // input files and the single exe node added before them are skipped. For
                    // example, with 2 input files, output 0 is child 3.
                    if (nmProjInfoElemType.nmProjInfoDataFileOut == index.Type || nmProjInfoElemType.nmProjInfoParamOut == index.Type)
                    {
                        nmModelInfo mi = ToModelInfo(nmpiProjInfo, node);
                        node = node.Nodes[index.Indexes[1] + mi.InFiles.Count + 1];
                    }
                    else
                    {
                        node = node.Nodes[index.Indexes[1]];
                    }
                }

                if (null != node && index.Indexes[2] >= 0)
                {
                    // The third position is used as a direct child index, without a range check;
                    // an out-of-range value is caught below.
                    node = node.Nodes[index.Indexes[2]];
                }
            }
            catch (Exception)
            {
            }
            return node;
        }
    }
}
