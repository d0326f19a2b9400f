/*
 * Turns the text of a model's data file into a collection of parameter values keyed by parameter
 * ID, following the file's description of parameters, reference points and arrays.
 * ParamsFromFileText and FileOutParamsFill choose a reader by file format: standard XML, the two
 * PARAMETERTABLE XML layouts, name=value script output, or the positional text template.
 * Approximation models always go through the text path. FileOutParamsFill then hands the result to
 * OutDataParamsFill, which records which models the file was loaded for and passes the values on
 * with the call index. The *Check methods run the same readers only to show any error in a message
 * box and return true or false. Missing or unparsable parameters are raised as nmException with a
 * numeric code and a localized caption and message.
 */
#region
using CalraTo;
using nmMUI;
using nmShared;
using nmShared2;
using nmSharedConst;
using nmTextView;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using static nmShared.nmArrayInfoParser;
#endregion

namespace nmProjInfo
{
    public partial class nmProjInfoCls: InmSerializeHelperSite, ISerializable
    {
        #region файлы параметров

        #region незлобивые проверки

        /// <summary>
        /// Produces a value for every parameter of the file description. Loop models get their
        /// predefined values without the text being read. On the template path, reference points,
        /// parameters and arrays are located in the text and read in text order; in approximation
        /// mode the file is read one value per line. bCheckParamDataConvert decides whether an
        /// unconvertible non-string field throws or is kept as an Object-typed value.
        /// ignoreApproximationModelUsing forces the template path even for approximation models. A
        /// null model or file yields an empty collection after logging.
        /// </summary>
        public nmParamValueCln ParamsFromFileTextInternal(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText,
                                              bool bCheckParamDataConvert, bool ignoreApproximationModelUsing)
        {
            nmParamValueCln nmpvRes = new nmParamValueCln();
            if (nmmiModel == null || nmdfiFile == null)
            {
                AddToLog("не все параметры указаны!");
                return nmpvRes;
            }

            // A file with no parameters and no arrays has nothing to read, so an empty collection
            // is returned before any text checks.
            if (nmdfiFile.Params == null || nmdfiFile.Params.Count == 0)
            {
                if (nmdfiFile.Arrays.Count == 0)
                    return new nmParamValueCln();
            }

            // The number culture defaults to the thread's culture. Only standard-type models whose
            // divider setting is not system get a culture with the decimal separator forced by
            // DividerType. For example, under mdtDot the text '3.5' parses as 3.5 even where the
            // thread culture expects a comma.
            var format = Thread.CurrentThread.CurrentCulture;
            if (nmmiModel.ModelTypeGuid == nmModelTypeGuides.standartModel
                && nmmiModel.DividerType != nmModelDividerType.mdtSystem)
            {
                if (nmmiModel.DividerType == nmModelDividerType.mdtSystem)
                {
                    format = CultureInfo.CurrentUICulture;
                }
                else
                {
                    // Cloning gives a writable copy, so changing the separator leaves the thread's
                    // own culture untouched.
                    format = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
                    if (nmmiModel.DividerType == nmModelDividerType.mdtDot)
                    {
                        format.NumberFormat.NumberDecimalSeparator = ".";
                    }
                    else if (nmmiModel.DividerType == nmModelDividerType.mdtComma)
                    {
                        format.NumberFormat.NumberDecimalSeparator = ",";
                    }
                }
            }

            // если это звено - то выставим параметры
            if (nmModelTypeGuides.Loop == nmmiModel.ModelTypeGuid)
            {
                // Loop models take nothing from the text. Every non-transfer parameter gets its
                // predefined value parsed with the chosen culture, and the type is then forced to
                // Double whatever parsing produced.
                foreach (nmFileParamInfo info in nmdfiFile.Params)
                {
                    if (info.Type == nmFileParamType.Transfer)
                    {
                        continue;
                    }

                    nmParamValue nmpvNew = new nmParamValue {RefID = info.ID};
                    nmpvNew.Val = nmVariantHelper.Parse(info.PredefinedValue, format);
                    nmpvNew.Val.vt = nmVarType.Double;

                    nmpvRes.Add(nmpvNew);
                }

                return nmpvRes;
            }

            // Empty text cannot contain any marker. The first reference point is reported as not
            // found (code -3), or failing that the first parameter (code -11). With neither, the
            // method goes on with the empty text.
            if (sFileText == null || sFileText.Length <= 0)
            {
                if (nmdfiFile.RefPoints.Count > 0)
                {
                    nmRefPoint nmrpRP = nmdfiFile.RefPoints.Item(0);
                    throw new nmException(-3, nmMUISupport.csFileTemplateRefPointNotFoundCaption, 
                        string.Format(nmMUISupport.csFileTemplateRefPointNotFound, nmrpRP.Name, 1))
                    {RefPoint = nmrpRP.Name};
                }
                if (nmdfiFile.Params.Count > 0)
                {
                    throw new nmException(-11, nmMUISupport.csFileTemplateNotAllParamsFoundCaption,
                        string.Format(nmMUISupport.csFileTemplateNotAllParamsFound, ParamGetName(nmdfiFile.Params[0])));
                }
            }

            // Template path, taken when the caller forces it or the model is not an approximation
            // model.
            if (ignoreApproximationModelUsing || !nmmiModel.ApproximationModel.Use)
            {
                // The line cache is shared by every later lookup. The iStart values found through
                // it are treated as total character indexes of the whole text, as the conversion
                // in the array step below shows.
                var tlcr = nmRichEditHelper.GetLinesCash(sFileText);

                // =====================================================
                // !!! Контрольные точки !!!
                // =====================================================
                {
                    // Every reference point must be found, checked in index order; the first
                    // missing one aborts with code -3.
                    for (int i = 0; i < nmdfiFile.RefPoints.Count; ++i)
                    {
                        if (nmRichEditHelper.RefPointPosGet(tlcr, i, nmdfiFile.RefPoints.Item(i)) == null)
                        {
                            nmRefPoint nmrpRP = nmdfiFile.RefPoints.Item(i);
                            throw new nmException(-3, nmMUISupport.csFileTemplateRefPointNotFoundCaption,
                                string.Format(nmMUISupport.csFileTemplateRefPointNotFound, nmrpRP.Name, 1))
                            { RefPoint = nmrpRP.Name };
                        }
                    }
                }

                // Positions of the file-linked parameters. Their count must equal the number of
                // file-linked parameters; otherwise the template did not match and code -4 is
                // raised.
                nmElemTextPosCln nmetpCln = nmRichEditHelper.ParamPosClnGet(tlcr, nmdfiFile, true);
                if (nmetpCln.Count != nmdfiFile.Params.FileLinkedParamsCount())
                {
                    AddToLog("ParamsFromFileTextInternal: nmetpCln.Count != nmdfiFile.Params.FileLinkedParamsCount()");
                    throw new nmException(-4, nmMUISupport.csFileTemplateNotAllParamsFoundCaption, nmMUISupport.nmProjInfoHelperNM_ERR_TEMPLATE_NOTFOUND);
                }

                // Parameters not linked to the file get their predefined value directly, so they
                // come first in the result, before any value read from the text.
                foreach (nmFileParamInfo param in nmdfiFile.Params)
                {
                    if (nmFileParamLinkType.File == param.LinkType)
                        continue;

                    nmpvRes.Add(new nmParamValue(param.ID, param.PredefinedValue, format));
                }
                { // обработка массивов
                    // Array positions are appended after the parameter positions, the same order
                    // used to fill vSecondList below. Index i of the positions and index i of
                    // vSecondList are expected to describe the same element.
                    var nmetpClnArr = nmRichEditHelper.ArrayPosClnGet(tlcr, nmdfiFile);
                    if (nmetpClnArr.Count != nmdfiFile.Arrays.Count())
                    {
                        AddToLog("ParamsFromFileTextInternal: кол-во заявленный в структуре и выявленных в файле массивов не совпало.");
                        throw new nmException(-4, nmMUISupport.csFileTemplateNotAllArraysFoundCaption, nmMUISupport.csFileTemplateNotAllArraysFound);
                    }
                    foreach (nmElemTextPos ietp in nmetpClnArr)
                        nmetpCln.Add(ietp);
                }

                // делаем коллекцию
                nmElemTextPosCln nmetpSorted = new nmElemTextPosCln();
                List<object> vFirstList = new List<object>();
                List<object> vSecondList = new List<object>();
                // vSecondList holds the parameters with DataSource 0 followed by all arrays,
                // mirroring the order of positions in nmetpCln.
                foreach (nmFileParamInfo nmfiParam in nmdfiFile.Params)
                {
                    if (0 == nmfiParam.DataSource)
                        vSecondList.Add(nmfiParam);
                }
                foreach (KeyValuePair<uint, nmArrayInfo> kvpArr in nmdfiFile.Arrays)
                    vSecondList.Add(kvpArr.Value);

                // делаем так, чтобы параметры были в той же последовательности, что и в тексте
                int idx = -1;
                // A selection sort by start offset that moves each position and its matching
                // descriptor together, so vFirstList ends up in text order. Each pass takes the
                // smallest iStart, keeping the first one on ties. For starts [40, 10, 25], the
                // passes pick 10, then 25, then 40. Cost grows with the square of the element
                // count.
                while (nmetpCln.Count != 0)
                {
                    int iMin = Int32.MaxValue;
                    for (int i = 0; i < nmetpCln.Count; ++i)
                    {
                        if (nmetpCln.Item(i).iStart < iMin)
                        {
                            iMin = nmetpCln.Item(i).iStart;
                            idx = i;
                        }
                    }

                    // Removing from both lists at the same index keeps them in step for the next
                    // pass.
                    nmetpSorted.Add(nmetpCln.Item(idx));
                    nmetpCln.RemoveAt(idx);
                    vFirstList.Add(vSecondList[idx]);
                    vSecondList.RemoveAt(idx);
                }

                // чтобы колы не мять сделаем обратное присвоение
                nmetpCln = nmetpSorted;

                // Проходимся по позициям и параметрам
                for (int j = 0; j < nmetpCln.Count; ++j)
                {
                    // Each sorted position belongs to either a parameter or an array, told apart
                    // by the runtime type of its descriptor.
                    nmElemTextPos nmetpElem = nmetpCln.Item(j);

                    nmFileParamInfo nmfpParam =
                        null;
                    nmArrayInfo nmaiArr = null;
                    if (vFirstList[j] is nmFileParamInfo)
                        nmfpParam = (nmFileParamInfo)vFirstList[j];
                    else
                        nmaiArr = (nmArrayInfo)vFirstList[j];

                    nmParamValue nmpvNew = new nmParamValue();
                    // The result's RefID is the parameter ID or the array ID, whichever descriptor
                    // this position has.
                    nmpvNew.RefID = (nmfpParam != null ? nmfpParam.ID : nmaiArr.ID);

                    // Only parameters have their field text cut out here; the flag tells
                    // GetSubstring whether the field has String format. Arrays are read
                    // separately, from the line where they start.
                    var sVal = nmfpParam != null
                                   ? nmRichEditHelper.GetSubstring(tlcr, nmetpElem.iStart,
                                                                   nmetpElem.iLen,
                                                                   nmfpParam != null &&
                                                                   nmFileParamFormatType.String ==
                                                                   nmfpParam.Format.FormatType)
                                   : null;

                    // попытка спарсить входящий массив
                    nmParamValueCln nmpvArrayValues = new nmParamValueCln();
                    if (nmfpParam != null)
                    {
                        // Parameters filled from another data source produce no value here.
                        if (nmfpParam.DataSource != 0)
                            continue;

                        // Non-string fields are trimmed by the parameter's own rule before
                        // parsing; string fields keep their exact text.
                        if (nmfpParam.Format.FormatType != nmFileParamFormatType.String)
                            nmfpParam.TrimFieldGetValue(ref sVal);
                        nmpvNew.Val = nmVariantHelper.Parse(sVal, format);
                        // An Empty result for a non-string field means the text did not convert.
                        // In strict mode this raises code -1, whose message carries the value, the
                        // format type and the parameter name with its kind (input, output or
                        // transfer). Otherwise the value is marked Object and kept.
                        if (nmFileParamFormatType.String != nmfpParam.Format.FormatType
                            && nmVarType.Empty == nmpvNew.Val.vt)
                        {
                            if (bCheckParamDataConvert)
                            {
                                // для сообщения об ошибке
                                string sTemp = string.Format(nmMUISupport.csParamTypeForErrMsg,
                                                             nmfpParam.Type == nmFileParamType.In
                                                                 ? nmMUISupport.csParamTypeForErrMsg_Input
                                                                 : (nmfpParam.Type == nmFileParamType.Out
                                                                        ? nmMUISupport.csParamTypeForErrMsg_Output
                                                                        : nmMUISupport.csParamTypeForErrMsg_Transfer
                                                                    ));

                                string sParamName = ParamGetName(nmfpParam);

                                throw new nmException(-1, nmMUISupport.csFileTemplateParamCannotConvertDataCaption,
                                                      string.Format(
                                                          nmMUISupport.nmProjInfoHelperNM_ERR_CANNOT_CONVERT_DATA,
                                                          nmVariantHelper.CorrectStringValue(sVal),
                                                          nmfpParam.Format.FormatType.ToString(),
                                                          sParamName + sTemp))
                                {
                                    // The exception also carries the model, file and parameter
                                    // names for the caller.
                                    ModelName = nmmiModel.Name,
                                    FileName = nmdfiFile.Name,
                                    ParamName = sParamName
                                };
                            }

                            nmpvNew.Val.vt = nmVarType.Object;
                        }
                    }
                    else // входящий массив
                    {
                        // Array branch; an assertion is logged if the descriptor is missing.
                        AddToLogAssertIf("ParamsFromFileTextInternal: null == ai", null == nmaiArr);
                        nmpvNew.Val.vt = nmVarType.Object;
                        char cDeli, cMultiDeli;
                        // Array text is read from the start of the line holding the array's first
                        // character. The total character index is turned into a line number (Y),
                        // and then into that line's offset. The delimiters in use come back
                        // through cDeli and cMultiDeli.
                        nmArrayVal arr = new nmArrayVal(GetArrayStrings("ParamsFromFileTextInternal", sFileText, tlcr.Lines[tlcr.Lines.PositionFromTotalCharIndex(nmetpElem.iStart).Y].Pos, nmaiArr, out cDeli, out cMultiDeli));
                        nmpvNew.Val.obj = arr;
                        // Each nonzero *Checked field both turns on one statistic and serves as
                        // the parameter ID that receives it. For example, with AverageChecked 17
                        // and the others 0, only the average is computed, and a value with RefID
                        // 17 holding it is added.
                        nmArrayInfoStatistics.StatFlags sf = 0;
                        if (0 != nmaiArr.StandardDeviationChecked)
                            sf |= nmArrayInfoStatistics.StatFlags.StdDev;
                        if (0 != nmaiArr.AverageChecked)
                            sf |= nmArrayInfoStatistics.StatFlags.Average;
                        if (0 != nmaiArr.MinChecked)
                            sf |= nmArrayInfoStatistics.StatFlags.Min;
                        if (0 != nmaiArr.MaxChecked)
                            sf |= nmArrayInfoStatistics.StatFlags.Max;
                        var stat = nmArrayInfoStatistics.ComputeStatistics(arr, sf);
                        if (0 != nmaiArr.StandardDeviationChecked)
                            nmpvArrayValues.Add(new nmParamValue(nmaiArr.StandardDeviationChecked, stat.StdDev));
                        if (0 != nmaiArr.AverageChecked)
                            nmpvArrayValues.Add(new nmParamValue(nmaiArr.AverageChecked, stat.Average));
                        if (0 != nmaiArr.MinChecked)
                            nmpvArrayValues.Add(new nmParamValue(nmaiArr.MinChecked, stat.Min));
                        if (0 != nmaiArr.MaxChecked)
                            nmpvArrayValues.Add(new nmParamValue(nmaiArr.MaxChecked, stat.Max));
                    }

                    // The array value goes first, followed by its statistics in the order standard
                    // deviation, average, minimum, maximum.
                    nmpvRes.Add(nmpvNew);
                    nmpvRes.AddRange(nmpvArrayValues);
                }
            }
            else
            {
                // =====================================================
                // !!! АППРОКСИМАЦИОННАЯ МОДЕЛЬ !!!
                // =====================================================

                // Считаем файл так, как указал пользователь
                // Файл считается строчка за строчкой. По заявленному кол-ву входных параметров.
                var l = nmdfiFile.Params[0].Type == nmFileParamType.Out ? nmmiModel.GetOutParams(false) : nmmiModel.GetInParams(true);
                // The parameter list follows the first file parameter: output parameters if it is
                // Out, input parameters otherwise. The text is split on CR and LF characters with
                // empty pieces dropped, so Windows line ends and blank lines are not counted;
                // 'a\r\n\r\nb' gives two lines.
                string[] lines = sFileText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // There must be exactly one non-empty line per parameter, matched by position;
                // otherwise code -11 reports the expected and found counts.
                if (lines.Length != l.Count)
                {
                    throw new nmException(-11, nmMUISupport.csFileTemplateParamNotFound,
                        string.Format(nmMUISupport.nmProjInfoHelper_ApproximationModel_NM_ERR_CANNOT_FIND_FILE_PARAM,
                                        l.Count, lines.Length))
                    { ModelName = nmmiModel.Name };
                }


                for (int i = 0; i < l.Count; ++i)
                {
                    // Only the first tab- or space-separated token of a line is used; '2.5 extra'
                    // yields '2.5'.
                    string[] values = lines[i].Split("\t ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    nmFileParamInfo param = l[i];

                    nmParamValue nmpvNew = new nmParamValue();
                    nmpvNew.RefID = param.ID;
                    // String parameters take the first token, or null for a line with no tokens.
                    if (param.isString)
                    {
                        nmpvNew.Val.vt = nmVarType.String;
                        nmpvNew.Val.s = (!(values.Length > 0)) ? null : values[0];
                    }
                    else
                    {
                        // Numeric values are parsed by double.TryParse with the thread's current
                        // culture, not the divider culture built above. A missing or unparsable
                        // token raises code -2 naming the parameter.
                        if (values.Length == 0 || !double.TryParse(values[0], out nmpvNew.Val.dbl))
                        {
                            throw new nmException(-2, nmMUISupport.csFileTemplateParamCannotConvertData,
                                string.Format(nmMUISupport.nmProjInfoHelper_ApproximationModel_NM_ERR_CANNOT_PARSE_DATA,
                                              param.Name))
                            { ModelName = nmmiModel.Name, ParamName = param.Name };
                        }

                        nmpvNew.Val.vt = nmVarType.Double;
                    }
                    nmpvRes.Add(nmpvNew);
                }
            }

            return nmpvRes;
        }

        // попытка спарсить файл
        public bool ParamsFromFileTextCheck(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            try
            {
                // Runs the template path with lenient conversion, whatever the model's
                // approximation setting. ParamsFromFileTextInternal does not return null, so the
                // result is true unless it throws. Any exception is shown in a message box, with
                // tabs replaced by spaces, and turns into false.
                return (null != ParamsFromFileTextInternal(nmmiModel, nmdfiFile, sFileText, false, true));
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(Form.ActiveForm, ex.Message.Replace('\t', ' '), nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_DataFileProperties_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Validates a standard XML file. A description without parameters is accepted without
        /// parsing; any exception is shown to the user and yields false.
        /// </summary>
        public bool ParamsFromFileXMLTextCheck(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            try
            {
                if (nmdfiFile.Params != null && nmdfiFile.Params.Count > 0)
                {
                    return (null != ParamsFromFileTextXML(nmmiModel, nmdfiFile, sFileText));
                }
                return true;
            }
            catch (Exception e)
            {
                nmMessageBox.Show(Form.ActiveForm, e.Message.Replace('\t', ' '), nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_DataFileProperties_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same check for the FVXML layout; a null node list from that reader also yields false.
        /// </summary>
        public bool ParamsFromFileFVXMLTextCheck(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            try
            {
                if (nmdfiFile.Params != null && nmdfiFile.Params.Count > 0)
                {
                    return (null != ParamsFromFileTextFVXML(nmmiModel, nmdfiFile, sFileText));
                }
                return true;
            }
            catch (Exception e)
            {
                nmMessageBox.Show(Form.ActiveForm, e.Message.Replace('\t', ' '), nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_DataFileProperties_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same check for the FLOW-3D XML layout, with the same null and exception handling.
        /// </summary>
        public bool ParamsFromFileFLOW3DXMLTextCheck(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            try
            {
                if (nmdfiFile.Params != null && nmdfiFile.Params.Count > 0)
                {
                    return (null != ParamsFromFileTextFLOW3DXML(nmmiModel, nmdfiFile, sFileText));
                }
                return true;
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(Form.ActiveForm, ex.Message.Replace('\t', ' '), nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_DataFileProperties_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #endregion

        #region основные функции

        // попытка распарсить файл
        public nmParamValueCln ParamsFromFileText(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            // Only non-approximation models dispatch by file format; approximation models, and
            // formats not listed, use the text template parser.
            if (!nmmiModel.ApproximationModel.Use)
            {
                if (nmdfiFile.FileFormat == nmDataFileFormat.dftStandartXML)
                {
                    return ParamsFromFileTextXML(nmmiModel, nmdfiFile, sFileText);
                }
                else if (nmdfiFile.FileFormat == nmDataFileFormat.dftFVXML)
                {
                    return ParamsFromFileTextFVXML(nmmiModel, nmdfiFile, sFileText);
                }
                else if (nmdfiFile.FileFormat == nmDataFileFormat.dftFLOW3DXML)
                {
                    return ParamsFromFileTextFLOW3DXML(nmmiModel, nmdfiFile, sFileText);
                }
                else if (nmdfiFile.FileFormat == nmDataFileFormat.dftPython)
                {
                    return ParamsFromFileTextPython(nmmiModel, nmdfiFile, sFileText);
                }
            }

            // просто текстовый файл
            return ParamsFromFileTextStandard(nmmiModel, nmdfiFile, sFileText);
        }

        /// <summary>
        /// Strict entry to the text reader: conversion failures throw, and approximation models are
        /// read line by line.
        /// </summary>
        public nmParamValueCln ParamsFromFileTextStandard(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            return ParamsFromFileTextInternal(nmmiModel, nmdfiFile, sFileText, true, false);
        }

        // разбор файла ФорвордВижн
        private nmParamValueCln ParamsFromFileTextFVXML(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            // Reads a PARAMETERTABLE document. Each PARAMETER element's ID attribute is matched to
            // a template parameter through the reference points, and its Value attribute is parsed
            // with the thread's culture. Elements that match nothing are ignored; template
            // parameters left unmatched are listed in a code -11 error.
            nmParamValueCln nmpvRes = new nmParamValueCln();
            if (nmmiModel == null || nmdfiFile == null)
            {
                AddToLog("не все параметры указаны!");
                return nmpvRes;
            }

            if (sFileText == null || sFileText.Length <= 0)
            {
                if (nmdfiFile.Params.Count > 0)
                {
                    throw new nmException(-11, nmMUISupport.csFileTemplateNotAllParamsFoundCaption,
                        string.Format(nmMUISupport.csFileTemplateNotAllParamsFound, ParamGetName(nmdfiFile.Params[0])));
                }
            }

            XmlDocument doc = new XmlDocument(); //создаем документ XML
            // With no resolver set, loading does not fetch external DTDs or entities that the text
            // refers to.
            doc.XmlResolver = null;
            doc.LoadXml(sFileText);

            XmlNodeList nodes = doc.SelectNodes("/PARAMETERTABLE/PARAMETER"); //получаем коллекция узлов по тэгу

            if (nodes == null)
            {
                return null;
            }

            // The copy serves as the set of still-missing parameters; each match removes its
            // entry.
            nmFileParamInfoCln nmParams = nmdfiFile.Params.CreateCopy();
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                String sRefPointID = node.Attributes["ID"].Value;

                nmFileParamInfo nmfpCurrent = GetParamByRefPointIDForFVXMLFile(nmdfiFile.Params, nmdfiFile.RefPoints, sRefPointID);

                if (nmfpCurrent != null) //нашли данный параметр в шаблоне
                {
                    nmParams.Remove(nmfpCurrent.ID); //удляем найденный параметр из коллекции необходимых параметров

                    nmParamValue nmpvCurrent = new nmParamValue();
                    nmpvCurrent.RefID = nmfpCurrent.ID;
                    XmlAttribute node_value = node.Attributes["Value"];
                    nmpvCurrent.Val = nmVariantHelper.Parse(node_value.Value, Thread.CurrentThread.CurrentCulture);

                    nmpvRes.Add(nmpvCurrent);
                }
            }

            // Names of the missing parameters are joined with ', ', for example 'Speed, Mass'.
            if (nmParams.Count > 0) //не хватило параметров
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < nmParams.Count; ++i)
                {
                    nmFileParamInfo nmfpCurrent = nmParams[i];
                    sb.Append(nmfpCurrent.Name);
                    if (i + 1 < nmParams.Count)
                    {
                        sb.Append(", ");
                    }
                }

                throw new nmException(-11, nmMUISupport.csFileTemplateParamNotFoundCaption,
                    string.Format(nmMUISupport.csFileTemplateParamNotFound, sb.ToString()));
            }

            return nmpvRes;
        }

        // разбор файла FLOW-3D
        private nmParamValueCln ParamsFromFileTextFLOW3DXML(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            // Same procedure as the FVXML reader, with PARAMETER elements taken from under
            // /BODY/PARAMETERTABLE and IDs resolved by the same lookup helper.
            nmParamValueCln nmpvRes = new nmParamValueCln();
            if (nmmiModel == null || nmdfiFile == null)
            {
                AddToLog("не все параметры указаны!");
                return nmpvRes;
            }

            if (sFileText == null || sFileText.Length <= 0)
            {
                if (nmdfiFile.Params.Count > 0)
                {
                    throw new nmException(-11, nmMUISupport.csFileTemplateNotAllParamsFoundCaption,
                        string.Format(nmMUISupport.csFileTemplateNotAllParamsFound, ParamGetName(nmdfiFile.Params[0])));
                }
            }

            XmlDocument doc = new XmlDocument(); //создаем документ XML
            doc.XmlResolver = null;
            doc.LoadXml(sFileText);

            XmlNodeList nodes = doc.SelectNodes("/BODY/PARAMETERTABLE/PARAMETER"); //получаем коллекция узлов по тэгу

            if (nodes == null)
            {
                return null;
            }

            // Same missing-parameter bookkeeping as in the FVXML reader: matched parameters are
            // removed, and whatever remains is reported.
            nmFileParamInfoCln nmParams = nmdfiFile.Params.CreateCopy();
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                String sRefPointID = node.Attributes["ID"].Value;

                nmFileParamInfo nmfpCurrent = GetParamByRefPointIDForFVXMLFile(nmdfiFile.Params, nmdfiFile.RefPoints, sRefPointID);

                if (nmfpCurrent != null) //нашли данный параметр в шаблоне
                {
                    nmParams.Remove(nmfpCurrent.ID); //удляем найденный параметр из коллекции необходимых параметров

                    nmParamValue nmpvCurrent = new nmParamValue();
                    nmpvCurrent.RefID = nmfpCurrent.ID;
                    XmlAttribute node_value = node.Attributes["Value"];
                    nmpvCurrent.Val = nmVariantHelper.Parse(node_value.Value, Thread.CurrentThread.CurrentCulture);

                    nmpvRes.Add(nmpvCurrent);
                }
            }

            if (nmParams.Count > 0) //не хватило параметров
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < nmParams.Count; ++i)
                {
                    nmFileParamInfo nmfpCurrent = nmParams[i];
                    sb.Append(nmfpCurrent.Name);
                    if (i + 1 < nmParams.Count)
                    {
                        sb.Append(", ");
                    }
                }

                throw new nmException(-11, nmMUISupport.csFileTemplateParamNotFoundCaption,
                    string.Format(nmMUISupport.csFileTemplateParamNotFound, sb.ToString()));
            }

            return nmpvRes;
        }

        // сохраняем выходные параметры в файле
        public void OutDataParamsFill(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, nmParamValueCln fileParams, int callIndex)
        {
            // When the whole file is copied, FileLoadedForModels records which models it belongs
            // to. It is null when no loop contains the model; otherwise it holds the loop's own ID
            // plus every model of that loop.
            if (nmdfiFile.bCopyFullFile)
            {
                // определяем список моделей
                nmModelInfo nmmiLoop = FindDownLevelLoopForThisModel(nmmiModel.ID);
                if (nmmiLoop == null) //модель контрольная
                {
                    nmdfiFile.FileLoadedForModels = null;
                }
                else
                {
                    // The loop's model collection is locked while it is copied, so code taking the
                    // same lock cannot change it during enumeration.
                    lock (nmmiLoop.LoopModels)
                    {
                        nmdfiFile.FileLoadedForModels = new HashSet<uint>();
                        nmdfiFile.FileLoadedForModels.Add(nmmiLoop.ID);
                        foreach (uint uii in nmmiLoop.LoopModels)
                            nmdfiFile.FileLoadedForModels.Add(uii);
                    }
                }
            }
            // The parsed values are passed on with the call index in either case, whether or not
            // the full-copy flag is set.
            TmpProjInfoOutParamsSetRange(fileParams, callIndex);
        }
        
        // разбираем выходные параметры из файла
        public void FileOutParamsFill(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText, int callIndex)
        {
            // The text first goes through ReplaceNullSymbols. Dispatch then mirrors
            // ParamsFromFileText, and the parsed values go to OutDataParamsFill.
            sFileText = ReplaceNullSymbols(sFileText);

            // для аппроксимационной модели разбор файлов идет по другому
            if (!nmmiModel.ApproximationModel.Use)
            {
                if (nmdfiFile.FileFormat == nmDataFileFormat.dftStandartXML)
                {
                    OutDataParamsFill(nmmiModel, nmdfiFile, ParamsFromFileTextXML(nmmiModel, nmdfiFile, sFileText), callIndex);
                    return;
                }
                else if (nmdfiFile.FileFormat == nmDataFileFormat.dftFVXML)
                {
                    OutDataParamsFill(nmmiModel, nmdfiFile, ParamsFromFileTextFVXML(nmmiModel, nmdfiFile, sFileText), callIndex);
                    return;
                }
                else if (nmdfiFile.FileFormat == nmDataFileFormat.dftFLOW3DXML)
                {
                    OutDataParamsFill(nmmiModel, nmdfiFile, ParamsFromFileTextFLOW3DXML(nmmiModel, nmdfiFile, sFileText), callIndex);
                    return;
                }
                else if (nmdfiFile.FileFormat == nmDataFileFormat.dftPython)
                {
                    OutDataParamsFill(nmmiModel, nmdfiFile, ParamsFromFileTextPython(nmmiModel, nmdfiFile, sFileText), callIndex);
                    return;
                }
            }

            // просто текстовый файл
            OutDataParamsFill(nmmiModel, nmdfiFile, ParamsFromFileTextStandard(nmmiModel, nmdfiFile, sFileText), callIndex);
        }

        // обработчик файла, созданного скриптом
        public nmParamValueCln ParamsFromFilePython(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile)
        {
            // Builds values without reading any file. Each parameter's defaultValue is used when
            // it is a double or a string; anything else, including null, becomes NaN.
            nmParamValueCln nmpvRes = new nmParamValueCln();
            if (nmmiModel == null || nmdfiFile == null)
            {
                AddToLog("не все параметры указаны!");
                return nmpvRes;
            }

            nmFileParamInfoCln nmParams = nmdfiFile.Params.CreateCopy();
            for (int i = 0; i < nmdfiFile.Params.Count; i++)
            {
                nmFileParamInfo nmfpCurrent = nmdfiFile.Params[i];
                nmParamValue nmpvCurrent;

                if (nmfpCurrent.defaultValue is double)
                {
                    nmpvCurrent = new nmParamValue(nmfpCurrent.ID, (double)nmfpCurrent.defaultValue);
                }
                else if (nmfpCurrent.defaultValue is String)
                {
                    nmpvCurrent = new nmParamValue(nmfpCurrent.ID, (String)nmfpCurrent.defaultValue);
                }
                else
                {
                    nmpvCurrent = new nmParamValue(nmfpCurrent.ID, double.NaN);
                }

                nmpvRes.Add(nmpvCurrent);

                nmParams.Remove(nmfpCurrent.ID);
            }

            return nmpvRes;
        }

        public nmParamValueCln ParamsFromFileTextPython(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            // Reads name=value lines written by a script. Names come from each parameter's
            // transfer source through GetStringID, and a line whose name matches fills that
            // parameter. Every parameter must be found; otherwise code -11 lists the missing
            // names.
            nmParamValueCln nmpvRes = new nmParamValueCln();
            if (nmmiModel == null || nmdfiFile == null)
            {
                AddToLog("не все параметры указаны!");
                return nmpvRes;
            }

            if (sFileText == null || sFileText.Length <= 0)
            {
                if (nmdfiFile.Params.Count > 0)
                {
                    throw new nmException(-11, nmMUISupport.csFileTemplateNotAllParamsFoundCaption,
                        string.Format(nmMUISupport.csFileTemplateNotAllParamsFound, ParamGetName(nmdfiFile.Params[0])));
                }
            }

            // Unlike the template reader, the divider applies to any model type. System keeps the
            // thread culture, Dot forces '.', and any other setting forces ','. The clone keeps
            // the thread's culture unchanged.
            CultureInfo ciCurFormat = nmmiModel.DividerType == nmModelDividerType.mdtSystem ? Thread.CurrentThread.CurrentCulture : (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            if (nmmiModel.DividerType != nmModelDividerType.mdtSystem)
            {
                if (nmmiModel.DividerType == nmModelDividerType.mdtDot)
                {
                    ciCurFormat.NumberFormat.NumberDecimalSeparator = ".";
                }
                else
                {
                    ciCurFormat.NumberFormat.NumberDecimalSeparator = ",";
                }
            }

            // Maps each parameter's string ID to its parameter ID; Dictionary.Add throws if two
            // parameters produce the same string.
            Dictionary<String, uint> dictId = new Dictionary<String, uint>();
            for (int i = 0; i < nmdfiFile.Params.Count; ++i)
            {
                nmFileParamInfo nmfpParam = (nmFileParamInfo)nmdfiFile.Params[i];
                Object obj = getTransferBaseSource(nmfpParam);
                dictId.Add(GetStringID(obj), nmfpParam.ID);
            }

            nmFileParamInfoCln nmParams = nmdfiFile.Params.CreateCopy();
            StringReader strReader = new StringReader(sFileText);
            String[] separator = new String[] { "=" };
            String currString;
            while ((currString = strReader.ReadLine()) != null)
            {
                // Splitting on '=' with empty pieces dropped: 'x=1.5' gives ['x', '1.5'], 'x==1.5'
                // gives the same, and 'x=' gives one piece and is skipped. Names are compared
                // exactly, so 'x = 1.5' yields the name 'x ' and does not match. Only the piece
                // after the first '=' is used.
                String[] nmA = currString.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                if (nmA.Length > 1 && dictId.ContainsKey(nmA[0]))
                {
                    nmParamValue nmpvCurr = new nmParamValue();
                    uint id = dictId[nmA[0]];
                    nmpvCurr.RefID = id;
                    // String-format parameters keep the raw text; others are parsed with the
                    // divider culture.
                    if (nmParams.GetItem(id).Format.FormatType == nmFileParamFormatType.String)
                    {
                        nmpvCurr.Val.s = nmA[1];
                        nmpvCurr.Val.vt = nmVarType.String;
                    }
                    else
                    {
                        nmpvCurr.Val = nmVariantHelper.Parse(nmA[1], ciCurFormat);
                    }
                    nmpvRes.Add(nmpvCurr);
                    nmParams.Remove(id); //удляем найденный параметр из коллекции необходимых параметров
                }
            }

            if (nmParams.Count > 0) //не хватило параметров
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < nmParams.Count; ++i)
                {
                    nmFileParamInfo nmfpCurrent = nmParams[i];
                    sb.Append(nmfpCurrent.Name);
                    if (i + 1 < nmParams.Count)
                    {
                        sb.Append(", ");
                    }
                }

                throw new nmException(-11, nmMUISupport.csFileTemplateParamNotFoundCaption,
                    string.Format(nmMUISupport.csFileTemplateParamNotFound, sb.ToString()));
            }

            return nmpvRes;
        }

        // разбор файла xml
        public nmParamValueCln ParamsFromFileTextXML(nmModelInfo nmmiModel, nmDataFileInfo nmdfiFile, string sFileText)
        {
            // Reads a standard XML file. Each parameter's Separator is evaluated as an XPath
            // expression, and a value is taken only when it selects exactly one node.
            nmParamValueCln nmpvRes = new nmParamValueCln();
            if (nmmiModel == null || nmdfiFile == null)
            {
                AddToLog("не все параметры указаны!");
                return nmpvRes;
            }

            if (sFileText == null || sFileText.Length <= 0)
            {
                if (nmdfiFile.Params.Count > 0)
                {
                    throw new nmException(-11, nmMUISupport.csFileTemplateNotAllParamsFoundCaption,
                        string.Format(nmMUISupport.csFileTemplateNotAllParamsFound, ParamGetName(nmdfiFile.Params[0])));
                }
            }

            // The text is turned into bytes with the file's configured encoding and loaded from a
            // stream, so XmlDocument.Load decodes the bytes itself.
            MemoryStream mem = new MemoryStream(nmDataConvert.StringToByteArray(sFileText, nmdfiFile.Encoding));
            mem.Flush();
            mem.Position = 0;

            XmlDocument doc = new XmlDocument(); //создаем документ XML
            doc.XmlResolver = null;
            doc.Load(mem);
            mem.Close();

            nmFileParamInfoCln nmParams = nmdfiFile.Params.CreateCopy();
            XPathNavigator navigator = doc.CreateNavigator();
            for (int i = 0; i < nmdfiFile.Params.Count; i++)
            {
                nmFileParamInfo param = nmdfiFile.Params[i];

                // XPathNavigator.Select throws for an invalid expression. Zero matches or several
                // matches leave the parameter missing, which ends in a code -11 error.
                XPathNodeIterator nodeIter = navigator.Select(param.Separator);
                if (nodeIter != null)
                {
                    if (nodeIter.Count == 1)
                    {
                        if (nodeIter.MoveNext())
                        {
                            XPathNavigator currNode = nodeIter.Current;

                            nmParamValue nmpvCurr = new nmParamValue();
                            nmpvCurr.RefID = param.ID;
                            // The node's string value, its text content, is parsed with the
                            // thread's culture.
                            nmpvCurr.Val = nmVariantHelper.Parse(currNode.Value, Thread.CurrentThread.CurrentCulture);
                            nmpvRes.Add(nmpvCurr);

                            nmParams.Remove(param.ID);
                        }
                    }
                }
            }

            if (nmParams.Count > 0) //не хватило параметров
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < nmParams.Count; ++i)
                {
                    nmFileParamInfo nmfpCurrent = nmParams[i];
                    sb.Append(nmfpCurrent.Name);
                    if (i + 1 < nmParams.Count)
                    {
                        sb.Append(", ");
                    }
                }

                throw new nmException(-11, nmMUISupport.csFileTemplateParamNotFoundCaption,
                    string.Format(nmMUISupport.csFileTemplateParamNotFound, sb.ToString()));
            }

            return nmpvRes;
        }

        public nmModelInfo FindDownLevelLoopForThisModel(uint modelId)
        {
            // Returns the first loop model, in Models order, whose member list contains the ID. ID
            // 0, and a model that belongs to no loop, give null.
            if (modelId == 0)
                return null;
            foreach (nmModelInfo nmmi in Models)
            {
                if (nmmi.isLoop)
                {
                    if (nmmi.LoopModels.Contains(modelId))
                        return nmmi;
                }
            }
            return null;
        }

        #endregion

        #endregion
    }
}
