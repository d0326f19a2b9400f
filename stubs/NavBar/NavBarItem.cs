// Stand-in for the in-house NavBar control library (namespace NavBar.NavBar): one item of the navigation bar
// and its icons, only the members that 009 nmNvgPnl uses. A change of a state repaints the bar that holds it.
using System.Collections.Generic;
using System.Drawing;
using nmSharedConst;

namespace NavBar.NavBar
{
    public class ItemIcon
    {
        public Image Default { get; set; }
        public Image Hover { get; set; }
        public Image Selected { get; set; }
        public Image Disabled { get; set; }
        public Image Lock { get; set; }
        public Image Lock_Disabled { get; set; }
    }

    public class NavBarItem
    {
        internal NavBarControl Owner;
        bool enabled = true, visible = true, locked, active;

        public nmNvgState ID { get; set; }
        public nmNvgState ParentID { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public ItemIcon Icon { get; set; }
        public int Height { get; set; } = 30;
        /// <summary>Left offset of a child's text.</summary>
        public int LeftChild { get; set; }
        public bool Expanded { get; set; }
        public bool SelectionIsPossible { get; set; } = true;
        public List<NavBarItem> Childs { get; set; } = new List<NavBarItem>();

        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public bool Locked { get { return locked; } set { locked = value; Changed(); } }
        public bool Active { get { return active; } set { active = value; Changed(); } }

        void Changed()
        {
            if (Owner != null)
                Owner.Invalidate();
        }
    }
}
