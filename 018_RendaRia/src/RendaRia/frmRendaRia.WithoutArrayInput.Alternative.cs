/*
 * Drives Excel through COM as a calculation engine. Parameter definitions come from in.dat and
 * in_outparams.dat beside the executable; the listed workbooks are opened with their add-ins,
 * input values are written into cells, macros run, output cells are read back and out.dat is
 * written, with any failure text going to err.dat. The Load handler picks a mode from the command
 * line: a single pass that then closes the form, a worker thread that keeps the workbooks open and
 * repeats a pass whenever fresh input files appear, or a user mode that shows Excel and waits
 * until it is hidden. Each step returns an empty string on success or an error text, and callers
 * stop at the first non-empty one and hand it to ErrorExit. The workbook set in _ExcelFiles
 * persists between passes and is shared by the form and the worker, with _bStartClose telling the
 * worker to stop.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices; 
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Globalization;

namespace RendaRia
{
	public class frmRendaRia : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button pbClose;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// The single Excel instance, created in the Load handler and reused for every pass.
		/// ErrorExit and the Closing handler quit it and set it to null, and the Closing handler
		/// checks it before touching any workbook.
		/// </summary>
		private Microsoft.Office.Interop.Excel.Application _excelApp; //Excel object

		/// <summary>
		/// Set when the command line holds _lornetroRunForUserKey. It selects the mode in which
		/// Excel is shown and the module waits for the user to hide it.
		/// </summary>
		private bool _lornetroRunForUser = false;
		/// <summary>
		/// Set by a /RFC argument, compared without regard to case. It selects the repeating
		/// worker-thread mode.
		/// </summary>
		private bool _lornetroRunForFirstCall = false;
		/// <summary>
		/// Raised by the Closing handler and polled by RunForFirstCallMode, so the worker leaves
		/// its loop after the current pass. The Load handler also returns at once when it is
		/// already set.
		/// </summary>
		private bool _bStartClose = false;
		/// <summary>
		/// Worker running RunForFirstCallMode; it stays null in the other modes. The Closing
		/// handler joins it before releasing any Excel object.
		/// </summary>
		private Thread _mRunForFirstCallThread = null;

		private lornetroMutex _mutex=null;

		/// <summary>
		/// Reads how the launching process asked for the window to be shown; the Load handler uses
		/// wShowWindow to decide whether Excel is visible.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="GetStartupInfoW")] 
		private static extern void GetStartupInfo(out STARTUPINFO lpStartupInfo); 

		/// <summary>
		/// Sequential Unicode layout that matches the Win32 STARTUPINFOW structure filled by
		/// GetStartupInfoW, so field order and sizes must stay exactly as they are.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)] 
		private struct STARTUPINFO 
		{ 
			public int cb; 
			public string lpReserved; 
			public string lpDesktop; 
			public string lpTitle; 
			public int dwX; 
			public int dwY; 
			public int dwXSize; 
			public int dwYSize; 
			public int dwXCountChars; 
			public int dwYCountChars; 
			public int dwFillAttribute; 
			public int dwFlags; 
			public Int16 wShowWindow; 
			public Int16 cbReserved2; 
			public IntPtr lpReserved2; 
			public IntPtr hStdInput; 
			public IntPtr hStdOutput; 
			public IntPtr hStdError; 
		} 


		/// <summary>
		/// Workbooks with their parameters, add-ins and macros, built from the two .dat files. An
		/// empty set marks the first pass in LoadInOutDatFiles.
		/// </summary>
		private nmProjSettings.nmExcelFiles _ExcelFiles =new nmProjSettings.nmExcelFiles();

		/// <summary>
		/// The exchange files live in the executable's folder: in.dat and in_outparams.dat are
		/// read, out.dat is written after each pass and err.dat receives the error text.
		/// </summary>
		private string _sInDatFilePath   =System.Windows.Forms.Application.StartupPath + "\\in.dat";
		private string _sOutDatFilePath  =System.Windows.Forms.Application.StartupPath + "\\out.dat";
		private string _sOutParamsDatFilePath  =System.Windows.Forms.Application.StartupPath + "\\in_outparams.dat";
		private string _sErrFilePath   =System.Windows.Forms.Application.StartupPath + "\\err.dat";

		private string _lornetroRunForUserKey="/iosorunforuser";

		public frmRendaRia()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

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
			CultureInfo culture = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator=".";
			Thread.CurrentThread.CurrentCulture=culture;
			
			Application.Run(new frmRendaRia());
		}

		/// <summary>
		/// Reads both .dat files whole in the system ANSI code page and merges them into
		/// _ExcelFiles. On the first pass the set is built and its workbooks are opened. Later, a
		/// compatible new set only updates input values in the open workbooks, while an
		/// incompatible one closes the old workbooks and loads the new set. Returns "" on success,
		/// otherwise an error text.
		/// </summary>
		private string LoadInOutDatFiles()
		{
			
			//'читаем input
			string sInFile="";
			string sOutParamsFile="";
			try
			{
				using (StreamReader sr = new StreamReader( _sInDatFilePath, Encoding.Default ))
				{
					sInFile=sr.ReadToEnd();
					sr.Close();
				}
			}
			catch
			{
				return "Ошибка при попытке считать файл входных данных: " + _sInDatFilePath;
			}
			//'читаем output
			try
			{
				using (StreamReader sr = new StreamReader( _sOutParamsDatFilePath, Encoding.Default ))
				{
					sOutParamsFile=sr.ReadToEnd();
					sr.Close();
				}
			}
			catch
			{
				return "Ошибка при попытке считать файл выходных данных: " + _sOutParamsDatFilePath;
			}
			// An empty set means no workbook is open yet, so this is the first pass.
			if(_ExcelFiles.Count()<=0)// first iteration
			{
				try
				{
					_ExcelFiles.CreateFromDatFiles(sInFile, sOutParamsFile);
	
				}
				catch
				{
					return "Ошибка при разборе файлов данных первой итерации";
				}

				string sLoad=LoadWorkBooks();
				if(sLoad!="")
					return sLoad;
			}
			else// other iterations
			{
				nmProjSettings.nmExcelFiles obj=new nmProjSettings.nmExcelFiles();
				try
				{
					obj.CreateFromDatFiles(sInFile, sOutParamsFile);

					//сравниваем новый массив с тем, что есть
				
					if(_ExcelFiles.IsCompatibleExcelFilesObject(ref obj))
					{
						_ExcelFiles.UpdateInputParamValuesFromExcelFilesObj(ref obj);
					}
					else
					{
						// Closes the current workbooks without saving before the new set replaces
						// _ExcelFiles. That call also sets the field to null and unlocks the
						// mutex, and the lines after it assign the new set.
						this.CloseOpenedExcelWorkBoks();
					
						_ExcelFiles=obj;
						string sLoad=LoadWorkBooks();
						if(sLoad!="")
							return sLoad;
					}
				}
				catch(Exception e)
				{
					
					string sErrMsg="Ошибка при разборе файлов данных последующих итераций. Сообщение от Excel: " + (e.Message + "\r\n" + e.StackTrace);
					
					return sErrMsg;
				}

			}
			return "";
		}

		/// <summary>
		/// Exact, case-sensitive match of sName against the strings in the list; an empty list
		/// gives false.
		/// </summary>
		private bool StringPresentInAL(System.Collections.ArrayList alActivatedAddIns, string sName)
		{
			for(int i=0;i<alActivatedAddIns.Count;i++)
			{
				string sCurName=(string)alActivatedAddIns[i];
				if(sName==sCurName) 
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Loads an add-in file from Excel's startup folder when it was not among Excel's add-ins;
		/// for sAddInName tools.xla the path is StartupPath plus "\tools.xla". Add registers the
		/// file without copying it (false), and switching Installed off and then on makes Excel
		/// load it now. A missing file is reported before Excel is asked, and any failure comes
		/// back as text instead of an exception.
		/// </summary>
		private string ManualLoadAddIns(string sAddInName)
		{
			string s=_excelApp.StartupPath + "\\" + sAddInName;
			if(System.IO.File.Exists(s)==false)
			{
				return "Режим принудительной загрузки надстройки. Ошибка: файл " + s + " не найден";
			}
			try
			{
				Microsoft.Office.Interop.Excel.AddIns ai = _excelApp.AddIns;
				Microsoft.Office.Interop.Excel.AddIn addin = ai.Add(s,false);

				addin.Installed=false;
				addin.Installed=true;
				
				// Releases each COM reference as soon as it is no longer needed, instead of
				// leaving it to the garbage collector.
				System.Runtime.InteropServices.Marshal.ReleaseComObject(addin);
				addin=null;

				System.Runtime.InteropServices.Marshal.ReleaseComObject(ai);
				ai=null;

			}
			catch(Exception e)
			{
				return "Режим принудительной загрузки надстройки. Ошибка: " + e.Message;
			}
			return "";
		}

		/// <summary>
		/// Opens each workbook in _ExcelFiles and stores it in the file's WorkBook, then reloads
		/// the add-ins that file needs and falls back to ManualLoadAddIns for any not found among
		/// Excel's add-ins. It stops at the first workbook with an error and returns its text, so
		/// later workbooks stay unopened. An empty set is also an error.
		/// </summary>
		private string LoadWorkBooks()
		{
			if(_ExcelFiles.Count() <=0)
			{
				return "Не заданы Excel файлы ";
			}

			for(int i=0;i<_ExcelFiles.Count();i++)
			{
				nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);
				try
				{
					// The second argument is Excel's UpdateLinks: 3 updates external and remote
					// references on open, and 0 updates none.
					file.WorkBook=_excelApp.Workbooks.Open(		file.PathToFile, 
																file.UpdateLinks ? 3 : 0,
																Type.Missing,Type.Missing,Type.Missing,
																Type.Missing,Type.Missing,Type.Missing,
																Type.Missing,Type.Missing,Type.Missing,
																Type.Missing,Type.Missing,Type.Missing,Type.Missing);
						
					Microsoft.Office.Interop.Excel.AddIns ai=_excelApp.AddIns;
					int iCountAddIns=ai.Count;
					
					System.Collections.ArrayList alActivatedAddIns=new System.Collections.ArrayList();

					// Excel's AddIns collection is indexed from 1, so the loop runs from 1 through
					// Count inclusive.
					for (int iAddIn = 1; iAddIn <= iCountAddIns; iAddIn++)
					{
						Microsoft.Office.Interop.Excel.AddIns ai2=_excelApp.AddIns;
						Microsoft.Office.Interop.Excel.AddIn addin=ai2[iAddIn];
				
						// Switching Installed off and on reloads an add-in that the file lists,
						// and its name is remembered so the check below can skip it.
						if(file.AddIns.IsAddPresent(addin.Name)==true)
						{
							addin.Installed=false;
							addin.Installed=true;
							//отметим, какие были встроены
							alActivatedAddIns.Add(addin.Name);
						}

						System.Runtime.InteropServices.Marshal.ReleaseComObject(addin);
						addin=null;

						System.Runtime.InteropServices.Marshal.ReleaseComObject(ai2);
						ai2=null;
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(ai);
					ai=null;
					
					//проверяем - остались ли не встроенными какие-то надстройки 
					string sAddInsWarning="";
					// Each add-in the file lists but that was not reloaded above is loaded by
					// path. For example, if A and B are listed and only A was found,
					// ManualLoadAddIns(B) runs. Failures are collected, and any of them makes the
					// whole call return one warning.
					for(int iAddInNeedInstall=0; iAddInNeedInstall<file.AddIns.Count();iAddInNeedInstall++)
					{
						string s=file.AddIns.GetExcelAddInByIndex(iAddInNeedInstall);
						//если надстройка не была встроена 
						if(StringPresentInAL(alActivatedAddIns,s)==false)
						{
							
							//делаем принудительную 
							string sManualLoadError=ManualLoadAddIns(s);
							if(sManualLoadError.Length>0)
							{
								sAddInsWarning+=" " + sManualLoadError;
							}
						}
					}
					if(sAddInsWarning.Length >0)
					{
						return "Следующие надстройки не были загружены (файл: "+ file.PathToFile +") : "+ sAddInsWarning;
					}
					
				}
				catch(Exception e)
				{
					string s="Ошибка при попытке открыть workbook: " + file.PathToFile + "\r\nСообщение о ошибке со стороны Excel: " + e.Message + "\r\n" + e.StackTrace;
					return s;
				}
			}

			return "";
		}

		private string SetInParams()
		{
			try
			{
				for(int i=0;i<_ExcelFiles.Count();i++)
				{
					nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);
				
					Microsoft.Office.Interop.Excel.Sheets sheets=file.WorkBook.Worksheets;
					for(int j=0;j<file.InParams.Count();j++)
					{
					
						nmProjSettings.nmExcelParam param=file.InParams.GetParamByIndex(j);
					
						// get_Item looks the sheet up by name; the cast is needed because Sheets
						// returns object.
						Microsoft.Office.Interop.Excel.Worksheet ws=(Microsoft.Office.Interop.Excel.Worksheet)sheets.get_Item(param.SheetName);
					
						try
						{
							Microsoft.Office.Interop.Excel.Range range=ws.get_Range(param.Address,System.Type.Missing);						
							range.Value2=Convert.ToDouble(param.ParamDefaultVal);
						
							//wichtig!!!
							System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
							range=null;

						}
						catch
						{
							Microsoft.Office.Interop.Excel.Range range=ws.get_Range(param.Address,System.Type.Missing);						
							range.Value2=param.ParamDefaultVal;

							//wichtig!!!
							System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
							range=null;
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(ws);
						ws=null;
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sheets);
					sheets=null;
				}
			}
			
			catch(Exception e)
			{
				string sErr="Ошибка при попытке записать входные параметры в excel workbook: " + e.Message + "\r\n" + e.StackTrace;
				return sErr;
			}

			return "";
		}

		/// <summary>
		/// Runs each file's macros in list order, file by file, activating the workbook first. The
		/// name is qualified with the workbook's file name in quotes, so for calc.xls and macro
		/// Main Excel is asked to run 'calc.xls'!Main. The first failing macro stops everything,
		/// and its qualified name is returned.
		/// </summary>
		private string RunMacroes()
		{
			for(int i=0;i<_ExcelFiles.Count();i++)
			{
				nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);

				for(int j=0;j<file.Macroes.Count();j++)
				{
					string sMacroe=	"'" + 
									System.IO.Path.GetFileName(file.PathToFile) +
									"'!" + 
									file.Macroes.GetExcelMacroByIndex(j);
				
					try
					{
						file.WorkBook.Activate();

					//'надо объект приложения

						_excelApp.Run(sMacroe, Type.Missing, Type.Missing,
											Type.Missing, Type.Missing, 
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing,
											Type.Missing, Type.Missing);
					}
					catch
					{
						return "Ошибка при попытке запустить макрос " + sMacroe;
					}
				}

			}
			return "";
		}
		
		/// <summary>
		/// Reads each output cell of each workbook and stores its Value2 unchanged in the
		/// parameter's ParamDefaultVal, which SaveOutFile later serializes. Value2 yields a double
		/// for numbers, a string for text and null for an empty cell. Any failure returns one fixed
		/// message without detail.
		/// </summary>
		private string GetOutParams()
		{
			try
			{
				for(int i=0;i<_ExcelFiles.Count();i++)
				{
					nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);
				
					Microsoft.Office.Interop.Excel.Sheets sheets=file.WorkBook.Worksheets;
					for(int j=0;j<file.OutParams.Count();j++)
					{

						nmProjSettings.nmExcelParam param=file.OutParams.GetParamByIndex(j);
					
						Microsoft.Office.Interop.Excel.Worksheet ws=(Microsoft.Office.Interop.Excel.Worksheet)sheets.get_Item(param.SheetName);
					
						Microsoft.Office.Interop.Excel.Range range=ws.get_Range(param.Address,System.Type.Missing);
					
						param.ParamDefaultVal=range.Value2;
						
						//wichtig!!!
						System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
						range=null;
						//wichtig!!!
						System.Runtime.InteropServices.Marshal.ReleaseComObject(ws);
						ws=null;

					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sheets);
					sheets=null;
				}
			}
			
			catch
			{
				return "Ошибка при попытке считать выходные параметры из excel workbook";
			}

			return "";
		}

		/// <summary>
		/// Writes the text from _ExcelFiles.GetInOutFile to out.dat. FileMode.Create truncates an
		/// existing file, and FileShare.None keeps others from opening it until it is fully
		/// written.
		/// </summary>
		private string SaveOutFile()
		{
			try
			{
				string sOutFile=_ExcelFiles.GetInOutFile();
				using (FileStream fileStream=System.IO.File.Open(_sOutDatFilePath,												
					System.IO.FileMode.Create, // сначала создаём или открываем файл
					System.IO.FileAccess.Write,   //запись
					System.IO.FileShare.None))
				{
					using(StreamWriter sw=new StreamWriter(fileStream, Encoding.Default))
					{
					
						sw.Write(sOutFile);
						sw.Close();
					}
					fileStream.Close();
				}
			}
			catch
			{
				return "Ошибка при попытке записать файл выходных данных " + _sOutDatFilePath;
			}

			return "";
		}

		/// <summary>
		/// Overwrites err.dat with the message in the ANSI code page. The passes delete err.dat
		/// before they start, so a file present afterwards comes from the latest run. Exceptions
		/// are not caught here.
		/// </summary>
		public void WriteErrMsg(string sErrMsg)
		{
			using ( StreamWriter sw=new StreamWriter(_sErrFilePath,false, Encoding.Default ) )
			{
				sw.WriteLine(sErrMsg);
				sw.Close();
			}

		}

		/// <summary>
		/// Returns true only if the file exists and can be opened for read and write with no
		/// sharing, which fails while another process still holds it open. Before any false result
		/// it sleeps iTimeOut milliseconds, so a polling caller waits between tries. In InitModel,
		/// &amp;&amp; stops at the first false, so one miss costs 50 ms and returns 0.
		/// </summary>
		private bool WaitFile(string sCheckedFile, long iTimeOut)
		{
			if(File.Exists(sCheckedFile)==true) 
			{
//Необходимо открыть поток для обеспечения монопольного доступа к файлу			
				System.IO.FileMode fileMode=FileMode.Open;
				System.IO.FileAccess fileAccess=FileAccess.ReadWrite;
				System.IO.FileShare fileShare=FileShare.None;
				try
				{
					using (FileStream fileStream=System.IO.File.Open(	sCheckedFile,												
																		fileMode, 
																		fileAccess,
																		fileShare))
					{
						fileStream.Close();
					}

					return true;
				}
				catch (Exception)
				{
					nmThreadHlpr.WaitMSec(iTimeOut);
					return false;
				}
			}
			else //'подождём iTimeOut msec
			{
				nmThreadHlpr.WaitMSec(iTimeOut);
				return false;
			}
		}

		/// <summary>
		/// One calculation pass in a fixed order: inputs into cells, macros, outputs out of cells,
		/// then out.dat. Each step's error ends the pass, so out.dat is written only after all
		/// earlier steps succeed.
		/// </summary>
		private string RunIteration()
		{
			string sErr="";
			sErr=SetInParams();
			if(sErr!="")
			{
				return sErr;
			}
			sErr=RunMacroes();
			if(sErr!="")
			{
				return sErr;
			}
			sErr=GetOutParams();
			if(sErr!="")
			{
				return sErr;
			}
			sErr=SaveOutFile();
			if(sErr!="")
			{
				return sErr;
			}
			return "";
		}

		/// <summary>
		/// Single pass for the default mode: load the files, run one iteration, then close the
		/// form. The form's Closing handler saves or discards each workbook as SaveFileAfterCalc
		/// says and quits Excel. Errors go through ErrorExit instead.
		/// </summary>
		private void RunForEachCallMode()
		{
			File.Delete(_sErrFilePath);

			string sErr="";

			sErr=LoadInOutDatFiles();
			if(sErr!="")
			{
				ErrorExit(sErr);
				return;
			}
			sErr=RunIteration();
			if(sErr!="")
			{
				ErrorExit(sErr);
				return;
			}
			this.Close();

		}

		//нет ошибок - 1
		//файлы ещё не готовы - 0
		//ошибка - -1
		private int InitModel()
		{
			// Both exchange files must exist and be free of other writers before they are read. A
			// miss returns 0 so the caller can poll again, and when -1 comes back ErrorExit has
			// already run.
			if(
				WaitFile(_sInDatFilePath,50) &&   
				WaitFile(_sOutParamsDatFilePath,50)
			  )	
						
			{
				File.Delete(_sErrFilePath);
				string sErr="";
				sErr=LoadInOutDatFiles();
				if(sErr!="")
				{
					ErrorExit(sErr);
					return -1;
				}					
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Worker loop for /RFC mode: it polls InitModel until the form starts closing. After each
		/// successful load it deletes both input files so the same request is not run twice, then
		/// runs a pass. A pass error or a load error ends the thread.
		/// </summary>
		private void RunForFirstCallMode()
		{
			while(_bStartClose==false)
			{
				switch(this.InitModel())
				{
					case 1:
						//если получили новый начальный файл, то прогоняем
						File.Delete(_sInDatFilePath);
						File.Delete(_sOutParamsDatFilePath);
				
						string sErr=RunIteration();
						if(sErr!="") 
						{
							ErrorExit(sErr);
							return;
						}

						// Forcing collection and finalization after each pass frees the wrappers
						// of COM objects dropped during it.
						GC.GetTotalMemory(true);
						GC.Collect();
						GC.WaitForPendingFinalizers();
						GC.Collect();	
						break;
					case -1:
						return;
				}
			}
		}

		/// <summary>
		/// Checks that Excel is installed, creates one Excel instance and then picks a mode from
		/// the arguments. The run-for-user key wins over /RFC, and with neither flag a single pass
		/// runs. The user and single-pass modes run on the UI thread inside this handler; only /RFC
		/// returns at once and leaves the work to a thread.
		/// </summary>
		private void frmRendaRia_Load(object sender, System.EventArgs e)
		{

			if(_bStartClose==true)
				return;
			
			if(_mutex!=null)
			{
				_mutex=new lornetroMutex();
				_mutex.Lock();
			}

			if(nmProjSettings.nmExcelHelper.CheckExcelInstallation()==false)
			{
				WriteErrMsg("Ошибка при попытке обращения к Excel. Возможно, не установлен Microsoft Office.");			
				if(_mutex!=null && _mutex.isLocked)
				{
					_mutex.Unlock();
				}
				Application.Exit();
				return;
			}

			STARTUPINFO myStartupInfo ;     // store info about start up

			// prepare to call GetStartupInfo
		    myStartupInfo = new STARTUPINFO() ;
		    myStartupInfo.cb = Marshal.SizeOf(myStartupInfo) ;
		    GetStartupInfo(out myStartupInfo) ;

			string[] slArgs=Environment.GetCommandLineArgs();			
			
			try
			{        
				_excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
				// A wShowWindow of 0, which is SW_HIDE, keeps Excel hidden; any other value shows
				// it.
				_excelApp.Visible=(myStartupInfo.wShowWindow==0 ? false : true);
                _excelApp.DisplayAlerts=true;
			}
			catch
			{
				ErrorExit("Ошибка при попытке обращения к Excel. Возможно, не установлен Microsoft Office.");
				return ;
			}
			
			// The program path comes first in the arguments; every argument is compared without
			// regard to case, and either flag may appear anywhere.
			if(slArgs!=null && slArgs.Length>0)
			{
				foreach(string sParam in slArgs)
				{
					int iCmp=String.Compare(sParam,this._lornetroRunForUserKey,true);
					if(iCmp==0)
					{
						_lornetroRunForUser=true;
					}
					else if(String.Compare(sParam,"/RFC",true)==0)
					{
						_lornetroRunForFirstCall=true;
					}
					
				}
			}
			if(this._lornetroRunForUser==true)
			{
				//пользователь запустил модуль из EXCEL
				//если пользователь запустил из окна EXCEL, то должен быть 
				//в in.dat и в in_outparms.dat 
				//и входные, выходные параметры 
				//и необходимо запустить механизм расчета методом ГСП
				//юзер должен будет закрывать окно самостоятельно
				this.Visible=false;
				_excelApp.Visible=true;
				// The loop polls InitModel until the files load (1), a load fails (-1) or the user
				// hides Excel. After a successful load it waits in 100 ms steps for Excel to be
				// hidden, then exits.
				int res=0;
				while(res==0 &&
							_excelApp!=null &&
							_excelApp.Visible==true)
				{
					res=this.InitModel();
				}

				if(res==1)
				{
					while(_excelApp.Visible==true)
					{
						Thread.Sleep(100);
					}
				}

				if(_mutex!=null && _mutex.isLocked)
				{
					_mutex.Unlock();
				}
				Application.Exit();
				return;
			}
			else if(this._lornetroRunForFirstCall==true)
			{
				//сказали не закрывать файлы


				//по идее, мы должны сделать ослаблениа в in.dat
				_mRunForFirstCallThread  =new System.Threading.Thread(new ThreadStart(this.RunForFirstCallMode));
				// A new thread does not take the culture set in Main, so the worker gets its own
				// copy with '.' as the decimal separator before it starts.
				CultureInfo culture = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
				culture.NumberFormat.NumberDecimalSeparator=".";
				_mRunForFirstCallThread.CurrentCulture=culture;

				_mRunForFirstCallThread.Start();
				return;
			}
			else
			{
				//значит, что модуль запустила система в первый раз 
				//значит, она должна передать in.dat и запустить 
				//модуль еще раз
				
				//остальные вызовы уже будут идти из формы 
				//пользователь уже ничего не увидит

				//значачит входной файл  должен быть есть
				this.RunForEachCallMode();
			}

		}

		/// <summary>
		/// Closes each open workbook without saving, quits Excel, writes the message to err.dat and
		/// asks the application to exit. Failures while closing or quitting are swallowed, so the
		/// error text is still written. It sets _excelApp to null, which makes the Closing handler
		/// skip its workbook loop over the nulled _ExcelFiles.
		/// </summary>
		private void ErrorExit(string sErrMsg)
		{
			for(int i=0;i<_ExcelFiles.Count();i++)
			{
				nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);

				if(file!=null && file.WorkBook!=null)
				{
					try
					{
						file.WorkBook.Close(false,Type.Missing,Type.Missing);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(file.WorkBook);
					}
					catch(Exception)
					{
					
					}
					file.WorkBook=null;
					file=null;
				}
			}

			_ExcelFiles=null;
			
			GC.GetTotalMemory(true);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();

			if(_excelApp!=null)
			{
				try
				{
					_excelApp.Quit();
					_excelApp.DisplayAlerts=true;
					System.Runtime.InteropServices.Marshal.ReleaseComObject(_excelApp);
				}
				catch(Exception)
				{
					
				}

				_excelApp=null;

				GC.GetTotalMemory(true);
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}

			WriteErrMsg(sErrMsg);
			if(_mutex!=null && _mutex.isLocked)
			{
				_mutex.Unlock();
			}
			// ErrorExit can run on the worker thread, so Application.Exit is marshalled to the
			// form's thread without waiting, as the Closing handler that the exit raises joins the worker thread.
			this.BeginInvoke(new System.Windows.Forms.MethodInvoker(AppExitSafe));
		}

		/// <summary>
		/// Runs on the form's thread when ErrorExit posts it through BeginInvoke.
		/// </summary>
		private void AppExitSafe()
		{
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Closes each open workbook without saving and releases it, then empties _ExcelFiles and
		/// unlocks the mutex, so the caller must assign a new set right after. Unlike ErrorExit it
		/// catches nothing, and a close error reaches the caller's catch.
		/// </summary>
		private void CloseOpenedExcelWorkBoks()
		{
			for(int i=0;i<_ExcelFiles.Count();i++)
			{
				nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);
				file.WorkBook.Close(false,Type.Missing,Type.Missing);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(file.WorkBook);
				file.WorkBook=null;
				file=null;
			}
			_ExcelFiles=null;
			if(_mutex!=null && _mutex.isLocked)
			{
				_mutex.Unlock();
			}

		}

		/// <summary>
		/// Stops and joins the worker first so that no pass is using Excel. It then closes each
		/// workbook, saving it only when SaveFileAfterCalc is true, and quits and releases Excel.
		/// After ErrorExit has run, _excelApp is null and only the join happens.
		/// </summary>
		private void frmRendaRia_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this._bStartClose=true;
			if(_mRunForFirstCallThread!=null)
			{
				_mRunForFirstCallThread.Join();
			}

			if(_excelApp!=null)
			{
				for(int i=0;i<_ExcelFiles.Count();i++)
				{
					nmProjSettings.nmExcelFile file=_ExcelFiles.GetExcelFileByIndex(i);
					file.WorkBook.Close(file.SaveFileAfterCalc,Type.Missing,Type.Missing);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(file.WorkBook);
					file.WorkBook=null;
					file=null;
				}
				_ExcelFiles=null;

				if(_excelApp!=null)
				{
					_excelApp.Quit();
					_excelApp.DisplayAlerts=true;
					System.Runtime.InteropServices.Marshal.ReleaseComObject(_excelApp);
					_excelApp=null;
				}

				GC.GetTotalMemory(true);
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
				if(_mutex!=null && _mutex.isLocked)
				{
					_mutex.Unlock();
				}
			}

		}

		/// <summary>
		/// Closing the form raises the Closing handler, which closes the workbooks and quits Excel.
		/// </summary>
		private void pbClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}



	}
}
