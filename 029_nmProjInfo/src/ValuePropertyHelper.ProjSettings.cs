// Members of ValuePropertyHelper and DescData that nmProjSettings (the Connection-API model editor)
// calls.
using System.Text;

namespace nmProjInfo
{
    public partial class ValuePropertyHelper
    {
        /// <summary>
        /// The values of param_values; a property that it lacks takes its value from default_values
        /// (the same "id=value" lines).
        /// </summary>
        public ValuePropertyHelper(string properties_desc, string param_values, string default_values)
            : this(properties_desc, param_values)
        {
            foreach (var kv in nmCAPIPropertiesDescriptor.ParseAlgProperties(default_values))
                if (!_map_id_prop_value.ContainsKey(kv.Key))
                    _map_id_prop_value.Add(kv.Key, kv.Value);
        }

        /// <summary>
        /// The description lines of the properties marked main ("true" in the main field) and their
        /// values as "id=value" lines; false when there is none.
        /// </summary>
        public bool get_main_desc_and_value(out string main_desc, out string main_values)
        {
            StringBuilder sbDesc = new StringBuilder();
            StringBuilder sbValues = new StringBuilder();
            foreach (var kv in _map_id_desc_fields)
            {
                string[] fields = kv.Value;
                if (fields.Length <= prop_component.main || fields[prop_component.main].Trim() != "true")
                    continue;
                sbDesc.AppendLine(string.Join("#", fields));
                string value;
                if (_map_id_prop_value.TryGetValue(kv.Key, out value))
                    sbValues.Append(kv.Key + "=" + value + "\n");
            }
            main_desc = sbDesc.ToString();
            main_values = sbValues.ToString();
            return main_desc.Length > 0;
        }
    }

    public partial class DescData
    {
        /// <summary>
        /// The arguments of the pre/post-processor with the project marker replaced by project_path.
        /// </summary>
        public string GetPrePostCMDLineArguments(string project_path)
        {
            if (string.IsNullOrEmpty(prepost_arg)) return "";
            if (string.IsNullOrEmpty(project_marker)) return prepost_arg;
            return prepost_arg.Replace(project_marker, project_path);
        }
    }
}
