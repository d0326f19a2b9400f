/*
 * A dialog for extra model-run settings: how the end of a model run is detected, the delay before
 * output files are read, and the decimal separator format. The run type assigned through
 * ModelExeRunType drives the layout. In manWaitSaveFiles mode the delay checkbox is shown, and the
 * delay box is enabled only when it is ticked; in any other mode a static label replaces the
 * checkbox and the delay box stays enabled. Completion converts between these controls and
 * nmModelCompletion.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using nmMUI;
using nmShared;
using nmProjInfo;

namespace nmProjSettings
{
    /// <summary>
    /// Summary description for dlgModelAdditional.
    /// </summary>
    public partial class dlgModelAdditional : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by the two-argument constructor, after this() has already run InitControls, so
        /// OK and the checkbox reflect it only once ModelExeRunType is assigned.
        /// </summary>
        private bool ReadOnly;
        /// <summary>
        /// Defaults to manWaitSaveFiles, so the delay checkbox is shown before any run type is
        /// assigned.
        /// </summary>
        private nmFileExeRunType _fileExeRunType = nmFileExeRunType.manWaitSaveFiles;

        public dlgModelAdditional()
        {
            InitializeComponent();

            InitTextValuesdlgModelAdditional();

            InitControls();

            // The order System, Point, Comma must match the indices 0, 1 and 2 used by the
            // DividerType setter.
            cbDividerFormatType.Items.Add(new DividerTypeHelper(nmModelDividerType.System));
            cbDividerFormatType.Items.Add(new DividerTypeHelper(nmModelDividerType.Point));
            cbDividerFormatType.Items.Add(new DividerTypeHelper(nmModelDividerType.Comma));
            cbDividerFormatType.SelectedIndex = 0;
        }

        /// <summary>
        /// When dotModel is true the separator group is hidden, but DividerType still returns the
        /// selected item, which is System unless it is changed.
        /// </summary>
        public dlgModelAdditional(bool readOnly, bool dotModel) : this()
        {
            ReadOnly = readOnly;

            if (dotModel)
                this.gbDividerType.Visible = false;
        }

        private void InitTextValuesdlgModelAdditional()
        {
            this.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_Text;
            groupBox1.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_GroupBox_groupBox1_Text;
            lblDelay.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_Label_lblDelay_Text;
            chbDelay.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_CheckBox_chbDelay_Text;
            lblPreMode.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_Label_lblPreMode_Text;
            lblSeconds.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_Label_lblSeconds_Text;
            lblTermModel.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgModelAdditional_Label_lblTermModel_Text;

            // The Cancel caption reuses a localized string keyed to another dialog.
            pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbCancel_Text;
        }

        /// <summary>
        /// True only for manWaitSaveFiles; it governs whether the checkbox is shown, not the delay
        /// box.
        /// </summary>
        private bool DelayIsVisible
        {
            get { return nmProjInfo.nmFileExeRunType.manWaitSaveFiles == _fileExeRunType; }
        }

        private void InitControls()
        {
            lblTermModel.Visible = DelayIsVisible;
            chbDelay.Visible = DelayIsVisible;
            lblDelay.Visible = !DelayIsVisible;

            // With the checkbox shown, the delay box lines up with the indented lblTermModel;
            // otherwise it sits 4 px right of the checkbox's left edge, under the label that
            // replaces it.
            if (DelayIsVisible)
            {
                nudDelay.Left = lblTermModel.Left;
                lblSeconds.Left = nudDelay.Left + nudDelay.Width;
            }
            else
            {
                nudDelay.Left = chbDelay.Left + 4;
                lblSeconds.Left = nudDelay.Left + nudDelay.Width;
            }

            lblMode.Text = nmModelInfo.GetExeRunTypeName(_fileExeRunType);
            // Wraps the run-type name in quotes and adds a period, so a name X is shown as "X".
            lblMode.Text = string.Format("\"{0}\".", lblMode.Text);

            EnableControls();
        }

        private void SetNudDelayEnabled()
        {
            // Example: not read-only in manWaitSaveFiles mode gives disabled when unchecked and
            // enabled when checked; any other run type gives enabled whatever the checkbox state.
            lblSeconds.Enabled = lblTermModel.Enabled = nudDelay.Enabled = !ReadOnly && (!DelayIsVisible || chbDelay.Checked);
        }

        private void EnableControls()
        {
            SetNudDelayEnabled();

            pbOk.Enabled = chbDelay.Enabled = !ReadOnly;
        }
 
        public nmFileExeRunType ModelExeRunType
        {
            get { return _fileExeRunType; }
            set
            {
                _fileExeRunType = value;
                // Re-runs the whole layout, so visibility, positions and enabling follow the new
                // type.
                InitControls();
            }
        }

        public nmModelCompletion Completion
        {
            get
            {
                nmModelCompletion completion = new nmModelCompletion();
                // Sign is manuallyly only in manWaitSaveFiles mode with the box unchecked; every
                // other case gives waitAllFilesClosed, and IsDelay mirrors that. Delay is copied
                // even when the delay box is disabled.
                completion.Sign = _fileExeRunType == nmFileExeRunType.manWaitSaveFiles && !chbDelay.Checked ?
                    nmModelCompletionSign.manuallyly : nmModelCompletionSign.waitAllFilesClosed;
                completion.IsDelay = completion.Sign == nmModelCompletionSign.waitAllFilesClosed;
                completion.Delay = (double)nudDelay.Value;

                return completion;
            }
            set
            {
                chbDelay.Checked = (value.Sign == nmModelCompletionSign.waitAllFilesClosed);
                // NumericUpDown throws ArgumentOutOfRangeException if Delay is outside 0..1000000.
                nudDelay.Value = (decimal)value.Delay;

                // Called explicitly because CheckedChanged does not fire when Checked already had
                // the assigned value.
                SetNudDelayEnabled();
            }
        }

        public nmModelDividerType DividerType
        {
            get
            {
                return ((DividerTypeHelper)this.cbDividerFormatType.SelectedItem).Divider;
            }
            set
            {
                // A value other than these three leaves the current selection unchanged.
                if (value == nmModelDividerType.System) this.cbDividerFormatType.SelectedIndex = 0;
                if (value == nmModelDividerType.Point) this.cbDividerFormatType.SelectedIndex = 1;
                if (value == nmModelDividerType.Comma) this.cbDividerFormatType.SelectedIndex = 2;
            }
        }

        private void chbDelay_CheckedChanged(object sender, System.EventArgs e)
        {
            SetNudDelayEnabled();
        }
    }

    /// <summary>
    /// Wraps a separator value so the combo box shows its ToString label while code reads Divider
    /// back.
    /// </summary>
    public class DividerTypeHelper
    {
        private nmModelDividerType _type;

        public DividerTypeHelper(nmModelDividerType type)
        {
            _type = type;
        }

        public nmModelDividerType Divider
        {
            get { return _type; }
        }

        public override string ToString()
        {
            if (_type == nmModelDividerType.System) return "системный";
            if (_type == nmModelDividerType.Point) return ". - точка" ;
            if (_type == nmModelDividerType.Comma) return ", - запятая" ;

            // Any other value shows an empty label.
            return "";
        }
    }
}
