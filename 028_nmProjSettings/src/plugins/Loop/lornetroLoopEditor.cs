/*
 * Edits the loop settings of one model: the loop condition formula, the file where intermediate
 * results are stored, and a list of loop-back transfers. A transfer is either a parameter or a
 * data file, and each one can be linked to a destination. ProjInfoUpdate must supply the project
 * before FillUI binds a model and fills the list. Parameter transfers live in the model's first
 * input file, and file transfers are the model's later input files. Destinations are kept in the
 * model's LoopBackTransferParams and LoopBackTransferFiles maps, keyed by transfer ID, where 0
 * means no destination. After each change to a transfer, the project is resynchronised, the status
 * area is redrawn and ProjInfoChanged is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings.plugins.Loop
{
    public class lornetroLoopEditor : UserControl
    {
        /// <summary>
        /// Project that all lookups, ID allocation and synchronisation go through; ProjInfoUpdate
        /// sets it and it must be set before FillUI or any handler runs.
        /// </summary>
        private nmProjInfo.nmProjInfoCls _projInfo;
        /// <summary>
        /// Model being edited, set by FillUI; null until then, which is why dfCondition_TextChanged
        /// checks it.
        /// </summary>
        private nmProjInfo.nmModelInfo _mi;
        /// <summary>
        /// Image list shared by both list views and passed to the transfer-selection dialogs so
        /// their icons match.
        /// </summary>
        private ImageList _imgListMain;
        /// <summary>
        /// Set when the condition text really changes; the Leave handler then raises
        /// ProjInfoChanged once instead of on every keystroke.
        /// </summary>
        private bool _needInfoChangedOnExit;
        /// <summary>
        /// True only while ProjInfoChangedInternal is running; the finally block resets it even
        /// when a step throws.
        /// </summary>
        private bool _projInfoChangedInternal_called;

        private System.ComponentModel.IContainer components = null;
        private TextBox dfRefNameSource;
        private Button pbRefIdSource;
        private ListView lvTransfers;
        private ColumnHeader lvColHeader_Source;
        private ColumnHeader lvColHeader_Destination;
        private Button pbAddParam;
        private Button pbDelete;
        private Label lblParamSource;
        private Label lblParamDestination;
        private TextBox dfRefNameDestination;
        private Button pbRefIdDestination;
        private Label lblLoopCondition;
        private TextBox dfCondition;
        private GroupBox gbTransfers;
        private Label lblMsg;
        private TextBox dfLoopInfo;
        private Button pbAddFile;
        private ColumnHeader lvColHeader_Link;
        private ColumnHeader lvColHeader_SourceID;
        private ColumnHeader lvColHeader_Icon;
        private TextBox dfStoragePath;
        private Label lblStoragePath;
        private Button pbStoragePath;
        private Button pbStoragePathClear;
        private ListView lvMsg;
        private ColumnHeader lvMsg_ColHeader_Icon;
        private ColumnHeader lvMsg_ColHeader_Name;
        private Button pbRefIdDestinationClear;
        private ColumnHeader lvColHeader_DestinationID;

        /// <summary>
        /// Creates the controls, then replaces their texts with localised strings, then blanks the
        /// message and the two reference fields so no placeholder text shows before FillUI.
        /// </summary>
        public lornetroLoopEditor()
        {
            InitializeComponent();

            InitTextValuesiosoLoopEditor();

            lblMsg.Text = dfRefNameDestination.Text = dfRefNameSource.Text = "";
        }

        /// <summary>
        /// The group lookups by name only work because InitializeComponent has already created
        /// groups with the names lvgTransfers_Params and lvgTransfers_Files.
        /// </summary>
        private void InitTextValuesiosoLoopEditor() {
            this.pbAddFile.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Button_pbAddFile_Text;
            this.pbAddParam.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Button_pbAddParam_Text;
            this.pbDelete.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Button_pbDelete_Text;
            this.lblLoopCondition.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Label_lblLoopCondition_Text;
            this.lblMsg.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Label_lblMsg_Text;
            this.lblParamDestination.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Label_lblParamDestination_Text;
            this.lblParamSource.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Label_lblParamSource_Text;
            this.lblStoragePath.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_Label_lblStoragePath_Text;
            this.lvColHeader_Destination.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_ColumnHeader_lvColHeader_Destination_Text;
            this.lvColHeader_Source.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_ColumnHeader_lvColHeader_Source_Text;
            this.lvColHeader_SourceID.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_ColumnHeader_lvColHeader_StringID_Text;
            this.gbTransfers.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_GroupBox_gbTransfers_Text;
            this.lvTransfers.Groups["lvgTransfers_Params"].Header = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_ListViewGroup_lvgTransfers_Params_Header;
            this.lvTransfers.Groups["lvgTransfers_Files"].Header = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_ListViewGroup_lvgTransfers_Files_Header;
        }

        /// <summary>
        /// The model bound by the last FillUI call, or null if FillUI has not run yet.
        /// </summary>
        public nmProjInfo.nmModelInfo Model
        {
            get { return _mi; }
        }

        /// <summary>
        /// Refreshes derived project state after an edit, in a fixed order: sync the models, sync
        /// the loop, recollect the models in the loop, redraw the status without skipping the
        /// formula check, and finally notify listeners. Any exception is swallowed, so a failing
        /// step silently skips the remaining steps, including the ProjInfoChanged event.
        /// </summary>
        private void ProjInfoChangedInternal()
        {
            _projInfoChangedInternal_called = true;
            try {
                _projInfo.SynchronizeModels();

                _projInfo.PATCH_SynchronizeLoop();

                _projInfo.CollectLoopModels(_mi);
                ShowCurrentState(false);

                FireProjInfoChanged();
            }
            catch (Exception) {
                // ignored
            } finally {
                _projInfoChangedInternal_called = false;
            }
        }

        /// <summary>
        /// Only stores the reference; nothing is refreshed until FillUI or an edit runs.
        /// </summary>
        internal void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
        }

        /// <summary>
        /// Wraps the read-only path box, which shows a localised placeholder when no path is set;
        /// the getter turns that placeholder back into "", so callers can test Length &gt; 0 to
        /// mean a path exists.
        /// </summary>
        private string dfStoragePathText
        {
            get { return dfStoragePath.Text == global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_csEmptyStoragePath ? "" : dfStoragePath.Text; }
            set
            {
                // A null or empty value shows the placeholder in grey italics; any other value
                // shows the text in the normal colour and font.
                if (String.IsNullOrEmpty(value)) {
                    dfStoragePath.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_csEmptyStoragePath;
                    dfStoragePath.ForeColor = SystemColors.GrayText;
                    dfStoragePath.Font = new Font(dfStoragePath.Font, FontStyle.Italic);
                }
                else {
                    dfStoragePath.Text = value;
                    dfStoragePath.ForeColor = SystemColors.WindowText;
                    dfStoragePath.Font = new Font(dfStoragePath.Font, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// Binds the editor to a model and rebuilds everything from it: the storage path, the
        /// condition text, the iterator caption and the transfer list. Then it selects the first
        /// row and validates. Setting dfCondition.Text here fires dfCondition_TextChanged with _mi
        /// already set.
        /// </summary>
        internal void FillUI(nmProjInfo.nmModelInfo mi, ImageList imgListMain)
        {
            _mi = mi;

            _imgListMain = imgListMain;
            lvMsg.LargeImageList = lvMsg.SmallImageList = lvTransfers.LargeImageList = lvTransfers.SmallImageList = _imgListMain;

            dfStoragePathText = _mi.LoopStorageFile;
            pbStoragePathClear.Enabled = dfStoragePathText.Length > 0;

            dfCondition.Text = _mi.LoopConditionParam.PredefinedValue;
            dfLoopInfo.Text = String.Format(global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_dfLoopInfo_Text, mi.LoopIteratorParam.Name);

            lvTransfers.Items.Clear();

            // Only parameters of type ftLoopBackTransfer in the first input file count as
            // parameter transfers; any other parameters in that file are skipped.
            foreach (nmProjInfo.nmFileParamInfo p in _mi.InFiles[0].Params)
            {
                if (nmProjInfo.nmFileParamType.ftLoopBackTransfer != p.Type) continue;

                lvTransfersItemsAdd(p);
            }
            // Starts at 1 because index 0 is the parameter container; every later input file is
            // listed as a file transfer.
            for (int i = 1; i < _mi.InFiles.Count; i++)
            {
                lvTransfersItemsAdd(_mi.InFiles[i]);
            }

            // Selecting the first row raises SelectedIndexChanged, but
            // UpdateControlsBySelectedTransfer is also called directly so the side panel is right
            // even when the list is empty.
            if (lvTransfers.Items.Count > 0)
            {
                lvTransfers.Items[0].Selected = true;
			}

            UpdateControlsBySelectedTransfer();
            ShowCurrentState();

            lvTransfers.Focus();
        }

        /// <summary>
        /// Returns "" for ID 0, which means no link. Otherwise it returns the owning model name in
        /// brackets plus the element's display name, e.g. model M1 and element x give "[M1].x".
        /// </summary>
        private string lvParamDisplayName(UInt32 id) {
            if (0 == id) {
                return "";
            }
            nmProjInfo.nmModelInfo mi = null;
            nmProjInfo.nmDataFileInfo df = null;
            _projInfo.IdToFileParam(id, out mi, out df);
            return "[" + mi.Name + "]." + _projInfo.ElemGetDisplayName(id, true);
        }

        /// <summary>
        /// Same rule as lvParamDisplayName but for data files: ID 0 gives "", otherwise the result
        /// looks like "[M1].[data]", with the model name and file name each in brackets.
        /// </summary>
        private string lvFileDisplayName(UInt32 id) {
            if (0 == id) {
                return "";
            }
            nmProjInfo.nmModelInfo mi = null;
            nmProjInfo.nmDataFileInfo df = _projInfo.IdToDataFile(id, out mi);
            return "[" + mi.Name + "].[" + df.Name + "]";
        }

        /// <summary>
        /// Adds a parameter row to the Params group. The columns are: 0 icon, 1 source name, 2
        /// source string ID, 3 arrow, 4 destination string ID, 5 destination name. The destination
        /// is read from LoopBackTransferParams, so p.ID must already be a key there or the indexer
        /// throws.
        /// </summary>
        private ListViewItem lvTransfersItemsAdd(nmProjInfo.nmFileParamInfo p) {
            ListViewItem lvi = new ListViewItem();

            lvi.Group = lvTransfers.Groups["lvgTransfers_Params"];

            lvi.ImageIndex = nmTvModelIcon.ciImgIndexParamOutTransferSource;

            lvi.SubItems.Add(lvParamDisplayName(p.RefID));

            // The source string ID comes from the transfer's base source, not from RefID directly.
            if (nmProjInfo.nmFileParamType.ftLoopBackTransfer == p.Type) {
                lvi.SubItems.Add(_projInfo.GetStringID(_projInfo.getTransferBaseSource(p)));
            }

            // Adds three blank cells first, so that lvSetLoopbackInfo can write sub-items 3 to 5
            // by index.
            lvAddEmptyLoopbackInfo(lvi);
            lvSetLoopbackParamInfo(lvi, _mi.LoopBackTransferParams[p.ID]);

            // The Tag holds the model object itself; later handlers cast it back and branch on
            // whether it is a parameter or a data file.
            lvi.Tag = p;
            return lvTransfers.Items.Add(lvi);
        }
        private void lvAddEmptyLoopbackInfo(ListViewItem lvi) {
            lvi.SubItems.AddRange(new[] { "", "", "" });
        }
        /// <summary>
        /// Writes the three destination columns (3 to 5); the row must already have six sub-items.
        /// </summary>
        private void lvSetLoopbackInfo(ListViewItem lvi, string arrow, string stringID, string name) {
            lvi.SubItems[3].Text = arrow;
            lvi.SubItems[4].Text = stringID;
            lvi.SubItems[5].Text = name;
        }
        /// <summary>
        /// Parameter links show "--&gt;" and the destination's string ID; with ID 0, all three
        /// cells become empty.
        /// </summary>
        private void lvSetLoopbackParamInfo(ListViewItem lvi, UInt32 idLoopbackDst) {
            lvSetLoopbackInfo(lvi, 0 != idLoopbackDst ? "-->" : "",
                                              0 != idLoopbackDst ? _projInfo.GetStringID(idLoopbackDst) : "",
                                              lvParamDisplayName(idLoopbackDst));
        }
        /// <summary>
        /// File links show "==&gt;" and leave the string ID column empty; with ID 0, all three
        /// cells become empty.
        /// </summary>
        private void lvSetLoopbackFileInfo(ListViewItem lvi, UInt32 idLoopbackDst) {
            lvSetLoopbackInfo(lvi, 0 != idLoopbackDst ? "==>" : "",
                                              "",
                                              lvFileDisplayName(idLoopbackDst));
        }

        /// <summary>
        /// Adds a file row to the Files group, drawn in dark green. Column 1 names the transfer
        /// file, column 2 is left blank, and the destination comes from LoopBackTransferFiles keyed
        /// by the file's ID.
        /// </summary>
        private ListViewItem lvTransfersItemsAdd(nmProjInfo.nmDataFileInfo f) {
            ListViewItem lvi = new ListViewItem();

            lvi.Group = lvTransfers.Groups["lvgTransfers_Files"];

            lvi.ForeColor = Color.DarkGreen;
            
            lvi.ImageIndex = nmTvModelIcon.ciImgIndexFileDatOut;

            lvi.SubItems.Add(lvFileDisplayName(f.nmdfiTransferFile.ID));

            if (null != f.nmdfiTransferFile)
            {
                lvi.SubItems.Add("");
            }

            lvAddEmptyLoopbackInfo(lvi);
            lvSetLoopbackFileInfo(lvi, _mi.LoopBackTransferFiles[f.ID]);

            lvi.Tag = f;
            return lvTransfers.Items.Add(lvi);
        }

        /// <summary>
        /// Builds the set of IDs the parameter-source dialog should hide. It always includes the
        /// edited model. It also includes any other model that contains idSrc in one of its output
        /// files. When only some of a model's output files are excluded, it adds those files plus
        /// all of the model's input files.
        /// </summary>
        private HashSet<UInt32> CollectParamSourceIgnoredElemList(UInt32 idSrc)
        {
            HashSet<uint> ignoredList = new HashSet<uint>();

            foreach (nmProjInfo.nmModelInfo m in _projInfo.Models)
            {
                if (_mi.ID == m.ID)
                {
                    ignoredList.Add(m.ID);
                    continue;
                }

                List<uint> ignoredFileIDList = new List<uint>();
                foreach (nmProjInfo.nmDataFileInfo f in m.OutFiles)
                {
                    // Holds at most one entry, because the loop stops at the first match. So a
                    // file is excluded when its only parameter is idSrc, or when it has no
                    // parameters at all (0 == 0).
                    List<uint> ignoredParamIDList = new List<uint>();
				    foreach (nmProjInfo.nmFileParamInfo p in f.Params) {
				        if (idSrc != p.ID) continue;
				        ignoredParamIDList.Add(idSrc);
				        ignoredList.Add(m.ID);
				        break;
				    }

				    if (ignoredParamIDList.Count == f.Params.Count) {
                        ignoredFileIDList.Add(f.ID);
                    }
                }

                // Example: model B has output files F1 {idSrc} and F2 {5, 6}. F1 is excluded (1 ==
                // 1) but F2 is not (0 != 2), so B keeps its entry and F1 plus all of B's input
                // files are added. A model with no output files is excluded outright.
                if (ignoredFileIDList.Count == m.OutFiles.Count)
                {
                    ignoredList.Add(m.ID);
                }
                else
                {
                    foreach(uint i in ignoredFileIDList)
                    {
                        ignoredList.Add(i);
                    }

                    foreach(nmProjInfo.nmDataFileInfo df in m.InFiles)
                    {
                        ignoredList.Add(df.ID);
                    }
                }
            }

            return ignoredList;
        }

        /// <summary>
        /// Same exclusion rules as the parameter version, but matched on output file ID. A model is
        /// hidden when every output file equals idSrc, which in practice means a single output file
        /// that matches, or no output files at all.
        /// </summary>
        private HashSet<UInt32> CollectFileSourceIgnoredElemList(UInt32 idSrc)
        {
            HashSet<uint> ignoredList = new HashSet<uint>();

            foreach (nmProjInfo.nmModelInfo m in _projInfo.Models)
            {
                if (_mi.ID == m.ID)
                {
                    ignoredList.Add(m.ID);
                    continue;
                }

                List<uint> ignoredFileIDList = new List<uint>();
                foreach (nmProjInfo.nmDataFileInfo f in m.OutFiles)
                {
				    if (idSrc == f.ID) {
                        ignoredFileIDList.Add(f.ID);
                    }
                }

                if (ignoredFileIDList.Count == m.OutFiles.Count)
                {
                    ignoredList.Add(m.ID);
                }
                else
                {
                    foreach (uint i in ignoredFileIDList)
                    {
                        ignoredList.Add(i);
                    }

                    foreach (nmProjInfo.nmDataFileInfo df in m.InFiles)
                    {
                        ignoredList.Add(df.ID);
                    }
                }
            }

            return ignoredList;
        }

        /// <summary>
        /// Edits the source of a parameter transfer, or creates one when lvi is null. The new
        /// parameter gets a fresh project ID and the loop-back type, but it is only added to the
        /// model after the dialog returns OK with a non-zero RefID. Cancelling leaves the model
        /// untouched.
        /// </summary>
        private void EditParamSource(ListViewItem lvi) {
            nmProjInfo.nmFileParamInfo p = null != lvi ? (nmProjInfo.nmFileParamInfo)lvi.Tag : null;
            bool bNewParam = null == p;
            if (bNewParam) {
                p = new nmProjInfo.nmFileParamInfo();
                p.ID = _projInfo.IdNew();
                p.Type = nmProjInfo.nmFileParamType.ftLoopBackTransfer;
            }

            using (dlgParamTransferSelect dlg = new dlgParamTransferSelect(_projInfo, _mi,
                                                                           _mi.InFiles[0], p, _imgListMain,
                                                                           p.RefID, true, false, CollectParamSourceIgnoredElemList(p.RefID),
                                                                           true, false, true)) {
                if (DialogResult.OK != dlg.ShowDialog(this)) return;
                if (0 == dlg.RefID) return;

                p.RefID = dlg.RefID;
                dfRefNameSource.Text = _projInfo.ElemGetDisplayName(p.RefID, true);

                // A new transfer starts with destination 0. The map entry must exist before
                // lvTransfersItemsAdd runs, because that method reads it with the indexer.
                if (bNewParam) {
                    _projInfo.AddFileParam(_mi.InFiles[0], p);

                    _mi.LoopBackTransferParams.Add(p.ID, 0);
                }
            }

            if (bNewParam) {
                lvi = lvTransfersItemsAdd(p);
                lvi.Selected = true;
            }

            // For a new transfer lvi now points at the row just added; for an existing one, only
            // the source column is refreshed.
            lvi.SubItems[1].Text = lvParamDisplayName(p.RefID);

            ProjInfoChangedInternal();
        }

        /// <summary>
        /// File counterpart of EditParamSource: lvi null creates a data file with a fresh ID and no
        /// transfer file. It is only added to InFiles and LoopBackTransferFiles after the dialog
        /// returns OK with a file chosen.
        /// </summary>
        private void EditFileSource(ListViewItem lvi)
        {
            nmProjInfo.nmDataFileInfo f = null != lvi ? (nmProjInfo.nmDataFileInfo)lvi.Tag : null;
            bool bNewFile = null == f;
            if (bNewFile)
            {
                f = new nmProjInfo.nmDataFileInfo();
                f.ID = _projInfo.IdNew();
                f.nmdfiTransferFile = null;
            }

            // The dialog is preselected with the current transfer file ID, or 0 for a new entry.
            UInt32 idRefFile = null == f.nmdfiTransferFile ? 0 : f.nmdfiTransferFile.ID;

            using (dlgFileTransferSelect dlg = new dlgFileTransferSelect(_projInfo, _mi,
                                                                         idRefFile, _imgListMain,
                                                                         CollectFileSourceIgnoredElemList(idRefFile))) {

                dlg.TransferFileInfo = f.nmdfiTransferFile;
                if (DialogResult.OK != dlg.ShowDialog(this)) return;
                
                if (null == dlg.TransferFileInfo) return;

                f.nmdfiTransferFile = dlg.TransferFileInfo;
                // Loop-back file transfers always copy the whole file.
                f.nmdfiTransferFile.bCopyFullFile = true;
                dfRefNameSource.Text = f.nmdfiTransferFile.Name;

                if (bNewFile)
                {
                    _mi.InFiles.Add(f);

                    _mi.LoopBackTransferFiles.Add(f.ID, 0);
                }
            }

            if (bNewFile) {
                lvi = lvTransfersItemsAdd(f);
                lvi.Selected = true;
            }

            lvi.SubItems[1].Text = lvFileDisplayName(f.nmdfiTransferFile.ID);

            ProjInfoChangedInternal();
        }

        /// <summary>
        /// Picks the destination for a parameter transfer. The new ID is stored in
        /// LoopBackTransferParams before the 0 check, so choosing no destination still clears the
        /// mapping in the model. The row's destination columns are updated only when a non-zero ID
        /// was chosen.
        /// </summary>
        private void EditParamDestination(ListViewItem lvi)
        {
            nmProjInfo.nmFileParamInfo p = (nmProjInfo.nmFileParamInfo)lvi.Tag;

            UInt32 idDst = _mi.LoopBackTransferParams[p.ID];
            using (dlgParamTransferSelect dlg = new dlgParamTransferSelect(_projInfo, _mi, _mi.InFiles[0], p, _imgListMain,
                                                                    idDst, false, true,
                                                                    _projInfo.EditParamDestinationIgnoredElemList(p.ID, _mi),
                                                                    true, false, true))
            {
                if (DialogResult.OK != dlg.ShowDialog(this)) return;
                
                idDst = dlg.RefID;
                _mi.LoopBackTransferParams[p.ID] = idDst;

                if (0 == idDst) return;

                dfRefNameDestination.Text = _projInfo.ElemGetDisplayName(idDst, true);
            }

            lvSetLoopbackParamInfo(lvi, idDst);
        }

        /// <summary>
        /// File counterpart of EditParamDestination. The mapping is written only when the dialog
        /// returns OK and supplies a file; otherwise nothing changes.
        /// </summary>
        private void EditFileDestination(ListViewItem lvi)
        {
            nmProjInfo.nmDataFileInfo f = (nmProjInfo.nmDataFileInfo)lvi.Tag;

            UInt32 idDst = _mi.LoopBackTransferFiles[f.ID];
            using (dlgFileTransferSelect dlg = new dlgFileTransferSelect(_projInfo, _mi, idDst, _imgListMain,
                                                                        _projInfo.EditFileDestinationIgnoredElemList(f.ID, _mi)))
            {
                if (DialogResult.OK != dlg.ShowDialog(this)) return;

                if (null == dlg.TransferFileInfo) return;
                
                idDst = dlg.TransferFileInfo.ID;
                _mi.LoopBackTransferFiles[f.ID] = idDst;

                if (0 == idDst) return;

                dfRefNameDestination.Text = dlg.TransferFileInfo.Name;
            }

            lvSetLoopbackFileInfo(lvi, idDst);
        }
        
        /// <summary>
        /// Syncs the side panel with the selected row. With no selection, the source/destination
        /// controls are disabled and blanked. With a selection, the labels switch between the
        /// parameter and file wording, and the source and any non-zero destination names are shown.
        /// </summary>
        private void UpdateControlsBySelectedTransfer()
        {
            bool en = lvTransfers.SelectedItems.Count > 0;
            dfRefNameSource.Enabled = dfRefNameDestination.Enabled = pbDelete.Enabled = pbRefIdSource.Enabled = pbRefIdDestination.Enabled = pbRefIdDestinationClear.Enabled = en;
            if (en)
            {
                dfRefNameDestination.Text = "";
                
                if(lvTransfers.SelectedItems[0].Tag is nmProjInfo.nmDataFileInfo)
                {
                    lblParamSource.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblParamSource_Text2;
                    lblParamDestination.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblParamDestination_Text2;

                    nmProjInfo.nmDataFileInfo f = (nmProjInfo.nmDataFileInfo)lvTransfers.SelectedItems[0].Tag;
                    dfRefNameSource.Text = f.nmdfiTransferFile.Name;
                    // The ContainsKey guard lets a row without a map entry show an empty
                    // destination instead of throwing.
                    if (_mi.LoopBackTransferFiles.ContainsKey(f.ID)) {
                        nmProjInfo.nmModelInfo tmpMi;
                        UInt32 idDst = _mi.LoopBackTransferFiles[f.ID];
                        if (0 != idDst) {
                            var f1 = _projInfo.IdToDataFile(idDst, out tmpMi);
                            dfRefNameDestination.Text = f1.Name;
                        }
                    }
                } 
                else 
                {
                    lblParamSource.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblParamSource_Text1;
                    lblParamDestination.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblParamDestination_Text1;

                    var p = (nmProjInfo.nmFileParamInfo)lvTransfers.SelectedItems[0].Tag;
                    dfRefNameSource.Text = _projInfo.ElemGetDisplayName(p.RefID, true);
                    if (_mi.LoopBackTransferParams.ContainsKey(p.ID)) {
                        UInt32 idDst = _mi.LoopBackTransferParams[p.ID];
                        if (0 != idDst) {
                            dfRefNameDestination.Text = _projInfo.ElemGetDisplayName(idDst, false);
                        }
                    }
                }
            }
            else
            {
                dfRefNameSource.Text = dfRefNameDestination.Text = "";
            }

			// The source can be re-picked only while no destination is shown and a source exists,
			// e.g. source "[M1].x" with no link enables it, and adding a link disables it.
			pbRefIdSource.Enabled = (dfRefNameDestination.TextLength == 0 && dfRefNameSource.TextLength > 0);

            lvTransfers.Focus();
        }

        /// <summary>
        /// Asks the project helper whether a critical settings change may go ahead. If it may, and
        /// a PLM table dialog is open during a critical change, that dialog's current point is
        /// dropped before the project is refreshed. Returns false to cancel the caller's edit.
        /// </summary>
        private bool CheckBeforeChangeProjSettings(bool bCritical) {
            bool bDenyEdit = false;
            bool bFixAllowed = nmProjInfo.nmProjInfoHelper.CheckBeforeChangeProjSettings(_projInfo, true, bCritical, out bDenyEdit);

            if (bFixAllowed)
            {
                if (bCritical && null != plm.PlmTableDlg.ActiveDialog)
                {
				    plm.PlmTableDlg.ActiveDialog.DropCurrentPoint();
			    }

                ProjInfoChangedInternal();
            }

            return bFixAllowed;
        }

        /// <summary>
        /// Three checks in order, any of which aborts the deletion: confirm that formulas
        /// referencing this parameter may be affected, pass the project-change check, then confirm
        /// the deletion in an OK/Cancel prompt.
        /// </summary>
        private bool CheckBeforeParamDeleting(nmProjInfo.nmFileParamInfo p) {
            Hashtable ht = new Hashtable();
            ht.Add(p.ID, nmFrmlHelper.FindParamInFormulas(_projInfo, p));
            if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, _projInfo, ht))
                return false;

            if ( ! CheckBeforeChangeProjSettings(true))
                return false;

            DialogResult dlgRes = nmMessageBox.Show(this, String.Format(global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_DLg_ParamLinkDelete_Text, _projInfo.ParamGetName(p)), global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_DLg_LinkDelete_Caption,
                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (DialogResult.OK != dlgRes)
                return false;

            return true;
        }

        /// <summary>
        /// Same sequence as the parameter version, but it looks up every parameter of the file in
        /// formulas. It then names the transfer file when one is set, or the file itself otherwise,
        /// and only a Cancel result aborts.
        /// </summary>
        private bool CheckBeforeFileDeleting(nmProjInfo.nmDataFileInfo f)
        {
            if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, _projInfo, nmFrmlHelper.FindParamsInFormulas(_projInfo, f)))
                return false;

            if (!CheckBeforeChangeProjSettings(true))
                return false;

            DialogResult dlgRes = nmMessageBox.Show(this, String.Format(global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_DLg_LinkDelete_Caption, null != f.nmdfiTransferFile ? f.nmdfiTransferFile.Name : f.Name, null != f.nmdfiTransferFile ? f.nmdfiTransferFile.LocalPath : f.LocalPath), global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_DLg_LinkDelete_Caption,
                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (DialogResult.Cancel == dlgRes)
                return false;

            return true;
        }

        private bool CheckBeforeTransferDeleting(Object obj) {
            return obj is nmProjInfo.nmDataFileInfo ? CheckBeforeFileDeleting((nmProjInfo.nmDataFileInfo)obj) : CheckBeforeParamDeleting((nmProjInfo.nmFileParamInfo)obj);
        }

        /// <summary>
        /// Validates the condition text by evaluating it into the loop condition parameter, using
        /// the parameters built by FillLoopFormulaParams. Blank text or any exception puts a red
        /// message in lblMsg and hides the model list.
        /// </summary>
        private bool CheckConditionFormula() {
            string srcText = dfCondition.Text;
            if (String.IsNullOrWhiteSpace(srcText)) {
                lvMsg.Visible = false;
                lblMsg.ForeColor = Color.Red;
                lblMsg.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblMsg_Text4;
                return false;
            }

            try {
                Dictionary<string, nmShared.nmVariant> prams = _projInfo.FillLoopFormulaParams(_mi, _projInfo.SharedSynchronizedTask, null);
                _projInfo.FillInternalOutParam(_mi.LoopConditionParam, srcText, prams);
                return true;
            } catch (Exception ex) {
                lvMsg.Visible = false;
                lblMsg.ForeColor = Color.Red;
                lblMsg.Text = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Updates the status area, stopping at the first problem: an invalid formula (unless
        /// skipped), too few transfers, or no transfer with a destination. Otherwise it lists the
        /// models that CollectLoopModels places in the loop.
        /// </summary>
        private void ShowCurrentState(bool skipCheckConditionFormula = false) {
            if (!skipCheckConditionFormula) {
                if (!CheckConditionFormula()) return;
            }

            // The message appears only when both counts are below 2. For example, one parameter in
            // the first input file and no extra input files triggers it, while a single extra
            // input file (InFiles.Count == 2) does not.
            if (_mi.InFiles[0].Params.Count < 2 && _mi.InFiles.Count < 2)
            {
                lvMsg.Visible = false;
                lblMsg.ForeColor = Color.Red;
                lblMsg.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblMsg_Text1;
                return;
            }

            bool bItsALoop = false;
            if (false == bItsALoop)
            {
                // A loop exists once any transfer, parameter or file, has a non-zero destination.
                foreach (KeyValuePair<UInt32, UInt32> bp in _mi.LoopBackTransferParams)
                {
                    if (0 != bp.Value)
                    {
                        bItsALoop = true;
                        break;
                    }
                }
            }
            if (false == bItsALoop)
            {
                foreach (KeyValuePair<UInt32, UInt32> bf in _mi.LoopBackTransferFiles)
                {
                    if (0 != bf.Value)
                    {
                        bItsALoop = true;
                        break;
                    }
                }
            }

            if (!bItsALoop)
            {
                lvMsg.Visible = false;
                lblMsg.ForeColor = Color.Red;
                lblMsg.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblMsg_Text2;
                return;
            }

            // The header shows the number of collected models. Each row in lvMsg carries the
            // model's icon index and name, and its Tag holds the model.
            Dictionary<uint, nmProjInfo.nmModelInfo> mdList = _projInfo.CollectLoopModels(_mi);
            lblMsg.ForeColor = Color.Black;
            String cS = String.Format(global::nmMUI.nmMUISupportForm.nmProjSettings_lornetroLoopEditor_lblMsg_Text3, mdList.Count);
            lblMsg.Text = cS;

            lvMsg.Items.Clear();
            lvMsg.Visible = true;

            foreach (var m in mdList)
            {
                ListViewItem lvi = new ListViewItem();
                lvi.ImageIndex = m.Value.ModelImageIndex;
                lvi.SubItems.Add(m.Value.Name);
                lvi.Tag = m.Value;
                lvMsg.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Dispatches on the row's Tag type to the parameter or file source editor.
        /// </summary>
        private void ResetRefIdSource(ListViewItem lvi)
        {
            if (lvi.Tag is nmProjInfo.nmFileParamInfo)
            {
                EditParamSource(lvi);
            }
            else
            {
                EditFileSource(lvi);
            }
        }

        /// <summary>
        /// Dispatches on the row's Tag type to the file or parameter destination editor.
        /// </summary>
        private void ResetRefIdDestination(ListViewItem lvi)
        {
            if (lvi.Tag is nmProjInfo.nmDataFileInfo)
            {
                EditFileDestination(lvi);
            }
            else
            {
                EditParamDestination(lvi);
            }
        }

        /// <summary>
        /// Raised after each successful refresh in ProjInfoChangedInternal and, if the condition
        /// was edited, when the control loses focus.
        /// </summary>
        public event EventHandler ProjInfoChanged;
        private void FireProjInfoChanged()
        {
            if (null != ProjInfoChanged)
                ProjInfoChanged(this, new EventArgs());
        }

        /// <summary>
        /// Falls back to the first row when nothing is selected, then edits the source and
        /// refreshes the project.
        /// </summary>
        private void pbRefIdSource_Click(object sender, EventArgs e)
        {
            if (lvTransfers.SelectedItems.Count == 0) lvTransfers.Items[0].Selected = true;
            ResetRefIdSource(lvTransfers.SelectedItems[0]);
            ProjInfoChangedInternal();
        }

        /// <summary>
        /// After the destination edit, it repeats the rule from UpdateControlsBySelectedTransfer,
        /// so the source button locks as soon as a link is shown.
        /// </summary>
        private void pbRefIdDestination_Click(object sender, EventArgs e)
        {
            if (lvTransfers.SelectedItems.Count == 0) lvTransfers.Items[0].Selected = true;
            ResetRefIdDestination(lvTransfers.SelectedItems[0]);
            
            pbRefIdSource.Enabled = (dfRefNameDestination.TextLength == 0 && dfRefNameSource.TextLength > 0);

            ProjInfoChangedInternal();
        }

        /// <summary>
        /// Resets the selected transfer's destination to 0 in whichever map matches the row type.
        /// An ID of 0 blanks all three link columns the same way for both row kinds, so the file
        /// variant is used for both.
        /// </summary>
        private void pbRefIdDestinationClear_Click(object sender, EventArgs e)
        {
            if (lvTransfers.SelectedItems.Count == 0) lvTransfers.Items[0].Selected = true;
            ListViewItem lvi = lvTransfers.SelectedItems[0];

            if (lvi.Tag is nmProjInfo.nmDataFileInfo)
            {
                _mi.LoopBackTransferFiles[((nmProjInfo.nmDataFileInfo)lvi.Tag).ID] = 0;
            } else {
                _mi.LoopBackTransferParams[((nmProjInfo.nmFileParamInfo)lvi.Tag).ID] = 0;
            }
            dfRefNameDestination.Text = lvFileDisplayName(0);
            lvSetLoopbackFileInfo(lvi, 0);
            pbRefIdSource.Enabled = true;
            _projInfo.PATCH_SynchronizeLoop();

            ProjInfoChangedInternal();
        }

        /// <summary>
        /// Creates a new parameter transfer through the source dialog, then revalidates the status
        /// area.
        /// </summary>
        private void pbAddParam_Click(object sender, EventArgs e)
        {
            EditParamSource(null);
            lvTransfers.Focus();
            ShowCurrentState();
        }

        /// <summary>
        /// Creates a new file transfer through the source dialog, then revalidates the status area.
        /// </summary>
        private void pbAddFile_Click(object sender, EventArgs e)
        {
            EditFileSource(null);
            lvTransfers.Focus();
            ShowCurrentState();
        }

        /// <summary>
        /// Deletes the selected transfer after the confirmation checks. The neighbour is selected
        /// before the row is removed, so the selection moves to the previous row, or to the next
        /// one when the first row is deleted.
        /// </summary>
        private void pbDelete_Click(object sender, EventArgs e)
        {
            if (lvTransfers.SelectedItems.Count <= 0) return;
            if (lvTransfers.SelectedItems.Count == 0) lvTransfers.Items[0].Selected = true;

            int index = lvTransfers.SelectedIndices[0];
            ListViewItem lvi = lvTransfers.Items[index];
            object obj = lvi.Tag;

            if (!CheckBeforeTransferDeleting(obj)) return;

            if (index > 0)
            {
                lvTransfers.Items[index - 1].Selected = true;
            } else if( index < lvTransfers.Items.Count-1 )
            {
                lvTransfers.Items[index + 1].Selected = true;
            }

            // Removes the transfer by ID from its container and from its destination map, so no
            // dangling map entry remains.
            if(obj is nmProjInfo.nmDataFileInfo)
            {
                nmProjInfo.nmDataFileInfo f = (nmProjInfo.nmDataFileInfo)obj;
                _mi.InFiles.Remove(f.ID);
                _mi.LoopBackTransferFiles.Remove(f.ID);
            } else {
                nmProjInfo.nmFileParamInfo p = (nmProjInfo.nmFileParamInfo)obj;
                _mi.InFiles[0].Params.Remove(p.ID);
                _mi.LoopBackTransferParams.Remove(p.ID);
            }
            lvTransfers.Items.RemoveAt(index);

            // Reselects the first row if removing the item left nothing selected, which keeps the
            // side panel in sync.
            if (lvTransfers.SelectedItems.Count == 0 && lvTransfers.Items.Count > 0) lvTransfers.Items[0].Selected = true;
            lvTransfers.Focus();
            _projInfo.PATCH_SynchronizeLoop();

            ProjInfoChangedInternal();
        }

        private void lvTransfers_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlsBySelectedTransfer();
        }

        /// <summary>
        /// Does nothing until both the project and the model are set. Each edit is written straight
        /// into the condition parameter's predefined value. An actual change is only flagged here,
        /// and the ProjInfoChanged event waits until the control is left.
        /// </summary>
        private void dfCondition_TextChanged(object sender, EventArgs e)
        {
            if ((null == _projInfo) || (null == _mi)) return;
            var isChanged = ( _mi.LoopConditionParam.PredefinedValue != dfCondition.Text );
            _mi.LoopConditionParam.PredefinedValue = dfCondition.Text;
            if (isChanged) {
                _needInfoChangedOnExit = true;
            }

            if( ! CheckConditionFormula() ) return;

            // The formula was just checked, so the redraw skips checking it a second time.
            ShowCurrentState(true);
        }

        /// <summary>
        /// Asks for the storage file. With no previous path, the dialog starts in the project's
        /// folder and proposes the model name, or "LoopData.tab" if setting that name throws.
        /// Otherwise it starts from the previous path's folder and file name. The .tab extension is
        /// added when none is given.
        /// </summary>
        private void pbStoragePath_Click(object sender, EventArgs e)
        {
            string fpath = _mi.RunKeys;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.CheckPathExists = true;
                if (String.IsNullOrWhiteSpace(fpath))
                {
                    sfd.InitialDirectory = System.IO.Path.GetDirectoryName(_projInfo.ProjFilePath);
                    try {
                        sfd.FileName = _mi.Name;
                    }
                    catch {
                        sfd.FileName = "LoopData.tab";
                    }
                }
                else
                {
                    sfd.InitialDirectory = System.IO.Path.GetDirectoryName(fpath);
                    sfd.FileName = System.IO.Path.GetFileNameWithoutExtension(fpath);
                }
                sfd.AddExtension = true;
                sfd.DefaultExt = ".tab";
                sfd.Filter = "Таблица (*.tab;*.tsv;*.dsv)|*.tab;*.tsv;*.dsv|Все файлы (*.*)|*.*";
                sfd.FilterIndex = 1;
                if (sfd.ShowDialog(this) != DialogResult.OK) return;

                fpath = sfd.FileName;
            }

            // Compares against the displayed path (placeholder mapped to ""), so choosing the same
            // file again does not trigger a refresh.
            var isChanged = ( dfStoragePathText != fpath );
            dfStoragePathText = _mi.LoopStorageFile = fpath;
            pbStoragePathClear.Enabled = dfStoragePathText.Length > 0;

            if (isChanged) {
                ProjInfoChangedInternal();
            }
        }

        /// <summary>
        /// Clears the stored path and shows the placeholder; the project is refreshed only if a
        /// path was set before.
        /// </summary>
        private void pbStoragePathClear_Click(object sender, EventArgs e)
        {
            bool isChanged = dfStoragePathText.Length > 0;
            dfStoragePathText = _mi.LoopStorageFile = "";
            pbStoragePathClear.Enabled = false;

            if (isChanged) {
                ProjInfoChangedInternal();
            }
        }

        /// <summary>
        /// Delivers the deferred notification for condition edits.
        /// </summary>
        private void lornetroLoopEditor_Leave(object sender, EventArgs e) {
            if (_needInfoChangedOnExit)
                FireProjInfoChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the controls. The two ListViewGroup names set here are the keys that
        /// InitTextValuesiosoLoopEditor and both lvTransfersItemsAdd overloads look up. The six
        /// columns of lvTransfers fix the sub-item indices 0 to 5 that lvSetLoopbackInfo writes.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Параметры", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Файлы", System.Windows.Forms.HorizontalAlignment.Left);
            this.dfRefNameSource = new System.Windows.Forms.TextBox();
            this.pbRefIdSource = new System.Windows.Forms.Button();
            this.lvTransfers = new System.Windows.Forms.ListView();
            this.lvColHeader_Icon = new System.Windows.Forms.ColumnHeader();
            this.lvColHeader_Source = new System.Windows.Forms.ColumnHeader();
            this.lvColHeader_SourceID = new System.Windows.Forms.ColumnHeader();
            this.lvColHeader_Link = new System.Windows.Forms.ColumnHeader();
            this.lvColHeader_DestinationID = new System.Windows.Forms.ColumnHeader();
            this.lvColHeader_Destination = new System.Windows.Forms.ColumnHeader();
            this.pbAddParam = new System.Windows.Forms.Button();
            this.pbDelete = new System.Windows.Forms.Button();
            this.lblParamSource = new System.Windows.Forms.Label();
            this.lblParamDestination = new System.Windows.Forms.Label();
            this.dfRefNameDestination = new System.Windows.Forms.TextBox();
            this.pbRefIdDestination = new System.Windows.Forms.Button();
            this.lblLoopCondition = new System.Windows.Forms.Label();
            this.dfCondition = new System.Windows.Forms.TextBox();
            this.gbTransfers = new System.Windows.Forms.GroupBox();
            this.pbRefIdDestinationClear = new System.Windows.Forms.Button();
            this.pbAddFile = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.dfLoopInfo = new System.Windows.Forms.TextBox();
            this.dfStoragePath = new System.Windows.Forms.TextBox();
            this.lblStoragePath = new System.Windows.Forms.Label();
            this.pbStoragePath = new System.Windows.Forms.Button();
            this.pbStoragePathClear = new System.Windows.Forms.Button();
            this.lvMsg = new System.Windows.Forms.ListView();
            this.lvMsg_ColHeader_Icon = new System.Windows.Forms.ColumnHeader();
            this.lvMsg_ColHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.gbTransfers.SuspendLayout();
            this.SuspendLayout();
            // 
            // dfRefNameSource
            // 
            this.dfRefNameSource.Enabled = false;
            this.dfRefNameSource.Location = new System.Drawing.Point(804, 48);
            this.dfRefNameSource.Margin = new System.Windows.Forms.Padding(4);
            this.dfRefNameSource.Name = "dfRefNameSource";
            this.dfRefNameSource.ReadOnly = true;
            this.dfRefNameSource.Size = new System.Drawing.Size(309, 22);
            this.dfRefNameSource.TabIndex = 18;
            this.dfRefNameSource.TabStop = false;
            this.dfRefNameSource.Text = "dfRefNameSource";
            // 
            // pbRefIdSource
            // 
            this.pbRefIdSource.Location = new System.Drawing.Point(1116, 47);
            this.pbRefIdSource.Margin = new System.Windows.Forms.Padding(4);
            this.pbRefIdSource.Name = "pbRefIdSource";
            this.pbRefIdSource.Size = new System.Drawing.Size(32, 27);
            this.pbRefIdSource.TabIndex = 2;
            this.pbRefIdSource.Text = "...";
            this.pbRefIdSource.Click += new System.EventHandler(this.pbRefIdSource_Click);
            // 
            // lvTransfers
            // 
            this.lvTransfers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvColHeader_Icon,
            this.lvColHeader_Source,
            this.lvColHeader_SourceID,
            this.lvColHeader_Link,
            this.lvColHeader_DestinationID,
            this.lvColHeader_Destination});
            this.lvTransfers.FullRowSelect = true;
            this.lvTransfers.GridLines = true;
            listViewGroup1.Header = "Параметры";
            listViewGroup1.Name = "lvgTransfers_Params";
            listViewGroup2.Header = "Файлы";
            listViewGroup2.Name = "lvgTransfers_Files";
            this.lvTransfers.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.lvTransfers.HideSelection = false;
            this.lvTransfers.LabelWrap = false;
            this.lvTransfers.Location = new System.Drawing.Point(9, 26);
            this.lvTransfers.Margin = new System.Windows.Forms.Padding(4);
            this.lvTransfers.MultiSelect = false;
            this.lvTransfers.Name = "lvTransfers";
            this.lvTransfers.Size = new System.Drawing.Size(781, 319);
            this.lvTransfers.TabIndex = 1;
            this.lvTransfers.UseCompatibleStateImageBehavior = false;
            this.lvTransfers.View = System.Windows.Forms.View.Details;
            this.lvTransfers.SelectedIndexChanged += new System.EventHandler(this.lvTransfers_SelectedIndexChanged);
            // 
            // lvColHeader_Icon
            // 
            this.lvColHeader_Icon.Text = "";
            this.lvColHeader_Icon.Width = 22;
            // 
            // lvColHeader_Source
            // 
            this.lvColHeader_Source.Text = "Подключенные источники данных";
            this.lvColHeader_Source.Width = 236;
            // 
            // lvColHeader_SourceID
            // 
            this.lvColHeader_SourceID.Text = "ID";
            this.lvColHeader_SourceID.Width = 50;
            // 
            // lvColHeader_Link
            // 
            this.lvColHeader_Link.Text = "";
            this.lvColHeader_Link.Width = 34;
            // 
            // lvColHeader_DestinationID
            // 
            this.lvColHeader_DestinationID.Text = "ID";
            this.lvColHeader_DestinationID.Width = 50;
            // 
            // lvColHeader_Destination
            // 
            this.lvColHeader_Destination.Text = "Передать получателю";
            this.lvColHeader_Destination.Width = 255;
            // 
            // pbAddParam
            // 
            this.pbAddParam.Location = new System.Drawing.Point(9, 353);
            this.pbAddParam.Margin = new System.Windows.Forms.Padding(4);
            this.pbAddParam.Name = "pbAddParam";
            this.pbAddParam.Size = new System.Drawing.Size(181, 28);
            this.pbAddParam.TabIndex = 4;
            this.pbAddParam.Text = "Подключить параметр";
            this.pbAddParam.UseVisualStyleBackColor = true;
            this.pbAddParam.Click += new System.EventHandler(this.pbAddParam_Click);
            // 
            // pbDelete
            // 
            this.pbDelete.Location = new System.Drawing.Point(665, 353);
            this.pbDelete.Margin = new System.Windows.Forms.Padding(4);
            this.pbDelete.Name = "pbDelete";
            this.pbDelete.Size = new System.Drawing.Size(131, 28);
            this.pbDelete.TabIndex = 6;
            this.pbDelete.Text = "Удалить связь";
            this.pbDelete.UseVisualStyleBackColor = true;
            this.pbDelete.Click += new System.EventHandler(this.pbDelete_Click);
            // 
            // lblParamSource
            // 
            this.lblParamSource.AutoSize = true;
            this.lblParamSource.Location = new System.Drawing.Point(800, 28);
            this.lblParamSource.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblParamSource.Name = "lblParamSource";
            this.lblParamSource.Size = new System.Drawing.Size(145, 17);
            this.lblParamSource.TabIndex = 22;
            this.lblParamSource.Text = "Выходной параметр:";
            // 
            // lblParamDestination
            // 
            this.lblParamDestination.AutoSize = true;
            this.lblParamDestination.Location = new System.Drawing.Point(800, 95);
            this.lblParamDestination.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblParamDestination.Name = "lblParamDestination";
            this.lblParamDestination.Size = new System.Drawing.Size(221, 17);
            this.lblParamDestination.TabIndex = 25;
            this.lblParamDestination.Text = "Связать с входным параметром:";
            // 
            // dfRefNameDestination
            // 
            this.dfRefNameDestination.Enabled = false;
            this.dfRefNameDestination.Location = new System.Drawing.Point(804, 114);
            this.dfRefNameDestination.Margin = new System.Windows.Forms.Padding(4);
            this.dfRefNameDestination.Name = "dfRefNameDestination";
            this.dfRefNameDestination.ReadOnly = true;
            this.dfRefNameDestination.Size = new System.Drawing.Size(275, 22);
            this.dfRefNameDestination.TabIndex = 24;
            this.dfRefNameDestination.TabStop = false;
            this.dfRefNameDestination.Text = "dfRefNameDestination";
            // 
            // pbRefIdDestination
            // 
            this.pbRefIdDestination.Location = new System.Drawing.Point(1083, 113);
            this.pbRefIdDestination.Margin = new System.Windows.Forms.Padding(4);
            this.pbRefIdDestination.Name = "pbRefIdDestination";
            this.pbRefIdDestination.Size = new System.Drawing.Size(32, 27);
            this.pbRefIdDestination.TabIndex = 3;
            this.pbRefIdDestination.Text = "...";
            this.pbRefIdDestination.Click += new System.EventHandler(this.pbRefIdDestination_Click);
            // 
            // lblLoopCondition
            // 
            this.lblLoopCondition.AutoSize = true;
            this.lblLoopCondition.Location = new System.Drawing.Point(13, 0);
            this.lblLoopCondition.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLoopCondition.Name = "lblLoopCondition";
            this.lblLoopCondition.Size = new System.Drawing.Size(195, 17);
            this.lblLoopCondition.TabIndex = 26;
            this.lblLoopCondition.Text = "Условие выполнения цикла:";
            // 
            // dfCondition
            // 
            this.dfCondition.Location = new System.Drawing.Point(20, 26);
            this.dfCondition.Margin = new System.Windows.Forms.Padding(4);
            this.dfCondition.Multiline = true;
            this.dfCondition.Name = "dfCondition";
            this.dfCondition.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dfCondition.Size = new System.Drawing.Size(779, 43);
            this.dfCondition.TabIndex = 0;
            this.dfCondition.Text = "i +1 < 3";
            this.dfCondition.TextChanged += new System.EventHandler(this.dfCondition_TextChanged);
            // 
            // gbTransfers
            // 
            this.gbTransfers.Controls.Add(this.pbRefIdDestinationClear);
            this.gbTransfers.Controls.Add(this.pbAddFile);
            this.gbTransfers.Controls.Add(this.lvTransfers);
            this.gbTransfers.Controls.Add(this.pbAddParam);
            this.gbTransfers.Controls.Add(this.pbRefIdSource);
            this.gbTransfers.Controls.Add(this.dfRefNameDestination);
            this.gbTransfers.Controls.Add(this.dfRefNameSource);
            this.gbTransfers.Controls.Add(this.pbRefIdDestination);
            this.gbTransfers.Controls.Add(this.pbDelete);
            this.gbTransfers.Controls.Add(this.lblParamDestination);
            this.gbTransfers.Controls.Add(this.lblParamSource);
            this.gbTransfers.Location = new System.Drawing.Point(8, 118);
            this.gbTransfers.Margin = new System.Windows.Forms.Padding(4);
            this.gbTransfers.Name = "gbTransfers";
            this.gbTransfers.Padding = new System.Windows.Forms.Padding(4);
            this.gbTransfers.Size = new System.Drawing.Size(1156, 389);
            this.gbTransfers.TabIndex = 28;
            this.gbTransfers.TabStop = false;
            this.gbTransfers.Text = "Настроенные циклические связи:";
            // 
            // pbRefIdDestinationClear
            // 
            this.pbRefIdDestinationClear.Image = global::nmProjSettings.Properties.Resources.DeleteHS;
            this.pbRefIdDestinationClear.Location = new System.Drawing.Point(1116, 113);
            this.pbRefIdDestinationClear.Margin = new System.Windows.Forms.Padding(4);
            this.pbRefIdDestinationClear.Name = "pbRefIdDestinationClear";
            this.pbRefIdDestinationClear.Size = new System.Drawing.Size(32, 27);
            this.pbRefIdDestinationClear.TabIndex = 35;
            this.pbRefIdDestinationClear.Click += new System.EventHandler(this.pbRefIdDestinationClear_Click);
            // 
            // pbAddFile
            // 
            this.pbAddFile.Location = new System.Drawing.Point(199, 353);
            this.pbAddFile.Margin = new System.Windows.Forms.Padding(4);
            this.pbAddFile.Name = "pbAddFile";
            this.pbAddFile.Size = new System.Drawing.Size(172, 28);
            this.pbAddFile.TabIndex = 5;
            this.pbAddFile.Text = "Подключить файл";
            this.pbAddFile.UseVisualStyleBackColor = true;
            this.pbAddFile.Click += new System.EventHandler(this.pbAddFile_Click);
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Location = new System.Drawing.Point(13, 524);
            this.lblMsg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(48, 17);
            this.lblMsg.TabIndex = 29;
            this.lblMsg.Text = "lblMsg";
            // 
            // dfLoopInfo
            // 
            this.dfLoopInfo.Location = new System.Drawing.Point(812, 26);
            this.dfLoopInfo.Margin = new System.Windows.Forms.Padding(4);
            this.dfLoopInfo.Multiline = true;
            this.dfLoopInfo.Name = "dfLoopInfo";
            this.dfLoopInfo.ReadOnly = true;
            this.dfLoopInfo.Size = new System.Drawing.Size(351, 43);
            this.dfLoopInfo.TabIndex = 30;
            this.dfLoopInfo.TabStop = false;
            this.dfLoopInfo.Text = "Итератор цикла: {0}\r\nВ условии цикла: i";
            this.dfLoopInfo.WordWrap = false;
            // 
            // dfStoragePath
            // 
            this.dfStoragePath.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.dfStoragePath.ForeColor = System.Drawing.SystemColors.GrayText;
            this.dfStoragePath.Location = new System.Drawing.Point(353, 85);
            this.dfStoragePath.Margin = new System.Windows.Forms.Padding(4);
            this.dfStoragePath.Name = "dfStoragePath";
            this.dfStoragePath.ReadOnly = true;
            this.dfStoragePath.Size = new System.Drawing.Size(733, 22);
            this.dfStoragePath.TabIndex = 31;
            this.dfStoragePath.Text = "dfStoragePath";
            // 
            // lblStoragePath
            // 
            this.lblStoragePath.AutoSize = true;
            this.lblStoragePath.Location = new System.Drawing.Point(16, 90);
            this.lblStoragePath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStoragePath.Name = "lblStoragePath";
            this.lblStoragePath.Size = new System.Drawing.Size(322, 17);
            this.lblStoragePath.TabIndex = 32;
            this.lblStoragePath.Text = "Сохранять промежуточные разультаты в файл:";
            // 
            // pbStoragePath
            // 
            this.pbStoragePath.Location = new System.Drawing.Point(1091, 84);
            this.pbStoragePath.Margin = new System.Windows.Forms.Padding(4);
            this.pbStoragePath.Name = "pbStoragePath";
            this.pbStoragePath.Size = new System.Drawing.Size(32, 27);
            this.pbStoragePath.TabIndex = 26;
            this.pbStoragePath.Text = "...";
            this.pbStoragePath.Click += new System.EventHandler(this.pbStoragePath_Click);
            // 
            // pbStoragePathClear
            // 
            this.pbStoragePathClear.Image = global::nmProjSettings.Properties.Resources.DeleteHS;
            this.pbStoragePathClear.Location = new System.Drawing.Point(1124, 84);
            this.pbStoragePathClear.Margin = new System.Windows.Forms.Padding(4);
            this.pbStoragePathClear.Name = "pbStoragePathClear";
            this.pbStoragePathClear.Size = new System.Drawing.Size(32, 27);
            this.pbStoragePathClear.TabIndex = 33;
            this.pbStoragePathClear.Click += new System.EventHandler(this.pbStoragePathClear_Click);
            // 
            // lvMsg
            // 
            this.lvMsg.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lvMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvMsg.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvMsg_ColHeader_Icon,
            this.lvMsg_ColHeader_Name});
            this.lvMsg.FullRowSelect = true;
            this.lvMsg.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMsg.HideSelection = false;
            this.lvMsg.LabelWrap = false;
            this.lvMsg.Location = new System.Drawing.Point(17, 544);
            this.lvMsg.Margin = new System.Windows.Forms.Padding(4);
            this.lvMsg.MultiSelect = false;
            this.lvMsg.Name = "lvMsg";
            this.lvMsg.ShowGroups = false;
            this.lvMsg.Size = new System.Drawing.Size(783, 110);
            this.lvMsg.TabIndex = 34;
            this.lvMsg.UseCompatibleStateImageBehavior = false;
            this.lvMsg.View = System.Windows.Forms.View.Details;
            // 
            // lvMsg_ColHeader_Icon
            // 
            this.lvMsg_ColHeader_Icon.Text = "";
            this.lvMsg_ColHeader_Icon.Width = 22;
            // 
            // lvMsg_ColHeader_Name
            // 
            this.lvMsg_ColHeader_Name.Text = "Модель";
            this.lvMsg_ColHeader_Name.Width = 236;
            // 
            // lornetroLoopEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvMsg);
            this.Controls.Add(this.pbStoragePathClear);
            this.Controls.Add(this.pbStoragePath);
            this.Controls.Add(this.dfStoragePath);
            this.Controls.Add(this.dfLoopInfo);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.gbTransfers);
            this.Controls.Add(this.dfCondition);
            this.Controls.Add(this.lblLoopCondition);
            this.Controls.Add(this.lblStoragePath);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "lornetroLoopEditor";
            this.Size = new System.Drawing.Size(1203, 674);
            this.Leave += new System.EventHandler(this.lornetroLoopEditor_Leave);
            this.gbTransfers.ResumeLayout(false);
            this.gbTransfers.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
