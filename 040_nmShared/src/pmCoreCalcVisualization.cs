/*
 * Shows calculation progress in a form: a text log at the top and, below a splitter, a list with
 * one row per core holding its name, a status text and a count of calculated points. Each public
 * method passes its arguments to the matching ...Safe method through Invoke, which runs it on the
 * form's thread and waits for it to finish. Rows are found by an exact match on the core name, and
 * a name with no row changes nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace nmShared
{
	/// <summary>
	/// Summary for pmCoreCalcVisualization.
	/// </summary>
	public class pmCoreCalcVisualization : System.Windows.Forms.Form
	{
        private System.Windows.Forms.TextBox tbVisualLog;
        private System.Windows.Forms.Splitter splitter;
        private ListView lvCoresStatus;
        private System.Windows.Forms.ColumnHeader chCoreName;
        private System.Windows.Forms.ColumnHeader chCoreStatus;
        private System.Windows.Forms.ColumnHeader chCoreIterStat;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Also used for AddCoreSafe and IncCoreCalcNumSafe, since each of them takes a single
        /// string.
        /// </summary>
        private delegate void AddTextDelegate(string sText);
        private delegate void SetStatusDelegate(string sCoreName, string sCoreStatus);
		public pmCoreCalcVisualization()
		{
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code

		public void AddText(string sText)
		{
            object[] pList = { sText };
            this.Invoke(new AddTextDelegate(AddTextSafe), pList);
		}

        private void AddTextSafe(string sText)
        {
            // Appends CRLF so each message takes its own line in the multiline box.
            tbVisualLog.Text += sText + "\r\n";            
        }

        private void AddCoreSafe(string sCoreName)
        {
            ListViewItem nitm = new ListViewItem(sCoreName);            
            nitm.SubItems.Add("wait");
            nitm.SubItems.Add("0");
            // Tag holds the point count as a boxed int, and IncCoreCalcNumSafe casts it back to
            // int.
            nitm.Tag = 0;
            lvCoresStatus.Items.Add(nitm);
        }

        private void SetCoreStatusSafe(string sCoreName, string sCoreStatus)
        {
            for (int i = 0; i < lvCoresStatus.Items.Count; i++)
            {
                ListViewItem itmItem = lvCoresStatus.Items[i];
                if (itmItem.Text == sCoreName)
                {
                    itmItem.SubItems[1].Text = sCoreStatus;
                    // Only the first row with this name is updated, so rows with duplicate names
                    // further down stay untouched.
                    break;
                }
            }
        }

        private void IncCoreCalcNumSafe(string sCoreName)
        {
            for (int i = 0; i < lvCoresStatus.Items.Count; i++)
            {
                ListViewItem itmItem = lvCoresStatus.Items[i];
                if (itmItem.Text == sCoreName)
                {
                    // For example, a Tag of 2 becomes 3, and the third column then shows "3".
                    itmItem.Tag = ((int)itmItem.Tag) + 1; 
                    itmItem.SubItems[2].Text = itmItem.Tag.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Touches the controls directly without Invoke; Clear wraps it for callers on other
        /// threads.
        /// </summary>
        public void ClearSafe() 
        {
            lvCoresStatus.Items.Clear();
            tbVisualLog.Text = "";
        }

        public void Clear()
        {
            this.Invoke(new MethodInvoker(ClearSafe));
        }

        public void AddCore(string sCoreName)
        {
            object[] pList = { sCoreName };
            this.Invoke(new AddTextDelegate(AddCoreSafe), pList);
        }

        public void SetCoreStatus(string sCoreName, string sCoreStatus)
        {
            object[] pList = { sCoreName, sCoreStatus };
            this.Invoke(new SetStatusDelegate(SetCoreStatusSafe), pList);
        }

        public void IncCoreCalcNum(string sCoreName)
        {
            object[] pList = { sCoreName };
            this.Invoke(new AddTextDelegate(IncCoreCalcNumSafe), pList);
        }

		
        private void InitializeComponent()
		{
            this.tbVisualLog = new System.Windows.Forms.TextBox();
            this.splitter = new System.Windows.Forms.Splitter();
            this.lvCoresStatus = new System.Windows.Forms.ListView();
            this.chCoreName = new System.Windows.Forms.ColumnHeader();
            this.chCoreStatus = new System.Windows.Forms.ColumnHeader();
            this.chCoreIterStat = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // tbVisualLog
            // 
            this.tbVisualLog.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbVisualLog.Location = new System.Drawing.Point(0, 0);
            this.tbVisualLog.Multiline = true;
            this.tbVisualLog.Name = "tbVisualLog";
            this.tbVisualLog.Size = new System.Drawing.Size(458, 216);
            this.tbVisualLog.TabIndex = 0;
            // 
            // splitter
            // 
            this.splitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter.Location = new System.Drawing.Point(0, 216);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(458, 11);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            // 
            // lvCoresStatus
            // 
            this.lvCoresStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCoreName,
            this.chCoreStatus,
            this.chCoreIterStat});
            this.lvCoresStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCoresStatus.Location = new System.Drawing.Point(0, 227);
            this.lvCoresStatus.Name = "lvCoresStatus";
            this.lvCoresStatus.Size = new System.Drawing.Size(458, 63);
            this.lvCoresStatus.TabIndex = 2;
            this.lvCoresStatus.UseCompatibleStateImageBehavior = false;
            this.lvCoresStatus.View = System.Windows.Forms.View.Details;
            // 
            // chCoreName
            // 
            this.chCoreName.Text = "Имя ядра";
            this.chCoreName.Width = 100;
            // 
            // chCoreStatus
            // 
            this.chCoreStatus.Text = "Текущий статус ядра";
            this.chCoreStatus.Width = 150;
            // 
            // chCoreIterStat
            // 
            this.chCoreIterStat.Text = "Расчитанных точек";
            this.chCoreIterStat.Width = 184;
            // 
            // pmCoreCalcVisualization
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(458, 290);
            this.Controls.Add(this.lvCoresStatus);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.tbVisualLog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "pmCoreCalcVisualization";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "pmCoreCalcVisualization";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
