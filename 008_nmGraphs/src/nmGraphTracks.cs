#region Using directives

using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Timers;
using nmWinControls;
using nmGrid;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmMUI;
using nmGraphs.Properties;

#endregion

namespace nmGraphs
{
	/// <summary>
	/// Дорожки с трекерами для оператора при сборе выборки.
	/// </summary>
	public class nmGraphTracks : UserControl
	{
		/// <summary>
		///  Признак того, что эта форма открывается для программы lornetro.
		/// </summary>
		private static  bool _IsLORNETRO = false;

		/// <summary>
		/// Режим яркости. "0 - проценты", "1 - внутренняя формула"
		/// </summary>
		private static int _brightnessMode = 1;

		/// <summary>
		/// Смещение
		/// </summary>
		private static int _iOffset = 5;

        #region Реальные данные, присвоенные с помощью UpdateTracks()
        /// <summary>
        /// Это должно быть в пределах ширины Width для COLUMN - правая граница данного столбца
        /// Кол-во элементов равно iNumberOfColumns
        /// </summary>
        private int[] _iArrLefts = null;

		/// <summary>
		/// Это должно быть в пределах ширины Width для COLUMN - ширина данного столбца
		/// Кол-во элементов равно iNumberOfColumns
		/// </summary>
		private int[] _iArrWidths = null;
		/// <summary>
		/// Минимальное значение по столбцу
		/// Кол-во элементов равно iNumberOfColumns
		/// </summary>
		private double[] _dArrMin = null;
		/// <summary>
		/// Максимальное значение по столбцу
		/// Кол-во элементов равно iNumberOfColumns
		/// </summary>
		private double[] _dArrMax = null;

        /// <summary>
        /// Минимальное значение по сигнализации
        /// </summary>
        private double[] _dArrMin2 = null;
        /// <summary>
        /// Максимальное значение по сигнализации
        /// </summary>
        private double[] _dArrMax2 = null;

        /// <summary>
        /// Форматы для значений
        /// Кол-во элементов равно iNumberOfColumns
        /// </summary>
        private string[] _formats = null;


        /// <summary>
        /// мссив [iNumberOfRows, iNumberOfColumns]
        /// Входные и выходные параметры уже с тем номером, под которым они
        /// сидят в задании, т.е. порядок в изменчивых параметрах не равен
        /// порядку в таблице.
        /// </summary>
        private double[,] _dValueArr = null;
		/// <summary>
		/// Порядок отображения колонок. Может не совпадать с порядком в задании.
		/// Кол-во элементов равно iNumberOfColumns
		/// </summary>
		private int[] _iArrColIndex = null;
		/// <summary>
		/// Какая строка должна быть активной
		/// </summary>
		private int _iRowCur = 0;
		private nmTaskInfo _nmti = null;
		/// <summary>
		/// Цвет выделения строки
		/// </summary>
		private Color _clrCurrentRowColor;

		/// <summary>
		/// Индексы примененных фильтров.
		/// Кол-во элементов равно iNumberOfColumns
		/// </summary>
		private uint[] _iArrFilterID = null;
        #endregion

		/// <summary>
		/// Точки для отметок на дорожках
		/// </summary>
		private HashSet<int> _mapMarked = new HashSet<int>();
		/// <summary>
		/// Точки для отрицательных статусов
		/// </summary>
		private HashSet<int> _mapFiltered = new HashSet<int>();

		/// <summary>
		/// Здесь содержатся индексы столбцов для которых трекеры нужно отключить.
		/// </summary>
		private HashSet<int> _noFilters = new HashSet<int>();

		private nmPnlButton pnlBtnFilterManage;
		private nmPnlButton pnlBtnFilterCLearAll;
		private nmPnlButton pnlBtnGradient;
		private List<lornetroTrackerTwainLine> _trackerLines = new List<lornetroTrackerTwainLine>();

		/// <summary>
		/// Графики
		/// </summary>
		private nmGraph1 _graph = new nmGraph1();

		/// <summary>
		/// Индекс параметра для включения раскраски строк в соответствии с 
		/// AppSettings nmInTaskParamInfo.GradientBrightness. Отчёт ведется с нуля.
		/// Задаётся в процедуре UpdateTracks .
		/// -2 - отсутствие раскраски
		/// -1 - попадание в диапазон ЗНАЧЕНИЯ-ПРОГНОЗ
		/// 0... - конкретный параметр исходной таблицы.
		/// </summary>
		private int _gradientParamIndex;

		/// <summary>
		/// Количество входных параметров в таблице UpdateTracks.
		/// -1 - неизвестно
		/// </summary>
		private int _inParamCount = -1;
		/// <summary>
		/// Количество выходных параметров в таблице UpdateTracks.
		/// -1 - неизвестно.
		/// </summary>
		private int _outParamCount = -1;

		/// <summary>
		/// Must contain the component designer.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Отступ до края клиентской области.
		/// </summary>
		private int _iIndent = 15;

		/// <summary>
		/// Интервал вызова таймера, который устанавливает редрав.
		/// В миллисекундах.
		/// </summary>
		private int _timerOnPaintIntervalMs = c_timerOnPaintIntervalMs;

		/// <summary>
		/// Минимальное значение таймера, который устанавливает редрав.
		/// В миллисекундах.
		/// </summary>
		private const int c_timerOnPaintIntervalMs = 50;

		/// <summary>
		/// Время, после которого отрисовка считается слишком долгой.
		/// В миллисекундах.
		/// </summary>
		private const int c_IntervalTooLongOnPaintMs = 5000;

		/// <summary>
		/// Сообщение Windows WM_PAINT.
		/// </summary>
		private const int c_WM_PAINT = 0x000F;

		/// <summary>
		/// Сообщение Windows WM_ERASEBKGND.
		/// </summary>
		private const int c_WM_ERASEBKGND = 0x0014;

		private bool _timerOnPaintStarted = false;

		private System.Timers.Timer _timerOnPaint = new System.Timers.Timer();

		private bool _OnPaint_InProcess = false;

		private DateTime _lastOnPaintDate = new DateTime().NowUTC();

		bool trackerLine_ValueChanged_running = false;

		bool pnlBtnFilterManage_OnPress_running = false;

		bool pnlBtnFilterClearAll_hButtonClick_running = false;

		bool pnlBtnGradient_hButtonClick_running = false;

        /// <summary>
        /// Конструктор
        /// </summary>
        public nmGraphTracks()
		{
			InitializeComponent();

			// With SynchronizingObject set to the control, Elapsed is marshalled onto the UI
			// thread, so _timerOnPaint_Elapsed may call Refresh directly.
			_timerOnPaint.SynchronizingObject = this;
			_timerOnPaint.Elapsed += new ElapsedEventHandler(_timerOnPaint_Elapsed);

			pnlBtnFilterManage.ToolTip = nmMUISupportHelp.nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnFilterManage_ToolTip;
			pnlBtnFilterCLearAll.ToolTip = nmMUISupportHelp.nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnFilterCLearAll_ToolTip;
			pnlBtnGradient.ToolTip = nmMUISupportHelp.nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnGradient_ToolTip;

			// To reduce flicker during a repaint
			this.SetStyle(ControlStyles.AllPaintingInWmPaint
						  | ControlStyles.ResizeRedraw
						  | ControlStyles.UserPaint
						  | ControlStyles.DoubleBuffer, true);

			// This is static, so the last control created decides the value for every instance.
			_IsLORNETRO = (Path.GetFileNameWithoutExtension(
				System.Windows.Forms.Application.ExecutablePath) == "lornetro") ? true : false;
		}

