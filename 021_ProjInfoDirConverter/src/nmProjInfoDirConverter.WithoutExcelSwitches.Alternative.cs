/*
 * Rewrites the absolute directory paths stored in a project file, or in a GUI settings .ini file,
 * so that they point at the directory given on the command line, and saves the file in place. Main
 * checks the arguments. An .ini file is handled by plain text replacement, and the program then
 * stops. Any other file goes to LoadProject, which deserializes the project and fills in default
 * separators and file text. Main then rewrites the model, data-file, template, safe-file and
 * custom-property paths, loads the installed default settings, and copies their graph settings
 * into the tasks unless the file name is one of four excluded names. It writes the result back
 * through ProjSave, and failures are reported in message boxes rather than by an exit code.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace ProjInfoDirConverter
{
    /// <summary>
    /// Entry class whose three private helpers are used only by Main.
    /// </summary>
    class nmProjInfoDirConverter
    {
        // Load project
        static nmProjInfo.nmProjInfoCls LoadProject(string sPath)
        {
            // Stays null if opening or deserializing fails, so the catch below then returns null;
            // if a later fix-up step fails instead, the already deserialized object is returned.
            nmProjInfo.nmProjInfoCls ProjectInfo = null;
            try
            {
                // FileShare.ReadWrite lets the file open even while another process holds it for
                // reading or writing; this handle itself only reads.
                using (Stream strIn = File.Open(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    strIn.Position = 0;
                    BinaryFormatter deserializer = new BinaryFormatter();
                    // The binder from the project class decides which type is created for each
                    // type name recorded in the stream.
                    deserializer.Binder = new nmProjInfo.nmProjInfoCls.ProjFileBinder();
                    // Let the BinaryFormatter try to make a ProjInfo object from our stream.
                    ProjectInfo = (nmProjInfo.nmProjInfoCls)deserializer.Deserialize(strIn);
                    strIn.Close();
                }

                // Set default delimetrs for old users
                foreach (nmProjInfo.nmModelInfo projModelInfo in ProjectInfo.Models)
                {
                    // A null or empty separator is replaced with the shared default, for input
                    // files here and for output files in the next loop; any non-empty separator,
                    // even whitespace, is kept.
                    foreach (nmProjInfo.nmDataFileInfo FileInfo in projModelInfo.InFiles)
                    {
                        foreach (nmProjInfo.nmFileParamInfo ParamInfo in FileInfo.Params)
                        {
                            if (ParamInfo.Separator == null || ParamInfo.Separator.Length == 0)
                            {
                                ParamInfo.Separator = nmSharedConst.nmSeparatorConst.csSeparatorDefault;
                            }
                        }
                    }

                    foreach (nmProjInfo.nmDataFileInfo FileInfo in projModelInfo.OutFiles)
                    {
                        foreach (nmProjInfo.nmFileParamInfo ParamInfo in FileInfo.Params)
                        {
                            if (ParamInfo.Separator == null || ParamInfo.Separator.Length == 0)
                            {
                                ParamInfo.Separator = nmSharedConst.nmSeparatorConst.csSeparatorDefault;
                            }
                        }
                    }
                }

                // Auto prepare text (for HandMade model only)
                if(ProjectInfo.Type == nmProjInfo.nmProjDataExchangeType.Text_File)
                {
                    // Only Text_File projects get this step: each model's input and output files
                    // are passed to FileGetText, except for models whose type GUID is PYTHONModel
                    // or IronPYTHONModel.
                    foreach (nmProjInfo.nmModelInfo projModelInfo in ProjectInfo.Models)
                    {
                        if (projModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.PYTHONModel ||
                            projModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
                        { //skip python, it is very speed dependent and could be slow due to convertion process
                        }
                        else
                        {
                            foreach (nmProjInfo.nmDataFileInfo projFileInfo in projModelInfo.InFiles)
                            {
                                // Input and output files are passed with identical flags and a
                                // null argument; any return value is not used.
                                nmProjInfo.nmProjInfoHelper.FileGetText(ProjectInfo, projModelInfo, projFileInfo, false, null, false);
                            }
                            foreach (nmProjInfo.nmDataFileInfo projFileInfo in projModelInfo.OutFiles)
                            {
                                nmProjInfo.nmProjInfoHelper.FileGetText(ProjectInfo, projModelInfo, projFileInfo, false, null, false);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The message shows the path and exception text; no exception leaves this method,
                // so Main continues with whatever ProjectInfo holds.
                MessageBox.Show("LoadProject: " + sPath + "\r\n" + e.Message);
            }
            return ProjectInfo;
        }

        // Save project
        static void ProjSave(string sFileName, nmProjInfo.nmProjInfoCls ProjInfo)
        {
            // File.Create creates or truncates the target, so the file named on the command line
            // is overwritten in place.
            try
            {
                // Open a file and serialize the object into it in binary format.
                using (Stream strOut = File.Create(sFileName))
                {
                    // The serializer is created without the ProjFileBinder used when loading, so
                    // objects are written under their current runtime type names.
                    BinaryFormatter serializer = new BinaryFormatter();
                    serializer.Serialize(strOut, ProjInfo);
                    strOut.Flush();
                    strOut.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are only shown, not rethrown, so Main finishes normally even when the
                // save fails.
                MessageBox.Show("ProjSave: " + sFileName + "\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Replaces the first matching install prefix in localPath with workPath, testing the
        /// longest prefix first. Example: "c:\IOSO_Additional\Samples\Data\m.dat" with workPath
        /// "D:\Work" gives "D:\Work\m.dat"; testing the Samples prefix first would give
        /// "D:\Work\Data\m.dat" instead. Matching is case-sensitive, so a path starting with "C:"
        /// reaches the last branch, finds nothing and is returned unchanged; callers cover that
        /// spelling with their own Replace calls.
        /// </summary>
        static string PreparePath(string localPath, string workPath)
        {
            // Returning null here keeps Replace from being called on a null string.
            if (localPath == null)
            {
                return null;
            }

            if (workPath == null)
            {
                // With no work path the prefix is simply removed; for example,
                // "c:\IOSO_Additional\x.dat" becomes "\x.dat".
                workPath = "";
            }

            // Модификация пути, расположенного в IOSO_Additional\Samples\Data
            if (-1 != localPath.IndexOf("c:\\IOSO_Additional\\Samples\\Data"))
            {
                // Replace substitutes every occurrence of the prefix, not only a leading one.
                return localPath.Replace("c:\\IOSO_Additional\\Samples\\Data", workPath);
            }
            else if (-1 != localPath.IndexOf("c:\\IOSO_Additional\\Samples"))
            {
                return localPath.Replace("c:\\IOSO_Additional\\Samples", workPath);
            }
            else
            {
                // If no prefix occurs, Replace returns the string unchanged.
                return localPath.Replace("c:\\IOSO_Additional", workPath);
            }
        }

        /// <summary>
        /// Runs the main thread in a single-threaded apartment, as Windows Forms expects for the
        /// message boxes shown here.
        /// </summary>
        [System.STAThreadAttribute()]
        static void Main(string[] args)
        {
            try
            {
                // With fewer than two arguments the program stops with a message, and no file is
                // touched.
                if(args == null || args.Length < 2)
                {
                    System.Windows.Forms.MessageBox.Show("arguments error");
                    return;
                }

                // args[0] is the directory written into every rewritten path; args[1] is the
                // project or .ini file rewritten in place.
                string sDir = args[0];
                string sFile = args[1];

                // Arguments three to seven are optional, and missing ones become null. Every use
                // goes through IsNullOrWhiteSpace, so a blank argument counts as absent.
                // sOldMCadDir, sNewFileDir, sNewMCadDir and sNewOutFileDir are each the text
                // replaced by sDir: in model paths, input-file paths, RunKeys and template paths,
                // and output-file paths respectively. sOldDir is the shared fallback for all of
                // them.
                string sOldDir = args.Length < 3 ? null : args[2];
                string sOldMCadDir = args.Length < 4 ? null : args[3];
                string sNewFileDir = args.Length < 5 ? null : args[4];
                string sNewMCadDir = args.Length < 6 ? null : args[5];
                string sNewOutFileDir = args.Length < 7 ? null : args[6];

                // Both existence checks run before anything is read, so a wrong directory or file
                // name leaves the file untouched.
                if (!Directory.Exists(sDir))
                {
                    MessageBox.Show(sDir + " not found");
                    return;
                }

                if (!File.Exists(sFile))
                {
                    MessageBox.Show(sFile + " not found");
                    return;
                }

                // The extension comparison is case-sensitive and includes the dot, so a file
                // ending in ".INI" is treated as a project.
                if (Path.GetExtension(sFile) == ".ini")
                {
                    // Для ini-файла GUI профиля - просто заменим первую строку - абсолютный путь к рабочей директории
                    string sIniFile = File.ReadAllText(sFile);
                    // Every occurrence of the lower-case prefix in the whole text is replaced with
                    // sDir. The method returns before any project is loaded or saved.
                    File.WriteAllText(sFile, sIniFile.Replace("c:\\IOSO_Additional", sDir));
                    return; //For *.ini file is only one;
                }

                // If LoadProject returned null, the loop below throws and the outer catch shows a
                // second message with the arguments; nothing is saved.
                nmProjInfo.nmProjInfoCls ProjectInfo = LoadProject(sFile);

                // Модификация моделей
                foreach (nmProjInfo.nmModelInfo ModelInfo in ProjectInfo.Models)
                {
                    // Путь к моделям
                    if (ModelInfo.LocalPath != null)
                    {
                        // Precedence for a model's LocalPath: a non-blank sOldMCadDir is replaced
                        // by sDir; otherwise a non-blank sOldDir is; otherwise PreparePath runs,
                        // followed by the fixed list of old locations. Exactly one of these
                        // branches runs.
                        if (string.IsNullOrWhiteSpace(sOldMCadDir))
                        {
                            if (string.IsNullOrWhiteSpace(sOldDir))
                            {
                                // PreparePath rewrites only the lower-case install prefixes; the
                                // Replace calls that follow cover the other spellings and older
                                // locations.
                                ModelInfo.LocalPath = PreparePath(ModelInfo.LocalPath, sDir);

                                //заглушки для нестандартных, но встречающихся старых путей
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("C:\\IOSO_Additional\\Samples", sDir);
                                // Upper- and lower-case drive letters are listed separately
                                // because String.Replace compares ordinally and case-sensitively.
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("d:\\NetworkTest", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("D:\\NetworkTest", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("C:\\Program Files\\IOSO NM\\Samples", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("c:\\IOSO_Samples", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("C:\\IOSO_Samples", sDir);

                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("F:\\Data\\Ivanov\\WB", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("D:\\AGV\\Техническая литература\\Оптимизация\\Flow-3D\\Test3", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("F:\\RASCHETI\\SIGMA\\Test3", sDir);
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace("C:\\temp\\kompas_test\\Радиатор", sDir);
                            }
                            else
                            {
                                // With a non-blank sOldDir only that text is replaced, and neither
                                // PreparePath nor the fixed list is applied.
                                ModelInfo.LocalPath = ModelInfo.LocalPath.Replace(sOldDir, sDir);
                            }
                        }
                        else
                        {
                            ModelInfo.LocalPath = ModelInfo.LocalPath.Replace(sOldMCadDir, sDir);
                        }
                    }
                    //путь к паке с регламентированными скриптами
                    if (ModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.MathcadModel)
                    {
                        // For models with the MathcadModel GUID, RunKeys is rewritten by the same
                        // precedence. A non-blank sNewMCadDir comes first, then sOldDir, then the
                        // two spellings of one fixed location.
                        if (string.IsNullOrWhiteSpace(sNewMCadDir))
                        {
                            if (string.IsNullOrWhiteSpace(sOldDir))
                            {
                                ModelInfo.RunKeys = ModelInfo.RunKeys.Replace("c:\\IOSO_Samples", sDir);
                                ModelInfo.RunKeys = ModelInfo.RunKeys.Replace("C:\\IOSO_Samples", sDir);
                            }
                            else
                            {
                                ModelInfo.RunKeys = ModelInfo.RunKeys.Replace(sOldDir, sDir);
                            }
                        }
                        else
                        {
                            ModelInfo.RunKeys = ModelInfo.RunKeys.Replace(sNewMCadDir, sDir);
                        }
                    }
                    else if (ModelInfo.isLoop) // Loop параметры
                    {
                        // Reached only for models that are not of the MathcadModel type and have
                        // isLoop set; a null LoopStorageFile is left as it is.
                        if (ModelInfo.LoopStorageFile != null)
                        {
                            ModelInfo.LoopStorageFile = ModelInfo.LoopStorageFile.Replace("c:\\IOSO_Additional\\Samples", sDir);
                            ModelInfo.LoopStorageFile = ModelInfo.LoopStorageFile.Replace("C:\\IOSO_Additional\\Samples", sDir);
                        }
                    }

                    // Модификация путей в списке SafeFiles
                    foreach (nmProjInfo.nmModelSafeFileInfo modelSafeFileInfo in ModelInfo.SafeFiles)
                    {
                        // Only the upper-case spelling is replaced in each entry's Source.
                        modelSafeFileInfo.Source = modelSafeFileInfo.Source.Replace("C:\\IOSO_Additional\\Samples", sDir);
                    }

                    // Модификация путей входных файлов обмена
                    foreach (nmProjInfo.nmDataFileInfo DataFileInfo in ModelInfo.InFiles)
                    {
                        // An input file's LocalPath follows the same precedence as the model path,
                        // with sNewFileDir in first place.
                        if (DataFileInfo.LocalPath != null)
                        {
                            if (string.IsNullOrWhiteSpace(sNewFileDir))
                            {
                                if (string.IsNullOrWhiteSpace(sOldDir))
                                {
                                    DataFileInfo.LocalPath = PreparePath(DataFileInfo.LocalPath, sDir);

                                    //заглушки для нестандартных, но встречающихся старых путей
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\IOSO_Additional\\Samples", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\Program Files\\IOSO NM\\Samples", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("d:\\NetworkTest", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("D:\\NetworkTest", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("c:\\IOSO_Samples", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\IOSO_Samples", sDir);

                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("F:\\Data\\Ivanov\\WB", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("D:\\AGV\\Техническая литература\\Оптимизация\\Flow-3D\\Test3", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("F:\\RASCHETI\\SIGMA\\Test3", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\temp\\kompas_test\\Радиатор", sDir);
                                }
                                else
                                {
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace(sOldDir, sDir);
                                }
                            }
                            else
                            {
                                DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace(sNewFileDir, sDir);
                            }
                        }

                        //путь к эталонному файлу ввода данных
                        if (ModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.mcrsftExcelModel ||
                            ModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.ANSYSModelW32 ||
                            ModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.ANSYSModelW64)
                        {
                            // Template paths of these three model types take sNewMCadDir first, so
                            // one argument steers both these templates and the RunKeys above.
                            if (string.IsNullOrWhiteSpace(sNewMCadDir))
                            {
                                if (string.IsNullOrWhiteSpace(sOldDir))
                                {
                                    // Only the lower-case root is swapped here, and no Samples or
                                    // Data segment is dropped:
                                    // "c:\IOSO_Additional\Samples\Data\t.xls" becomes
                                    // "D:\Work\Samples\Data\t.xls", whereas PreparePath would give
                                    // "D:\Work\t.xls".
                                    DataFileInfo.FileTempate = DataFileInfo.FileTempate.Replace("c:\\IOSO_Additional", sDir);
                                }
                                else
                                {
                                    DataFileInfo.FileTempate = DataFileInfo.FileTempate.Replace(sOldDir, sDir);
                                }
                            }
                            else
                            {
                                DataFileInfo.FileTempate = DataFileInfo.FileTempate.Replace(sNewMCadDir, sDir);
                            }
                        }
                        // For KOMPAS3DModel models, only the two spellings of one fixed location
                        // are replaced in the template path.
                        if (ModelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel)
                        {
                            DataFileInfo.FileTempate = DataFileInfo.FileTempate.Replace("c:\\IOSO_Additional\\Samples", sDir);
                            DataFileInfo.FileTempate = DataFileInfo.FileTempate.Replace("C:\\IOSO_Additional\\Samples", sDir);
                        }
                    }
                    // Модификация путей выходных файлов обмена
                    foreach (nmProjInfo.nmDataFileInfo DataFileInfo in ModelInfo.OutFiles)
                    {
                        // Output-file paths follow the input rule with sNewOutFileDir first. The
                        // fixed list of old locations here has one more entry than the list for
                        // inputs.
                        if (DataFileInfo.LocalPath != null)
                        {
                            if (string.IsNullOrWhiteSpace(sNewOutFileDir))
                            {
                                if (string.IsNullOrWhiteSpace(sOldDir))
                                {
                                    DataFileInfo.LocalPath = PreparePath(DataFileInfo.LocalPath, sDir);

                                    //заглушки для нестандартных, но встречающихся старых путей
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\IOSO_Additional\\Samples", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\Program Files\\IOSO NM\\Samples", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("d:\\NetworkTest", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("D:\\NetworkTest", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("c:\\IOSO_Samples", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\IOSO_Samples", sDir);

                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("F:\\Data\\Ivanov\\WB", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("D:\\AGV\\Техническая литература\\Оптимизация\\Flow-3D\\Test3", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("F:\\RASCHETI\\SIGMA\\Test3", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("U:\\P\\Project_internal\\Optimization\\Work\\Show\\opt_prog", sDir);
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace("C:\\temp\\kompas_test\\Радиатор", sDir);
                                }
                                else
                                {
                                    DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace(sOldDir, sDir);
                                }
                            }
                            else
                            {
                                DataFileInfo.LocalPath = DataFileInfo.LocalPath.Replace(sNewOutFileDir, sDir);
                            }
                        }

                    }
                    // Модификация путей родительских моделей
                    string APIDescPath, OpenModelPath;
                    {
                        // Each custom property is read, rewritten and written back only when it is
                        // non-blank; blank or absent properties are never set.
                        APIDescPath = ModelInfo.GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csCommonAPIDescPath);
                        if (!string.IsNullOrWhiteSpace(APIDescPath))
                        {
                            APIDescPath = PreparePath(APIDescPath, sDir);
                            //заглушки для нестандартных, но встречающихся старых путей
                            APIDescPath = APIDescPath.Replace("C:\\IOSO_Additional\\Samples", sDir);
                            ModelInfo.SetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csCommonAPIDescPath, APIDescPath);
                        }

                        OpenModelPath = ModelInfo.GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csModelOpenPath);
                        if (!string.IsNullOrWhiteSpace(OpenModelPath))
                        {
                            OpenModelPath = PreparePath(OpenModelPath, sDir);
                            //заглушки для нестандартных, но встречающихся старых путей
                            OpenModelPath = OpenModelPath.Replace("C:\\IOSO_Additional\\Samples", sDir);
                            ModelInfo.SetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csModelOpenPath, OpenModelPath);
                        }
                    }
                }
                // Модификация ново-установленных настроек
                {
                    // Loads the default settings installed relative to the executable. This must
                    // come before the copy below, which reads Default.Task and Default.Project.
                    var iniFilePath = Application.StartupPath + "//..//Presets//GUI settings//ioso.ini";
                    var iniFilePath2 = Application.StartupPath + "//..//Presets//GUI settings//ioso2.ini";
                    nmProjInfo.nmProjInfoCls.Default.Load(iniFilePath, iniFilePath2);
                }


                // File name without directory or extension; the comparison below is exact and
                // case-sensitive.
                string lowTaskFileName = Path.GetFileNameWithoutExtension(sFile);

                #region Exceptions

                // For these four project names, tasks keep their own graph settings and the
                // parametric-study round trip is skipped; every other project gets the installed
                // defaults.
                if (lowTaskFileName != "cooler" &&
                    lowTaskFileName != "ru-flight-Python_38" &&
                    lowTaskFileName != "ru-flight-Python_38_2_model" &&
                    lowTaskFileName != "en-Flight-Python_38")
                {
                    // Подстановка параметров графика в задачах
                    foreach (nmProjInfo.nmTaskInfo TaskInfo in ProjectInfo.Tasks)
                    {
                        // Each task gets a GetCopy of the default task graph settings. Each of its
                        // result GUI profiles then takes a GetCopy of that task's settings.
                        TaskInfo.GraphSettings = nmProjInfo.nmProjInfoCls.Default.Task.GraphSettings.GetCopy();

                        // Подстановка параметров графика в GUIProfile
                        for (int i = 0; i < TaskInfo._arrResultGUIProfiles.Count; i++)
                        {
                            nmProjInfo.ResultGUIProfile profile = (nmProjInfo.ResultGUIProfile)TaskInfo._arrResultGUIProfiles[i];
                            profile.GraphSettings = TaskInfo.GraphSettings.GetCopy();
                            // Storing the element back at index i keeps the change in the list
                            // whether ResultGUIProfile is a class or a struct.
                            TaskInfo._arrResultGUIProfiles[i] = profile;
                        }
                    }

                    // Подстановка параметров графика в Параметрических расчетах
                    foreach (nmProjInfo.nmParametricTask PSTaskInfo in ProjectInfo.ParamStudioTasks)
                    {
                        PSTaskInfo.ParamStudioGraphSettings = nmProjInfo.nmProjInfoCls.Default.Project.ParamStudioGraphSettings.GetCopy();
                    }

                    // Сохраним настройки для текущего проекта в актуальный формат
                    ProjectInfo.SetCurrentParametricStudy(ProjectInfo.GetCurrentParametricStudy());
                }
                #endregion Exceptions


                // The file is overwritten only after every path and settings change has succeeded;
                // any earlier exception skips the save.
                ProjSave(sFile, ProjectInfo);
                ProjectInfo = null;
            }
            catch (Exception e)
            {
                // Joins the arguments, each followed by a space, into the error text. args is
                // non-null here because a null array returns at the first check.
                string sArgs = null;
                foreach (string str in args)
                {
                    sArgs = sArgs + str + " ";
                }
                // Shows the exception message with an error icon; the stack trace is not shown.
                MessageBox.Show(null, string.Format("Main procedure failed in ProjInfoDirConverter.\r\nArguments:\r\n{0}\r\nMessage:\r\n{1}", sArgs, e.Message), "Error in ProjInfoDirConverter.exe", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
