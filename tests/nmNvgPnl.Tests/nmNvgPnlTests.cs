using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using nmSharedConst;
using Xunit;

namespace Tests
{
    public class nmNvgPnlTests
    {
        static void Click(Control bar, int x, int y)
        {
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        // The bar shows Project, Single calc (status, protocol), Parametric (status, protocol), Optimization
        // (task, status, protocol), Approximation; a click on Optimization/Status asks BeforeButtonClick and then
        // raises ButtonClick with its state; a refusal keeps the selection.
        [Fact]
        public void ClickRaisesButtonClickUnlessRefused()
        {
            Ui.Init();
            var form = new Form { Width = 300, Height = 600 };
            var pnl = new nmNvgPnl.nmNvgPnlCtl { Dock = DockStyle.Fill };
            form.Controls.Add(pnl);
            var clicked = new List<nmNvgState>();
            bool allow = true;
            pnl.ButtonClick += s => clicked.Add(s);
            pnl.BeforeButtonClick += s => allow;
            Ui.Show(form, () =>
            {
                Control bar = Ui.Find<Control>(pnl, c => c.Name == "navBarControl");
                Assert.False(pnl.GetVisibleState(nmNvgState.Archive));
                Click(bar, 60, 365);    // Optimization / Status
                Assert.Equal(new List<nmNvgState> { nmNvgState.EkSimuStatus }, clicked);
                Assert.Equal(nmNvgState.EkSimuStatus, pnl.GetSelectedID());

                allow = false;
                Click(bar, 60, 25);     // Project, refused
                Assert.Single(clicked);
                Assert.Equal(nmNvgState.EkSimuStatus, pnl.GetSelectedID());

                allow = true;
                pnl.SetEnableState(nmNvgState.Project, false);
                Click(bar, 60, 25);     // Project, disabled
                Assert.Single(clicked);
            });
        }
    }
}
