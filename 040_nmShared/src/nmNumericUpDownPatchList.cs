/*
 * Keeps one nmNumericUpDownPatch per NumericUpDown, keyed by the control, and routes error
 * messages to it. Append ignores a control already registered, and ShowError needs the control to
 * have been appended first.
 */
using System.Collections;
using System.Windows.Forms;

namespace nmShared
{
  public class nmNumericUpDownPatchList
  {
    private Hashtable m_hash = new Hashtable();

    public void Append(NumericUpDown nud)
    {
      if (this.m_hash.ContainsKey((object) nud))
        return;
      this.m_hash.Add((object) nud, (object) new nmNumericUpDownPatch(nud));
    }

    public void ShowError(NumericUpDown nud, string sMsg, string sCaption, MessageBoxIcon icon)
    {
      ((nmNumericUpDownPatch) this.m_hash[(object) nud]).ShowError(sMsg, sCaption, icon);
    }
  }
}
