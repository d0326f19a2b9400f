/*
 * Keeps the saved output files ("safe files") of model runs in folders keyed by task or parametric
 * study and by call index. It moves, copies, renames, hashes and deletes those files as points are
 * computed and as the project changes. Paths start from a work root and a stored root that
 * iosoPath derives from the active project's file path, and SaveWorkFolder and LoadWorkFolder copy
 * between those two trees. Under each task or study folder, a call's files sit in a zero-padded
 * call folder such as 00012\Model\a.txt. When the project's SafeFileCreateFolderPerCallIndex flag
 * is off, they are instead flattened into names such as 00012_Model_a.txt. Many static methods
 * read that flag and nmProjInfoCls.ActiveProject at call time, and ReorderSafeFiles converts
 * existing files between the two layouts.
 */
using System;
using System.IO;
using System.Xml.Linq;
using nmShared2;
using System.Text;
using System.Runtime.Serialization;
using nmMUI;
using nmWinControls;
using System.Security.Cryptography;
using nmShared;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using nmSharedConst;

namespace nmProjInfo
{
    /// <summary>
    /// One safe-file entry of a model with ID, Source and Destination. Destination is the relative
    /// path the file takes inside each call folder, flattened in the flat layout, and Source is the
    /// path IronPython models' files are copied from. Instance members only copy and serialize
    /// these three fields; all folder work is static.
    /// </summary>
    [Serializable]
    public class nmModelSafeFileInfo : ISerializable
    {
        //PUBLIC ID
        /// <summary>
        /// idFile>=0 - table Files
        /// </summary>
        public UInt32 ID;
        /// <summary>
        /// User file name
        /// </summary>
        public String Destination;
        /// <summary>
        /// System path
        /// </summary>
        public String Source;

#region IMPLEMENTATION_OF_ISERIALIZABLE

        /// <summary>
        /// Runs the parameterless constructor first so fields start at their defaults, then hands
        /// restoring the fields to nmSerializeHelper.Deserialize with this instance as the target.
        /// </summary>
        protected nmModelSafeFileInfo(SerializationInfo info, StreamingContext context) : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, null);
        }

        /// <summary>
        /// An explicit interface implementation, so it is reachable only through an ISerializable
        /// reference; writing the fields is left to nmSerializeHelper.Serialize.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        /// <summary>
        /// Per-field callback signature taking the direction, field and any exception. Only
        /// deserialization errors are acted on: a failure on the field named ID resets ID to 0 so
        /// the entry still loads, while failures on other fields change nothing. The method returns
        /// false in every case.
        /// </summary>
        public virtual Boolean AfterOperation(
                nmSerializeDirection enuDirection, object obj,
                SerializationInfo info, StreamingContext context,
                FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialize == enuDirection)
            {
                if (e != null)
                {
                    //Удаляем связи это для загрузчика старых файлов, нового формата связей нет!
                    if (fi.Name == "ID")
                        ID = 0;
                }
            }
            return false;
        }
