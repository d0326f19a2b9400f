/*
 * Defines the JSON message shapes exchanged with a PLM side. PlmUniData brings a sender, input and
 * output parameters, files and links, and PlmUniDataRet carries back per-ID values, files and
 * links. PlmUniData.Load parses a message and, after logging, returns null on any failure.
 * Parameter value types travel as strings through ValTypeName.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace nmProjInfo
{
    public class PlmUniParamDef
    {
        public int ID;
        public string Name;
        public PlmUniParamDef() { }
        public PlmUniParamDef(int id, string name) : this() { ID = id; Name = name; }
    }
    /// <summary>
    /// Base for input and output parameters; the two subclasses add nothing and mark direction only
    /// by the list they are in.
    /// </summary>
    public class PlmUniParam : PlmUniParamDef
    {
        public enum ValueTypes
        {
            Single,
            Range,
            Enum
        }

        [JsonIgnore]
        public ValueTypes ValType;

        /// <summary>
        /// Private, but Json.NET uses it through JsonProperty; any string other than "Enum" or
        /// "Range", compared case-insensitively, reads as Single.
        /// </summary>
        [JsonProperty("ValType")]
        private string ValTypeName { set { ValType = ValTypeFromString(value); } get { return ValTypeToString(ValType); } }

        /// <summary>
        /// PlmLinksSerializationData takes the first element as the value and, unless ValType is
        /// Single, the last element as the maximum.
        /// </summary>
        public double[] Vals = new double[0];
        /// <summary>
        /// NaN means the deviation is not given.
        /// </summary>
        public double MinValDeviation = double.NaN;
        public double MaxValDeviation = double.NaN;

        public PlmUniParam() : base() { }
        public PlmUniParam(int id, string name, ValueTypes valType, double[] vals, double minValDeviation, double maxValDeviation) : base(id, name)
        {
            ValType = valType;
            Vals = vals;
            MinValDeviation = minValDeviation;
            MaxValDeviation = maxValDeviation;
        }

        public static ValueTypes ValTypeFromString(string s)
        {
            if (s.Equals("Enum", StringComparison.InvariantCultureIgnoreCase)) return ValueTypes.Enum;
            else if (s.Equals("Range", StringComparison.InvariantCultureIgnoreCase)) return ValueTypes.Range;
            else return ValueTypes.Single;
        }

        public static string ValTypeToString(ValueTypes t)
        {
            if (ValueTypes.Enum == t) return "Enum";
            else if (ValueTypes.Range == t) return "Range";
            else return "Single";
        }
    }

    public class PlmUniParamIn : PlmUniParam
    {
        public PlmUniParamIn() : base() { }
        public PlmUniParamIn(int id, string name, ValueTypes valType, double[] vals, double minValDeviation, double maxValDeviation) : base(id, name, valType, vals, minValDeviation, maxValDeviation) { }
    }

    public class PlmUniParamOut : PlmUniParam
    {
        public PlmUniParamOut() : base() { }
        public PlmUniParamOut(int id, string name, ValueTypes valType, double[] vals, double minValDeviation, double maxValDeviation) : base(id, name, valType, vals, minValDeviation, maxValDeviation) { }
    }

    public class PlmUniFile
    {
        public object Model; // uint or string; null - без модели
        /// <summary>
        /// A blank string model becomes null and any other string is kept as is. Other values are
        /// converted to int: a failed conversion is logged and treated as -1, and zero or negative
        /// results become null. Example: a long 7 is stored as 7u, and 0 as null.
        /// </summary>
        public PlmUniFile(string name, string path, object model)
        {
            Name = name;
            Path = path;
            if (null != model)
            {
                if (model is string)
                {
                    if (string.IsNullOrWhiteSpace((string)model)) model = null;
                }
                else
                {
                    int id;
                    try { id = Convert.ToInt32(model); }
                    catch (Exception E)
                    {
                        nmShared.SharedLog.AddToLog(string.Format("PlmUniFile(name: '{0}', path: '{1}', model: '{2}'). Не удается получить ID модели IOSO из model. Нужно указать uint или передать строку для поиска модели по имени.", name, path, model), E, true);
                        id = -1;
                    }
                    if (0 > id || 0 == id) model = null;
                    else model = (uint)id;
                }
            }
            Model = model;
        }
        public string Name = "";
        public string Path = "";
    }

    public class PlmUniParamRet
    {
        /// <summary>
        /// Carries one value back for the parameter with the given ID.
        /// </summary>
        public PlmUniParamRet(int id, double val) { ID = id; Val = val; }
        public int ID;
        public double Val = double.NaN;
    }

    public class PlmUniSender
    {
        /// <summary>
        /// Name and Version start empty rather than null.
        /// </summary>
        public PlmUniSender() { Name = ""; Version = ""; }
        public string Name;
        public string Version;
    }

    public class PlmUniData
    {
        public PlmUniSender Sender = new PlmUniSender();
        public List<PlmUniParamIn> InParams = new List<PlmUniParamIn>();
        public List<PlmUniParamOut> OutParams = new List<PlmUniParamOut>();
        public List<PlmUniFile> Files = new List<PlmUniFile>();
        public List<PlmLinksSerializationData.Link> Links = new List<PlmLinksSerializationData.Link>();

        /// <summary>
        /// JObject.Parse needs an object at the top level, so a JSON array or malformed text is
        /// logged and gives null; callers must check for null.
        /// </summary>
        public static PlmUniData Load(string json)
        {
            try
            {
                JObject joRequest = JObject.Parse(json);
                return ((JToken)joRequest).ToObject<PlmUniData>();
            }
            catch (Exception E)
            {
                nmProjInfoCls.AddToLog("PlmUniData.Load. Ошибка при чтении json-файла или при работе с его элементами.", E, true);
                return null;
            }
        }
    }

    /// <summary>
    /// Reply shape: Params carries one value per parameter ID instead of full definitions.
    /// </summary>
    public class PlmUniDataRet
    {
        public PlmUniSender Sender = new PlmUniSender();
        public System.Collections.Generic.List<PlmUniParamRet> Params = new System.Collections.Generic.List<PlmUniParamRet>();
        public System.Collections.Generic.List<PlmUniFile> Files = new System.Collections.Generic.List<PlmUniFile>();
        public List<PlmLinksSerializationData.Link> Links = new List<PlmLinksSerializationData.Link>();
    }
}