		/// <summary>
		/// Запущена ли программа lornetro.
		/// </summary>
		public static bool IsLORNETRO
		{ get { return _IsLORNETRO; } }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code generated by the Windows Form Designer
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlBtnGradient = new nmWinControls.nmPnlButton();
			this.pnlBtnFilterCLearAll = new nmWinControls.nmPnlButton();
			this.pnlBtnFilterManage = new nmWinControls.nmPnlButton();
			this.SuspendLayout();
			// 
			// pnlBtnGradient
			// 
			this.pnlBtnGradient.BorderStyle = BorderStyle.FixedSingle;
			this.pnlBtnGradient.BorderStylePressed = BorderStyle.FixedSingle;
			this.pnlBtnGradient.BorderStyleUnPressed = BorderStyle.None;
			this.pnlBtnGradient.ButtonBackColor = SystemColors.Window;
			this.pnlBtnGradient.ButtonForeColor = SystemColors.ControlText;
			this.pnlBtnGradient.ButtonText = "";
			this.pnlBtnGradient.Cursor = Cursors.Hand;
			this.pnlBtnGradient.Image = Resources.rainbow;
			this.pnlBtnGradient.Location = new Point(3, 58);
			this.pnlBtnGradient.Name = "pnlBtnGradient";
			this.pnlBtnGradient.PanelBackColor = Color.Crimson;
			this.pnlBtnGradient.PanelForeColor = SystemColors.ControlText;
			this.pnlBtnGradient.Pressed = false;
			this.pnlBtnGradient.Size = new System.Drawing.Size(25, 25);
			this.pnlBtnGradient.TabIndex = 16;
			this.pnlBtnGradient.ToolTip = "Градиент";
			this.pnlBtnGradient.ButtonClick += new EventHandler(this.pnlBtnGradient_hButtonClick);
			// 
			// pnlBtnFilterCLearAll
			// 
			this.pnlBtnFilterCLearAll.BorderStylePressed = BorderStyle.FixedSingle;
			this.pnlBtnFilterCLearAll.BorderStyleUnPressed = BorderStyle.None;
			this.pnlBtnFilterCLearAll.ButtonBackColor = SystemColors.Window;
			this.pnlBtnFilterCLearAll.ButtonForeColor = SystemColors.ControlText;
			this.pnlBtnFilterCLearAll.ButtonText = "";
			this.pnlBtnFilterCLearAll.Cursor = Cursors.Hand;
			this.pnlBtnFilterCLearAll.Image = Resources.filter_undo_off;
			this.pnlBtnFilterCLearAll.Location = new Point(3, 30);
			this.pnlBtnFilterCLearAll.Name = "pnlBtnFilterCLearAll";
			this.pnlBtnFilterCLearAll.PanelBackColor = Color.Crimson;
			this.pnlBtnFilterCLearAll.PanelForeColor = SystemColors.ControlText;
			this.pnlBtnFilterCLearAll.Pressed = false;
			this.pnlBtnFilterCLearAll.Size = new System.Drawing.Size(25, 26);
			this.pnlBtnFilterCLearAll.TabIndex = 15;
			this.pnlBtnFilterCLearAll.ToolTip = "Очистить все";
			this.pnlBtnFilterCLearAll.ButtonClick += new EventHandler(this.pnlBtnFilterClearAll_hButtonClick);
			// 
			// pnlBtnFilterManage
			// 
			this.pnlBtnFilterManage.BorderStylePressed = BorderStyle.FixedSingle;
			this.pnlBtnFilterManage.BorderStyleUnPressed = BorderStyle.None;
			this.pnlBtnFilterManage.ButtonBackColor = SystemColors.Window;
			this.pnlBtnFilterManage.ButtonForeColor = SystemColors.ControlText;
			this.pnlBtnFilterManage.ButtonText = "";
			this.pnlBtnFilterManage.Cursor = Cursors.Hand;
			this.pnlBtnFilterManage.Image = Resources.filtr_control;
			this.pnlBtnFilterManage.Location = new Point(3, 3);
			this.pnlBtnFilterManage.Name = "pnlBtnFilterManage";
			this.pnlBtnFilterManage.PanelBackColor = Color.Crimson;
			this.pnlBtnFilterManage.PanelForeColor = SystemColors.ControlText;
			this.pnlBtnFilterManage.Pressed = false;
			this.pnlBtnFilterManage.Size = new System.Drawing.Size(25, 25);
			this.pnlBtnFilterManage.TabIndex = 14;
			this.pnlBtnFilterManage.ToolTip = "Управлять фильтром";
			this.pnlBtnFilterManage.ButtonClick += new EventHandler(this.pnlBtnFilterManage_hButtonClick);
			// 
			// nmGraphTracks
			// 
			this.BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.Controls.Add(this.pnlBtnGradient );
			this.Controls.Add(this.pnlBtnFilterCLearAll);
			this.Controls.Add(this.pnlBtnFilterManage);
			this.MinimumSize = new Size(75, 75);
			this.Name = "nmGraphTracks";
			this.Size = new Size(160, 103);
			this.Resize += new EventHandler(this.nmGraphTracks_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Обновляет трекеры и их границы
		/// Если при этом меняются только границы, то производит ForceRepaint
		/// (Используется для смены входных параметров)
		/// </summary>
		/// <param name="nmti">
		/// Задание
		/// </param>
		/// <param name="iArrColIndex">
		/// Важно. Это номер СТОЛБЦА таблицы, которая пришла в качестве аргумента dValueArray
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="iArrLefts">
		/// Это должно быть в пределах ширины Width для COLUMN - правая граница данного столбца
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="iArrWidths">
		/// Это должно быть в пределах ширины Width для COLUMN - ширина данного столбца
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dArrMin">
		/// Минимальное значение по столбцу
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dArrMax">
		/// Максимальное значение по столбцу
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="iArrFilterID">
		/// Индексы примененных фильтров.
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dValueArr">
		/// массив [iNumberOfRows, iNumberOfColumns]
		/// Входные и выходные параметры уже с тем номером, под которым они
		/// сидят в задании, т.е. порядок в изменчивых параметрах не равен
		/// порядку в таблице.
		/// </param>
		/// <param name="iRowCur">Выделяемая строка.</param>
		/// <param name="clrCurrentRowColor">Цвет выделения строки.</param>
		/// <param name="markedPoints">Отмеченные точки, которые нужно выделить.</param>
		/// <param name="graph">
		/// Графики
		/// </param>
		/// <param name="gradientParamIndex">
		/// Индекс параметра для включения раскраски строк в соответствии с 
		/// AppSettings nmInTaskParamInfo.GradientBrightness. Отчёт ведётся с нуля.
		/// -2 - отсутствие раскраски
		/// -1 - попадание в диапазон ЗНАЧЕНИЯ-ПРОГНОЗ
		/// 0... - конкретный параметр исходной таблицы.
		/// </param>
		/// <param name="formats">Форматы для значений.</param>
		public void UpdateTracks(
			nmTaskInfo nmti,
			int[] iArrColIndex,
			int[] iArrLefts,
			int[] iArrWidths,
			double[] dArrMin, double[] dArrMax,
			double[] dArrMin2, double[] dArrMax2,
			double[,] dValueArr,
			int iRowCur,
			Color clrCurrentRowColor,
			uint[] iArrFilterID,
			int[] markedPoints,
			nmGraph1 graph, int
			gradientParamIndex, string[] formats)
		{
			// Passing no filtered points draws every row solid. Parameter counts of -1 are derived
			// from the task or the project.
			UpdateTracks(nmti, iArrColIndex, iArrLefts, iArrWidths, 
				dArrMin, dArrMax, dArrMin2, dArrMax2, dValueArr, iRowCur,
				clrCurrentRowColor, iArrFilterID, markedPoints,(int[])null, graph, 
				gradientParamIndex, formats, -1, -1, true, (int[])null);
		}

		/// <summary>
		/// Устанавливает колонки и записи влияющие на перерисовку.
		/// По возможности вычисляет входычные и выходные колонки в исходной
		/// таблице данных, если не вычислены, то потом будет занят процессор,
		/// при перерисовке.
		/// </summary>
		private void InitParamCount(nmTaskInfo nmti, int inParamCount = -1, int outParamCount = -1)
		{
			nmProjInfoCls nmproj = nmProjInfoCls.ActiveProject;
			// Without an active project both counts are set to -1.
			if (null == nmproj)
			{
				_inParamCount = _outParamCount = -1;
				return;
			}

			if (inParamCount < 0 || outParamCount < 0)
			{
				if (inParamCount < 0)
				{
					if (null == nmti)
					{
						inParamCount = nmProjInfoHelper.GetParams(nmproj,
							true, false, false, false, null, false).Count;
					}
					else
					{
						inParamCount = nmti.InParams.Count;
					}
				}

				if (outParamCount < 0)
				{
					if (null == nmti)
					{
						outParamCount = nmProjInfoHelper.GetParams(nmproj,
							false, false, true, false, null, false).Count;
					}
					else
					{
						outParamCount = nmti.OutParams.Count;
					}
				}
			}

			_inParamCount = inParamCount;
			_outParamCount = outParamCount;
		}

		/// <summary>
		/// Выделяемая строка.
		/// </summary>
		public int RowCurrent
		{
			get { return _iRowCur; }

			set {
				_iRowCur = value;
				Refresh();
			}
		}

		/// <summary>
		/// Обновляет трекеры и их границы
		/// Если при этом меняются только границы, то производит ForceRepaint
		/// (Используется для смены входных параметров)
		/// </summary>
		/// <param name="nmti">Задание.</param>
		/// <param name="iArrColIndex">
		/// Важно. Это номер СТОЛБЦА таблицы, которая пришла в качестве аргумента dValueArray
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="iArrLefts">
		/// Это должно быть в пределах ширины Width для COLUMN - правая граница данного столбца
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="iArrWidths">
		/// Это должно быть в пределах ширины Width для COLUMN - ширина данного столбца
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dArrMin">
		/// Минимальное значение по столбцу
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dArrMax">
		/// Максимальное значение по столбцу
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dArrMin2">
		/// Минимальные значения по сигнализации
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dArrMax2">
		/// Максимальные значения по сигнализации
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="iArrFilterID">
		/// Индексы примененных фильтров.
		/// Кол-во элементов равно iNumberOfColumns
		/// </param>
		/// <param name="dValueArr">
		/// массив [iNumberOfRows, iNumberOfColumns]
		/// Входные и выходные параметры уже с тем номером, под которым они
		/// сидят в задании, т.е. порядок в изменчивых параметрах не равен
		/// порядку в таблице.
		/// </param>
		/// <param name="iRowCur">Выделяемая строка.</param>
		/// <param name="clrCurrentRowColor">Цвет выделения строки.</param>
		/// <param name="markedPoints">Отмеченные точки, которые нужно выделить.</param>
		/// <param name="filteredPoints">
		/// Точки, прошедшие через текущие условия стохастического поиска.
		/// Они отмечаются другим способом.
		/// </param>
		/// <param name="graph">
		/// Графики
		/// </param>
		/// <param name="gradientParamIndex">
		/// Индекс параметра для включения раскраски строк в соответствии с 
		/// AppSettings nmInTaskParamInfo.GradientBrightness. Отчёт ведётся с нуля.
		/// -2 - отсутствие раскраски
		/// -1 - попадание в диапазон ЗНАЧЕНИЯ-ПРОГНОЗ
		/// 0... - конкретный параметр исходной таблицы.
		/// </param>
		/// <param name="formats">Форматы для значений.</param>
		/// <param name="inParamCount">Количество входных параметров в таблице UpdateTracks.</param>
		/// <param name="outParamCount">Количество выходных параметров в таблице UpdateTracks.</param>
		/// <param name="updateColLocationAndSize">
		/// Обновлять или нет размещение колонок и их размерность.
		/// В случае истинности происходит перересовка. Если же размеры и размещение ранее настроены
		/// и верны то разумной является возможность указать ложь и отменить последующую перерисовку колонок.
		/// </param>
		/// <param name="noFilters">Индексы столбцов, для которых трекеры нужно отключить.</param>
		public void UpdateTracks(
			nmTaskInfo nmti,
			int[] iArrColIndex,
			int[] iArrLefts,
			int[] iArrWidths,
			double[] dArrMin, double[] dArrMax,
			double[] dArrMin2, double[] dArrMax2,
			double[,] dValueArr,
			int iRowCur,
			Color clrCurrentRowColor,
			uint[] iArrFilterID,
			int[] markedPoints,
			int[] filteredPoints,
			nmGraph1 graph, int
			gradientParamIndex, string[] formats,
			int inParamCount = -1, int outParamCount = -1,
			bool updateColLocationAndSize = true,
			int[] noFilters = null)
		{
			// Any pending deferred repaint is dropped. The Refresh at the end repaints with the
			// new data.
			_timerOnPaintStarted = false;
			_timerOnPaint.Stop();

			InitParamCount(nmti, inParamCount, outParamCount);

			graph.ApplyTo(_graph);

			// When this is false, the old positions are kept. They must still have one entry per
			// column of the new arrays.
			if (updateColLocationAndSize)
			{
				_iArrLefts = iArrLefts;
				_iArrWidths = iArrWidths;
			}
			_dArrMin = dArrMin;
			_dArrMax = dArrMax;
			_dArrMin2 = dArrMin2;
			_dArrMax2 = dArrMax2;
			_dValueArr = dValueArr;
			_formats = formats;

			_iRowCur = iRowCur;
			_iArrColIndex = iArrColIndex;
			_nmti = nmti;
			_clrCurrentRowColor = clrCurrentRowColor;
            _iArrFilterID = iArrFilterID;

			_gradientParamIndex = gradientParamIndex;

			// Columns listed here get trackers that cannot be moved.
			_noFilters = null == noFilters ? new HashSet<int>() : new HashSet<int>(noFilters);

			// Создаю форматы столбцов не установленные параметром formats.
			if (null == _formats && this._dArrMin != null && this._dArrMin.Length > 0)
			{
				this._formats = new string[this._dArrMin.Length];
				{
					for (int i = 0; i < _dArrMin.Length; i++)
					{
                        // The default format takes its decimals from the first significant digit
                        // of the column span, or of the minimum when the span is zero.
                        this._formats[i] = "F" + (nmMathHelper.FirstSignificantDigitsPosition(
                            _dArrMax[i] != _dArrMin[i] ? _dArrMax[i] - _dArrMin[i] : _dArrMin[i], true).ToString());
                    }
				}
			}

			UpdateMaps(markedPoints, filteredPoints);
			UpdateTrackLines(false);
            UpdateFilterStateImage();
            Refresh();
		}

		/// <summary>
		/// Изменяет кэш отметок на точках.
		/// </summary>
		/// <param name="markedPoints">Новый массив отмеченных точек.</param>
		/// <param name="filteredPoints">Новый массив отфильтрованных точек.</param>
		private void UpdateMaps(int[] markedPoints, int[] filteredPoints)
		{
			// null - сбрасываю все или ничего.
			if (null == markedPoints)
			{
				_mapMarked = null;
			}
			else
			{
				_mapMarked = new HashSet<int>();

				// Заполняю массив отмеченных точек.
				foreach (int index in markedPoints)
					_mapMarked.Add(index);
			}

			// null - сбрасываю все или ничего.
			if (null == filteredPoints)
			{
				_mapFiltered = null;
			}
			else
			{
				_mapFiltered = new HashSet<int>();

				// Заполняю массив отфильтрованных точек.
				foreach (int index in filteredPoints)
					_mapFiltered.Add(index);
			}
		}

		/// <summary>
		/// Устанавливает трекеры и их границы
		/// </summary>
		private void UpdateTrackLines(bool forceUpdate)
		{
			// The lines are rebuilt unless a tracker drag is in progress. Rebuilding during a drag
			// would detach the line that raised ValueChanged. While dragging, only the line areas
			// below are recalculated.
			if (!(trackerLine_ValueChanged_running) || this._iArrLefts == null || this._iArrLefts.Length == 0)
			{
				foreach (lornetroTrackerTwainLine line in _trackerLines)
				{
					line.ValueChanged -= trackerLine_ValueChanged;
					line.Parent = null;
				}

				_trackerLines.Clear();

				if (null != this._iArrLefts)
				{
					for (int i = 0; i < this._iArrLefts.Length; i++)
					{
						lornetroTrackerTwainLine trackLine = new lornetroTrackerTwainLine();
						// A line is created even for a column with index -1, but it gets no
						// parent. This keeps _trackerLines[i] aligned with column i, which the
						// loop below and trackerLine_ValueChanged rely on.
						trackLine.Parent = _iArrColIndex[i] >= 0 ? this : null;
						trackLine.Style = lornetroTrackerTwainLine.Styles.SeparatedHorizontal;
						trackLine.LineWidth = 0;
						trackLine.United = false;
                        trackLine.TrackersEnabled = !_noFilters.Contains(_iArrColIndex[i]);


                        int iDataRealIndex = this._iArrColIndex[i];
						// Data indices run through the input parameters first, then the outputs,
						// then the synthetic parameters. For example, with 3 inputs and 2 outputs,
						// 0–2 are inputs, 3–4 are outputs, and 5 and above are synthetic entry 0
						// and up.
						if (this._inParamCount > iDataRealIndex)
						{
							trackLine.ForeColor1 = nmDrawColumnFromTaskDataHelper.clrCol_InParam;
							trackLine.ContourBackColor1 = nmDrawColumnFromTaskDataHelper.clrCol_InParam_ContourBack;
						}
						else if (this._outParamCount > (iDataRealIndex - this._inParamCount))
						{
							bool isPrognosisType = _nmti == null || _nmti.OutParams.Item(iDataRealIndex - this._inParamCount).Type == nmOutTaskParamType.PrognosisType;
							trackLine.ForeColor1 = isPrognosisType ? nmDrawColumnFromTaskDataHelper.clrCol_OutSynParam : nmDrawColumnFromTaskDataHelper.clrCol_CritOutParam;
							trackLine.ContourBackColor1 = isPrognosisType ? nmDrawColumnFromTaskDataHelper.clrCol_OutSynParam_ContourBack : nmDrawColumnFromTaskDataHelper.clrCol_CritOutParam_ContourBack;
						}
						else
						{
							int i1 = iDataRealIndex - this._outParamCount - this._inParamCount;
							nmSyntheticTaskParamInfo tpInfo = _nmti == null ? null : _nmti.SyntheticParams.Item(i1);
							bool isPrognosisType = _nmti == null || tpInfo.Type != nmSyntheticTaskParamType.Prognosis;
							trackLine.ForeColor1 = isPrognosisType ? nmDrawColumnFromTaskDataHelper.clrCol_CritOutParam : nmDrawColumnFromTaskDataHelper.clrCol_OutSynParam;
							trackLine.ContourBackColor1 = isPrognosisType ? nmDrawColumnFromTaskDataHelper.clrCol_OutSynParam_ContourBack : nmDrawColumnFromTaskDataHelper.clrCol_CritOutParam_ContourBack;
						}
						trackLine.ForeColor2 = trackLine.ForeColor1;
						trackLine.ContourBackColor2 = trackLine.ContourBackColor1;
       
						// The order of the two assignments depends on how the new range lies
						// against the current one. When the new maximum is below the current
						// Minimum, Minimum is set first. Otherwise Maximum is set first. In both
						// cases Maximum is never below Minimum between the two assignments.
						if (_dArrMax[i] < trackLine.Minimum)
						{
							trackLine.Minimum = this._dArrMin[i];
							trackLine.Maximum = this._dArrMax[i];
						}
						else
						{
							trackLine.Maximum = this._dArrMax[i];
							trackLine.Minimum = this._dArrMin[i];
						}

						double dMinValue = trackLine.Minimum;
						double dMaxValue = trackLine.Maximum;

						if (null == Filter)
						{
							Filter = new nmFilter();
						}

						// An empty filter is first initialised to "no limits" from the task, or
						// from the project when there is no task, so that lookups by filter ID
						// find an entry.
						if (0 == Filter.m_FilterSettings.Count)
						{
							if (null == _nmti)
							{
								Filter.InitToNoneByModelInfo(nmProjInfoCls.ActiveProject);
							}
							else
							{
								Filter.InitToNoneFromTask(_nmti);
							}
						}

						//если фильтр есть
						if (_iArrFilterID[i] != 0)
						{
							nmFilterParamSetting filterSetting = Filter.m_FilterSettings[_iArrFilterID[i]];
							if (filterSetting.bLimitLower)
							{
								dMinValue = filterSetting.dLimitLower;
							}
							if (filterSetting.bLimitUpper)
							{
								dMaxValue = filterSetting.dLimitUpper;
							}
						}

						try
						{
							// A filter limit is used only when it lies strictly inside the column
							// range. A limit at or beyond an end puts the slider on that end.
							trackLine.ValueUpper = dMaxValue < trackLine.Maximum && dMaxValue > trackLine.Minimum ? dMaxValue : trackLine.Maximum;
							trackLine.ValueLower = dMinValue < trackLine.Maximum && dMinValue > trackLine.Minimum ? dMinValue : trackLine.Minimum;
                            // The handler is subscribed only after ValueUpper and ValueLower are
                            // set. This keeps the initial positioning from being written back into
                            // the filter.
                            trackLine.ValueChanged += new lornetroTrackerTwainLineValueChangedEventHandler(trackerLine_ValueChanged);
                        }
                        catch (Exception)
                        {
                        }
                        _trackerLines.Add(trackLine);
                    }
                        
	                UpdateTrackersOnFilterManagingChanged();

	                foreach (lornetroTrackerTwainLine iData in _trackerLines)
	                {
	                    iData.Refresh(forceUpdate);
	                }
				}
            }

			if (this._iArrLefts != null)
			{
				for (int i = 0; i < this._iArrLefts.Length; i++)
				{
					lornetroTrackerTwainLine line = this._trackerLines[i];
					int x = _iArrLefts[i] + _iArrWidths[i] - _iIndent;
					line.Area = new Rectangle(x, 11, x, this.ClientSize.Height - 20);
				}
			}
		}

		/// <summary>
		/// Это режим управления фильтром - кнопка нажата или нет
		/// </summary>
		public bool UseFilters
		{
			get { return pnlBtnFilterManage.Pressed; }
			set
			{
				pnlBtnFilterManage.Pressed = value;
			}
		}

		public bool UseGradient
		{
			get { return pnlBtnGradient.Pressed; }
			set
			{
				pnlBtnGradient.Pressed = value;
			}
		}

		/// <summary>
		/// Устанавливает трекеры в соответствии с режимом управления фильтром
		/// </summary>
		private void UpdateTrackersOnFilterManagingChanged()
		{
			foreach (lornetroTrackerTwainLine line in _trackerLines)
			{
				int iHTrackersCount = 5;
				Point[] arrH = { new Point(10, 0), new Point(0, 5), new Point(10, 10) };

				int iVertTrackersCount = 4;
				Point[] arrV = { new Point(7, 0), new Point(0, 4), new Point(7, 7) };
				if (pnlBtnFilterManage.Pressed)
				{
					// The manage mode uses larger trackers that can be moved. Otherwise the
					// trackers are smaller and fixed.
					line.DrawStyle = lornetroTracker.DrawStyles.Big;
					line.SetTrackers(arrH, iHTrackersCount);
				}
				else
				{
					line.DrawStyle = lornetroTracker.DrawStyles.Middle;
					line.SetTrackers(arrV, iVertTrackersCount);

				}
				line.Movable = pnlBtnFilterManage.Pressed;
			}
		}

		/// <summary>
		/// Фильтр
		/// </summary>
		public nmFilter Filter
		{
			get
			{
				if (_nmti == null)
				{
					if (null == nmProjInfoCls.ActiveProject)
					{
						return null;
					}
					else
					{
						return nmProjInfoCls.ActiveProject.ParamStudioProtocolFilter;
					}
				}
				else
				{
					return _nmti.Filter;
				}
			}

			// With neither a task nor an active project, the new value is discarded.
			protected set
			{
				if (_nmti == null)
				{
					if (null == nmProjInfoCls.ActiveProject)
					{
						return;
					}
					else
					{
						nmProjInfoCls.ActiveProject.ParamStudioProtocolFilter = value;
					}
				}
				else
				{
					_nmti.Filter = value;
				}

                UpdateFilterStateImage();
			}
		}

        /// <summary>
        /// Обновляет иконку для фильтра от вызвавшего его события вызванного внутри TasksGraph, установитель для 
        /// nmProjInfo.nmFilter Filter вызывает его при смене фильтра.
        /// </summary>
        private void UpdateFilterStateImage()
        {
            // The clear-all icon shows "on" only when some setting with a non-zero RefID has a
            // lower or upper limit.
            bool leave = Filter != null && Filter.m_FilterSettings != null && Filter.m_FilterSettings.Count > 0;
            if (leave)
            {
                leave = false;

                foreach (nmFilterParamSetting fps in Filter.m_FilterSettings)
                {
                    if (null ==  fps)
                        continue;

                    if (fps.RefID == 0)
                        continue;

                    if (fps.bLimitLower || fps.bLimitUpper)
                    {
                        leave = true;
                        break;
                    }
                }
            }

            pnlBtnFilterCLearAll.Image = leave ? Resources.filter_undo_on : Resources.filter_undo_off;
        }


        /// <summary>
        /// Событие - фильтр изменился
        /// </summary>
        public event nmGraphTracksFilterChanged FilterChanged;

		private void RaiseFilterChanged()
		{
            UpdateFilterStateImage();

            if (FilterChanged != null)
				FilterChanged(this);
		}

		/// <summary>
		/// Событие - изменился режим градиен цветов
		/// </summary>
		public event nmGraphTracksGradientModeChanged GradientModeChanged;

		private void RaiseGradientModeChanged()
		{
			if (GradientModeChanged != null)
				GradientModeChanged(this);
		}

		/// <summary>
		/// Событие - изменился режим фильтрации
		/// </summary>
		public event nmGraphTracksFilterModeChanged FilterModeChanged;

		private void RaiseFilterModeChanged()
		{
			if (FilterModeChanged != null)
				FilterModeChanged(this);
		}

		/// <summary>
		/// Перехватываем сообщения WM_ERASEBKGND и WM_PAINT
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			if (c_WM_ERASEBKGND == m.Msg)
			{
				// Нет отрисовки. Всё рисую OnPaint сам!
				return;
			}
			else if (c_WM_PAINT == m.Msg)
			{
				DateTime dtNow = new DateTime().NowUTC();
				TimeSpan ts = dtNow.Subtract(_lastOnPaintDate);

				// A deferred repaint is already pending, so this WM_PAINT is dropped. It is let
				// through only when c_IntervalTooLongOnPaintMs has passed since the last accepted
				// paint, and then the pending timer is cancelled.
				if (_timerOnPaintStarted)
				{
					// Отрисовка идёт слишком долго.
					if (ts.TotalMilliseconds >= c_IntervalTooLongOnPaintMs)
					{
						_timerOnPaintStarted = false;
						_timerOnPaint.Stop();
					}
					else
					{
						return;
					}
				}
				else
				{
					// Отрисовка была недавно или ещё идёт.
					if (ts.TotalMilliseconds < _timerOnPaintIntervalMs || _OnPaint_InProcess)
					{
						_timerOnPaintStarted = true;
						_timerOnPaint.Interval = _timerOnPaintIntervalMs;
						_timerOnPaint.Start();

						return;
					}
				}

				_lastOnPaintDate = dtNow;
			}

			base.WndProc(ref m);
		}

