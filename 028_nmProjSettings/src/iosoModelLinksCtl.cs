// Декларация пространства имен
namespace nmProjSettings
{
	// Подключение пространств имен
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Timers;
	using nmProjInfo;
	using nmSharedConst;
	using nmShared;
	using nmMUI;

	public partial class iosoModelLinksCtl : UserControl
	{
		#region Private Class for Links storage

		// Структура данных для хранения информации о связи
		// parameter.ID <-> destination
		private class RowLinkData
		{
			/// <summary>
			/// True when the link belongs to the left grid, a foreign source feeding the current
			/// model; false for right-grid destinations. It decides which context-menu items are
			/// shown and which dialog mniLinkProperties_Click opens.
			/// </summary>
			public bool isLeftPanel;
			/// <summary>
			/// Project elements resolved by ElemFromIndex: a file parameter, a data file or an
			/// array. Either end may be null for free triangles and for the files caption triangle.
			/// </summary>
			public object Src, Dst;
			/// <summary>
			/// Written by DrawLink on every paint and read by GetRowTriangle for hit testing. Until
			/// the first paint they stay at (0,0).
			/// </summary>
			public Point SrcPoint, DstPoint; // точка начала связи
			/// <summary>
			/// Checked by the mouse handlers: a disabled link's triangles are neither highlighted
			/// nor clickable.
			/// </summary>
			public bool Enabled;
			/// <summary>
			/// Row index in modelDataTable of the current model's item that this link attaches to.
			/// -1 marks free triangles. Sort recomputes it after rows are reordered.
			/// </summary>
			public int LinkedRowIndex = -1;

			/// <summary>
			/// Every link starts enabled. A link whose source is a string or text file parameter is
			/// disabled, matching DrawFreeTriangleIfNeed, which draws no free triangle for such
			/// parameters.
			/// </summary>
			public RowLinkData(object src, object dst, int linkedRowIndex, bool isLeftPanel)
			{
				Src = src;
				Dst = dst;
				this.LinkedRowIndex = linkedRowIndex;
				this.isLeftPanel = isLeftPanel;
				this.Enabled = true;
				if (SrcIsParam)
				{
					if (((nmFileParamInfo)SrcAsParam).isString || ((nmFileParamInfo)SrcAsParam).isText)
					{
						this.Enabled = false;
					}
				}

			}

			// Проверка типа
			public static bool IsArray(object obj)
			{
				// Each Is* test is a plain type check, so null and any other type, such as
				// nmModelInfo, give false.
				return obj != null && obj is nmArrayInfo;
			}
			public static bool IsParam(object obj)
			{
				return obj != null && obj is nmFileParamInfo;
			}
			public static bool IsFile(object obj)
			{
				return obj != null && obj is nmDataFileInfo;
			}

			// Получить элемент в нужном типе
			public static nmArrayInfo AsArray(object obj)
			{
				// The As* helpers return null on a type mismatch, so callers must test with Is*
				// first or handle null.
				if (!IsArray(obj)) return null;
				return (nmArrayInfo)obj;
			}
			public static nmFileParamInfo AsParam(object obj)
			{
				if (!IsParam(obj)) return null;
				return (nmFileParamInfo)obj;
			}
			public static nmDataFileInfo AsFile(object obj)
			{
				if (!IsFile(obj)) return null;
				return (nmDataFileInfo)obj;
			}

			// Получить ID элемента
			public static uint getID(object obj)
			{
				// Tests parameter, then file, then array. Null or any other type returns 0, which
				// the rest of the control treats as "no element". For example, model header rows
				// are skipped by the id > 0 checks.
				if (IsParam(obj))
				{
					return AsParam(obj).ID;
				}
				else if (IsFile(obj))
				{
					return AsFile(obj).ID;
				}
				else if (IsArray(obj))
				{
					return AsArray(obj).ID;
				}
				else
				{
					return 0;
				}
			}

			// Проверки типа
			public bool SrcIsArray => IsArray(Src);
			public bool SrcIsParam => IsParam(Src);
			public bool DstIsArray => IsArray(Dst);
			public bool DstIsParam => IsParam(Dst);
			public bool SrcIsFile => IsFile(Src);
			public bool DstIsFile => IsFile(Dst);

			// Получение элемента разных типов
			public nmArrayInfo SrcAsArray => AsArray(Src);
			public nmFileParamInfo SrcAsParam => AsParam(Src);
			public nmArrayInfo DstAsArray => AsArray(Dst);
			public nmFileParamInfo DstAsParam => AsParam(Dst);
			public nmDataFileInfo SrcAsFile => AsFile(Src);
			public nmDataFileInfo DstAsFile => AsFile(Dst);

			// Свойства доступа к Data.ID объктов TransferDestination
			public uint SrcID => getID(Src);
			public uint DstID => getID(Dst);

			// Ссылка на идентификатор объекта Param и File
			public uint DstRefID
			{
				get
				{
					// For a parameter destination this is the RefID of the source it points to.
					// For a file destination it is the ID of its nmdfiTransferFile, so the file
					// must have one set. Anything else gives 0. mniLinkDelete_Click passes this
					// value as the source id of the removal.
					if (DstIsParam) return DstAsParam.RefID;
					if (DstIsFile) return DstAsFile.nmdfiTransferFile.ID;
					return 0;
				}
			}
		}

		// Структура данных для хранения информации о связи
		// parameter.ID <-> { destination1, destination2 }
		private class ItemLinks
		{
			/// <summary>
			/// Entry of _links, keyed by the id of the current model's item; Parameter is that item
			/// looked up in modelDataTable. Source keeps one left-panel link, and a later one for
			/// the same key replaces it. Destinations accumulates every right-panel link.
			/// </summary>
			public iosoModelDataTableCtl.ItemData Parameter;
			public RowLinkData Source;
			public List<RowLinkData> Destinations = new List<RowLinkData>();

			public ItemLinks() { }
			public ItemLinks(iosoModelDataTableCtl.ItemData parameter)
			{
				this.Parameter = parameter;
			}
		}

		#endregion

		#region Private Class for Triangle

		// Вспомогательный класс для хранения информации о структуре Треугольника трансфера данных
		private class RowTriangle
		{
			/// <summary>
			/// Free* modes mark triangles of items that can still get a link. Source and
			/// Destination mark the two ends of an already drawn link. Undefined falls through to
			/// red in ColorForTriangle.
			/// </summary>
			public enum Modes
			{
				Undefined = 0,
				FreeSource = 1,
				FreeDestination = 2,
				Source = 3,
				Destination = 4,
			}

			public Modes Mode;
			/// <summary>
			/// The same path is stroked for the normal outline and filled for the hover highlight
			/// in the mouse handlers.
			/// </summary>
			public GraphicsPath Geometry;
			public RowLinkData Data;
			/// <summary>
			/// Kept with the triangle so that restoring it after hover redraws it at its original
			/// width: 1, or 2 for the files caption triangle.
			/// </summary>
			public int LineWidth = 1;

			public RowTriangle(Modes mode, GraphicsPath geometry, RowLinkData data)
			{
				this.Mode = mode;
				this.Geometry = geometry;
				this.Data = data;
			}

			/// <summary>
			/// Builds the standard TriangleSize geometry at the given point.
			/// </summary>
			public RowTriangle(Modes mode, Point pt, RowLinkData data)
				: this(mode, CreateTriangle(pt), data)
			{
			}
		}

		#endregion

		#region Private fields

		// Режимы сортировки
		private enum SortModes
		{
			Default = 0,
			Links = 1,
		}

		// Размеры треугольников и линий связей
		private static int TriangleSize = 10;
		/// <summary>
		/// Distance from the panel edge where link lines end and triangles sit: 10 + 2 = 12 px. The
		/// hit test for free triangles uses the same 12 px band.
		/// </summary>
		private static int TransitionLineOffset = TriangleSize + 2;
		/// <summary>
		/// Static and mutable: DrawLink overwrites it before every link according to the current
		/// item and the mode, and DrawRoundLine then reads it. Painting therefore depends on
		/// DrawLink having set it just before.
		/// </summary>
		private static int TransitionLineWidth = 1;
		private static readonly Color FilesCaptionRowTriangleLineColor = iosoColor.ForeParamIndependent;
		/// <summary>
		/// The caption-row triangle in Files mode is drawn and hit-tested at twice the usual width.
		/// </summary>
		private const int FilesCaptionRowTriangleLineWidth = 2;

		// Класс для первоначальной отрисовки компонента
		// (ускоряет отрисовку при большом количестве элементов)
		private nmRedrawDriver _redrawDriver = null;

		/// <summary>
		/// Start from the shared iosoFonts defaults. The Font setter replaces all three with sizes
		/// derived from the new font.
		/// </summary>
		private Font ModelGridHeader = iosoFonts.ModelGridHeader;
		private Font ModelGridRow = iosoFonts.ModelGridRow;
		private Font ModelGridCaptionRow = iosoFonts.ModelGridCaptionRow;

		/// <summary>
		/// Read only by SetData; a change takes effect on the next rebuild.
		/// </summary>
		private bool _showAllModels = false;

		// Словарь связей по идентификатору элемента
		private Dictionary<uint, ItemLinks> _links = new Dictionary<uint, ItemLinks>();

		// Таймер для ограничения количества собития на перечерчивание компонента при прокрутке
		private System.Timers.Timer _timerScroll = new System.Timers.Timer();

		// Грид, который прокручивался последним
		private object _scrolledGrid;

		// Выделенный треугольник под курсором
		private RowTriangle _selectedTriangle;

		// Признак игнорирования перерисовки панелей
		private bool _ignorePaintEvent;

		// Настройки кнопки режима
		private bool _pbModeVisible;
		/// <summary>
		/// Tooltips and images for the two states of pbMode, applied by ModeButtonIsPressed.
		/// Changing them does not refresh a button that is already shown.
		/// </summary>
		private string _modeButtonPressedToolTip = nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbMode_Track_Links_HelpString;
		private string _modeButtonReleasedToolTip = nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbMode_NoTrack_Links_HelpString;
		private Image _modeButtonPressedImage = Properties.Resources.fix_on;
		private Image _modeButtonReleasedImage = Properties.Resources.fix_off;

		#endregion

		#region Public constructor

