using System;
using System.IO;
using System.Linq;

namespace nmShared
{
    /// <summary>
    /// Where the files that belong to a project lie. They are kept in the project's folder
    /// "&lt;name&gt;.files" beside the project file (projects before internal version 37 kept them in the
    /// project's own folder: isOldCurrentBasePath). The files of a calculation lie in its "tmp"
    /// sub-folder, or in the temporary folder of the user when the project is opened read-only.
    /// </summary>
    public class iosoPath
    {
        public static bool isOldCurrentBasePath;

        static bool _readonlyMode;

        public static void SetReadonlyMode(bool readonlyMode)
        {
            _readonlyMode = readonlyMode;
        }

        static string Name(string projFilePath)
        {
            return Path.GetFileNameWithoutExtension(projFilePath);
        }

        /// <summary>The folder of the files that belong to the project.</summary>
        public static string CorrectBasePath(string projFilePath)
        {
            string dir = Path.GetDirectoryName(projFilePath);
            return isOldCurrentBasePath ? dir : Path.Combine(dir, Name(projFilePath) + ".files");
        }

        public static string GetBackupFilePath(string projFilePath)
        {
            return Path.Combine(CorrectBasePath(projFilePath), Name(projFilePath) + ".bak");
        }

        public static string GetAutosaveFilePath(string projFilePath)
        {
            return Path.Combine(CorrectBasePath(projFilePath), Name(projFilePath) + ".autosave");
        }

        public static string GetParetoFilePath(string projFilePath)
        {
            return Path.Combine(CorrectBasePath(projFilePath), Name(projFilePath) + ".pareto");
        }

        public static string GetSafeFilesRootDirectoryStoredPath(string projFilePath)
        {
            return Path.Combine(CorrectBasePath(projFilePath), "SafeFiles");
        }

        public static string GetCalcTmpRootDir(string projFilePath)
        {
            if (_readonlyMode)
                return Path.Combine(Path.GetTempPath(), "IOSO", Name(projFilePath) + "_" + ((uint)Path.GetFullPath(projFilePath).ToLowerInvariant().GetHashCode()).ToString("X8"), "tmp");
            return Path.Combine(CorrectBasePath(projFilePath), "tmp");
        }

        public static string GetSafeFilesRootDirectoryWorkPath(string projFilePath)
        {
            return Path.Combine(GetCalcTmpRootDir(projFilePath), "SafeFiles");
        }

        public static string GetCalcCachePath(string projFilePath)
        {
            return Path.Combine(GetCalcTmpRootDir(projFilePath), "Cache");
        }

        public static string GetRootDirectoryTmpPath(string rootDirectory, bool createIfNeed)
        {
            string path = Path.Combine(rootDirectory, "tmp");
            if (createIfNeed && !Directory.Exists(path))
                nmPath.DirectoryCreate(path);
            return path;
        }

        /// <summary>The folder where a packed project (.opmx) is put together.</summary>
        public static string GetOpmxTmpDir()
        {
            return Path.Combine(Path.GetTempPath(), "IOSO", "opmx_" + System.Diagnostics.Process.GetCurrentProcess().Id);
        }

        public static string GetOpmxSafeFilesRootDir(string opmxTmpDir)
        {
            return Path.Combine(opmxTmpDir, "SafeFiles");
        }

        public static string GetOpmxReportsRootDir(string opmxTmpDir)
        {
            return Path.Combine(opmxTmpDir, "Reports");
        }

        /// <summary>path as seen from baseDir ("..\b\c.txt"); a path on another drive stays full.</summary>
        public static string GetRelativePath(string baseDir, string path)
        {
            if (string.IsNullOrEmpty(baseDir) || string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
                return path;
            var baseUri = new Uri(Path.GetFullPath(baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar);
            var uri = new Uri(Path.GetFullPath(path));
            if (baseUri.Scheme != uri.Scheme || !string.Equals(baseUri.Host, uri.Host, StringComparison.OrdinalIgnoreCase)
                || (baseUri.IsFile && !string.Equals(Path.GetPathRoot(baseDir), Path.GetPathRoot(path), StringComparison.OrdinalIgnoreCase)))
                return path;
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(uri).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        public static string GetFullPath(string baseDir, string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || string.IsNullOrEmpty(baseDir))
                return path;
            return Path.GetFullPath(Path.Combine(baseDir, path));
        }

        /// <summary>The size in bytes of the files of a folder and its sub-folders that match filter.</summary>
        public static long FolderSize(string path, string filter)
        {
            if (!Directory.Exists(path))
                return 0;
            return Directory.GetFiles(path, filter, SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
        }
    }

    /// <summary>The same paths, reached under the lornetro name.</summary>
    public class lornetroPath : iosoPath
    {
    }
}
