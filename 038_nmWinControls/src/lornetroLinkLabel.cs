using nmSharedConst;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Link label
    /// </summary>
    public partial class lornetroLinkLabel : LinkLabel
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public lornetroLinkLabel ()
        {
            InitializeComponent();

            // Inits colors etc
            LinkColor = lornetroColor.LinkInactive;
            // Visited and active links share one colour, so a followed link is drawn like an
            // active one.
            this.VisitedLinkColor = this.ActiveLinkColor = lornetroColor.LinkActive;
        }
    }
}
