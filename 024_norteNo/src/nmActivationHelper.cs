/*
 * Manages the program's licence activation. It fetches activation data from a licence server,
 * decides where the licence file lives, loads that file into one shared nmLicenseClass instance
 * and answers capability queries from it. LoadActivationCode, called directly or through
 * LoadActivationCodeFromDefaultPlace, must succeed before the Get and Is accessors return real
 * values; until then they return 0 or false. File locations are searched in order: an additional
 * path named from a hardware-derived hash, then the install directory, then a fixed default. CRC32
 * and MD5 helpers produce codes that are compared with registry values, and SetValue/GetValue keep
 * settings in an INI file.
 */
using COMNtwrkHlprLibLib;
using nmRegMUIConst;
using nmShared;
using nmSharedConst;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
namespace norteNo
{
    public  class nmActivationHelper
    {
        public nmActivationHelper()
        {

        }

        // What GetOptimType and GetAproxType return (nmRegInfo: optimization type 3 is the network
        // licence; 044 dlgAbout: approximation 0 none, 1 standard).
        public enum enOptimType { ltOptimNone = 0, ltNetworkLicense = 3 }
        public enum enAproxType { ltAproxNone = 0, ltAproxStandard = 1 }

        /// <summary>
        /// Licence data shared by the whole process; null means nothing is loaded or the last load
        /// failed with a COM error, and every accessor checks for that first.
        /// </summary>
        private static nmLicenseClass _clsLicData = null;

        /// <summary>
        /// CRC32 of the bytes most recently loaded by LoadActivationCode.
        /// </summary>
        private static byte[] _old_hash = null;

        private static byte[] Key ={0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00,0x00};
        private static byte[] IV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00,0x00, 0x00, 0x00,0x00 };

        private static byte[] XorKey = { 0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00,0x00, 0x00, 0x00 };

        /// <summary>
        /// When true, GetLicenseFileNameFromDefaultPlace ignores the additional path even if that
        /// file exists.
        /// </summary>
        public static bool SkipDefaultLoading = false;

        /// <summary>
        /// Asks the server for its public key, turns the reply into network activation data and
        /// writes it to a new temporary file. It returns that file's path, and the caller deletes
        /// the file. A failure packet or an error-message packet raises an exception carrying the
        /// payload as hex or as UTF-8 text.
        /// </summary>
        public static string GetActivationFromServer(string ip, int port)
        {
            try
            {
                sigmaLicClientCoreClass sc = new sigmaLicClientCoreClass();
                byte requestType = sigmaSimpleLicNetPacketTypes.packetGetPublicKey;
                byte[] key = null;
                // requestType is passed by ref: it goes out as the request kind and comes back as
                // the answer kind, which the checks below inspect.
                key = sigmaNetworkHelper.SendRequestAndGetAnswer(ip, port, ref requestType, null);
                if ( requestType == sigmaSimpleLicNetPacketTypes.packetAnswerFail)
                {
                   throw new Exception(nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_BadNetworkLicRequestMsg + BitConverter.ToString(key));
                }
                if (requestType == sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg)
                {
                    throw new Exception(Encoding.UTF8.GetString(key));
                }

                byte[] data = (byte[])sc.CreateNetworkActivationByPublicKey(key);

                // GetTempFileName creates an empty, uniquely named file, which is then overwritten
                // with the activation data.
                string sTempPath = Path.GetTempFileName();
                File.WriteAllBytes(sTempPath, data);

                return sTempPath;
            }
            catch (Exception ex)
            {
               throw ex;
            }
        }