#endregion //IMPLEMENTATION_OF_ISERIALIZABLE

        /// <summary>
        /// Leaves ID at 0 and both paths null; the deserialization constructor chains to it.
        /// </summary>
        public nmModelSafeFileInfo() {}

        public nmModelSafeFileInfo(UInt32 id, String source,
                               String destination)
        {
            ID = id;
            Source = source;
            Destination = destination;
        }

        /// <summary>
        /// Returns a new instance holding the same three values; the strings are shared, which is
        /// enough because strings are immutable.
        /// </summary>
        public nmModelSafeFileInfo CreateCopy()
        {
            return new nmModelSafeFileInfo(ID, Source, Destination);
        }

        /// <summary>
        /// Overwrites all three fields of modelSafeFile with this instance's values; the target
        /// must not be null.
        /// </summary>
        public void CopyTo(nmModelSafeFileInfo modelSafeFile)
        {
            modelSafeFile.ID = ID;
            modelSafeFile.Source = Source;
            modelSafeFile.Destination = Destination;
        }

        /// <summary>
        /// Fixed text whose hash stands for a call with no input values (see
        /// GetUniqNameNoInputArr).
        /// </summary>
        private const String KeyNoInputParameters = "no_input_params";
        private const String KeyNoInputFiles = "no_input_files";
        /// <summary>
        /// Element name ToXml uses when no other name is given.
        /// </summary>
        public const String DefaultXmlName = "file";

        /// <summary>
        /// Prefixes filePath with a folder named after the model, cleaned by
        /// RemoveInvalidFilePathCharacters with "_" as the replacement argument. Leading separators
        /// are trimmed first because Path.Combine returns a rooted second argument unchanged. For a
        /// model whose cleaned name is M, "\out\a.txt" gives "M\out\a.txt".
        /// </summary>
        public static String ModelPathPrefixAdd(String filePath, String modelName)
        {
            return Path.Combine(nmFileHelper.RemoveInvalidFilePathCharacters(modelName,
                    "_"), filePath.TrimStart(Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Inverse of ModelPathPrefixAdd: when filePath starts with the cleaned model name,
        /// ignoring case, that name and the one separator after it are cut off, so "M\out\a.txt"
        /// gives "out\a.txt". Paths without the prefix come back as they are.
        /// </summary>
        public static String ModelPathPrefixRemove(String filePath, String modelName)
        {
            String modelDirName = nmFileHelper.RemoveInvalidFilePathCharacters(modelName,
                "_");
            if (filePath.StartsWith(modelDirName, StringComparison.InvariantCultureIgnoreCase))
            {
                return filePath.Substring(modelDirName.Length + 1);
            }
            return filePath;
        }

        /// <summary>
        /// Serves both as the numeric format for call folder names (zero padded to at least five
        /// digits) and, through its Length of 5, as the width of the call prefix in flat file
        /// names.
        /// </summary>
        private static readonly String CallIndexFolderNameTemplate = "00000";
        private static readonly Char FileNameDelimiter = '_';

        /// <summary>
        /// Drops the call prefix and its delimiter from a flat name, so "00012_Model_a.txt" gives
        /// "Model_a.txt"; the name must be at least six characters long.
        /// </summary>
        private static String DestinationFromRelPath(String relFilePath)
        {
            return relFilePath.Substring(CallIndexFolderNameTemplate.Length + 1);
        }

        /// <summary>
        /// Call 12 gives "00012"; 123456 gives "123456" because the format only sets a minimum
        /// width.
        /// </summary>
        public static String GetDirectoryCallName(Int32 callIndex)
        {
            return callIndex.ToString(CallIndexFolderNameTemplate);
        }

        /// <summary>
        /// Call folder under a task or study root, e.g. (root, 12) gives root\00012.
        /// </summary>
        public static String GetFinalDirectoryPath(String taskRootPath, Int32 callIndex)
        {
            return Path.Combine(taskRootPath, GetDirectoryCallName(callIndex));
        }

        /// <summary>
        /// Flattens a relative path by swapping each directory separator for '_', so
        /// "00012\Model\a.txt" becomes "00012_Model_a.txt"; this is the naming rule of the flat
        /// layout.
        /// </summary>
        public static String DirToFileRelativePath(String dir)
        {
            return dir.Replace(Path.DirectorySeparatorChar, FileNameDelimiter);
        }

        /// <summary>
        /// Appends subPath, cleaned by RemoveInvalidFilePathCharacters, so a task or study name can
        /// serve as a folder name. The two overloads below pass the tasks or parametric folder name
        /// from nmMUISupport, giving a path relative to a work or stored root.
        /// </summary>
        public static String GetTaskSubPath(String basePath, String subPath)
        {
            return Path.Combine(basePath, nmFileHelper.RemoveInvalidFilePathCharacters(
                    subPath, "_"));
        }

        public static String GetTaskSubPath(nmTaskInfo task)
        {
            return GetTaskSubPath(nmMUISupport.csTasksSafeFilesDirName, task.Name);
        }

        public static String GetTaskSubPath(nmParametricTask study)
        {
            return GetTaskSubPath(nmMUISupport.csParametricSafeFilesDirName, study.Name);
        }

        /// <summary>
        /// The stored root is a separate tree from the work root; SaveWorkFolder copies work into
        /// it and LoadWorkFolder copies it back.
        /// </summary>
        public static String GetRootDirectoryStoredPath()
        {
            return GetRootDirectoryStoredPath(nmProjInfoCls.ActiveProject);
        }

        /// <summary>
        /// Returns null when the project has no file path, so a project without one has no stored
        /// root; otherwise iosoPath derives the root from the project file path.
        /// </summary>
        public static String GetRootDirectoryStoredPath(nmProjInfoCls proj)
        {
            if (String.IsNullOrEmpty(proj.ProjFilePath)) {
                return null;
            }
            return iosoPath.GetSafeFilesRootDirectoryStoredPath(proj.ProjFilePath);
        }

        /// <summary>
        /// Appends the call folder to the study's stored folder, so call 7 gives ...\00007.
        /// </summary>
        public static String GetRootDirectoryStoredPath(nmParametricTask study, Int32 callIndex)
        {
            return Path.Combine(GetRootDirectoryStoredPath(study), callIndex.ToString(CallIndexFolderNameTemplate));
        }

        public static String GetRootDirectoryStoredPath(nmTaskInfo task, Int32 callIndex)
        {
            return Path.Combine(GetRootDirectoryStoredPath(task), callIndex.ToString(CallIndexFolderNameTemplate));
        }

        /// <summary>
        /// Stored root of proj plus the task's relative sub path. The absolute first argument goes
        /// through the (String, String) overload, whose single-string step combines it under the
        /// active project's stored root. Path.Combine returns a rooted second argument unchanged,
        /// so proj's own root survives.
        /// </summary>
        public static String GetRootDirectoryStoredPath(nmProjInfoCls proj, nmTaskInfo task)
        {
            return GetRootDirectoryStoredPath(GetRootDirectoryStoredPath(proj), GetTaskSubPath(task));
        }

        public static String GetRootDirectoryStoredPath(nmTaskInfo task)
        {
            return GetRootDirectoryStoredPath(GetRootDirectoryStoredPath(), GetTaskSubPath(task));
        }

        public static String GetRootDirectoryStoredPath(nmProjInfoCls proj, nmParametricTask study)
        {
            return GetRootDirectoryStoredPath(GetRootDirectoryStoredPath(proj), GetTaskSubPath(study));
        }

        public static String GetRootDirectoryStoredPath(nmParametricTask study)
        {
            return GetRootDirectoryStoredPath(GetRootDirectoryStoredPath(), GetTaskSubPath(study));
        }

        /// <summary>
        /// Despite the parameter name, projectFilePath is not read as a project file. It goes to
        /// the single-string overload, which combines it under the active project's stored root, or
        /// keeps it when it is rooted; subfolderName is then appended.
        /// </summary>
        public static String GetRootDirectoryStoredPath(String projectFilePath, String subfolderName)
        {
            return Path.Combine(GetRootDirectoryStoredPath(projectFilePath), subfolderName);
        }

        /// <summary>
        /// Combines subfolderName under the active project's stored root.
        /// </summary>
        public static String GetRootDirectoryStoredPath(String subfolderName)
        {
            return GetRootDirectoryStoredPath(nmProjInfoCls.ActiveProject, subfolderName);
        }

        public static String GetRootDirectoryStoredPath(nmProjInfoCls projInfo, String subfolderName)
        {
            return Path.Combine(GetRootDirectoryStoredPath(projInfo), subfolderName);
        }

        /// <summary>
        /// A null proj means the active project. Returns null when the project has no file path;
        /// otherwise iosoPath derives the work root from that path, and most other work-path
        /// overloads build on this one.
        /// </summary>
        public static String GetRootDirectoryWorkPath(nmProjInfoCls proj)
        {
            if (proj == null) proj = nmProjInfoCls.ActiveProject;
            if (String.IsNullOrEmpty(proj.ProjFilePath)) {
                return null;
            }
            return iosoPath.GetSafeFilesRootDirectoryWorkPath(proj.ProjFilePath);
        }

        /// <summary>
        /// As in the stored counterpart, the first argument goes through the single-string overload
        /// and so lands under the active project's work root, unless it is already rooted, in which
        /// case Path.Combine keeps it; subfolderName is then appended.
        /// </summary>
        public static String GetRootDirectoryWorkPath(String projectFilePath, String subfolderName)
        {
            return Path.Combine(GetRootDirectoryWorkPath(projectFilePath), subfolderName);
        }

        /// <summary>
        /// Task or study folder plus call folder. With the absolute work root, a task sub path and
        /// call 3, the result is workRoot\&lt;tasks folder&gt;\&lt;task name&gt;\00003.
        /// </summary>
        public static String GetRootDirectoryWorkPath(String projectFilePath, String taskId, Int32 callIndex)
        {
            return GetFinalDirectoryPath(GetRootDirectoryWorkPath(projectFilePath, taskId), callIndex);
        }

        /// <summary>
        /// Work folder of one task in projInfo: the project's work root, the tasks folder name and
        /// the cleaned task name.
        /// </summary>
        public static String GetRootDirectoryWorkPath(nmProjInfoCls projInfo, nmTaskInfo task)
        {
            return GetRootDirectoryWorkPath(GetRootDirectoryWorkPath(projInfo), GetTaskSubPath(task));
        }

        public static String GetRootDirectoryWorkPath(nmProjInfoCls projInfo, nmParametricTask study)
        {
            return GetRootDirectoryWorkPath(GetRootDirectoryWorkPath(projInfo), GetTaskSubPath(study));
        }

        /// <summary>
        /// The null argument selects the active project; the call folder name is then appended.
        /// </summary>
        public static String GetRootDirectoryWorkPath(nmTaskInfo task, Int32 callIndex)
        {
            return Path.Combine(GetRootDirectoryWorkPath(null, task), callIndex.ToString(CallIndexFolderNameTemplate));
        }

        /// <summary>
        /// The work folder of the study in the active project (nmParamStudies).
        /// </summary>
        public static String GetRootDirectoryWorkPath(nmParametricTask study)
        {
            return GetRootDirectoryWorkPath(null, study);
        }

        public static String GetRootDirectoryWorkPath(nmParametricTask study, Int32 callIndex)
        {
            return Path.Combine(GetRootDirectoryWorkPath(null, study), callIndex.ToString(CallIndexFolderNameTemplate));
        }

        /// <summary>
        /// Work root of projInfo (the active project when null) plus subfolderName.
        /// </summary>
        public static String GetRootDirectoryWorkPath(nmProjInfoCls projInfo, String subfolderName)
        {
            return Path.Combine(GetRootDirectoryWorkPath(projInfo), subfolderName);
        }

        public static String GetRootDirectoryWorkPath(String subfolderName)
        {
            return GetRootDirectoryWorkPath(nmProjInfoCls.ActiveProject, subfolderName);
        }

        public static String GetRootDirectoryWorkPath()
        {
            return GetRootDirectoryWorkPath(nmProjInfoCls.ActiveProject);
        }

        /// <summary>
        /// Temp folder that iosoPath derives from the active project's work root; createIfNeed is
        /// passed through unchanged.
        /// </summary>
        public static String GetRootDirectoryTmpPath(Boolean createIfNeed)
        {
            return iosoPath.GetRootDirectoryTmpPath(GetRootDirectoryWorkPath(), createIfNeed);
        }

        /// <summary>
        /// Does not ask for creation, so the returned path may not exist;
        /// MoveSafeFilesFolderAfterPointCalculation checks for that.
        /// </summary>
        public static String GetRootDirectoryTmpPath(String subfolderName)
        {
            return Path.Combine(GetRootDirectoryTmpPath(false), subfolderName);
        }

        /// <summary>
        /// Reads the call index from a call folder name or a flat file name and returns -1 when
        /// none is found. The name needs at least five characters, and if it is longer its sixth
        /// character must be '_', after which only the first five are used.
        /// </summary>
        public static int GetCallIndexFromName(String name)
        {
            if (String.IsNullOrEmpty(name)) {
                return -1;
            }
            if (CallIndexFolderNameTemplate.Length > name.Length) {
                return -1;
            }
            if (name.Length > CallIndexFolderNameTemplate.Length) {
                if (name[CallIndexFolderNameTemplate.Length] != FileNameDelimiter) {
                    return -1;
                }
                name = name.Substring(0, CallIndexFolderNameTemplate.Length);
            }
            // Parsing starts at the first nonzero digit to skip leading zeros, so an all-zero
            // prefix gives -1 and 0 is never returned. For example, "00012_Model_a.txt" is cut to
            // "00012", the search finds '1' at position 3, and "12" parses to 12. By contrast,
            // "0a1b2" fails to parse and yields -1.
            int nonNullIndex = name.IndexOfAny("123456789".ToCharArray());
            if (0 > nonNullIndex) {
                return -1;
            }
            try {
                return Int32.Parse(name.Substring(nonNullIndex));
            } catch {
                return -1;
            }
        }

        /// <summary>
        /// Clears the whole work tree of the active project; a project without a file path is left
        /// alone.
        /// </summary>
        public static void DeleteWorkSafeFiles()
        {
            if (String.IsNullOrWhiteSpace(nmProjInfoCls.ActiveProject.ProjFilePath)) return;
            // Удаляем файлы в рабочем каталоге
            DeleteSafeFiles(GetRootDirectoryWorkPath());
        }

        /// <summary>
        /// Deletes rootDir recursively and returns 2 when it does not exist, 1 on success, 0 when
        /// the first attempt throws, and -1 only when called with repeatCount at or below zero.
        /// After each failure it logs, waits 500 ms and calls itself with one fewer try, so up to
        /// repeatCount attempts run in all (five by default).
        /// </summary>
        public static int DeleteSafeFiles(String rootDir, int repeatCount = 5)
        {
            if (repeatCount <= 0) return -1;
            if (Directory.Exists(rootDir)) {
                try {
                    nmPath.DirectoryDelete(rootDir, true);
                    return 1;
                } catch (Exception e) {
                    SharedLog.AddToLog("nmModelSafeFileInfo.DeleteSafeFiles. Не удается удалить каталог:\r\n" + rootDir, e, true);
                    Thread.Sleep(500);
                    DeleteSafeFiles(rootDir, --repeatCount);
                    return 0;
                }
            }
            else return 2;
        }

        /// <summary>
        /// Deletes one task's work folder, then also removes the shared tasks folder if that left
        /// it with no files and no subfolders; projects without a file path are skipped.
        /// </summary>
        public static void DeleteSafeFiles(nmTaskInfo task, nmProjInfoCls proj = null)
        {
            if (proj == null) proj = nmProjInfoCls.ActiveProject;
            if (String.IsNullOrWhiteSpace(proj.ProjFilePath)) return;
            // Удаляем файлы в рабочем каталоге
            DeleteSafeFiles(GetRootDirectoryWorkPath(proj, task));

            // Если освободилась родительская папка - помечаем для удаления
            String parentDir = GetRootDirectoryWorkPath(proj, nmMUISupport.csTasksSafeFilesDirName);
            if (Directory.Exists(parentDir)
            && Directory.GetDirectories(parentDir).Length == 0
            && Directory.GetFiles(parentDir).Length == 0)
            {
                nmPath.DirectoryDelete(parentDir, false);
            }
        }

        /// <summary>
        /// Same steps as the task overload, for a parametric study and the parametric folder.
        /// </summary>
        public static void DeleteSafeFiles(nmParametricTask pst, nmProjInfoCls proj = null)
        {
            if (proj == null) proj = nmProjInfoCls.ActiveProject;
            if (String.IsNullOrWhiteSpace(proj.ProjFilePath)) return;
            // Удаляем файлы в рабочем каталоге
            DeleteSafeFiles(GetRootDirectoryWorkPath(proj, pst));

            // Если освободилась родительская папка - помечаем для удаления
            String parentDir = GetRootDirectoryWorkPath(proj, nmMUISupport.csParametricSafeFilesDirName);
            if (Directory.Exists(parentDir)
            && Directory.GetDirectories(parentDir).Length == 0
            && Directory.GetFiles(parentDir).Length == 0)
            {
                nmPath.DirectoryDelete(parentDir, false);
            }
        }

        /// <summary>
        /// Hex text of the bytes with the dashes removed; BitConverter writes uppercase digits, so
        /// an MD5 hash gives 32 characters.
        /// </summary>
        private static String HashToString(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", string.Empty);
        }

        public static String GetUniqNameNoInputArr()
        {
            return GetStringHash(KeyNoInputParameters);
        }

        /// <summary>
        /// MD5 over the string's bytes in code page 1200 (UTF-16 little-endian), returned as hex
        /// text; used as a compact key for input values.
        /// </summary>
        public static String GetStringHash(String inputArr)
        {
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var inputBytes = Encoding.GetEncoding(1200).GetBytes(inputArr);
                var hash = md5.ComputeHash(inputBytes);
                return HashToString(hash);
            }
        }

        /// <summary>
        /// Builds a key for a set of input values. Each element becomes text: "null" for null, the
        /// content hash for nmArrayVal, and ToString otherwise. The texts are appended with no
        /// separator and the result is hashed. A null or empty array gives the fixed no-input key.
        /// </summary>
        public static String GetUniqNameByInputArr(Object[] inputArr) {
            StringBuilder sb = new StringBuilder();
            if (inputArr == null || inputArr.Length == 0) {
                return GetUniqNameNoInputArr();
            }
            for (Int32 I = 0; I < inputArr.Length; I++) {
                Object obj = inputArr[I];
                sb.Append((null == obj)
                            ? "null"
                            : ((obj is nmArrayVal)
                                ? ((nmArrayVal)obj).GetContentHash().ToString()
                                : inputArr[I].ToString()));
            }
            return GetStringHash(sb.ToString());
        }

        /// <summary>
        /// Converts the doubles through nmArrayHelper, then hashes them the same way as the object
        /// overload.
        /// </summary>
        public static String GetUniqNameByInputArr(Double[] inputArr) {
            return GetUniqNameByInputArr(nmArrayHelper.ToObjectArrayFromDoubleArray(inputArr));
        }

        /// <summary>
        /// MD5 of the file's contents as hex text. Failures do not throw: an empty path, a missing
        /// file or a read error each log and return a fixed marker string starting with "ERROR_",
        /// which then takes the place of the hash in keys.
        /// </summary>
        public static String GetFileHash(String filePath) {
            if (String.IsNullOrEmpty(filePath)) {
                nmProjInfoCls.AddToLogAssertIf("GetFileHash. Empty argument.", true);
                return "ERROR_EMPTY";
            }
            if (!File.Exists(filePath)) {
                nmProjInfoCls.AddToLogAssertIf("GetFileHash. File not exists: \"" + filePath + "\".", true);
                return "ERROR_NOT_EXISTS";
            }
            try {
                using (FileStream fsFile = File.OpenRead(filePath))
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    String result = HashToString(md5.ComputeHash(fsFile));
                    fsFile.Close();
                    return result;
                }
            } catch (Exception ex) {
                nmProjInfoCls.AddToLog("GetFileHash. File: \"" + filePath + "\".", ex, true);
                return "ERROR_READ";
            }
        }

        /// <summary>
        /// Key for a model call with both values and input files: the value hash, then each file's
        /// hash, all joined with '_', e.g. "H_F1_F2" for two files. An empty path leaves its slot
        /// null, which String.Join writes as empty text, so "H_F1_" results when the second path is
        /// empty. With no files, the value hash is returned alone.
        /// </summary>
        public static String GetModelInputsHash(Object[] inputArr, String[] filePaths) {
            String output = GetUniqNameByInputArr(inputArr);
            if (filePaths == null || filePaths.Length == 0) {
                return output;
            }
            String[] outputs = new String[filePaths.Length];
            for (Int32 I = 0; I < filePaths.Length; I++) {
                if (String.IsNullOrEmpty(filePaths[I])) {
                    nmProjInfoCls.AddToLog("WARNING! Maybe abnormal? GetModelInputsHash. Empty file path.");
                    continue;
                }
                outputs[I] = GetFileHash(filePaths[I]);
            }
            return String.Join("_", output, String.Join("_", outputs));
        }

        /// <summary>
        /// Renames a task's work folder to match newTaskName, setting nmti.Name because the folder
        /// path is computed from the task's name. If no old folder exists it returns true without
        /// touching nmti.Name. On a clash with an existing folder or a failed move, it shows an
        /// error box, restores the old name and returns false. On success the new name stays set.
        /// </summary>
        public static Boolean RenameSafeFilesFolder(nmTaskInfo nmti, String newTaskName) {
            String oldRootPath = GetRootDirectoryWorkPath(null, nmti);
            if (!Directory.Exists(oldRootPath)) {
                // Нет директории со старым именем - ничего не делаем
                return true;
            }
            // переменная для сохранения старого имени
            String oldTaskName = nmti.Name;
            // Меняем имя задачи
            nmti.Name = newTaskName;
            // проверяем наличие директории с новым именем
            String newRootPath = GetRootDirectoryWorkPath(null, nmti);
            if (Directory.Exists(newRootPath)){
                // При наличие директории выводим сообщение с предложением изменить значение на другое
                nmMessageBox.ShowError(String.Format(nmMUISupport.nmTaskSettingdlgTaskModifySafeFilesFolderAlreadyExistsMsg, newRootPath),
                        nmMUISupport.nmTaskSettingdlgTaskModifyTaskNameSetCaptionMsg);
                // Возвращаем старое имя - что бы не искать адреса,
                // сообщение выводим - что бы была понятна причина отмены действия
                nmti.Name = oldTaskName;
                return false;
            }
            else {
                try {
                    //Переименовываем старую папку с файлами в новую
                    iosoExternalManagement.MoveDirectory(oldRootPath, newRootPath, true);
                } catch (Exception ex) {
                    //ошибка - выводим сообщение с сообщением из ошибки
                    nmMessageBox.ShowError(
                            String.Format(nmMUISupport.nmTaskSettingdlgTaskModifySafeFilesFolderRenamingErrorMsg, oldRootPath, newRootPath, ex.Message),
                            nmMUISupport.nmTaskSettingdlgTaskModifyTaskNameSetCaptionMsg);
                    // возвращаем старое имя
                    nmti.Name = oldTaskName;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shifts the call index of every call folder, or flat file, whose index is at least
        /// startIndex by deltaIndex. With startIndex 3 and delta +1, 00003 and 00004 become 00004
        /// and 00005; a zero delta or a missing folder does nothing.
        /// </summary>
        public static void ChangeCallIndexPaths(String rootPath, int startIndex, int deltaIndex)
        {
            if (deltaIndex == 0) return;
            if (!Directory.Exists(rootPath)) return;
            String[] items = null;
            // A listing failure leaves items null and is then treated like an empty folder.
            try {
                items = nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex
                            ? Directory.GetDirectories(rootPath)
                            : Directory.GetFiles(rootPath);
            } catch {
            }
            if (items == null || items.Length == 0) {
                return;
            }
            // Ordinal sorting matches numeric order for equal-width names. The list is reversed
            // for a positive delta so that higher indexes are moved out of the way before lower
            // ones move up onto their names.
            Array.Sort(items, StringComparer.Ordinal);
            if (deltaIndex > 0) {
                Array.Reverse(items);
            }
            foreach (String s in items) {
                String callIndexName = Path.GetFileName(s);
                int callId = GetCallIndexFromName(callIndexName);
                // Only positive indexes at or above startIndex move; names without a call index
                // are left alone.
                if (0 < callId && callId >= startIndex) {
                    callId += deltaIndex;
                    String callIndexNewName = GetDirectoryCallName(callId);
                    String dir = Path.Combine(rootPath, callIndexNewName);
                    if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                        // Move errors are swallowed per item, so a failed rename leaves that item
                        // under its old index while the loop continues.
                        try {
                            iosoExternalManagement.MoveDirectory(s, dir, true);
                        } catch (Exception) {
                        }
                    }
                    else {
                        try {
                            // In the flat layout the new name is rebuilt from the new call folder
                            // path and the old name minus its prefix, so 00004_Model_a.txt becomes
                            // 00005_Model_a.txt in the same root.
                            dir = GetSafeFileDestinationFullPath(dir, DestinationFromRelPath(callIndexName));
                            nmPath.FileMove(s, dir);
                        } catch (Exception) {
                        }
                    }
                }
            }
        }

        /// <param name="sfiNew">если не задан (null), то считается, что sfiOld удален</param>
        public static void MoveSafeFiles(nmModelSafeFileInfo sfiOld, nmModelSafeFileInfo sfiNew)
        {
            // Applies a change of one safe file's Destination to every stored call of every
            // parametric study and task in the active project. Matching files are moved to the new
            // destination, or deleted when sfiNew is null. Existing targets are not overwritten
            // and their source stays in place. The first exception ends the loop, leaving later
            // pairs unchanged.
            Dictionary<String, String> filesToRename = new Dictionary<String, String>();
            nmProjInfoCls projInfo = nmProjInfoCls.ActiveProject;
            foreach (nmParametricTask pst in projInfo.ParamStudioTasks) {
                CollectSafeFilePathsToMoving(sfiOld, sfiNew, filesToRename, GetRootDirectoryWorkPath(projInfo, pst));
            }
            foreach (nmTaskInfo nmti in projInfo.Tasks) {
                CollectSafeFilePathsToMoving(sfiOld, sfiNew, filesToRename, GetRootDirectoryWorkPath(projInfo, nmti));
            }
            if (0 < filesToRename.Count) {
                // Переименовываем файлы
                foreach (KeyValuePair<String, String> pair in filesToRename) {
                    try {
                        if (null == sfiNew) {
                            File.Delete(pair.Key);
                        }
                        else {
                            String path = Path.GetDirectoryName(pair.Value);
                            if (!Directory.Exists(path)) {
                                nmPath.DirectoryCreate(path);
                            }
                            if (!File.Exists(pair.Value)) {
                                nmPath.FileMove(pair.Key, pair.Value);
                            }
                        }
                    } catch (Exception) {
                        break;
                    }
                }
                // Удаляем пустые папки
                HashSet<String> uniqueDirs = new HashSet<String>();
                foreach (KeyValuePair<String, String> pair in filesToRename) {
                    String path = Path.GetDirectoryName(pair.Key);
                    if (!uniqueDirs.Contains(path)) {
                        uniqueDirs.Add(path);
                    }
                }
                foreach (String path in uniqueDirs) {
                    try {
                        if (Directory.Exists(path)
                        && Directory.GetDirectories(path).Length == 0
                        && Directory.GetFiles(path).Length == 0)
                        {
                            nmPath.DirectoryDelete(path, true);
                        }
                    } catch (Exception) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds old-to-new path pairs for one task or study folder, with a null new path when
        /// sfiNew is null. With call folders, each folder with a positive index contributes
        /// folder\old Destination when that file exists and the path differs, case-sensitively,
        /// from the new one.
        /// </summary>
        public static void CollectSafeFilePathsToMoving(nmModelSafeFileInfo sfiOld,
                nmModelSafeFileInfo sfiNew, Dictionary<String, String> filesToRename, String rootDir) {
            if (!Directory.Exists(rootDir)) {
                return;
            }
            if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                String[] dirs = Directory.GetDirectories(rootDir);
                if (dirs.Length == 0) {
                    return;
                }
                foreach (String s in dirs) {
                    if (0 >= GetCallIndexFromName(Path.GetFileName(s))) {
                        continue;
                    }
                    String oldFilePath = Path.Combine(s, sfiOld.Destination);
                    String newFilePath = (null == sfiNew) ? null : Path.Combine(s, sfiNew.Destination);
                    // Equal old and new paths mean the destination did not change for this call,
                    // so there is nothing to move.
                    if (null != newFilePath && 0 == String.Compare(oldFilePath, newFilePath)) {
                        continue;
                    }
                    if (!File.Exists(oldFilePath)) {
                        continue;
                    }
                    filesToRename.Add(oldFilePath, newFilePath);
                }
            }
            else {
                String[] files = Directory.GetFiles(rootDir);
                if (files.Length == 0) {
                    return;
                }
                foreach (String s in files) {
                    Int32 callIndex = GetCallIndexFromName(Path.GetFileName(s));
                    if (0 >= callIndex) {
                        continue;
                    }
                    // In the flat layout the expected old and new flat names for the file's call
                    // are compared ignoring case. For call 3 and old Destination "Model\a.txt" the
                    // expected file is root\00003_Model_a.txt, and every other file of that call
                    // is skipped.
                    String fileDir = GetFinalDirectoryPath(rootDir, callIndex);
                    String newFilePath = (null == sfiNew) ? null
                            : GetSafeFileDestinationFullPath(fileDir, DirToFileRelativePath(sfiNew.Destination));
                    String oldFilePath = GetSafeFileDestinationFullPath(fileDir, DirToFileRelativePath(sfiOld.Destination));
                    if (0 != String.Compare(s, oldFilePath, true)) {
                        continue;
                    }
                    if (null != newFilePath && 0 == String.Compare(s, newFilePath, true)) {
                        continue;
                    }
                    if (!File.Exists(s)) {
                        continue;
                    }
                    filesToRename.Add(s, newFilePath);
                }
            }
        }

        /// <summary>
        /// Lists one path per call present under rootPath. With call folders these are the
        /// subfolders themselves, unfiltered by name. Otherwise they are folder paths built from
        /// the flat files' prefixes and deduplicated, so 00002_a.txt and 00002_b.txt give the
        /// single path root\00002, which need not exist on disk. Returns null if listing throws.
        /// </summary>
        public static String[] CollectSafeFileCallIndexPaths(String rootPath)
        {
            String[] callIndexPaths = null;
            try {
                if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                    callIndexPaths = Directory.GetDirectories(rootPath);
                } else {
                    HashSet<String> callIndexPathsList = new HashSet<String>();
                    String[] items = Directory.GetFiles(rootPath);
                    foreach (String s in items) {
                        int callIndex = GetCallIndexFromName(Path.GetFileName(s));
                        if (0 <= callIndex) {
                            String dir = Path.Combine(Path.GetDirectoryName(s), GetDirectoryCallName(callIndex));
                            if (!callIndexPathsList.Contains(dir)) {
                                callIndexPathsList.Add(dir);
                            }
                        }
                    }
                    callIndexPaths = new String[callIndexPathsList.Count];
                    callIndexPathsList.CopyTo(callIndexPaths);
                }
            } catch {
            }
            return callIndexPaths;
        }

        /// <summary>
        /// Adds every call name found under rootPath to the set and maps each positive call index
        /// to its path; TryAdd keeps the first path when an index repeats. Neither collection is
        /// cleared first.
        /// </summary>
        public static void FillFileFolderExistsLists(String rootPath, HashSet<String> safeFileFolderExistsList,
                ConcurrentDictionary<Int32, String> safeFileFolderExistsMap)
        {
            if (!Directory.Exists(rootPath)) return;
            String[] items = CollectSafeFileCallIndexPaths(rootPath);
            if (items == null || items.Length == 0) return;
            foreach (String s in items) {
                safeFileFolderExistsList.Add(Path.GetFileName(s));
                Int32 callId = GetCallIndexFromName(Path.GetFileName(s));
                if (0 < callId) {
                    safeFileFolderExistsMap.TryAdd(callId, s);
                }
            }
        }

        /// <summary>
        /// Groups a task's stored call indexes by the string id of the protocol entry for that
        /// call; call N uses CalcProtocol[N - 1], so call 1 reads entry 0. Calls beyond the
        /// protocol's length or without a valid index are skipped, and a missing folder gives an
        /// empty map.
        /// </summary>
        public static Dictionary<String, List<Int32>> CreateSafeFilesStringIdAndCallIndexMap(nmTaskInfo taskInfo) {
            Dictionary<String, List<Int32>> output = new Dictionary<String, List<Int32>>();
            String rootDir = GetRootDirectoryWorkPath(null, taskInfo);
            if (!Directory.Exists(rootDir)) {
                return output;
            }
            String[] dirs = CollectSafeFileCallIndexPaths(rootDir);
            if (dirs == null || dirs.Length == 0) {
                return output;
            }
            foreach (String s in dirs) {
                Int32 callIndex = GetCallIndexFromName(Path.GetFileNameWithoutExtension(s));
                if (1 > callIndex) {
                    continue;
                }
                Int32 inIndex = callIndex - 1;
                if (taskInfo.CalcProtocol.Count <= inIndex) {
                    continue;
                }
                String sid = taskInfo.CalcProtocol[inIndex].Protocol.GetStringId();
                if (!output.ContainsKey(sid)) {
                    output.Add(sid, new List<Int32>());
                }
                output[sid].Add(callIndex);
            }
            return output;
        }

        /// <summary>
        /// Copies the active project's work tree over its stored tree with a rollback. An existing
        /// stored tree is first moved to a backup, then the work tree is copied. On success the
        /// backup is deleted; on a copy failure the partial copy is deleted and the backup is moved
        /// back. With no work tree, the stored tree is deleted so the two match.
        /// </summary>
        public static void SaveWorkFolder()
        {
            String workRootDir = GetRootDirectoryWorkPath();
            String storedRootDir = GetRootDirectoryStoredPath();
            // The backup sits beside the stored root under the same name with dots replaced by '_'
            // plus ".bak", so a folder named "x.y" gets "x_y.bak".
            String renameRootDir = Path.GetDirectoryName(storedRootDir) + "\\"
                + Path.GetFileName(storedRootDir).Replace(".", "_") + ".bak";
            if (!Directory.Exists(workRootDir)) {
                if (Directory.Exists(storedRootDir)) {
                    nmPath.DirectoryDelete(storedRootDir, true);
                }
                return;
            }
            if (Directory.Exists(storedRootDir)) {
                if (Directory.Exists(renameRootDir)) {
                   nmPath.DirectoryDelete(renameRootDir, true);
                }
                iosoExternalManagement.MoveDirectory(storedRootDir, renameRootDir, true);
            }
            Boolean success = false;
            try {
                iosoExternalManagement.CopyDirectoryRecursively(workRootDir, storedRootDir);
                success = true;
            } catch (Exception) {
                success = false;
            }
            if (success) {
                if (Directory.Exists(renameRootDir)) {
                    nmPath.DirectoryDelete(renameRootDir, true);
                }
            }
            else {
                if (Directory.Exists(storedRootDir)) {
                    nmPath.DirectoryDelete(storedRootDir, true);
                }
                iosoExternalManagement.MoveDirectory(renameRootDir, storedRootDir, true);
            }
        }

        /// <summary>
        /// Replaces the work tree with a copy of the stored tree; the current work tree is deleted
        /// first, even when no stored tree exists to copy.
        /// </summary>
        public static void LoadWorkFolder()
        {
            String workRootDir = GetRootDirectoryWorkPath();
            String storedRootDir = GetRootDirectoryStoredPath();
            if (Directory.Exists(workRootDir)) {
                nmPath.DirectoryDelete(workRootDir, true);
            }
            if (Directory.Exists(storedRootDir)) {
                iosoExternalManagement.CopyDirectoryRecursively(storedRootDir, workRootDir);
            }
        }

        /// <summary>
        /// Returns true as soon as one name carries a positive call index; all other entries are
        /// ignored.
        /// </summary>
        public static Boolean SafeFilesExists(String[] paths)
        {
            foreach (String s in paths) {
                int callIndex = GetCallIndexFromName(Path.GetFileName(s));
                if (0 < callIndex) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks subfolders or files depending on the project's layout flag; a missing folder
        /// gives false.
        /// </summary>
        public static Boolean SafeFilesExists(String rootPath)
        {
            if (!Directory.Exists(rootPath)) return false;
            if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                return SafeFilesExists(Directory.GetDirectories(rootPath));
            } else {
                return SafeFilesExists(Directory.GetFiles(rootPath));
            }
        }

        /// <summary>
        /// Scans every parametric study and task folder of proj (the active project when null) and
        /// stops at the first one holding safe files.
        /// </summary>
        public static Boolean SafeFilesExists(nmProjInfoCls proj = null)
        {
            if (proj == null) proj = nmProjInfoCls.ActiveProject;
            if (nmProjInfoCls.ActiveProject == null) {
                return false;
            }
            foreach (nmParametricTask pst in proj.ParamStudioTasks) {
                if (SafeFilesExists(GetRootDirectoryWorkPath(proj, pst)))
                    return true;
            }
            foreach (nmTaskInfo nmti in proj.Tasks) {
                if (SafeFilesExists(GetRootDirectoryWorkPath(proj, nmti)))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Converts one call folder into flat files in rootDir. Each file's path relative to
        /// rootDir has its separators replaced by '_', so rootDir\00003\Model\a.txt becomes
        /// rootDir\00003_Model_a.txt, replacing any file already there. The emptied folder is then
        /// deleted. Returns false without changes when the folder is missing or its name has no
        /// call index.
        /// </summary>
        public static Boolean ReorderSafeFilesFromCreateFolderPerCallIndex(String rootDir, String callIndexDir)
        {
            if (!Directory.Exists(callIndexDir)) {
                return false;
            }
            if (0 > GetCallIndexFromName(Path.GetFileName(callIndexDir))) {
                return false;
            }

            String[] files = Directory.GetFiles(callIndexDir, "*", SearchOption.AllDirectories);
            foreach (String fileOld in files) {
                String relativeFileName = fileOld.Replace(rootDir, "");
                // The relative name is made by removing rootDir from the path, so rootDir must be
                // a prefix of callIndexDir. A leading separator left over is dropped so the flat
                // name does not start with '_'.
                if (relativeFileName[0] == Path.DirectorySeparatorChar)
                { relativeFileName = relativeFileName.Substring(1); }
                String fileNew = Path.Combine(rootDir, DirToFileRelativePath(relativeFileName));
                if (File.Exists(fileNew)) File.Delete(fileNew);
                nmPath.FileMove(fileOld, fileNew);
            }
            nmPath.DirectoryDelete(callIndexDir, true);
            return true;
        }

        /// <summary>
        /// Converts the files under rootDir between layouts in a direction set by the current flag,
        /// producing the layout the flag does not name. With call folders on, each call folder is
        /// flattened through ReorderSafeFilesFromCreateFolderPerCallIndex. With the flag off, flat
        /// files are moved into call folders.
        /// </summary>
        private static void ReorderSafeFiles(String rootDir)
        {
            if (!Directory.Exists(rootDir)) {
                return;
            }

            if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                String[] callIndexPaths = Directory.GetDirectories(rootDir);
                foreach (String s in callIndexPaths) {
                    ReorderSafeFilesFromCreateFolderPerCallIndex(rootDir, s);
                }
            } else {
                // Maps each model's flattened Destination back to the original relative path,
                // since '_' in a flat name cannot be told apart from a former separator. A flat
                // file whose remainder matches a key is restored to callFolder\Destination, so
                // 00003_Model_a.txt goes to 00003\Model\a.txt.
                Dictionary<String, String> safeFileDestHash = new Dictionary<String, String>();
                foreach (nmModelInfo m in nmProjInfoCls.ActiveProject.Models) {
                    foreach (nmModelSafeFileInfo item in m.SafeFiles) {
                        safeFileDestHash.Add(DirToFileRelativePath(item.Destination), item.Destination);
                    }
                }
                String[] files = Directory.GetFiles(rootDir, "*", SearchOption.AllDirectories);
                foreach (String fileOld in files) {
                    String relativeFileName = Path.GetFileName(fileOld).Replace(rootDir, "");
                    if (relativeFileName[0] == Path.DirectorySeparatorChar) {
                        relativeFileName = relativeFileName.Substring(1);
                    }
                    // Files without a call prefix stay where they are.
                    int callIdx = GetCallIndexFromName(relativeFileName);
                    if (0 > callIdx) continue;
                    String destinationRelPath = DestinationFromRelPath(relativeFileName);
                    String fileNew = Path.Combine(rootDir, safeFileDestHash.ContainsKey(destinationRelPath)
                            ? Path.Combine(GetDirectoryCallName(callIdx), safeFileDestHash[destinationRelPath])
                            : DirToFileRelativePath(relativeFileName));
                    String dir = Path.GetDirectoryName(fileNew);
                    if (!Directory.Exists(dir)) {
                        nmPath.DirectoryCreate(dir);
                    }
                    if (File.Exists(fileNew)) File.Delete(fileNew);
                    nmPath.FileMove(fileOld, fileNew);
                }
            }
        }

        /// <param name="deleteEmptyRoot">delete subfolders and rootDir if it is empty (deleteEmptyRoot == true)</param>
        public static void DeleteModelSafeFiles(String rootDir, Int32 callIndex, String modelName, Boolean deleteEmptyRoot = true)
        {
            // Deletes one model's files for one call under rootDir. With call folders it deletes
            // the call folder's subfolder named exactly modelName, then the call folder once no
            // files remain in it. In the flat layout it deletes that call's files whose name after
            // the prefix starts with modelName, ignoring case. Finally, rootDir is deleted when it
            // holds no files.
            nmProjInfoCls projInfo = nmProjInfoCls.ActiveProject;
            if (!Directory.Exists(rootDir)) {
                return;
            }
            if (projInfo.SafeFileCreateFolderPerCallIndex) {
                String[] callIndexPaths = Directory.GetDirectories(rootDir);
                String callIndexName = GetDirectoryCallName(callIndex);
                foreach (String s in callIndexPaths) {
                    if (callIndexName != Path.GetFileName(s)) {
                        continue;
                    }
                    String[] modelPaths = Directory.GetDirectories(s);
                    foreach (String t in modelPaths) {
                        if (modelName == Path.GetFileName(t)) {
                            DeleteSafeFiles(Path.Combine(Path.GetDirectoryName(t), modelName));
                        }
                    }
                    if (Directory.GetFiles(s, "*", SearchOption.AllDirectories).Length == 0) {
                        try {
                            nmPath.DirectoryDelete(s, true);
                        } catch (Exception ex) {
                            nmProjInfoCls.AddToLog("DeleteModelSafeFiles1", ex, true);
                        }
                    }
                }

            } else {
                String[] files = Directory.GetFiles(rootDir, "*", SearchOption.AllDirectories);
                foreach (String fileOld in files) {
                    String relativeFileName = Path.GetFileName(fileOld).Replace(rootDir, "");
                    if (relativeFileName[0] == Path.DirectorySeparatorChar)
                    { relativeFileName = relativeFileName.Substring(1); }
                    if (GetCallIndexFromName(relativeFileName) != callIndex) continue;

                    if (DestinationFromRelPath(relativeFileName).StartsWith(modelName, true, Thread.CurrentThread.CurrentCulture)) {
                        try {
                            File.Delete(fileOld);
                        } catch (Exception ex) {
                            nmProjInfoCls.AddToLog("DeleteModelSafeFiles2", ex, true);
                        }
                    }
                }
            }
            if (Directory.GetFiles(rootDir, "*", SearchOption.AllDirectories).Length == 0) {
                try {
                    nmPath.DirectoryDelete(rootDir, true);
                } catch (Exception ex) {
                    nmProjInfoCls.AddToLog("DeleteModelSafeFiles1", ex, true);
                }
            }
        }

        /// <summary>
        /// Renames one model's files in every call under rootDir. With call folders, a model
        /// subfolder named exactly oldModelName moves to newModelName. In the flat layout,
        /// oldModelName at the start of the name after the call prefix, matched ignoring case, is
        /// replaced, so 00003_Old_a.txt becomes 00003_New_a.txt.
        /// </summary>
        private static void RenameModelSafeFiles(String rootDir, String oldModelName, String newModelName)
        {
            nmProjInfoCls projInfo = nmProjInfoCls.ActiveProject;
            if (!Directory.Exists(rootDir)) {
                return;
            }
            if (projInfo.SafeFileCreateFolderPerCallIndex) {
                String[] callIndexPaths = Directory.GetDirectories(rootDir);
                foreach (String s in callIndexPaths) {
                    String[] modelPaths = Directory.GetDirectories(s);
                    foreach (String t in modelPaths) {
                        if (oldModelName == Path.GetFileName(t)) {
                            String newModeDir = Path.Combine(Path.GetDirectoryName(t), newModelName);
                            iosoExternalManagement.MoveDirectory(t, newModeDir, true);
                        }
                    }
                }
            } else {
                String[] files = Directory.GetFiles(rootDir, "*", SearchOption.AllDirectories);
                foreach (String fileOld in files) {
                    String relativeFileName = Path.GetFileName(fileOld).Replace(rootDir, "");
                    if (relativeFileName[0] == Path.DirectorySeparatorChar)
                    { relativeFileName = relativeFileName.Substring(1); }
                    if (GetCallIndexFromName(relativeFileName) < 0) continue;
                    String destinationRelPath = DestinationFromRelPath(relativeFileName);
                    if (destinationRelPath.StartsWith(oldModelName,
                        true, Thread.CurrentThread.CurrentCulture)) {
                        String fileNew = Path.Combine(rootDir,
                            relativeFileName.Substring(0, CallIndexFolderNameTemplate.Length + 1) + newModelName
                            + destinationRelPath.Substring(oldModelName.Length));
                        nmPath.FileMove(fileOld, fileNew);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the rename to every parametric study and task folder of the active project;
        /// nothing happens without an active project.
        /// </summary>
        public static void RenameModelSafeFiles(String oldModelName, String newModelName)
        {
            nmProjInfoCls projInfo = nmProjInfoCls.ActiveProject;
            if (projInfo == null) return;
            foreach (nmParametricTask pst in projInfo.ParamStudioTasks) {
                RenameModelSafeFiles(GetRootDirectoryWorkPath(projInfo, pst), oldModelName, newModelName);
            }
            foreach (nmTaskInfo nmti in projInfo.Tasks) {
                RenameModelSafeFiles(GetRootDirectoryWorkPath(projInfo, nmti), oldModelName, newModelName);
            }
        }

        /// <summary>
        /// Runs the layout conversion over every parametric study and task folder of proj, or of
        /// the active project when proj is null.
        /// </summary>
        public static void ReorderSafeFiles(nmProjInfoCls proj = null)
        {
            if (proj == null) proj = nmProjInfoCls.ActiveProject;
            if (proj == null) return;
            foreach (nmParametricTask pst in proj.ParamStudioTasks) {
                ReorderSafeFiles(GetRootDirectoryWorkPath(proj, pst));
            }
            foreach (nmTaskInfo nmti in proj.Tasks) {
                ReorderSafeFiles(GetRootDirectoryWorkPath(proj, nmti));
            }
        }

        /// <summary>
        /// Full path of a file with the given relative destination in a call folder; an empty
        /// callIndexRootPath puts it under the work root. With call folders the result is
        /// callIndexRootPath\relative. In the flat layout (...\T1\00012, "Model\a.txt") gives
        /// ...\T1\00012_Model_a.txt. A rooted folder path is kept by Path.Combine, while a relative
        /// one lands under the active work root. Exceptions yield null.
        /// </summary>
        public static String GetSafeFileDestinationFullPath(String callIndexRootPath, String relativeDestinationFilePath)
        {
            try {
                if (String.IsNullOrEmpty(callIndexRootPath)) {
                    return Path.Combine(GetRootDirectoryWorkPath(), relativeDestinationFilePath);
                }
                if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                    return Path.Combine(GetRootDirectoryWorkPath(callIndexRootPath), relativeDestinationFilePath);
                } else {
                    return Path.Combine(
                        GetRootDirectoryWorkPath(Path.GetDirectoryName(callIndexRootPath)),
                        DirToFileRelativePath(Path.Combine(Path.GetFileName(callIndexRootPath), relativeDestinationFilePath)));
                }
            } catch {
            }
            return null;
        }

        /// <summary>
        /// Copies one call's files from pathOld to pathNew. With call folders the whole folder is
        /// copied. In the flat layout both arguments are treated as call folder paths, and each
        /// file in pathOld's parent named with pathOld's folder name plus '_' is copied into
        /// pathNew's parent with the prefix swapped, so 00003_Model_a.txt becomes
        /// 00007_Model_a.txt.
        /// </summary>
        public static void CopySafeFiles(String pathOld, String pathNew)
        {
            if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                iosoExternalManagement.CopyDirectoryRecursively(pathOld, pathNew);
            } else {
                String modeDirName = Path.GetFileName(pathOld);
                String modeDirNameNew = Path.GetFileName(pathNew);
                String pathOldCallIndex = Path.GetDirectoryName(pathOld);
                String pathNewCallIndex = Path.GetDirectoryName(pathNew);
                if (!Directory.Exists(pathNewCallIndex)) {
                    nmPath.DirectoryCreate(pathNewCallIndex);
                }
                String[] items = Directory.GetFiles(pathOldCallIndex, modeDirName + FileNameDelimiter + "*");
                foreach (String s in items) {
                    String fileName = Path.GetFileName(s);
                    // A file named only the prefix and '_' has nothing after the prefix, so it is
                    // skipped.
                    if (fileName.Length <= modeDirName.Length + 1) {
                        continue;
                    }
                    String newFilePath = Path.Combine(pathNewCallIndex, modeDirNameNew + FileNameDelimiter
                        + fileName.Substring(modeDirName.Length + 1));
                    nmPath.FileCopy(s, newFilePath, true);
                }
            }
        }


        /// <summary>
        /// Files a just computed point's safe files into its call folder under the current task
        /// (when taskCalcIsRunning) or the current parametric study. They come from the temp
        /// subfolder currentPointTmpSafeFilesDir when pOld is null, otherwise from pOld's stored
        /// call folder in its own task or study. IronPython models' safe files are also copied
        /// straight from their Source paths. It returns early when safe-file mode is off, no temp
        /// folder name is given or no model declares safe files.
        /// </summary>
        public static void MoveSafeFilesFolderAfterPointCalculation(nmProjInfoCls projInfo, Boolean taskCalcIsRunning,
                        nmCalcProtocolPoint p, nmCalcProtocolPoint pOld, String currentPointTmpSafeFilesDir, Boolean clearCurrentPointFilesTmpDir = true)
        {
            // не отменять пока в GetRootDirectoryTmpPath есть createIfNeed!!!!
            if (!projInfo.SafeFileModeIsActive) return;
            if (String.IsNullOrEmpty(currentPointTmpSafeFilesDir)) return;

            // Проверяем наличие моделей с сохраняемыми файлами
            Boolean haveSafeFiles = false;
            foreach (nmModelInfo m in projInfo.Models) {
                if (null != m.SafeFiles && m.SafeFiles.Length != 0) {
                    haveSafeFiles = true;
                    break;
                }
            }
            // Нет - сразу выходим
            if (!haveSafeFiles) return;

            #region // OPTIONAL CHECK
            // Проверяем соответствие даннных точки и в основном параметрическом
            // протоколе
            if (!taskCalcIsRunning) {
                // Outside a running task calculation, the point is checked against the parametric
                // protocol: the key of its input values must equal that of entry CallIndex - 1, or
                // the method logs and stops. Any exception here, such as an index outside the
                // protocol, also stops it.
                try {
                    String pointKey = GetUniqNameByInputArr(p.Protocol.InParams);
                    String ppKey = GetUniqNameByInputArr(projInfo.ParamStudioProtocol[p.CallIndex - 1].InParams);
                    if (pointKey != ppKey) {
                        nmProjInfoCls.AddToLogAssertIf("MoveSafeFilesFolderAfterPointCalculation. The values of the input parameters of the calculated point and the corresponding point in the parametric protocol do not match."
                                        + " CallIndex = " + p.CallIndex, true);
                        return;
                    }
                } catch (Exception ex) {
                    nmProjInfoCls.AddToLog("MoveSafeFilesFolderAfterPointCalculation", ex, true);
                    return;

                }
            }
            #endregion // OPTIONAL CHECK

            // A pOld whose TaskRefID is 0 leaves nothing to file.
            if (null != pOld) {
                if (0 == pOld.TaskRefID) return;
            }
            // Получаем текущий объект задачи - источника
            var task = projInfo.Tasks.SelectedTask;
            var pst = projInfo.GetCurrentParametricStudy();
            String taskIdStr = taskCalcIsRunning ? GetTaskSubPath(task) : GetTaskSubPath(pst);
            int pCount = taskCalcIsRunning ? task.CalcProtocol.Count : pst.ParamStudioProtocol.Count;

            // p.CallIndex may not exceed the length of the chosen protocol. The target folder
            // built next is the work root, the task or study sub path, and the call folder of
            // p.Protocol.AltCallIndex when that is non-negative, else of p.CallIndex.
            if (p.CallIndex > pCount) {
                nmProjInfoCls.AddToLogAssertIf("MoveSafeFilesFolderAfterPointCalculation.Invalid point call index: "
                            + p.CallIndex + ".Points count: " + pCount, true);
                return;
            }
            // Определяем целевой каталог
            String currentPointDir = GetRootDirectoryWorkPath(GetRootDirectoryWorkPath(),
                    taskIdStr, p.Protocol.AltCallIndex < 0 ? p.CallIndex : p.Protocol.AltCallIndex);
            // Проверяем необходимость копирования файлов из модели IronPYTHON
            Boolean haveSafeFilesModel = false;
            // IronPython models' safe files are gathered separately. haveSafeFilesModel records
            // whether any other model has safe files, which decides below whether a missing temp
            // folder deserves a log entry.
            List<nmModelSafeFileInfo> iPythonModelSafeFiles = new List<nmModelSafeFileInfo>();
            foreach (nmModelInfo m in projInfo.Models) {
                if (null != m.SafeFiles && m.SafeFiles.Length != 0) {
                    if (m.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel) {
                        iPythonModelSafeFiles.AddRange(m.SafeFiles);
                    } else {
                        haveSafeFilesModel = true;
                    }
                }
            }
            // Each IronPython safe file is copied from its Source to its destination in the target
            // call, after the parent of the target call folder has been created if needed.
            if (0 < iPythonModelSafeFiles.Count) {
                foreach (nmModelSafeFileInfo safeFile in iPythonModelSafeFiles) {
                    String oldFilePath = Path.GetDirectoryName(currentPointDir);
                    if (!Directory.Exists(oldFilePath)) {
                        nmPath.DirectoryCreate(oldFilePath);
                    }
                    String newFilePath = GetSafeFileDestinationFullPath(currentPointDir, safeFile.Destination);
                    nmPath.FileCopy(safeFile.Source, newFilePath, true);
                }
            }
            // Определяем расчетную папку точки
            String pointDir = pOld == null ? GetRootDirectoryTmpPath(currentPointTmpSafeFilesDir)
                : pOld.TaskRefID >= 4294940000u
                    ? GetRootDirectoryWorkPath(projInfo.GetParametricStudy(pOld.TaskRefID, true), pOld.CallIndex)
                    : GetRootDirectoryWorkPath(projInfo.Tasks[pOld.TaskRefID], pOld.CallIndex);
            // pointDir is the source folder. For a new point it is the temp subfolder. For pOld it
            // is the work call folder of either the study found by GetParametricStudy, when
            // TaskRefID is at or above 4294940000, or the task Tasks[TaskRefID]. A missing temp
            // folder ends the method here.
            if (pOld == null && !Directory.Exists(pointDir)) {
                if (haveSafeFilesModel) {
                    nmProjInfoCls.AddToLogAssertIf("MoveSafeFilesFolderAfterPointCalculation. SafeFiles folder for this key not found:\r\n" + pointDir, true);
                }
                return;
            }
            try {
                // An existing target folder is only logged, not cleared, before files are moved or
                // copied onto it.
                if (Directory.Exists(currentPointDir)) {
                    nmProjInfoCls.AddToLogAssertIf("WARNING! MoveSafeFilesFolderAfterPointCalculation. Stored files folder already exists before point computation was finished."
                        + " Maybe this folder is old:\r\n" + currentPointDir, true);
                }
                String currentPointParentDir = Path.GetDirectoryName(currentPointDir);
                if (!Directory.Exists(currentPointParentDir)) {
                    nmPath.DirectoryCreate(currentPointParentDir);
                }
                // Перемещаем папку
                if (pOld == null && clearCurrentPointFilesTmpDir) {
                    // A new point's temp folder is moved whole into place; in the flat layout the
                    // moved call folder is then flattened into the task or study folder straight
                    // away.
                    iosoExternalManagement.MoveDirectory(pointDir, currentPointDir, true);
                    // Переупорядочиваем файлы
                    if (!nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                        ReorderSafeFilesFromCreateFolderPerCallIndex(
                            Path.Combine(GetRootDirectoryWorkPath(), taskIdStr), currentPointDir);
                    }
                } else { // копируем файлы (для оптимизации скорость копирования ненамного медленнее переноса)
                    // Reused points, or calls that keep the temp folder by passing
                    // clearCurrentPointFilesTmpDir false, copy instead so the source stays in
                    // place.
                    CopySafeFiles(pointDir, currentPointDir);
                }
            } catch (Exception ex) {
                nmProjInfoCls.AddToLog("MoveSafeFilesFolderAfterPointCalculation. Cannot rename the folder:\r\n" + pointDir + "\r\nto folder:\r\n" + currentPointDir, ex, true);
            }
        }

        /// <summary>
        /// Resolves a call folder and relative destination to a full path with
        /// GetSafeFileDestinationFullPath and shows that file in Explorer.
        /// </summary>
        public static void ShowSafeFileFolder(String rootDir, String safeFileSingle)
        {
            ShowSafeFileFolder(GetSafeFileDestinationFullPath(rootDir, safeFileSingle));
        }

        public static void ShowSafeFileFolder(String file)
        {
            // Paths containing spaces are quoted so Explorer's "/select," argument, which opens a
            // window with the item selected, receives the whole path.
            if (0 <= file.IndexOf(' '))
                file = "\"" + file + "\"";
            Process.Start("explorer.exe", "/select," + file);
        }


        /// <summary>
        /// Writes the entry as an element, named "file" by default, with id, destination and source
        /// attributes; source goes through nmModelInfo.GetRelativePath. When xndParent is given the
        /// element is also appended to it, and it is returned either way.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, String name = nmModelSafeFileInfo.DefaultXmlName)
        {
            XElement xnd = new XElement(name);
            xnd.Add(new XAttribute("id", this.ID));
            xnd.Add(new XAttribute("destination", this.Destination));
            xnd.Add(new XAttribute("source", nmModelInfo.GetRelativePath(this.Source)));
            if (null != xndParent)
            {
                xndParent.Add(xnd);
            }
            return xnd;
        }

        /// <summary>
        /// Reads the attributes written by ToXml back into this instance, passing each field's
        /// current value as the fallback argument. A non-empty source is turned back into a full
        /// path with nmModelInfo.GetFullPath. Returns this, so the call can follow a constructor.
        /// </summary>
        public nmModelSafeFileInfo FromXml(XElement xnd)
        {
            this.ID = XElementExtension.GetAttributeUInt(xnd, "id", this.ID);
            this.Destination = XElementExtension.GetAttributeString(xnd, "destination", this.Destination);
            this.Source = XElementExtension.GetAttributeString(xnd, "source", this.Source);
            if (!String.IsNullOrEmpty(this.Source))
            {
                this.Source = nmModelInfo.GetFullPath(this.Source);
            }
            return this;
        }

    }
}
