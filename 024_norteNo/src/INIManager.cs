/*
 * Wraps the Windows private-profile API so callers can read and write key/value pairs in one INI
 * file, whose path is fixed at construction or changed later through Path. Each read allocates its
 * own fixed-size buffer, and a read that copies nothing is reported as an empty string.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace norteNo
{
    public class INIManager
    {
        /// <summary>
        /// Buffer capacity in characters for one read; the API cuts a longer value to fit this
        /// size.
        /// </summary>
        private const int SIZE = 1024;

        private string path = null;

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateString(string section, string key, string def, StringBuilder buffer, int size, string path);//读
        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
        private static extern int WritePrivateString(string section, string key, string str, string path);//写

        public INIManager(string aPath)
        {
            path = aPath;
        }

        public INIManager() : this("")
        {
        }

        //读INI文件指定
        public string GetPrivateString(string aSection, string aKey)
        {
            //每次从ini中读取多少字节
            StringBuilder temp = new StringBuilder(SIZE);
            //section=配置节点名称，key=键名，temp=上面，path=路径
            int i = GetPrivateString(aSection, aKey, null, temp, SIZE, path);

            // The API returns the number of characters copied, so zero covers a missing key, a
            // missing section, a missing file or an empty value, and all of them become an empty
            // string.
            if (i == 0)
                return string.Empty;

            return temp.ToString();
        }

        //写INI文件指定
        public void WritePrivateString(string aSection, string aKey, string aValue)
        {
            WritePrivateString(aSection, aKey, aValue, path);
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }
    }
}
