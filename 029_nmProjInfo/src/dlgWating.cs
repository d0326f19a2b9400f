using System;
using System.Windows.Forms;
using System.Diagnostics;
using nmWinControls;
using nmSharedConst;

namespace nmProjInfo
{
    // Диалог, который объявляет о необходимости ожидания завершения запущенного процесса
    public partial class dlgWating : nmForm
    {
        /// <summary>
        /// This flag is static, so it is shared by all calls. RunProcess resets it at the start of
        /// each run.
        /// </summary>
        public static bool TimeoutTerminated = false;
        private static DialogResult _internalClosedResult = DialogResult.Cancel;
        #region запуск EXE файла 

        public dlgWating()
        {
            InitializeComponent();
            lblTime.Text = _time.ToString();
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// Метод запускает процесс pathExe в рабочей директории workDir, с аргументами commandLine.
        /// Во время выполнения процесса pathExe получаем диалоговое окошко (dlgWaiting), информирующее о необходимости ожидать во время выполнения процесса pathExe.
        /// В окошке присутствует кнопка, позволяющая остановить выполнение pathExe.
        /// </summary>
        /// <param name="parent">Родительское окно приложения</param>
        /// <param name="caption">Заголовок диалога</param>
        /// <param name="message">Сообщение, которое получит пользователь</param>
        /// <param name="pathExe">Путь до запускаемого файла</param>
        /// <param name="workDir">Рабочая директория из под которой запускается процесс</param>
        /// <param name="commandLine">Аргументы запускаемого процесса</param>
        /// <param name="show">Режим показа окна запускаемого процесса</param>
        /// <param name="callback">Делегат, вызываемый после завершения процесса</param>
        /// <param name="timeout">Время таймаута в секундах</param>
        /// <returns>Также возвращается код, по которому можно понять, как прошло выполнение запускаемого pathExe процесса</returns>
        public static DialogResult RunProcess(Control parent, string caption, string message, string pathExe, string workDir, string commandLine, ProcessWindowStyle show, SimpleCallBack callback = null, int timeout = -1)
        {
            // Reset the static state so that a previous run's result does not carry over.
            _internalClosedResult = DialogResult.Cancel;
            TimeoutTerminated = false;
            ProcessStartInfo start = new ProcessStartInfo();
            start.UseShellExecute = true;
            start.WorkingDirectory = workDir;
            start.FileName = pathExe;
            start.Arguments = commandLine;
            start.WindowStyle = show;
            DialogResult Result = DialogResult.None;
            dlgWating waitingDialog = null;
            Process procExe = null;
            try
            {
                procExe = Process.Start(start);
            }
            catch (Exception)
            {
                // If the start fails, the method returns None before any lock, timer or dialog is
                // set up.
                return DialogResult.None;
            }
            if (nmProjInfoCls.ActiveProject != null)
            {
                // The project is locked only when an active project exists.
                nmProjInfoCls.ActiveProject.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad); // Залочим проект
            }
            int interval = 1; //1 second
            // System.Timers.Timer fires on a thread-pool thread, hence the Invoke calls into the
            // dialog.
            var timer = new System.Timers.Timer(interval * 1000);
            timer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
            {
                try
                {
                    // The timer is stopped while the tick is handled and restarted at the end, so
                    // ticks never overlap.
                    timer.Stop();
                    waitingDialog.Invoke(new MethodInvoker(waitingDialog.UpdateTime));
                    bool hasExited = procExe.HasExited;

                    if (timeout >= 0)
                    {
                        // Timeout counts down in whole seconds, and a negative value means no
                        // limit. With a timeout of 3, the fourth tick drops it to -1, and the
                        // process is killed there if it is still running.
                        timeout -= interval;
                        hasExited = timeout < 0 && !hasExited;
                        if (hasExited)
                        {
                            TimeoutTerminated = true;
                            // Принудительно закроем процесс по тайм-ауту вычислений
                            procExe.Kill();
                            procExe.WaitForExit(5000);
                        }
                    }
                    if (!hasExited)
                    {
                        timer.Start();
                    }
                }
                catch
                { }
            };
            timer.Start();

            // Exited is raised only when EnableRaisingEvents is true.
            procExe.EnableRaisingEvents = true;
            // Exited runs on another thread. The callback and closing happen only while Result is
            // still None, that is, while ShowDialog has not yet returned.
            procExe.Exited += (object sender, EventArgs e) =>
            {
                try
                {
                    while (waitingDialog == null || (Result == DialogResult.None && !waitingDialog.Visible && !waitingDialog.IsDisposed))
                    {
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (Result == DialogResult.None)
                    {
                        if (callback != null)
                        {
                            try
                            {
                                callback.Invoke(procExe); // Вызовем делегат, если он задан
                            }
                            catch (Exception)
                            {
                            }
                        }
                        try
                        {
                            // OK must be stored before Close, because FormClosed copies this
                            // static value into DialogResult.
                            _internalClosedResult = DialogResult.OK;
                            waitingDialog.Invoke(new MethodInvoker(waitingDialog.Close));

                            // Wait here until ShowDialog returns on the UI thread and assigns
                            // Result.
                            while (Result == DialogResult.None)
                            {
                                System.Threading.Thread.Sleep(500);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            Result = _internalClosedResult;

                        }
                        catch (Exception)
                        {
                        }

                    }
                    return;
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    if (nmProjInfoCls.ActiveProject != null)
                        nmProjInfoCls.ActiveProject.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad); // разлочим проект (если он был залочинен)

                }
            };

            // waitingDialog is assigned before ShowDialog so that the timer and Exited handlers
            // can reach the form.
            using (var dlg = waitingDialog = new dlgWating())
            {
                dlg.Text = caption; // Установим текст заголовка
                dlg.Message = message;// Установим текст сообщения
                if (!procExe.HasExited)
                { // Если exe еще не закончил работу, то мы будем ждать
                    Result = dlg.ShowDialog(parent); // показываем диалог
                    // The dialog closed while the process still runs, for example through Cancel,
                    // so the process is killed.
                    if (!procExe.HasExited)
                    {
                        procExe.Kill(); // Убиваем procExe
                    }
                    else if (Result == DialogResult.None)
                    {
                        // The process has ended but no result was set, so this counts as success.
                        Result = DialogResult.OK;
                    }
                }
            }
            if (parent != null)
            {
                try
                {
                    // Briefly making the owner TopMost brings it back in front of the external
                    // program's window.
                    var ownForm = (Form)parent.TopLevelControl; // Поднимем форму наверх
                    ownForm.TopMost = true;
                    ownForm.Refresh();
                    ownForm.TopMost = false;
                }
                catch (Exception exc)
                {
                    nmProjInfoCls.AddToLog("dlgWating.RunProcess.Form.Topmost.", exc, true);
                }
            }
            return Result; // Вернем результат диалога
        }
        void UpdateTime()
        {
            // Each timer tick adds one second, so the shown time is the count of ticks.
            _time += TimeSpan.FromSeconds(1);
            lblTime.Text = _time.ToString();
            lblTime.Refresh();
        }
        /// <summary>
        /// FormClosed overrides whatever DialogResult the button set. The result is Cancel unless
        /// the Exited handler stored OK first.
        /// </summary>
        private void dlgWating_FormClosed(object sender, FormClosedEventArgs e)
        {
            DialogResult = _internalClosedResult;
        }

        #endregion

        private TimeSpan _time;

    }
}
