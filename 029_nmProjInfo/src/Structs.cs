/*
 * Declares interop types: CHARFORMAT2 with the Win32 rich edit character format layout, an enum of
 * ranges a format applies to, and Crtiteria, a criterion with a name, bounds, a type and a display
 * format.
 */
using System.Runtime.InteropServices;

namespace nmProjInfo
{
    // http://msdn.microsoft.com/en-us/library/bb787856(v=vs.85).aspx
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
    public struct CHARFORMAT2
    {
        /// <summary>
        /// As with other Win32 structures, cbSize must hold Marshal.SizeOf of this struct before it
        /// is sent.
        /// </summary>
        public int cbSize;
        public int dwMask;
        public int dwEffects;
        public int yHeight;
        public int yOffset;
        public int crTextColor;
        public byte bCharSet;
        public byte bPitchAndFamily;

        /// <summary>
        /// Marshaled as a fixed 32-character buffer; longer names are cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szFaceName;

        public short wWeight;
        public short sSpacing;
        public int crBackColor;
        public int lcid;
        public int dwReserved;
        public short sStyle;
        public short wKerning;
        public byte bUnderlineType;
        public byte bAnimation;
        public byte bRevAuthor;
        public byte bReserved1;
    }

    public enum CHARFORMATRANGE
    {
        FormatAll = 4,
        FormatSelection = 1,
        FormatWord = 3
    }

    public struct Crtiteria
    {
        public string sName;
        public double dMinVal;
        public double dMaxVal;
        public CrtiteriaMinMax cmmType;
        public string sFormat;
    }
}
