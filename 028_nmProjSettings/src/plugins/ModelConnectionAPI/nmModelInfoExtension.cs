/*
 * Reads an API description stored on a model info object as two custom properties, the XML text
 * and its path, and parses them into a DescData.
 */
using System.Xml.Linq;
using nmProjInfo;
using nmSharedConst;
 
namespace nmProjSettings.plugins.ModelConnectionAPI
{
    public static class nmModelInfoExtension
    {
        public static DescData GetDesc(ref nmModelInfo mi)
        {
            if (mi == null)
            {
                return null;
            }

            string desdDataString = mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDesc);
            string descPath = mi.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIDescPath);

            // Both properties must be non-empty; otherwise, like a null model, the result is null.
            if ((!string.IsNullOrEmpty(desdDataString)) && (!string.IsNullOrEmpty(descPath)))
            {
                DescData dd = DescData.Parse(descPath, XDocument.Parse(desdDataString));
                return dd;
            }
            else
            {
                return null;
            }
        }
    }
}
