/*
 * Builds folder and file paths under a root directory read from the local machine registry, and
 * supplies small GDI+ drawing helpers. Each path getter first calls GetAdditionalFilePath and
 * returns "" or null when that root is empty. Otherwise it appends fixed subfolder text or
 * nmAdditionalFolderConsts values, and a few getters also check that folders exist on disk. nmFont
 * keeps font settings as plain fields and rebuilds a System.Drawing.Font from them when asked.
 * nmGDIPlusHelper builds GraphicsPath outlines, and DrawPointer fills and strokes one of them.
 */
using System;
using System.IO;

namespace nmShared
{
   public class nmGetAdditionalFilePath
   {    
       /// <summary>
       /// Opens the registry key named by nmRegMUIConst.nmMUIConst.csRegKeyAppName under
       /// HKEY_LOCAL_MACHINE, read-only, and reads its "SampleDir" value. A missing key gives "",
       /// which callers treat as "no root". A key without that value gives a fixed default path,
       /// which is never empty, so callers go on to build paths under it.
       /// </summary>
       public static string GetAdditionalFilePath()
       {
           Microsoft.Win32.RegistryKey lMachineKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName, false);
           if (lMachineKey == null)
               return "";
           object val = lMachineKey.GetValue("SampleDir");

           if (val == null)
               return "c:\\IOSO_Additional";

           // The cast throws InvalidCastException if SampleDir holds a non-string registry value,
           // such as a DWORD.
           return (string)val;
       }

