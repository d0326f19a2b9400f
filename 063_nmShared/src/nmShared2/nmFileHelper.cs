using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using nmMUI;
using nmSharedConst;
using nmWinControls;
using nmShared;

namespace nmShared2 {
   public class nmFileHelper {
      #region Methods

      /// <summary>
      /// Проверить на существование. Если файл есть, то спросить, надо ли перезаписывать
      /// </summary>
      /// <returns>true - можно продолжать; ложь - выбрал не перезаписывать</returns>
      /// <param name="fileName">имя файла с полным путем</param>
      /// <remarks>
      /// нужна для того, чтобы можно было выбрать имя a.gre, а была выбрана существующая a_2.gre. Тогда можно будет перезаписать
      /// </remarks>
      public static bool CheckFileExistsAndPrompOverWrite(Control owner, string fileName) {
         if (new FileInfo(fileName).Exists) {
            if (DialogResult.Yes != nmMessageBox.Show(owner, string.Format(nmMUISupport.nmGraphPainterCtlFileText, fileName), nmMUISupport.nmGraphPainterCtlFileCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
               return false;
            }
         }
         return true;
      }

      public static bool DeleteFile(string sFileName) {
         string sMsg = "";

         // The counter counts attempts, not real milliseconds. Each locked attempt waits about 1
         // ms, so 500 failures give up after roughly half a second plus the time the attempts
         // take.
         long lngUnlockTimeout = 500; // 500 ms - был случай, когда не получилось удалить, потмоу что это видал файл-менеджер
         while (lngUnlockTimeout > 0) {
            try {
               if (File.Exists(sFileName)) File.Delete(sFileName);
            } catch (IOException e) {
               // Это нормальная ситуация при попытки удаления занятого файла - тогда поработаем еще немножко и еще раз попробуем
               sMsg = e.Message;
               // Only IOException (a locked file) is retried. Any other error is shown to the user
               // at once and ends the method.
               nmThreadHlpr.WaitMSec(1, true);
               lngUnlockTimeout--;
               continue;
            } catch (Exception e) {
               // Эту ошибку будем выводить на экран
               nmMessageBox.Show(Form.ActiveForm, string.Format(nmMUISupport.csErrMsg_FileHelper_DeleteFile_Unknown, sFileName, e.Message), nmMUISupport.csErrCaption_FileHelper_DeleteFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return false;
            }
            // The loop is left on the first attempt that throws nothing, including when the file
            // is already gone.
            break;
         }
         // The counter reaches zero only when every attempt failed with IOException. The last
         // error message is then shown.
         if (lngUnlockTimeout == 0) {
            nmMessageBox.Show(Form.ActiveForm, string.Format(nmMUISupport.csErrMsg_FileHelper_DeleteFile_UnlockTimeout, sFileName, sMsg), nmMUISupport.csErrCaption_FileHelper_DeleteFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
         }
         return true;
      }

      public static Encoding GetEncoding(nmFileEncoding nmfe) {
         switch (nmfe) {
            case nmFileEncoding.nmFileEncDefault:
               return Encoding.Default;
            case nmFileEncoding.nmFileEncDos:
               return Encoding.GetEncoding(866);
            case nmFileEncoding.nmFileEncUnicode:
               return Encoding.Unicode;
            case nmFileEncoding.nmFileEncUtf8:
               return Encoding.UTF8;
         }
         // An enum value with no case asserts and then falls back to the system default encoding.
         Trace.Assert(false, "Неизвестный тип кодировки в методе nmFileHelper::GetEncoding.");
         return Encoding.Default;
      }

      /// <summary>
      /// .NET strings are UTF-16, so the text is encoded as Unicode and then converted to the
      /// target encoding. When the target is Unicode itself, the conversion is skipped.
      /// </summary>
      public static byte[] StringToByteArray(string sText, nmFileEncoding enuEncoding) {
         Encoding enc = Encoding.Unicode;
         Encoding decEnc = GetEncoding(enuEncoding);
         if (enc == decEnc) {
            return decEnc.GetBytes(sText);
         } else {
            return Encoding.Convert(enc, decEnc, enc.GetBytes(sText));
         }
      }

      public static string StringFromByteArray(byte[] arr, nmFileEncoding enuEncoding) {
         // A null or empty array gives an empty string, not null.
         if (arr == null || arr.Length == 0) return "";
         Encoding enc = GetEncoding(enuEncoding);
         Encoding decEnc = Encoding.Unicode;
         if (enc == decEnc) {
            return decEnc.GetString(arr);
         } else {
            return decEnc.GetString(Encoding.Convert(enc, decEnc, arr));
         }
      }

      public static string RemoveInvalidFilePathCharacters(string filename, string replaceChar = "_") {
         // File-name and path invalid characters are joined into one regex character class. Each
         // match becomes replaceChar, so "a:b?.txt" turns into "a_b_.txt".
         string regexSearch = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
         Regex r = new Regex(string.Format("[{0}]", Regex.Escape(regexSearch)));
         return r.Replace(filename, replaceChar);
      }

      public static HashSet<string> SplitDlgFilesFilter(string dlgFilter) {
         // *************************************************************
         // В диалогах используется много разных фильтров для файлов.
         // Они все, чтобы этот алгоритм для них работал, должны иметь вид:
         // A2 mif элекведомости (all.mif;items.mif;*.mif)|all.mif;items.mif;*.mif
         //
         // Этот метод выделяет окончания файлов из части в скобках и возвращает их набором:
         // all.mif, items.mif, *.mif
         //
         string[] sTemp = dlgFilter.Split("()".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
         // Index 1 is the text inside the first pair of parentheses. A filter without parentheses
         // has too few parts and throws here.
         return SplitFileExtensionsFilter(sTemp[1]);
      }

      public static HashSet<string> SplitFileExtensionsFilter(string extensions) {
         string[] sTemp = extensions.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
         // A list with nothing but separators gives null rather than an empty set.
         if (sTemp.Length == 0) return null;
         HashSet<string> ret = new HashSet<string>();
         foreach (string ext in sTemp) {
            try {
               // Spaces, tabs and quotes are stripped, so "\"*.mif\"" and " *.mif" both become
               // *.mif. HashSet.Add ignores duplicates.
               ret.Add(ext.Replace(" ", "").Replace("\t", "").Replace("\"", "").Replace("'", ""));
            } catch { }
         }
         return ret;
      }

      /// <summary>
      /// Проверят массивы по именам файлов в основных папках. Равны они или нет
      /// </summary>
      /// <param name="root1">имя первой основной папки</param>
      /// <param name="root2">имя второй основной папки</param>
      /// <param name="files1">первый массив</param>
      /// <param name="files2">второй массив</param>
      /// <param name="ignoreCase">игнорировать ли регистр букв в имени файла</param>
      /// <returns>истина - файлы равны, ложь - разные файлы</returns>
      public static bool FilesIsEqual(string root1, string root2, string[] files1, string[] files2, bool ignoreCase = true) {
         // Если оба не определены - вернем истину, если только один из них - вернем ложь
         if (files1 == null && files2 == null) return true;
         // Both arrays are known to be non-null after this line.
         if ((files1 == null && files2 != null) || (files1 != null && files2 == null)) return false;

         // Если количество файлов разное - вернем ложь
         if (files1.Length != files2.Length) return false;

         // Если имена файлов сильно разные - вернем ложь
         for (int i = 0; i < files1.Length; i++) {
            // Files are compared pairwise by position, so both arrays must be in the same order.
            // Each path must start with its root, or Substring throws when the path is shorter.
            if (string.Compare(files1[i].Substring(root1.Length), files2[i].Substring(root2.Length), ignoreCase) != 0) return false;
         }

         // Если даты записи в файлы разные - вернем ложь
         for (int i = 0; i < files1.Length; i++) {
            // На всякий случай, а вдруг файла не существует - вернем истину
            if (!File.Exists(files1[i]) || !File.Exists(files2[i])) return true;

            // Paths still compare equal by name at this point, so only last write times are left
            // to check.
            DateTime lstfile1WriteDT = File.GetLastWriteTime(files1[i]);
            DateTime lstfile2WriteDT = File.GetLastWriteTime(files2[i]);
            if (lstfile1WriteDT != lstfile2WriteDT) return false;
         }
         return true;
      }
      #endregion Methods
   }
}
