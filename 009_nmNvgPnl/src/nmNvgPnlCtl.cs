/*
 * Hosts a NavBarControl in a docked panel and fills it with a fixed tree of NavBarItem entries
 * keyed by nmNvgState, using bitmaps from the resource class and texts from nmMUISupportForm.
 * Callers drive the bar through ID-based getters and setters that look each item up with GetItem
 * and return quietly when the ID is not found. A user selection first raises the bar's
 * BeforeSelectedItem, turned here into BeforeButtonClick so a false result cancels it; an accepted
 * selection raises SelectedItem, passed on as ButtonClick with the item's ID.
 */
using NavBar;
using NavBar.NavBar;
using NavBar.NavBar.Themes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using nmWinControls;
using nmMUI;
using System.Windows.Forms;
using nmSharedConst;

namespace nmNvgPnl
{
    /// <summary>
    /// Carries the nmNvgState ID of the selected item, not a numeric index.
    /// </summary>
    public delegate void EventHandlerInt(nmNvgState iButtonIndex);
    public class nmCollectionOfButton : List<lornetroNvgButton>
    {
    }

    public class nmNvgPnlCtl : UserControl
    {


        private System.Windows.Forms.Panel pnlMain;
        private System.ComponentModel.IContainer components;
        private HelpProvider helpProvider;

