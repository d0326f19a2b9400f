using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using nmProjInfo;
using nmChart;
using nmMUI;
using System.IO;
using nmShared;

namespace nmChart
{
	/// <summary>
	/// Summary description for CalcNodeModelBase.
	/// </summary>
	public class CalcNodeModelBase
	{
        /// <summary>
        /// Local Path of model
        /// </summary>
        private string _sLocalPath;

        private uint _iCoreID;

        /// <summary>
        /// Model ID
        /// </summary>
        private uint _iModelID;

        /// <summary>
        /// Host name
        /// </summary>
        private string _sHostName;

        /// <summary>
        /// Back color of node
        /// </summary>
        private Color _clrBackGround;

        /// <summary>
        /// Fore color of node
        /// </summary>
        private Color _clrForeGround;

        /// <summary>
        /// Font of node
        /// </summary>
        private Font _fntTextFont;

        /// <summary>
        /// Text 
        /// </summary>
        private string _sText;

        /// <summary>
        /// Text of the status message
        /// </summary>
        private string _sStatusText;

        /// <summary>
        /// CPU Definition
        /// </summary>
        private nmCPUDef _cpuDef;

        /// <summary>
        /// Time of the last calculation
        /// </summary>
        private TimeSpan _calcTime;

        /// <summary>
        /// True if gradient is present as background 
        /// </summary>
        private bool _bBackGradient;

        /// <summary>
        /// Type GUID for the model type
        /// </summary>
        private Guid _guidModelType;

        /// <summary>
        /// Connection UID for settings retrieval
        /// </summary>
        public string ConnectionSettingsUID;

        /// <summary>
        /// Button for calling viewer
        /// </summary>
        private Button _viewerButton;
        public Button ViewerButton
        {
            get { return _viewerButton; }
            set { _viewerButton = value; }
        }

		/// <summary>
		/// Path to FLowVision Viewer executable
		/// </summary>
		private string _sViewerPath = "";
		private string _max_node_width;

        /// <summary>
        /// Status of the model
        /// </summary>
        public nmModelModeStatus Status = nmModelModeStatus.cmsReady;

		/// <summary>
		/// Constructor of class
		/// </summary>
		/// <param name="iModelID">Model ID</param>
		/// <param name="sHostName">Host name</param>
		/// <param name="clrBackGround">Back color</param>
		/// <param name="clrForeGround">Fore color</param>
		/// <param name="fntTextFont">Font for painting node</param>
		/// <param name="sText">Text for painting</param>
		/// <param name="cpuDef">CPUDef</param>
		/// <param name="guidModelType">Model Type Guid</param>
		/// <param name="viewerButton">Button for invoking the FlowVision Viewer</param>
		public CalcNodeModelBase(uint iModelID, uint iCoreID,
                                 string sHostName,
                                 Color clrBackGround, Color clrForeGround,
                                 Font fntTextFont, string sText, nmCPUDef cpuDef,
                                 Guid guidModelType,
                                 Button viewerButton, string max_node_width)
		{
			this.ModelID = iModelID;

            _iCoreID = iCoreID;

            this.HostName = sHostName;
			this.BackGround = clrBackGround;
			this.ForeGround = clrForeGround;
			this.TextFont = fntTextFont;
			this.Text = sText;
			this.CpuDef = cpuDef;
            this.CalcTime = new TimeSpan(0);
            this.BackIsGradient = false;
            _guidModelType = guidModelType;
            this._sStatusText = "";
            _max_node_width = max_node_width;

            // The button is wired only for flow-simulation models on a local connection; otherwise
            // it stays null and DrawNode and RefreshViewerButtonVisibleStatus skip it. cpuDef must
            // not be null here when a button is passed.
            if ((viewerButton != null) &&
                (_guidModelType == nmModelTypeGuides.flowVisionModel) && nmShared.lornetroConnectionInfoHelper.IsLocalConnection(cpuDef.connection))
            {
                _viewerButton = viewerButton;
                _viewerButton.Click += new EventHandler(this.btn_Click);
                _viewerButton.Visible = false;
                // Tag holds the owning node so handlers that only see the button can find it.
                _viewerButton.Tag = this;
            }
		}



