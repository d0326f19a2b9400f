// Stand-in for AxSHDocVw (the ActiveX wrapper of the Internet Explorer browser control, SHDocVw.dll),
// which can't be had here: the members that nmMain calls, done by the WinForms WebBrowser.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class AxWebBrowser : WebBrowser, ISupportInitialize
    {
        /// <summary>The ActiveX state of the designer; the WinForms browser keeps none.</summary>
        [Browsable(false)]
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>Opens the URL (a file path or an address); the other arguments are left to the browser's defaults.</summary>
        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            Navigate(URL as string ?? "about:blank");
        }
    }

    public class DWebBrowserEvents2_DocumentCompleteEvent
    {
        public object pDisp;
        public object uRL;

        public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
        }
    }
}
