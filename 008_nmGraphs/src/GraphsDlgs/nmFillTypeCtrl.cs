/*
 * Implements a user control for editing how a histogram column is filled: none, solid in a chosen
 * colour, or one of the listed hatch patterns. SetDlgData (or the FilledHistColumn setter) stores
 * the column, copies its colour into the swatch button and combo fore colour, then rebuilds the
 * combo list and reselects the column's current fill. InitHistColumn writes the control's state
 * back into the stored column and raises AfterFillPropUpdated; it runs after each rebuild, on each
 * selection change and in the FilledHistColumn getter. The colour dialog path rebuilds the list so
 * the solid item and hatch swatches pick up the new colour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using nmWinControls;
using nmProjInfo;
using nmMUI;

// Pure UserIntarface element
namespace nmGraphs.GraphsDlgs
{
    public class nmFillTypeCtrl : System.Windows.Forms.UserControl
    {
        private GroupBox gbFillProp;
        private Label lblColor;
        private Button pbColorClick;
        /// <summary>
        /// Swatch whose BackColor holds the colour that InitHistColumn writes to the column; its
        /// bounds lie inside those of pbColorClick.
        /// </summary>
        private nmButton pbColor;        
        /// <summary>
        /// Owner-drawn list: item 0 is the localized "none" text, item 1 is a boxed Color standing
        /// for solid fill, and the remaining items are hatch-style names.
        /// </summary>
        private nmComboBox cbFillType;
        private Label lblType;
        private HelpProvider helpProvider;
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private ColorDialog colorDialog;
        /// <summary>
        /// Column being edited; null until SetDlgData gets a non-null column, and every method that
        /// uses it returns early while it is null.
        /// </summary>
        public nmHistColumn m_hsHistColumn;

        public nmFillTypeCtrl()
        {
            // Must run first, because the two init calls below assign into controls that it
            // creates.
            InitializeComponent();
            InitTextValuesnmGraphsDlgsnmFillTypeCtrl();
            InitHelpTextValuesnmGraphsGraphsDlgsnmFillTypeCtrl();
        }
        private void InitTextValuesnmGraphsDlgsnmFillTypeCtrl()
        {
	        gbFillProp.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmFillTypeCtrl_GroupBox_gbFillProp_Text;
	        lblColor.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmFillTypeCtrl_Label_lblColor_Text;
	        lblType.Text = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmFillTypeCtrl_Label_lblType_Text;
        }
        private void InitHelpTextValuesnmGraphsGraphsDlgsnmFillTypeCtrl()
        {
	        // Replaces the help file that InitializeComponent sets with the path for the current
	        // language.
	        helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

	        helpProvider.SetHelpString(pbColorClick,nmMUI.nmMUISupportHelp.nmGraphs_GraphsDlgs_nmFillTypeCtrl_Button_pbColorClick_helpProvider_HelpString);
	        helpProvider.SetHelpString(cbFillType,nmMUI.nmMUISupportHelp.nmGraphs_GraphsDlgs_nmFillTypeCtrl_nmComboBox_cbFillType_helpProvider_HelpString);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbFillProp = new System.Windows.Forms.GroupBox();
            this.pbColor = new nmWinControls.nmButton();
            this.pbColorClick = new System.Windows.Forms.Button();
            this.cbFillType = new nmWinControls.nmComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.lblColor = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.gbFillProp.SuspendLayout();
            this.SuspendLayout();
            
            this.gbFillProp.Controls.Add(this.pbColor);            
            this.gbFillProp.Controls.Add(this.pbColorClick);
            this.gbFillProp.Controls.Add(this.cbFillType);
            this.gbFillProp.Controls.Add(this.lblType);
            this.gbFillProp.Controls.Add(this.lblColor);
            this.gbFillProp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFillProp.Location = new System.Drawing.Point(0, 0);
            this.gbFillProp.Name = "gbFillProp";
            this.helpProvider.SetShowHelp(this.gbFillProp, false);
            this.gbFillProp.Size = new System.Drawing.Size(480, 150);
            this.gbFillProp.TabIndex = 19;
            this.gbFillProp.TabStop = false;
            this.gbFillProp.Text = "Заливка";
            this.pbColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;

            this.helpProvider.SetHelpNavigator(this.pbColor, System.Windows.Forms.HelpNavigator.Topic);
            this.pbColor.Location = new System.Drawing.Point(96, 54);
            this.pbColor.Name = "pbColor";
            this.helpProvider.SetShowHelp(this.pbColor, true);
            this.pbColor.Size = new System.Drawing.Size(52, 16);
            this.pbColor.TabIndex = 2;
            this.pbColor.TabStop = false;
            
            this.helpProvider.SetHelpNavigator(this.pbColorClick, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbColorClick, "Открывает диалоговое окно для выбора цвета заливки столбцов.");
            this.pbColorClick.Location = new System.Drawing.Point(88, 49);
            this.pbColorClick.Name = "pbColorClick";
            this.helpProvider.SetShowHelp(this.pbColorClick, true);
            this.pbColorClick.Size = new System.Drawing.Size(68, 26);
            this.pbColorClick.TabIndex = 2;
            this.pbColorClick.Click += new System.EventHandler(this.pbColorClick_Click);
            
            this.cbFillType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFillType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpNavigator(this.cbFillType, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cbFillType, "Выпадающий список выбора типа заливки столбцов.");
            this.cbFillType.Location = new System.Drawing.Point(88, 24);
            this.cbFillType.Name = "cbFillType";
            this.helpProvider.SetShowHelp(this.cbFillType, true);
            this.cbFillType.ShowItemNumber = true;
            this.cbFillType.Size = new System.Drawing.Size(272, 21);
            this.cbFillType.TabIndex = 1;
            this.cbFillType.OnRedrawItem += new nmWinControls.nmEventHandler_ComboBox_OnRedrawItem(this.cbFillType_OnRedrawItem);
            this.cbFillType.SelectedIndexChanged += new System.EventHandler(this.cbFillType_SelectedIndexChanged);
            
            this.lblType.Location = new System.Drawing.Point(16, 24);
            this.lblType.Name = "lblType";
            this.helpProvider.SetShowHelp(this.lblType, false);
            this.lblType.Size = new System.Drawing.Size(80, 16);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Тип:";
            
            this.lblColor.Location = new System.Drawing.Point(16, 54);
            this.lblColor.Name = "lblColor";
            this.helpProvider.SetShowHelp(this.lblColor, false);
            this.lblColor.Size = new System.Drawing.Size(80, 16);
            this.lblColor.TabIndex = 31;
            this.lblColor.Text = "Цвет:";
            
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            this.Controls.Add(this.gbFillProp);
            this.Name = "nmFillTypeCtrl";
            this.Size = new System.Drawing.Size(480, 150);
            
            this.gbFillProp.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers
        private void pbColorClick_Click(object sender, System.EventArgs e)
        {
            // Preloads the dialog with the current swatch colour; a cancelled dialog leaves
            // everything unchanged.
            colorDialog.Color = pbColor.BackColor;
            if (DialogResult.OK != colorDialog.ShowDialog(this))
            {
                return;
            }
            pbColor.BackColor = colorDialog.Color;
            // The combo fore colour feeds both the Color item added in InitComboBox and the fore
            // colour used for hatch swatches when items are drawn.
            cbFillType.ForeColor = colorDialog.Color;
            // Rebuilding reselects the fill from m_hsHistColumn.FillType and then InitHistColumn
            // stores the new pbColor colour; with no column set, only the visible colours change.
            this.InitComboBox(m_hsHistColumn);
        }
        #endregion

        private void InitComboBox(nmHistColumn hsHistColumn)
        {
            if(hsHistColumn == null) return;
            cbFillType.Items.Clear();
            cbFillType.Items.Add(nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmFillTypeCtrl_cbFillType_Item0);
            cbFillType.Items.Add(cbFillType.ForeColor);
            cbFillType.Items.AddRange(new object[] {
                nmMUI.nmMUISupport.cs_HatchStyle_BackwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_Cross,
                nmMUI.nmMUISupport.cs_HatchStyle_DarkDownwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_DarkHorizontal,
                nmMUI.nmMUISupport.cs_HatchStyle_DarkUpwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_DarkVertical,
                nmMUI.nmMUISupport.cs_HatchStyle_DashedDownwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_DashedHorizontal,
                nmMUI.nmMUISupport.cs_HatchStyle_DashedUpwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_DashedVertical,
                nmMUI.nmMUISupport.cs_HatchStyle_DiagonalBrick,
                nmMUI.nmMUISupport.cs_HatchStyle_DiagonalCross,
                nmMUI.nmMUISupport.cs_HatchStyle_Divot,
                nmMUI.nmMUISupport.cs_HatchStyle_DottedDiamond,
                nmMUI.nmMUISupport.cs_HatchStyle_DottedGrid,
                nmMUI.nmMUISupport.cs_HatchStyle_ForwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_Horizontal,
                nmMUI.nmMUISupport.cs_HatchStyle_HorizontalBrick,
                nmMUI.nmMUISupport.cs_HatchStyle_LargeCheckerBoard,
                nmMUI.nmMUISupport.cs_HatchStyle_LargeConfetti,
                nmMUI.nmMUISupport.cs_HatchStyle_LightDownwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_LightHorizontal,
                nmMUI.nmMUISupport.cs_HatchStyle_LightUpwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_LightVertical,
                nmMUI.nmMUISupport.cs_HatchStyle_NarrowHorizontal,
                nmMUI.nmMUISupport.cs_HatchStyle_NarrowVertical,
                nmMUI.nmMUISupport.cs_HatchStyle_OutlinedDiamond,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent05,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent10,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent20,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent25,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent30,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent40,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent50,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent60,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent70,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent75,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent80,
                nmMUI.nmMUISupport.cs_HatchStyle_Percent90,
                nmMUI.nmMUISupport.cs_HatchStyle_Plaid,
                nmMUI.nmMUISupport.cs_HatchStyle_Shingle,
                nmMUI.nmMUISupport.cs_HatchStyle_SmallCheckerBoard,
                nmMUI.nmMUISupport.cs_HatchStyle_SmallConfetti,
                nmMUI.nmMUISupport.cs_HatchStyle_SmallGrid,
                nmMUI.nmMUISupport.cs_HatchStyle_SolidDiamond,
                nmMUI.nmMUISupport.cs_HatchStyle_Sphere,
                nmMUI.nmMUISupport.cs_HatchStyle_Trellis,
                nmMUI.nmMUISupport.cs_HatchStyle_Vertical,
                nmMUI.nmMUISupport.cs_HatchStyle_Wave,
                nmMUI.nmMUISupport.cs_HatchStyle_Weave,
                nmMUI.nmMUISupport.cs_HatchStyle_WideDownwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_WideUpwardDiagonal,
                nmMUI.nmMUISupport.cs_HatchStyle_ZigZag});
            // Index 0 and 1 are fixed; for a hatch the stored style is turned into its display
            // string and matched against the list strings by SelectedItem.
            switch (hsHistColumn.FillType)
            {
                case nmColumnFillType.nmNone:
                    cbFillType.SelectedIndex = 0;
                    break;
                case nmColumnFillType.nmSolid:
                    cbFillType.SelectedIndex = 1;
                    break;
                default:
                    string ss = nmEnumHelper.StringFromHatchStyle(hsHistColumn.hs);
                    cbFillType.SelectedItem = ss;
                    break;

            }
            // Setting the selection above can itself raise SelectedIndexChanged, so InitHistColumn
            // and the update event may run more than once per rebuild.
            InitHistColumn();
            
        }

        public void SetDlgData(nmHistColumn hsHistColumn)
        {
            if (hsHistColumn == null) 
            {
                return;
            }
            m_hsHistColumn = hsHistColumn;
            cbFillType.ForeColor = m_hsHistColumn.ColumnColor;
            pbColor.BackColor = m_hsHistColumn.ColumnColor;
            InitComboBox(m_hsHistColumn);
        }

        private nmProjInfo.nmColumnFillType GetFillType()
        {
            return GetFillType(cbFillType.SelectedItem);
        }

        private nmProjInfo.nmColumnFillType GetFillType(object objItem)
        {
            // A boxed Color is the only non-string item in the list, so a type match means solid
            // fill.
            if (objItem.GetType().GUID == typeof(Color).GUID)
            {
                return nmProjInfo.nmColumnFillType.nmSolid;
            }
            string strBaseItem = objItem.ToString();
            // Any string other than the none text is treated as a hatch name.
            if (nmMUI.nmMUISupport.cs_nmGraphs_nmGraphsDlgs_nmFillTypeCtrl_cbFillType_Item0 == strBaseItem)
            {
                return nmProjInfo.nmColumnFillType.nmNone;
            }
            return nmProjInfo.nmColumnFillType.nmHatch;
        }

        private void InitHistColumn()
        {
            if (m_hsHistColumn == null)
            {
                return;
            }
            // The swatch colour is stored whatever the fill type, so a column set to none or hatch
            // still keeps it.
            m_hsHistColumn.ColumnColor = this.pbColor.BackColor;
            m_hsHistColumn.FillType = GetFillType();            
            if (nmProjInfo.nmColumnFillType.nmHatch == m_hsHistColumn.FillType)
            {
                // Converts the selected display string back to a HatchStyle, the reverse of the
                // lookup used in InitComboBox.
                m_hsHistColumn.hs = nmProjInfo.nmEnumHelper.StringToHatchStyle(cbFillType.SelectedItem.ToString());
            }
            // Listeners are notified after each write-back, including writes made from the
            // FilledHistColumn getter.
            this.FireAfterFillPropUpdated();
        }

        private void cbFillType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            InitHistColumn();
        }

        private void cbFillType_OnRedrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e, ref bool bCancel)
        {
            // Index is negative when there is no item to draw.
            if (e.Index < 0) return;
            // Set to true before any drawing is done here.
            bCancel = true;
            e.DrawBackground();
            System.Drawing.Rectangle rectItemBounds = e.Bounds;
            if (this.cbFillType.ShowItemNumber)
            {
                string strNumber = String.Format(nmMUISupport.csComboItemNumberFormat, e.Index.ToString());
                SizeF szNumber = e.Graphics.MeasureString(strNumber, this.Font);
                e.Graphics.DrawString(strNumber, this.Font, new System.Drawing.SolidBrush(e.ForeColor), rectItemBounds);
                // Moves the rest of the row right by the measured prefix width.
                rectItemBounds.X += (int)szNumber.Width;
                rectItemBounds.Width -= (int)szNumber.Width;
            }
            object objBase = cbFillType.Items[e.Index];
            nmProjInfo.nmColumnFillType ct = nmProjInfo.nmColumnFillType.nmNone;
            string strName = "";
            ct = GetFillType(objBase);

            switch (ct)
            {
                case nmProjInfo.nmColumnFillType.nmSolid:
                case nmProjInfo.nmColumnFillType.nmHatch:                    
                    
                    Brush b = null;
                    if (nmColumnFillType.nmHatch == ct)
                    {
                        strName = objBase.ToString();
                        // Hatch lines use the row's fore colour over its back colour, so they
                        // follow the colour chosen for the combo.
                        b = new HatchBrush(nmEnumHelper.StringToHatchStyle(strName),
                            e.ForeColor, e.BackColor);                        
                    }
                    else 
                    {
                        Color c = (Color)objBase;
                        b = new SolidBrush(c);
                        // Solid rows show a fixed localized label, not the Color value.
                        strName = nmMUI.nmMUISupport.soldelinComboBoxSolid;
                    }
                    System.Drawing.Rectangle rectangle_HatchBrush = rectItemBounds;
                    // Swatch width is 20% of the full row width, including any number prefix; for
                    // a row 272 by 18 it is 54 wide, 14 high, 2 pixels below the top.
                    rectangle_HatchBrush.Width = (int)((double)e.Bounds.Width * 0.2);                    
                    rectangle_HatchBrush.Height = rectItemBounds.Height - 4;
                    rectangle_HatchBrush.Y += 2;
                    e.Graphics.FillRectangle(b, rectangle_HatchBrush);
                    e.Graphics.DrawRectangle(new Pen(Color.Black, 1f), rectangle_HatchBrush);
                    // The extra 2 pixels leave a gap so the label starts 56 pixels after the
                    // swatch's left edge in that example.
                    rectangle_HatchBrush.Width += 2;
                    rectItemBounds.X += rectangle_HatchBrush.Width;
                    rectItemBounds.Width -= rectangle_HatchBrush.Width;
                    break;
                default:                    
                    // Only the none item reaches this branch, and it is drawn as its text with no
                    // swatch.
                    strName = objBase.ToString();                    
                    break;
            }

            e.Graphics.DrawString(strName, this.Font, new System.Drawing.SolidBrush(e.ForeColor), rectItemBounds);
        }

        #region File Filter Variables

        /// <summary>
        /// Property FilledHistColumn
        /// </summary>
        public nmProjInfo.nmHistColumn FilledHistColumn
        {
            get
            {
                // Reading the property also writes the control state into the column and raises
                // AfterFillPropUpdated.
                InitHistColumn();
                return m_hsHistColumn;
            }
            set
            {
                // A null assignment is ignored and leaves the current column in place.
                if (value == null)
                {
                    return;
                }
                this.SetDlgData(value);
            }
        }
        #endregion


        /// <summary>
        /// Raised with this control as its only argument each time InitHistColumn writes to a
        /// non-null column.
        /// </summary>
        public event nmEventHandlerAfterFillPropUpdated AfterFillPropUpdated;

        private void FireAfterFillPropUpdated()
        {
            if (AfterFillPropUpdated != null)
            {
                AfterFillPropUpdated(this);
            }
        }

        /// <summary>
        /// Set string valuse for the HelpProvider
        /// </summary>
        public void SetHelpProviderKeyword(string strValue)
        {
            // The same keyword is given to the colour button, the swatch and the fill list.
            this.helpProvider.SetHelpKeyword(this.pbColorClick, strValue);
            this.helpProvider.SetHelpKeyword(this.pbColor, strValue);
            this.helpProvider.SetHelpKeyword(this.cbFillType, strValue);
        }
    }
}
