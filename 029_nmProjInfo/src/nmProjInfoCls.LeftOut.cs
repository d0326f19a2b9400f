// Members of nmProjInfoCls that its callers use (028, 035, 011, 022) and that stand only in versions of
// its files that are left out of the build (the other members of those files repeat built ones). Each
// is built here once, as it stands in the file named above it.
using System;
using System.Collections.Generic;
using System.Linq;
using nmShared;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        // from nmProjInfoCls.2.cs
        public uint idOldCurrentMainParamTask = uint.MaxValue;

        // from nmProjInfoCls.2.cs
        public void AddFileArray(nmDataFileInfo f, nmArrayInfo ai)
        {
    /* Метод адаптирован. В случае с добавлением массива - это не настолько 
     * тривиальная процедура, что в данном методе только бы добавление. В случае таких манипуляций, 
     * следует пользоваться методом f.AddArray(). Метод был адаптирован для компиляции проекта 
     * модулем радара. Логика как была раньше сохранена (на момент внесения правок коментария). */
            f.Arrays.Add(ai.ID, ai);
            AddNewStringID(ai);
        }

        // from nmProjInfoCls.3.cs
        /// <summary>
        /// The result is true if mCheck owns an element on either side of any loop-back mapping.
        /// Mappings whose model cannot be found are logged and skipped.
        /// </summary>
        public bool CheckModelForLoopExists(nmModelInfo mCheck)
        {
 
            foreach (nmModelInfo mInfo in this.Models)
            {
                if (mInfo.isLoop)
                {
                    foreach (KeyValuePair<uint, uint> tp in mInfo.LoopBackTransferFiles)
                    {
                        var mFil = this.IdToModel(tp.Key);
                        if (null == mFil)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для файла-источника (id: {0}) элемента 'Цикл'", tp.Key));
                        }
                        else
                        {
                            if (mFil.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                        var mFil2 = this.IdToModel(tp.Value);
                        if (null == mFil2)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для файла-приемника (id: {0}) элемента 'Цикл'", tp.Value));
                        }
                        else
                        {
                            if (mFil2.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                    }
                    foreach (KeyValuePair<uint, uint> tp in mInfo.LoopBackTransferParams)
                    {
                        var mPrm = this.IdToModel(tp.Key);
                        if (null == mPrm)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для параметра-источника (id: {0}) элемента 'Цикл'", tp.Key));
                        }
                        else
                        {
                            if (mPrm.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                        var mPrm2 = this.IdToModel(tp.Value);
                        if (null == mPrm2)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для параметра-приемника (id: {0}) элемента 'Цикл'", tp.Value));
                        }
                        else
                        {
                            if (mPrm2.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        // from nmProjInfoCls.3.cs
        /// <summary>
        /// Only the arrays of output files are searched.
        /// </summary>
        public nmArrayInfo IdToArray(uint uiID, out nmModelInfo nmmiModel, out nmDataFileInfo nmdfiFile)
        {
            nmmiModel = null;
            nmdfiFile = null;
            nmArrayInfo rVal;
            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    if (dfInfo.Arrays.TryGetValue(uiID, out rVal))
                    {
                        nmmiModel = mInfo;
                        nmdfiFile = dfInfo;
                        return rVal;
                    }
                }
            }
            return null;
        }

        // from nmProjInfoCls.5.cs
        /// <summary>
        /// отображение параметра файла в списках: обычный параметр или трансфер-приёмник
        /// трансфер-источник - постарому отображается
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public string ElemGetDisplayName(Object elem, bool bIsTransferSource = false)
        {
            nmFileParamInfo nmfpi = elem as nmFileParamInfo;
            nmArrayInfo nmai = elem as nmArrayInfo;
            nmSyntheticTaskParamInfo nmstpi = elem as nmSyntheticTaskParamInfo;

            // Only file parameters, arrays and synthetic task parameters are accepted; anything
            // else is logged and shown as "ERROR!".
            if ((nmfpi == null)&&(nmai== null) && (nmstpi== null))
            {
                AddToLogAssert(String.Format("ElemGetDisplayName. Объект не удалось привести к ожидаемому типу, elem: '{0}'", elem));
                return "ERROR!";
            }

            // A file parameter takes precedence, then a synthetic parameter, then the array's
            // DisplayName.
            string sRes = nmfpi!=null?ParamGetName(nmfpi):nmstpi!=null?nmstpi.Name:nmai.DisplayName;

            if ((nmfpi!=null)&&(nmfpi != null) && (nmfpi.Type == nmFileParamType.Transfer))
            {
                // сначала попробовать показать последний трансфер в цепочке имя параметра←имя файла...
                return nmfpi.Name + '←' + getTransferBaseSourceName(nmfpi) + " (" + GetSrcTransferModelName(nmfpi) + ")";
            }
            // A transfer source gets the suffix " (→...)".
            String sTransferExt = (bIsTransferSource ? '→' + "..." : null);
            return sRes + (!string.IsNullOrEmpty(sTransferExt) ? " (" + sTransferExt + ")" : "");
        }

        // from nmProjInfoCls.5.cs
// Получить строковое представление параметра модели, шаг расчета, протокола
// Если параметра с таким ID нет в проекте, бросает exception
        public string ElemGetDisplayName(uint id, bool errorIsNotFound = true)
        {
            // With errorIsNotFound false a missing ID gives null instead of throwing;
            // bIsTransferSource is not passed on.
            object elem = ElemFromID(id);
            if (elem == null)
            {
                if (!errorIsNotFound)
                    return null;
                string s = ("Element not found by id = " + id);
                AddToLogAssert("ElemGetDisplayName. "+s);
                throw (new Exception(s));
            }
            return ElemGetDisplayName(elem);
        }

        // from nmProjInfoCls.5.cs
        public string ArrayGetDisplayName(uint idArray, bool errorIsNotFound=true)
        {
            // Returns Name, not DisplayName; an ID of a non-array element counts as not found.
            object elem = ElemFromID(idArray);
            if ((null == elem) || !(elem is nmArrayInfo)){
                if (!errorIsNotFound)
                    return null;
                throw (new Exception("Array not found by id = " + idArray));
            }
            return ((nmArrayInfo)elem).Name;
        }

        // from nmProjInfoCls.5.cs
        public uint getTransferBaseSourceID(nmFileParamInfo p)
        {
            object obj = getTransferBaseSource(p);
            // 0 means the chain is broken or ends in an element that is neither a file parameter
            // nor an array.
            return (null == obj) ? 0 : ((obj is nmFileParamInfo) ? (obj as nmFileParamInfo).ID : ((obj is nmArrayInfo) ? (obj as nmArrayInfo).ID : 0));
        }

        // from nmProjInfoCls.5.cs
        /// <summary>
        /// Array names must be non-blank and unique, ignoring case, among arrays of all output
        /// files. The array itself is skipped by ID, so keeping its name passes.
        /// </summary>
        public bool CheckNewArrayName(nmArrayInfo arrayInfo)
        {
            if (string.IsNullOrWhiteSpace(arrayInfo.Name))
                return false;
            var filesCln = from nmModelInfo m in Models from nmDataFileInfo f in m.OutFiles select f;
            foreach (var f in filesCln)
                foreach (var a in f.Arrays)
                    if (arrayInfo.ID != a.Value.ID && arrayInfo.Name.Equals(a.Value.Name, StringComparison.InvariantCultureIgnoreCase))
                        return false;
            return true;
        }

        // from nmProjInfoCls.cs
        public bool StatusSelectivePreCalc = false;

        // from nmProjInfoCls.cs
        /// <summary>
        /// Проверка содержит ли хотя бы одна задача отчет по расчетам
        /// в виде записи протокола (строки для финального вывода в xml-файл)
        /// </summary>
        public bool AnyProtocolsExists() {
            bool exist = false;
            // The assignment inside the condition stops at the first non-empty protocol.
            // Parametric study tasks are checked first, and task protocols only when none of those
            // has entries. With no tasks at all the result is false.
            foreach (nmParametricTask prt in ParamStudioTasks) 
                if (exist = (prt.ParamStudioProtocol.Count > 0)) break;
            if (!exist)
                foreach (nmTaskInfo ti in Tasks) 
                    if (exist = (ti.CalcProtocol.Count > 0)) break;
            return exist;
        }

        // from nmProjInfoCls.2.cs
        public void AddNewStringID(object obj)
        {
            if (obj == null)
            {
                AddToLogAssert("AddNewStringID. Передан null вместо аргумента.");
                return;
            }

            if (obj is nmFileParamInfo)
            {
                uint id = ((nmFileParamInfo)obj).ID;
                if (nmFileParamType.Out == ((nmFileParamInfo)obj).Type)
                {
                    this.AddNewOutputStringID(id);
                }
                else
                {
                    this.AddNewInputStringID(id);
                }
                return;
            }
            if (obj is nmArrayInfo)
            {
                this.AddNewOutputArrayStringID(((nmArrayInfo)obj).ID);
                return;
            }

            AddToLogAssert(string.Format("AddNewStringID. Неожиданный объект: {0}", obj));
        }

        // from nmProjInfoCls.5.cs
        public string getTransferBaseSourceName(nmFileParamInfo p)
        {
            object obj = getTransferBaseSource(p);
            return (null == obj) ? null : ((obj is nmFileParamInfo) ? (obj as nmFileParamInfo).Name : ((obj is nmArrayInfo) ? (obj as nmArrayInfo).Name : null));
        }

        // from nmProjInfoCls.2.cs
        private string AddNewOutputArrayStringID(uint uiID)
        {
            this._outarrStringIdCurMaxValue++;
            string sNewID = nmSharedConst.nmParamIdPrefix.OutArr + this._outarrStringIdCurMaxValue.ToString();
            this._stringIDStorage.Add(uiID, sNewID);
            return sNewID;
        }

        // from nmProjInfoCls.cs
        public uint _outarrStringIdCurMaxValue = 0;                   // Текущий максимальный id строки для выходных данных протокола: имен переменных
    }
}
