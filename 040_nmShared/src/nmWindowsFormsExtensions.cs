/*
 * Holds a shared calculation status and message behind one lock and exposes them as an XML
 * element. Extension methods update the taskbar button of a form or progress bar. Each public
 * extension marshals to the control's UI thread with Invoke. The private Safe method it calls
 * checks again that the control is alive and that the OS version is above 6.0. Only then does it
 * call the desktop integration library.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Windows7.DesktopIntegration;
using Windows7.DesktopIntegration.WindowsForms;
using nmMUI;

namespace nmShared
{
  public static class nmWindowsFormsExtensions
  {
    private static object objSyncObj = new object();
    private static string _sCalcStatus = nmMUISupport.LORNETRO_CalcStationStatus_Waiting;
    private static string _sCalcStatusMessage = "";

    /// <summary>
    /// Write-only here; the value is read back only through getCalcStatusXML.
    /// </summary>
    public static string Status
    {
      set
      {
        lock (nmWindowsFormsExtensions.objSyncObj)
          nmWindowsFormsExtensions._sCalcStatus = value;
      }
    }

    public static string CalcStatusMessage
    {
      get
      {
        lock (nmWindowsFormsExtensions.objSyncObj)
          return nmWindowsFormsExtensions._sCalcStatusMessage;
      }
      set
      {
        lock (nmWindowsFormsExtensions.objSyncObj)
          nmWindowsFormsExtensions._sCalcStatusMessage = value;
      }
    }

    /// <summary>
    /// Both values are read in one locked section, so neither changes while the element is built.
    /// </summary>
    public static XElement getCalcStatusXML()
    {
      lock (nmWindowsFormsExtensions.objSyncObj)
        return new XElement((XName) "CalcStatus", (object) new XAttribute((XName) "status", (object) nmWindowsFormsExtensions._sCalcStatus), (object) new XAttribute((XName) "statusMessage", (object) nmWindowsFormsExtensions._sCalcStatusMessage));
    }

    public static void SetTaskbarProgressState(this System.Windows.Forms.Form form, Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState state)
    {
      if (form == null || form.Disposing || form.IsDisposed)
        return;
      // Invoke blocks the caller until the UI thread has run the delegate.
      form.Invoke((Delegate) new nmWindowsFormsExtensions.SetTaskbarProgressStateDelegate(nmWindowsFormsExtensions.SetTaskbarProgressStateSafe), (object) form, (object) state);
    }

    public static void SetTaskbarOverlayIcon(this System.Windows.Forms.Form form, Icon icon, string description)
    {
      if (form == null || form.Disposing || form.IsDisposed)
        return;
      form.Invoke((Delegate) new nmWindowsFormsExtensions.SetTaskbarOverlayIconDelegate(nmWindowsFormsExtensions.SetTaskbarOverlayIconSafe), (object) form, (object) icon, (object) description);
    }

    public static void SetTaskbarProgress(this System.Windows.Forms.ProgressBar progressBar)
    {
      if (progressBar == null || progressBar.Disposing || progressBar.IsDisposed)
        return;
      progressBar.Invoke((Delegate) new nmWindowsFormsExtensions.SetTaskbarProgressDelegate(nmWindowsFormsExtensions.SetTaskbarProgressSafe), (object) progressBar);
    }

    private static void SetTaskbarProgressStateSafe(System.Windows.Forms.Form form, Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState state)
    {
      // Checked again on the UI thread because the form may have been disposed between the
      // caller's check and this call.
      if (form == null || form.Disposing || form.IsDisposed || !(Environment.OSVersion.Version > new Version(6, 0)))
        return;
      WindowsFormsExtensions.SetTaskbarProgressState(form, state);
    }

    private static void SetTaskbarOverlayIconSafe(System.Windows.Forms.Form form, Icon icon, string description)
    {
      if (form == null || form.Disposing || form.IsDisposed || !(Environment.OSVersion.Version > new Version(6, 0)))
        return;
      WindowsFormsExtensions.SetTaskbarOverlayIcon(form, icon, description);
    }

    private static void SetTaskbarProgressSafe(System.Windows.Forms.ProgressBar progressBar)
    {
      // Also skipped when Minimum is not below Maximum, because such a range has no fraction to
      // show.
      if (progressBar == null || progressBar.Disposing || (progressBar.IsDisposed || !(Environment.OSVersion.Version > new Version(6, 0))) || progressBar.Minimum >= progressBar.Maximum)
        return;
      WindowsFormsExtensions.SetTaskbarProgress(progressBar);
    }

    /// <summary>
    /// These delegate types let Invoke pass the arguments through to the Safe methods.
    /// </summary>
    private delegate void SetTaskbarProgressStateDelegate(System.Windows.Forms.Form form, Windows7Taskbar.ThumbnailProgressState state);

    private delegate void SetTaskbarOverlayIconDelegate(System.Windows.Forms.Form form, Icon icon, string description);

    private delegate void SetTaskbarProgressDelegate(System.Windows.Forms.ProgressBar progressBar);
  }
}
