/*
 * Counts nested requests to suspend drawing of one control. The first SetRedraw(false) turns
 * drawing off. SetRedraw(true) turns it back on, optionally refreshing, only when the count
 * returns to zero, so calls must be paired. RedrawWindow does nothing while drawing is suspended.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace nmShared
{
  [DebuggerDisplay("{ToString()}")]
  public class nmRedrawDriver
  {
    protected long m_nFreezeCount;
    protected Control m_ctl;

    public nmRedrawDriver(Control ctl)
    {
      this.m_ctl = ctl;
    }

    public long FreezeCount
    {
      get
      {
        return this.m_nFreezeCount;
      }
    }

    public void RedrawWindow()
    {
      if (this.m_nFreezeCount != 0L || this.m_ctl == null)
        return;
      nmWin32.RedrawWindow(this.m_ctl);
    }

    public bool SetRedraw(bool bRedraw)
    {
      return this.SetRedraw(bRedraw, true);
    }

    /// <summary>
    /// Returns true only when drawing was actually switched. For example, false, false, true, true
    /// return true, false, false, true.
    /// </summary>
    public bool SetRedraw(bool bRedraw, bool bRefresh)
    {
      bool flag = false;
      if (bRedraw)
      {
        --this.m_nFreezeCount;
        if (this.m_nFreezeCount == 0L)
        {
          nmWin32.SetRedraw(this.m_ctl, true);
          if (bRefresh)
          {
            try
            {
              // Refresh failures are swallowed, and drawing is already back on by this point.
              this.m_ctl.Refresh();
            }
            catch (System.Exception)
            {
            }
          }
          flag = true;
        }
      }
      else
      {
        if (this.m_nFreezeCount == 0L)
        {
          nmWin32.SetRedraw(this.m_ctl, false);
          flag = true;
        }
        ++this.m_nFreezeCount;
      }
      return flag;
    }

    public override string ToString()
    {
      if (this.m_ctl != null)
        return this.m_ctl.Name + " (" + this.FreezeCount.ToString() + ")";
      return "Not inited";
    }
  }
}
