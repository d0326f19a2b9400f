/*
 * Drives KOMPAS-3D through COM, keeping one session in static fields that every method shares.
 * RunNXParametric must succeed first: it creates the API5 object in _kompas and the API7
 * application in _KompasApp. After that, LoadNXProject opens a document, GenerateAdditionalFiles
 * exports the active document's top part into other formats beside its file, and ReleaseNX closes
 * and releases both objects. Failures are not thrown to callers; each method returns false and
 * leaves a message and code in err through WriteError.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using System.IO;
using Kompas6API5;    // подключаем пространство имен API5
using Kompas6API7;
using KompasAPI7;
using System.Windows.Forms;



namespace WelraLio
{
	public class cmpsHelper
	{
		/// <summary>
		/// Set-only switch; while false, its default, GenerateAdditionalFiles skips both raster
		/// exports (screenshot and preview).
		/// </summary>
		protected static bool _ShowGUI;
		public static bool ShowGUI { set { _ShowGUI = value; } }

		/// <summary>
		/// Last recorded error. Successful calls leave it untouched, so a value read here may be
		/// from an earlier failure; check the returned bool first.
		/// </summary>
		static NXErrorDesc err;
		public static NXErrorDesc Err { get { return err; } set { err = value; } }


		public struct NXErrorDesc
		{
			public String sErrMsg;
			public int iErrCode;
		};

		/// <summary>
		/// Replaces err with a fresh struct, so only the most recent error is kept.
		/// </summary>
		public static void WriteError(String sErrMsg, int iStatusCode)
		{
			err = new NXErrorDesc();
			err.sErrMsg = sErrMsg;
			err.iErrCode = iStatusCode;
		}

		/// <summary>
		/// API5 object set by RunNXParametric; used to start the 3D module, for every export, and
		/// for Quit in ReleaseNX.
		/// </summary>
		static protected KompasObject _kompas;

		/// <summary>
		/// API7 application; its ActiveDocument supplies the top part's file path for exports, and
		/// IsInitialized tests only this field.
		/// </summary>
		static protected _Application _KompasApp;
		static protected ksDocument3D _doc3D;


		/// <summary>
		/// Returns the input when it does not parse as a double in the current culture, and "" when
		/// it does: "d1*2" comes back unchanged while "25" gives "". A null input converts to 0, so
		/// it also yields "".
		/// </summary>
		public static String getFormulaFromDim(string formula)
		{

			try
			{
				double dTmp;

				dTmp = Convert.ToDouble(formula);
			}
			catch
			{
				return formula;
			}

			return "";
		}

		/// <summary>
		/// True once the API7 application exists; _kompas is not checked.
		/// </summary>
		public static bool IsInitialized()
		{
			return _KompasApp != null;
		}


		public static bool IsNXRegister()
		{
			return true;
		}



		/// <summary>
		/// Runs each enabled export in a fixed order: IGES, STL, VRML, C3D, screenshot, preview,
		/// STEP. The first failure records an ERR_ADD_FILIES error and returns false at once, so
		/// later exports are skipped while files already written remain. Each output path is the
		/// top part's folder plus a configured name, e.g. a part at D:\w\a.m3d with sSTLFilePath
		/// "a.stl" gives D:\w\a.stl; an existing file there is deleted before saving.
		/// </summary>
		protected static bool GenerateAdditionalFiles(AdditParams addPrms, bool bIsEnumerating = false)
		{

			if (addPrms.bSaveIGES_mode)
			{
				try
				{
					// The configured name is joined with a plain backslash rather than
					// Path.Combine, so it is taken relative to the part's folder.
					string sOutModelName = Path.GetDirectoryName(((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart.FileName) + @"\" + addPrms.sIGESFilePath;
					if (System.IO.File.Exists(sOutModelName))
						System.IO.File.Delete(sOutModelName);

					// The API5 document comes from _kompas while the path came from the API7
					// application; both are read as the active document, so they must refer to the
					// same model.
					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D  api5Document3D = (Document3D)oDoc3D;
					// The parameter object is late-bound through dynamic, so a property name that
					// does not exist fails only at run time and ends in the catch below.
					dynamic oFormatParam = (dynamic)api5Document3D.AdditionFormatParam();

					oFormatParam.Init();
					oFormatParam.format = 4;
					oFormatParam.topolgyIncluded = true;
					oFormatParam.formatBinary = false;

					if (!api5Document3D.SaveAsToAdditionFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the IGES", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}
					// Clearing the locals only drops references; no COM release is made for these
					// objects here.
					oFormatParam = null;
					api5Document3D = null;
				}
                catch (Exception e)
                {

					// Any exception, including one from a missing active document, becomes an
					// error whose text appends the exception message.
					cmpsHelper.WriteError("Export error to the IGES: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
                    return false;

                }
            }
			if (addPrms.bSaveSTL_mode)
			{
				try
                {
					string sOutModelName = Path.GetDirectoryName(((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart.FileName) + @"\" + addPrms.sSTLFilePath; 
						if (System.IO.File.Exists(sOutModelName))
					    System.IO.File.Delete(sOutModelName);


					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D api5Document3D = (Document3D)oDoc3D;
					dynamic oFormatParam = (dynamic)api5Document3D.AdditionFormatParam();

					oFormatParam.Init();
                    oFormatParam.format = 6;
					oFormatParam.topolgyIncluded = false;
					oFormatParam.formatBinary = true;

					if (!api5Document3D.SaveAsToAdditionFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the STL", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}
					oFormatParam = null;
					api5Document3D = null;
				}
				catch (Exception e)
				{

					cmpsHelper.WriteError("Export error to the STL: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
					return false;

				}
			}

			if (addPrms.bSaveVRML_mode)
			{
				try
				{
					string sOutModelName = Path.GetDirectoryName(((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart.FileName) + @"\" + addPrms.sVRMLFilePath;
					if (System.IO.File.Exists(sOutModelName))
						System.IO.File.Delete(sOutModelName);


					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D api5Document3D = (Document3D)oDoc3D;
					dynamic oFormatParam = (dynamic)api5Document3D.AdditionFormatParam();

					oFormatParam.Init();
					oFormatParam.format = 5;
					oFormatParam.topolgyIncluded = false;
					oFormatParam.formatBinary = true;

					if (!api5Document3D.SaveAsToAdditionFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the VRML", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}
					oFormatParam = null;
					api5Document3D = null;
				}
				catch (Exception e)
				{

					cmpsHelper.WriteError("Export error to the VRML: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
					return false;

				}
			}

			if (addPrms.bSaveC3D_mode)
			{
				try
				{
					string sOutModelName = Path.GetDirectoryName(((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart.FileName) + @"\" + addPrms.sC3DFilePath;
					if (System.IO.File.Exists(sOutModelName))
						System.IO.File.Delete(sOutModelName);


					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D api5Document3D = (Document3D)oDoc3D;
					dynamic oFormatParam = (dynamic)api5Document3D.AdditionFormatParam();

					oFormatParam.Init();
					oFormatParam.format = 7;
					oFormatParam.topolgyIncluded = false;
					oFormatParam.formatBinary = true;

					if (!api5Document3D.SaveAsToAdditionFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the C3D", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}
					oFormatParam = null;
					api5Document3D = null;
				}
				catch (Exception e)
				{

					cmpsHelper.WriteError("Export error to the C3D: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
					return false;

				}
			}

			// Screenshot export runs only when both the GUI switch and its own flag are set.
			if (_ShowGUI && addPrms.bSaveScreenShoot)
			{
				try
				{
					string sOutModelName = Path.GetDirectoryName(((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart.FileName) + @"\" + addPrms.sScreenShootFilePath;
					if (System.IO.File.Exists(sOutModelName))
						System.IO.File.Delete(sOutModelName);


					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D api5Document3D = (Document3D)oDoc3D;
					dynamic oFormatParam = (dynamic)api5Document3D.RasterFormatParam();

					oFormatParam.Init();
					oFormatParam.format = 3;
					oFormatParam.colorBPP = 24;
					oFormatParam.colorType = 1;
					oFormatParam.extResolution = 50;
					oFormatParam.extScale = 1.0;
					oFormatParam.greyScale = false;
					oFormatParam.onlyThinLine = false;
					oFormatParam.multiPageOutput = false;
					oFormatParam.rangeIndex = 0;

					if (!api5Document3D.SaveAsToRasterFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the PNG", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}
					oFormatParam = null;
					api5Document3D = null;
				}
				catch (Exception e)
				{

					cmpsHelper.WriteError("Export error to the PNG: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
					return false;

				}
			}
			// Non-short-circuit & evaluates both bools but gives the same result as &&. The
			// preview ignores addPrms and is named from the part file, so a.m3d gives
			// a_preview.png in the same folder, at resolution 75 instead of the screenshot's 50.
			if (_ShowGUI & bIsEnumerating)
			{
				try
				{
					KompasAPI7.Part7 part = ((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart;
					string sOutModelName = Path.GetDirectoryName(part.FileName) + @"\" + Path.GetFileNameWithoutExtension(part.FileName) + @"_preview.png";
					if (System.IO.File.Exists(sOutModelName))
						System.IO.File.Delete(sOutModelName);


					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D api5Document3D = (Document3D)oDoc3D;
					dynamic oFormatParam = (dynamic)api5Document3D.RasterFormatParam();



					oFormatParam.Init();
					oFormatParam.format = 3;
					oFormatParam.colorBPP = 24;
					oFormatParam.colorType = 1;
					oFormatParam.extResolution = 75;
					oFormatParam.extScale = 1.0;
					oFormatParam.greyScale = false;
					oFormatParam.onlyThinLine = false;
					oFormatParam.multiPageOutput = false;
					oFormatParam.rangeIndex = 0;

					if (!api5Document3D.SaveAsToRasterFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the PNG", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}

					oFormatParam = null;
					api5Document3D = null;
				}
				catch (Exception e)
				{

					cmpsHelper.WriteError("Export error to the PNG: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
					return false;

				}
			}

			// STEP runs last, so any earlier failure leaves it unwritten.
			if (addPrms.bSaveSTEP_mode)
			{
				try
				{
					string sOutModelName = Path.GetDirectoryName(((IKompasDocument3D)_KompasApp.ActiveDocument).TopPart.FileName) + @"\" + addPrms.sSTEPFilePath;
					if (System.IO.File.Exists(sOutModelName))
						System.IO.File.Delete(sOutModelName);


					object oDoc3D = _kompas.ActiveDocument3D();
					Document3D api5Document3D = (Document3D)oDoc3D;
					dynamic oFormatParam = (dynamic)api5Document3D.AdditionFormatParam();

					oFormatParam.Init();
					oFormatParam.format = 3;
					oFormatParam.topolgyIncluded = false;
					oFormatParam.formatBinary = false;

					if (!api5Document3D.SaveAsToAdditionFormat(sOutModelName, oFormatParam))
					{
						cmpsHelper.WriteError("Export error to the STEP", (int)kompasError.ERR_ADD_FILIES);
						return false;
					}

					oFormatParam = null;
					api5Document3D = null;
				}
				catch (Exception e)
				{

					cmpsHelper.WriteError("Export error to the STEP: " + e.Message, (int)kompasError.ERR_ADD_FILIES);
					return false;

				}
			}


			// Also reached when no export is enabled.
			return true;
		}

		public static Kompas6API5.KompasObject Kompas
		{
			get
			{
				return _kompas;
			}
		}


		/// <summary>
		/// Creates a new API5 object on every call, while the API7 application is created only when
		/// _KompasApp is null and is reused until ReleaseNX clears it. Any exception, such as a
		/// ProgID that cannot be resolved, records ERR_RUN_NX and returns false.
		/// </summary>
		public static bool RunNXParametric(bool bVisible = true)
		{
			try
			{
				_kompas = ((KompasObject)Activator.CreateInstance(nmkmpsIntegratorUtils.cmpsComRoute.GetTypeFromProgID("KOMPAS.Application.5")));
				if (_kompas != null)
				{
					_kompas.Visible = bVisible;
					_kompas.ActivateControllerAPI();
					long count = 0;
					// If the 3D module is inactive, it is requested up to 10 times with 100 ms
					// pauses, about one second; the method still returns true if it never becomes
					// active.
					if (_kompas.ksIsModule3DActive() == 0) 
					{
						do
						{
							_kompas.ksModule3D(true);                       // вызываем fhtqv 3D моудуля
							Thread.Sleep(100);
							count = count + 1;
						}while (_kompas.ksIsModule3DActive() == 0 && count < 10);
					}
				}


				if (_KompasApp == null)
				{
					_KompasApp = (_Application)Activator.CreateInstance(nmkmpsIntegratorUtils.cmpsComRoute.GetTypeFromProgID("KOMPAS.Application.7"));
					// Tells the application to hide its messages, so automation does not stop on
					// them.
					_KompasApp.HideMessage = Kompas6Constants.ksHideMessageEnum.ksHideMessageYes;
				}



			}
			catch (Exception)
			{
				WriteError("A compatible version of KOMPAS-3D is not installed", (int)kompasError.ERR_RUN_NX);

				return false;

			}
			return true;
		}

		/// <summary>
		/// Opens the document through the API7 application; if RunNXParametric has not run,
		/// _KompasApp is null and the resulting exception is reported as ERR_LOAD_PROJECT with its
		/// message.
		/// </summary>
		protected static bool LoadNXProject(string sPathToProject)
		{
			try
			{
				_KompasApp.Documents.Open(sPathToProject, true, false);

			}
			catch (Exception e)
			{
				WriteError(e.Message, (int)kompasError.ERR_LOAD_PROJECT);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Closes only the active document, discarding unsaved changes, then releases the API7
		/// application and quits and releases the API5 object. Each step checks for null, so a
		/// repeated call does nothing, and the 9-second sleep runs only when _kompas was set.
		/// </summary>
		public static void ReleaseNX()
		{
			if (_KompasApp != null) 
			{
				if(_KompasApp.ActiveDocument != null)
					_KompasApp.ActiveDocument.Close(Kompas6Constants.DocumentCloseOptions.kdDoNotSaveChanges);
			}
			if (_KompasApp != null)
            {
				nmkmpsIntegratorUtils.cmpsComRoute.ReleaseComObject(_KompasApp);
				_KompasApp = null;
			}
			if (_kompas != null)
            {
				_kompas.Quit();
				nmkmpsIntegratorUtils.cmpsComRoute.ReleaseComObject(_kompas);
				_kompas = null;
				Thread.Sleep(9000);
			}
		}


	}
}
