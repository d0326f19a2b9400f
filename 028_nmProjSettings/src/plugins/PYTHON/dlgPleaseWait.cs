/*
 * Shows a wait box with an elapsed-time readout that a timer refreshes from construction onward.
 * The caller supplies the start moment through StartTime. pbCancel is both the form's CancelButton
 * and has DialogResult.Cancel, so clicking it or pressing Escape closes the box with Cancel.
 */
#region Usings
using nmMUI;
using nmShared;
using nmSharedConst;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace nmProjSettings.plugins.PYTHON
{
  public class dlgPleaseWait : Form
  {
    /// <summary>
    /// Stores a moment, not a duration: its Ticks are subtracted directly from the current UTC
    /// DateTime ticks.
    /// </summary>
    private TimeSpan _startTime;
    private IContainer components;

    private Label label1;

    private PictureBox pictureBox1;

    private Button pbCancel;

    private Label label2;

    private Label lblTime;

    private Timer timer;

    public dlgPleaseWait()
    {
      this.InitializeComponent();
      this.InitTextValuesnmProjSettings_plugins_PYTHONdlgPleaseWait();
    }

	private void InitTextValuesnmProjSettings_plugins_PYTHONdlgPleaseWait()
	{
		this.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgPleaseWait_Text;
		this.label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgPleaseWait_Label_label1_Text;
		this.pictureBox1.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgPleaseWait_PictureBox_pictureBox1_Text;
		this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgPleaseWait_Button_pbCancel_Text;
		this.label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgPleaseWait_Label_label2_Text;
		this.lblTime.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgPleaseWait_Label_lblTime_Text;
	}

    public TimeSpan StartTime
    {
      set { this._startTime = value; }
    }

    private void timer_Tick(object sender, EventArgs e)
    {
      // For example, if the start is 90 seconds of ticks before the value returned by NowUTC, the
      // label reads 00:01:30.
      this.lblTime.Text =
        TimeSpan.FromTicks(DateTimeExtension.NowUTC(new DateTime()).Ticks - this._startTime.Ticks)
          .ToString("hh\\:mm\\:ss");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The timer is enabled here and owned by components, so Dispose also releases it.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      var componentResourceManager = new ComponentResourceManager(typeof (dlgPleaseWait));
      this.label1 = new Label();
      this.pbCancel = new Button();
      this.pictureBox1 = new PictureBox();
      this.label2 = new Label();
      this.lblTime = new Label();
      this.timer = new Timer(this.components);
      ((ISupportInitialize) (this.pictureBox1)).BeginInit();
      base.SuspendLayout();
      this.label1.Location = new Point(34, 9);
      this.label1.Name = "label1";
      this.label1.Size = new Size(224, 27);
      this.label1.TabIndex = 0;
      this.label1.Text = "Идет расчет.";
      this.label1.TextAlign = ContentAlignment.TopCenter;
      this.pbCancel.DialogResult = DialogResult.Cancel;
      this.pbCancel.Location = new Point(82, 117);
      this.pbCancel.Name = "pbCancel";
      this.pbCancel.Size = new Size(120, 26);
      this.pbCancel.TabIndex = 2;
      this.pbCancel.Text = "Отмена";
      this.pbCancel.UseVisualStyleBackColor = true;
      this.pictureBox1.Image = (Image) componentResourceManager.GetObject("pictureBox1.Image");
      this.pictureBox1.Location = new Point(26, 84);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new Size(243, 13);
      this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
      this.pictureBox1.TabIndex = 1;
      this.pictureBox1.TabStop = false;
      this.label2.Location = new Point(14, 36);
      this.label2.Name = "label2";
      this.label2.Size = new Size(155, 27);
      this.label2.TabIndex = 3;
      this.label2.Text = "Время расчета:";
      this.label2.TextAlign = ContentAlignment.TopCenter;
      this.lblTime.Location = new Point(168, 36);
      this.lblTime.Name = "lblTime";
      this.lblTime.Size = new Size(91, 27);
      this.lblTime.TabIndex = 4;
      this.lblTime.TextAlign = ContentAlignment.TopCenter;
      this.timer.Enabled = true;
      this.timer.Tick += timer_Tick;
      base.AutoScaleMode = AutoScaleMode.Inherit;
      base.CancelButton = this.pbCancel;
      base.ClientSize = new Size(283, 155);
      base.ControlBox = false;
      base.Controls.Add(this.lblTime);
      base.Controls.Add(this.label2);
      base.Controls.Add(this.pbCancel);
      base.Controls.Add(this.pictureBox1);
      base.Controls.Add(this.label1);
      base.FormBorderStyle = FormBorderStyle.FixedSingle;
      base.Name = "dlgPleaseWait";
      base.ShowInTaskbar = false;
      base.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Python";
      ((ISupportInitialize) (this.pictureBox1)).EndInit();
      base.ResumeLayout(false);
    }
  }
}
