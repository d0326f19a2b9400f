// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public delegate bool EventHandlerRequestDoMainVerb(object sender, nmMainVerbs action, object objParams, bool ignoreEnabled);
}
