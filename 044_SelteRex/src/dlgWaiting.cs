// Written for SelteRex (the model build runs in it and no part holds it; 039 holds its caption): a small
// "waiting" window that, once shown, runs its Start handlers and closes.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelteRex
{
    public class dlgWaiting : Form
    {
        public event EventHandler Start;

        public dlgWaiting()
        {
            Text = nmMUI.nmMUISupport.Approximator.dlgWaiting.Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 60);
            Controls.Add(new Label { Text = Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();
            try
            {
                if (Start != null) Start(this, EventArgs.Empty);
            }
            finally
            {
                Close();
            }
        }
    }
}
