/*
 * An owner-drawn combo box that lets subscribers to OnRedrawItem draw each item first; when no
 * handler claims the drawing, OnDrawItem paints the background and the item text itself. When
 * ShowItemNumber is set, the item text is preceded by a formatted item index. The constructor
 * switches the control to fixed-height owner drawing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace nmWinControls {
    public class nmComboBox : System.Windows.Forms.ComboBox {
        #region Event declaration

        /// <summary>
        /// Backing delegate for the explicitly implemented OnRedrawItem event.
        /// </summary>
        private nmEventHandler_ComboBox_OnRedrawItem hOnRedrawItem;
        public event nmEventHandler_ComboBox_OnRedrawItem OnRedrawItem
        {
            add
            {
                hOnRedrawItem += value;
            }
            remove
            {
                hOnRedrawItem -= value;
            }
        }
        /// <summary>
        /// Every handler in the chain receives the same ref flag, which starts false, so a later
        /// handler sees what an earlier one set. The final value decides whether default drawing is
        /// skipped. With no subscribers the result is false.
        /// </summary>
        protected bool FireOnRedrawItem(DrawItemEventArgs e) {
            if (hOnRedrawItem != null) {
                bool bDrawHandled = false;
                hOnRedrawItem(this, e, ref bDrawHandled);
                return bDrawHandled;
            }
            return false;
        }
        #endregion

        /// <summary> 
        /// Required designer variable. 
        /// </summary>
        private System.ComponentModel.Container components;
        private HatchStyle m_Tmphs;

        private Guid m_gHatchStyleGUID = Guid.Empty;
        private Guid m_gColorGUID = Guid.Empty;

        // flag to determines if item number should be drawn 
        private bool b_ShowItemNumber;

        public nmComboBox() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Both fields hold type GUIDs. m_Tmphs is only used for its type, HatchStyle.
            m_gHatchStyleGUID = m_Tmphs.GetType( ).GUID;
            m_gColorGUID = typeof(System.Drawing.Color).GUID;

            // set owner drawing
            DrawMode = DrawMode.OwnerDrawFixed;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            // 
            // nmComboBox
            // 
            this.Name = "nmComboBox";
            this.Size = new System.Drawing.Size(150, 152);
        }

        protected override void OnDrawItem(DrawItemEventArgs e) {
            if (FireOnRedrawItem(e)) {
                return;
            }
            // An index of -1 means there is no item to draw. Handlers have already been invoked
            // with it.
            if (e.Index < 0) return;

            // get item's rectangle
            e.DrawBackground();
            Rectangle rRect = e.Bounds;
            if (ShowItemNumber) {
                // prepare item number string
                string strItemID = String.Format(nmMUI.nmMUISupport.csComboItemNumberFormat, e.Index.ToString());
                SizeF size = e.Graphics.MeasureString(strItemID, Font);
                e.Graphics.DrawString(strItemID, Font, new SolidBrush(e.ForeColor), rRect);
                // This shifts the text past the prefix. For example, a prefix measured at 20.7
                // pixels is truncated to 20, so the item text starts 20 pixels right in a
                // rectangle 20 pixels narrower.
                rRect.X += (int)size.Width;
                rRect.Width -= (int)size.Width;
            }
            e.Graphics.DrawString(Items[e.Index].ToString(), Font, new  SolidBrush(e.ForeColor), rRect );
        }
        
        [Category("Appearance")]
        public bool ShowItemNumber { get { return b_ShowItemNumber; } set { b_ShowItemNumber = value; } }
    }
}
