/*
 * Wraps a COM license object and the task generator that uses it, and handles network licenses
 * with a server at _sIp:_iPort. LoadLic must run first: it loads the license file and, for a
 * network license, activates it through the server. GenerateTask, ReadInputs and the approximation
 * encode/decode each run in a retry loop under lock(this). A request-needed or update-needed COM
 * error makes them fetch or refresh the net license and try again; other codes end in an
 * exception. ReadInputs uses the generator that the last GenerateTask or approximation call
 * created.
 */
using COMNtwrkHlprLibLib;
using nmSharedConst;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace nmOptimizerLib
{
    public class nmLicenseManagment
    {
        /// <summary>
        /// Null until LoadLic succeeds or a constructor receives a license; Loaded reports this.
        /// LoadLic failures and ReleaseLicense set it back to null.
        /// </summary>
        private nmLicenseClass _license = null;
        /// <summary>
        /// Replaced by a new generator on every GenerateTask and MakeApproximationData call;
        /// ReadInputsInternal uses whichever one was made last.
        /// </summary>
        private sigmaTaskGeneratorClass _gen;
        /// <summary>
        /// The last net license received from the server. Update packets and the release packet
        /// send it back, and ReleaseLicense does nothing while it is null.
        /// </summary>
        private byte[] _currentNetLic;
        private string _sIp;
        private int _iPort;
        /// <summary>
        /// Set once a net license has been requested and assigned; CheckLicenseInternal acts only
        /// while this is true. LoadLic and ReleaseLicense clear it.
        /// </summary>
        private bool _bLicenseValidCheckThreadFlag = false;
        private object _oLicenseValidCheckThreadFlagSynchroObject = new object();

        private enum ApproximationDataActions
        {
            Encode,
            Decode
        }

        public nmLicenseManagment()
            : this(null)
        { }

        /// <summary>
        /// A license passed here makes LoadLic skip reading the file.
        /// </summary>
        public nmLicenseManagment(nmLicenseClass license)
        {
            _license = license;
        }

        public bool Loaded { get { return _license != null; } }

        /// <summary>
        /// Uses the default license location when path2Lic is empty, and loads the file only if no
        /// license is held yet. Non-network types return true at once. Network licenses send an
        /// activation request and activate with the reply. A fail reply returns false; an
        /// error-message reply throws its UTF-8 text. Any exception nulls _license before being
        /// rethrown, so Loaded becomes false.
        /// </summary>
        public bool LoadLic(string sIp, int iPort, string path2Lic = "")
        {
            try
            {
                // Stored before any check, because every later request, update and release goes to
                // this address.
                _sIp = sIp;
                _iPort = iPort;

                byte ui8;
                string path2Ed = path2Lic != "" ? path2Lic : norteNo.nmActivationHelper.GetLicenseFileNameFromDefaultPlace();
                if (!File.Exists(path2Ed)) { throw new Exception("License not found."); }

                if (_license == null)
                {
                    _license = new nmLicenseClass();
                    _license.Init(File.ReadAllBytes(path2Ed));
                }

                if (((int)sigmaSimpleLicenseTypes.sltNetwork) != _license.GetLicType) { return true; }

                _bLicenseValidCheckThreadFlag = false;

                var licClient = new sigmaLicClientCoreClass();
                licClient.AssignLic(_license);

                var notActivatedNetLic = (byte[])licClient.GenNetActivationRequest();
                ui8 = sigmaSimpleLicNetPacketTypes.packetGetActivation;
                // ui8 goes in as the packet type and comes back holding the reply type, which the
                // next two lines test.
                var ans = SendRequestAndGetAnswer(ref ui8, notActivatedNetLic);
                if (ui8 == sigmaSimpleLicNetPacketTypes.packetAnswerFail) { return false; }
                if (ui8 == sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg) { throw new Exception(System.Text.Encoding.UTF8.GetString(ans)); }
                licClient.Activate(ans);
            }
            catch (COMException e)
            {
                _license = null;
                throw (e);
            }
            catch (Exception e)
            {
                _license = null;
                throw (e);
            }

            return true;
        }

        /// <summary>
        /// iCalcNodeCount is used only for the license request parameters. On request-needed the
        /// loop requests a license and retries; on update-needed it refreshes the net license and
        /// retries; any other COM code is wrapped and thrown.
        /// </summary>
        public byte[] GenerateTask(AnalysisInputDef[] arrAnalysisInputs, AnalysisResponseDef[] arrAnalysisResponses, SyntheticDef[] arrSynthetics, int iCalcNodeCount)
        {
            lock (this)
            {
                byte[] ret = null;
                _gen = new sigmaTaskGeneratorClass();

                while (true)
                {
                    try
                    {
                        ret = (byte[])_gen.GenerateTask(_license, arrAnalysisInputs, arrAnalysisResponses, arrSynthetics);
                        break;
                    }
                    catch (COMException ex)
                    {
                        if ((int)sigmaTaskGeneratorErrors.E_SIGMA_LICENSE_NETLIC_REQUEST_NEED == ex.ErrorCode)
                        {
                            RequestLicense(arrAnalysisInputs, arrAnalysisResponses, arrSynthetics, iCalcNodeCount);
                        }
                        else if ((int)sigmaTaskGeneratorErrors.E_SIGMA_LICENSE_NETLIC_UPDATE_NEED == ex.ErrorCode)
                        {
                            UpdateLicense();
                        }
                        else
                        {
                            throw new Exception("Unexpected error. Code: " + ex.ErrorCode.ToString(), ex);
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Retries only on update-needed, rewinding the stream to where this call began, because
        /// ReadInputsInternal consumes every remaining byte. Needs _gen from an earlier
        /// GenerateTask or approximation call.
        /// </summary>
        public AMDataIn[] ReadInputs(BinaryReader br)
        {
            lock (this)
            {
                AMDataIn[] ret;
                while (true)
                {
                    //remember position of first byte for rewind if needed
                    var pos = br.BaseStream.Position;

                    try
                    {
                        ret = ReadInputsInternal(br);
                        break;
                    }
                    catch (COMException ex)
                    {
                        if ((int)sigmaTaskGeneratorErrors.E_SIGMA_LICENSE_NETLIC_UPDATE_NEED == ex.ErrorCode)
                        {
                            UpdateLicense();
                            //rewind
                            br.BaseStream.Position = pos;
                        }
                        else
                        {
                            throw new Exception("Unexpected error. Code: " + ex.ErrorCode.ToString(), ex);
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Reads from the current position to the end of the stream and passes the bytes to the
        /// generator. It then copies each COM record's values and IDs field by field into this
        /// library's AMDataIn and AMAnInVal types.
        /// </summary>
        private AMDataIn[] ReadInputsInternal(BinaryReader br)
        {
            var buf = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
            var comInputs = (COMNtwrkHlprLibLib.AMDataIn[])_gen.ReadInput(buf);
            AMDataIn[] copy = new AMDataIn[comInputs.Length];

            for (var i = 0; i < copy.Length; i++)
            {
                var comVals = (COMNtwrkHlprLibLib.AMAnInVal[])comInputs[i].arrAnInVal;
                copy[i].arrAnInVal = new AMAnInVal[comVals.Length];
                for (var j = 0; j < comVals.Length; j++)
                {
                    copy[i].arrAnInVal[j].dVal = comVals[j].dVal;
                    copy[i].arrAnInVal[j].iID = comVals[j].iID;
                }
            }
            return copy;
        }

        /// <summary>
        /// Counts inputs whose type is not 0, criteria whose type is not 0, 9, 10 or 11, and
        /// constraints whose type is not 0, 1 or 2. Responses and synthetics count alike. One item
        /// can count as both a criterion and a constraint. Example: response types 1, 9, 3 give 2
        /// criteria (1 and 3) and 2 constraints (9 and 3).
        /// </summary>
        private LicRequestParams GetRequestParamsFromTaskData(AnalysisInputDef[] arrAnalysisInputs, AnalysisResponseDef[] arrAnalysisResponses, SyntheticDef[] arrSynthetics, int iCalcNodeCount)
        {
            var lrp = new LicRequestParams();

            lrp.usIndepVarNum = 0;
            for (var i = 0; i < arrAnalysisInputs.Length; i++)
            {
                var ainp = arrAnalysisInputs[i];
                lrp.usIndepVarNum += (ushort)(ainp.iAnalysisInputType == 0 ? 0 : 1);
            }

            lrp.usCriteriaNum = 0;
            for (var i = 0; i < arrAnalysisResponses.Length; i++)
            {
                var ares = arrAnalysisResponses[i];
                if (ares.iAnalysisResponseType != 0 && ares.iAnalysisResponseType != 9 && ares.iAnalysisResponseType != 10 && ares.iAnalysisResponseType != 11)
                {
                    lrp.usCriteriaNum += 1;
                }
            }
            for (var i = 0; i < arrSynthetics.Length; i++)
            {
                var sres = arrSynthetics[i];
                if (sres.iSyntheticType != 0 && sres.iSyntheticType != 9 && sres.iSyntheticType != 10 && sres.iSyntheticType != 11)
                {
                    lrp.usCriteriaNum += 1;
                }
            }

            lrp.usConstraintsNum = 0;
            for (var i = 0; i < arrAnalysisResponses.Length; i++)
            {
                var ares = arrAnalysisResponses[i];
                if (ares.iAnalysisResponseType != 0 && ares.iAnalysisResponseType != 1 && ares.iAnalysisResponseType != 2)
                {
                    lrp.usConstraintsNum += 1;
                }
            }
            for (var i = 0; i < arrSynthetics.Length; i++)
            {
                var sres = arrSynthetics[i];
                if (sres.iSyntheticType != 0 && sres.iSyntheticType != 1 && sres.iSyntheticType != 2)
                {
                    lrp.usConstraintsNum += 1;
                }
            }

            // Cast to ushort, so a node count above 65535 wraps.
            lrp.usNumCalcNode = (ushort)iCalcNodeCount;
            return lrp;
        }

        /// <summary>
        /// For non-network licenses this does nothing.
        /// </summary>
        private void RequestLicense(AnalysisInputDef[] arrAnalysisInputs, AnalysisResponseDef[] arrAnalysisResponses, SyntheticDef[] arrSynthetics, int iCalcNodeCount)
        {
            if (((int)sigmaSimpleLicenseTypes.sltNetwork) == _license.GetLicType)
            {
                var lrp = GetRequestParamsFromTaskData(arrAnalysisInputs, arrAnalysisResponses, arrSynthetics, iCalcNodeCount);
                var newNetLic = RequestLicenseInternal(lrp);
                _license.AssignNetLic(newNetLic);
                _bLicenseValidCheckThreadFlag = true;
            }
        }

        /// <summary>
        /// Does nothing until a net license has been requested. Update-needed refreshes the
        /// license, other COM errors are wrapped and thrown, and non-COM exceptions pass through
        /// unchanged.
        /// </summary>
        protected void CheckLicenseInternal()
        {
            if (!_bLicenseValidCheckThreadFlag) return;

            try
            {
                _license.LicenseValidCheck();
            }
            catch (COMException ex)
            {
                if ((int)sigmaTaskGeneratorErrors.E_SIGMA_LICENSE_NETLIC_UPDATE_NEED == ex.ErrorCode)
                {
                    UpdateLicense();
                }
                else
                {
                    throw new Exception("Неожиданная ошибка. код: " + ex.ErrorCode.ToString(), ex);
                }
            }
        }

        /// <summary>
        /// A fail reply becomes a COMException whose HRESULT is the reply's first four bytes. An
        /// error-message reply throws its text. Otherwise the net license is extracted from the
        /// reply and cached in _currentNetLic before being returned.
        /// </summary>
        private byte[] RequestLicenseInternal(LicRequestParams requestetParams)
        {
            var packetGenerator = new sigmaNLPacketGeneratorClass();
            var req = (byte[])packetGenerator.GenerateNLRequestPacket(_license, requestetParams);

            byte bt = sigmaSimpleLicNetPacketTypes.packetLowLevel;
            var ans = SendRequestAndGetAnswer(ref bt, req);

            if (bt == sigmaSimpleLicNetPacketTypes.packetAnswerFail)
            {
                var hr = BitConverter.ToInt32(ans, 0);
                throw new System.Runtime.InteropServices.COMException("Request License internal error, hr = " + hr, hr);
            }

            if (bt == sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg)
            {
                throw new Exception(System.Text.Encoding.UTF8.GetString(ans));
            }

            _currentNetLic = (byte[])packetGenerator.GetNLFromSLAnswer(_license, ans);

            return _currentNetLic;
        }

        /// <summary>
        /// Acts only for network licenses: it sends the cached net license for renewal and assigns
        /// the renewed one.
        /// </summary>
        public void UpdateLicense()
        {
            if (((int)sigmaSimpleLicenseTypes.sltNetwork) == _license.GetLicType)
            {
                var newNetLic = UpdateLicenseInternal();
                _license.AssignNetLic(newNetLic);
            }
        }

        private byte[] UpdateLicenseInternal()
        {
            var packetGenerator = new sigmaNLPacketGeneratorClass();
            var req = (byte[])packetGenerator.GenerateNLUpdatePacket(_license, _currentNetLic);

            byte bt = sigmaSimpleLicNetPacketTypes.packetLowLevel;
            var ans = SendRequestAndGetAnswer(ref bt, req);

            if (bt == sigmaSimpleLicNetPacketTypes.packetAnswerFail)
            {
                var hr = BitConverter.ToInt32(ans, 0);
                throw new System.Runtime.InteropServices.COMException("Update License internal error, hr = " + hr, hr);
            }

            if (bt == sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg)
            {
                throw new Exception(System.Text.Encoding.UTF8.GetString(ans));
            }

            _currentNetLic = (byte[])packetGenerator.GetNLFromSLAnswer(_license, ans);

            return _currentNetLic;
        }

        /// <summary>
        /// When bSentReleaseMsg is false it only forgets the license locally. Exceptions raised
        /// inside are shown in a message box rather than rethrown. After a fail reply both fields
        /// are already null; after an error-message reply they stay set.
        /// </summary>
        public void ReleaseLicense(bool bSentReleaseMsg)
        {
            if (_license != null && ((int)sigmaSimpleLicenseTypes.sltNetwork) == _license.GetLicType && _currentNetLic != null)
            {
                try
                {
                    _bLicenseValidCheckThreadFlag = false;

                    if (bSentReleaseMsg)
                    {
                        var packetGenerator = new sigmaNLPacketGeneratorClass();
                        var req = (byte[])packetGenerator.GenerateNLReleasePacket(_license, _currentNetLic);

                        byte bt = sigmaSimpleLicNetPacketTypes.packetLowLevel;
                        var ans = SendRequestAndGetAnswer(ref bt, req);

                        if (bt == sigmaSimpleLicNetPacketTypes.packetAnswerFail)
                        {
                            _currentNetLic = null;
                            _license = null;
                            var hr = BitConverter.ToInt32(ans, 0);
                            throw new System.Runtime.InteropServices.COMException("Release License error, hr = " + hr, hr);
                        }

                        if (bt == sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg)
                        {
                            throw new Exception(System.Text.Encoding.UTF8.GetString(ans));
                        }
                    }

                    _currentNetLic = null;
                    _license = null;
                }
                catch (Exception ex)
                {
                    nmWinControls.nmMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// The server's reply type overwrites byPacketType, which callers test after the call.
        /// </summary>
        private byte[] SendRequestAndGetAnswer(ref byte byPacketType, byte[] barrRequest)
        {
            return sigmaNetworkHelper.SendRequestAndGetAnswer(_sIp, _iPort, ref byPacketType, barrRequest);
        }

        public byte[] EncodeApproximationData(byte[] arr)
        {
            return MakeApproximationData(arr, ApproximationDataActions.Encode);
        }

        public byte[] DecodeApproximationData(byte[] arr)
        {
            return MakeApproximationData(arr, ApproximationDataActions.Decode);
        }

        /// <summary>
        /// Uses the same retry loop as GenerateTask. On request-needed with a network license it
        /// asks for a license sized 1 for every count, then sleeps 100 ms and runs
        /// Application.DoEvents before retrying. The first numeric code is rethrown through
        /// Marshal.ThrowExceptionForHR. The second becomes an exception with a localized message.
        /// </summary>
        private byte[] MakeApproximationData(byte[] arr, ApproximationDataActions action)
        {
            lock (this)
            {
                byte[] ret = null;
                _gen = new sigmaTaskGeneratorClass();


                while (true)
                {
                    try
                    {
                        ret = (byte[])(action == ApproximationDataActions.Encode ?
                            _gen.GenerateAppData(_license, arr) :
                            _gen.ReadAppData(_license, arr));
                        break;
                    }
                    catch (COMException ex)
                    {
                        if ((int)sigmaTaskGeneratorErrors.E_SIGMA_LICENSE_NETLIC_REQUEST_NEED == ex.ErrorCode)
                        {
                            if (((int)sigmaSimpleLicenseTypes.sltNetwork) == _license.GetLicType)
                            {
                                var x = new LicRequestParams()
                                {
                                    usIndepVarNum = 1,
                                    usCriteriaNum = 1,
                                    usConstraintsNum = 1,
                                    usNumCalcNode = 1
                                };
                                var newNetLic = RequestLicenseInternal(x);
                                _license.AssignNetLic(newNetLic);
                                _bLicenseValidCheckThreadFlag = true;
                                System.Threading.Thread.Sleep(100);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            else
                            {
                                throw new Exception("Unexpected error: E_SIGMA_LICENSE_NETLIC_REQUEST_NEED && _license.GetLicType == " + _license.GetLicType);
                            }
                        }
                        else if (-2147220988 == ex.ErrorCode)
                        {
                            Marshal.ThrowExceptionForHR(ex.ErrorCode);
                        }
                        else if (-2147220973 == ex.ErrorCode)
                        {
                            throw new Exception(nmMUI.nmMUISupport.Approximator.BetaVersionTimeIsOver);
                        }
                        else
                        {
                            throw new Exception("Unexpected error. Code: " + ex.ErrorCode.ToString(), ex);
                        }
                    }
                }

                return ret;
            }
        }
    }
}