		/// <summary>
		/// Starts the viewer with the arguments read from FvViewerCommandLine.txt beside the model
		/// file. Both paths are expected to have been checked by RefreshViewerButtonVisibleStatus,
		/// which also stores _sViewerPath.
		/// </summary>
		private void btn_Click(object sender, EventArgs e)
		{		
			System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
			startInfo.UseShellExecute = true;
			startInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
			startInfo.FileName = _sViewerPath;

			// The whole text of the file becomes the command line, so any line breaks in it are
			// passed along as they are.
			startInfo.Arguments = File.ReadAllText(System.IO.Path.GetDirectoryName(_sLocalPath) + "\\FvViewerCommandLine.txt");

            System.Diagnostics.Process.Start(startInfo);
		}

		public void DrawNode(Graphics g, Rectangle rcDrawRect)
		{
            // An empty status adds nothing, so the node shows only its text without a separator.
            string statText = _sStatusText.Length > 0 ? " / " + _sStatusText : "";

			Pen framePen = new Pen(Color.LightGray, 1);

            Rectangle rcf = new Rectangle(rcDrawRect.Location, rcDrawRect.Size);

            Rectangle rcBack = new Rectangle(rcDrawRect.Location, rcDrawRect.Size);

            Rectangle rBrush = new Rectangle(rcBack.Location, rcBack.Size);

            // The gradient rectangle starts half a height above the node and is half a height
            // taller, so at 270 degrees the fade reaches white above the node's top edge. For a
            // height of 20 at Y 100 it spans Y 90 to 120.
            rBrush.Y = rBrush.Location.Y - (rBrush.Height / 2);

            rBrush.Height += rBrush.Height / 2;

            LinearGradientBrush bBackGradient = new LinearGradientBrush(rBrush,
                                                                        _clrBackGround, Color.White, 270);
            SolidBrush bBack = new SolidBrush(_clrBackGround);
            if (_bBackGradient)
            {
                g.FillRectangle(bBackGradient, rcBack);
            }
            else
            {
                g.FillRectangle(bBack, rcBack);
            }                                                                 


            g.DrawRectangle(framePen, rcf);

            SizeF sfTextSize = g.MeasureString(_sText, _fntTextFont);

            PointF ptpfStartTextPos = new PointF(rcBack.X + nmPMStatusChartCtl.Offset,
                rcBack.Y + (rcBack.Height / 2 - sfTextSize.Height / 2));

            g.DrawString(_sText, _fntTextFont, new SolidBrush(_clrForeGround), ptpfStartTextPos);

            // Status text follows the node text with a 3 pixel gap. It is placed from the left
            // edge without the Offset used for the node text, so both overlap by that amount.
            PointF ptpfStartTextPos2 = new PointF(rcBack.X + sfTextSize.Width + 3,
                rcBack.Y + (rcBack.Height / 2 - sfTextSize.Height / 2));

            g.DrawString(statText, _fntTextFont, new SolidBrush(nmMUISupport.clrStatusListViewColorFinishedForModel),
                    ptpfStartTextPos2);                                                                 

            if (_viewerButton != null)
            {
                // The viewer button takes a 20 pixel wide strip at the right of the node, full
                // height. Bounds are set only on change to avoid needless relayout on every paint.
                Rectangle rc = new Rectangle(rcDrawRect.X + rcDrawRect.Width - 20, rcDrawRect.Y, 20, rcDrawRect.Height);
                if (!_viewerButton.Bounds.Equals(rc))
                {
                    _viewerButton.Bounds = rc;
                }
            }
		}

