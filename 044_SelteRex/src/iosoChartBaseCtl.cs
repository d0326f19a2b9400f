/*
 * A chart control that ignores exceptions raised while the base chart handles window messages.
 * When painting fails, it draws an error message instead, unless an OnPaintError handler takes
 * over. SetRedraw passes through to an nmRedrawDriver built on this control after the component
 * container is created.
 */
using nmGraphs;
using nmParamStudies;
using nmShared;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelteRex
{
    public class iosoChartBaseCtl : System.Windows.Forms.DataVisualization.Charting.Chart
    {
        private nmRedrawDriver _redrawDriver;
        private IContainer components;

        public iosoChartBaseCtl()
        {
            InitializeComponent();

            _redrawDriver = new(this);
        }

        public void SetRedraw(bool redraw)
        {
            _redrawDriver.SetRedraw(redraw);
        }

        /// <summary>
        /// Both branches pass the message to the base chart and drop any exception it throws, so
        /// such exceptions never reach the caller.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEMOVE = 0x200;
            if (WM_MOUSEMOVE == m.Msg)
            {
                try
                {
                    base.WndProc(ref m);
                }
                catch (System.Exception exc)
                {
                }
            }
            else
            {
                try
                {
                    base.WndProc(ref m);
                }
                catch (System.Exception exc)
                {
                }
            }
        }

        public delegate bool EventHandlerOnPaintError(object sender, PaintEventArgs e, Exception exc);
        public event EventHandlerOnPaintError OnPaintError;

        /// <summary>
        /// With no subscriber this returns false. With several subscribers, the multicast call
        /// returns only the last handler's result.
        /// </summary>
        private bool RaiseOnPaintError(PaintEventArgs e, Exception exc)
        {
            if (OnPaintError == null)
            {
                return false;
            }
            else
            {
                return OnPaintError(this, e, exc);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
            }
            catch (Exception ex)
            {
                // True means the handler dealt with the error, so the default error drawing is
                // skipped.
                if (this.RaiseOnPaintError(e, ex))
                {
                    return;
                }
                e.Graphics.FillRectangle(Brushes.White, this.ClientRectangle);
                // Height is halved in integer math before the float cast, so a height of 301 gives
                // 150.
                e.Graphics.DrawString("Error! Change settings or data.", this.Font, Brushes.Red, 5f, (float)(this.ClientRectangle.Height / 2));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
