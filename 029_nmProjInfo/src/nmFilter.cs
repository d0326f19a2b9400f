/*
 * Decides whether calculation protocol points pass a filter with two parts: four fixed additional
 * limits in arrAddParam (task name, date/time, iteration number, call index) and one lower/upper
 * limit pair per parameter, held by position in m_FilterSettings. The Init methods rebuild the
 * per-parameter settings from a task or a model, in the order inputs, outputs, then synthetic
 * parameters. The point check pairs the i-th setting with the point's i-th value, so that order
 * must match how points store their values. The project-aware IsPntInFilterBound applies the
 * additional limits and then calls the protocol-point overload, and the counting methods run one
 * or the other over a collection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using nmMUI;

using iosoLog;

namespace nmProjInfo
{
    /// <summary>
    /// Marked [Serializable], so its single field is part of any binary serialization of the
    /// filter; the settings type must be serializable too for that to succeed.
    /// </summary>
    [Serializable]
    public class nmFilter
    {
        /// <summary>
        /// Public and replaceable; the check methods treat a null value as no filter and let every
        /// point pass, while CreateCopy needs it to be non-null.
        /// </summary>
        public nmFilterParamSettings m_FilterSettings = new nmFilterParamSettings();

        public nmFilter()
        {
        }

        /// <summary>
        /// Проверяет, есть ли в фильтре вообще параметры, по которым нужно производить фильтрацию
        /// </summary>
        /// <returns></returns>
        public bool IsMainProtocolFilterPresent()
        {
            // Returns true as soon as any additional slot or any parameter setting has a flag on
            // or a limit stored.
            if (m_FilterSettings == null) return false;
            if (m_FilterSettings.arrAddParam == null) return false;
            // Four slots are assumed to exist, as InitToNoneByModelInfo creates them. Here a slot
            // counts as set when a limit object is non-null, while parameter limits below count
            // when non-zero.
            for (int i = 0; i < 4; i++)
                if (m_FilterSettings.arrAddParam[i].bLimitLower || m_FilterSettings.arrAddParam[i].bLimitUpper
                    || m_FilterSettings.arrAddParam[i].dLimitLower != null || m_FilterSettings.arrAddParam[i].dLimitUpper != null)
                    return true;
            for (int i = 0; i < m_FilterSettings.Count; i++)
            {
                nmFilterParamSetting nmfps = m_FilterSettings[i];
                // Example: a setting with both flags off but dLimitUpper = 5 still makes this
                // return true.
                if (nmfps.bLimitLower || nmfps.bLimitUpper || nmfps.dLimitLower != 0 || nmfps.dLimitUpper != 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Проверяет, проходит ли точка по фильтру из объекта nmFilter
        /// (по дополнительным параметрам и по основному протоколу)
        /// </summary>
        /// <param name="nmProjInfo"></param>
        /// <param name="cppCheckPnt"></param>
        /// <returns></returns>
        public bool IsPntInFilterBound(nmProjInfoCls nmProjInfo, nmCalcProtocolPoint cppCheckPnt)
        {
            // A missing settings object or additional-slot array means nothing can reject the
            // point.
            if (m_FilterSettings == null) return true;
            if (m_FilterSettings.arrAddParam == null) return true;

            // Slot 0 compares text: each active limit is converted to a string and compared with
            // the task name by the culture-sensitive String.Compare. Example: lower limit "B" and
            // task name "Alpha" give Compare("B", "Alpha") > 0, so the point is rejected.
            string strTaskName = nmProjInfo.GetProtocolStringTaskName(cppCheckPnt.TaskRefID);
            //по имени задачи
            if (         (m_FilterSettings.arrAddParam[0].bLimitLower && String.Compare(Convert.ToString(m_FilterSettings.arrAddParam[0].dLimitLower), strTaskName) > 0)
                || (m_FilterSettings.arrAddParam[0].bLimitUpper && String.Compare(Convert.ToString(m_FilterSettings.arrAddParam[0].dLimitUpper), strTaskName) < 0))
                return false;
            //по дате/времени
            DateTime dAddp = cppCheckPnt.Protocol.CalcDateTime;
            // Slot 1 limits are stored as objects and cast to DateTime, so an active limit must
            // hold a boxed DateTime or the cast throws; both bounds are inclusive, so a point
            // dated exactly at a limit passes.
            if ((m_FilterSettings.arrAddParam[1].bLimitLower && (DateTime)(m_FilterSettings.arrAddParam[1].dLimitLower) > dAddp)
                || (m_FilterSettings.arrAddParam[1].bLimitUpper && (DateTime)(m_FilterSettings.arrAddParam[1].dLimitUpper) < dAddp))
                return false;
            //по номеру итерации
            int iIndx = cppCheckPnt.IterationIndex;
            // Slots 2 and 3 go through Convert.ToInt32, which rounds a fractional value to the
            // nearest even integer (2.5 becomes 2), and are compared inclusively with the point's
            // iteration index.
            if ((m_FilterSettings.arrAddParam[2].bLimitLower && Convert.ToInt32(m_FilterSettings.arrAddParam[2].dLimitLower) > iIndx)
                || (m_FilterSettings.arrAddParam[2].bLimitUpper && Convert.ToInt32(m_FilterSettings.arrAddParam[2].dLimitUpper) < iIndx))
                return false;
            //по номеру пробной точки
            iIndx = cppCheckPnt.CallIndex;
            // Same inclusive test, against the call index of the trial point.
            if ((m_FilterSettings.arrAddParam[3].bLimitLower && Convert.ToInt32(m_FilterSettings.arrAddParam[3].dLimitLower) > iIndx)
                || (m_FilterSettings.arrAddParam[3].bLimitUpper && Convert.ToInt32(m_FilterSettings.arrAddParam[3].dLimitUpper) < iIndx))
                return false;
            //по основному протоколу
            nmTaskInfo nmti = nmProjInfo.Tasks[cppCheckPnt.TaskRefID];
            // When the task cannot be found, the parameter check runs with precision 0; otherwise
            // it uses the task's constraint accuracy. Whether that precision is applied at all
            // depends on UseObjectivePrecision.
            if (nmti == null)
                return IsPntInFilterBound(cppCheckPnt.Protocol, 0);
            else
                return IsPntInFilterBound(cppCheckPnt.Protocol, nmti.AccuracyOfConstraintsObjective);
        }
        /// <summary>
        /// Проверяет, проходит ли точка по фильтру из объекта nmFilter
        /// дополнительно: проверяет также, нужна ли в принципе такая фильтрация,
        /// иначе сразу возвращает true, если фильтрация не требуется, тем самым сильно ускоряя вычисления
        /// </summary>
        /// <param name="ppCheckPnt"></param>
        /// <returns></returns>
        public bool IsPntInFilterBound(nmProtocolPoint ppCheckPnt, double precision)
        {
            // Null or empty settings pass every point.
            if (m_FilterSettings == null)
                return true;
            if (m_FilterSettings.Count == 0)
                return true;

            // Only the two flags count here, unlike IsMainProtocolFilterPresent. Stored limit
            // values with both flags off cannot reject a point, so the loop below is skipped when
            // no flag is set.
            bool bAnyLimitPresent = false; //проверяем, есть ли в фильтре вообще параметры, по которым нужно производить фильтрацию
            for (int i = 0; i < m_FilterSettings.Count; i++)
            {
                nmFilterParamSetting fparamsetCheckParam = m_FilterSettings[i];
                if (fparamsetCheckParam.bLimitLower || fparamsetCheckParam.bLimitUpper)
                {
                    bAnyLimitPresent = true;
                    break;
                }
            }
            if (!bAnyLimitPresent) //если ограничений нет, то проверять смысла нет - все проходит
                return true;

            //Если нарушается хотя бы одно, то удаляем точку
            for (int i = 0; i < m_FilterSettings.Count; i++)
            {
                nmFilterParamSetting fparamsetCheckParam = m_FilterSettings[i];

                // The setting and the point value are paired by position, not by RefID, so the
                // settings must have been built in the same order in which the point stores its
                // values.
                object objVal = ppCheckPnt.GetValByIndex(i);
                //Проверка на null была добавлена для протоколов с учётом приближения.
                //Приближенные задачи, которые были посчитаны точно, имеют значения не всех параметров, поэтому нужен этот внеочередной костыль
                if (objVal != null)
                {
                    // Unboxing requires the stored object to be a boxed double; any other boxed
                    // type throws InvalidCastException.
                    double val = (double)(objVal);
                    // Precision is passed only when UseObjectivePrecision is set and is 0
                    // otherwise; the first failing parameter ends the scan with false.
                    bool bOk = nmTaskInfo.CheckParamValueLimit(
                        m_FilterSettings.UseObjectivePrecision ? precision : 0d,
                        fparamsetCheckParam.bLimitUpper, fparamsetCheckParam.bLimitLower,
                        fparamsetCheckParam.dLimitUpper, fparamsetCheckParam.dLimitLower,
                        val, m_FilterSettings.IgnoreAbnormal);
                    if (!bOk)
                        return false;
                }
            }
            // Reached when every non-null value passed, including the case where all values were
            // null.
            return true;
        }
        /// <summary>
        /// Returns the filter's own settings object, not a copy, so changes made by the caller
        /// alter this filter.
        /// </summary>
        public nmFilterParamSettings InitFromTask(nmTaskInfo nmti)
        {
            // Clearing first makes the count equal to the task's parameter count, so positions
            // line up with point values.
            m_FilterSettings.Clear();
            for (int i = 0; i < nmti.InParams.Count; i++)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                // Only double-bounded inputs get both limits switched on, taken from the task's
                // bottom and top values; every other input type is still added with limits off to
                // keep its position.
                if (nmti.InParams.Item(i).Type == nmInTaskParamType.DoubleBounded)
                {
                    fpsTmp.RefID = nmti.InParams.Item(i).RefID;
                    fpsTmp.bLimitLower = true;
                    fpsTmp.bLimitUpper = true;
                    fpsTmp.dLimitLower = nmti.InParams.Item(i).LimitBottom;
                    fpsTmp.dLimitUpper = nmti.InParams.Item(i).LimitTop;
                }
                else
                {
                    fpsTmp.RefID = nmti.InParams.Item(i).RefID;
                    fpsTmp.bLimitLower = false;
                    fpsTmp.bLimitUpper = false;
                    fpsTmp.dLimitLower = 0;
                    fpsTmp.dLimitUpper = 0;
                }
                m_FilterSettings.Add(fpsTmp);
            }
            for (int i = 0; i < nmti.OutParams.Count; i++)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                fpsTmp.RefID = nmti.OutParams.Item(i).RefID;
                // MaxLimited turns on only the upper bound, MinLimited only the lower,
                // MinMaxLimited both and Unlimited none. A limit type outside these four leaves
                // the new setting as its constructor made it.
                switch(nmti.OutParams.Item(i).LimitType)
                {
                    case nmOutTaskParamLimitType.Unlimited:
                        fpsTmp.bLimitLower = false;
                        fpsTmp.bLimitUpper = false;
                        fpsTmp.dLimitLower = 0;
                        fpsTmp.dLimitUpper = 0;
                        break;
                    case nmOutTaskParamLimitType.MaxLimited:
                        fpsTmp.bLimitLower = false;
                        fpsTmp.bLimitUpper = true;
                        fpsTmp.dLimitLower = 0;
                        fpsTmp.dLimitUpper = nmti.OutParams.Item(i).LimitTop;
                        break;
                    case nmOutTaskParamLimitType.MinLimited:
                        fpsTmp.bLimitLower = true;
                        fpsTmp.bLimitUpper = false;
                        fpsTmp.dLimitLower = nmti.OutParams.Item(i).LimitBottom;
                        fpsTmp.dLimitUpper = 0;
                        break;
                    case nmOutTaskParamLimitType.MinMaxLimited:
                        fpsTmp.bLimitLower = true;
                        fpsTmp.bLimitUpper = true;
                        fpsTmp.dLimitLower = nmti.OutParams.Item(i).LimitBottom;
                        fpsTmp.dLimitUpper = nmti.OutParams.Item(i).LimitTop;
                        break;
                }
                m_FilterSettings.Add(fpsTmp);
            }
            // synthetic params
            for (int i = 0; i < nmti.SyntheticParams.Count; i++)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                // Synthetic parameters are keyed by their ID rather than a RefID, and their limit
                // types map to flags in the same way.
                fpsTmp.RefID = nmti.SyntheticParams.Item(i).ID;
                switch (nmti.SyntheticParams.Item(i).LimitType)
                {
                    case nmSyntheticTaskParamLimitType.Unlimited:
                        fpsTmp.bLimitLower = false;
                        fpsTmp.bLimitUpper = false;
                        fpsTmp.dLimitLower = 0;
                        fpsTmp.dLimitUpper = 0;
                        break;
                    case nmSyntheticTaskParamLimitType.MaxLimited:
                        fpsTmp.bLimitLower = false;
                        fpsTmp.bLimitUpper = true;
                        fpsTmp.dLimitLower = 0;
                        fpsTmp.dLimitUpper = nmti.SyntheticParams.Item(i).LimitTop;
                        break;
                    case nmSyntheticTaskParamLimitType.MinLimited:
                        fpsTmp.bLimitLower = true;
                        fpsTmp.bLimitUpper = false;
                        fpsTmp.dLimitLower = nmti.SyntheticParams.Item(i).LimitBottom;
                        fpsTmp.dLimitUpper = 0;
                        break;
                    case nmSyntheticTaskParamLimitType.MinMaxLimited:
                        fpsTmp.bLimitLower = true;
                        fpsTmp.bLimitUpper = true;
                        fpsTmp.dLimitLower = nmti.SyntheticParams.Item(i).LimitBottom;
                        fpsTmp.dLimitUpper = nmti.SyntheticParams.Item(i).LimitTop;
                        break;
                }
                m_FilterSettings.Add(fpsTmp);
            }
            return m_FilterSettings;
        }
        /// <summary>
        /// Builds the same entries in the same order as InitFromTask but with every limit off, so
        /// positions stay aligned while nothing is filtered.
        /// </summary>
        public void InitToNoneFromTask(nmTaskInfo nmti)
        {
            m_FilterSettings.Clear();
            for (int i = 0; i < nmti.InParams.Count; i++)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                fpsTmp.RefID = nmti.InParams.Item(i).RefID;
                fpsTmp.bLimitLower = false;
                fpsTmp.bLimitUpper = false;
                fpsTmp.dLimitLower = 0;
                fpsTmp.dLimitUpper = 0;
                m_FilterSettings.Add(fpsTmp);
            }
            for (int i = 0; i < nmti.OutParams.Count; i++)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                fpsTmp.RefID = nmti.OutParams.Item(i).RefID;
                fpsTmp.bLimitLower = false;
                fpsTmp.bLimitUpper = false;
                fpsTmp.dLimitLower = 0;
                fpsTmp.dLimitUpper = 0;
                m_FilterSettings.Add(fpsTmp);
            }
            // synthetic params
            for (int i = 0; i < nmti.SyntheticParams.Count; i++)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                fpsTmp.RefID = nmti.SyntheticParams.Item(i).ID;
                fpsTmp.bLimitLower = false;
                fpsTmp.bLimitUpper = false;
                fpsTmp.dLimitLower = 0;
                fpsTmp.dLimitUpper = 0;
                m_FilterSettings.Add(fpsTmp);
            }
        }


        /// <summary>
        /// Resets both parts: a new four-slot additional array with flags off and null limits, then
        /// one limit-free setting per parameter returned by
        /// nmProjInfoHelper.GetFileParams(ProjInfo, false). No synthetic parameters are added here.
        /// </summary>
        public void InitToNoneByModelInfo(nmProjInfoCls ProjInfo)
        {
            m_FilterSettings.arrAddParam = new nmProjInfo.AdditionalParam[4];
            for (int i = 0; i < 4; i++)
            {
                m_FilterSettings.arrAddParam[i].bLimitLower = false;
                m_FilterSettings.arrAddParam[i].bLimitUpper = false;
                m_FilterSettings.arrAddParam[i].dLimitLower = null;
                m_FilterSettings.arrAddParam[i].dLimitUpper = null;
            }

            m_FilterSettings.Clear();
            System.Collections.Generic.List<nmFileParamInfo> fparamsFileModInputs = new System.Collections.Generic.List<nmFileParamInfo>(nmProjInfoHelper.GetFileParams(ProjInfo, false).ToArray());
            foreach (nmFileParamInfo fparamOneInput in fparamsFileModInputs)
            {
                nmFilterParamSetting fpsTmp = new nmFilterParamSetting();
                fpsTmp.RefID = fparamOneInput.ID;

                fpsTmp.bLimitLower = false;
                fpsTmp.bLimitUpper = false;
                fpsTmp.dLimitLower = 0;
                fpsTmp.dLimitUpper = 0;
                m_FilterSettings.Add(fpsTmp);
            }
        }

        /// <summary>
        /// Clears only the per-parameter settings; arrAddParam is left as it is.
        /// </summary>
        private void ClearAll()
        {
            m_FilterSettings.Clear();
        }

        /// <summary>
        /// Возвращает число точек в заданном протоколе, проходящих по фильтру
        /// integer типы (так же как в C++) из за плохой инициализации delphy компонент
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        public long GetNumPntsInFltrBnds(nmProjInfoCls nmProjInfo, nmCalcProtocolPointCln col)
        {
            // A null project yields 0; the collection itself must not be null.
            if (nmProjInfo == null) return 0;
            int count = col.Count;
            if (count <= 0)
                return 0;

            int numPnts = 0;
            // Uses the project-aware check, so both the additional limits and the parameter limits
            // apply to each point.
            for (int i = 0; i < count; i++)
            {
                nmCalcProtocolPoint cppTmp = col.GetItem(i);
                if (this.IsPntInFilterBound(nmProjInfo, cppTmp))
                    numPnts++;
            }
            return numPnts;
        }

        /// <summary>
        /// Возвращает число точек в заданном протоколе, проходящих по фильтру
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        public long GetNumPntsInFltrBnds(nmProtocolPointCln col)
        {
            int count = col.Count;
            if (count <= 0)
                return 0;

            int numPnts = 0;
            for (int i = 0; i < count; i++)
            {
                nmProtocolPoint nmpTmp = col[i];
                // Only the parameter limits apply here, with precision 0, unlike the overload that
                // takes a project.
                if (this.IsPntInFilterBound(nmpTmp, 0))
                    numPnts++;
            }
            return numPnts;
        }

        public long GetNumPntsInFltrBnds(nmTaskInfo task)
        {
            nmCalcProtocolPointCln col = task.CalcProtocol;
            int count = col.Count;
            if (count <= 0)
                return 0;

            int numPnts = 0;
            for (int i = 0; i < count; ++i)
            {
                nmCalcProtocolPoint cppTmp = col.GetItem(i);
                // Only the parameter limits apply, with the task's accuracy; the limits in
                // arrAddParam are not consulted.
                if (this.IsPntInFilterBound(cppTmp.Protocol, task.AccuracyOfConstraintsObjective))
                    numPnts++;
            }
            return numPnts;
        }

        public nmFilter CreateCopy()
        {
            // The copy's settings come from nmFilterParamSettings.CreateCopy, so m_FilterSettings
            // must be non-null here even though the checks above accept null.
            nmFilter nmfRetVal = new nmFilter();
            nmfRetVal.m_FilterSettings = this.m_FilterSettings.CreateCopy();
            return nmfRetVal;
        }
    }
}