		private void RepaintItems(Graphics g)
		{
			g.SmoothingMode = SmoothingMode.HighQuality;

			g.Clear(Color.White);

			int iYFrom = 10;
			int iYTo = this.Height - 10;

			// Nothing is drawn when the band between iYFrom and iYTo is 10 px or less.
			if ((this._iArrLefts != null) && (this._iArrLefts.Length > 0) && Math.Abs(iYTo - iYFrom) > 10)
			{
				List<List<int>> arrDrawString = new List<List<int>>();

				for (int i = 0; i < this._iArrLefts.Length; i++)
				{
					arrDrawString.Add(null);
				}

				for (int i = 0; i < this._iArrLefts.Length; i++)
				{
					List<int> arrElem = arrDrawString[i];
					if (arrElem != null)
					{
						DrawMiddleString(g, i, arrElem[0], arrElem[1], arrElem[2]);
					}
				}

				DrawColsBound(g, iYFrom, iYTo);
				DrawRows(g, iYFrom, iYTo, arrDrawString);
				// The current row is drawn after all other rows, 3 px wide, so it stays on top.
				// Text, trackers and labels are drawn last, over the lines.
				DrawRow(g, _iRowCur, _clrCurrentRowColor, DashStyle.Solid, 3f, iYFrom, iYTo, null);

				DrawColsString(g, iYFrom, iYTo);
				DrawTrackerLines(g);
				DrawUserLabels(g);
			}
		}