		/// <summary>
		/// Texts longer than 9 characters are measured alone. Shorter ones reserve room for the
		/// longer of the status text and _max_node_width, so node widths do not jump as the status
		/// changes.
		/// </summary>
		public SizeF MeasureNode(Graphics g)
		{
            string tmpstr = _sText.Length > 9 ? "" : 
                (_sStatusText.Length > _max_node_width.Length ? _sStatusText : _max_node_width);

			return g.MeasureString(_sText + (tmpstr.Length > 0 ? " / " + tmpstr : ""), _fntTextFont);
		}

        public UInt32 CoreID
        {
            get { return _iCoreID; }
            set { _iCoreID = value; }
        }


        /// <summary>
        /// Returns true if background is gradient for node
        /// </summary>
        public bool BackIsGradient
        {
            get { return _bBackGradient; }
            set { _bBackGradient = value;}
        }

        /// <summary>
		/// Returns model id
		/// </summary>
		public UInt32 ModelID
		{
			get{return _iModelID;}
			set{_iModelID = value;}
		}

        /// <summary>
		/// Returns host name
		/// </summary>
		public string HostName
		{
			get{return _sHostName;}
			set{_sHostName = value;}
		}

        /// <summary>
		/// Returns back color for node 
		/// </summary>
		public Color BackGround
		{
			get{return _clrBackGround;}
			set{_clrBackGround = value;}
		}

        /// <summary>
        /// Returns text of the status message
		/// </summary>
        public string StatusText
        {
            get { return _sStatusText; }
            set { _sStatusText = value; }
        }

        /// <summary>
		/// Returns fore color for node
		/// </summary>
		public Color ForeGround
		{
			get{return _clrForeGround;}
			set{_clrForeGround = value;}
		}

        /// <summary>
		/// Returns text font for node
		/// </summary>
		public Font TextFont
		{
			get{return _fntTextFont;}
			set{_fntTextFont = value;}
		}

        /// <summary>
		/// Returns text for node
		/// </summary>
		public string Text
		{
			get{return _sText;}
			set{_sText = value;}
		}


        /// <summary>
		/// Returns cpu definition
		/// </summary>
		public nmCPUDef CpuDef
		{
			get{return _cpuDef;}
			set{_cpuDef = value;}
		}

        /// <summary>
		/// Returns local path
		/// </summary>
		public string LocalPath
		{
			get{return _sLocalPath;}
			set{_sLocalPath = value;}
		}

        /// <summary>
        /// Adjusts the visibility of ViewerButton
        /// </summary>
        /// <param name="sViewerPath">Path to FlowVisionViewer executable</param>
        /// <param name="bAutostart">True - autostart the viewer</param>
        /// <returns>True - viewer was autostarted</returns>
        public bool RefreshViewerButtonVisibleStatus(string sViewerPath, bool bAutostart)
        {
            // Nodes without a wired viewer button never show one and never autostart.
            if ((_guidModelType != nmModelTypeGuides.flowVisionModel) || (_viewerButton == null))
            {
                return false;
            }

			_sViewerPath = sViewerPath;

			// GetDirectoryName is not called on an empty path.
			string sDir = this._sLocalPath != "" ? System.IO.Path.GetDirectoryName(_sLocalPath) : "";

			if (_sLocalPath != "" && System.IO.File.Exists(sDir + "\\FvViewerCommandLine.txt") && System.IO.File.Exists(sViewerPath))
            {
                // Autostart happens only when the button turns from hidden to visible, so repeated
                // refreshes launch the viewer once per appearance.
                if (!_viewerButton.Visible)
                {
                    _viewerButton.Visible = true;
                    if (bAutostart)
                    {
                        this.btn_Click(null, null);
                        return true;
                    }
                }
			}
			else
			{
                if (_viewerButton.Visible)
                {
                    _viewerButton.Visible = false;
                }	
			}
            return false;
		}

        /// <summary>
        /// Returns calculation time
        /// </summary>
        public TimeSpan CalcTime
        {
            get { return _calcTime; }
            set { _calcTime = value; }
        }
	}
}