        /// <summary>
        /// Installs server-provided activation. If the licence directory is the additional path,
        /// the file is copied there under a fixed name. Otherwise it is handed to actSvr.exe, which
        /// runs elevated when the process is not admin, and this call blocks until that process
        /// exits. The temporary file is deleted in both cases.
        /// </summary>
        public static void ActivateFromServer(string ip, int port)
        {
            string licCopiedFile = GetActivationFromServer(ip, port);
            // Failures of GetActivationFromServer surface as exceptions, so this early return only
            // covers an empty path.
            if (string.IsNullOrEmpty(licCopiedFile))
            {
                return;
            }

            bool bIsAdditionalPath = false;
            string targetLicFile = GetLicenseDirectoryFromDefaultPlace( out bIsAdditionalPath);
            if(!bIsAdditionalPath )
            {
                int iResult = 0;
                byte[] hash = GetCrc32(licCopiedFile);

                // Arguments are pipe-separated: a status code (always 0 here), the file's CRC32 as
                // dash-separated hex, the quoted temporary path and the letter I, e.g.
                // 0|1A-2B-3C-4D|"<temp path>"|I.
                string sArgs = iResult.ToString() + "|" + BitConverter.ToString(hash) + "|\"" + licCopiedFile + "\"|I";

                ProcessStartInfo psi = new ProcessStartInfo();
                psi.UseShellExecute = true;
                psi.WorkingDirectory = Application.StartupPath;
                // actSvr.exe must sit beside the executable; UseShellExecute must be true for the
                // runas verb to request elevation.
                psi.FileName = Application.StartupPath + "\\actSvr.exe";
                psi.Arguments = sArgs;
                if (!nmUACSupport.IsAdmin)
                    psi.Verb = "runas";

                Process.Start(psi).WaitForExit();
            }
            else
            {
                // Overwrites any licence file of that fixed name that is already in the directory.
                File.Copy(licCopiedFile, targetLicFile + "\\IOSO_ACT.LIC", true);
            }
            File.Delete(licCopiedFile);
        }

    /// <summary>
    /// Parses dash-separated hex into bytes, e.g. "0A-ff-3" gives 0x0A, 0xFF, 0x03. A part that is
    /// not a valid hex byte makes the whole result null, and a null sCode throws at Split, before
    /// the try.
    /// </summary>
    static public byte[] ActCodeFromStr(string sCode)
        {
            string[] parts = sCode.Split('-');
            if (parts == null)
                return null;

            byte[] aInput = new byte[parts.Length];
            try
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    aInput[i] = Convert.ToByte(parts[i], 16);
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return aInput;
        }

