/*
 * Declares a callback that takes a window message by reference and returns a bool.
 */
using System.Windows.Forms;

namespace nmTextView
{
    public delegate bool nmWindowProcDelegate(ref Message m);
}
