using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml.Linq;

using nmShared;
using nmProjInfo;



using nmGrid;
using nmSharedConst;

using nmOptimizerLib;
using System.Windows.Input;

using iosoLog;
using System.Web;
using Cursors = System.Windows.Forms.Cursors;
using nmProjSettings.plugins.КОМПАС3D;
using nmNetworkTools;
using nmProjSettings.plugins.ModelConnectionAPI;
using static nmWinControls.nmComboBoxUtils;
using nmMUI;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, nmShared.IDetailControl
    {
#if false // the members up to #endif are built from their alternative version in nmProjSettingsAuto.ModelLinksAndWizard.cs
        #region member

        public class iosoProjTemplateTreeNodeTag
        {
            public nmProjInfo.nmProjInfoCls Project = new nmProjInfo.nmProjInfoCls();
            public nmProjInfo.iosoProjTemplateSingleTreeNode Info = new nmProjInfo.iosoProjTemplateSingleTreeNode();
        }

        private delegate bool AddFVModelFilesAndParamsDelegate(String sPathToFVProject, String sPathToFVStartFile);
        private delegate bool AddModelAndParamsByXmlApiFilesDelegate(String sPathToApiIOFolder, OptDataIn odiTask);
        private delegate void CloseDialog_Delegate();

        private enum GridInputColIndexes
        {
            ID = 0,
            Name = 1,
            Model = 2,
            File = 3,
            Description = 4,
            InitValue = 5,
            Count = 6,
        }

        private enum GridOutputColIndexes
        {
            ID = 0,
            Name = 1,
            Model = 2,
            File = 3,
            TransferModel = 4,
            TransferFile = 5,
            Description = 6,
            InitValue = 7,
            Count = 8,
        }

        #endregion

        #region Expand Operations

        /// <summary>
        /// Dispatches on the CAD type GUID to the matching helper. The SolidWorks releases share
        /// one helper and differ only by caption, description and type GUID. An unknown type adds
        /// nothing, sets cad_file_src to null and returns null, so callers must check for null.
        /// </summary>
        public nmProjInfo.nmModelInfo AddNewCADModel(Guid cadType, String cadProjectPath, geometry_formats geometryFormat, out nmDataFileInfo cad_file_src)
        {
            if (cadType == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel)
            {
                return AddKompasModel(cadProjectPath, geometryFormat, out cad_file_src);
            }
            else if (cadType == nmProjInfo.nmModelTypeGuides.SiemensNXModel)
            {
                return AddNXModel(cadProjectPath, geometryFormat, out cad_file_src);
            }
           
            else if (cadType == nmProjInfo.nmModelTypeGuides.solidworks2019Model)
            {
                return AddSWModel(cadProjectPath, geometryFormat, nmMUISupport.csModelNewSW2019ModelCaption, nmMUISupport.cs_sSWDesc2019, nmProjInfo.nmModelTypeGuides.solidworks2019Model, out cad_file_src);
            }
            else if (cadType == nmProjInfo.nmModelTypeGuides.solidworks2023Model)
            {
                return AddSWModel(cadProjectPath, geometryFormat, nmMUISupport.csModelNewSW2023ModelCaption, nmMUISupport.cs_sSWDesc2023, nmProjInfo.nmModelTypeGuides.solidworks2023Model, out cad_file_src);
            }
            else if (cadType == nmProjInfo.nmModelTypeGuides.solidworks2025Model)
            {
                return AddSWModel(cadProjectPath, geometryFormat, nmMUISupport.csModelNewSW2025ModelCaption, nmMUISupport.cs_sSWDesc2025, nmProjInfo.nmModelTypeGuides.solidworks2025Model, out cad_file_src);
            }
            
            else if (nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(cadType))
            {
                return AddCAPI_Model(cadType, cadProjectPath, geometryFormat, out cad_file_src);
            }
            else
            {
                cad_file_src = null;
                return null;
            }
        }

        /// <summary>
        /// This overload keeps only the geometry file. It returns null both when the type is
        /// unknown and when the file was not built, so the two cases look the same to the caller.
        /// </summary>
        nmProjInfo.nmDataFileInfo AddNewCADModel(Guid cadType, String cadProjectPath, geometry_formats geometryFormat)
        {
            nmProjInfo.nmDataFileInfo ret;
            AddNewCADModel(cadType, cadProjectPath, geometryFormat, out ret);
            return ret;
        }

        /// <summary>
        /// Unlike the other helpers, a geometry format of off skips the geometry request.
        /// cad_file_src then stays null and no warning is shown.
        /// </summary>
        private nmModelInfo AddCAPI_Model(Guid guid, String cadProjectPath, geometry_formats Geometry_format, out nmProjInfo.nmDataFileInfo cad_file_src)
        {
            cad_file_src = null;
            nmProjInfo.DescData data = nmProjInfo.iosoCAPIModelLibrary.GetDescData(guid);

            nmProjInfo.nmModelInfo model = addNewWizardModel();
            model.Name = data.SoftName;
            model.Description = data.SoftDesc;
            model.ModelTypeGuid = guid;
            model.ShowGUI = true;

            // The tree is rebuilt first so that SelectTreeViewNode can find the new ID. The
            // selection and tab switch happen before the editor loads the CAD project.
            UpdateMainTreeByDefault(); // add new model to the tree
            SelectTreeViewNode(model.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;

            ConnectionAPIEditor.UpdateModelByFilePoject(false, false, cadProjectPath, Geometry_format, true);
            if (Geometry_format != geometry_formats.not_used)
            {
                cad_file_src = ConnectionAPIEditor.GetGeometryFile(Geometry_format);
                // A failed build only warns the user. The model stays in the project and is still
                // returned.
                if (cad_file_src == null)
                {
                    MessageBox.Show(this
                                    , "Ошибка формирования проекта"
                                    , "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели."
                                    , MessageBoxButtons.OK);
                }
            }
            return model;
        }

        private nmModelInfo AddKompasModel(String cadProjectPath, geometry_formats Geometry_format, out nmProjInfo.nmDataFileInfo cad_file_src)
        {
            nmProjInfo.nmModelInfo model = addNewWizardModel();
            model.Name = nmMUISupport.csModelNewKOMPASCaption;
            model.Description = nmMUISupport.cs_sKOMPASDesc;
            model.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.KOMPAS3DModel;
            model.ShowGUI = true;

            UpdateMainTreeByDefault(); // add new model to the tree
            SelectTreeViewNode(model.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;

            // Here the geometry file is requested even when the format is off. A null result then
            // still shows the warning.
            KOMPASEditor.UpdateModelByFilePoject(false, false, cadProjectPath, Geometry_format, false);
            cad_file_src = KOMPASEditor.GetGeometryFile(Geometry_format);
            if (cad_file_src == null)
            {
                MessageBox.Show(this
                                , "Ошибка формирования проекта"
                                , "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели."
                                , MessageBoxButtons.OK);
            }
            return model;
        }

        private nmModelInfo AddNXModel(String cadProjectPath, geometry_formats Geometry_format, out nmProjInfo.nmDataFileInfo cad_file_src)
        {
            nmProjInfo.nmModelInfo model = addNewWizardModel();
            model.Name = nmMUISupport.csModelNewNXCaption;
            model.Description = nmMUISupport.cs_sNXDesc;
            model.ModelTypeGuid = nmModelTypeGuides.SiemensNXModel;
            model.ShowGUI = true;

            UpdateMainTreeByDefault(); // add new model to the tree
            SelectTreeViewNode(model.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;

            NXEditor.UpdateModelByFilePoject(false, false, cadProjectPath, Geometry_format);
            cad_file_src = NXEditor.GetGeometryFile(Geometry_format);
            if (cad_file_src == null)
            {
                MessageBox.Show(this
                                , "Ошибка формирования проекта"
                                , "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели."
                                , MessageBoxButtons.OK);
            }
            return model;
        }

        private nmModelInfo AddSWModel(String cadProjectPath, geometry_formats Geometry_format, string Name, string Desc, Guid mdGuid, out nmProjInfo.nmDataFileInfo cad_file_src)
        {

            nmProjInfo.nmModelInfo model = addNewWizardModel();
            model.Name = Name;
            model.Description = Desc;
            model.ModelTypeGuid = mdGuid;
            model.ShowGUI = true;

            UpdateMainTreeByDefault(); // add new model to the tree
            SelectTreeViewNode(model.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;

            SWEditor.UpdateModelByFilePoject(false, false, cadProjectPath, Geometry_format);
            cad_file_src = SWEditor.GetGeometryFile(Geometry_format);
            if (cad_file_src == null)
            {
                MessageBox.Show(this
                                , "Ошибка формирования проекта"
                                , "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели."
                                , MessageBoxButtons.OK);
            }
            return model;
        }

        /// <summary>
        /// Builds a model bound to the local machine's IP and port. It runs as a local exe and
        /// starts with a placeholder path instead of a real exe path.
        /// </summary>
        private nmModelInfo addNewWizardModel()
        {
            nmModelInfo new_model = new nmModelInfo();

            new_model.ID = m_ProjInfo.IdNew();
            new_model.IP = nmLocalServerNetMachineInfo.csLocalMachineIP;
            new_model.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
            new_model.ExeRunType = nmProjInfo.nmFileExeRunType.LC_EXE;
            new_model.LocalPath = nmMUISupport.cs_NeedExeFilePath;

            nmShared.lornetroTCPConnectionInfo conInfo = new nmShared.lornetroTCPConnectionInfo();
            conInfo.IP = new_model.IP;
            conInfo.Port = new_model.Port;
            new_model.connectionSettingsUID = conInfo.GetUniqID();

            // The connection settings are passed only when no connection with the same unique ID
            // is registered yet. Models on the same endpoint therefore share one connection entry.
            m_ProjInfo.AddModel(new_model, m_ProjInfo.Connections.ContainsKey(new_model.connectionSettingsUID) == true ? null : conInfo);

            return new_model;
        }
            
        #endregion

        #region PBMaster,TSBAddModel

        private void pbMaster_Click(object sender, EventArgs e)
        {
            StartMaster();
        }

        /// <summary>
        /// Adds the new model under the tree root. Failures are logged and not rethrown, so the
        /// click handler never lets an exception escape.
        /// </summary>
        private void tsbAddModel_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode root_node = nmTvMainHelper.GetRoot(trvMain);
                ModelAdd(root_node, null);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.tsbAddModel_Click", ex, true);
            }
        }



        #endregion
#endif

        #region nmModelSafeFileList Events Handlers

        /// <summary>
        /// All three file-list change events rebuild the whole tree rather than patching single
        /// nodes.
        /// </summary>
        private void modelSafeFileList_FilesAdded(object sender, nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            UpdateTree(trvMain, true, 0u);
        }

        private void modelSafeFileList_FilesRemoved(object sender, nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            UpdateTree(trvMain, true, 0u);
        }

        private void modelSafeFileList_FilesChanged(object sender, nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            UpdateTree(trvMain, true, 0u);
        }

        /// <summary>
        /// With files given, selects the node of the last file, so a non-null array must hold at
        /// least one entry. With null, a selected safe file moves up to its parent, and the
        /// safe-files root is left as it is.
        /// </summary>
        private void modelSafeFileList_FilesSelected(object sender, nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            TreeNode nodeToSelect;

            if (files != null)
            {
                nodeToSelect = nmTvMainHelper.Find(trvMain.Nodes, files[files.Length - 1].ID);
            }
            else
            {
                TreeNode node = trvMain.SelectedNode;
                if (nmTvMainHelper.IsSafeFilesRoot(node))
                {
                    return;
                }

                nodeToSelect = nmTvMainHelper.IsSafeFile(node) ? node.Parent : null;
            }

            if (nodeToSelect == null)
            {
                return;
            }

            // The ignore flag is saved and restored in finally so the AfterSelect handler skips
            // this programmatic selection. A nested call keeps the outer caller's state.
            bool ignore = _trvMain_AfterSelect_Ignore;
            _trvMain_AfterSelect_Ignore = true;
            try
            {
                trvMain.SelectedNode = nodeToSelect;
                nodeToSelect.EnsureVisible();
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.modelSafeFileList_FilesSelected", ex, true);
            }
            finally
            {
                _trvMain_AfterSelect_Ignore = ignore;
            }
        }

        #endregion

    }

    /// <summary>
    /// Classifies a parameter value's text by trying parsers in a fixed order.
    /// </summary>
    public class nmFileTypeDetector
    {
        /// <summary>
        /// Only whether parsing throws matters, because the formatted string is discarded. The
        /// result is true only when the text also holds an upper-case E: "1.5E3" gives true, while
        /// "1.5e3" gives false.
        /// </summary>
        protected static bool FileParamTypeIsExponential(String sVal, IFormatProvider provider)
        {
            try
            {
                double.Parse(sVal, provider).ToString("E", provider);
            }
            catch
            {
                return false;
            }
            return sVal.IndexOf("E") >= 0;
        }

        protected static bool FileParamTypeIsFloat(String sVal, IFormatProvider provider)
        {
            try
            {
                double.Parse(sVal, provider).ToString("F", provider);
            }
            catch
            {
                return false;
            }
            return true;
        }

        protected static bool FileParamTypeIsInteger(String sVal, IFormatProvider provider)
        {
            try
            {
                int.Parse(sVal).ToString("D", provider);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Integer is tried first, so "42" is Integer and not Float. Exponential is tried before
        /// Float because "1E3" also parses as a double. "3000000000" overflows int and becomes
        /// Float. Anything that fails every parser becomes String.
        /// </summary>
        public static nmFileParamFormatType FileParamTypeDetect(String sVal, IFormatProvider provider)
        {
            if (FileParamTypeIsInteger(sVal, provider))
                return nmFileParamFormatType.Integer;

            if (FileParamTypeIsExponential(sVal, provider))
                return nmFileParamFormatType.Exponential;

            if (FileParamTypeIsFloat(sVal, provider))
                return nmFileParamFormatType.Float;

            return nmFileParamFormatType.String;
        }
    }
}
