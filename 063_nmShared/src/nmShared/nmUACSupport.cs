/*
 * Marks a WinForms button with the Windows UAC shield, but only when the current process is not
 * running as an administrator. On Windows versions above 6.0 it hands the button to the system and
 * asks the native control to draw the shield. On older versions it shows a 16x16 copy of an
 * embedded PNG, which is loaded once and then cached.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace nmShared {
   public static class nmUACSupport {
      const uint BCM_SETSHIELD = 0x0000160c;

      [DllImport("user32.dll", EntryPoint = "SendMessage")]
      static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

      static Image _uacShieldImage = null;

      public static bool IsAdmin {
         get {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
         }
      }

      static Image UacShieldImage {
         get {
            if (_uacShieldImage == null) {
               var asm = Assembly.GetExecutingAssembly();
               // The source stream image can be disposed because ResizeImage copies its pixels
               // into a new bitmap.
               using (Image image = Image.FromStream(asm.GetManifestResourceStream("nmShared.UAC_shield.png"))) {
                  _uacShieldImage = ResizeImage(image, new Size(16, 16));
               }
            }
            return _uacShieldImage;
         }
      }

      public static Image ResizeImage(Image image, Size size) {
         Bitmap bmpout = new Bitmap(size.Width, size.Height);
         using (Graphics graph = Graphics.FromImage(bmpout)) {
            graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graph.DrawImage(image, 0, 0, size.Width, size.Height);
         }
         return bmpout;
      }

      public static void SetUacShield(Button button) {
         if (!IsAdmin) {
            if (Environment.OSVersion.Version > new Version(6, 0)) {
               // The native shield is drawn only when the system draws the button, so the button
               // must use this style first.
               button.FlatStyle = FlatStyle.System;
               IntPtr hWnd = button.Handle;
               IntPtr trueVal = new IntPtr(0x00000001);
               IntPtr zero = new IntPtr(0x00000000);

               // Passing a nonzero lParam turns the shield on.
               SendMessage(hWnd, BCM_SETSHIELD, zero, trueVal);
            } else {
               button.Image = UacShieldImage;
               button.ImageAlign = ContentAlignment.MiddleLeft;
            }
         }
      }
   }
}