		public void ForceRepaint()
		{
			// This draws straight onto the control outside WM_PAINT, so it bypasses the throttle
			// and the double buffer.
			using (Graphics g = this.CreateGraphics())
			{
				RepaintItems(g);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_OnPaint_InProcess)
			{
				return;
			}

			_OnPaint_InProcess = true;

			DateTime dtStart = new DateTime().NowUTC(); // Начало таймировки отрисовки.

			try
			{
				Graphics g = e.Graphics;
				RepaintItems(g);
				base.OnPaint(e);
			}
			catch (Exception)
			{
				_timerOnPaintStarted = false;
				_timerOnPaint.Stop();
			}
			finally
			{
				DateTime dtEnd = new DateTime().NowUTC(); // Конец таймировки отрисовки.
				// Each paint sets the throttle interval to twice its own duration, with a floor of
				// c_timerOnPaintIntervalMs. A paint of 80 ms gives 160 ms, and a paint of 10 ms
				// gives 20 ms, which is raised to 50 ms.
				_timerOnPaintIntervalMs = (int)(dtEnd.Subtract(dtStart).TotalMilliseconds * 2);

				if (_timerOnPaintIntervalMs < c_timerOnPaintIntervalMs)
				{
					_timerOnPaintIntervalMs = c_timerOnPaintIntervalMs;
				}

				_OnPaint_InProcess = false;
			}
		}

