using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using nmProjInfo;

namespace nmProjSettings
{
    /// <summary>
    /// The central table of iosoModelLinksCtl: the items of one model (its input and output
    /// parameters, or its input and output files) one per row, with a value column. The links
    /// panels on either side draw their triangles at the rows' middle heights (MiddleRowYPosition).
    /// Values typed into the table are kept in CachedValues by item ID.
    /// </summary>
    public class iosoModelDataTableCtl : UserControl
    {
        public enum Modes
        {
            Parameters = 0,
            Files = 1,
            In = 2,
            Out = 3,
            ComparisonTable = 4,
        }

        public enum SortDataObjects
        {
            Input,
            Output,
        }

        /// <summary>One row: the project element (parameter, file, array or model) in Tag.</summary>
        public class ItemData
        {
            public uint ID;
            public object Tag;
            public bool IsInput;
            public string StringID;
            public string Name;
            public string Formula;
            public object Value;

            public ItemData() { }

            public ItemData(uint id, string stringID, string name, string formula, object value, object tag)
            {
                ID = id; StringID = stringID; Name = name; Formula = formula; Value = value; Tag = tag;
            }

            public bool isProjParam { get { return Tag is nmFileParamInfo; } }
            public nmFileParamInfo asProjParam { get { return Tag as nmFileParamInfo; } }
            public bool isFile { get { return Tag is nmDataFileInfo; } }
            public nmDataFileInfo asFile { get { return Tag as nmDataFileInfo; } }
            public bool isArray { get { return Tag is nmArrayInfo; } }
            public bool isTaskSynParam { get { return Tag is nmSyntheticTaskParamInfo; } }

            public override string ToString()
            {
                if (Name != null) return Name;
                if (Tag is nmFileParamInfo) return ((nmFileParamInfo)Tag).Name;
                if (Tag is nmDataFileInfo) return ((nmDataFileInfo)Tag).Name;
                if (Tag is nmModelInfo) return ((nmModelInfo)Tag).Name;
                return Tag == null ? "" : Tag.ToString();
            }
        }

        public delegate bool EventHandlerLinkCreated(object sender, int idSrc, int idDst);
        public delegate bool EventHandlerLinkRemoved(object sender, int idSrc, int idDst);
        public delegate void EventHandlerCurrentItemChanged(object sender, int id);
        public delegate void EventHandlerValueEndEdit(object sender, ItemData item);
        public delegate bool EventHandlerModeChangeRequired(object sender, Modes newMode);

        public event EventHandlerLinkCreated LinkCreated;
        public event EventHandlerLinkRemoved LinkRemoved;
        public event EventHandlerCurrentItemChanged CurrentItemChanged;
        public event EventHandlerValueEndEdit ValueEndEdit;
        public event EventHandlerModeChangeRequired ModeChangeRequired;
        public event EventHandler ShowSafeFilesButtonPressed;
        public event EventHandler ShowTransferFilesButtonPressed;

        private readonly DataGridView _grid = new DataGridView();
        private readonly Label _caption = new Label();
        private readonly List<ItemData> _inputs = new List<ItemData>();
        private readonly List<ItemData> _outputs = new List<ItemData>();
        private readonly List<ItemData> _synthetics = new List<ItemData>();
        private Dictionary<uint, string> _conditions = new Dictionary<uint, string>();
        private Dictionary<uint, object> _cachedValues = new Dictionary<uint, object>();
        private bool _filling;

        public iosoModelDataTableCtl()
        {
            _caption.Dock = DockStyle.Top;
            _caption.Height = 22;
            _caption.ForeColor = Color.White;
            _caption.TextAlign = ContentAlignment.MiddleCenter;
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add("colName", "");
            _grid.Columns.Add("colValue", "");
            _grid.Columns.Add("colCondition", "");
            _grid.Columns[2].ReadOnly = true;
            _grid.Columns[2].Visible = false;
            _grid.Columns[0].ReadOnly = true;
            _grid.CurrentCellChanged += (s, e) => { if (!_filling && CurrentItemChanged != null) CurrentItemChanged(this, (int)CurrentItemId); };
            _grid.CellEndEdit += grid_CellEndEdit;
            _grid.Scroll += (s, e) => OnScroll(e);
            Controls.Add(_grid);
            Controls.Add(_caption);
        }

