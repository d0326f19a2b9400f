/*
 * Adds an extension on JObject that finds a property by name with an ordinal, case-insensitive
 * comparison.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;


namespace nmProjSettings
{
    public static class NewtonsoftJsonExtension
    { 
        public static JProperty PropertyIgnoreCase(this JObject jobj, string name)
        {
            return jobj.Property(name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
