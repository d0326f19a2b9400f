/*
 * Groups the stored grid settings for the input list, output list, parametric studies and
 * protocol, and copies them as a unit.
 */
using System;
using nmShared;

namespace nmProjInfo
{
    [Serializable]
    public class nmProjInfoGridStoredSettings
    {

        public nmProjInfoGridStoredSettings CreateCopy()
        {
            // Each part is copied through its own CreateCopy, so none of them may be null.
            return new nmProjInfoGridStoredSettings()
            {
                InList = this.InList.CreateCopy(),
                OutList = this.OutList.CreateCopy(),
                ParamStudies = this.ParamStudies.CreateCopy(),
                Protocol = this.Protocol.CreateCopy()
            };
        }
        public nmGridStoredSettings InList = new nmGridStoredSettings();
        public nmGridStoredSettings OutList = new nmGridStoredSettings();
        public nmGridProtocolStoredSettings ParamStudies = new nmGridProtocolStoredSettings();
        public nmGridStoredSettings Protocol = new nmGridStoredSettings();
    }
}
