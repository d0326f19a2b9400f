/*
 * Bundles calculation info, a process and a per-instance preview link label.
 */
using System.Windows.Forms;
using System.Diagnostics;
using CalraTo;

namespace SolvaTra
{
    public class ItemTag
    {
        public nmCalcInfo calcInfo;

        /// <summary>
        /// Stays null until assigned, unlike the label below.
        /// </summary>
        public Process prc;

        public LinkLabel PreviewLabel = new LinkLabel();
    }
}