       public static string GetSampleFolderPath()
        {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null)||(rootExampleFolder.Length<=0))
                return "";

           // The constant is appended with no separator added here, so any backslash between root
           // and subfolder has to come from the constant itself.
           return  rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesSampleFolderName;
        }
       /// <summary>
       /// bWinodws chooses the Windows or Linux subfolder; for example, root "D:\Data" with true
       /// gives "D:\Data\Integration\Windows\ANSYS". With no root this returns "", whereas the SSH,
       /// FLOW-3D and Creo getters below return null, so callers must check for each kind of empty
       /// result.
       /// </summary>
       public static string GetLocalANSYSIntModuleFolder(bool bWinodws)
       {
            string rootExampleFolder = GetAdditionalFilePath();
            string FolderName = "";
            if ((rootExampleFolder != null)&&(rootExampleFolder.Length>0))
            {
                if (bWinodws)
                    FolderName = rootExampleFolder + "\\Integration\\Windows\\ANSYS";
                else
                    FolderName = rootExampleFolder + "\\Integration\\Linux\\ANSYS";
           }

            return FolderName;
       }
        /// <summary>
        /// Returns null, not "", when the root is missing. The folder is not checked for existence.
        /// </summary>
        public static String GetLocalSSHIntModuleFolder()
        {
            string sRootFolder = GetAdditionalFilePath();

            if (String.IsNullOrEmpty(sRootFolder))
                return null;

            return sRootFolder + "\\Integration\\Linux\\SSH";
        }
        /// <summary>
        /// Same pattern as the SSH getter: null without a root, and no check that the folder
        /// exists.
        /// </summary>
        public static String GetLocalF3DIntModuleFolder()
        {
            string sRootFolder = GetAdditionalFilePath();
            if (String.IsNullOrEmpty(sRootFolder))
                return null;

            return sRootFolder + "\\Integration\\Windows\\FLOW-3D";
        }
        public static String GetLocalCreoIntModuleFolder()
        {
            string sRootFolder = GetAdditionalFilePath();
            if (String.IsNullOrEmpty(sRootFolder))
                return null;

            return sRootFolder + "\\Integration\\Windows\\Creo";
        }

        /// <summary>
        /// The presets getters join root, presets folder constant and a specific subfolder constant
        /// by plain concatenation. They do not check the disk, so the returned path may not exist.
        /// </summary>
        public static string GetLocalModelPresetsFolder()
        {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            return rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesPresetsFolderName + nmAdditionalFolderConsts.csAdditionalFilesModelPresetsFolderName;
        }
        public static string GetLocalSSHScriptsPresetsFolder()
        {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            return rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesPresetsFolderName + nmAdditionalFolderConsts.csAdditionalFilesSSHSciptPresetsFolderName;
        }
        public static string GetLocalCalcNodePresetsFolder()
        {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            return rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesPresetsFolderName + nmAdditionalFolderConsts.csAdditionalFilesCalcNodePresetsFolderName;
        }
        public static string GetLocalGUIPresetsFolder()
        {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            return rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesPresetsFolderName + nmAdditionalFolderConsts.csAdditionalFilesGUIPresetsFolderName;
        }
        /// <summary>
        /// Returns "" without a root; otherwise root plus the template folder constant, unchecked
        /// on disk.
        /// </summary>
        public static string GetLocalTemplatesFolder()
        {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";
            return rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesTemplateFolderName;
        }
        /// <summary>
        /// Combines root, license folder constant and the given file name. If v4_format_fileName is
        /// null, concatenation treats it as empty, so the path ends in a backslash, File.Exists
        /// returns false and the fallback name is used.
        /// </summary>
        public static string GetAdditionalLicenseFullPath(string v4_format_fileName)
       {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            string fullName = rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesLicenseFolderName + "\\" + v4_format_fileName;
           if (System.IO.File.Exists(fullName))
               return fullName;
           //if file doesn't exists then default license must be used
           return rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesLicenseFolderName + "\\IOSO_ACT.LIC";
       }
       /// <summary>
       /// Only the project templates folder is checked with Directory.Exists. The "KOMPAS-3D"
       /// subfolder appended afterwards is returned even if it is absent.
       /// </summary>
       public static string GetModelProjectKompas3D()
       {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            string projectFolder = rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesPresetsFolderName + nmAdditionalFolderConsts.csAdditionalFilesPreset_ProjectTemplates;
           if (!(Directory.Exists(projectFolder)))
               return "";
            return projectFolder + "\\KOMPAS-3D";
       }
       /// <summary>
       /// Same check as the KOMPAS-3D getter: the templates folder must exist, but the appended
       /// "FlowVision\project" part is not verified.
       /// </summary>
       public static string GetModelProjectFlowVision()
       {
            string rootExampleFolder = GetAdditionalFilePath();
            if ((rootExampleFolder == null) || (rootExampleFolder.Length <= 0))
                return "";

            string projectFolder = rootExampleFolder + nmAdditionalFolderConsts.csAdditionalFilesPresetsFolderName + nmAdditionalFolderConsts.csAdditionalFilesPreset_ProjectTemplates;
           if (!(Directory.Exists(projectFolder)))
               return "";
            return  projectFolder + "\\FlowVision\\project";

       }
       /// <summary>
       /// Checks existence at two levels: first the connection API folder under the integration
       /// folder, then its subfolder named by nmLangHelper.LangName. Both failures return "", so
       /// the result does not say which level is missing.
       /// </summary>
       public static string GetConnectionApiCurLangFolder()
       {
           string rootFolder = GetAdditionalFilePath();
           if ((rootFolder == null) || (rootFolder.Length <= 0))
               return "";
           string folder = rootFolder + nmAdditionalFolderConsts.csAdditionalFilesIntegrationFolderName + nmAdditionalFolderConsts.csAdditionalFilesConnectionAPIRootFolderName;
           if (!(Directory.Exists(folder)))
               return "";
           folder = folder + "\\" + nmLangHelper.LangName;
           if (!(Directory.Exists(folder)))
               return "";
           return folder;
       }

    }

    /// <summary>
    /// Font description kept in plain serializable fields, defaulting to FixedSys 8.25 with no
    /// style flags. The cached System.Drawing.Font is marked NonSerialized, so after
    /// deserialization it is null and the font is rebuilt from the fields.
    /// </summary>
    [Serializable]
    public class nmFont
    {
        private string Name = "FixedSys";
        private float Size = 8.25f;
        private bool Bold = false;
        private bool Italic = false;
        private bool Strikeout = false;
        private bool Underline = false;

        [NonSerialized]
        private System.Drawing.Font m_CashedFont;
        /// <summary>
        /// Returns the cached instance if SetFont stored one. Otherwise it ORs the style flags into
        /// a FontStyle and creates a new Font. That new Font is not written to m_CashedFont, so
        /// each call without a cache allocates another Font.
        /// </summary>
        public System.Drawing.Font GetNetFont()
        {
            if (m_CashedFont != null)
                return m_CashedFont;
            System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
            if (Bold)
                fs |= System.Drawing.FontStyle.Bold;
            if (Italic)
                fs |= System.Drawing.FontStyle.Italic;
            if (Strikeout)
                fs |= System.Drawing.FontStyle.Strikeout;
            if (Underline)
                fs |= System.Drawing.FontStyle.Underline;

            return new System.Drawing.Font(Name, Size, fs);
        }
        /// <summary>
        /// Copies every property of fnt and keeps the same instance as the cache, so GetNetFont
        /// then returns that exact object rather than a copy. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public void SetFont(System.Drawing.Font fnt)
        {
            Name = fnt.Name;
            Size = fnt.Size;
            Bold = fnt.Bold;
            Italic = fnt.Italic;
            Strikeout = fnt.Strikeout;
            Underline = fnt.Underline;
            m_CashedFont = fnt;
        }
        /// <summary>
        /// Copies only the plain fields, not the cached font, so the copy builds its own Font on
        /// its first GetNetFont call.
        /// </summary>
        public static nmFont Copy(nmFont fntFrom)
        {
            nmFont res = new nmFont();
            res.Bold = fntFrom.Bold;
            res.Italic = fntFrom.Italic;
            res.Name = fntFrom.Name;
            res.Size = fntFrom.Size;
            res.Strikeout = fntFrom.Strikeout;
            res.Underline = fntFrom.Underline;
            return res;
        }
        /// <summary>
        /// Centres s inside the control's full Size, not its client area, by offsetting half the
        /// size difference. For example, a 100x20 control with text measured at 40x12 draws at
        /// (30,4). Text larger than the control gets negative offsets and is clipped on both sides.
        /// </summary>
        public static void DrawControlText(string s, System.Drawing.Color clr, System.Windows.Forms.Control ctl, System.Drawing.Graphics g, System.Drawing.Font f)
        {
            using(System.Drawing.Brush brsh = new System.Drawing.SolidBrush(clr))
            {
                System.Drawing.SizeF sz = g.MeasureString(s, f);
                System.Drawing.Size ctlSz = ctl.Size;
                System.Drawing.PointF pntLocation = new System.Drawing.PointF(((float)ctlSz.Width - sz.Width)/2f, ((float)ctlSz.Height - sz.Height)/2f);
                g.DrawString(s, f, brsh, pntLocation);
            }
        }
  
    }
    public class nmGDIPlusHelper
    {
        public static System.Drawing.Drawing2D.GraphicsPath CreateRoundRect(System.Drawing.Rectangle rect, float radius)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = CreateRoundRect((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, radius);
            return gp;
        }

        /// <summary>
        /// Traces the outline clockwise from the top edge, alternating straight edges with
        /// 90-degree arcs whose bounding squares have side diameter = 2*radius. The arcs start at
        /// 270, 0, 90 and 180 degrees, one for each corner from top-right round to top-left.
        /// GraphicsPath joins consecutive segments inside one figure, so any gap between a line end
        /// and the next arc start is bridged by a straight line. Example: (0,0,100,50) with radius
        /// 5 puts the top-right arc box at (90,0,10,10).
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateRoundRect(float X, float Y, float width, float height, float radius)
        {
            float diameter = radius * 2f;
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddLine(X + radius, Y, X + width - diameter, Y);
            gp.AddArc(X + width - diameter, Y, diameter, diameter, 270f, 90f);
            gp.AddLine(X + width, Y + radius, X + width, Y + height - diameter);
            gp.AddArc(X + width - diameter, Y + height - diameter, diameter, diameter, 0f, 90f);
            gp.AddLine(X + width - diameter, Y + height, X + radius, Y + height);
            gp.AddArc(X, Y + height - diameter, diameter, diameter, 90f, 90f);
            gp.AddLine(X, Y + height - diameter, X, Y + radius);
            gp.AddArc(X, Y, diameter, diameter, 180f, 90f);
            gp.CloseFigure();
            return gp;
        }


        public static System.Drawing.Drawing2D.GraphicsPath CreateRect(System.Drawing.Rectangle rect)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = CreateRect((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
            return gp;
        }

        /// <summary>
        /// Four edges clockwise from the top-left corner, then CloseFigure so the path can be
        /// filled.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateRect(float X, float Y, float width, float height)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddLine(X, Y, X + width, Y);
            gp.AddLine(X + width, Y, X + width, Y + height);
            gp.AddLine(X + width, Y + height, X, Y + height);
            gp.AddLine(X, Y + height, X, Y);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Despite its name, this builds a four-point arrow head pointing right with its tip at
        /// pntIn. The two back corners lie iWidth to the left and iHeight/2 above and below the
        /// tip, and a notch point lies iCntrWidth left of the tip on the centre line. With the
        /// defaults 15, 10, 10 at (100,50) the points are (100,50), (85,55), (90,50) and (85,45).
        /// Odd heights lose one pixel to integer division.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateTriangle(System.Drawing.Point pntIn, int iWidth, int iCntrWidth, int iHeight)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Point p1 = new System.Drawing.Point(pntIn.X - iWidth, pntIn.Y + iHeight / 2);
            System.Drawing.Point p2 = new System.Drawing.Point(pntIn.X - iCntrWidth, pntIn.Y);
            System.Drawing.Point p3 = new System.Drawing.Point(pntIn.X - iWidth, pntIn.Y - iHeight / 2);
            gp.AddLine(pntIn, p1);
            gp.AddLine(p1, p2);
            gp.AddLine(p2, p3);
            gp.AddLine(p3, pntIn);
            gp.CloseFigure();
            return gp;
        }
        /// <summary>
        /// First swaps X and Y values independently so that pntLeft lies left of pntTop and has the
        /// larger Y. Points are structs passed by value, so the caller's values are unchanged. The
        /// right point mirrors pntLeft across pntTop.X, and the bottom point mirrors pntTop across
        /// pntLeft.Y. Example: left (0,20) with top (10,0) gives right (20,20) and bottom (10,40).
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath CreateRhomb(System.Drawing.Point pntLeft, System.Drawing .Point pntTop)
        {
            if (pntLeft.X > pntTop.X)
            {
                int tmp = pntLeft.X;
                pntLeft.X = pntTop.X;
                pntTop.X = tmp;
            }
            if (pntLeft.Y < pntTop.Y)
            {
                int tmp = pntLeft.Y;
                pntLeft.Y = pntTop.Y;
                pntTop.Y = tmp;
            }

           System.Drawing.Point pntRight = new System.Drawing.Point(pntLeft.X + (pntTop.X - pntLeft.X) * 2, pntLeft.Y);
           System.Drawing.Point pntBottom = new System.Drawing.Point(pntTop.X, pntTop.Y + (pntLeft.Y - pntTop.Y) * 2);

            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddLine(pntLeft, pntTop);
            gp.AddLine(pntTop, pntRight);
            gp.AddLine(pntRight, pntBottom);
            gp.AddLine(pntBottom,pntLeft);

            gp.CloseFigure();
            return gp;
        }

        public static void DrawPointer(System.Drawing.Graphics g, System.Drawing.Point ptTo)
        {
            // Default pointer: indigo fill, back width 15, notch depth 10, height 10.
            DrawPointer(g, System.Drawing.Color.Indigo, ptTo, 15, 10, 10);
        }

        public static void DrawPointer(System.Drawing.Graphics g, System.Drawing.Color clr, System.Drawing.Point ptTo,int iWidth, int iCntrWidth, int iHeight)
        {
            System.Drawing.Pen pen;

            System.Drawing.Drawing2D.GraphicsPath pn = CreateTriangle(ptTo, iWidth, iCntrWidth, iHeight);
            System.Drawing.RectangleF rct = pn.GetBounds();
            rct.Width = rct.Width * 0.5f;
            // The gradient runs vertically from clr to white over the path bounds with the width
            // halved. A height of 0 or 1 gives an empty bounds rectangle, which the
            // LinearGradientBrush constructor rejects.
            using (System.Drawing.Drawing2D.LinearGradientBrush hatchBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rct, clr, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                g.FillPath(hatchBrush, pn);
            }
            // Smoothing is switched on only after the fill, so only the black outline is
            // anti-aliased. The setting stays on the caller's Graphics after this method returns.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1.0f);
            g.DrawPath(pen, pn);
        }
    }

}
