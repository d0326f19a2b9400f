/*
 * Show accepts a message string; its body performs no action.
 */
namespace nmShared
{
    public class nmMsgBoxMethodNotImpl
    {
        public static void Show(string sMsg)
        {
        }
    }
}
