/*
 * Opens an optimization model's project in the external program that matches its model type GUID.
 * When a KOMPAS-3D or FlowVision model has no project yet, one is first created from installed
 * template files and reported back through the UpdateProject callback. Launches go through
 * RunPreprocessor, which starts the process on a separate thread whose culture uses '.' as the
 * decimal separator. If the process is still running after half a second, a modal wait dialog
 * appears and can kill it. The Process and the wait dialog are static fields, so every launch
 * reuses the same objects. After NX, ANSYS and fallback Connection API launches, ShowErrorIfNeed
 * reads status.dat and log files in the model program's folder.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using System.Diagnostics;
using System.IO;
using System.Runtime;
using System.Globalization;

using nmWinControls;
using nmNetworkTools;
using nmShared;
using nmProjInfo;
using nmSharedConst;
using static nmProjSettings.nmProjectChart;

namespace nmProjSettings
{
    public static class nmModelInfoExtension
    {
        /// <summary>
        /// Dispatches on ModelTypeGuid; each branch returns, and the custom open-path fallback at
        /// the end runs only when no branch matched.
        /// </summary>
        // The callers in iosoModelLinksWithBtnsCtl and nmStatus pass a third argument (false); nothing here reads it.
        public static void Open(this nmModelInfo mi, Control parent, UpdateProject callbackUpdateProject, bool bFlag = false)
        {
            // This check comes before any type is examined, so remote models of every type stop
            // here.
            IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID);
            bool islocalcon = lornetroConnectionInfoHelper.IsLocalConnection(ci);
            if (!islocalcon)
            {
                nmMessageBox.Show(parent, "Эта функция поддерживается только  локальных моделей. ", "Ограничение запуска");
                return;
            }

            nmModelInfo.CustomProperty cprop;

            if (mi.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
            {
                string mpath = mi.GetModelProjectPath();

                if (string.IsNullOrEmpty(mpath))
                    return;

                // Returns after starting Excel, so the csModelOpenPath fallback is not reached.
                System.Diagnostics.Process.Start("excel.exe", mpath);
                return;
            }


            if (mi.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
            {
                nmModelInfoExtension.RunKompas3D(mi, parent, callbackUpdateProject);
                return;
            }

            if (mi.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
            {
                nmModelInfoExtension.RunFlowVision(mi, parent, callbackUpdateProject);
                return;
            }

            if (mi.ModelTypeGuid == nmModelTypeGuides.SiemensNXModel)
            {
                string mpath = mi.GetModelProjectPath();

                if (string.IsNullOrEmpty(mpath))
                {
                    nmMessageBox.Show(parent, "Не задан файл проекта NX", "Ошибка запуска");
                    return;
                }

                // Runs the model's own program at LocalPath and passes only the project's file
                // name, for example /PRJ="model.prt" /IOSORUNFORUSER, not its folder.
                nmModelInfoExtension.RunPreprocessor(parent, mi.LocalPath, "/PRJ=\"" + Path.GetFileName(mpath) + "\" /IOSORUNFORUSER", "NX Open file thread");

                // RunPreprocessor returns once the process has ended or the wait was cancelled, so
                // status.dat and the logs are read after the launch. They are looked up in
                // LocalPath's folder.
                nmModelInfoExtension.ShowErrorIfNeed(parent, Path.GetDirectoryName(mi.LocalPath), "Ошибка при открытии проекта Siemens NX: ", "log.dat", "logNXSetup.dat");
                return;
            }

            if (mi.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW32 || mi.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW64)
            {
                string mpath = mi.GetModelProjectPath();

                if (string.IsNullOrEmpty(mpath))
                {
                    nmMessageBox.Show(parent, "Не задан файл проекта ANSYS", "Ошибка запуска");
                    return;
                }

                // Same scheme as NX, with /OPEN and the ANSYS log names.
                nmModelInfoExtension.RunPreprocessor(parent, mi.LocalPath, "/PRJ=\"" + Path.GetFileName(mpath) + "\" /OPEN", "ANSYS Open file thread");

                nmModelInfoExtension.ShowErrorIfNeed(parent, Path.GetDirectoryName(mi.LocalPath), "Ошибка при открытии проекта ANSYS WB: ", "logANSYS.dat", "logIntModule.dat");
                return;
            }

            if (mi.ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel || iosoCAPIModelLibrary.IsCAPIModel(mi.ModelTypeGuid))
            {
                string mpath = mi.GetModelProjectPath();

                if (string.IsNullOrEmpty(mpath))
                {
                    nmMessageBox.Show(parent, "Не задан файл проекта " + mi.Name, "Ошибка запуска");
                    return;
                }

                string cust_desc = mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDesc);
                string cust_desc_path = mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath);

                // Both the stored desc XML and its path are required. XDocument.Parse throws on
                // malformed XML, and nothing here catches it.
                if (!string.IsNullOrEmpty(cust_desc) && !string.IsNullOrEmpty(cust_desc_path))
                {
                    XDocument xmldoc = XDocument.Parse(cust_desc);
                    DescData dd = DescData.Parse(cust_desc_path, xmldoc);

                    if (!nmExternalSoftwareUtils.OpenConnectionAPIProject(parent, mpath, mi.ModelTypeGuid, dd))
                    {
                        nmModelInfoExtension.RunPreprocessor(parent, mi.LocalPath, "/OPEN=\"" + Path.GetFileName(mpath) + "\"", "ConnectionAPIModel Open file thread");

                        nmModelInfoExtension.ShowErrorIfNeed(parent, Path.GetDirectoryName(mi.LocalPath), "Ошибка при открытии проекта: " + mpath, "logIntModule.dat");
                    }
                }
                else
                {
                    nmMessageBox.Show(parent, "Ошибка подготовки интеграции для проекта " + mpath + ". Данное ПО не поддерживается со стороны IOSO, или не сформирован корректный desc файл на стороне открываемого ПО.", "Ошибка запуска");
                }

                return;
            }

            if (!mi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csModelOpenPath, out cprop))
                return;

            if (string.IsNullOrEmpty(cprop.value))
                return;

            // The stored value goes to Process.Start as is, so it can be a program or a document
            // that the shell opens.
            System.Diagnostics.Process.Start(cprop.value);
        }

        /// <summary>
        /// Reports only when &lt;path&gt;\status.dat exists and, after trimming, holds something
        /// other than blank or "0". For example, " 0\n" means success, while "1" makes it read the
        /// logs. An empty second log name stays empty, and File.Exists on it is false.
        /// </summary>
        static void ShowErrorIfNeed(Control parent, string path, string msg, string log_name1, string log_name2 ="")
        {
            string statusfile = Path.Combine(path, "status.dat");
            if (!File.Exists(statusfile))
                return;

            String txt = File.ReadAllText(statusfile);
            if (String.IsNullOrWhiteSpace(txt))
                return;

            if ("0" == txt.Trim())
                return;

            string err1 = "";
            string err2 = "";

            if (!String.IsNullOrWhiteSpace(log_name1))
                log_name1 = System.IO.Path.Combine(path, log_name1);

            if (!String.IsNullOrWhiteSpace(log_name2))
                log_name2 = System.IO.Path.Combine(path, log_name2);

            if (File.Exists(log_name1))
                err1 = File.ReadAllText(log_name1);

            if (File.Exists(log_name2))
                err2 = File.ReadAllText(log_name2);

            // When both logs are missing or blank a generic system error is shown. Otherwise msg
            // is followed by each non-blank log on its own line.
            if (String.IsNullOrWhiteSpace(err1) && String.IsNullOrWhiteSpace(err2))
            {
                nmMessageBox.ShowError(parent, "Системная ошибка: отсутсвует лог файл");
            }
            else
            {
                string mms = msg + (String.IsNullOrWhiteSpace(err1) ? "" : "\nЛог1: " + err1) + (String.IsNullOrWhiteSpace(err2) ? "" : "\nЛог2: " + err2);

                nmMessageBox.ShowError(parent, mms, "Ошибка запуска");
            }
        }

        /// <summary>
        /// One wait dialog serves every launch. StartCalcThreadFunc ends its ShowDialog by setting
        /// DialogResult to OK.
        /// </summary>
        static nmNetworkTools.frmWaitLoadingDlg _Dlg = new nmNetworkTools.frmWaitLoadingDlg();
        /// <summary>
        /// Created on first use and then reused: each RunPreprocessor call replaces its StartInfo
        /// before starting it again.
        /// </summary>
        static Process _prc = null;

        /// <summary>
        /// Runs on the launch thread. It starts _prc, waits for it to exit, then sets the dialog
        /// result. A failed start is swallowed, so the dialog result is still set to OK.
        /// </summary>
        static void StartCalcThreadFunc()
        {
            try
            {
                _prc.Start();
                _prc.WaitForExit();
            }
            catch { }

            _Dlg.DialogResult = DialogResult.OK;
        }

        public static void RunPreprocessor(IWin32Window parent, string path, string commandLine, string threadName)
        {
            // Wraps the program path and its arguments into a ProcessStartInfo.
            RunPreprocessor(parent, new ProcessStartInfo(path, commandLine),threadName);
        }

        public static void RunPreprocessor(IWin32Window parent, ProcessStartInfo psi, string threadName)
        {
            // A null start info, for example from OpenFVProject when FlowVision is missing, is
            // ignored because the caller has already shown a message.
            if (psi == null)
                return;

            psi.WindowStyle = ProcessWindowStyle.Hidden;

            if(_prc == null)
                _prc = new Process();
            
            _prc.StartInfo = psi;

            Thread pppCalcThread = new Thread(StartCalcThreadFunc);
            pppCalcThread.Name = threadName;

            // A clone is changed so the caller's culture object is left as it was. Only the new
            // thread gets '.' as its decimal separator, so 1.5 formats as "1.5" there even under a
            // culture that writes "1,5".
            CultureInfo cur_asm_culture = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            cur_asm_culture.NumberFormat.NumberDecimalSeparator = ".";

            pppCalcThread.CurrentCulture = cur_asm_culture;

            try
            {
                pppCalcThread.Start();

                Thread.Sleep(500); // Ждем 0.5 секунда, чтобы сразу не появлялся диалог и сделать видимый блок отмены.
                // A process that has already exited within the half second never shows the dialog.
                if (!_prc.HasExited)
                {
                    _Dlg.DlgText = "Проект открывается, подождите...";
                    // ShowDialog blocks until the worker thread sets OK after the process exits,
                    // or until the user cancels. On cancel the process is killed if it is still
                    // running, and errors from Kill are ignored.
                    if (DialogResult.Cancel == _Dlg.ShowDialog(parent))
                    {
                        try
                        {
                            if (!_prc.HasExited)
                                _prc.Kill();
                        }
                        catch (Exception) { }
                    }
                }

            }
            catch (Exception)
            {
                MessageBox.Show(parent, "Ошибка запуска ПО " + psi.FileName, "Ошибка запуска");
            }

        }

        /// <summary>
        /// With a project path set, it only runs LocalPath with /Open="&lt;full path&gt;". Without
        /// one, it asks whether to create a part or an assembly, lets the user choose a target
        /// file, copies the matching template there, reports the new path through the callback, and
        /// then opens it.
        /// </summary>
        static void RunKompas3D(nmModelInfo mi, Control parent, UpdateProject callbackUpdateProject)
        {
            string mpath = mi.GetModelProjectPath();

            // Если проект не задан, создать его из шаблона:
            if (string.IsNullOrEmpty(mpath))
            {
                DialogResult cr = nmMessageBox.Show(parent, "Укажите какой тип файла создавать: \n\r- деталь .m3d (Да)\n\r- сборка .a3d(Нет)\n\r", "Укажите тип проекта КОМПАС-3D", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (cr == DialogResult.Cancel)
                    return;

                // Yes maps to part_template.m3d and No to assembly.a3d. The leading backslash lets
                // the name be appended directly to the template folder.
                string createfilename = ((cr == DialogResult.Yes) ? "\\part_template.m3d" : "\\assembly.a3d");
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Filter = (cr == DialogResult.Yes) ? "KOMPAS - 3D part files(*.m3d) | *.m3d" : "KOMPAS - 3D assembly files(*.a3d)| *.a3d";
                    dlg.FileName = (cr == DialogResult.Yes) ? "part.m3d" : "assembly.a3d";
                    if (DialogResult.OK != dlg.ShowDialog(parent))
                        return;

                    mpath = dlg.FileName;

                }

                string srcpath = nmGetAdditionalFilePath.GetModelProjectKompas3D();
                if (string.IsNullOrEmpty(srcpath))
                {
                    nmMessageBox.Show(parent, "Не установлены дополнительные файлы IOSO. Переустановите IOSO с установкой дополнительных файлов", "Отсутсвуют дополнительные файлы");
                    return;
                }

                string srcfile = srcpath + createfilename;

                if (!File.Exists(srcfile))
                {
                    nmMessageBox.Show(parent, "Отсутсвует файл шаблона " + createfilename, "Системная ошибка");
                    return;
                }

                // The target is overwritten when it exists, as confirmed in SaveFileDialog's
                // overwrite prompt.
                File.Copy(srcfile, mpath, true);

                // A null callback skips the model update, but the new file is still opened below.
                if (callbackUpdateProject != null)
                    callbackUpdateProject(mi.ID, false, mpath);
            }

            RunPreprocessor(parent, mi.LocalPath, "/Open=\"" + mpath + "\"", "COMPAS-3D Getparams thread");
        }

        /// <summary>
        /// A new project is made by copying every file in the template folder into the chosen
        /// folder, after the dialog confirms the folder and name.
        /// </summary>
        static void RunFlowVision(nmModelInfo mi, Control parent, UpdateProject callbackUpdateProject)
        {
            string mpath = mi.GetModelProjectPath();

            // Если проект не задан, создать его из шаблона:
            if (string.IsNullOrEmpty(mpath))
            {
                string srcpath = nmGetAdditionalFilePath.GetModelProjectFlowVision();
                if (string.IsNullOrEmpty(srcpath))
                {
                    nmMessageBox.ShowError(parent, "Не установлены дополнительные файлы IOSO. Переустановите IOSO с установкой дополнительных файлов", "Отсутсвуют дополнительные файлы");
                    return;
                }

                dlgModelNewProject dlg = new dlgModelNewProject();
                if (DialogResult.OK != dlg.ShowDialog(parent))
                    return;

                foreach (string fname in Directory.GetFiles(srcpath))
                {
                    string _n = System.IO.Path.GetFileNameWithoutExtension(fname);
                    string _s = System.IO.Path.GetExtension(fname);

                    // Each occurrence of "project" in a base name is replaced, so project.fvproj
                    // with the name Pump becomes Pump.fvproj. File.Copy does not overwrite, so an
                    // existing target file throws, and nothing here catches it.
                    File.Copy(fname, dlg.ProjectFolder + @"\" + _n.Replace("project", dlg.ProjectName) + _s);
                }

                // The path names <folder>\<name>.fvproj, matching a copied project.fvproj.
                mpath = dlg.ProjectFolder + @"\" + dlg.ProjectName + ".fvproj";

                if (callbackUpdateProject != null)
                    callbackUpdateProject(mi.ID, false, mpath);
            }

            // When FlowVision is not installed, OpenFVProject shows a message and returns null,
            // and RunPreprocessor then does nothing.
            RunPreprocessor(parent, nmExternalSoftwareUtils.OpenFVProject(parent, mpath), "FV Getparams thread");
        }

    }    
}
