using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CalraLio;

namespace SIGMAlicServer
{
    /// <summary>
    /// Предоставляет функциональность для отображения статистики использования лицензий в табличном и графическом формате.
    /// </summary>
    /// <remarks>
    /// Окно поддерживает фильтрацию лицензий по существованию в системе и автоматически обновляет отображение данных.
    /// Использует DoubleBuffered для плавного отображения больших объемов данных.
    /// </remarks>
    public partial class dlgStatistics : Form
    {
        /// <summary>
        /// Перечисление фильтров для отображения лицензий.
        /// </summary>
        private enum LicenseFilters
        {
            /// <summary>
            /// Показывать все использованные лицензии.
            /// </summary>
            AllLicenses,
            /// <summary>
            /// Показывать только существующие в системе лицензии.
            /// </summary>
            OnlyExisting,
        }

        #region Fields

        /// <summary>
        /// Данные статистики в табличном формате, где каждая строка содержит массив из 8 строковых значений:
        /// [Время действия, ID лицензии, Действие, Проблема, Компьютер, Пользователь, Файл лицензии, Дополнительная информация].
        /// </summary>
        private List<string[]> _rows;

        /// <summary>
        /// Словарь существующих лицензий, где ключ - ID лицензии, значение - объект данных лицензии.
        /// Используется для фильтрации и определения статуса лицензий.
        /// </summary>
        private Dictionary<uint, LicenseData> _existingLicenses;

        /// <summary>
        /// Компонент графического пользовательского интерфейса для отображения статистики в виде графиков.
        /// </summary>
        private LicStatGraphCtl graph;
        #endregion

        #region Constructor
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="dlgStatistics"/>.
        /// </summary>
        public dlgStatistics()
        {
            InitializeComponent();
            // The DataGridView DoubleBuffered property is protected, so it is set through
            // reflection.
            DoubleBuffered(dgStat, true);
            // The enum order must match the combo item order: index 0 is "All used licenses" and
            // index 1 is "Only existing licenses". This assignment raises SelectedIndexChanged
            // before SetData has run.
            cmbLicenseFilter.SelectedIndex = (int)LicenseFilters.OnlyExisting;
        }

