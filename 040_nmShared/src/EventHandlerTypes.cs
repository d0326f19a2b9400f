/*
 * Declares the callback signatures for a calculated task that has been copied or modified.
 */
using nmSharedConst;

namespace nmShared
{
    public delegate void EventHandlerCalculatedTaskCopied(object sender);

    public delegate void EventHandlerCalculatedTaskModified(object sender, nmTaskModifyType e);
}