		// Конструктор по умолчанию
		public iosoModelLinksCtl()
		{
			// The designer controls must exist before anything else here touches them. The timer's
			// Elapsed handler calls Invoke on this control, so it can only run once the control
			// has a window handle.
			this.InitializeComponent();
			this.InitTextValues();
			this.InitScrollTimer();

			// Включение двойной буферизации
			dgvLeft.SetDoubleBuffered();
			// Double buffering on both side grids reduces flicker while scrolling.
			dgvRight.SetDoubleBuffered();
									
			// pbSort.Tag always holds a SortModes value. SetData and pbSort_Click cast it back, so
			// anything else stored there would fail the cast.
			pbSort.Tag = SortModes.Default;
			pbSort.Image = Properties.Resources.sort_tree_v2;
			toolTip.SetToolTip(pbSort, nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Default_HelpString);

			// Replaces the designer's string tag with an integer, which ModeButtonIsPressed
			// converts with Convert.ToInt32: 1 means pressed, 0 means released.
			pbMode.Tag = 1; // Дефолтное значение состояния - нажата
			pbMode.Image = _modeButtonPressedImage;
			toolTip.SetToolTip(pbMode, nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbMode_Track_Links_HelpString);
            toolTip.SetToolTip(pbCopy, nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbCopy_HelpString);

			// Установка класса для первоначальной отрисовки компонента
			this._redrawDriver = new nmRedrawDriver(this);
			// Runs after _redrawDriver is created because SetData and ClearData call SetRedraw.
			// With a null model it clears everything and hides splitContainer.
			this.Clear(true);
		}

		// Переопрелеление свойства шрифт
		public override Font Font
		{
			// The getter returns the base font unchanged; only the setter fans the change out.
			get
			{
				return base.Font;
			}
			set
			{
				// The new size propagates to the table and the side grids. Header font = size + 2,
				// caption = size + 1, row = size; for 7.8 pt this gives 9.8, 8.8 and 7.8. Existing
				// rows tagged with a model then get the caption font.
				base.Font = value;
				modelDataTable.Font = value;
				ModelGridHeader = new Font(iosoFonts.ModelGridRow.FontFamily, value.Size + 2, iosoFonts.ModelGridRow.Style);
				ModelGridCaptionRow = new Font(iosoFonts.ModelGridCaptionRow.FontFamily, value.Size + 1, iosoFonts.ModelGridCaptionRow.Style);
				ModelGridRow = new Font(iosoFonts.ModelGridRow.FontFamily, value.Size, iosoFonts.ModelGridRow.Style);
				dgvLeft.ColumnHeadersDefaultCellStyle.Font = dgvRight.ColumnHeadersDefaultCellStyle.Font = ModelGridHeader;
				dgvLeft.DefaultCellStyle.Font = dgvRight.DefaultCellStyle.Font = ModelGridRow;
				foreach (DataGridViewRow row in dgvLeft.Rows)
				{
					if (row != null && row.Tag is nmModelInfo)
					{
						row.DefaultCellStyle.Font = ModelGridCaptionRow;
					}
				}
				foreach (DataGridViewRow row in dgvRight.Rows)
				{
					if (row != null && row.Tag is nmModelInfo)
					{
						row.DefaultCellStyle.Font = ModelGridCaptionRow;
					}
				}
			}
		}

		#endregion

		#region Private methods

		// Инициализация таймера
		private void InitScrollTimer()
		{
			// 100 ms delay. System.Timers raises Elapsed off the UI thread, so the handler stops
			// the timer, making each Start a one-shot, and marshals OnScrollGrid to the UI thread
			// with Invoke.
			_timerScroll.Interval = 100;
			_timerScroll.Elapsed +=
				(sender, e) =>
				{
					_timerScroll.Stop();
					this.Invoke(new MethodInvoker(OnScrollGrid));
				};
		}

		// Инициализация текстовых значений
		private void InitTextValues()
		{
			// Replaces the designer header and menu texts with localized strings. LeftGridHeader
			// and RightGridHeader can still override the source and destination headers
			// afterwards.
			colLeftID.HeaderText = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_colLeftID_HeaderText;
            colLeftModel.HeaderText = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_colLeftModel_HeaderText;
            colLeftSrc.HeaderText = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_colLeftSrc_HeaderText;
			colRightID.HeaderText = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_colRightID_HeaderText;
			colRightModel.HeaderText = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_colRightModel_HeaderText;
            colRightDst.HeaderText = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_colRightDst_HeaderText;
			mniLinkProperties.Text = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_mniLinkProperties_Text;
			mniLinkDelete.Text = nmMUISupportForm.nmProjSettings_iosoModelLinksCtl_mniLinkDelete_Text;
		}

		// Управление перерисовкой компонента
		public void SetRedraw(bool bRedraw)
		{
			// All redraw suspension goes through _redrawDriver. SetData and ClearData bracket
			// their work with false and true.
			_redrawDriver.SetRedraw(bRedraw);
		}

		#endregion

		#region  Редактирование данных

		public ImageList ImageList
		{
			get
			{
				return modelDataTable.ImageList;
			}
			set
			{
				this.modelDataTable.ImageList = value;
			}
		}

		// Очистка списка элементов и ссылок
		public void ClearData()
		{
			// Redraw is turned back on in finally even if a clear throws; the exception itself is
			// dropped.
			this.SetRedraw(false); // Вызов очистки данных в данном месте удаляет необходимость вызова очисти данных в конструкторе
			try
			{
				// Links are cleared together with the grids, so no RowLinkData from a previous
				// fill is drawn against new rows.
				this._links.Clear();
				this.modelDataTable.ClearData();
				this.dgvLeft.Rows.Clear();
				this.dgvRight.Rows.Clear();
			}
			catch (Exception) { }
			finally
			{
				this.SetRedraw(true);
			}
		}

		// Очистка списка значений входных параметров
		public void ClearInputValues()
		{
			// Pass-through; values live in modelDataTable, and the link panels keep no copy.
			this.modelDataTable.ClearInputValues();
		}

		// Очистка списка значений выходных параметров
		public void ClearOutputValues()
		{
			this.modelDataTable.ClearOutputValues();
		}

		// Очистка списка значений только для выбранной модели
		public void ClearOutputValues(uint idModel, bool fillTransfers)
		{
			// Only the chosen model's output values are cleared, with fillTransfers passed on
			// unchanged.
			this.modelDataTable.ClearOutputValues(idModel, fillTransfers);
		}


		public List<iosoModelDataTableCtl.ItemData> Inputs
		{
			get
			{
				// The same list that DrawFreeTriangles and FindTriangle walk for the left panel's
				// free triangles.
				return this.modelDataTable.Inputs;
			}
		}

		public List<iosoModelDataTableCtl.ItemData> Outputs
		{
			get
			{
				// Walked for the right panel's free triangles.
				return this.modelDataTable.Outputs;
			}
		}


		// Очистка списка значений параметров
		public void ClearValues(bool clearCachedValues = false)
		{
			// clearCachedValues defaults to false here, while Clear defaults it to true.
			this.modelDataTable.ClearValues(clearCachedValues);
		}

		// Очистка компонента
		public void Clear(bool clearCachedValues = true)
		{
			// Reuses the current Mode with a null model, so SetData empties everything and hides
			// splitContainer.
			this.SetData(Mode, null, clearCachedValues);
		}

		// Завершение редактирования значений
		public void EndEdit()
		{
			this.modelDataTable.EndEdit();
		}

		public Dictionary<uint, object> CachedValues
		{
			get
			{
				// The copy button reads parameter values from this same dictionary.
				return this.modelDataTable.CachedValues;
			}
		}

		public nmModelInfo Model
		{
			get
			{
				return this.modelDataTable.Model;
			}
		}

		public iosoModelDataTableCtl.Modes Mode
		{
			get
			{
				return this.modelDataTable.Mode;
			}
		}

		public bool ReadOnlyProjSettings
		{
			get
			{
				// When true, both mouse handlers on the drawing panels return at once, so no link
				// can be created, edited or highlighted.
				return this.modelDataTable.ReadOnlyProjSettings;
			}
			set
			{
				this.modelDataTable.ReadOnlyProjSettings = value;
			}
		}

		public bool ReadOnlyValues
		{
			get
			{
				return this.modelDataTable.ReadOnlyValues;
			}
			set
			{
				this.modelDataTable.ReadOnlyValues = value;
			}
		}
		public nmProjInfoCls ProjInfo
		{
			get
			{
				return this.modelDataTable.ProjInfo;
			}
			set
			{
				// Assigning the same project instance does nothing. A new instance clears the
				// control because its rows and links refer to the old project.
				if (value == this.modelDataTable.ProjInfo) return;
				this.modelDataTable.ProjInfo = value;
				this.Clear();
			}
		}

		public bool ShowTools
		{
			get
			{
				return this.modelDataTable.ShowTools;
			}
			set
			{
				// Only forwarded to the table; it does not affect the side grids.
				this.modelDataTable.ShowTools = value;
			}
		}

		public bool ShowAllModels
		{
			get
			{
				return _showAllModels;
			}
			set
			{
				// Stored only; nothing is rebuilt until the next SetData.
				_showAllModels = value;
			}
		}

		public bool ShowCurrentTaskParamInfo
		{
			get
			{
				return this.modelDataTable.ShowCurrentTaskParamInfo;
			}
			set
			{
				this.modelDataTable.ShowCurrentTaskParamInfo = value;
			}
		}

		public string LeftGridHeader
		{
			get
			{
				return this.colLeftSrc.HeaderText;
			}
			set
			{
				// Overrides the localized header set in InitTextValues until the next
				// InitTextValues call.
				this.colLeftSrc.HeaderText = value;
			}
		}

		public string RightGridHeader
		{
			get
			{
				return this.colRightDst.HeaderText;
			}
			set
			{
				this.colRightDst.HeaderText = value;
			}
		}

		// Установка значений параметров по умолчанию
		public bool SetDefaultValues
		{
			get
			{
				return this.modelDataTable.SetDefaultValues;
			}
			set
			{
				this.modelDataTable.SetDefaultValues = value;
			}
		}

		public void SetCachedValues(Dictionary<uint, object> values, bool fillTransfers = true)
		{
			// fillTransfers defaults to true, letting the table propagate values along transfers.
			this.modelDataTable.SetCachedValues(values, fillTransfers);
		}
		public void SetCachedValues(nmTmpProjInfo curParamVals, bool fillTransfers = true)
		{
			this.modelDataTable.SetCachedValues(curParamVals, fillTransfers);
		}

		public void SetInputValues(List<object> values)
		{
			// Always passes true as the second argument to the table.
			this.modelDataTable.SetInputValues(values, true);
		}

		public void SetOutputValues(List<object> values)
		{
			this.modelDataTable.SetOutputValues(values, true);
		}

		public void SetCachedValue(uint id, object value, bool fillTransfers = true)
		{
			this.modelDataTable.SetCachedValue(id, value, fillTransfers);
		}
		public void ClearCachedValues()
		{
			this.modelDataTable.ClearCachedValues();
		}

