/*
 * Rewrites the absolute paths stored in a project file so that they point into a working folder
 * given on the command line, then saves the project back over the same file. Main checks the
 * arguments. An .ini project is handled as plain text and the program stops there. Any other
 * project is loaded through LoadProject, which deserializes it and normalizes it. Each model's
 * paths are then rewritten, with PreparePath and a chain of case-sensitive Replace calls, and
 * ProjSave writes the result. Before saving, task and parametric-study graph settings are reset
 * from defaults loaded from preset .ini files, unless the project file name is on a short skip
 * list.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using nmProjInfo;
using nmSharedConst;

namespace ProjInfoDirConverter
{
    /// <summary>
    /// A static-only console-style entry point; all state lives in Main's locals and the loaded
    /// project object, and errors are reported through message boxes rather than exit codes.
    /// </summary>
    class nmProjInfoDirConverter
    {
        #region Static routines duplicated here
        /// <summary>
        /// Returns the deserialized project, or null when opening or deserializing fails. If a
        /// later step throws after deserialization succeeded, the catch still returns the already
        /// loaded, partly processed project.
        /// </summary>
        private static nmProjInfoCls LoadProject(string sPath)
        {
            nmProjInfoCls ProjInfo = null;

            try
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing.
                using (Stream stream = File.Open(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Position = 0;

                    //формируем бинарный сериализатор
                    BinaryFormatter bf = new BinaryFormatter();
                    // The binder is consulted for each serialized type name, so the stream is
                    // resolved through nmProjInfoCls's own binder rather than the formatter's
                    // default lookup.
                    bf.Binder = new nmProjInfoCls.ProjFileBinder();

                    //десериализуем  полученную строку
                    ProjInfo = (nmProjInfoCls)bf.Deserialize(stream);

                    stream.Close();
                }

                // Runs for every model regardless of its type or the project's exchange type, and
                // before the BASIC text step below, so later code never sees a null or empty
                // separator on any in- or out-file parameter.
                foreach (nmModelInfo modelInfo in ProjInfo.Models) //11.04.07
                {
                    //06.01.08 Если разделитель пустой - присваиваем разделитель по умолчанию (иначе пост. обработка не работает)
                    foreach (nmDataFileInfo file in modelInfo.InFiles)
                    {
                        foreach (nmFileParamInfo param in file.Params)
                        {
                            if (param.Separator == null || param.Separator.Length == 0) param.Separator = nmSeparatorConst.csSeparatorDefault;
                        }
                    }
                    foreach (nmDataFileInfo file in modelInfo.OutFiles)
                    {
                        foreach (nmFileParamInfo param in file.Params)
                        {
                            if (param.Separator == null || param.Separator.Length == 0) param.Separator = nmSeparatorConst.csSeparatorDefault;
                        }
                    }
                }

                // Only BASIC projects get the per-file FileGetText pass; other exchange types are
                // returned after separator normalization alone.
                if (ProjInfo.Type == nmProjDataExchangeType.BASIC)
                {
                    foreach (nmModelInfo modelInfo in ProjInfo.Models)
                    {
                        if (modelInfo.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
                            continue; //Python models uses text as master-file - we can not get text correctly

                        if (modelInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                            continue; //Python models uses text as master-file - we can not get text correctly

                        foreach (nmDataFileInfo file in modelInfo.InFiles)
                        {
                            // Called with the same fixed arguments for both in-files and
                            // out-files; Python and IronPython models never reach this call.
                            nmProjInfoHelper.FileGetText(ProjInfo, modelInfo, file, false, null, false); //20.09.2017
                        }

                        foreach (nmDataFileInfo file in modelInfo.OutFiles)
                        {
                            nmProjInfoHelper.FileGetText(ProjInfo, modelInfo, file, false, null, false); //20.09.2017
                        }

                    }
                }
            }
            catch (Exception exc)
            {
                // The message names the failing path; the caller receives whatever ProjInfo held
                // at the point of failure.
                MessageBox.Show("LoadProject: " + sPath + "\r\n" + exc.Message);
            }

            return ProjInfo;
        }

        /// <summary>
        /// Serializes the project with a plain BinaryFormatter, without the binder used on load.
        /// Main passes the original project path, so the input file is overwritten in place.
        /// </summary>
        private static void ProjSave(string sFileName, nmProjInfoCls ProjInfo)
        {
            try
            {
                // File.Create creates the file or truncates an existing one before anything is
                // written.
                using (Stream stream = File.Create(sFileName))
                {
                    //формируем бинарный сериализатор
                    BinaryFormatter bf = new BinaryFormatter();

                    //сериализуем  полученную строку
                    bf.Serialize(stream, ProjInfo);

                    stream.Flush();
                    stream.Close();
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show("ProjSave: " + sFileName + "\r\n" + exc.Message);
            }

            return;
        }
        #endregion



        /// <summary>
        /// Replaces one known root inside localPath with workPath and leaves any other path
        /// unchanged. A null localPath gives null, and a null workPath becomes empty, which strips
        /// the root and leaves a path starting with a backslash.
        /// </summary>
        private static string PreparePath(string localPath, string workPath)
        {
            if (localPath == null) return null;
            if (workPath == null) workPath = "";

            // The longer roots are tested first. For example, with workPath D:\Work, a path ending
            // in Samples\Data\in.txt under this root becomes D:\Work\in.txt; replacing the
            // shortest root first would leave Samples\Data inside the result.
            if (-1 != localPath.IndexOf(@"c:\LORNETRO_Additional\Samples\Data"))
            {
                return localPath.Replace(@"c:\LORNETRO_Additional\Samples\Data", workPath);
            }
            else if (-1 != localPath.IndexOf(@"c:\LORNETRO_Additional\Samples"))
            {
                return localPath.Replace(@"c:\LORNETRO_Additional\Samples", workPath);
            }
            else
            {
                // Also reached when no root occurs; Replace then finds nothing and the path comes
                // back as it was. The tests are case-sensitive, so a path written with an
                // upper-case drive letter ends here unchanged, and callers handle the upper-case
                // forms with their own Replace calls afterwards.
                return localPath.Replace(@"c:\LORNETRO_Additional", workPath);
            }
        }

        /// <summary>
        /// Windows Forms message boxes are used throughout, hence the single-threaded apartment
        /// attribute on the entry point.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            try
            {
                // A null or short array returns here without throwing, so args is known to be
                // non-null inside the catch block below.
                if (args == null || args.Length < 2)
                {
                    MessageBox.Show("arguments error");
                    return;
                }
                //--
                string workPath = args[0];
                string opsProjectFile = args[1];
                //-- ProjInfo
                string lornetro7FolderToProcess = args.Length < 3 ? null : args[2];
                // The arguments are positional: 0 is the work folder, 1 the project file, 2 a
                // general source folder or a switch, then source folders for model paths (3),
                // input files (4), Mathcad run keys and templates (5) and output files (6).
                // Missing positions become null.
                string lornetro7FolderToProcess_Project = args.Length < 4 ? null : args[3];
                string lornetro7FolderToProcess_Input = args.Length < 5 ? null : args[4];
                string lornetro7FolderToProcess_MathcadModel = args.Length < 6 ? null : args[5];
                string lornetro7FolderToProcess_Output = args.Length < 7 ? null : args[6];

                bool onlyImportExcelModels = false;
                bool onlyExcelModels = false;

                // Only position 2 is checked for a switch. /iexcel makes the model loop skip Excel
                // models, and /excel makes it skip every model that is not Excel. In both cases
                // the general folder is cleared, so the built-in roots are used unless a later
                // position supplies a folder.
                if (!string.IsNullOrEmpty(lornetro7FolderToProcess))
                {
                    if (lornetro7FolderToProcess == "/iexcel")
                    {
                        onlyImportExcelModels = true;
                        lornetro7FolderToProcess = null;
                    }
                    if (lornetro7FolderToProcess == "/excel")
                    {
                        onlyExcelModels = true;
                        lornetro7FolderToProcess = null;
                    }
                }
                //--

                if (!Directory.Exists(workPath)) { MessageBox.Show(workPath + " not found"); return; }
                // Both checks run before anything is written, so a bad path leaves every file
                // untouched.
                if (!File.Exists(opsProjectFile)) { MessageBox.Show(opsProjectFile + " not found"); return; }

                // The extension test is exact and case-sensitive. An .ini file gets only a
                // whole-text replace of one lower-case root and is rewritten without being
                // deserialized.
                if (Path.GetExtension(opsProjectFile) == ".ini")
                {
                    var content = File.ReadAllText(opsProjectFile);
                    File.WriteAllText(opsProjectFile, content.Replace("c:\\LORNETRO_Additional", workPath));
                    return;
                }

                nmProjInfoCls pc;
                // On a load failure LoadProject has already shown its own message before this
                // returns.
                pc =  LoadProject(opsProjectFile);

                // Each path field follows the same precedence: a folder for that category
                // (positions 3 to 6), otherwise the general folder at position 2, otherwise
                // PreparePath followed by a fixed list of old roots.
                foreach (nmModelInfo modelInfo in pc.Models)
                {
                    // These two filters apply to the whole model body, including its in-files,
                    // out-files and custom properties.
                    if (onlyImportExcelModels && modelInfo.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel) continue;
                    if (onlyExcelModels && modelInfo.ModelTypeGuid != nmModelTypeGuides.mcrsftExcelModel) continue;

                    //--
                    if (modelInfo.LocalPath != null)
                    {
                        if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess_Project))
                        {
                            if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess))
                            {
                                // PreparePath runs first. The later Replace calls then catch roots
                                // it cannot match, including upper-case drive letters, because
                                // Replace is ordinal and case-sensitive.
                                modelInfo.LocalPath = PreparePath(modelInfo.LocalPath, workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"d:\NetworkTest", workPath);                                
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"D:\NetworkTest", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"C:\Program Files\LORNETRO NM\Samples", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"c:\LORNETRO_Samples", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"C:\LORNETRO_Samples", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"F:\Data\SampleUser\WB", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"D:\AGV\Техническая литература\Оптимизация\Flow-3D\Test3", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"F:\RASCHETI\SIGMA\Test3", workPath);
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(@"C:\temp\kompas_test\Радиатор", workPath);
                            }
                            else
                            {
                                modelInfo.LocalPath = modelInfo.LocalPath.Replace(lornetro7FolderToProcess, workPath);
                            }
                        }
                        else
                        {
                            modelInfo.LocalPath = modelInfo.LocalPath.Replace(lornetro7FolderToProcess_Project, workPath);
                        }
                    }

                    //--
                    if (modelInfo.ModelTypeGuid == nmModelTypeGuides.MathcadModel)
                    {
                        // Only Mathcad models have RunKeys rewritten, and for them the
                        // loop-storage branch below is never taken.
                        if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess_MathcadModel))
                        {
                            if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess))
                            {
                                modelInfo.RunKeys = modelInfo.RunKeys.Replace(@"c:\LORNETRO_Samples", workPath);
                                modelInfo.RunKeys = modelInfo.RunKeys.Replace(@"C:\LORNETRO_Samples", workPath);
                            }
                            else
                            {
                                modelInfo.RunKeys = modelInfo.RunKeys.Replace(lornetro7FolderToProcess, workPath);
                            }
                        }
                        else
                        {
                            modelInfo.RunKeys = modelInfo.RunKeys.Replace(lornetro7FolderToProcess_MathcadModel, workPath);
                        }
                    }
                    else if (modelInfo.isLoop)
                    {
                        // The null-conditional operator leaves a missing storage file as null
                        // instead of throwing.
                        modelInfo.LoopStorageFile = modelInfo.LoopStorageFile?.Replace(@"c:\LORNETRO_Additional\Samples", workPath);
                        modelInfo.LoopStorageFile = modelInfo.LoopStorageFile?.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                    }

                    //--
                    foreach (nmModelSafeFileInfo safeFiles in modelInfo.SafeFiles)
                    {
                        // Safe-file sources have a single root replaced and no argument can
                        // override it.
                        safeFiles.Source = safeFiles.Source.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                    }

                    //--
                    foreach (nmDataFileInfo fileInfo in modelInfo.InFiles)
                    {
                        // A null LocalPath is left null, but the template handling below still
                        // runs for that file.
                        if (fileInfo.LocalPath != null)
                        {
                            if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess_Input))
                            {
                                if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess))
                                {
                                    // The input list omits one root that the output list includes.
                                    fileInfo.LocalPath = PreparePath(fileInfo.LocalPath, workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\Program Files\LORNETRO NM\Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"d:\NetworkTest", workPath);                                    
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"D:\NetworkTest", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"c:\LORNETRO_Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\LORNETRO_Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"F:\Data\SampleUser\WB", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"D:\AGV\Техническая литература\Оптимизация\Flow-3D\Test3", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"F:\RASCHETI\SIGMA\Test3", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\temp\kompas_test\Радиатор", workPath);
                                }
                                else
                                {
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(lornetro7FolderToProcess, workPath);
                                }
                            }
                            else
                            {
                                fileInfo.LocalPath = fileInfo.LocalPath.Replace(lornetro7FolderToProcess_Input, workPath);
                            }
                        }
                        //-- TEMPLATE
                        if (modelInfo.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel || 
                            modelInfo.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW32 ||
                            modelInfo.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW64)
                        {
                            // The template path of Excel and ANSYS in-files is governed by
                            // position 5, the same argument that governs Mathcad run keys, and
                            // falls back to the general folder and then to the root in both cases.
                            if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess_MathcadModel))
                            {
                                if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess))
                                {
                                    fileInfo.FileTempate = fileInfo.FileTempate.Replace(@"c:\LORNETRO_Additional", workPath);
                                    fileInfo.FileTempate = fileInfo.FileTempate.Replace(@"C:\LORNETRO_Additional", workPath);
                                }
                                else
                                {
                                    fileInfo.FileTempate = fileInfo.FileTempate.Replace(lornetro7FolderToProcess, workPath);
                                }
                            }
                            else
                            {
                                fileInfo.FileTempate = fileInfo.FileTempate.Replace(lornetro7FolderToProcess_MathcadModel, workPath);
                            }
                        }
                        //20.03.2020 KOMPAS THREAD
                        if (modelInfo.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
                        {
                            // KOMPAS3DModel templates have only the Samples root replaced, and no
                            // argument can override it.
                            fileInfo.FileTempate = fileInfo.FileTempate.Replace(@"c:\LORNETRO_Additional\Samples", workPath);
                            fileInfo.FileTempate = fileInfo.FileTempate.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                        }
                    }

                    //--
                    foreach (nmDataFileInfo fileInfo in modelInfo.OutFiles)
                    {
                        // Same precedence as the in-files, but driven by position 6.
                        if (fileInfo.LocalPath != null)
                        {
                            if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess_Output))
                            {
                                if (string.IsNullOrWhiteSpace(lornetro7FolderToProcess))
                                {
                                    fileInfo.LocalPath = PreparePath(fileInfo.LocalPath, workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\Program Files\LORNETRO NM\Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"d:\NetworkTest", workPath);                                    
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"D:\NetworkTest", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"c:\LORNETRO_Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\LORNETRO_Samples", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"F:\Data\SampleUser\WB", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"D:\AGV\Техническая литература\Оптимизация\Flow-3D\Test3", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"F:\RASCHETI\SIGMA\Test3", workPath);
                                    // This root appears only in the output-file list.
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"U:\P\Project_internal\Optimization\Work\Show\opt_prog", workPath);
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(@"C:\temp\kompas_test\Радиатор", workPath);
                                }
                                else
                                {
                                    fileInfo.LocalPath = fileInfo.LocalPath.Replace(lornetro7FolderToProcess, workPath);
                                }
                            }
                            else
                            {
                                fileInfo.LocalPath = fileInfo.LocalPath.Replace(lornetro7FolderToProcess_Output, workPath);
                            }
                        }
                    }
                    //--
                    string path0;
                    string path1;

                    //--
                    path0 = modelInfo.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath);
                    // A custom property is rewritten only when it is non-blank and is stored back
                    // through SetCustomProperty. Neither property has an argument override.
                    if (!string.IsNullOrWhiteSpace(path0))
                    {
                        path0 = PreparePath(path0, workPath);
                        path0 = path0.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                        modelInfo.SetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath, path0);
                    }

                    //--
                    path1 = modelInfo.GetCustomProperty(nmCustomPropertiesNames.csModelOpenPath);
                    if (!string.IsNullOrWhiteSpace(path1))
                    {
                        path1 = PreparePath(path1, workPath);
                        path1 = path1.Replace(@"C:\LORNETRO_Additional\Samples", workPath);
                        modelInfo.SetCustomProperty(nmCustomPropertiesNames.csModelOpenPath, path1);
                    }
                    //--

                }
                //---

                string csSettingsDefaultMain = System.Windows.Forms.Application.StartupPath + @"//..//Presets//GUI settings//lornetro.ini";
                // The two preset files are looked up in a Presets folder one level above the
                // executable's directory, so they do not depend on the project being converted.
                string csSettingsDefaultAdditional = System.Windows.Forms.Application.StartupPath + @"//..//Presets//GUI settings//lornetro2.ini";

                //# NEW SETTINGS #
                nmProjInfoCls.Default.Load(csSettingsDefaultMain, csSettingsDefaultAdditional);

                //--
                //Fix Task GraphSettings and ParamStudy GraphSettings
                string fileName_ConverterSkiper = Path.GetFileNameWithoutExtension(opsProjectFile);
                // The check uses the project file name without extension, compared
                // case-sensitively. The four listed projects keep their stored graph settings, and
                // every other project has them replaced from the defaults loaded just above, which
                // must happen first.
                if (fileName_ConverterSkiper != "cooler" && fileName_ConverterSkiper != "ru-flight-Python_38" && fileName_ConverterSkiper != "ru-flight-Python_38_2_model"
                    && fileName_ConverterSkiper != "en-Flight-Python_38")
                {
                    // Each task gets its own copy of the default settings, so tasks do not share
                    // one settings object.
                    foreach (nmTaskInfo task in pc.Tasks)
                    {
                        //Copy task settings
                        task.GraphSettings = nmProjInfoCls.Default.Task.GraphSettings.GetCopy();

                        //Copy all ResultGUIProfile settings
                        for (int i = 0; i < task._arrResultGUIProfiles.Count; i++)
                        {
                            // Each result profile gets a separate copy of its task's new settings,
                            // not the default object itself, and the element is assigned back at
                            // the same index.
                            var res = (ResultGUIProfile)task._arrResultGUIProfiles[i];
                            res.GraphSettings = task.GraphSettings.GetCopy();
                            task._arrResultGUIProfiles[i] = res;
                        }
                    }
                    foreach (nmParametricTask task in pc.ParamStudioTasks)
                    {
                        task.ParamStudioGraphSettings = nmProjInfoCls.Default.Project.ParamStudioGraphSettings.GetCopy();
                    }
                    // Runs after every parametric task has received new settings, passing the
                    // current study back in unchanged.
                    pc.SetCurrentParametricStudy(pc.GetCurrentParametricStudy()); //Refresh PS Graph Settings in GUI
                }

                //--
                ProjSave(opsProjectFile, pc);

                // Drops the only reference to the project once ProjSave has written it.
                pc = null;
            }
            catch (Exception exc)
            {
                // The arguments are joined with a trailing space; appending to the initial null
                // gives a plain string in C#.
                string arguments = null;

                foreach (string arg in args)
                {
                    arguments += arg + " ";
                }

                // nameof yields the namespace name, so the title reads Error in
                // ProjInfoDirConverter.exe. The doubled braces survive interpolation as {0} and
                // {1}, which string.Format then fills with the arguments and the exception
                // message.
                MessageBox.Show(null,
                                string.Format($"Main procedure failed in {nameof(ProjInfoDirConverter)}.\r\nArguments:\r\n{{0}}\r\nMessage:\r\n{{1}}", arguments, exc.Message),
                                $"Error in {$"{nameof(ProjInfoDirConverter)}"}.exe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
