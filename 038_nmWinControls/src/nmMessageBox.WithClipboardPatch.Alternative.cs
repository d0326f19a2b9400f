/*
 * Sends clipboard access and message boxes through one place. nmClipboardPatch wraps Clipboard
 * calls and turns their failures into an error box shown through nmMessageBox instead of an
 * exception. Every nmMessageBox overload ends in the seven-argument Show. That method first
 * reports to lornetroExternalManagement when it is started, and may return an answer without
 * showing anything. Otherwise it walks the owner's parent/owner chain to its root, puts the root's
 * Tag in front of the caption, logs the call, and shows the box through nmForm.ShowMessageBox or
 * MessageBox.Show. The static _isShowing flag is set only for the time a box is on screen.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Diagnostics;

using Microsoft.Win32;

using nmShared;

namespace nmWinControls
{
    public class nmClipboardPatch
    {
        /// <summary>
        /// Copies d to the clipboard; callers get no exception and no return value, so a failed
        /// copy is only visible to the user as an error box.
        /// </summary>
        public static void SetDataObject(object d)
        {
            // An empty message means "no error"; only a catch block makes it non-empty, which is
            // what the Length test below relies on.
            string sErrMsg = "";

            try
            {
                Clipboard.SetDataObject(d);
            }
            catch (System.Runtime.InteropServices.ExternalException exc)
            {
                // ExternalException carries a native error code, which fills the second format
                // slot; the general catch below puts "0" there instead.
                sErrMsg = String.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardCopyFailed
                    , exc.Message
                    , exc.ErrorCode);
            }
            catch (Exception exc)
            {
                sErrMsg = String.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardCopyFailed
                    , exc.Message
                    , "0");
            }
            if (sErrMsg.Length > 0)
            {
                // Form.ActiveForm may be null here; Show then replaces it with
                // nmMessageBox.ActiveForm before displaying.
                nmMessageBox.Show(Form.ActiveForm, sErrMsg
                    , nmMUI.nmMUISupport.csErrCaption_ClipboardCopyFailed
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns the clipboard contents, or null after showing an error box if reading fails, so
        /// callers must check for null.
        /// </summary>
        public static IDataObject GetDataObject()
        {
            string sErrMsg = "";

            try
            {
                return Clipboard.GetDataObject();
            }
            catch (System.Runtime.InteropServices.ExternalException exc)
            {
                // The paste message takes three arguments (text, error code, inner exception
                // text), one more than the copy message above.
                sErrMsg = String.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardPasteFailed
                    , exc.Message
                    , exc.ErrorCode
                    , exc.InnerException != null ? exc.InnerException.Message : "");
            }
            catch (Exception exc)
            {
                sErrMsg = String.Format(nmMUI.nmMUISupport.csErrMsg_ClipboardPasteFailed
                    , exc.Message
                    , ""
                    , exc.InnerException != null ? exc.InnerException.Message : "");
            }

            // Only reached after a catch, since a successful read returns inside the try.
            nmMessageBox.Show(Form.ActiveForm, sErrMsg
                , nmMUI.nmMUISupport.csErrCaption_ClipboardPasteFailed
                , MessageBoxButtons.OK
                , MessageBoxIcon.Error);

            return null;
        }
    }

    public class nmMessageBox
    {
        static bool _isShowing = false; // not accurate - only accounts for MessageBoxe.Show() calls
        /// <summary>
        /// Returns a Form's Parent, or its Owner when it has no Parent; for a control that is not a
        /// Form, the cast throws and the catch gives ctl.Parent.
        /// </summary>
        public static Control GetParent(Control ctl)
        {
            if (ctl == null)
            {
                return null;
            }

            try
            {
                Form form = (Form)ctl;
                Control parent = form.Parent;

                if (parent == null)
                {
                    // Top-level forms have no Parent, so Owner is how a dialog leads back to the
                    // form that opened it.
                    parent = form.Owner;
                }
                return parent;
            }
            catch
            {
                return ctl.Parent;
            }
        }

        public static Control ActiveForm
        {
            get
            {
                // Fallback chain: the active form, then the control behind the process main window
                // handle, then the last open form; null only if all three fail.
                Control ctl = Form.ActiveForm;
                if (ctl == null)
                {
                    ctl = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                }
                if (ctl == null)
                {
                    // get last form in the collection most likely to be top level form/control
                    ctl = (Application.OpenForms.Count > 0) ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
                }
                return ctl;
            }
        }

        /// <summary>
        /// Climbs GetParent until it returns null and returns the last control reached, i.e. the
        /// root of the parent/owner chain; a null start begins at ActiveForm.
        /// </summary>
        public static Control GetLowLevelControl(Control ctl)
        {
            if (ctl == null)
            {
                ctl = ActiveForm;
            }
            if (ctl == null)
            {
                return null;
            }

            Control parent = GetParent(ctl);
            while (parent != null)
            {
                try
                {
                    // ctl is moved up before the next lookup, so if GetParent throws, the loop
                    // stops on the highest control already reached.
                    ctl = parent;
                    parent = GetParent(ctl);
                }
                catch // sometimes the parent is already disposed... very strange
                {
                    break;
                }
            }

            return ctl;
        }

        /// <summary>
        /// The prefix is the root control's Tag text, followed by ". " only when the caption has
        /// non-blank text. Example: Tag "App" and caption "Save" give "App. ", while caption ""
        /// gives "App". A null root or a null Tag gives null.
        /// </summary>
        private static string GetPrefix(Control ctl, string caption)
        {
            ctl = GetLowLevelControl(ctl);
            if (ctl == null)
            {
                return null;
            }

            if (ctl.Tag == null)
            {
                return null;
            }

            // The separator depends on the caption, so WrapCaption and UnwrapCaption must be given
            // the same control and caption text to agree.
            return ctl.Tag.ToString() + ((caption != null) && caption.Trim().Length > 0 ? ". " : "");
        }

        /// <summary>
        /// Reverses WrapCaption: with Tag "App", "App. Save" finds prefix "App. " and returns
        /// "Save". A caption that does not start with the prefix is returned unchanged.
        /// </summary>
        public static string UnwrapCaption(Control ctl, string caption)
        {
            string prefix = GetPrefix(ctl, caption);
            if (prefix != null && prefix.Length > 0 && caption != null && caption.StartsWith(prefix))
            {
                caption = caption.Substring(prefix.Length);
            }
            return caption;
        }
        public static string UnwrapCaption(string caption)
        {
            return UnwrapCaption(null, caption);
        }

        public static string WrapCaption(Control ctl, string caption)
        {
            // With a null prefix, string concatenation treats it as empty, so the caption comes
            // back as is; a null prefix plus a null caption gives "".
            return GetPrefix(ctl, caption) + caption;
        }
        public static string WrapCaption(string caption) 
        {
            return WrapCaption(null, caption);
        }

        public static bool IsShowing
        {
            get
            {
                return _isShowing;
            }
        }

        /// <summary>
        /// Main implementation. bGetLowLevelParent chooses between the given owner and the root of
        /// its chain; the wrapped caption is also taken from that root.
        /// </summary>
        public static DialogResult Show(bool bGetLowLevelParent
            , Control owner
            , string msg
            , string caption
            , MessageBoxButtons buttons
            , MessageBoxIcon icon
            , MessageBoxDefaultButton defaultButton)
        {
            // While external management runs, the message is always reported there. A dialog is
            // skipped only when it is not Visible.
            if (lornetroExternalManagement.Started)
            {
                lornetroExternalManagement.MessageCodes imc;
                switch (icon)
                {
                    // Only the Error icon maps to Error; Warning, Question and Information icons
                    // are all reported as Information.
                    case MessageBoxIcon.Error:
                        imc = lornetroExternalManagement.MessageCodes.Error;
                        break;
                    default:
                        imc = lornetroExternalManagement.MessageCodes.Information;
                        break;
                }
                lornetroExternalManagement.ReportCurrentAppend(imc, msg);
                if (!lornetroExternalManagement.Visible)
                {
                    // Return the default response if not visible
                    switch (buttons)
                    {
                        // Each button set gets the answer that cancels or steps back, so
                        // unattended runs do not block. Example: YesNo returns No, OKCancel
                        // returns Cancel.
                        case MessageBoxButtons.AbortRetryIgnore:
                            return DialogResult.Ignore; // an opportunity to continue normally without blocking
                        case MessageBoxButtons.OK:
                            return DialogResult.OK;
                        case MessageBoxButtons.OKCancel:
                        case MessageBoxButtons.RetryCancel:
                        case MessageBoxButtons.YesNoCancel:
                            return DialogResult.Cancel;
                        case MessageBoxButtons.YesNo:
                            return DialogResult.No;
                        default:
                            return DialogResult.Cancel;
                    }
                }
            }
            if (bGetLowLevelParent)
            {
                // With a null owner this already resolves to the root of ActiveForm's chain, so
                // the null check below only matters when bGetLowLevelParent is false.
                owner = GetLowLevelControl(owner);
            }
            // Set before the owner is resolved and cleared only after the box closes, so IsShowing
            // is true for the whole time the dialog is up.
            _isShowing = true;
            if (owner == null)
            {
                owner = ActiveForm;
            }
            nmForm nmf = null;
            try
            {
                // A failed cast is swallowed so nmf stays null and the plain MessageBox path is
                // used; this includes a null owner, which casts to null without throwing.
                nmf = (nmForm)owner;
            }
            catch (Exception)
            {
            }
            // Wraps with the resolved owner, so the prefix comes from the root of that owner's
            // chain.
            string sWrappedCaption = WrapCaption(owner, caption);
            SharedLog.AddToLog(string.Format("MessageBox.Show(getLowLevelParent: {0}, parent: {1}, owner: {2}, buttons: {3}, icon: {4}, defaultButton: {5})\r\nCaption: {6}\r\nwrappedCaption: {7}\r\nMessage: {8}"
                , bGetLowLevelParent
                , nmf == null ? "null" : nmf.Name
                , owner == null ? "null" : owner.Name
                , (int)buttons
                , (int)icon
                , (int)defaultButton
                , caption == null ? "null" : caption
                , sWrappedCaption == null ? "null" : sWrappedCaption
                , msg == null ? "null" : msg
                ));

            DialogResult drRetVal = DialogResult.OK; // Default value
            
            if (nmf != null)
            {
                // An nmForm owner shows the box itself and gets the wrapped caption and default
                // button unchanged.
                drRetVal = nmf.ShowMessageBox(msg, sWrappedCaption, buttons, icon, defaultButton);
            }
            else
            {
                try
                {
                    // defaultButton is passed on this path as well as on the nmForm path.
                    drRetVal = MessageBox.Show(owner, msg, sWrappedCaption, buttons, icon, defaultButton);
                }
                catch (Exception)
                {
                    // Retries with no owner if showing the box against owner throws, for example
                    // when that window can no longer be used.
                    drRetVal = MessageBox.Show(null, msg, sWrappedCaption, buttons, icon, defaultButton);
                }
            }
            // The result is logged as its integer value, the same way buttons, icon and
            // defaultButton are logged above.
            SharedLog.AddToLog("Return: " + ((int)drRetVal).ToString());
            _isShowing = false;
            return drRetVal;
        }

        public static DialogResult Show(Control owner
            , string msg
            , string caption
            , MessageBoxButtons buttons
            , MessageBoxIcon icon
            , MessageBoxDefaultButton defaultButton)
        {
            return Show(true, owner, msg, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(Control owner
            , string msg
            , string caption
            , MessageBoxButtons buttons
            , MessageBoxIcon icon
            )
        {
            // Button1 is the default for every overload that does not take a defaultButton.
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
            return Show(true, owner, msg, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(Control owner
            , string msg
            , string caption
            , MessageBoxButtons buttons
            )
        {
            // Overloads without an icon use Information, and each of them passes on to the one
            // that adds the next missing value.
            return Show(owner
                    , msg
                    , caption
                    , buttons
                    , MessageBoxIcon.Information
                    );
        }

        public static DialogResult Show(Control owner
            , string msg
            , string caption
            )
        {
            return Show(owner
                , msg
                , caption
                , MessageBoxButtons.OK
                );
        }

        public static DialogResult Show(Control owner
            , string msg
            )
        {
            return Show(owner
                , msg
                , null
                );
        }

        public static DialogResult Show(
            string msg
            , string caption
            , MessageBoxButtons buttons
            , MessageBoxIcon icon
            )
        {
            return Show(null
                , msg
                , caption
                , buttons
                , icon
                );
        }

        public static void Show(string msg
            , string caption)
        {
            // The DialogResult is thrown away here and in Show(string), so these overloads are
            // only for OK-style notices.
            Show(null
                , msg
                , caption
                );
        }

        public static void Show(string msg)
        {
            // The cast to Control is needed: a bare null would match both Show(Control, string)
            // and Show(string, string), and the call would not compile.
            Show((Control)null, msg            );
        }


        public static void ShowError(string msg)
        {
            ShowError(null, msg, null);
        }

        public static void ShowError(string msg, string caption)
        {
            ShowError(null, msg, caption);
        }

        public static void ShowError(Control owner, string msg)
        {
            // Error boxes always use the OK button only and the Error icon; a null caption leaves
            // only the Tag prefix without ". " as the title.
            Show(owner
                    , msg
                    , null
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                    );
        }
        public static void ShowError(Control owner, string msg, string caption)
        {
            Show(owner
                , msg
                , caption
                , MessageBoxButtons.OK
                , MessageBoxIcon.Error
                );
        }
        
        public static void ShowWarning(string msg)
        {
            ShowWarning(msg, null);
        }

        public static void ShowWarning(Control owner, string msg)
        {
            ShowWarning(owner, msg, null);
        }
        public static void ShowWarning(string msg, string caption)
        {
            ShowWarning(null, msg, caption);
        }
        public static void ShowWarning(Control owner, string msg, string caption)
        {
            // Warnings use the Exclamation icon, which lornetroExternalManagement reports as
            // Information, not Error.
            Show(owner
                    , msg
                    , caption
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Exclamation
                    );
        }
        public static DialogResult ShowWarning(
            string msg
            , MessageBoxButtons buttons
        )
        {
            return ShowWarning(msg, null, buttons);
        }
        public static DialogResult ShowWarning(
            string msg
            , string caption
            , MessageBoxButtons buttons
        )
        {
            // A null owner leads Show to ActiveForm's root, both for the parent window and for the
            // caption prefix.
            return Show(null
                    , msg
                    , caption
                    , buttons
                    , MessageBoxIcon.Exclamation
                    );
        }
        public static DialogResult ShowWarning(Control owner, string msg
            , MessageBoxButtons buttons
            )
        {
            return Show(owner
                    , msg
                    , null
                    , buttons
                    , MessageBoxIcon.Exclamation
                    );
        }
        /// <summary>
        /// Button1 makes OK the default; pass Button2 to make Cancel the default for risky actions.
        /// </summary>
        public static DialogResult ShowWarningOkCancel(Control owner, string msg
            , string caption
            , MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1
            )
        {
            return Show(owner
                    , msg
                    , caption
                    , MessageBoxButtons.OKCancel
                    , MessageBoxIcon.Exclamation
                    , defaultButton
                    );
        }

        public static DialogResult ShowQuestionOkCancel(Control owner, string msg
            , string caption = null
            , MessageBoxDefaultButton defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1
            )
        {
            return Show(owner
                    , msg
                    , caption
                    , MessageBoxButtons.OKCancel
                    , MessageBoxIcon.Question
                    , defaultButton
                    );
        }
        public static DialogResult ShowQuestionOkCancel(string msg
            , MessageBoxDefaultButton defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1
            )
        {
            return ShowQuestionOkCancel(null, msg
                    , null
                    , defaultButton
                    );
        }

        /// <summary>
        /// Yes is the default button, because the overload chain fills in Button1.
        /// </summary>
        public static DialogResult ShowQuestionYesNo(string msg)
        {
            return ShowQuestionYesNo(null, msg, null);
        }

        public static DialogResult ShowQuestionYesNo(Control owner, string msg, string caption)
        {
            return Show(owner
                    , msg
                    , caption
                    , MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question
                    );
        }

        public static DialogResult ShowQuestionYesNoCancel(Control owner, string msg
            , string caption
            , MessageBoxDefaultButton defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1
            )
        {
            return Show(owner
                    , msg
                    , caption
                    , MessageBoxButtons.YesNoCancel
                    , MessageBoxIcon.Question
                    , defaultButton
                    );
        }
        public static DialogResult ShowQuestionYesNoCancel(Control owner, string msg
            , MessageBoxDefaultButton defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1
            )
        {
            return ShowQuestionYesNoCancel(owner, msg, null, defaultButton);
        }

        public static DialogResult ShowQuestionYesNoCancel(string msg)
        {
            // The enum argument selects the overload without a caption, which passes a null
            // caption on.
            return ShowQuestionYesNoCancel(null, msg, System.Windows.Forms.MessageBoxDefaultButton.Button1); ;
        }
    }
}
