/*
 * Keeps the program's current license record and pushes its variable, criterion and constraint
 * limits into the static nmProjLimit counts. The constructor fills defaults with InitRegInfo and
 * then applies fixed Lite values through the three-argument GetRegInfo. The RegInfo getter reruns
 * that method when more than five seconds have passed. The four-argument GetRegInfo is reached
 * only through Register: it asks the DllFuncCallHpr COM helper for license data and, in
 * registration mode, writes an activation request file. Status and text members read through
 * RegInfo, so each of them may trigger that refresh first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using iosoLog;
using System.Windows.Forms;
using System.IO;
using nmWinControls;

using nmMUI;
using nmSharedConst;
using COMNtwrkHlprLibLib;

namespace norteNo
{
    public class nmRegInfo
    {
        #region interface
        /// <summary>
        /// Never null after construction. The three-argument GetRegInfo recreates it if it is null,
        /// and the four-argument one replaces it with a fresh instance once the helper call
        /// succeeds.
        /// </summary>
        private LORNETRO_RegistrationInfo _RegInfo = new LORNETRO_RegistrationInfo();
        public LORNETRO_RegistrationInfo RegInfo
        {
            get
            {
                DateTime _now_time = DateTimeExtension.NowUTC(default(DateTime));
                // Throttles refreshing: values are reapplied only when more than five seconds of
                // UTC time have passed since the last refresh. For example, a read 2 s after
                // construction returns the cached object, while a read at 7 s refreshes and
                // restarts the timer.
                TimeSpan _short_span = _now_time - _lastGerRegInfo;

                /// Update only if needed
                if (_short_span.TotalSeconds > 5 )
                {
                    // Passes no parent form and an empty version. The refresh mutates the same
                    // _RegInfo object, so references handed out earlier see the new values.
                    this.GetRegInfo(2, null, "");

                    _lastGerRegInfo = _now_time;
                }

                // Callers get the live object, not a copy. A change made through it, such as
                // IsDataExpired rewriting a February 29 end date, is visible to every other
                // reader.
                return _RegInfo;
            }
        }
        /// <summary>
        /// Should be public if it is being changed outside
        /// </summary>
        public static nmRegInfo ActiveRegInfo = null;

        /// Information about current login(string) and password
        public static Dictionary<String, lornetroLogin> UserInfo = new Dictionary<string, lornetroLogin>();
        #endregion interface
        /// <summary>
        /// The iLRKey value treated as registration. GetRegInfoPath then shows a folder dialog
        /// instead of using the executable folder, and the four-argument GetRegInfo sends a parent
        /// handle of -1 and writes an activation request file.
        /// </summary>
        const int iLRKeyRegister = 1;

        /// <summary>
        /// When true, no warning dialog or message box is shown. The near-expiry warning sets it to
        /// true after showing once, which also silences later CheckDataExpired messages from this
        /// instance.
        /// </summary>
        private bool _bSilentMode;

        // Last call time
        private DateTime _lastGerRegInfo = DateTimeExtension.NowUTC(default(DateTime));

        /// <summary>
        /// Reg work with _Log
        /// </summary>
        protected nmLog m_Log = new nmLog(nmSharedConst.nmLogFileName.RegInfo, false, true);

        /// <summary>
        /// To keep information about current license
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="bSilentMode">supress possible message boxes </param>
        /// <param name="setActiveRegInfo">update ActiveRegInfo if true (default true)</param>
        public nmRegInfo(Form parentForm, bool bSilentMode = false, bool setActiveRegInfo = true)
        {
            // InitRegInfo must run first because GetRegInfo overwrites only some fields. Every
            // construction replaces the static ActiveRegInfo, so the most recently created
            // instance is the active one.
            this._bSilentMode = bSilentMode;
                // Info with default values
                InitRegInfo();
                // Info from lic file 
                GetRegInfo(2, parentForm, "");

                /// to indicate which copy is current
                ActiveRegInfo = this;
        }

        //--------------------------------------------------------------------
        // Create License file with default information, later write it in file
        protected void InitRegInfo()
        {
            AddToLog("nmRegInfo.InitRegInfo");
            // Limits of 90 and dates one year ahead are only starting values. The constructor's
            // GetRegInfo call right after lowers the three counts to 5, 2 and 5 and moves the end
            // date. NSimMax, NCPUMax, the support date and ProjectModeUserAccess keep the values
            // set here.
            DateTime CurrentDate = DateTimeExtension.NowUTC(default(DateTime));

            _RegInfo.LRNVarMax = 90;
            _RegInfo.LRNObjMax = 90;
            _RegInfo.LRNConMax = 90;
            _RegInfo.NSimMax = 100;
            _RegInfo.NCPUMax = 32;
            _RegInfo.LRRegOwner = "User";
            _RegInfo.LRRegOrganization = "Organization";

            _RegInfo.LRLEY = CurrentDate.Year + 1;
            _RegInfo.LRLYM = CurrentDate.Month;
            _RegInfo.LRLED = CurrentDate.Day;
            _RegInfo.LicenseType = null;

            // nmProjLimit is static and shared, so every nmRegInfo instance writes the same limits
            // and the latest call wins.
            nmProjLimit.iNumberOfCriteriaMax = 90;
            nmProjLimit.iNumberOfIndependentVariablesMax = 90;
            nmProjLimit.iNumberOfConstraintsMax = 90;

            _RegInfo.SupportCode = 0;
            _RegInfo.LicenseKey = 0;
            _RegInfo.SupportLimitYear = CurrentDate.Year + 1;
            _RegInfo.SupportLimitMonth = CurrentDate.Month;
            _RegInfo.SupportLimitDay = CurrentDate.Day;
            // Comp and Optimization access both start enabled. Only the four-argument GetRegInfo
            // narrows this, based on the license bits.
            _RegInfo.ProjectModeUserAccess = nmProjectModeUserAccess.Comp | nmProjectModeUserAccess.Optimization;
        }
        //-------

        // Get path to a file with Reg Key
        protected string GetRegInfoPath(int iLRKey)
        {
            StringBuilder SbPath = new StringBuilder(256);

            // Registration asks the user for a folder, starting in the Documents folder, and
            // returns that folder plus the file name Reg_Info; Cancel gives null, which Register
            // treats as a stop. Any other key returns the executable's folder with a trailing
            // backslash.
            if (iLRKeyRegister == iLRKey)
            {
                FolderBrowserDialog MyFilePaths = new FolderBrowserDialog();
                MyFilePaths.SelectedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                MyFilePaths.Description = "Write the Registration File";

                if (DialogResult.Cancel == MyFilePaths.ShowDialog())
                {
                    return null;
                }

                SbPath.Append(MyFilePaths.SelectedPath);
                SbPath.Append(@"\Reg_Info");
            }
            else
            {
                SbPath.Append(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\");
            }

            return SbPath.ToString();
        }

        //  Get information about License key 
        //-------------------------------------------------------------------------------
        // Function to receive data about License Key 
        protected void GetRegInfo(int iLRKey, Form parentForm, string sVersionNumber)
        {
            // Ignores its parameters and reapplies fixed values: a non-commercial Local license
            // type, limits of 5 variables, 2 criteria and 5 constraints, and Demo as owner and
            // organization.
            AddToLog("Lite-версия.");

            if (_RegInfo == null) 
            {
                _RegInfo = new LORNETRO_RegistrationInfo();
            }
            ////------------------
            _RegInfo.LicenseType = new nmLicenseType(false, nmLicenseNetType.Local);
            _RegInfo.LRNVarMax = 5;
            _RegInfo.LRNObjMax = 2;
            _RegInfo.LRNConMax = 5;


            // Mirrors the new counts into nmProjLimit at once, so code reading those statics sees
            // the Lite limits even before RegInfo is read again.
            nmProjLimit.iNumberOfCriteriaMax = _RegInfo.LRNObjMax;
            nmProjLimit.iNumberOfIndependentVariablesMax = _RegInfo.LRNVarMax;
            nmProjLimit.iNumberOfConstraintsMax = _RegInfo.LRNConMax;

           ////------------------
            _RegInfo.LRRegOwner = "Demo";
            _RegInfo.LRRegOrganization = "Demo";

            // End year 3000, month 12, day 31 lies far in the future. It is never within the
            // ten-day warning range, and IsDataExpired finds it later than the present.
            _RegInfo.LRLEY = 3000;
            _RegInfo.LRLYM = 12;
            _RegInfo.LRLED = 31;
            ////------------------
            
        }


        /// <param name="iLRKey">1 - generate pre-activation file, 2 - info request, 4 - reset license, 8 - trial reset</param>
        protected void GetRegInfo(int iLRKey,  Form parentForm, string sVersionNumber, string sLORNETRODir )
        {
            AddToLog("");
            AddToLog("Begin GetRegInfo");

            // Locals start from the current record so that every ref argument carries the present
            // value into the helper. Any field the helper leaves alone keeps that value.
            int iLRNVarMax = _RegInfo.LRNVarMax;
            int iLRNObjMax = _RegInfo.LRNObjMax;
            int iLRNConMax = _RegInfo.LRNConMax;
            int iNSimMax = _RegInfo.NSimMax;
            int iNCPUMax = _RegInfo.NCPUMax;
            string sLRRegOwner = _RegInfo.LRRegOwner;
            string sLRRegOrganization = _RegInfo.LRRegOrganization;

            int iLRLEY = _RegInfo.LRLEY;
            int iLRLYM = _RegInfo.LRLYM;
            int iLRLED = _RegInfo.LRLED;

            int iParentHndl = 0;

            if (parentForm == null)
            {
                parentForm = Form.ActiveForm;
            }

            // Handle is read only on the form's own thread and only once it exists. Reading it
            // from another thread is not allowed in WinForms, and reading it earlier would force
            // the handle to be created. Otherwise 0 is sent.
            if (parentForm != null && !parentForm.InvokeRequired && parentForm.IsHandleCreated)
            {
                iParentHndl = (int)parentForm.Handle;
            }

            int iMuiLang = (int)nmMuiSettings.Language;
            int iLicType = 0;
            int iLicKey = 0;
            int iSupportCode = 0;
            // Support limits default to the current end date, so if the helper leaves them
            // untouched they equal it.
            int iSupportLimitYear = iLRLEY;
            int iSupportLimitMonth = iLRLYM;
            int iSupportLimitDay = iLRLED;

            AddToLog("IOSODIR: " + sLORNETRODir);

            AddToLog("Create ComObject");

            if (iLRKeyRegister == iLRKey)
            {
                iParentHndl = -1;
            }
            
            try
            {
                DllFuncCallHpr HelperDll = new DllFuncCallHpr();

                try
                {
                    // A single COM call exchanges all values through ref parameters. iLRKey is
                    // also passed by ref, and its value after the call decides whether the
                    // registration branch runs.
                    HelperDll.GetRegInfo(ref iParentHndl, 
                        ref iLRKey, 
                        sLORNETRODir, 
                        ref iLRNVarMax,                        
                        ref iLRNObjMax, 
                        ref iLRNConMax, 
                        ref iNSimMax, 
                        ref iNCPUMax, 
                        ref sLRRegOwner, 
                        ref sLRRegOrganization, 
                        ref iLRLEY, 
                        ref iLRLYM, 
                        ref iLRLED, 
                        ref iMuiLang,
                        ref iLicType, 
                        ref iLicKey,
                        ref iSupportCode,
                        ref iSupportLimitYear, 
                        ref iSupportLimitMonth, 
                        ref iSupportLimitDay);
                }
                catch (Exception ex)
                {
                    // A failing helper call returns here before _RegInfo is replaced, so the
                    // previous record stays in use.
                    AddToLog(String.Format("ERROR! GetRegInfo failed (iLRKey{0}). Message: {1}\r\n{2}", iLRKey.ToString(), ex.Message, ex.StackTrace));
                    return;
                }

                AddToLog("Release ComObject");

                // From here on, only the copied locals are used.
                Marshal.ReleaseComObject(HelperDll);

                if (iLRKeyRegister == iLRKey)
                {
                    // The request text is the request code as dash-separated hex pairs from
                    // BitConverter, then a line break, then the full text of the file at
                    // sLORNETRODir. Register passes that path as the chosen folder plus Reg_Info.
                    byte[] LRRqCode = nmActivationHelper.GenerateActivationRequestCode();
                    string sHWIDPostfix = BitConverter.ToString(nmActivationHelper.GenerateProgIDByHWIDUniqCode());
                    string sHWIDStr = File.ReadAllText(sLORNETRODir);
                    string sLicenseRqFileContents = BitConverter.ToString(LRRqCode) + "\r\n" + sHWIDStr;

                    // The output goes beside the input file, named Act_Info_ plus the hardware
                    // code in the same hex form, an underscore and the version, with _sb when
                    // Secure Boot is on, and extension .act. For example, hardware bytes 0A 1B and
                    // version 5 give Act_Info_0A-1B_5.act. The input file is then deleted and
                    // _RegInfo is left unchanged.
                    File.WriteAllText(Path.GetDirectoryName(sLORNETRODir) + @"\Act_Info_" + sHWIDPostfix + '_' + sVersionNumber + (SecureBootChecker.IsSecureBootEnabled() ? "_sb" : "") + ".act", sLicenseRqFileContents);
                    File.Delete(sLORNETRODir);

                    AddToLog("End GetRegInfo 1");
                    return;
                }
                
                ////Fill reg info.
                _RegInfo = new LORNETRO_RegistrationInfo();
                
                ////LicenseType
                _RegInfo.LRRegOrganization = sLRRegOrganization;
                // _RegInfo is now a fresh object. If an exception occurs before the end, it keeps
                // only the fields set so far, and the others stay zero or null.
                _RegInfo.LRRegOwner = sLRRegOwner;

                if (iLicType == 0)
                {
                    _RegInfo.LicenseType = null;
                }
                else
                {
                    // Bit 0x10 is the commercial flag. The net type is 0 without bit 0x20, 1 with
                    // 0x20 only, and 2 with both 0x20 and 0x40, matching how ManageNetLicense
                    // encodes SingleCorporative and MultiCorporative. For example, 0x33 gives
                    // commercial with net type 1, and 0 gives no license type at all.
                    _RegInfo.LicenseType = new nmLicenseType(((iLicType & 0x10) != 0), (nmLicenseNetType)((iLicType & 0x20) == 0 ? (int)0 : ((iLicType & 0x40) != 0 ? (int)2 : (int)1)));
                }

                // A license type that is present but not commercial throws. The outer catch logs
                // it and returns, leaving the partly filled record from above.
                if (_RegInfo.LicenseType != null && !_RegInfo.LicenseType.Commercial)
                {
                    throw new Exception(nmMUI.nmMUISupport.lornetroRegInfoLicenceDiscrepancy);
                }

                //Do not use with trial act files
                if (nmRegInfo.IsActivated() && nmActivationHelper.IsActivationTimeLimited()) 
                {
                    // With a valid, time-limited activation, the activation's limit date replaces
                    // the end date the helper returned.
                    DateTime dtTemp = nmActivationHelper.GetActivationLimitDate();

                    iLRLEY = dtTemp.Year;
                    iLRLYM = dtTemp.Month;
                    iLRLED = dtTemp.Day;
                }

                if (nmRegInfo.IsActivated())
                {
                    // Optimization type 2 takes all four limits from the activation data, and type
                    // 3 sets each of them to 100. Any other type keeps the helper's values.
                    if ((int)nmActivationHelper.GetOptimType() == 2)
                    {
                        iLRNVarMax = nmActivationHelper.GetNumIndepVar();
                        iLRNConMax = nmActivationHelper.GetNumConstraints();
                        iLRNObjMax = nmActivationHelper.GetNumCriteria();
                        iNCPUMax = nmActivationHelper.GetNumCalcNode();
                    }

                    if ((int)nmActivationHelper.GetOptimType() == 3)
                    {
                        iLRNVarMax = 100;
                        iLRNConMax = 100;
                        iLRNObjMax = 100;
                        iNCPUMax = 100;
                    }
                }                

                // new DateTime throws on an impossible date, such as February 29 in a non-leap
                // year, and the outer catch turns that into a logged return.
                DateTime dateLic = new DateTime(iLRLEY, iLRLYM, iLRLED);
                DateTime dateNow = DateTimeExtension.NowUTC(default(DateTime));
                // ts.Days truncates toward zero, so the warning shows from 10 full days before the
                // end until less than a day after it. For example, 3 days 5 hours left shows 3,
                // and 12 hours past the end still gives 0.
                TimeSpan ts = new TimeSpan(dateLic.Ticks - dateNow.Ticks);

                if (ts.Days >= 0 && ts.Days <= 10)
                {
                    if (!_bSilentMode)
                    {
                        frmLicWarning LicWarning = new frmLicWarning(ts.Days.ToString());
                        LicWarning.ShowDialog(parentForm);
                        // The warning shows once per instance: setting silent mode afterwards also
                        // suppresses later dialogs and the CheckDataExpired message.
                        this._bSilentMode = true;
                    }
                }
                ////Fill reg info
                this._RegInfo.LRLED = iLRLED;
                // Stores the possibly replaced end date and limits. NSimMax comes straight from
                // the helper, with no activation override.
                this._RegInfo.LRLEY = iLRLEY;
                this._RegInfo.LRLYM = iLRLYM;

                this._RegInfo.LRNConMax = iLRNConMax;
                this._RegInfo.LRNObjMax = iLRNObjMax;
                this._RegInfo.LRNVarMax = iLRNVarMax;
                this._RegInfo.NCPUMax = iNCPUMax;
                this._RegInfo.NSimMax = iNSimMax;

                ////--
                this._RegInfo.ProjectModeUserAccess = nmProjectModeUserAccess.Trial;
                // Access starts at Trial. Bit 0x01 replaces it with Comp, and bit 0x02 adds
                // Optimization, so 0x03 gives Comp and Optimization while 0x02 alone gives Trial
                // combined with Optimization.
                if ((iLicType & 0x01) != 0)
                {
                    this._RegInfo.ProjectModeUserAccess = nmProjectModeUserAccess.Comp;
                }
                if ((iLicType & 0x02) != 0)
                {
                    this._RegInfo.ProjectModeUserAccess |= nmProjectModeUserAccess.Optimization;
                }

                // The limits are published to the static nmProjLimit only after all overrides have
                // been applied.
                nmProjLimit.iNumberOfCriteriaMax = _RegInfo.LRNObjMax;
                nmProjLimit.iNumberOfIndependentVariablesMax = _RegInfo.LRNVarMax;
                nmProjLimit.iNumberOfConstraintsMax = _RegInfo.LRNConMax;
                ////--
                this._RegInfo.SupportCode = iSupportCode;
                this._RegInfo.LicenseKey = iLicKey;
                this._RegInfo.SupportLimitYear = iSupportLimitYear;
                this._RegInfo.SupportLimitMonth = iSupportLimitMonth;
                this._RegInfo.SupportLimitDay = iSupportLimitDay;

                AddToLog("End GetRegInfo 2");
            }
            catch (Exception e)
            {
                // Any failure after the helper call, including the non-commercial check, ends here
                // with only a log entry and no message to the user.
                AddToLog(String.Format("ERROR! GetRegInfo failed 2 (iLRKey{0}). Message: {1}\r\n{2}", iLRKey.ToString(), e.Message, e.StackTrace));
                return;
            }
        }
        //------------------------------------------
        public string LicenseTypeToStartScreenPathPostfix()
        {
            // Only the commercial flag affects the result: null gives NotRegistered, and otherwise
            // the result is Academic or Commercial whatever the net type. The four checks cover
            // every combination of the flag and the net type.
            var lt = RegInfo.LicenseType;
            
            if (lt == null)
            {
                return "NotRegistered";
            }

            if (!lt.Commercial && nmLicenseNetType.Local == lt.NetType)
            {
                return "Academic";
            }

            if (lt.Commercial && nmLicenseNetType.Local == lt.NetType)
            {
                return "Commercial";
            }

            if (!lt.Commercial && nmLicenseNetType.Local != lt.NetType)
            {
                return "Academic";
            }

            if (lt.Commercial && nmLicenseNetType.Local != lt.NetType)
            {
                return "Commercial";
            }

            return "ERROR";
        }
        //returns string representation of license type
        public string LicenseTypeToString()
        {
            // Reads through RegInfo, so a throttled refresh may run first.
            return LicenseTypeToString(RegInfo.LicenseType);
        }

        public static string LicenseTypeToString(nmLicenseType lt)
        {
			// Unlike the start-screen postfix, this separates local from corporate licenses: any
			// non-Local net type picks the Corporate text.
			if (lt == null)
            {
                return nmMUI.nmMUISupport.lornetroRegInfoLicText_NotRegistered;
            }

            if (!lt.Commercial && nmLicenseNetType.Local == lt.NetType)
            {
                return nmMUI.nmMUISupport.lornetroRegInfoLicText_Academic;
            }

            if (lt.Commercial && nmLicenseNetType.Local == lt.NetType)
            {
                return nmMUI.nmMUISupport.lornetroRegInfoLicText_Commercial;
            }

            if (!lt.Commercial && nmLicenseNetType.Local != lt.NetType)
            {
                return nmMUI.nmMUISupport.lornetroRegInfoLicText_AcademicCorporate;
            }

            if (lt.Commercial && nmLicenseNetType.Local != lt.NetType)
            {
                return nmMUI.nmMUISupport.lornetroRegInfoLicText_CommercialCorporate;
            }

            return "ERROR";
        }
        //--------------------------------------------------------------------
        //  Define information about License key and licence limits
        public bool IsLicPresent
        {
            get
            {
                // True for any non-null type. The Lite refresh always sets a type, so after it
                // this returns true.
                return RegInfo.LicenseType != null;
            }
        }

        /// <summary>
        /// License may lose some of its full power because it expires(but still present)
        /// </summary>
        /// <returns></returns>
        public bool IsPartiallyActivation()
        {
            //check full license presence
            return   (RegInfo.LicenseType == null);
        }
        /// <summary>
        /// Builds the owner text from two parts. With no license type, the first part is the
        /// calculation-forbidden message; otherwise it lists the variable, constraint and criterion
        /// limits, and the CPU count is added only in Net mode. Any failure returns the
        /// bad-license-file text plus the exception message instead of throwing.
        /// </summary>
        public string GetOwnerRegInfoStr(nmProjectMode projectMode)
        {
            try
            {
                string _regInfoStr = string.Empty;
                string sLicCPUMaxInfo = string.Empty;

                if (RegInfo.LicenseType == null)
                {
                    _regInfoStr = nmMUI.nmMUISupport.lornetroRegInfoCalculationIsForbidden;
                }
                else
                {
                    string sLicSupportCode = string.Format(nmMUI.nmMUISupport.lornetroRegInfoSupportCode, RegInfo.SupportCode, RegInfo.SupportCode == 0 ? "" : string.Format(nmMUI.nmMUISupport.lornetroRegInfoSupportData, RegInfo.SupportLimitYear, RegInfo.SupportLimitMonth, RegInfo.SupportLimitDay));
                    _regInfoStr = string.Format(nmMUI.nmMUISupport.lornetroRegInfoNumberLimit, RegInfo.LRNVarMax, RegInfo.LRNConMax, RegInfo.LRNObjMax);
                    string sLicAvailPeriodInfo = string.Format(nmMUI.nmMUISupport.lornetroRegInfoLicData, RegInfo.LRLEY, RegInfo.LRLYM, RegInfo.LRLED);
                    string sLicKey = string.Format(nmMUI.nmMUISupport.lornetroRegInfoLicKey, RegInfo.LicenseKey);

                    if (nmProjectMode.Net == projectMode)
                    {
                        sLicCPUMaxInfo = string.Format(nmMUI.nmMUISupport.lornetroRegInfoLicCpuMaxCount, RegInfo.NCPUMax);
                    }
                }

                return string.Format(nmMUI.nmMUISupport.lornetroRegInfoOwnerText, _regInfoStr, sLicCPUMaxInfo );
            }
            catch (Exception ex)
            {
                return nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_BadLicFile_Text + ex.Message;
            }
        }

        //-------------------------------------------------------------------
        public void Register(string sVersionNumber)
        {
            try
            {
                // Key 1 opens the folder dialog. A cancelled dialog returns with no message, while
                // exceptions not caught inside GetRegInfo are shown in an error box.
                string sLORNETRODir = GetRegInfoPath(1);

                if (string.IsNullOrEmpty(sLORNETRODir)) return;

                this.Register(sVersionNumber, sLORNETRODir);
            }
            catch (Exception e)
            {
                nmMessageBox.Show(Form.ActiveForm, 
                                  nmMUI.nmMUISupport.lornetroRegInfoRegErrorText + e.Message,
                                  nmMUI.nmMUISupport.lornetroRegInfoRegErrorCaption,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
            }
        }
        public void Register(string sVersionNumber, string outputFilePath)
        {
            // Key 1 makes the four-argument GetRegInfo read outputFilePath, write the activation
            // request beside it and then delete it. _RegInfo is not changed on this path.
            this.GetRegInfo(1, null, sVersionNumber, outputFilePath);
        }
        //-------------------------------------------------------------------
        public bool ManageNetLicense()
        {
            try
            {
                AddToLog("");
                AddToLog("Begin ManageNetLicense");
                // 0 is sent when no form is active.
                int iParentHndl = Form.ActiveForm != null ? (int)Form.ActiveForm.Handle : 0;

                string sLORNETRODir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + '\\';

                int iMuiLang = (int)nmMuiSettings.Language;
                int iCPUAccepted = 0;
                int iLicType = 0;

                // A null LicenseType throws here, and the catch below then makes the method return
                // true.
                if (RegInfo.LicenseType.Commercial)
                {
                    iLicType |= 0x10;
                }

                // Encodes the net type with the bits the four-argument GetRegInfo decodes:
                // SingleCorporative sets 0x20, MultiCorporative sets 0x20 and 0x40, and Local sets
                // nothing. Any other value throws.
                switch (RegInfo.LicenseType.NetType)
                {
                    case nmLicenseNetType.SingleCorporative:
                        iLicType |= 0x20;
                        break;
                    case nmLicenseNetType.MultiCorporative:
                        iLicType |= 0x20 | 0x40;
                        break;
                    default:
                        throw new Exception(String.Format("Unknown item of nmLicenseNetType enum! Value: {0}", RegInfo.LicenseType.NetType));
                    case nmLicenseNetType.Local:
                        break;
                        
                }

                AddToLog("Create ComObject");

                DllFuncCallHpr HelperDll = new DllFuncCallHpr();


                // The helper reports its result through iCPUAccepted, and any nonzero value means
                // true.
                HelperDll.ManageNetLicense(ref iParentHndl, sLORNETRODir, iMuiLang, RegInfo.LicenseKey, ref iCPUAccepted);

                AddToLog("Release ComObject");

                Marshal.ReleaseComObject(HelperDll);

                AddToLog("End ManageNetLicense");

                return 0 != iCPUAccepted;
            }
            catch (Exception)
            {
                AddToLog("ManageNetLicense ERROR");
                // Every failure, including an unknown net type or a missing license type, is
                // logged and reported as true, the same as an accepted result.
                return true;
            }
        }
        #region License status 
        //--------------------------------------------------------------------
        public bool IsDataExpired
        {
            get
            {
                
                // Only time-limited activations can expire. Without one, or without a license
                // type, the answer is false.
                if (!nmActivationHelper.IsActivationTimeLimited()) //only time-limited files could expire
                {
                    return false;
                }

                var lreg = this.RegInfo;
                if (lreg.LicenseType == null)
                {
                    return false;
                }
                DateTime now_date = DateTimeExtension.NowUTC(default(DateTime));
                DateTime lic_date = new DateTime(1, 1, 1);
                try
                {
                    // lreg is the live _RegInfo, so the February 29 fallback below rewrites the
                    // stored end date to March 1 for every later reader. Any other impossible date
                    // counts as not expired.
                    lic_date = new DateTime(lreg.LRLEY, lreg.LRLYM, lreg.LRLED);
                }
                catch (System.Exception)
                {
                    //if time limit is February 29 then probably the year has no leap day in it (which is fine) 
                    if (2 == lreg.LRLYM && 29 == lreg.LRLED)
                    {
                        lreg.LRLYM = 3;
                        lreg.LRLED = 1;
                        lic_date = new DateTime(lreg.LRLEY, lreg.LRLYM, lreg.LRLED);
                    }
                    else
                    {
                        return false;
                    }
                }
                // The end date means midnight at its start, compared with UTC now, so on the end
                // day itself the data already counts as expired.
                if (lic_date > now_date) //strictly greater
                {
                    return false;
                }
                else
                {
                    return true;
                }


            }
        }

        //--------------------------------------------------------------------
        public static bool IsActivated()
        {
            // Static: reads activation state only from nmActivationHelper, independent of any
            // instance's RegInfo.
            return  !nmActivationHelper.ActivationIsInvalid(false);
        }        
        public bool CheckDataExpired()
        {
            // Returns true when the data may still be used. The warning box appears only when the
            // data is expired and the instance is not silent, and the near-expiry dialog may
            // already have switched silent mode on.
            bool expired = IsDataExpired;
            if (expired)
            {
                string sMessage = nmMUI.nmMUISupport.lornetroRegInfoDataExpiredText;
                
                if (!this._bSilentMode)
                {
                    nmWinControls.nmMessageBox.Show(Form.ActiveForm, 
                        sMessage,
                        nmMUI.nmMUISupport.lornetroRegInfoDataExpiredCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            
            return !expired;
        }
        public bool IsPMModeAllowed()
        {
            // No license check is made here: both mode queries return true unconditionally.
            return true;
        }
        public bool IsNMModeAllowed()
        {
            return true;
        }
        #endregion License status 

        #region Log operations
        //--------------------------------------------------------------------
        public bool LogIsLocked
        {
            get { return m_Log.Locked; }
            set { m_Log.Locked = value; }
        }
        //--------------------------------------------------------------------
        //  Empty log file
        //--------------------------------------------------------------------
        public void ClearLog()
        {

            m_Log.Clear();
        }
        //--------------------------------------------------------------------
        void AddToLog(string sStr)
        {
            // Passing a typed null string selects the string overload of nmLog.Add rather than the
            // one taking an Exception.
            m_Log.Add(sStr, (string)null);
        }
        //--------------------------------------------------------------------
        void AddToLog(string sStr, Exception e)
        {
            m_Log.Add(sStr, e);
        }
        #endregion Log operations
    }
}