		// Установка списка элементов таблицы
		public void SetData(iosoModelDataTableCtl.Modes mode, nmModelInfo m, bool clearCachedValues)
		{
			// Redraw is suspended for the whole rebuild and restored in finally, even when the
			// model is missing and the method returns early.
			this.SetRedraw(false);
			try
			{
				// Очистка информации
				ClearData();

				// Считаем, циклы не доступны для отрисовки связей, поэтому не отображаются
				if (m != null && m.isLoop) m = null;
				// A loop model is replaced with null just before this, so it takes the same path
				// as no model: the split container is hidden and the cleared state remains.
				bool bModelExist = m != null;
				this.splitContainer.Visible = bModelExist;
				if (bModelExist == false)
				{
					return;
				}

				// With a single model in the project there is nothing to link to, so both side
				// grids are hidden.
				this.dgvRight.Visible = this.dgvLeft.Visible = ProjInfo.Models.Count > 1;        // Показываем панели зависимостей только при наличии нескольких моделей
				// ID columns are visible only in Parameters mode.
				colLeftID.Visible = this.colRightID.Visible = ((mode == iosoModelDataTableCtl.Modes.Parameters) ? true : false); //При редактировании параметров пользователь должен видеть их ID 
				// Упорядочим модели в порядке очередности их выполнения - остальное по идентификаторам
				Dictionary<uint, nmModelInfo> sortedModels = ProjInfo.SortModels();
				// The table is filled before any transfer rows are added because AddTransferRow
				// relies on modelDataTable.RowIndex and IdToItem.
				modelDataTable.SetData(mode, m, clearCachedValues);
				// Transfer rows are built only when the sorted project holds at least two models.
				if (sortedModels.Values.Count > 1)
				{
					List<nmModelInfo> models = sortedModels.Values.ToList();
					// Position of the current model in execution order, or -1 if absent. With
					// order A, B, C and current B, index 1 puts A's header on the left and C's on
					// the right when ShowAllModels is on.
					int findModelIndex = -1;
					for (int i = 0; i < models.Count; i++)
					{
						if (models[i].ID == m.ID)
						{
							findModelIndex = i;
							break;
						}
					}
					for (int i = 0; i < models.Count; i++)
					{
						// Every model is scanned, the current one included; its own transfers
						// become self-links handled in AddTransferRow.
						nmModelInfo model = models[i];
						// Строки заголовков моделей добавляются при первой связи, если все модели не выводятся
						bool addModelDstRow = ShowAllModels ? false : true;
						// One flag per side, passed by ref: the first row added for this model on
						// that side inserts its header and clears the flag. With ShowAllModels the
						// header was already added above, so both flags start false.
						bool addModelSrcRow = ShowAllModels ? false : true;
						// Models earlier in execution order go to the left grid, later ones to the
						// right.
						if (ShowAllModels && i != findModelIndex)
						{
							AddModelRow(model, (i < findModelIndex));
						}
						// входные файлы
						foreach (nmDataFileInfo file in model.InFiles)
						{
							// In Parameters mode, an input parameter that is a TransferDestination
							// whose RefID belongs to the current model receives data from it and
							// goes to the right grid. Any other input parameter is checked as a
							// possible source for the current model.
							if (Mode == iosoModelDataTableCtl.Modes.Parameters)
							{
								foreach (nmFileParamInfo prm in file.Params)
								{
									if (prm.Type == nmFileParamType.TransferDestination && ProjInfo.IdToModel(prm.RefID).ID == m.ID)
									{
										AddTransferRow(dgvRight, model, prm.RefID, prm.ID, ref addModelDstRow);
									}
									else
									{
										CheckAndAddTransferSrcRow(m, model, prm.ID, ref addModelSrcRow);
									}
								}
							}
							else if (file.nmdfiTransferFile != null && ProjInfo.IdToModel(file.nmdfiTransferFile.ID).ID == m.ID)
							{
								// In Files mode, an input file whose transfer file belongs to the
								// current model goes to the right grid, with the transfer file as
								// the source.
								AddTransferRow(dgvRight, model, file.nmdfiTransferFile.ID, file.ID, ref addModelDstRow);
							}
							else
							{
								// Files that do not receive from the current model are checked as
								// sources for it.
								CheckAndAddTransferSrcRow(m, model, file.ID, ref addModelSrcRow);
							}
						}
						// выходные файлы
						foreach (nmDataFileInfo file in model.OutFiles)
						{
							// Output parameters, and arrays by their dictionary key used as an id,
							// can only be sources, so each one is checked against the current
							// model.
							if (Mode == iosoModelDataTableCtl.Modes.Parameters)
							{
								foreach (nmFileParamInfo prm in file.Params)
								{
									CheckAndAddTransferSrcRow(m, model, prm.ID, ref addModelSrcRow);
								}
								foreach (var kv in file.Arrays)
								{
									CheckAndAddTransferSrcRow(m, model, kv.Key, ref addModelSrcRow);
								}
							}
							else
							{
								// In Files mode the whole output file is checked as a source.
								CheckAndAddTransferSrcRow(m, model, file.ID, ref addModelSrcRow);
							}
						}
					}
				}
				// При повторном заполнении таблицы сортировка должна оставаться такой же как и была
				SortModes curMode = (SortModes)this.pbSort.Tag;
				// After a rebuild only the Links sort is reapplied. The Default order is what the
				// fresh fill produces.
				if (curMode != SortModes.Default)
				{
					this.Sort(curMode);
				}
			}
			catch (Exception Err)
			{
				// Errors are logged, and the finally block still re-enables redraw.
				SharedLog.AddToLog("iosoModelLinksCtl.SetData", Err, true);
			}
			finally
			{
				this.SetRedraw(true);
			}
		}

		public void SetData(nmModelInfo m)
		{
			// Keeps the current Mode and existing cached values.
			this.SetData(Mode, m, false);
		}
		#endregion

		#region Transfer
		// Добавление строк источников, связанных с получателями текущей модели
		private void CheckAndAddTransferSrcRow(nmModelInfo mDst, nmModelInfo mSrc, uint idSrc, ref bool addModelRow)
		{
			// Source rows always go to the left grid. The method looks up every element that
			// references idSrc and keeps those owned by mDst: TransferDestination parameters in
			// Parameters mode, or data files whose transfer file is idSrc in Files mode. Each
			// match adds a link, so one source feeding three items gives three links;
			// AddTransferRow adds its grid row only once.
			DataGridView gridSrc = dgvLeft;

			nmProjInfoCls prjInf = this.ProjInfo;
			foreach (uint id in prjInf.IdFindRefs(idSrc))
			{
				// mSrc may be mDst itself; AddTransferRow then treats the pair as a self-link.
				if (prjInf.IdToModel(id).ID == mDst.ID)
				{
					if (Mode == iosoModelDataTableCtl.Modes.Parameters)
					{
						nmFileParamInfo prmInfo = prjInf.IdToFileParam(id);
						if (prmInfo != null)
						{
							if (prmInfo.Type == nmFileParamType.TransferDestination)
							{
								AddTransferRow(gridSrc, mSrc, idSrc, prmInfo.ID, ref addModelRow);
							}
						}
					}
					else
					{
						nmDataFileInfo fileInfo = prjInf.IdToDataFile(id);
						if (fileInfo != null)
						{
							if (fileInfo.nmdfiTransferFile != null && fileInfo.nmdfiTransferFile.ID == idSrc)
							{
								AddTransferRow(gridSrc, mSrc, idSrc, fileInfo.ID, ref addModelRow);
							}
						}
					}
				}
			}
		}

		// Добавление строки заголовка модели
		private void AddModelRow(nmModelInfo m, bool isLeftPanel)
		{
			// Left header rows put the name into the Model and Src columns; right ones into Dst
			// and Model. The Model column is hidden by the designer, so the name shows in the
			// visible text column.
			DataGridView grid = isLeftPanel ? dgvLeft : dgvRight;
			DataGridViewRow row = grid.Rows[isLeftPanel ?
					grid.Rows.Add(m.Name, m.Name, null) :
					grid.Rows.Add(null, m.Name, m.Name)];
			row.DefaultCellStyle.BackColor = row.DefaultCellStyle.SelectionBackColor = iosoColor.BackModelGridHeaderInactive;
			row.DefaultCellStyle.ForeColor = row.DefaultCellStyle.SelectionForeColor = iosoColor.ForeModelGridHeaderInactive;
			row.DefaultCellStyle.Font = ModelGridHeader;
			row.Height = DataGridViewExtension.DefaultRowHeight(ModelGridHeader);
			// The model tag makes the Font setter restyle the row, makes isInputItem treat it as
			// input, and makes the id scans read it as 0.
			row.Tag = m;
		}
		#endregion


		#region Methods to Add Transfer Rows

		// Определение, является ли элемент входным
		private bool isInputItem(object item)
		{
			// Models count as input. Parameters count as input unless their type is Output. Files
			// count as input unless their element type is OutFile. Arrays and anything else give
			// false.
			if (item is nmModelInfo)
			{
				return true;
			}
			if (item is nmFileParamInfo && ((nmFileParamInfo)item).Type != nmFileParamType.Output)
			{
				return true;
			}
			return item is nmDataFileInfo && ProjInfo.IdToElemType(((nmDataFileInfo)item).ID) != nmProjInfoElemType.OutFile;
		}

		// Цвет элемента в зависимости от его направления
		private Color ItemForeColor(object item)
		{
			// Inputs take the independent-parameter colour and everything else the objective
			// colour. This colours grid rows, free triangles and hover restores alike.
			return isInputItem(item) ? iosoColor.ForeParamIndependent : iosoColor.ForeParamObjective;
		}

