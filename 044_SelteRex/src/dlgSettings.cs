/*
 * Edits point-display settings for three point kinds and the visibility of grouped items, with
 * every public property passing straight through to a child control. The first time the form is
 * shown, it snapshots the current Groups and all fifteen point settings. If the form closes with
 * any result other than OK, it writes that snapshot back, so the user's changes are undone.
 * Callers must therefore set Groups and the point properties before showing the form, then read
 * them, along with SaveAsDefault, after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using nmMUI;

namespace SelteRex
{
	public class dlgSettings : Form
	{
		/// <summary>
		/// Holds whatever Groups returned when the form was first shown; on a non-OK close it is
		/// passed to checkList.UpdateGroupsChecked.
		/// </summary>
		private iosoCheckListCtl.Group[] _groupsOld;

		/// <summary>
		/// Created with the form so that dlgSettings_Shown can fill its General, Selected and
		/// Pareto members one field at a time, and dlgSettings_FormClosing can read them back.
		/// </summary>
		private lornetroChartCtl.BasePointsProperties _propertiesOld = new lornetroChartCtl.BasePointsProperties();

		private System.ComponentModel.IContainer components;

		private TabControl tabMain;

		private TabPage pageAlgs;

		private TabPage pageBasePointsProps;

		private Button pbCancel;

		private Button pbOk;

		private iosoCheckListCtl checkList;

		private Button pbCheckAll;

		private TabControl tabBaseModelPoints;

		private TabPage pageBasePointsPropsGeneral;

		private iosoChartPointPropsCtl cppGeneral;

		private TabPage pageBasePointsPropsSelected;

		private iosoChartPointPropsCtl cppSelected;

		private ToolTip toolTip;

		private CheckBox cbxSaveAsDefault;

		private TabPage pageBasePointsPropsPareto;

		private iosoChartPointPropsCtl cppPareto;

		public dlgSettings()
            : this(null)
		{
		}

		public dlgSettings(iosoCheckListCtl.Group[] groups)
		{
            // Must come first, because InitTextValues, the border helper and the Groups setter all
            // need the created controls.
            this.InitializeComponent();

            // If a localized string throws, it is swallowed and the designer's texts remain.
            try
            {
                this.InitTextValues();
            }
            catch (Exception)
            {
            }
            iosoBorderHelper.Attach(this.checkList);
			// Overwrites the empty Group array set by the designer; the parameterless constructor
			// passes null.
			this.Groups = groups;
		}

		private void InitTextValues()
		{
			// Общесистемный ИОСО: Алгоритмы. Диалог.

			this.Text = nmMUISupport.Approximator.dlgSettings_Text;
			this.pbOk.Text = nmMUISupportForm.nmGrid_dlgUnhideColumn_Button_pbOk_Text;
			this.pbCancel.Text = nmMUISupportForm.nmGrid_dlgUnhideColumn_Button_pbCancel_Text;
			this.cbxSaveAsDefault.Text = nmMUISupport.Approximator.dlgSettings_pbSaveAsDefault_Text;
			this.toolTip.SetToolTip(this.cbxSaveAsDefault, nmMUISupport.Approximator.dlgSettings_pbSaveAsDefault_ToolTip);

			this.pageAlgs.Text = nmMUISupport.Approximator.dlgSettings_pageAlgs_Text;
			this.pageBasePointsProps.Text = nmMUISupport.Approximator.dlgSettings_pageBasePointsProps_Text;
			this.pbCheckAll.Text = nmMUISupport.Approximator.dlgSettings_pbCheckAll_Text;


			this.pageBasePointsPropsGeneral.Text = nmMUISupport.Approximator.dlgBasePointsProps_pageGeneral_Text;
			this.pageBasePointsPropsSelected.Text = nmMUISupport.Approximator.dlgBasePointsProps_pageSelected_Text;
			this.pageBasePointsPropsPareto.Text = nmMUISupport.Approximator.dlgBasePointsProps_pagePareto_Text;

		}

		/// <summary>
		/// Only mirrors the checkbox; nothing in this form acts on the value, so it is up to the
		/// caller to read it after the dialog closes.
		/// </summary>
		public bool SaveAsDefault
		{
			get
			{
				return this.cbxSaveAsDefault.Checked;
			}
			set
			{
				this.cbxSaveAsDefault.Checked = value;
			}
		}

		public iosoCheckListCtl.Group.Item[] Items => checkList.Items;

        public iosoCheckListCtl.Group[] Groups
		{
			get
			{
				return this.checkList.Groups;
			}
			set
			{
				this.checkList.Groups = value;
			}
		}

		#region General
		
		/// <summary>
		/// Every General, Selected and Pareto property reads or writes the matching member of
		/// cppGeneral, cppSelected or cppPareto; the form keeps no copy of these values outside the
		/// snapshot.
		/// </summary>
		public System.Windows.Forms.DataVisualization.Charting.MarkerStyle GeneralPointsStyle
		{
			get
			{
				return this.cppGeneral.PointStyle;
			}
			set
			{
				this.cppGeneral.PointStyle = value;
			}
		}

		public int GeneralPointsSize
		{
			get
			{
				return this.cppGeneral.PointSize;
			}
			set
			{
				this.cppGeneral.PointSize = value;
			}
		}

		public System.Drawing.Color GeneralPointsColor
		{
			get
			{
				return this.cppGeneral.PointColor;
			}
			set
			{
				this.cppGeneral.PointColor = value;
			}
		}

		public int GeneralPointsBorderWidth
		{
			get
			{
				return this.cppGeneral.PointBorderWidth;
			}
			set
			{
				this.cppGeneral.PointBorderWidth = value;
			}
		}

		public System.Drawing.Color GeneralPointsBorderColor
		{
			get
			{
				return this.cppGeneral.PointBorderColor;
			}
			set
			{
				this.cppGeneral.PointBorderColor = value;
			}
		}
 
		#endregion

		#region Selected

		public System.Windows.Forms.DataVisualization.Charting.MarkerStyle SelectedPointStyle
		{
			get
			{
				return this.cppSelected.PointStyle;
			}
			set
			{
				this.cppSelected.PointStyle = value;
			}
		}

		public int SelectedPointSize
		{
			get
			{
				return this.cppSelected.PointSize;
			}
			set
			{
				this.cppSelected.PointSize = value;
			}
		}

		public System.Drawing.Color SelectedPointColor
		{
			get
			{
				return this.cppSelected.PointColor;
			}
			set
			{
				this.cppSelected.PointColor = value;
			}
		}

		public int SelectedPointBorderWidth
		{
			get
			{
				return this.cppSelected.PointBorderWidth;
			}
			set
			{
				this.cppSelected.PointBorderWidth = value;
			}
		}

		public System.Drawing.Color SelectedPointBorderColor
		{
			get
			{
				return this.cppSelected.PointBorderColor;
			}
			set
			{
				this.cppSelected.PointBorderColor = value;
			}
		}

		#endregion

		#region Pareto

		public System.Windows.Forms.DataVisualization.Charting.MarkerStyle ParetoPointStyle
		{
			get
			{
				return this.cppPareto.PointStyle;
			}
			set
			{
				this.cppPareto.PointStyle = value;
			}
		}

		public int ParetoPointSize
		{
			get
			{
				return this.cppPareto.PointSize;
			}
			set
			{
				this.cppPareto.PointSize = value;
			}
		}

		public System.Drawing.Color ParetoPointColor
		{
			get
			{
				return this.cppPareto.PointColor;
			}
			set
			{
				this.cppPareto.PointColor = value;
			}
		}

		public int ParetoPointBorderWidth
		{
			get
			{
				return this.cppPareto.PointBorderWidth;
			}
			set
			{
				this.cppPareto.PointBorderWidth = value;
			}
		}

		public System.Drawing.Color ParetoPointBorderColor
		{
			get
			{
				return this.cppPareto.PointBorderColor;
			}
			set
			{
				this.cppPareto.PointBorderColor = value;
			}
		}
 
		#endregion

		/// <summary>
		/// Refreshes the preview in each of the three editors; dlgSettings_Shown calls it once
		/// after taking the snapshot.
		/// </summary>
		public void UpdatePreview()
		{
			this.cppGeneral.UpdatePreview();
			this.cppSelected.UpdatePreview();
			this.cppPareto.UpdatePreview();
		}

		private void pbCheckAll_Click(object sender, System.EventArgs e)
		{
			// A failure in CheckAll is swallowed, leaving the items as they were.
			try
			{
				this.checkList.CheckAll(true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Shown is raised only on first display, so the snapshot covers the values as the caller
		/// set them before showing the form. For example, if the caller set SelectedPointSize to 5
		/// and the user changes it to 8 and then cancels, the closing handler sets it back to 5.
		/// </summary>
		private void dlgSettings_Shown(object sender, EventArgs e)
		{
			try
			{
				// The snapshot must be taken before UpdatePreview and before any user edit, or a
				// cancel would restore the edited values.
				this._groupsOld = this.Groups;
				this._propertiesOld.General.BorderColor = this.GeneralPointsBorderColor;
				this._propertiesOld.General.BorderWidth = this.GeneralPointsBorderWidth;
				this._propertiesOld.General.Color = this.GeneralPointsColor;
				this._propertiesOld.General.Size = this.GeneralPointsSize;
				this._propertiesOld.General.Style = this.GeneralPointsStyle;

				this._propertiesOld.Selected.BorderColor = this.SelectedPointBorderColor;
				this._propertiesOld.Selected.BorderWidth = this.SelectedPointBorderWidth;
				this._propertiesOld.Selected.Color = this.SelectedPointColor;
				this._propertiesOld.Selected.Size = this.SelectedPointSize;
				this._propertiesOld.Selected.Style = this.SelectedPointStyle;

				this._propertiesOld.Pareto.BorderColor = this.ParetoPointBorderColor;
				this._propertiesOld.Pareto.BorderWidth = this.ParetoPointBorderWidth;
				this._propertiesOld.Pareto.Color = this.ParetoPointColor;
				this._propertiesOld.Pareto.Size = this.ParetoPointSize;
				this._propertiesOld.Pareto.Style = this.ParetoPointStyle;

				// The previews are refreshed only after all three editors have been read, so the
				// snapshot stores the caller's values.
				this.UpdatePreview();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// An OK result keeps every edit. Any other close result (Cancel, Escape through
		/// CancelButton, or the window's close box) falls through and restores the Shown snapshot.
		/// </summary>
		private void dlgSettings_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				return;
			}
			// If the snapshot stopped partway because a read threw, the fields it did not reach
			// still hold their construction-time values, and those are what gets restored here; an
			// exception during restore is swallowed, which leaves the rest unrestored.
			try
			{
				// Groups are restored first, then the fifteen point settings, in the same field
				// order in which the snapshot read them.
				this.checkList.UpdateGroupsChecked(this._groupsOld);

				this.GeneralPointsBorderColor = this._propertiesOld.General.BorderColor;
				this.GeneralPointsBorderWidth = this._propertiesOld.General.BorderWidth;
				this.GeneralPointsColor = this._propertiesOld.General.Color;
				this.GeneralPointsSize = this._propertiesOld.General.Size;
				this.GeneralPointsStyle = this._propertiesOld.General.Style;

				this.SelectedPointBorderColor = this._propertiesOld.Selected.BorderColor;
				this.SelectedPointBorderWidth = this._propertiesOld.Selected.BorderWidth;
				this.SelectedPointColor = this._propertiesOld.Selected.Color;
				this.SelectedPointSize = this._propertiesOld.Selected.Size;
				this.SelectedPointStyle = this._propertiesOld.Selected.Style;

				this.ParetoPointBorderColor = this._propertiesOld.Pareto.BorderColor;
				this.ParetoPointBorderWidth = this._propertiesOld.Pareto.BorderWidth;
				this.ParetoPointColor = this._propertiesOld.Pareto.Color;
				this.ParetoPointSize = this._propertiesOld.Pareto.Size;
				this.ParetoPointStyle = this._propertiesOld.Pareto.Style;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Disposes the container that owns the ToolTip, and only when the form is disposed
		/// explicitly.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing  &&  this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides building the layout, this method wires up the Shown and FormClosing handlers;
		/// without them, no snapshot is taken and a cancel would keep the user's edits.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(dlgSettings));
			this.tabMain = new System.Windows.Forms.TabControl();
			this.pageBasePointsProps = new System.Windows.Forms.TabPage();
			this.tabBaseModelPoints = new System.Windows.Forms.TabControl();
			this.pageBasePointsPropsGeneral = new System.Windows.Forms.TabPage();
			this.cppGeneral = new SelteRex.iosoChartPointPropsCtl();
			this.pageBasePointsPropsSelected = new System.Windows.Forms.TabPage();
			this.cppSelected = new SelteRex.iosoChartPointPropsCtl();
			this.pageAlgs = new System.Windows.Forms.TabPage();
			this.checkList = new SelteRex.iosoCheckListCtl();
			this.pbCheckAll = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cbxSaveAsDefault = new System.Windows.Forms.CheckBox();
			this.pageBasePointsPropsPareto = new System.Windows.Forms.TabPage();
			this.cppPareto = new SelteRex.iosoChartPointPropsCtl();
			this.tabMain.SuspendLayout();
			this.pageBasePointsProps.SuspendLayout();
			this.tabBaseModelPoints.SuspendLayout();
			this.pageBasePointsPropsGeneral.SuspendLayout();
			this.pageBasePointsPropsSelected.SuspendLayout();
			this.pageAlgs.SuspendLayout();
			this.pageBasePointsPropsPareto.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabMain
			// 
			this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabMain.Controls.Add(this.pageBasePointsProps);
			this.tabMain.Controls.Add(this.pageAlgs);
			this.tabMain.Location = new System.Drawing.Point(5, 5);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(510, 516);
			this.tabMain.TabIndex = 0;
			// 
			// pageBasePointsProps
			// 
			this.pageBasePointsProps.Controls.Add(this.tabBaseModelPoints);
			this.pageBasePointsProps.Location = new System.Drawing.Point(4, 25);
			this.pageBasePointsProps.Name = "pageBasePointsProps";
			this.pageBasePointsProps.Padding = new System.Windows.Forms.Padding(3);
			this.pageBasePointsProps.Size = new System.Drawing.Size(502, 487);
			this.pageBasePointsProps.TabIndex = 1;
			this.pageBasePointsProps.Text = "Отображение точек базовой модели";
			this.pageBasePointsProps.UseVisualStyleBackColor = true;
			// 
			// tabBaseModelPoints
			// 
			this.tabBaseModelPoints.Controls.Add(this.pageBasePointsPropsGeneral);
			this.tabBaseModelPoints.Controls.Add(this.pageBasePointsPropsSelected);
			this.tabBaseModelPoints.Controls.Add(this.pageBasePointsPropsPareto);
			this.tabBaseModelPoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabBaseModelPoints.Location = new System.Drawing.Point(3, 3);
			this.tabBaseModelPoints.Name = "tabBaseModelPoints";
			this.tabBaseModelPoints.SelectedIndex = 0;
			this.tabBaseModelPoints.Size = new System.Drawing.Size(496, 481);
			this.tabBaseModelPoints.TabIndex = 75;
			// 
			// pageBasePointsPropsGeneral
			// 
			this.pageBasePointsPropsGeneral.Controls.Add(this.cppGeneral);
			this.pageBasePointsPropsGeneral.Location = new System.Drawing.Point(4, 25);
			this.pageBasePointsPropsGeneral.Name = "pageBasePointsPropsGeneral";
			this.pageBasePointsPropsGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.pageBasePointsPropsGeneral.Size = new System.Drawing.Size(488, 452);
			this.pageBasePointsPropsGeneral.TabIndex = 0;
			this.pageBasePointsPropsGeneral.Text = "Обычные";
			this.pageBasePointsPropsGeneral.UseVisualStyleBackColor = true;
			// 
			// cppGeneral
			// 
			this.cppGeneral.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.cppGeneral.Location = new System.Drawing.Point(6, 6);
			this.cppGeneral.Name = "cppGeneral";
			this.cppGeneral.PointBorderColor = System.Drawing.SystemColors.Control;
			this.cppGeneral.PointBorderWidth = 0;
			this.cppGeneral.PointColor = System.Drawing.SystemColors.Control;
			this.cppGeneral.PointSize = 1;
			this.cppGeneral.PointStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
			this.cppGeneral.Properties = new SelteRex.lornetroChartCtl.PointProperties();
			this.cppGeneral.Size = new System.Drawing.Size(470, 189);
			this.cppGeneral.TabIndex = 1;
			// 
			// pageBasePointsPropsSelected
			// 
			this.pageBasePointsPropsSelected.Controls.Add(this.cppSelected);
			this.pageBasePointsPropsSelected.Location = new System.Drawing.Point(4, 25);
			this.pageBasePointsPropsSelected.Name = "pageBasePointsPropsSelected";
			this.pageBasePointsPropsSelected.Padding = new System.Windows.Forms.Padding(3);
			this.pageBasePointsPropsSelected.Size = new System.Drawing.Size(488, 452);
			this.pageBasePointsPropsSelected.TabIndex = 1;
			this.pageBasePointsPropsSelected.Text = "Выделенная";
			this.pageBasePointsPropsSelected.UseVisualStyleBackColor = true;
			// 
			// cppSelected
			// 
			this.cppSelected.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.cppSelected.Location = new System.Drawing.Point(6, 6);
			this.cppSelected.Name = "cppSelected";
			this.cppSelected.PointBorderColor = System.Drawing.SystemColors.Control;
			this.cppSelected.PointBorderWidth = 0;
			this.cppSelected.PointColor = System.Drawing.SystemColors.Control;
			this.cppSelected.PointSize = 1;
			this.cppSelected.PointStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
			this.cppSelected.Properties = new SelteRex.lornetroChartCtl.PointProperties();
			this.cppSelected.Size = new System.Drawing.Size(470, 189);
			this.cppSelected.TabIndex = 2;
			// 
			// pageAlgs
			// 
			this.pageAlgs.BackColor = System.Drawing.SystemColors.Window;
			this.pageAlgs.Controls.Add(this.checkList);
			this.pageAlgs.Controls.Add(this.pbCheckAll);
			this.pageAlgs.Location = new System.Drawing.Point(4, 25);
			this.pageAlgs.Name = "pageAlgs";
			this.pageAlgs.Padding = new System.Windows.Forms.Padding(3);
			this.pageAlgs.Size = new System.Drawing.Size(502, 487);
			this.pageAlgs.TabIndex = 0;
			this.pageAlgs.Text = "Показывать алгоритмы";
			// 
			// checkList
			// 
			this.checkList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.checkList.AutoScroll = true;
			this.checkList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.checkList.Groups = new SelteRex.iosoCheckListCtl.Group[0];
			this.checkList.Location = new System.Drawing.Point(5, 5);
			this.checkList.Name = "checkList";
			this.checkList.Size = new System.Drawing.Size(345, 476);
			this.checkList.TabIndex = 26;
			// 
			// pbCheckAll
			// 
			this.pbCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCheckAll.Location = new System.Drawing.Point(356, 6);
			this.pbCheckAll.Name = "pbCheckAll";
			this.pbCheckAll.Size = new System.Drawing.Size(138, 27);
			this.pbCheckAll.TabIndex = 25;
			this.pbCheckAll.Text = "Показать все";
			this.pbCheckAll.Click += new System.EventHandler(this.pbCheckAll_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(412, 527);
			this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(99, 28);
			this.pbCancel.TabIndex = 73;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(304, 527);
			this.pbOk.Margin = new System.Windows.Forms.Padding(4);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(99, 28);
			this.pbOk.TabIndex = 0;
			this.pbOk.Text = "OK";
			// 
			// cbxSaveAsDefault
			// 
			this.cbxSaveAsDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbxSaveAsDefault.AutoSize = true;
			this.cbxSaveAsDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxSaveAsDefault.Location = new System.Drawing.Point(12, 527);
			this.cbxSaveAsDefault.Name = "cbxSaveAsDefault";
			this.cbxSaveAsDefault.Size = new System.Drawing.Size(216, 21);
			this.cbxSaveAsDefault.TabIndex = 74;
			this.cbxSaveAsDefault.Text = "Использовать по умолчанию";
			this.cbxSaveAsDefault.UseVisualStyleBackColor = true;
			// 
			// pageBasePointsPropsPareto
			// 
			this.pageBasePointsPropsPareto.Controls.Add(this.cppPareto);
			this.pageBasePointsPropsPareto.Location = new System.Drawing.Point(4, 25);
			this.pageBasePointsPropsPareto.Name = "pageBasePointsPropsPareto";
			this.pageBasePointsPropsPareto.Size = new System.Drawing.Size(488, 452);
			this.pageBasePointsPropsPareto.TabIndex = 2;
			this.pageBasePointsPropsPareto.Text = "Pareto";
			this.pageBasePointsPropsPareto.UseVisualStyleBackColor = true;
			// 
			// cppPareto
			// 
			this.cppPareto.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.cppPareto.Location = new System.Drawing.Point(6, 6);
			this.cppPareto.Name = "cppPareto";
			this.cppPareto.PointBorderColor = System.Drawing.Color.Transparent;
			this.cppPareto.PointBorderWidth = 0;
			this.cppPareto.PointColor = System.Drawing.Color.Transparent;
			this.cppPareto.PointSize = 0;
			this.cppPareto.PointStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
			this.cppPareto.Properties = new SelteRex.lornetroChartCtl.PointProperties();
			this.cppPareto.Size = new System.Drawing.Size(470, 189);
			this.cppPareto.TabIndex = 3;
			// 
			// dlgSettings
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(517, 565);
			this.Controls.Add(this.cbxSaveAsDefault);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.tabMain);
			this.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(461, 332);
			this.Name = "dlgSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Настройки";
			this.FormClosing += new FormClosingEventHandler(this.dlgSettings_FormClosing);
			this.Shown += new EventHandler(this.dlgSettings_Shown);
			this.tabMain.ResumeLayout(false);
			this.pageBasePointsProps.ResumeLayout(false);
			this.tabBaseModelPoints.ResumeLayout(false);
			this.pageBasePointsPropsGeneral.ResumeLayout(false);
			this.pageBasePointsPropsSelected.ResumeLayout(false);
			this.pageAlgs.ResumeLayout(false);
			this.pageBasePointsPropsPareto.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
