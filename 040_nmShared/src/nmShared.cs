/*
 * Shared utilities for the rest of the program. File and directory operations first run on the
 * given path; on failure they retry with the extended-length prefix from nmLongPathSupport, and if
 * every variant fails they log through SharedLog and rethrow. WinForms extensions find, style and
 * scroll DataGridView rows and cells, and smaller helpers format numbers, convert hex and images,
 * and fill dictionaries. Process-wide state lives in static members: SharedData holds a property
 * bag and a flag, and SharedLog creates its log on first use. ProcessHelper starts a program after
 * clearing a stop-signal file, and stops it by writing that file, then sending close messages,
 * then killing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using nmRegMUIConst;
using Windows7.DesktopIntegration;

namespace nmShared
{
    /// <summary>
    /// Decides how a path may be passed to the file APIs: with the extended-length prefix added,
    /// refused with a warning, or flagged as close to the limit.
    /// </summary>
    public class nmLongPathSupport
    {
        /// <summary>
        /// Classic Windows path limit in characters; CheckAndPrepare enforces it only when the
        /// reported Windows major version is below 10.
        /// </summary>
        public const int MAX_PATH = 260;

        /// <summary>
        /// Turns both slash kinds into the platform separator, then adds the extended-length
        /// prefix. Example: "C:/a/b" becomes \\?\C:\a\b, and \\server\share\f becomes
        /// \\?\UNC\server\share\f with its two leading backslashes dropped.
        /// </summary>
        public static string Prepare(string source_path)
        {
            string path = source_path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
            // A leading double backslash marks a UNC share, which needs the UNC form of the prefix
            // rather than the plain one.
            if (path.StartsWith(@"\\") && !path.StartsWith(@"\\?\"))
                return @"\\?\UNC\" + path.Substring(2);
            return @"\\?\" + path;
        }

        public static string CheckAndPrepare(string source_path)
        {
            // On version 10 or later the prefixed path is returned with no length check, so long
            // paths go through.
            if (GetMajorVersion() >= 10)
                return Prepare(source_path);

            // Below version 10 a path over 260 characters is refused: the user sees a warning and
            // the caller gets PathTooLongException. Shorter paths come back unchanged.
            if (source_path.Length > MAX_PATH)
            {
                // Looks for an owner window for the message box: the active form, else the control
                // behind the process main window handle, else the last open form, else none.
                IWin32Window win = Form.ActiveForm;
                if (win == null)
                {
                    win = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                    if (win == null)
                        win = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1]: null;
                }

                MessageBox.Show(win, nmMUI.nmMUISupport.nmLongPathSupportWrn2, nmMUI.nmMUISupport.nmLongPathSupportWrnCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                throw new PathTooLongException(source_path);
            }
            return source_path;
        }

        /// <summary>
        /// Reads CurrentMajorVersionNumber from the local machine registry and returns 6 when the
        /// key or value is missing or the value does not parse as an integer.
        /// </summary>
        public static int GetMajorVersion()
        {
            string registryLocation = @"SOFTWARE\Wow6432Node\Microsoft\Windows NT\CurrentVersion";
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(registryLocation);
            try
            {
                // A missing key leaves registryKey null, and a missing value makes GetValue return
                // null. Either way this line throws and the catch block supplies the fallback of
                // 6.
                string majorVersion = registryKey.GetValue("CurrentMajorVersionNumber").ToString();
                registryKey.Close();
                int imajorVersion;
                if (Int32.TryParse(majorVersion, out imajorVersion))
                    return imajorVersion;
                else
                    return 6;
            }
            catch
            {
                if (registryKey != null)
                    registryKey.Close();
                return 6;
            }
        }

        /// <summary>
        /// Returns true for paths under 220 characters and false from 220 on, well before MAX_PATH.
        /// For example, 219 characters pass and 220 fail, with a warning shown unless showMessage
        /// is false.
        /// </summary>
        public static bool CheckPath(string source_path, bool showMessage = true)
        {
            if (source_path.Length < 220)
                return true;
            if (showMessage)
            {
                // 1. MessageBox с типом Warning вообще не всплывает 
                // если не определен хендл родительского окна
                // 2. нельзя определить и хендл родительского окна если вызов будет идти 
                // из статического класса
                
                IWin32Window win = Form.ActiveForm;
                // Same owner-window search as in CheckAndPrepare, so the warning gets a parent
                // window.
                if (win == null)
                {
                    win = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                    if (win == null)
                        win = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
                }
                MessageBox.Show(win, nmMUI.nmMUISupport.nmLongPathSupportWrn1, nmMUI.nmMUISupport.nmLongPathSupportWrnCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }
    }
    /// <summary>
    /// Static wrappers over File, Directory and ZipFile calls that retry failing operations with
    /// extended-length paths. The wrappers differ only in the delegate they pass and the name used
    /// in the log entry.
    /// </summary>
    public static class nmPath
    {
        #region Внутренние методы

        /// <summary>
        /// Runs callback on the path as given and, if that throws, once more on the prefixed path.
        /// When both fail, the first exception is logged with callBackName and the path and then
        /// rethrown; the second exception is discarded.
        /// </summary>
        private static void TryAction(string path, Action<string> callback, string callBackName)
        {
            // The prefixed form is built before the first attempt, so a null path fails here,
            // without calling the callback or logging.
            string extPath = nmLongPathSupport.Prepare(path);
            try
            {
                callback(path);
                return;
            }
            catch (Exception e)
            {
                try
                {
                    callback(extPath);
                    return;
                }
                catch
                { }
                SharedLog.AddToLog(string.Format(callBackName + ": path = \"{0}\"", path), e);
                throw e;
            }
        }

        /// <summary>
        /// Two-path variant that tries up to four combinations in this order: both plain, both
        /// prefixed, plain source with prefixed destination, then prefixed source with plain
        /// destination. The first one that does not throw ends the call; if all throw, the first
        /// exception is logged with both paths and rethrown.
        /// </summary>
        private static void TryAction(string src, string dst, Action<string, string> callback, string callBackName)
        {
            string ext_src = nmLongPathSupport.Prepare(src);
            string ext_dst = nmLongPathSupport.Prepare(dst);
            try
            {
                callback(src, dst);
                return;
            }
            catch (Exception e)
            {
                try
                {
                    callback(ext_src, ext_dst);
                    return;
                }
                catch
                { }

                // The mixed combinations cover the case where only one path needs the prefix, for
                // example a short source and a destination over the limit.
                try
                {
                    callback(src, ext_dst);
                    return;
                }
                catch
                { }

                try
                {
                    callback(ext_src, dst);
                    return;
                }
                catch
                { }
                SharedLog.AddToLog(string.Format(callBackName + ": src = \"{0}\"; dst = \"{1}\"", src, dst), e);
                throw e; 
            }            
        }
        #endregion

        #region Методы файла

        public static void FileMove(string src, string dst)
        {
            TryAction(src, dst, File.Move, "FileMove");                       
        }

        public static void FileCopy(string src, string dst)
        {
            TryAction(src, dst, File.Copy, "FileCopy");
        }

        public static void FileCopy(string src, string dst, bool overwrite)
        {
            // The lambda captures overwrite, so every retry uses the same value, and the flag is
            // added to the logged name.
            TryAction(src, dst, (s1, s2) => File.Copy(s1, s2, overwrite), "FileCopy" + (overwrite ? "(overwrite)" : ""));
        }

        #endregion

        #region Методы каталога

        public static void DirectoryCreate(string path)
        {
            TryAction(path, s => Directory.CreateDirectory(s), "DirectoryCreate");
        }

        public static void DirectoryCopyAttributes(string src, string dst)
        {
            // Copies the attribute flags of the source directory onto the destination directory,
            // under the same retry combinations as the other two-path wrappers.
            TryAction(src, dst, (s1, s2) => new DirectoryInfo(s2).Attributes = new DirectoryInfo(s1).Attributes, "DirectoryCopyAttribute");
        }

        public static void DirectoryDelete(string path, bool recursive)
        {
            // Every attempt uses the same recursive value; without it, Directory.Delete fails on a
            // directory that is not empty.
            TryAction(path, s => Directory.Delete(s, recursive), "DirectoryDelete" + (recursive ? "(recursive)" : ""));
        }

        public static void DirectoryMove(string src, string dst)
        {
            // Directory.Move cannot cross volumes, so the volume check comes first. A failed
            // volume lookup also counts as different volumes and ends in the same logged
            // exception, with no move attempted.
            if (VolumeHelper.AreOnSameVolume(src, dst))
                TryAction(src, dst, Directory.Move, "DirectoryMove");
            else
            {
                SharedLog.AddToLog(string.Format("Метод Directory.Move в C# не работает с разными томами. Убедитесь, что тут не символьные ссылки, junction points, сетевые диски, указывающие на разные тома:\r\n{0}\r\n{1}", src, dst));
                throw new Exception(string.Format("The method does not work with different volumes. Make sure that there are no symbolic links, junction points, network drives pointing to different volumes:\r\n{0}\r\n{1}", src, dst));
            }
        }

        public static DirectoryInfo DirectoryInfoNew(string path)
        {
            DirectoryInfo dirInfo = null;
            // The constructor runs inside the retry, so the result may hold the prefixed path when
            // the plain one was rejected. The captured variable receives whichever attempt
            // succeeded.
            TryAction(path, (s) => dirInfo = new DirectoryInfo(s), "DirectoryInfoNew");
            return dirInfo;
        }

        #endregion

        #region Архивация

        public static void ZipFileCreateFromDirectory(string srcDir, string dstFile, CompressionLevel compress, bool includeBaseDirectory)
        {
            // The existing archive is deleted inside the delegate because CreateFromDirectory will
            // not overwrite a file. This way each retry also starts without a leftover destination
            // file.
            TryAction(srcDir, dstFile, (s1, s2) =>
                                        {
                                            if (File.Exists(s2))
                                                File.Delete(s2);
                                            ZipFile.CreateFromDirectory(s1, s2, compress, includeBaseDirectory);
                                        }, "ZipFileCreateFromDirectory");
        }

        public static void ZipFileExtractToDirectory(string srcFile, string dstDir)
        {
            // An existing destination directory is deleted recursively, with its own retry logic,
            // before extraction. The result therefore holds only the archive's contents.
            TryAction(srcFile, dstDir, (s1, s2) =>
            {
                if (Directory.Exists(dstDir))                               
                    DirectoryDelete(dstDir, true);
                ZipFile.ExtractToDirectory(s1, s2);
            }, "ZipFileExtractToDirectory");
        }

        #endregion

        #region Вспомогательные классы

        /// <summary>
        /// Resolves paths to volume names through kernel32, so DirectoryMove can tell whether two
        /// paths share a volume.
        /// </summary>
        public static class VolumeHelper
        {
            /// <summary>
            /// Buffer size in characters passed to both native calls.
            /// </summary>
            public const int MaxPath = 260;

            // Объявления WinAPI функций
            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool GetVolumePathName(string lpszFileName, [Out] StringBuilder lpszVolumePathName, int cchBufferLength);

            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, [Out] StringBuilder lpszVolumeName, int cchBufferLength);
            
            /// <summary>
            /// Turns a path into its volume name. GetVolumePathName gives the mount point that
            /// holds the full path, such as C:\ for C:\data\x, and GetVolumeNameForVolumeMountPoint
            /// maps it to a name of the form \\?\Volume{...}\. A failure in either call becomes an
            /// exception built from the last Win32 error.
            /// </summary>
            public static string GetVolumeGuid(string path)
            {
                StringBuilder volumePathName = new StringBuilder(MaxPath);
                // Получаем путь к тому
                if (!GetVolumePathName(Path.GetFullPath(path), volumePathName, MaxPath))
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());

                StringBuilder volumeName = new StringBuilder(MaxPath);
                // Получаем GUID тома
                if (!GetVolumeNameForVolumeMountPoint(volumePathName.ToString(), volumeName, MaxPath))
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());

                // Trimming the trailing backslash makes both sides of the comparison end the same
                // way.
                return volumeName.ToString().TrimEnd('\\');
            }

            // Функция для проверки, находятся ли два пути на одном томе
            public static bool AreOnSameVolume(string src, string dst)
            {
                // Two paths share a volume only when their volume names match, ignoring case. Two
                // drive letters mounted on one volume therefore compare equal, and any exception
                // yields false.
                try
                {
                    string srcVolume = GetVolumeGuid(src);
                    string dstVolume = GetVolumeGuid(dst);

                    return srcVolume.Equals(dstVolume, StringComparison.OrdinalIgnoreCase);
                }
                catch
                {
                    // Если возникает ошибка при получении информации о томе, то считаем, что тома разные
                    return false;
                }
            }
        }
        #endregion
    }

    public static class StringExtension
    {
        /// <summary>
        /// Replaces each non-overlapping match of oldValue under the given comparison, scanning
        /// left to right. Example with OrdinalIgnoreCase, "aXbx" and "x" to "-": the match at 1
        /// appends "a-" and the search resumes at 2; the match at 3 appends "b-"; the next start,
        /// 4, equals the length, so "a-b-" is returned at once.
        /// </summary>
        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
        {
            if (str == null)
                throw new ArgumentNullException("str");

            // An empty source returns before oldValue is checked, so a null or empty oldValue
            // throws only for non-empty input.
            if (str.Length == 0)
                return str;

            if (oldValue == null)
                throw new ArgumentNullException("oldValue");

            if (oldValue.Length == 0)
                throw new ArgumentException("String cannot be of zero length.");

            var sb = new StringBuilder(str.Length);
            // A null or empty replacement simply removes each match.
            var isNullOrEmpty = string.IsNullOrEmpty(newValue);

            int foundAt;
            int startSearchFromIndex = 0;
            while ((foundAt = str.IndexOf(oldValue, startSearchFromIndex, comparisonType)) != -1)
            {
                var charsUntilReplacment = foundAt - startSearchFromIndex;
                if (charsUntilReplacment != 0)
                    sb.Append(str, startSearchFromIndex, charsUntilReplacment);
                if (!isNullOrEmpty)
                    sb.Append(newValue);

                // Resuming after the whole match keeps matches from overlapping. Replacing "aa"
                // with "b" in "aaa" finds only the first pair and gives "ba".
                startSearchFromIndex = foundAt + oldValue.Length;
                if (startSearchFromIndex == str.Length)
                {
                    //it is at the end of the string, so we are done
                    return sb.ToString();
                }
            }
            //Append the last part (it may be the whole string)
            int charsUntilEndOfStr = str.Length - startSearchFromIndex;
            // Copies the text after the last match, or the whole string when nothing matched.
            sb.Append(str, startSearchFromIndex, charsUntilEndOfStr);

            return sb.ToString();
        }
    }

    public static class DataGridViewExtension
    {
        /// <summary>
        /// Returns the vertical middle of a row in the grid's client coordinates; an invalid index,
        /// a zero-sized grid or any exception gives 0. A row that is not displayed gets an
        /// estimated position, possibly negative or beyond the view, that uses one row's height as
        /// the step for every row in between.
        /// </summary>
        public static int MiddleRowYPosition(this DataGridView dgv, int rowIndex)
        {
            if (rowIndex >= dgv.Rows.Count || rowIndex < 0)
                return 0;

            if (dgv.Width <= 0 || dgv.Height <= 0)
                return 0;

            try
            {
                Rectangle currentRectangle = dgv.GetRowDisplayRectangle(rowIndex, false);
                // A Top of 0 or less is taken to mean the row is not displayed, since
                // GetRowDisplayRectangle returns an empty rectangle for rows outside the visible
                // area.
                if (currentRectangle.Top <= 0)
                {
                    // Несколько хитрее: строка существует в таблице, но но видима, нужно корректно определить ее фиктивную позицию (фиктивную = неотрицательную)
                    // На входе известно, что строка лежит вне видимой области
                    if (dgv.FirstDisplayedScrollingRowIndex == rowIndex) // Спасибо C# - так именно строка позаботился о том, чтобы мы знали, что строка полностью видна. Но только в этом случае!
                        return dgv.Rows[rowIndex].Height / 2;

                    // The first and last displayed indexes are clamped into the row range, so the
                    // row lookups below stay inside the collection.
                    int firstDisplayedIndex = dgv.FirstDisplayedScrollingRowIndex;
                    if (firstDisplayedIndex < 0)
                        firstDisplayedIndex = 0;

                    if (firstDisplayedIndex >= dgv.Rows.Count)
                        firstDisplayedIndex = dgv.Rows.Count - 1;

                    int lastDisplayedIndex = firstDisplayedIndex + (dgv.DisplayedRowCount(true) - 1);
                    if (lastDisplayedIndex < 0)
                        lastDisplayedIndex = 0;

                    if (lastDisplayedIndex >= dgv.Rows.Count)
                        lastDisplayedIndex = dgv.Rows.Count - 1;

                    int firstDisplayedTop = dgv.GetRowDisplayRectangle(firstDisplayedIndex, false).Top;
                    // The height plus divider of the first displayed row is the step used for
                    // every row outside the view.
                    int dRecordHeight = dgv.Rows[firstDisplayedIndex].Height + dgv.Rows[firstDisplayedIndex].DividerHeight;
                    // Example for a row above the view: first displayed row 10 with top 25, row 7
                    // and step 22 give 25 - 3*22 + 11 = -30, which lies above the client area.
                    if (rowIndex < firstDisplayedIndex)
                    {
                        // Строка выше - нужно подняться вверх, без точного знака что там за высота. Но начало первой измеряем. Ее верхушка - граница.
                        return firstDisplayedTop - (firstDisplayedIndex - rowIndex) * dRecordHeight + dRecordHeight / 2;
                    }
                    // Идем вниз. Граница - первая видимая строчка снизу, но ниже границы. Особый случай - нет ниже.
                    int lastBottom = dgv.GetRowDisplayRectangle(lastDisplayedIndex, false).Bottom;
                    // If the last counted row has an empty rectangle, for example because it is
                    // not displayed, the bottom of the row before it is used instead.
                    if (lastBottom == 0)
                        lastBottom = dgv.GetRowDisplayRectangle(lastDisplayedIndex - 1, false).Bottom;

                    // Example for a row below the view: last displayed row 20 ending at 300, row
                    // 23 and step 22 give 300 + 3*22 + 11 = 377.
                    return lastBottom + (rowIndex - lastDisplayedIndex) * dRecordHeight + dRecordHeight / 2;
                }
                return currentRectangle.Top + (currentRectangle.Height / 2);
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// DoubleBuffered is not public on the grid, so it is set to true through reflection.
        /// </summary>
        public static void SetDoubleBuffered(this DataGridView dgv)
        {
            // Чтобы убрать мерцание при прокрутке
            dgv.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv, true, null);
        }

        /// <summary>
        /// Resolves the font a cell draws with: its own style font, else its row's default style
        /// font, else the grid's default style font, else the grid font. A negative RowIndex falls
        /// back to the last row, and with no rows the row step is skipped.
        /// </summary>
        public static Font CellFont(this DataGridView grid, DataGridViewCell cell)
        {
            int dRow = cell.RowIndex < 0 ? grid.Rows.Count - 1 : cell.RowIndex;
            if (cell.Style == null || cell.Style.Font == null)
                return (dRow > -1 && grid.Rows[dRow].DefaultCellStyle.Font != null ? grid.Rows[dRow].DefaultCellStyle.Font :
                       (grid.DefaultCellStyle.Font != null ? grid.DefaultCellStyle.Font : grid.Font));
            return cell.Style.Font;
        }

        /// <summary>
        /// Same fallback chain, but the cell must belong to a grid and have a valid row index,
        /// because both are used directly.
        /// </summary>
        public static Font CellFont(this DataGridViewCell cell)
        {
            if (cell.Style == null || cell.Style.Font == null)
                return (cell.DataGridView.Rows[cell.RowIndex].DefaultCellStyle.Font != null ? cell.DataGridView.Rows[cell.RowIndex].DefaultCellStyle.Font :
                       (cell.DataGridView.DefaultCellStyle.Font != null ? cell.DataGridView.DefaultCellStyle.Font : cell.DataGridView.Font));
            return cell.Style.Font;
        }

        /// <summary>
        /// Only a null style falls back to the row default. A style whose ForeColor is unset
        /// returns Color.Empty as it is.
        /// </summary>
        public static Color CellForeColor(this DataGridViewCell cell)
        {
            if (cell.Style == null)
                return cell.DataGridView.Rows[cell.RowIndex].DefaultCellStyle.ForeColor;
            return cell.Style.ForeColor;
        }

        public static Color CellBackColor(this DataGridViewCell cell)
        {
            if (cell.Style == null)
                return cell.DataGridView.Rows[cell.RowIndex].DefaultCellStyle.BackColor;
            return cell.Style.BackColor;
        }

        /// <summary>
        /// Column variant: the column's default style when present, else the grid's default style.
        /// </summary>
        public static Color CellForeColor(this DataGridViewColumn col)
        {
            if (col.DefaultCellStyle != null)
                return col.DefaultCellStyle.ForeColor;
            return col.DataGridView.DefaultCellStyle.ForeColor;
        }

        public static Color CellBackColor(this DataGridViewColumn col)
        {
            if (col.DefaultCellStyle != null)
                return col.DefaultCellStyle.BackColor;
            return col.DataGridView.DefaultCellStyle.BackColor;
        }

        /// <summary>
        /// Row height for a font is its line height plus 2 pixels, so a font with Height 13 gives
        /// 15.
        /// </summary>
        public static int DefaultRowHeight(Font font)
        {
            return font.Height + 2;
        }

        public static int DefaultRowHeight(this DataGridViewCell cell)
        {
            return DefaultRowHeight(CellFont(cell));
        }

        /// <summary>
        /// Scrolls a cell into view and can make it the current cell; out-of-range indexes return
        /// without doing anything.
        /// </summary>
        public static void EnsureCellVisible(this DataGridView dataGridView, int rowIndex, int columnIndex, bool setCurrentCell = false)
        {
            if (rowIndex < 0 || rowIndex >= dataGridView.Rows.Count || columnIndex < 0 || columnIndex >= dataGridView.Columns.Count)
                return;

            DataGridViewCell cell = dataGridView.Rows[rowIndex].Cells[columnIndex];

            Rectangle cellRectangle = dataGridView.GetCellDisplayRectangle(columnIndex, rowIndex, false);
            Rectangle visibleArea = dataGridView.DisplayRectangle;

            // Scrolling happens only when the cell's display rectangle is not fully inside the
            // grid's display rectangle. The row then becomes the first displayed row and, if its
            // column is visible, the column becomes the first displayed column.
            if (!visibleArea.Contains(cellRectangle))
            {
                dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;

                // Setting FirstDisplayedScrollingColumnIndex to a hidden column throws, hence the
                // visibility check.
                if (dataGridView.Columns[columnIndex].Visible)
                    dataGridView.FirstDisplayedScrollingColumnIndex = columnIndex;
            }

            // The current cell changes only when it differs from the target and both the row and
            // the column are visible, because a hidden cell cannot become current.
            if (setCurrentCell &&
                dataGridView.CurrentCell != cell &&
                dataGridView.Rows[rowIndex].Visible &&
                dataGridView.Columns[columnIndex].Visible)
            {
                dataGridView.CurrentCell = cell;
            }
        }

    }

    public class iosoImages
    {
        /// <summary>
        /// Writes each image in the list twice, as .ico and .png, into SavedImagesFromLists under
        /// the application base directory, named prefix_index. Existing files with those names are
        /// replaced.
        /// </summary>
        public static void SaveImagesFromList(string namePrefix, ImageList imageList)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SavedImagesFromLists");
            string iconDir = Path.Combine(dir, "ico");
            string pngDir = Path.Combine(dir, "png");
            // Folders are created through nmPath, so long-path retries and logging apply to them.
            if (!Directory.Exists(iconDir))
                nmPath.DirectoryCreate(iconDir);
            if (!Directory.Exists(pngDir))
                nmPath.DirectoryCreate(pngDir);

            for (int i = 0; i < imageList.Images.Count; i++)
            {
                Image img = imageList.Images[i];
                img.Save(Path.Combine(iconDir, namePrefix + "_" + i.ToString() + ".ico"), System.Drawing.Imaging.ImageFormat.Icon);
                img.Save(Path.Combine(pngDir, namePrefix + "_" + i.ToString() + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Encodes an image as Base64 in its own raw format. In-memory bitmaps, whose raw format
        /// has no encoder, are saved as PNG instead.
        /// </summary>
        public static string ImageToBase64(System.Drawing.Image image)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                image.Save(ms, image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid ? System.Drawing.Imaging.ImageFormat.Png : image.RawFormat);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }


    public class CalcStatusHelper
    {
        /// <summary>
        /// Maps a run status to its localised text; a status without a case gives an empty string.
        /// </summary>
        public static string GetStrStatus(nmModelModeStatus cmCurStatus)
        {
            switch (cmCurStatus)
            {
                case nmModelModeStatus.mcmRunning:
                    return nmMUI.nmMUISupport.SolvaTraGetStrStatusRunning;

                case nmModelModeStatus.mcmWaiting:
                    return nmMUI.nmMUISupport.SolvaTraGetStrStatusWaiting;

                case nmModelModeStatus.mcmShutdown:
                    return nmMUI.nmMUISupport.SolvaTraGetStrStatusShutdown;

                case nmModelModeStatus.mcmResultsCopy:
                    return nmMUI.nmMUISupport.SolvaTraGetStrStatusResultsCopy;
            }
            return "";
        }

        // чтобы не менять множество кодов, сделал так: DetectColor - по статусу для модели, сам
        // метод static, иначе - нельзя

        public static Color DetectColor(nmModelModeStatus calcMode)
        {
            // Maps the same statuses to list colours; any other value gives black.
            switch (calcMode)
            {
                case nmModelModeStatus.mcmRunning:
                    return nmMUI.nmMUISupport.clrStatusListViewColorRunningForModel;
                case nmModelModeStatus.mcmShutdown:
                    return nmMUI.nmMUISupport.clrStatusListViewColorFinishedForModel;
                case nmModelModeStatus.mcmWaiting:
                    return nmMUI.nmMUISupport.clrStatusListViewColorWaitingForModel;
                case nmModelModeStatus.mcmResultsCopy:
                    return nmMUI.nmMUISupport.clrStatusListViewColorResultsCopyForModel;
            }
            return Color.Black;
        }
    }

    /// <summary>
    /// Process-wide state kept in static members: a property bag keyed by the Property_ names, and
    /// the ReadOnlyApp flag.
    /// </summary>
    public static class SharedData
    {
        public static readonly string Property_PlmType = "PlmType"; // "Simulation" "КАРКАС" "КИМ" "PDM"
        public static readonly string Property_PlmPath = "PlmPath"; // "D:/Project/Solver3.jaws"
        public static readonly string Property_PlmRetPath = "PlmRetPath"; // "D:/Project/Solver3.jaws/BD/Current/Solver3_1.ret"
        public static readonly string Property_PlmOpmxPath = "PlmOpmxPath"; // "D:/Project/Solver3.jaws/BD/Current/Solver3_1.opmx"

        /// <summary>
        /// Entries stay for the life of the process unless removed. IsPlm depends only on whether
        /// the PlmPath key exists, not on its value.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, object> Properties = new System.Collections.Generic.Dictionary<string, object>();
        public static bool IsPlm => Properties.ContainsKey(Property_PlmPath);

        /// <summary>
        /// Because it is static, it is called as SharedData.ToString() and does not replace
        /// object.ToString. The output is an IsPlm line followed by one "key: value" line per
        /// entry, in the dictionary's enumeration order; a null value prints as an empty tail.
        /// </summary>
        public static string ToString()
        {
            var result = new System.Text.StringBuilder();

            result.AppendLine("IsPlm: " + IsPlm);

            foreach (var kv in Properties) result.AppendLine(kv.Key + ": " + kv.Value);

            return result.ToString();
        }

        public static bool ReadOnlyApp = false;
    }

    /// <summary>
    /// One log shared by this library, created lazily with the Shared log file name and replaceable
    /// through the Log setter.
    /// </summary>
    public static class SharedLog
    {
        private static iosoLog.nmLog _log;

        public static iosoLog.nmLog Log
        {
            get
            {
                // The log is created on first read; assigning null makes the next read create a
                // fresh one.
                if (_log == null)
                    return _log = new iosoLog.nmLog(nmSharedConst.nmLogFileName.Shared, false, true);
                return _log;
            }
            set { _log = value; }
        }

        public static bool LogIsLocked
        {
            get { return Log.Locked; }
            set { Log.Locked = value; }
        }

        public static void ClearLog()
        {
            Log.Clear();
        }

        /// <summary>
        /// assert is passed through to the log and defaults to true.
        /// </summary>
        public static void AddToLog(string sStr, Exception e, bool assert = true)
        {
            Log.Add(sStr, e, assert);
        }

        public static void AddToLogAssertIf(string sStr, bool assert)
        {
            Log.Add(sStr, assert);
        }

        public static void AddToLog(string sStr)
        {
            // The cast selects the Add overload whose second parameter takes a string, since a
            // bare null could match more than one overload.
            Log.Add(sStr, (string)null);
        }

        public static void AddToLogAssert(string sStr)
        {
            AddToLogAssertIf(sStr, true);
        }
    }

    public static class nmFormatHelper
    {
        /// <summary>
        /// Picks decimal places from the magnitude. Whole numbers get 0; other values get fewer
        /// places the larger they are, from 0 above 10000 up to 9 at 0.0001 or less. Example:
        /// 12.345 is over 10 and gets 3, and 0.05 is over 0.01 and gets 6.
        /// </summary>
        private static int GetFormatedValue(double dTestValue)
        {
            // Comparing the value with its truncation detects whole numbers, so 5.0 and -3.0 get
            // no decimals.
            if (dTestValue == ((int)dTestValue))
                return 0;
            dTestValue = Math.Abs(dTestValue);
            if (dTestValue > 10000)   return 0;
            if (dTestValue > 1000)    return 1;
            if (dTestValue > 100)     return 2;
            if (dTestValue > 10)      return 3;
            if (dTestValue > 1)       return 4;
            if (dTestValue > 0.1)     return 5;
            if (dTestValue > 0.01)    return 6;
            if (dTestValue > 0.001)   return 7;
            if (dTestValue > 0.0001)  return 8;
            return 9;
        }

        /// <summary>
        /// Formats with the lesser of the magnitude-based places and the digits requested in a
        /// format such as "F2". Example: for 3.14159 with "F2", magnitude gives 4 and the request
        /// gives 2, so the result is "3.14"; 5.0 with "F3" prints "5".
        /// </summary>
        public static string GetFormatedValue(this double dTestValue, string format)
        {
            if (format == null)
                return "";
            // double.MaxValue is treated as no value and prints as empty, as does a null format.
            if (dTestValue == double.MaxValue)
                return "";
            int nAccuracy = GetFormatedValue(dTestValue);
            if (string.IsNullOrEmpty(format))
                return dTestValue.ToString("F" + nAccuracy);
            // Everything after the first character must parse as an integer, so a one-letter
            // format such as "N" makes int.Parse throw.
            int nWant = int.Parse(format.Substring(1, format.Length - 1));
            string fmt = "F" + Math.Min(nAccuracy, nWant);
            // ToString uses the current culture, so the decimal separator follows it.
            return dTestValue.ToString(fmt);
        }
    }

    public static class RichTextBoxExtension
    {
        /// <summary>
        /// Converts the control's RTF into a WPF FlowDocument by loading it into a range that spans
        /// the new, empty document. Any character outside ASCII in the RTF string becomes '?' on
        /// its way into the stream.
        /// </summary>
        public static System.Windows.Documents.FlowDocument GetFlowDocument(this RichTextBox rtfField)
        {
            var doc = new System.Windows.Documents.FlowDocument();
            var range = new System.Windows.Documents.TextRange(doc.ContentStart, doc.ContentEnd);
            using (var stream = new System.IO.MemoryStream(Encoding.ASCII.GetBytes(rtfField.Rtf)))
                range.Load(stream, DataFormats.Rtf);
            return doc;
        }
    }

    public static class DictionaryExtension
    { 
        /// <summary>
        /// Insert or overwrite: a new key is added, and an existing key gets the new value.
        /// </summary>
        public static void SetValue<TKey, TValue>(this Dictionary<TKey, TValue> table, TKey key, TValue val)
        {
            if (!table.ContainsKey(key))
                table.Add(key, val);
            else
                table[key] = val;
        }

        /// <summary>
        /// Appends to the list stored under key, creating an empty list the first time the key is
        /// used; duplicate values are kept.
        /// </summary>
        public static void SetDetailValue<TKey, TValue>(this Dictionary<TKey, List<TValue>> table, TKey key, TValue val)
        {
            if (!table.ContainsKey(key))
                table.Add(key, new List<TValue>());
            table[key].Add(val);
        }
    }

    public static class IntegerExtentions
    {
        /// <summary>
        /// Low 16 bits as an unsigned value from 0 to 65535; 0x00030002 gives 2.
        /// </summary>
        public static int LowWord(this int number)
        {
            return number & 0xffff;
        }

        public static int HighWord(this int number)
        {
            // Arithmetic shift: 0x00030002 gives 3, but a negative number stays negative, so -1
            // gives -1 while LowWord gives 65535.
            return number >> 16;
        }
    }

    public static class ControlExtentions
    {
        /// <summary>
        /// BeginInvoke queues the focus change on the parent's UI thread, so it runs after the
        /// current message has been handled. The parent needs a created handle for BeginInvoke to
        /// work.
        /// </summary>
        public static void DelayedFocus(this Control parent, Control focusChild)
        {
            // Delayed, т.к. боимся, что без этого фокус некорректно забирается из модального диалога
            parent.BeginInvoke(new Action(
                delegate
                {
                    // These checks run when the queued call executes, because the child may have
                    // been hidden or disposed in the meantime.
                    if (focusChild.CanFocus /* Видимое */ && !focusChild.IsDisposed)
                        focusChild.Focus();
                }
                ));
        }
    }

    public class HexConvertor
    {
        /// <summary>
        /// Two lowercase hex digits per byte: {0x0A, 0xFF} gives "0aff". Null gives null, and an
        /// empty array gives an empty string.
        /// </summary>
        public static string ToString(byte[] arr)
        {
            if (arr == null)
                return null;
            var sb = new StringBuilder(arr.Length * 2);
            foreach (byte ch in arr)
            {
                sb.AppendFormat("{0:x2}", ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses consecutive digit pairs in base 16, in either case: "0aFF" gives {10, 255}, and
        /// null gives null.
        /// </summary>
        public static byte[] ToByteArray(string hex)
        {
            if (hex == null)
                return null;
            int size = hex.Length;
            // convert to byte array
            var bytes = new byte[size / 2];
            for (int index = 0; index < size; index += 2)
            {
                bytes[index / 2] = Convert.ToByte(hex.Substring(index, 2), 16);
            }
            return bytes;
        }
    }


    /// <summary>
    /// Starts and stops external programs that watch for a stop.sgn signal file next to them.
    /// </summary>
    public static class ProcessHelper
    {
        public const string StopFileName = "stop.sgn";

        /// <summary>
        /// Deletes any stop.sgn left in the working directory and in the executable's directory, so
        /// the new process does not see an old stop request, then starts it. A failed deletion is
        /// logged and does not prevent the start; the result is that of Process.Start.
        /// </summary>
        public static bool StartProcessGracefully(Process process)
        {
            // Missing input is logged with an assertion and reported as false, and nothing is
            // started.
            if (process == null || process.StartInfo == null)
            {
                nmShared.SharedLog.AddToLogAssert("ProcessHelper.StartProcessGracefully. Входной параметр не инициализирован.");
                return false;
            }

            string workingDirectory = process.StartInfo.WorkingDirectory;

            // Файл "сигнализатор" для корректного завершения запускаемой программы
            // При создании файла сбрасываем флаг
            try
            {
                if (!string.IsNullOrEmpty(workingDirectory))
                {
                    string file = Path.Combine(workingDirectory, StopFileName);
                    if (File.Exists(file))
                        File.Delete(file);
                }
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("StartProcessGracefully", e, true);
            }

            try
            {
                // The executable's directory comes from its full path, so a relative FileName is
                // resolved against the current directory.
                string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(process.StartInfo.FileName)), StopFileName);
                if (File.Exists(file))
                    File.Delete(file);
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("ProcessHelper.StartProcessGracefully2", e, true);
            }
            return process.Start();
        }


        #region Закрытие GUI

        #region Объявление методов WINAPI

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SendNotifyMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        
        private const uint WM_CLOSE = 0x0010;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool EnumWindows(EnumWindowsProc enumFunc, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processId);
        #endregion

        /// <summary>
        /// Walks every top-level window and sends WM_CLOSE to those owned by processId.
        /// SendNotifyMessage does not wait for another thread's window to handle the message, and
        /// returning true keeps the enumeration going.
        /// </summary>
        private static void CloseAllWindows(int processId)
        {
            EnumWindows((hWnd, lParam) =>
            {
                int windowProcessId;
                GetWindowThreadProcessId(hWnd, out windowProcessId);
                if (windowProcessId == processId)
                    SendNotifyMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);

                return true;
            }, IntPtr.Zero);
        }

        // Closes the process gracefully, ensuring all associated windows are closed.
        // If the graceful close fails, the method will terminate the process.
        // Note that this logic is specific to Windows-native applications and may not apply to others.

        public static bool StopProcessGracefully(Process process, int timeoutMilliseconds = 1000)
        {
            // HasExited throws for a process that was never started; that case is logged and
            // treated as already stopped.
            try
            {
                if (process == null || process.HasExited)
                    return true;
            }
            catch
            {
                SharedLog.AddToLog("StopProcessGracefully. Попытка остановить процесс, который ни разу не запускали.");
                return true;
            }
            // Stopping runs in stages: the stop file, then CloseMainWindow, then WM_CLOSE to all
            // the process's windows, then Kill, and each stage waits up to timeoutMilliseconds.
            // True means the process exited during one of the first three stages; false means Kill
            // was reached, whatever Kill did. With the default 1000 ms, the call can take about 4
            // seconds.
            bool closeWindowsSuccessfully = false;
            bool exitProcessEndedSuccessfully = true;
            string workingDirectory = process.StartInfo.WorkingDirectory;
            try
            {
                // The stop file goes to the working directory, or to the executable's directory
                // when the working directory is empty or missing. If neither exists, the first
                // wait is skipped; an existing stop file is left as it is.
                if (string.IsNullOrEmpty(workingDirectory) || !Directory.Exists(workingDirectory))
                    workingDirectory = Path.GetDirectoryName(Path.GetFullPath(process.StartInfo.FileName));

                if (string.IsNullOrEmpty(workingDirectory) || !Directory.Exists(workingDirectory))
                    exitProcessEndedSuccessfully = false;
                else
                {
                    string file = Path.Combine(workingDirectory, StopFileName);
                    if (!File.Exists(file))
                        File.WriteAllText(file, "STOP from IOSO");
                }
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("ProcessHelper.StopProcessGracefully", e, true);
            }

            // If writing the file threw, the flag is still true, so the wait still happens.
            if (exitProcessEndedSuccessfully && process.WaitForExit(timeoutMilliseconds))
                return true;

            try
            {
                // CloseMainWindow is tried only when a main window exists. Otherwise the next wait
                // is skipped and all of the process's windows get WM_CLOSE directly.
                if (process.MainWindowHandle != IntPtr.Zero)
                    closeWindowsSuccessfully = process.CloseMainWindow();
            }
            catch (InvalidOperationException e)
            {
                SharedLog.AddToLog("ProcessHelper.StopProcessGracefully. InvalidOperationException", e);
            }
            catch (Win32Exception e)
			{
			    SharedLog.AddToLog("ProcessHelper.StopProcessGracefully. InvalidOperationException", e);
            }

            if (closeWindowsSuccessfully && process.WaitForExit(timeoutMilliseconds))
                return true;

            // Reached when closing the main window was not tried, was not accepted, or did not end
            // the process in time.
            CloseAllWindows(process.Id);

            bool result = process.WaitForExit(timeoutMilliseconds);
            if (!result)
            {
                TerminateProcessIfRequired(process, timeoutMilliseconds);
            }
            return result;
        }

        /// <summary>
        /// Kills a process that is still running and waits once more; any exception, such as the
        /// process exiting in between, is ignored.
        /// </summary>
        private static void TerminateProcessIfRequired(Process process, int timeout)
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(timeout);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