		private void _timerOnPaint_Elapsed(object sender, ElapsedEventArgs e)
		{
			// If a paint is still running, the timer is left running. It fires again after the
			// next interval, because a System.Timers.Timer repeats by default.
			if (_OnPaint_InProcess)
			{
				return;
			}

			_timerOnPaintStarted = false;
			_timerOnPaint.Stop();
			this.Refresh();
		}

		private void trackerLine_ValueChanged(object sender, lornetroTrackerTwainIndex trackerIndex, double newValue)
		{
			// This guards against re-entry when changing the filter raises ValueChanged again.
			// UpdateTrackLines also reads the flag to avoid rebuilding the lines mid-drag.
			if (trackerLine_ValueChanged_running)
			{
				return;
			}

			trackerLine_ValueChanged_running = true;

			try
			{
				if (null == Filter)
				{
					return;
				}

				lornetroTrackerTwainLine line = (lornetroTrackerTwainLine)sender;
				int iTrackerIndex = _trackerLines.IndexOf(line);
				int iColIndex = this._iArrColIndex[iTrackerIndex];

				// On the first drag of a column that has no filter ID, the column adopts the RefID
				// of the filter setting at its data index. Later drags reuse that ID.
				if (this._iArrFilterID[iTrackerIndex] == 0)
				{
					this._iArrFilterID[iTrackerIndex] = this.Filter.m_FilterSettings[iColIndex].RefID;
				}

				nmFilterParamSetting fltrSetting = this.Filter.m_FilterSettings[this._iArrFilterID[iTrackerIndex]];
				// 0 is the lower tracker. A limit is switched on only while its slider is away
				// from the range end, so dragging it back to the end clears the limit.
				if (0 == trackerIndex)
				{
					fltrSetting.bLimitLower = (line.ValueLower > line.Minimum);
					fltrSetting.dLimitLower = line.ValueLower;
				}
				else if (lornetroTrackerTwainIndex.Upper == trackerIndex)
				{
					fltrSetting.bLimitUpper = (line.ValueUpper < line.Maximum);
					fltrSetting.dLimitUpper = line.ValueUpper;
				}

				RaiseFilterChanged();
			}
			finally
			{
				trackerLine_ValueChanged_running = false;
			}
		}

