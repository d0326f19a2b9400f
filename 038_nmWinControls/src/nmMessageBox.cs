/*
 * Central entry point for message boxes. Every overload funnels into the seven-argument Show. When
 * lornetroExternalManagement is started, Show first hands it the message, and if its display is
 * hidden, returns a preset answer without showing anything. Otherwise Show climbs from the given
 * control to its topmost parent or owner, prefixes the caption with that root's Tag and logs the
 * call. It then shows the box through nmForm.ShowMessageBox when the owner is an nmForm, or
 * through MessageBox.Show otherwise.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;
using nmShared;

namespace nmWinControls
{
    public class nmMessageBox
    {
        /// <summary>
        /// Set just before the dialog is shown and cleared after its result is logged. The
        /// external-management early return never touches it.
        /// </summary>
        private static bool _isShowing = false;

        /// <summary>
        /// Moves one step up the chain. A Form goes to its Parent, or to its Owner when it has no
        /// Parent. Any other control makes the cast throw, so it goes to its Parent. Returns null
        /// at the top or for null input.
        /// </summary>
        public static Control GetParent(Control ctl)
        {
            if (ctl == null)
            {
                return null;
            }

            try
            {
                Form form = (Form) ctl; // roba da fare rabbia!
                Control p = form.Parent;
                if (p == null) p = form.Owner;
                return p;
            }
            catch 
            {
                return ctl.Parent;
            }
        }
        /// <summary>
        /// Null input starts from ActiveForm. GetParent is followed until it returns null. A
        /// TextBox in a Panel on a dialog owned by the main form therefore yields the main form,
        /// provided that form has neither Parent nor Owner.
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
                    ctl = parent;
                    parent = GetParent(ctl);
                }
                catch { break; }
            }
            return ctl;
        }

        /// <summary>
        /// Example: root Tag "Orders" with caption "Save" gives "Orders. ", while a null or blank
        /// caption gives just "Orders". Returns null when there is no root or the root's Tag is
        /// null.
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
            return ctl.Tag.ToString() + ((caption != null && caption.Trim().Length > 0) ? ". " : "");
        }

        /// <summary>
        /// Strips the prefix that GetPrefix would add for this caption. With root Tag "Orders",
        /// "Orders. Save" becomes "Save". A caption without the prefix comes back unchanged.
        /// </summary>
        public static string UnwrapCaption(Control ctl, string caption)
        {
            string prefix = GetPrefix(ctl, caption);
            if (prefix != null && prefix.Length > 0 && caption.StartsWith(prefix))
            {
                caption = caption.Substring(prefix.Length);
            }
            return caption;
        }

        public static string UnwrapCaption(string caption)
        {
            return UnwrapCaption(null, caption);
        }

        /// <summary>
        /// A null prefix concatenates as empty, so without a tagged root the caption is returned as
        /// given.
        /// </summary>
        public static string WrapCaption(System.Windows.Forms.Control ctl, string caption)
        {
            return GetPrefix(ctl, caption) + caption;
        }

        public static string WrapCaption(string caption)
        {
            return WrapCaption(null, caption);
        }

        /// <summary>
        /// Tries three sources in turn: the application's active form, the control behind the
        /// process main window handle, and the last form in Application.OpenForms. Returns null
        /// when all three fail.
        /// </summary>
        public static Control ActiveForm
        {
            get
            {
                Control controllo = System.Windows.Forms.Form.ActiveForm;
                if (controllo == null)
                {
                    // Control.FromHandle returns null when the handle does not belong to a control
                    // of this application.
                    controllo = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                }
                if (controllo == null)
                {
                    controllo = (System.Windows.Forms.Application.OpenForms.Count >= 1) ? System.Windows.Forms.Application.OpenForms[System.Windows.Forms.Application.OpenForms.Count - 1] : null;
                }
                return controllo;
            }
        }

        public static bool IsShowing
        {
            get
            {
                return _isShowing;
            }
        }

        /// <summary>
        /// When bGetLowLevelParent is true, owner is replaced with its topmost ancestor before
        /// display. Every other overload passes true.
        /// </summary>
        public static DialogResult Show(bool bGetLowLevelParent, System.Windows.Forms.Control owner, string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (lornetroExternalManagement.Started)
            {
                // MessageBoxIcon.Error shares its value with Hand and Stop, so those icons are
                // reported as errors too. Warning, Question and every other icon are reported as
                // Information.
                lornetroExternalManagement.MessageCodes ioCod = lornetroExternalManagement.MessageCodes.Information;
                if (icon == MessageBoxIcon.Error)
                {
                    ioCod = lornetroExternalManagement.MessageCodes.Error;
                }
                lornetroExternalManagement.ReportCurrentAppend(ioCod, msg);
                // When the external display is visible, the message is reported and also shown by
                // the code below.
                if (!lornetroExternalManagement.Visible)
                {
                    // Preset answers: Cancel whenever the buttons include Cancel, No for YesNo, OK
                    // for OK and Ignore for AbortRetryIgnore. Any other button set falls through
                    // to Cancel.
                    switch (buttons)
                    {
                        case MessageBoxButtons.OKCancel:
                        case MessageBoxButtons.YesNoCancel:
                        case MessageBoxButtons.RetryCancel:
                            return DialogResult.Cancel;
                        case MessageBoxButtons.YesNo:
                            return DialogResult.No;
                        case MessageBoxButtons.OK:
                            return DialogResult.OK;
                        case MessageBoxButtons.AbortRetryIgnore:
                            return DialogResult.Ignore;
                    }
                    return DialogResult.Cancel;
                }
            }

            nmForm parentForm = null;

            if (bGetLowLevelParent)
            {
                //gestisco la basifica che i parent di System.Windows.Forms siano a volte Formx e a volte i loro Parent
                owner = GetLowLevelControl(owner);
            }
            _isShowing = true;
            // A null owner reaches this point either as passed in or because no ancestor was
            // found; ActiveForm may still give null.
            if (owner == null)
            {
                owner = ActiveForm;
            }
            if (parentForm == null)
            {
                try
                {
                    // The cast throws for a control that is not an nmForm, leaving parentForm null
                    // so the standard MessageBox path is used. A null owner casts to null.
                    parentForm = (nmForm)owner;
                }
                catch (Exception err)
                {

                }
            }

            // The prefix is taken from the root of the final owner, so it comes from the same form
            // the box is attached to.
            string wrappedCaption = WrapCaption(owner, caption);
            // Logs the caption both before and after wrapping, so a prefix mismatch can be seen in
            // the log.
            nmShared.SharedLog.AddToLog(string.Format("MessageBox.Show(getLowLevelParent: {0}, parent: {1}, owner: {2}, buttons: {3}, icon: {4}, defaultButton: {5})\r\nCaption: {6}\r\nwrappedCaption: {7}\r\nMessage: {8}"
                                                , bGetLowLevelParent
                                                , parentForm == null ? "null" : parentForm.Name
                                                , owner == null ? "null" : owner.Name
                                                , (int)buttons, (int)icon, (int)defaultButton
                                                , caption == null ? "null" : caption
                                                , wrappedCaption == null ? "null" : wrappedCaption
                                                , msg == null ? "null" : msg));

            DialogResult retVal = DialogResult.OK;
            // An nmForm owner displays the box itself, with the wrapped caption and the chosen
            // default button.
            if (parentForm != null)
            {
                // defaultButton is passed on this path as well as to the MessageBox.Show calls below.
                retVal = parentForm.ShowMessageBox(msg, wrappedCaption, buttons, icon, defaultButton);
            }
            else
            {
                try
                {
                    // If showing with this owner throws, the box is shown again with no owner.
                    retVal = MessageBox.Show(owner, msg, wrappedCaption, buttons, icon, defaultButton);
                }
                catch (Exception err)
                {
                    retVal = MessageBox.Show(null, msg, wrappedCaption, buttons, icon, defaultButton);
                }
            }

            // The result is logged as its numeric DialogResult value, for example 1 for OK, 2 for
            // Cancel, 6 for Yes and 7 for No.
            nmShared.SharedLog.AddToLog("Return: " + ((int)retVal).ToString());
            _isShowing = false;
            return retVal;
        }
        public static DialogResult Show(System.Windows.Forms.Control owner, string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return Show(true, owner, msg, caption, buttons, icon, defaultButton);
        }
        public static DialogResult Show(System.Windows.Forms.Control owner, string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Button1 is the default when the caller gives none.
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
            return Show(true, owner, msg, caption, buttons, icon, defaultButton);
        }
        public static DialogResult Show(System.Windows.Forms.Control owner, string msg, string caption, MessageBoxButtons buttons)
        {
            // Information is the default icon; under external management it is reported as
            // Information.
            return Show(owner, msg, caption, buttons, MessageBoxIcon.Information);
        }
        public static DialogResult Show(System.Windows.Forms.Control owner, string msg, string caption)
        {
            return Show(owner, msg, caption, MessageBoxButtons.OK);
        }
        public static DialogResult Show(System.Windows.Forms.Control owner, string msg)
        {
            // A null caption means GetPrefix adds no ". " separator, so the title is just the root
            // Tag, or empty without one.
            return Show(owner, msg, null);
        }
        public static DialogResult Show(string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, msg, caption, buttons, icon);
        }
        public static void Show(string msg, string caption)
        {
            Show(null, msg, caption);
        }
        public static void Show(string msg)
        {
            // The cast selects the owner overload, because a bare null would match both
            // Show(Control, string) and Show(string, string).
            Show((System.Windows.Forms.Control)null, msg);
        }
        public static void ShowError(string msg)
        {
            ShowError(null, msg, null);
        }
        public static void ShowError(string msg, string caption)
        {
            ShowError(null, msg, caption);
        }
        public static void ShowError(System.Windows.Forms.Control owner, string msg)
        {
            // The Error icon is the only one that makes external management report an error code.
            Show(owner, msg, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public static void ShowError(System.Windows.Forms.Control owner, string msg, string caption)
        {
            Show(owner, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public static void ShowWarning(string msg)
        {
            ShowWarning(msg, null);
        }
        public static void ShowWarning(System.Windows.Forms.Control owner, string msg)
        {
            ShowWarning(owner, msg, null);
        }
        public static void ShowWarning(string msg, string caption)
        {
            ShowWarning(null, msg, caption);
        }
        public static void ShowWarning(System.Windows.Forms.Control owner, string msg, string caption)
        {
            // Exclamation has the same value as Warning, so this matches the icon used by
            // ShowWarningOkCancel.
            Show(owner, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        public static DialogResult ShowWarning(System.Windows.Forms.Control owner, string msg, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, msg, caption, buttons, MessageBoxIcon.Exclamation);
        }
        public static DialogResult ShowWarning(string msg, MessageBoxButtons buttons)
        {
            return ShowWarning(msg, null, buttons);
        }
        public static DialogResult ShowWarning(string msg, string caption, MessageBoxButtons buttons)
        {
            // No owner is passed, so the owner is resolved through ActiveForm.
            return Show(null, msg, caption, buttons, MessageBoxIcon.Exclamation);
        }
        public static DialogResult ShowWarning(System.Windows.Forms.Control owner, string msg, MessageBoxButtons buttons)
        {
            return Show(owner, msg, null, buttons, MessageBoxIcon.Exclamation);
        }
        public static DialogResult ShowWarningOkCancel(System.Windows.Forms.Control owner, string msg, string caption, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            // When external management is hidden, this returns Cancel without asking.
            return Show(owner, msg, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, defaultButton);
        }
        public static DialogResult ShowQuestionOkCancel(System.Windows.Forms.Control owner, string msg, string caption = null, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return Show(owner, msg, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, defaultButton);
        }
        public static DialogResult ShowQuestionOkCancel(string msg, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return ShowQuestionOkCancel(null, msg, null, defaultButton);
        }
        public static DialogResult ShowQuestionYesNo(string msg)
        {
            return ShowQuestionYesNo(null, msg, null);
        }
        public static DialogResult ShowQuestionYesNo(System.Windows.Forms.Control owner, string msg, string caption)
        {
            // When external management is hidden, this returns No without asking.
            return Show(owner, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        public static DialogResult ShowQuestionYesNoCancel(System.Windows.Forms.Control owner, string msg, string caption, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            // When external management is hidden, this returns Cancel without asking.
            return Show(owner, msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, defaultButton);
        }
        public static DialogResult ShowQuestionYesNoCancel(System.Windows.Forms.Control owner, string msg, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return ShowQuestionYesNoCancel(owner, msg, null, defaultButton);
        }
        public static DialogResult ShowQuestionYesNoCancel(string msg)
        {
            // Shown without an owner or caption, with Yes as the default button.
            return ShowQuestionYesNoCancel(null, msg, MessageBoxDefaultButton.Button1);
        }
    }
}
