using System;
using System.Drawing;
using System.Windows.Forms;
using nmWinControls;
using Tests;
using Xunit;

public class nmWinControlsTests
{
    static nmWinControlsTests() { Ui.Init(); }

    [Fact]
    public void MessageBoxOverNmFormHasTheOwnersPrefixAndReturnsTheClickedButton()
    {
        string caption = null;
        DialogResult result = DialogResult.None;
        var owner = new nmForm { Tag = "Product", Text = "Owner" };
        Ui.Show(owner, () =>
        {
            Ui.OnNextForm(owner, box =>
            {
                caption = box.Text;
                Ui.Find<Button>(box, b => b.Text == "No").PerformClick();
            });
            result = nmMessageBox.ShowQuestionYesNo(owner, "Overwrite the file?", "Save");
        });
        Assert.Equal("Product. Save", caption);
        Assert.Equal(DialogResult.No, result);
    }

    [Fact]
    public void HiddenExternalManagementAnswersWithoutABox()
    {
        nmShared.lornetroExternalManagement.Started = true;
        nmShared.lornetroExternalManagement.Visible = false;
        try
        {
            Assert.Equal(DialogResult.No, nmMessageBox.ShowQuestionYesNo(null, "Go on?", "Run"));
            Assert.Equal(DialogResult.Cancel, nmMessageBox.ShowQuestionOkCancel("Stop?"));
            Assert.Equal(DialogResult.Ignore, nmMessageBox.Show(null, "Retry?", "Run", MessageBoxButtons.AbortRetryIgnore));
            nmMessageBox.ShowError("Model failed");
            Assert.Equal(nmShared.lornetroExternalManagement.MessageCodes.Error, nmShared.lornetroExternalManagement.LastMessage.Code);
            Assert.Equal("Model failed", nmShared.lornetroExternalManagement.LastMessage.Message);
            Assert.Empty(Application.OpenForms);
        }
        finally
        {
            nmShared.lornetroExternalManagement.Started = false;
            nmShared.lornetroExternalManagement.Visible = true;
        }
    }

    [Fact]
    public void QuestionDialogShowsItsTextsAndAnswersTheChosenOption()
    {
        string caption = null, main = null, yes = null, ok = null;
        DialogResult result = DialogResult.None;
        var owner = new nmForm { Text = "Owner" };
        Ui.Show(owner, () =>
        {
            Ui.OnNextForm(owner, dlg =>
            {
                caption = dlg.Text;
                main = Ui.Find<Label>(dlg, l => l.Text.Length > 0).Text;
                yes = Ui.Find<RadioButton>(dlg, r => r.Name == "rbYes").Text;
                Ui.Find<RadioButton>(dlg, r => r.Name == "rbNo").Checked = true;
                Button pbOk = Ui.Find<Button>(dlg, b => b.Name == "pbOk");
                ok = pbOk.Text;
                pbOk.PerformClick();
            });
            result = dlgQuestion.ShowDialog(owner, "Model", "Keep the old values?", "Keep them", "Drop them");
        });
        Assert.Equal("Model", caption);
        Assert.Equal("Keep the old values?", main);
        Assert.Equal("Keep them", yes);
        Assert.Equal(nmMUI.nmMUISupportForm.nmWinControls_dlgQuestion_pbOk_Text, ok);
        Assert.Equal(DialogResult.No, result);
    }

    [Fact]
    public void ColourButtonClickSelectsItsColourAndAnUnknownColourGoesToTheLastCustomButton()
    {
        using (var ctl = new nmColorCtrl())
        {
            Color selected = Color.Empty;
            ctl.AfterColorSelected += (s, c) => selected = c;
            nmPnlButton red = Ui.Find<nmPnlButton>(ctl, b => b.ButtonBackColor == Color.Red);
            Click(red);
            Assert.Equal(Color.Red, selected);
            Assert.True(red.Pressed);

            Color odd = Color.FromArgb(1, 2, 3);
            ctl.ColorValue = odd;
            Assert.Equal(odd, ctl.ColorValue);
            Assert.Equal(odd, Ui.Find<nmPnlButton>(ctl, b => b.Name == "pbClr49").ButtonBackColor);
            Assert.False(red.Pressed);
        }
    }

    static void Click(Control c)
    {
        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void TrackerRefusesValuesAndBoundsOutsideItsRange()
    {
        var tracker = new lornetroTracker();
        tracker.Minimum = new PointD(0, 0);
        tracker.Maximum = new PointD(10, 10);
        tracker.Value = new PointD(10, 0);
        Assert.Equal(new PointD(10, 0), tracker.Value);
        Assert.Throws<ArgumentOutOfRangeException>(() => tracker.Value = new PointD(10.5, 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => tracker.Value = new PointD(5, -1));
        Assert.Throws<ArgumentOutOfRangeException>(() => tracker.Maximum = new PointD(-1, 10));
    }

    [Fact]
    public void FormatPickerStepsDecimalPlacesAndKnowsAnUndefinedCount()
    {
        using (var ctl = new nmFormatCtrl())
        {
            string format = null, preview = null;
            ctl.AfterFormatChanged += (s, f, p) => { format = f; preview = p; };
            ctl.FormatString = "E2";
            ctl.RazradMore();
            Assert.Equal("E3", format);
            Assert.Equal(1234.56789.ToString("E3"), preview);
            ctl.FormatString = "F0";
            ctl.RazradLess();
            Assert.Equal("F0", format);
            ctl.FormatString = "f";
            Assert.False(ctl.IsPrecisDef());
        }
    }

    [Fact]
    public void FontSettingOfSeveralColumnsChangesOnlyWhatTheyShare()
    {
        var setting = new nmFontCtrlSetting();
        setting.SetInitialFont(new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold), Color.Red);
        setting.MixCurFntSettngsWithFont(new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold), Color.Red);

        Font mixed = setting.MixFontWithCurFntSettngs(new Font(FontFamily.GenericMonospace, 14, FontStyle.Italic));
        Assert.Equal(FontFamily.GenericSansSerif.Name, mixed.Name);
        Assert.Equal(14f, mixed.Size);
        Assert.Equal(FontStyle.Bold, mixed.Style);
        Assert.Equal(Color.Red, setting.MixColorWithCurColorSettngs(Color.Blue));

        setting.MixCurFntSettngsWithFont(new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular), Color.Green);
        Font own = setting.MixFontWithCurFntSettngs(new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold | FontStyle.Underline));
        Assert.Equal(10f, own.Size);
        Assert.Equal(FontStyle.Bold, own.Style);
        Assert.Equal(Color.Blue, setting.MixColorWithCurColorSettngs(Color.Blue));
    }
}