        private ToolTip toolTip;
        protected List<lornetroNvgButton> m_clnBtn;
        private ImageList imageList1;
        private NavBarControl navBarControl;
        /// <summary>
        /// Field initializers run before the constructor body, so this tree is complete when
        /// Initialize receives it. Top-level items are 50 high; children are 30 high, indented by
        /// LeftChild 55, and name their parent through ParentID. Only Project has lock icons,
        /// EkApproximization has no Disabled icon and cannot be selected, and Archive has no
        /// tooltip.
        /// </summary>
        public List<NavBarItem> iosoNavBarItems = new List<NavBarItem> { new NavBarItem { ID = nmNvgState.Project, Text = nmMUISupportForm.nmNvgPnlCtl_Project, Icon = new ItemIcon { Default = Properties.Resources.icon_3, Hover = Properties.Resources.icon_3, Selected = Properties.Resources.icon_3, Disabled = Properties.Resources.icon_3n,  Lock = Properties.Resources.icon_3_lock, Lock_Disabled = Properties.Resources.icon_3n_lock}, ToolTip = nmMUISupportForm.nmNvgPnlCtl_Project_tooltip, Height = 50},
                     new NavBarItem { ID = nmNvgState.SingleCalc, Text = nmMUISupportForm.nmNvgPnlCtl_SingleCalc, Icon = new ItemIcon { Default = Properties.Resources.icon_6, Hover = Properties.Resources.icon_6, Selected = Properties.Resources.icon_6, Disabled = Properties.Resources.icon_6n }, Height = 50, ToolTip = nmMUISupportForm.nmNvgPnlCtl_SingleCalc_tooltip, Expanded = true, Childs = new List<NavBarItem>{
                        new NavBarItem{ ID = nmNvgState.SingleCalcStatus, ParentID=nmNvgState.SingleCalc, Text = nmMUISupportForm.nmNvgPnlCtl_Status, Height =30,  LeftChild = 55},
                       new NavBarItem{ ID = nmNvgState.SingleCalcProtocol, ParentID=nmNvgState.SingleCalc, Text = nmMUISupportForm.nmNvgPnlCtl_Protocol, Height =30,  LeftChild = 55},
                    }},

                    new NavBarItem { ID = nmNvgState.EkOptimization_VarOne, Text = nmMUISupportForm.nmNvgPnlCtl_Parametry, Icon = new ItemIcon { Default = Properties.Resources.icon_4, Hover = Properties.Resources.icon_4, Selected = Properties.Resources.icon_4, Disabled = Properties.Resources.icon_4n }, Height = 50, ToolTip = nmMUISupportForm.nmNvgPnlCtl_Parametry_tooltip, Expanded = true, Childs = new List<NavBarItem>{
                        new NavBarItem{ ID = nmNvgState.EkOptimization_VarOneStatus, ParentID=nmNvgState.EkOptimization_VarOne, Text = nmMUISupportForm.nmNvgPnlCtl_Status, Height =30,  LeftChild = 55},
                        new NavBarItem{ ID = nmNvgState.EkOptimization_VarOneProtocol, ParentID=nmNvgState.EkOptimization_VarOne, Text = nmMUISupportForm.nmNvgPnlCtl_Protocol, Height = 30, LeftChild =55, ToolTip = nmMUISupportForm.nmNvgPnlCtl_Protocol_plan_tooltip},
                    }},

                    new NavBarItem { ID = nmNvgState.EkSimu, Text = nmMUISupportForm.nmNvgPnlCtl_Optimize, Icon = new ItemIcon {Default = Properties.Resources.icon_5, Hover = Properties.Resources.icon_5, Selected = Properties.Resources.icon_5, Disabled = Properties.Resources.icon_5n }, Height = 50, ToolTip = nmMUISupportForm.nmNvgPnlCtl_Optimize_tooltip, Expanded = true, Childs = new List<NavBarItem>{
                        new NavBarItem{ ID = nmNvgState.EkSimuTask, ParentID=nmNvgState.EkSimu, Text = nmMUISupportForm.nmNvgPnlCtl_Task, Height =30,  LeftChild = 55, ToolTip = nmMUISupportForm.nmNvgPnlCtl_Task_tooltip},
                        new NavBarItem{ ID = nmNvgState.EkSimuStatus, ParentID=nmNvgState.EkSimu, Text = nmMUISupportForm.nmNvgPnlCtl_Status, Height =30,  LeftChild = 55},
                        new NavBarItem{ ID = nmNvgState.EkSimuProtocol, ParentID=nmNvgState.EkSimu, Text = nmMUISupportForm.nmNvgPnlCtl_Protocol, Height = 30, LeftChild =55},
                    }},
                    new NavBarItem { ID = nmNvgState.EkApproximization, Text = nmMUISupportForm.nmNvgPnlCtl_Approx, Height = 50, ToolTip = nmMUISupportForm.nmNvgPnlCtl_Approx_tooltip, Icon = new ItemIcon { Default = Properties.Resources.icon_PS, Hover = Properties.Resources.icon_PS, Selected = Properties.Resources.icon_PS}, SelectionIsPossible = false},
                    new NavBarItem { ID = nmNvgState.Archive, Text = nmMUISupportForm.nmNvgPnlCtl_Archive, Icon = new ItemIcon {Default = Properties.Resources.icon_8, Hover = Properties.Resources.icon_8, Selected = Properties.Resources.icon_8, Disabled = Properties.Resources.icon_8n }, Height = 50},
            };

#region BorderStyle
        /// <summary>
        /// Reads and writes the inner panel's border rather than the border of the user control
        /// itself.
        /// </summary>
        public  BorderStyle BorderStyle
        {
            get
            {
                return this.pnlMain.BorderStyle;
            }
            set
            {
                this.pnlMain.BorderStyle = value;
            }
        }
#endregion
                          
#region ButtonClick
        /// <summary>
        /// Private backing delegate; the public event's add and remove accessors only forward to
        /// it.
        /// </summary>
        event EventHandlerInt hButtonClick;
        public event EventHandlerInt ButtonClick
        {
            add
            {
                this.hButtonClick += value;
            }
            remove
            {
                this.hButtonClick -= value;
            }
        }
        /// <summary>
        /// Handlers run synchronously on the calling thread; when called from
        /// navBarControl_SelectedItem, any exception they throw is caught and dropped there.
        /// </summary>
        protected void FireButtonClick(nmNvgState iButtonIndex)
        {
            if (this.hButtonClick != null)
            {
                this.hButtonClick(iButtonIndex);
            }
        }
#endregion

#region BeforeButtonClick
        public event lornetroBeforeButtonClick BeforeButtonClick;

