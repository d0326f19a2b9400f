/*
 * Manages the project's parametric studies and the loop models of the model chain. Studies live in
 * ParamStudioTasks, and each one holds its own protocol, grid settings, graph settings, filter and
 * value definitions. Making a study current copies these references into the project-level fields,
 * so edits made through those fields change the current study's own objects. Four reserved studies
 * with fixed IDs (default, recalculation, selective and "All") are looked up by ID, created on
 * demand and kept in a set order in the list. The "All" study is rebuilt from the other studies'
 * fully calculated points whenever it becomes current or stops being current. The loop part walks
 * transfer files and parameters recursively to find the models between a loop element and its
 * loop-back anchors, then orders models by calculation level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;
using nmShared;
using nmSharedConst;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Принудительный пересчет параметрических заданий напрямую с учетом протоколов других заданий.
        /// </summary>
        public void ForceSynchronizeParametricProtocols()
        {
            // Locking CalcProtocol makes the removal and re-adding of parametric points one step
            // for any other code that locks the same list.
            lock (CalcProtocol)
            {
                //Сначала очищаем все ParamStudio
                for (int i = CalcProtocol.Count - 1; i >= 0; i--)
                {
                    // Points whose task ID is at or above IdParamStudioTaskBase are treated as
                    // parametric points and removed. The loop walks backward because RemoveAt
                    // shifts every later item down by one.
                    if (CalcProtocol[i].TaskRefID >= nmProjInfoCls.IdParamStudioTaskBase)
                    {
                        CalcProtocol.RemoveAt(i);
                    }
                }


                //По всем параметрическим заданиям
                foreach (nmParametricTask study in ParamStudioTasks)
                {
                    // All points of the study are taken from its protocol, whether or not the
                    // study is current.
                    nmProtocolPointCln prot = study.ParamStudioProtocol;
                    //По всем точкам текущего протокола
                    for (int i = 0; i < prot.Count; i++)
                    {
                        nmProtocolPoint p = prot[i];
                        //Добавлем требуемую точку
                        if (p.bFullCalculatedPoint || p.IsFullCalculatedPointUpdate())
                        {
                            // Only fully calculated points go into the main protocol: the flag is
                            // already set, or IsFullCalculatedPointUpdate sets it now. The call
                            // index is 1-based, so the study's third point gets CallIndex 3. The
                            // point is copied, so the main protocol does not share the object with
                            // the study.
                            var callPoint = new nmCalcProtocolPoint();
                            callPoint.IterationIndex = 1;
                            callPoint.CallIndex = i + 1;
                            callPoint.TaskRefID = study.ID;
                            callPoint.Protocol = p.CreateCopy();

                            MainProtocolAddPoint(callPoint);
                        }
                    }

                    // The approximation map is cleared once per study, after all of its points
                    // have been pushed.
                    prot.ClearApproximationMap();
                }
            }
        }

        /// <summary>
        /// Returns "" unless external management has started. The first model contributes its
        /// directory. Each later model narrows the result through IntersectPath with that model's
        /// full local path. With no models the result stays "".
        /// </summary>
        public string GetBaseModelPath()
        {
            string result = "";

            if (!iosoExternalManagement.Started)
            {
                return result;
            }

            foreach (nmModelInfo mi in Models)
            {
                // An empty result means no model has been seen yet. If IntersectPath returns "",
                // the next model starts again from its own directory.
                if (result != "")
                {
                    result = iosoExternalManagement.IntersectPath(result, mi.LocalPath);
                }
                else
                {
                    result = Path.GetDirectoryName(mi.LocalPath);
                }
            }

            return result;
        }

        /// <summary>
        /// Надо для новых типов проектов, как только они дойдут до класса.
        /// </summary>
        public void AddRequiredParametricStudiesIfNeed()
        {
            // Each getter creates its study if it is missing, so afterwards the default, selective
            // and all-points studies exist. The recalculation study is not created here. The
            // current ID is then applied again, which refreshes the project fields. If that ID is
            // unknown, the lookup returns null and nothing changes.
            GetParametricStudy_Default();
            GetParametricStudy_Selective();
            GetParametricStudy_AllPoints();
            SetCurrentParametricStudy(idCurrentParamTask);
        }

        /// <summary>
        /// Этой функции самой перобъявлять новое параметрическое задание запретить. И в коде использовать только его.
        /// Создает параметрическое задание с предопределнными настройками.
        /// </summary>
        public nmParametricTask AddParametricStudy_Default()
        {
            //нерастиражированная инициализация для имени в переменной name 
            // "Default study" и идентификатора в переменной predefinedID = 0xFFFFFFFF. 
            return AssignParametricStudy_Default(AddNewParametricStudy("Default study", null, null, nmProjInfoCls.IdParamStudio), false);
        }

        /// <summary>
        /// Forces the default ID and name onto the study and logs an assert if they differed. Its
        /// settings become the project-level ones, but idCurrentParamTask is not changed. With
        /// setToList, the object replaces the listed default at the same position. If no default
        /// exists, GetParametricStudy_Default(true) creates one first, and that new one is then
        /// replaced.
        /// </summary>
        public nmParametricTask AssignParametricStudy_Default(nmParametricTask study, bool setToList = false)
        {
            AddToLogAssertIf(string.Format("AssignParametricStudy_Default. Что-то не совпадает: ID должно быть {0} (передано {1}), а имя - {2} (передано {3}).",
                nmProjInfoCls.IdParamStudio, study.ID, "Default study", study.Name), nmProjInfoCls.IdParamStudio != study.ID || "Default study" != study.Name);

            study.ID = IdParamStudio;
            study.Name = "Default study";

            // These are reference assignments, so later edits through the project fields go into
            // this study's objects.
            GridSettings.ParamStudies = study.ParamStudies;
            ParamStudioGraphSettings = study.ParamStudioGraphSettings;
            ParamStudioProtocol = study.ParamStudioProtocol;
            ParamStudioProtocolFilter = study.ParamStudioProtocolFilter;
            pvdValsDefList = study.pvdValsDefList;

            // When the study passed in is already the listed default, the list is left unchanged.
            if (setToList)
            {
                // Заменить в списке
                var defStudy = GetParametricStudy_Default(true);
                if (defStudy != study)
                {
                    ParamStudioTasks[ParamStudioTasks.IndexOf(defStudy)] = study;
                }
            }

            return study;
        }


        public nmParametricTask GetParametricStudy(string name, bool createIfNotFound = true, bool assert = true)
        {

            // The name match ignores case, and the first matching study in the list is returned.
            nmParametricTask pstNotFound = ParamStudioTasks.Find(delegate (nmParametricTask pst) { return name.Equals(pst.Name, StringComparison.InvariantCultureIgnoreCase); });

            // When the study is missing and creation is allowed, the four reserved names are
            // created with their fixed IDs. The switch compares case-sensitively: "default study"
            // is not found by the search above, and it becomes an ordinary study with a new ID.
            if (pstNotFound == null && createIfNotFound)
            {
                //Все потому, что все старые проекты не обладают типизированными заданиями.

                switch (name)
                {
                    case "Default study":
                        //Попробуем создать
                        AddToLogAssertIf("Default parametric study not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
                        return AddParametricStudy_Default();
                    case "Recalculation":
                        AddToLogAssertIf("Recalculation parametric study not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
                        return AddEmptyParametricStudy_Recalc();
                    case "Selective calculation":
                        AddToLogAssertIf("Selective parametric study not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
                        return AddEmptyParametricStudy_Selective();
                    case "All":
                        AddToLogAssertIf("Parametric study for all points not found. This is error. Maybe lost data. Empty parametric study will be created.", assert);
                        return AddEmptyParametricStudy_AllPoints();
                }

                // A predefinedID of 0 makes AddNewParametricStudy take a new ID from
                // IdNewForParametricStudy.
                return AddNewParametricStudy(name, null, null, 0);
            }
            else if (pstNotFound == null)
                AddToLogAssertIf("Parametric study not found, name = " + name, assert);

            // Null is returned only when nothing matched and creation was not allowed.
            return pstNotFound;
        }

        /// <summary>
        /// Внимание: id == 0 тоже возвращаем. Если не хочется, чтоб он возвращался, то его лучше сделать недопустимым по всем фронтам.
        /// NULL возвращается, только если параметрическое задание не найдено.
        /// </summary>
        public nmParametricTask GetParametricStudy(uint id, bool assert = true)
        {

            // Linear search by ID that returns the first match. This includes a study whose ID is
            // 0, as the summary warns.
            nmParametricTask pstNotFound = ParamStudioTasks.Find(delegate (nmParametricTask pst)
            {
                return id == pst.ID;
            });
            // Both messages are plain log entries, not asserts. Passing assert=false lets the
            // fixed-ID getters test for a study quietly before creating it.
            if (pstNotFound == null && assert)
            {
                AddToLog("Parametric study not found, id = " + id.ToString(), false);
                AddToLog("Не найдено указанное параметрическое задание: " + id.ToString(), false);
            }
            return pstNotFound;
        }

        /// <summary>
        /// Возвращает текущее параметрическое задание. Если оно не найдено, текущим становится задание по умолчанию.
        /// </summary>
        public nmParametricTask GetCurrentParametricStudy()
        {
            nmParametricTask p = GetParametricStudy(idCurrentParamTask);
            // A stale current ID is replaced by the default study, which is created if needed. The
            // full setter runs, so the project fields switch as well.
            if (p == null)
            {
                AddToLogAssertIf("Не найдено текущее параметрическое задание: " + idCurrentParamTask.ToString() + ".\r\nОно будет подменено заданием по умолчанию.", true);
                SetCurrentParametricStudy(p = GetParametricStudy_Default());
            }
            return p;
        }

        /// <summary>
        /// The map is keyed by 1-based position in the "All" protocol and is filled only while
        /// "All" is being made current. Unmapped positions give null, and so does any position once
        /// the map has been cleared.
        /// </summary>
        public ParametricStudyPointSource GetParametricStudyPointSource(int callIndex)
        {
            if (!_mapParametricStudyAllPoints.ContainsKey(callIndex))
            {
                return null;
            }
            return _mapParametricStudyAllPoints[callIndex];
        }

        /// <summary>
        /// Для проектов в загоне использовать не стоит.
        /// </summary>
        public void SetCurrentParametricStudy(nmParametricTask study)
        {
            // Null does nothing, so selecting an unknown ID through the uint overload leaves the
            // current study in place.
            if (study == null) return;
            // The "All" protocol and its source map are emptied when "All" is left or entered.
            // Switching between two other studies leaves "All" untouched. "All" therefore holds
            // points only while it is current.
            if (nmProjInfoCls.IdParamStudioAllPoints == this.idCurrentParamTask || nmProjInfoCls.IdParamStudioAllPoints == study.ID)
            {
                //Сбалсываем если становимся текущим там или там.
                var GetParametricStudy_AllPoints = this.GetParametricStudy_AllPoints().ParamStudioProtocol;
                GetParametricStudy_AllPoints.Clear();
                _mapParametricStudyAllPoints.Clear();
            }
            // The same point objects are added, not copies, so a point of "All" and the point in
            // its source study are one object.
            if (nmProjInfoCls.IdParamStudioAllPoints == study.ID)
            {
                //Наполняем весь проект
                foreach (var item in this.ParamStudioTasks)
                {
                    // "All" itself is skipped so that it does not collect its own points.
                    if (nmProjInfoCls.IdParamStudioAllPoints != item.ID)
                    {

                        for (int i = 0; i < item.ParamStudioProtocol.Count; i++)
                        {
                            var protocolPoint = item.ParamStudioProtocol[i];
                            // The full-calculation flag is refreshed on every point before it is
                            // tested, so the check sees the point's present state.
                            protocolPoint.IsFullCalculatedPointUpdate();
                            // A point is taken only if IsAbnormal(false) returns 0 and it is fully
                            // calculated.
                            if (protocolPoint.IsAbnormal(false) == 0 && protocolPoint.bFullCalculatedPoint)
                            {
                                study.ParamStudioProtocol.Add(protocolPoint);
                                // The key is Count right after Add, which is the point's 1-based
                                // position in "All". The value records the source study ID and the
                                // 1-based index there. Example: if study A comes first and its
                                // points 1 and 3 qualify, the map gets 1→(A,1) and 2→(A,3).
                                this._mapParametricStudyAllPoints.Add(study.ParamStudioProtocol.Count, new ParametricStudyPointSource(item.ID, i + 1));
                            }
                        }
                    }
                }
            }

            // The ID and the project-level fields switch only after any rebuild of "All", so the
            // fields point to the filled protocol.
            idCurrentParamTask = study.ID;
            GridSettings.ParamStudies = study.ParamStudies;
            ParamStudioGraphSettings = study.ParamStudioGraphSettings;
            ParamStudioProtocol = study.ParamStudioProtocol;
            ParamStudioProtocolFilter = study.ParamStudioProtocolFilter;
            pvdValsDefList = study.pvdValsDefList;
            // Marks the parametric protocol as changed, then notifies listeners that the selected
            // study changed.
            Dirty |= DirtyFlags.ParamProtocol;
            RaiseNotify(this, NotifyCodes.StudySelectedIndexChanged, null);
        }

        public nmParametricTask SetCurrentParametricStudy(uint id)
        {
            // The lookup logs when the ID is missing. A null result is passed on unchanged, which
            // leaves the current study as it was, and null is returned.
            nmParametricTask pst = GetParametricStudy(id);

            SetCurrentParametricStudy(pst);
            return pst;
        }


        /// <summary>
        /// A study that has the same name, ignoring case, is reused: its protocol is emptied, its
        /// other settings are kept and its ID is kept. Otherwise a new study with a fresh ID is
        /// created. Any exception is logged, and the method returns null.
        /// </summary>
        public nmParametricTask AddEmptyParametricStudy(string name)
        {
            try
            {
                // проверка на перезапись
                for (int i = 0; i < ParamStudioTasks.Count; i++)
                {
                    if (name.Equals(ParamStudioTasks[i].Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        nmParametricTask retDel = ParamStudioTasks[i];
                        retDel.ParamStudioProtocol.Clear();
                        return retDel;
                    }
                }

                //создание новой
                return AddNewParametricStudy(name, null, null);
            }
            catch (Exception exp)
            {
                AddToLog("mniRecalcPoint_Click - " + exp.Message + "\r\n" + exp.StackTrace, false);
                return null;
            }
        }



        /// <summary>
        /// В модуле исполнения моделей любая инициализация по умолчанию - рискованное предприятие.
        /// 
        /// Задание на пересчет "По новому".
        /// 
        /// Сам идентификатор не столь важен, важно его не допустить к появлению при неаккуратном использовании как AddEmptyParametricStudy c name по умолчанию, например.
        /// </summary>
        public nmParametricTask AddEmptyParametricStudy_Recalc()
        {
            // Creates the study with its fixed ID without checking whether one exists.
            // GetParametricStudy_Recalc does that check first.
            nmParametricTask study = AddNewParametricStudy("Recalculation", null, null, nmProjInfoCls.IdParamStudioRecalculation);
            return study;
        }

        /// <summary>
        /// Задание на выборочный расчет (точки, указанные в списке для выборочного расчета у всех остальных заданий).
        /// </summary>
        public nmParametricTask AddEmptyParametricStudy_Selective()
        {
            // Fixed ID; AddNewParametricStudy places it right after the default study.
            nmParametricTask study = AddNewParametricStudy("Selective calculation", null, null, nmProjInfoCls.IdParamStudioSelective);
            return study;
        }

        /// <summary>
        /// Задание для сбора всех остальных в главный протокол.
        /// </summary>
        public nmParametricTask AddEmptyParametricStudy_AllPoints()
        {
            // Fixed ID; AddNewParametricStudy appends it at the end, and later ordinary studies
            // are inserted before it.
            nmParametricTask study = AddNewParametricStudy("All", null, null, nmProjInfoCls.IdParamStudioAllPoints);
            return study;
        }

        /// <summary>
        /// Отлавливает параметрическое задание, отвечающее за пересчет "По новому".
        /// </summary>
        public nmParametricTask GetParametricStudy_Recalc(bool createIfNotFound = true)
        {
            // The lookup uses assert=false, so a missing study is not logged before it is created.
            var study = GetParametricStudy(nmProjInfoCls.IdParamStudioRecalculation, false);
            if (study == null && createIfNotFound)
            {
                study = AddEmptyParametricStudy_Recalc();
            }
            return study;
        }

        public nmParametricTask GetParametricStudy_Selective(bool createIfNotFound = true)
        {
            // Same pattern as the recalculation getter, keyed by the selective ID.
            var study = GetParametricStudy(nmProjInfoCls.IdParamStudioSelective, false);
            if (study == null && createIfNotFound)
            {
                study = AddEmptyParametricStudy_Selective();
            }
            return study;
        }

        public nmParametricTask GetParametricStudy_AllPoints(bool createIfNotFound = true)
        {
            // Same pattern, keyed by the all-points ID.
            var study = GetParametricStudy(nmProjInfoCls.IdParamStudioAllPoints, false);
            if (study == null && createIfNotFound)
            {
                study = AddEmptyParametricStudy_AllPoints();
            }
            return study;
        }

        /// <summary>
        /// Отлавливает параметрическое задание по умолчанию.
        /// </summary>
        public nmParametricTask GetParametricStudy_Default(bool createIfNotFound = true)
        {
            // Same pattern, keyed by the default ID; creation goes through
            // AddParametricStudy_Default, which also sets the project fields.
            var study = GetParametricStudy(nmProjInfoCls.IdParamStudio, false);
            if (study == null && createIfNotFound)
            {
                study = AddParametricStudy_Default();
            }
            return study;
        }

        /// <summary>
        /// Ordinary study IDs are offset by IdParamStudioTaskBase.
        /// ForceSynchronizeParametricProtocols uses the same threshold to tell parametric points in
        /// CalcProtocol.
        /// </summary>
        public uint IdNewForParametricStudy()
        {
            return nmProjInfoCls.IdParamStudioTaskBase + IdNew();
        }

        /// <summary>
        /// Builds a study from a copy of the shared task, gives it fresh or inherited settings, and
        /// then inserts it at a position set by its kind. It marks the protocol dirty and returns
        /// the study.
        /// </summary>
        public nmParametricTask AddNewParametricStudy(string name, nmProtocolPointCln baseProtocol = null, List<PrmValueDef[]> valsDefs = null, uint predefinedID = 0)
        {
            nmParametricTask study = new nmParametricTask();

            study.Name = name;
            // A predefinedID of 0 means no preset ID, so a new one is generated.
            study.ID = (predefinedID != 0) ? predefinedID : IdNewForParametricStudy();
            study.Task = SharedSynchronizedTask.CreateCopy(false);

            // Every input parameter of the copied task becomes Dependent, whatever its type is in
            // the shared task.
            foreach (nmInTaskParamInfo inparam in study.Task.InParams)
            {
                //делаем все доступные чужие параметры зависимыми (можно было сделать произвольный тип, но предполагается, что если у нас ВПЗ и вернулись мы из ВПЗ, то там только зависимый тип. А если вернулись мы в наши ВМ и запускаем доступный по ВМА - FakeParam.FreeParam - то в любом случае нас ведь вернули в ВПЗ и поэтому, когда мы вышли на слой ВПЗ, а мы из другого созданного ВПЗ, то в нем должны быть зависимы мои доступные чужие параметры
                inparam.Type = nmInTaskParamType.Dependent;
            }

            // With no base protocol, the grid settings, protocol and filter are all new. Graph
            // settings are always a copy of the project defaults.
            if (baseProtocol == null)
            {
                study.ParamStudies = new nmGridProtocolStoredSettings();
                study.ParamStudioGraphSettings = Default.Project.ParamStudioGraphSettings.GetCopy();
                study.ParamStudioProtocol = new nmProtocolPointCln();
                study.ParamStudioProtocolFilter = new nmFilter();
            }
            else
            {
                // With a base protocol, the grid settings and filter are copied from the current
                // project-level fields, that is, from the current study. The protocol object
                // passed in is used as it is and stays shared with the caller.
                study.ParamStudies = GridSettings.ParamStudies.CreateCopy();
                study.ParamStudioGraphSettings = Default.Project.ParamStudioGraphSettings.GetCopy();
                study.ParamStudioProtocol = baseProtocol;
                //Внимание: когда задание расчета, например, "По новому" или "Selective calculation" поставит здесь (например в момент объявления какого-либо ВПЗ)
                //фильтр, то надо понять - переносить его как он есть или обнулять. Надо подумать: использовать фильтр или брать ParamStudies - т.е. все, что есть в
                //Протоколе. В настоящий момент результат изучения: ParamStudies добавляется согласно фильтру и ничего кроме того, что нет в фильтре не выведено:
                study.ParamStudioProtocolFilter = ParamStudioProtocolFilter.CreateCopy();
            }

            // The value definitions are stored by reference and may be null.
            study.pvdValsDefList = valsDefs;

            int index_Default;
            int index_Recalc;
            int index_Selective;
            int index_AllPoints;

            // -1 marks a reserved study that is absent. The scan below records the list position
            // of each reserved study that is present.
            index_Default = index_Recalc = index_Selective = index_AllPoints = -1;

            for (int i = 0; i < ParamStudioTasks.Count; i++)
            {
                switch (ParamStudioTasks[i].ID)
                {
                    case (uint)(IdParamStudio):
                        index_Default = i;
                        break;
                    case (uint)(IdParamStudioRecalculation):
                        index_Recalc = i;
                        break;
                    case (uint)(IdParamStudioSelective):
                        index_Selective = i;
                        break;
                    case (uint)(IdParamStudioAllPoints):
                        index_AllPoints = i;
                        break;
                }
            }

            // toIdx -1 means the study is appended at the end of the list.
            var toIdx = -1;


            switch (study.ID)
            {
                // The default study goes first. It is inserted at 0 when the list is not empty,
                // and appended (also index 0) when the list is empty. If a default already exists,
                // an assert is logged and the new study is appended.
                case (uint)(IdParamStudio):
                    if (index_Default >= 0) AddToLogAssertIf("AddNewParametricStudy. Задание по умолчанию уже есть на позиции: " + index_Default.ToString(), true);
                    else if (ParamStudioTasks.Count != 0) toIdx = 0;
                    break;
                // Recalculation goes right after Selective, or after Default if there is no
                // Selective. Example: [Default, Selective, X] gives toIdx 2 and [Default,
                // Selective, Recalculation, X]. If the anchor is last, the study is appended. If
                // neither anchor exists, it goes to position 0.
                case (uint)(IdParamStudioRecalculation):
                    if (index_Recalc >= 0) AddToLogAssertIf("AddNewParametricStudy. Задание на пересчет точки уже есть на позиции: " + index_Recalc.ToString(), true);
                    else
                    {
                        if (index_Selective < 0) index_Selective = index_Default;
                        if (index_Selective >= 0 && index_Selective != ParamStudioTasks.Count - 1) toIdx = index_Selective + 1;
                        else if (index_Selective < 0 && ParamStudioTasks.Count > 0) toIdx = 0;
                    }
                    break;
                // Selective goes right after Default: [Default, X] gives toIdx 1. If Default is
                // last it is appended, and without Default it goes first.
                case (uint)(IdParamStudioSelective):
                    if (index_Selective >= 0) AddToLogAssertIf("AddNewParametricStudy. Задание на выборочный расчет уже есть на позиции: " + index_Selective.ToString(), true);
                    else if (index_Default >= 0 && index_Default != ParamStudioTasks.Count - 1) toIdx = index_Default + 1;
                    else if (index_Default < 0 && ParamStudioTasks.Count > 0) toIdx = 0;
                    break;
                // "All" is always appended, which makes it last at the moment it is created.
                case (uint)(IdParamStudioAllPoints):
                    if (index_AllPoints >= 0) AddToLogAssertIf("AddNewParametricStudy. Обобщающее задание уже есть на позиции: " + index_AllPoints.ToString(), true);
                    break;
                default:
                    // Ordinary studies are inserted in front of "All" so that "All" stays last.
                    // Example: [Default, Selective, All] gives toIdx 2. When "All" is at position
                    // 0 or absent, the study is appended.
                    if (ParamStudioTasks.Count > 0 && index_AllPoints > 0) toIdx = index_AllPoints;
                    break;
            }

            if (toIdx == -1)
            {
                ParamStudioTasks.Add(study);
            }
            else
            {
                ParamStudioTasks.Insert(toIdx, study);
            }

            Dirty |= DirtyFlags.ParamProtocol;

            return study;
        }


        /// <summary>
        /// Returns -1 when the chain from m reaches loopElem, 1 when it reaches a loop-back anchor
        /// or a model already in loopModels, and 0 otherwise. m is recorded in loopModels for 1 and
        /// in notLoopModels for both -1 and 0. A cached model in notLoopModels therefore answers 0
        /// later. force skips the cache, so the anchors, which are preloaded into loopModels, are
        /// still walked.
        /// </summary>
        private int CheckModelLoopbackTranferChains(nmModelInfo loopElem, nmModelInfo m, Dictionary<uint, nmModelInfo> loopBackAncorModels, Dictionary<uint, nmModelInfo> loopModels, Dictionary<uint, nmModelInfo> notLoopModels, bool force = false)
        {
            // Reaching the loop element itself ends this branch with -1.
            if (m == loopElem)
            {
                if (!notLoopModels.ContainsKey(m.ID))
                {
                    notLoopModels.Add(m.ID, m);
                }
                return -1;
            }

            // Cached answers stop repeated walks and also stop endless recursion on models already
            // visited.
            if (!force)
            {
                if (loopModels.ContainsKey(m.ID))
                {
                    return 1;
                }

                if (notLoopModels.ContainsKey(m.ID))
                {
                    return 0;
                }
            }
            // Walks m's input files. A transfer file leads straight to its source model.
            foreach (nmDataFileInfo df in m.InFiles)
            {
                if (df.nmdfiTransferFile != null)
                {
                    nmModelInfo other = IdToModel(df.nmdfiTransferFile.ID);

                    // The recursion runs without force. -1 from a source ends m's walk with -1 at
                    // once, and 1 makes m a loop model. 0 moves on to the next file.
                    int res = CheckModelLoopbackTranferChains(loopElem, other, loopBackAncorModels, loopModels, notLoopModels);
                    if (res != -1)
                    {
                        if (res == 1)
                        {
                            if (!loopModels.ContainsKey(m.ID))
                            {
                                loopModels.Add(m.ID, m);
                            }
                            return 1;
                        }
                    }
                    else
                    {
                        if (!notLoopModels.ContainsKey(m.ID))
                        {
                            notLoopModels.Add(m.ID, m);
                        }
                        return -1;
                    }
                }
                else
                {
                    // Each Transfer parameter of a plain file is followed back through
                    // getTransferSource. The walk stops when there is no source or when it reaches
                    // a parameter that is not a transfer.
                    foreach (nmFileParamInfo p in df.Params)
                    {
                        if (nmFileParamType.Transfer == p.Type)
                        {
                            uint prevId = p.RefID;
                            while (true)
                            {
                                object o = getTransferSource(prevId);

                                if (o == null)
                                {
                                    break;
                                }

                                // The source may be a file parameter or an array. Any other kind
                                // gives ID 0.
                                uint id = o is nmFileParamInfo ? ((nmFileParamInfo)o).ID : o is nmArrayInfo ? ((nmArrayInfo)o).ID : 0;

                                nmModelInfo other = IdToModel(id);
                                // A parameter chain that ends in the loop element gives -1, just
                                // as a transfer file does.
                                if (other == loopElem)
                                {
                                    if (!notLoopModels.ContainsKey(m.ID))
                                    {
                                        notLoopModels.Add(m.ID, m);
                                    }
                                    return -1;
                                }

                                // A concrete (non-transfer) source parameter ends the chain. If
                                // its model is an anchor, m is a loop model. Otherwise the walk
                                // recurses into that model.
                                if (o is nmFileParamInfo && ((nmFileParamInfo)o).Type != nmFileParamType.Transfer)
                                {
                                    if (loopBackAncorModels.ContainsKey(other.ID))
                                    {
                                        if (!loopModels.ContainsKey(m.ID))
                                        {
                                            loopModels.Add(m.ID, m);
                                        }

                                        return 1;
                                    }
                                    {
                                        int res = CheckModelLoopbackTranferChains(loopElem, other, loopBackAncorModels, loopModels, notLoopModels);
                                        if (res != -1)
                                        {
                                            if (res == 1)
                                            {
                                                if (!loopModels.ContainsKey(m.ID))
                                                {
                                                    loopModels.Add(m.ID, m);
                                                }
                                                return 1;
                                            }
                                            else
                                            {
                                                // A 0 from the source model stops following this
                                                // parameter, and the walk goes on with the next one.
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            if (!notLoopModels.ContainsKey(m.ID))
                                            {
                                                notLoopModels.Add(m.ID, m);
                                            }
                                            return -1;
                                        }
                                    }
                                }
                                else
                                {
                                    // The source is itself a transfer, so the walk steps to its
                                    // RefID. An array source gives 0 here, which is passed to
                                    // getTransferSource on the next round.
                                    prevId = o is nmFileParamInfo ? ((nmFileParamInfo)o).RefID : 0;
                                }
                            }
                        }
                    }
                }
            }

            // No chain of m reached the loop or an anchor, so m is cached as not part of the loop.
            notLoopModels.Add(m.ID, m);
            return 0;
        }

        // Костыльная функция.
        public void PATCH_SynchronizeLoop()
        {
            // Only the first model flagged isLoop is repaired.
            nmModelInfo mLoop = null;
            foreach (nmModelInfo m in Models)
            {
                if (m.isLoop)
                {
                    mLoop = m;
                    break;
                }
            }

            if (mLoop == null)
            {
                return;
            }

            // Карта для LoopBackTransferParams и InFiles[0].Params
            var mapPrms = new Dictionary<uint, nmFileParamInfo>();            
            // The first input file of the loop holds the parameters that receive loop-back
            // transfers.
            var f0 = mLoop.InFiles[0];
            //Удаляем лишние параметры из InFiles[0].Params и составляем карту (дубликаты не выкидываем, а сообщаем и оставляем 2ой)
            for (int i = f0.Params.Count - 1; i > 0; i--)//только >0 - до этого условия не доходим (прочитал и дождался удаления вручную)
            {
                var prm = f0.Params[i];
                // A parameter is kept only if it is a Transfer with a nonzero RefID, has a
                // LoopBackTransferParams entry, and its RefID resolves through IdToModel.
                if(prm.Type != nmFileParamType.Transfer || prm.RefID == 0)
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В InFiles[0].Params обнаружен не-трансфер параметр (ID: {prm.ID}). Он будет удален.");
                    f0.Params.RemoveAt(i);
                    continue;
                }
                if (!mLoop.LoopBackTransferParams.ContainsKey(prm.ID))
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В InFiles[0].Params параметр (ID: {prm.ID}) не имеет отображения в LoopBackTransferParams. Он будет удален.");
                    f0.Params.RemoveAt(i);
                    continue;
                }
                if(IdToModel(prm.RefID) == null)
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В InFiles[0].Params параметр (ID: {prm.ID}) ссылается на параметр (RefID: {prm.RefID}), который не принадлежит ни одной из моделей проекта. Он будет удален.");
                    f0.Params.RemoveAt(i);
                    continue;
                }
                mapPrms.Add(prm.ID, prm);
            }

            // Фиксации
            var deletedKeys = new List<uint>();
            // Deletions and relinks are only collected during the foreach and applied after it,
            // because changing a Dictionary while enumerating it throws InvalidOperationException.
            var reLink = new List<uint>();
            // Сначала пишем заметки, а только потом фиксируем заметки изменениями - важны симметричные оповещения. (Пробежки в foreach в цикле while, когда уже нет ложных значений, так и так зависнут.)
            foreach (var kvp in mLoop.LoopBackTransferParams)
            {
                var key = kvp.Key;
                var value = kvp.Value;
                //Чистим LoopBackTransferParams
                if (!mapPrms.ContainsKey(key))
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В LoopBackTransferParams параметр (ID: {key}) не имеет отображения в InFiles[0].Params. Он будет удален.");
                    deletedKeys.Add(key);
                    continue;
                }
                // The value is the linked source. If it no longer resolves, the entry is kept but
                // detached by setting it to 0.
                if (IdToModel(value) == null)
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В LoopBackTransferParams параметр (ID: {key}) ссылается на параметр (RefID: {value}), который не принадлежит ни одной из моделей проекта. Приемник будет отсоединен.");
                    reLink.Add(key);
                    continue;
                }
            }
            foreach (var key in deletedKeys)
            {
                mLoop.LoopBackTransferParams.Remove(key);
            }
            foreach (var key in reLink)
            {
                // A value of 0 marks a detached receiver, which AppendLoopBackAncorModels and
                // IsForbiddenForOldLoopback skip.
                mLoop.LoopBackTransferParams[key] = 0;
            }


            // Карта для LoopBackTransferFiles и InFiles
            var mapFiles = new Dictionary<uint, nmDataFileInfo>();
            //Удаляем лишние файлы из InFiles и составляем карту (дубликаты не выкидываем, а сообщаем и оставляем 2ой)
            for (int i = mLoop.InFiles.Count - 1; i > 0; i--)//только >0 - до этого условия не доходим (прочитал и дождался удаления вручную)
            {
                var file = mLoop.InFiles[i];
                // A file is kept only if it is a transfer file, has a LoopBackTransferFiles entry,
                // and its source file's ID resolves through IdToModel.
                if (file.nmdfiTransferFile == null)
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В InFiles обнаружен не-трансфер файл (ID: {file.ID}). Он будет удален.");
                    mLoop.InFiles.RemoveAt(i);
                    continue;
                }
                if (!mLoop.LoopBackTransferFiles.ContainsKey(file.ID))
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В InFiles файл (ID: {file.ID}) не имеет отображения в LoopBackTransferFiles. Он будет удален.");
                    mLoop.InFiles.RemoveAt(i);
                    continue;
                }
                if (IdToModel(file.nmdfiTransferFile.ID) == null)
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В mLoop.InFiles параметр (ID: {file.ID}) ссылается на файл (RefID: {file.nmdfiTransferFile.ID}), который не принадлежит ни одной из моделей проекта. Он будет удален.");
                    mLoop.InFiles.RemoveAt(i);
                    continue;
                }
                mapFiles.Add(file.ID, file);
            }

            // Фиксации
            var deletedFilesKeys = new List<uint>();
            var reLinkFiles = new List<uint>();
            // Сначала пишем заметки, а только потом фиксируем заметки изменениями - важны симметричные оповещения. (Пробежки в foreach в цикле while, когда уже нет ложных значений, так и так зависнут.)
            foreach (var kvp in mLoop.LoopBackTransferFiles)
            {
                var key = kvp.Key;
                var value = kvp.Value;
                //Чистим LoopBackTransferFiles
                if (!mapFiles.ContainsKey(key))
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В LoopBackTransferFiles файл (ID: {key}) не имеет отображения в InFiles. Он будет удален.");
                    deletedFilesKeys.Add(key);
                    continue;
                }
                if (IdToModel(value) == null)
                {
                    AddToLogAssert($"PATCH_SynchronizeLoop. В LoopBackTransferFiles файл (ID: {key}) ссылается на файл (RefID: {value}), который не принадлежит ни одной из моделей проекта. Приемник будет отсоединен.");
                    reLinkFiles.Add(key);
                    continue;
                }
            }
            foreach (var key in deletedFilesKeys)
            {
                mLoop.LoopBackTransferFiles.Remove(key);
            }
            foreach (var key in reLinkFiles)
            {
                mLoop.LoopBackTransferFiles[key] = 0;
            }
        }
        
        /// <summary>
        /// Works on the current instance of the loop element taken from Models by ID. The anchors
        /// are the models that own the loop-back sources in both maps. Without anchors the result
        /// is an empty dictionary, and LoopModels is not touched here.
        /// </summary>
        private Dictionary<uint, nmModelInfo> CollectLoopModelsInternal(nmModelInfo loopElem)
        {
            //Актуализация (на случай других процессоров)
            loopElem = this.Models[loopElem.ID];
            var loopModelsAcc = new Dictionary<uint, nmModelInfo>();

            Dictionary<uint, nmModelInfo> loopModels = new Dictionary<uint, nmModelInfo>();
            Dictionary<uint, nmModelInfo> notLoopModels = new Dictionary<uint, nmModelInfo>();
            Dictionary<uint, nmModelInfo> loopBackAncorModels = new Dictionary<uint, nmModelInfo>();
            
            AppendLoopBackAncorModels(loopBackAncorModels, loopElem.LoopBackTransferParams);
            AppendLoopBackAncorModels(loopBackAncorModels, loopElem.LoopBackTransferFiles);

            if (loopBackAncorModels.Count == 0)
            {
                return loopModelsAcc;
            }

            // The anchors count as loop models from the start. The walks below look for the models
            // between them and the loop's inputs.
            foreach (KeyValuePair<uint, nmModelInfo> kvp in loopBackAncorModels)
            {
                loopModels.Add(kvp.Key, kvp.Value);
            }

            foreach (KeyValuePair<uint, nmModelInfo> kvp in loopBackAncorModels)
            {
                // force makes each anchor walk its own sources even though it is already cached in
                // loopModels.
                CheckModelLoopbackTranferChains(loopElem, kvp.Value, loopBackAncorModels, loopModels, notLoopModels, true);
            }

            // The sources of the loop's own transfer parameters in its first input file are
            // walked. Those whose chain reaches an anchor join the loop.
            foreach (nmFileParamInfo p in loopElem.InFiles[0].Params)
            {
                if (nmFileParamType.Transfer == p.Type)
                {
                    CheckModelLoopbackTranferChains(loopElem, IdToModel(p.RefID), loopBackAncorModels, loopModels, notLoopModels);
                }
            }

            // The sources of the loop's transfer input files are walked the same way.
            foreach (nmDataFileInfo ii in loopElem.InFiles)
            {
                if (ii.nmdfiTransferFile != null)
                {
                    CheckModelLoopbackTranferChains(loopElem, IdToModel(ii.nmdfiTransferFile.ID), loopBackAncorModels, loopModels, notLoopModels);
                }
            }

            // A new set replaces LoopModels before sorting. SortModels reads and locks LoopModels
            // of loop models in the dictionary.
            loopElem.LoopModels = new HashSet<uint>(loopModels.Keys);

            return SortModels(loopModels);
        }


        /// <summary>
        /// Собирает модели, входящие в цикл, в порядке расчета.
        /// </summary>
        public Dictionary<uint, nmModelInfo> CollectLoopModels(nmModelInfo loopElem)
        {
            // Serializes collection across callers. LoopModels is then locked while it is
            // refilled, because SortModels locks the same set while enumerating it.
            lock (lockObject_CollectLoopModels)
            {
                var loopModels = CollectLoopModelsInternal(loopElem);

                //Актуализация в любом случае - для протоколов далее.
                lock (loopElem.LoopModels)
                {
                    // The set is refilled from the sorted result's keys, so it holds exactly the
                    // IDs that are returned.
                    loopElem.LoopModels.Clear();
                    foreach (var itm in loopModels)
                    {
                        loopElem.LoopModels.Add(itm.Key);
                    }
                }
                return loopModels;
            }
        }

        /// <summary>
        /// Builds the calculation order level by level with NextModelLevelCln, starting from an
        /// empty collection. Only models in the dictionary are kept, and within each level loop
        /// models come before the others. One loop is then moved so that its members come right
        /// before it.
        /// </summary>
        public Dictionary<uint, nmModelInfo> SortModels(Dictionary<uint, nmModelInfo> models)
        {
            // Будем считать, что их хранить в массиве все-таки лучше, хотя могло бы быть с списках.

            List<nmModelInfo> modelsInOrder = new List<nmModelInfo>();
            nmModelInfoCln cln = new nmModelInfoCln();

            while (true)
            {
                nmModelInfoCln nextModelsCln = nmProjInfoCls.NextModelLevelCln(this, cln);

                if (nextModelsCln != null && nextModelsCln.Count > 0)
                {

                    foreach (nmModelInfo itm in nextModelsCln)
                    {
                        if (models.ContainsKey(itm.ID))
                        {
                            if (nmModelTypeGuides.Loop == itm.ModelTypeGuid)
                            {
                                modelsInOrder.Add(itm);
                            }
                        }
                    }
                    foreach (nmModelInfo itm in nextModelsCln)
                    {
                        if (models.ContainsKey(itm.ID))
                        {
                            if (nmModelTypeGuides.Loop != itm.ModelTypeGuid)
                            {
                                modelsInOrder.Add(itm);
                            }
                        }
                    }

                    cln.AddRange(nextModelsCln);
                    // The accumulated collection growing past the project's model count means
                    // levels keep repeating. The walk stops with what it has, which prevents an
                    // endless loop.
                    if (cln.Count > Models.Count)
                    {
                        AddToLog("ERROR! SortLoopModels: cln.Count > Models.Count", false);
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            Dictionary<uint, nmModelInfo> result = new Dictionary<uint, nmModelInfo>();

            // Scans from the end to find the last loop model in the order; only that loop is
            // regrouped. Otherwise the plain level order is returned. The result is: models placed
            // before the loop's first member, then its LoopModels in set order, then the loop
            // itself, then the rest.
            for (int i = modelsInOrder.Count - 1; i >= 0; i--)
            {
                nmModelInfo itm = modelsInOrder[i];
                if (itm.isLoop)
                {
                    List<nmModelInfo> notInLoop1 = new List<nmModelInfo>();
                    List<nmModelInfo> notInLoop2 = new List<nmModelInfo>();

                    bool inLoop = false;
                    for (int j = 0; j < modelsInOrder.Count; j++)
                    {
                        nmModelInfo itm2 = modelsInOrder[j];
                        // inLoop turns true at the first member or the loop itself and stays true.
                        // Non-members before that point go to notInLoop1, and those after it go to
                        // notInLoop2.
                        if (itm.LoopModels.Contains(itm2.ID) || itm.ID == itm2.ID)
                        {
                            inLoop = true;
                        }
                        else
                        {
                            if (inLoop)
                            {
                                notInLoop2.Add(itm2);
                            }
                            else
                            {
                                notInLoop1.Add(itm2);
                            }
                        }
                    }

                    foreach (nmModelInfo itmNil1 in notInLoop1)
                    {
                        result.Add(itmNil1.ID, itmNil1);
                    }

                    lock (itm.LoopModels)
                    {
                        foreach (uint id in itm.LoopModels)
                        {
                            // Members are taken from Models by ID, so they may include models that
                            // are not in the dictionary that was sorted.
                            nmModelInfo itmm = Models[id];
                            result.Add(itmm.ID, itmm);
                        }
                    }

                    result.Add(itm.ID, itm);

                    foreach (nmModelInfo itmNil2 in notInLoop2)
                    {
                        result.Add(itmNil2.ID, itmNil2);
                    }

                    return result;
                }
            }

            foreach (nmModelInfo itm in modelsInOrder)
            {
                result.Add(itm.ID, itm);
            }

            return result;
        }
        
        /// <summary>
        /// Converts a collection into a dictionary keyed by ID. Zero or one model is returned
        /// unsorted.
        /// </summary>
        public Dictionary<uint, nmModelInfo> SortModels(nmModelInfoCln models)
        {
            var clnModelsD = new Dictionary<uint, nmModelInfo>();
            foreach (var mdl in models)
            {
                clnModelsD.Add(mdl.ID, mdl);
            }
            return clnModelsD.Count <= 1 ? clnModelsD : SortModels(clnModelsD);
        }
        /// <summary>
        /// Sorts every model in the project.
        /// </summary>
        public Dictionary<uint, nmModelInfo> SortModels()
        {
            return SortModels(Models);
        }

        /// <summary>
        /// Maps each active loop-back link to the model that owns its source. A value of 0 means
        /// the link is detached and is skipped. A source that no longer resolves is logged and
        /// skipped, and each anchor model is added once.
        /// </summary>
        private void AppendLoopBackAncorModels(Dictionary<uint, nmModelInfo> loopBackAncorModels, Dictionary<uint, uint> loopBackTransfers)
        {
            foreach (KeyValuePair<uint, uint> kvp in loopBackTransfers)
            {
                uint modelID = kvp.Value;
                if (modelID != 0)
                {
                    nmModelInfo ii = IdToModel(modelID);
                    if (ii == null)
                    {
                        AddToLogAssert($"AppendLoopBackAncorModels. В списке loopBackTransfers остался ID от модели, которой больше нет в проекте (ID: {modelID}). Будет подчищено принудительно.");
                        continue;
                    }
                    if (!loopBackAncorModels.ContainsKey(ii.ID))
                    {
                        loopBackAncorModels.Add(ii.ID, ii);
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает индекс для нового цикла: на единицу больше наибольшего индекса остальных циклов проекта.
        /// </summary>
        public int NewLoopIndex(nmModelInfo loopElem)
        {
            // Port serves as the loop index. Example: other loops with Port 1 and 3 give 4, and no
            // other loops give 1. loopElem itself is left out, so renumbering a loop ignores its
            // own current port.
            int newIndex = 1;
            foreach (nmModelInfo m in Models)
            {
                if (m.ModelTypeGuid == nmModelTypeGuides.Loop)
                {
                    if (loopElem != m && m.Port >= newIndex)
                    {
                        newIndex = m.Port + 1;
                    }
                }
            }
            return newIndex;
        }


        /// <summary>
        /// True if idSearch is the parameter itself or, for a Transfer, anywhere upstream of the
        /// element its RefID resolves to through IdToModel.
        /// </summary>
        private bool FindInParents(uint idSearch, nmFileParamInfo p)
        {
            if (p.ID == idSearch)
            {
                return true;
            }
            if (p.Type != nmFileParamType.Transfer)
            {
                return false;
            }
            return FindInParents(idSearch, IdToModel(p.RefID));
        }

        /// <summary>
        /// True if idSearch is the file, lies upstream of its transfer source, or matches or lies
        /// upstream of any of its parameters.
        /// </summary>
        private bool FindInParents(uint idSearch, nmDataFileInfo f)
        {
            if (f.ID == idSearch)
            {
                return true;
            }
            if (f.nmdfiTransferFile != null)
            {
                if (FindInParents(idSearch, IdToModel(f.nmdfiTransferFile.ID)))
                {
                    return true;
                }
            }
            foreach (nmFileParamInfo itm in f.Params)
            {
                if (FindInParents(idSearch, itm))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if idSearch is the model or lies upstream of any of its input files.
        /// </summary>
        private bool FindInParents(uint idSearch, nmModelInfo m)
        {
            if (m.ID == idSearch)
            {
                return true;
            }

            foreach (nmDataFileInfo itm in m.InFiles)
            {
                if (FindInParents(idSearch, itm))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each active (nonzero) link, the ID is forbidden if it is the receiver key, the
        /// linked source, or anything upstream of that source. ElemFromID results that are not data
        /// files are treated as file parameters.
        /// </summary>
        private bool IsForbiddenForOldLoopback(uint idSearch, Dictionary<uint, uint> loopBackTransfers)
        {
            foreach (KeyValuePair<uint, uint> kvp in loopBackTransfers)
            {
                if (kvp.Value != 0)
                {
                    if (idSearch == kvp.Key)
                    {
                        return true;
                    }
                    if (idSearch == kvp.Value)
                    {
                        return true;
                    }

                    object o = ElemFromID(kvp.Value);
                    bool isParent;
                    if (o is nmDataFileInfo)
                    {
                        isParent = FindInParents(idSearch, (nmDataFileInfo)o);
                    }
                    else
                    {
                        isParent = FindInParents(idSearch, (nmFileParamInfo)o);
                    }

                    if (isParent)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An ID is forbidden if either the parameter links or the file links of the loop forbid
        /// it. The parameter links are checked first.
        /// </summary>
        private bool IsForbiddenForOldLoopback(uint idSearch, nmModelInfo loopElem)
        {
            if (IsForbiddenForOldLoopback(idSearch, loopElem.LoopBackTransferParams))
            {
                return true;
            }

            if (IsForbiddenForOldLoopback(idSearch, loopElem.LoopBackTransferFiles))
            {
                return true;
            }

            return false;
        }
    }
}
