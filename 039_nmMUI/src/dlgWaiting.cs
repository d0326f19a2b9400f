/*
 * Holds the single fixed caption "Ожидание..." (Waiting...) for the waiting dialog.
 */
namespace nmMUI
{
    public partial class nmMUISupport
    {
        public partial class Approximator
        {
            public class dlgWaiting
            {
                #region Localizable Strings

                public static readonly string Text = "Ожидание...";

                #endregion Localizable Strings

            }
        }
    }
}
