#nullable disable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using nmMUI;
using nmProjInfo;
using nmRegMUIConst;
using nmShared;
using nmSharedConst;
using nmWinControls;


namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
    {

        #region метод CheckNewParamName(Control wndOwner, string sNameNew, nmFileParamType nmfptType, uint uiID)

        /// <summary>
        /// Метод проверки нового имени для выбранного типа параметра. Если обнаружена не уникальность - возвращает сообщение.
        /// </summary>
        /// <param name="wndOwner"> - Объект, который владеет выезжающим сообщением в случае предупреждения.</param>
        /// <param name="sNameNew">  - Новое имя для проверки входимости с новым именем.</param>
        /// <param name="nmfptType">  - Тип параметра из числа: <see cref="nmFileParamType.In" />; <see cref="nmFileParamType.Out" /></param>
        /// <param name="uiID">  - Идентификатор параметра.</param>
        /// <returns> - в случае нового невходящего в имя, возвращает true. Иначе всплывает сообщение о том, что его нужно переименовать.</returns>
        public bool CheckNewParamName(Control wndOwner, string sNameNew, nmFileParamType nmfptType, uint uiID)
        {
            // Only CheckNewParamNameResult.NotExists makes this true; a clash with an input,
            // output or synthetic name shows a message box owned by wndOwner and returns false.
            Boolean bIsNewParamName = false;

            CheckNewParamNameResult cnpnrRet = CheckNewParamName(sNameNew, nmfptType, uiID);
            switch (cnpnrRet)
            {
                case CheckNewParamNameResult.InParam:
                case CheckNewParamNameResult.OutParam:
                    nmMessageBox.Show(wndOwner,
                                        nmMUI.nmMUISupport.dlgOutParamNewNameAlreadyPresentErrorText,
                                        nmMUI.nmMUISupport.dlgOutParamNewNameAlreadyPresentErrorCaption,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    break;
                case CheckNewParamNameResult.SynParam:
                    nmMessageBox.Show(wndOwner,
                                        nmMUI.nmMUISupport.NotUniqueNewParamNameBecauseSyntheticExists,
                                        nmMUI.nmMUISupport.dlgOutParamNewNameAlreadyPresentErrorCaption,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    break;
                case CheckNewParamNameResult.NotExists:
                    bIsNewParamName = true;
                    break;
                // Any other result, including Error, is only logged, and the method returns false
                // without telling the user.
                default:// Сюда не должны приходить с другим типом
                    AddToLog("Сюда не должны приходить с другим типом");
                    break;
            }

            return bIsNewParamName;
        }
        #endregion

        #region метод NameNew(string sBaseName, List<string> usedNames)

        /// <summary>
        /// Метод подбора имени, не входящего в переданное множество имен.
        /// </summary>
        /// <param name="sBaseName">  - Строка заданного имени, которое нужно проверить.</param>
        /// <param name="usedNames">  - Множество возможных имен по сути конкатенация из массивов имен параметров - во всех существующих на данный момент задачах проекта.</param>
        public string NameNew(string sBaseName, List<string> usedNames)
        {
            // Numbering starts at 1 and the number is appended with no separator, so "x" gives
            // "x1", then "x2", and the bare base name is never returned. An empty list gives "x1"
            // at once.
            int i = 1;
            do
            {
                string sName = sBaseName + i;
                bool bUsed = false;
                for (int j = 0; j < usedNames.Count; j++)
                {
                    // Used names are trimmed and compared case-insensitively, so " X1 " blocks
                    // "x1". The candidate itself is not trimmed.
                    if (usedNames[j].Trim().ToLower() == sName.ToLower())
                    {
                        bUsed = true;
                        break;
                    }
                }
                if (!bUsed)
                    return sName;
                // The loop only ends when a free name is found, so a usedNames of null throws
                // rather than returning.
                i++;
            } while (true);
        }
        #endregion

        #region метод ParamNameNew(nmFileParamType enmParamType, string sBaseName)

        /// <summary>
        /// Метод проверки основного текста. И если `совпал`, возвращает имя входящее в строку из шаблонного.
        /// <example/>: "a"  =>   "a(1)"
        /// </summary>
        /// <param name="enmParamType">  - Тип параметра из числа: <see cref="nmFileParamType.In" />; <see cref="nmFileParamType.Out" />; <see cref="nmFileParamType.Transfer" /></param>
        /// <param name="sBaseName">  - Имя параметра в виде строки.</param>
        public string ParamNameNew(nmFileParamType enmParamType, string sBaseName)
        {
            // A transfer parameter with no name keeps that empty or null name instead of getting a
            // numbered one.
            if ((enmParamType == nmFileParamType.Transfer)
                &&
                (string.IsNullOrEmpty(sBaseName))
                )
                return sBaseName;

            // Candidates take the form base + "(n)" with n counting up from 1, for example "a"
            // gives "a(1)" and, if that is taken, "a(2)". ID 0 is passed so the check does not
            // exclude any existing parameter.
            int iCounter = 1;
            while (true)
            {
                CheckNewParamNameResult cnpnrRet = CheckNewParamName(sBaseName + "(" + iCounter.ToString() + ")", enmParamType, 0);
                // Error also ends the search, so the candidate current at that moment is returned
                // even though its uniqueness was not confirmed.
                if (cnpnrRet == CheckNewParamNameResult.NotExists || CheckNewParamNameResult.Error == cnpnrRet)
                {
                    break;
                }
                iCounter++;
            }

            return sBaseName + "(" + iCounter.ToString() + ")";
        }
        #endregion

        #region метод ParamNameTemplate(nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, string sBaseName = "")
        public string ParamNameTemplate(nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, string sBaseName = "")
        {
            // Only the exact empty string selects a template. A null base name is not "" and is
            // returned as null.
            if (sBaseName != "")
                return sBaseName;

            string sNameTemplate = "";
            switch (enmParamType)
            {
                case nmFileParamType.In:
                    // String-format inputs get their own default name; every other input format
                    // shares one.
                    switch (enmFormatType)
                    {
                        case nmFileParamFormatType.String:
                            sNameTemplate = nmMUISupport.nmProjSettingsAutocsDefaultParamName_Text;
                            break;
                        default:
                            sNameTemplate = nmMUISupport.nmProjSettingsAutocsDefaultParamName_In;
                            break;
                    }
                    break;
                case nmFileParamType.Out:
                    sNameTemplate = nmMUISupport.nmProjSettingsAutocsDefaultParamName_Out;
                    break;
                case nmFileParamType.Transfer:
                    // Transfer parameters get no template, so ParamNameNew later returns the empty
                    // name unchanged.
                    sNameTemplate = "";
                    break;
                default:
                    sNameTemplate = nmMUISupport.nmProjSettingsAutocsDefaultParamName;
                    break;
            }
            return sNameTemplate;
        }
        #endregion

        #region метод ParamNameNew(nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, string sBaseName = "")

        /// <summary>
        /// Метод задания имени для одной из ячеек проекта. Для каждого типа ячейки своё. 
        /// </summary>
        /// <param name="enmParamType">Тип параметра из числа: <see cref="nmFileParamType.In"/>; <see cref="nmFileParamType.Out"/>; <see cref="nmFileParamType.Transfer"/></param>
        /// <param name="enmFormatType">Тип параметра из числа: <see cref="nmFileParamFormatType.Binary"/>; <see cref="nmFileParamFormatType.CSV"/>; <see cref="nmFileParamFormatType.String"/>; <see cref="nmFileParamFormatType.XML"/></param>
        /// <param name="sBaseName">Строка заданного имени, которое нужно проверить.</param>
        /// <returns>Строка имени сформатированного в соответствии с требованием. Уже проверена.</returns>
        public string ParamNameNew(nmFileParamType enmParamType, nmFileParamFormatType enmFormatType, string sBaseName = "")
        {
            // A non-empty sBaseName passes through the template step untouched and is then
            // numbered, so "a" becomes "a(1)" even if "a" itself is free.
            string sTemplName = ParamNameTemplate(enmParamType, enmFormatType, sBaseName);
            return ParamNameNew(enmParamType, sTemplName);
        }
        #endregion

        #region метод GetProtocolStringTaskName(uint uiID)
        public string GetProtocolStringTaskName(uint uiID)
        {
            // ID 0 marks a protocol entry whose task no longer exists.
            if (uiID == 0)
                return nmMUI.nmMUISupport.nmProtocolCtlDeleted;

            // IDs at or above IdParamStudioTaskBase belong to parametric studies, not ordinary
            // tasks. If the study is not found, the label is shown without a name.
            if (uiID >= IdParamStudioTaskBase)
            {
                nmParametricTask nmptTask = GetParametricStudy(uiID, true);
                return nmMUI.nmMUISupport.nmProtocolCtlParametricStudies + (nmptTask == null ? "" : ": " + nmptTask.Name);
            }

            int nTaskCount = Tasks.Count;
            for (int i = 0; i < nTaskCount; i++)
            {
                nmTaskInfo nmti = Tasks[i];
                if (nmti.ID == uiID)
                    return nmMUI.nmMUISupport.nmProtocolCtlTasks + " : " + nmti.Name;
            }

            // An ID that matches neither range nor any task yields an empty label.
            return "";
        }
        
        #endregion

        #region метод GetSortedParamsFullDefinition(out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        /// <summary>
        /// Метод записи в соответствующие коллекции параметров, получения их количества и формирования аннотации параметров из задачи.
        /// </summary>
        /// <param name="clnVarsDependent">Выходная коллекция зависимых переменных.</param>
        /// <param name="clnVarsIndependent">Выходная коллекция независимых переменных.</param>
        /// <param name="clnObjectives">Выходная коллекция критериев.</param>
        /// <param name="clnConstraints">Выходная коллекция ограничений.</param>
        /// <returns> количество ограничений задачи </returns>
        public int GetSortedParamsFullDefinition(out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return GetSortedParamsFullDefinition(this, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Одноименный метод GetSortedParamsFullDefinition(nmProjInfo nmpiProj, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)

        /// <summary>
        /// Метод фильтрации параметров выбранной задачи проекта с сохранением в выходные коллекции.
        /// </summary>
        /// <param name="nmpiProj">Активный  <see cref="nmProjInfoCls"/>.</param>
        /// <param name="clnVarsDependent"><see cref="nmCollection"/> параметров для фильтрации.</param>
        /// <param name="clnVarsIndependent"><see cref="nmCollection"/> параметров для фильтрации.</param>
        /// <param name="clnObjectives"><see cref="nmCollection"/> целей оптимизации для фильтрации.</param>
        /// <param name="clnConstraints"><see cref="nmCollection"/> ограничений для фильтрации.</param>
        /// <returns>количество ограничений в задаче</returns>
        public static int GetSortedParamsFullDefinition(nmProjInfoCls nmpiProj, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {

            return GetSortedParamsFullDefinition(nmpiProj, nmpiProj.Tasks.SelectedTask, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Одноименный метод GetSortedParamsFullDefinition(nmProjInfo nmpiProj, nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        
        /// <summary>
        /// Метод сортировки параметров задачи.
        /// </summary>
        /// <param name="nmpiProj">Экземпляр класса проекта <see cref="nmProjInfoCls"/>.</param>
        /// <param name="nmti">Задача для сортировки.</param>
        /// <param name="clnVarsDependent">Результирующая коллекция параметров в формате <see cref="string"/>.</param>
        /// <param name="clnVarsIndependent">Результирующая коллекция параметров в формате <see cref="string"/>.</param>
        /// <param name="clnObjectives">Результирующая коллекция параметров в формате <see cref="string"/>.</param>
        /// <param name="clnConstraints">Результирующая коллекция параметров в формате <see cref="string"/>.</param>
        /// <returns>Количество ограничений.</returns>
        public static int GetSortedParamsFullDefinition(nmProjInfoCls nmpiProj, nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {

            // The outputs are always created before the null check, so callers get empty
            // collections, never null, when there is no task.
            clnVarsDependent = new nmCollection();
            clnVarsIndependent = new nmCollection();
            clnObjectives = new nmCollection();
            clnConstraints = new nmCollection();

            if (nmti == null)
                return 0;

            int iRet = 0;
            foreach (nmInTaskParamInfo nmitpi in nmti.InParams)
            {
                // Parameters whose RefID no longer resolves to a project element are skipped in
                // every list.
                nmFileParamInfo nmfpi = (nmFileParamInfo)nmpiProj.ElemFromID(nmitpi.RefID);
                if (nmfpi != null)
                {
                    // Each entry is an HTML fragment of the form "<b>Name</b><br>tooltip", and the
                    // parameter name is the bold part.
                    string sToolTip = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj,
                                                                                               nmti,
                                                                                               nmitpi);
                    if (nmitpi.Type == nmInTaskParamType.Independent)
                    {
                        clnVarsIndependent.Add("<b>" + nmfpi.Name + sToolTip);
                    }
                    else
                    {
                        clnVarsDependent.Add("<b>" + nmfpi.Name + sToolTip);
                    }
                    iRet++;
                }
            }

            // A min-max limit counts as two constraints in the returned number but adds only one
            // line to clnConstraints. The return value can therefore exceed clnConstraints.Count.
            int iRetToConsrtaints = 0;
            foreach (nmOutTaskParamInfo nmotpi in nmti.OutParams)
            {
                nmFileParamInfo nmfpi = (nmFileParamInfo)nmpiProj.ElemFromID(nmotpi.RefID);
                if (nmfpi != null)
                {
                    if (nmotpi.LimitType != nmOutTaskParamLimitType.Unlimited)
                    {
                        iRetToConsrtaints++;
                        if (nmotpi.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                        {
                            iRetToConsrtaints++;
                            string sToolTip = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj,
                                                                                                       nmti,
                                                                                                       nmotpi, true, false, nmOutTaskParamLimitType.MinMaxLimited);
                            clnConstraints.Add("<b>" + nmfpi.Name + sToolTip);

                        }
                        else
                        {
                            string sToolTip = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj,
                                                                                                       nmti,
                                                                                                       nmotpi, true, false);
                            clnConstraints.Add("<b>" + nmfpi.Name + sToolTip);
                        }
                    }
                    // One output can appear both as a constraint and as an objective.
                    if (nmotpi.Type == nmOutTaskParamType.Minimized
                        ||
                        nmotpi.Type == nmOutTaskParamType.Maximized)
                    {
                        string sToolTip = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmpiProj,
                                                                                                   nmti,
                                                                                                   nmotpi, false, true);
                        clnObjectives.Add("<b>" + nmfpi.Name + sToolTip);
                    }
                    iRet++;
                }
            }

            // Synthetic parameters are not looked up through ElemFromID, so none of them are
            // skipped.
            foreach (nmSyntheticTaskParamInfo nmstpi in nmti.SyntheticParams)
            {
                if (nmstpi.LimitType != nmSyntheticTaskParamLimitType.Unlimited)
                {
                    iRetToConsrtaints++;
                    string sToolTip = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmti,
                                                                                               nmstpi, true, false);
                    if (nmstpi.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                    {
                        iRetToConsrtaints++;
                    }
                    clnConstraints.Add("<b>" + nmstpi.Name + sToolTip);
                }
                if (nmstpi.Type == nmSyntheticTaskParamType.Minimized
                    ||
                    nmstpi.Type == nmSyntheticTaskParamType.Maximized)
                {
                    string sToolTip = "</b><br>" + nmTaskParamInfoHelper.TaskParamToolTipText(nmti,
                                                                                               nmstpi, false, true);
                    clnObjectives.Add("<b>" + nmstpi.Name + sToolTip);
                }
                iRet++;
            }

            // Only the constraint count is returned. The parameter total built up in iRet is not
            // used.
            return iRetToConsrtaints;
        }
        #endregion

        #region метод GetSortedParams(out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)

        /// <summary>
        /// Метод получения параметров по типам.
        /// </summary>
        /// <param name="clnVarsDependent">Выходная коллекция зависимых переменных.</param>
        /// <param name="clnVarsIndependent">Выходная коллекция независимых переменных.</param>
        /// <param name="clnObjectives">Выходная коллекция критериев.</param>
        /// <param name="clnConstraints">Выходная коллекция ограничений.</param>
        public int GetSortedParams(out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        {
            return GetSortedParams(this, Tasks.SelectedTask, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Одноименный метод GetSortedParams(nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)

        /// <summary>
        /// Одноименный метод сортировки, но с другие аргументами и вывод по свойству <see cref="SelectedTask"/>.
        /// </summary>
        /// <param name="nmti"><see cref="Task"/>.</param>
        /// <param name="clnVarsDependent">Выходная коллекция зависимых переменных.</param>
        /// <param name="clnVarsIndependent">Выходная коллекция независимых переменных.</param>
        /// <param name="clnObjectives">Выходная коллекция критериев.</param>
        /// <param name="clnConstraints">Выходная коллекция ограничений.</param>
        /// <returns>Количество ограничений.</returns>
        public int GetSortedParams(nmTaskInfo nmti,
                                    out nmCollection clnVarsDependent,
                                    out nmCollection clnVarsIndependent,
                                    out nmCollection clnObjectives,
                                    out nmCollection clnConstraints)
        {
            return GetSortedParams(this, nmti, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion


        #region Одноименный метод GetSortedParams(nmTaskInfo nmti, SortedParamsRetModes mode, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)
        /// <summary>
        /// Метод сортировки параметров по коллекциям типов. Возвращает типы перемененных из числа: Зависимые; независимые; критерии; ограничения.
        /// </summary>
        /// <param name="clnVarsDependent"> результирующая строковая коллекция Зависимых переменных или тип <see cref="nmFileParamInfo"/> или <see cref="nmInTaskParamInfo"/> или <see cref="nmOutTaskParamInfo"/> </param>
        /// <param name="clnVarsIndependent"> результирующая строковая коллекция Независимых переменных или тип <see cref="nmFileParamInfo"/> или <see cref="nmInTaskParamInfo"/> </param>
        /// <param name="clnObjectives"> результирующая строковая коллекция Критериев или тип <see cref="nmTaskObjectives"/> </param>
        /// <param name="clnConstraints"> результирующая строковая коллекция Ограничений или тип <see cref="nmTaskConstraints"/></param>
        public int GetSortedParams(nmTaskInfo nmti,
                                   SortedParamsRetModes mode, 
                                    out nmCollection clnVarsDependent, 
                                    out nmCollection clnVarsIndependent, 
                                    out nmCollection clnObjectives, 
                                    out nmCollection clnConstraints)
        {
            return GetSortedParams(this, nmti, mode, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Одноименный метод GetSortedParams(nmProjInfo nmpiProj, nmTaskInfo nmti, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)

        public static int GetSortedParams(nmProjInfoCls nmpiProj,
                                            nmTaskInfo nmti,
                                            out nmCollection clnVarsDependent,
                                            out nmCollection clnVarsIndependent,
                                            out nmCollection clnObjectives,
                                            out nmCollection clnConstraints)
        {
            // The overloads without a mode return names only.
            return GetSortedParams(nmpiProj, nmti, SortedParamsRetModes.OnlyNames, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Одноименный метод GetSortedParams(nmProjInfo nmpiProj, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)

        public static int GetSortedParams(nmProjInfoCls nmpiProj,
                                            out nmCollection clnVarsDependent,
                                            out nmCollection clnVarsIndependent,
                                            out nmCollection clnObjectives,
                                            out nmCollection clnConstraints)
        {
            return GetSortedParams(nmpiProj, nmpiProj.Tasks.SelectedTask, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Одноименный метод GetSortedParams(nmProjInfo nmpiProj, nmTaskInfo nmti, SortedParamsRetModes mode, out nmCollection clnVarsDependent, out nmCollection clnVarsIndependent, out nmCollection clnObjectives, out nmCollection clnConstraints)

        public static int GetSortedParams(nmProjInfoCls nmpiProj,
                                            nmTaskInfo nmti,
                                            SortedParamsRetModes mode,
                                            out nmCollection clnVarsDependent,
                                            out nmCollection clnVarsIndependent,
                                            out nmCollection clnObjectives,
                                            out nmCollection clnConstraints)
        {
            // The outputs are always non-null, and with no task they stay empty and 0 is returned.
            clnVarsDependent = new nmCollection();
            clnVarsIndependent = new nmCollection();
            clnObjectives = new nmCollection();
            clnConstraints = new nmCollection();

            if (nmti == null)
                return 0;
            foreach (nmInTaskParamInfo nmitpi in nmti.InParams)
            {
                nmFileParamInfo nmfpi = (nmFileParamInfo)nmpiProj.ElemFromID(nmitpi.RefID);
                if (nmfpi != null)
                {
                    if (nmitpi.Type == nmInTaskParamType.Independent)
                    {
                        // The mode chooses what goes into the lists: the project file parameter,
                        // its name, or (in any other mode) the task-level parameter object.
                        switch (mode)
                        {
                            case SortedParamsRetModes.ProjParam:
                                clnVarsIndependent.Add(nmfpi);
                                break;
                            case SortedParamsRetModes.OnlyNames:
                                clnVarsIndependent.Add(nmfpi.Name);
                                break;
                            default:
                                clnVarsIndependent.Add(nmitpi);
                                break;
                        }
                    }
                    else
                    {
                        switch (mode)
                        {
                            case SortedParamsRetModes.ProjParam:
                                clnVarsDependent.Add(nmfpi);
                                break;
                            case SortedParamsRetModes.OnlyNames:
                                clnVarsDependent.Add(nmfpi.Name);
                                break;
                            default:
                                clnVarsDependent.Add(nmitpi);
                                break;
                        }
                    }
                }
            }

            foreach (nmOutTaskParamInfo nmotpi in nmti.OutParams)
            {
                nmFileParamInfo nmfpi = (nmFileParamInfo)nmpiProj.ElemFromID(nmotpi.RefID);
                if (nmfpi != null)
                {
                    object obj;
                    switch (mode)
                    {
                        case SortedParamsRetModes.ProjParam:
                            obj = nmfpi; 
                            break;
                        case SortedParamsRetModes.OnlyNames:
                            obj = nmfpi.Name;
                            break;
                        default:
                            obj = nmotpi;
                            break;
                    }
                    // A min-max limited output is added twice, so clnConstraints.Count counts it
                    // as two constraints. Callers that list entries see duplicates.
                    if (nmotpi.LimitType != nmOutTaskParamLimitType.Unlimited)
                    {
                        if (nmotpi.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                        {
                            clnConstraints.Add(obj);
                        }

                        clnConstraints.Add(obj);
                    }
                    if (nmotpi.Type == nmOutTaskParamType.Minimized
                        ||
                        nmotpi.Type == nmOutTaskParamType.Maximized)
                    {
                        clnObjectives.Add(obj);
                    }
                }
            }

            foreach (nmSyntheticTaskParamInfo nmstpi in nmti.SyntheticParams)
            {
                object obj;
                // Synthetic parameters have no project-level counterpart, so in ProjParam mode the
                // synthetic object itself is stored.
                switch (mode)
                {
                    case SortedParamsRetModes.OnlyNames:
                        obj = nmstpi.Name;
                        break;
                    default:
                        obj = nmstpi;
                        break;
                }
                if (nmstpi.LimitType != nmSyntheticTaskParamLimitType.Unlimited)
                {
                    if (nmstpi.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                    {
                        clnConstraints.Add(obj);
                    }
                    clnConstraints.Add(obj);
                }
                if (nmstpi.Type == nmSyntheticTaskParamType.Minimized
                    ||
                    nmstpi.Type == nmSyntheticTaskParamType.Maximized)
                {
                    clnObjectives.Add(obj);
                }
            }

            // The count includes the duplicate entries for min-max limits, for example one min-max
            // output and one upper-limited output give 3.
            return clnConstraints.Count;
        }
        #endregion

        #region Метод CalcTaskVarsDependent(nmProjInfo nmpiProjInfo, nmTaskInfo nmti)
        /// <summary>
        /// Метод подсчета зависимых параметров.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        public static int CalcTaskVarsDependent(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti)
        {
            nmCollection clnVarsDependent, clnVarsIndependent, clnObjectives, clnConstraints;
            // The whole task is sorted just to take one count, so each Calc method walks all of
            // its parameters.
            nmProjInfoCls.GetSortedParams(nmpiProjInfo, nmti, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
            return clnVarsDependent.Count;
        }
        #endregion

        #region Метод CalcTaskVarsIndependent(nmProjInfo nmpiProjInfo, nmTaskInfo nmti)
        /// <summary>
        /// Метод подсчета независимых параметров.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        public static int CalcTaskVarsIndependent(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti)
        {
            nmCollection clnVarsDependent, clnVarsIndependent, clnObjectives, clnConstraints;
            nmProjInfoCls.GetSortedParams(nmpiProjInfo, nmti, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
            return clnVarsIndependent.Count;
        }
        #endregion

        #region метод CalcTaskObjectives(nmProjInfo nmpiProjInfo, nmTaskInfo nmti)
        /// <summary>
        /// Метод подсчета критериев.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <returns> количество критериев </returns>
        public static int CalcTaskObjectives(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti)
        {
            nmCollection clnVarsDependent, clnVarsIndependent, clnObjectives, clnConstraints;
            nmProjInfoCls.GetSortedParams(nmpiProjInfo, nmti, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
            return clnObjectives.Count;
        }
        #endregion

        #region Метод GetTaskObjectives(nmProjInfo nmpiProjInfo, nmTaskInfo nmti)

        public static nmCollection GetTaskObjectives(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti)
        {
            nmCollection clnVarsDependent, clnVarsIndependent, clnObjectives, clnConstraints;
            // Because ProjParam mode is used, objectives come back as nmFileParamInfo for outputs
            // but as nmSyntheticTaskParamInfo for synthetic parameters.
            nmProjInfoCls.GetSortedParams(nmpiProjInfo, nmti, SortedParamsRetModes.ProjParam, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
            return clnObjectives;
        }
        #endregion

        #region метод CalcTaskOrinances(nmProjInfo nmpiProjInfo, nmTaskInfo nmti)
        /// <summary>
        /// Метод подсчета ограничений для параметров <see cref="nmTaskInfo"/>.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <returns> количество ограничений </returns>
        public static int CalcTaskConstraints(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti)
        {
            nmCollection clnVarsDependent, clnVarsIndependent, clnObjectives, clnConstraints;
            // Counts min-max limits twice, and this number is what CheckTaskLimitConstraints
            // compares with the licence maximum.
            return nmProjInfoCls.GetSortedParams(nmpiProjInfo, nmti, out clnVarsDependent, out clnVarsIndependent, out clnObjectives, out clnConstraints);
        }
        #endregion

        #region Метод CheckTaskLimitVarsDependent(nmProjInfo nmpiProjInfo, nmTaskInfo nmti, bool bIsSkipMessage)
        /// <summary>
        /// Метод проверки тасков для вывода ошибки в случае ошибки.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <param name="bIsSkipMessage">has default = false <br/> 
        /// Пропуск на сообщение при ошибке или вывод сообщения, условия в виде параметра <see cref="nmTaskInfo" />.</param>
        /// <returns>if true  <see cref="Boolean"/></returns>
        public static Boolean CheckTaskLimitVarsDependent(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti, Boolean bIsSkipMessage)
        {
            // Проверок на зависимые теперь вроде быть не должно
            if (IsNetworkLic())
                return true;
            // Dependent variables are never limited: both branches return true.
            return true;
        }
        #endregion

        #region Метод CheckTaskLimitVarsIndependent(nmProjInfo nmpiProjInfo, nmTaskInfo nmti, bool bIsSkipMessage)
        /// <summary>
        /// Метод проверки тасков для вывода ошибки в случае ошибки.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <param name="bIsSkipMessage">has default = false <br/> Пропуск на сообщение при ошибке или вывод сообщения, условия в виде параметра <see cref="nmTaskInfo"/></param>
        /// <returns>if true</returns>
        public static Boolean CheckTaskLimitVarsIndependent(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti, Boolean bIsSkipMessage)
        {
            // With a licence server no limit applies and no message is shown.
            if (IsNetworkLic())
                return true;

            // The limit is strict "greater than", so exactly iNumberOfIndependentVariablesMax
            // independent variables are allowed.
            if (CalcTaskVarsIndependent(nmpiProjInfo, nmti) > nmMUI.nmProjLimit.iNumberOfIndependentVariablesMax)
            {
                // The message is owned by Form.ActiveForm, which can be null when no form of the
                // application is active.
                if (!bIsSkipMessage)
                    nmMessageBox.Show(Form.ActiveForm,
                                       string.Format(nmProjLimitMsg.sErr_NumberOfIndependentVariablesMax,
                                                      nmMUI.nmProjLimit.iNumberOfIndependentVariablesMax),
                                       nmMUI.nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption,
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }


        #endregion

        #region метод CheckTaskLimitObjectives(nmProjInfo nmpiProjInfo, nmTaskInfo nmti, bool bIsSkipMessage)

        /// <summary>
        /// Метод проверки количества критериев задачи.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <param name="bIsSkipMessage">has default = false <br/> Пропуск на сообщение при ошибке или вывод сообщения, условия в виде параметра <see cref="nmTaskInfo"/></param>
        /// <returns>if true  <see cref="Boolean"/></returns>
        public static Boolean CheckTaskLimitObjectives(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti, Boolean bIsSkipMessage)
        {
            if (IsNetworkLic())
                return true;

            int nCon = CalcTaskObjectives(nmpiProjInfo, nmti);
            // Both a lower and an upper bound apply to objectives. Too few objectives fails as
            // well as too many.
            if (nCon < nmMUI.nmProjLimit.iNumberOfCriteriaMin)
            {
                if (!bIsSkipMessage)
                    nmMessageBox.Show(Form.ActiveForm,
                                       String.Format(nmProjLimitMsg.sErr_NumberOfCriteriaMin,
                                                      nmMUI.nmProjLimit.iNumberOfCriteriaMin.ToString()),
                                       nmMUI.nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption,
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (nCon > nmMUI.nmProjLimit.iNumberOfCriteriaMax)
            {
                if (!bIsSkipMessage)
                    nmMessageBox.Show(Form.ActiveForm,
                                       string.Format(nmSharedConst.nmProjLimitMsg.sErr_NumberOfCriteriaMax,
                                                      nmMUI.nmProjLimit.iNumberOfCriteriaMax),
                                       nmMUI.nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption,
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;

        }
        #endregion

        #region метод CheckTaskLimitConstraints(nmProjInfo nmpiProjInfo, nmTaskInfo nmti, bool bIsSkipMessage)
        /// <summary>
        /// Метод проверки количества ограничений в параметре <see cref="nmTaskInfo"/> с учетом лицензирования.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <param name="bIsSkipMessage">has default = false <br/> Пропуск на сообщение при ошибке или вывод сообщения, условия в виде параметра <see cref="nmTaskInfo"/></param>
        /// <returns>if true <see cref="Boolean"/></returns>
        public static Boolean CheckTaskLimitConstraints(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti, Boolean bIsSkipMessage)
        {
            if (IsNetworkLic())
                return true;

            // Each min-max limit uses up two places of iNumberOfConstraintsMax.
            if (CalcTaskConstraints(nmpiProjInfo, nmti) > nmMUI.nmProjLimit.iNumberOfConstraintsMax)
            {
                if (!bIsSkipMessage)
                    nmMessageBox.Show(Form.ActiveForm,
                                       string.Format(nmProjLimitMsg.sErr_NumberOfConstraintsMax,
                                                      nmMUI.nmProjLimit.iNumberOfConstraintsMax),
                                       nmMUI.nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption,
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        #endregion

        #region метод IsNetworkLic()

        /// <summary>
        /// Проверка, используется ли сервер лицензий.
        /// </summary>
        /// <returns>--> true</returns>
		public static bool IsNetworkLic()
		{
            // The key is read on every call, so a change to the setting takes effect without a
            // restart. It is opened with write access even though it is only read.
            RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName, true);
            if (rk != null)
            {
                object regval = rk.GetValue("UseLicServer");
                if (regval != null)
                {
                    // Only the string "1" enables the licence server. Any other string, or a
                    // missing key or value, means false. A value stored as a non-string type makes
                    // the cast throw InvalidCastException.
                    if ((string)regval == "1")
                    {
                        return true;
                    }
                    return false;
                }

                return false;
            }

            return false;
        }
        #endregion

        #region проверка ячеек моделей

        /// <summary>
        /// Stops at the first Python or IronPython model without source code, shows a message
        /// naming that model, and returns false. Other model types are not checked.
        /// </summary>
        public static bool CheckPythonModelSrc(nmProjInfoCls nmpiProjInfo)
        {
            foreach (nmModelInfo model in nmpiProjInfo.Models)
                if ((model.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel) || (model.ModelTypeGuid == nmModelTypeGuides.PYTHONModel))
                    if ((model.CustomProperties == null) || (model.CustomProperties.Count == 0) || (!model.CustomProperties.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode))
                        || (string.IsNullOrEmpty(model.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode].value)))
                    {
                        nmWinControls.nmMessageBox.Show(Form.ActiveForm, "Модель " + model.Name + " не может быть запущена, т.к. не содержит исходного кода на языке Python. Задайте исходный код в редакторе исходного кода модели Python.", "Проверка корректности модели");
                        return false;
                    }

            return true;
        }
        #endregion

        #region метод CheckTaskLimit(nmProjInfo nmpiProjInfo)
        /// <summary>
        /// Метод проверки задачи.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <returns>если задачи соответствуют</returns>
        public static Boolean CheckTaskLimit(nmProjInfoCls nmpiProjInfo)
        {
            if (IsNetworkLic())
                return true;

            // Messages are shown here, and only for the selected task.
            return CheckTaskLimit(nmpiProjInfo, nmpiProjInfo.Tasks.SelectedTask, false);
        }
        #endregion

        #region метод CheckTaskLimit(nmProjInfo nmpiProjInfo, nmTaskInfo nmti, bool bIsSkipMessage)
        /// <summary>
        /// Метод проверки задачи.
        /// </summary>
        /// <param name="nmpiProjInfo">Экземпляр класса проекта. <see cref="nmProjInfoCls"/></param>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <param name="bIsSkipMessage">Пропуск на сообщение при ошибке</param>
        /// <returns>если задачи соответствуют</returns>
        public static bool CheckTaskLimit(nmProjInfoCls nmpiProjInfo, nmTaskInfo nmti, bool bIsSkipMessage)
        {

            if (IsNetworkLic())
                return true;

            // The checks run in this order and stop at the first failure, so at most one limit
            // message is shown per call.
            return nmProjInfoCls.CheckTaskLimitVarsDependent(nmpiProjInfo, nmti, bIsSkipMessage) &&
                   nmProjInfoCls.CheckTaskLimitVarsIndependent(nmpiProjInfo, nmti, bIsSkipMessage) &&
                   nmProjInfoCls.CheckTaskLimitObjectives(nmpiProjInfo, nmti, bIsSkipMessage) &&
                   nmProjInfoCls.CheckTaskLimitConstraints(nmpiProjInfo, nmti, bIsSkipMessage);
        }
        #endregion

        #region метод IdReset(nmTaskInfo nmti)

        /// <summary>
        /// Метод сброса Id-шников задачи, <see cref="nmSyntheticTaskParamInfo"/> и <see cref="nmCalcProtocolPoint"/>.
        /// </summary>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        public void IdReset(nmTaskInfo nmti)
        {
            // The task gets its new ID first because the protocol points below copy it. Reordering
            // would leave them pointing at the old ID.
            nmti.ID = IdNew();
            // Input, output and synthetic parameters keep their links; only the IDs of synthetic
            // parameters are renewed.
            foreach (nmSyntheticTaskParamInfo o in nmti.SyntheticParams)
                o.ID = IdNew();
            foreach (nmCalcProtocolPoint i in nmti.CalcProtocol)
                i.TaskRefID = nmti.ID;
        }
        #endregion

        #region метод IdResetAndBreakTransfer(nmModelInfo m)
        /// <summary>
        /// Сброс идентификаторов модели, ее файлов и параметров с разрывом связей передачи данных.
        /// </summary>
        /// <param name="m"><see cref="nmModelInfo"/></param>
        public void IdResetAndBreakTransfer(nmModelInfo m)
        {
            // Every file and parameter gets a fresh ID, so the model can be added alongside the
            // original without ID collisions.
            m.ID = IdNew();
            foreach (nmDataFileInfo i in m.InFiles)
            {
                i.ID = IdNew();
                foreach (nmFileParamInfo p in i.Params)
                {
                    p.ID = IdNew();
                    // Input parameters lose their link and transfer file. Output parameters keep
                    // their RefID and type.
                    p.RefID = 0;
                    if (nmFileParamType.Transfer == p.Type)
                        p.Type = nmFileParamType.In;		//ссылка присутствовала, но на эту входную переменную никто, видимо, не подключился => запись о передаче можно выбросить
                }
                i.nmdfiTransferFile = null;
            }

            foreach (nmDataFileInfo i in m.OutFiles)
            {
                i.ID = IdNew();
                foreach (nmFileParamInfo p in i.Params)
                    p.ID = IdNew();
            }

            foreach (nmModelSafeFileInfo i in m.SafeFiles)
                i.ID = IdNew();
        }
        #endregion

        #region свойства IgnoreDirty, Dirty

        public static bool IgnoreDirty
        {
            get { return _ignoreDirty; }
            set { _ignoreDirty = value; }
        }

        public static DirtyFlags Dirty
        {
            get { return _dirty; }
            set
            {
                // While IgnoreDirty is set, assignments are dropped entirely rather than deferred,
                // so they are not replayed later.
                if (_ignoreDirty)
                    return;
                // DirtyChanged is raised only on an actual change of value.
                if (_dirty == value)
                    return;
                _dirty = value;
                RaiseDirtyChanged();
            }
        }
        #endregion

        #region событие Notify(object sender, NotifyCodes code, object info)

        [field: NonSerialized]
        public static event NotifyEventHandler Notify;

        /// <summary>
        /// Метод вызова события уведомления о действиях с проектом.
        /// </summary>
        /// <param name="sender">Объект, который вызвал уведомление.</param>
        /// <param name="code">Код уведомления, например: <see cref="NotifyCodes.proj_exists_and_was_saved" />; <see cref="NotifyCodes.proj_saved_to_new_place" />; <see cref="NotifyCodes.proj_was_renamed" />.</param>
        /// <param name="info">Дополнительная информация.</param>
        /// <returns> Результат обработчиков события либо null.</returns>
        public static object RaiseNotify(object sender, NotifyCodes code, object info)
        {
            // While frozen, notifications are logged and dropped, not queued, and the caller gets
            // null just as if no handler were attached. The counter is read here without the lock.
            if (_frostNotifyEventCounter != 0)
            {
                AddToLog($"nmProjInfoCls.Notify: ignored. Frosen: {_frostNotifyEventCounter}. Notify code: {code}");
                return null;
            }

            // Handlers are called through MTDelegate, and whatever it returns is passed back to
            // the caller.
            if (null != Notify)
                return MTDelegate.Invoke(Notify, sender, code, info);

            return null;
        }

        
        #endregion

        #region событие FreezeNotifyEvents(bool freeze)

        /// <summary>
        /// Метод заморозки событий.
        /// </summary>
        /// <param name="freeze">true - заморозить события, false - разморозить.</param>
        public static void FreezeNotifyEvents(bool freeze)
        {
            lock (_lockObjectNotifyEvent)
            {
                // Freezing nests: each freeze must be matched by one unfreeze, and events flow
                // again only when the count is back at zero. A count below zero is reported
                // through the assert log but is not corrected.
                _frostNotifyEventCounter += freeze ? 1 : -1;
                AddToLogAssertIf("Счетчик заморозок события nmProjInfoCls.Notify стал меньше нуля.\r\nГде-то лишняя разморозка или не хватает заморозки.", (_frostNotifyEventCounter < 0));
            }
        }
        #endregion

        #region событие DirtyChanged()

        [field: NonSerialized]
        public static event DirtyChangedEventHandler DirtyChanged;

        /// <summary>
        /// Метод вызова события изменения признака модифицированности проекта.
        /// </summary>
        public static void RaiseDirtyChanged()
        {
            // This uses the same freeze counter as Notify, so a change of the dirty flag made
            // while frozen is never announced.
            if (_frostNotifyEventCounter != 0)
            {
                AddToLog($"nmProjInfoCls.DirtyChanged: ignored. Frosen: {_frostNotifyEventCounter}");
                return;
            }

            if (null != DirtyChanged)
                MTDelegate.Invoke(DirtyChanged);
        }
        #endregion

        #region Invoke RaiseOnNeedUpdateWatchFilesList

        [field: NonSerialized]
        public event NeedUpdateWatchFilesList hNeedUpdateWatchFilesList;

        /// <summary>
        /// Диспэтч-метод списка файлов используемых моделей для аргументов <see cref="NeedUpdateWatchFilesList"/>.
        /// </summary>
        public void RaiseOnNeedUpdateWatchFilesList()
        {
            if (null != hNeedUpdateWatchFilesList)
                MTDelegate.Invoke(hNeedUpdateWatchFilesList);
        }
        #endregion

        #region Invoke RaiseOnCurrentFocusCtrlSwitch

        [field: NonSerialized]
        public event OnCurrentFocusCtrlSwitchEventHandler hCurCtrl;

        /// <summary>
        /// Диспэтч-метод переключения состояния
        /// </summary>
        public void RaiseOnCurrentFocusCtrlSwitch()
        {
            if (null != hCurCtrl)
                MTDelegate.Invoke(hCurCtrl);
        }
        #endregion

        #region Событие hIsMainVerbEnabled(Object sender, nmSharedConst.nmMainVerbs nmVerb)

        [field: NonSerialized]
        public event IsMainVerbEnabledEventHandler hIsMainVerbEnabled;

        /// <summary>
        /// Метод обращения к проекту <see cref="nmProjInfoCls"/> на предмет наличия включенной опции.
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="nmVerb"><see cref="nmSharedConst.nmMainVerbs"/></param>
        /// <returns>true or false</returns>
        public Boolean RaiseIsMainVerbEnabled(object sender, nmSharedConst.nmMainVerbs nmVerb)
        {
            // With no handler attached, every verb counts as enabled. Otherwise the handler's
            // result must be a Boolean or the cast throws.
            return hIsMainVerbEnabled == null || (Boolean)MTDelegate.Invoke(hIsMainVerbEnabled, sender, nmVerb);
        }
        #endregion

        #region Событие DoMainVerb(Object sender, nmSharedConst.nmMainVerbs nmVerb)

        [field: NonSerialized]
        public event DoMainVerbEventHandler DoMainVerb;

        /// <summary>
        /// Метод обращения к проекту <see cref="nmProjInfoCls"/> на предмет наличия работающей опции.
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="nmVerb"><see cref="nmSharedConst.nmMainVerbs"/></param>
        /// <returns>true</returns>
        public Boolean RaiseDoMainVerb(object sender, nmSharedConst.nmMainVerbs nmVerb)
        {
            // With no handler the verb is reported as done (true).
            return DoMainVerb == null || (Boolean)MTDelegate.Invoke(DoMainVerb, sender, nmVerb);
        }
      

        #endregion

        [field: NonSerialized]
        public event NeedRunApproximizerEventHandler NeedRunApproximizer;

        public void RaiseNeedRunApproximizer(Object sender, NeedRunApproximizerEventArgs e)
        {
            if (null != NeedRunApproximizer)
                MTDelegate.Invoke(NeedRunApproximizer, sender, e);
        }

        [field: NonSerialized]
        public static event MethodInvoker hDoAutosaveIfNeed;

        /// <summary>
        /// автосохранение, если нужно
        /// </summary>
        public static void DoAutosaveIfNeed()
        {
            if (null != hDoAutosaveIfNeed)
                MTDelegate.Invoke(hDoAutosaveIfNeed);
        }
        #region метод CanRemoveParam(nmTaskInfo nmti, string sStringID, string sParamName, ref string sErrMsg)

        /// <summary>
        /// Метод проверки, не используется ли параметр в формулах параметров <see cref="nmTaskInfo"/>
        /// </summary>
        /// <param name="nmti">Экземпляр класса задачи. <see cref="nmTaskInfo"/></param>
        /// <param name="sStringID">Строковый идентификатор параметра</param>
        /// <param name="sParamName">Имя параметра</param>
        /// <param name="sErrMsg">Строка возврата</param>
        /// <returns>if true <see cref="bool"/></returns>
        public bool CanRemoveParam(nmTaskInfo nmti, string sStringID, string sParamName, ref string sErrMsg)
        {
            // A missing task cannot block removal.
            if (nmti == null)
                return true;
            foreach (nmInTaskParamInfo pii in nmti.InParams)
                if (pii.Formula != null)
                    if (pii.Formula.IndexOf(sStringID) >= 0)
                    {
                        sErrMsg = string.Format(nmMUISupport.cs_nmProjInfo_nmProjInfoCls_CanRemoveParam_SynParam_Error
                                                , sParamName
                                                , sStringID, nmti.Name, GetStringID(pii), pii.Formula
                                                );
                        // The first matching formula decides the result. sErrMsg is written only
                        // when removal is blocked and is otherwise left as passed in.
                        return false;
                    }

            foreach (nmSyntheticTaskParamInfo pii in nmti.SyntheticParams)
                if (pii.Formula != null)
                    if (pii.Formula.IndexOf(sStringID) >= 0)
                    {
                        sErrMsg = string.Format(nmMUISupport.cs_nmProjInfo_nmProjInfoCls_CanRemoveParam_SynParam_Error
                                                , sParamName
                                                , sStringID, nmti.Name, pii.Name, pii.Formula
                                                );
                        return false;
                    }

            return true;
        }
        #endregion

        #region метод CanRemoveParam(nmFileParamInfo p, ref string sErrMsg)
        /// <summary>
        /// Метод проверки удаления <see cref="nmFileParamInfo"/>
        /// </summary>
        /// <param name="p">Параметр. <see cref="nmFileParamInfo"/></param>
        /// <param name="sErrMsg">Параметр ошибки</param>
        /// <returns>if true <see cref="Boolean"/></returns>
        public bool CanRemoveParam(nmFileParamInfo p, ref string sErrMsg)
        {
            sErrMsg = null;

            // Transfer parameters and string inputs are never referenced from formulas, so they
            // can always be removed.
            if (nmFileParamType.Transfer == p.Type)		//для передаваемых данных проверка не нужна
                return true;
            if (p.Type == nmFileParamType.In && nmFileParamFormatType.String == p.Format.FormatType)		//для строковых параметров проверка не нужна 
                return true;
            if (Tasks.Count <= 0)
                return true;

            bool bRet = true;

            foreach (nmTaskInfo nmti in Tasks)
            {
                string sStringID = null;
                // For any other parameter type sStringID stays null and is passed on as null.
                switch (p.Type)
                {
                    case nmFileParamType.In:
                        nmInTaskParamInfo ipi = nmti.InParams.Item(p.ID);
                        sStringID = GetStringID(ipi);
                        break;
                    case nmFileParamType.Out:
                        nmOutTaskParamInfo opi = nmti.OutParams.Item(p.ID);
                        sStringID = GetStringID(opi);
                        break;
                }
                // Each task overwrites bRet and sErrMsg, and the loop stops at the first task that
                // blocks, so the message describes that task.
                bRet = CanRemoveParam(nmti, sStringID, p.ToString(), ref sErrMsg);
                if (!bRet)
                    break;
            }

            return bRet;
        }
        #endregion

        #region метод CanRemoveParam(nmTaskInfo nmti, nmSyntheticTaskParamInfo p, ref string sErrMsg)
        /// <summary>
        /// Метод проверки <see cref="nmTaskInfo"/> на удаляемость <see cref="nmSyntheticTaskParamInfo"/>.
        /// </summary>
        /// <param name="nmti">Задача для проверки. <see cref="nmTaskInfo"/></param>
        /// <param name="p">Параметр. <see cref="nmSyntheticTaskParamInfo"/></param>
        /// <param name="sErrMsg">Параметр ошибки</param>
        /// <returns>если true <see cref="bool"/></returns>
        public bool CanRemoveParam(nmTaskInfo nmti, nmSyntheticTaskParamInfo p, ref string sErrMsg)
        {
            sErrMsg = null;
            return CanRemoveParam(nmti, p.StringID, p.ToString(), ref sErrMsg);
        }
        #endregion

        #region метод ProjTmpInfoClear()
        /// <summary>
        /// Метод очистки временных данных проекта.
        /// </summary>
        public void ProjTmpInfoClear()
        {
            int cModelCount = Models.Count;
            for (int cInd = 0; cInd < cModelCount; cInd++)
            {
                nmModelInfo cModInfo = Models[cInd];
                if (null == cModInfo)
                    continue;
                foreach (nmDataFileInfo cDataFileInfo in cModInfo.InFiles)
                {
                    // Only files copied in full have their loaded path and model set reset. A new
                    // set is assigned rather than the old one cleared, so anyone still holding the
                    // old set keeps its contents.
                    if (cDataFileInfo.bCopyFullFile)
                    {
                        cDataFileInfo.FileDataPath = "";
                        cDataFileInfo.FileLoadedForModels = new HashSet<uint>();
                    }
                }
                foreach (nmDataFileInfo cDataFileInfo in cModInfo.OutFiles)
                {
                    if (cDataFileInfo.bCopyFullFile)
                    {
                        cDataFileInfo.FileDataPath = "";
                        cDataFileInfo.FileLoadedForModels = new HashSet<uint>();
                    }
                }
            }
            
            // TmpProjInfo is also the lock used by ParamFromTmpProjInfo, so a reader never sees
            // the parameter lists half-cleared.
            lock (TmpProjInfo)
            {
                TmpProjInfo.InParams.Clear();
                TmpProjInfo.OutParams.Clear();
            }
        }
        #endregion

        protected object[] ProtocolFillFromCollection(nmProtocolPoint p, nmFileParamInfoCln clnParams, nmParamValueCln clnParamVals, out bool allParamsPresent)
        {
            allParamsPresent = true;
            // With a missing collection the result is null while allParamsPresent stays true.
            if (null == clnParams || clnParamVals == null)
                return null;

            object[] objVals = new object[clnParams.Count];
            for (int i = 0; i < clnParams.Count; ++i)
            {
                nmModelInfo cModInfo = null;
                nmDataFileInfo cDataFileInfo = null;
                
                // fpi is dereferenced without a null check, so every ID in clnParams must resolve
                // to a file parameter.
                nmFileParamInfo fpi = IdToFileParam(clnParams[i].ID, out cModInfo, out cDataFileInfo);
                // Transfer parameters leave their slot null and do not count as missing.
                if(fpi.Type != nmFileParamType.Transfer)
                {
                    // The slot comes from the position of the resolved parameter in clnParams,
                    // which matches i only when that lookup returns an element contained in the
                    // list.
                    int iInd = clnParams.IndexOf(fpi);
                    var v = clnParamVals.Item(clnParams[i].ID);
                    if (null != v)
                    {
                        objVals[iInd] = v.Val.Value;
                    }
                    else
                    {
                        allParamsPresent = false;
                    }
                }
            }
            return objVals;
        }

        /// <summary>
        /// Получение параметра проектного уровня из TmpProjInfo.
        /// </summary>
        /// <param name="id">ID искомого параметра</param>
        /// <param name="isInParam">Тип параметра: входной/выходной</param>
        /// <returns>найденный параметр, иначе null</returns>
        public nmParamValue ParamFromTmpProjInfo(uint id, bool isInParam)
        {
            lock (TmpProjInfo)
            {
                nmParamValueCln paramsCln = isInParam ? TmpProjInfo.InParams : TmpProjInfo.OutParams;
                // Returns null when the ID is absent; the lookup and the read happen under the
                // same lock.
                int i = paramsCln.IndexOf(id);
                return i >= 0 ? paramsCln.Item(i) : null;
            }
        }
    }
}