		// Добавление в грид строки с записью трансфера
		private void AddTransferRow(DataGridView grid, nmModelInfo m, uint idSrc, uint idDst, ref bool addModelRow)
		{
			// The target grid decides the side; only dgvLeft counts as the left panel.
			bool isLeftPanel = grid == dgvLeft;			
			nmProjInfoCls prjInf = ProjInfo;
			// Ids are resolved to project elements through their index, so Src and Dst hold real
			// parameter, file or array objects.
			object src = prjInf.ElemFromIndex(prjInf.IdToIndex(idSrc));
			object dst = prjInf.ElemFromIndex(prjInf.IdToIndex(idDst));
			bool bLinkToItself = isLinkToItself(idSrc, idDst);
			// Self-links are never listed on the right. On the left they get no grid row but are
			// still stored, so DrawLink can draw the loop line beside the table.
			if (isLeftPanel == false && bLinkToItself) return;
			// The current model's item the link attaches to: the destination on the left and the
			// source on the right. It keys _links and gives LinkedRowIndex.
			uint idMain = isLeftPanel ? idDst : idSrc;
			RowLinkData data = new RowLinkData(src, dst, modelDataTable.RowIndex(idMain), isLeftPanel);
			if (bLinkToItself == false)
			{
				if (addModelRow)
				{
					// Clearing the ref flag before adding the header keeps it to one header per
					// model and side.
					addModelRow = false;
					AddModelRow(m, isLeftPanel);
				}
				// src и dst для целей наполнения таблетки
				uint idModel = isLeftPanel ? idSrc : idDst;
				// The foreign element shown in the grid row: the source on the left and the
				// destination on the right. idModel holds that element's id.
				object refObj = isLeftPanel ? src : dst;
				// Добавляем только один раз
				bool skipAdd = false;
				// Only the left grid is deduplicated: a source feeding several items of the
				// current model appears once, and each link still finds that row by id when
				// drawing.
				if (isLeftPanel)
				{
					foreach (DataGridViewRow row in grid.Rows)
					{
						object tag = row.Tag;
						if (tag != null)
						{
							uint id = 0;
							if (tag is nmDataFileInfo)
							{
								nmDataFileInfo fileInfo = (nmDataFileInfo)tag;
								id = fileInfo.ID;
							}
							else if (tag is nmFileParamInfo)
							{
								nmFileParamInfo prmInfo = (nmFileParamInfo)tag;
								id = prmInfo.ID;
							}
							else if (tag is nmArrayInfo)
							{
								nmArrayInfo arrInfo = (nmArrayInfo)tag;
								id = arrInfo.ID;
							}
							if (id == idSrc)
							{
								skipAdd = true;
								break;
							}
						}
					}
				}
				if (!skipAdd)
				{
					// Parameters and arrays use display names and string IDs. Files use their Name
					// and leave the ID column null.
					string modelName = prjInf.IdToModel(idModel).Name;
					object obj = prjInf.ElemFromIndex(prjInf.IdToIndex(idModel));
					string objName = obj is nmFileParamInfo ? prjInf.ElemGetDisplayName(idModel, true) : obj is nmArrayInfo ? prjInf.ArrayGetDisplayName(idModel, true) : ((nmDataFileInfo)obj).Name;
					string objStrID = obj is nmFileParamInfo || obj is nmArrayInfo ? prjInf.GetStringID(idModel) : null;
					// Cell order follows the designer columns: left is Model, Src, ID; right is
					// ID, Dst, Model.
					DataGridViewRow row = grid.Rows[isLeftPanel ?
							grid.Rows.Add(modelName, objName, objStrID) :
							grid.Rows.Add(objStrID, objName, modelName)];
					// Определяем цвет строки в зависимости от типа возможностей редактирования
					row.DefaultCellStyle.ForeColor = row.DefaultCellStyle.SelectionForeColor = isLeftPanel ? ItemForeColor(src) : ItemForeColor(dst);
					// DrawLink, both sort methods and grids_CellClick read the element from this
					// tag.
					row.Tag = refObj;
					// Height is fitted to the text cell's content.
					row.Height = row.Cells[isLeftPanel ? colLeftSrc.Index : colRightDst.Index].DefaultRowHeight();
				}
			}
			// Сохраняем дополнительную информацию
			if (!_links.ContainsKey(idMain))
			{
				// An entry is created on the first link for this item; IdToItem supplies the table
				// item.
				_links.Add(idMain, new ItemLinks(modelDataTable.IdToItem(idMain)));
			}
			ItemLinks info = _links[idMain];
			if (isLeftPanel)
			{
				// Each entry keeps one source; if two left-panel links share idMain, the later one
				// replaces the earlier.
				info.Source = data;
			}
			else
			{
				// Right-panel links accumulate, one per destination.
				info.Destinations.Add(data);
			}
		}
		#endregion

		#region Отрисовка связей транфера

		// Создание геометрии треугольника
		private static GraphicsPath CreateTriangle(Point point, int width, int height)
		{
			// Geometry comes from nmGDIPlusHelper, with the width passed negated. Every triangle
			// drawn or hit-tested in this control is built here.
			return nmGDIPlusHelper.CreateTriangle(point, 0, -width, height);
		}

		private static GraphicsPath CreateTriangle(Point point)
		{
			// Standard triangle: TriangleSize (10) in both directions.
			return CreateTriangle(point, TriangleSize, TriangleSize);
		}

		// Рисование треугольника
		private static void DrawTriangle(Graphics g, Color clr, GraphicsPath gp, int width = 1)
		{
			// The pen is disposed after stroking the outline.
			using (Pen pen = new Pen(new SolidBrush(clr), width))
			{
				g.DrawPath(pen, gp);
			}
		}

		private static void DrawTriangle(Graphics g, Color clr, Point point, int width = 1)
		{
			DrawTriangle(g, clr, CreateTriangle(point), width);
		}

		private static void DrawTransitionTriangles(Graphics g, Point pointSrc, Point pointDst)
		{
			Color trianglesClr = iosoColor.TransitionTriangle;
			// Both ends of a link get the same colour at width 1, whatever the line width.
			DrawTriangle(g, trianglesClr, pointSrc, 1);
			DrawTriangle(g, trianglesClr, pointDst, 1);
		}

		private static void DrawRoundLine(Graphics g, int x, int y1, int y2, int r, int len = 0, int offset = 0)
		{
			// Stroked with TransitionInSrc at the current TransitionLineWidth, which DrawLink has
			// just set.
			GraphicsPath p = CreateRoundTwoLine2(new Point(x, y1), new Point(x, y2), r, len, offset);
			using (Pen pen = new Pen(iosoColor.TransitionInSrc, TransitionLineWidth))
			{
				g.DrawPath(pen, p);
			}
		}

		private static void DrawRoundLine(Graphics g, int x, int y1, int y2, int len)
		{
			// The radius is half the vertical span, rounded down. For y1 = 40 and y2 = 100 it is
			// 30, so the two arcs cover the whole height and form a bracket.
			DrawRoundLine(g, x, y1, y2, Math.Abs((y2 - y1) / 2), len, 0);
		}
		#endregion

		#region Отрисовка связей транфера

		// Определение координат и рисование связей
		private void DrawTransitions(Panel pnlDraw, Graphics g)
		{
			// The left panel draws each entry's single Source; the right panel draws every
			// Destination.
			bool isLeftPanel = pnlDraw == pnlDrawLeft;
			DataGridView grid = isLeftPanel ? dgvLeft : dgvRight;
			// Nothing is drawn while the adjacent grid has no area.
			if (grid.Width <= 0 || grid.Height <= 0) { return; }
			foreach (ItemLinks data in _links.Values)
			{
				if (isLeftPanel)
				{
					if (data.Source != null)
					{
						DrawLink(pnlDraw, g, data.Source);
					}
				}
				else
				{
					if (data.Destinations.Count > 0)
					{
						foreach (RowLinkData row in data.Destinations)
						{
							DrawLink(pnlDraw, g, row);
						}
					}
				}
			}
		}

		public uint CurrentItemId {
			get
			{
				// Pass-through to the table. DrawLink compares it with both ends of each link to
				// pick the line width.
				return this.modelDataTable.CurrentItemId;
			}
			set
			{
				this.modelDataTable.CurrentItemId = value;
			}
		}

		// Определение координат и рисование всей информации о связи
		private void DrawLink(Panel pnlDraw, Graphics g, RowLinkData data)
		{
			// A link touching the current item is drawn thicker: 4 in Files mode or 2 in
			// Parameters mode, otherwise 2 or 1. The value goes into the shared static field read
			// by both line drawers.
			TransitionLineWidth = (modelDataTable.CurrentItemId == data.DstID || modelDataTable.CurrentItemId == data.SrcID) ?
				(Mode == iosoModelDataTableCtl.Modes.Files ? 4 : 2) :
				(Mode == iosoModelDataTableCtl.Modes.Files ? 2 : 1);
			bool isLeftPanel = pnlDraw == pnlDrawLeft;
			// A self-link gets a loop beside the table instead of a curve to a grid row, and only
			// on the left panel.
			if (isLinkToItself(data))
			{
				// Линии связи на себя рисуем только на левой панели
				if (isLeftPanel == false) { return; }
				int rowIndexSrc = modelDataTable.RowIndex(data.SrcID);
				int rowIndexDst = data.LinkedRowIndex;
				int yPos1 = modelDataTable.MiddleRowYPosition(rowIndexSrc);
				int yPos2 = modelDataTable.MiddleRowYPosition(rowIndexDst);
				// For a panel 193 px wide: link length = 48 and offset = 193 - 12 = 181. The loop
				// is drawn near the right edge.
				int linkLen = pnlDraw.Width / 4;
				int offset = pnlDraw.Width - TransitionLineOffset;
				DrawRoundLine(g, offset, yPos1, yPos2, linkLen);
				Point ptSrc = new Point(offset, yPos1);
				Point ptDst = new Point(offset, yPos2);
				DrawTransitionTriangles(g, ptSrc, ptDst);
				// Stored so FindTriangle can hit-test the loop's end triangles.
				data.SrcPoint = ptSrc;
				data.DstPoint = ptDst;
			}
			else
			{
				// Перебираем строки грида
				foreach (DataGridViewRow row in (isLeftPanel ? dgvLeft : dgvRight).Rows)
				{
					// На боковых панелях рисуем только для "чужих" моделей
					uint id = ((row.Tag is nmFileParamInfo) ? ((nmFileParamInfo)row.Tag).ID :
							(row.Tag is nmDataFileInfo ? ((nmDataFileInfo)row.Tag).ID :
							(row.Tag is nmArrayInfo ? ((nmArrayInfo)row.Tag).ID : 0)));
					// Header rows, which carry a model tag, give id 0 and are skipped.
					if (id > 0)
					{

						// The row matching the foreign end is chosen: Src on the left and Dst on
						// the right.
						if (id == (isLeftPanel ? data.SrcID : data.DstID))
						{
							DrawLink(pnlDraw, g, row, data);
						}
					}
				}
			}
		}

		public static GraphicsPath CreateRoundTwoLine2(Point start, Point end, float radius, int len = 0, int offset = 0)
		{
			GraphicsPath path = new GraphicsPath();
			// A negative length is treated as 0.
			if (len < 0) { len = 0; }
			start.X -= len;
			end.X -= len;
			float lefi, top;
			float d = top = radius * 2;
			float sa, ea;
			sa = ea = 90;
			// For start (181,40), end (181,100), radius 30 and len 48: both X values become 133, d
			// = 60, top = 40 and bot = 40 + 60 - 60 = 40. Both arcs then share the rectangle at x
			// 85 with size 60, sweeping 90° to 270°, and the lines run from x 133 to 181 at y 100
			// and at y 40.
			top = Math.Min(start.Y, end.Y);
			float bot = top + Math.Abs(start.Y - end.Y) - d;
			// With unequal X values, the smaller X is used.
			if (start.X == end.X)
			{
				lefi = start.X + offset;
			}
			else
			{
				Point pt = new Point(start.X < end.X ? start.X : end.X,
						start.X > end.X ? start.Y : end.Y);
				lefi = pt.X + offset;
			}
			if (len != 0)
			{
				path.AddLine(lefi, bot + d, lefi + len, bot + d);
			}
			path.AddArc(lefi - len, bot, d, d, sa, ea);
			path.AddArc(lefi - len, top, d, d, sa + 90, ea);
			if (len != 0)
			{
				path.AddLine(lefi, top, lefi + len, top);
			}
			return path;

		}

