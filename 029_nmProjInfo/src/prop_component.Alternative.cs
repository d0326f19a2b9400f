/*
 * Gives eight named integer positions, group at 0 through tag at 7, held as static fields that are
 * not readonly, so any code can reassign them.
 */
using CalraTo.Utils;
using Microsoft.Win32;
using nmNetworkTools;
using nmShared;
using nmSharedConst;
using System.IO.Compression;
using System.Windows.Forms;

namespace nmProjInfo
{
    public static class prop_component
    {
        public static int group = 0;
        public static int id = 1;
        public static int name = 2;
        public static int type = 3;
        public static int format = 4;
        public static int default_value = 5;
        public static int description = 6;
        public static int tag = 7;
    }
}
