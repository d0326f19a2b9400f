// Written for SelteRex (the data source dialog opens it and no part holds it): the models of a project as a
// check list; the checked ones are the models whose parameters make the source data.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;

namespace SelteRex
{
    public class dlgSelectSrcIosoModels : Form
    {
        readonly CheckedListBox lstModels = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        nmProjInfoCls _projInfo;
        nmModelInfo[] _checkedModels;

        public dlgSelectSrcIosoModels()
        {
            ClientSize = new Size(320, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            pnlButtons.Controls.AddRange(new Control[] { pbCancel, pbOk });
            Controls.Add(lstModels);
            Controls.Add(pnlButtons);
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK) return;
                var list = new List<nmModelInfo>();
                foreach (var item in lstModels.CheckedItems) list.Add((nmModelInfo)item);
                _checkedModels = list.ToArray();
            };
        }

        public nmProjInfoCls ProjInfo
        {
            get { return _projInfo; }
            set { _projInfo = value; Fill(); }
        }

        /// <summary>The checked models; null checks all of them.</summary>
        public nmModelInfo[] CheckedModels
        {
            get { return _checkedModels; }
            set { _checkedModels = value; Fill(); }
        }

        void Fill()
        {
            lstModels.Items.Clear();
            if (_projInfo == null) return;
            lstModels.DisplayMember = "Name";
            foreach (nmModelInfo model in _projInfo.Models)
                lstModels.Items.Add(model, _checkedModels == null || System.Array.IndexOf(_checkedModels, model) >= 0);
        }
    }
}
