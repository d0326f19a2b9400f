using System.Windows.Forms;

using nmProjInfo;

namespace nmProjSettings.plugins
{
    /// <summary>
    /// The part the plug-in model editors share: the input and output parameters of the model's
    /// data files in two lists, one of which can be shown alone with a parameter selected.
    /// </summary>
    public class nmModelParamsListCtl : UserControl
    {
        protected nmProjInfoCls _projInfo;
        protected nmModelInfo _mi;
        protected readonly ListView lvIn = new ListView();
        protected readonly ListView lvOut = new ListView();
        private readonly SplitContainer _split = new SplitContainer();

        public nmModelParamsListCtl()
        {
            foreach (ListView lv in new[] { lvIn, lvOut })
            {
                lv.Dock = DockStyle.Fill;
                lv.View = View.Details;
                lv.FullRowSelect = true;
                lv.HideSelection = false;
                lv.Columns.Add("", 200);
                lv.Columns.Add("", 300);
            }
            lvIn.Columns[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text;
            lvOut.Columns[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;
            _split.Dock = DockStyle.Fill;
            _split.Orientation = Orientation.Horizontal;
            _split.Panel1.Controls.Add(lvIn);
            _split.Panel2.Controls.Add(lvOut);
            Controls.Add(_split);
        }

        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
        }

        public virtual void FillUI(nmModelInfo mi)
        {
            _mi = mi;
            Fill(lvIn, mi == null ? null : mi.InFiles);
            Fill(lvOut, mi == null ? null : mi.OutFiles);
        }

        /// <summary>Refills only when the model shown is another one.</summary>
        public void FillUIifNeed(nmModelInfo mi)
        {
            if (mi != _mi) FillUI(mi);
        }

        private static void Fill(ListView lv, nmDataFileInfoCln files)
        {
            lv.BeginUpdate();
            lv.Items.Clear();
            if (files != null)
                foreach (nmDataFileInfo f in files)
                    foreach (nmFileParamInfo p in f.Params)
                        lv.Items.Add(new ListViewItem(new[] { p.Name, p.Description ?? "" }) { Tag = p });
            lv.EndUpdate();
        }

        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            _split.Panel1Collapsed = false;
            _split.Panel2Collapsed = true;
            Select(lvIn, selectedParam);
        }

        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            _split.Panel2Collapsed = false;
            _split.Panel1Collapsed = true;
            Select(lvOut, selectedParam);
        }

        public void ShowAllUI()
        {
            _split.Panel1Collapsed = false;
            _split.Panel2Collapsed = false;
        }

        private static void Select(ListView lv, nmFileParamInfo p)
        {
            foreach (ListViewItem item in lv.Items)
                item.Selected = p != null && item.Tag == p;
        }
    }
}
