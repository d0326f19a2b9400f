/*
 * Wraps clipboard writes and reads so that any exception becomes a localized error box owned by
 * the active form and does not propagate. An ExternalException supplies its error code to the
 * message. Other exceptions give "0" on write and an empty code on read. Reads also pass the inner
 * exception's message as an extra format argument.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace nmWinControls
{
    public class nmClipboardPatch
    {
        public static void SetDataObject(Object d)
        {
            string err = "";
            try {
                Clipboard.SetDataObject(d);
            }
            catch (System.Runtime.InteropServices.ExternalException ex) {
                err = string.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardCopyFailed, ex.Message, ex.ErrorCode);
            }
            catch (Exception ex) {
                err = string.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardCopyFailed, ex.Message, "0");
            }
            // A nonempty err means one of the catch blocks ran; a successful write shows nothing.
            if (err != "")
            {
                // Form.ActiveForm may be null, in which case nmMessageBox.Show resolves an owner
                // itself.
                nmMessageBox.Show(System.Windows.Forms.Form.ActiveForm
                            , err
                            , nmMUI.nmMUISupport.csErrCaption_ClipboardCopyFailed
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
            }
        }
        public static IDataObject GetDataObject()
        {
            string err = "";
            try {
                return Clipboard.GetDataObject();
            }
            catch (System.Runtime.InteropServices.ExternalException ex) {
                err = string.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardPasteFailed, ex.Message, ex.ErrorCode
                        , ex.InnerException != null ? ex.InnerException.Message : "");
            }
            catch (Exception ex) {
                err = string.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardPasteFailed, ex.Message, ""
                        , ex.InnerException != null ? ex.InnerException.Message : "");
            }
            // Reached only after a catch, because the try returns on success. Callers therefore
            // get null on failure and must check for it.
            nmMessageBox.Show(System.Windows.Forms.Form.ActiveForm
                            , err
                            , nmMUI.nmMUISupport.csErrCaption_ClipboardPasteFailed
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
            return null;
        }
    }
}
