using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using nmCore;
using nmShared;
using nmThreadCore;
using Xunit;

namespace nmCoreTests
{
    public class MainCacheInfoTests
    {
        // The language module is found as DispatcherTests sets it up.
        static MainCacheInfoTests() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DispatcherTests).TypeHandle); }

        // The core cache loads back what it saved; a value of a type the program never writes there is refused.
        [Fact]
        public void CacheFileLoadsOnlyTheTypesTheProgramWrites()
        {
            string dir = Tests.Run.TempDir();
            foreach (object value in new object[] { 2.5, new SortedSet<string> { "x" } })
            {
                var cache = (nmCoreCls.MainCacheInfo)FormatterServices.GetUninitializedObject(typeof(nmCoreCls.MainCacheInfo));
                cache.ModelsNextConnections = new Dictionary<int, int> { { 1, 2 } };
                cache.ThreadCores = new List<nmThreadCoreCls.CacheInfo> { new nmThreadCoreCls.CacheInfo { CoreNumber = 3 } };
                cache.ThreadCores[0].CalcData.InParams.AddNew(7, new nmVariant { obj = value });
                string path = Path.Combine(dir, value.GetType().Name + ".cache");
                cache.SaveToBinaryFile(path);
                if (value is double)
                {
                    nmCoreCls.MainCacheInfo back = nmCoreCls.MainCacheInfo.LoadFromBinaryFile(path);
                    Assert.Equal(2, back.ModelsNextConnections[1]);
                    Assert.Equal(2.5, back.ThreadCores[0].CalcData.InParams.Item(7u).Val.obj);
                }
                else
                    Assert.Throws<SerializationException>(() => nmCoreCls.MainCacheInfo.LoadFromBinaryFile(path));
            }
        }
    }
}
