namespace nmWinControls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

	/// <summary>
	/// Button that is transparent to mouse hit-testing at run time, so clicks and hovers go to
	/// whatever lies beneath it.
	/// </summary>
	public class nmButton : Button
	{
        private System.ComponentModel.Container components;

		public nmButton()
		{
			InitializeComponent();
		}
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}

        protected override void WndProc(ref Message m)
        {
            // 0x0084 is WM_NCHITTEST; a result of -1 (HTTRANSPARENT) passes the hit to the window
            // underneath, and design mode keeps normal handling so the designer can still select
            // it.
            if(!this.DesignMode && 0x0084 == m.Msg)
            {
                m.Result = (IntPtr)(-1);
                return;
            }
            base.WndProc(ref m);
        }
		#endregion
	}
}
