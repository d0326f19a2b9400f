using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using nmProjInfo;
using nmSharedConst;

namespace nmProjSettings.plugins.PYTHON
{
    /// <summary>
    /// The editor of a Python model: the script (kept in the model's custom property
    /// csPythonSourceCode, or in the file csPythonSourceFileName for an external script) above the
    /// model's input and output parameters. Editing the script changes the project.
    /// </summary>
    public class nmPythonEditor : nmModelParamsListCtl
    {
        public event CheckBeforeChangeProjSettings hCheckBeforeChangeProjSettings;
        public event EventHandler ProjInfoChanged;
        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        public event AfterAddPythonParamEventHandler hAfterAddPythonParam;
        public event OnParamSelectEventHandler hOnParamSelect;
        public delegate void ParamValueChangedHandler(object sender, nmFileParamInfo fi, object newVal);
        // What nmProjSettingsAuto.PythonEditorValues.cs subscribes to: an input's value set in the editor, and the end of
        // a calculation of the script in the editor. This editor has neither, so neither is raised yet.
        public event ParamValueChangedHandler ParamValueChanged;
        public event EventHandler AfterCalculation;

        private readonly ScintillaNET.Scintilla _source = new ScintillaNET.Scintilla();
        private bool _external;
        private bool _filling;

        public nmPythonEditor()
        {
            _source.Dock = DockStyle.Top;
            _source.Height = 300;
            _source.TextChanged += source_TextChanged;
            Controls.Add(_source);
            lvIn.SelectedIndexChanged += (s, e) => RaiseParamSelect(lvIn);
            lvOut.SelectedIndexChanged += (s, e) => RaiseParamSelect(lvOut);
        }

        public uint GetModelID()
        {
            return _mi == null ? 0 : _mi.ID;
        }

        public void FillUI(nmModelInfo mi, bool bExternalPython)
        {
            _external = bExternalPython;
            base.FillUI(mi);
            _filling = true;
            try { _source.Text = mi == null ? "" : SourceOf(mi, bExternalPython); }
            finally { _filling = false; }
        }

        public void FillUIifNeed(nmModelInfo mi, bool bExternalPython)
        {
            if (mi != _mi || bExternalPython != _external) FillUI(mi, bExternalPython);
        }

        public void UpdateUI()
        {
            FillUI(_mi, _external);
        }

        private static string SourceOf(nmModelInfo mi, bool external)
        {
            nmModelInfo.CustomProperty cp;
            if (external)
                return mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out cp) && File.Exists(cp.value)
                    ? File.ReadAllText(cp.value, Encoding.UTF8) : "";
            return mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceCode, out cp) ? cp.value : "";
        }

        /// <summary>Makes path the model's script file, writing the model's script there (an empty file when it has none).</summary>
        public void CreateSource(string path, nmModelInfo mi, bool bOverwrite = true, bool bSetExternal = true)
        {
            if (bOverwrite || !File.Exists(path))
                File.WriteAllText(path, SourceOf(mi, false), Encoding.UTF8);
            if (bSetExternal) SetProperty(mi, nmCustomPropertiesNames.csPythonSourceFileName, path);
        }

        /// <summary>Reads the script of file path into the model.</summary>
        public void LoadSource(string path, nmModelInfo mi)
        {
            SetProperty(mi, nmCustomPropertiesNames.csPythonSourceCode, File.ReadAllText(path, Encoding.UTF8));
            SetProperty(mi, nmCustomPropertiesNames.csPythonSourceFileName, path);
        }

        private static void SetProperty(nmModelInfo mi, string name, string value)
        {
            nmModelInfo.CustomProperty cp;
            if (mi.CustomProperties.TryGetValue(name, out cp)) cp.value = value;
            else mi.CustomProperties[name] = new nmModelInfo.CustomProperty(false, value);
        }

        /// <summary>True when no model other than idModel uses the script file path.</summary>
        public static bool SearchSrcUsage(nmProjInfoCls projInfo, uint idModel, string path)
        {
            if (projInfo == null || string.IsNullOrEmpty(path)) return true;
            string full = Path.GetFullPath(path);
            foreach (nmModelInfo mi in projInfo.Models)
            {
                nmModelInfo.CustomProperty cp;
                if (mi.ID != idModel && mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out cp)
                    && !string.IsNullOrEmpty(cp.value) && string.Equals(Path.GetFullPath(cp.value), full, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        private void source_TextChanged(object sender, EventArgs e)
        {
            if (_filling || _mi == null) return;
            if (hCheckBeforeChangeProjSettings != null && !hCheckBeforeChangeProjSettings()) return;
            nmModelInfo.CustomProperty cp;
            if (_external && _mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out cp) && !string.IsNullOrEmpty(cp.value))
                File.WriteAllText(cp.value, _source.Text, Encoding.UTF8);
            else
                SetProperty(_mi, nmCustomPropertiesNames.csPythonSourceCode, _source.Text);
            if (ProjInfoChanged != null) ProjInfoChanged(this, EventArgs.Empty);
        }

        private void RaiseParamSelect(ListView lv)
        {
            if (hOnParamSelect != null && lv.SelectedItems.Count > 0)
                hOnParamSelect(lv.SelectedItems[0].Tag as nmFileParamInfo);
        }
    }
}
