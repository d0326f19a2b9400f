// Members of nmProjInfoCls: copies of the project, the predefined values of parameters from the models'
// files, counts and additions of protocol points, the transaction of a task revision, the rows of an array
// in a file text, and the text of an input file with the current values written in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using nmShared;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {

        /// <summary>
        /// A deep copy of the project, made by a binary round trip through the serializer.
        /// </summary>
        public nmProjInfoCls CreateCopy()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, this);
                ms.Position = 0;
                nmProjInfoCls copy = (nmProjInfoCls)bf.Deserialize(ms);
                copy.ProjFilePath = ProjFilePath;
                return copy;
            }
        }

        /// <summary>
        /// A copy for a calculation worker: the models bound to the worker's connection, the tasks
        /// and studies that mode names (All: every one), and no calculation protocol.
        /// </summary>
        public nmProjInfoCls CreateCopy(IConnectionInfo connection, iosoProjCopyTaskMode mode = iosoProjCopyTaskMode.All)
        {
            nmProjInfoCls copy = CreateCopy();
            copy.Models = Models.CreateCopy(connection);
            copy.CalcProtocol = new nmCalcProtocolPointCln();
            if (mode != iosoProjCopyTaskMode.All)
            {
                nmTaskInfo selected = copy.Tasks.SelectedTask;
                copy.Tasks.Clear();
                if ((mode & iosoProjCopyTaskMode.SelectedTask) != 0 && selected != null)
                {
                    copy.Tasks.Add(selected);
                    copy.Tasks.Selected = 0;
                }
                if ((mode & iosoProjCopyTaskMode.SelectedStudy) == 0)
                    copy.ParamStudioTasks.Clear();
                if ((mode & iosoProjCopyTaskMode.SharedSynchronized) == 0)
                    copy.SharedSynchronizedTask = null;
            }
            return copy;
        }

        /// <summary>
        /// Sets the in-task parameter from the predefined value of its file parameter: the value
        /// (formula) and, when asked, the limits widened to hold it.
        /// </summary>
        public bool ResetPredefinedValue(nmInTaskParamInfo p, bool resetValue = true, bool resetLimits = true)
        {
            nmFileParamInfo fp = IdToFileParam(p.RefID);
            if (fp == null) return false;
            double d;
            object def = fp.defaultValue;
            if (def is double) d = (double)def;
            else if (!double.TryParse(string.IsNullOrEmpty(fp.PredefinedValue) ? Convert.ToString(def, CultureInfo.InvariantCulture) : fp.PredefinedValue,
                NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
            if (resetValue)
                p.Formula = d.ToString(CultureInfo.InvariantCulture);
            if (resetLimits)
            {
                if (d < p.LimitBottom) p.LimitBottom = d;
                if (d > p.LimitTop) p.LimitTop = d;
            }
            return true;
        }

        public void ResetPredefinedValues(nmTaskInfo task, bool resetValue, bool resetLimits)
        {
            foreach (nmInTaskParamInfo p in task.InParams)
                ResetPredefinedValue(p, resetValue, resetLimits);
        }

        public int GetParametricStudioCalculatedProtocolPointCount(nmProtocolPointCln protocol)
        {
            int count = 0;
            foreach (nmProtocolPoint p in protocol)
                if (p.IsFullCalculatedPoint()) count++;
            return count;
        }

        public int GetParametricStudioCalculatedProtocolPointCount()
        {
            return GetParametricStudioCalculatedProtocolPointCount(ParamStudioProtocol);
        }

        public void MainProtocolAddPoint(nmCalcProtocolPoint point)
        {
            lock (CalcProtocol)
                CalcProtocol.Add(point);
        }

        public void TmpProjInfoInParamsSetRange(nmParamValueCln values, int callIndex)
        {
            lock (TmpProjInfo)
                TmpProjInfo.InParams.SetRange(values);
        }

        public void TmpProjInfoOutParamsSetRange(nmParamValueCln values, int callIndex)
        {
            lock (TmpProjInfo)
                TmpProjInfo.OutParams.SetRange(values);
        }

        /// <summary>
        /// Puts the connection of each model into the project's connection list once.
        /// </summary>
        public void CheckAndMergeConnectionsIfNeed()
        {
            foreach (nmModelInfo m in Models)
            {
                if (string.IsNullOrEmpty(m.connectionSettingsUID) || Connections.ContainsKey(m.connectionSettingsUID))
                    continue;
                IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(m.connectionSettingsUID);
                if (ci != null)
                    Connections[m.connectionSettingsUID] = ci;
            }
        }

        /// <summary>
        /// The values that the model's current file holds for the parameters of the file.
        /// </summary>
        public List<nmParamValue> GetPredefinedValues(nmModelInfo m, nmDataFileInfo f)
        {
            string text; // read here: FileGetText calls back here (through ReloadDefaultParamValues) after each load
            FileLoad(m, f, null, out text);
            nmParamValueCln values = ParamsFromFileText(m, f, text);
            List<nmParamValue> result = new List<nmParamValue>();
            for (int i = 0; i < values.Count; i++)
                result.Add(values.Item(i));
            return result;
        }

        /// <summary>
        /// The values that the input files of all models hold now (read through their templates),
        /// as a temporary parameter set; forceReload reads the files again.
        /// </summary>
        public nmTmpProjInfo GetPredefinedValues(bool forceReload)
        {
            nmTmpProjInfo values = new nmTmpProjInfo();
            foreach (nmModelInfo m in Models)
                foreach (nmDataFileInfo f in m.InFiles)
                    values.InParams.SetRange(ParamsFromFileText(m, f, nmProjInfoHelper.FileGetText(this, m, f, forceReload, null, false)));
            return values;
        }

        public static object GetParamValueByID(nmTmpProjInfo values, uint id)
        {
            return values == null ? null : values.Item(id);
        }

        /// <summary>
        /// A change of the calculated task (revision) is a transaction: Start keeps a copy of the
        /// selected task, Commit drops it, Rollback puts it back in place of the selected task.
        /// Tasks.RevogrTransactionTaskCopy is non-null while a transaction is open.
        /// </summary>
        public void RevogrTransactionStart()
        {
            nmTaskInfo task = Tasks.SelectedTask;
            Tasks.RevogrTransactionTaskCopy = (task == null) ? null : task.CreateCopy(true);
        }

        public void RevogrTransactionCommit()
        {
            Tasks.RevogrTransactionTaskCopy = null;
        }

        public void RevogrTransactionRollback()
        {
            nmTaskInfo copy = Tasks.RevogrTransactionTaskCopy;
            if (copy != null && Tasks.SelectedExists)
                Tasks[Tasks.Selected] = copy;
            Tasks.RevogrTransactionTaskCopy = null;
        }

        /// <summary>
        /// The index of the first point of the parametric study's protocol after startAfter that is
        /// neither calculated nor being calculated; -1 if there is none.
        /// </summary>
        public int FindProtocolPointByParametricStudioCalc(int startAfter)
        {
            for (int i = Math.Max(0, startAfter + 1); i < ParamStudioProtocol.Count; i++)
            {
                nmProtocolPoint p = ParamStudioProtocol[i];
                if (!p.IsFullCalculatedPoint() && !p.IsPointInWork)
                    return i;
            }
            return -1;
        }

        public int GetParametricStudioNonCalculatedProtocolPointCount()
        {
            return ParamStudioProtocol.Count - GetParametricStudioCalculatedProtocolPointCount(ParamStudioProtocol);
        }

        /// <summary>
        /// FlowVision XML files: a PARAMETER node's ID is the name of the reference point of the
        /// template parameter.
        /// </summary>
        public static nmFileParamInfo GetParamByRefPointIDForFVXMLFile(nmFileParamInfoCln prms, nmRefPointCln refPoints, string sRefPointID)
        {
            for (int i = 0; i < refPoints.Count; i++)
            {
                nmRefPoint rp = refPoints.Item(i);
                if (rp.Name != sRefPointID) continue;
                foreach (nmFileParamInfo p in prms)
                    if (p.RefPointID == rp.ID) return p;
            }
            return null;
        }

        /// <summary>
        /// Reads the rows of an array from the text from position startPos on: each line is split at
        /// the array's column delimiters, starting at its first column; FixedRows rows, or up to the
        /// first line that gives no value.
        /// </summary>
        public static List<object[]> GetArrayStrings(string caller, string text, int startPos, nmArrayInfo ai, out char cDeli, out char cMultiDeli)
        {
            cDeli = ai.ColDelimiters.Length > 0 ? ai.ColDelimiters[0] : ' ';
            cMultiDeli = ai.MultiDelimiters ? cDeli : '\0';
            List<object[]> rows = new List<object[]>();
            if (string.IsNullOrEmpty(text) || startPos < 0 || startPos >= text.Length) return rows;
            string[] lines = text.Substring(startPos).Replace("\r\n", "\n").Split('\n');
            int cols = ai.Columns.Count;
            foreach (string line in lines)
            {
                if (ai.FixedRows >= 0 && rows.Count >= ai.FixedRows) break;
                string[] fields = line.Split(ai.ColDelimiters, ai.MultiDelimiters ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
                int first = Math.Max(0, ai.StartingColumn);
                if (fields.Length <= first) { if (ai.FixedRows < 0) break; else continue; }
                int n = cols > 0 ? Math.Min(cols, fields.Length - first) : fields.Length - first;
                object[] row = new object[n];
                for (int i = 0; i < n; i++) row[i] = fields[first + i];
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// The text of the model's input file with the current values written in: each parameter of
        /// the file takes the place that the template gives it, formatted by its format (length,
        /// precision, justification, leading plus). Values come from TmpProjInfo (in-parameters by ID,
        /// transfer parameters by their source). A value longer than the field is reported through
        /// paramValueTruncated; when that returns false no text is made (null).
        /// </summary>
        public string FileTextFromData(nmModelInfo m, nmDataFileInfo f, string templateText, nmEventHandlerParamValueTruncated paramValueTruncated)
        {
            if (templateText == null) return null;
            CultureInfo format = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            if (m.DividerType == nmModelDividerType.mdtComma)
                format.NumberFormat.NumberDecimalSeparator = ",";
            else if (m.DividerType == nmModelDividerType.mdtSystem)
                format = CultureInfo.CurrentCulture;

            TemplateLinesCash lines = nmRichEditHelper.GetLinesCash(templateText);
            nmElemTextPosCln refPointPos = nmRichEditHelper.RefPointPosClnGet(lines, f.RefPoints);
            List<KeyValuePair<nmElemTextPos, string>> places = new List<KeyValuePair<nmElemTextPos, string>>();
            foreach (nmFileParamInfo p in f.Params)
            {
                if (p.LinkType != nmFileParamLinkType.File || p.Type == nmFileParamType.Out) continue;
                nmParamValue v;
                lock (TmpProjInfo)
                {
                    v = TmpProjInfo.InParams.Item(p.Type == nmFileParamType.Transfer ? p.RefID : p.ID);
                    if (v == null && p.Type == nmFileParamType.Transfer) v = TmpProjInfo.OutParams.Item(p.RefID);
                }
                if (v == null) continue;
                nmElemTextPos pos = nmRichEditHelper.ParamPosGet(lines, refPointPos, f.RefPoints, p);
                if (pos == null || pos.iStart < 0) continue;
                string s = FormatValue(p, v.Val.Value, format);
                int len = p.Format.Length > 0 ? p.Format.Length : pos.iLen;
                if (len > 0 && s.Length > len)
                {
                    if (paramValueTruncated != null && !paramValueTruncated(m, len, p, f)) return null;
                    s = s.Substring(0, len);
                }
                if (len > 0 && s.Length < len)
                    s = p.Format.LeftJustify ? s.PadRight(len) : s.PadLeft(len);
                places.Add(new KeyValuePair<nmElemTextPos, string>(pos, s));
            }
            places.Sort((a, b) => b.Key.iStart.CompareTo(a.Key.iStart));
            StringBuilder sb = new StringBuilder(templateText);
            foreach (KeyValuePair<nmElemTextPos, string> place in places)
            {
                int start = Math.Min(place.Key.iStart, sb.Length);
                int oldLen = Math.Max(0, Math.Min(place.Key.iLen, sb.Length - start));
                sb.Remove(start, oldLen).Insert(start, place.Value);
            }
            return sb.ToString();
        }

        private static string FormatValue(nmFileParamInfo p, object value, CultureInfo format)
        {
            if (value == null) return "";
            if (!(value is double) && !(value is int)) return Convert.ToString(value, format);
            double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            string s;
            switch (p.Format.FormatType)
            {
                case nmFileParamFormatType.Integer: s = Math.Round(d).ToString("F0", format); break;
                case nmFileParamFormatType.Exponential: s = d.ToString("E" + Math.Max(0, p.Format.Precision), format); break;
                case nmFileParamFormatType.Float: s = d.ToString("F" + Math.Max(0, p.Format.Precision), format); break;
                default: s = d.ToString("R", format); break;
            }
            if (p.Format.LeadingPlus && d >= 0) s = "+" + s;
            return s;
        }
    }
}
