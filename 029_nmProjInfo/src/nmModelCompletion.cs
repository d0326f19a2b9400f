/*
 * Serializable settings for when a model run counts as finished: the completion sign, whether a
 * delay applies, and the delay value. CreateCopy copies all three fields.
 */
using System;

namespace nmProjInfo
{
    [Serializable]
    public class nmModelCompletion
    {
        public nmModelCompletionSign Sign = nmModelCompletionSign.ProcessTermination;
        
        public Boolean IsDelay = false;

        public double Delay;

        public nmModelCompletion CreateCopy()
        {
            return new nmModelCompletion
            {
                Sign = this.Sign,
                IsDelay = this.IsDelay,
                Delay = this.Delay
            };
        }
    }
}