        /// <summary>
        /// Включает или выключает двойную буферизацию для указанного элемента управления.
        /// </summary>
        /// <param name="dgv">Элемент управления, для которого устанавливается настройка двойной буферизации.</param>
        /// <param name="setting"><c>true</c> - включить двойную буферизацию; <c>false</c> - выключить.</param>
        /// <remarks>
        /// Двойная буферизация улучшает производительность отображения графики за счет предотвращения мерцания.
        /// </remarks>
        private static void DoubleBuffered(DataGridView dgv, bool setting)
        {
            // GetProperty searches the runtime type, so a derived grid still finds the inherited
            // property.
            dgv.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv, setting, null);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Устанавливает новые данные статистики и обновляет отображение.
        /// </summary>
        /// <param name="rows">Список строк с данными статистики в формате массива строковых значений.</param>
        /// <param name="existingLicenses">Словарь существующих лицензий для фильтрации и отображения статуса.</param>
        public void SetData(List<string[]> rows, Dictionary<uint, LicenseData> existingLicenses)
        {
            _rows = rows;
            _existingLicenses = existingLicenses;
            // Both the table and the chart are rebuilt on every call. The filter itself is read
            // from the combo box.
            UpdateData();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Обновляет отображение данных в таблице и графике в соответствии с выбранным фильтром.
        /// </summary>
        /// <remarks>
        /// Метод выполняет валидацию данных, применяет фильтр и обновляет оба представления данных.
        /// </remarks>
        /// <exception cref="Exception">Выбрасывается при ошибках обработки данных лицензий.</exception>
        private void UpdateData()
        {
            List<string[]> readRows = _rows;
            Dictionary<uint, LicenseData> existingLicenses = _existingLicenses;
            LicenseFilters licenseFilter = (LicenseFilters)cmbLicenseFilter.SelectedIndex;

            // Row numbers come from the current grid count. After Clear the first added row gets
            // 1, so rows that are filtered out leave no gaps. For example, if three rows are read
            // and the middle one is skipped, the numbers shown are 1 and 2.
            dgStat.Rows.Clear();
            int i = 0;
            foreach (string[] cells in readRows)
            {
                // Every row must have exactly 8 cells. One malformed row aborts the whole update,
                // and the grid is left partly filled.
                if (cells.Length != 8)
                {
                    throw new Exception(string.Format(
                        "License record loading error (line {0}).\r\nInvalid number of cells: {1} (expected: 8).",
                        i, cells.Length
                    ));
                }

                if (licenseFilter == LicenseFilters.OnlyExisting)
                {
                    // When filtering, a row whose ID does not parse as an int is dropped. With
                    // "All used licenses" it is shown unchanged.
                    if (!int.TryParse(cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.LicenseId], out int licenseId))
                    {
                        continue;
                    }

                    // The cast is unchecked, so a negative ID such as -1 is looked up as
                    // 4294967295.
                    if (!existingLicenses.ContainsKey((uint)licenseId))
                    {
                        continue;
                    }
                }

                dgStat.Rows.Add(new object[] {
                    dgStat.Rows.Count + 1,
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.ActionTime],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.LicenseId],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.Action],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.Problem],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.Computer],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.User],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.LicenseFile],
                    cells[(int)SigmaTcp.LicenseStatisticsColumnOrder.AdditionalInfo],
                });

                i++;
            }

            List<LicStatGraphCtl.LicRecord> recordsReadRows = new List<LicStatGraphCtl.LicRecord>();
            i = 0;
            // The chart is built in a second pass over the same unfiltered rows and applies the
            // filter again independently.
            foreach (var rowRead in readRows)
            {
                try
                {
                    var recordRead = new LicStatGraphCtl.LicRecord(rowRead);
                    if (licenseFilter == LicenseFilters.OnlyExisting)
                    {
                        // The same existence rule as the table, but using the ID parsed by
                        // LicRecord.
                        if (!existingLicenses.ContainsKey((uint)recordRead.LicId))
                        {
                            continue;
                        }
                    }

                    recordsReadRows.Add(recordRead);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(
                        @"License record loading error (line {0}): {1}",
                        i, ex.Message
                    ));
                }

                i++;
            }

            // The chart always receives the full dictionary of existing licenses, whatever filter
            // is selected.
            graph.SetLicRecords(recordsReadRows, _existingLicenses);
        }

        /// <summary>
        /// Обработчик события закрытия формы.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные события закрытия формы.</param>
        /// <remarks>
        /// В режиме немодального отображения скрывает форму вместо её закрытия для возможности повторного использования.
        /// </remarks>
        private void dlgStatistics_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A modal dialog, or a form that is already disposed, closes normally.
            if (Modal || IsDisposed)
            {
                return;
            }
            // A modeless window is only hidden and the close is cancelled. The same instance and
            // its data can then be shown again.
            if (Visible)
            {
                Hide();
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Обработчик изменения выбранного фильтра лицензий.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные события.</param>
        private void cmbLicenseFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards the event raised from the constructor, and any change made before SetData has
            // supplied data.
            if (_rows == null || _existingLicenses == null)
            {
                return;
            }

            UpdateData();
        }

        /// <summary>
        /// Обработчик события отрисовки элементов комбобокса с кастомным форматированием.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные события отрисовки.</param>
        /// <remarks>
        /// Поддерживает цветовое кодирование состояний (выбран/невыбран) и активного фокуса.
        /// </remarks>
        private void cmbLicenseFilter_DrawItem(object sender, DrawItemEventArgs e)
        {
            var combo = (ComboBox)sender;
            // With OwnerDrawFixed the control draws nothing itself. An index of -1 arrives when
            // there is no item to draw.
            if (e.Index < 0 || e.Index >= combo.Items.Count)
            {
                return;
            }

            e.DrawBackground();

            // e.ForeColor already reflects the selected or unselected state, so highlighted items
            // stay readable.
            using (var brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(combo.Items[e.Index].ToString(), combo.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            }

            e.DrawFocusRectangle();
        }
        #endregion
    }
}
