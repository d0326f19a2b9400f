/*
 * Declares a nested partial Approximator class whose constructor performs no work.
 */
using System.Windows.Forms;

namespace nmMUI
{
   public partial class nmMUISupport : nmMUISupportForm
   {
       public partial class Approximator
       {
           public Approximator()
           {
           }
       }
   }
}