        #region Properties

        public nmProjInfoCls ProjInfo { get; set; }
        public nmModelInfo Model { get; private set; }
        public Modes Mode { get; private set; }
        public ImageList ImageList { get; set; }
        public HashSet<uint> HiddenItems { get; set; } = new HashSet<uint>();
        public int LeftHeaderOffset { get; set; }
        public Color NodeBackColor { get; set; }
        public Color CaptionBackColor { get { return _caption.BackColor; } set { _caption.BackColor = value; } }
        public bool ShowCaption { get { return _caption.Visible; } set { _caption.Visible = value; } }
        public bool ShowConditions { get; set; }
        public bool ShowConditionedItemsOnly { get; set; }
        public bool ShowModels { get; set; }
        public bool ShowNode { get; set; }
        public bool ShowSynthetics { get; set; }
        public bool ShowTools { get; set; }
        public bool ShowCurrentTaskParamInfo { get; set; }
        public bool ReadOnlyProjSettings { get; set; }
        public bool ReadOnlyTransfers { get; set; }
        public bool SetDefaultValues { get; set; }

        public bool ReadOnlyValues
        {
            get { return _grid.Columns[1].ReadOnly; }
            set { _grid.Columns[1].ReadOnly = value; }
        }

        public List<ItemData> Inputs { get { return _inputs; } }
        public List<ItemData> Outputs { get { return _outputs; } }
        public Dictionary<uint, object> CachedValues { get { return _cachedValues; } }

        public uint CurrentItemId
        {
            get
            {
                DataGridViewRow row = _grid.CurrentRow;
                return row != null && row.Tag is ItemData ? ((ItemData)row.Tag).ID : 0;
            }
            set
            {
                int i = RowIndex(value);
                if (i >= 0 && i < _grid.Rows.Count) _grid.CurrentCell = _grid.Rows[i].Cells[0];
            }
        }

        #endregion

        #region Data

        public void SetData(Modes mode, nmModelInfo m, bool clearCachedValues)
        {
            Mode = mode;
            Model = m;
            if (clearCachedValues) ClearCachedValues();
            _inputs.Clear();
            _outputs.Clear();
            _synthetics.Clear();
            if (m != null)
            {
                if (Modes.Files == mode)
                {
                    foreach (nmDataFileInfo f in m.InFiles) Add(_inputs, f.ID, f, true);
                    foreach (nmDataFileInfo f in m.OutFiles) Add(_outputs, f.ID, f, false);
                }
                else
                {
                    if (Modes.Out != mode)
                        foreach (nmDataFileInfo f in m.InFiles)
                            foreach (nmFileParamInfo p in f.Params) Add(_inputs, p.ID, p, true);
                    if (Modes.In != mode)
                        foreach (nmDataFileInfo f in m.OutFiles)
                            foreach (nmFileParamInfo p in f.Params) Add(_outputs, p.ID, p, false);
                }
            }
            _caption.Text = m == null ? "" : m.Name;
            Fill();
        }

        /// <summary>
        /// The table of several models (ComparisonTable): the input and output parameters of each model,
        /// then the synthetic items; conditions (item ID, text) are shown with ShowConditions.
        /// </summary>
        public void SetData(Modes mode, nmModelInfo[] models, bool clearCachedValues, List<ItemData> synthetics, Dictionary<uint, string> conditions)
        {
            Mode = mode;
            Model = null;
            if (clearCachedValues) ClearCachedValues();
            _inputs.Clear();
            _outputs.Clear();
            foreach (nmModelInfo m in models ?? new nmModelInfo[0])
            {
                foreach (nmDataFileInfo f in m.InFiles)
                    foreach (nmFileParamInfo p in f.Params) Add(_inputs, p.ID, p, true);
                foreach (nmDataFileInfo f in m.OutFiles)
                    foreach (nmFileParamInfo p in f.Params) Add(_outputs, p.ID, p, false);
            }
            _caption.Text = "";
            SetData(mode, _inputs, _outputs, synthetics, conditions ?? new Dictionary<uint, string>());
        }

