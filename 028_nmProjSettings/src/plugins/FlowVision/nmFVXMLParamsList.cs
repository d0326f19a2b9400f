using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using nmProjInfo;

namespace nmProjSettings.plugins.FlowVision
{
    /// <summary>
    /// The parameters of one FlowVision XML data file: the elements of the file's template that
    /// carry a name attribute are listed; checking one adds it to the data file as a parameter (its
    /// XPath kept in the parameter's predefined value), unchecking removes it. The Before events
    /// may refuse a change.
    /// </summary>
    public class nmFVXMLParamsList : UserControl
    {
        public event BeforeAddParamEventHandler hBeforeAddParam;
        public event AfterAddParamEventHandler hAfterAddParam;
        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        public event BeforeAddParamsEventHandler hBeforeAddParams;
        public event AfterAddParamsEventHandler hAfterAddParams;
        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;

        private readonly Label _header = new Label();
        private readonly ListView _list = new ListView();
        private nmProjInfoCls _projInfo;
        private nmModelInfo _mi;
        private nmDataFileInfo _dfi;
        private bool _filling;

        public nmFVXMLParamsList()
        {
            _header.Dock = DockStyle.Top;
            _header.Height = 20;
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.CheckBoxes = true;
            _list.FullRowSelect = true;
            _list.Columns.Add("", 220);
            _list.Columns.Add("XPath", 400);
            _list.ItemChecked += list_ItemChecked;
            Controls.Add(_list);
            Controls.Add(_header);
        }

        public string SetHeaderText
        {
            get { return _header.Text; }
            set { _header.Text = value; }
        }

        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
        }

        public void FillUI(nmModelInfo mi, nmDataFileInfo nmdfi, nmFileParamInfo selectedParam)
        {
            _mi = mi;
            _dfi = nmdfi;
            _filling = true;
            try
            {
                _list.BeginUpdate();
                _list.Items.Clear();
                if (nmdfi != null)
                    foreach (KeyValuePair<string, string> p in FindParams(nmdfi.FileTempate))
                    {
                        ListViewItem item = new ListViewItem(new[] { p.Key, p.Value });
                        item.Tag = p.Value;
                        item.Checked = Find(p.Value) != null;
                        _list.Items.Add(item);
                    }
                _list.EndUpdate();
            }
            finally { _filling = false; }
            SelectParam(selectedParam);
        }

        public void SelectParam(nmFileParamInfo selectedParam)
        {
            foreach (ListViewItem item in _list.Items)
                item.Selected = selectedParam != null && (string)item.Tag == selectedParam.PredefinedValue;
        }

        /// <summary>Name and XPath of each element of the XML text that has a name attribute.</summary>
        public static List<KeyValuePair<string, string>> FindParams(string sFileText)
        {
            List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(sFileText)) return found;
            XmlDocument doc = new XmlDocument();
            try { doc.LoadXml(sFileText); }
            catch (XmlException) { return found; }
            foreach (XmlElement e in doc.SelectNodes("//*[@name or @Name]"))
            {
                string name = e.HasAttribute("name") ? e.GetAttribute("name") : e.GetAttribute("Name");
                found.Add(new KeyValuePair<string, string>(name, XPathOf(e)));
            }
            return found;
        }

        private static string XPathOf(XmlElement e)
        {
            string path = "";
            for (XmlNode n = e; n is XmlElement; n = n.ParentNode)
            {
                int index = 1;
                for (XmlNode s = n.PreviousSibling; s != null; s = s.PreviousSibling)
                    if (s.Name == n.Name) index++;
                path = "/" + n.Name + "[" + index + "]" + path;
            }
            return path;
        }

        private nmFileParamInfo Find(string xpath)
        {
            if (_dfi == null) return null;
            foreach (nmFileParamInfo p in _dfi.Params)
                if (p.PredefinedValue == xpath) return p;
            return null;
        }

        /// <summary>Adds every listed parameter that the data file does not have yet.</summary>
        public void AddAllParams()
        {
            if (_dfi == null) return;
            if (hBeforeAddParams != null && !hBeforeAddParams(_dfi)) return;
            foreach (ListViewItem item in _list.Items) item.Checked = true;
            if (hAfterAddParams != null) hAfterAddParams(_dfi);
        }

        private void list_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_filling || _dfi == null) return;
            string xpath = (string)e.Item.Tag;
            nmFileParamInfo p = Find(xpath);
            if (e.Item.Checked && p == null)
            {
                p = new nmFileParamInfo();
                p.Name = e.Item.Text;
                p.PredefinedValue = xpath;
                p.Type = _mi != null && _mi.OutFiles.IndexOf(_dfi) >= 0 ? nmFileParamType.Refer : nmFileParamType.Variable;
                if (hBeforeAddParam != null && !hBeforeAddParam(_dfi, p)) { _filling = true; e.Item.Checked = false; _filling = false; return; }
                _dfi.Params.Add(p);
                if (hAfterAddParam != null) hAfterAddParam(_dfi, p);
            }
            else if (!e.Item.Checked && p != null)
            {
                if (hBeforeRemoveParam != null && !hBeforeRemoveParam(_dfi, p)) { _filling = true; e.Item.Checked = true; _filling = false; return; }
                _dfi.Params.Remove(p);
                if (hAfterRemoveParam != null) hAfterRemoveParam(_dfi, p, false);
            }
        }
    }
}
