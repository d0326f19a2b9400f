/*
 * Records a file's path, last write time and size, decides whether two records describe the same
 * file state, and stores a record as JSON in a model's custom properties so it survives between
 * sessions. Equals and both operators share one rule, under which path and crc32 are ignored.
 */
namespace nmMain {
    public class last_file_data {
        public string path;
        public System.DateTime time;
        public long size;
        public byte[] crc32;

        public static bool operator ==(last_file_data A1, last_file_data A2) {
            // Casting to object keeps this operator from calling itself; two nulls are equal, and
            // a non-null record never equals null because Equals rejects null.
            if ((object)A1 == null) {
                return (object)A2 == null;
            }
            return A1.Equals(A2);
        }

        public override string ToString() {
            return "size: " + size.ToString() + "; datetime: " + time.ToString();
        }

        public override bool Equals(object obj) {
            if (obj == null || !this.GetType().Equals(obj.GetType())) {
                return false;
            }
            last_file_data cast = (last_file_data)obj;
            // Equal when date, hour and minute match, seconds differ by at most 5 and sizes match;
            // for example 12:30:02 and 12:30:06 with the same size are equal.
            if (
                this.time.Date.Equals(cast.time.Date) &&
                this.time.Hour == cast.time.Hour &&
                this.time.Minute == cast.time.Minute &&
                System.Math.Abs(this.time.Second - cast.time.Second) <= 5 && //задержка при обновлении времени записи
                this.size == cast.size) {
                return true;
            } else {
                return false;
            }
        }

        public static bool operator !=(last_file_data A1, last_file_data A2) {
            return !(A1 == A2);
        }

        public static last_file_data load_from_model(nmProjInfo.nmModelInfo nmi) {
            if (nmi.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csLastFileData, out nmProjInfo.nmModelInfo.CustomProperty prop)) {
                // The stored JSON is parsed back into a record; a model without the property
                // yields null.
                return Newtonsoft.Json.Linq.JObject.Parse(prop.value).ToObject<last_file_data>();
            }
            return null;
        }
        public static void save_to_model(nmProjInfo.nmModelInfo nmi, last_file_data save_data) {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(save_data);
            // The first save adds the property with false as its first argument; later saves only
            // replace its value.
            if (!nmi.CustomProperties.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csLastFileData)) {
                nmi.CustomProperties.Add(nmSharedConst.nmCustomPropertiesNames.csLastFileData, new nmProjInfo.nmModelInfo.CustomProperty(false, json));
            } else {
                nmi.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csLastFileData].value = json;
            }
        }
    }
}
