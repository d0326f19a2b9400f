/*
 * Pairs a name with an untyped value in a serializable struct.
 */
using System;

namespace nmProjInfo
{
    [Serializable]
    public struct MarkParam
    {
        public string Name;
        public object dValue;
    }
}