        /// <summary>Shows the given items; null conditions keep the current ones.</summary>
        public void SetData(Modes mode, List<ItemData> inputs, List<ItemData> outputs, List<ItemData> synthetics, Dictionary<uint, string> conditions)
        {
            Mode = mode;
            List<ItemData> ins = new List<ItemData>(inputs ?? new List<ItemData>());
            List<ItemData> outs = new List<ItemData>(outputs ?? new List<ItemData>());
            _inputs.Clear();
            _inputs.AddRange(ins);
            _outputs.Clear();
            _outputs.AddRange(outs);
            _synthetics.Clear();
            if (synthetics != null) _synthetics.AddRange(synthetics);
            if (conditions != null) _conditions = conditions;
            Fill();
        }

        public void SetConditions(Dictionary<uint, string> conditions)
        {
            _conditions = conditions ?? new Dictionary<uint, string>();
            Fill();
        }

        /// <summary>
        /// A protocol point of the values in the table, with the synthetic parameters of task computed
        /// from them; null when the values do not make a point.
        /// </summary>
        public nmProtocolPoint GetProtocolPoint(nmProjInfoCls projInfo, nmTaskInfo task, bool useDefaults, bool errorOnEmptyParams)
        {
            nmProtocolPoint point = projInfo.CreateProtocolPoint(new Dictionary<uint, object>(_cachedValues), useDefaults, null, true, true, errorOnEmptyParams);
            if (point != null && task != null)
                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(projInfo, task, point, true, true, false);
            return point;
        }

        private void Add(List<ItemData> list, uint id, object tag, bool isInput)
        {
            if (HiddenItems != null && HiddenItems.Contains(id)) return;
            list.Add(new ItemData { ID = id, Tag = tag, IsInput = isInput });
        }

        private void Fill()
        {
            _filling = true;
            try
            {
                _grid.Rows.Clear();
                _grid.Columns[2].Visible = ShowConditions;
                foreach (ItemData item in _inputs.Concat(_outputs).Concat(_synthetics))
                {
                    string condition;
                    _conditions.TryGetValue(item.ID, out condition);
                    int i = _grid.Rows.Add(item.ToString(), ValueText(item), condition);
                    _grid.Rows[i].Tag = item;
                    if (!item.IsInput) _grid.Rows[i].Cells[1].ReadOnly = true;
                }
            }
            finally { _filling = false; }
        }

        private string ValueText(ItemData item)
        {
            object v;
            if (_cachedValues != null && _cachedValues.TryGetValue(item.ID, out v) && v != null)
                return v.ToString();
            if (SetDefaultValues && item.isProjParam)
                return nmShared.nmConverter.DefaultToStringValue(item.asProjParam.defaultValue);
            return item.Value == null ? "" : item.Value.ToString();
        }

        public void ClearData()
        {
            Model = null;
            _inputs.Clear();
            _outputs.Clear();
            _synthetics.Clear();
            Fill();
        }

        public ItemData IdToItem(uint id)
        {
            return _inputs.Concat(_outputs).Concat(_synthetics).FirstOrDefault(i => i.ID == id);
        }

        public int RowIndex(uint id)
        {
            for (int i = 0; i < _grid.Rows.Count; i++)
                if (_grid.Rows[i].Tag is ItemData && ((ItemData)_grid.Rows[i].Tag).ID == id) return i;
            return -1;
        }

        /// <summary>The y (in this control) of the middle of a row; of the first row for an index out of range.</summary>
        public int MiddleRowYPosition(int rowIndex)
        {
            if (_grid.Rows.Count == 0) return _grid.Top + _grid.ColumnHeadersHeight / 2;
            rowIndex = Math.Max(0, Math.Min(rowIndex, _grid.Rows.Count - 1));
            Rectangle r = _grid.GetRowDisplayRectangle(rowIndex, false);
            if (r.Height == 0)
                return _grid.Top + _grid.ColumnHeadersHeight + rowIndex * _grid.RowTemplate.Height + _grid.RowTemplate.Height / 2;
            return _grid.Top + r.Top + r.Height / 2;
        }

