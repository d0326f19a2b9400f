/*
 * Edits, for every model of a project, which network connections it may run on and how many
 * processes each connection contributes, and lists the user's saved connections to pick from.
 * SetData stores the project and calls UpdateView, which loads the saved connection list, compares
 * it with the connections the project's models already hold through Merge, then fills the list
 * view and the two-level tree grid of model rows and connection rows. Node Tags carry the project
 * objects, a lornetroModelProcesses on each model row and a ConnectionInfo on each connection row,
 * so grid edits write straight into the project. Grid events route changes through
 * RecalcModelConnections for per-model totals and SaveData for write-back, which raises
 * ProjInfoChanged. Several boolean flags are raised during programmatic fills and recalculations
 * so that the event handlers those fills trigger return early instead of saving or recursing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using nmShared;
using nmShared2;
using System.IO;
using nmNetworkTools;
using nmSharedConst;
using nmWinControls;
using nmProjInfo;
using nmOptimizerLib;
using nmMUI;
using AdvancedDataGridView;

namespace nmProjSettings
{
    public partial class lornetroModelsProcessesCtl : UserControl
    {
        /// <summary>
        /// Outcome of comparing one project connection (ci) with the user's saved connections.
        /// connection2 is the matched saved entry, or null when nothing shares its ID or IP, and
        /// the four flags say which fields agree. Instances land in _connectionsMergingResult only
        /// when something differs, so any entry there marks a mismatched connection.
        /// </summary>
        public class MergeInfo
        {
            public lornetroModelProcesses.ConnectionInfo ci;
            public lornetroNetworkConnectionInfo connection2 = null;
            public bool IdsIsEqual;
            public bool IpsIsEqual;
            public bool PortsIsEqual;
            public bool ModesIsEqual;
            /// <summary>
            /// Builds the mismatch text for this entry, prefixed with the project connection's ID
            /// in braces. With detail true it lists each differing field with both values, one per
            /// line, and serves as a cell tooltip. With detail false it lists only the labels of
            /// differing fields, separated by "; ", and feeds the warning box in UpdateView. When
            /// connection2 is null both forms give only the not-found message.
            /// </summary>
            public string Report(bool detail)
            {
                // ci must be set, because it is dereferenced before any check.
                lornetroNetworkConnectionInfo connection1 = ci.Connection;
                if (detail)
                    return "{" + connection1.GetUniqID() + "}: " + (connection2 == null ? nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionNotFound : 
                        (IdsIsEqual ? "" : " != " + connection2.GetUniqID() + "\r\n") + 
                        (IpsIsEqual ? "": nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionAddress + ": " + connection1.IP + " != " + connection2.IP + "\r\n") + 
                        (ModesIsEqual ? "": nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionType + ": " + connection1.ConnectionMode.ToString() + " != " + connection2.ConnectionMode.ToString() + "\r\n") + 
                        (PortsIsEqual ? "": nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionPort + ": " + connection1.Port.ToString() + " != " + connection2.Port.ToString()));
                return "{" + connection1.GetUniqID() + "}: " + (connection2 == null ? nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionNotFound : 
                    (IdsIsEqual ? "" : nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionIdentifier + "; ") + 
                    (IpsIsEqual ? "": nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionAddress + "; ") + 
                    (ModesIsEqual ? "": nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionType + "; ") + 
                    (PortsIsEqual ? "": nmMUI.nmMUISupport.lornetroModelsProcesses_MergeReport_ConnectionPort + "; "));
            }
        }

        /// <summary>
        /// Horizontal position and width of a grid column, as returned by
        /// GetColumnDisplayRectangle.
        /// </summary>
        private class LeftWidth
        {
            public int Left;
            public int Width;
            public LeftWidth() : this(0, 0)
            {
            }
            public LeftWidth(int left, int width)
            {
                Left = left;
                Width = width;
            }
        }

        /// <summary>
        /// Static, so every instance shares these legend colours.
        /// </summary>
        public static Color clrLocal = Color.DarkGreen;
        public static Color clrRemote = Color.SteelBlue;
        public static Color clrSSH = Color.Black;
        /// <summary>
        /// Starts from nmMultiCPUConsts.iMaxCPUNum and is read again in the MaxProcesses setter.
        /// </summary>
        private static int MaxCalcNodesLimit = nmMultiCPUConsts.iMaxCPUNum;

        /// <summary>
        /// Keyed by unique connection ID. It is rebuilt by each UpdateView and loses an entry when
        /// the user confirms a mismatched connection in treeGridView_CellMouseClick.
        /// </summary>
        private Dictionary<string, MergeInfo> _connectionsMergingResult = null;
        private nmProjInfoCls _projInfo = null;
        private bool _readOnly = false;
        private int _maxProcesses = MaxCalcNodesLimit;

        public static Dictionary<string, MergeInfo> Merge(Dictionary<string, lornetroModelProcesses.ConnectionInfo> 
            connectionInfoList, Dictionary<string, lornetroNetworkConnectionInfo> connections2)
        {
            Dictionary<string, MergeInfo> connectionsMergingResult = new Dictionary<string, MergeInfo>();
            foreach (KeyValuePair<string, lornetroModelProcesses.ConnectionInfo> kvci in connectionInfoList)
            {
                MergeInfo mr = new MergeInfo();
                mr.ci = kvci.Value;
                lornetroNetworkConnectionInfo connection1 = mr.ci.Connection;
                // The assignment inside the condition records whether the ID is known before
                // branching.
                if (mr.IdsIsEqual = connections2.ContainsKey(kvci.Key)) //Если есть connection с таким же ID
                {
                    mr.connection2 = connections2[kvci.Key];
                    mr.IdsIsEqual = true;
                    mr.IpsIsEqual = (string.Compare(connection1.IP, mr.connection2.IP) == 0);
                    mr.PortsIsEqual = (connection1.Port == mr.connection2.Port);
                    mr.ModesIsEqual = (connection1.ConnectionMode == mr.connection2.ConnectionMode);
                    // Only an IP or mode difference puts an ID-matched connection into the result.
                    // A port-only difference is left out, so it is neither reported nor shown in
                    // red.
                    if (!mr.IpsIsEqual || !mr.ModesIsEqual)//Если что-то отличается
                        connectionsMergingResult.Add(connection1.GetUniqID(), mr);
                    //Иначе => это соединение уже есть
                    continue;
                }
                //Иначе идентификация по ip-адресу.
                List<lornetroNetworkConnectionInfo> connectionsWithSameIp = new List<lornetroNetworkConnectionInfo>();
                //Собираем connections с таким же ip-адресом
                foreach (KeyValuePair<string, lornetroNetworkConnectionInfo> kvlc2 in connections2)
                {
                    lornetroNetworkConnectionInfo connection2 = connections2[kvlc2.Key];
                    if (string.Compare(connection1.IP, connection2.IP) == 0)
                        connectionsWithSameIp.Add(connection2);
                }
                //Если ничего похожего просто добавляем соединение
                if (connectionsWithSameIp.Count == 0)
                {
                    // No saved entry shares the IP, so the connection is reported with all flags
                    // false and the not-found text.
                    mr.connection2 = null;
                    mr.IdsIsEqual = mr.IpsIsEqual = mr.PortsIsEqual = mr.ModesIsEqual = false;
                    connectionsMergingResult.Add(connection1.GetUniqID(), mr);
                    continue;
                }

                // From here every path adds the entry, since an IP match alone still counts as a
                // difference when the ID was not found.
                mr.IdsIsEqual = false;
                mr.IpsIsEqual = true;
                //Ищем, чтобы mode совпал
                foreach (lornetroNetworkConnectionInfo connection2 in connectionsWithSameIp)
                    if (connection2.ConnectionMode == connection1.ConnectionMode)
                    {
                        mr.connection2 = connection2;
                        mr.PortsIsEqual = false;
                        mr.ModesIsEqual = true;
                        connectionsMergingResult.Add(connection1.GetUniqID(), mr);
                        break;
                    }
                if (mr.connection2 != null)
                    continue;

                mr.ModesIsEqual = false;
                //Ищем, чтобы port совпал
                foreach (lornetroNetworkConnectionInfo connection2 in connectionsWithSameIp)
                    if (mr.PortsIsEqual = connection2.Port == connection1.Port)
                    {
                        mr.connection2 = connection2;
                        connectionsMergingResult.Add(connection1.GetUniqID(), mr);
                        break;
                    }
                if (mr.connection2 != null)
                    continue;

                //Если нашли только ip-совпадение
                mr.PortsIsEqual = false;
                // Fallback: the first same-IP entry in the saved list's enumeration order.
                mr.connection2 = connectionsWithSameIp[0];
                // Add throws if two inputs share a unique ID. The instance Merge keys its input by
                // that ID, so each ID appears there once.
                connectionsMergingResult.Add(connection1.GetUniqID(), mr);
            }
            return connectionsMergingResult;
        }

        /// <summary>
        /// Runs the designer layout first, then the localized captions, then the runtime colours.
        /// The spin box gets the range 1..MaxCalcNodesLimit, set to its top value, and is left
        /// disabled.
        /// </summary>
        public lornetroModelsProcessesCtl()
        {
            InitializeComponent();
            InitTextValues();

            // The legend swatches take the same static colours that lvConfigurationItemsAdd uses
            // for list items, so the legend matches the list.
            pnlLocalColor.BackColor = clrLocal;
            pnlRemoteColor.BackColor = clrRemote;
            pnlSSHColor.BackColor = clrSSH;

            nudCalcNodesMax.BackColor = Color.White;
            nudCalcNodesMax.Minimum = 1;
            // Maximum is assigned before Value so the value fits the new range. The value equals
            // _maxProcesses, so nudCalcNodesMax_ValueChanged returns at once if the control raises
            // it.
            nudCalcNodesMax.Value = nudCalcNodesMax.Maximum = MaxCalcNodesLimit;
            nudCalcNodesMax.Enabled = false;
        }

        /// <summary>
        /// Replaces the designer's built-in captions, column headers and button tooltips with
        /// strings from the localization resources.
        /// </summary>
        private void InitTextValues()
        {
            colLvConfigurationName.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_colLvConfigurationName_Text;
            colLvConfigurationAddress.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_colLvConfigurationAddress_Text;
            colModelConnections.HeaderText = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_ColumnHeader_colModelConnections_HeaderText;
            colConnectionsAmount.HeaderText = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_ColumnHeader_colConnectionsAmount_HeaderText;
            colModelConnectionProcesses.HeaderText = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_ColumnHeader_colCalcNodes_HeaderText;
            colModelProcessesLimited.HeaderText = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_ColumnHeader_colCalcNodesMax_HeaderText;
            
            lblColorLocal.Text = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_lblColorLocal_Text;
            lblColorRemote.Text = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_lblColorRemote_Text;
            lblColorsLegend.Text = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_lblColorsLegend_Text;
            lblColorSSH.Text = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_lblColorSSH_Text;
            lblTitleConnections.Text = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_lblTitleConnections_Text;
            lblTitleProcesses.Text = nmMUISupportForm.nmProjSettings_lornetroModelProcesses_lblTitleProcesses_Text;

            toolTip.SetToolTip(pbAddConnection, nmMUISupportForm.nmProjSettings_lornetroModelProcesses_pbAddConnection_ToolTip);
            toolTip.SetToolTip(pbRemoveConnection, nmMUISupportForm.nmProjSettings_lornetroModelProcesses_pbRemoveConnection_ToolTip);
        }

        public nmProjInfoCls ProjInfo { get { return _projInfo; } }
        
        /// <summary>
        /// Entry point for the host. It stores the project and rebuilds everything, then tries to
        /// reselect the model idModelSelected; a value matching no model row clears the current
        /// cell.
        /// </summary>
        public void SetData(nmProjInfoCls projInfo, uint idModelSelected)
        {
            _projInfo = projInfo;
            UpdateView(idModelSelected);
        }

        /// <summary>
        /// ReadOnly only gates the add and remove buttons in ResetButtonsEnabled. A change rebuilds
        /// the view, reloading the saved list and keeping the current model selected.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (_readOnly == value)
                    return;
                _readOnly = value;
                UpdateView();
            }
        }
        /// <summary>
        /// Collects the connections of all models, and the first occurrence of each unique ID wins.
        /// Every entry of the user's list must be a lornetroNetworkConnectionInfo, or the cast
        /// throws.
        /// </summary>
        private void Merge(Dictionary<string, IConnectionInfo> connections)
        {
            Dictionary<string, lornetroNetworkConnectionInfo> connections2 = new Dictionary<string, lornetroNetworkConnectionInfo>();
            foreach (KeyValuePair<string, IConnectionInfo> kvci in connections)
                connections2.Add(kvci.Key, (lornetroNetworkConnectionInfo)kvci.Value);
            Dictionary<string, lornetroModelProcesses.ConnectionInfo> connectionInfoList = new Dictionary<string, lornetroModelProcesses.ConnectionInfo>();
            // Without a project the input is empty, so no connection is reported as mismatched.
            if (_projInfo != null)
                foreach (KeyValuePair<int, lornetroModelProcesses> kvmp in _projInfo.ModelsProcesses.List)
                    foreach (KeyValuePair<string, lornetroModelProcesses.ConnectionInfo> kvci in kvmp.Value.Connections)
                    {
                        lornetroModelProcesses.ConnectionInfo ci = kvci.Value;
                        string uniqId = ci.Connection.GetUniqID();
                        // A connection used by several models is compared once, through the first
                        // ConnectionInfo met for it.
                        if (!connectionInfoList.ContainsKey(uniqId))
                            connectionInfoList.Add(uniqId, ci);
                    }
            // Must run before FillTreeGridView, because InsertConnectionTreeNode reads this result
            // to uncheck and colour mismatched connections.
            _connectionsMergingResult = Merge(connectionInfoList, connections2);
        }

        /// <summary>
        /// Rebuilds the control from a given saved connection list. The warning text is built
        /// before the tree is filled, because filling unchecks every mismatched connection, so the
        /// text lists those that were checked when the project arrived. s starts null and string
        /// concatenation treats null as empty, so a null s afterwards means there is nothing to
        /// warn about.
        /// </summary>
        private void UpdateView(Dictionary<string, IConnectionInfo> connections, uint idModelSelected)
        {
            Merge(connections);
            string s = null;
            foreach (KeyValuePair<string, MergeInfo> kvmr in _connectionsMergingResult)
                if (kvmr.Value.ci.Checked)
                    s += kvmr.Value.Report(false) + "\r\n";
            bool old_ignore_cel_enter = _ignore_CelEnter;
            // While this flag is set, CellEnter does not reset the buttons and SaveData returns
            // early, so the fill writes nothing back. The old value is restored in finally so
            // nested calls keep the outer state.
            _ignore_CelEnter = true;
            try
            {
                FillConnectionList(connections);
                FillTreeGridView(idModelSelected);
                // Buttons are reset once after the fill, for the row FillTreeGridView left
                // current.
                ResetButtonsEnabled();
            }
            finally
            {
                _ignore_CelEnter = old_ignore_cel_enter;
            }
            if (s != null)
            {
                s = string.Format(nmMUI.nmMUISupport.lornetroModelsProcesses_MergingResult_Format, s);
                nmMessageBox.ShowWarning(this, s, nmMUI.nmMUISupport.lornetroModelsProcesses_MergingResult_Caption);
            }
        }
        /// <summary>
        /// Reloads the saved connection list through lornetroConnectionInfoHelper on every rebuild.
        /// </summary>
        private void UpdateView(uint idModelSelected)
        {
            UpdateView(lornetroConnectionInfoHelper.LoadList(), idModelSelected);
        }
        /// <summary>
        /// Rebuilds while keeping the model that is currently selected.
        /// </summary>
        private void UpdateView()
        {
            UpdateView(this.SelectedModelID);
        }

        /// <summary>
        /// Adds one list row for a saved connection. Tag keeps the connection object, which
        /// SelectedConnectionID, ResetButtonsEnabled and pbAddConnection_Click read back. The
        /// second column shows IP:SshPort for SSH connections and the unique ID otherwise. Text
        /// colour follows the legend: SSH in clrSSH, and Remote in clrLocal or clrRemote depending
        /// on IsLocalConnection. Other modes keep the list's default colour.
        /// </summary>
        private void lvConfigurationItemsAdd(IConnectionInfo connection)
        {
            ListViewItem i = new ListViewItem();
            i.Text = connection.ToString();
            i.Tag = connection;

            ListViewItem.ListViewSubItem si = new ListViewItem.ListViewSubItem();
            si.Text = (connection.ConnectionMode == IosoConnectionModes.Ssh ? 
                ((lornetroNetworkConnectionInfo)(lornetroSSHCommandConnectionInfo)connection).IP + ":" + ((lornetroSSHCommandConnectionInfo)connection).SshPort.ToString() : 
                connection.GetUniqID());
            i.SubItems.Add(si);

            if (connection.ConnectionMode == IosoConnectionModes.Ssh)
                i.ForeColor = clrSSH;
            if (connection.ConnectionMode == IosoConnectionModes.Remote)
                if (lornetroConnectionInfoHelper.IsLocalConnection(connection))
                    i.ForeColor = clrLocal;
                else
                    i.ForeColor = clrRemote;
            lvConfiguration.Items.Add(i);
        }

        /// <summary>
        /// Global ceiling on processes per connection cell, and the value shown for unlimited
        /// models. The setter rereads the limit from nmMultiCPUConsts, ignores values above it with
        /// a logged assertion, returns on no change, and raises values of zero or below to 1. It
        /// then updates the spin box, recomputes every model row, resets every connection's
        /// processes cell range to 1..MaxProcesses, and raises MaxProcessesLimitChanged. Example
        /// with limit 16: 20 is ignored, 0 becomes 1, and 8 is stored.
        /// </summary>
        public int MaxProcesses
        {
            get
            {
                return _maxProcesses;
            }
            set
            {
                MaxCalcNodesLimit = nmMultiCPUConsts.iMaxCPUNum;
                if (value > MaxCalcNodesLimit)
                {                    
                    nmShared.SharedLog.AddToLogAssert("lornetroModelsProcesses.MaxProcesses. Попытка установить значение больше чем MaxCalcNodesLimit.");
                    return;
                }
                if (_maxProcesses == value)
                    return;
                if (value <= 0)
                {
                    nmShared.SharedLog.AddToLogAssert("lornetroModelsProcesses.MaxProcesses. Попытка установить кол-во процессов <= 0. Не может быть < 1.");
                    _maxProcesses = 1;
                }
                else
                    _maxProcesses = value;
                // _maxProcesses is already updated, so the ValueChanged handler this may trigger
                // sees equal values and returns.
                nudCalcNodesMax.Value = _maxProcesses;
                RecalcModelConnections();
                foreach (TreeGridNode ndModel in treeGridView.Nodes)
                    foreach (TreeGridNode ndConnection in ndModel.Nodes)
                    {
                        ((NumericUpDownGridCell)ndConnection.Cells[colModelConnectionProcesses.Index]).Maximum = MaxProcesses;
                        ((NumericUpDownGridCell)ndConnection.Cells[colModelConnectionProcesses.Index]).Minimum = 1;                        
                    }
                RaiseMaxProcessesLimitChanged();
            }
        }

        /// <summary>
        /// Maps a row to its model node. A model row (level 1) is returned as is, and a connection
        /// row gives its parent. A negative index gives null.
        /// </summary>
        private TreeGridNode GetModelNode(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex > treeGridView.Rows.Count)
                return null;
            TreeGridNode ndSelected = ((TreeGridCell)treeGridView.Rows[rowIndex].Cells[0]).OwningNode;
            return 1 == ndSelected.Level ? ndSelected : ndSelected.Parent;
        }

        /// <summary>
        /// Model nodes carry a lornetroModelProcesses in Tag, and its RefID is the model ID used as
        /// the key into _projInfo.Models. 0 stands for no model, and SelectedModelID returns it
        /// when there is no current cell.
        /// </summary>
        private uint GetModelID(TreeGridNode ndModel)
        {
            if (ndModel != null)
                return (uint)((lornetroModelProcesses)ndModel.Tag).RefID;
            return 0;
        }

        private uint GetModelID(int rowIndex)
        {
            return GetModelID(GetModelNode(rowIndex));
        }

        /// <summary>
        /// The checkbox columns use the strings "true" and "false" as TrueValue and FalseValue, and
        /// the cell may also hold a bool or null. Convert.ToBoolean accepts all of these, with null
        /// giving false.
        /// </summary>
        private bool isProcessesMaxLimited(TreeGridNode ndModel)
        {
            return System.Convert.ToBoolean(ndModel.Cells[colModelProcessesLimited.Index].Value);
        }

        /// <summary>
        /// Writes the grid state back into the project objects: each model's ProcessesLimited, each
        /// connection's Checked (read from the node image) and Processes, and the global maximum
        /// from the spin box. ProjInfoChanged is raised only if Checked, Processes or the global
        /// maximum changed; a ProcessesLimited change alone does not raise it. It returns at once
        /// while _ignore_CelEnter is set, so callers that set that flag must save after clearing
        /// it.
        /// </summary>
        private void SaveData()
        {
            if (_ignore_CelEnter)
                return;
            if (_projInfo == null)
                return;
            bool wasChanged = false;
            int maxProcessesForModel = 1;
            foreach (TreeGridNode ndModel in treeGridView.Nodes)
            {
                lornetroModelProcesses mps = (lornetroModelProcesses)ndModel.Tag;
                bool limit = isProcessesMaxLimited(ndModel);
                mps.ProcessesLimited = limit;
                foreach (TreeGridNode ndConnection in ndModel.Nodes)
                {
                    lornetroModelProcesses.ConnectionInfo ci = ((lornetroModelProcesses.ConnectionInfo)ndConnection.Tag);
                    bool check = ConnectionNodeIsChecked(ndConnection);
                    if (check != ci.Checked)
                    {
                        wasChanged = true;
                        ci.Checked = check;
                    }
                    try
                    {
                        // If the value cannot be converted, the swallowed exception leaves the
                        // variable unchanged: 1 for the first connection, otherwise the count read
                        // for the previous connection.
                        maxProcessesForModel = System.Convert.ToInt32(ndConnection.Cells[colModelConnectionProcesses.Index].Value);
                    }
                    catch{}
                    if (maxProcessesForModel != ci.Processes)
                    {
                        wasChanged = true;
                        ci.Processes = maxProcessesForModel;
                    }
                }
            }
            // The same variable is reused for the spin box value, the project-wide maximum.
            maxProcessesForModel = nudCalcNodesMax.Value;
            if (maxProcessesForModel != _projInfo.ModelsProcesses.MaxProcesses)
            {
                wasChanged = true;
                _projInfo.ModelsProcesses.MaxProcesses = maxProcessesForModel;
            }
            if (wasChanged)
                RaiseProjInfoChanged();
        }
        /// <summary>
        /// Maps each model ID to the number shown in its model row's processes cell.
        /// RecalcModelConnections sets that number to the checked connections' sum for limited
        /// models and to MaxProcesses otherwise. Add throws if two model nodes share a RefID.
        /// </summary>
        private Dictionary<int, int> FillModelsProcessesList()
        {
            Dictionary<int, int> modelsProcessesList = new Dictionary<int, int>();
            foreach (TreeGridNode ndModel in treeGridView.Nodes)
            {
                lornetroModelProcesses mps = (lornetroModelProcesses)ndModel.Tag;
                int maxProcesses = System.Convert.ToInt32(ndModel.Cells[colModelConnectionProcesses.Index].Value);
                modelsProcessesList.Add((int)mps.RefID, maxProcesses);                
            }
            return modelsProcessesList;
        }
        /// <summary>
        /// Hands the per-model counts to nmProjInfoCls.Processes and returns its result.
        /// </summary>
        public int Proccesses()
        {
            return nmProjInfoCls.Processes(FillModelsProcessesList());
        }
        bool _ignoreUpdateProcesses = false;
        /// <summary>
        /// Pushes the current process total into the project. It is skipped while
        /// _ignoreUpdateProcesses is set, so bulk recalculations call it once at the end, and
        /// skipped when there is no project.
        /// </summary>
        void ReinitProcesses()
        {
            if (_ignoreUpdateProcesses)
                return;
            if (_projInfo == null)
                return;
            _projInfo.ReinitProcessesPM(Proccesses());
        }
        /// <summary>
        /// A connection's checked state lives in its node image, one of two keyed images from the
        /// designer's image list, not in the hidden colConnectionChecked column. These four helpers
        /// read and write it.
        /// </summary>
        private int ConnectionNodeImageIndexChecked(TreeGridNode ndConnection) { return ndConnection.ImageList.Images.IndexOfKey("checked2white"); }
        private int ConnectionNodeImageIndexUnchecked(TreeGridNode ndConnection) { return ndConnection.ImageList.Images.IndexOfKey("unchecked2white"); }
        private bool ConnectionNodeIsChecked(TreeGridNode ndConnection) { return ndConnection.ImageIndex == ConnectionNodeImageIndexChecked(ndConnection); }
        private void CheckConnectionNode(TreeGridNode ndConnection, bool check) { ndConnection.ImageIndex = check ? ConnectionNodeImageIndexChecked(ndConnection) : ConnectionNodeImageIndexUnchecked(ndConnection); }
        /// <summary>
        /// Guards against re-entry, because writing the model's cells below raises
        /// CellValueChanged, whose handler calls RecalcModelConnections again.
        /// </summary>
        bool _RecalcModelConnections_Called = false;
        /// <summary>
        /// Для модели пересчитывает кол-во используемых соединений и суммарное кол-во процессов
        /// </summary>
        private void RecalcModelConnections(TreeGridNode ndModel, bool limited)
        {
            // A nested call returns without work, so only the outermost call's model is
            // recomputed.
            if (_RecalcModelConnections_Called)
                return;
            _RecalcModelConnections_Called = true;
            try
            {
                //Расчет параметров модели
                int connectionsCountUsed = 0;
                int connectionsUsedProcesses = 0;
                foreach (TreeGridNode ndConnection in ndModel.Nodes)
                    if (ConnectionNodeIsChecked(ndConnection))
                    {
                        // Only checked connections count toward the model's totals.
                        ++connectionsCountUsed;
                        try //Value может быть не числом
                        {
                            connectionsUsedProcesses += System.Convert.ToInt32(ndConnection.Cells[colModelConnectionProcesses.Index].Value);
                        }
                        catch{}
                    }

                // colConnectionsAmount is hidden by the designer, so this count is stored but not
                // displayed.
                ndModel.Cells[colConnectionsAmount.Index].Value = connectionsCountUsed;
                // Unlimited models show the grey read-only colour. Limited ones take the inherited
                // colour, which the red or blue below may override.
                ResetReadOnlyForeColor(ndModel.Cells[colModelConnectionProcesses.Index], limited == false);
                // Example with MaxProcesses 8: a limited model with checked connections at 3 and 6
                // shows 9 in red with the exceeded tooltip naming 8. At 3 and 2 it shows 5 in
                // blue. At 5 and 3 it shows 8 with no tooltip. An unlimited model shows 8.
                ndModel.Cells[colModelConnectionProcesses.Index].Value = limited ? connectionsUsedProcesses : MaxProcesses;
                
                if (limited && connectionsUsedProcesses > MaxProcesses)
                {
                    ndModel.Cells[colModelConnectionProcesses.Index].Style.ForeColor = Color.Red;
                    ndModel.Cells[colModelConnectionProcesses.Index].ToolTipText = string.Format(
                        nmMUI.nmMUISupport.lornetroModelsProcesses_MaxProcessNumberExceeded_Format, MaxProcesses);
                } 
                else if (limited && connectionsUsedProcesses < MaxProcesses)
                {
                    ndModel.Cells[colModelConnectionProcesses.Index].Style.ForeColor = Color.Blue;
                    ndModel.Cells[colModelConnectionProcesses.Index].ToolTipText = string.Format(
                        nmMUI.nmMUISupport.lornetroModelsProcesses_ProcessNumberIsLessThenMax_Format, connectionsUsedProcesses);
                }
                else
                    ndModel.Cells[colModelConnectionProcesses.Index].ToolTipText = null;
                // Runs after each model unless a caller has set _ignoreUpdateProcesses.
                ReinitProcesses();
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, and finally clears the guard so later calls
                // run.
                nmShared.SharedLog.AddToLog("lornetroModelsProcesses.RecalcModelConnections", e, true);
            }
            finally
            {
                _RecalcModelConnections_Called = false;
            }
        }
        private void RecalcModelConnections(TreeGridNode ndModel)
        {
            RecalcModelConnections(ndModel, isProcessesMaxLimited(ndModel));
        }
        private void RecalcModelConnections(int rowIndex, bool limited)
        {
            RecalcModelConnections(GetModelNode(rowIndex), limited);
        }
        private void RecalcModelConnections(int rowIndex)
        {
            RecalcModelConnections(GetModelNode(rowIndex));
        }
        /// <summary>
        /// Recomputes every model with ReinitProcesses held back, then calls it once. Refresh
        /// repaints the custom-painted cells.
        /// </summary>
        private void RecalcModelConnections()
        {
            bool oldIgnoreUpdateProcesses = _ignoreUpdateProcesses;
            _ignoreUpdateProcesses = true;

            try
            {
                foreach (TreeGridNode ndModel in treeGridView.Nodes)
                    RecalcModelConnections(ndModel);
                treeGridView.Refresh();
            }
            finally
            {
                _ignoreUpdateProcesses = oldIgnoreUpdateProcesses;
            }
            ReinitProcesses();
        }
        /// <summary>
        /// The path button shows "..." when editable and is blanked when read-only. CellPainting
        /// also skips drawing read-only button cells.
        /// </summary>
        private void SetColButtonText(DataGridViewCell cell, bool readOnly) { cell.Value = readOnly ? "" : "..."; }
        private void SetColButtonText(DataGridViewCell cell) { SetColButtonText(cell, cell.ReadOnly); }
        private void SetColButtonText(int rowIndex, bool readOnly) { SetColButtonText(treeGridView.Rows[rowIndex].Cells[colModelPathButton.Index], readOnly); }
        private void SetColButtonText(int rowIndex) { SetColButtonText(treeGridView.Rows[rowIndex].Cells[colModelPathButton.Index]); }
        /// <summary>
        /// Вставляет node соединения в дерево модели,
        /// устанавливает readOnly, ForeColor и ToolTipText его ячеек
        /// </summary>
        /// <param name="ndModel"></param>
        /// <param name="ci"></param>
        /// <param name="maxCalcNodes"></param>
        /// <param name="insertIndex"> Индекс при вставке. -1 для добавления в конец</param>
        /// <param name="localConnections"></param>
        private TreeGridNode InsertConnectionTreeNode(TreeGridNode ndModel, lornetroModelProcesses.ConnectionInfo ci, int maxCalcNodes, int insertIndex, Dictionary<string, IConnectionInfo> localConnections)
        {
            bool oldIgnoreCelEnter = _ignore_CelEnter;
            _ignore_CelEnter = true;
            try
            {
                // Raised to 1 after logging, so the cell range 1..maxCalcNodes is not empty.
                if (maxCalcNodes < 1)
                {
                    nmShared.SharedLog.AddToLogAssert("lornetroModelsProcesses.InsertConnectionTreeNode: MaxCalcNodes не должно быть меньше 1.");
                    maxCalcNodes = 1;
                }
                // A connection present in the mismatch result is unchecked on the project object
                // itself and drawn red. It stays unchecked until the user confirms it in
                // treeGridView_CellMouseClick.
                MergeInfo mrc = _connectionsMergingResult.ContainsKey(ci.Connection.GetUniqID()) ? _connectionsMergingResult[ci.Connection.GetUniqID()] : null;
                if (mrc != null)//Если что-то отличается
                    ci.Checked = false;
                // A negative insertIndex appends; otherwise the node is inserted at that child
                // position.
                TreeGridNode ndConnection = insertIndex < 0 ? ndModel.Nodes.Add() : ndModel.Nodes.Insert(insertIndex);
                ndConnection.Tag = ci;
                CheckConnectionNode(ndConnection, ci.Checked);

                ndConnection.Cells[colModelConnections.Index].Value = ci.Connection.ToString();
                ApplyConnectionMergeInfoToNode(ndConnection, mrc);
                ndConnection.Cells[colConnectionChecked.Index].Value = ci.Checked;

                // Connection rows have no limit checkbox of their own, so the cell is emptied and
                // locked.
                ndConnection.Cells[colModelProcessesLimited.Index].Value = null;
                ndConnection.Cells[colModelProcessesLimited.Index].ReadOnly = true;
                nmModelInfo mi = _projInfo.Models[GetModelID(ndModel)];
                // Embedded models cannot use a per-connection path, so the checkbox and button
                // stay locked for them. The button is also locked while the connection uses no
                // local path.
                ndConnection.Cells[colModelPathChecked.Index].ReadOnly = mi.isEmbedded;
                ndConnection.Cells[colModelPathChecked.Index].Value = ci.UseLocalPath;
                ndConnection.Cells[colModelPath.Index].ReadOnly = true;
                ndConnection.Cells[colModelPathButton.Index].ReadOnly = mi.isEmbedded || (!ci.UseLocalPath);
                // When the model's own IP and the connection's IP refer to the same machine, the
                // connection must use the model's path. The button is locked, and any separate
                // LocalPath is logged and cleared.
                if (lornetroConnectionInfoHelper.IpEquals(localConnections, mi.IP, ci.Connection.IP, true))
                {
                    ndConnection.Cells[colModelPathButton.Index].ReadOnly = true;
                    if (!string.IsNullOrEmpty(ci.LocalPath))
                    {
                        nmProjInfoCls.AddToLog("Для описания модели " + mi.Name + " и ее расчетного узла ip-адрес указывает на тот же сетевой компьютер.\r\n" +
                            "В этом случае локальный путь на расчетном узле должен совпадать с путем в nmModelInfo.\r\n" +
                            "nmModelInfo: " + mi.connectionSettingsUID + @": " + mi.LocalPath + "Узел: " + ci.Connection.GetUniqID() + @": " + ci.LocalPath, false, null);
                        ci.LocalPath = null;
                    }
                }
                // Shows the connection's own path, or the model's path if that is blank. The cell
                // stays empty for embedded models or when no local path is used.
                ndConnection.Cells[colModelPath.Index].Value = (!mi.isEmbedded && ci.UseLocalPath) ? GetLocalPathToCell(mi, ci.LocalPath) : null;
                SetColButtonText(ndConnection.Cells[colModelPathButton.Index]);
                ndConnection.Cells[colModelPathButton.Index].ToolTipText = "Указать путь к модели для этого соединения";

                NumericUpDownGridCell calcNodesMaxNumCell = (NumericUpDownGridCell)ndConnection.Cells[colModelConnectionProcesses.Index];
                calcNodesMaxNumCell.Maximum = maxCalcNodes;
                calcNodesMaxNumCell.Minimum = 1;
                // Clamps the stored count into 1..maxCalcNodes. For example, with maxCalcNodes 8 a
                // stored 0 becomes 1 and 20 becomes 8.
                calcNodesMaxNumCell.Value = ci.Processes < calcNodesMaxNumCell.Minimum ? calcNodesMaxNumCell.Minimum : 
                    (ci.Processes > calcNodesMaxNumCell.Maximum ? calcNodesMaxNumCell.Maximum : ci.Processes);
                calcNodesMaxNumCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                ndConnection.Cells[colModelConnectionProcesses.Index].Value = ci.Processes;
                // Updates the model row's totals for the new connection.
                RecalcModelConnections(ndModel);
                return ndConnection;
            }
            catch (Exception e)
            {
                // On failure the error is logged and null is returned; the flag is still restored
                // in finally.
                nmShared.SharedLog.AddToLog("lornetroModelsProcesses.InsertConnectionTreeNode", e, true);
                return null;
            }
            finally
            {
                _ignore_CelEnter = oldIgnoreCelEnter;
            }
        }
        /// <summary>
        /// Marks a connection row from its merge result. When mi is non-null the row gets red text,
        /// the detailed Report as its tooltip and a locked hidden checkbox. Otherwise it gets the
        /// node's default colour, or the grid's when the node has none, and no tooltip.
        /// </summary>
        private void ApplyConnectionMergeInfoToNode(TreeGridNode ndConnection, MergeInfo mi)
        {
            ndConnection.Cells[colModelConnections.Index].Style.ForeColor = mi != null ? 
                Color.Red : 
                (Color.Empty != ndConnection.DefaultCellStyle.ForeColor ? 
                    ndConnection.DefaultCellStyle.ForeColor : 
                    treeGridView.DefaultCellStyle.ForeColor);
            ndConnection.Cells[colModelConnections.Index].ToolTipText = mi != null ? mi.Report(true) : null;
            ndConnection.Cells[colConnectionChecked.Index].ReadOnly = mi != null;
        }

        /// <summary>
        /// Appends a connection node after the model's existing ones.
        /// </summary>
        private TreeGridNode AddConnectionTreeNode(TreeGridNode ndModel, lornetroModelProcesses.ConnectionInfo connectionInfo, int MaxCalcNodes, Dictionary<string, IConnectionInfo> localConnections)
        {
            return InsertConnectionTreeNode(ndModel, connectionInfo, MaxCalcNodes, -1, localConnections);
        }
        /// <summary>
        /// Adds a bold model row with its own background, carrying the limit checkbox from
        /// mps.ProcessesLimited. Its processes cell and every per-connection cell (hidden checkbox,
        /// path checkbox, path, button) are locked. _ignoreUpdateProcesses is set while the row is
        /// built, so any recalculation triggered meanwhile does not push process totals.
        /// </summary>
        private TreeGridNode AddModelTreeNode(Font boldFont, string modelName, lornetroModelProcesses mps)
        {
            TreeGridNode ndModel = null;
            bool oldIgnoreUpdateProcesses = _ignoreUpdateProcesses;
            _ignoreUpdateProcesses = true;
            try
            {
                ndModel = treeGridView.Nodes.Add();
                ndModel.Tag = mps;
                ndModel.DefaultCellStyle.Font = boldFont;
                ndModel.Cells[colModelConnections.Index].Value = modelName;
                ndModel.Cells[colModelProcessesLimited.Index].Value = mps.ProcessesLimited;
                ndModel.Cells[colModelConnectionProcesses.Index].ReadOnly = true;
                ndModel.Cells[colModelConnectionProcesses.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                ndModel.DataGridView.Rows[ndModel.RowIndex].DefaultCellStyle.BackColor = lornetroColor.BackPmStatusChart;
                DataGridViewCell cellConnectionChecked = ndModel.Cells[colConnectionChecked.Index],
                    cellModelPathChecked = ndModel.Cells[colModelPathChecked.Index];
                ndModel.Cells[colModelPath.Index].ReadOnly = ndModel.Cells[colModelPathButton.Index].ReadOnly =
                    cellModelPathChecked.ReadOnly = cellConnectionChecked.ReadOnly = true;
            }
            finally
            {
                _ignoreUpdateProcesses = oldIgnoreUpdateProcesses;
            }
            return ndModel;
        }

        private static readonly Color ForeColorDisabled = Color.Gray;
        private static readonly Color BackColorDisabled = Color.WhiteSmoke;
        /// <summary>
        /// Read-only cells get grey text; editable ones fall back to the column's or grid's default
        /// colour.
        /// </summary>
        private void ResetReadOnlyForeColor(DataGridViewCell cell, bool readOnly)
        {
            cell.Style.ForeColor = readOnly ? ForeColorDisabled : GetCellParentForeColor(cell);
        }
        /// <summary>
        /// Locks or unlocks a cell and sets the matching text colour in one step.
        /// </summary>
        private void ResetReadOnly(DataGridViewCell cell, bool readOnly)
        {
            cell.ReadOnly = readOnly;
            ResetReadOnlyForeColor(cell, readOnly);
        }
        /// <summary>
        /// Looks up the effective padding: the cell's own, then the column default, then the grid
        /// default, treating Padding.Empty as unset.
        /// </summary>
        private static Padding GetCellPadding(DataGridViewCell cell)
        {
            return Padding.Empty != cell.Style.Padding ?
                cell.Style.Padding :
                (Padding.Empty != cell.OwningColumn.DefaultCellStyle.Padding ? cell.OwningColumn.DefaultCellStyle.Padding : cell.DataGridView.DefaultCellStyle.Padding);
        }
        /// <summary>
        /// Returns the column's default colour if set, otherwise the grid's default. The assertion
        /// logs when neither can be reached but does not stop the lookup.
        /// </summary>
        private static Color GetCellParentForeColor(DataGridViewCell cell)
        {
            nmShared.SharedLog.AddToLogAssertIf("lornetroModelsProcesses.GetCellParentForeColor. Должен быть cell.OwningColumn, а если не указан cell.OwningColumn.DefaultCellStyle, то должен бьыть cell.DataGridView",
                cell.OwningColumn == null || (Color.Empty == cell.OwningColumn.DefaultCellStyle.ForeColor && cell.DataGridView == null));
            return Color.Empty != cell.OwningColumn.DefaultCellStyle.ForeColor ? cell.OwningColumn.DefaultCellStyle.ForeColor : cell.DataGridView.DefaultCellStyle.ForeColor;
        }
        /// <summary>
        /// The cell's own colour if set, otherwise the inherited one.
        /// </summary>
        private static Color GetCellForeColor(DataGridViewCell cell)
        {
            return Color.Empty != cell.Style.ForeColor ? cell.Style.ForeColor : GetCellParentForeColor(cell);
        }
        /// <summary>
        /// Same cell, column, grid fallback for the font, with null meaning unset.
        /// </summary>
        public static Font GetCellFont(DataGridViewCell cell)
        {
            return cell.Style.Font != null ? cell.Style.Font :
                cell.OwningColumn.DefaultCellStyle.Font != null ? cell.OwningColumn.DefaultCellStyle.Font : cell.DataGridView.DefaultCellStyle.Font;
        }

        #region Selected Connection
        /// <summary>
        /// Unique ID of the saved connection selected in the list, or null when nothing is
        /// selected. Setting null clears the selection. Setting an ID selects each list row whose
        /// connection has that ID; the list allows a single selection, so the previous one is
        /// dropped. Errors while selecting are logged, not thrown.
        /// </summary>
        public string SelectedConnectionID
        {
            get
            {
                if (lvConfiguration.Items.Count <= 0 || lvConfiguration.SelectedItems.Count <= 0)
                    return null;
                return ((IConnectionInfo)lvConfiguration.SelectedItems[0].Tag).GetUniqID();
            }
            set
            {
                try
                {
                    //Выделить значение SelectedConnectionID
                    if (value == null)
                    {
                        if (lvConfiguration.SelectedItems != null && lvConfiguration.SelectedItems.Count > 0)
                            lvConfiguration.SelectedItems.Clear();
                    }
                    else
                        foreach (ListViewItem i in lvConfiguration.Items)
                            if (i.Tag != null && i.Tag is IConnectionInfo &&
                                ((IConnectionInfo)i.Tag).GetUniqID() == value)
                            {
                                i.Selected = true;
                            }
                }
                catch (Exception e)
                {
                    nmShared.SharedLog.AddToLog("lornetroModelsProcesses.SelectedConnection", e, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// The model that owns the current cell's row, or 0 when there is no current cell. The
        /// setter does nothing while treeGridView_RowEnter is running, so a SelectedModelChanged
        /// subscriber cannot move the selection mid-change. Rows are scanned top-down, so the first
        /// match is the model row itself. The current cell moves there only when a current cell
        /// exists on another row. A value matching no row clears the current cell.
        /// </summary>
        public uint SelectedModelID
        {
            get
            {
                if (treeGridView.CurrentCell == null)
                    return 0;
                return GetModelID(treeGridView.CurrentCell.RowIndex);
            }
            set
            {
                if (_treeGridView_RowEnter_called)
                    return;
                if (SelectedModelID == value)
                    return;
                foreach (DataGridViewRow row in treeGridView.Rows)
                    if (value == GetModelID(row.Index))
                    {
                        if (treeGridView.CurrentCell != null && treeGridView.CurrentCell.RowIndex != row.Index)
                            row.DataGridView.CurrentCell = row.Cells[0];
                        return;
                    }
                treeGridView.CurrentCell = null;
            }
        }
        /// <summary>
        /// A connection's processes cell is editable only while the connection is checked and its
        /// model is limited. The model totals are then recomputed.
        /// </summary>
        void OnCellConnectionChecked(int rowIndex, bool check)
        {
            DataGridViewTextBoxCell cellMPCount = (DataGridViewTextBoxCell)treeGridView.Rows[rowIndex].Cells[colModelConnectionProcesses.Index];
            bool limited = isProcessesMaxLimited(GetModelNode(rowIndex));
            ResetReadOnly(cellMPCount, !check || !limited);
            RecalcModelConnections(rowIndex);
        }
        /// <summary>
        /// Applies a new limit setting. It recomputes with the given flag, then unlocks each
        /// connection's processes cell only if the model is limited and that connection is checked.
        /// </summary>
        void OnCellCalcNodesMax(int rowIndex, bool check)
        {
            TreeGridNode ndModel = GetModelNode(rowIndex);
            RecalcModelConnections(ndModel, check);
            foreach (TreeGridNode ndConnection in ndModel.Nodes)
                ResetReadOnly(ndConnection.Cells[colModelConnectionProcesses.Index], !check || (!ConnectionNodeIsChecked(ndConnection)));
        }        
        /// <summary>
        /// Applies the path checkbox to a row. For a connection it stores UseLocalPath and locks
        /// the button for an embedded model, an unchecked box, or a connection on the model's own
        /// IP. It then fills the path cell via GetLocalPathToCell and greys it when it equals the
        /// model's path. A model row's path cell is emptied. The button text follows check alone,
        /// and locked buttons are hidden by CellPainting.
        /// </summary>
        void OnCellModelPathChecked(int rowIndex, bool check, Dictionary<string, IConnectionInfo> localConnections)
        {
            DataGridViewTextBoxCell cellPath = (DataGridViewTextBoxCell)treeGridView.Rows[rowIndex].Cells[colModelPath.Index];
            DataGridViewButtonCell cellButton = (DataGridViewButtonCell)treeGridView.Rows[rowIndex].Cells[colModelPathButton.Index];
            nmModelInfo mi = _projInfo.Models[GetModelID(rowIndex)];
            cellButton.ReadOnly = true;
            // Model rows with a locked path cell get the disabled background; connection rows keep
            // the column's background.
            cellPath.Style.BackColor = (!IsConnectionNode(rowIndex) && cellPath.ReadOnly) ? BackColorDisabled : colModelPath.DefaultCellStyle.BackColor;
            TreeGridNode ndModel = GetTreeGridCell(rowIndex).OwningNode;
            lornetroModelProcesses.ConnectionInfo ci = GetConnectionInfo(rowIndex);
            if (ci != null)
            {
                ci.UseLocalPath = check;
                cellButton.ReadOnly = mi.isEmbedded || !check || lornetroConnectionInfoHelper.IpEquals(mi.IP, ci.Connection.IP, true);
                cellPath.Value = (!mi.isEmbedded && ci.UseLocalPath) ? GetLocalPathToCell(mi, ci.LocalPath) : null;
                SetModelPathCellForeColor(mi, cellPath, (string)cellPath.FormattedValue);
            }
            else
                cellPath.Value = null;
            SetColButtonText(rowIndex, !check);
        }
        void OnCellModelPathChecked(int rowIndex, bool check)
        {
            OnCellModelPathChecked(rowIndex, check, lornetroConnectionInfoHelper.CreateDefaultLocalList());
        }
        bool _modelPathButtonClickHandling = false;
        /// <summary>
        /// Lets the user pick a model file for one connection and writes it to the row's path cell,
        /// which raises CellValueChanged and stores it as the connection's LocalPath. The start
        /// path is the cell's text, or the model's LocalPath if that is blank. Local connections
        /// use a standard file dialog that requires an existing file; others browse the remote
        /// machine through nmNetFileBrowser. The chosen file name must match the old one, ignoring
        /// case. For example, old C:\m\model.exe and new D:\x\MODEL.EXE is accepted, but other.exe
        /// is rejected with an error and nothing changes.
        /// </summary>
        private void ShowModelPathDlg(int rowIndex)
        {
            // Blocks a second entry while a dialog is open; finally clears the flag.
            if (_modelPathButtonClickHandling) return;
            _modelPathButtonClickHandling = true;
            try
            {
                lornetroModelProcesses.ConnectionInfo ci = GetConnectionInfo(rowIndex);
                if (ci == null)
                {
                    nmShared.SharedLog.AddToLogAssert("lornetroModelsProcesses.ShowModelPathDlg. Кнопка нажата не в строке сетевого соединения. Непонятная ситуация. Кнопки должны быть доступны только для connection.");
                    return;
                }
                // ndModel here is the node of the clicked row itself.
                TreeGridNode ndModel = GetTreeGridCell(rowIndex).OwningNode;
                uint modelID = GetModelID(rowIndex);
                nmModelInfo mi = _projInfo.Models[modelID];
                nmShared.SharedLog.AddToLogAssertIf("lornetroModelsProcesses.ShowModelPathDlg. Модель должна быть, ID = " + modelID, mi==null);
                if (mi.isEmbedded)
                {
                    nmShared.SharedLog.AddToLogAssert("lornetroModelsProcesses.ShowModelPathDlg. Встроенные модели (например, Питон) не должны сюда попадать, ID = " + modelID);
                    return;
                }
                object olfPathObj = ndModel.Cells[colModelPath.Index].FormattedValue;
                string oldPath = olfPathObj != null && olfPathObj is string && !String.IsNullOrWhiteSpace((string)olfPathObj) ? (string)olfPathObj : mi.LocalPath;
                string oldFileName = Path.GetFileName(oldPath);
                string filter = string.Format(nmMUISupport.lornetroModelsProcesses_OpenModelPathDialogFilter_Format, oldFileName);
                string newPath;
                if (lornetroConnectionInfoHelper.IsLocalConnection(ci.Connection))
                {
                    using (OpenFileDialog ncd = new OpenFileDialog())
                    {
                        ncd.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
                        ncd.CheckPathExists = true;
                        ncd.CheckFileExists = true;
                        ncd.RestoreDirectory = false;
                        ncd.InitialDirectory = Path.GetDirectoryName(oldPath);
                        ncd.Filter = filter;
                        ncd.FileName = oldFileName;
                        if (ncd.ShowDialog(this) != DialogResult.OK)
                            return;
                        newPath = ncd.FileName;
                    }
                }
                else
                {
                    using (nmNetFileBrowser nfbLocal = new nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
                    {
                        nfbLocal.Connection = ci.Connection;
                        nfbLocal.RemoteFullFileName = oldPath;
                        if (DialogResult.OK != nfbLocal.ShowDialog(this))
                            return;
                        newPath = nfbLocal.RemoteFullFileName;
                    }
                }
                string newFileName = Path.GetFileName(newPath);
                if (!string.Equals(oldFileName, newFileName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    nmMessageBox.ShowError(this, nmMUISupport.lornetroModelsProcesses_ModelFileNameChangedErr_Msg);
                    return;
                }
                ndModel.Cells[colModelPath.Index].Value = GetLocalPathToCell(mi, newPath);
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("lornetroModelsProcessesCtl.ShowModelPathDlg", e, true);
            }
            finally
            {
                _modelPathButtonClickHandling = false;
            }
        }
        #region Local Path
        /// <summary>
        /// Converts a path from the cell into what ConnectionInfo.LocalPath keeps: null when the
        /// path is blank or equals the model's LocalPath ignoring case, so the model path is not
        /// duplicated. For example, with model path C:\m.exe, "c:\M.EXE" gives null and "D:\m.exe"
        /// is kept.
        /// </summary>
        private string GetLocalPath(nmModelInfo m, string path)
        {
            if (!string.IsNullOrWhiteSpace(path) && !path.Equals(m.LocalPath, System.StringComparison.InvariantCultureIgnoreCase))
                return path;
            return null;
        }
        /// <summary>
        /// The reverse, for display: a blank stored path shows the model's LocalPath.
        /// </summary>
        private string GetLocalPathToCell(nmModelInfo m, string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
                return path;
            return m.LocalPath;
        }
        #endregion
        /// <summary>
        /// Переносит значение, выбранное в редакторе флажка, в ячейку и применяет его.
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        private void SetCellCheckedValueFromEditor(int colIndex, int rowIndex)
        {
            // Header rows and non-checkbox columns are ignored.
            if (rowIndex < 0)
                return;
            if (colIndex != colConnectionChecked.Index && colIndex != colModelPathChecked.Index && colIndex != colModelProcessesLimited.Index)
                return;
            DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)treeGridView.Rows[rowIndex].Cells[colIndex];
            // FormattedValue is the committed state and EditedFormattedValue is the editor's.
            // Equal values mean nothing to apply, which also stops the second of the
            // CellContentClick and CellLeave calls for one change from acting twice.
            bool checkOld = (bool)cell.FormattedValue;
            bool check = (bool)cell.EditedFormattedValue;
            if (checkOld == check)
                return;
            // The value is committed before dispatch, since the handlers read the cell back
            // through isProcessesMaxLimited.
            cell.Value = check; 
            if (colIndex == colConnectionChecked.Index)
                OnCellConnectionChecked(rowIndex, check);
            else if (colIndex == colModelProcessesLimited.Index)
                OnCellCalcNodesMax(rowIndex, check);
            else
                OnCellModelPathChecked(rowIndex, check);
            // Every applied change is saved and marked dirty.
            SaveData();
            nmProjInfoCls.Dirty |= (nmProjInfoCls.DirtyFlags.MergedRunConditions);
        }

        /// <summary>
        /// Returns the point at which to draw s so it matches the cell's alignment. The text is
        /// centred vertically inside the bounds minus the vertical padding. Horizontally it is
        /// placed after the left padding for MiddleLeft, centred between the paddings for
        /// MiddleCenter, and right-aligned before the right padding for any other alignment.
        /// Example: bounds X 100, width 90, padding 5 and 5, text width 20, MiddleCenter gives x =
        /// 100 + 5 + (90 - 20 - 10) / 2 = 135.
        /// </summary>
        public static PointF GetCellTextDrawPoint(DataGridViewCellPaintingEventArgs e, DataGridViewCell cell, string s, Font font)
        {
            Padding p = GetCellPadding(cell);
            SizeF size = e.Graphics.MeasureString(s, font);
            float top = (e.CellBounds.Height - p.Vertical - size.Height) / 2;
            if (DataGridViewContentAlignment.MiddleLeft == cell.Style.Alignment)
                return new PointF(e.CellBounds.X + p.Left, e.CellBounds.Y + top);
            else if (DataGridViewContentAlignment.MiddleCenter == cell.Style.Alignment)
                return new PointF(e.CellBounds.Left + p.Left + (e.CellBounds.Width - size.Width - p.Left - p.Right) / 2, e.CellBounds.Top + top);
            return new PointF(e.CellBounds.Right - size.Width - p.Right, e.CellBounds.Top + top);
        }
        #region AddConnection, FiilTreeGridView
        #region Configurations Services
        /// <summary>
        /// Rebuilds the list from the saved connections and selects the first row. That raises
        /// SelectedIndexChanged, which refreshes the buttons and raises SelectedConnectionChanged.
        /// </summary>
        private void FillConnectionList(Dictionary<string, IConnectionInfo> allUserConnections)
        {
            lvConfiguration.Items.Clear();
            foreach (IConnectionInfo ci in allUserConnections.Values)
                lvConfigurationItemsAdd(ci);
            if (lvConfiguration.Items.Count > 0)
                lvConfiguration.Items[0].Selected = true;
        }
        /// <summary>
        /// Rebuilds the tree from the project. Models come in SortModels order, each expanded with
        /// its connection rows. The path and limit states are then applied, so the lock and colour
        /// rules of OnCellModelPathChecked and OnCellCalcNodesMax hold from the start. RowEnter is
        /// ignored throughout, so the fill raises no SelectedModelChanged. Errors are logged and
        /// the partly built tree is kept.
        /// </summary>
        private void FillTreeGridView(uint idModelSelected)
        {
            bool oldIgnoreTreeGridViewRowEnter = _ignore_treeGridView_RowEnter;
            _ignore_treeGridView_RowEnter = true;
            try
            {
                colModelProcessesLimited.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
                // A bold font derived from the grid's default font, shared by all model rows of
                // this fill.
                Font boldFont = new Font(treeGridView.DefaultCellStyle.Font, FontStyle.Bold);
                treeGridView.Nodes.Clear();                
                if (_projInfo != null)
                {
                    // One default list of local connections is shared by all rows of this fill for
                    // the same-machine IP checks.
                    Dictionary<string, IConnectionInfo> localConnections = lornetroConnectionInfoHelper.CreateDefaultLocalList();
                    foreach (var mps_id in _projInfo.SortModels())
                    {
                        lornetroModelProcesses mps = _projInfo.ModelsProcesses.List[(int)mps_id.Key];
                        nmModelInfo mi = _projInfo.Models[mps_id.Key];
                        TreeGridNode ndModel = AddModelTreeNode(boldFont, mi.Name, mps);
                        foreach (lornetroModelProcesses.ConnectionInfo ci in mps.Connections.Values)
                            AddConnectionTreeNode(ndModel, ci, MaxProcesses, localConnections);
                        ndModel.Expand();
                        foreach (TreeGridNode ndConnection in ndModel.Nodes)
                        {
                            lornetroModelProcesses.ConnectionInfo ci = (lornetroModelProcesses.ConnectionInfo)ndConnection.Tag;
                            OnCellModelPathChecked(ndConnection.RowIndex, !mi.isEmbedded && ci.UseLocalPath, localConnections);
                        }
                        OnCellCalcNodesMax(ndModel.RowIndex, isProcessesMaxLimited(ndModel));
                    }
                }
                // The project maximum is capped at the CPU limit. With iMaxCPUNum 16, a stored 4
                // gives 4 and 32 gives 16; without a project it is 16.
                nudCalcNodesMax.Value = (_projInfo != null && _projInfo.ModelsProcesses.MaxProcesses < nmMultiCPUConsts.iMaxCPUNum) ? _projInfo.ModelsProcesses.MaxProcesses : nmMultiCPUConsts.iMaxCPUNum;
                NudCalcModesMaxMove();

                // Restores the model selection after the tree was replaced.
                SelectedModelID = idModelSelected;
                treeGridView.Refresh();
            }
            catch(Exception e)
            {
                nmShared.SharedLog.AddToLog("lornetroModelsProcesses.FillTreeGreedView", e, true);
            }
            _ignore_treeGridView_RowEnter = oldIgnoreTreeGridViewRowEnter;
        }
        #endregion
        /// <summary>
        /// The tree has two levels: level 1 for models, level 2 for connections.
        /// </summary>
        private bool IsConnectionNode(TreeGridNode nd) { return 2 == nd.Level; }
        private bool IsConnectionNode(int rowIndex)
        {
            // Out-of-range rows never count as connection rows.
            if (rowIndex < 0 || rowIndex >= treeGridView.Rows.Count)
                return false;
            TreeGridNode ndSelected = GetTreeGridCell(rowIndex).OwningNode;
            return IsConnectionNode(ndSelected);
        }
        /// <summary>
        /// Connection rows keep their ConnectionInfo in Tag; model rows give null.
        /// </summary>
        private lornetroModelProcesses.ConnectionInfo GetConnectionInfo(int rowIndex)
        {
            if (!IsConnectionNode(rowIndex))
                return null;
            return (lornetroModelProcesses.ConnectionInfo)GetTreeGridCell(rowIndex).OwningNode.Tag;
        }
        /// <summary>
        /// Column 0 is the tree column, whose cell knows its owning node. Out-of-range rows give
        /// null.
        /// </summary>
        private TreeGridCell GetTreeGridCell(int rowIndex)
        {
            return rowIndex < 0 || rowIndex >= treeGridView.Rows.Count ? null : (TreeGridCell)(treeGridView.Rows[rowIndex].Cells[0]);
        }
        #region OnControlEvents
        /// <summary>
        /// Sets the add and remove buttons for a row. Both are disabled without a project, without
        /// a model for the row, or in ReadOnly mode. Remove needs a connection row of a
        /// non-embedded model that is not the model's own connection (connectionSettingsUID). Add
        /// is refused for embedded models, when the selected saved connection is already under the
        /// model, or when its mode differs from the mode of the model's own connection.
        /// </summary>
        private void ResetButtonsEnabled(int rowIndex)
        {
            nmModelInfo mi = _projInfo == null ? null : _projInfo.Models[GetModelID(rowIndex)];
            if (mi == null || ReadOnly)
            {
                pbAddConnection.Enabled = pbRemoveConnection.Enabled = false;
                return;
            }
            TreeGridNode ndSelected = GetTreeGridCell(rowIndex).OwningNode;
            pbRemoveConnection.Enabled = 2 == ndSelected.Level && !mi.isEmbedded && mi.connectionSettingsUID != GetConnectionInfo(rowIndex).Connection.GetUniqID();
            if (lvConfiguration.Items.Count > 0)
            {
                TreeGridNode ndModel = GetModelNode(rowIndex);
                nmShared.SharedLog.AddToLogAssertIf("lornetroModelsProcesses.CellEnter: null == ndModel", ndModel == null);
                bool bMdlConnectionAlreadyAdded = mi.isEmbedded;
                if (!bMdlConnectionAlreadyAdded && lvConfiguration.SelectedItems.Count>0)
                {
                    foreach (TreeGridNode ndModelConnection in ndModel.Nodes)
                        if (bMdlConnectionAlreadyAdded = ((lornetroModelProcesses.ConnectionInfo)ndModelConnection.Tag).Connection.GetUniqID() == ((IConnectionInfo)lvConfiguration.SelectedItems[0].Tag).GetUniqID())
                            break;
                    //Тип выделенного соединения должен совпадать с типом соединения модели
                    IConnectionInfo ci = (IConnectionInfo)lvConfiguration.SelectedItems[0].Tag;
                    // The model's own connection is looked up in the project by
                    // connectionSettingsUID to compare modes.
                    if (_projInfo.Connections[mi.connectionSettingsUID].ConnectionMode != ci.ConnectionMode)
                        bMdlConnectionAlreadyAdded = true;
                }
                pbAddConnection.Enabled = !bMdlConnectionAlreadyAdded;
            }
        }
        private void ResetButtonsEnabled()
        {
            ResetButtonsEnabled(treeGridView.CurrentCell == null ? -1 : treeGridView.CurrentCell.RowIndex);
        }

        public event EventHandler MaxProcessesLimitChanged;
        private void RaiseMaxProcessesLimitChanged()
        {
            // The handler is copied to a local before the null test, as in the other Raise
            // methods, so an unsubscribe between the test and the call cannot leave it null.
            EventHandler ku = MaxProcessesLimitChanged;

            if (ku != null)
                ku(this, EventArgs.Empty);
        }
        public event EventHandler ProjInfoChanged;
        private void RaiseProjInfoChanged()
        {
            EventHandler ku = ProjInfoChanged;

            if (ku != null)
                ku(this, EventArgs.Empty);
        }
        public event EventHandler SelectedConnectionChanged;
        private void RaiseSelectedConnectionChanged()
        {
            EventHandler ku = SelectedConnectionChanged;

            if (ku != null)
                ku(this, EventArgs.Empty);
        }
        /// <summary>
        /// Carries both the previous and the new model ID.
        /// </summary>
        public delegate void SelectedModelChangedEventHandler(object sender, uint idModelOld, uint idModelNew);
        public event SelectedModelChangedEventHandler SelectedModelChanged;
        /// <summary>
        /// The old ID is read from SelectedModelID at raise time. This works from
        /// treeGridView_RowEnter because RowEnter fires before the row becomes current.
        /// </summary>
        private void RaiseSelectedModelChanged(uint idModelNew)
        {
            var ku = SelectedModelChanged;

            if (ku != null)
                ku(this, SelectedModelID, idModelNew);
        }

        /// <summary>
        /// Set by FillTreeGridView so rows entered during a rebuild raise no selection events.
        /// </summary>
        bool _ignore_treeGridView_RowEnter = false;

        /// <summary>
        /// Toggles a connection's check when the tree column is clicked between 40 and 54 pixels
        /// from the cell's left edge; other clicks and model rows are ignored. Checking a
        /// mismatched connection first asks whether to copy it into the saved list. On No nothing
        /// changes. On Yes the project's version replaces the saved entry, the list is saved and
        /// refilled, the ID leaves the mismatch result, and every node using it loses its red
        /// marking. The check is then applied and the model totals recomputed.
        /// </summary>
        void treeGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int colIndex = e.ColumnIndex;
            int rowIndex = e.RowIndex;
            if (colIndex == colModelConnections.Index)
            {
                if (e.X < 40 || e.X > 54)
                    return;
                TreeGridCell cell = GetTreeGridCell(rowIndex);
                TreeGridNode ndConnection = cell.OwningNode;
                if (2 != ndConnection.Level)
                    return;

                bool oldIgnoreCelEnter = _ignore_CelEnter;
                _ignore_CelEnter = true;
                try
                {
                    {
                        TreeGridNode node = cell.OwningNode;
                        bool check = !ConnectionNodeIsChecked(node);
                        if (check)
                        {
                            lornetroModelProcesses.ConnectionInfo ci = GetConnectionInfo(rowIndex);
                            string uniqId = ci.Connection.GetUniqID();
                            if (_connectionsMergingResult.ContainsKey(uniqId))//Если соединение отличается от соединения из списка
                            {
                                if (DialogResult.Yes != nmMessageBox.ShowQuestionYesNo(nmMUI.nmMUISupport.lornetroModelsProcesses_AddConnectionToListAndCheck_Question))
                                    return;
                                Dictionary<string, IConnectionInfo> connections2 = lornetroConnectionInfoHelper.LoadList();
                                connections2[uniqId] = ci.Connection;
                                lornetroConnectionInfoHelper.SaveList(connections2.Values.ToList());
                                _connectionsMergingResult.Remove(uniqId);
                                FillConnectionList(connections2);
                                // On this path each model's ProcessesLimited is also copied from
                                // the grid.
                                foreach (TreeGridNode nd in treeGridView.Nodes)
                                {
                                    ((lornetroModelProcesses)nd.Tag).ProcessesLimited = isProcessesMaxLimited(nd);
                                    foreach (TreeGridNode nd2 in nd.Nodes)
                                    {
                                        if (((lornetroModelProcesses.ConnectionInfo)nd2.Tag).Connection.GetUniqID() == uniqId)
                                            ApplyConnectionMergeInfoToNode(nd2, null);
                                    }
                                }
                            }
                        }
                        CheckConnectionNode(node, check);
                        OnCellConnectionChecked(rowIndex, check);
                    }
                }
                catch (Exception ex)
                {
                    nmShared.SharedLog.AddToLog("lornetroModelProcessesCtl.treeGridView_CellMouseClick", ex, true);
                }
                finally
                {
                    _ignore_CelEnter = oldIgnoreCelEnter;
                }
                // Called after the flag is restored, since SaveData does nothing while
                // _ignore_CelEnter is set.
                SaveData();
            }
        }

        /// <summary>
        /// Button clicks open the path dialog, and clicks in other columns commit checkbox edits
        /// via SetCellCheckedValueFromEditor. Locked cells and header clicks are ignored.
        /// </summary>
        void treeGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            if (treeGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
                return;
            if (e.ColumnIndex == colModelPathButton.Index)
            {
                // Locking the button while its dialog is open makes a second click return at the
                // read-only check above. The button is unlocked and the cursor restored
                // afterwards.
                treeGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                Cursor c = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    ShowModelPathDlg(e.RowIndex);
                }
                catch (Exception ex)
                {
                    nmShared.SharedLog.AddToLog("lornetroModelsProcessesCtl.treeGridView_CellContentClick.ShowModelPathDlg", ex, true);
                }
                treeGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = false;
                this.Cursor = c;
                this.Refresh();
            }
            else
                SetCellCheckedValueFromEditor(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// Custom painting that hides the contents of locked cells. In the checkbox and button
        /// columns, a read-only cell gets only its background, so no checkbox or button is drawn,
        /// while editable cells paint normally. In the processes column, the only cells that reach
        /// the custom paint are read-only connection rows of a model without a limit, and these are
        /// drawn blank.
        /// </summary>
        private void treeGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Handled = false;
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex == colConnectionChecked.Index || e.ColumnIndex == colModelProcessesLimited.Index ||
                e.ColumnIndex == colModelPathChecked.Index || e.ColumnIndex == colModelPathButton.Index)
            {
                DataGridViewCell cell = treeGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (!cell.ReadOnly)
                    return;
                e.PaintBackground(e.CellBounds, treeGridView.CurrentCell == cell);
                e.Handled = true;
            }
            else if (e.ColumnIndex == colModelConnectionProcesses.Index)
            {
                DataGridViewCell cell = treeGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (!cell.ReadOnly)
                    return;
                if (isProcessesMaxLimited(GetModelNode(e.RowIndex)))
                    return;
                if (1 == GetTreeGridCell(e.RowIndex).OwningNode.Level)
                    return;
                e.Handled = true;
                e.PaintBackground(e.CellBounds, treeGridView.CurrentCell == cell);
                if (!IsConnectionNode(e.RowIndex))
                {
                    using (Brush brush = new SolidBrush(GetCellForeColor(cell)))
                    {
                        string s = MaxProcesses.ToString();
                        Font font = GetCellFont(cell);
                        PointF p = GetCellTextDrawPoint(e, cell, s, font);
                        e.Graphics.DrawString(s, font, brush, p);
                    }
                }
            }
        }
        /// <summary>
        /// Leaving a cell commits any pending checkbox edit, and the path column, opened for
        /// editing by the context menu, is made read-only again. Nothing is done while the
        /// application is exiting.
        /// </summary>
        void treeGridView_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (lornetroExternalManagement.IsApplicationExiting)
                return;
            if (e.ColumnIndex == colModelPath.Index && !colModelPath.ReadOnly)
                    colModelPath.ReadOnly = true;
            SetCellCheckedValueFromEditor(e.ColumnIndex, e.RowIndex);
        }
        bool _treeGridView_CellValueChanged_called = false;
        /// <summary>
        /// Reacts to edits of the path and processes columns only; the guard stops the cell writes
        /// made here from re-entering. A new path on a connection that uses local paths is stored
        /// through GetLocalPath, the cell is rewritten to the model path when blank, and it is
        /// greyed when it equals that path. For example, with model path C:\m.exe, clearing the
        /// cell makes LocalPath null and shows C:\m.exe in grey. A new process count recomputes the
        /// model and saves. Both set the dirty flag unless an early return skips it.
        /// </summary>
        void treeGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_treeGridView_CellValueChanged_called)
                return;
            _treeGridView_CellValueChanged_called = true;
            try
            {
                if (e.RowIndex < 0)
                    return;
                if (e.ColumnIndex != colModelConnectionProcesses.Index && e.ColumnIndex != colModelPath.Index)
                    return;

                if (colModelPath.Index == e.ColumnIndex)
                {
                    TreeGridNode nd = GetTreeGridCell(e.RowIndex).OwningNode;
                    if (!(nd.Tag is lornetroModelProcesses.ConnectionInfo))
                        return;
                    lornetroModelProcesses.ConnectionInfo ci = (lornetroModelProcesses.ConnectionInfo)nd.Tag;
                    if (!ci.UseLocalPath)
                        return;
                    uint mdlId = GetModelID(e.RowIndex);
                    nmModelInfo mi = _projInfo.Models[mdlId];
                    DataGridViewCell cell = nd.Cells[colModelPath.Index];
                    string path = (string)cell.FormattedValue;
                    ci.LocalPath = GetLocalPath(mi, path);
                    string s = GetLocalPathToCell(mi, path);
                    if (!s.Equals(path, System.StringComparison.InvariantCultureIgnoreCase))
                        cell.Value = s;
                    SetModelPathCellForeColor(mi, cell, s);
                }
                else if (colModelConnectionProcesses.Index == e.ColumnIndex)
                {
                    RecalcModelConnections(e.RowIndex);
                    SaveData();
                }
                nmProjInfoCls.Dirty |= (nmProjInfoCls.DirtyFlags.MergedRunConditions);
            }
            catch(Exception ex)
            {
                nmProjInfoCls.AddToLog("lornetroModelsProcesses.treeGridView_CellValueChanged.", ex, true);
            }
            finally
            {
                _treeGridView_CellValueChanged_called = false;
            }
        }
        /// <summary>
        /// Grey for the inherited model path, black for a connection-specific one, compared
        /// ignoring case.
        /// </summary>
        private static void SetModelPathCellForeColor(nmModelInfo m, DataGridViewCell cell, string path)
        {
            cell.Style.ForeColor = path.Equals(m.LocalPath, System.StringComparison.InvariantCultureIgnoreCase) ? Color.Gray : lornetroColor.Black;
        }
        #endregion

        #region Max Processes Number
        private void treeGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Index != colModelConnectionProcesses.Index)
                return;
            NudCalcModesMaxMove();
        }
        
        /// <summary>
        /// Raised during programmatic fills; it also makes SaveData return early.
        /// </summary>
        bool _ignore_CelEnter = false;
        /// <summary>
        /// Each entered cell refreshes the add and remove buttons for its row.
        /// </summary>
        private void treeGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (_ignore_CelEnter)
                return;
            ResetButtonsEnabled(e.RowIndex);
        }
        private void treeGridView_Scroll(object sender, ScrollEventArgs e)
        {
            NudCalcModesMaxMove();
        }
        private void treeGridView_Resize(object sender, EventArgs e)
        {
            NudCalcModesMaxMove();
        }
        /// <summary>
        /// Returns the left edge and width of a column. When the grid is visible this is the
        /// displayed rectangle. Otherwise the left edge is the sum of the widths of the visible
        /// columns before it, plus one pixel each, starting from -1 unless a start position is
        /// passed. Example: a visible column 300 wide, a hidden one, then column 2 gives -1 + 300 +
        /// 1 = 300.
        /// </summary>
        private LeftWidth GetColumnDisplayRectangle(DataGridView grid, int colIndex, int lastRightColPos = -1)
        {
            if (grid.Visible)
            {
                Rectangle rect = grid.GetColumnDisplayRectangle(colIndex, false);
                return new LeftWidth(rect.Left, rect.Width);
            }
            else
            {
                if (lastRightColPos < 0)
                {
                    int space = 1;
                    for (int i = 0; i < colIndex; i++)
                    {
                        DataGridViewColumn column = grid.Columns[i];
                        if (column.Visible)
                            lastRightColPos += column.Width + space;
                    }
                }
                return new LeftWidth(lastRightColPos, grid.Columns[colIndex].Width);
            }
        }
        private void NudCalcModesMaxMove()
        {
        }
        #endregion
        /// <summary>
        /// The equality check keeps this from looping with the MaxProcesses setter, which writes
        /// the spin box value back.
        /// </summary>
        private void nudCalcNodesMax_ValueChanged(object sender, EventArgs e)
        {
            if (MaxProcesses == nudCalcNodesMax.Value)
                return;
            MaxProcesses = nudCalcNodesMax.Value;
            SaveData();
            nmProjInfoCls.Dirty |= (nmProjInfoCls.DirtyFlags.MergedRunConditions);
        }
        /// <summary>
        /// Adds the saved connection selected in the list to the current model as a checked
        /// connection with 1 process. It is inserted after the current connection row, or at child
        /// index 1 when the model row is current, then made current. It is also added to the
        /// model's Connections keyed by unique ID, where Add throws on a duplicate ID. The list
        /// item's Tag must be a lornetroNetworkConnectionInfo.
        /// </summary>
        private void pbAddConnection_Click(object sender, EventArgs e)
        {
            int rowIndex = treeGridView.CurrentCell.RowIndex;
            TreeGridNode ndConnection = GetTreeGridCell(rowIndex).OwningNode;
            TreeGridNode ndModel = GetModelNode(rowIndex);
            nmShared.SharedLog.AddToLogAssertIf("lornetroModelsProcesses.pbAddConnection_Click: null == ndModel", ndModel == null);
            lornetroModelProcesses.ConnectionInfo ci = new lornetroModelProcesses.ConnectionInfo();
            ci.Checked = true;
            ci.Connection = (lornetroNetworkConnectionInfo)lvConfiguration.SelectedItems[0].Tag;
            ci.Processes = 1;
            TreeGridNode newNdConnection = InsertConnectionTreeNode(ndModel, ci, MaxProcesses, (1 == ndConnection.Level) ? 1 : ndConnection.Index + 1, lornetroConnectionInfoHelper.CreateDefaultLocalList());
            // The lock is decided after insertion, since InsertConnectionTreeNode unchecks a
            // mismatched connection.
            bool readOnlyMaxCalcNodes = (!ConnectionNodeIsChecked(newNdConnection) || !isProcessesMaxLimited(newNdConnection.Parent));
            ResetReadOnly(newNdConnection.Cells[colModelConnectionProcesses.Index], readOnlyMaxCalcNodes);
            treeGridView.CurrentCell = newNdConnection.Cells[0];
            ((lornetroModelProcesses)newNdConnection.Parent.Tag).Connections.Add(ci.Connection.GetUniqID(), ci);
            ResetButtonsEnabled();
            RecalcModelConnections();
        }
        /// <summary>
        /// Removes the current connection row from its model's Connections and from the grid, then
        /// refreshes the buttons and totals. The button is enabled only on connection rows, so the
        /// current row is one.
        /// </summary>
        private void pbRemoveConnection_Click(object sender, EventArgs e)
        {
            int rowIndex = treeGridView.CurrentCell.RowIndex;
            TreeGridNode ndConnection = GetTreeGridCell(rowIndex).OwningNode;
            //Remove from mps
            lornetroModelProcesses.ConnectionInfo ci = (lornetroModelProcesses.ConnectionInfo)ndConnection.Tag;
            ((lornetroModelProcesses)ndConnection.Parent.Tag).Connections.Remove(ci.Connection.GetUniqID());
            //Remove from the grid
            ndConnection.Parent.Nodes.Remove(ndConnection);
            ResetButtonsEnabled();
            RecalcModelConnections();
        }
        /// <summary>
        /// A new list selection changes whether Add is allowed.
        /// </summary>
        private void lvConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetButtonsEnabled();
            RaiseSelectedConnectionChanged();
        }
        /// <summary>
        /// Saves when validation completes as focus leaves the control.
        /// </summary>
        private void lornetroModelsProcessesCtl_Validated(object sender, EventArgs e)
        {
            SaveData();
        }
        private void lornetroModelsProcessesCtl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                NudCalcModesMaxMove();
        }
        private void treeGridView_VisibleChanged(object sender, EventArgs e)
        {
            if (treeGridView.Visible)
                NudCalcModesMaxMove();
        }
        private void treeGridView_MouseUp(object sender, MouseEventArgs e)
        {
            nudCalcNodesMax.Refresh();
        }

        bool _treeGridView_RowEnter_called = false;
        /// <summary>
        /// Raises SelectedModelChanged when the entered row belongs to another model; moving
        /// between rows of the same model raises nothing. It is skipped during FillTreeGridView.
        /// The flag makes the SelectedModelID setter ignore writes from subscribers during the
        /// raise.
        /// </summary>
        private void treeGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (_ignore_treeGridView_RowEnter)
                return;
            if (e.RowIndex < 0)
                return;
            bool oldTreeGridView_RowEnter_called = _treeGridView_RowEnter_called;
            _treeGridView_RowEnter_called = true;
            try
            {
                uint modelId = GetModelID(e.RowIndex);
                if (SelectedModelID != modelId)
                    RaiseSelectedModelChanged(modelId);
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("lornetroModelsProcesses.treeGridView_RowEnter", ex, true);
            }
            _treeGridView_RowEnter_called = oldTreeGridView_RowEnter_called;
        }
        /// <summary>
        /// Right-clicking the path cell of a connection row under a non-embedded model makes that
        /// cell current and opens the context menu at the cursor. Editing is disabled, with a
        /// tooltip saying why, when the model's IP equals the connection's.
        /// </summary>
        private void treeGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            if (!IsConnectionNode(e.RowIndex) || e.ColumnIndex != colModelPath.Index)
                return;
            nmModelInfo mi = _projInfo.Models[GetModelID(e.RowIndex)];
            if (mi.isEmbedded)
                return;
            lornetroModelProcesses.ConnectionInfo ci = GetConnectionInfo(e.RowIndex);
            DataGridViewCell cell = treeGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (treeGridView.CurrentCell != cell)
                treeGridView.CurrentCell = cell;

            mniModelPathEdit.Enabled = !lornetroConnectionInfoHelper.IpEquals(mi.IP, ci.Connection.IP, true);
            mniModelPathEdit.ToolTipText = mniModelPathEdit.Enabled ? null : nmMUI.nmMUISupport.lornetroModelsProcesses_mniModelPathEdit_Forbidden_ToolTipText;
            mnuGrid.Show(treeGridView, treeGridView.PointToClient(Cursor.Position));
        }
        /// <summary>
        /// Unlocks the current cell and starts editing with its text selected. Committing the edit
        /// goes through treeGridView_CellValueChanged.
        /// </summary>
        private void mniModelPathEdit_Click(object sender, EventArgs e)
        {
            treeGridView.CurrentCell.ReadOnly = false;
            treeGridView.BeginEdit(true);
        }
        #endregion

    }
}
