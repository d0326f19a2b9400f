/*
 * Holds back error message boxes for a NumericUpDown while a mouse click is in progress on it.
 * MouseDown sets state 1. An error raised in state 1 is stored, the state becomes 2, and the
 * control is disabled, re-enabled and focused. MouseUp then shows the stored message and resets
 * the state to 0. Outside a click the message shows at once.
 */
using System.Windows.Forms;

namespace nmShared
{
  internal class nmNumericUpDownPatch
  {
    private NumericUpDown m_nud;
    private int m_iState;
    private string m_sMsg = "";
    private string m_sCaption = "";

    public nmNumericUpDownPatch()
    {
    }

    public nmNumericUpDownPatch(NumericUpDown nud)
    {
      this.Attach(nud);
    }

    public void Attach(NumericUpDown nud)
    {
      // Detaching first means reattaching never leaves handlers on the previous control.
      this.Detach();
      this.m_nud = nud;
      this.m_nud.MouseDown += new MouseEventHandler(this.m_nud_MouseDown);
      this.m_nud.MouseUp += new MouseEventHandler(this.m_nud_MouseUp);
    }

    public void Detach()
    {
      if (this.m_nud == null)
        return;
      this.m_nud.MouseDown -= new MouseEventHandler(this.m_nud_MouseDown);
      this.m_nud.MouseUp -= new MouseEventHandler(this.m_nud_MouseUp);
      this.m_nud = (NumericUpDown) null;
      this.m_iState = 0;
      this.m_sMsg = "";
      this.m_sCaption = "";
    }

    public void ShowError(string sMsg, string sCaption, MessageBoxIcon icon)
    {
      // In state 2 further errors are dropped, so only the first message raised during a click is
      // shown.
      switch (this.m_iState)
      {
        case 0:
          this.ShowErrorInternal(sMsg, sCaption, icon);
          break;
        case 1:
          this.m_iState = 2;
          this.m_sMsg = sMsg;
          this.m_sCaption = sCaption;
          this.m_nud.Enabled = false;
          this.m_nud.Enabled = true;
          this.m_nud.Focus();
          break;
      }
    }

    protected void ShowErrorInternal(string sMsg, string sCaption, MessageBoxIcon icon)
    {
      MessageBox.Show((IWin32Window) this.m_nud, sMsg, sCaption, MessageBoxButtons.OK, icon);
      this.m_nud.Focus();
      this.m_sMsg = "";
      this.m_sCaption = "";
    }

    private void m_nud_MouseDown(object sender, MouseEventArgs e)
    {
      this.m_iState = 1;
    }

    private void m_nud_MouseUp(object sender, MouseEventArgs e)
    {
      if (2 == this.m_iState)
        this.ShowErrorInternal(this.m_sMsg, this.m_sCaption, MessageBoxIcon.Exclamation);
      this.m_iState = 0;
    }
  }
}