		private void pnlBtnFilterManage_hButtonClick(object sender, EventArgs e)
		{
			// This guards against re-entry while the button state changes. The same pattern is
			// used by the other two button handlers.
			if (pnlBtnFilterManage_OnPress_running)
			{
				return;
			}

			pnlBtnFilterManage_OnPress_running = true;

			pnlBtnFilterManage.Pressed = !pnlBtnFilterManage.Pressed;

			pnlBtnFilterManage.Image = pnlBtnFilterManage.Pressed ? Resources.filtr_control
				: Resources.filtr_control_on;

			UpdateTrackersOnFilterManagingChanged();
			Refresh();

			// Сообщаем  родителю, что режим фильтрации изменился
			RaiseFilterModeChanged();

			pnlBtnFilterManage_OnPress_running = false;
		}

		private void pnlBtnFilterClearAll_hButtonClick(object sender, EventArgs e)
		{
			if (pnlBtnFilterClearAll_hButtonClick_running)
			{
				return;
			}

			pnlBtnFilterClearAll_hButtonClick_running = true;

			// The filter is replaced by one with no limits. Nothing here moves the sliders; they
			// keep their positions until UpdateTracks runs again.
			Filter = new nmFilter();
			if (null == _nmti)
			{
				Filter.InitToNoneByModelInfo(nmProjInfoCls.ActiveProject);
			}
			else
			{
				Filter.InitToNoneFromTask(_nmti);
			}

			// Сообщаем  родителю, что фильтрация изменилась
			RaiseFilterChanged();

			pnlBtnFilterClearAll_hButtonClick_running = false;
		}

		private void pnlBtnGradient_hButtonClick(object sender, EventArgs e)
		{
			if (pnlBtnGradient_hButtonClick_running)
			{
				return;
			}

			pnlBtnGradient_hButtonClick_running = true;

			pnlBtnGradient.Pressed = !pnlBtnGradient.Pressed;
			Refresh();

			// Сообщаем  родителю, что режим градиента изменился
			RaiseGradientModeChanged();

			pnlBtnGradient_hButtonClick_running = false;
		}

		private void nmGraphTracks_Resize(object sender, EventArgs e)
		{
			foreach (lornetroTrackerTwainLine line in _trackerLines)
			{
				// Only the height follows a resize. X stays as set by UpdateTrackLines.
				line.Area = new Rectangle(line.Area.X, line.Area.Y, line.Area.X, this.ClientSize.Height - 20);
			}
		}

		/// <summary>
		/// Проверка значения на валидность
		/// </summary>
		/// <param name="val">проверяемое значение</param>
		/// <returns>true - значение валидно, false значение невалидно</returns>
		private bool CheckValue(object val)
		{
			// A null value is rejected before the unboxing cast. Abnormal values skip the point.
			if (val == null)
				return false;
			return !nmMathHelper.ValueIsAbnormal((double)val);
		}

		private void DrawPointMarker(Graphics g, nmPointMarker marker, Point pos)
		{
			if (!marker.Used)
			{
				return;
			}

			using (SolidBrush br = new SolidBrush(marker.Color))
				using (Font fnt = marker.MarkerFont.GetNetFont())
				{
					string s = marker.sMarkSymbol;

					SizeF sz = g.MeasureString(s, fnt);

					// The marker symbol is centred on the point.
					PointF pt = new PointF(
						pos.X - sz.Width / 2, pos.Y - sz.Height / 2);

					g.DrawString(s, fnt, br, pt);
				}
		}

		private void DrawUserLabels(System.Drawing.Graphics g)
		{
			if (!_graph._bDrawLabel ||
				(!_graph.ptMarkerLabel.Used && !_graph.ptMarkerLabel2.Used) ||
				null == _graph._MarkParams)
			{
				return;
			}

			for (int i = 0; i < this._iArrColIndex.Length; i++)
			{
				int ColIndex = _iArrColIndex[i];
				if (-1 == ColIndex)
				{
					continue;
				}

				object val = _graph._MarkParams[ColIndex].dValue;
				if (null == val)
				{
					continue;
				}

				if (val is string && ((string)val).Length == 0)
				{
					continue;
				}

				Point pos = this._trackerLines[i].ValueToPos(
					Convert.ToDouble(_graph._MarkParams[ColIndex].dValue));

				DrawPointMarker(g, _graph.ptMarkerLabel2, pos);
				DrawPointMarker(g, _graph.ptMarkerLabel, pos);
			}
		}

		private void DrawTrackerLines(System.Drawing.Graphics g)
		{
			foreach (lornetroTrackerTwainLine tTrackerLine in _trackerLines)
			{
				if (tTrackerLine.OwnerDraw)
				{
					tTrackerLine.Redraw(g);
				}
			}
		}

		private void DrawColsBound(System.Drawing.Graphics g, int iYFrom, int iYTo)
		{
			for (int i = 0; i < this._iArrLefts.Length; i++)
			{
				int iDataRealIndex = this._iArrColIndex[i];

				int x = _iArrLefts[i] + _iArrWidths[i] - _iIndent;

				if (iDataRealIndex != -1)
				{
					//Значения Min и Max для столбца
					double dMinValue = this._dArrMin[i];
					double dMaxValue = this._dArrMax[i];

					//Значения из фильтра для столбца фильтра
					double dMinFilterValue = dMinValue;
					double dMaxFilterValue = dMaxValue;

					//Значения позиций для столбца фильтра
					int iYMinFilter = iYFrom;
					int iYMaxFilter = iYTo;

					if (null != Filter && _iArrFilterID[i] != 0)
					{
						nmFilterParamSetting filterSetting = Filter.m_FilterSettings[_iArrFilterID[i]];
						if (filterSetting.bLimitLower)
						{
							dMinFilterValue = filterSetting.dLimitLower;
							// Screen Y grows downward, so the lower filter limit moves the bottom
							// edge (iYMaxFilter). With a band of 10..110, a range of 0..50 and a
							// lower limit of 10, the ratio is 0.2, which gives y = 110 − 20 = 90.
							// A zero-width range makes the ratio NaN or infinite, and the limit is
							// then drawn at mid-height.
							double yParam = (double)(dMinFilterValue - dMinValue) / (double)(dMaxValue - dMinValue);
							if (double.IsNaN(yParam) || double.IsInfinity(yParam))
								yParam = 0.5;
							iYMaxFilter = (int)((iYTo - iYFrom) * yParam);
							iYMaxFilter = iYTo - iYMaxFilter;
							if (iYMaxFilter > iYTo)
							{
								iYMaxFilter = iYTo;
							}
						}

						if (filterSetting.bLimitUpper)
						{
							dMaxFilterValue = filterSetting.dLimitUpper;
							double yParam = (double)(dMaxFilterValue - dMinValue) / (double)(dMaxValue - dMinValue);
							if (double.IsNaN(yParam) || double.IsInfinity(yParam))
								yParam = 0.5;
							iYMinFilter = (int)((iYTo - iYFrom) * yParam);
							iYMinFilter = iYTo - iYMinFilter;
							if (iYMinFilter < iYFrom)
							{
								iYMinFilter = iYFrom;
							}
						}
					}

					//Сигнализация - область значений столбца выделяется отдельно.
					int iYMinSignal = iYFrom;
					int iYMaxSignal = iYTo;

					if (null != _nmti)
					{
						double dMin = double.NaN;
						double dMax = double.NaN;

						if (iDataRealIndex < _nmti.InParams.Count)
						{
							nmInTaskParamInfo tpInfo  = _nmti.InParams.Item(iDataRealIndex);

							dMin = tpInfo.LimitBottom;
							dMax = tpInfo.LimitTop;
						}
						else if (iDataRealIndex < _nmti.InParams.Count + _nmti.OutParams.Count)
						{ 
							nmOutTaskParamInfo tpInfo = _nmti.OutParams.Item(iDataRealIndex - _nmti.InParams.Count);

							dMin = tpInfo.LimitBottom;
							dMax = tpInfo.LimitTop;
						}
						else
						{ 
							nmSyntheticTaskParamInfo tpInfo = 
								_nmti.SyntheticParams.Item(iDataRealIndex - _nmti.InParams.Count - _nmti.OutParams.Count);

							dMin = tpInfo.LimitBottom;
							dMax = tpInfo.LimitTop;
						}

						//Значения из границ для сигнализации
						double dMinSignalValue = this._dArrMin2[i];
						double dMaxSignalValue = this._dArrMax2[i];

						//Сигнализация снизу.
						if (!double.IsNaN(dMin) && dMinSignalValue > dMin)
						{
							double dParam = (double)(dMinSignalValue - dMinValue) / (double)(dMaxValue - dMinValue);
							if (double.IsNaN(dParam) || double.IsInfinity(dParam))
								dParam = 0.5;
							iYMaxSignal = (int)((iYTo - iYFrom) * dParam);
							iYMaxSignal = iYTo - iYMaxSignal;
							if (iYMaxSignal > iYTo)
							{
								iYMaxSignal = iYTo;
							}
						}

						//Сигнализация сверху.
						if (!double.IsNaN(dMax) && dMaxSignalValue < dMax)
						{ 
							double dParam = (double)(dMaxSignalValue - dMinValue) / (double)(dMaxValue - dMinValue);
							if (double.IsNaN(dParam) || double.IsInfinity(dParam))
								dParam = 0.5;
							iYMinSignal = (int)((iYTo - iYFrom) * dParam);
							iYMinSignal = iYTo - iYMinSignal;
							if (iYMinSignal < iYFrom)
							{
								iYMinSignal = iYFrom;
							}
						}
					}


					nmDrawColumnFromTaskDataHelper.DrawColumn(g, this._nmti, iDataRealIndex, x, 10, iYFrom, iYTo, iYMinFilter, iYMaxFilter, iYMinSignal, iYMaxSignal);
				}
			}
		}

