using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using nmProjInfo;

namespace nmProjSettings
{
    /// <summary>
    /// What the CAD integration editors (SolidWorks, NX, KOMPAS-3D, Connection API) keep in a
    /// model: the geometry files a model exports (its output data files, found by local path) and
    /// the files it saves after a calculation (its safe files: source path on the node, destination
    /// in the project).
    /// </summary>
    public static class IntegratorSafeFileHelper
    {
        /// <summary>The output data file of mi whose local path is path (case-insensitive); null when none or path is empty.</summary>
        public static nmDataFileInfo FindGeometryFile(nmModelInfo mi, string path)
        {
            if (mi == null || string.IsNullOrEmpty(path)) return null;
            foreach (nmDataFileInfo dfi in mi.OutFiles)
                if (string.Equals(dfi.LocalPath, path, StringComparison.OrdinalIgnoreCase)) return dfi;
            return null;
        }

        public static nmModelSafeFileInfo FindSafeFile(nmModelInfo mi, string source)
        {
            if (mi == null || mi.SafeFiles == null || string.IsNullOrEmpty(source)) return null;
            return mi.SafeFiles.FirstOrDefault(s => string.Equals(s.Source, source, StringComparison.OrdinalIgnoreCase));
        }

        public static void RemoveSafeFile(nmModelInfo mi, nmModelSafeFileInfo safeFile)
        {
            if (mi == null || mi.SafeFiles == null || safeFile == null) return;
            mi.SafeFiles = mi.SafeFiles.Where(s => s != safeFile).ToArray();
        }

        /// <summary>
        /// Keeps the safe file source → destination in mi when bSave, else drops it. The entry of
        /// the previous source (prevSource) is replaced; an empty source only drops it.
        /// </summary>
        public static void UpdateSafeFile(nmModelInfo mi, bool bSave, string source, string destination, string prevSource = null)
        {
            if (mi == null) return;
            if (mi.SafeFiles == null) mi.SafeFiles = new nmModelSafeFileInfo[0];
            nmModelSafeFileInfo prev = FindSafeFile(mi, string.IsNullOrEmpty(prevSource) ? source : prevSource) ?? FindSafeFile(mi, source);
            if (!bSave || string.IsNullOrEmpty(source))
            {
                RemoveSafeFile(mi, prev);
                return;
            }
            if (prev != null)
            {
                prev.Source = source;
                prev.Destination = destination;
                return;
            }
            uint id = nmProjInfoCls.ActiveProject == null ? 0 : (uint)nmProjInfoCls.ActiveProject.IdNew();
            mi.SafeFiles = mi.SafeFiles.Concat(new[] { new nmModelSafeFileInfo(id, source, destination) }).ToArray();
        }

        /// <summary>
        /// Removes (through removeDataFile) the geometry output files of the previous export
        /// settings that the new settings no longer write: the paths (string fields named
        /// *FilePath) of prevParams that are not paths of newParams. checkChange is asked once
        /// before the first removal; a refusal keeps the files. Afterwards prevParams holds newParams.
        /// </summary>
        public static void RemoveGeometryFilesIfNeed<T>(nmModelInfo mi, ref T newParams, ref T prevParams,
            DoRemoveDataFileDelegate removeDataFile, Func<bool, bool> checkChange, bool bAsk = true)
        {
            List<string> newPaths = FilePaths(newParams);
            bool asked = false;
            foreach (string path in FilePaths(prevParams))
            {
                if (newPaths.Contains(path, StringComparer.OrdinalIgnoreCase)) continue;
                nmDataFileInfo dfi = FindGeometryFile(mi, path);
                if (dfi == null) continue;
                if (!asked && bAsk && checkChange != null && !checkChange(true)) return;
                asked = true;
                removeDataFile(mi, dfi, false);
            }
            prevParams = newParams;
        }

        private static List<string> FilePaths(object o)
        {
            List<string> paths = new List<string>();
            if (o == null) return paths;
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(string) && f.Name.EndsWith("FilePath", StringComparison.Ordinal))
                {
                    string v = (string)f.GetValue(o);
                    if (!string.IsNullOrEmpty(v)) paths.Add(v);
                }
            return paths;
        }
    }
}
