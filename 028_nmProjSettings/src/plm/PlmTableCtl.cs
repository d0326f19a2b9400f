using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using nmProjInfo;

namespace nmProjSettings.plm
{
    /// <summary>
    /// The table of PlmTableDlg: one row per PLM parameter (name, limits, the linked project
    /// parameter and, with a current point, its value there). The links, the disabled and the
    /// favorite parameters are kept in the project's ExProperties as JSON.
    /// </summary>
    public class PlmTableCtl : UserControl
    {
        public delegate void PlmCurrentRowChangedEventHandler(object sender, PlmParamLink link);
        public delegate void PlmCurrentPointUpdatedEventHandler(object sender, iosoProjectDataPoint currentPoint);
        public delegate Bitmap QueryProjChartImageEventHandler(object sender);
        public delegate bool NeedSaveProjectEventHandler(object sender, string message);

        public event EventHandler PlmRowDoubleClick;
        public event PlmCurrentRowChangedEventHandler PlmCurrentRowChanged;
        public event PlmCurrentPointUpdatedEventHandler CurrentPointUpdated;
        public event QueryProjChartImageEventHandler QueryProjChartImage;
        public event NeedSaveProjectEventHandler NeedSaveProject;

        private readonly DataGridView _grid = new DataGridView();
        private PlmParamLinkList _links = new PlmParamLinkList();
        private iosoProjectDataPoint _currentPoint;
        private bool _onlyEnabled, _onlyFavorited;

