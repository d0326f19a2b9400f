using System;
using System.ComponentModel;
using System.Windows.Forms;
using nmShared;

namespace nmWinControls
{
	/// <summary>
	/// Summary description for nmButton.
	/// </summary>
	public class nmButton : System.Windows.Forms.Button
	{
		/// <summary>
		/// WM_NCHITTEST is the hit-test message. Answering -1 (HTTRANSPARENT) makes the button
		/// transparent to the mouse, so clicks go to the window beneath in the same thread.
		/// </summary>
		private const int WM_NCHITTEST = 0x84;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public nmButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

        protected override void WndProc(ref Message m)
        {
            // Suppressed only when DesignModeLORNETRO reports false. In the designer the base
            // handling keeps the button selectable.
            if (WM_NCHITTEST == m.Msg && !ControlDesignModeExtensions.DesignModeLORNETRO(this))
            {
                m.Result = new IntPtr(-1);
            }
            else
            {
                base.WndProc(ref m);
            }
        }
		#endregion
    }
}