		// Определяем координаты записи трансфера и рисуем компоненты
		private void DrawLink(Panel pnlDraw, Graphics g, DataGridViewRow row, RowLinkData data)
		{
			// The Bezier runs from the panel's left side to its right side. On the left panel the
			// grid row is the source and the table row the destination; on the right it is the
			// reverse.
			bool isLeftPanel = pnlDraw == pnlDrawLeft;
		    bool isInput = isInputItem(data.Src);			
			// Определяем положение точек линии (x - левее/правее)
			int linkedRowCenter = DataGridViewExtension.MiddleRowYPosition(row.DataGridView, row.Index);
			int tableRowCenter = modelDataTable.MiddleRowYPosition(data.LinkedRowIndex);
			int ySrc = isLeftPanel ? linkedRowCenter : tableRowCenter;
			int yDst = isLeftPanel ? tableRowCenter : linkedRowCenter;
			// For width 193, ySrc 30 and yDst 90: ptSrc = (12,30), ptDst = (181,90), controls
			// (96,30) and (96,90). Control points at mid-width keep both ends horizontal.
			Point ptSrc = new Point(TransitionLineOffset, ySrc);
			Point ptDst = new Point(pnlDraw.Width - TransitionLineOffset, yDst);
			Point ptCtrl1 = new Point(pnlDraw.Width / 2, ySrc);
			Point ptCtrl2 = new Point(pnlDraw.Width / 2, yDst);
			// Colour depends on whether the source is input or output and whether it is a file.
			Color colorTransitionSrc =  isInput ?
						(data.SrcIsFile ? iosoColor.TransitionFileInSrc : iosoColor.TransitionInSrc) :
						(data.SrcIsFile ? iosoColor.TransitionFileOutSrc : iosoColor.TransitionOutSrc);
			// Parameter sources get one dash style; other sources choose by direction.
			DashStyle dsStyle = data.SrcIsParam ? iosoDashStyle.TransitionParam :
				(isInput ? iosoDashStyle.TransitionFileInSrc : iosoDashStyle.TransitionFileOutSrc);
			using (Pen penSrc = new Pen(colorTransitionSrc, TransitionLineWidth))
			{
				penSrc.DashStyle = dsStyle;
				g.DrawBezier(penSrc, ptSrc, ptCtrl1, ptCtrl2, ptDst);
			}
			// The source triangle is moved to x = 0, the panel edge. The stored points are what
			// GetRowTriangle tests against.
			ptSrc.X -= TransitionLineOffset;
			DrawTransitionTriangles(g, ptSrc, ptDst);
			// Запоминаем позиции точек трансферной записи
			data.SrcPoint = ptSrc;
			data.DstPoint = ptDst;
		}



		#endregion

		#region Отрисовка "левых" треугольников

		private iosoModelDataTableCtl.ItemData GetFreeTransferFileItemData()
		{
			// Returns an item tagged with the current model when at least one transfer source
			// model passes the CatalogPlaceModelOnly filter, otherwise null.
			List<nmModelInfo> filteredSrcModels = this.ProjInfo.CollectFilteredTransferSourceModels(this.Model, nmProjInfoCls.TransfersCollectConditions.CatalogPlaceModelOnly);
			if (filteredSrcModels.Count == 0)
				return null;
			return new iosoModelDataTableCtl.ItemData() { Tag = this.Model, ID = this.Model.ID };
		}

		// Отрисовка всех свободных треугольников на панели
		private void DrawFreeTriangles(Panel pnlDraw, Graphics g)
		{
			// The left panel draws triangles for inputs, plus in Files mode a wider triangle
			// beside the table's first row. The right panel draws triangles for outputs.
			if (pnlDraw.Width <= 0 || pnlDraw.Height <= 0) { return; }
			if (pnlDraw == pnlDrawLeft)
			{
				foreach (iosoModelDataTableCtl.ItemData item in modelDataTable.Inputs)
				{
					DrawFreeTriangleIfNeed(pnlDraw, g, item);
				}
				if (this.Mode == iosoModelDataTableCtl.Modes.Files)
				{
					DrawTriangle(g, FilesCaptionRowTriangleLineColor, GetFreeTrianglePosForFilesCaptionRow(pnlDraw), FilesCaptionRowTriangleLineWidth);
				}
			}
			else
			{
				foreach (iosoModelDataTableCtl.ItemData item in modelDataTable.Outputs)
				{
					DrawFreeTriangleIfNeed(pnlDraw, g, item);
				}
			}
		}

		// Получение информации для свободного треугольника
		private RowTriangle GetFreeTriangle(Panel pnlDraw, Point ptMouse, Point ptTriangleCenter, RowLinkData rowLinkData)
		{
			// Hit box: vertically ±5 px (TriangleSize / 2) around the centre; horizontally the
			// last 12 px of the left panel or the first 12 px of the right. For a left width of
			// 193 and centre y 60: x 181..193, y 55..65.
			bool isLeftPanel = pnlDraw == pnlDrawLeft;
			int y = ptTriangleCenter.Y;
			int panelBorderRightX = isLeftPanel ? pnlDrawLeft.Width : TransitionLineOffset;
			int panelBorderLeftX = isLeftPanel ? panelBorderRightX - TransitionLineOffset : 0;
			if (y + TriangleSize / 2 >= ptMouse.Y && y - TriangleSize / 2 <= ptMouse.Y &&
					ptMouse.X >= panelBorderLeftX && ptMouse.X <= panelBorderRightX)
			{
				// A left free triangle receives data, so it is FreeDestination; a right one is
				// FreeSource.
				return new RowTriangle(isLeftPanel ? RowTriangle.Modes.FreeDestination : RowTriangle.Modes.FreeSource,
					new Point(ptTriangleCenter.X, y), rowLinkData);
			}
			return null;
		}

		private RowTriangle GetFreeTriangle(Panel pnlDraw, iosoModelDataTableCtl.ItemData data, Point ptMouse)
		{
			// The item's tag goes on the end it represents: Dst on the left, Src on the right.
			// LinkedRowIndex stays -1.
			return GetFreeTriangle(pnlDraw, ptMouse,
					GetFreeTrianglePos(pnlDraw, data),
					new RowLinkData(pnlDraw == pnlDrawLeft ? null : data.Tag, pnlDraw == pnlDrawLeft ? data.Tag : null,
					-1, pnlDraw == pnlDrawLeft));
		}

		private Point GetFreeTrianglePosForFilesCaptionRow(Panel pnlDraw)
		{
			// Placed at the middle of table row 0.
			int yPos = modelDataTable.MiddleRowYPosition(0);
			return new Point(pnlDraw == pnlDrawLeft ? pnlDraw.Width - TransitionLineOffset : 0, yPos);
		}

		// Позиция треугольника
		private Point GetFreeTrianglePos(Panel pnlDraw, iosoModelDataTableCtl.ItemData data)
		{
			// Items tagged with a model sit at a fixed y of 10; others sit at the middle of their
			// table row.
			int yPos = data.Tag is nmModelInfo ? 10 : modelDataTable.MiddleRowYPosition(modelDataTable.RowIndex(data.ID));
			return new Point(pnlDraw == pnlDrawLeft ? pnlDraw.Width - TransitionLineOffset : 0, yPos);
		}

		// Рисование свободного треугольника в зависимости от типа элемента
		private void DrawFreeTriangle(Panel pnlDraw, Graphics g, iosoModelDataTableCtl.ItemData data)
		{
			DrawTriangle(g, ItemForeColor(data.Tag), GetFreeTrianglePos(pnlDraw, data), 1);
		}

		// Рисование свободного треугольника если нужно
		private void DrawFreeTriangleIfNeed(Panel pnlDraw, Graphics g, iosoModelDataTableCtl.ItemData data)
		{
			// Текстовые и строковые параметры не имеют треугольников связи
			nmFileParamInfo param = data.asProjParam;
			// Text and string parameters get no triangle, consistent with the disabled links in
			// RowLinkData.
			if (param != null)
			{
				if (param.isText || param.isString)
				{
					return;
				}
			}
			// CanHaveFreeTriangle also hides the triangle once the item already has a transfer.
			if (CanHaveFreeTriangle(pnlDraw, data))
			{
				DrawFreeTriangle(pnlDraw, g, data);
			}
		}

		// Перерисовка панели
		private void RedrawPanel(Panel pnlDraw, int X = -1, int Y = -1)
		{
			// Draws links first, then free triangles, into an off-screen bitmap, and copies it to
			// the panel in one call to avoid flicker. Any drawing exception is swallowed.
			if (pnlDraw.Width <= 0 || pnlDraw.Height <= 0) { return; }
			try
			{
				using (Graphics gr = pnlDraw.CreateGraphics())
				{
					using (Bitmap bmp = new Bitmap(pnlDraw.Width, pnlDraw.Height))
					{
						using (Graphics g = Graphics.FromImage(bmp))
						{
							g.SmoothingMode = SmoothingMode.AntiAlias;
							g.Clear(Color.White);
							DrawTransitions(pnlDraw, g);
							DrawFreeTriangles(pnlDraw, g);
						}
						gr.DrawImage(bmp, 0, 0);

					}
				}
			}
			catch (Exception) { }
		}

		#endregion

		#region Добавление и удаление связей

		// Проверка возможности создания связи
		private bool CanHaveFreeTriangle(Panel pnlDraw, iosoModelDataTableCtl.ItemData data)
		{
			// A new link may start from a project parameter that is not already a
			// TransferDestination, a task synthetic parameter, an array, or a file whose model
			// supports file transfer and which has no transfer file yet. In every case the project
			// must not already hold a transfer destination for this id.
			return (data.isProjParam && data.asProjParam.Type != nmFileParamType.TransferDestination ||
					data.isTaskSynParam ||
					data.isArray ||
					data.isFile && ProjInfo.IdToModel(data.ID).FileTransferSupported && data.asFile.nmdfiTransferFile == null) &&
					!ProjInfo.TransferDestinationExistsForSource(data.ID);
		}

		// Показать диалог управления связями
		private void ShowTransferSelectDestinationDlg(object src)
		{
			// Parameters and arrays open the parameter destination dialog; any other source is
			// treated as a data file.
			if (src is nmFileParamInfo || src is nmArrayInfo)
			{
				uint id = src is nmFileParamInfo ? ((nmFileParamInfo)src).ID : ((nmArrayInfo)src).ID;
				using (dlgParamTransferSelectDestinations dlg = new dlgParamTransferSelectDestinations())
				{
					dlg.TransferSrcID = id;
					dlg.ImageList = ImageList;
					dlg.ShowStringID = true;
					// The dialog's link events go through this control's handlers, so the owner
					// confirms each change and the control is rebuilt on success.
					dlg.LinkCreated += modelDataTable_LinkCreated;
					dlg.LinkRemoved += modelDataTable_LinkRemoved;
					dlg.ShowDialog(this);
				}
			}
			else
			{
				using (dlgFileTransferSelectDestinations dlg = new dlgFileTransferSelectDestinations())
				{
					nmDataFileInfo srcFile = (nmDataFileInfo)src;
					dlg.TransferSrcID = srcFile.ID;
					dlg.ImageList = ImageList;
					dlg.ShowStringID = true;
					dlg.LinkCreated += modelDataTable_LinkCreated;
					dlg.LinkRemoved += modelDataTable_LinkRemoved;
					dlg.ShowDialog(this);
				}
			}
		}

