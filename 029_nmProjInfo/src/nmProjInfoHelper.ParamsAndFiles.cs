/*
 * Helper routines over a project's models, data files and parameters. They check whether transfer
 * links between models lead back to a given model, and format and convert parameter values. They
 * also test whether input and output values are present in the project's temporary store, load
 * data file text, build parameter, file and task-parameter collections, and compute per-column
 * min/max ranges over protocol rows. The static methods take the project object and walk its
 * Models and each model's InFiles and OutFiles, classifying parameters through CheckParamType.
 * Reads of TmpProjInfo are done under a lock on that object. Settings changes go through
 * CheckBeforeChangeProjSettings, which may ask the user and clear protocols, then call
 * ReinitProjSettings unless _ignore_reinitProjSettings is set.
 */
using nmNetworkTools;
using nmShared;
using nmWinControls;
using nmSharedConst;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using nmRegMUIConst;
using nmMUI;

namespace nmProjInfo
{
    public partial class nmProjInfoHelper
    {
        /// <summary>
        /// The constructor does nothing; the methods below are static and are called without an
        /// instance.
        /// </summary>
        public nmProjInfoHelper() { }

        /// <summary>
        /// Static switch shared by every project: while it is true, ReinitProjSettings returns at
        /// once, so a critical settings change can clear protocols without resetting task profiles,
        /// grids or parametric studies.
        /// </summary>
        static public bool _ignore_reinitProjSettings;
                             
        /// <summary>
        /// Returns false when the destination model is reached from the source by following its
        /// transfer links upstream, and true otherwise. A call whose source has the destination's
        /// ID returns false, and every recursive call passes that false straight up. For example,
        /// if model B reads a transfer parameter whose base source is an Out parameter of model A,
        /// CheckTransfer(A, B) recurses into A and returns false. Null arguments also give false.
        /// </summary>
        static public bool CheckTransfer(nmProjInfoCls nmpiProjInfo, nmModelInfo nmmiDestination, nmModelInfo nmmiSource)
        {
            if (nmpiProjInfo == null || nmmiDestination == null || nmmiSource == null)
                return false;
            // This is the stop case of the recursion: the walk reached the destination model, so
            // the link being checked would lead back into it.
            if (nmmiSource.ID == nmmiDestination.ID)
                return false;
            foreach (nmDataFileInfo dfiSrc in nmmiSource.InFiles)
            {
                if (dfiSrc.nmdfiTransferFile != null)
                {
                    // The initial value is overwritten by the out argument; only the owning model
                    // returned by DataFileInfoToModelInfo is used here.
                    nmFileType nmft = nmFileType.Transfer;
                    nmModelInfo nmmi = nmpiProjInfo.DataFileInfoToModelInfo(dfiSrc.nmdfiTransferFile, out nmft);
                    // A transfer file's own chain is checked and the scan goes on with the
                    // remaining input files; only a failing chain returns false.
                    if (CheckTransfer(nmpiProjInfo, nmmiDestination, nmmi))
                        continue;
                    return false;
                }
                else
                {
                    foreach (nmFileParamInfo fpiSrc in dfiSrc.Params)
                    {
                        if (nmFileParamType.Transfer == fpiSrc.Type)
                        {
                            nmModelInfo nmmi = null;
                            nmDataFileInfo ndfi = null;
                            // Resolves the referenced parameter's ID to that parameter, the model
                            // that owns it and the data file that holds it.
                            nmFileParamInfo fpi = nmpiProjInfo.IdToFileParam(fpiSrc.RefID, out nmmi, out ndfi);
                            if (nmFileParamType.Transfer == fpi.Type)
                            {
                                // When the referenced parameter belongs to a Loop model, that
                                // model's own inputs are checked as well before the base source is
                                // followed.
                                if (nmModelTypeGuides.Loop == nmmi.ModelTypeGuid && !CheckTransfer(nmpiProjInfo, nmmiDestination, nmmi))
                                    return false;

                                // getTransferBaseSource gives the parameter at the start of the
                                // transfer chain; only when that is an Out parameter is its owning
                                // model checked recursively.
                                nmFileParamInfo nmSrc = nmpiProjInfo.getTransferBaseSource(fpi);
                                nmModelInfo nmmiSrc = null;
                                nmDataFileInfo ndfiSrc = null;
                                if (nmFileParamType.Out == nmSrc.Type)
                                {
                                    nmpiProjInfo.IdToFileParam(nmSrc.ID, out nmmiSrc, out ndfiSrc);
                                    if (!CheckTransfer(nmpiProjInfo, nmmiDestination, nmmiSrc))
                                        return false;
                                }
                            }

                            // A transfer parameter that points straight at an Out parameter leads
                            // to the model producing that output, which is checked recursively.
                            if (nmFileParamType.Out == fpi.Type)
                            {
                                nmpiProjInfo.IdToFileParam(fpi.ID, out nmmi, out ndfi);
                                if (!CheckTransfer(nmpiProjInfo, nmmiDestination, nmmi))
                                    return false;
                            }
                        }
                    }
                }
            }
            // Reached only when no input file or transfer parameter of the source led back to the
            // destination.
            return true;
        }

        /// <summary>
        /// Turns an optimizer value into the value the project file would hold. An unlinked
        /// parameter keeps the value unchanged. Otherwise the value is written as text in the
        /// current culture, passed through Format with the parameter's format, and parsed back, so
        /// it gets the same rounding as in the file. Example: a Float format with precision 2 turns
        /// 3.14159 into "3.14", which gives 3.14. An Integer format turns 2.6 into "3", which gives
        /// 3.
        /// </summary>
        static public double ConvertOptValToProjVal(nmFileParamInfo fpi, double dOptVal)
        {
            if (nmFileParamLinkType.None == fpi.LinkType)
                return dOptVal;

            string strConverted = nmVariantHelper.ToString(new nmVariant() { dbl = dOptVal, vt = nmVarType.Double }, System.Globalization.CultureInfo.CurrentCulture);
            // A Fixed position means Format may pad or truncate the text to a fixed width, which
            // can cut digits before the value is parsed back.
            bool fixedLen = nmFileParamPosType.Fixed == fpi.PosType;

            // The selected length is the format's own Length, or the current text length when that
            // is 0.
            strConverted = Format(strConverted, fpi.Format, fixedLen, (fpi.Format.Length == 0 ? strConverted.Length : fpi.Format.Length), System.Globalization.CultureInfo.CurrentCulture);
 
            // Parsed with the current culture, the same culture used to produce the text above, so
            // the decimal separator matches.
            return Convert.ToDouble(strConverted);
        }

