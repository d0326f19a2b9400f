/*
 * Shows grouped, checkable entries as a vertical stack of header lines and check controls inside
 * one scrolling panel, and converts between that stack and plain Group and Item objects. Assigning
 * Groups clears the panel and builds one check control per item plus a header line per titled
 * group. Groups and Items read the stack back from the panel's child controls, so the panel's
 * child order is the only state kept. UpdateGroupsChecked finds check controls by names built from
 * group and item positions, so it depends on the layout made by the last Groups assignment.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using nmWinControls;

namespace SelteRex
{
    public class iosoCheckListCtl : UserControl
    {
        /// <summary>
        /// Data for one section: a title and colors for its header line, plus its items in display
        /// order.
        /// </summary>
        public class Group
        {
            public static readonly Color ForeColorGray = Color.FromArgb(68, 68, 68);

            public string Text;
            public Color BackColor = SystemColors.Control;
            public Color ForeColor = ForeColorGray;
            public List<Item> Items = new List<Item>();

            public Group()
                : this(null)
            {
            }
            public Group(string text)
                : this(text, SystemColors.Control, ForeColorGray)
            {
            }
            public Group(string text, Color backColor, Color foreColor, params Item[] items)
            {
                this.Text = text;
                this.BackColor = backColor;
                this.ForeColor = foreColor;

                // The list is new at this point; a null or empty items array leaves the group with
                // no items.
                this.Items.Clear();
                if (items != null && items.Length > 0)
                    this.Items.AddRange(items);
            }

            public class Item
            {
                public string Text;
                public Color BackColor = SystemColors.Control;
                public Color ForeColor = Color.FromArgb(68, 68, 68);
                public bool Checked = false;
                public object Tag = null;

                public Item()
                    : this(null, SystemColors.Control, Group.ForeColorGray, false, null)
                {
                }
                public Item(string text, Color backColor, Color foreColor, bool check, object tag)
                {
                    this.Text = text;
                    this.BackColor = backColor;
                    this.ForeColor = foreColor;
                    this.Checked = check;
                    this.Tag = tag;
                }
            }
        }

        /// <summary>
        /// The designer sample controls below only appear at design time, because the constructor
        /// removes them from the panel.
        /// </summary>
        private IContainer components = null;
        private Panel pnlMain;
        private iosoCheckCtl ctlCheck5;
        private iosoCheckCtl ctlCheck4;
        private iosoCheckCtl ctlCheck3;
        private solriLinelLine lblGroup2;
        private iosoCheckCtl ctlCheck2;
        private iosoCheckCtl ctlCheck1;
        private solriLinelLine lblGroup1;

        public iosoCheckListCtl()
        {
            this.InitializeComponent();

            // Removes the designer samples, so the list stays empty until Groups is assigned.
            this.Clear();
        }

        private void Clear()
        {
            this.pnlMain.Controls.Clear();
        }
        /// <summary>
        /// For example, group 1 and item 2 give "ctlCheck1_2"; the underscore keeps (1,12) and
        /// (11,2) apart.
        /// </summary>
        private string CheckCtlNameByIndex(int groupIndex, int itemIndex)
        {
            return "ctlCheck" + groupIndex.ToString() + "_" + itemIndex.ToString();
        }

        public Group.Item[] Items
        {
            get
            {
                List<Group.Item> items = new List<Group.Item>();
                // Walking from the highest index down visits controls from top to bottom, because
                // with Dock=Top each later-added control sits above the earlier ones (the designer
                // adds lblGroup1 last and it is at y=0).
                for (int i = this.pnlMain.Controls.Count - 1; i >= 0; i--)
                {
                    Control control = this.pnlMain.Controls[i];
                    if (control is iosoCheckCtl)
                    {
                        iosoCheckCtl ctl = (iosoCheckCtl)control;
                        items.Add(new Group.Item(ctl.Text, ctl.BackColor, ctl.ForeColor, ctl.Checked, control.Tag));
                    }
                }
                return items.ToArray();
            }
        }
        public Group[] Groups
        {
            get
            {
                List<Group> groups = new List<Group>();
                // Same top-to-bottom walk as Items, but each header line starts a new group and
                // the check controls that follow it are added to that group.
                for (int i = this.pnlMain.Controls.Count - 1; i >= 0; i--)
                {
                    Control control = this.pnlMain.Controls[i];
                    if (control is solriLinelLine)
                    {
                        // Header colors are not read back, so each rebuilt group gets the default
                        // colors from Group(string).
                        groups.Add(new Group(((solriLinelLine)control).Text));
                    }
                    if (control is iosoCheckCtl)
                    {
                        // Items above any header go into an untitled group. For example, setting
                        // [A with no text and 2 items, B with 1 item] reads back as [untitled with
                        // 2 items, B with 1 item].
                        if (groups.Count == 0) groups.Add(new Group());
                        iosoCheckCtl ctl = (iosoCheckCtl)control;
                        groups[groups.Count - 1].Items.Add(new Group.Item(ctl.Text, ctl.BackColor, ctl.ForeColor, ctl.Checked, ctl.Tag));
                    }
                }
                return groups.ToArray();
            }
            set
            {
                Clear();
                if (value == null) return;

                // Groups and items are added in reverse so that, after Dock=Top stacking, the
                // first group's header ends up on top and items show in array order.
                for (int i = value.Length - 1; i >= 0 ; i--)
                {
                    Group group = value[i];
                    for (int z = group.Items.Count - 1; z >= 0; z--)
                    {
                        Group.Item item = group.Items[z];

                        iosoCheckCtl ctl = new iosoCheckCtl();
                        ctl.BackColor = item.BackColor;
                        ctl.ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
                        ctl.Checked = item.Checked;
                        ctl.CheckMode = iosoCheckCtl.CheckModes.Check;
                        ctl.DisableOnUncheck = false;
                        ctl.Dock = DockStyle.Top;
                        ctl.ForeColor = item.ForeColor;
                        ctl.FunctionsVisible = false;
                        ctl.Image = SelteRex.Properties.Resources.tmp;
                        ctl.ImageVisible = false;
                        ctl.InfoLabel = "";
                        ctl.InfoText = "";
                        ctl.InfoTextWidth = 47;
                        ctl.InfoVisible = false;
                        ctl.LineColor = item.ForeColor;
                        ctl.LinePropertiesVisible = false;
                        ctl.LineType = nmProjInfo.nmLineType.ltSolid;
                        ctl.LineWidth = 3;
                        ctl.Location = new Point(0, 26);
                        // The name records the group and item position in the assigned array,
                        // which is how UpdateGroupsChecked finds the control again.
                        ctl.Name = this.CheckCtlNameByIndex(i, z);
                        ctl.PointsBorderColor = SystemColors.Control;
                        ctl.PointsBorderWidth = 0;
                        ctl.PointsColor = item.ForeColor;
                        ctl.PointsSize = 8;
                        ctl.PointStyle = MarkerStyle.Star6;
                        ctl.Pressed = false;
                        ctl.PressEnabled = false;
                        ctl.SettingsVisible = false;
                        ctl.Shadows = 0;
                        ctl.Size = new Size(181, 30);
                        ctl.TabIndex = 15;
                        ctl.Text = item.Text;
                        ctl.UsePointsOnLine = false;
                        ctl.Tag = item.Tag;
                        this.pnlMain.Controls.Add(ctl);
                    }

                    // A group with null text gets no header line, so when reading back, its items
                    // are merged into the group above it.
                    if (group.Text != null)
                    {
                        solriLinelLine lbl = new solriLinelLine();
                        lbl.Parent = this.pnlMain;
                        lbl.BackColor = group.BackColor;
                        lbl.Dock = DockStyle.Top;
                        lbl.ForeColor = group.ForeColor;
                        lbl.LineColor = group.ForeColor;
                        lbl.LineType = solriLinelLine.LineTypes.Solid;
                        lbl.LineWidth = 2;
                        lbl.Location = new Point(0, 0);
                        lbl.Margin = new Padding(4, 4, 4, 4);
                        lbl.Name = "lblGroup" + i.ToString();
                        lbl.Size = new Size(181, 26);
                        lbl.Text = group.Text;
                        this.pnlMain.Controls.Add(lbl);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the check state on every check control in the panel and leaves the header lines
        /// unchanged.
        /// </summary>
        public void CheckAll(bool check)
        {
            foreach (Control control in this.pnlMain.Controls)
            {
                if (control is iosoCheckCtl)
                {
                    iosoCheckCtl ctl = (iosoCheckCtl)control;
                    ctl.Checked = check;
                }
            }
        }
        /// <summary>
        /// The array must have the same shape as the one last assigned to Groups. If a group other
        /// than the first had null text, the array returned by Groups has shifted indices and will
        /// not match these names.
        /// </summary>
        public void UpdateGroupsChecked(Group[] groups)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                Group group = groups[i];
                for (int z = 0; z < group.Items.Count; z++)
                {
                    Group.Item item = group.Items[z];

                    // The Controls string indexer returns null when no child has that name, so a
                    // missing position makes the next line throw.
                    iosoCheckCtl ctl = (iosoCheckCtl)this.pnlMain.Controls[this.CheckCtlNameByIndex(i, z)];
                    ctl.Checked = item.Checked;
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container before the base class releases the control
        /// and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer sample layout of two groups and five items. Children are added
        /// bottom-first, matching the reverse order used by the Groups setter.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new Panel();
            this.ctlCheck5 = new iosoCheckCtl();
            this.ctlCheck4 = new iosoCheckCtl();
            this.ctlCheck3 = new iosoCheckCtl();
            this.lblGroup2 = new solriLinelLine();
            this.ctlCheck2 = new iosoCheckCtl();
            this.ctlCheck1 = new iosoCheckCtl();
            this.lblGroup1 = new solriLinelLine();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Controls.Add(this.ctlCheck5);
            this.pnlMain.Controls.Add(this.ctlCheck4);
            this.pnlMain.Controls.Add(this.ctlCheck3);
            this.pnlMain.Controls.Add(this.lblGroup2);
            this.pnlMain.Controls.Add(this.ctlCheck2);
            this.pnlMain.Controls.Add(this.ctlCheck1);
            this.pnlMain.Controls.Add(this.lblGroup1);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(181, 239);
            this.pnlMain.TabIndex = 25;
            // 
            // ctlCheck5
            // 
            this.ctlCheck5.BackColor = Color.LemonChiffon;
            this.ctlCheck5.ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
            this.ctlCheck5.Checked = false;
            this.ctlCheck5.CheckMode = iosoCheckCtl.CheckModes.Check;
            this.ctlCheck5.DisableOnUncheck = false;
            this.ctlCheck5.Dock = DockStyle.Top;
            this.ctlCheck5.ForeColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck5.FunctionsVisible = false;
            this.ctlCheck5.Image = SelteRex.Properties.Resources.tmp;
            this.ctlCheck5.ImageVisible = false;
            this.ctlCheck5.InfoLabel = "XXX";
            this.ctlCheck5.InfoText = "?";
            this.ctlCheck5.InfoTextWidth = 47;
            this.ctlCheck5.InfoVisible = false;
            this.ctlCheck5.LineColor = Color.DarkGoldenrod;
            this.ctlCheck5.LinePropertiesVisible = false;
            this.ctlCheck5.LineType = nmProjInfo.nmLineType.ltDash;
            this.ctlCheck5.LineWidth = 3;
            this.ctlCheck5.Location = new Point(0, 172);
            this.ctlCheck5.Name = "ctlCheck5";
            this.ctlCheck5.PointsBorderColor = SystemColors.Control;
            this.ctlCheck5.PointsBorderWidth = 0;
            this.ctlCheck5.PointsColor = Color.Gold;
            this.ctlCheck5.PointsSize = 5;
            this.ctlCheck5.PointStyle = MarkerStyle.Triangle;
            this.ctlCheck5.Pressed = false;
            this.ctlCheck5.PressEnabled = false;
            this.ctlCheck5.SettingsVisible = false;
            this.ctlCheck5.Shadows = 0;
            this.ctlCheck5.Size = new Size(181, 30);
            this.ctlCheck5.TabIndex = 16;
            this.ctlCheck5.Text = "Sample Item5";
            this.ctlCheck5.UsePointsOnLine = false;
            // 
            // ctlCheck4
            // 
            this.ctlCheck4.BackColor = Color.LemonChiffon;
            this.ctlCheck4.ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
            this.ctlCheck4.Checked = false;
            this.ctlCheck4.CheckMode = iosoCheckCtl.CheckModes.Check;
            this.ctlCheck4.DisableOnUncheck = false;
            this.ctlCheck4.Dock = DockStyle.Top;
            this.ctlCheck4.ForeColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck4.FunctionsVisible = false;
            this.ctlCheck4.Image = SelteRex.Properties.Resources.tmp;
            this.ctlCheck4.ImageVisible = false;
            this.ctlCheck4.InfoLabel = "XXX";
            this.ctlCheck4.InfoText = "?";
            this.ctlCheck4.InfoTextWidth = 47;
            this.ctlCheck4.InfoVisible = false;
            this.ctlCheck4.LineColor = Color.DarkOliveGreen;
            this.ctlCheck4.LinePropertiesVisible = false;
            this.ctlCheck4.LineType = nmProjInfo.nmLineType.ltDash;
            this.ctlCheck4.LineWidth = 3;
            this.ctlCheck4.Location = new Point(0, 142);
            this.ctlCheck4.Name = "ctlCheck4";
            this.ctlCheck4.PointsBorderColor = SystemColors.Control;
            this.ctlCheck4.PointsBorderWidth = 0;
            this.ctlCheck4.PointsColor = Color.DarkOliveGreen;
            this.ctlCheck4.PointsSize = 5;
            this.ctlCheck4.PointStyle = MarkerStyle.Cross;
            this.ctlCheck4.Pressed = false;
            this.ctlCheck4.PressEnabled = false;
            this.ctlCheck4.SettingsVisible = false;
            this.ctlCheck4.Shadows = 0;
            this.ctlCheck4.Size = new Size(181, 30);
            this.ctlCheck4.TabIndex = 18;
            this.ctlCheck4.Text = "Sample Item4";
            this.ctlCheck4.UsePointsOnLine = false;
            // 
            // ctlCheck3
            // 
            this.ctlCheck3.BackColor = Color.LemonChiffon;
            this.ctlCheck3.ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
            this.ctlCheck3.Checked = false;
            this.ctlCheck3.CheckMode = iosoCheckCtl.CheckModes.Check;
            this.ctlCheck3.DisableOnUncheck = false;
            this.ctlCheck3.Dock = DockStyle.Top;
            this.ctlCheck3.ForeColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck3.FunctionsVisible = false;
            this.ctlCheck3.Image = SelteRex.Properties.Resources.tmp;
            this.ctlCheck3.ImageVisible = false;
            this.ctlCheck3.InfoLabel = "XXX";
            this.ctlCheck3.InfoText = "?";
            this.ctlCheck3.InfoTextWidth = 47;
            this.ctlCheck3.InfoVisible = false;
            this.ctlCheck3.LineColor = Color.Maroon;
            this.ctlCheck3.LinePropertiesVisible = false;
            this.ctlCheck3.LineType = nmProjInfo.nmLineType.ltDash;
            this.ctlCheck3.LineWidth = 3;
            this.ctlCheck3.Location = new Point(0, 112);
            this.ctlCheck3.Name = "ctlCheck3";
            this.ctlCheck3.PointsBorderColor = SystemColors.Control;
            this.ctlCheck3.PointsBorderWidth = 0;
            this.ctlCheck3.PointsColor = Color.Maroon;
            this.ctlCheck3.PointsSize = 5;
            this.ctlCheck3.PointStyle = MarkerStyle.Triangle;
            this.ctlCheck3.Pressed = false;
            this.ctlCheck3.PressEnabled = false;
            this.ctlCheck3.SettingsVisible = false;
            this.ctlCheck3.Shadows = 0;
            this.ctlCheck3.Size = new Size(181, 30);
            this.ctlCheck3.TabIndex = 5;
            this.ctlCheck3.Text = "Sample Item3";
            this.ctlCheck3.UsePointsOnLine = false;
            // 
            // lblGroup2
            // 
            this.lblGroup2.Dock = DockStyle.Top;
            this.lblGroup2.ForeColor = Color.DarkGray;
            this.lblGroup2.LineColor = Color.Silver;
            this.lblGroup2.LineType = solriLinelLine.LineTypes.Solid;
            this.lblGroup2.LineWidth = 2;
            this.lblGroup2.Location = new Point(0, 86);
            this.lblGroup2.Margin = new Padding(4);
            this.lblGroup2.Name = "lblGroup2";
            this.lblGroup2.Size = new Size(181, 26);
            this.lblGroup2.TabIndex = 10;
            this.lblGroup2.Text = "Sample Group2";
            // 
            // ctlCheck2
            // 
            this.ctlCheck2.BackColor = Color.MintCream;
            this.ctlCheck2.ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
            this.ctlCheck2.Checked = false;
            this.ctlCheck2.CheckMode = iosoCheckCtl.CheckModes.Check;
            this.ctlCheck2.DisableOnUncheck = false;
            this.ctlCheck2.Dock = DockStyle.Top;
            this.ctlCheck2.ForeColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck2.FunctionsVisible = false;
            this.ctlCheck2.Image = SelteRex.Properties.Resources.tmp;
            this.ctlCheck2.ImageVisible = false;
            this.ctlCheck2.InfoLabel = "XXX";
            this.ctlCheck2.InfoText = "?";
            this.ctlCheck2.InfoTextWidth = 47;
            this.ctlCheck2.InfoVisible = false;
            this.ctlCheck2.LineColor = Color.MediumSlateBlue;
            this.ctlCheck2.LinePropertiesVisible = false;
            this.ctlCheck2.LineType = nmProjInfo.nmLineType.ltDashDot;
            this.ctlCheck2.LineWidth = 3;
            this.ctlCheck2.Location = new Point(0, 56);
            this.ctlCheck2.Name = "ctlCheck2";
            this.ctlCheck2.PointsBorderColor = SystemColors.Control;
            this.ctlCheck2.PointsBorderWidth = 0;
            this.ctlCheck2.PointsColor = Color.MediumSlateBlue;
            this.ctlCheck2.PointsSize = 5;
            this.ctlCheck2.PointStyle = MarkerStyle.Circle;
            this.ctlCheck2.Pressed = false;
            this.ctlCheck2.PressEnabled = false;
            this.ctlCheck2.SettingsVisible = false;
            this.ctlCheck2.Shadows = 0;
            this.ctlCheck2.Size = new Size(181, 30);
            this.ctlCheck2.TabIndex = 8;
            this.ctlCheck2.Text = "Sample Item2";
            this.ctlCheck2.UsePointsOnLine = false;
            // 
            // ctlCheck1
            // 
            this.ctlCheck1.BackColor = Color.MintCream;
            this.ctlCheck1.ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
            this.ctlCheck1.Checked = false;
            this.ctlCheck1.CheckMode = iosoCheckCtl.CheckModes.Check;
            this.ctlCheck1.DisableOnUncheck = false;
            this.ctlCheck1.Dock = DockStyle.Top;
            this.ctlCheck1.ForeColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck1.FunctionsVisible = false;
            this.ctlCheck1.Image = SelteRex.Properties.Resources.tmp;
            this.ctlCheck1.ImageVisible = false;
            this.ctlCheck1.InfoLabel = "XXX";
            this.ctlCheck1.InfoText = "?";
            this.ctlCheck1.InfoTextWidth = 47;
            this.ctlCheck1.InfoVisible = false;
            this.ctlCheck1.LineColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck1.LinePropertiesVisible = false;
            this.ctlCheck1.LineType = nmProjInfo.nmLineType.ltSolid;
            this.ctlCheck1.LineWidth = 3;
            this.ctlCheck1.Location = new Point(0, 26);
            this.ctlCheck1.Name = "ctlCheck1";
            this.ctlCheck1.PointsBorderColor = SystemColors.Control;
            this.ctlCheck1.PointsBorderWidth = 0;
            this.ctlCheck1.PointsColor = Color.FromArgb(68, 68, 68);
            this.ctlCheck1.PointsSize = 8;
            this.ctlCheck1.PointStyle = MarkerStyle.Star6;
            this.ctlCheck1.Pressed = false;
            this.ctlCheck1.PressEnabled = false;
            this.ctlCheck1.SettingsVisible = false;
            this.ctlCheck1.Shadows = 0;
            this.ctlCheck1.Size = new Size(181, 30);
            this.ctlCheck1.TabIndex = 15;
            this.ctlCheck1.Text = "Sample Item1";
            this.ctlCheck1.UsePointsOnLine = false;
            // 
            // lblGroup1
            // 
            this.lblGroup1.Dock = DockStyle.Top;
            this.lblGroup1.ForeColor = Color.DarkGray;
            this.lblGroup1.LineColor = Color.Silver;
            this.lblGroup1.LineType = solriLinelLine.LineTypes.Solid;
            this.lblGroup1.LineWidth = 2;
            this.lblGroup1.Location = new Point(0, 0);
            this.lblGroup1.Margin = new Padding(4);
            this.lblGroup1.Name = "lblGroup1";
            this.lblGroup1.Size = new Size(181, 26);
            this.lblGroup1.TabIndex = 9;
            this.lblGroup1.Text = "Sample Group1";
            // 
            // iosoCheckListCtl
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "iosoCheckListCtl";
            this.Size = new Size(181, 239);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