        public PlmTableCtl()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add("colName", "PLM");
            _grid.Columns.Add("colMin", "Min");
            _grid.Columns.Add("colMax", "Max");
            _grid.Columns.Add("colParam", "IOSO");
            _grid.Columns.Add("colValue", "");
            _grid.CurrentCellChanged += (s, e) => { if (PlmCurrentRowChanged != null) PlmCurrentRowChanged(this, PlmCurrentParamLink); };
            _grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && PlmRowDoubleClick != null) PlmRowDoubleClick(this, EventArgs.Empty); };
            Controls.Add(_grid);
        }

        public nmProjInfoCls ProjInfo { get; set; }
        public PlmTableModes Mode { get; set; }
        public ImageList ImageList { get; set; }
        public Color IosoPlmPartColor { get; set; } = Color.SteelBlue;
        public bool TryGenerateDefaultCurrentPointIfNull { get; set; }
        public HashSet<int> PlmDisabledParams { get; private set; } = new HashSet<int>();
        public HashSet<int> PlmFavoriteParams { get; set; } = new HashSet<int>();

        public bool ReadOnly
        {
            get { return _grid.ReadOnly; }
            set { _grid.ReadOnly = value; }
        }

        public bool PlmOnlyEnabledParamsVisible
        {
            get { return _onlyEnabled; }
            set { _onlyEnabled = value; Fill(); }
        }

        public bool PlmOnlyFavoritedParamsVisible
        {
            get { return _onlyFavorited; }
            set { _onlyFavorited = value; Fill(); }
        }

        public PlmParamLinkList PlmParamLinks { get { return _links; } }

        public List<PlmParameter> PlmParams
        {
            get { return _links.GetPlmParams(); }
            set { SetData(value); }
        }

        public PlmParamLink PlmCurrentParamLink
        {
            get { return _grid.CurrentRow == null ? null : _grid.CurrentRow.Tag as PlmParamLink; }
        }

        public PlmParameter PlmCurrentParam
        {
            get { PlmParamLink link = PlmCurrentParamLink; return link == null ? null : link.PlmParam; }
        }

        public iosoProjectDataPoint CurrentPoint
        {
            get { return _currentPoint; }
            set { _currentPoint = value; UpdateCurrentPoint(); }
        }

        public void SetData(PlmParamLinkList plmParamLinks, HashSet<int> plmDisabledParams = null, HashSet<int> pmlFavoriteParams = null)
        {
            _links = plmParamLinks ?? new PlmParamLinkList();
            PlmDisabledParams = plmDisabledParams ?? new HashSet<int>();
            PlmFavoriteParams = pmlFavoriteParams ?? new HashSet<int>();
            Fill();
        }

        public void SetData(List<PlmParameter> plmParams, bool isSharedPlmParams = false, HashSet<int> plmDisabledParams = null, HashSet<int> pmlFavoriteParams = null)
        {
            SetData(new PlmParamLinkList(plmParams ?? new List<PlmParameter>()), plmDisabledParams, pmlFavoriteParams);
        }

        /// <summary>Shows the values of the linked project parameters when there is a current point (a default point when none is set and TryGenerateDefaultCurrentPointIfNull).</summary>
        public void UpdateCurrentPoint()
        {
            if (_currentPoint == null && TryGenerateDefaultCurrentPointIfNull && ProjInfo != null)
                _currentPoint = iosoProjectDataPoint.GenerateDefaultDataPoint(ProjInfo);
            foreach (DataGridViewRow row in _grid.Rows)
            {
                PlmParamLink link = row.Tag as PlmParamLink;
                object value = null;
                if (link != null && link.IosoParam != null && _currentPoint != null)
                    value = link.IosoParam.defaultValue;
                row.Cells[4].Value = value;
            }
            if (CurrentPointUpdated != null) CurrentPointUpdated(this, _currentPoint);
        }

        private void Fill()
        {
            _grid.Rows.Clear();
            foreach (PlmParamLink link in _links)
            {
                if (link.PlmParam == null) continue;
                if (_onlyEnabled && PlmDisabledParams.Contains(link.PlmParam.ID)) continue;
                if (_onlyFavorited && !PlmFavoriteParams.Contains(link.PlmParam.ID)) continue;
                int i = _grid.Rows.Add(link.PlmParam.Name,
                    link.PlmParam.MinValExists ? (object)link.PlmParam.MinVal : null,
                    link.PlmParam.MaxValExists ? (object)link.PlmParam.MaxVal : null,
                    link.IosoParam == null ? null : link.IosoParam.Name, null);
                _grid.Rows[i].Tag = link;
                if (PlmDisabledParams.Contains(link.PlmParam.ID)) _grid.Rows[i].DefaultCellStyle.ForeColor = SystemColors.GrayText;
            }
            UpdateCurrentPoint();
        }

        /// <summary>Reads the PLM parameters of file path (the universal exchange form, else the parameter list form).</summary>
        public List<PlmParameter> LoadPlm(PlmTypes type, string path, bool setData)
        {
            string json = File.ReadAllText(path);
            PlmParamLinkList links = new PlmParamLinkList();
            PlmUniData uni = PlmTypes.Universal == type ? PlmUniData.Load(json) : null;
            if (uni != null)
                links.LinksFromUniData(ProjInfo, uni);
            else
                links.PlmParamsFromJson(json);
            if (setData) SetData(links, PlmDisabledParams, PlmFavoriteParams);
            return links.GetPlmParams();
        }

        public void SavePlm(string path)
        {
            File.WriteAllText(path, _links.LinksToJson());
        }

        /// <summary>Writes the values of the linked parameters at the current point.</summary>
        public void SavePlmRet(string path)
        {
            PlmUniDataRet ret = new PlmUniDataRet();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                PlmParamLink link = row.Tag as PlmParamLink;
                if (link == null) continue;
                ret.Params.Add(new PlmUniParamRet(link.PlmParam.ID, PlmParameter.ToDouble(row.Cells[4].Value)));
            }
            File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(ret, Newtonsoft.Json.Formatting.Indented));
        }

        public void LoadFromProjInfo()
        {
            if (ProjInfo == null) return;
            string json;
            PlmParamLinkList links = new PlmParamLinkList();
            if (ProjInfo.ExProperties.TryGetValue(nmProjInfoCls.ExPropertyNames.PlmParamLinks, out json) && !string.IsNullOrEmpty(json))
                links.FromJson(ProjInfo, json);
            HashSet<int> favorites = new HashSet<int>();
            if (ProjInfo.ExProperties.TryGetValue(nmProjInfoCls.ExPropertyNames.PlmFavoriteParams, out json) && !string.IsNullOrEmpty(json))
                favorites = Newtonsoft.Json.JsonConvert.DeserializeObject<HashSet<int>>(json);
            SetData(links, PlmDisabledParams, favorites);
        }

        public void SaveToProjInfo()
        {
            if (ProjInfo == null) return;
            ProjInfo.ExProperties[nmProjInfoCls.ExPropertyNames.PlmParamLinks] = _links.ToJson();
            ProjInfo.ExProperties[nmProjInfoCls.ExPropertyNames.PlmFavoriteParams] = Newtonsoft.Json.JsonConvert.SerializeObject(PlmFavoriteParams);
            if (NeedSaveProject != null) NeedSaveProject(this, null);
        }
    }
}
