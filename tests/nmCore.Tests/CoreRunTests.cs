using System.Collections.Concurrent;
using nmCore;
using nmThreadCore;
using Xunit;

namespace nmCoreTests
{
    public class CoreRunTests
    {
        // The language module is found as DispatcherTests sets it up.
        static CoreRunTests() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DispatcherTests).TypeHandle); }

        class RunningCore : nmCoreCls { public RunningCore() { m_CalcType = nmCalcType.Task; } }

        // A second start while a run goes on is refused and leaves the running cores' input protocol map as it is.
        [Fact]
        public void StartWhileRunningLeavesTheInputProtocolMap()
        {
            var core = new RunningCore();
            nmThreadCoreCls.ModelInputProtocolMap[7] = new ConcurrentDictionary<string, nmThreadCoreCls.iosoMatchingResultCalcPoint>();
            Assert.False(core.DoVerbTaskRun(null));
            Assert.False(core.DoVerbParametricStudioRun(null));
            Assert.True(nmThreadCoreCls.ModelInputProtocolMap.ContainsKey(7));
        }
    }
}
