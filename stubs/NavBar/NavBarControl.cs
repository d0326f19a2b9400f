// Stand-in for the in-house NavBar control library (namespace NavBar.NavBar): the navigation bar control,
// only the members that 009 nmNvgPnl uses. It draws its items from top to bottom (an expanded item's
// children below it), and a click on an enabled, unlocked item asks BeforeSelectedItem (which may cancel),
// selects the item if it can be selected and raises SelectedItem.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmSharedConst;
using NavBar.NavBar.Themes;

namespace NavBar.NavBar
{
    public class NavBarControl : UserControl
    {
        public delegate void SelectedItemEventHandler(NavBarItem item);
        public delegate void BeforeSelectedItemEventHandler(NavBarItem item, ref bool Cancel);

        public event SelectedItemEventHandler SelectedItem;
        public event BeforeSelectedItemEventHandler BeforeSelectedItem;

        List<NavBarItem> items = new List<NavBarItem>();
        NavBarTheme theme = new ThemeSelector(Theme.Silver).CurrentTheme;
        NavBarItem selected;
        ToolTip toolTip = new ToolTip();
        NavBarItem toolTipItem;

        public NavBarControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public Point IconLocation { get; set; }
        public bool AutoVerticalScrollBar { get; set; }
        public bool ShowItemsBorder { get; set; }
        public bool ShowSelectedGlyph { get; set; }

        public void Initialize(List<NavBarItem> navBarItems, NavBarTheme navBarTheme)
        {
            items = navBarItems;
            theme = navBarTheme;
            BackColor = theme.BackColor;
            foreach (NavBarItem item in All())
                item.Owner = this;
            Invalidate();
        }

        IEnumerable<NavBarItem> All()
        {
            foreach (NavBarItem item in items)
            {
                yield return item;
                foreach (NavBarItem child in item.Childs)
                    yield return child;
            }
        }

        /// <summary>The visible items in the order drawn, each with its rectangle.</summary>
        IEnumerable<KeyValuePair<NavBarItem, Rectangle>> Layout()
        {
            int y = 0;
            foreach (NavBarItem item in items)
            {
                if (!item.Visible)
                    continue;
                yield return new KeyValuePair<NavBarItem, Rectangle>(item, new Rectangle(0, y, Width, item.Height));
                y += item.Height;
                if (!item.Expanded)
                    continue;
                foreach (NavBarItem child in item.Childs)
                {
                    if (!child.Visible)
                        continue;
                    yield return new KeyValuePair<NavBarItem, Rectangle>(child, new Rectangle(0, y, Width, child.Height));
                    y += child.Height;
                }
            }
        }

        NavBarItem ItemAt(Point pt)
        {
            foreach (var pair in Layout())
                if (pair.Value.Contains(pt))
                    return pair.Key;
            return null;
        }

        public NavBarItem GetItem(nmNvgState id)
        {
            foreach (NavBarItem item in All())
                if (item.ID == id)
                    return item;
            return null;
        }

        public bool ItemGetEnableState(nmNvgState id)
        {
            NavBarItem item = GetItem(id);
            return item != null && item.Enabled;
        }

        public void ItemChangeEnable(bool enable, nmNvgState id)
        {
            NavBarItem item = GetItem(id);
            if (item != null)
                item.Enabled = enable;
        }

        public void ItemChangeVisibility(bool visible, nmNvgState id)
        {
            NavBarItem item = GetItem(id);
            if (item != null)
                item.Visible = visible;
        }

        public nmNvgState GetSelectedID()
        {
            return selected == null ? nmNvgState.ST_UNDEFINED : selected.ID;
        }

        public void ItemUnselectAll()
        {
            selected = null;
            Invalidate();
        }

        /// <summary>Selects the item as the program asks (no BeforeSelectedItem); an unknown ID clears the selection.</summary>
        public void ItemSelect(nmNvgState id)
        {
            selected = GetItem(id);
            Invalidate();
            if (selected != null && SelectedItem != null)
                SelectedItem(selected);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            NavBarItem item = ItemAt(e.Location);
            if (e.Button != MouseButtons.Left || item == null || !item.Enabled || item.Locked)
                return;
            bool cancel = false;
            if (BeforeSelectedItem != null)
                BeforeSelectedItem(item, ref cancel);
            if (cancel)
                return;
            if (item.SelectionIsPossible)
            {
                selected = item;
                Invalidate();
            }
            if (SelectedItem != null)
                SelectedItem(item);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            NavBarItem item = ItemAt(e.Location);
            if (item == toolTipItem)
                return;
            toolTipItem = item;
            toolTip.SetToolTip(this, item == null ? null : item.ToolTip);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            using (var font = new Font(Font.FontFamily, 9.75f))
            using (var bold = new Font(Font.FontFamily, 9.75f, FontStyle.Bold))
            {
                foreach (var pair in Layout())
                {
                    NavBarItem item = pair.Key;
                    Rectangle r = pair.Value;
                    bool child = item.Childs.Count == 0 && item.LeftChild > 0;
                    Color back = item == selected ? theme.SelectedBackColor : child ? theme.BackColor : theme.ItemBackColor;
                    using (var b = new SolidBrush(back))
                        g.FillRectangle(b, r);
                    if (ShowItemsBorder || !child)
                        using (var p = new Pen(theme.BorderColor))
                            g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);

                    int textLeft = child ? item.LeftChild : IconLocation.X + 4;
                    Image icon = IconOf(item);
                    if (icon != null)
                    {
                        g.DrawImage(icon, r.Left + IconLocation.X, r.Top + IconLocation.Y, icon.Width, icon.Height);
                        textLeft = IconLocation.X + icon.Width + 8;
                    }
                    Color fore = item.Enabled ? theme.TextColor : theme.DisabledTextColor;
                    Rectangle tr = new Rectangle(textLeft, r.Top, r.Width - textLeft - 16, r.Height);
                    TextRenderer.DrawText(g, item.Text, item.Active || item == selected ? bold : font, tr, fore,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                    if (item == selected && ShowSelectedGlyph)
                    {
                        int cy = r.Top + r.Height / 2;
                        using (var b = new SolidBrush(theme.BorderColor))
                            g.FillPolygon(b, new[] { new Point(r.Right - 4, cy - 6), new Point(r.Right - 4, cy + 6), new Point(r.Right - 10, cy) });
                    }
                }
            }
        }

        static Image IconOf(NavBarItem item)
        {
            ItemIcon icon = item.Icon;
            if (icon == null)
                return null;
            if (item.Locked)
                return (item.Enabled ? icon.Lock : icon.Lock_Disabled) ?? icon.Default;
            return (item.Enabled ? icon.Default : icon.Disabled) ?? icon.Default;
        }
    }
}