		// Отображение формы для задания связи предыдущего файла
		private void ShowTransferSelectSourceDlg(object dst)
		{
			// Parameter destinations get a source-picking dialog preset with their current RefID.
			// Files and anything else are handed to the FileLinkChoose subscriber instead.
			if (dst is nmFileParamInfo)
			{
				nmFileParamInfo prmInfoDst = (nmFileParamInfo)dst;
				using (dlgParamTransferSelect dlg = new dlgParamTransferSelect(ProjInfo, ProjInfo.IdToModel(prmInfoDst.ID),
					ProjInfo.IdToDataFile(prmInfoDst.ID), prmInfoDst, ImageList, prmInfoDst.RefID, true, false,
					null, true, true, true))
				{
					if (dlg.ShowDialog(this) != DialogResult.OK) { return; }
					// Any existing link is removed first and creation is attempted only if removal
					// succeeded, so the destination never ends up with two sources. A declined
					// step stops the sequence.
					if (prmInfoDst.RefID != 0 && !RaiseLinkRemoved((int)prmInfoDst.RefID, (int)prmInfoDst.ID)) { return; }
					if (!RaiseLinkCreated((int)dlg.RefID, (int)prmInfoDst.ID)) { return; }
					// Rebuilds for the model that owns the destination parameter.
					SetData(ProjInfo.IdToModel(prmInfoDst.ID));
				}
			}
			else
			{
				// Нужно перескочить на файл - которые его передает или другая модель переносит на вход
				RaiseFileLinkChoose(this.Model.ID, dst != null && dst is nmDataFileInfo ? ((nmDataFileInfo)dst).ID : 0, dst != null && dst is nmDataFileInfo && ((nmDataFileInfo)dst).RefID != 0 ? ((nmDataFileInfo)dst).RefID : 0);
			}
		}

		// Определение треугольника, над которым находится курсор
		private RowTriangle GetRowTriangle(RowLinkData data, Point pt)
		{
			// Source box: x strictly between SrcPoint.X and +8, y within ±4 exclusive. For
			// SrcPoint (0,30) that is x 1..7, y 27..33. The destination box uses inclusive bounds,
			// and the source is tested first.
			if (data.SrcPoint.X < pt.X && data.SrcPoint.X + 8 > pt.X &&
					data.SrcPoint.Y - 4 < pt.Y && data.SrcPoint.Y + 4 > pt.Y)
			{
				return new RowTriangle(RowTriangle.Modes.Source, data.SrcPoint, data);
			}
			else if (data.DstPoint.X <= pt.X && data.DstPoint.X + 8 >= pt.X &&
					data.DstPoint.Y - 4 <= pt.Y && data.DstPoint.Y + 4 >= pt.Y)
			{
				return new RowTriangle(RowTriangle.Modes.Destination, data.DstPoint, data);
			}
			return null;
		}

		private bool isLinkToItself(uint idSrc, uint idDst)
		{
			try
			{
				// Compares the owning models of both ids. Any exception is logged and the pair is
				// treated as not a self-link.
				return ProjInfo.IdToModel(idSrc).ID == ProjInfo.IdToModel(idDst).ID;
			}
			catch (Exception Err) { SharedLog.AddToLog("iosoModelLinksCtlis.LinkToItself", Err, true); }
			return false;
		}

		private bool isLinkToItself(RowLinkData data)
		{
			return isLinkToItself(data.SrcID, data.DstID);
		}

		// Поиск элемента, над которым находится курсор
		private RowTriangle FindTriangle(Panel pnlDraw, Point pt)
		{
			// Priority order: existing link ends, then the Files-mode caption triangle, then free
			// triangles. The first hit wins.
			bool isLeftPanel = pnlDraw == pnlDrawLeft;
			RowTriangle res;

			// Проверяем треугольники существующих связей
			foreach (ItemLinks data in _links.Values)
			{
				if (isLeftPanel)
				{
					if (data.Source != null)
					{
						if ((res = GetRowTriangle(data.Source, pt)) != null)
						{
							return res;
						}
					}
				}
				if (data.Destinations.Count > 0)
				{
					foreach (RowLinkData row in data.Destinations)
					{
						// The condition reduces to "self-link or right panel": the right panel
						// checks all destinations, the left only self-links.
						if (!(!isLinkToItself(row) & isLeftPanel)) // на левой панели из получателей учитываются только связи на себя
						{
							if (row != null)
							{
								if ((res = GetRowTriangle(row, pt)) != null)
								{
									return res;
								}
							}
						}
					}
				}
			}
			if (pnlDraw == pnlDrawLeft)
			{
				// The caption triangle's data has null Src and Dst, which ColorForTriangle uses to
				// recognise it. Its width is set to 2 so that a hover restore matches.
				if (this.Mode == iosoModelDataTableCtl.Modes.Files && (res = GetFreeTriangle(pnlDraw, pt, GetFreeTrianglePosForFilesCaptionRow(pnlDraw),
					new RowLinkData(null, null, -1, pnlDraw == pnlDrawLeft))) != null)
				{
					res.LineWidth = FilesCaptionRowTriangleLineWidth;
					return res;
				}
				// Проверяем возможность задания трансферной записи
				foreach (iosoModelDataTableCtl.ItemData data in modelDataTable.Inputs)
				{
					if (CanHaveFreeTriangle(pnlDraw, data))
					{
						if ((res = GetFreeTriangle(pnlDraw, data, pt)) != null)
						{
							return res;
						}
					}
				}
			}
			else
			{
				foreach (iosoModelDataTableCtl.ItemData data in modelDataTable.Outputs)
				{
					if (CanHaveFreeTriangle(pnlDraw, data))
					{
						if ((res = GetFreeTriangle(pnlDraw, data, pt)) != null)
						{
							return res;
						}
					}
				}
			}
			return null;
		}

		#endregion

		#region Обработка событий указателя мыши

		// Определяем цвет треугольника
		private Color ColorForTriangle(RowTriangle triangle)
		{
			// Gives the normal, non-highlighted colour used to restore a triangle after hover.
			switch (triangle.Mode)
			{
				case RowTriangle.Modes.FreeSource:
				case RowTriangle.Modes.FreeDestination:
					if (triangle.Mode == RowTriangle.Modes.FreeDestination && triangle.Data.Src == null && triangle.Data.Dst == null) {
						return FilesCaptionRowTriangleLineColor;
					}
					return ItemForeColor(triangle.Mode == RowTriangle.Modes.FreeSource ? triangle.Data.Src : triangle.Data.Dst);
				case RowTriangle.Modes.Source:
				case RowTriangle.Modes.Destination:
					return iosoColor.TransitionTriangle;
			}
			// Reached only for Undefined.
			return Color.Red;
		}

		#endregion

		#region Обработка событий таймера

		private void OnScrollGridDeffered()
		{
			// Repaints at once, then restarts the 100 ms timer. Every further scroll event resets
			// it, so one final repaint follows after scrolling stops.
			OnScrollGrid();
			_timerScroll.Stop();
			_timerScroll.Start();
		}

		// Завершенная прокрутка грида
		private void OnScrollGrid()
		{
			// Only the panel next to the scrolled side grid is refreshed. A scroll of the central
			// table moves rows both panels point at, so both are refreshed.
			object sender = _scrolledGrid;
			if (sender == null) { return; }
			if (sender == dgvLeft) { pnlDrawLeft.Refresh(); return; }
			if (sender == dgvRight) { pnlDrawRight.Refresh(); return; }
			pnlDrawLeft.Refresh();
			pnlDrawRight.Refresh();
		}

		#endregion
		#region Сортировка

		// Сортировка данных
		private void Sort(SortModes mode)
		{
			// Default passes null to the table for inputs and outputs. Links orders inputs by the
			// left grid's sources followed by inputs feeding right destinations, and orders
			// outputs by the right grid.
			switch (mode)
			{
				case SortModes.Default:
					modelDataTable.Sort(null, iosoModelDataTableCtl.SortDataObjects.Input);
					modelDataTable.Sort(null, iosoModelDataTableCtl.SortDataObjects.Output);
					pbSort.Image = Properties.Resources.sort_tree_v2;
					toolTip.SetToolTip(pbSort, nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Default_HelpString);
					break;
				case SortModes.Links:
					List<uint> ids = new List<uint>();
					ids.AddRange(SortBySources(false));
					ids.AddRange(SortByDestinations(true, false));
					modelDataTable.Sort(ids, iosoModelDataTableCtl.SortDataObjects.Input);

					// Called with apply true, so it sorts the outputs itself; its return value is
					// not needed here.
					SortByDestinations(false, true);
					pbSort.Image = Properties.Resources.sort_curve_v2;
					toolTip.SetToolTip(pbSort, nmMUISupportHelp.nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Links_HelpString);
					break;
			}
			// перепроверим место записей
			foreach (var pair in _links)
			{
				if (pair.Value.Source != null)
				{
					pair.Value.Source.LinkedRowIndex = modelDataTable.RowIndex(pair.Value.Parameter.ID);
				}
				if (pair.Value.Destinations != null && pair.Value.Destinations.Count > 0)
				{
					foreach(RowLinkData destRow in pair.Value.Destinations)
                    {
						destRow.LinkedRowIndex = modelDataTable.RowIndex(destRow.SrcID);
					}
				}
			}
			this.Refresh();
			// The mode is stored only after sorting succeeds, so pbSort_Click and SetData reapply
			// the last mode that actually ran.
			this.pbSort.Tag = mode;
		}



		// Сортировка данных в соответсвии с получателями - чтобы по элементам видеть связанные получатели
		private HashSet<uint> SortByDestinations(bool isInputSrc, bool apply)
		{
			// Walks right grid rows in display order. For each destination it adds the SrcID of
			// the first matching link from entries of the requested direction, once. For rows D1
			// and D2 fed by 3 and 5, the result is 3 then 5.
			HashSet<uint> ids = new HashSet<uint>();
			foreach (DataGridViewRow row in dgvRight.Rows)
			{
				object tag = row.Tag;
				if (tag != null)
				{
					uint id = tag is nmDataFileInfo ? ((nmDataFileInfo)tag).ID :
							(tag is nmFileParamInfo ? ((nmFileParamInfo)tag).ID : 0);
					if (id > 0)
					{
						// находим элементы источников, которые связаны с записью грида, которая является получателем
						foreach (var pair in _links)
						{
							// Entries of the other direction are skipped, by entry id and later by
							// the source object.
							if (isInputSrc && ProjInfo.isOutputObj(pair.Value.Parameter.ID)) continue;
							if (!isInputSrc && ProjInfo.isInputObj(pair.Value.Parameter.ID)) continue;
							// перебираем все записи списка получателей источника
							foreach (RowLinkData data in pair.Value.Destinations)
							{
								// Destinations equal to the entry's own id are skipped.
								if (data.DstID == pair.Value.Parameter.ID) continue;
								if (data.DstID == id)
								{
									if (isInputSrc && ProjInfo.isOutputObj(data.Src)) continue;
									if (!isInputSrc && ProjInfo.isInputObj(data.Src)) continue;
									if (!ids.Contains(data.SrcID))
									{
										ids.Add(data.SrcID);
										// Stops scanning this entry's destinations after the first
										// new id.
										break;
									}
								}
							}
						}
					}
				}
			}
			if (apply)
			{
				// The table is sorted only when asked; Sort otherwise uses the returned ids.
				modelDataTable.Sort(ids.ToList(), isInputSrc ? iosoModelDataTableCtl.SortDataObjects.Input : iosoModelDataTableCtl.SortDataObjects.Output);
			}
			return ids;
		}