		private void DrawColsString(System.Drawing.Graphics g, int iYFrom, int iYTo)
		{
			for (int i = 0; i < this._iArrLefts.Length; i++)
			{
				int x = _iArrLefts[i] + _iArrWidths[i] - _iIndent;

				if (_iArrColIndex[i] != -1)
				{
					int iYMinFilter = iYFrom;
					int iYMaxFilter = iYTo;

					if (null != Filter && _iArrFilterID[i] != 0)
					{
						nmFilterParamSetting filterSetting = Filter.m_FilterSettings[_iArrFilterID[i]];

						if (filterSetting.bLimitLower)
						{
							double yParam = (double)(
								filterSetting.dLimitLower - _dArrMin[i])
								/ (double)(_dArrMax[i] - _dArrMin[i]);

							if (double.IsNaN(yParam) || double.IsInfinity(yParam))
								yParam = 0.5;

							iYMaxFilter = (int)((iYTo - iYFrom) * yParam);
							iYMaxFilter = iYTo - iYMaxFilter;

							if (iYMaxFilter > iYTo)
							{
								iYMaxFilter = iYTo;
							}
						}

						if (filterSetting.bLimitUpper)
						{
							double yParam = (double)(
								filterSetting.dLimitUpper - _dArrMin[i])
								/ (double)(_dArrMax[i] - _dArrMin[i]);

							if (double.IsNaN(yParam) || double.IsInfinity(yParam))
								yParam = 0.5;

							iYMinFilter = (int)((iYTo - iYFrom) * yParam);
							iYMinFilter = iYTo - iYMinFilter;

							if (iYMinFilter < iYFrom)
							{
								iYMinFilter = iYFrom;
							}
						}
					}

					double min = this._dArrMin[i];
					double max = this._dArrMax[i];

					nmDrawColumnFromTaskDataHelper.DrawColumnString(g, this._nmti,
						this._iArrColIndex[i], x, 10, iYFrom, iYTo,
						iYMinFilter, iYMaxFilter,
						this._dValueArr, i, min, max,
						min != max ? this._formats != null ? this._formats[i] : "" : null);
				}
			}
		}

		private void DrawRows(System.Drawing.Graphics g, int iYFrom, int iYTo, List<List<int>> arrDrawString)
		{
			if (this._dValueArr == null)
			{
				return;
			}

			int iRowAmount = this._dValueArr.GetLength(nmGridConst.ciArrDimRow);

			// A null marked set draws every row. Otherwise only the marked indices that lie within
			// the data are drawn.
			if (null == _mapMarked)
			{
				for (int i = 0; i < iRowAmount; i++)
				{
					DrawRow(g, i, iYFrom, iYTo, arrDrawString);
				}
			}
			else
			{
				// Много быстрее
				foreach (int in1 in _mapMarked)
				{
					if (nmArrayHelper.CheckBounds(this._dValueArr, 0, in1))
						DrawRow(g, in1, iYFrom, iYTo, arrDrawString);
				}
			}
		}

		private static int toColorVal(double val)
		{
			double coeff = nmProjInfoCls.Default.Project.GradientBrightness;

			// Mode 0 scales a channel by a percentage, so 200 at 50 gives 100. Mode 1 adds the
			// setting as an offset and clamps the result to 0..255, so 200 plus 80 gives 255. Mode
			// 1 is always used, because _brightnessMode is never changed.
			if (0 == _brightnessMode)
			{
				// Режим проценты
				return (int)(val * coeff / 100);
			}
			else
			{
				// Режим по внутренним формулам
				val += coeff;

				if (val > 255)
				{
					val = 255;
				}
				else if (val < 0)
				{
					val = 0;
				}

				return (int)val;
			}
		}

		/// <summary>
		/// Вычисляет промежуточный цвет между двумя цветами для значения current
		/// в диапазоне от min до max.
		/// </summary>
		private static Color getGradientColor(Color clr1, Color clr2, double min, double max, double current)
		{
			try
			{
				if (clr1 == clr2)
				{
					return Color.FromArgb(toColorVal(clr1.R), toColorVal(clr1.G), toColorVal(clr1.B));
				}

				// This interpolates each channel linearly. For example, R going from 0 to 200 at
				// coeff 0.25 gives 50 before brightness is applied.
				double coeff = (current - min) / (max - min);

				return Color.FromArgb(
					toColorVal(clr1.R - (clr1.R - clr2.R) * coeff),
					toColorVal(clr1.G - (clr1.G - clr2.G) * coeff),
					toColorVal(clr1.B - (clr1.B - clr2.B) * coeff));
			}
			catch (Exception)
			{
			}

			return Color.Red;
		}

		private static Color NextColor(double min, double max, double val, List<Color> clrs, bool blur)
		{
			if (0 == clrs.Count)
			{
				return Color.Red;
			}
			else if (1 == clrs.Count)
			{
				return clrs[0];
			}
			else
			{
				double dNormalWidth = max - min;

				// A zero-width range always maps to the middle colour of the palette.
				if (0 == dNormalWidth)
				{
					return clrs[clrs.Count / 2];
				}

				// With blur, n colours make n−1 ranges that blend into the next colour. Without
				// blur, they make n bands of solid colour. Take 3 colours and the range 0..100.
				// With blur the step is 50, and 75 falls in range 1, halfway from colour 1 to
				// colour 2. Without blur the step is 33.3, and 75 gives colour 2.
				int iRangeCount = blur ? clrs.Count - 1 : clrs.Count;

				double dNormalStep = dNormalWidth / iRangeCount;

				// На какой двойке сидим
				int offset = (int)((val - min) / dNormalStep);

				// A value equal to max gives an offset equal to the range count. It is clamped
				// here for plain bands, and with blur it is kept on the last colour by the check
				// below.
				if (offset >= clrs.Count)
				{
					offset = clrs.Count - 1;
				}

				// Находим соответствующие текущей двойке цвета
				Color clr0 = clrs[offset];
				Color clr1 = blur ? clrs[offset == iRangeCount ? offset : offset + 1] : clr0;

				double dNormalMin1 = min + offset * dNormalStep;
				double dNormalMax1 = min + (offset + 1) * dNormalStep;

				// Вычисляем промежуточные цвета
				Color clrCoeff = getGradientColor(clr0, blur ? clr1 : clr0, dNormalMin1, dNormalMax1, val);

				return clrCoeff;
			}
		}

