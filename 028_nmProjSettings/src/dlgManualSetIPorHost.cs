/*
 * A small dialog that collects a host (IP address or host name) and a TCP port as plain text; the
 * two properties read and write the text boxes directly. OK starts disabled, and one TextChanged
 * handler attached to both boxes enables it only while both are non-empty.
 */
using System;
using System.Windows.Forms;

using nmMUI;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgManualSetIPorHost.
	/// </summary>
	public partial class dlgManualSetIPorHost : nmWinControls.nmForm
	{
		public dlgManualSetIPorHost()
		{
            InitializeComponent();
		}

        public string IPorHostName
        {
            get
            {
                return dfIPorHostName.Text;
            }
            set
            {
                dfIPorHostName.Text = value;
            }
        }

        /// <summary>
        /// Returned as raw text: the port box only caps input at five characters, so callers must
        /// parse and range-check it.
        /// </summary>
        public string PortValue
        {
            get
            {
                return dfPortValue.Text;
            }
            set
            {
                dfPortValue.Text = value;
            }
        }

        /// <summary>
        /// Example: host filled and port empty gives false, so OK stays disabled until a port is
        /// typed.
        /// </summary>
        private void dfIPorHostName_TextChanged(object sender, EventArgs e)
        {
            pbOk.Enabled = dfIPorHostName.Text.Length > 0 && dfPortValue.Text.Length > 0;
        }

        private void dlgManualSetIPorHost_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void pbOk_Click(object sender, EventArgs e)
        {
        }
	}
}
