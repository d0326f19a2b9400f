/*
 * Keeps a list of calculation-node models for a status chart and draws or measures each node as a
 * coloured label with optional status text. CalcNodes stores nodes in insertion order, finds them
 * by model ID paired with a host name, a CPU description or a core ID, and folds node background
 * colours into one state colour per CPU. A node of the flowVisionModel type on a local connection
 * takes over a viewer button. RefreshViewerButtonVisibleStatus must run before that button shows
 * or launches anything, because it stores the viewer path and checks the files the click handler
 * needs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using nmSharedConst;
using nmProjInfo;
using nmShared;

namespace nmChart
{
    /// <summary>
    /// Модель группы вычислительных узлов.
	/// </summary>
    public class CalcNodes
	{
		/// <summary>
		/// Untyped ArrayList: every read casts to CalcNodeModelBase, so storing any other type
		/// makes FindNode, getCpuState and Item throw InvalidCastException.
		/// </summary>
		private System.Collections.ArrayList _alCalcNodes;

		public CalcNodes()
		{
			_alCalcNodes = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Nothing checks for duplicates, and each FindNode returns the first match in insertion
		/// order, so a later node with the same keys is never returned.
		/// </summary>
		public void Add(CalcNodeModelBase cnmb)
		{
			_alCalcNodes.Add(cnmb);
		}
		public CalcNodeModelBase AddNew(uint iModelID, uint iCoreID, string sHostName,
			Color clrBackGround, Color clrForeGround, Font fntTextFont, string sText, nmCPUDef cpuDef, Guid guidModelType, Button viewerButton, string max_node_width)
		{
			// Building the node here lets its constructor attach the viewer button's Click handler
			// before the node becomes reachable through the list.
			CalcNodeModelBase cnmb = new CalcNodeModelBase(iModelID, iCoreID, sHostName, clrBackGround, clrForeGround, fntTextFont, sText, cpuDef, guidModelType, viewerButton, max_node_width);
			Add(cnmb);

			return cnmb;
		}

		/// <summary>
		/// Удаление всех вычислительных узлов.
		/// </summary>
		public void ClearAll()
		{
			_alCalcNodes.Clear();
		}

		/// <summary>
		/// Количество вычислительных узлов.
		/// </summary>
		public int Count
		{
			get { return _alCalcNodes.Count; }
		}

		/// <summary>
		/// Поиск вычислительного узла по идентификатору модели.
		/// </summary>
		public CalcNodeModelBase FindNode(uint iModelID, string sHostName)
		{
			for (int i = 0; i < _alCalcNodes.Count; i++)
			{
				CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];
				// String == is an ordinal, case-sensitive comparison, so host names must match
				// exactly; a null host name matches only a null argument.
				if (cnmb.ModelID == iModelID && cnmb.HostName == sHostName)
					return cnmb;
			}

			return null;
		}

        /// <summary>
        /// Поиск вычислительного узла по идентификатору модели.
        /// </summary>
        public CalcNodeModelBase FindNode(uint modelID, nmCPUDef cpuDef)
        {
            for (int i = 0; i < _alCalcNodes.Count; i++)
            {
                CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];
                // Each stored node must have a non-null CpuDef, or this comparison throws
                // NullReferenceException.
                if (cnmb.ModelID == modelID && cnmb.CpuDef.IsEqualCPU(cpuDef))
                    return cnmb;
            }

            return null;
        }

		/// <summary>
		/// Поиск вычислительного узла по идентификаторам модели и ЦП.
		/// </summary>
		public CalcNodeModelBase FindNode(uint modelID, uint coreID)
		{
			for (int i = 0; i < _alCalcNodes.Count; i++)
			{
				CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];
				if (cnmb.ModelID == modelID && cnmb.CoreID == coreID)
					return cnmb;
			}

			return null;
		}

		/// <summary>
		/// Вычисление общего состояния ЦП, к которому подключены узлы.
		/// </summary>
		/// <param name="cpuDef">Описание ЦП.</param>
		/// <returns></returns>
		public Color getCpuState(nmCPUDef cpuDef)
		{
            // State comes from the nodes' BackGround colours, not from their Status fields:
            // Running returns at once, Waiting overrides Finished, and any other colour leaves the
            // result unchanged. Example: nodes Finished, Waiting, Finished give Waiting; Waiting
            // then Running returns Running at the second node; no matching node gives Finished.
            Color res = iosoColor.clrChartColorFinishedForModel;
			for (int i = 0; i < _alCalcNodes.Count; i++ )
			{
				CalcNodeModelBase cnmb = (CalcNodeModelBase)_alCalcNodes[i];

				if (cnmb.CpuDef.IsEqualCPU(cpuDef))
				{
					if (iosoColor.clrChartColorRunningForModel == cnmb.BackGround)
						return iosoColor.clrChartColorRunningForModel;
					else if (iosoColor.clrChartColorWaitingForModel == cnmb.BackGround)
						res = iosoColor.clrChartColorWaitingForModel;
				}
			}

			return res;
			
		}
		/// <summary>
		/// Получение вычислительного узла по порядковому номеру.
		/// </summary>
		public CalcNodeModelBase Item(int iIndex)
		{
            // An index outside 0..Count-1 makes ArrayList throw ArgumentOutOfRangeException.
            return (CalcNodeModelBase)_alCalcNodes[iIndex];
		}
	}
    /// <summary>
    /// Модель вычислительного узла.
    /// </summary>
    public class CalcNodeModelBase
    {
        private uint _iModelID;
        private string _sHostName;
        private Color _clrBackGround;
        private Color _clrForeGround;
        private Font _fntTextFont;
        private string _sText;
        /// <summary>
        /// Starts empty because DrawNode and MeasureNode read its Length; a null assigned through
        /// StatusText would make both throw.
        /// </summary>
        private string _sStatusText = "";
        private nmCPUDef _cpuDef;
        private TimeSpan _calcTime;
        private bool _bBackGradient;
        private uint _iCoreID;
        private String _sLocalPath;

		private Button _viewerButton = null;

		public Button ViewerButton
		{
			get { return _viewerButton; }
			set { _viewerButton = value; }
		}
		/// <summary>
		/// Stays empty until RefreshViewerButtonVisibleStatus stores a path, and btn_Click launches
		/// whatever path is held here.
		/// </summary>
		String _sViewerPath = "";

		private Guid _guidModelType;

		/// <summary>
		/// Only the length of this string matters: MeasureNode uses it as reserved width for status
		/// text on short node labels.
		/// </summary>
		private string _max_node_width;
		public string ConnectionSettingsUID;

		public nmModelModeStatus Status = nmModelModeStatus.mcmWaiting;

		public CalcNodeModelBase(uint iModelID, uint iCoreID, string sHostName,
            Color clrBackGround, Color clrForeGround, Font fntTextFont, string sText,
			nmCPUDef cpuDef, Guid guidModelType, Button viewerButton, string max_node_width)
        {
            ModelID = iModelID;
			_iCoreID = iCoreID;
            HostName = sHostName;
            BackGround = clrBackGround;
            ForeGround = clrForeGround;
            TextFont = fntTextFont;
            Text = sText;
            CpuDef = cpuDef;
            CalcTime = new TimeSpan(0);
			_bBackGradient = false;
			_guidModelType = guidModelType;

			_sStatusText = "";
			_max_node_width = max_node_width;

			// The button is attached only when all three conditions hold; otherwise _viewerButton
			// stays null, and DrawNode and RefreshViewerButtonVisibleStatus skip it.
			// Short-circuiting means cpuDef.connection is read only for a flowVision node that has
			// a button. Tag links the button back to this node, and the button starts hidden until
			// the files are found.
			if (viewerButton != null && _guidModelType == nmModelTypeGuides.flowVisionModel && lornetroConnectionInfoHelper.IsLocalConnection(cpuDef.connection))
			{
				_viewerButton = viewerButton;
				_viewerButton.Click += new EventHandler(btn_Click);
				_viewerButton.Visible = false;
				_viewerButton.Tag = this;
			}
        }

		private void btn_Click(object sender, EventArgs e)
		{
			// Runs the viewer through the shell from the application folder. Its arguments are the
			// whole text of FvViewerCommandLine.txt in LocalPath's directory. If that file has
			// gone since the last refresh, ReadAllText throws.
			Process p = new Process();
			p.StartInfo.UseShellExecute = true;
			p.StartInfo.WorkingDirectory = Application.StartupPath;
			p.StartInfo.FileName = _sViewerPath;
			p.StartInfo.Arguments = File.ReadAllText(Path.GetDirectoryName(_sLocalPath) + "\\FvViewerCommandLine.txt");

			p.Start();
		}

        /// <summary>
        /// Отрисовка вычислительного узла.
        /// </summary>
        public void DrawNode(Graphics g, Rectangle rcDrawRect)
        {
			// The status part, with its " / " separator, is drawn only when status text is
			// non-empty.
			string strOption = _sStatusText.Length > 0 ? (" / " + _sStatusText) : "";
			Pen penBorder = new Pen(Color.LightGray, 1);

			Rectangle rcBorder = new Rectangle(rcDrawRect.Location, rcDrawRect.Size);

			Rectangle rcLabel = new Rectangle(rcDrawRect.Location, rcDrawRect.Size);

			Rectangle rcGradientLabel = new Rectangle(rcLabel.Location, rcLabel.Size);
			
			// Увеличиваем высоту прямоугольника 
			// для градиентной заливки
			rcGradientLabel.Y = rcGradientLabel.Location.Y - (rcGradientLabel.Height / 2);
			// The gradient rectangle grows upward by half the height. Example: Y=100, Height=20
			// becomes Y=90, Height=30. The label fills only the lower two thirds, so its top edge
			// never fades fully to white.
			rcGradientLabel.Height = rcGradientLabel.Height + rcGradientLabel.Height / 2;

			LinearGradientBrush brGradientLabel = new LinearGradientBrush(rcGradientLabel, _clrBackGround, Color.White, 270);
			SolidBrush brFill = new SolidBrush(_clrBackGround);
			SolidBrush brText = new SolidBrush(_clrForeGround);

			if (_bBackGradient)
			{
				g.FillRectangle(brGradientLabel, rcLabel);
			}
			else
			{
				g.FillRectangle(brFill, rcLabel);
			}

			// Границы
			g.DrawRectangle(penBorder, rcBorder);

			SizeF strSize = g.MeasureString(_sText, _fntTextFont);
			// Vertical centring: top + Height/2 (integer division) − textHeight/2. Example: Y=100,
			// Height=21, text height 13 gives 100 + 10 − 6.5 = 103.5.
			PointF drawPointF = new PointF(rcLabel.X + nmPMStatusChartCtl.Offset, (rcLabel.Y + ((rcLabel.Height / 2) - (strSize.Height / 2))));
			g.DrawString(_sText, _fntTextFont, brText, drawPointF);

			SolidBrush brStatusText = new SolidBrush(iosoColor.clrStatusListViewColorFinishedForModel);
			// The status text starts 3 pixels after the measured width of the main text, counted
			// from the label's left edge.
			PointF drawPointFStatus = new PointF(rcLabel.X + strSize.Width + 3, (rcLabel.Y + ((rcLabel.Height / 2) - (strSize.Height / 2))));
			g.DrawString(strOption, _fntTextFont, brStatusText, drawPointFStatus);


			if (_viewerButton != null)
			{
				// The button is 20 pixels wide, spans the full height at the right edge, and is
				// moved only when its bounds differ, so repeated paints don't reassign them.
				Rectangle newRect = new Rectangle(rcDrawRect.X + rcDrawRect.Width - 20, rcDrawRect.Y, 20, rcDrawRect.Height);
				if (!_viewerButton.Bounds.Equals(newRect))
				{
					_viewerButton.Bounds = newRect;
				}
			}
        }

		/// <summary>
		/// Измерение размеров вычислительного узла.
		/// </summary>
		/// <returns>Размеры вычислительного узла.</returns>
		public SizeF MeasureNode(Graphics g)
        {
			// A label longer than 9 characters is measured alone. Otherwise room is reserved for
			// the longer of the status text and _max_node_width, with a tie going to
			// _max_node_width. Example: Text "M1", status "ok", width string "000000" measures "M1
			// / 000000". If both strings are empty, no separator is added.
			string strDefaultOption = _sText.Length > 9 ? "" : (_sStatusText.Length > _max_node_width.Length ? _sStatusText : _max_node_width);
			string strOption = "";
			if(strDefaultOption.Length > 0)
				strOption = " / " + strDefaultOption;

			SizeF strSize = g.MeasureString(_sText + strOption, _fntTextFont);

			return strSize;
        }
        /// <summary>
        /// ЦП, к которому подключен вычислительный узел.
        /// </summary>
        public uint CoreID
        {
            get { return _iCoreID; }
            set { _iCoreID = value; }
        }
        /// <summary>
        /// Включен ли градиент.
        /// </summary>
        public bool BackIsGradient
        {
            get { return _bBackGradient; }
            set { _bBackGradient = value; }
        }
        /// <summary>
        /// Идентификатор модели.
        /// </summary>
        public uint ModelID
        {
            get { return _iModelID; }
            set { _iModelID = value; }
        }
        /// <summary>
        /// Имя ЦП, к которому подключен вычислительный узел.
        /// </summary>
        public string HostName
        {
            get { return _sHostName; }
            set { _sHostName = value; }
        }
        /// <summary>
        /// Цвет фона.
        /// </summary>
        public Color BackGround
        {
            get { return _clrBackGround; }
            set { _clrBackGround = value; }
        }
		/// <summary>
		/// Текст статуса.
		/// </summary>
		public string StatusText
		{
			get { return _sStatusText; }
			set { _sStatusText = value; }
		}
        /// <summary>
        /// Цвет текста.
        /// </summary>
        public Color ForeGround
        {
            get { return _clrForeGround; }
            set { _clrForeGround = value; }
        }
        /// <summary>
        /// Шрифт.
        /// </summary>
        public Font TextFont
        {
            get { return _fntTextFont; }
            set { _fntTextFont = value; }
        }
        /// <summary>
        /// Текст.
        /// </summary>
        public string Text
        {
            get { return _sText; }
            set { _sText = value; }
        }
        /// <summary>
        /// Свойства ЦП, с которым соответствует узел.
        /// </summary>
        public nmCPUDef CpuDef
        {
            get { return _cpuDef; }
            set { _cpuDef = value; }
        }
        /// <summary>
        /// Локальный путь узла.
        /// </summary>
        public String LocalPath
        {
            get { return _sLocalPath; }
            set { _sLocalPath = value; }
        }

		/// <summary>
		/// Обновление статусов кнопок запуска визуализации.
		/// </summary>
		/// <param name="sViewerPath">Путь к визуализации.</param>
		public bool RefreshViewerButtonVisibleStatus(string sViewerPath, bool bAutostart)
		{
			// Returns true only when this call started the viewer through autostart; the caller
			// can use that to avoid launching twice.
			if (_guidModelType != nmModelTypeGuides.flowVisionModel || _viewerButton == null)
				return false;

			_sViewerPath = sViewerPath;
			// The button appears only when the command-line file sits in LocalPath's directory and
			// the viewer exists. Autostart fires only on a hidden-to-visible change, so repeated
			// refreshes do not launch again while the button stays visible. When either file is
			// missing, the button is hidden.
			if (_sLocalPath != "" &&
				File.Exists(Path.GetDirectoryName(_sLocalPath) + "\\FvViewerCommandLine.txt") &&
				File.Exists(sViewerPath))
			{
				if (!_viewerButton.Visible)
				{
					_viewerButton.Visible = true;
					if (bAutostart)
					{
						btn_Click(null, null);
						return true;
					}
				}
			}
			else
			{
				if (_viewerButton.Visible)
					_viewerButton.Visible = false;
			}

			return false;
		}

        public TimeSpan CalcTime
        {
            get { return _calcTime; }
            set { _calcTime = value; }
        }
    }
}