        /// <summary>
        /// Returns true when nobody subscribes, so selection goes ahead by default. With several
        /// subscribers, a multicast bool delegate yields only the last handler's return value, so
        /// earlier handlers cannot veto.
        /// </summary>
        protected bool FireBeforeButtonClick(nmNvgState iButtonIndex)
        {
            return (this.BeforeButtonClick == null)
                    || this.BeforeButtonClick(iButtonIndex);
        }
#endregion

        /// <summary>
        /// InitializeComponent has to run first because it creates navBarControl, which the
        /// following lines configure and fill.
        /// </summary>
        public nmNvgPnlCtl()
        {
            InitializeComponent();

            // Replaces the (0, 0) icon position set in InitializeComponent; it is set before
            // Initialize is called.
            navBarControl.IconLocation = new Point(3, 12);
            navBarControl.Initialize(iosoNavBarItems, new ThemeSelector(Theme.Silver).CurrentTheme);

            InitTextValuesnmNvgPnlnmNvgPnlCtl();

            // Archive starts hidden; callers can show it again with SetVisibleState.
            navBarControl.ItemChangeVisibility(false, nmNvgState.Archive);

        }

        private void InitTextValuesnmNvgPnlnmNvgPnlCtl()
        {
        }

        /// <summary>
        /// components holds the tooltip and image list; the panel and the bar are children in
        /// Controls and are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout: SuspendLayout and ResumeLayout batch the property changes, and
        /// both the panel and the bar fill the 403 by 706 control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmNvgPnlCtl));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.navBarControl = new NavBarControl();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Transparent;
            this.pnlMain.Controls.Add(this.navBarControl);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(403, 706);
            this.pnlMain.TabIndex = 0;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "expand_tree.png");
            this.imageList1.Images.SetKeyName(1, "collaps_tree.png");
            // 
            // navBarControl
            // 
            this.navBarControl.AutoVerticalScrollBar = false;
            this.navBarControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navBarControl.IconLocation = new System.Drawing.Point(0, 0);
            this.navBarControl.Location = new System.Drawing.Point(0, 0);
            this.navBarControl.Margin = new System.Windows.Forms.Padding(4);
            this.navBarControl.Name = "navBarControl";
            this.navBarControl.ShowItemsBorder = false;
            this.navBarControl.ShowSelectedGlyph = true;
            this.navBarControl.Size = new System.Drawing.Size(403, 706);
            this.navBarControl.TabIndex = 0;
            this.navBarControl.SelectedItem += new NavBarControl.SelectedItemEventHandler(this.navBarControl_SelectedItem);
            this.navBarControl.BeforeSelectedItem += new NavBarControl.BeforeSelectedItemEventHandler(this.navBarControl_BeforeSelectedItem);
            // 
            // NavigationPanelControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(209)))), ((int)(((byte)(223)))));
            this.Controls.Add(this.pnlMain);
            this.Name = "nmNvgPnlCtl";
            this.Size = new System.Drawing.Size(403, 706);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

#region 
        public void RegSaveSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }

        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }
