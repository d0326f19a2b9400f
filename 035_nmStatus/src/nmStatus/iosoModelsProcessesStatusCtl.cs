/*
 * Shows a two-level tree grid of models and their checked connections, with workload, status, call
 * counts and timings for each connection. ProjInfoUpdate takes a project and a task or study id,
 * loads that id's statistics dictionary from the project or starts an empty one, then rebuilds the
 * tree and creates any missing ModelStatus and ConnectionStatus entries. The public UpdateStatus
 * turns model and connection ids into statistics entries and tree rows, then hands them to the
 * private overload, which recolours the row and refreshes its counters. StopStatus clears running
 * processes and stores the statistics back in the project. In exchanger mode all three public
 * methods return at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using AdvancedDataGridView;
using nmProjInfo;
using nmSharedConst;
using nmShared;
using nmMUI;
namespace nmStatus
{
	public class iosoModelsProcessesStatusCtl : UserControl
	{
		/// <summary>
		/// Дескриптор проекта. Для сбора информации о расчете.
		/// </summary>
		private nmProjInfo.nmProjInfoCls _projInfo;
		/// <summary>
		/// Идентификатор текущей задачи или исследования, для которых отображается состояние.
		/// </summary>
		private uint _cur_task_or_study;
		/// <summary>
		/// Хранилище дерева состояния моделей, вычислительных ядер и соединений.
		/// </summary>
		private Dictionary<uint, ModelStatus> Statistics = new Dictionary<uint, ModelStatus>();		
		/// <summary>
		/// Хранит ссылки на отрисованные ветки дерева.
		/// </summary>
		private Dictionary<uint, TreeNodeModelConnections> TreeNodeModels = new Dictionary<uint, TreeNodeModelConnections>();
		/// <summary>
		/// Pairs a model's top-level row with its connection rows, keyed by the connection's
		/// GetUniqID string, so a status update can find a row without scanning the grid.
		/// </summary>
		class TreeNodeModelConnections
		{
			public TreeGridNode Model;
			public Dictionary<string, TreeGridNode> Connections = new Dictionary<string, TreeGridNode>();
		}
		/// <summary>
		/// Конструктор.
		/// </summary>
		public iosoModelsProcessesStatusCtl()
		{
			// Must run before InitTextValues, because InitTextValues writes into column objects
			// that InitializeComponent creates.
			InitializeComponent();   
			InitTextValues();
		}
		/// <summary>
		/// Инициализация русскоязычных наименований классов из файла MUI_Support.resx.
		/// </summary>
		private void InitTextValues()
		{
			// Replaces the designer header texts with localized ones; clmWorkLoad keeps its
			// designer header.
			this.colModelConnections.HeaderText = nmMUISupportForm.nmStatus_iosoModelsProcessesStatusCtl_colModelConnections_HeaderText;
			this.colStatus.HeaderText = nmMUISupportForm.nmStatus_iosoModelsProcessesStatusCtl_colStatus_HeaderText;
			this.colCalls.HeaderText = nmMUISupportForm.nmStatus_iosoModelsProcessesStatusCtl_colCalls_HeaderText;
			this.colAverageTime.HeaderText = nmMUISupportForm.nmStatus_iosoModelsProcessesStatusCtl_colAverageTime_HeaderText;
			this.colTotalTime.HeaderText = nmMUISupportForm.nmStatus_iosoModelsProcessesStatusCtl_colTotalTime_HeaderText;
		}
		/// <summary>
		/// Обновление данных о проекте.
		/// </summary>
		/// <param name="proj_info"></param>
		public void ProjInfoUpdate(nmProjInfo.nmProjInfoCls proj_info, UInt32 task_or_study_id)
		{
			/// Режим обменника, возможно не требуется управлять статусами моделей
			if (proj_info!=null && nmProjInfo.nmProjDataExchangeType.nmProjDataExchangeType_Exchanger == proj_info.Type)
				return;
			
			// Statistics is replaced as a whole here, and UpdateView then rebuilds the rows and
			// TreeNodeModels, so both stay in step with the new project.
			_projInfo = proj_info;
			_cur_task_or_study = task_or_study_id;
			// With a null project tmp is null, an empty dictionary is used, and the tree comes out
			// empty because FillTreeGreedView skips its model loop.
			Dictionary<uint, ModelStatus> tmp = _projInfo == null ? null : _projInfo.GetStatusStat(_cur_task_or_study);
			if (tmp != null)
				Statistics = tmp;
			else
				Statistics = new Dictionary<uint, ModelStatus>();

			UpdateView();
		}
		/// <summary>
		/// Обновление представления. 
		/// </summary>
		private void UpdateView()
		{
			FillTreeGreedView();
			// CurrentCell is set only when at least one row exists, since Rows[0] would not exist
			// on an empty grid.
			if (treeGridView.Rows.Count > 0)
				treeGridView.CurrentCell = treeGridView.Rows[0].Cells[0];
		}
		/// <summary>
		/// Заполнение дерева выбранными моделями и соединениями.
		/// </summary>
		private void FillTreeGreedView()
		{
			Font boldFont = new Font(treeGridView.DefaultCellStyle.Font, FontStyle.Bold);	// Жирный шрифт для моделей
			// The grid and TreeNodeModels are cleared together so the id-to-row map never points
			// at removed rows; Statistics is kept, so stored counters survive a rebuild.
			treeGridView.Nodes.Clear();
			TreeNodeModels.Clear();

			if (_projInfo != null)
			{
				//Отсортируем список по имени
				foreach (KeyValuePair<uint, nmProjInfo.nmModelInfo> model in _projInfo.SortModels())
				{
					nmProjInfo.nmModelInfo ms = model.Value;

					// The model key, cast to int, doubles as the index into ModelsProcesses.List;
					// the public UpdateStatus uses the same mapping with idModel.
					nmProjInfo.lornetroModelProcesses mps = _projInfo.ModelsProcesses.List[(int)model.Key];
					TreeNodeModelConnections node = new TreeNodeModelConnections();
				
				

					node.Model = AddModelTreeNode(boldFont, ms.Name, mps); 
					// Dictionary.Add throws if two models share an ID.
					TreeNodeModels.Add(ms.ID, node);
				
					ModelStatus statistics;
				
					// Every model in the tree gets a ModelStatus here, so later lookups by
					// Statistics[idModel] find an entry.
					if (!Statistics.TryGetValue(ms.ID, out statistics))
					{
						statistics = new ModelStatus();
						statistics.ModelID = ms.ID;
						Statistics.Add(ms.ID, statistics);
					}

				
					// Only checked connections get a row and a ConnectionStatus; events for any
					// other connection miss the lookup and are dropped by the catch in the public
					// UpdateStatus.
					foreach (nmProjInfo.lornetroModelProcesses.ConnectionInfo ci in  mps.Connections.Values)
					{
						if (ci.Checked)
						{
							String id_cnn = ci.Connection.GetUniqID();
							// If InsertConnectionTreeNode catches an exception it returns null,
							// and that null is what gets stored for the connection.
							node.Connections.Add(id_cnn, AddConnectionTreeNode(mps, node.Model, ci));
							// Existing ConnectionStatus entries are kept, so call counts and times
							// carry over when the tree is rebuilt for the same task or study.
							if (!statistics.Statistics.ContainsKey(id_cnn))
							{
								ConnectionStatus statistic = new ConnectionStatus();
								statistic.ConnectionID = id_cnn;
								statistic.ModelID = ms.ID;
								statistics.Statistics.Add(id_cnn, statistic);
							}
						}
					}
					// Expanded before the loop below, which reaches each child row through its
					// RowIndex in the grid.
					node.Model.Expand();


					// Sets the row default font of each connection row to the grid font; the Arial
					// 8 set on each cell in InsertConnectionTreeNode still applies cell by cell.
					foreach (TreeGridNode TreeNodeConnection in node.Model.Nodes)
						TreeNodeConnection.DataGridView.Rows[TreeNodeConnection.RowIndex].DefaultCellStyle.Font = treeGridView.DefaultCellStyle.Font;					


					// Second pass after all of the model's rows exist: a waiting event with core 0
					// paints each idle connection in the waiting colour and writes its workload,
					// calls and times from its ConnectionStatus.
					foreach (nmProjInfo.lornetroModelProcesses.ConnectionInfo ci in mps.Connections.Values)
					{
						if (ci.Checked)
						{
							String id_cnn = ci.Connection.GetUniqID();
							UpdateStatus(ms.ID, id_cnn, 0, nmModelModeStatus.mcmWaiting, null);
						}
					}
				}
			}
			treeGridView.Refresh();
		}
		/// <summary>
		/// Добавление соединений в дерево.
		/// </summary>
		/// <param name="ndModel"></param>
		/// <param name="ci"></param>
		private TreeGridNode InsertConnectionTreeNode(nmProjInfo.lornetroModelProcesses mps, TreeGridNode ndModel, nmProjInfo.lornetroModelProcesses.ConnectionInfo ci, Int32 insertIndex)
		{
			// The workload cell starts at zero: with ProcessesLimited and ci.Processes = 4 it
			// reads "0/4", and without a limit just "0".
			try
			{
				nmProjInfo.lornetroModelProcesses.ConnectionInfo connectionInfo = ci;
				int processes;

				// не указано ограничение
				if (mps.ProcessesLimited == false)
				{
					processes = _projInfo.ProcessesCount(mps);
				}
				else
				{
					processes = connectionInfo.Processes;
				}
				string strWorkLoad;
				if (mps.ProcessesLimited == false)
				{
					strWorkLoad = "0";
				}
				else
				{
					strWorkLoad = "0/" + processes.ToString();
				}
			
				string strStatus = CalcStatusHelper.GetStrStatus(nmModelModeStatus.mcmWaiting);
				TreeGridNode nd;
				// Any index outside 0..Count-1, such as the -1 from AddConnectionTreeNode, appends
				// the row; otherwise the row is inserted at that position.
				if (insertIndex<0 || insertIndex>=ndModel.Nodes.Count)
					nd = ndModel.Nodes.Add(new object[] { ci.Connection.ToString(), strWorkLoad, strStatus, 0, "00:00:00", "00:00:00" });
				else
					nd = ndModel.Nodes.Insert(insertIndex, new object[] { ci.Connection.ToString(), strWorkLoad, strStatus, 0, "00:00:00" });
			
				// The ConnectionInfo tag is read back by the private UpdateStatus for Processes,
				// and by the public one to get the connection id when none is given.
				nd.Tag = ci;
				// The enum's integer value is used as the image index.
				nd.ImageIndex = (int)nmModelModeStatus.mcmWaiting;
				
				System.Drawing.Font f = new Font("Arial", 8);

				foreach(var x in nd.Cells)
					((DataGridViewCell)x).Style.Font = f;

				nd.Cells[colCalls.Index].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			
				return nd;
			}
			// Ячейка уже добавлена. Т.е. вызов данной функции произошел раньше срабатывния таймера.
			catch (Exception)
			{
				return null;
			}
		}
		/// <summary>
		/// Добавление соединения в конец дерева.
		/// </summary>
		/// <param name="ndModel">Ветка модели, куда добавлять.</param>
		/// <param name="connectionInfo">Соединение, что добавить.</param>
		private TreeGridNode AddConnectionTreeNode(nmProjInfo.lornetroModelProcesses mps, TreeGridNode ndModel, nmProjInfo.lornetroModelProcesses.ConnectionInfo connectionInfo)
		{
			// -1 is always out of range in InsertConnectionTreeNode, so the row is appended at the
			// end.
			return 	InsertConnectionTreeNode(mps, ndModel, connectionInfo, -1);
		}
		/// <summary>
		/// Добавление модели в дерево.
		/// </summary>
		/// <param name="boldFont">Шрифт, для отображения (чтобы каждый раз не создавать).</param>
		/// <param name="modelName">Имя модели, что добавить.</param>
		private TreeGridNode AddModelTreeNode(Font boldFont, String modelName, nmProjInfo.lornetroModelProcesses mps)
		{
			TreeGridNode tr_node = treeGridView.Nodes.Add(new object[] { modelName, "", "", 0, "", "" });
			// The tag holds the model's process settings; the model row starts with empty
			// workload, status and times and 0 calls.
			tr_node.Tag = mps;
			tr_node.ImageIndex = (int)nmModelModeStatus.mcmRunning;
			tr_node.DefaultCellStyle.Font = boldFont;
			tr_node.DataGridView.Rows[tr_node.RowIndex].DefaultCellStyle.BackColor = iosoColor.BackPmStatusChart;
			tr_node.Cells[colCalls.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			tr_node.DataGridView.Rows[tr_node.RowIndex].DefaultCellStyle.Font = treeGridView.DefaultCellStyle.Font;
			return tr_node;
		}
		/// <summary>
		/// Обновить статус отображения, в том случае если соединение не запускалось.
		/// </summary>
		public void StopStatus()
		{
			/// Для обменника не требуется обрабатывать статусы моделей
			if (_projInfo == null || nmProjInfo.nmProjDataExchangeType.nmProjDataExchangeType_Exchanger == _projInfo.Type)
				return;
			// Every connection's current processes are cleared, then the whole dictionary is
			// handed to SetStatusStat under the same id that ProjInfoUpdate passes to
			// GetStatusStat.
			foreach (uint model_id in Statistics.Keys)
				foreach (ConnectionStatus connectionStatus in Statistics[model_id].Statistics.Values)
					connectionStatus.ClearProcesses();
			_projInfo.SetStatusStat(_cur_task_or_study, Statistics);
		}
		/// <summary>
		/// Обновить статус отображения для определённой модели и соединения.
		/// </summary>
		private void UpdateStatus(nmProjInfo.lornetroModelProcesses mps, ModelStatus mdlStatus, ConnectionStatus cnnStatus, TreeGridNode nodeModel, TreeGridNode nodeConnection, nmModelModeStatus status, UInt32 idCore, object additionalInfo = null)
		{
			// добавляем для отладки статусов
			nmProjInfo.nmProjInfoCls.AddToLog(String.Format("UpdateStatus. Model: {0}, status: {1}, idCore: {2}", nodeModel.Cells[colModelConnections.Index].Value, CalcStatusHelper.GetStrStatus(status), idCore), false);

			// Read before the switch because the shutdown case compares against the previous
			// status, which is overwritten at the end of this method.
			object oldStatus = nodeConnection.Cells[colStatus.Index].Tag;
			// Taken before this event changes any connection counter, so the model row shows the
			// count as it stood before this call.
			nodeModel.Cells[colCalls.Index].Value = mdlStatus.CurrentProcesses();

			DataGridViewRow dataGridViewRow =  nodeConnection.DataGridView.Rows[nodeConnection.RowIndex];
			switch (status)
			{
				//
				// 1. Новые подключения
				//
				case nmModelModeStatus.mcmWaiting: 
					// Only an idle connection is repainted, so a waiting event does not mark a
					// busy connection as waiting.
					if (cnnStatus.CurrentProcesses == 0)	// если не запущена не одна модель то меняем цвет и статус.
					{
						dataGridViewRow.DefaultCellStyle.BackColor = iosoColor.clrChartColorWaitingForModel;
						nodeConnection.Cells[colStatus.Index].Value = CalcStatusHelper.GetStrStatus(status);
					}
					break;
				//
				// 2. Модель загружена и начинаем взаимодействие
				//
				case nmModelModeStatus.mcmRunning: 
					// The check comes before ProcessStarted, so only the first process on an idle
					// connection repaints the row; later starts only raise the counter.
					if (cnnStatus.CurrentProcesses == 0)
					{
						dataGridViewRow.DefaultCellStyle.BackColor = iosoColor.clrChartColorRunningForModel;
						nodeConnection.Cells[colStatus.Index].Value = CalcStatusHelper.GetStrStatus(status);
					}
					cnnStatus.ProcessStarted(idCore);
					break;
				//
				// 3. Копирование результатов в модель
				//
				case nmModelModeStatus.mcmResultsCopy:
					if (cnnStatus.CurrentProcesses == 0)
					{
						dataGridViewRow.DefaultCellStyle.BackColor = iosoColor.clrChartColorResultsCopyForModel;
						nodeConnection.Cells[colStatus.Index].Value = CalcStatusHelper.GetStrStatus(status);
					}
					cnnStatus.ProcessStarted(idCore);
					break;
				//
				// 4. Отключение
				//~ выход из режима ожидания спец. события. 
				//~ соединение с ЯМ после RReconnectTimeoutSec секунд задремви для того чтобы освободить ресурсы
				case nmModelModeStatus.mcmWaitReconnect: 
					{
						// additionalInfo must be a boxed int here; 24 selects the schedule colour
						// and any other value the plain reconnect colour. Unlike the other cases
						// this one repaints whatever the process count.
						dataGridViewRow.DefaultCellStyle.BackColor = ((int)additionalInfo != 24) ?
							iosoColor.clrChartColorWaitReconnect:
							iosoColor.clrChartColorWaitReconnectSchedule;

						nodeConnection.Cells[colStatus.Index].Value = CalcStatusHelper.GetStrStatus(status);
						break;
					}
				//
				// 5. Закончили
				//
				case nmModelModeStatus.mcmShutdown: 
					// Repaints only when the previous status was not a results copy and exactly
					// one process is counted, the one finishing now. Example: with two processes,
					// the first shutdown sees 2 and keeps the colour, the second sees 1 and marks
					// the row finished; ProcessFinished runs in every case.
					if ((oldStatus == null) || ((nmModelModeStatus)oldStatus != nmModelModeStatus.mcmResultsCopy))
						if (cnnStatus.CurrentProcesses == 1)	
						{
							dataGridViewRow.DefaultCellStyle.BackColor = iosoColor.clrChartColorFinishedForModel;
							nodeConnection.Cells[colStatus.Index].Value = CalcStatusHelper.GetStrStatus(status);
						}
					cnnStatus.ProcessFinished(idCore);
					break;
				default:
					// Unknown enum values are logged, and the cells below are still updated.
					nmProjInfo.nmProjInfoCls.AddToLogAssertIf("iosoModelsProcessesStatusCtl.UpdateStatus. Неизвестный элемент перечисления nmModelModeStatus: "+((int)status).ToString(), true);
					break;
			}

			nodeConnection.Cells[colCalls.Index].Value = cnnStatus.TotalCalls;
			// Saved so that the next call reads it as oldStatus.
			nodeConnection.Cells[colStatus.Index].Tag = status;
			// Both times are stored in seconds and shown through TimeSpan, so 3725 seconds shows
			// as 01:02:05.
			nodeConnection.Cells[colAverageTime.Index].Value = TimeSpan.FromSeconds(cnnStatus.AverageCallTime()).ToString();
			nodeConnection.Cells[colTotalTime.Index].Value = TimeSpan.FromSeconds(cnnStatus.TotalTime).ToString();

		
			nmProjInfo.lornetroModelProcesses.ConnectionInfo ci = (nmProjInfo.lornetroModelProcesses.ConnectionInfo)nodeConnection.Tag;
			int processes;
		
			// не указано ограничение
			if (mps.ProcessesLimited == false)
			{
				processes = _projInfo.ProcessesCount(mps);
			}
			else
			{
				processes = ci.Processes;
			}

			// ограничение на общее количество процессов
			if (mps.ProcessesLimited == true)
			{
				// Example: with 2 current processes and a limit of 4 the cell reads "2/4"; without
				// a limit it holds the number 2.
				nodeConnection.Cells[this.clmWorkLoad.Index].Value = cnnStatus.CurrentProcesses.ToString()+"/"+processes;
			}
				// нет ограничения
			else
			{
				nodeConnection.Cells[this.clmWorkLoad.Index].Value = cnnStatus.CurrentProcesses;
			}
		}
		/// <summary>
		/// Обновить статус отображения.
		/// </summary>
		/// <param name="status">Статус, для которого возбуждается событие.</param>
		/// <param name="idModel">Модель, для которой возбуждается событие.</param>
		/// <param name="idConnection">Соединение, для которого возбуждается событие.</param>
		public void UpdateStatus(UInt32 idModel, string idConnection, UInt32 idCore, nmModelModeStatus status, object additionalInfo = null)
		{
			if (_projInfo == null || nmProjInfo.nmProjDataExchangeType.nmProjDataExchangeType_Exchanger == _projInfo.Type)
				return;
			try
			{
				// These indexers throw for unknown ids, and the catch below swallows the
				// exception, so events for models or connections missing from the tree are
				// ignored.
				ModelStatus		mdlStatus	= Statistics[idModel];
				TreeNodeModelConnections modelConnenctions = TreeNodeModels[idModel];
				TreeGridNode nodeModel = modelConnenctions.Model;
				nmProjInfo.lornetroModelProcesses mps = _projInfo.ModelsProcesses.List[(int)idModel];
				// A null or empty idConnection sends the event to every connection row of the
				// model, taking each id from the row's ConnectionInfo tag; an exception on one row
				// skips the rest.
				if (String.IsNullOrEmpty(idConnection))
				{
					foreach (TreeGridNode nodeConnection in nodeModel.Nodes)
					{
						idConnection =  ((nmProjInfo.lornetroModelProcesses.ConnectionInfo)nodeConnection.Tag).Connection.GetUniqID();
						ConnectionStatus cnnStatus = mdlStatus.Statistics[idConnection];
						UpdateStatus(mps, mdlStatus, cnnStatus, nodeModel, nodeConnection, status, idCore, additionalInfo);
					}
				}
				else
				{
					TreeGridNode nodeConnection = modelConnenctions.Connections[idConnection];
					ConnectionStatus cnnStatus = mdlStatus.Statistics[idConnection];
					UpdateStatus(mps, mdlStatus, cnnStatus, nodeModel, nodeConnection, status, idCore, additionalInfo);
				}
			}
			// Ячейка уже добавлена. И вызов данной функции произошел позже срабатывания таймера.
			catch (Exception)
			{}
		}

		/// <summary>
		/// Free the instance variables of this object.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns the image list created with it, and then
			// the base control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iosoModelsProcessesStatusCtl));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.treeGridView = new AdvancedDataGridView.TreeGridView();
			this.colModelConnections = new AdvancedDataGridView.TreeGridColumn();
			this.clmWorkLoad = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCalls = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAverageTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTotalTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.treeGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "cdmusic.ico");
			this.imageList.Images.SetKeyName(1, "cellphone.ico");
			this.imageList.Images.SetKeyName(2, "CONTACTS.ICO");
			this.imageList.Images.SetKeyName(3, "delete_16x.ico");
			this.imageList.Images.SetKeyName(4, "disconnect2.ico");
			this.imageList.Images.SetKeyName(5, "disconnect3.ico");
			this.imageList.Images.SetKeyName(6, "document.ico");
			this.imageList.Images.SetKeyName(7, "error.ico");
			this.imageList.Images.SetKeyName(8, "GenVideoDoc.ico");
			this.imageList.Images.SetKeyName(9, "globe.ico");
			this.imageList.Images.SetKeyName(10, "group.ico");
			this.imageList.Images.SetKeyName(11, "help.ico");
			this.imageList.Images.SetKeyName(12, "helpdoc.ico");
			this.imageList.Images.SetKeyName(13, "homenet.ico");
			this.imageList.Images.SetKeyName(14, "hotplug.ico");
			this.imageList.Images.SetKeyName(15, "ICS client.ico");
			// 
			// treeGridView
			// 
			this.treeGridView.AllowUserToAddRows = false;
			this.treeGridView.AllowUserToDeleteRows = false;
			this.treeGridView.BackgroundColor = System.Drawing.SystemColors.Window;
			this.treeGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
			this.treeGridView.ColumnHeadersHeight = 42;
			this.treeGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colModelConnections,
            this.clmWorkLoad,
            this.colStatus,
            this.colCalls,
            this.colAverageTime,
            this.colTotalTime});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = iosoColor.BackHighlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.treeGridView.DefaultCellStyle = dataGridViewCellStyle1;
			this.treeGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.treeGridView.ImageList = null;
			this.treeGridView.Location = new System.Drawing.Point(0, 0);
			this.treeGridView.Margin = new System.Windows.Forms.Padding(4);
			this.treeGridView.Name = "treeGridView";
			this.treeGridView.RowHeadersVisible = false;
			this.treeGridView.RowHeadersWidth = 51;
			this.treeGridView.Size = new System.Drawing.Size(766, 134);
			this.treeGridView.TabIndex = 0;
			// 
			// colModelConnections
			// 
			this.colModelConnections.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colModelConnections.DefaultNodeImage = null;
			this.colModelConnections.HeaderText = "Модели/Соединения";
			this.colModelConnections.MinimumWidth = 6;
			this.colModelConnections.Name = "colModelConnections";
			this.colModelConnections.ReadOnly = true;
			this.colModelConnections.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colModelConnections.Width = 150;
			// 
			// clmWorkLoad
			// 
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.clmWorkLoad.DefaultCellStyle = dataGridViewCellStyle2;
			this.clmWorkLoad.HeaderText = "Нагружено";
			this.clmWorkLoad.MinimumWidth = 25;
			this.clmWorkLoad.Name = "clmWorkLoad";
			this.clmWorkLoad.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.clmWorkLoad.Width = 90;
			// 
			// colStatus
			// 
			dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.colStatus.DefaultCellStyle = dataGridViewCellStyle3;
			this.colStatus.HeaderText = "Статус";
			this.colStatus.MinimumWidth = 6;
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			this.colStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colStatus.Width = 80;
			// 
			// colCalls
			// 
			dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.colCalls.DefaultCellStyle = dataGridViewCellStyle4;
			this.colCalls.HeaderText = "Запусков";
			this.colCalls.MinimumWidth = 6;
			this.colCalls.Name = "colCalls";
			this.colCalls.ReadOnly = true;
			this.colCalls.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colCalls.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colCalls.Width = 90;
			// 
			// colAverageTime
			// 
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.colAverageTime.DefaultCellStyle = dataGridViewCellStyle5;
			this.colAverageTime.HeaderText = "Среднее время";
			this.colAverageTime.MinimumWidth = 6;
			this.colAverageTime.Name = "colAverageTime";
			this.colAverageTime.ReadOnly = true;
			this.colAverageTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colAverageTime.Width = 150;
			// 
			// colTotalTime
			// 
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.colTotalTime.DefaultCellStyle = dataGridViewCellStyle6;
			this.colTotalTime.HeaderText = "Суммарное время";
			this.colTotalTime.MinimumWidth = 6;
			this.colTotalTime.Name = "colTotalTime";
			this.colTotalTime.ReadOnly = true;
			this.colTotalTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colTotalTime.Width = 150;
			// 
			// iosoModelsProcessesStatusCtl
			// 
			this.Controls.Add(this.treeGridView);
			this.Name = "iosoModelsProcessesStatusCtl";
			this.Size = new System.Drawing.Size(766, 134);
			((System.ComponentModel.ISupportInitialize)(this.treeGridView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Fields
		
		private System.ComponentModel.IContainer components;
		private ImageList imageList;
		private AdvancedDataGridView.TreeGridView treeGridView;
		private AdvancedDataGridView.TreeGridColumn colModelConnections;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmWorkLoad;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCalls;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAverageTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTotalTime;
		#endregion
	}
}
