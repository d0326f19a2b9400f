/*
 * Shows, per calendar day, how long each model ran on each connection during the calls of one
 * task's calculation protocol, with one grid column per model and connection pair. Setting
 * ProjInfo, ProtocolID or the seconds checkbox, or calling Init, rebuilds the grid through
 * UpdateView under the project's GuiCalcProtocolLoad lock. The rebuild clears the grid, gets the
 * protocol from GetCurrentProtocol, groups the runs by date and column in GetCurrentData, then
 * builds columns, sizes and fills rows, and finally selects a call. Each run cell's Tag holds its
 * CallIndex and run record, which CurrentCallIndex and the cell highlighting read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using nmProjInfo;


namespace nmGridProtocol
{
	/// <summary>
	/// Окно со статистикой расчетных моделей - модель, время запуска, длительность.
	/// </summary>
	public partial class dlgCalcNodesInfo : nmWinControls.nmForm
	{
		public dlgCalcNodesInfo()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Проект.
		/// </summary>
		public nmProjInfoCls ProjInfo
		{
			get { return _projInfo; }
			set {
				// Each setter rebuilds the grid on its own, so setting both properties rebuilds
				// twice; Init sets both fields and rebuilds at most once.
				_projInfo = value;
				UpdateView();
			}
		}
		private nmProjInfoCls _projInfo;

		/// <summary>
		/// Задача\ПИ.
		/// </summary>
		public uint ProtocolID
		{
			get { return _protocolID; }
			set {
				_protocolID = value;
				UpdateView();
			}
		}
		private uint _protocolID;

		/// <summary>
		/// Инициализация окна.
		/// </summary>
		public void Init(nmProjInfoCls projInfo, uint protocolID, int callIndex = -1, bool updateView = true)
		{
			_projInfo = projInfo;
			_protocolID = protocolID;
			if (updateView)
			{
				// With updateView false only the fields change and the grid keeps its current
				// contents until the next rebuild.
				UpdateView(callIndex);
			}
		}


		/// <summary>
		/// Текущий расчетный узел.
		/// </summary>
		public int CurrentCallIndex
		{
			get
			{
				// Date cells and cells with no run have no Tag, so selecting them yields -1.
				if (dgvMain.CurrentCell != null && dgvMain.CurrentCell.Tag != null)
				{
					return ((ValueTuple<int, nmProtocolPoint.AditionalInfo.Model>)dgvMain.CurrentCell.Tag).Item1;
				}
				return -1;
			}
			set
			{
				// Scans row by row, left to right, and stops at the first cell whose tagged
				// CallIndex equals the value; if none matches, the view does not move.
				foreach (DataGridViewRow row in dgvMain.Rows)
				{
					foreach (DataGridViewCell cell in row.Cells)
					{
						if (cell.Tag != null &&
							value == ((ValueTuple<int, nmProtocolPoint.AditionalInfo.Model>)cell.Tag).Item1)
						{
							nmShared.DataGridViewExtension.EnsureCellVisible(dgvMain, cell.RowIndex, cell.ColumnIndex, true);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// The first argument is whole hours, so a run longer than a day prints more than two hour
		/// digits, for example 27:05:09.
		/// </summary>
		private const string csTimeFormatWithoutSeconds = "{0:00}:{1:00}";
		private const string csTimeFormatWithSeconds = "{0:00}:{1:00}:{2:00}";


		/// <summary>
		/// Starts with seconds to match the checkbox, which the designer sets to checked.
		/// </summary>
		private string _dateFormat = csTimeFormatWithSeconds;
		/// <summary>
		/// Обновление представления.
		/// </summary>
		/// <param name="currentCallIndex">Номер контрольной точки, к которрой надо перейти. 
		/// Если -1 - ничего не делаем.</param>
		private void UpdateView(int currentCallIndex = -1)
		{
			// The lock is held for the whole rebuild, including the early return when there is no
			// protocol.
			_projInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
			try
			{
				ClearGrid();

				nmCalcProtocolPointCln protocol = GetCurrentProtocol();
				if (protocol == null)
					return;

				AddFirstColumn();

				//Заполнение представления
				UpdateViewInternal(protocol, currentCallIndex);
			}
			catch (Exception exc)
			{
				// The lock is released while the error is logged and taken again so that the
				// single unlock in finally still pairs with the lock above.
				_projInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
				nmShared.SharedLog.AddToLog("dlgCalcNodeInfo.UpdateView", exc, true);
				_projInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
			}
			finally
			{
				_projInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
			}
		}


		private static string ToString(DateTime dt)
		{
			// This text is both the dictionary key for a day and the value shown in the date
			// column.
			return dt.ToString("dd.MM.yyyy");
		}

		private static string ToModelHostColTitle(string modelName, string connectionID)
		{
			// The line break gives the column header two lines: model name above, connection
			// below.
			return modelName + "\r\n" + connectionID;
		}

		private string ToModelHostColTitle(string modelHostKey)
		{
			var tuple = FromModelHostKey(modelHostKey);
			return ToModelHostColTitle(tuple.Item1, tuple.Item2);
		}

		private static string ToModelHostColName(uint idModel, string connectionID)
		{
			// An ID of 7 with connection "host:5000" gives the column name 7_host_5000.
			return (idModel.ToString() + "_" + connectionID).Replace(':', '_');
		}

		private string ToModelHostColName(string modelHostKey)
		{
			var tuple = FromModelHostKey(modelHostKey);
			// Looks the model up by name in _projInfo.Models to get its ID for the column name.
			return ToModelHostColName(_projInfo.Models[tuple.Item1].ID, tuple.Item2);
		}

		private static string ToModelHostKey(string modelName, string connectionID)
		{
			// The name and connection are joined with a newline that FromModelHostKey splits on,
			// so a name containing a newline would split wrongly.
			return modelName + "\n" + connectionID;
		}

		private static (string, string) FromModelHostKey(string modelHostKey)
		{
			var str = modelHostKey.Split('\n');
			return (str[0], str[1]);
		}


		//Key - Date
		private Dictionary<string, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>>  GetCurrentData(nmCalcProtocolPointCln protocol)
		{
			// Nested as date text, then model and connection key, then CallIndex mapped to that
			// call's run record.
			var data = new Dictionary<string, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>>();

			for (int i = 0; i < protocol.Count; i++) //Номер расчетного узла.
			{
				nmCalcProtocolPoint point = protocol[i];
				nmProtocolPoint.AditionalInfo info = point.Protocol.Info;
				if (info != null)
				{
					foreach (var kvp in info.Models)
					{
						uint modelID = kvp.Key;
						var model = _projInfo.Models[modelID];
						nmProtocolPoint.AditionalInfo.Model pmodel = kvp.Value;

						// A run is entered under every calendar day from its start day to its
						// finish, so a run from 23:00 on one day to 01:00 two days later appears
						// under three dates.
						for (DateTime dt = pmodel.Start.Date; dt <= pmodel.Finish; dt = dt.AddDays(1))
						{
							string key1 = ToString(dt);
							if (!data.TryGetValue(key1, out var key2_dict))
							{
								key2_dict = new Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>();
								data.Add(key1, key2_dict);
							}

							if (!key2_dict.TryGetValue(ToModelHostKey(model.Name, pmodel.ConnectionID), out var key3_dict))
							{
								key3_dict = new Dictionary<int, nmProtocolPoint.AditionalInfo.Model>();
								key2_dict.Add(ToModelHostKey(model.Name, pmodel.ConnectionID), key3_dict);
							}
							if (key3_dict.ContainsKey(point.CallIndex)) //Проверяем, не было ли уже записи по этому CallIndex - такого быть не должно.
							{
								// The lock is released around the assert log and retaken before
								// going on; the duplicate run is skipped and the first entry kept.
								_projInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
								nmShared.SharedLog.AddToLogAssert(String.Format(
									"dlgCalcNodeInfo.UpdateView. Уже добавлено описание для CallIndex: {0}, модель: {1}, соединение: '{2}'",
												point.CallIndex, pmodel.ID, pmodel.ConnectionID));

								_projInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

								continue;
							}

							key3_dict.Add(point.CallIndex, pmodel);
						}
					}
				}
			}

			return data;
		}

		//Возвращает кол-во созданных столбцов.
		private int CreateColumns(Dictionary<string, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> data)
		{
			if (data.Count > 0)
			{
				// Columns are taken from the model-host keys of all date entries in data.
				// Each key gets one column, however many dates it appears on.
				var dataDateToFirst = data.Values.SelectMany(d => d).GroupBy(kv => kv.Key).Select(g => g.First()).ToList();
				// The column order follows the project's model sort; a key whose model name
				// matches no sorted model gets no column.
				var modelsSorted = _projInfo.SortModels().Values.ToList();

				var inSortedOrder = new List<KeyValuePair<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>>();
				foreach (var model in modelsSorted)
				{
					foreach (var info in dataDateToFirst)
					{
						if (FromModelHostKey(info.Key).Item1 == model.Name)
						{
							inSortedOrder.Add(info);
						}
					}
				}

				// Tracks the model of the previous column so that a 1-pixel delimiter column goes
				// in wherever the model changes; columns of one model on different connections
				// stay adjacent with no delimiter.
				string currentModel = null;
				foreach (var model_con in inSortedOrder)
				{
					string model_con_key = model_con.Key;
					string modelName = FromModelHostKey(model_con_key).Item1;

					if (currentModel == null)
					{
						currentModel = modelName;
					}
					else
					{
						if (modelName != currentModel)
						{
							currentModel = modelName;

							var columnsDelimiter = new DataGridViewColumn();
							columnsDelimiter.Name = ToModelHostColName(model_con_key) + "_delimiter";
							columnsDelimiter.CellTemplate = new DataGridViewTextBoxCell();
							columnsDelimiter.Width = 1;
							columnsDelimiter.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
							columnsDelimiter.Resizable = DataGridViewTriState.False;
							dgvMain.Columns.Add(columnsDelimiter);
						}
					}
					

					var columnsModel = new DataGridViewColumn();
					columnsModel.Name = ToModelHostColName(model_con_key);
					columnsModel.HeaderText = ToModelHostColTitle(model_con_key);
					columnsModel.CellTemplate = new DataGridViewTextBoxCell();
					columnsModel.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					dgvMain.Columns.Add(columnsModel);
				}
			}

			// Counts every column in the grid, including the date column added before this call.
			return dgvMain.Columns.Count;
		}



		/// <summary>
		/// Each date takes as many rows as its busiest column has runs that day; with dates needing
		/// 3 and 2 rows, the result is 5.
		/// </summary>
		private static int CalcMaxRows(Dictionary<string, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> data)
		{
			//Сколько строк нам надо для вывода данных.
			int maxRows = 0;
			//Одна строка -- одна дата.
			foreach (var kvp in data)
			{
				var dataDate = kvp.Value;

				int maxInDate = 0;
				foreach (var kvp2 in dataDate)
				{
					var data2 = kvp2.Value;
					if (data2.Count > maxInDate)
						maxInDate = data2.Count;
				}

				maxRows += maxInDate;
			}
			
			return maxRows;
		}


		private void FillRows(nmCalcProtocolPointCln protocol, Dictionary<string, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> data, DataGridViewRow[] rows)
		{
			//Заполняем датами.
			int i = 0;
			// i is the first row of the current date's block; only that row gets the date text,
			// and the rows below it belong to the same date.
			foreach (var kvpDate in data)
			{
				string date = kvpDate.Key;
				var dataDate = kvpDate.Value;

				rows[i].Cells[0].Value = date;


				int maxRowsForDate = 0;

				foreach (var kvp in dataDate)
				{
					string key = kvp.Key;
					var column = dgvMain.Columns[ToModelHostColName(key)];
					var data2 = kvp.Value;
					int cntRows = 0;
					foreach (var kvpValue in data2)
					{
						// Each column's runs for this date fill rows downward from i, one run per
						// row.
						int callIndex = i + cntRows;
						int point_k = kvpValue.Key;
						nmProtocolPoint.AditionalInfo.Model model = kvpValue.Value;
						DataGridViewCell cell = rows[callIndex].Cells[column.Index];
						string text = null;
						if (model != null)
						{
							var ts = model.Finish - model.Start;
							// With seconds off, the format has two placeholders and the seconds
							// argument is not shown.
							text = String.Format(_dateFormat, (int)ts.TotalHours, ts.Minutes, ts.Seconds);
						}
						
						// Reads the call's protocol point at CallIndex minus one, which fits the
						// 1-based CallIndex numbering built in GetCurrentProtocol.
						var crash = protocol[point_k - 1].Protocol.Crash;
						// The cell is marked as an error only when the call crashed and the crash
						// names this cell's model.
						if (model != null && crash != null &&
							_projInfo.Models[model.ID].Name == crash.Info.ModelName)
						{
							text = "Error: " + text;
							cell.Style.ForeColor = System.Drawing.Color.Red;
						}
						cell.Value = text;

						var startInfo = model == null ? "Модель не запускалась" : String.Format("Время: {0}", model.Start);
						cell.ToolTipText =
							String.Format("№ запуска: {0}\r\n{1}", point_k, startInfo);

						// The Tag is read back as this tuple type by CurrentCallIndex and
						// dgvMain_CellEnter, so the cast there must match.
						cell.Tag = new ValueTuple<int, nmProtocolPoint.AditionalInfo.Model>
							(kvpValue.Key, kvpValue.Value);
						cntRows++;
					}

					if (cntRows > maxRowsForDate)
						maxRowsForDate = cntRows;
				}

				// The next date starts below the tallest column of this date, which keeps the
				// total equal to CalcMaxRows.
				i += maxRowsForDate;
			}
		}


		private void UpdateViewInternal(nmCalcProtocolPointCln protocol, int currentCallIndex)
		{
			var data = GetCurrentData(protocol);

			if (CreateColumns(data) == 0)
				return;

			var maxRows = CalcMaxRows(data);

			// Rows are made after the columns exist because CreateCells builds one cell per
			// current grid column.
			DataGridViewRow[] rows = CreateRows(maxRows);

			FillRows(protocol, data, rows);
			dgvMain.Rows.AddRange(rows);
	
			// With -1 no cell is chosen unless some tag carries -1 as its CallIndex.
			CurrentCallIndex = currentCallIndex;
		}

		private void Old_SetCurrentCallIndex(int currentCallIndex)
		{
			// Here the call index is taken as a 1-based row number: one row per protocol point.
			if (currentCallIndex > 0)
			{
				if (currentCallIndex >= dgvMain.Rows.Count)
				{
					_projInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
					nmShared.SharedLog.AddToLogAssert(
						String.Format("nmCalcNodesInfo.UpdateView. Указан номер обращения ({0}), отсутствующий в таблице (всего строк {1}) .",
							currentCallIndex, dgvMain.Rows.Count));
					_projInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
					// An index past the table is logged and moved to the last row.
					currentCallIndex = dgvMain.Rows.Count;
				}

				dgvMain.CurrentCell = dgvMain.Rows[currentCallIndex - 1].Cells[
					dgvMain.CurrentCell == null ? 0 : dgvMain.CurrentCell.ColumnIndex];
			}
		}


		/// <summary>
		/// Lays out one row per protocol point at CallIndex minus one and one column per model and
		/// connection, showing a date only where it differs from the previous one written.
		/// </summary>
		private void Old_FillRows(nmCalcProtocolPointCln protocol, Dictionary<uint, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> data, DataGridViewRow[] rows)
		{
			DateTime dtCur = new DateTime(0);

			//Заполняем моделями.
			foreach (KeyValuePair<uint, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> kvp in data)
			{
				uint modelID = kvp.Key;
				nmModelInfo mi = _projInfo.Models[modelID];
				foreach (var kvp2 in kvp.Value)
				{
					string key = kvp2.Key;
					string key2 = (modelID.ToString() + "_" + key).Replace(':', '_');
					var column_m = dgvMain.Columns[key2];
					Dictionary<int, nmProtocolPoint.AditionalInfo.Model> point_kv = kvp2.Value;
					foreach (KeyValuePair<int, nmProtocolPoint.AditionalInfo.Model> kvp3 in point_kv)
					{
						int point_k = kvp3.Key;
						int rowIndex = point_k - 1;
						nmProtocolPoint.AditionalInfo.Model model;
						DataGridViewCell cell = rows[rowIndex].Cells[column_m.Index];
						if (point_kv.TryGetValue(point_k, out model))
						{
							if (dtCur != model.Start.Date)
							{
								dtCur = model.Start.Date;
								rows[rowIndex].Cells[0].Value = dtCur.Date.ToString("dd.MM.yyyy");
							}
						}

						var text = model == null ? null : (model.Finish - model.Start).ToString(_dateFormat);
						var crash = protocol[rowIndex].Protocol.Crash;
						if (model != null && crash != null &&
							mi.Name == crash.Info.ModelName)
						{
							text = "error: " + text;
							cell.Style.ForeColor = System.Drawing.Color.Red;
						}
						cell.Value = text;

						var startInfo = model == null ? "Модель не запускалась" : String.Format("Время: {0}", model.Start);
						cell.ToolTipText =
							String.Format("№ запуска: {0}\r\n{1}", point_k, startInfo);
					}
				}
			}
		}
		private int Old_CreateColumns(Dictionary<uint, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> data)
		{
			foreach (KeyValuePair<uint, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> kvp in data)
			{
				uint modelID = kvp.Key;
				nmModelInfo mi = _projInfo.Models[modelID];
				foreach (var kvp2 in kvp.Value)
				{
					string key = kvp2.Key;
					string key2 = (modelID.ToString() + "_" + key).Replace(':', '_');
					DataGridViewColumn column_m = new DataGridViewColumn();
					column_m.Name = key2;
					column_m.HeaderText = mi.Name + " (" + key + ")";
					column_m.CellTemplate = new DataGridViewTextBoxCell();
					dgvMain.Columns.Add(column_m);
				}
			}

			return dgvMain.Columns.Count;
		}

		/// <summary>
		/// Groups runs by model ID, then connection, then CallIndex, keeping the first record when
		/// a CallIndex repeats.
		/// </summary>
		private Dictionary<uint, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>> Old_GetCurrentData(nmCalcProtocolPointCln protocol)
		{
			//Первый параметр - id модели, 
			//Второй параметр - ConnectionID
			//Третий параметр - Номер расчета для этой модели.
			//В третьем параметре хранитяс описание модели (запуска).
			var data = new Dictionary<uint, Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>>();
			for (int i = 0; i < protocol.Count; i++) //Номер расчетного узла.
			{
				nmCalcProtocolPoint point = protocol[i];
				if (point.Protocol.Info != null)
				{
					foreach (var kvp in point.Protocol.Info.Models)
					{
						uint modelID = kvp.Key;
						nmProtocolPoint.AditionalInfo.Model model = kvp.Value;
						if (!data.TryGetValue(modelID, out var key2_dict))
						{
							key2_dict = new Dictionary<string, Dictionary<int, nmProtocolPoint.AditionalInfo.Model>>();
							data.Add(modelID, key2_dict);
						}
						if (!key2_dict.TryGetValue(model.ConnectionID, out var key3_dict))
						{
							key3_dict = new Dictionary<int, nmProtocolPoint.AditionalInfo.Model>();
							key2_dict.Add(model.ConnectionID, key3_dict);
						}


						if (key3_dict.TryGetValue(point.CallIndex, out var model1))
						{
							_projInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
								nmShared.SharedLog.AddToLogAssert(String.Format(
									"dlgCalcNodeInfo.UpdateView. Уже добавлено описание для CallIndex: {0}, модель: {1}, соединение: '{2}'",
												point.CallIndex, model1.ID, model1.ConnectionID));
							_projInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
						}
						else
						{
							key3_dict.Add(point.CallIndex, model);
						}
					}
				}
			}

			return data;
		}

		private void Old_UpdateViewInternal(nmCalcProtocolPointCln protocol, int currentCallIndex)
		{
			var data = Old_GetCurrentData(protocol);


			if (Old_CreateColumns(data) == 0)
				return;

			// This layout needs exactly one row per protocol point.
			int maxRows = protocol.Count;
			DataGridViewRow[] rows = CreateRows(maxRows);

			Old_FillRows(protocol, data, rows);
			dgvMain.Rows.AddRange(rows);

			Old_SetCurrentCallIndex(currentCallIndex);
		}

		private void ClearGrid()
		{
			dgvMain.Rows.Clear();
			dgvMain.Columns.Clear();
		}

		private void AddFirstColumn()
		{
			// Always column 0; FillRows writes dates into Cells[0].
			string dateColumnName = "colDate";
			DataGridViewColumn column = new DataGridViewColumn();
			column.Name = dateColumnName;
			column.HeaderText = "Дата";
			column.CellTemplate = new DataGridViewTextBoxCell();
			column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgvMain.Columns.Add(column);
		}

		private DataGridViewRow[] CreateRows(int maxRows)
		{
			DataGridViewRow[] rows = new DataGridViewRow[maxRows];
			for (int i = 0; i < rows.Length; i++)
			{
				DataGridViewRow row = new DataGridViewRow();
				row.CreateCells(dgvMain);
				rows[i] = row;
			}

			return rows;
		}

		/// <summary>
		/// Returns null when there is no project, the ID is 0, or the ID names neither a task nor a
		/// parametric task.
		/// </summary>
		private nmCalcProtocolPointCln GetCurrentProtocol()
		{
			nmCalcProtocolPointCln protocol = null;

			if (_projInfo != null && _protocolID != 0)
			{
				object parentObj = _projInfo.ElemFromID(_protocolID);
				if (parentObj != null)
				{
					if (parentObj is nmTaskInfo) //Calc
					{
						// The task's own protocol collection is used directly, not copied.
						protocol = ((nmTaskInfo)parentObj).CalcProtocol;
					}
					else if (parentObj is nmParametricTask)
					{
						// A parametric task's protocol points are wrapped in a new collection with
						// CallIndex numbered 1, 2, 3 and so on in list order.
						protocol = new nmCalcProtocolPointCln();
						foreach (nmProtocolPoint pt in ((nmParametricTask)parentObj).ParamStudioProtocol)
						{
							var cpp = new nmCalcProtocolPoint();
							cpp.IterationIndex = 1;
							cpp.Protocol = pt;
							cpp.TaskRefID = _protocolID;
							cpp.CallIndex = protocol.Count + 1;

							protocol.Add(cpp);
						}
					}
				}
			}
			return protocol;
		}



		private void chbxShowSeconds_CheckedChanged(object sender, EventArgs e)
		{
			_dateFormat = chbxShowSeconds.Checked ? csTimeFormatWithSeconds : csTimeFormatWithoutSeconds;

			// The rebuild passes no call index, so no call is selected afterwards.
			UpdateView();
		}

		private void dgvMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Closes the dialog with OK when it is shown modally; the caller can then read
			// CurrentCallIndex.
			DialogResult = DialogResult.OK;
		}

		private void dgvMain_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			// Every cell sharing the current cell's CallIndex turns lavender, so all models' runs
			// for one call stand out; all other cells, the date column included, are reset to
			// white.
			var currentCallIndex = CurrentCallIndex;
			foreach (DataGridViewRow row in dgvMain.Rows)
			{
				foreach (DataGridViewCell cell in row.Cells)
				{
					if (cell.Tag != null &&
						currentCallIndex == ((ValueTuple<int, nmProtocolPoint.AditionalInfo.Model>)cell.Tag).Item1)
						cell.Style.BackColor = System.Drawing.Color.Lavender;
					else
						cell.Style.BackColor = System.Drawing.Color.White;
				}
			}
		}
	}
}
