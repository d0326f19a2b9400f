using System.Windows.Forms;
using System.Drawing;

namespace nmShared
{
    public class lornetroWinControlHelper
    {
        /// <summary>
        /// корректировка координат события мыши
        /// </summary>
        /// <param name="ctl">контрол, в котором вызвано событие</param>
        /// <param name="e">событие мыши - ид. вызывающего события</param>
        /// <returns>объект с откорректированными координатами события мыши</returns>
        public static MouseEventArgs CorrectMouseEventArgs(Control ctl, MouseEventArgs e)
        {
            // Uses the current cursor position instead of the event's coordinates, converted into
            // the control's client space. Button, clicks and delta are kept.
            Point ptClient = ctl.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
            MouseEventArgs e_ret = new MouseEventArgs(e.Button, e.Clicks, ptClient.X, ptClient.Y, e.Delta);
            return e_ret;
        }
    }
}