		// Сортировка входных данных в соответсвии с источниками - чтобы по источникам видеть связанные входы
		private HashSet<uint> SortBySources(bool apply)
		{
			// Walks left grid rows in display order and collects the ids of items whose parameter
			// RefID or transfer file ID equals the row's element. Inputs end up in the same order
			// as their sources.
			HashSet<uint> ids = new HashSet<uint>();
			foreach (DataGridViewRow row in dgvLeft.Rows)
			{
				object tag = row.Tag;
				if (tag != null)
				{
					uint id = tag is nmDataFileInfo ? ((nmDataFileInfo)tag).ID :
							tag is nmFileParamInfo ? ((nmFileParamInfo)tag).ID :
							tag is nmArrayInfo ? ((nmArrayInfo)tag).ID : 0;
					if (id > 0)
					{
						// находим элементы получателей, которые связаны с записью грида, которая является источником
						foreach (var pair in _links)
						{
							iosoModelDataTableCtl.ItemData item = pair.Value.Parameter;
							if (id == (item.isProjParam ? item.asProjParam.RefID : (item.isFile && item.asFile.nmdfiTransferFile != null ? item.asFile.nmdfiTransferFile.ID : 0)))
							{
								uint idSortGridRow = item.ID;
								if (!ids.Contains(idSortGridRow))
								{
									ids.Add(idSortGridRow);
									// Leaves the entry scan after the first new id. An id already
									// collected does not stop the search.
									break;
								}

							}
						}
					}
				}
			}
			if (apply)
			{
				modelDataTable.Sort(ids.ToList(), iosoModelDataTableCtl.SortDataObjects.Input);
			}
			return ids;
		}

		#endregion
		public bool ModeButtonVisible
		{
			get
			{
				return _pbModeVisible;
			}
			set
			{
				// Shows or hides pbMode and remembers the choice.
				this.pbMode.Visible = _pbModeVisible = value;
			}
		}

		public string ModeButtonPressedToolTip
		{
			get
			{
				return _modeButtonPressedToolTip;
			}
			set
			{
				_modeButtonPressedToolTip = value;
			}
		}

		public string ModeButtonReleasedToolTip
		{
			get
			{
				return _modeButtonReleasedToolTip;
			}
			set
			{
				_modeButtonReleasedToolTip = value;
			}
		}

		public Image ModeButtonPressedImage
		{
			get
			{
				return _modeButtonPressedImage;
			}
			set
			{
				_modeButtonPressedImage = value;
			}
		}

		public Image ModeButtonReleasedImage
		{
			get
			{
				return _modeButtonReleasedImage;
			}
			set
			{
				_modeButtonReleasedImage = value;
			}
		}

		public bool ModeButtonIsPressed
		{
			get
			{
				// A null tag reads as released; any non-zero integer reads as pressed.
				return pbMode.Tag != null && Convert.ToInt32(pbMode.Tag) != 0;
			}
			set
			{
				// Swaps the image and tooltip but raises no event; pbMode_Click raises
				// ModeButtonPressed after toggling.
				pbMode.Tag = value ? 1 : 0;
				if (value)
				{
					pbMode.Image = _modeButtonPressedImage;
					toolTip.SetToolTip(pbMode, ModeButtonPressedToolTip);
				}
				else
				{
					pbMode.Image = _modeButtonReleasedImage;
					toolTip.SetToolTip(pbMode, ModeButtonReleasedToolTip);
				}
			}
		}

		#region События
		#region LinkCreated

		// Подтверждение создания связи
		public delegate bool EventHandlerLinkCreated(object sender, int idSrc, int idDst);
		public event EventHandlerLinkCreated LinkCreated;

		// Вызов конфигурации настроек трансферов
		// Вызывается при любом изменении, в том числе и для одиночного файла
		private bool RaiseLinkCreated(int idSrc, int idDst)
		{
			// With no subscriber, creation counts as accepted with nothing else done. Painting is
			// suppressed while the handler runs and the control is rebuilt, then the previous flag
			// is restored and the control refreshed once.
			if (LinkCreated == null) { return true; }
			// The model is captured before the handler runs, and the rebuild uses that model.
			nmModelInfo m = this.Model;
			bool bIgnorePaintEvent = this._ignorePaintEvent;
			bool bRes = false;
			this._ignorePaintEvent = true;
			try
			{
				bRes = LinkCreated(this, idSrc, idDst);
				if (bRes)
				{
					SetData(m);
				}
			}
			catch (Exception) { }
			this._ignorePaintEvent = bIgnorePaintEvent;
			this.Refresh();
			return bRes;
		}
		#endregion

		#region LinkRemoved

		// Подтверждение удаления связи
		public delegate bool EventHandlerLinkRemoved(object sender, int idSrc, int idDst);
		public event EventHandlerLinkRemoved LinkRemoved;

		// Вызов конфигурации настроек трансферов
		// Вызывается при любом изменении, в том числе и для одиночного файла
		private bool RaiseLinkRemoved(int idSrc, int idDst)
		{
			// Same suppression pattern as RaiseLinkCreated, but no rebuild here; callers decide
			// whether to call SetData.
			if (LinkRemoved == null) { return true; }
			bool bIgnorePaintEvent = this._ignorePaintEvent;
			bool bRes = false;
			this._ignorePaintEvent = true;
			try
			{
				bRes = LinkRemoved(this, idSrc, idDst);
			}
			catch (Exception Err) { nmProjInfoCls.AddToLog("iosoModelLinksCtl.RaiseLinkRemoved", Err, true); }
			this._ignorePaintEvent = bIgnorePaintEvent;
			this.Refresh();
			return bRes;
		}
		#endregion

		#region ProjLink
		// Вызов конфигурации настроек трансферов
		public delegate void EventHandlerFileLinkChoose(object sender, uint idModelDst, uint idFileDst, uint idFileSrc);
		public event EventHandlerFileLinkChoose FileLinkChoose;

		// Вызов конфигурации настроек трансферов
		// Вызывается при любом изменении, в том числе и для одиночного файла
		private void RaiseFileLinkChoose(uint idModelDst, uint idFileDst = 0, uint idFileSrc = 0)
		{
			// File ids default to 0 when only the model is known.
			if (FileLinkChoose == null) { return; }
			FileLinkChoose(this, idModelDst, idFileDst, idFileSrc);
		}
		#endregion

		#region ItemClick

		/// <summary>
		/// Center is reported for any grid that is neither side grid.
		/// </summary>
		public enum Grids { Left, Center, Right }

		public delegate void EventHandlerItemClick(object sender, object item, Grids grid);
		public event EventHandlerItemClick ItemClick;

		private void RaiseItemClick(object item, Grids grid)
		{
			if (ItemClick == null) { return; }
			ItemClick(this, item, grid);
		}

		#endregion

		#region CurrentItemChanged

		public event iosoModelDataTableCtl.EventHandlerCurrentItemChanged CurrentItemChanged;
		private void RaiseCurrentElemChanged(int id)
		{
			if (CurrentItemChanged == null) { return; }
			CurrentItemChanged(this, id);
		}

		#endregion

		#region FileControl
		public event EventHandler ShowSafeFilesButtonPressed;
		private void RaiseShowSafeFilesButtonPressed()
		{
			if (ShowSafeFilesButtonPressed == null) { return; }
			ShowSafeFilesButtonPressed(this, EventArgs.Empty);
		}
		#endregion

		#region ModeButtonPressed
		public event EventHandler ModeButtonPressed;
		private void RaiseModeButtonPressed()
		{
			if (ModeButtonPressed == null) { return; }
			ModeButtonPressed(this, EventArgs.Empty);
		}
		#endregion

		#region CopyButtonPressed
		public event EventHandler CopyButtonPressed;
		private void RaiseCopyButtonPressed()
		{
			if (CopyButtonPressed == null) { return; }
			CopyButtonPressed(this, EventArgs.Empty);
		}
		#endregion

		#region ValueEndEdit
		public event iosoModelDataTableCtl.EventHandlerValueEndEdit ValueEndEdit;
		private void RaiseValueEndEdit(iosoModelDataTableCtl.ItemData item)
		{
			if (ValueEndEdit == null) { return; }
			ValueEndEdit(this, item);
		}
		#endregion

		#region ModeChangeRequired
		public event iosoModelDataTableCtl.EventHandlerModeChangeRequired ModeChangeRequired;
		private bool RaiseModeChangeRequired(iosoModelDataTableCtl.Modes newMode)
		{
			// With no subscriber the mode change is refused.
			if (ModeChangeRequired == null) { return false; }
			return ModeChangeRequired(this, newMode);
		}
		#endregion

		#region OnPaint,OnResize,MouseClick,MouseMove,MouseLeave

		// Отрисовка происходит только если параметры были заполнены
		private void pnlsDraw_Paint(object sender, PaintEventArgs e)
		{
			// Paints are skipped while a link handler runs; RaiseLinkCreated and RaiseLinkRemoved
			// refresh afterwards.
			if (_ignorePaintEvent) { return; }
			RedrawPanel((Panel)sender);
		}

		// Перерисовка при изменениии размера панелей
		private void pnlsDraw_Resize(object sender, EventArgs e)
		{
			Panel pnlDraw = (Panel)sender;
			// Hidden panels are not invalidated.
			if (pnlDraw.Visible)
			{
				pnlDraw.Invalidate();
			}
		}


		// Обработка событий указателя мыши для левой и правой панели
		private void pnlsDraw_MouseClick(object sender, MouseEventArgs e)
		{
			// In read-only mode clicks are ignored, as are clicks outside any triangle or on a
			// disabled link.
			if (ReadOnlyProjSettings) { return; }
			Panel pnlDraw = (Panel)sender;
			RowTriangle triangle;
			if ((triangle = FindTriangle(pnlDraw, new Point(e.X, e.Y))) == null) { return; }
			if (!triangle.Data.Enabled) { return; }
			switch (triangle.Mode)
			{
				case RowTriangle.Modes.Source:
					// Показываем меню действий со связью
					contextMenuTriangle.Tag = triangle;
					// For a Source end, Properties is offered only for right-panel links. For a
					// Destination end, only for left-panel links, the end that belongs to the
					// current model.
					mniLinkProperties.Visible = !triangle.Data.isLeftPanel;
					contextMenuTriangle.Show(pnlDraw, triangle.Data.SrcPoint); break;
				case RowTriangle.Modes.Destination:
					contextMenuTriangle.Tag = triangle;
					mniLinkProperties.Visible = triangle.Data.isLeftPanel;
					contextMenuTriangle.Show(pnlDraw, triangle.Data.DstPoint); break;
				case RowTriangle.Modes.FreeSource:
					// A free source opens the destination picker, and a free destination opens the
					// source picker.
					ShowTransferSelectDestinationDlg(triangle.Data.Src); break;
				case RowTriangle.Modes.FreeDestination:
					ShowTransferSelectSourceDlg(triangle.Data.Dst); ; break;
			}
		}

