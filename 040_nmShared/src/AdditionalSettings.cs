using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace nmShared
{
    /// <summary>
    /// Optional settings of the installation (for example "alglib_optim_nbi", "alglib_trace_file",
    /// "plm_json_file"): a JSON object in AdditionalSettings.json beside the programs. A missing or
    /// unreadable file gives no settings.
    /// </summary>
    public static class AdditionalSettings
    {
        public static string FileName = "AdditionalSettings.json";

        public static Dictionary<string, object> Load()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            try
            {
                if (File.Exists(path))
                {
                    var serializer = new DataContractJsonSerializer(typeof(Dictionary<string, object>),
                        new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                    using (var stream = File.OpenRead(path))
                        return (Dictionary<string, object>)serializer.ReadObject(stream) ?? new Dictionary<string, object>();
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("AdditionalSettings.Load: " + path, ex, true);
            }
            return new Dictionary<string, object>();
        }
    }
}