        /// <summary>Puts the items with the given IDs first, in that order; null keeps the model's order.</summary>
        public void Sort(IEnumerable<uint> ids, SortDataObjects what)
        {
            List<ItemData> list = SortDataObjects.Input == what ? _inputs : _outputs;
            if (ids != null)
            {
                List<uint> order = ids.ToList();
                List<ItemData> sorted = list.OrderBy(i => { int k = order.IndexOf(i.ID); return k < 0 ? int.MaxValue : k; }).ToList();
                list.Clear();
                list.AddRange(sorted);
            }
            Fill();
        }

        public void EndEdit()
        {
            _grid.EndEdit();
        }

        #endregion

        #region Values

        public void SetCachedValue(uint id, object value, bool fillTransfers)
        {
            _cachedValues[id] = value;
            if (fillTransfers && ProjInfo != null)
                foreach (uint idDst in ProjInfo.CollectExistsTransferDestinations(id))
                    _cachedValues[idDst] = value;
            Fill();
        }

        public void SetCachedValues(Dictionary<uint, object> values, bool fillTransfers)
        {
            if (values == null) return;
            foreach (KeyValuePair<uint, object> kv in values)
                SetCachedValue(kv.Key, kv.Value, fillTransfers);
        }

        public void SetCachedValues(nmTmpProjInfo values, bool fillTransfers)
        {
            if (values != null) SetCachedValues(values.ToDictionary(), fillTransfers);
        }

        public void SetInputValues(List<object> values, bool fillTransfers)
        {
            SetValues(_inputs, values, fillTransfers);
        }

        public void SetOutputValues(List<object> values, bool fillTransfers)
        {
            SetValues(_outputs, values, fillTransfers);
        }

        private void SetValues(List<ItemData> items, List<object> values, bool fillTransfers)
        {
            if (values == null) return;
            for (int i = 0; i < items.Count && i < values.Count; i++)
                SetCachedValue(items[i].ID, values[i], fillTransfers);
        }

        public void ClearValues(bool clearCachedValues)
        {
            if (clearCachedValues) _cachedValues.Clear();
            foreach (DataGridViewRow row in _grid.Rows) row.Cells[1].Value = null;
        }

        public void ClearInputValues()
        {
            foreach (ItemData item in _inputs) _cachedValues.Remove(item.ID);
            Fill();
        }

        public void ClearOutputValues()
        {
            foreach (ItemData item in _outputs) _cachedValues.Remove(item.ID);
            Fill();
        }

        /// <summary>Forgets the output values of model idModel (and, with fillTransfers, of their transfer destinations).</summary>
        public void ClearOutputValues(uint idModel, bool fillTransfers)
        {
            nmModelInfo m = ProjInfo == null ? null : ProjInfo.IdToModel(idModel);
            if (m == null) return;
            foreach (nmDataFileInfo f in m.OutFiles)
                foreach (nmFileParamInfo p in f.Params)
                {
                    _cachedValues.Remove(p.ID);
                    if (fillTransfers)
                        foreach (uint idDst in ProjInfo.CollectExistsTransferDestinations(p.ID))
                            _cachedValues.Remove(idDst);
                }
            Fill();
        }

        public void ClearCachedValues()
        {
            _cachedValues.Clear();
        }

        private void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !(_grid.Rows[e.RowIndex].Tag is ItemData)) return;
            ItemData item = (ItemData)_grid.Rows[e.RowIndex].Tag;
            object value = _grid.Rows[e.RowIndex].Cells[1].Value;
            double d;
            if (value is string && double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                value = d;
            if (value == null) _cachedValues.Remove(item.ID); else _cachedValues[item.ID] = value;
            item.Value = value;
            if (ValueEndEdit != null) ValueEndEdit(this, item);
        }

        #endregion
    }
}
