/*
 * Pairs PLM parameters with IOSO file parameters and turns lists of these pairs into JSON and back
 * in three forms. PlmParamsToJson and PlmParamsFromJson carry only each parameter's
 * PlmInitialParameter values. ToJson and FromJson, through the private SerializationData, carry
 * full PlmParameter objects plus a map from PLM ID to IOSO file parameter ID.
 * PlmLinksSerializationData builds pairs from a PlmUniData message. Every loading method replaces
 * the list's content, and IOSO links are rebuilt by ID through nmProjInfoCls.IdToFileParam, so
 * they resolve only against the project passed in.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using nmShared;

namespace nmProjInfo
{
    /// <summary>
    /// Устанавливает связь параметров PLM и IOSO.
    /// </summary>
    public class PlmParamLink
    {
        /// <summary>
        /// Ссылка на параметр PLM.
        /// </summary>
        public PlmParameter PlmParam;
        
        /// <summary>
        /// Ссылка на файловый параметр IOSO.
        /// </summary>
        public nmFileParamInfo IosoParam;

        public PlmParamLink() { }
        /// <summary>
        /// IosoParam may stay null, meaning the PLM parameter is not linked yet; the serializers
        /// skip such pairs or write a null parameter for them.
        /// </summary>
        public PlmParamLink(PlmParameter plmParam, nmFileParamInfo iosoParam = null) : this()
        {
            PlmParam = plmParam;
            IosoParam = iosoParam;
        }
    }

    /// <summary>
    /// Each Set and load method clears the list before refilling it, so earlier pairs and their
    /// IOSO links are dropped; the Set methods return this so they chain with the constructors.
    /// </summary>
    public class PlmParamLinkList : List<PlmParamLink>
    {
        public PlmParamLinkList() : base() { }
        public PlmParamLinkList(List<PlmInitialParameter> initialParams) : this() { SetPlmInitialParams(initialParams); }
        public PlmParamLinkList(List<PlmParameter> plmParams) : this() { SetPlmParams(plmParams); }

        /// <summary>
        /// Для передачи по IPC.
        /// </summary>
        /// <returns>Список простых структур PlmInitialParameter.</returns>
        public List<PlmInitialParameter> GetPlmInitialParams()
        {
            // Returns the same PlmInitialParameter objects the parameters hold, not copies, so
            // editing an entry changes the linked PlmParameter too.
            var ires = new List<PlmInitialParameter>();
            foreach (var lnk in this)
                ires.Add(lnk.PlmParam.InitialParameter);
            return ires;
        }
        public PlmParamLinkList SetPlmInitialParams(List<PlmInitialParameter> initialParams)
        {
            // Each value set is wrapped in a new PlmParameter that keeps a reference to it; Name,
            // ID and Key stay unset, Type stays Input, and no IOSO link is made.
            Clear();
            foreach (var y in initialParams)
                Add(new PlmParamLink(new PlmParameter(y)));
            return this;
        }

        public List<PlmParameter> GetPlmParams()
        {
            var x = new List<PlmParameter>();
            foreach (var y in this)
                x.Add(y.PlmParam);
            return x;
        }
        public PlmParamLinkList SetPlmParams(List<PlmParameter> plmParams)
        {
            Clear();
            // A null list leaves the list empty; otherwise the given PlmParameter objects are
            // linked as they are, without copying.
            if (plmParams != null)
                foreach (var y in plmParams)
                    Add(new PlmParamLink(y));
            return this;
        }

        #region PlmParams
        /// <summary>
        /// Для последующей передачи по IPC.
        /// </summary>
        public string PlmParamsToJson()
        {
            // The JSON is an array of PlmInitialParameter objects; because PlmParamsFromJson wraps
            // each one in a new PlmParameter, names, IDs, types and IOSO links do not survive a
            // round trip.
            JToken jo = JToken.FromObject(GetPlmInitialParams());
            return jo.ToString();
        }
        public PlmParamLinkList PlmParamsFromJson(string json)
        {
            var jo = JToken.Parse(json);
            var pregot_params = jo.ToObject<List<PlmInitialParameter>>();
            // The parsed array replaces the whole list through SetPlmInitialParams.
            return SetPlmInitialParams(pregot_params);
        }
        #endregion

        public string ToJson()
        {
            return new SerializationData().ToJson(this);
        }
        public void FromJson(nmProjInfoCls projInfo, string json)
        {
            // Clears first, so if parsing throws the list is left empty; passing a null projInfo
            // leaves every IOSO link null.
            Clear();
            AddRange(new SerializationData().FromJson(projInfo, json));
        }

        #region Links from/to PLM
        public string LinksToJson()
        {
            return new PlmLinksSerializationData().ToJson(this);
        }

        /// <summary>
        /// Rebuilds the list from a PlmUniData message: one pair per input and output parameter,
        /// linked where the message's Links name an IOSO parameter found in projInfo.
        /// </summary>
        public void LinksFromUniData(nmProjInfoCls projInfo, PlmUniData plmUniData)
        {
            Clear();
            AddRange(new PlmLinksSerializationData().FromUniData(projInfo, plmUniData));
        }
        #endregion

        /// <summary>
        /// Данные для сериализации и десериализации при передаче по IPC.
        /// </summary>
        private class SerializationData
        {
            /// <summary>
            /// Для формирования структуры для отправки по IPC из заданных типизированных структур:
            /// PlmParams : список ссылок на параметры с характеристиками (MinVal, MaxVal) для получения из файла Requirements.
            /// IosoParamLinks : список ID файловых параметров, с которыми надо устанавливать связь.
            /// </summary>
            public System.Collections.Generic.List<PlmParameter> PlmParams;
            /// <summary>
            /// Maps a PLM parameter ID to its IOSO file parameter ID, with entries only for linked
            /// pairs. Example: pairs (PLM 3 to IOSO 17) and (PLM 4, no link) give {3: 17}, written
            /// by Json.NET with the key as the string "3".
            /// </summary>
            public System.Collections.Generic.Dictionary<int, uint> IosoParamLinks;

            private void SetData(PlmParamLinkList list)
            {
                PlmParams = list.GetPlmParams();

                IosoParamLinks = new System.Collections.Generic.Dictionary<int, uint>();
                foreach (var p in list)
                    if (p.IosoParam != null)
                    {
                        // Two pairs with the same PLM ID keep only the later IOSO ID instead of
                        // throwing on a duplicate key.
                        if (IosoParamLinks.ContainsKey(p.PlmParam.ID)) IosoParamLinks[p.PlmParam.ID] = p.IosoParam.ID;
                        else IosoParamLinks.Add(p.PlmParam.ID, p.IosoParam.ID);
                    }
            }

            public string ToJson(PlmParamLinkList list)
            {
                SetData(list);
                // Serializes this object's public fields, PlmParams and IosoParamLinks; each
                // PlmParameter writes its Type through its private TypeName property as "Input" or
                // "Output".
                JToken jt = JToken.FromObject(this);
                return jt.ToString();
            }

            public PlmParamLinkList FromJson(nmProjInfoCls projInfo, string json)
            {
                var jt = JToken.Parse(json);
                // The JSON is read into a separate instance whose parameter list is then copied
                // into this one, dropping null entries.
                var data = jt.ToObject<SerializationData>();

                PlmParams = new System.Collections.Generic.List<PlmParameter>();
                foreach (var p in data.PlmParams)
                {
                    // A null entry is logged as an assertion together with the whole JSON and
                    // skipped, so one bad element does not abort the load.
                    if (null == p)
                        nmProjInfoCls.AddToLogAssertIf("ASSERT! PlmParamLinkList.FromJson. Не должен попадать null в массив PlmParams.\r\nJSON:\r\n" + json, true);
                    else
                        PlmParams.Add(p);
                }

                IosoParamLinks = data.IosoParamLinks;

                var pplist = new PlmParamLinkList(PlmParams);

                // Without a project every pair keeps a null IOSO link; parameters that share an ID
                // all get the link stored for that ID.
                if (projInfo != null)
                    foreach (var pp in pplist)
                    {
                        if (IosoParamLinks.ContainsKey(pp.PlmParam.ID))
                            pp.IosoParam = projInfo.IdToFileParam(IosoParamLinks[pp.PlmParam.ID]);
                    }

                return pplist;
            }
        }

    }

    /// <summary>
    /// Describes PLM-to-IOSO links as JSON records: each Link names its direction, the PLM
    /// requirement by ID and name, and the IOSO parameter by ID and name. ToJson writes the links
    /// of a PlmParamLinkList, and FromUniData goes the other way, building pairs from a PlmUniData
    /// message.
    /// </summary>
    public class PlmLinksSerializationData
    {
        /// <summary>
        /// Для формирования структуры для связей в JSON.
        /// ParameterLinks : список связей PLM и IOSO
        /// </summary>
        public class PlmRequirement
        {
            public int ID;
            public string Name;

            public PlmRequirement() { }
            public PlmRequirement(int id, string name) : this()
            {
                ID = id;
                Name = name;
            }
        }

        public class IosoParameter
        {
            public int ID;
            public string Name;

            public IosoParameter() { }
            public IosoParameter(int id, string name) : this()
            {
                ID = id;
                Name = name;
            }
        }

        public class Link
        {
            public PlmParameter.Types Type;
            public PlmRequirement Requirement;
            public IosoParameter Parameter;

            public Link() { }
            public Link(PlmParameter.Types type, PlmRequirement requirement, IosoParameter parameter) : this()
            {
                Type = type;
                Requirement = requirement;
                Parameter = parameter;
            }
            /// <summary>
            /// An ID of 0 means that side is absent: Link(Input, 5, 0, "p", "q") gets requirement
            /// (5, "p") and a null Parameter.
            /// </summary>
            public Link(PlmParameter.Types type, int idPlmReq, int idIosoParam, string namePlmReq, string nameIosoParam) : this(type, (idPlmReq == 0) ? null : new PlmRequirement(idPlmReq, namePlmReq), (idIosoParam == 0) ? null : new IosoParameter(idIosoParam, nameIosoParam)) { }

            /// <summary>
            /// These flags are kept out of the JSON and let FromUniData tell whether each side was
            /// given.
            /// </summary>
            [JsonIgnore] public bool RequirementSpecified { get { return null != Requirement; } }
            [JsonIgnore] public bool ParameterSpecified { get { return null != Parameter; } }

            /// <summary>
            /// Returns the project's file parameter only if the link names a nonzero ID, the
            /// project knows that ID, and its direction matches Type: Input needs an In parameter,
            /// Output an Out one. An Output link pointing at an In parameter gives null, which
            /// callers treat as not found.
            /// </summary>
            public nmFileParamInfo FindParameter(nmProjInfoCls proj)
            {
                if (null == Parameter || 0 == Parameter.ID) return null;
                var iosoParam = proj.IdToFileParam((uint)Parameter.ID);
                if (null == iosoParam) return null;
                switch (Type)
                {
                    case PlmParameter.Types.Input: return (nmFileParamType.In == iosoParam.Type) ? iosoParam : null;
                    case PlmParameter.Types.Output: return (nmFileParamType.Out == iosoParam.Type) ? iosoParam : null;
                    // Any other Type value is logged as an assertion and treated as not found.
                    default: nmShared.SharedLog.AddToLogAssert("LinksSerializationData.Link.FindParameter. Неизвестный тип для перечисления ParameterTypes: " + Type.ToString()); return null;
                }
            }

            public bool ParameterExists(nmProjInfoCls proj)
            {
                return null!=FindParameter(proj);
            }
        }

        public List<Link> Links = new List<Link>();

        private void SetData(PlmParamLinkList list)
        {
            Links.Clear();
            // One Link per pair, in list order; a pair without an IOSO link gets a null Parameter.
            foreach (var pair in list)
                Links.Add(new Link(pair.PlmParam.Type, (pair.PlmParam != null) ? new PlmRequirement(pair.PlmParam.ID, pair.PlmParam.Name) : null,
                    (pair.IosoParam != null) ? new IosoParameter((int)pair.IosoParam.ID, pair.IosoParam.Name) : null));
        }

        public string ToJson(PlmParamLinkList list)
        {
            SetData(list);
            JToken jt = JToken.FromObject(this);
            return jt.ToString();
        }

        /// <summary>
        /// The first element of Vals becomes the value (minimum) and, unless ValType is Single, the
        /// last element becomes the maximum. Example: Range with Vals [2, 5, 9] gives MinVal 2 and
        /// MaxVal 9. Vals must hold at least one element. Enum is logged as unsupported, then
        /// handled like Range. A NaN deviation reads back as absent.
        /// </summary>
        private static PlmParameter PlmUniToLostman(PlmUniParam pUni, PlmParameter.Types paramType)
        {
            var minVal = pUni.Vals[0];
            SharedLog.AddToLogAssertIf("Тип Enum пока не поддерживается!", PlmUniParam.ValueTypes.Enum == pUni.ValType);
            var maxVal = (PlmUniParam.ValueTypes.Single == pUni.ValType) ? pUni.Vals[0] : pUni.Vals[pUni.Vals.Length - 1];
            return new PlmParameter(new PlmInitialParameter(
                maxValue: maxVal,
                measureDesignation: null,
                measureID: null,
                negative: pUni.MinValDeviation,
                positive: pUni.MaxValDeviation,
                value: minVal))
            { Name = pUni.Name, ID = pUni.ID, Type = paramType };
        }

        public static List<PlmParameter> FromUniParams(PlmUniData plmUniData)
        {
            var plmParams = new List<PlmParameter>();
            foreach (var pIn in plmUniData.InParams) plmParams.Add(PlmUniToLostman(pIn, PlmParameter.Types.Input));
            foreach (var pOut in plmUniData.OutParams) plmParams.Add(PlmUniToLostman(pOut, PlmParameter.Types.Output));
            return plmParams;
        }

        public PlmParamLinkList FromUniData(nmProjInfoCls projInfo, PlmUniData plmUniData)
        {
            // Every message parameter gets a pair with no IOSO link yet. The dictionaries are
            // filled with Add, so an ID repeated anywhere among inputs and outputs together
            // throws.
            var resLinks = new PlmParamLinkList(FromUniParams(plmUniData));
            var reqDict = new Dictionary<int, PlmParamLink>();
            foreach (var r in resLinks) reqDict.Add(r.PlmParam.ID, r);
            var inParamDict = new Dictionary<int, PlmUniParamIn>();
            foreach (var inp in plmUniData.InParams) inParamDict.Add(inp.ID, inp);
            var outParamDict = new Dictionary<int, PlmUniParamOut>();
            foreach (var outp in plmUniData.OutParams) outParamDict.Add(outp.ID, outp);

            // Links that are null, lack a requirement, or name a requirement ID absent from the
            // message are logged and skipped.
            foreach (var l in plmUniData.Links)
            {
                if (null == l)
                {
                    nmProjInfoCls.AddToLogAssert("LinksSerializationData.FromUniData. Не должен попадать null в массив Links");
                    continue;
                }

                if (!l.RequirementSpecified)
                {
                    SharedLog.AddToLogAssert("LinksSerializationData.FromJson. Не указано требование PLM.");
                    continue;
                }

                if (!reqDict.ContainsKey(l.Requirement.ID))
                {
                    var reqName = (l.Requirement.Name == null) ? "" : l.Requirement.Name;
                    SharedLog.AddToLogAssert(string.Format("LinksSerializationData.FromJson. Требование PLM ({0}, '{1}') не найдено среди переданных требований.", l.Requirement.ID, reqName));
                    continue;
                }

                var xr = reqDict[l.Requirement.ID];
                // The direction comes from whether the ID is among the inputs or the outputs,
                // overriding the Type read from JSON, so FindParameter checks the right IOSO
                // direction.
                if (inParamDict.ContainsKey(l.Requirement.ID)) l.Type = PlmParameter.Types.Input;
                else
                    if (outParamDict.ContainsKey(l.Requirement.ID)) l.Type = PlmParameter.Types.Output;
                else
                    SharedLog.AddToLogAssert(string.Format("Не найдена характеристика PLM для объявленной связи '{0}' (ID: {1}). Проверьте ID в links!", l.Requirement.Name, l.Requirement.ID));

                // If several links name the same requirement, the last one wins. When no matching
                // IOSO parameter is found, the pair stays unlinked and only a log message is
                // written.
                xr.IosoParam = l.FindParameter(projInfo);
                if (null == xr.IosoParam)
                {
                    if (l.ParameterSpecified)
                    {
                        var pName = (l.Parameter.Name == null) ? "" : l.Parameter.Name;
                        SharedLog.AddToLog(string.Format("LinksSerializationData.FromJson. Параметр IOSO ({0}, '{1}') для связи не найден в текущем проекте. Надо заново выбирать в GUI.", l.Parameter.ID, pName));
                    }
                    else
                    {
                        SharedLog.AddToLog("LinksSerializationData.FromJson. Параметр IOSO для связи не описан. Надо выбирать в GUI.");
                    }
                }
            }
            return resLinks;
        }
    }
}