		private Color NextColor(int rowIndex)
		{
			double min0 = this._dArrMin[_gradientParamIndex];
			double min1 = this._dArrMin2[_gradientParamIndex];

			// The gradient spans the union of the display range and the alarm range, so values
			// outside the display range still get distinct colours.
			double min = min0 < min1 ? min0 : min1;

			double max0 = this._dArrMax[_gradientParamIndex];
			double max1 = this._dArrMax2[_gradientParamIndex];

			double max = max0 > max1 ? max0 : max1;

			double val = this._dValueArr[rowIndex, _gradientParamIndex];

			return NextColor(min, max, val,
				nmProjInfoCls.Default.Project.GradientColors,
				nmProjInfoCls.Default.Project.GradientBlur);
		}

		private void DrawRow(System.Drawing.Graphics g, int arrIndex, 
			int iYFrom, int iYTo, List<List<int>> arrDrawString)
		{
			Color clrLine;
			DashStyle dashStyle;

			// Rows missing from the filtered set are dotted in the invalid-marker colour. A null
			// set draws every row solid light grey. The gradient replaces the colour but keeps the
			// dash style.
			if ((null != _mapFiltered) && (!_mapFiltered.Contains(arrIndex)))
			{
				clrLine = _graph.ptMarkerInvalid2.Color;
				dashStyle = DashStyle.Dot;
			}
			else
			{
				clrLine = Color.LightGray;
				dashStyle = DashStyle.Solid;
			}

			if (pnlBtnGradient.Pressed && _gradientParamIndex >= 0)
			{
				clrLine = NextColor(arrIndex);
			}

			DrawRow(g, arrIndex, clrLine, dashStyle, 0.5F, iYFrom, iYTo, arrDrawString);
		}

		private void DrawRow(Graphics g, int arrIndex, Color clrLine, 
			DashStyle dashStyle, float fLineWidth,
			int iYFrom, int iYTo, List<List<int>> arrDrawString)
		{
			if (arrIndex < 0)
			{
				return;
			}

			if (!nmArrayHelper.CheckBounds(this._dValueArr, 0, arrIndex))
			{
				return; // Выход за пределы Грида.
			}

			Point pt1 = new Point();

			using (Pen pen = new Pen(clrLine, fLineWidth))
			{
				for (int i = 0; i < this._iArrLefts.Length; i++)
				{
					if (-1 != (this._iArrColIndex[i])
						&& this.CheckValue(this._dValueArr[arrIndex, i]))
					{
						// Вычисляю текущую позицию Y
						double dColMin = this._dArrMin[i];
						double dColMax = this._dArrMax[i];

						double dCurValue = this._dValueArr[arrIndex, i];

						bool bDrawString = false;

						// Обработка исключительной ситуации, когда только
						// в одном параметре пришла точка, которая вышла за пределы
						// возможно у другого параметра, это был маркер invalid.
						double dParam;
						// In a zero-width column, a value above the column is placed at twice the
						// band height and a value below it at −1, so both fall outside the band
						// and are drawn clipped. A value equal to the column sits in the middle,
						// and its number is shown as text.
						if (0 == (dColMax - dColMin))
						{
							if (dCurValue > dColMax)
							{
								dParam = 2;
							}
							else if (dCurValue < dColMin)
							{
								dParam = -1;
							}
							else
							{
								dParam = 0.5;
								bDrawString = true;
							}

						}
						else
						{
							dParam = (double)(dCurValue - dColMin) /
								(double)(dColMax - dColMin);
						}

						// Рассчитываем y
						int yp = iYTo - (int)((iYTo - iYFrom) * dParam);

						int x = _iArrLefts[i] + _iArrWidths[i] - _iIndent;

						Point pt2 = new Point(x, yp);

						// The first drawn point starts the polyline. Columns with index -1, or
						// with an invalid value, do not reset pt1, so the line bridges over them.
						if (pt1.IsEmpty)
						{
							pt1 = pt2;
						}

						try
						{
							// Рисование реального отрезка прямой
							bool bOutOfBound1 = (pt1.Y >= iYFrom && pt1.Y <= iYTo);
							bool bOutOfBound2 = (pt2.Y >= iYFrom && pt2.Y <= iYTo);

							if (bOutOfBound1 & bOutOfBound2)
							{
								// В пределах
								pen.DashStyle = dashStyle;
								g.DrawLine(pen, pt1, pt2);
							}
							else
							{
								// Выходит за пределы
								Point ppp1 = pt1;
								Point ppp2 = pt2;

								if (ppp1.Y < iYFrom)
								{
									ppp1.Y = iYFrom;
								}

								if (ppp1.Y > iYTo)
								{
									ppp1.Y = iYTo;
								}

								if (ppp2.Y < iYFrom)
								{
									ppp2.Y = iYFrom;
								}

								if (ppp2.Y > iYTo)
								{
									ppp2.Y = iYTo;
								}

								// When one end leaves the band, the first quarter of the segment
								// from the end inside the band is drawn in the row's style. The
								// rest of the segment is drawn dashed 3/3, with both ends clamped
								// to the band.
								int coef = 4;

								if (bOutOfBound1)
								{
									Point pt = ppp1;
									ppp1.Y = ppp1.Y + (ppp2.Y - ppp1.Y) / coef;
									ppp1.X = ppp1.X + (ppp2.X - ppp1.X) / coef;
									pen.DashStyle = dashStyle;
									g.DrawLine(pen, pt, ppp1);
								}
								else if (bOutOfBound2)
								{
									Point pt = ppp2;
									ppp2.Y = ppp2.Y - (ppp2.Y - ppp1.Y) / coef;
									ppp2.X = ppp2.X - (ppp2.X - ppp1.X) / coef;
									pen.DashStyle = dashStyle;
									g.DrawLine(pen, pt, ppp2);
								}

								pen.DashStyle = DashStyle.Dash;
								pen.DashPattern = new float[] { 3, 3 };
								g.DrawLine(pen, ppp1, ppp2);
							}

							// Если минимум и максимум столбца совпадают, то нужно нарисовать значение посередине.
							if (bDrawString)
							{
								// When a list is given, at most one middle value per column is
								// kept, taken from the first row that needs it. Without a list,
								// which is the case for the current row, the text is drawn at
								// once.
								if (null != arrDrawString)
								{
									if (arrDrawString[i] == null)
									{
										List<int> arrElem = new List<int>();
										arrElem.Add(x);
										arrElem.Add(yp);
										arrElem.Add(iYTo);
										arrDrawString[i] = arrElem;
									}
								}
								else
								{
									DrawMiddleString(g, i, x, yp, iYTo);
								}
							}
						}
						catch
						{
						}
						pt1 = pt2;
					}

				}
			}
		}

		private void DrawMiddleString(Graphics g, int i, int iX,
			int iYResult, int iYTo)
		{
			double dParam = 0.5;

			if (_formats == null)
			{
				DrawString(g,
					nmVariantHelper.ToString(_dArrMin[i] + (_dArrMax[i] - _dArrMin[i]) * dParam,
						System.Globalization.CultureInfo.CurrentCulture),
					iX, 10, iYResult, iYTo);
			}
			else
			{
				DrawString(g,
					nmFormatHelper.GetFormatedValue(
						_dArrMin[i] + (_dArrMax[i] - _dArrMin[i]) * dParam,
						_formats[i]),
					iX, 10, iYResult, iYTo);
			}
		}

		private static void DrawString(Graphics g,
			string sText, int iColumnX, int iWidth,
			int iYFrom, int iYTo)
		{
			SizeF size = g.MeasureString(sText, _fnt);

			// The text is right-aligned to the left of the column line, past its width and
			// _iOffset.
			int x = iColumnX - iWidth - _iOffset - (int)size.Width;

			int y = iYFrom;

			g.DrawString(sText, _fnt, new SolidBrush(Color.Black), x, y);
		}

		private static Font _fnt = new Font("Arial", 8.25F);

	}
}
