using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace nmShared
{
    /// <summary>
    /// A settings file in ini form ([section], key=value lines). Values are read with a default that
    /// is returned when the key is missing or can't be read; numbers use the invariant culture and
    /// colours are stored as "R;G;B". Written values go to the file on Save.
    /// </summary>
    public class iosoIniFile
    {
        readonly string _path;
        readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> _order = new List<string>();

        /// <summary>load: the values already in the file are read now (a missing file gives none).</summary>
        public iosoIniFile(string path, bool load)
        {
            _path = path;
            if (load && File.Exists(path))
            {
                string section = "";
                foreach (string rawLine in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string line = rawLine.Trim();
                    if (line.Length == 0 || line[0] == ';')
                        continue;
                    if (line[0] == '[' && line[line.Length - 1] == ']')
                        section = line.Substring(1, line.Length - 2);
                    else
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            Set(section, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                    }
                }
            }
        }

        void Set(string section, string key, string value)
        {
            Dictionary<string, string> keys;
            if (!_sections.TryGetValue(section, out keys))
            {
                _sections[section] = keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                _order.Add(section);
            }
            keys[key] = value;
        }

        string Get(string section, string key)
        {
            Dictionary<string, string> keys;
            string value;
            return _sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value) ? value : null;
        }

        public void Save()
        {
            var sb = new StringBuilder();
            foreach (string section in _order)
            {
                sb.Append('[').Append(section).Append("]\r\n");
                foreach (var kv in _sections[section])
                    sb.Append(kv.Key).Append('=').Append(kv.Value).Append("\r\n");
                sb.Append("\r\n");
            }
            File.WriteAllText(_path, sb.ToString(), Encoding.UTF8);
        }

        public static Color ColorFromRgbString(string value, Color defaultValue)
        {
            if (value == null)
                return defaultValue;
            string[] parts = value.Split(';');
            int r, g, b;
            if (parts.Length == 3 && int.TryParse(parts[0], out r) && int.TryParse(parts[1], out g) && int.TryParse(parts[2], out b)
                && r >= 0 && r <= 255 && g >= 0 && g <= 255 && b >= 0 && b <= 255)
                return Color.FromArgb(r, g, b);
            return defaultValue;
        }

        public string Read(string section, string key, string defaultValue)
        {
            return Get(section, key) ?? defaultValue;
        }

        public int Read(string section, string key, int defaultValue)
        {
            int v;
            return int.TryParse(Get(section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public double Read(string section, string key, double defaultValue)
        {
            double v;
            return double.TryParse(Get(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public float Read(string section, string key, float defaultValue)
        {
            float v;
            return float.TryParse(Get(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public bool Read(string section, string key, bool defaultValue)
        {
            bool v;
            return bool.TryParse(Get(section, key), out v) ? v : defaultValue;
        }

        public Color Read(string section, string key, Color defaultValue)
        {
            return ColorFromRgbString(Get(section, key), defaultValue);
        }

        public void Write(string section, string key, string value)
        {
            Set(section, key, value ?? "");
        }

        public void Write(string section, string key, int value)
        {
            Set(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(string section, string key, double value)
        {
            Set(section, key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void Write(string section, string key, float value)
        {
            Set(section, key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void Write(string section, string key, bool value)
        {
            Set(section, key, value.ToString());
        }

        public void Write(string section, string key, Color value)
        {
            Set(section, key, string.Format("{0};{1};{2}", value.R, value.G, value.B));
        }
    }

    /// <summary>The same settings file, reached under the lornetro name.</summary>
    public class lornetroIniFile : iosoIniFile
    {
        public lornetroIniFile(string path, bool load) : base(path, load)
        {
        }
    }
}