#endregion
                   
        /// <summary>
        /// Returns false for an unknown ID, so callers cannot tell a missing item from an unlocked
        /// one.
        /// </summary>
        public bool isButtonLocked(nmNvgState id)
        {
            NavBarItem item = navBarControl.GetItem(id);

            if (item == null)
                return false;

            return item.Locked;
        }

        /// <summary>
        /// An unknown ID is ignored without any error.
        /// </summary>
        public void setButtonLocked(nmNvgState id, bool value)
        {
            NavBarItem item = navBarControl.GetItem(id);

            if (item == null)
                return;

            item.Locked = value;
        }

        public void VisibleAproxKey()
        {
        }

        /// <summary>
        /// As with isButtonLocked, false also means the ID was not found.
        /// </summary>
        public bool isButtonEnabled(nmNvgState id)
        {
            NavBarItem item = this.navBarControl.GetItem(id);

            if (item == null)
                return false;

            return item.Enabled;
        }

        /// <summary>
        /// Refresh repaints the bar at once instead of waiting for the next paint message.
        /// </summary>
        public void Redraw()
        {
            this.navBarControl.Refresh();
        }

        /// <summary>
        /// Unlike isButtonEnabled, this skips GetItem and leaves unknown IDs to ItemGetEnableState.
        /// </summary>
        public bool GetEnableState(nmNvgState id)
        {
            return navBarControl.ItemGetEnableState(id);
        }

        public bool GetVisibleState(nmNvgState id)
        {
            NavBarItem item = this.navBarControl.GetItem(id);

            if (item == null)
                return false;

            return item.Visible;
        }

        /// <summary>
        /// Returns early when the value is unchanged, so no repaint is queued; otherwise Invalidate
        /// queues a repaint of this control.
        /// </summary>
        public void SetVisibleState(nmNvgState id, bool visible)
        {
            NavBarItem item = navBarControl.GetItem(id);

            if (item == null)
                return;

            if (item.Visible == visible)
                return;

            item.Visible = visible;
            Invalidate();
        }

        /// <summary>
        /// Unlike SetVisibleState, no repaint is requested here.
        /// </summary>
        public void SetEnableState(nmNvgState id,  bool enable)
        {
            NavBarItem item = navBarControl.GetItem(id);

            if (item == null)
                return;

            if (item.Enabled == enable)
                return;

            item.Enabled = enable;
        }

        /// <summary>
        /// An unchanged value returns early; no repaint is requested here either.
        /// </summary>
        public void SetActiveState(nmNvgState id, bool active)
        {
            NavBarItem item = this.navBarControl.GetItem(id);

            if (item == null)
                return;

            if (item.Active == active)
                return;

            item.Active = active;
        }

        public nmNvgState GetSelectedID()
        {
            return navBarControl.GetSelectedID();
        }

        /// <summary>
        /// ST_UNDEFINED clears the selection instead of selecting an item. For example, with EkSimu
        /// selected, SetSelectedID(EkSimu) does nothing, SetSelectedID(ST_UNDEFINED) calls
        /// ItemUnselectAll, and SetSelectedID(Archive) calls ItemSelect(Archive).
        /// </summary>
        public void SetSelectedID(nmNvgState id)
        {
            if (GetSelectedID() == id)
                return;

            if (id == nmNvgState.ST_UNDEFINED)
            {
                navBarControl.ItemUnselectAll();
                return;
            }

            navBarControl.ItemSelect(id);
        }
            
        /// <summary>
        /// Lists all 13 IDs of iosoNavBarItems, 6 top-level items and 7 children; an item added to
        /// the tree must also be added here.
        /// </summary>
        public void EnableAll(bool bEnable)
        {
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.Project);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.SingleCalc);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.SingleCalcStatus);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.SingleCalcProtocol);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkOptimization_VarOne);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkOptimization_VarOneProtocol);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkOptimization_VarOneStatus);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkSimu);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkSimuTask);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkSimuStatus);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkSimuProtocol);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.Archive);
            navBarControl.ItemChangeEnable(bEnable, nmNvgState.EkApproximization);
        }

        private void nbtns_ButtonClick(object sender, EventArgs e)
        {
        }

        public void UpdateImages(bool enabled)
        {
        }
        /// <summary>
        /// Guards against re-entry: if a ButtonClick handler causes the bar to raise SelectedItem
        /// again, the nested call returns without firing.
        /// </summary>
        bool _nbtns_ButtonClick_Running = false;
        private void navBarControl_SelectedItem(NavBarItem item)
        {
            if (_nbtns_ButtonClick_Running)
                return;

            _nbtns_ButtonClick_Running = true;

            // Exceptions from handlers are swallowed so that the flag below is always reset and
            // later selections still fire.
            try
            {
                FireButtonClick(item.ID);
            }
            catch (Exception)
            {

            }
            
            _nbtns_ButtonClick_Running = false;
        }

        /// <summary>
        /// Cancel becomes true only when BeforeButtonClick returns false, and the bar then skips
        /// the selection.
        /// </summary>
        private void navBarControl_BeforeSelectedItem(NavBarItem item, ref bool Cancel)
        {
            Cancel = !FireBeforeButtonClick(item.ID);
        }
    }
}
