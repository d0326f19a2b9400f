/*
 * Bridges file-based data exchange and Excel. It reads in.dat and in_outparams.dat from the
 * startup folder, opens the listed workbooks and add-ins through COM, writes input values into
 * cells, runs the listed macros, reads the output cells back and writes out.dat. Each step returns
 * an empty string on success or an error text, and the first error text goes to ErrorExit, which
 * closes the workbooks, quits Excel, writes err.dat and exits. Load picks the mode from the
 * command line: /iosorunforuser shows Excel to the user, /RFC polls for new input files on a
 * background thread, and no switch runs a single pass and then closes. _ExcelFiles and _excelApp
 * are shared with the polling thread, and Closing joins that thread before releasing them.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Microsoft.Office.Interop.Excel;
using nmProjSettings;

namespace RendaRia
{
	/// <summary>
	/// Summary description for frmRendaRia.
	/// </summary>
  public class frmRendaRia : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;
    private System.Windows.Forms.Button pbClose;
    private System.Windows.Forms.Label label1;

    public frmRendaRia()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Holds the workbooks and parameters of the current run. An empty list marks the first
		/// iteration in LoadInOutDatFiles, and ErrorExit, CloseOpenedExcelWorkBoks and Closing set
		/// it to null.
		/// </summary>
		private nmExcelFiles _ExcelFiles = new nmExcelFiles();

		/// <summary>
		/// Every exchange file sits next to the executable: in.dat and in_outparams.dat are read,
		/// out.dat is written, and err.dat receives the error text.
		/// </summary>
		private string _sInDatFilePath  = System.Windows.Forms.Application.StartupPath + @"\in.dat";
    private string _sOutDatFilePath = System.Windows.Forms.Application.StartupPath + @"\out.dat";
    private string _sOutParamsDatFilePath = System.Windows.Forms.Application.StartupPath + @"\in_outparams.dat";
    private string _sErrFilePath    = System.Windows.Forms.Application.StartupPath + @"\err.dat";
    /// <summary>
    /// Load compares this switch case-insensitively to select the interactive mode.
    /// </summary>
    private string _lornetroRunForUserKey = "/iosorunforuser";
    private Microsoft.Office.Interop.Excel.Application _excelApp = null;
    private bool _lornetroRunForUser = false;
    private bool _lornetroRunForFirstCall = false;
    /// <summary>
    /// The Closing handler sets this flag, and the polling loop checks it between passes to stop.
    /// </summary>
    private bool _bStartClose = false;
    private lornetroMutex _mutex = null;
    /// <summary>
    /// Runs the /RFC polling loop, and Closing joins it before Excel is torn down.
    /// </summary>
    private Thread _mRunForFirstCallThread = null;
     
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRendaRia));
      this.pbClose = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // pbClose
      // 
      this.pbClose.Location = new System.Drawing.Point(91, 36);
      this.pbClose.Name = "pbClose";
      this.pbClose.Size = new System.Drawing.Size(86, 38);
      this.pbClose.TabIndex = 0;
      this.pbClose.Text = "Close";
      this.pbClose.UseVisualStyleBackColor = true;
      this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(197, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "LORNETRO Microsoft Excel integration module";
      // 
      // frmRendaRia
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(263, 86);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pbClose);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmRendaRia";
      this.Text = "RendaRia";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmRendaRia_Closing);
      this.Load += new System.EventHandler(this.frmRendaRia_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
		{
      //избавляемся от зависимости, связанной с региональными настройками Windows, которые влияют
      //на сам формат передачи данных(выгрузка/загрузка). В качестве разделителя целой и дробной
      //части числа вместо системного (могут быть заданы разные варианты - точка или запятая)
      //дальше везде используется точка
      CultureInfo ci = (CultureInfo)(Thread.CurrentThread.CurrentCulture.Clone());
      // Only the decimal separator is forced to a point; the other culture settings come from the
      // system. This applies to the UI thread only, so the polling thread gets its own copy in
      // frmRendaRia_Load.
      ci.NumberFormat.NumberDecimalSeparator = ".";
      Thread.CurrentThread.CurrentCulture = ci;
      System.Windows.Forms.Application.Run(new frmRendaRia());
    }

    /// <summary>
    /// Reads both input files as whole strings in the system ANSI code page. On the first call,
    /// when the list is empty, it builds _ExcelFiles and opens its workbooks. On later calls it
    /// parses a fresh object; if that object matches the current one, only the new input values are
    /// copied, so the workbooks stay open across iterations. Otherwise it closes the old workbooks,
    /// adopts the new object and opens its files. It returns "" on success or an error text.
    /// </summary>
    private string LoadInOutDatFiles()
    	{
        string sInDat    = "";
        string sInOutDat = "";
        try
        {
           using (StreamReader objReader = new StreamReader(_sInDatFilePath, System.Text.Encoding.Default))
           {
             sInDat = objReader.ReadToEnd();
             objReader.Close();
           }
        }
        catch
        	{
          // Any read failure, including a missing file, returns an error text naming the path
          // instead of throwing.
          return "Ошибка при попытке считать файл входных данных: " + _sInDatFilePath;
        	}
        try
        {
          using (StreamReader objReader = new StreamReader(_sOutParamsDatFilePath, System.Text.Encoding.Default))
          {
            sInOutDat = objReader.ReadToEnd();
            objReader.Close();
          }
        }
        catch
        {
          return "Ошибка при попытке считать файл выходных данных: " + _sOutParamsDatFilePath;
        }
        if (_ExcelFiles.Count() <= 0)//первая итерация для пересчитываемого проекта
        {
          try
          {
            _ExcelFiles.CreateFromDatFiles(sInDat, sInOutDat);
          }
          catch
          {
            return "Ошибка при разборе файлов данных первой итерации";
          }
          // Workbooks are opened here only on the first pass or when the structure changes, never
          // for a plain value update.
          string sResult = LoadWorkBooks();
          if (sResult != "") return sResult;
        }
        else//последующие итерации для пересчитываемого проекта
        {
          nmExcelFiles InExcelFilesObj = new nmExcelFiles();
          try
          {
            InExcelFilesObj.CreateFromDatFiles(sInDat, sInOutDat);
            // When the parsed structure matches, only the input values are copied, so the
            // workbooks and Excel state from the previous pass are kept.
            if (_ExcelFiles.IsCompatibleExcelFilesObject(ref InExcelFilesObj))
            {
              _ExcelFiles.UpdateInputParamValuesFromExcelFilesObj(ref InExcelFilesObj);
            }
            else//File lists and addins are incompatible with previous iteration.
            {
              // The old workbooks must be closed before _ExcelFiles is replaced, because once it
              // is replaced their WorkBook references can no longer be reached.
              CloseOpenedExcelWorkBoks();
              _ExcelFiles = InExcelFilesObj;
              string sResult = LoadWorkBooks();
              if (sResult != "") return sResult;
            }
          }
          catch (System.Exception err)
          {
            return "Ошибка при разборе файлов данных последующих итераций. Сообщение от Excel: " + err.Message + "\r\n" + err.StackTrace;
          }
        }
      return "";
    	}

    /// <summary>
    /// Does a linear, case-sensitive exact match of sName against the list, whose entries must all
    /// be strings or the cast throws. An empty list gives false.
    /// </summary>
    private bool StringPresentInAL(System.Collections.ArrayList alActivatedAddIns, string sName)
    {
      for (int na = 0; na < alActivatedAddIns.Count; na++)
      {
        string sAddName = (string)alActivatedAddIns[na];
        if (sName == sAddName)
        {
          return true;
        }
      }
      return false;
    }

    private string ManualLoadAddIns(string sAddInName)
    {
      // Add-in files are looked up only in Excel's startup folder, by joining that folder path and
      // the add-in name with a backslash.
      string sFullAddinFileName = _excelApp.StartupPath + @"\" + sAddInName;
      if (!File.Exists(sFullAddinFileName))
      {
        return "Режим принудительной загрузки надстройки. Ошибка: файл " + sFullAddinFileName + " не найден";
      }
      try
      {
        AddIns xlAddIns = _excelApp.AddIns;
        // The false argument is CopyFile, so the add-in file is registered where it is and not
        // copied.
        AddIn xlAddIn = xlAddIns.Add(sFullAddinFileName, false);
        // Setting Installed to false and then true unloads and reloads the add-in, so it becomes
        // active in this Excel session even if it was already marked installed.
        xlAddIn.Installed = false;
        xlAddIn.Installed = true;
        ComRoute.ReleaseComObject(xlAddIn);
        ComRoute.ReleaseComObject(xlAddIns);
      }
      catch (System.Exception err)
      {
        return "Режим принудительной загрузки надстройки. Ошибка: " + err.Message;
      }
      return "";
    }

    /// <summary>
    /// Opens each listed workbook in turn in the shared Excel instance and makes sure its add-ins
    /// are active. It first reinstalls any matching add-in that Excel already lists, then loads the
    /// remaining ones from the startup folder. It stops at the first workbook that fails to open or
    /// has add-ins that could not be loaded, and leaves the earlier workbooks open for ErrorExit to
    /// close.
    /// </summary>
    private string LoadWorkBooks()
    {
      if (_ExcelFiles.Count() <= 0)
      {
        return "Не заданы Excel файлы ";
      }
      for (int na = 0; na < _ExcelFiles.Count(); na++)
      {
        nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
        try
        {
          file.WorkBook = _excelApp.Workbooks.Open(file.PathToFile, 
            file.UpdateLinks ? 3 : 0,//Для обновления ссылок на внешние источники следует задавать  3
            Type.Missing, Type.Missing, Type.Missing, Type.Missing, 
            Type.Missing, Type.Missing, Type.Missing, Type.Missing, 
            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
            Type.Missing);

          AddIns xlAddIns = _excelApp.AddIns;
          int iCount = xlAddIns.Count;
          System.Collections.ArrayList alActivatedAddIns = new System.Collections.ArrayList();
          // Excel's AddIns collection is 1-based, so i runs from 1 to Count inclusive.
          for (int i = 1; i <= iCount; i++)
          {
            AddIns xlAddIns1 = _excelApp.AddIns;
            AddIn xlAddIn = xlAddIns1[i];
            // Add-ins matched by name are reinstalled and recorded, so the loop below does not
            // load them from file a second time.
            if (file.AddIns.IsAddPresent(xlAddIn.Name))
            {
              xlAddIn.Installed = false;
              xlAddIn.Installed = true;
              alActivatedAddIns.Add(xlAddIn.Name);
            }
            ComRoute.ReleaseComObject(xlAddIn);
            xlAddIn = null;
            ComRoute.ReleaseComObject(xlAddIns1);
          }
          ComRoute.ReleaseComObject(xlAddIns);
          xlAddIns = null;
          string sResult = "";
          // Add-ins not matched above are loaded from file, and their error texts are collected
          // with a leading space instead of stopping at the first one.
          for (int i = 0; i < file.AddIns.Count(); i++)
          {
            string sAddInName = file.AddIns.GetExcelAddInByIndex(i);
            if (!StringPresentInAL(alActivatedAddIns, sAddInName))//надстройка не была загружена автоматически
            {
              string sErr = ManualLoadAddIns(sAddInName);
              if (sErr.Length > 0)
              {
                sResult += " " + sErr;//восполнение возможного сбоя автоматической загрузки
              }
            }
          }
          if (sResult.Length > 0)
          {
            return "Следующие надстройки не были загружены (файл: " + file.PathToFile + ") : " + sResult;
          }
        }
        catch (System.Exception err)
        {
          return "Ошибка при попытке открыть workbook: " + file.PathToFile + 
                 "\r\nСообщение о ошибке со стороны Excel: " + err.Message + "\r\n" + err.StackTrace;
        }
      }
      return "";
    }

    /// <summary>
    /// Turns a text matrix into a 2-D array for Range.Value2, with '#' separating rows and ';'
    /// separating cells. Blank rows are dropped, short rows are padded with null, and each trimmed
    /// cell becomes a double when it parses under the invariant culture, otherwise a string. For
    /// example, "1;2.5#x#" gives 2 rows and 2 columns: {1.0, 2.5} and {"x", null}.
    /// </summary>
    public static object[,] ParseToArray(string raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
        {
            // Blank input still yields a 1x1 array, so the caller's resize always gets a size of
            // at least one cell.
            return new object[,] { { string.Empty } };
        }

        // 1. Разбиваем по '#' на строки, убираем пустые
        var rowStrings = raw
            .Split(new[] { '#' }, StringSplitOptions.None)
            .Where(s => !string.IsNullOrWhiteSpace(s))
            .ToList();

        if (rowStrings.Count == 0)
        {
            return new object[,] { { string.Empty } };
        }

        // 2. Разбираем строки на токены по ';'
        var lines = new List<string[]>();
        int maxCols = 0;

        foreach (string rowStr in rowStrings)
        {
            string[] tokens = rowStr.Split(new[] { ';' }, StringSplitOptions.None);
            lines.Add(tokens);

            if (tokens.Length > maxCols)
            {
                maxCols = tokens.Length;
            }
        }

        int rows = lines.Count;
        int cols = maxCols;

        var result = new object[rows, cols];

        // 3. Заполняем массив с приведением типов
        for (int r = 0; r < rows; r++)
        {
            string[] lineTokens = lines[r];

            for (int c = 0; c < cols; c++)
            {
                string token = c < lineTokens.Length
                    ? lineTokens[c].Trim()
                    : string.Empty;

                if (token.Length == 0)
                {
                    // Пусто — кладём null
                    result[r, c] = null;
                    continue;
                }

                // Пробуем как double (с точкой как разделителем)
                double dValue;
                // AllowThousands with the invariant culture reads a comma as a group separator, so
                // "1,000" becomes 1000.0 and not a string.
                if (double.TryParse(
                        token,
                        NumberStyles.Float | NumberStyles.AllowThousands | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
                        CultureInfo.InvariantCulture,
                        out dValue))
                {
                    result[r, c] = dValue;
                }
                else
                {
                    // Иначе строка
                    result[r, c] = token;
                }
            }
        }

        return result;
    }

    private string SetInParams()
    {
      try
      {
        for (int na = 0; na < _ExcelFiles.Count(); na++)
        {
          nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
          Sheets objSheets = file.WorkBook.Worksheets;
          for (int i = 0; i < file.InParams.Count(); i++)
          {
            nmExcelParam prm = file.InParams.GetParamByIndex(i);
            Worksheet objSheet = (Worksheet)(objSheets[prm.SheetName]);
            // Доработка для записи вектора в Excel
            string sValueToStore = Convert.ToString(prm.ParamDefaultVal);
            // Convert.ToString of null gives an empty string, so a null value takes the scalar
            // branch.
            if (sValueToStore.StartsWith("Array:") == true)
            {
              sValueToStore = sValueToStore.Replace("Array:", "");
              Range rgTopLeft   = null;
              Range rsResizedTL = null;
              try
              {
                objSheet = (Worksheet)(objSheets[prm.SheetName]);
                object[,] arr = ParseToArray(Convert.ToString(sValueToStore));
                int iRows = arr.GetLength(0);   // число строк в матрице
                int iCols = arr.GetLength(1);   // число столбцов в матрице
                // задаём адрес верхней левой ячейки
                rgTopLeft = objSheet.Range[prm.Address];
                // расширяем диапазон на число строк и столбцов матрицы
                rsResizedTL = rgTopLeft.Resize[iRows, iCols];
                // Value2 takes the whole object[,] in one assignment, and the range was resized to
                // exactly the array's dimensions.
                rsResizedTL.Value2 = arr;
              }
              catch (System.Exception err)
              {
                return "Ошибка при попытке записать массив в excel workbook: " + err.Message + "\r\n" + err.StackTrace;
              }
              finally
              {
                // The finally block releases both range wrappers whether or not the write
                // succeeded, before any error text is returned.
                if (rsResizedTL != null)
                {
                  ComRoute.ReleaseComObject(rsResizedTL);
                  rsResizedTL = null;
                }

                if (rgTopLeft != null)
                {
                  ComRoute.ReleaseComObject(rgTopLeft);
                  rgTopLeft = null;
                }
              }
            }
            else
            {
              try
              {
                Range objRange = objSheet.Range[prm.Address];
                objRange.Value2 = Convert.ToDouble(prm.ParamDefaultVal);
                ComRoute.ReleaseComObject(objRange);
              }
              catch
              {
                Range objRange  = objSheet.Range[prm.Address];
                objRange.Value2 = prm.ParamDefaultVal;
                ComRoute.ReleaseComObject(objRange);
              }
            }
            ComRoute.ReleaseComObject(objSheet);
            objSheet = null;
          }
          ComRoute.ReleaseComObject(objSheets);
          objSheets = null;
        }
      }
      catch (System.Exception err)
      {
        return "Ошибка при попытке записать входные параметры в excel workbook: " + err.Message + "\r\n" + err.StackTrace;
      }
      return "";
    }

    /// <summary>
    /// Runs each file's macros in the listed order. Each name is qualified with the quoted workbook
    /// file name, so macro Calc in C:\d\a b.xlsm becomes 'a b.xlsm'!Calc and resolves in that
    /// workbook even when several are open. The workbook is activated first. The 30 Type.Missing
    /// values fill Run's optional argument slots.
    /// </summary>
    private string RunMacroes()
    {
      for (int na = 0; na < _ExcelFiles.Count(); na++)
      {
        nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
        for (int i = 0; i < file.Macroes.Count(); i++)
        {
          string sMacroName = "'" + Path.GetFileName(file.PathToFile) + "'!" + file.Macroes.GetExcelMacroByIndex(i);
          try
          {
            file.WorkBook.Activate();
            _excelApp.Run(sMacroName,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                          Type.Missing, Type.Missing);
          }
          catch
          {
            return "Ошибка при попытке запустить макрос " + sMacroName;
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Reads each output parameter's cell back into ParamDefaultVal, the same field SetInParams
    /// writes from, which now holds Excel's result.
    /// </summary>
    private string GetOutParams()
    {
      try
      {
        for (int na = 0; na < _ExcelFiles.Count(); na++)
        {
          nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
          Sheets objSheets = file.WorkBook.Worksheets;
          for (int i = 0; i < file.OutParams.Count(); i++)
          {
            nmExcelParam prm = file.OutParams.GetParamByIndex(i);
            Worksheet objSheet = (Worksheet)(objSheets[prm.SheetName]);
            Range objRange = objSheet.Range[prm.Address];
            // Value2 returns numbers as double and dates as serial numbers, not DateTime.
            prm.ParamDefaultVal = objRange.Value2;
            ComRoute.ReleaseComObject(objRange);
            objRange = null;
            ComRoute.ReleaseComObject(objSheet);
          }
          ComRoute.ReleaseComObject(objSheets);
          objSheets = null;
        }
      }
      catch
      {
        return "Ошибка при попытке считать выходные параметры из excel workbook";
      }

      return "";
    }

    /// <summary>
    /// Serialises _ExcelFiles through GetInOutFile and writes the result to out.dat in the system
    /// ANSI code page. FileMode.Create replaces any earlier file, and FileShare.None keeps other
    /// readers out while it is written.
    /// </summary>
    private string SaveOutFile()
    {
      try
      {
        string sInOutFile = _ExcelFiles.GetInOutFile();
        using (FileStream fs = 
                     File.Open(_sOutDatFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
          using (StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.Default))
          {
            writer.Write(sInOutFile);
            writer.Close();
          }
          fs.Close();
        }
      }
      catch
      {
        return "Ошибка при попытке записать файл выходных данных " + _sOutDatFilePath;
      }

      return "";
    }

    /// <summary>
    /// Overwrites err.dat with the message. It has no try block, so a failed write reaches the
    /// caller.
    /// </summary>
    public void WriteErrMsg(string sErrMsg)
    {
      using (StreamWriter writer = new StreamWriter(_sErrFilePath, false, System.Text.Encoding.Default))
      {
        writer.WriteLine(sErrMsg);
        writer.Close();
      }
    }

    /// <summary>
    /// Returns true only when the file exists and can be opened exclusively for reading and
    /// writing, so a file still held open by another process counts as not ready. Otherwise it
    /// pauses for iTimeOut ms and returns false, which paces callers that poll in a loop.
    /// </summary>
    private bool WaitFile(string sCheckedFile, long iTimeOut)
    {
      if (!File.Exists(sCheckedFile))
      {
        nmThreadHlpr.WaitMSec(iTimeOut);
        return false;
      }
      FileMode fileMode = FileMode.Open;
      FileAccess fileAccess = FileAccess.ReadWrite;
      FileShare fileShare = FileShare.None;
      try
      {
        using (FileStream fs =
               File.Open(sCheckedFile, fileMode, fileAccess, fileShare))
        {
          fs.Close();
        }
        return true;
      }
      catch (System.Exception)
      {
        nmThreadHlpr.WaitMSec(iTimeOut);
        return false;
      }
    }

    /// <summary>
    /// The order matters: inputs must be in the cells before the macros run, outputs are read only
    /// after the macros, and out.dat is written last, so it is produced only after a full
    /// successful pass.
    /// </summary>
    private string RunIteration()
    {
      string sWBResult = "";
      sWBResult = SetInParams();
      if (sWBResult != "") return sWBResult;
      sWBResult = RunMacroes();
      if (sWBResult != "") return sWBResult;
      sWBResult = GetOutParams();
      if (sWBResult != "") return sWBResult;
      sWBResult = SaveOutFile();
      if (sWBResult != "") return sWBResult;
      return "";
    }

    /// <summary>
    /// Single-shot mode: it loads and runs once, then closes the form, and the Closing handler
    /// saves and closes the workbooks and quits Excel. File.Delete does not throw when err.dat is
    /// absent.
    /// </summary>
    private void RunForEachCallMode()
    {
      File.Delete(_sErrFilePath);
      string sResult = "";
      sResult = LoadInOutDatFiles();
      if (sResult != "")
      {
        ErrorExit(sResult);
        return;
      }
      sResult = RunIteration();
      if (sResult != "")
      {
        ErrorExit(sResult);
        return;
      }
      Close();
    }

    /// <summary>
    /// Returns 0 when either input file is absent or still locked, after a single 50 ms pause
    /// because || skips the second check once the first fails. It returns -1 after a load error
    /// that ErrorExit has already handled, and 1 when the model is loaded and ready for an
    /// iteration.
    /// </summary>
    private int InitModel()
    {
      if (!WaitFile(_sInDatFilePath, 50) || !WaitFile(_sOutParamsDatFilePath, 50))
      {
        return 0;
      }
      // err.dat is cleared only once new input files are ready, so the previous error stays in
      // place while polling waits.
      File.Delete(_sErrFilePath);
      string sResult = "";
      sResult = LoadInOutDatFiles();
      if (sResult != "")
      {
        ErrorExit(sResult);
        return -1;
      }
      return 1;
    }

    /// <summary>
    /// Runs the /RFC polling loop on the background thread. Each pass that finds both input files
    /// loads them, then deletes them so the next InitModel returns 0 until new files arrive. It
    /// then runs an iteration and forces a full collection. The loop ends when Closing sets
    /// _bStartClose or after an error.
    /// </summary>
    private void RunForFirstCallMode()
    {
      while (!_bStartClose)
      {
        int iInitStatus = InitModel();
        if (iInitStatus == -1) return;
        if (iInitStatus == 1)
        {
          File.Delete(_sInDatFilePath);
          File.Delete(_sOutParamsDatFilePath);
          string sResult = RunIteration();
          if (sResult != "")
          {
            ErrorExit(sResult);
            return;
          }
          GC.GetTotalMemory(true); //Здесь ОБЯЗАТЕЛЬНО сначала ПОЛНАЯ(!!!)(на своих ошибках НАУЧИЛИСЬ), затем полная но только Gen2
          GC.Collect();            //сборка мусора ознакомиться с GC и ограничениями garbage collector-а
          GC.WaitForPendingFinalizers();
          GC.Collect();
        }//if (iInitStatus == 1)
      }//while (!_bStartClose)
    }

    /// <summary>
    /// Checks that Excel can be reached, starts a hidden Excel instance and selects the mode from
    /// the command-line switches. The interactive and batch modes run on the UI thread, while /RFC
    /// hands its work to a background thread.
    /// </summary>
    private void frmRendaRia_Load(object sender, System.EventArgs e)
    {
      if (_bStartClose) return;
      if (_mutex != null)
      {
        _mutex = new lornetroMutex();
        _mutex.Lock();
      }
      // No Excel instance exists yet on this path, so only the lock is released before exiting.
      if (!nmExcelHelper.CheckExcelInstallation())
      {
        WriteErrMsg("Ошибка при попытке обращения к Excel. Возможно, не установлен Microsoft Office.");
        if (_mutex != null && _mutex.isLocked) _mutex.Unlock();
        System.Windows.Forms.Application.Exit();
        return;
      }
      STARTUPINFO sUPINFO = new STARTUPINFO();
      try
      {
        sUPINFO.cb = Marshal.SizeOf(sUPINFO);
      }
      catch (System.Exception)
      {
      }
      string[] sArgs = Environment.GetCommandLineArgs();
      try
      {
        // ApplicationClass starts a new Excel process through COM, and that process stays hidden
        // unless the interactive mode shows it.
        _excelApp = new ApplicationClass();
        _excelApp.Visible = false;
        _excelApp.DisplayAlerts = true;
      }
      catch
      {
        ErrorExit("Ошибка при попытке обращения к Excel. Возможно, не установлен Microsoft Office.");
        return;
      }
      // Every argument is checked, including the program path at index 0. If both switches are
      // given, the interactive mode wins because it is tested first below.
      if (sArgs != null && sArgs.Length > 0)
      {
        for (int i = 0; i < sArgs.Length; i++)
        {
          if (String.Compare(sArgs[i], _lornetroRunForUserKey, true) == 0)
          {
            _lornetroRunForUser = true;
          }
          else if (String.Compare(sArgs[i], "/RFC", true) == 0)
          {
            _lornetroRunForFirstCall = true;
          }
        }
      }
      if (_lornetroRunForUser)
      {
        this.Visible = false;
        _excelApp.Visible = true;
        int processResult = 0;
        // processResult stays 0 while the input files are missing or locked, and InitModel's own
        // 50 ms pause paces this loop. The loop also stops once Excel is no longer visible.
        while (processResult == 0 && _excelApp != null && _excelApp.Visible)
        {
          processResult = InitModel();
        }
        if (1 == processResult)
        {
          // After a successful load, the UI thread sleeps in 100 ms steps until the user hides
          // Excel, then exits.
          while (_excelApp.Visible) //Wait until hidden
          {
            Thread.Sleep(100);
          }
        }
        if (_mutex != null && _mutex.isLocked) _mutex.Unlock();
        System.Windows.Forms.Application.Exit();
      }
      else if (_lornetroRunForFirstCall)
      {
        _mRunForFirstCallThread = new Thread(RunForFirstCallMode);
        CultureInfo ci = (CultureInfo)(Thread.CurrentThread.CurrentCulture.Clone());
        ci.NumberFormat.NumberDecimalSeparator = ".";
        _mRunForFirstCallThread.CurrentCulture = ci;
        _mRunForFirstCallThread.Start();
      }
      else
      {
        RunForEachCallMode();
      }
    }

    //Закрывает опенедные workbook-и по заранее заданномуу списку "объекта" _ExcelFiles.
    //Производит сборку мусора
    //Останавливает Excel процесс
    //Записывает сообщение в файл ошибок
    //Выходит
    private void ErrorExit(string sErrMsg)
    {
      //Закрывает опенедные workbook-и по заранее заданномуу списку
      for (int na = 0; na < _ExcelFiles.Count(); na++)
      {
        nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
        if (file != null && file.WorkBook != null)
        {
          // Failures to close or release are ignored, so one broken workbook does not stop the
          // rest of the cleanup.
          try
          {
            file.WorkBook.Close(false, Type.Missing, Type.Missing);
            ComRoute.ReleaseComObject(file.WorkBook);
          }
          catch (System.Exception)
          {
          }
          file.WorkBook = null;
          file          = null;
        }//if (file != null && file.WorkBook != null)
      }//for (int na = 0; na < _ExcelFiles.Count(); na++)
      _ExcelFiles = null;
      //Производит сборку мусора
      GC.GetTotalMemory(true);
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      // Excel is quit only after every workbook has been closed without saving.
      if (_excelApp != null)
      {
        try
        {
          _excelApp.Quit();
          _excelApp.DisplayAlerts = true;
          ComRoute.ReleaseComObject(_excelApp);
        }
        catch(System.Exception)
        {
        }
        _excelApp = null;
        //Производит сборку мусора
        GC.GetTotalMemory(true);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
      }
      this.WriteErrMsg(sErrMsg);
      if (_mutex != null && _mutex.isLocked) _mutex.Unlock();
      // BeginInvoke moves the exit onto the UI thread, because ErrorExit may run on the polling thread; it does not
      // wait, as the Closing handler that the exit raises waits for the polling thread to end.
      this.BeginInvoke(new MethodInvoker(AppExitSafe));
    }

    /// <summary>
    /// BeginInvoke in ErrorExit targets this method, so the exit runs on the UI thread.
    /// </summary>
    private void AppExitSafe()
    {
      System.Windows.Forms.Application.Exit();
    }

    /// <summary>
    /// Closes each open workbook without saving and clears _ExcelFiles, while Excel keeps running
    /// so LoadInOutDatFiles can open the new set in the same instance. Each file must have an open
    /// WorkBook here, because it is used without a null check.
    /// </summary>
    private void CloseOpenedExcelWorkBoks()
    {
      for (int na = 0; na < _ExcelFiles.Count(); na++)
      {
        nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
        file.WorkBook.Close(false, Type.Missing, Type.Missing);
        ComRoute.ReleaseComObject(file.WorkBook);
        file.WorkBook = null;
      }
      _ExcelFiles = null;
      if (_mutex != null && _mutex.isLocked) _mutex.Unlock();
    }

    /// <summary>
    /// Sets the stop flag and waits for the polling thread to finish its current pass before
    /// touching Excel, so that thread never uses a closed workbook. Each workbook is closed with
    /// its own SaveFileAfterCalc flag, so only files marked for it are saved. Then Excel quits and
    /// a full collection runs.
    /// </summary>
    private void frmRendaRia_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      _bStartClose = true;
      if (_mRunForFirstCallThread != null) _mRunForFirstCallThread.Join();
      // After ErrorExit, _excelApp is null, so this block is skipped and the cleared _ExcelFiles
      // is not touched.
      if (_excelApp != null)
      {
        for (int na = 0; na < _ExcelFiles.Count(); na++)
        {
          nmExcelFile file = _ExcelFiles.GetExcelFileByIndex(na);
          file.WorkBook.Close(file.SaveFileAfterCalc, Type.Missing, Type.Missing);
          ComRoute.ReleaseComObject(file.WorkBook);
          file.WorkBook = null;
          file          = null;
        }//for (int na = 0; na < _ExcelFiles.Count(); na++)
        _ExcelFiles = null;
        if (_excelApp != null)
        {
          _excelApp.Quit();
          _excelApp.DisplayAlerts = true;
          ComRoute.ReleaseComObject(_excelApp);
          _excelApp = null;
        }
        GC.GetTotalMemory(true); //Здесь ОБЯЗАТЕЛЬНО сначала ПОЛНАЯ(!!!)(на своих ошибках НАУЧИЛИСЬ), затем полная но только Gen2
        GC.Collect();            //сборка мусора ознакомиться с GC и ограничениями garbage collector-а
        GC.WaitForPendingFinalizers();
        GC.Collect();
        if (_mutex != null && _mutex.isLocked) _mutex.Unlock();
      }//if (_excelApp != null)
    }

    private void pbClose_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    #region Dll Imports
    /// <summary>
    /// Managed layout of the Win32 STARTUPINFO structure, with Unicode strings to match
    /// GetStartupInfoW. cb must hold the structure's size before a call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct STARTUPINFO
    {
      public Int32 cb;
      public string lpReserved;
      public string lpDesktop;
      public string lpTitle;
      public Int32 dwX;
      public Int32 dwY;
      public Int32 dwXSize;
      public Int32 dwYSize;
      public Int32 dwXCountChars;
      public Int32 dwYCountChars;
      public Int32 dwFillAttribute;
      public Int32 dwFlags;
      public Int16 wShowWindow;
      public Int16 cbReserved2;
      public IntPtr lpReserved2;
      public IntPtr hStdInput;
      public IntPtr hStdOutput;
      public IntPtr hStdError;
    }

    /// <summary>
    /// Binds to the wide-character GetStartupInfoW export of kernel32, which fills the structure
    /// with the process's startup settings.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetStartupInfoW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    static extern void GetStartupInfo(ref STARTUPINFO lpStartupInfo);
    #endregion
  }
}