        /// <summary>
        /// Builds the text of a value for a data file. The value is first formatted by type, then
        /// given an optional leading plus; when bFixedLength is set it is then truncated or padded
        /// with spaces to the target width. Numeric types parse sVal with the given provider, so it
        /// must be numeric text in that culture. When text is cut, bTruncated is set and
        /// iLenBeforeTruncate holds the length before cutting; the caller can use this to report
        /// the loss.
        /// </summary>
        static public string Format(string sVal, nmFileParamTypeFormat nmfptfFormat, bool bFixedLength, int iSelectedLength, ref bool bTruncated, ref int iLenBeforeTruncate, IFormatProvider provider)
        {
            bTruncated = false;
            // A negative precision is treated as 0 digits.
            string sPrecision = (nmfptfFormat.Precision >= 0 ? nmfptfFormat.Precision.ToString() : "0");
            StringBuilder sb = new StringBuilder();

            switch (nmfptfFormat.FormatType)
            {
                case nmFileParamFormatType.Exponential:
                    {
                        // Standard "E" formatting keeps at least three exponent digits: 1234.5
                        // with precision 2 gives "1.23E+003".
                        sb.Append(Double.Parse(sVal, provider).ToString("E" + sPrecision, provider));
                        break;
                    }
                case nmFileParamFormatType.Float:
                    {
                        sb.Append(Double.Parse(sVal, provider).ToString("F" + sPrecision, provider));
                        // With no decimals "F0" gives text such as "3", so the decimal separator
                        // is appended ("3.") and the value still reads as a real number in the
                        // file.
                        if (nmfptfFormat.Precision <= 0)
                        {
                            // This cast needs the provider to be a CultureInfo; any other
                            // IFormatProvider throws InvalidCastException here.
                            CultureInfo ci = (CultureInfo)provider;
                            sb.Append(ci.NumberFormat.NumberDecimalSeparator);
                        }
                        break;
                    }
                case nmFileParamFormatType.Integer:
                    {
                        // Math.Round uses banker's rounding by default, so 2.5 becomes "2" and 3.5
                        // becomes "4".
                        sb.Append(Math.Round(Double.Parse(sVal, provider), 0).ToString("F0", provider));
                        break;
                    }
                // Text values and unknown format types are copied through unchanged.
                case nmFileParamFormatType.String:
                    {
                        sb.Append(sVal);
                        break;
                    }
                default:
                    {
                        sb.Append(sVal);
                        break;
                    }
            }

            // The plus is added only for values strictly above zero, so 0 stays "0". sVal is
            // parsed again here, so a String-type value with LeadingPlus set must still be numeric
            // text.
            if (nmfptfFormat.LeadingPlus)
                if (double.Parse(sVal, provider) > 0)
                    sb.Insert(0, "+");

            // The target width is the format's Length when positive, otherwise iSelectedLength.
            int lenBefore = sb.Length;
            int lenSrc = nmfptfFormat.Length;
            if (lenSrc <= 0)
                lenSrc = iSelectedLength;

            // Only fixed-length fields are resized; otherwise the text is returned as built above.
            if (bFixedLength)
            {
                // Too long: only the leftmost lenSrc characters are kept. Example: "1.23E+003" (9
                // chars) with width 6 becomes "1.23E+", with bTruncated true and
                // iLenBeforeTruncate 9.
                if (lenBefore > lenSrc)
                {
                    iLenBeforeTruncate = lenBefore;
                    bTruncated = true;
                    sb.Length = lenSrc;

                    if (!bFixedLength && iSelectedLength - lenSrc > 0)
                    {
                        if (nmfptfFormat.LeftJustify)
                            sb.Insert(lenSrc, " ", iSelectedLength - lenSrc);
                        else
                            sb.Insert(0, " ", iSelectedLength - lenSrc);
                    }
                }
                else if (lenBefore <= lenSrc)
                {
                    if (iSelectedLength > lenSrc && !bFixedLength)
                        lenSrc = iSelectedLength;
                    // Padding count. Example: "3.14" with width 8 needs 4 spaces, giving "3.14
                    // " when left-justified and "    3.14" otherwise.
                    lenSrc = lenSrc - lenBefore;

                    if (lenSrc > 0)
                    {
                        if (nmfptfFormat.LeftJustify)
                            sb.Insert(lenBefore, " ", lenSrc);
                        else
                            sb.Insert(0, " ", lenSrc);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Convenience overload for callers that do not need to know whether the text was
        /// truncated.
        /// </summary>
        static public string Format(string sVal, nmFileParamTypeFormat nmfptfFormat, bool bFixedLength, int iSelectedLength, IFormatProvider provider)
        {
            bool bTruncated = false;
            int iLenBeforeTruncate = 0;
            return Format(sVal, nmfptfFormat, bFixedLength, iSelectedLength, ref bTruncated, ref iLenBeforeTruncate, provider);
        }

        /// <summary>
        /// True when every input file of the model passes FileAllInParamsPresent; a model with no
        /// input files gives true.
        /// </summary>
        static public bool ModelAllInParamsPresent(nmProjInfoCls nmpiProj, uint uiModelID)
        {
            nmModelInfo nmmi = nmpiProj.Models.GetItem(uiModelID);
            foreach (nmDataFileInfo ndfi in nmmi.InFiles)
            {
                if (!FileAllInParamsPresent(nmpiProj, nmmi, ndfi))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A transfer-linked file counts as present when its linked file has no FileLoadedForModels
        /// list or the list contains the destination model's ID. For other files, every non-text In
        /// parameter and every Transfer parameter needs a value in TmpProjInfo.InParams; text and
        /// Out parameters are not checked. It stops at the first missing value.
        /// </summary>
        static public bool FileAllInParamsPresent(nmProjInfoCls nmpiProj, nmModelInfo modelDst, nmDataFileInfo ndfi)
        {
            if (ndfi.nmdfiTransferFile != null)
                return ndfi.nmdfiTransferFile.FileLoadedForModels == null || ndfi.nmdfiTransferFile.FileLoadedForModels.Contains(modelDst.ID);

            // The other methods here that read TmpProjInfo lock the same object.
            lock (nmpiProj.TmpProjInfo)
            {
                foreach (nmFileParamInfo fpi in ndfi.Params)
                {
                    nmParamValue pv = null;
                    if (CheckParamType(fpi, true, true, false, false))
                    {
                        pv = nmpiProj.TmpProjInfo.InParams.Item(fpi.ID);
                        if (pv == null)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every parameter of every output file, whatever its type, needs a value in
        /// TmpProjInfo.OutParams. A model without output files gives true.
        /// </summary>
        static public bool ModelAllOutParamsPresent(nmProjInfoCls nmpiProj, nmModelInfo nmmi)
        {
            lock (nmpiProj.TmpProjInfo)
            {
                foreach (nmDataFileInfo ndfi in nmmi.OutFiles)
                {
                    foreach (nmFileParamInfo fpi in ndfi.Params)
                    {
                        if (nmpiProj.TmpProjInfo.OutParams.Item(fpi.ID) == null)
                            return false;
                    }
                }
                return true;
            }
        }

        static public bool ModelAllOutParamsPresent(nmProjInfoCls nmpiProj, uint uiModelID)
        {
            return ModelAllOutParamsPresent(nmpiProj, nmpiProj.Models.GetItem(uiModelID));
        }

        /// <summary>
        /// Stops at the first model with a missing output value; a project with no models gives
        /// true.
        /// </summary>
        static public bool ProjAllOutParamsPresent(nmProjInfoCls nmpiProj)
        {
            bool bAllPresent = true;
            foreach (nmModelInfo nmmi in nmpiProj.Models)
            {
                bAllPresent = ModelAllOutParamsPresent(nmpiProj, nmmi);
                if (!bAllPresent)
                    break;
            }
            return bAllPresent;
        }

        /// <summary>
        /// Error callback that turns the network library error code and text into a message, shows
        /// it in a modal error box over the active form, and returns 0.
        /// </summary>
        static public int OnNtwrlErr(object sender, int iModelID, int iErrCode, string sErrStr)
        {
            string sErrMsg = nmLibErrCodesHelper.getNetwLibErrMsgByCodes((Control)null, (nmNetworkLibErrCodes)iErrCode, sErrStr, null);
            nmMessageBox.Show(Form.ActiveForm, sErrMsg, nmMUISupport.cs_nmCoreCls_ShowMessageBoxErr_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 0;
        }

        /// <summary>
        /// Returns a data file's template text, loading it when needed. A transfer-linked file
        /// returns its linked file's template without loading, and Loop and IronPython models
        /// return null. The file is reloaded when the template is null; when it is empty and the
        /// model is neither CAPI nor ConnectionAPI; when bForceReload is set; or when bForceIsLocal
        /// is set for a standard model with a local connection and an existing local file. After a
        /// successful load the line cache is rebuilt and default parameter values are reloaded.
        /// </summary>
        public static string FileGetText(nmProjInfoCls nmpiProj, nmModelInfo nmmi, nmDataFileInfo nmdfi, bool bForceReload, Control wndOwner, bool bForceIsLocal = false)
        {
            if (nmdfi.nmdfiTransferFile != null)
                return nmdfi.nmdfiTransferFile.FileTempate;
            if (nmModelTypeGuides.Loop == nmmi.ModelTypeGuid)
                return null;
            if (nmModelTypeGuides.IronPYTHONModel == nmmi.ModelTypeGuid)
                return null;

            IConnectionInfo coi = lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);
            // Only logs when no connection is found for the model's connection UID; the method
            // then goes on.
            SharedLog.AddToLogAssertIf("FileGetText. Connection not found, ID == " + (string.IsNullOrEmpty(nmmi.connectionSettingsUID) ? "null" : nmmi.connectionSettingsUID), coi == null);

            // Binary files have no text template: it is set to empty and no load is tried.
            if (nmFileEncoding.Binary == nmdfi.Encoding)
                nmdfi.FileTempate = "";
            else
            if ((nmdfi.FileTempate == null || (nmdfi.FileTempate.Length <= 0 && !iosoCAPIModelLibrary.IsCAPIModel(nmmi.ModelTypeGuid) && nmmi.ModelTypeGuid != nmModelTypeGuides.ConnectionAPIModel)) || bForceReload ||
                (bForceIsLocal && (lornetroConnectionInfoHelper.IsLocalConnection(coi) || coi.ConnectionMode == IosoConnectionModes.LocalFilesPresented) && File.Exists(nmdfi.LocalPath) && nmmi.ModelTypeGuid == nmModelTypeGuides.standartModel))
            {
                string strErr;
                // On failure the template is left as it was and the text it held is returned
                // below.
                if (nmpiProj.FileLoad(nmmi, nmdfi, wndOwner, out strErr))
                {
                    // On success the out string holds the file text, not an error, and becomes the
                    // new template.
                    nmdfi.FileTempate = strErr;
                    UpdateDataFileInfoLinesCash(nmdfi);
                    // Синхронизация параметров в файлах с параметрами в модели
                    nmpiProj.ReloadDefaultParamValues(nmmi, nmdfi);
                }
            }

            // Builds the line cache when no load happened and none exists yet.
            if (nmdfi.LinesCash == null)
                UpdateDataFileInfoLinesCash(nmdfi);

            return nmdfi.FileTempate;
        }

        /// <summary>
        /// Rebuilds LinesCash from the current FileTempate; it has to be called after each change
        /// to the template, or the cache no longer matches the text.
        /// </summary>
        public static void UpdateDataFileInfoLinesCash(nmDataFileInfo nmdfi)
        {
            string text = nmdfi.FileTempate;

            nmdfi.LinesCash = nmRichEditHelper.GetLinesCash(text);
        }

        //**************************************************************************
        //**************************************************************************
        // Task params supporting
        static public bool TaskParamFormulaParse(string sFormula, out double dblLower, out double dblUpper)
        {
            // Only a plain number is accepted, and it becomes both the lower and the upper bound:
            // "1.5" gives 1.5 and 1.5. It is parsed in the current culture. Any text that fails to
            // parse returns false with both bounds 0.
            dblLower = dblUpper = 0;
            try
            {
                dblLower = dblUpper = double.Parse(sFormula);
            }
            catch 
            {
                  return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whether the settings change may go ahead; bChanged tells whether protocols were
        /// cleared. When the change is allowed and bCritical is set, the project's model, task and
        /// study settings are then rebuilt.
        /// </summary>
        static public bool CheckBeforeChangeProjSettings(nmProjInfoCls nmpiProj, bool bConfirm, bool bCritical, out bool bChanged, bool bConfirmMessage = true)
        {
            var res = CheckBeforeChangeProjSettingsInternal(nmpiProj, bConfirm, bCritical, out bChanged, bConfirmMessage);

            if (res && bCritical)
                ReinitProjSettings(nmpiProj);

            return res;
        }

        /// <summary>
        /// Resets derived project state after a critical change. It synchronizes models, and gives
        /// each task its default profile and fresh grid settings. It also marks every result
        /// profile's grids as not initialized, then replaces the parametric-study grid settings and
        /// task list before re-adding required studies.
        /// </summary>
        static public void ReinitProjSettings(nmProjInfoCls nmpiProj)
        {
            if (_ignore_reinitProjSettings)
                return;

            nmpiProj.SynchronizeModels();
            foreach (nmTaskInfo nmti in nmpiProj.Tasks)
            {
                nmti.InitDefaultProfile();
                nmti.GridSettings = new nmTaskInfoGridStoredSettings();
                foreach (ResultGUIProfile xprofile in nmti._arrResultGUIProfiles)
                {
                    ResultGUIProfile profile = xprofile;
                    // The chained assignment sets all three grid flags to false.
                    xprofile.ObjImprGridInited = profile.HistoryGridInited = profile.ParetoGridInited = false;
                }
            }

            nmpiProj.GridSettings.ParamStudies = new nmGridProtocolStoredSettings();
            nmpiProj.ParamStudioTasks = new List<nmParametricTask>();

            // Runs after the study list was replaced, so required studies are added to an empty
            // list.
            nmpiProj.AddRequiredParametricStudiesIfNeed();
        }

        /// <summary>
        /// A null project, or one with no protocol points in the project, its parametric studies or
        /// any task, may always be changed: true is returned without asking. With protocol data
        /// present and bConfirm false, false is returned and the change is refused without a
        /// dialog.
        /// </summary>
        static private bool CheckBeforeChangeProjSettingsInternal(nmProjInfoCls nmpiProj, bool bConfirm, bool bCritical, out bool bChanged, bool bConfirmMessage = true)
        {
            bChanged = false;
            if (nmpiProj == null)
                return true;

            bool bNoPt = nmpiProj.CalcProtocol.Count <= 0 && !((nmpiProj.ParamStudioProtocol.Count > 0));
            if (bNoPt)
            {
                foreach (nmTaskInfo ti in nmpiProj.Tasks)
                {
                    if (ti.CalcProtocol.Count > 0)
                    {
                        bNoPt = false;
                        break;
                    }
                }
            }
            if (!(bConfirm) || bNoPt)
                return bNoPt;

            // When bConfirmMessage is false the first question is skipped and treated as Yes, so
            // only the second confirmation is shown.
            DialogResult diaRes = DialogResult.Yes;
            if (bConfirmMessage)
            {
                if (bCritical)
                {
                    diaRes = nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmTextCritical, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    // OK is mapped to Yes so the critical and the normal question share the path
                    // below; Cancel stays Cancel and leads to false.
                    if (DialogResult.OK == diaRes)
                        diaRes = DialogResult.Yes;
                }
                else
                    diaRes = nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmText, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            }

            // Yes needs a second OK before protocols are cleared, and then true is returned with
            // bChanged set. No allows the change without clearing anything (true, bChanged false).
            // Cancel, or Cancel on the second question, returns false.
            if (DialogResult.Yes == diaRes)
            {
                if (DialogResult.OK == nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmReallyText, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    nmpiProj.ClearProtocols();
                    bChanged = true;
                    return true;
                }
                else
                    return false;
            }
            else
                return (DialogResult.No == diaRes);
        }

        /// <summary>
        /// Keeps only the text after the error body marker when it is present, then turns tabs into
        /// spaces and replaces each double line break with one. Replace makes one pass, so three
        /// CRLFs in a row become two, not one.
        /// </summary>
        static public string CrashInfoMsgExtract(string strMsg)
        {
            int ixRealMsgStart = strMsg.IndexOf(nmMUISupport.csErrBodyBegin);

            if (ixRealMsgStart >= 0)
                strMsg = strMsg.Substring(ixRealMsgStart + nmMUISupport.csErrBodyBegin.Length);

            return strMsg.Replace("\t", " ").Replace("\r\n\r\n", "\r\n");
        }
        
        /// <summary>
        /// Maps a run type to an execution mode; a value not listed falls back to mmemRun, the same
        /// mode as RunToEveryCall.
        /// </summary>
        public static nmNetworkTools.nmMMExecMode ExeRunTypeToExecMode(nmFileExeRunType RunType)
        {
            switch (RunType)
            {
                case nmFileExeRunType.RunToEveryCall:
                    return nmNetworkTools.nmMMExecMode.mmemRun;
                case nmFileExeRunType.AlreadyRuning:
                    return nmNetworkTools.nmMMExecMode.mmemAlreadyExct;
                case nmFileExeRunType.RunToFirstCall:
                    return nmNetworkTools.nmMMExecMode.mmemRunAndWait;
            }
            return nmNetworkTools.nmMMExecMode.mmemRun;
        }

        /// <summary>
        /// Tells whether a parameter matches any of the requested kinds; null gives false. In
        /// parameters are split by format: bText selects In parameters with String format, and bIn
        /// selects In parameters with any other format. So a String In parameter with only bIn set
        /// gives false.
        /// </summary>
        public static bool CheckParamType(nmFileParamInfo p, bool bIn, bool bTransfer, bool bOut, bool bText)
        {
            if (p == null)
                return false;
            if (bOut && nmFileParamType.Out == p.Type)
                return true;
            if (bTransfer && nmFileParamType.Transfer == p.Type)
                return true;
            if (bText && nmFileParamType.In == p.Type && nmFileParamFormatType.String == p.Format.FormatType)
                return true;

            return (bIn && nmFileParamType.In == p.Type && nmFileParamFormatType.String != p.Format.FormatType);
        }

        /// <summary>
        /// The bIn, bOut and bSyn flags choose the kinds that are added.
        /// Hashtable.Add throws if a RefID or synthetic ID repeats.
        /// </summary>
        public static Hashtable GetTaskParamsMap(nmProjInfoCls nmProj, bool bIn, bool bOut, bool bSyn, bool bCopy)
        {
            // Works on the project's selected task. In and out parameters are keyed by RefID and
            // synthetic ones by ID. With bCopy the values come from CreateCopy; otherwise they are
            // the task's own objects.
            Hashtable al = new Hashtable();
            nmTaskInfo nmti = nmProj.Tasks.SelectedTask;
            if (bIn)
            foreach (nmInTaskParamInfo tpi in nmti.InParams)
            {
                al.Add(tpi.RefID, (bCopy ? tpi.CreateCopy() : tpi));
            }
            if (bOut)
            foreach (nmOutTaskParamInfo tpi in nmti.OutParams)
            {
                al.Add(tpi.RefID, (bCopy ? tpi.CreateCopy() : tpi));
            }
            if (bSyn)
            foreach (nmSyntheticTaskParamInfo sti in nmti.SyntheticParams)
            {
                al.Add(sti.ID, (bCopy ? sti.CreateCopy() : sti));
            }

            return al;
        }

        public static object[] GetTaskParams(nmProjInfoCls nmProj, bool bIn, bool bOut, bool bSyn, bool bCopy)
        {
            // Same list as the overload below, for the project's selected task.
            return GetTaskParams(nmProj, nmProj.Tasks.SelectedTask, bIn, bOut, bSyn, bCopy);
        }

        public static object[] GetTaskParams(nmProjInfoCls nmProj, nmTaskInfo nmtask, bool bIn, bool bOut, bool bSyn, bool bCopy)
        {
            // Order is in, then out, then synthetic parameters, each in the task's order; a list
            // has no keys, so repeated IDs do not matter here.
            List<object> al = new List<object>();
            nmTaskInfo nmti = nmtask;
            if (bIn)
            {
                foreach (nmInTaskParamInfo tpi in nmti.InParams)
                {
                    al.Add((bCopy ? tpi.CreateCopy() : tpi));
                }
            }
            if (bOut)
            {
                foreach (nmOutTaskParamInfo tpi in nmti.OutParams)
                {
                    al.Add((bCopy ? tpi.CreateCopy() : tpi));
                }
            }
            if (bSyn)
            {
                foreach (nmSyntheticTaskParamInfo sti in nmti.SyntheticParams)
                {
                    al.Add((bCopy ? sti.CreateCopy() : sti));
                }
            }
            return al.ToArray();
        }

        /// <summary>
        /// Indexes parameters by ID. A non-parameter element throws ArgumentException, and a
        /// repeated ID makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<uint, nmFileParamInfo> FileParamsToDictionary(IEnumerable paramList)
        {
            Dictionary<uint, nmFileParamInfo> dict = new Dictionary<uint, nmFileParamInfo>();
            foreach (object o in paramList)
            {
                if (!(o is nmFileParamInfo))
                    throw new ArgumentException("Invalid arg: paramList. Elements must be of type nmFileParamInfo.");
                nmFileParamInfo p = (nmFileParamInfo)o;
                dict.Add(p.ID, p);
            }

            return dict;
        }

        /// <summary>
        /// Indexes models by ID, with the same rules: a wrong element type throws
        /// ArgumentException, and a repeated ID throws from Dictionary.Add.
        /// </summary>
        public static Dictionary<uint, nmModelInfo> ModelsToDictionary(IEnumerable modelList)
        {
            Dictionary<uint, nmModelInfo> dict = new Dictionary<uint, nmModelInfo>();
            foreach (object o in modelList)
            {
                if (!(o is nmModelInfo))
                    throw new ArgumentException("Invalid arg: modelList. Elements must be of type nmModelInfo.");
                nmModelInfo nmm = (nmModelInfo)o;
                dict.Add(nmm.ID, nmm);
            }

            return dict;
        }

        /// <summary>
        /// Collects parameters across models in model order (SortModels order when sort is set),
        /// skipping the model given by reference. Input files are scanned when bIn, bTransfer or
        /// bText is set, and output files when bOut is set. Each parameter is filtered through
        /// CheckParamType with the same flags. A null project gives an empty collection, not null.
        /// </summary>
        public static nmFileParamInfoCln GetParams(nmProjInfoCls nmProj, bool bIn = true, bool bTransfer = false, bool bOut = false, bool bText = false, nmModelInfo nmiToSkip = null, bool sort = false)
        {
            nmFileParamInfoCln nmFileList = new nmFileParamInfoCln();
            if (nmProj == null)
                return nmFileList;

            List<nmModelInfo> models = sort? new List<nmModelInfo>(nmProj.SortModels().Values) : new List<nmModelInfo>(nmProj.Models.ToArray()) ;

            foreach (nmModelInfo nmmi in models)
            {
                if (nmiToSkip == nmmi)
                    continue;
                if (bIn || bTransfer || bText)
                {
                    foreach (nmDataFileInfo ndfi in nmmi.InFiles)
                    {
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                        {
                            if (CheckParamType(fpi, bIn, bTransfer, bOut, bText))
                                nmFileList.Add(fpi);
                        }
                    }
                }
                if (bOut)
                {
                    foreach (nmDataFileInfo ndfi in nmmi.OutFiles)
                    {
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                        {
                            if (CheckParamType(fpi, bIn, bTransfer, bOut, bText))
                                nmFileList.Add(fpi);
                        }
                    }
                }
            }

            return nmFileList;
        }

        public static Dictionary<uint, nmFileParamInfo> GetParamsDictionary(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool sort)
        {
            return FileParamsToDictionary(GetParams(nmProj, bIn, bTransfer, bOut, bText, nmiToSkip, sort));
        }

        /// <summary>
        /// Collects data files by ID. Input files without a transfer link are added when bIn is set
        /// and those with one when bTransfer is set; all output files are added when bOut is set. A
        /// repeated file ID makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<uint, nmDataFileInfo> GetDataFilesDictionary(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool sort)
        {
            Dictionary<uint, nmDataFileInfo> dict = new Dictionary<uint, nmDataFileInfo>();
            List<nmModelInfo> models = sort ? new List<nmModelInfo>(nmProj.SortModels().Values) : new List<nmModelInfo>(nmProj.Models.ToArray());

            foreach (nmModelInfo nmmi in models)
            {
                if (bIn || bTransfer)
                {
                    foreach (nmDataFileInfo ndfi in nmmi.InFiles)
                    {
                        if (((null == ndfi.nmdfiTransferFile) && bIn) || ((null != ndfi.nmdfiTransferFile) && bTransfer))
                            dict.Add(ndfi.ID, ndfi);
                    }
                }
                if (bOut)
                {
                    foreach (nmDataFileInfo ndfi in nmmi.OutFiles)
                    {
                        dict.Add(ndfi.ID, ndfi);
                    }
                }
            }

            return dict;
        }

        public static List<string> GetParamNames(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip)
        {
            List<string> al = new List<string>();
            // Names follow GetParams order without sorting; repeated names are kept.
            nmFileParamInfoCln list = GetParams(nmProj, bIn, bTransfer, bOut, bText, nmiToSkip, false);
            foreach (nmFileParamInfo pi in list)
            {
                al.Add(pi.Name);
            }
            return al;
        }

        /// <summary>
        /// Returns values from the temporary store laid out in GetParams order, so index i matches
        /// parameter i of that collection. bIn takes precedence: with both flags set, only InParams
        /// values are read. With neither flag set, null is returned. Slots of parameters without a
        /// stored value stay null. Example: parameters [a, b, c] with stored values for c and a
        /// give [a value, null, c value].
        /// </summary>
        public static object[] TmpParamValuesToDoubleArray(nmProjInfoCls nmpiProj, bool bIn, bool bOut)
        {
            nmFileParamInfoCln lsParamsInfo = GetParams(nmpiProj, bIn, false, bOut, false, null, false);
            nmParamValueCln lsParamsValues =  null;

            lock (nmpiProj.TmpProjInfo)
                lsParamsValues = bIn ? nmpiProj.TmpProjInfo.InParams : bOut ? nmpiProj.TmpProjInfo.OutParams : null;

            if (lsParamsInfo == null || lsParamsValues == null)
                return null;
            
            object[] arrVal = new object[lsParamsInfo.Count];
            for (int i = 0; i < lsParamsValues.Count; ++i)
            {
                nmModelInfo nmmi = null;
                nmDataFileInfo ndfi = null;
                nmFileParamInfo fpi = nmpiProj.IdToFileParam(lsParamsValues.Item(i).RefID, out nmmi, out ndfi);

                if (CheckParamType(fpi, bIn, false, bOut, false))
                {
                    // The value goes to the slot of its parameter in the collection built above,
                    // not to position i of the value list.
                    int iIx = lsParamsInfo.IndexOf(fpi);
                    if (nmVarType.String == lsParamsValues.Item(i).Val.vt)
                        arrVal[iIx] = lsParamsValues.Item(i).Val.s;
                    else if (nmVarType.Integer == lsParamsValues.Item(i).Val.vt)
                        arrVal[iIx] = Math.Round(lsParamsValues.Item(i).Val.dbl);
                    else
                        arrVal[iIx] = lsParamsValues.Item(i).Val.Value;
                }
            }

            return arrVal;
        }

        /// <summary>
        /// Converts boxed values to doubles and throws nmException with code -1 when conversion
        /// fails. Then each entry whose parameter at the same index has Integer format is rounded,
        /// so both arguments must be in the same order, with at least as many parameters as values.
        /// </summary>
        public static double[] ParamValuesToDoubleArr(nmFileParamInfoCln clnParamInfo, object[] arrParamValues)
        {
            bool bSuccess = false;
            double[] arrTmp = nmArrayHelper.ToDoubleArray(arrParamValues, ref bSuccess);
            if (!bSuccess)
                throw new nmException(-1, nmMUISupport.nmMainCtlErr4Caption, nmMUISupport.nmMainCtlErr4Except);
            
            for (int i = 0; i < arrTmp.Length; ++i)
                if (nmFileParamFormatType.Integer == clnParamInfo[i].Format.FormatType)
                    arrTmp[i] = Math.Round(arrTmp[i]);

            return arrTmp;
        }

        /// <summary>
        /// A null project gives null.
        /// </summary>
        public static nmDataFileInfoCln GetFilesByType(nmProjInfoCls nmpi, nmFileType type)
        {
            if (nmpi == null)
                return null;

            return GetFilesByType(nmpi.Models, type);
        }

        /// <summary>
        /// A null or empty model collection gives null, not an empty collection. Out reads output
        /// files. Transfer reads input files that have a transfer link. Any other type reads all
        /// input files, including linked ones.
        /// </summary>
        public static nmDataFileInfoCln GetFilesByType(nmModelInfoCln models, nmFileType type)
        {
            if (models == null || models.Count <= 0)
                return null;

            nmDataFileInfoCln res = new nmDataFileInfoCln ();
            foreach (nmModelInfo nmmi in models)
            {
                foreach (nmDataFileInfo nmdfi in (nmFileType.Out == type ? nmmi.OutFiles : nmmi.InFiles))
                {
                    if (nmFileType.Transfer == type && nmdfi.nmdfiTransferFile != null)
                        res.Add(nmdfi);
                    else
                        if (nmFileType.Transfer != type)
                            res.Add(nmdfi);
                }
            }
            return res;
        }

        public static nmFileParamInfoCln GetFileParamsByType(nmProjInfoCls nmpi, nmFileParamType type)
        {
            if (nmpi == null)
                return null;

            return GetFileParamsByType(nmpi.Models, type);
        }

        /// <summary>
        /// Out reads output files, any other type input files. Transfer-linked files are skipped,
        /// and only parameters of exactly the given type with a non-String format are added. A null
        /// or empty model collection gives null.
        /// </summary>
        public static nmFileParamInfoCln GetFileParamsByType(nmModelInfoCln models, nmFileParamType type)
        {
            if (models == null || models.Count <= 0)
                return null;

            nmFileParamInfoCln res = new nmFileParamInfoCln();
            foreach (nmModelInfo nmmi in models)
            {
                foreach (nmDataFileInfo nmdfi in (nmFileParamType.Out == type ? nmmi.OutFiles : nmmi.InFiles))
                {
                    if (nmdfi.nmdfiTransferFile == null)
                    {
                        foreach (nmFileParamInfo fpi in nmdfi.Params)
                        {
                            if (fpi.Type == type && nmFileParamFormatType.String != fpi.Format.FormatType)
                                res.Add(fpi);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Non-text parameters of every type from input files without a transfer link; null when
        /// the project has no models.
        /// </summary>
        public static nmFileParamInfoCln GetAllInFileParams(nmProjInfoCls nmpi)
        {
            if (nmpi == null || nmpi.Models == null || nmpi.Models.Count <= 0)
                return null;

            nmFileParamInfoCln res = new nmFileParamInfoCln();
            foreach (nmModelInfo nmmi in nmpi.Models)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    if (nmdfi.nmdfiTransferFile == null)
                    {
                        foreach (nmFileParamInfo fpi in nmdfi.Params)
                        {
                            if (nmFileParamFormatType.String != fpi.Format.FormatType)
                                res.Add(fpi);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Non-text parameters from input and output files without a transfer link. Transfer
        /// parameters are included only when bWithTransfer is set. Null is returned when there are
        /// no models.
        /// </summary>
        public static nmFileParamInfoCln GetFileParams(nmProjInfoCls nmpi, bool bWithTransfer)
        {
            if (nmpi == null || nmpi.Models == null || nmpi.Models.Count <= 0)
                return null;

            nmFileParamInfoCln res = new nmFileParamInfoCln();
            foreach (nmModelInfo nmmi in nmpi.Models)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    if (nmdfi.nmdfiTransferFile == null)
                    {
                        foreach (nmFileParamInfo fpi in nmdfi.Params)
                        {
                            if ((nmFileParamType.Transfer == fpi.Type && bWithTransfer) || nmFileParamType.Transfer != fpi.Type)
                            {
                                if (nmFileParamFormatType.String != fpi.Format.FormatType)
                                    res.Add(fpi);
                            }
                        }
                    }
                }
                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    if (nmdfi.nmdfiTransferFile == null)
                    {
                        foreach (nmFileParamInfo fpi in nmdfi.Params)
                        {
                            if ((nmFileParamType.Transfer == fpi.Type && bWithTransfer) || nmFileParamType.Transfer != fpi.Type)
                            {
                                if (nmFileParamFormatType.String != fpi.Format.FormatType)
                                    res.Add(fpi);
                            }
                        }
                    }
                }
            }
            return res;
        }



        /// <summary>
        /// Fills row indexes of the parametric-study protocol. Every row index goes into the
        /// unfiltered list, and rows inside the filter's bounds go into the filtered list, which
        /// may be null; a null filter lets every row through. Both lists are cleared first. An
        /// empty protocol gives false, and a null row returns false with the lists only partly
        /// filled.
        /// </summary>
        static public bool FillRowIndexListsParametric(nmProjInfoCls projinfo, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered)
        {
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();

            nmProtocolPointCln nmProt = projinfo.ParamStudioProtocol;
            int iCountUnfiltered = nmProt.Count;
            if (iCountUnfiltered <= 0)
                return false;

            nmFilter nmFilt = projinfo.ParamStudioProtocolFilter;
            int iCountFiltered = 0;
            for (int i = 0; i < iCountUnfiltered; ++i)
            {
                nmProtocolPoint nmpp = nmProt[i];
                if (nmpp == null)
                    return false;
                alRowsIndexesNotFiltered.Add(i);
                if (alRowsIndexesFiltered != null && iCountFiltered <= i)
                {
                    bool bIsInBorder = ((nmFilt == null) || nmFilt.IsPntInFilterBound(nmpp, 0));

                    if (bIsInBorder)
                        alRowsIndexesFiltered.Add(i);
                }
            }
            return true;
        }


        /// <summary>
        /// Computes zero-based column ranges over the given rows: input parameters first, then
        /// outputs. Each column starts at MaxValue/MinValue, and abnormal values are skipped.
        /// Columns whose filter setting limits the lower or upper bound get that setting's RefID in
        /// iArrFilterID. Any exception ends the work silently, leaving the arrays with what was
        /// written up to that point.
        /// </summary>
        static public void CalcMinMaxSetNoRowNumber(object protocol, nmFilter filter, int iCols, List<int> alRowsIndexesNotFiltered, ref double[] dArrMin, ref double[] dArrMax, ref uint[] iArrFilterID)
        {
            try
            {
                // A plain protocol list gives its rows directly; a calc protocol list gives each
                // element's Protocol.
                var protocolCalc = protocol is nmCalcProtocolPointCln ? (nmCalcProtocolPointCln)protocol : null;
                var protocolNoCalc = protocol is nmProtocolPointCln ? (nmProtocolPointCln)protocol : null;

                // A negative count leaves the ref arrays as they were passed in; zero gives empty
                // arrays.
                if (iCols < 0)
                    return;
                dArrMin = new double[iCols];
                dArrMax = new double[iCols];
                iArrFilterID = new uint[iCols];
                if (iCols == 0)
                    return;

                int iColsNr = iCols;
                for (int i = 0; i < iColsNr; ++i)
                {
                    dArrMin[i] = Double.MaxValue;
                    dArrMax[i] = Double.MinValue;
                    iArrFilterID[i] = 0;
                }

                if (filter != null)
                    if (filter.m_FilterSettings != null)
                        if (filter.m_FilterSettings.Count > 0)
                        {
                            for (int i = 0; i < iCols; ++i)
                            {
                                nmFilterParamSetting nmfps = filter.m_FilterSettings[i];
                                if (nmfps != null)
                                    if (nmfps.bLimitLower | nmfps.bLimitUpper)
                                        iArrFilterID[i] = nmfps.RefID;
                            }
                        }

                for (int i = 0; i < alRowsIndexesNotFiltered.Count; ++i)
                {
                    int ixRow = alRowsIndexesNotFiltered[i];

                    nmProtocolPoint ptProt = null;
                    if (protocolNoCalc != null)
                        ptProt = protocolNoCalc[ixRow];
                    else
                        ptProt = protocolCalc[ixRow].Protocol;

                    for (int iInParam = 0; iInParam < ptProt.InParams.Length; ++iInParam)
                    {
                        object prm = ptProt.InParams[iInParam];
                        if (prm != null)
                        {
                            // Input values may be any convertible type, but output values below
                            // are unboxed as double, so a boxed value of another type throws
                            // InvalidCastException, which the outer catch swallows.
                            double dVal = Convert.ToDouble(prm);
                            if (!nmMathHelper.ValueIsAbnormal(dVal))
                            {
                                int iProtColZeroBased = iInParam;
                                if (dVal < dArrMin[iProtColZeroBased])
                                    dArrMin[iProtColZeroBased] = dVal;

                                if (dVal > dArrMax[iProtColZeroBased])
                                    dArrMax[iProtColZeroBased] = dVal;

                            }
                        }
                    }
                    // Output columns come after the inputs: with 3 inputs, output 0 goes to column
                    // 3.
                    int iInParamsNr = ptProt.InParams == null ? 0 : ptProt.InParams.Length;
                    for (int iOutParam = 0; iOutParam < ptProt.OutParams.Length; ++iOutParam)
                    {
                        object prmo = ptProt.OutParams[iOutParam];
                        if (prmo != null)
                        {
                            double dVal = (double)prmo;
                            if (!nmMathHelper.ValueIsAbnormal(dVal))
                            {
                                int iProtColZeroBased = iOutParam + iInParamsNr;
                                if (dVal < dArrMin[iProtColZeroBased])
                                    dArrMin[iProtColZeroBased] = dVal;

                                if (dVal > dArrMax[iProtColZeroBased])
                                    dArrMax[iProtColZeroBased] = dVal;

                            }
                        }
                    }
                }
                // A column that saw no normal value gets the range 0..0 instead of
                // MaxValue/MinValue.
                for (int i = 0; i < iCols; ++i)
                {
                    if (Double.MaxValue == dArrMin[i] || Double.MinValue == dArrMax[i])
                        dArrMin[i] = dArrMax[i] = 0;
                }


            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Like CalcMinMaxSetNoRowNumber but one-based. Column 0 holds the range of one-based row
        /// numbers. Columns from 1 on hold inputs, then outputs, then synthetic parameters. Filter
        /// setting i-1 maps to column i. Exceptions are swallowed the same way.
        /// </summary>
        static public void CalcMinMaxSet(object protocol, nmFilter filter, int iCols, List<int> alRowsIndexesNotFiltered, ref double[] dArrMin, ref double[] dArrMax, ref uint[] iArrFilterID)
        {
            try
            {
                var protocolCalc = protocol is nmCalcProtocolPointCln ? (nmCalcProtocolPointCln)protocol : null;
                var protocolNoCalc = protocol is nmProtocolPointCln ? (nmProtocolPointCln)protocol : null;

                if (iCols < 0)
                    return;
                dArrMin = new double[iCols];
                dArrMax = new double[iCols];
                iArrFilterID = new uint[iCols];
                if (iCols == 0)
                    return;

                // Normal counting starts with 1
                int iColsNr = iCols;
                // Column 0 is left at 0 here and is set from the row numbers in the loop below.
                for (int i = 1; i < iColsNr; ++i)
                {
                    dArrMin[i] = Double.MaxValue;
                    dArrMax[i] = Double.MinValue;
                    iArrFilterID[i] = 0;
                }

				if (filter != null)
					if (filter.m_FilterSettings != null)
						if (filter.m_FilterSettings.Count > 0)
						{
							for (int i = 1; i < iCols; ++i)
							{
								nmFilterParamSetting nmfps = filter.m_FilterSettings[i - 1];
								if (nmfps != null)
								if (nmfps.bLimitLower | nmfps.bLimitUpper)
									iArrFilterID[i] = nmfps.RefID;
							}
						}

				// Example rows [4, 9, 2] give column 0 the range 3..10. The first row sets the min
				// regardless of its 0 start, and the max starts at 0, which any one-based number
				// exceeds.
				for (int i = 0; i < alRowsIndexesNotFiltered.Count; ++i)
                {
                    int ixRow = alRowsIndexesNotFiltered[i];
                    // The min and the max both compare and store one-based numbers.
                    if (0 == i || ixRow + 1 < dArrMin[0])
                        dArrMin[0] = ixRow + 1;
                    if (ixRow + 1 > dArrMax[0])
                        dArrMax[0] = ixRow + 1;

                    nmProtocolPoint ptProt = null;
                    if (protocolNoCalc != null)
                        ptProt = protocolNoCalc[ixRow];
                    else
                        ptProt = protocolCalc[ixRow].Protocol;

                    for (int iInParam = 0; iInParam < ptProt.InParams.Length; ++iInParam)
                    {
                        object prm = ptProt.InParams[iInParam];
                        if (prm != null)
                        {
                            double dVal = Convert.ToDouble(prm);
                            if (!nmMathHelper.ValueIsAbnormal(dVal))
                            {
                                int iProtColOneBasedNormal = iInParam + 1;
                                if (dVal < dArrMin[iProtColOneBasedNormal])
                                    dArrMin[iProtColOneBasedNormal] = dVal;

                                if (dVal > dArrMax[iProtColOneBasedNormal])
                                    dArrMax[iProtColOneBasedNormal] = dVal;

                            }
                        }
                    }
                    int iInParamsNr = ptProt.InParams == null ? 0 : ptProt.InParams.Length;
                    for (int iOutParam = 0; iOutParam < ptProt.OutParams.Length; ++iOutParam)
                    {
                        object prmo = ptProt.OutParams[iOutParam];
                        if (prmo != null)
                        {
                            double dVal = (double)prmo;
                            if (!nmMathHelper.ValueIsAbnormal(dVal))
                            {
                                int iProtColOneBasedNormal = iOutParam + 1 + iInParamsNr;
                                if (dVal < dArrMin[iProtColOneBasedNormal])
                                    dArrMin[iProtColOneBasedNormal] = dVal;

                                if (dVal > dArrMax[iProtColOneBasedNormal])
                                    dArrMax[iProtColOneBasedNormal] = dVal;

                            }
                        }
                    }
                    int iOutParamsNr = ptProt.OutParams == null ? 0 : ptProt.OutParams.Length;

                    // Synthetic columns follow inputs and outputs only when the row has them: with
                    // 2 inputs and 3 outputs, synthetic 0 goes to column 6.
                    if (ptProt.SyntheticParams != null)
                    {
                        for (int iSyntParam = 0; iSyntParam < ptProt.SyntheticParams.Length; ++iSyntParam)
                        {
                            // Unboxed directly as double, with no null check, unlike the input and
                            // output loops.
                            double dVal = (double)ptProt.SyntheticParams[iSyntParam];
                            if (!nmMathHelper.ValueIsAbnormal(dVal))
                            {
                                int iProtColOneBasedNormal = iSyntParam + 1 + iOutParamsNr + iInParamsNr;
                                if (dVal < dArrMin[iProtColOneBasedNormal])
                                    dArrMin[iProtColOneBasedNormal] = dVal;

                                if (dVal > dArrMax[iProtColOneBasedNormal])
                                    dArrMax[iProtColOneBasedNormal] = dVal;
                            }
                        }
                    }
                }
                // Starts at 1 so column 0 keeps its row range; with no rows, column 0 stays 0..0
                // from the array's defaults.
                for (int i = 1; i < iCols; ++i)
                {
                    if (Double.MaxValue == dArrMin[i] || Double.MinValue == dArrMax[i])
                        dArrMin[i] = dArrMax[i] = 0;
                }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Widens each column's range outward to a decimal step based on one hundredth of its span:
        /// the max is rounded up and the min down. Example: min 1.234 and max 11.234 have span 10,
        /// and one hundredth is 0.1. The walk counts one zero, and the extra step makes 2, so
        /// divider is 100 and the range becomes 1.23..11.24. Example: a span of 500 gives 5, so the
        /// count is 1 and the values are rounded to tenths.
        /// </summary>
        public static void CorrectMinMaxSet(int colCount, ref double[] dArrMin, ref double[] dArrMax)
        {
            for (int i = 0; i < colCount; ++i) 
            {
                double raznica = Math.Abs(dArrMax[i] - dArrMin[i]);
                raznica = raznica / 100;

                string s = raznica.ToString("F17");
                int numberAccuracy = 0;
                bool bContinue = true;
                // Walks "F17" text of the hundredth-span; the decimal separator is skipped and each
                // zero before the first other digit raises numberAccuracy by one, and it is bumped once
                // more afterwards for the separator-independent extra digit.
                for (int j = 0; j < s.Length && bContinue; ++j)
                {
                    switch (s[j])
                    {
                        case ',':
                        case '.':
                            continue;
                        case '0':
                            ++numberAccuracy;
                            continue;
                        default:
                            bContinue = false;
                            break;
                    }
                }
                numberAccuracy++;
                int divider = (int)Math.Pow(10, numberAccuracy);

                // When divider is not positive, values are rounded to whole numbers instead.
                if (divider > 0)
                {
                    dArrMax[i] = Math.Ceiling((dArrMax[i] * divider)) / divider;
                    dArrMin[i] = Math.Floor((dArrMin[i] * divider)) / divider;
                }
                else
                {
                    dArrMax[i] = Math.Ceiling(dArrMax[i]);
                    dArrMin[i] = Math.Floor(dArrMin[i]);
                }
            }
             
        }

	}
}
