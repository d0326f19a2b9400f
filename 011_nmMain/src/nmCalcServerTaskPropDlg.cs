/*
 * Shows a modal dialog that lists the project's profiles and, when confirmed, uploads the project
 * file to a local HTTP service. The full constructor stores the project info, the selected id and
 * the file path, and then InitUI fills the combo boxes. Clicking the confirm button sends the file
 * as multipart form data, parses the JSON reply into ProjectResponse and reports the result in a
 * message box. Only a success status sets DialogResult to OK and closes the dialog; errors leave
 * it open for another attempt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using nmProjInfo;

using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;


namespace nmMain
{
    public class nmCalcServerTaskPropDlg : Form
    {
        /// <summary>
        /// Profile id to preselect in InitUI. It is written only through the write-only
        /// Id_LORNETRO_Selected property.
        /// </summary>
        private uint _id_selected = 0;
        private nmProjInfoCls _proj_info = null;

        private IContainer components = null;
        private ComboBox cbServers;
        private Label label1;
        private Label label2;
        private CheckBox checkBox1;
        private ComboBox сbTask;
        private CheckBox checkBox2;
        private Button pbOk;
        private Button pbCancel;

        /// <summary>
        /// Path of the file that pbOk_Click uploads. The parameterless constructor leaves it empty,
        /// so an upload from such an instance fails in File.Open and is reported by the general
        /// error handler.
        /// </summary>
        private string _opm_file_name = "";
        public nmCalcServerTaskPropDlg()
        {
            InitializeComponent();
        }
        public nmCalcServerTaskPropDlg( nmProjInfoCls ProjInfo, uint id_selected, string opm_file_name)
        {
            InitializeComponent();
            this.ProjInfo = ProjInfo;
            Id_LORNETRO_Selected = id_selected;
            _opm_file_name = opm_file_name;
            // InitUI must run after the three assignments because it reads _proj_info and
            // _id_selected.
            InitUI();
        }
        public uint Id_LORNETRO_Selected
        {
            set
            {
                _id_selected = value;
            }
        }
        public nmProjInfoCls ProjInfo
        {
            set
            {
                _proj_info = value;
            }
        }
        private void InitUI()
        {
            System.Collections.Generic.List<nmProjInfo.DESCGenerator.ProfilesSimpleDesc> l_pd = null;
            l_pd = nmProjInfo.DESCGenerator.GetProfilesList(_proj_info);

            //cbServers
            cbServers.Items.Add("128.0.0.1");
            cbServers.SelectedIndex = 0;
            //cbTask
            сbTask.Items.Clear();
            // The profile whose id_ioso equals _id_selected is selected; if several match, the
            // last one wins. If none match, the combo has no selection.
            foreach (nmProjInfo.DESCGenerator.ProfilesSimpleDesc s in l_pd)
            {
                int ind = сbTask.Items.Add(s);
                if (s.id_ioso == _id_selected)
                {
                    сbTask.SelectedIndex = ind;
                }
            }
        }

        private async void pbOk_Click(object sender, EventArgs e)
        {
            // Disabling the button stops a second click from starting a parallel upload while the
            // awaits yield to the message loop. The finally block re-enables it on every outcome.
            pbOk.Enabled = false;

            try
            {
                using (var client = new HttpClient())
                {
                    // Настраиваем таймаут (30 минут для больших файлов)
                    client.Timeout = TimeSpan.FromMinutes(30);

                    // Создаем запрос на отправку проекта
                    var request = new HttpRequestMessage(HttpMethod.Post, "http://localhost:5234/api/v1/Projects");

                    using (var content = new MultipartFormDataContent())
                    {
                        // Читаем файл проекта
                        using (var fileStream = File.Open(_opm_file_name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            // The stream content reads from fileStream, so the request must be
                            // sent inside this using block, before the stream is disposed.
                            var fileContent = new StreamContent(fileStream);
                            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                            fileContent.Headers.ContentLength = fileStream.Length;

                            // The form part is named file, and the file name sent with it is the
                            // whole stored path rather than only its last segment.
                            content.Add(fileContent, "file", _opm_file_name);
                            request.Content = content;

                            using (var response = await client.SendAsync(request))
                            {
                                string responseContent = await response.Content.ReadAsStringAsync();

                                if (response.IsSuccessStatusCode)
                                {
                                    var projectResponse = JsonConvert.DeserializeObject<ProjectResponse>(responseContent);

                                    MessageBox.Show(
                                        $"Проект успешно загружен!\n\n" +
                                        $"ID проекта: {projectResponse.ProjectId}\n" +
                                        $"Имя файла: {projectResponse.FileName}\n" +
                                        $"Статус: {projectResponse.Status}",
                                        "Успех",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                                    // Because pbOk has DialogResult None, a click does not close
                                    // the form by itself. Assigning OK here closes a dialog shown
                                    // with ShowDialog, and only after the success message is
                                    // dismissed.
                                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                                }
                                else
                                {
                                    MessageBox.Show(
                                        $"Ошибка загрузки:\n{response.StatusCode}\n\n{responseContent}",
                                        "Ошибка",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                MessageBox.Show(
                    $"Файл не найден:\n{ex.Message}",
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (TaskCanceledException)
            {
                // HttpClient reports its 30-minute timeout as TaskCanceledException, so that case
                // gets a dedicated timeout message.
                MessageBox.Show(
                    "Превышено время ожидания ответа от сервера",
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing directory, a connection error or a JSON
                // parsing error, lands here. Catching everything keeps exceptions out of this
                // async void handler, which would otherwise rethrow them on the message loop.
                MessageBox.Show(
                    $"Ошибка: {ex.Message}",
                    "Ошибка",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                pbOk.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmCalcServerTaskPropDlg));
            this.cbServers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.сbTask = new System.Windows.Forms.ComboBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbServers
            // 
            this.cbServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbServers.FormattingEnabled = true;
            this.cbServers.Location = new System.Drawing.Point(332, 145);
            this.cbServers.Name = "cbServers";
            this.cbServers.Size = new System.Drawing.Size(186, 24);
            this.cbServers.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.SystemColors.Info;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(802, 116);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 148);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(287, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Выберете сервер удаленных вычислений:";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Location = new System.Drawing.Point(15, 176);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(311, 21);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "После размещения - запустить на расчет:";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // сbTask
            // 
            this.сbTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.сbTask.FormattingEnabled = true;
            this.сbTask.Location = new System.Drawing.Point(332, 173);
            this.сbTask.Name = "сbTask";
            this.сbTask.Size = new System.Drawing.Size(340, 24);
            this.сbTask.TabIndex = 4;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Location = new System.Drawing.Point(15, 203);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(540, 21);
            this.checkBox2.TabIndex = 5;
            this.checkBox2.Text = "Показывать GUI при расчете (на сервере требуется интерактивная сессия )";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pbOk.Location = new System.Drawing.Point(580, 253);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(114, 34);
            this.pbOk.TabIndex = 6;
            this.pbOk.Text = "Разместить";
            this.pbOk.UseVisualStyleBackColor = true;
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(700, 253);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(114, 34);
            this.pbCancel.TabIndex = 7;
            this.pbCancel.Text = "Отменить";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // nmCalcServerTaskPropDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(826, 297);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.сbTask);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbServers);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "nmCalcServerTaskPropDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LORNETRO: настройки вычислительного задания";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    // Класс для десериализации ответа API
    public class ProjectResponse
    {
        /// <summary>
        /// Maps the camel-case JSON keys onto the properties. A missing key leaves its property
        /// null, which appears as empty text in the success message.
        /// </summary>
        [JsonProperty("projectId")]
        public string ProjectId { get; set; }

        [JsonProperty("fileName")]
        public string FileName { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
