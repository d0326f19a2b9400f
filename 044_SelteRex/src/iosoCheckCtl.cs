/*
 * A WinForms user control that shows one selectable element as a single row. The row has a
 * clickable image that can be "pressed", a check box or radio button with one shared caption, a
 * read-only info field, settings and function buttons, and a small chart previewing a line and
 * point style. Line and point values are stored in one dlgLinePointProps instance. Setters copy
 * those values into the preview series and the solriLinelLine label. Check changes all pass
 * through Elem_CheckedChanged, which is guarded by a per-instance flag: it updates enabled states,
 * unchecks radio-mode siblings under the same parent, then raises CheckedChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using nmProjInfo;
using nmWinControls;

namespace SelteRex
{
	public class	iosoCheckCtl
	: UserControl
	{
		#region fields
		#region visibility switchers
		bool _infoVisible = true;
		/// <summary>
		/// Holds the line and point settings; the property getters read from here. The same
		/// instance is shown as the edit dialog, so the dialog edits these values directly.
		/// </summary>
		dlgLinePointProps _dlgLineProps = new dlgLinePointProps();
		bool _linePropertiesVisible = true;
		bool _imageVisible = true;
		bool _settingsAlignHidden = true;
		bool _settingsVisible = true;
		bool _functionsVisible;
		#endregion

		#region Binding to meaning
		Boolean	_disableOnUncheck;
		/// <summary>
		/// Writing this field directly does not rebuild the preview; only the ChartMode setter
		/// calls ReinitChartMode.
		/// </summary>
		public lornetroChartCtl.ChartFillingModes _chartMode;
		#endregion

		private CheckModes _checkMode = CheckModes.Check;
		private bool _pressEnabled;
		/// <summary>
		/// Per-instance guard. While it is true, Elem_CheckedChanged returns at once. This stops
		/// writes to the inner check box or radio button from starting the handler again.
		/// </summary>
		private bool _ignore_Elem_CheckedChanged;
		#endregion

		#region controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox picBoxElem;
		private System.Windows.Forms.CheckBox cbxElem;
		private System.Windows.Forms.Panel pnlSettings;
		private System.Windows.Forms.Button pbSettings;
		private System.Windows.Forms.Panel pnlLineProps;
		private nmWinControls.solriLinelLine lblLineType;
		private System.Windows.Forms.Panel pnlInfo;
		private System.Windows.Forms.Panel pnlImage;
		private System.Windows.Forms.RadioButton rbElem;
		private System.Windows.Forms.Panel pnlImageBorder;
		private System.Windows.Forms.TextBox dfInfo;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel pnlInfoText;
		private System.Windows.Forms.Panel pnlInfoLabel;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.NumericUpDown nudShadows;
		private System.Windows.Forms.DataVisualization.Charting.Chart chartSampleLine;
		private System.Windows.Forms.Panel pnlFunc;
		private System.Windows.Forms.Button pbFunc;
		#endregion

		/// <summary>
		/// Both inner controls always exist. The mode only chooses which one is visible and which
		/// one Checked reads.
		/// </summary>
		public enum CheckModes
		{
			Check = 0,
			Radio = 1,
		}

		#region Properties
		#region proxy text, label and tips
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[SettingsBindable(true)]
		public override string Text {
			get { return cbxElem.Text;  }
			// Both captions are written, so switching CheckMode keeps the same text. The getter
			// reads only the check box.
			set { rbElem.Text = cbxElem.Text = value; }
		}
		public override string ToString() { return Text; }
		public string InfoText {
			get { return dfInfo.Text;  }
			set {  dfInfo.Text = value; }
		}
		public string InfoLabel {
			get { return lblInfo.Text;  }
			set {  lblInfo.Text = value; }
		}
		public string InfoTextToolTip {
			get { return toolTip.GetToolTip(dfInfo);  }
			// dfInfo_TextChanged overwrites this tooltip whenever the info text changes.
			set {  toolTip.SetToolTip(dfInfo, value); }
		}
		#endregion

		#region	line properties datasource

		public Boolean	DisableOnUncheck
		{
			get { return _disableOnUncheck;  }
			set { 
				_disableOnUncheck = value; 
				UpdateCtlsEnabledOnCheckedChanged();
			}
		}
		public int InfoTextWidth {
			get { return pnlInfoText.Width;  }
			set { pnlInfoText.Width = value; }
		}
		public Boolean	InfoVisible {
			get { return _infoVisible;  }
			set { pnlInfo.Visible = _infoVisible = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public dlgLinePointProps.LinesAndPointsProps LinePointProps
		{
			get { return _dlgLineProps.Properties;  }
			set { 
				// Properties is stored first, so each setter below compares against the new stored
				// value. A setter still proceeds when the label or the series differs. Only
				// LineColor, LineWidth and LineType raise LineChanged, so one assignment can raise
				// it up to three times.
				_dlgLineProps.Properties = value; 
				PointStyle = _dlgLineProps.Properties.Points.Style;
				PointsSize = _dlgLineProps.Properties.Points.Size;
				PointsColor = _dlgLineProps.Properties.Points.Color;
				PointsBorderWidth = _dlgLineProps.Properties.Points.BorderWidth;
				PointsBorderColor = _dlgLineProps.Properties.Points.BorderColor;
				UsePointsOnLine = _dlgLineProps.Properties.UsePointsOnLine;

				LineColor = _dlgLineProps.Properties.Line.Color;
				LineWidth = _dlgLineProps.Properties.Line.Size.Width;
				LineType = _dlgLineProps.Properties.Line.Type;
			}
		}


		/// <summary>
		/// маркер узлов сетки
		/// </summary>
		public System.Windows.Forms.DataVisualization.Charting.MarkerStyle PointStyle
		{
			get { return _dlgLineProps.PointsStyle;  }
			// Writes both the stored value and the preview marker. Point settings never raise
			// LineChanged.
			set { _dlgLineProps.PointsStyle = LineSampleSeries.MarkerStyle = value; }
		}

		/// <summary>
		/// размер маркера узлов сетки
		/// </summary>
		public int PointsSize
		{
			get { return _dlgLineProps.PointsSize;  }
			set { _dlgLineProps.PointsSize = LineSampleSeries.MarkerSize = value; }
		}

		/// <summary>
		/// цвет маркера узлов сетки
		/// </summary>
		public Color PointsColor
		{
			get { return _dlgLineProps.PointsColor;  }
			set { _dlgLineProps.PointsColor = LineSampleSeries.MarkerColor = value; }
		}

		/// <summary>
		/// толщина обводки маркера узла сетки
		/// </summary>
		public int PointsBorderWidth
		{
			get { return _dlgLineProps.PointsBorderWidth;  }
			set { _dlgLineProps.PointsBorderWidth = LineSampleSeries.MarkerBorderWidth = value; }
		}

		/// <summary>
		/// цвет обводки маркера узла сетки
		/// </summary>
		public Color PointsBorderColor
		{
			get { return _dlgLineProps.PointsBorderColor;  }
			set { _dlgLineProps.PointsBorderColor = LineSampleSeries.MarkerBorderColor = value; }
		}

		/// <summary>
		/// выводить ли маркер узла сетки через интервал
		/// </summary>
		public bool UsePointsOnLine
		{
			get { return _dlgLineProps.UsePointsOnLine;  }
			set { 
				_dlgLineProps.UsePointsOnLine = value;
				// Markers are hidden only when points are off and the mode is RangeSplit. In every
				// other case the marker is set back to PointStyle.
				if( !value && ChartMode == lornetroChartCtl.ChartFillingModes.RangeSplit )
					LineSampleSeries.MarkerStyle = MarkerStyle.None;
				else
				if( LineSampleSeries.MarkerStyle != PointStyle  )
					LineSampleSeries.MarkerStyle = PointStyle;
			}
		}

		/// <summary>
		/// цвет линии
		/// </summary>
		public Color LineColor
		{
			get { return _dlgLineProps.Line.Color;  }
			set {
				// With LineType None the preview series becomes Transparent. The stored color and
				// the label color still take the requested value. The method returns early only
				// when all three already match, so a no-op assignment raises no event.
				var	newSampleLineColr = LineType == nmLineType.None ? Color.Transparent : value;
				if( _dlgLineProps.Line.Color == value && 
					    newSampleLineColr == lblLineType.LineColor &&
						newSampleLineColr == LineSampleSeries.Color 
						)	return;
				// The Line value is read, changed and assigned back through the dialog's Line
				// setter, not changed in place.
				var l = _dlgLineProps.Line;
				l.Color = value;
				_dlgLineProps.Line = l;
				lblLineType.LineColor = value;
				LineSampleSeries.Color = newSampleLineColr;
				RaiseLineChanged();
			}
		}

		/// <summary>
		/// толщина линии
		/// </summary>
		public int LineWidth
		{
			get { return _dlgLineProps.Line.Size.Width;  }
			set {
				if( _dlgLineProps.Line.Size.Width == value &&
					lblLineType.LineWidth == value &&
					LineSampleSeries.BorderWidth == value
						) return;
				var l = _dlgLineProps.Line;
				l.Size.Width = value;
				_dlgLineProps.Line = l;
				lblLineType.LineWidth = LineSampleSeries.BorderWidth = value;
				RaiseLineChanged();
			}
		}

		/// <summary>
		/// тип линии
		/// </summary>
		public nmLineType LineType
		{
			get { return _dlgLineProps.Line.Type;  }
			set {
				// Because the stored LineColor survives a None type, switching back restores it.
				// Example: color Red with type None gives a Transparent series; setting Solid
				// makes the series Red again.
				var	newColor = value == nmLineType.None ? Color.Transparent : LineColor;

				if( _dlgLineProps.Line.Type == value &&
					(int)lblLineType.LineType == (int)value &&
					LineSampleSeries.Color == newColor 
						) return;

				var l = _dlgLineProps.Line;
				l.Type = value;
				_dlgLineProps.Line = l;
				// nmLineType and solriLinelLine.LineTypes are linked only by their numeric values,
				// here and in the comparison above.
				lblLineType.LineType = (solriLinelLine.LineTypes)value;
				SetLineBorderStyle(LineSampleSeries, value);

				if( LineSampleSeries.Color != newColor ) 
					LineSampleSeries.Color = newColor;

				RaiseLineChanged();
			}
		}
		#endregion

		System.Windows.Forms.DataVisualization.Charting.Series LineSampleSeries
		{ get {
				// Prefers the series named "Base" and falls back to the first series. It is null
				// when the chart has no series, and callers use the result without a check.
				var ss = chartSampleLine.Series.FindByName("Base");
				if( ss == null && chartSampleLine.Series.Count > 0 )
					ss = chartSampleLine.Series[0];
				return ss;
			}
		}

		/// <summary>
		/// Rebuilds the sample points at the vertical centre of the chart area. With the designer
		/// axes X 0..10 and Y 0..8, PointSplit draws one point at (5,4). Other modes draw a line
		/// from (1,4) to (9,4), the same points the designer adds.
		/// </summary>
		void ReinitChartMode()
		{
            // switch for showing line sample or point
            LineSampleSeries.Points.Clear();
			var ca = chartSampleLine.ChartAreas [LineSampleSeries.ChartArea];
			var centerY = ca.AxisY.Minimum + (ca.AxisY.Maximum - ca.AxisY.Minimum) / 2;
			if( _chartMode == lornetroChartCtl.ChartFillingModes.PointSplit )
			{
				LineSampleSeries.Points.Add( new 
					System.Windows.Forms.DataVisualization.Charting.DataPoint(
					ca.AxisX.Minimum + (ca.AxisX.Maximum - ca.AxisX.Minimum) / 2,
					centerY )
				);
				LineSampleSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
				if( LineSampleSeries.MarkerStyle != PointStyle  )
					LineSampleSeries.MarkerStyle = PointStyle;
			}
			else
			{
				LineSampleSeries.Points.Add(new 
					System.Windows.Forms.DataVisualization.Charting.DataPoint(
						ca.AxisX.Minimum + (ca.AxisX.Maximum - ca.AxisX.Minimum) / 10,
						centerY ));
				LineSampleSeries.Points.Add(new 
					System.Windows.Forms.DataVisualization.Charting.DataPoint(
						ca.AxisX.Maximum - (ca.AxisX.Maximum - ca.AxisX.Minimum) / 10,
						centerY ));
				LineSampleSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
				// Markers are only turned off here. When UsePointsOnLine is true, the current
				// MarkerStyle stays unchanged.
				if( !UsePointsOnLine )
					LineSampleSeries.MarkerStyle = MarkerStyle.None;
			}
		}
		public lornetroChartCtl.ChartFillingModes ChartMode
		{
			get { return _chartMode;  }
			set {  
				// Setting the same mode does nothing. The constructor calls ReinitChartMode
				// directly to build the initial sample.
				if( _chartMode == value ) return;
				_chartMode = value; 
				ReinitChartMode();
			}
		}


		public Boolean LinePropertiesVisible
		{
			get { return _linePropertiesVisible;  }
			set { pnlLineProps.Visible = _linePropertiesVisible = value; }
		}
		#endregion

		#region Image and check/pressed
		public Image Image {
			get { return picBoxElem.Image;  }
			set {  picBoxElem.Image = value;  }
		}
		public Boolean	ImageVisible {
			get { return _imageVisible;  }
			set { pnlImage.Visible = _imageVisible = value; }
		}
		public CheckModes CheckMode
		{
			get { return _checkMode;  }
			set {  
				_checkMode = value;
				cbxElem.Visible = value == CheckModes.Check;
				rbElem.Visible = CheckModes.Radio == value;
				// Switching to Radio while checked clears the radio-mode siblings.
				UncheckRadiogroupIfNeed();
			}
		}
		public Boolean Checked
		{
			// Reads only the control of the current mode; the hidden control keeps its own state.
			get { return  CheckModes.Check == CheckMode ? cbxElem.Checked : rbElem.Checked;  }
			set {
				// The guard is raised while the inner control is written, then restored to its
				// earlier value. Elem_CheckedChanged then runs once, only if the value changed and
				// this control is not already inside its handler. Example: unchecking a sibling
				// from this control's handler works because the sibling's own flag is false, so
				// the sibling updates itself and raises its own CheckedChanged.
				var oldIgnore = _ignore_Elem_CheckedChanged;
				var was = Checked;
				_ignore_Elem_CheckedChanged = true; {
					if( CheckModes.Check == CheckMode )
					cbxElem.Checked = value; else
					rbElem.Checked = value; }
				_ignore_Elem_CheckedChanged = oldIgnore;
				if( !_ignore_Elem_CheckedChanged && was != Checked ) Elem_CheckedChanged(null, null);
			}
		}

		public Boolean PressEnabled
		{
			get { return _pressEnabled;  }
			set {  _pressEnabled = value;  }
		}
		public Boolean Pressed {
			// The pressed state is not stored; it is read back from the border style.
			get { return pnlImageBorder.BorderStyle != BorderStyle.None;  }
			set {
				// When PressEnabled is false, assignments are ignored. Otherwise pressing disables
				// both check controls, and PressedChanged fires on every accepted assignment, even
				// when the value is unchanged.
				if( !_pressEnabled ) return;
				pnlImageBorder.BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None;
				rbElem.Enabled = cbxElem.Enabled = !value;
				RaisePressedChanged();
			}
		}

		public Boolean SettingsAlignHidden {
			get { return _settingsAlignHidden;  }
			set { _settingsAlignHidden = value; 
				// True hides the whole settings panel; SettingsVisible hides only the button
				// inside it.
				pnlSettings.Visible = !_settingsAlignHidden;
			}
		}
		public Boolean SettingsVisible {
			get { return _settingsVisible;  }
			set { pbSettings.Visible = _settingsVisible = value; }
		}
		public Boolean FunctionsVisible {
			get { return _functionsVisible;  }
			set { pnlFunc.Visible = _functionsVisible = value; }
		}

        public Int32 Shadows
        {
            // nudShadows allows 0..9. NumericUpDown throws ArgumentOutOfRangeException for values
            // outside that range.
            get { return (Int32)nudShadows.Value; }
            set { nudShadows.Value = value; }
        }
        #endregion

        #region static
        public static void	SetLineBorderStyle(System.Windows.Forms.DataVisualization.Charting.Series series, nmLineType lineType)
		{
			// Line types that are not listed, including None, leave BorderDashStyle unchanged.
			switch(lineType)
			{
			case nmLineType.Dashed:	series.BorderDashStyle =	System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash; break;
			case nmLineType.Dotted:	series.BorderDashStyle =	System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot; break;
			case nmLineType.DashDot:	series.BorderDashStyle =	System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot; break;
			case nmLineType.DashDotDot:	series.BorderDashStyle =	System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDotDot; break;
			case nmLineType.Solid: series.BorderDashStyle =	System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid; break;
			}
		}

		#endregion
		#region Events
		public event EventHandler SettingsClick;
		private	void	RaiseSettingsClick() { if( SettingsClick != null ) SettingsClick(this, new EventArgs()); }
		public event EventHandler FunctionsClick;
		private	void	RaiseFunctionsClick() { if( FunctionsClick != null ) FunctionsClick(this, new EventArgs()); }
		public event EventHandler CheckedChanged;
		private	void	RaiseCheckedChanged() { if( CheckedChanged != null ) CheckedChanged(this, new EventArgs()); }
		public event EventHandler PressedChanged;
		private	void	RaisePressedChanged() { if( PressedChanged != null ) PressedChanged(this, new EventArgs()); }
		public event EventHandler LineChanged;
		private	void	RaiseLineChanged() { if( LineChanged != null ) LineChanged(this, new EventArgs()); }
		#endregion

		#region methods of iosoMUIEME
		/// <summary>
		/// Returns an empty list when there is no parent. It takes only radio-mode controls of this
		/// type under the same parent. Only this control itself is skipped, compared by
		/// reference, so siblings with the same Name are still included.
		/// </summary>
		List<iosoCheckCtl>	CollectRadioGroup()
		{
			var l = new List<iosoCheckCtl>();
			if( Parent == null || Parent.Controls == null ) return l;
			// Each rbElem sits inside its own control, so WinForms' automatic radio grouping does
			// not reach across siblings. This list takes its place.
			foreach (Control ctl in Parent.Controls)
				if( ctl is iosoCheckCtl &&
					!ReferenceEquals(ctl, this) &&
					CheckModes.Radio == ((iosoCheckCtl)ctl).CheckMode )
				l.Add((iosoCheckCtl)ctl);
			return l;
		}

		void	UncheckRadiogroup()
		{
			var  l = CollectRadioGroup();
			// Each sibling goes through its own Checked setter, so each sibling runs its handler
			// and raises CheckedChanged.
			foreach (iosoCheckCtl ctl in l) ctl.Checked = false;
		}
		void	UncheckRadiogroupIfNeed()
		{
			// Only a checked radio-mode control clears siblings; Check mode never affects other
			// controls.
			if( CheckModes.Radio == CheckMode && Checked )
				UncheckRadiogroup(); 
		}
		void	EditLineProps()
		{
			// Cancel leaves everything as it was. After OK, the values are pushed through
			// LinePointProps. The direct writes below then force the label and series to match
			// even where a setter returned early. A final RaiseLineChanged makes sure every OK
			// raises the event at least once.
			if( DialogResult.OK != _dlgLineProps.ShowDialog(this) ) return;
			LinePointProps = _dlgLineProps.Properties;
			lblLineType.LineColor = _dlgLineProps.Line.Type == nmLineType.None ? Color.Transparent : _dlgLineProps.Line.Color;
			lblLineType.LineType = (solriLinelLine.LineTypes)_dlgLineProps.Line.Type;
			lblLineType.LineWidth = _dlgLineProps.Line.Size.Width;
			LineSampleSeries.Color = _dlgLineProps.Line.Type == nmLineType.None ? Color.Transparent : _dlgLineProps.Line.Color;
			SetLineBorderStyle(LineSampleSeries, _dlgLineProps.Line.Type);
			LineSampleSeries.BorderWidth = _dlgLineProps.Line.Size.Width;
			LineSampleSeries.MarkerStyle = _dlgLineProps.UsePointsOnLine ? _dlgLineProps.PointsStyle : MarkerStyle.None;
			LineSampleSeries.MarkerSize = _dlgLineProps.PointsSize;
			LineSampleSeries.MarkerColor = _dlgLineProps.PointsColor;
			LineSampleSeries.MarkerBorderWidth = _dlgLineProps.PointsBorderWidth;
			LineSampleSeries.MarkerBorderColor = _dlgLineProps.PointsBorderColor;
			// This can reverse the marker choice made above. Example: points off in PointSplit
			// mode first sets the marker to None, then restores PointStyle here, so the single
			// sample point stays visible.
			UsePointsOnLine = _dlgLineProps.UsePointsOnLine;
			RaiseLineChanged();
		}
		#endregion
		#region ControlLayout events
		void			lblLineType_Click(object sender, EventArgs e) {  EditLineProps(); }
		void			pbSettings_Click(object sender, EventArgs e) {  RaiseSettingsClick();  }
		void			pbFunc_Click(object sender, EventArgs e) {  RaiseFunctionsClick();  }
		void			Elem_CheckedChanged(Object sender, EventArgs e) {
			// Reached from both inner controls and from the Checked setter with null arguments.
			// Exceptions from the update, the sibling uncheck or subscribers are swallowed. The
			// finally block always restores the guard.
			if( _ignore_Elem_CheckedChanged ) return;

			Boolean	oldValue = _ignore_Elem_CheckedChanged;
			_ignore_Elem_CheckedChanged = true;
			try {
				UpdateCtlsEnabledOnCheckedChanged();
				UncheckRadiogroupIfNeed();
				RaiseCheckedChanged();
			} catch(Exception) { ; } finally {
				_ignore_Elem_CheckedChanged = oldValue;
			}
		}
		void UpdateCtlsEnabledOnCheckedChanged()
		{
			// With DisableOnUncheck false these stay enabled. When it is true they follow Checked,
			// while pbFunc always follows Checked. Example: DisableOnUncheck true and unchecked
			// disables all four.
			lblLineType.Enabled = pbSettings.Enabled = chartSampleLine.Enabled =
					!DisableOnUncheck || Checked;
			pbFunc.Enabled = Checked;
		}
		void			picBoxElem_Click(object sender, EventArgs e) {  Pressed = !Pressed; }
		private void dfInfo_TextChanged(object sender, EventArgs e) {
			var s = dfInfo.Text;
			using( var g = dfInfo.CreateGraphics() ) {
				// The text becomes the tooltip only when its measured width reaches the box's
				// client width. Shorter text clears the tooltip by setting null.
				if( g.MeasureString(s, dfInfo.Font).Width < dfInfo.ClientSize.Width )
					s = null;
			}
			toolTip.SetToolTip(dfInfo, s);
		}
		void			chartSampleLine_Click(object sender, EventArgs e) {  EditLineProps(); }
		#endregion
		#region Constructors
		public iosoCheckCtl()
		{
			// InitializeComponent must run first because it creates the series that
			// ReinitChartMode needs. The line panel then shrinks by the hidden nudShadows width,
			// from 80 to 52. The enable pass turns on the preview, label and settings button,
			// which the designer left disabled, because DisableOnUncheck starts false.
			InitializeComponent();
			ReinitChartMode();
			pnlLineProps.Width -= nudShadows.Width;
			UpdateCtlsEnabledOnCheckedChanged();
		}
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// cbxElem and rbElem both fill the same area, so CheckMode visibility decides which one
		/// shows. The fixed axis ranges set here are what ReinitChartMode uses to place the sample
		/// points.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ChartArea chartArea1 = new ChartArea();
			Series series1 = new Series();
			DataPoint dataPoint1 = new DataPoint(1D, 4D);
			DataPoint dataPoint2 = new DataPoint(9D, 4D);
			ComponentResourceManager resources = new ComponentResourceManager(typeof(iosoCheckCtl));
			this.cbxElem = new System.Windows.Forms.CheckBox();
			this.pnlSettings = new System.Windows.Forms.Panel();
			this.pbSettings = new System.Windows.Forms.Button();
			this.pnlLineProps = new System.Windows.Forms.Panel();
			this.chartSampleLine = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.nudShadows = new System.Windows.Forms.NumericUpDown();
			this.lblLineType = new nmWinControls.solriLinelLine();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.pnlInfoText = new System.Windows.Forms.Panel();
			this.dfInfo = new System.Windows.Forms.TextBox();
			this.pnlInfoLabel = new System.Windows.Forms.Panel();
			this.lblInfo = new System.Windows.Forms.Label();
			this.pnlImage = new System.Windows.Forms.Panel();
			this.pnlImageBorder = new System.Windows.Forms.Panel();
			this.picBoxElem = new System.Windows.Forms.PictureBox();
			this.rbElem = new System.Windows.Forms.RadioButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlFunc = new System.Windows.Forms.Panel();
			this.pbFunc = new System.Windows.Forms.Button();
			this.pnlSettings.SuspendLayout();
			this.pnlLineProps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chartSampleLine)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudShadows)).BeginInit();
			this.pnlInfo.SuspendLayout();
			this.pnlInfoText.SuspendLayout();
			this.pnlInfoLabel.SuspendLayout();
			this.pnlImage.SuspendLayout();
			this.pnlImageBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBoxElem)).BeginInit();
			this.pnlFunc.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbxElem
			// 
			this.cbxElem.AutoEllipsis = true;
			this.cbxElem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbxElem.FlatAppearance.BorderSize = 0;
			this.cbxElem.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.cbxElem.Location = new System.Drawing.Point(46, 0);
			this.cbxElem.Name = "cbxElem";
			this.cbxElem.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cbxElem.Size = new System.Drawing.Size(170, 32);
			this.cbxElem.TabIndex = 1;
			this.cbxElem.Text = "Название элемента";
			this.cbxElem.UseCompatibleTextRendering = true;
			this.cbxElem.UseVisualStyleBackColor = true;
			this.cbxElem.CheckedChanged += new System.EventHandler(this.Elem_CheckedChanged);
			// 
			// pnlSettings
			// 
			this.pnlSettings.Controls.Add(this.pbSettings);
			this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlSettings.Location = new System.Drawing.Point(244, 0);
			this.pnlSettings.Name = "pnlSettings";
			this.pnlSettings.Size = new System.Drawing.Size(28, 32);
			this.pnlSettings.TabIndex = 2;
			// 
			// pbSettings
			// 
			this.pbSettings.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pbSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbSettings.Enabled = false;
			this.pbSettings.FlatAppearance.BorderSize = 0;
			this.pbSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
			this.pbSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
			this.pbSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbSettings.Image = global::SelteRex.Properties.Resources.settings_appr;
			this.pbSettings.Location = new System.Drawing.Point(0, 2);
			this.pbSettings.Name = "pbSettings";
			this.pbSettings.Size = new System.Drawing.Size(28, 28);
			this.pbSettings.TabIndex = 0;
			this.pbSettings.TabStop = false;
			this.pbSettings.Click += new System.EventHandler(this.pbSettings_Click);
			// 
			// pnlLineProps
			// 
			this.pnlLineProps.Controls.Add(this.chartSampleLine);
			this.pnlLineProps.Controls.Add(this.nudShadows);
			this.pnlLineProps.Controls.Add(this.lblLineType);
			this.pnlLineProps.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlLineProps.Location = new System.Drawing.Point(360, 0);
			this.pnlLineProps.Name = "pnlLineProps";
			this.pnlLineProps.Size = new System.Drawing.Size(80, 32);
			this.pnlLineProps.TabIndex = 3;
			// 
			// chartSampleLine
			// 
			this.chartSampleLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.chartSampleLine.BackColor = System.Drawing.Color.Transparent;
			this.chartSampleLine.BackSecondaryColor = System.Drawing.Color.Transparent;
			this.chartSampleLine.BorderlineColor = System.Drawing.Color.Transparent;
			this.chartSampleLine.BorderlineWidth = 4;
			chartArea1.AxisX.Enabled = AxisEnabled.False;
			chartArea1.AxisX.Interval = 1D;
			chartArea1.AxisX.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX.IsStartedFromZero = false;
			chartArea1.AxisX.LabelAutoFitMaxFontSize = 8;
			chartArea1.AxisX.LabelAutoFitStyle = ((LabelAutoFitStyles)((((LabelAutoFitStyles.DecreaseFont | LabelAutoFitStyles.StaggeredLabels) 
			| LabelAutoFitStyles.LabelsAngleStep30) 
			| LabelAutoFitStyles.WordWrap)));
			chartArea1.AxisX.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
			chartArea1.AxisX.MajorTickMark.Enabled = false;
			chartArea1.AxisX.MajorTickMark.Interval = 0D;
			chartArea1.AxisX.MajorTickMark.IntervalOffset = 0D;
			chartArea1.AxisX.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MajorTickMark.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX.Maximum = 10D;
			chartArea1.AxisX.Minimum = 0D;
			chartArea1.AxisX.MinorGrid.Interval = 2000D;
			chartArea1.AxisX.MinorGrid.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MinorGrid.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MinorGrid.LineColor = System.Drawing.Color.LightGray;
			chartArea1.AxisX.MinorGrid.LineDashStyle = ChartDashStyle.Dot;
			chartArea1.AxisX.MinorTickMark.Interval = double.NaN;
			chartArea1.AxisX.MinorTickMark.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MinorTickMark.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX.MinorTickMark.TickMarkStyle = TickMarkStyle.None;
			chartArea1.AxisX.TextOrientation = TextOrientation.Horizontal;
			chartArea1.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			chartArea1.AxisX2.Enabled = AxisEnabled.False;
			chartArea1.AxisX2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MajorGrid.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MajorTickMark.Enabled = false;
			chartArea1.AxisX2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MajorTickMark.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MinorGrid.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MinorGrid.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MinorTickMark.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisX2.MinorTickMark.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY.Enabled = AxisEnabled.False;
			chartArea1.AxisY.Interval = 1D;
			chartArea1.AxisY.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY.IsStartedFromZero = false;
			chartArea1.AxisY.LabelAutoFitMaxFontSize = 8;
			chartArea1.AxisY.LabelAutoFitStyle = ((LabelAutoFitStyles)((((LabelAutoFitStyles.DecreaseFont | LabelAutoFitStyles.StaggeredLabels) 
			| LabelAutoFitStyles.LabelsAngleStep30) 
			| LabelAutoFitStyles.WordWrap)));
			chartArea1.AxisY.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY.LabelStyle.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY.MajorGrid.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
			chartArea1.AxisY.MajorTickMark.Enabled = false;
			chartArea1.AxisY.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY.MajorTickMark.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY.Maximum = 8D;
			chartArea1.AxisY.Minimum = 0D;
			chartArea1.AxisY.TextOrientation = TextOrientation.Rotated270;
			chartArea1.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			chartArea1.AxisY2.Enabled = AxisEnabled.False;
			chartArea1.AxisY2.Interval = 1D;
			chartArea1.AxisY2.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY2.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY2.IsStartedFromZero = false;
			chartArea1.AxisY2.LabelAutoFitMaxFontSize = 8;
			chartArea1.AxisY2.LabelAutoFitStyle = ((LabelAutoFitStyles)((((LabelAutoFitStyles.DecreaseFont | LabelAutoFitStyles.StaggeredLabels) 
			| LabelAutoFitStyles.LabelsAngleStep30) 
			| LabelAutoFitStyles.WordWrap)));
			chartArea1.AxisY2.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			chartArea1.AxisY2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY2.LabelStyle.IntervalType = DateTimeIntervalType.Number;
			chartArea1.AxisY2.MajorGrid.Enabled = false;
			chartArea1.AxisY2.MajorGrid.LineColor = System.Drawing.Color.Silver;
			chartArea1.AxisY2.MajorTickMark.Enabled = false;
			chartArea1.AxisY2.MajorTickMark.LineColor = System.Drawing.Color.DarkGoldenrod;
			chartArea1.AxisY2.Maximum = 8D;
			chartArea1.AxisY2.Minimum = 0D;
			chartArea1.AxisY2.MinorGrid.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.AxisY2.MinorGrid.IntervalType = DateTimeIntervalType.Milliseconds;
			chartArea1.AxisY2.TextOrientation = TextOrientation.Rotated270;
			chartArea1.AxisY2.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 13F);
			chartArea1.BackColor = System.Drawing.Color.Transparent;
			chartArea1.CursorX.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.CursorX.IntervalType = DateTimeIntervalType.Number;
			chartArea1.CursorY.IntervalOffsetType = DateTimeIntervalType.Number;
			chartArea1.CursorY.IntervalType = DateTimeIntervalType.Number;
			chartArea1.Name = "ChartArea1";
			chartArea1.Position.Auto = false;
			chartArea1.Position.Height = 95F;
			chartArea1.Position.Width = 94F;
			chartArea1.Position.X = 3F;
			this.chartSampleLine.ChartAreas.Add(chartArea1);
			this.chartSampleLine.Enabled = false;
			this.chartSampleLine.Location = new System.Drawing.Point(0, 0);
			this.chartSampleLine.Name = "chartSampleLine";
			series1.ChartArea = "ChartArea1";
			series1.ChartType = SeriesChartType.Line;
			series1.MarkerBorderColor = System.Drawing.Color.White;
			series1.MarkerColor = System.Drawing.Color.Orange;
			series1.MarkerSize = 3;
			series1.MarkerStyle = MarkerStyle.Circle;
			series1.Name = "Base";
			series1.Points.Add(dataPoint1);
			series1.Points.Add(dataPoint2);
			this.chartSampleLine.Series.Add(series1);
			this.chartSampleLine.Size = new System.Drawing.Size(48, 32);
			this.chartSampleLine.TabIndex = 75;
			this.chartSampleLine.Click += new System.EventHandler(this.chartSampleLine_Click);
			// 
			// nudShadows
			// 
			this.nudShadows.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.nudShadows.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.nudShadows.Location = new System.Drawing.Point(49, 7);
			this.nudShadows.Maximum = new decimal(new int[] {
			9,
			0,
			0,
			0});
			this.nudShadows.Name = "nudShadows";
			this.nudShadows.Size = new System.Drawing.Size(28, 22);
			this.nudShadows.TabIndex = 2;
			this.nudShadows.Visible = false;
			// 
			// lblLineType
			// 
			this.lblLineType.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblLineType.Enabled = false;
			this.lblLineType.LineColor = System.Drawing.Color.Black;
			this.lblLineType.LineType = nmWinControls.solriLinelLine.LineTypes.Solid;
			this.lblLineType.LineWidth = 2;
			this.lblLineType.Location = new System.Drawing.Point(4, 11);
			this.lblLineType.Margin = new System.Windows.Forms.Padding(4);
			this.lblLineType.Name = "lblLineType";
			this.lblLineType.Size = new System.Drawing.Size(32, 12);
			this.lblLineType.TabIndex = 1;
			this.lblLineType.Visible = false;
			this.lblLineType.Click += new System.EventHandler(this.lblLineType_Click);
			// 
			// pnlInfo
			// 
			this.pnlInfo.Controls.Add(this.pnlInfoText);
			this.pnlInfo.Controls.Add(this.pnlInfoLabel);
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlInfo.Location = new System.Drawing.Point(272, 0);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(88, 32);
			this.pnlInfo.TabIndex = 4;
			// 
			// pnlInfoText
			// 
			this.pnlInfoText.Controls.Add(this.dfInfo);
			this.pnlInfoText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInfoText.Location = new System.Drawing.Point(41, 0);
			this.pnlInfoText.Name = "pnlInfoText";
			this.pnlInfoText.Size = new System.Drawing.Size(47, 32);
			this.pnlInfoText.TabIndex = 2;
			// 
			// dfInfo
			// 
			this.dfInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.dfInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.dfInfo.Location = new System.Drawing.Point(0, 5);
			this.dfInfo.Name = "dfInfo";
			this.dfInfo.ReadOnly = true;
			this.dfInfo.Size = new System.Drawing.Size(41, 22);
			this.dfInfo.TabIndex = 0;
			this.dfInfo.TextChanged += new System.EventHandler(this.dfInfo_TextChanged);
			// 
			// pnlInfoLabel
			// 
			this.pnlInfoLabel.AutoSize = true;
			this.pnlInfoLabel.Controls.Add(this.lblInfo);
			this.pnlInfoLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlInfoLabel.Location = new System.Drawing.Point(0, 0);
			this.pnlInfoLabel.Name = "pnlInfoLabel";
			this.pnlInfoLabel.Size = new System.Drawing.Size(41, 32);
			this.pnlInfoLabel.TabIndex = 1;
			// 
			// lblInfo
			// 
			this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(3, 7);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(35, 17);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "Info:";
			this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlImage
			// 
			this.pnlImage.Controls.Add(this.pnlImageBorder);
			this.pnlImage.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlImage.Location = new System.Drawing.Point(0, 0);
			this.pnlImage.Name = "pnlImage";
			this.pnlImage.Size = new System.Drawing.Size(46, 32);
			this.pnlImage.TabIndex = 5;
			// 
			// pnlImageBorder
			// 
			this.pnlImageBorder.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pnlImageBorder.Controls.Add(this.picBoxElem);
			this.pnlImageBorder.Location = new System.Drawing.Point(4, -3);
			this.pnlImageBorder.Name = "pnlImageBorder";
			this.pnlImageBorder.Size = new System.Drawing.Size(38, 38);
			this.pnlImageBorder.TabIndex = 1;
			// 
			// picBoxElem
			// 
			this.picBoxElem.Image = ((System.Drawing.Image)(resources.GetObject("picBoxElem.Image")));
			this.picBoxElem.Location = new System.Drawing.Point(3, 3);
			this.picBoxElem.Name = "picBoxElem";
			this.picBoxElem.Size = new System.Drawing.Size(32, 32);
			this.picBoxElem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picBoxElem.TabIndex = 0;
			this.picBoxElem.TabStop = false;
			this.picBoxElem.Click += new System.EventHandler(this.picBoxElem_Click);
			// 
			// rbElem
			// 
			this.rbElem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rbElem.Location = new System.Drawing.Point(46, 0);
			this.rbElem.Name = "rbElem";
			this.rbElem.Size = new System.Drawing.Size(170, 32);
			this.rbElem.TabIndex = 6;
			this.rbElem.TabStop = true;
			this.rbElem.Text = "Название элемента";
			this.rbElem.UseVisualStyleBackColor = true;
			this.rbElem.CheckedChanged += new System.EventHandler(this.Elem_CheckedChanged);
			// 
			// pnlFunc
			// 
			this.pnlFunc.Controls.Add(this.pbFunc);
			this.pnlFunc.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlFunc.Location = new System.Drawing.Point(216, 0);
			this.pnlFunc.Name = "pnlFunc";
			this.pnlFunc.Size = new System.Drawing.Size(28, 32);
			this.pnlFunc.TabIndex = 7;
			// 
			// pbFunc
			// 
			this.pbFunc.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pbFunc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pbFunc.Enabled = false;
			this.pbFunc.FlatAppearance.BorderSize = 0;
			this.pbFunc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
			this.pbFunc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
			this.pbFunc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbFunc.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.pbFunc.Image = global::SelteRex.Properties.Resources.Fx_k;
			this.pbFunc.Location = new System.Drawing.Point(0, 2);
			this.pbFunc.Name = "pbFunc";
			this.pbFunc.Size = new System.Drawing.Size(28, 28);
			this.pbFunc.TabIndex = 0;
			this.pbFunc.TabStop = false;
			this.pbFunc.Click += new System.EventHandler(this.pbFunc_Click);
			// 
			// iosoCheckCtl
			// 
			this.Controls.Add(this.cbxElem);
			this.Controls.Add(this.rbElem);
			this.Controls.Add(this.pnlImage);
			this.Controls.Add(this.pnlFunc);
			this.Controls.Add(this.pnlSettings);
			this.Controls.Add(this.pnlInfo);
			this.Controls.Add(this.pnlLineProps);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.Name = "iosoCheckCtl";
			this.Size = new System.Drawing.Size(440, 32);
			this.pnlSettings.ResumeLayout(false);
			this.pnlLineProps.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chartSampleLine)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudShadows)).EndInit();
			this.pnlInfo.ResumeLayout(false);
			this.pnlInfo.PerformLayout();
			this.pnlInfoText.ResumeLayout(false);
			this.pnlInfoText.PerformLayout();
			this.pnlInfoLabel.ResumeLayout(false);
			this.pnlInfoLabel.PerformLayout();
			this.pnlImage.ResumeLayout(false);
			this.pnlImageBorder.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picBoxElem)).EndInit();
			this.pnlFunc.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
