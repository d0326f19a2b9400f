/*
 * Shows a progress dialog that worker threads drive through Progress, SetText, Stop and Visible,
 * each of which runs its work on the UI thread through a blocking Invoke when called from another
 * thread. A close from the button or the window frame is caught in FormClosing: while _userStop is
 * true and Cancellation is set, the close is refused, the token is cancelled once, and OnUserStop
 * is raised. Stop clears _userStop before calling Close so that close goes through, and the
 * handler then resets the flag for the next use. SetProgressLimits sets the bar range that later
 * Progress calls fill.
 */
using static nmMUI.nmMUISupport;
using System;
using System.Threading;
using System.Windows.Forms;

namespace SelteRex
{
    public partial class dlgProgress : Form
    {
        /// <summary>
        /// Set by the caller; while null, a user close simply closes the form, with no cancellation
        /// and no OnUserStop.
        /// </summary>
        public CancellationTokenSource Cancellation = null;

        private int _ProgressLimits;

        /// <summary>
        /// True means any close counts as a user request; only StopInternal sets it to false, just
        /// before its own Close.
        /// </summary>
        private bool _userStop = true;

        public dlgProgress()
        {
            InitializeComponent();
            try
            {
                InitTextValues();
            }
            catch (Exception)
            {
                //ignore
            }
        }

        private void InitTextValues()
        {
            Text = nmMUI.nmMUISupport.Approximator.dlgProgress_Text;
            pbCancel.Text = nmMUI.nmMUISupport.Approximator.dlgProgress_pbCancel_Text;
        }

        public int ProgressLimits
        {
            get { return _ProgressLimits; }
        }

        /// <summary>
        /// Resets the bar to 0 with a step of 1, so with steps = 10 it takes ten Progress() calls
        /// to fill it.
        /// </summary>
        public void SetProgressLimits(int steps)
        {
            _ProgressLimits = steps;
            progressBar.Minimum = 0;
            progressBar.Maximum = steps;
            progressBar.Step = 1;
            progressBar.Value = progressBar.Minimum;
        }

        /// <summary>
        /// Once cancellation is requested, increments are ignored. An increment that would pass
        /// Maximum is dropped whole rather than clamped: with Value 9, Maximum 10 and progressSteps
        /// 2, the value stays 9.
        /// </summary>
        private void ProgressInternal(int progressSteps)
        {
            try
            {
                if (Cancellation != null &&
                    Cancellation.IsCancellationRequested)
                {
                    return;
                }

                int progress = progressSteps*progressBar.Step;
                if (progressBar.Value + progress <= progressBar.Maximum)
                {
                    progressBar.Value = progressBar.Value + progress;
                }
                progressBar.Refresh();
            }
            catch (Exception)
            {
                //ignore
            }
        }

        public void Progress()
        {
            Progress(1);
        }

        /// <summary>
        /// Invoke blocks the calling worker until the bar has been updated on the UI thread.
        /// </summary>
        public void Progress(int progressSteps)
        {
            if (InvokeRequired)
            {
                Invoke(new ProgressInternalDelegate(ProgressInternal), new object[] {progressSteps});
                return;
            }
            ProgressInternal(progressSteps);
        }

        /// <summary>
        /// Clearing the flag first lets the FormClosing handler allow this close.
        /// </summary>
        public void StopInternal()
        {
            _userStop = false;
            Close();
        }

        public void Stop()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(StopInternal));
                return;
            }
            StopInternal();
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        public event EventHandler OnUserStop;

        private void RaiseOnUserStop()
        {
            if (OnUserStop != null)
            {
                OnUserStop(this, EventArgs.Empty);
            }
        }

        private void dlgProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_userStop)
                {
                    if (Cancellation != null)
                    {
                        if (!Cancellation.IsCancellationRequested)
                        {
                            Cancellation.Cancel();
                            Text = nmMUI.nmMUISupport.Approximator.dlgProgress_Text2;
                            pbCancel.Enabled = false;
                        }

                        // The close is refused even when cancellation was already requested, so
                        // each further close attempt keeps the form open and raises OnUserStop
                        // again until Stop is called.
                        e.Cancel = true;
                        RaiseOnUserStop();
                    }
                }
                else
                {
                    // This close came from Stop, so the button, caption and flag are restored for
                    // the next time the dialog is shown.
                    pbCancel.Enabled = true;
                    Text = nmMUI.nmMUISupport.Approximator.dlgProgress_Text3;
                    _userStop = true;
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        private void SetTextInternal(string caption)
        {
            Text = caption;
            Refresh();
        }

        public void SetText(string caption)
        {
            if (InvokeRequired)
            {
                Invoke(new SetTextDelegate(SetTextInternal), new object[] {caption});
                return;
            }
            SetTextInternal(caption);
        }

        private delegate bool GetVisibleDelegate();

        private delegate void ProgressInternalDelegate(int progressSteps);

        private delegate void SetTextDelegate(string caption);

        private delegate void SetVisibleDelegate(bool value);

        private bool GetVisible()
        {
            return base.Visible;
        }

        private void SetVisible(bool value)
        {
            base.Visible = value;
        }

        /// <summary>
        /// Hides Form.Visible so that reads and writes from other threads run on the UI thread. The
        /// getter returns false if the call throws.
        /// </summary>
        public new bool Visible
        {
            get
            {
                try
                {
                    if (InvokeRequired)
                    {
                        return (bool) Invoke(new GetVisibleDelegate(GetVisible));
                    }
                    return GetVisible();
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new SetVisibleDelegate(SetVisible), new object[] {value});
                    return;
                }
                SetVisible(value);
            }
        }
    }
}
