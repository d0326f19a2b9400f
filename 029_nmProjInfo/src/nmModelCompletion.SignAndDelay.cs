/*
 * Holds the sign used to judge that a model run is complete, with an optional delay, and can copy
 * itself field by field.
 */
using System;
using nmShared;

namespace nmProjInfo
{
    [Serializable]
    public class nmModelCompletion
    {
        public nmModelCompletionSign Sign = nmModelCompletionSign.ProcessTermination;
        public bool IsDelay = false;
        public double Delay = 0;

        public nmModelCompletion CreateCopy()
        {
            nmModelCompletion mls = new nmModelCompletion();
            mls.Sign = this.Sign;
            mls.IsDelay = this.IsDelay;
            mls.Delay = this.Delay;
            return mls;
        }
    }
}