		private void pnlsDraw_MouseMove(object sender, MouseEventArgs e)
		{
			// Highlighting is drawn directly on the panel, outside the Paint pass.
			if (ReadOnlyProjSettings) { return; }
			Panel pnlDraw = (Panel)sender;
			RowTriangle triangCur;
			triangCur = FindTriangle(pnlDraw, new Point(e.X, e.Y));
			// A disabled triangle counts as nothing under the cursor.
			if (triangCur != null && !triangCur.Data.Enabled)
			{
				triangCur = null;
			}
			// Nothing to do when neither the cursor nor the previous state involves a triangle.
			if (triangCur == null && _selectedTriangle == null) { return; }

			// раскрашиваем "старый" треугольник дефолтным цветом и "новый" цветом подсветки				
			RowTriangle triangPrev = (triangCur == null) ? _selectedTriangle : triangCur;
			// When leaving a triangle, the previous one is filled with the background and its
			// outline redrawn in its normal colour. When over one, it is filled with the highlight
			// colour.
			_selectedTriangle = (triangCur == null) ? null : triangCur;
			Panel pnlDrawCur = (Panel)sender;
			using (Graphics g = pnlDrawCur.CreateGraphics())
			{
				using (Brush bruch = new SolidBrush(triangCur == null ? pnlDrawCur.BackColor : iosoColor.TransitionTriangle))
				{
					g.FillPath(bruch, triangPrev.Geometry);
					if (triangCur == null)
					{
						DrawTriangle(g, ColorForTriangle(triangPrev), triangPrev.Geometry, triangPrev.LineWidth);
					}

				}
			}
		}

		private void pnlsDraw_MouseLeave(object sender, EventArgs e)
		{
			// Restores the highlighted triangle when the cursor leaves the panel, then forgets it.
			if (_selectedTriangle == null) { return; }
			Panel pnlDraw = (Panel)sender;
			using (Graphics g = pnlDraw.CreateGraphics())
			{
				using (Brush bruch = new SolidBrush(pnlDraw.BackColor))
				{
					g.FillPath(bruch, _selectedTriangle.Geometry);
					DrawTriangle(g, ColorForTriangle(_selectedTriangle), _selectedTriangle.Geometry, _selectedTriangle.LineWidth);
				}
			}
			_selectedTriangle = null;
		}

		#endregion

		#region ContextMenu

		private void mniLinkDelete_Click(object sender, EventArgs e)
		{
			// The link is removed by DstRefID and DstID. On confirmation the control is rebuilt
			// for the model captured before the event.
			RowLinkData linkData = ((RowTriangle)contextMenuTriangle.Tag).Data;
			nmModelInfo m = this.Model;
			if (RaiseLinkRemoved((int)linkData.DstRefID, (int)linkData.DstID))
			{
				SetData(m);
			}
		}

		private void mniLinkProperties_Click(object sender, EventArgs e)
		{
			RowLinkData linkData = ((RowTriangle)contextMenuTriangle.Tag).Data;
			// Left-panel links edit the source of the current model's destination; right-panel
			// links edit the destinations of the current model's source.
			if (linkData.isLeftPanel)
			{
				object linkDst = linkData.Dst;
				ShowTransferSelectSourceDlg(linkDst);
			}
			else
			{
				object linkSrc = linkData.Src;
				ShowTransferSelectDestinationDlg(linkSrc);
			}
		}

		// Установка добавлении связи

		private bool modelDataTable_LinkCreated(object sender, int idSrc, int idDst)
		{
			// Also receives events from the selection dialogs. For the file dialog it passes idDst
			// as the model argument and idSrc as the source file to FileLinkChoose, and reports
			// success without raising LinkCreated.
			if (sender is dlgFileTransferSelectDestinations)
			{
				RaiseFileLinkChoose((uint)idDst, 0, (uint)idSrc);
				return true;
			}
			return RaiseLinkCreated(idSrc, idDst);
		}

		private bool modelDataTable_LinkRemoved(object sender, int idSrc, int idDst)
		{
			return RaiseLinkRemoved(idSrc, idDst);
		}

		#endregion

		#region Grids

		private void grids_Scroll(object sender, ScrollEventArgs e)
		{
			// The sender is remembered so OnScrollGrid refreshes the matching panel; the table's
			// Scroll event is also wired here. Every scroll type ends in the deferred repaint.
			_scrolledGrid = sender;
			switch (e.Type)
			{
				case ScrollEventType.SmallDecrement: break;
				case ScrollEventType.SmallIncrement: break;
				case ScrollEventType.LargeDecrement: break;
				case ScrollEventType.LargeIncrement: break;
				case ScrollEventType.ThumbPosition: break;
				case ScrollEventType.ThumbTrack: break;
				case ScrollEventType.First: break;
				case ScrollEventType.Last: break;
				case ScrollEventType.EndScroll: break;
			}
			OnScrollGridDeffered();
		}

		private void grids_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			// Clicks on the header row or the row-header column, index -1, are ignored.
			if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
			DataGridView grid = (DataGridView)sender;
			DataGridViewRow row = grid.Rows[e.RowIndex];
			// The row tag, an element or a model, is passed on with the grid it came from.
			RaiseItemClick(row.Tag, grid == dgvLeft ? Grids.Left : grid == dgvRight ? Grids.Right : Grids.Center);
		}

		#endregion

		#region ControlPanel

		private void pbSort_Click(object sender, EventArgs e)
		{
			// Focus moves to the table first. Each click toggles between the two sort modes.
			modelDataTable.Focus();
			if (pbSort.Tag == null) { return; }
			SortModes mode = (SortModes)pbSort.Tag;
			switch (mode)
			{
				case SortModes.Default: mode = SortModes.Links; break;
				case SortModes.Links: mode = SortModes.Default; break;
			}
			Sort(mode);
		}

		private void modelDataTable_CurrentItemChanged(object sender, int id)
		{
			// Both panels repaint because link thickness depends on the current item.
			pnlDrawLeft.Refresh();
			pnlDrawRight.Refresh();

			RaiseCurrentElemChanged(id);
		}

		#endregion

		#region FileContorol

		private void modelDataTable_ShowSafeFilesButtonPressed(object sender, EventArgs e)
		{
			RaiseShowSafeFilesButtonPressed();
		}

		private void modelDataTable_ShowTransferFilesButtonPressed(object sender, EventArgs e)
		{
			// Only the model id is passed; both file ids stay 0.
			RaiseFileLinkChoose(this.Model.ID);
		}

		#endregion

		#region ModeButton
		private void pbMode_Click(object sender, EventArgs e)
		{
			modelDataTable.Focus();
			// Toggles the state, which updates the image and tooltip, then notifies subscribers.
			ModeButtonIsPressed = !ModeButtonIsPressed;
			RaiseModeButtonPressed();
		}

		private void pbCopy_Click(object sender, EventArgs e)
		{
			modelDataTable.Focus();
			// The clipboard is emptied first. Without a project it stays empty and no event is
			// raised.
			Clipboard.Clear();
			if (ProjInfo == null)
				return;
			Dictionary<uint, nmModelInfo> models = ProjInfo.SortModels();
			List<string> modelsPerths = new List<string>();
			foreach (var kvModel in models)
			{
				nmModelInfo model = kvModel.Value;
				// Считаем, циклы не доступны для отрисовки связей, поэтому не отображаются
				if (model.isLoop)
					continue;
				// One text block per non-loop model: its name, then inputs and outputs indented,
				// each with its cached numeric value when one exists.
				string ident = nmMUISupport.iosoModelLinksCopy_Indent;
				StringBuilder info = new StringBuilder();
				info.AppendLine(nmMUISupport.iosoModelLinksCopy_Model + " " + model.Name);
				info.AppendLine(ident + nmMUISupport.iosoModelLinksCopy_Inputs);
				foreach (nmDataFileInfo file in model.InFiles)
				{
					foreach (nmFileParamInfo prm in file.Params)
						if (nmFileParamFormatType.text != prm.Format.FormatType)
						{
							// NaN marks "no value": a missing key, a null entry or a failed
							// conversion all leave the value part empty.
							double prmValue = double.NaN;
							if (modelDataTable.CachedValues != null && modelDataTable.CachedValues.ContainsKey(prm.ID))
							{
								object value = modelDataTable.CachedValues[prm.ID];
								if (value != null)
								{
									try
									{
										prmValue = Convert.ToDouble(value);
									}
									catch { }
								}
							}

							info.AppendLine(ident + ident + ProjInfo.ElemGetDisplayName(prm, false) + ": " + (double.IsNaN(prmValue) ? "" : " " + prmValue.ToString()));
						}
				}
				info.AppendLine(ident + nmMUISupport.iosoModelLinksCopy_Outputs);
				foreach (nmDataFileInfo file in model.OutFiles)
				{
					foreach (nmFileParamInfo prm in file.Params)
					{
						if (nmFileParamFormatType.text != prm.Format.FormatType)
						{
							double prmValue = double.NaN;
							if (modelDataTable.CachedValues != null && modelDataTable.CachedValues.ContainsKey(prm.ID))
							{
								object value = modelDataTable.CachedValues[prm.ID];
								if (value != null)
								{
									try
									{
										prmValue = Convert.ToDouble(value);
									}
									catch { }
								}
							}
							info.AppendLine(ident + ident + ProjInfo.ElemGetDisplayName(prm, false) + ":" + (double.IsNaN(prmValue) ? "" : " " + prmValue.ToString()));
						}
					}
				}
				modelsPerths.Add(info.ToString());
			}
			// Text is set only when at least one non-loop model produced a block; blocks are
			// joined with newlines.
			if(modelsPerths.Count > 0)
            {
				Clipboard.SetText(string.Join(Environment.NewLine, modelsPerths), TextDataFormat.UnicodeText);
			}
			// Raised whenever a project is present, even if nothing was copied.
			RaiseCopyButtonPressed();
		}

		#endregion

		#region modelDataTable
		private void modelDataTable_ValueEndEdit(object sender, iosoModelDataTableCtl.ItemData item)
		{
			// Table edits are forwarded unchanged to this control's subscribers.
			RaiseValueEndEdit(item);
		}
		private bool modelDataTable_ModeChangeRequired(object sender, iosoModelDataTableCtl.Modes newMode)
		{
			// The answer from this control's subscriber is returned to the table, which decides
			// whether the mode changes.
			return RaiseModeChangeRequired(newMode);
		}


		#endregion

		#endregion
	}
}