        /// <summary>
        /// The result is CRC32 applied to the 16-byte MD5 digest of data, not to data itself.
        /// </summary>
        static public byte[] GenerateCode(byte[] data)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] hashedData1 = md5Hasher.ComputeHash(data);

            CRC32 hasher = new CRC32();
            return hasher.ComputeHash(hashedData1);
        }

        public static byte[] GenerateActivationRequestCode()
        {
            RegCodeHelperClass licHelObj = new RegCodeHelperClass();
            byte[] hash = (byte[])licHelObj.GetRegCode();

            return hash;
        }
        public static byte[] GenerateAcademicLicense()
        {
            nmLicenseClass licHelObj = new nmLicenseClass();
            byte[] hash = (byte[])licHelObj.AcademicLic;

            return hash;
        }
        /// <summary>
        /// produce PachID Code for checking if license is for current machine
        /// </summary>
        /// <returns></returns>
        public static byte[] GenerateProgIDByHWIDUniqCode()
        {
            RegCodeHelperClass licHelObj = new RegCodeHelperClass();
            CRC32 hasher = new CRC32();

            byte[] hash = (byte[])licHelObj.GetProgID();

            // The program ID from the COM helper is reduced by CRC32; Getv4_format_fileName embeds
            // this hash in the licence file name.
            return hasher.ComputeHash(hash);
        }

        /// <summary>
        /// Reads the whole file into memory; a missing or unreadable file throws to the caller.
        /// </summary>
        public static byte[] GetCrc32(string sPathToLicFile)
        {
            byte[] data = File.ReadAllBytes(sPathToLicFile);
            CRC32 hasher = new CRC32();
            byte[] hash = hasher.ComputeHash(data);

            return hash;
        }
        /// <summary>
        /// Compares the file's CRC32 with the ActCode value under the server application's HKLM
        /// key.
        /// </summary>
        public static bool IsLServerLicFileActivated(string sPathToLicFile)
        {
            return IsLServerLicActivatedInternal(nmMUIConst.csRegKeyServerAppName, sPathToLicFile);
        }

        //--------------------------------------------------
        private static bool IsClientLicActivatedInternal(string sPathToLicFile)
        {
            try
            {
                byte[] data = File.ReadAllBytes(sPathToLicFile);
                CRC32 hasher = new CRC32();
                byte[] hash = hasher.ComputeHash(data);

                string sSubKey = "IOSO_CLIENT_LICENSE_SETTINGS";
                string sAppCodeValue = BitConverter.ToString(hash);
                string sActCode = GetValue(sSubKey, "ActCode");

            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when the key exists, ActCode is present and its bytes equal the file's CRC32
        /// byte for byte. Any exception, including ActCode not being a byte array, yields false.
        /// </summary>
        private static bool IsLServerLicActivatedInternal(string sRegPath, string sPathToLicFile)
        {
            try
            {
                byte[] data = File.ReadAllBytes(sPathToLicFile);
                CRC32 hasher = new CRC32();
                byte[] hash = hasher.ComputeHash(data);

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sRegPath, false);
                if (key == null)
                    return false;

                object objAppCodeValue = key.GetValue("ActCode");
                if (objAppCodeValue == null)
                    return false;

                // small protection
                byte[] code = (byte[])objAppCodeValue;
                if (code.Length != hash.Length)
                    return false;

                for (int i = 0; i < code.Length; i++)
                {
                    if (code[i] != hash[i])
                        return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        //--------------------------------------------------
        public static bool ActivationIsInvalid(bool bSkipDefaultLoad = false)
        {
            if (!bSkipDefaultLoad)
            {
                if (!LoadActivationCodeFromDefaultPlace())
                {
                    return true;
                }
            }

            if (!IsActivationTimeLimited()) // IOSO license from can be time limited
                return false;

            DateTime endDate = GetActivationLimitDate();

            DateTime dtToday = DateTimeExtension.NowUTC();

            // endDate is midnight at the start of the last day of the limit month, and it is
            // compared by ticks with the current UTC time.
            if (dtToday.Ticks > endDate.Ticks)
                return true;

            return false;
        }

        /// <summary>
        /// Renders the file bytes as uppercase hex without zero padding, with a dash after each odd
        /// index; e.g. bytes 0A 1B 2C 3D give "A1B-2C3D". A missing file or a read error gives "".
        /// </summary>
        public static string GetUncodedActivationCode(string sPathToLicFile)
        {
            if (!File.Exists(sPathToLicFile))
                return "";

            try
            {
                byte[] data = File.ReadAllBytes(sPathToLicFile);
                string sRes = "";
                for (int i = 0; i < data.Length; i++)
                {
                    sRes += Convert.ToString(data[i], 16).ToUpper() + (i == data.Length-1 || i % 2 == 0 ? "" : "-");
                }
                return sRes;
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// Returns the parent directory of the additional licence path when that path is an
        /// existing directory, with bIsAdditionalPath true. Otherwise it returns the
        /// install-directory licence file if that file exists, else
        /// sigmaLicenseConst._sPathToLicFile, with bIsAdditionalPath false.
        /// </summary>
        public static string GetLicenseDirectoryFromDefaultPlace(out bool bIsAdditionalPath)
        {
            bIsAdditionalPath = true;
            string sLicenseFormat_fileName = Getv4_format_fileName();

            string sAdditionalLicenseFullPath = nmGetAdditionalFilePath.GetAdditionalLicenseFullPath(sLicenseFormat_fileName);
            if (string.IsNullOrEmpty(sAdditionalLicenseFullPath) || !Directory.Exists(sAdditionalLicenseFullPath))
            {

                        bIsAdditionalPath = false;

                        string iosoPath = sigmaLicenseConst.GetIOSOInstallPath() + "\\Access\\" + sLicenseFormat_fileName;

                        if (File.Exists(iosoPath))
                            return iosoPath;

                        return sigmaLicenseConst._sPathToLicFile;

            }

            return  Path.GetDirectoryName( sAdditionalLicenseFullPath);
        }

        /// <summary>
        /// Places the hardware-derived hash, as dash-separated hex, between the fixed prefix and
        /// the .LIC extension.
        /// </summary>
        private static string Getv4_format_fileName()
        {
            return "IOSO_" + BitConverter.ToString(GenerateProgIDByHWIDUniqCode()) + ".LIC";
        }
        /// <summary>
        /// Uses the same search order as GetLicenseDirectoryFromDefaultPlace, but tests the
        /// additional path as a file and returns a file path. SkipDefaultLoading forces the
        /// fallback.
        /// </summary>
        public static string GetLicenseFileNameFromDefaultPlace(out bool bIsAdditionalPath)
        {
            bIsAdditionalPath = true;
            string sLicenseFormat_fileName = Getv4_format_fileName();

            string sPathToLicFile = nmGetAdditionalFilePath.GetAdditionalLicenseFullPath(sLicenseFormat_fileName);
            if (SkipDefaultLoading || string.IsNullOrEmpty(sPathToLicFile) || !File.Exists(sPathToLicFile))
            {
                string iosoPath = sigmaLicenseConst.GetIOSOInstallPath() + "\\Access\\" + sLicenseFormat_fileName;

                if (File.Exists(iosoPath))
                {
                    sPathToLicFile = iosoPath;
                }
                else
                {
                    sPathToLicFile = sigmaLicenseConst._sPathToLicFile ;
                }
                bIsAdditionalPath = false;
            }

            return sPathToLicFile;
        }
        public static string  GetLicenseFileNameFromDefaultPlace()
        {
            return GetLicenseFileNameFromDefaultPlace(out bool _);
        }

        /// <summary>
        /// False when the chosen file is missing or loading fails; the COM error code is discarded.
        /// </summary>
        public static bool LoadActivationCodeFromDefaultPlace()
        {
            string licFileName = GetLicenseFileNameFromDefaultPlace();
            if (!File.Exists(licFileName))
                return false;

            int iErrCode = 0;
            return LoadActivationCode(licFileName, out iErrCode);
        }

        /// <summary>
        /// Replaces the shared licence data. On a COM error during Init the shared data is cleared
        /// and the error code is returned in iRetErrCode. A missing file returns false and leaves
        /// earlier data in place. Other exceptions, such as a read failure, propagate to the
        /// caller.
        /// </summary>
        public static bool LoadActivationCode(string sPathToLicFile, out int iRetErrCode)
        {
            try
            {
                iRetErrCode = 0;
                if (!File.Exists(sPathToLicFile)) // in some cases we move license file
                    return false;
                byte[] bytes = File.ReadAllBytes(sPathToLicFile);
                CRC32 hasher = new CRC32();
                byte[] hash = hasher.ComputeHash(bytes);


                // The field is assigned before Init runs, so a throwing Init relies on the catch
                // to reset it to null; otherwise IsActivationCodeLoaded would report a half-built
                // object.
                _clsLicData = new nmLicenseClass();
                _clsLicData.Init(bytes);

                _old_hash = hash;
            }
            catch (COMException ex)
            {
                _clsLicData = null;
                iRetErrCode = ex.ErrorCode;

                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns 0 when nothing is loaded or when the COM error code is 0x80040211; any other COM
        /// error is rethrown. GetNumConstraints, GetNumCriteria, GetNumCalcNode and GetAproxType
        /// follow the same pattern.
        /// </summary>
        public static int  GetNumIndepVar()
        {
            if (_clsLicData == null)
                return 0;

            try
            {
                return _clsLicData.NumIndepVar;
            }
            catch (COMException ex)
            {
                // unchecked is needed because the HRESULT exceeds int.MaxValue and turns negative
                // as an int, which matches how COMException.ErrorCode reports it.
                if (unchecked((int)0x80040211) == ex.ErrorCode) // error in lic file
                    return 0;
                throw ex;
            }
        }

        public static int GetNumConstraints()
        {
            if (_clsLicData == null)
                return 0;
            try
            {
                return _clsLicData.NumConstraints;
            }
            catch (COMException ex)
            {
                if ( unchecked((int)0x80040211) == ex.ErrorCode) // error in lic file
                    return 0;
                throw ex;
            }
        }
        public static int GetNumCriteria()
        {
            if (_clsLicData == null)
                return 0;
            try
            {
                return _clsLicData.NumCriteria;
            }
            catch (COMException ex)
            {
                if (unchecked((int)0x80040211) == ex.ErrorCode) // error in lic file
                    return 0;
                throw ex;
            }
        }
        public static int GetNumCalcNode()
        {
            if (_clsLicData == null)
                return 0;
            try
            {
                return _clsLicData.NumCalcNode;
            }
            catch (COMException ex)
            {
                if (unchecked((int)0x80040211) == ex.ErrorCode) // error in lic file
                    return 0;
                throw ex;
            }
        }

        public static bool IsActivationCodeLoaded()
        {
            return _clsLicData != null ;
        }

        /// <summary>
        /// Returns dtDefault when nothing is loaded and the current UTC time when there is no time
        /// limit. Otherwise it returns the last day of the limit month, e.g. a limit on the 5th of
        /// a 30-day month becomes the 30th of that month at midnight.
        /// </summary>
        public static DateTime GetActivationLimitDate(DateTime dtDefault)
        {
            if(_clsLicData == null)
                  return dtDefault;
            if (!_clsLicData.IsTimeLimited)
                return DateTimeExtension.NowUTC();
            DateTime dt = _clsLicData.TimeLimit;
            return new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));
        }
        public static DateTime GetActivationLimitDate()
        {
            return GetActivationLimitDate(DateTimeExtension.NowUTC());
        }


        /// <summary>
        /// Loads from the default place on demand, so calling this can replace the shared licence
        /// data.
        /// </summary>
        public static bool IsActivationTimeLimited()
        {
            if (!IsActivationCodeLoaded())
            {
                if (!LoadActivationCodeFromDefaultPlace())
                {
                    return false;
                }

            }

            if (_clsLicData == null)
                return false;

            return _clsLicData.IsTimeLimited;
        }
        public static bool IsLicServerActivation()
        {
            if (_clsLicData == null)
                return false;

            return _clsLicData.IsLicServer;
        }
        /// <summary>
        /// Any non-zero licence type counts as allowing optimisation calculations.
        /// </summary>
        public static bool IsOptimCalcAvailableByAct()
        {
            if (_clsLicData == null)
                return false;

            return _clsLicData.GetLicType != 0;
        }

        /// <summary>
        /// Values correspond to enOptimType, and types not listed there are passed through
        /// unchanged.
        /// </summary>
        public static int GetOptimType()
        {
            return _clsLicData == null ? 0 : _clsLicData.GetLicType;
        }
        public static int GetAproxType()
        {
            if (_clsLicData == null)
                return 0;

            try
            {
                return _clsLicData.GetAproxType;
            }
            catch (COMException ex)
            {
                if (unchecked((int)0x80040211) == ex.ErrorCode) // error in lic file
                    return 0;
                throw ex;
            }
        }
     

        public static int GetLicOwnerType()
        {
            return _clsLicData == null ? 0 : _clsLicData.GetLicOwnerType;
        }

        /// <summary>
        /// XORs the first ten bytes of data with XorKey into a new ten-byte array. Bytes past the
        /// tenth are ignored, data shorter than ten bytes throws IndexOutOfRangeException, and
        /// applying the method twice restores the input.
        /// </summary>
        public static byte[] DataXOR(byte[] data)
        { 
                    return new byte[]{ (byte)(data[0] ^ XorKey[0]), (byte)(data[1] ^ XorKey[1]),
                            (byte)(data[2] ^ XorKey[2]),(byte) (data[3] ^ XorKey[3]),
                            (byte)(data[4] ^ XorKey[4]),(byte) (data[5] ^ XorKey[5]),
                            (byte)(data[6] ^ XorKey[6]),(byte) (data[7] ^ XorKey[7]),
                            (byte)(data[8] ^ XorKey[8]),(byte) (data[9] ^ XorKey[9])};
        }

        /// <summary>
        /// Settings file in the common application-data folder shared by all users; SetValue and
        /// GetValue open a new INIManager on it for each call.
        /// </summary>
        public static string GetLicSettingFilePath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Northwind Labs\\LicServer\\settings.ini";
        }

        public static void SetValue(string aSection, string aKey, string aValue)
        {
            INIManager mgr = new INIManager(GetLicSettingFilePath());
            mgr.WritePrivateString(aSection, aKey, aValue);
        }

        /// <summary>
        /// Returns an empty string when the file, section or key is missing, as
        /// INIManager.GetPrivateString does.
        /// </summary>
        public static string GetValue(string aSection, string aKey)
        {
            INIManager mgr = new INIManager(GetLicSettingFilePath());
            return mgr.GetPrivateString(aSection, aKey);
        }

    }
}
