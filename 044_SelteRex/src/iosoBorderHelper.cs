/*
 * Draws a one-pixel coloured rectangle over the outer edge of registered controls whose
 * BorderStyle is FixedSingle. Attach records each control and its colour in a static dictionary
 * and hooks its Paint event, while Dettach unhooks it and removes the entry. On each Paint, the
 * handler reads BorderStyle by reflection, takes the whole-window device context, draws at the
 * window edge and releases the context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

namespace SelteRex
{
	public class iosoBorderHelper
	{
        private class Info
        {
            public static readonly Color DefaultBorderColor = Color.FromArgb(198, 198, 198);
            public Control AttachedControl;
            public Color   BorderColor;

            public Info() { }

            public Info(Control ctl, Color clr)
            {
                AttachedControl = ctl;
                BorderColor = clr;
            }
        }

        /// <summary>
        /// The static dictionary holds strong references, so registered controls stay referenced
        /// until Dettach is called.
        /// </summary>
        private static Dictionary<Control, Info> Controls = new Dictionary<Control, Info>();

        // external method for getting DC.
        [DllImport("User32.dll")]
        static extern IntPtr GetWindowDC(IntPtr hWnd);

        // external method for relasing the resource.
        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        public static void Attach(Control ctl, Color clr)
        {
            // Attaching a control that is already registered is ignored, so its colour is kept and
            // Paint is not hooked twice.
            if (!Controls.ContainsKey(ctl))
            {
                Controls.Add(ctl, new Info(ctl, clr));
                ctl.Paint += OnPaint;
            }
        }

        public static void Attach(Control ctl)
        {
            Attach(ctl, Info.DefaultBorderColor);
        }

        public static void Attach(Color clrBorder, params Control[] ctls)
        {
            foreach (Control ctl in ctls)
            {
                Attach(ctl, clrBorder);
            }
        }

        public static void Attach(params Control[] ctls)
        {
            foreach (Control ctl in ctls)
            {
                Attach(ctl);
            }
        }

        public static void Dettach(Control ctl)
        {
            if (Controls.ContainsKey(ctl))
            {
                ctl.Paint -= OnPaint;
                Controls.Remove(ctl);
            }
        }

        private static void OnPaint(object sender, PaintEventArgs e)
        {
            // Check whether the 'BorderStyle' property to determine whether
	    // the edit control have to be paint.
            // Not all control have a border property. For a label border are means whether the text has a rectangle around.
            // So control with this property have to be excluded. It shouldn't be paint by this class!
            PropertyInfo[] arrayPropertyInfos = sender.GetType().GetProperties();
            PropertyInfo borderStyleProperty = arrayPropertyInfos.FirstOrDefault(x => x.Name == "BorderStyle");
            // Controls without a BorderStyle property are treated as None and skipped.
            BorderStyle bs = (BorderStyle)((null != borderStyleProperty) ? borderStyleProperty.GetValue(sender, null) : BorderStyle.None);
            if (bs != BorderStyle.FixedSingle)
                return;

            Control ctl2 = (Control) sender;
            if (!Controls.ContainsKey(ctl2))
                return;

            Info info = Controls[ctl2];
            // GetWindowDC covers the whole window, including the non-client border, so the
            // rectangle from 0,0 to Width-1,Height-1 paints over the system border.
            IntPtr hdc = GetWindowDC(ctl2.Handle);
            if (IntPtr.Zero != hdc)
            {
                using (Graphics g = Graphics.FromHdc(hdc))
                using (Brush brush = new SolidBrush(info.BorderColor))
                using (Pen pen = new Pen(brush, 1))
                {
                    g.DrawRectangle(pen, 0, 0,
                                    ctl2.Width - 1, ctl2.Height - 1);
                    g.Flush();
                }
                // The DC is released only after the Graphics object is disposed.
                ReleaseDC(ctl2.Handle, hdc);
            }
        }
	}
}
